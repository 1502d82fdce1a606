/*
 * Open-mode flags, one bit per nonzero member, combined with OR; Wait is zero, meaning no flag is
 * set.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///The modes for acPilDriverOpen's mode parameter</summary>
    [Flags()]
    [Serializable()]
    public enum DriverMode
    {
        Wait = 0,
        NoWait = 1,
        Unlimited = 2,
        Reopen = 4,
        IgnoreTest = 8,
        SharedAccess = 16,
        SyncAbort = 32,
        SimCard = 64,
    }
}
