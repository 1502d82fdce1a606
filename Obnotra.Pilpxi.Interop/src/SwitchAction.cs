/*
 * Switch actions, where zero means none, one is open and two is close.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    [Serializable()]
    public enum SwitchAction
    {
        ActNone = 0,
        ActOpen = 1,
        ActClose = 2,
    }
}
