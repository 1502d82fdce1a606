/*
 * Names the error codes as consecutive integers from 0 (NoErr) to 75 with no gaps, so any value
 * below 0 or above 75 has no name here. It has no Flags attribute, so each value stands for one
 * error, not a combination. Several names also appear in CardStatus, but with different values.
 */
namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Error codes</summary>
    [Serializable()]
    public enum ErrorCode
    {
        
        /// <summary>
        /// Zero is NoErr and also default(ErrorCode), so an unset field of this type reads as no
        /// error.
        /// </summary>
        NoErr = 0,
        
        /// <summary>
        /// Same name as CardStatus.NoCard, but the value is 1, not bit 31. Casting between the two
        /// enums keeps the number, not the name, and (CardStatus)1 is not a named member.
        /// </summary>
        NoCard = 1,
        
        NoInfo = 2,
        
        CardDisabled = 3,
        
        BadSub = 4,
        
        BadBit = 5,
        
        NoCalData = 6,
        
        BadArray = 7,
        
        MuxIllegal = 8,
        
        ExcessClosure = 9,
        
        IllegalMask = 10,
        
        OutputMasked = 11,
        
        BadLocation = 12,
        
        ReadFail = 13,
        
        WriteFail = 14,
        
        DriverOp = 15,
        
        DriverVersion = 16,
        
        SubType = 17,
        
        BadRow = 18,
        
        BadColumn = 19,
        
        BadAtten = 20,
        
        BadVoltage = 21,
        
        BadCalIndex = 22,
        
        BadSegment = 23,
        
        BadFuncCode = 24,
        
        BadSubswitch = 25,
        
        BadAction = 26,
        
        StateCorrupt = 27,
        
        BadAttrCode = 28,
        
        EepromWriteTmo = 29,
        
        IllegalOp = 30,
        
        BadPot = 31,
        
        MatrixrIllegal = 32,
        
        MissingChannel = 33,
        
        /// <summary>
        /// This is 34 here, while CardStatus.CardInaccessible is 524288, so compare only within one
        /// enum.
        /// </summary>
        CardInaccessible = 34,
        
        BadFpFormat = 35,
        
        Uncalibrated = 36,
        
        BadResistance = 37,
        
        BadStore = 38,
        
        BadMode = 39,
        
        SettingsConflict = 40,
        
        CardType = 41,
        
        BadPole = 42,
        
        MissingCapability = 43,
        
        MissingHardware = 44,
        
        HardwareFault = 45,
        
        ExecutionFail = 46,
        
        BadCurrent = 47,
        
        BadRange = 48,
        
        AttrUnsupported = 49,
        
        BadRegister = 50,
        
        MatrixPIllegal = 51,
        
        BufferUndersize = 52,
        
        InconsistentAccessMode = 53,
        
        UnobtainableResistance = 54,
        
        BadAttributeValue = 55,
        
        InvalidPointer = 56,
        
        AttributeReadOnly = 57,
        
        AttributeDisabled = 58,
        
        PsuMainOutputDisabled = 59,
        
        OutOfMemoryHeap = 60,
        
        InvalidPid = 61,
        
        SharedMemory = 62,
        
        CardOpenedByOtherProcess = 63,
        
        DioPortDisabled = 64,
        
        DioInvalidFile = 65,
        
        DioDynamicActive = 66,
        
        DioFileEntryErr = 67,
        
        /// <summary>
        /// Value 68 has only this reserved name, so a code of 68 cast to ErrorCode still prints as
        /// Reserved1 rather than as a bare number.
        /// </summary>
        Reserved1 = 68,
        
        HardwareInterlockNotSupported = 69,
        
        HardwareInterlockError = 70,
        
        SetMeasureSetChannelEnable = 71,
        
        MeasuredCurrent = 72,
        
        BadTemperature = 73,
        
        ComparatorEngineRunning = 74,
        
        /// <summary>
        /// This is the highest defined value, 75. A result of 76 cast to ErrorCode is not a named
        /// member, and Enum.IsDefined returns false for it.
        /// </summary>
        InvalidWritePattern = 75,
    }
}
