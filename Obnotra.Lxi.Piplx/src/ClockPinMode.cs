using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// How the clock pin of a digital input/output sub-unit is used (AC_DIO_EXT_CLOCK_MODE).
    /// </summary>
    [Serializable]
    public enum ClockPinMode
    {
        /// <summary>The pin takes an outside clock.</summary>
        Input = 0,

        /// <summary>The pin gives out the internal clock.</summary>
        Output = 1
    }
}
