using System;

namespace Obnotra.Lxi.Communication{
    /// <summary>
    /// Describes the event of loading cards.
    /// </summary>
    public interface IInitEventArgs{
        /// <summary>
        /// Gets the Exception that describes the error that occurred during
        /// initialization of the device or card.
        /// </summary>
        Exception InitException {
            // Read-only, so handlers can inspect the loading failure but cannot swap it before
            // other handlers run.
            get;
        }
    }//IInitEventArgs
}//Obnotra.Lxi.Communication
