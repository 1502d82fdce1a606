using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Output mode of a digital-analog converter channel (the attribute Mode); the values are those of ValueType.
    /// </summary>
    [Serializable]
    public enum DigitalAnalogConverterMode
    {
        /// <summary>The channel sources a voltage.</summary>
        Voltage = 1,

        /// <summary>The channel sources a current.</summary>
        Current = 2
    }
}
