/*
 * Resistor capability flags, one bit each from 1 to 8, combined with OR; for example Zero | Inf is
 * 6.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Resistor subunit capabilities flags</summary>
    [Flags()]
    [Serializable()]
    public enum ResCapability
    {
        
        None = 0,
        
        Prec = 1,
        
        Zero = 2,
        
        Inf = 4,
        
        Ref = 8,
    }
}
