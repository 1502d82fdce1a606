/*
 * Defines a single member, AllBattSubUnits, equal to zero and the default value.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    [Serializable()]
    public enum BatterySimulatorSubunit
    {
        AllBattSubUnits = 0,
    }
}
