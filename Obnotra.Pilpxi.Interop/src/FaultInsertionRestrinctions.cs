/*
 * Two states: zero, the default, is Unrestricted and one is Restricted.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    [Serializable()]
    public enum FaultInsertionRestrinctions
    {
        Unrestricted = 0,
        Restricted = 1,
    }
}
