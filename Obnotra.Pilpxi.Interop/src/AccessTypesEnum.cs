/*
 * Names three access types as the integers 1 to 3, with no member for zero.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    [Serializable()]
    public enum AccessTypesEnum
    {
        Multiuser = 1,
        Exclusive = 2,
        ForceExclusive = 3,
    }
}
