using System;

namespace Obnotra.Lxi.PowerSequencer {
    /// <summary>
    /// Sequence type.
    /// </summary>
    [Serializable()]
    public enum TimeType {
        /// <summary>
        /// Time to turn off channel in sequence down.
        /// </summary>
        StopSequenceTime = 0,

        /// <summary>
        /// Time to turn on channel in sequence Up.
        /// </summary>
        StartSequenceTime = 1
    }
}
