using System;
using System.Runtime.Serialization;

namespace Obnotra.Lxi.Communication
{
    /// <summary>
    /// This exception is thrown if an operation has failed on the client side of the connection
    /// (discovery, connect, framing of the messages).
    /// </summary>
    [Serializable]
    public sealed class ClientBridgeException : DeviceException
    {
        /// <summary>
        /// Creates instance of this class.
        /// </summary>
        /// <param name="errorCode">A ClientBridgeErrorCode value.</param>
        public ClientBridgeException(int errorCode)
            : base(errorCode, ServerErrors.GetMessage(errorCode))
        {
        }

        /// <summary>
        /// Creates instance of this class.
        /// </summary>
        /// <param name="errorCode">A ClientBridgeErrorCode value.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public ClientBridgeException(int errorCode, Exception innerException)
            : base(errorCode, ServerErrors.GetMessage(errorCode), innerException)
        {
        }

        /// <summary>
        /// Creates instance of this class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public ClientBridgeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Creates instance of this class.
        /// </summary>
        /// <param name="severity">The situation that failed.</param>
        public ClientBridgeException(ipcs_ClientBridgeSeverityType severity)
            : this((int)severity)
        {
        }

        private ClientBridgeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
