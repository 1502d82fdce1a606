namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Card capabilities flags</summary>
    [Flags()]
    [Serializable()]
    public enum CardCapabilities
    {
        
        /// <summary>
        /// Flags enum; test a capability with a bitwise AND, because several bits may be set
        /// together.
        /// </summary>
        None = 0,
        
        /// <summary>
        ///Hardware interlock</summary>
        HardwareInterlock = 1,
        
        /// <summary>
        ///Measurement</summary>
        Measurement = 2,
        
        /// <summary>
        ///Rcmem</summary>
        RelayCountingMemory = 4,
    }
}
