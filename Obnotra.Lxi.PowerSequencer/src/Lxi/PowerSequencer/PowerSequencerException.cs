using Obnotra.Lxi.Communication;
using System;
using System.Runtime.Serialization;

namespace Obnotra.Lxi.PowerSequencer {
    /// <summary>
    /// Represents errors that occur during application execution.
    /// </summary>
    [Serializable()]
    public sealed class PowerSequencerException : DeviceException {
        #region Construction
        /// <summary>
        /// Initializes a new instance of the PowerSequencerException class.
        /// </summary>
        public PowerSequencerException() : base() { }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public PowerSequencerException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerException class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</param>
        public PowerSequencerException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerException class with a specified error code.
        /// </summary>
        /// <param name="errorCode">The error code associated with the exception.</param>
        public PowerSequencerException(int errorCode) : this(errorCode, PowerSequencerErrors.GetMessage(errorCode)) { }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerException class with a specified error code and error message.
        /// </summary>
        /// <param name="errorCode">The error code associated with the exception.</param>
        /// <param name="message">The error message associated with the exception.</param>
        public PowerSequencerException(int errorCode, string message) : base(errorCode, message) { }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerException class with a specified error code and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="errorCode">The error code associated with the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</param>
        public PowerSequencerException(int errorCode, Exception innerException) : base(errorCode, PowerSequencerErrors.GetMessage(errorCode), innerException) { }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerException class with a specified error code, error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="errorCode">The error code associated with the exception.</param>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</param>
        public PowerSequencerException(int errorCode, string message, Exception innerException) : base(errorCode, message, innerException) { }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerException class with serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        private PowerSequencerException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion Construction
    }
}
