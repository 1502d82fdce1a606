using System;

namespace Obnotra.Piplx.Interop
{
    #region Enumerations
    #region AccessTypesEnum Enumeration
    /// <summary>
    /// Numbering starts at 1, so default(AccessTypesEnum), which is 0, matches no named mode. Set
    /// the field explicitly.
    /// </summary>
    public enum AccessTypesEnum
    {
        Multiuser = 1,
        Exclusive = 2,
        ForceExclusive = 3
    };
    #endregion AccessTypesEnum Enumeration

    #region BatterySimulatorSubunit Enumeration
    public enum BatterySimulatorSubunit
    {
        /// <summary>
        /// The only member is 0, so default(BatterySimulatorSubunit) already equals
        /// AllBattSubUnits.
        /// </summary>
        AllBattSubUnits = 0
    };
    #endregion BatterySimulatorSubunit Enumeration

    #region CalibrationStore Enumeration
    public enum CalibrationStore
    {
        /// <summary>
        /// User is 0, so an unset CalibrationStore field selects User.
        /// </summary>
        User = 0,
        Factory = 1
    };
    #endregion

    #region CardCapabilities Enumeration
    [Flags]
    public enum CardCapabilities
    {
        /// <summary>
        /// None is 0, so HasFlag(None) is always true. Compare to None with == instead.
        /// </summary>
        None = 0,
        HardwareInterlock = 0x00000001,
        Measurement = 0x00000002,
        RelayCountingMemory = 0x00000004,
    }
    #endregion CardCapabilities Enumeration

    #region CardStatus Enumeration
    /// <summary>
    /// Several bits can be set at once, so test each one with &amp; rather than comparing whole
    /// values. These are bit values, not error numbers. LXIErrorCode.NoCard is 1 and
    /// LXIErrorCode.CardInaccessible is 0x22, while here they are 0x80000000 and 0x80000, so
    /// casting between the two enums gives the wrong member.
    /// </summary>
    [Flags]
    public enum CardStatus
    {
        /// <summary>
        /// Bit 31 is the sign bit of int, so the literal needs an unchecked cast and the member is
        /// negative. Any status with this bit set is below zero, so a test such as status &gt; 0
        /// misses it; test bits with &amp; instead.
        /// </summary>
        NoCard = unchecked((int)0x80000000),       //bit 31
        WrongDriver = 0x40000000,                  //bit 30
        EepromErr = 0x20000000,                    //bit 29
        Disabled = 0x10000000,                     //bit 28
        NoSub = 0x8000000,                         //bit 27
        Busy = 0x4000000,                          //bit 26
        HwFault = 0x2000000,                       //bit 25
        ParityError = 0x1000000,                   //bit 24
        PsuInhibited = 0x800000,                   //bit 23
        PsuShutdown = 0x400000,                    //bit 22
        PsuCurrentLimit = 0x200000,                //bit 21
        Corrupted = 0x100000,                      //bit 20
        /// <summary>
        /// The status bit is 0x80000, which differs from LXIErrorCode.CardInaccessible (0x22). Keep
        /// the two apart when turning a status into an error.
        /// </summary>
        CardInaccessible = 0x80000,                //bit 19
        Uncalibrated = 0x40000,                    //bit 18
        CalibrationDue = 0x20000,                  //bit 17
        /// <summary>
        /// This shares bit 17 with CalibrationDue, so its value is 0x20001. HasFlag(CalibrationDue)
        /// is true whenever this is set. HasFlag(BirstEnabled) needs both bits, so a status holding
        /// only 0x20000 does not match it.
        /// </summary>
        BirstEnabled = CalibrationDue | 0x00001,   //bit 17 and bit 0
        /// <summary>
        /// With a value of zero, HasFlag(Ok) is true for every status. Check for Ok with status ==
        /// CardStatus.Ok.
        /// </summary>
        Ok = 0,
    }
    #endregion CardStatus Enumeration

    #region CurrentLoopModes Enumeration
    /// <summary>
    /// Numbering starts at 1, so an unset field (0) is not a valid mode.
    /// </summary>
    public enum CurrentLoopModes
    {
        Mode4to20mA = 1,
        Mode0to24mA = 2,
        ModeMinus24to24mA = 3,
        Mode0to5V = 4,
        ModeMinus12to12V = 5,
        ModeMinus5to5V = 6,
    };
    #endregion CurrentLoopModes Enumeration

