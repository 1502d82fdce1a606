/*
 * Application exception that may carry an integer error code in Data under "ErrorCode";
 * serialization writes the code, or 0 when absent, and deserialization restores it only when
 * nonzero.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Lxi.Vxi11Discovery
{
	[Serializable]
	public class Vxi11Exception : Exception, ISerializable
	{

		public Vxi11Exception()
			: base()
		{

		}

		public Vxi11Exception(string message)
			: base(message)
		{ }

		public Vxi11Exception(string message, Exception innerException)
			: base(message, innerException)
		{ }

		public Vxi11Exception(int errorCode, string message)
			: base(message)
		{
			this.Data.Add("ErrorCode", errorCode);
		}

		public Vxi11Exception(int errorCode, string message, Exception innerException)
			: base(message, innerException)
		{
			this.Data.Add("ErrorCode", errorCode);
		}

		protected Vxi11Exception(SerializationInfo info,
			StreamingContext context)
			: base(info, context)
		{

			if (info == null)
				throw new System.ArgumentNullException("info");

			int errorCode = info.GetInt32("ErrorCode");
			// A zero code means none, so one built with code 0 comes back without the entry; the
			// Contains check keeps Add from throwing if the base already restored Data.
			if (errorCode != 0 && !Data.Contains("ErrorCode"))
				this.Data.Add("ErrorCode", errorCode);

		}

		[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo info,
			StreamingContext context)
		{
			base.GetObjectData(info, context);

			if (info == null)
				throw new System.ArgumentNullException("info");

			// The cast holds because only the int constructors store this key.
			if (Data.Contains("ErrorCode"))
				info.AddValue("ErrorCode", (int)Data["ErrorCode"]);
			else
				info.AddValue("ErrorCode", 0);
		}
	}
}
