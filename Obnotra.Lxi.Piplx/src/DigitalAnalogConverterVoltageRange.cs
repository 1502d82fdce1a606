using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Voltage range of a digital-analog converter channel (the attribute SetRange); the values
    /// are the voltage modes of CurrentLoopModes.
    /// </summary>
    [Serializable]
    public enum DigitalAnalogConverterVoltageRange
    {
        /// <summary>0 V to 5 V.</summary>
        Range0To5V = 4,

        /// <summary>-12 V to 12 V.</summary>
        RangeMinus12To12V = 5,

        /// <summary>-5 V to 5 V.</summary>
        RangeMinus5To5V = 6
    }
}
