/*
 * Counting modes without the Flags attribute, so 5 (Commanded) is its own mode, not Every plus
 * Bulk.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    [Serializable()]
    public enum RelayClosureCount
    {
        Disabled = 0,
        Every = 1,
        Close = 2,
        Bulk = 4,
        Commanded = 5,
    }
}
