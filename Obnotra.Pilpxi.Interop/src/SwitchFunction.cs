/*
 * Switch functions numbered 0 to 6, with Channel as zero and therefore the default value.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    [Serializable()]
    public enum SwitchFunction
    {
        Channel = 0,
        XIso = 1,
        YIso = 2,
        XLoopthru = 3,
        YLoopthru = 4,
        XBifurcation = 5,
        YBifurcation = 6,
    }
}