    #region CurrentMonitoringPrecision Enumeration
    /// <summary>
    /// These are not ordinal values. Each member is a fixed code, and the trailing comments give
    /// the same number in decimal (0x4425 is 17,445). Keep the hex and the decimal comment in step
    /// when editing.
    /// </summary>
    public enum CurrentMonitoringPrecision
    {
        Precision16for1100 = 0x4425,                    //17,445
        Precision1for140 = 0x4005,                      //16,389
        Precision1for8244 = 0x4403D,                    //278,589
        Precision16for824 = 0x443D,                     //17,469
    };
    #endregion CurrentMonitoringPrecision Enumeration

    #region DriverMode Enumeration
    [Flags]
    public enum DriverMode
    {
        /// <summary>
        /// Wait is zero, so it means only that NoWait is absent. HasFlag(Wait) is true for any
        /// mode, so test for NoWait instead.
        /// </summary>
        Wait = 0x0,
        NoWait = 0x1,
        Unlimited = 0x2,
        Reopen = 0x4,
        IgnoreTest = 0x8,
        SharedAccess = 0x10,
        SyncAbort = 0x20, //to restrict the amount API calls with SW settle delay. this option would kill HW abort.
        SimCard = 0x40,
        /// <summary>
        /// Debug sits at bit 16, leaving bits 7 to 15 unnamed between it and SimCard (0x40). A mode
        /// such as Debug | NoWait is 0x10001.
        /// </summary>
        Debug = 0x10000,
    };
    #endregion DriverMode Enumeration

    #region FaultInsertionRestriction Enumeration
    public enum FaultInsertionRestriction
    {
        /// <summary>
        /// Unrestricted is 0, so an unset field reads as Unrestricted.
        /// </summary>
        Unrestricted = 0,
        Restricted = 1
    };
    #endregion FaultInsertionRestriction Enumeration

    #region LXIErrorCode Enumeration
    /// <summary>
    /// Every value is written out and the list runs without gaps from 0x00 to 0x4B. Reserved1 keeps
    /// 0x44 occupied. Adding a code anywhere but after the last one would shift values that are
    /// already in use.
    /// </summary>
    public enum LXIErrorCode
    {
        // Generic errors (G-SCPI)
        NoErr = 0x00000000
        , NoCard = 0x00000001
        , NoInfo = 0x00000002
        , CardDisabled = 0x00000003

        // Switch errors (Various)
        , BadSub = 0x00000004
        , BadBit = 0x00000005
        , NoCalData = 0x00000006
        , BadArray = 0x00000007
        , MuxIllegal = 0x00000008
        , ExcessClosure = 0x00000009
        , IllegalMask = 0x0000000a
        , OutputMasked = 0x0000000b
        , BadLocation = 0x0000000c
        , ReadFail = 0x0000000d
        , WriteFail = 0x0000000e

        // Control errors (G-SCPI)
        , DriverOp = 0x0000000f
        , DriverVersion = 0x00000010
        , SubType = 0x00000011

        // Matrix errors (MATRIX)
        , BadRow = 0x00000012
        , BadColumn = 0x00000013

        // Attenuator errors (ATTEN)
        , BadAtten = 0x00000014

        // Power supply errors (PSUDC)
        , BadVoltage = 0x00000015

        // Driver errors (K-SCPI)
        , BadCalIndex = 0x00000016

        // Offset Null segment (ONGLOB)
        , BadSegment = 0x00000017 //card_offnullseg error

        // Chip comms errors (CCOMMS)
        , BadFuncCode = 0x00000018
        , BadSubswitch = 0x00000019

        // CIC error
        , BadAction = 0x0000001A  //cic error

        // corrupted state (R-SCPI)
        , StateCorrupt = 0x0000001B

        // Control errors (G-SCPI)
        , BadAttrCode = 0x0000001C

        // Attenuator EEPROM errors (EEPROM)
        , EepromWriteTmo = 0x0000001D

        // Driver command error
        , IllegalOp = 0x0000001E

        // Source error
        , BadPot = 0x0000001F

        // Matrix error to accomodate radio matrix (R-SCPI)
        , MatrixrIllegal = 0x00000020

        //Channel error
        , MissingChannel = 0x00000021

        //Card inaccessible or disconnected
        , CardInaccessible = 0x00000022

        //AttrSetItemBadFPFormat
        , BadFpFormat = 0x00000023

        // card uncalibrated (R-SCPI)
        , Uncalibrated = 0x00000024

        // Matrix error to accomodate PTOP (R-SCPI)
        , BadResistance = 0x00000025

        // ForceGet Store
        , BadStore = 0x00000026

        // Driver Mode
        , BadMode = 0x00000027

        // Set to different values for Set Measure Config, FM_SetOptimize and SW_SetOptimize
        , SettingsConflict = 0x00000028

        // Matrix error to confirm card_type is minus one when set Restrictive D type (R-SCPI)
        , CardType = 0x00000029

