using System;
using System.Runtime.Serialization;

namespace Obnotra.Lxi.Communication
{
    /// <summary>
    /// This exception is thrown if an operation on a device or card has failed. The error code,
    /// when there is one, is kept in Data["ErrorCode"].
    /// </summary>
    [Serializable]
    public class DeviceException : Exception
    {
        /// <summary>
        /// Creates instance of this class.
        /// </summary>
        public DeviceException()
        {
        }

        /// <summary>
        /// Creates instance of this class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public DeviceException(string message) : base(message)
        {
        }

        /// <summary>
        /// Creates instance of this class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public DeviceException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Creates instance of this class.
        /// </summary>
        /// <param name="errorCode">Error code returned by the failed function.</param>
        /// <param name="message">The message that describes the error.</param>
        public DeviceException(int errorCode, string message) : base(message)
        {
            Data.Add("ErrorCode", errorCode);
        }

        /// <summary>
        /// Creates instance of this class.
        /// </summary>
        /// <param name="errorCode">Error code returned by the failed function.</param>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public DeviceException(int errorCode, string message, Exception innerException) : base(message, innerException)
        {
            Data.Add("ErrorCode", errorCode);
        }

        /// <summary>
        /// Restores an instance after crossing a serialization boundary; Data, and the code in it,
        /// is restored by the base class.
        /// </summary>
        protected DeviceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the error code of the failed function, or null when none was given.
        /// </summary>
        public int? ErrorCode
        {
            get { return Data.Contains("ErrorCode") ? (int?)(int)Data["ErrorCode"] : null; }
        }
    }
}
