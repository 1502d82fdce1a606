using System;
using System.Runtime.Serialization;
namespace Obnotra.Lxi.Communication
{
    /// <summary>
    /// This exception is thrown if operation has been failed on a card
    /// </summary>
    [Serializable]
    public sealed class ServerBridgeException : DeviceException
    {
        #region Construction
            /// <summary>
            /// Creates instance of this class.
            /// </summary>
            public ServerBridgeException()
            {
            }
            /// <summary>
            /// Creates instance of this class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            public ServerBridgeException(string message) : base(message)
            {
            }

            /// <summary>
            /// Creates instance of this class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            /// <param name="innerException">The exception that is the cause of the current exception, 
            /// or null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
            public ServerBridgeException(string message, Exception innerException) : base(message, innerException)
            {
            }

            /// <summary>
            /// Creates instance of this class.
            /// </summary>
            /// <param name="errorCode"> Error code returned by the failed function. </param>
            public ServerBridgeException(int errorCode)
                    : this(errorCode, ServerErrors.GetMessage(errorCode))
            {
            }

            /// <summary>
            /// Creates instance of this class.
            /// </summary>
            /// <param name="errorCode"> Error code returned by the failed function. </param>
            /// <param name="manager"> Source of the exception. </param>
            public ServerBridgeException(int errorCode, DeviceManager manager)
                    : this(errorCode, ServerErrors.GetMessage(errorCode, manager))
            {
            }
            /// <summary>
            /// Creates instance of this class.
            /// </summary>
            /// <param name="errorCode"> Error code returned by the failed function. </param>
            /// <param name="message"> The message that describes the error. </param>
            public ServerBridgeException(int errorCode, string message)
                    : base(errorCode,  message)
            {
            }

            /// <summary>
            /// Creates instance of this class.
            /// </summary>
            /// <param name="errorCode"> Error code returned by the failed function. </param>
            /// <param name="innerException"> The exception that is the cause of the current exception, 
            /// or null reference (Nothing in Visual Basic) if no inner exception is specified. </param>
            public ServerBridgeException( int errorCode, Exception innerException)
                    :this(errorCode, ServerErrors.GetMessage(errorCode), innerException)
            {
            }
            /// <summary>
            /// Creates instance of this class.
            /// </summary>
            /// <param name="errorCode"> Error code returned by the failed function. </param>
            /// <param name="manager"> Source of the exception. </param>
            /// <param name="innerException"> The exception that is the cause of the current exception, 
            /// or null reference (Nothing in Visual Basic) if no inner exception is specified. </param>
            public ServerBridgeException(int errorCode, DeviceManager manager, Exception innerException)
                    : this(errorCode, ServerErrors.GetMessage(errorCode, manager), innerException)
            {
            }
            /// <summary>
            /// Creates instance of this class.
            /// </summary>
            /// <param name="errorCode"> Error code returned by the failed function. </param>
            /// <param name="message"> The message that describes the error. </param>
            /// <param name="innerException"> The exception that is the cause of the current exception, 
            /// or null reference (Nothing in Visual Basic) if no inner exception is specified. </param>
            public ServerBridgeException(int errorCode, string message, Exception innerException)
                    : base(errorCode, message, innerException)
            {
            }
            /// <summary>
            /// Needed so that instances are restored after crossing serialization boundaries, given
            /// the Serializable attribute.
            /// </summary>
            private ServerBridgeException(SerializationInfo info, StreamingContext context)
                    : base(info, context)
            { }

        #endregion
    }
   
}