        // Matrix error to pole (R-SCPI)
        , BadPole = 0x0000002A

        // Matrix error for missing some capabilities (R-SCPI)
        , MissingCapability = 0x0000002B

        // Matrix error for missing some hardware elements to achieve the support of certain capabilities (R-SCPI)
        , MissingHardware = 0x0000002C

        // Matrix error for having HW elements failed or broken down (R-SCPI)
        , HardwareFault = 0x0000002D

        // Matrix command was rejected (R-SCPI)
        , ExecutionFail = 0x0000002E

        // Invalid current value for driver command
        , BadCurrent = 0x0000002F

        // Invalid range value for driver command
        , BadRange = 0x00000030

        // Attribute not supported by card
        , AttrUnsupported = 0x00000031

        // Bad register
        , BadRegister = 0x00000032

        // Matrix error to accomodate mat-p (R-SCPI)
        , MatrixPIllegal = 0x00000033

        // Buffer size is too small
        , BufferUndersize = 0x00000034

        // Self-Aligned Matrix error if meet exclusive or shared write protect (R-SCPI)
        , AccessMode = 0x00000035

        // Self-Aligned Matrix error when poor contact on CH_K (R-SCPI)
        , PoorResistance = 0x00000036

        // Invalid attribute value
        , BadAttrValue = 0x00000037

        // Invalid pointer to a user controled address
        , InvalidPointer = 0x00000038

        //Attribute read only
        , AttrReadOnly = 0x00000039

        //ATRx could not be enabled
        , AtrDisabled = 0x0000003A

        //Output cannot be turned on with the PSU
        , PsuMainOutputDisabled = 0x0000003B

        //OutOfMemoryHeapControl
        , OutOfMemoryHeap = 0x0000003C

        //Access denied due to invalid Process ID
        , InvalidPid = 0x0000003D

        //Problem with shared memory getting or attaching
        , SharedMemory = 0x0000003E

        //Card has already been opened by another process
        , CardOpenedByOtherProcess = 0x0000003F

        //Port is disable in this DIO subunit
        , DioPortDisabled = 0x00000040

        , DioInvalidFile = 0x00000041

        //This subunit is already in dynamic state. Could not perform any these actions: 
        //load pattern, set start/end, set software trigger, read error counters, go to start.
        , DioDynamicActive = 0x00000042

        //One of the error in DIO pattern file : either index, number of ports, port direction, n_index or n_byte is not equal to 
        //the var_total_number_of_entries.
        , DioFileNtryError = 0x00000043

        , Reserved1 = 0x00000044

        //HWIL (Hardware Interlock) is not supporting multi - card interconnect scenarios.
        , HardwareInterlockNotSupported = 0x00000045

        //Returned when one or more of the hardware interlock loops are open before 
        //performing a configuration operation that would result in the power state changing
        , HardwareInterlockError = 0x00000046

        //Attempt to enable a channel in set measurement that is part of a wrong measurement
        //set e.g. voltage BE#2, host set BE#1 to VRM and BE#2 to IRM
        , SetMeasureSetChannelEnable = 0x00000047

        //Measured current exceed alarm threshold - like OverCurrent
        , MeasuredCurrent = 0x00000048

        , BadTemperature = 0X00000049

        //Card capabilty is disable because comparator engine is running 
        , ComparatorEngineRunning = 0X0000004A

		// Pattern has wrong length for digital I/O
		, InvalidWritePattern = 0X0000004B  //moved to bottom so that it did not break compatibility with other products
    };
    #endregion LXIErrorCode Enumeration

    #region LvdtInputModes Enumeration
    /// <summary>
    /// Numbering starts at 1, so 0 names no input mode.
    /// </summary>
    public enum LvdtInputModes
    {
        Lvdt56Wire = 1,
        Lvdt4Wire = 2,
        Resolver = 3
    };
    #endregion LvdtInputModes Enumeration

    #region MatrixPTopology Enumeration
    public enum MatrixPTopology
    {
        /// <summary>
        /// NotApplicable is 0, so an unset topology reads as NotApplicable.
        /// </summary>
        NotApplicable = 0,
        RestrictiveX = 1,
        RestrictiveY = 2
    };
    #endregion MatrixPTopology Enumeration

    #region MaxDiagLength Enumeration
    /// <summary>
    /// The enum carries one size constant. Use it as (int)MaxDiagLength.Length, which is 1024.
    /// </summary>
    public enum MaxDiagLength
    {
        Length = 1024
    };
    #endregion MaxDiagLength Enumeration

