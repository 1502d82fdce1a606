using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Current range of a digital-analog converter channel (the attribute SetRange); the values
    /// are the current modes of CurrentLoopModes.
    /// </summary>
    [Serializable]
    public enum DigitalAnalogConverterCurrentRange
    {
        /// <summary>4 mA to 20 mA.</summary>
        Range4To20mA = 1,

        /// <summary>0 mA to 24 mA.</summary>
        Range0To24mA = 2,

        /// <summary>-24 mA to 24 mA.</summary>
        RangeMinus24To24mA = 3
    }
}
