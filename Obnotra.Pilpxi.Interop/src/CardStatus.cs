/*
 * Maps card status to single bits in the upper half of a 32-bit int, from bit 16 (BirstEnabled) to
 * bit 31 (NoCard), so several states combine in one value.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Card status flags</summary>
    [Flags()]
    [Serializable()]
    public enum CardStatus
    {
        
        /// <summary>
        /// Bit 31 is the sign bit, so this value is int.MinValue and any status with it set is
        /// negative.
        /// </summary>
        NoCard = -2147483648,
        
        WrongDriver = 1073741824,
        
        EepromErr = 536870912,
        
        Disabled = 268435456,
        
        NoSub = 134217728,
        
        Busy = 67108864,
        
        HwFault = 33554432,
        
        ParityError = 16777216,
        
        PsuInhibited = 8388608,
        
        PsuShutdown = 4194304,
        
        PsuCurrentLimit = 2097152,
        
        Corrupted = 1048576,
        
        CardInaccessible = 524288,
        
        Uncalibrated = 262144,
        
        CalibrationDue = 131072,
        
        BirstEnabled = 65536,
        
        /// <summary>
        /// Zero means no flag is set, and HasFlag(Ok) is true for every value, so test for it with
        /// == instead.
        /// </summary>
        Ok = 0,
    }
}
