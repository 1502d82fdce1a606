using System;
using System.Runtime.Serialization;

using Obnotra.Lxi.Communication;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Represents errors that occur while using any Piplx-related functionality.
    /// </summary>
    [Serializable]
    public sealed class PiplxException : DeviceException
    {
        /// <summary>
        /// Initializes a new instance of the Piplx exception class.
        /// </summary>
        public PiplxException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Piplx exception class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public PiplxException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Piplx exception class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</param>
        public PiplxException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Piplx exception class with a specified error code.
        /// </summary>
        /// <param name="errorCode">The error code as defined in PIPLX (PiplxErrors.xml) that describes the error.</param>
        public PiplxException(int errorCode) : this(errorCode, PiplxErrors.GetMessage(errorCode))
        {
        }

        /// <summary>
        /// Initializes a new instance of the Piplx exception class with a specified error code and a specified error message.
        /// </summary>
        /// <param name="errorCode">The error code as defined in PIPLX (PiplxErrors.xml) that describes the error.</param>
        /// <param name="message">The message that describes the error.</param>
        public PiplxException(int errorCode, string message) : base(errorCode, message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Piplx exception class with a specified error code and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="errorCode">The error code as defined in PIPLX (PiplxErrors.xml) that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</param>
        public PiplxException(int errorCode, Exception innerException) : this(errorCode, PiplxErrors.GetMessage(errorCode), innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Piplx exception class with a specified error code and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="errorCode">The error code as defined in PIPLX (PiplxErrors.xml) that describes the error.</param>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</param>
        public PiplxException(int errorCode, string message, Exception innerException) : base(errorCode, message, innerException)
        {
        }
        
        /// <summary>
        /// Needed so the exception can be rebuilt after serialization, for example across
        /// application domains.
        /// </summary>
        private PiplxException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
