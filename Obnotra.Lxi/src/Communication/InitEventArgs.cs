using System;

namespace Obnotra.Lxi.Communication{
    /// <summary>
    /// Describes the event of loading cards.
    /// </summary>
    public class InitEventArgs : EventArgs, IInitEventArgs{
        /// <summary>
        /// Holds whatever exception the constructor received; nothing here checks it, so a null
        /// argument is kept and returned as is.
        /// </summary>
        private Exception initException;

        /// <summary>
        /// Creates instance class InitEventArgs.
        /// </summary>
        public InitEventArgs (Exception ex) {
            // Stored once and never replaced, so every handler of the event sees the same
            // exception object.
            initException = ex;
        }//InitEventArgs

        /// <summary>
        /// Gets the Exception that describes the error that occurred during
        /// initialization of the device or card.
        /// </summary>
        public Exception InitException {
            get {
                return initException;
            }
        }//InitException
    }//InitEventArgs
}//Obnotra.Lxi.Communication