    #region OutputSubunitCapabilities Enumeration
    [Flags]
    public enum OutputSubunitCapabilities
    {
        /// <summary>
        /// None is 0, so HasFlag(None) is always true. Check for ProgrammableThreshold directly.
        /// </summary>
        None = 0,
        ProgrammableThreshold = 1,
    };
    #endregion OutputSubunitCapabilities Enumeration

    #region PSUCapability Enumeration
    /// <summary>
    /// This enum has no member for 0, so an empty capability set prints as 0. Test each bit with
    /// &amp; rather than comparing to a name.
    /// </summary>
    [Flags]
    public enum PSUCapability
    {
        OutputControl = 1,
        OutputSense = 2,
        ProgVoltage = 4,
        ProgCurrent = 8,
        CurrentModeSense = 0x10
    }
    #endregion PSUCapability Enumeration

    #region PiplxErrorCode Enumeration
    /// <summary>
    /// The named codes run from 0x2001 to 0x2007, strictly between Base and EndMark. This keeps
    /// them clear of LXIErrorCode, which runs from 0x00 to 0x4B, so a single int can be checked
    /// against both enums without clashing.
    /// </summary>
    public enum PiplxErrorCode
    {
        Base = 0x00002000
        , InvalidSession = 0x00002001
        , FuncNotLoaded = 0x00002002
        , NotConnected = 0x00002003
        , FuncNotLocal = 0x00002004
        , NotInit = 0x00002005
        , ParamSize = 0X00002006
        , ResmanNotAvailable = 0x00002007
        , EndMark = 0x00002008
    }
    #endregion PiplxErrorCode Enumeration

    #region RelayClosureCount Enumeration
    /// <summary>
    /// This enum has no [Flags] attribute and 3 is not used, so the values are single choices and
    /// should not be OR-ed together. Converting 3 to this enum gives a value with no name.
    /// </summary>
    public enum RelayClosureCount
    {
        // Mem counting mode constants
        Disabled = 0
        , Every = 1
        , Close = 2
        , Bulk = 4
        , Commanded = 5
    };
    #endregion RelayClosureCount Enumeration

    #region ResCapability Enumeration
    [Flags]
    public enum ResCapability
    {
        /// <summary>
        /// None is 0, so HasFlag(None) is always true. Test the other bits one at a time.
        /// </summary>
        None = 0x0,
        Prec = 0x1,
        Zero = 0x2,
        Inf = 0x4,
        Ref = 0x8
    };
    #endregion ResCapability Enumeration

    #region SetResistanceMode Enumeration
    /// <summary>
    /// Mbb, ApplyPatternImmediate and NoSettlingDelay are 1, 2 and 4, but the enum has no [Flags]
    /// attribute. A combined value such as 6 therefore prints as the number 6 rather than as names.
    /// ResModeSet is 0, so it adds nothing when OR-ed.
    /// </summary>
    public enum SetResistanceMode
    {
        ResModeSet = 0
        , ResModeMbb = 1
        , ResModeApplyPatternImmediate = 2
        , ResModeNoSettlingDelay = 4

        // Debug constants used for AttrShuntRegisterWrite
        , ResModeDontSet = 999
        , ResModeEnd = 9999
    }
    #endregion SetResistanceMode Enumeration // Resistance Mode Constants

    #region Subunit Types
    /// <summary>
    /// Input and Switch are both 1, and the implicit InputComparator comes after Input, so it is 2,
    /// the same as Multiplexer. Each obsolete short name equals its long name. When several names
    /// share a value, Enum.ToString and Enum.GetName may return any of them, so compare by value,
    /// not by name. Enum.Parse accepts every name.
    /// </summary>
    public enum SubunitType
    {
        //v2+
        Input = 0x00000001     //subunit inputs
        , InputComparator      //subunit input interrupt comparator

