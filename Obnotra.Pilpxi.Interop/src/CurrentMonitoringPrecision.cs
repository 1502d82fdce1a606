/*
 * Gives the precision settings fixed values that are not sequential, so each must be passed
 * exactly as listed.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Precision used by acAtSetCurrentMode</summary>
    [Serializable()]
    public enum CurrentMonitoringPrecision
    {
        Precision16for1100 = 17445,
        Precision1for140 = 16389,
        Precision1for8244 = 278589,
        Precision16for824 = 17469,
    }
}
