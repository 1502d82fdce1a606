/*
 * Names three input modes, numbered 1 to 3; zero names no mode.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    [Serializable()]
    public enum LvdtInputModes
    {
        Lvdt56Wire = 1,
        Lvdt4Wire = 2,
        Resolver = 3,
    }
}
