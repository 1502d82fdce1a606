/*
 * Power supply capability flags, one bit each from 1 to 16, tested with AND; with no zero member,
 * an empty set prints as 0.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Capabilities flags</summary>
    [Flags()]
    [Serializable()]
    public enum PSUCapability
    {
        
        OutputControl = 1,
        
        OutputSense = 2,
        
        ProgVoltage = 4,
        
        ProgCurrent = 8,
        
        CurrentModeSense = 16,
    }
}
