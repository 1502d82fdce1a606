/*
 * Read-only, serializable record of a device's host address, name and description, copied once
 * from an internal info object.
 */
using System;
using System.Net.Sockets;
using System.Net;

namespace Lxi.Vxi11Discovery
{
	[Serializable]
	public sealed class DeviceInfo
	{
		private IPAddress host;
		private string description;
		private string name;

		internal DeviceInfo(CDeviceInfo info)
		{
			this.description = info.Description;
			// Throws on null or malformed host text.
			this.host = IPAddress.Parse(info.Host);
			this.name = info.Name;
		}

		public IPAddress Host
		{
			get { return host; }
		}

		public string Description
		{
			get { return description; }
		}

		public string Name
		{
			get { return name; }
		}
	}
}