        //v3
        , [Obsolete("Use SubunitType.Switch instead.")] Sw = Switch  //Switch       : "SW"   Switching            : "FITM"
        , Switch = 0x00000001
        //v4 (ums)
        , [Obsolete("Use SubunitType.Multiplexer instead.")] Mux = Multiplexer  //Mux          : "MUX"  Multiplexing         : "FITM"
        , Multiplexer = 0x00000002
        //v4.1
        , [Obsolete("Use SubunitType.MultiChannelMultiplexer instead.")] Muxm = MultiChannelMultiplexer  //Cluster Mux  : "MUXM" Multichannel Multiplexing            : "FITM"
        , MultiChannelMultiplexer = 0x00000003
        , [Obsolete("Use SubunitType.Matrix instead.")] Mat = Matrix  //Matrix:      : "MAT"  Simple Matrix        : "FITM" points
        , Matrix = 0x00000004
        , [Obsolete("Use SubunitType.RadioMatrix instead.")] Matr = RadioMatrix  //Radio Matrix  : "MATR" Radio Frequency Matrix       : "FITM" points
        , RadioMatrix = 0x00000005
        , [Obsolete("Use SubunitType.Digital instead.")] Dig = Digital  //Digital       : "DIG" Digital               : "FITM" points
        , Digital = 0x00000006
        , [Obsolete("Use SubunitType.Resistor instead.")] Res = Resistor   //Resistive     : "RES" Resistive             : "FITM" points of automation
        , Resistor = 0x00000007
        , [Obsolete("Use SubunitType.Attenuator instead.")] Atten = Attenuator  //Attenuator    : "ATTN" Attenuator
        , Attenuator = 0x00000008
        , [Obsolete("Use SubunitType.PowerSupply instead.")] Psudc = PowerSupply  //Power Supply  : "PSUDC" PowerSupply           : "DACH"
        , PowerSupply = 0x00000009
        , [Obsolete("Use SubunitType.BatterySimulator instead.")] Batt = BatterySimulator  //Batt Simulator: "BATT" Batt Simulator
        , BatterySimulator = 0x0000000A
        , [Obsolete("Use SubunitType.VoltageSource instead.")] Vsource = VoltageSource  //Voltage Source : "VSOURCE" Voltage Source
        , VoltageSource = 0x0000000B
        , [Obsolete("Use SubunitType.RestrictedMatrix instead.")] MatP = RestrictedMatrix  //Matrix p      : "MAT-P"  Restricted Matrix: "FITM" points
        , RestrictedMatrix = 0x0000000C
        , [Obsolete("Use SubunitType.EmulatedMux instead.")] MuxmS = EmulatedMux  //EMUX          : "MUXM-S"  Emulated Multichannel Multiplexing: "FITM" points
        , EmulatedMux = 0x0000000D
        , [Obsolete("Use SubunitType.FaultInsertion instead.")] FI = FaultInsertion  //Fault Insertion: "FI" Fault Insertion
        , FaultInsertion = 0x0000000E
        , DisplacementModule = 0x0000000F
        , PowerSource = 0x00000010
        , DigitalInputOutput = 0x00000011
        , SelfAlignedMatrix = 0x00000012
        , DigitalAnalogConverter = 0x00000013
        , Comparator = 0x00000014
        , FunctionGenerator = 0x00000015
    };
    #endregion Subunit Types

    #region SwitchAction Enumeration
    public enum SwitchAction
    {
        ActNone = 0 //No change to switch action. Used by OP and MM.
        , ActOpen = 1 //Switch is being opened from being closed.
        , ActClose = 2 //Switch is being closed from being open.
    };
    #endregion SwitchAction Enumeration

    #region SwitchFunction Enumeration
    public enum SwitchFunction
    {
        /// <summary>
        /// The values run from 0 to 6 with no gaps, and the enum has no [Flags] attribute, so a
        /// value names exactly one function.
        /// </summary>
        Channel = 0
        , XIso = 1
        , YIso = 2
        , XLoopthru = 3
        , YLoopthru = 4
        , XBifurcation = 5
        , YBifurcation = 6
    }
    #endregion SwitchFunction Enumeration

    #region ThermocoupleSimulatorRange Enumeration
    public enum ThermocoupleSimulatorRange
    {
        /// <summary>
        /// Auto is 0, so an unset range reads as Auto.
        /// </summary>
        Auto = 0
        , Low = 1
        , Medium = 2
        , High = 3
    }
    #endregion ThermocoupleSimulatorRange Enumeration

    #region VoltageSource Enumeration
    public enum VoltageSource
    {
        /// <summary>
        /// The only member is 0, so an unset VoltageSource field already means AllVsourceSubUnits.
        /// </summary>
        AllVsourceSubUnits = 0
    };
    #endregion VoltageSource Enumeration
    #endregion Enumerations

