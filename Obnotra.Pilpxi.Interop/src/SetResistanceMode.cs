/*
 * Values 0, 1, 2, 4, 999 and 9999; with no Flags attribute, a combined value such as 3 prints as a
 * number.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    [Serializable()]
    public enum SetResistanceMode
    {
        SpecifiedValue = 0,
        MakeBeforeBreak = 1,
        ApplyPattern = 2,
        NoSettling = 4,
        CalculateOnly = 999,
        ModesEnd = 9999,
    }
}
