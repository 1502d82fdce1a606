/*
 * Numbers the current-loop and voltage input modes from 1 to 6, with no zero member.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Input modes used by acAtSetCurrentMode</summary>
    [Serializable()]
    public enum CurrentLoopModes
    {
        Mode4to20mA = 1,
        Mode0to24mA = 2,
        ModeMinus24to24mA = 3,
        Mode0to5V = 4,
        ModeMinus12to12V = 5,
        ModeMinus5to5V = 6,
    }
}