    #region Attribute Code Enumeration
    /// <summary>
    /// Supported Attribute Codes for use in Get (and/or Set) functions for Setting and Getting device parameters below.
    /// 
    /// Document Revision: 1.12, 1 April 2008
    /// pipx_user_guide.pdf: Version A.04 || pipx_user_guide.pdf: Version B.10
    /// </summary>
    public enum AttributeCodesEnum
    {
        // ReSharper disable InconsistentNaming
        AttrType = 0x400                                   //Equal to PiplxSubunitType in related subunit type files
        , AttrMode = 0x401                                  //OBSOLETE - attrMode
        , AttrConfigRegisterValue = 0x402                   //Lower Level
        , AttrShuntRegisterValue = 0x403                    //Lower Level
        , AttrCurrentA = 0x404                              //Equal to PiplxChDvmCurrent in related subunit type files
        , AttrInterlockStatus = 0x405                       //Equal to PiplxIntlkCurrentState in related subunit type files
        , AttrOvercurrentMainStatus = 0x406                 //Equal to PiplxChDvmOvercurrentMain in related subunit type files
        , AttrOvercurrentChannelStatus = 0x407              //Equal to PiplxChDvmOvercurrentChanStatus in related subunit type files
        , AttrOutputMainEnable = 0x408                      //OBSOLETE - attrOutputMain
        , AttrOutputChannelEnable = 0x409                   //OBSOLETE - attrOutputChannel

        // SetMeasureSets Attribute Codes                                                 //from <cikseta.h>
        , SetRange = 0x40A                                  //Equal to PiplxChDvmSelectRange in related subunit type files
        , LowRangeMin = 0x40B                               //Equal to PiplxChDvmLowRangeMin in related subunit type files
        , LowRangeMed = 0x40C                               //Equal to PiplxChDvmLowRangeMid in related subunit type files
        , LowRangeMax = 0x40D                               //Equal to PiplxChDvmLowRangeMax in related subunit type files
        , LowRangeMaxDev = 0x40E                            //Equal to PiplxChDvmLowRangeMaxDev in related subunit type files
        , LowRangePrecPc = 0x40F                            //Equal to PiplxChDvmLowRangePrecPercent in related subunit type files
        , LowRangePrecDel = 0x410                           //Equal to PiplxChDvmLowRangePrecDelta in related subunit type files
        , MedRangeMin = 0x411                               //Equal to PiplxChDvmMidRangeMin in related subunit type files
        , MedRangeMed = 0x412                               //Equal to PiplxChDvmMidRangeMid in related subunit type files
        , MedRangeMax = 0x413                               //Equal to PiplxChDvmMidRangeMax in related subunit type files
        , MedRangeMaxDev = 0x414                            //Equal to PiplxChDvmMidRangeMaxDev in related subunit type files
        , MedRangePrecPc = 0x415                            //Equal to PiplxChDvmMidRangePrecPercent in related subunit type files
        , MedRangePrecDel = 0x416                           //Equal to PiplxChDvmMidRangePrecDelta in related subunit type files
        , HighRangeMin = 0x417                              //Equal to PiplxChDvmHighRangeMin in related subunit type files
        , HighRangeHigh = 0x418                             //Equal to PiplxChDvmHighRangeMid in related subunit type files
        , HighRangeMax = 0x419                              //Equal to PiplxChDvmHighRangeMax in related subunit type files
        , HighRangeMaxDev = 0x41A                           //Equal to PiplxChDvmHighRangeMaxDev in related subunit type files
        , HighRangePrecPc = 0x41B                           //Equal to PiplxChDvmHighRangePrecPercent in related subunit type files
        , HighRangePrecDel = 0x41C                          //Equal to PiplxChDvmHighRangePrecDelta in related subunit type files

        , GetPotVal = 0x41D                                 //Get the contents of a pot.
        , SetPotVal = 0x41E                                 //Set the contents of a pot.
        , SavePotVal = 0x41F                                //Save the contents of a pot.
        , DataDump = 0x420                                  //Dump the contents of the FLASH EEPROM
        , MuxmMakeBeforeBreak = 0x421
        , TsTemperaturesCelsius = 0x42E
        , TsTemperaturesFahrenheit = 0x42F
        , TsEeprom = 0x430                                  //Lower Level
        , TsEepromOffset = 0x431                            //Lower Level
        , CardPcbNumber = 0x43D                             //Read the PCB number of the card.
        , CardPcbRevisionNumber = 0x43E                     //Read the revision number of the PCB
        , CardPcbFirmwareRevisionNumber = 0x43F             //Read the Firmware Revision Number of the PCB
        , CurrentMiliamps = 0x440                           //Lower Level, Equal to PiplxPsuDC...
        , VoltageVolts = 0x441                              //Lower Level, Equal to PiplxPsuDC...
        , SlewRate = 0x442                                  //OBSOLETE - VsSetOutput and VsSetClampingMode
        , IsSlew = 0x443                                    //OBSOLETE

