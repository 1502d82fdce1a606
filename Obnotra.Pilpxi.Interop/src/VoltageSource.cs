/*
 * Defines a single member, AllVsourceSubUnits, equal to zero and the default value.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    [Serializable()]
    public enum VoltageSource
    {
        AllVsourceSubUnits = 0,
    }
}
