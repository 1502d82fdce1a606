/*
 * Voltage ranges ordered 0 to 3, with Auto as zero and therefore the default value.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Thermocouple Simulator Voltage Range</summary>
    [Serializable()]
    public enum ThermocoupleSimulatorRange
    {
        Auto = 0,
        Low = 1,
        Medium = 2,
        High = 3,
    }
}