        // VDT
        , VDTAutoInputAtten = 0x450                         //Lower Level, Equal to PiplxChVdt...
        , VDTChannelPosition = 0x451
        , VDTChannelPositionB = 0x452
        , VDTChannelPercentPosition = 0x453
        , VDTChannelPercentPositionB = 0x454
        , VDTChannelVoltageSum = 0x455
        , VDTChannelVoltageDiff = 0x456
        , VDTChannelOutGain = 0x457
        , VDTManualInputAtten = 0x458
        , VDTChannelMode = 0x459
        , VDTChannelDelayA = 0x45A
        , VDTChannelDelayB = 0x45B
        , VDTChannelInputLevel = 0x45C
        , VDTChannelInputFreq = 0x45D
        , VDTChannelOutLevel = 0x45E
        , VDTdsPicVersion = 0x45F
        , VDTChannelInvertA = 0x460
        , VDTChannelInvertB = 0x461
        , VDTPhaseTracking = 0x462
        , VDTSampleLoad = 0x463
        , VDTChannelInputFreqHiRes = 0x464
        , VDTLosThreshold = 0x465
        , VDTSmplBufferSize = 0x466
        , VDTChannelNullOffset = 0x467
        , VDTChannelLOSStatus = 0x468
        , VDTMaxOutVoltage = 0x469
        , VDTMinOutVoltage = 0x46A
        , VDTMaxInVoltage = 0x46B
        , VDTMinInVoltage = 0x46C
        , VDTPhaseDelayA = 0x46D
        , VDTPhaseDelayB = 0x46E

        , ResolverStartStopRotate = 0x470
        , ResolverNumOfTurns = 0x471
        , ResolverRotateSpeed = 0x472
        , ResolverPosition = 0x473
        , ResolverPosition0to360 = 0x474
        , VDTNoWait = 0x475

        , RampResponse = 0x476                                         //Lower Level, Equal to PiplxChPs...

        , SettleDelayZero = 0x480                                      //Lower Level, Equal to PiplxDriver...

        , MeasureConfig = 0x481                                        //Decimal: 1153
        , Load = 0x482                                                 //Decimal: 1154
        , ProgThreshold = 0x483                                        //Decimal: 1155
        , SubCapabilities = 0x484                                      //Decimal: 1156
        , ProgThresholdArray = 0x485                                   //Decimal: 1157
        , ProgThresholdArrayCount = 0x486                              //Decimal: 1158

        , DioPatternMode = 0x490                                      //Decimal: 1168, Equal to PiplxDigitalInputOutputMode...
        , DioExtClockMode = 0x491                                     //Decimal: 1169
        , DioPattern = 0x492                                          //Decimal: 1170
        , DioPatternOffset = 0x493                                    //Decimal: 1171
        , DioPatternTotalCount = 0x494                                //Decimal: 1172
        , DioExtClockIoState = 0x495                                  //Decimal: 1173
        , DioExtClockIoDir = 0x496                                    //Decimal: 1174

        , VoltAmpOffset = 0x4A0                                       //Decimal: 1184

        , ThermoSetTemperature = 0x4B0                                //Decimal: 1200, Equal to PiplxThermoSimulator...
        , ThermoType = 0x4B1                                          //Decimal: 1201
        , ThermoTemperatureScale = 0x4B2                              //Decimal: 1202
        , ThermoGetVoltage = 0x4B3                                    //Decimal: 1203
        , ThermoCalcVoltage = 0x4B4                                   //Decimal: 1204
        , ThermoCalcTemperature = 0x4B5                               //Decimal: 1205

        , PrtSetTemperature = 0x4B6                                   //Decimal: 1206, Equal to PiplxPrtSimulator...
        , PrtType = 0x4B7                                             //Decimal: 1207
        , PrtTemperatureScale = 0x4B8                                 //Decimal: 1208
        , PrtResR0 = 0x4B9                                            //Decimal: 1209
        , PrtGetOhms = 0x4BA                                          //Decimal: 1210
        , PrtRtdTempCoefficient = 0x4BB                               //Decimal: 1211
        , PrtCalcResistance = 0x4BC                                   //Decimal: 1212
        , PrtCalcTemp = 0x4BD                                         //Decimal: 1213
        , PrtCoeffUsrA = 0x4BE                                        //Decimal: 1214
        , PrtCoeffUsrB = 0x4BF                                        //Decimal: 1215
        , PrtCoeffUsrC = 0x4C0                                        //Decimal: 1216

        , ResolverReverseStartStopRotate = 0x4C1

        , HwInterlockMultiConfig = 0x4D0                              //Decimal: 1232, Equal to PiplxHardwareInterlock...
        , HwInterlockMultiConfigCardPopulation = 0x4D1                //Decimal: 1233
        , MultiY = 0x4D2


