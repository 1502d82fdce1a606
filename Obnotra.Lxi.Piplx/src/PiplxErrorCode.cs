using System;
using System.ComponentModel;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Values are grouped in bands. Negative values are conditions of the wrapper itself: -1 means
    /// the library is not present, and -2 means the failure has no known specific code. 0 is
    /// success. 1 to 75 are device and driver codes, and 68 is not defined. 1000 to 1004 are
    /// wrapper-level errors, and they are declared between 39 and 40, so declaration order does not
    /// follow numeric order. Do not rely on member order or on a contiguous range. For example, a
    /// check such as "code &gt; 39 is unknown" would misclassify 40 to 75. BadResistance (37) and
    /// UnobtainableResistance (54) share the same description, so tell them apart by value, not by
    /// text. Each summary gives the numeric value first. Keep it in step with the assigned value
    /// when you add members. The Description text is what gets shown to users, so keep it in step
    /// as well.
    /// </summary>
    [Serializable]
    public enum PiplxErrorCode : int
    {
        /// <summary>Pirml library is not in system</summary>
        [Description("Pirml library is not in system")]
        PirmlLibraryNotPresent = -1,

        /// <summary>Funtion failed, but the error code specific to Obnotra sub-subsystem is unknown</summary>
        [Description("Unknown error code")]
        UnknownError = -2,

        /// <summary>0 = function successful</summary>
        [Description("OK")]
        Success = 0,

        /// <summary>1 = No Obnotra card has the specified number</summary>
        [Description("No Obnotra card has the specified number")]
        NoCard = 1,

        /// <summary>2 = Cannot obtain information for specified card</summary>
        [Description("Cannot obtain information for specified card")]
        NoInfo = 2,

        /// <summary>3 = Specified card is disabled</summary>
        [Description("Specified card is disabled")]
        CardDisabled = 3,

        /// <summary>4 = Sub-unit value out-of-range for target card</summary>
        [Description("Sub-unit value out-of-range for target card")]
        BadSubunit = 4,

        /// <summary>5 = Bit-number out-of-range for target sub-unit</summary>
        [Description("Bit-number out-of-range for target sub-unit")]
        BadBit = 5,

        /// <summary>6 = Target sub-unit has no calibration data to read/write</summary>
        [Description("Target sub-unit has no calibration data to read/write")]
        NoCalibrationData = 6,

        /// <summary>7 = SafeArray type, shape or size is incorrect</summary>
        [Description("SafeArray type, shape or size is incorrect")]
        BadArray = 7,

        /// <summary>8 = Non-zero write data value is illegal for MUX sub-unit</summary>
        [Description("Non-zero write data value is illegal for MUX sub-unit")]
        MultiplexerIllegal = 8,

        /// <summary>9 = Execution would cause closure limit to be exceeded</summary>
        [Description("Execution would cause closure limit to be exceeded")]
        ExcessClosure = 9,

        /// <summary>10 = One or more of the specified channels cannot be masked</summary>
        [Description("One or more of the specified channels cannot be masked")]
        IllegalMask = 10,

        /// <summary>11 = Cannot activate an output that is masked</summary>
        [Description("Cannot activate an output that is masked")]
        OutputMasked = 11,

        /// <summary>12 = Cannot open a Obnotra card at the specified location</summary>
        [Description("Cannot open a Obnotra card at the specified location")]
        BadLocation = 12,

        /// <summary>13 = Failed read from hardware</summary>
        [Description("Failed read from hardware")]
        ReadFail = 13,

        /// <summary>14 = Failed write to hardware</summary>
        [Description("Failed write to hardware")]
        WriteFail = 14,

        /// <summary>15 = Hardware driver failure</summary>
        [Description("Hardware driver failure")]
        DriverOperation = 15,

        /// <summary>16 = Incompatible hardware driver version</summary>
        [Description("Incompatible hardware driver version")]
        DriverVersion = 16,

        /// <summary>17 = Function call incompatible with sub-unit type or capabilities</summary>
        [Description("Function call incompatible with sub-unit type or capabilities")]
        SubunitType = 17,

        /// <summary>18 = Matrix row value out-of-range</summary>
        [Description("Matrix row value out-of-range")]
        BadRow = 18,

        /// <summary>19 = Matrix column value out-of-range</summary>
        [Description("Matrix column value out-of-range")]
        BadColumn = 19,

        /// <summary>20 = Attenuation value out-of-range</summary>
        [Description("Attenuation value out-of-range")]
        BadAttenuation = 20,

        /// <summary>21 = Voltage value out-of-range</summary>
        [Description("Voltage value out-of-range")]
        BadVoltage = 21,

        /// <summary>22 = Calibration index value out-of-range</summary>
        [Description("Calibration index value out-of-range")]
        BadCalibrationIndex = 22,

        /// <summary>23 = Segment number out of range</summary>
        [Description("Segment number out of range")]
        BadSegment = 23,

        /// <summary>24 = Function code value out-of-range</summary>
        [Description("Function code value out of range")]
        BadFunctionCode = 24,

        /// <summary>25 = Sub-switch value out-of-range</summary>
        [Description("Sub-switch value out of range")]
        BadSubswitch = 25,

        /// <summary>26 = Action code out-of-range</summary>
        [Description("Action code out of range")]
        BadAction = 26,

        /// <summary>27 = Cannot execute due to corrupt sub-unit state</summary>
        [Description("Cannot execute due to corrupt sub-unit state")]
        StateCorrupt = 27,

        /// <summary>28 = Unrecognised attribute code</summary>
        [Description("Unrecognised attribute code")]
        BadAttributeCode = 28,

        /// <summary>29 = Timeout writing to EEPROM</summary>
        [Description("Timeout writing to EEPROM")]
        MemoryWriteTimeout = 29,

        /// <summary>30 = Operation is illegal in the sub-unit's current state</summary>
        [Description("Operation is illegal in the sub-unit's current state")]
        IllegalOperation = 30,

        /// <summary>31 = Unrecognised pot number requested</summary>
        [Description("Unrecognised pot number requested")]
        BadPot = 31,

        /// <summary>32 = Invalid write pattern for MATRIXR/MATRIXS sub-unit</summary>
        [Description("Invalid write pattern for MATRIXR/MATRIXS sub-unit")]
        MatrixIllegal = 32,

        /// <summary>33 = Attempted operation on non-existent channel</summary>
        [Description("Attempted operation on non-existent channel")]
        MissingChannel = 33,

        /// <summary>34 = Card cannot be accessed (failed/removed/unpowered)</summary>
        [Description("Card cannot be accessed (failed/removed/unpowered)")]
        CardInaccessible = 34,

        /// <summary>35 = Unsupported internal floating-point format (internal error)</summary>
        [Description("Unsupported internal floating-point format (internal error)")]
        BadFloatPointFormat = 35,

        /// <summary>36 = Sub-unit is not calibrated</summary>
        [Description("Sub-unit is not calibrated")]
        Uncalibrated = 36,

        /// <summary>37 = Unobtainable resistance value</summary>
        [Description("Unobtainable resistance value")]
        BadResistance = 37,

        /// <summary>38 = Invalid calibration store number</summary>
        [Description("Invalid calibration store number")]
        BadStore = 38,

        /// <summary>39 = Invalid mode value</summary>
        [Description("Invalid mode value")]
        BadMode = 39,

        /// <summary>1000 = Card is not opened</summary>
        [Description("Card is not opened")]
        CardIsNotOpened = 1000,

        /// <summary>1001 = Sub-unit type is not supported by the driver</summary>
        [Description("Sub-unit type is not supported by the driver")]
        SubunitNotSupported = 1001,

        /// <summary>1002 = An operation is not supported. For instance code in LXI can not access the PXI cards thought kernel driver</summary>
        [Description("An operation is not supported. For instance code in LXI can not access the PXI cards thought kernel driver")]
        UnsupportedOperation = 1002,

        /// <summary>1003 = Resource string cannot be used. There's no card with specified</summary>
        [Description("Resource string cannot be used. There's no card with specified")]
        UnusableVisaResource = 1003,

        /// <summary>1004 = Invalid VISA resource string</summary>
        [Description("Invalid VISA resource string")]
        InvalidVisaResource = 1004,

        /// <summary>40 = Conflicting device settings</summary>
        [Description("Conflicting device settings")]
        SettingsConflict = 40,

        /// <summary>41 = Function call incompatible with card type or capabilities</summary>
        [Description("Function call incompatible with card type or capabilities")]
        CardType = 41,

        /// <summary>42 = Switch pole value out-of-range</summary>
        [Description("Switch pole value out-of-range")]
        BadPole = 42,

        /// <summary>43 = Attempted to activate a non-existent capability</summary>
        [Description("Attempted to activate a non-existent capability")]
        MissingCapability = 43,

        /// <summary>44 = Action requires hardware that is not present</summary>
        [Description("Action requires hardware that is not present")]
        MissingHardware = 44,

        /// <summary>45 = Faulty hardware</summary>
        [Description("Faulty hardware")]
        HardwareFault = 45,

        /// <summary>46 = Failed to execute (e.g. blocked by a hardware condition)</summary>
        [Description("Failed to execute (e.g. blocked by a hardware condition)")]
        ExecutionFail = 46,

        /// <summary>47 = Current value out of range</summary>
        [Description("Current value out of range")]
        BadCurrent = 47,

        /// <summary>48 = Invalid range value</summary>
        [Description("Invalid range value")]
        BadRange = 48,

        /// <summary>49 = Attribute not supported</summary>
        [Description("Attribute not supported")]
        UnsupportedAttribute = 49,

        /// <summary>50 = Register number out of range</summary>
        [Description("Register number out of range")]
        BadRegister = 50,

        /// <summary>51 = Invalid channel closure or write pattern for pole-switched matrix sub-unit</summary>
        [Description("Invalid channel closure or write pattern for pole-switched matrix sub-unit")]
        MatrixPIllegal = 51,

        /// <summary>52 = Data buffer too small</summary>
        [Description("Data buffer too small")]
        BufferUndersize = 52,

        /// <summary>53 = Inconsistent shared access mode</summary>
        [Description("Inconsistent shared access mode")]
        InconsistentAccessMode = 53,

        /// <summary>54 = Unobtainable resistance value</summary>
        [Description("Unobtainable resistance value")]
        UnobtainableResistance = 54,

        /// <summary>55 = Unrecognised attribute value</summary>
        [Description("Unrecognised attribute value")]
        BadAttribute = 55,

        /// <summary>56 = Invalid output pointer</summary>
        [Description("Invalid Pointer")]
        InvalidPointer = 56,

        /// <summary>57 = Attribute is read-only</summary>
        [Description("Attribute is read-only")]
        ReadOnlyAttribute = 57,

        /// <summary>58 = Attribute is disabled</summary>
        [Description("Attribute is disabled")]
        AttributeDisabled = 58,

        /// <summary>59 = Main output is disabled, cannot enable the channel</summary>
        [Description("Main output is disabled, cannot enable the channel")]
        PsuMainOutputDisabled = 59,

        /// <summary>60 = Unable to allocate memory on Heap</summary>
        [Description("Unable to allocate memory on Heap")]
        OutOfMemoryHeap = 60,

        /// <summary>61 = Invalid ProcessID</summary>
        [Description("Invalid ProcessID")]
        InvalidProcessId = 61,

        /// <summary>62 = Shared memory error</summary>
        [Description("Shared memory error")]
        SharedMemoryErr = 62,

        /// <summary>63 = Card is opened by some other process in EXCLUSIVE MODE only</summary>
        [Description("Card is opened by a process in exclusive mode")]
        CardOpennedOtherProcess = 63,

        // DIO Error
        /// <summary>64 = DIO Port is disabled due to Over-Current Scenario</summary>
        [Description("DIO card PORT is disabled due to Over-Current Scenario")]
        DioPortDisabled = 64,
        /// <summary>65 = DIO Pattern File is invalid</summary>
        [Description("DIO Pattern File is invalid")]
        DioInvalidFile = 65,

        /// <summary>66 = DIO Dynamic Operation is active, action disabled</summary>
        [Description("DIO Dynamic operation is active, action not permissible")]
        DioDynamicActive = 66,

        /// <summary>67 = DIO File Entry Error</summary>
        [Description("DIO File Entry has error, check the file entries")]
        DioFileEntryErr = 67,

        /// <summary>69 = Interlock feature not supported</summary>
        [Description("Hardware Interlock feature not supported for the card")]
        HardwareInterlockNotSupported = 69,

        /// <summary>70 = Interlock loop not detected</summary>
        [Description("Hardware Interlock is not detected on the card, cannot use the function")]
        HardwareInterlockError = 70,

        /// <summary>71 = Channel is in disable state so Set_Measure_Set not works</summary>
        [Description("Channel is disabled, so Set/Measure/Set cannot be used")]
        SetMeasureSetChannelEnable = 71,

        /// <summary>72 = Measured Current out of range</summary>
        [Description("Measured Current out of range")]
        MeasuredCurrentOutOfRange = 72,

        /// <summary>73 = Temperature out of range</summary>
        [Description("Temperature value out of range")]
        TemperatureOutOfRange = 73,

        /// <summary>74 = Capture Engine running - operation unobtainable</summary>
        [Description("Capture Engine running - operation unobtainable")]
        CaptureEngineRunning = 74,

        /// <summary>75 = Invalid write pattern</summary>
        [Description("Invalid write pattern")]
        InvalidWritePattern = 75

    }
}
