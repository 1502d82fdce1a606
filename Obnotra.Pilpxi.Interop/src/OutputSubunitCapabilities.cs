/*
 * Output capability flags where only bit 0 is defined, and None (zero) means no capability.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Output capabilities flags</summary>
    [Flags()]
    [Serializable()]
    public enum OutputSubunitCapabilities
    {
        
        None = 0,
        
        ProgrammableThreshold = 1,
    }
}