        , DioIntClock = 0x1000                      //Decimal: 4096, Equal to PiplxDigitalInputOutputInt...
        , DioIntClockFreq = 0x1001                  //Decimal: 4097
        , DioStartPosition = 0x1002                 //Decimal: 4098
        , DioEndPosition = 0x1003                   //Decimal: 4099
        , DioDynamicContinuous = 0x1004             //Decimal: 4100
        , DioDynamicOneLoop = 0x1005                //Decimal: 4101
        , DioLoadPatternFile = 0x1007               //Decimal: 4103
        , DioSoftwareTrigger = 0x1008               //Decimal: 4104
        , DioDynamicBusy = 0x1009                   //Decimal: 4105
        , DioAllPortData = 0x100A                   //Decimal: 4106
        , DioAllPortDataOffset = 0x100B             //Decimal: 4107
        , DioFifoPosition = 0x100C                  //Decimal: 4108
        , DioAbort = 0x100d                         //Decimal: 4109
        , DioPatternFileErr = 0x100e                //Decimal: 4110
        , DioSavePatternFile = 0x100f               //Decimal: 4111
        , DioValidatePatternFile = 0x1010           //Decimal: 4112
        , DioGoToStart = 0x1011                     //Decimal: 4113
        , DioClockDelay = 0x1012

        , CardCapabilities = 0x1100                 //Decimal: 4352, Equal to PiplxCard...
        , BattSetMeasureSet = 0x1101                //Decimal: 4353, BATT Simulator current measure set.
        , TemperatureSensorCount = 0x1102           //Decimal: 4354
        , GlobalAddressSlotNumber = 0x1103          //Decimal: 4355
        , FlushRcDataSyncOption = 0x1104            //Decimal: 4356

        , CmpPolarity = 0x1200
        , CmpPhyTrigMode = 0x1201
        , CmpVirTrigMode = 0x1202
        , CmpVirOrAnd = 0x1203
        , CmpRange = 0x1204
        , CmpTreshold = 0x1205
        , CmpDebounceTime = 0x1206
        , CmpPhyMask = 0x1207
        , CmpVirMask = 0x1208
        , CmpCaptureEnable = 0x1209
        , CmpCaptureAppend = 0x120A
        , CmpCaptureIndex = 0x120B
        , CmpReadOffset = 0x120C
        , CmpReadDD3 = 0x120D
        , CmpPhyState = 0x120E
        , CmpVirState = 0x120F
        , CmpPhyFptMask = 0x1210
        , CmpVirFptMask = 0x1211
        , CmpFptReset = 0x1212
        , CmpDD3Reset = 0x1213
        , CmpTimeStamp = 0x1214
        , CmpTimeStampRef = 0x1215
        , CmpTimeStampReset = 0x1216
        // ReSharper restore InconsistentNaming
    };
    #endregion Attribute Code Enumeration

    #region Subunit Attribute Code Enumeration
    /// <summary>
    /// Supported Subunit Attribute Codes for use in Get (and/or Set) functions for 
    /// Setting and Getting device subunit capability parameters below..
    /// 
    /// Document Revision: 1.8, 10 Jan 2007
    /// pipx_user_guide.pdf: Version A.04
    /// </summary>
    public enum AttrCode
    {
        /// <summary>
        /// Codes 0x01 to 0x05 are spaced apart from the segment codes at 0x100 and 0x200, so a new
        /// subswitch code fits below 0x100 without touching them.
        /// </summary>
        ChannelSubswitches = 0x01,
        XIsoSubswitches = 0x02,
        YIsoSubswitches = 0x03,
        XLoopthruSubswitches = 0x04,
        YLoopthruSubswitches = 0x05,
        /// <summary>
        /// Each XSegmentNNSize is this value plus NN. For example, XSegment12Size is 0x100 + 12 =
        /// 0x10C. Only segments 1 to 12 have names; (AttrCode)(0x100 + 13) still casts, but
        /// ToString shows the number.
        /// </summary>
        NumXSegments = 0x100,
        XSegment01Size = 0x101,
        XSegment02Size = 0x102,
        XSegment03Size = 0x103,
        XSegment04Size = 0x104,
        XSegment05Size = 0x105,
        XSegment06Size = 0x106,
        XSegment07Size = 0x107,
        XSegment08Size = 0x108,
        XSegment09Size = 0x109,
        XSegment10Size = 0x10A,
        XSegment11Size = 0x10B,
        XSegment12Size = 0x10C,
        /// <summary>
        /// This follows the same pattern as the X segments, with YSegmentNNSize equal to 0x200 +
        /// NN. YSegment02Size is 0x202. Only two Y segments have names.
        /// </summary>
        NumYSegments = 0x200,
        YSegment01Size = 0x201,
        YSegment02Size = 0x202
    }
    #endregion Subunit Attribute Code Enumeration
}
