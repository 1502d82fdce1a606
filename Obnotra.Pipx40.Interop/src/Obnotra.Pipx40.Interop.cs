namespace Obnotra.Pipx40.Interop {
    using System;
    
    
    /// <summary>
    /// Standard Pipx40 error codes.
    /// </summary>
    public enum ErrorCode {
        
        /// <summary>
        /// Bad LXI/HiSLIP session.
        /// </summary>
        BadSession = -1074001920,
        
        /// <summary>
        /// No information for the specified card.
        /// </summary>
        NoInfo = -1074001919,
        
        /// <summary>
        /// The specified card is disabled.
        /// </summary>
        CardDisabled = -1074001918,
        
        /// <summary>
        /// Illegal subaddress - outside of allowable range.
        /// </summary>
        BadSub = -1074001917,
        
        /// <summary>
        /// Illegal channel specified for this subsystem.
        /// </summary>
        BadChannel = -1074001916,
        
        /// <summary>
        /// No calibration data is available for the required entity.
        /// </summary>
        NoCalData = -1074001915,
        
        /// <summary>
        /// Illegal array parameter passed to a function.
        /// </summary>
        BadArray = -1074001914,
        
        /// <summary>
        /// Illegal switch closure that violates topological constraints.
        /// Additional details available in subunit error queue.
        /// </summary>
        MuxIllegal = -1074001913,
        
        /// <summary>
        /// Excessive switch closures within defined EMUX bank has led to over current condition.
        /// </summary>
        ExcessClosure = -1074001912,
        
        /// <summary>
        /// Closure list contained an illegal masked channel.
        /// </summary>
        IllegalMask = -1074001911,
        
        /// <summary>
        /// Designated output is masked and may not be used as a channel in an EMUX bank.
        /// </summary>
        OutputMasked = -1074001910,
        
        /// <summary>
        /// Internal subunit initialisation failure, unable to complete request.
        /// </summary>
        FailedInit = -1074001909,
        
        /// <summary>
        /// Failed to read specified control register.
        /// </summary>
        ReadFail = -1074001908,
        
        /// <summary>
        /// Failed to write specified control register.
        /// </summary>
        WriteFail = -1074001907,
        
        /// <summary>
        /// Exceptional condition within VISA framework.
        /// </summary>
        VisaOp = -1074001906,
        
        /// <summary>
        /// Library incompatibility condition encountered within VISA framework.
        /// </summary>
        VisaVersion = -1074001905,
        
        /// <summary>
        /// Incompatible device type encountered whilst attempting to locate specified subunit.
        /// </summary>
        SubType = -1074001904,
        
        /// <summary>
        /// The requested row is out of range.
        /// </summary>
        BadRow = -1074001903,
        
        /// <summary>
        /// The requested column is out of range.
        /// </summary>
        BadColumn = -1074001902,
        
        /// <summary>
        /// The requested attenuator setting is out of range.
        /// </summary>
        BadAtten = -1074001901,
        
        /// <summary>
        /// The attenuator performance is limited at this voltage.
        /// </summary>
        BadVoltage = -1074001900,
        
        /// <summary>
        /// The attenuator calibration index was out of range.
        /// </summary>
        BadCalIndex = -1074001899,
        
        /// <summary>
        /// The attenuator no longer complies with the requested attenuation.
        /// </summary>
        BadSegment = -1074001898,
        
        /// <summary>
        /// The attenuator was sent an invalid command.
        /// </summary>
        BadFuncCode = -1074001897,
        
        /// <summary>
        /// Illegal Subswitch within defined configuration.
        /// </summary>
        BadSubswitch = -1074001896,
        
        /// <summary>
        /// Illegal Action.
        /// </summary>
        BadAction = -1074001895,
        
        /// <summary>
        /// Corrupt Subunit state.
        /// </summary>
        StateCorrupt = -1074001894,
        
        /// <summary>
        /// Illegal LabWindows Get or Set Attribute.
        /// </summary>
        BadAttrCode = -1074001893,
        
        /// <summary>
        /// TIMEOUT occurred while waiting for the EEPROM write to EEPROM.
        /// </summary>
        EepromWriteTmo = -1074001892,
        
        /// <summary>
        /// An illegal operation was attempted.
        /// </summary>
        IllegalOp = -1074001891,
        
        /// <summary>
        /// An illegal POT channel or wiper position was seleted.
        /// </summary>
        BadPot = -1074001890,
        
        /// <summary>
        /// An illegal for this particular instance of the Card.
        /// </summary>
        MatrixrIllegal = -1074001889,
        
        /// <summary>
        /// The requested channel is not available on this entity.
        /// </summary>
        MissingChannel = -1074001888,
        
        /// <summary>
        /// Unable to detect the specified card at the designated LXI address.
        /// </summary>
        CardInaccessible = -1074001887,
        
        /// <summary>
        /// The floating point numeric value in a string did not conform to any acceptable format.
        /// </summary>
        BadFpFormat = -1074001886,
        
        /// <summary>
        /// This card has not been fully characterised, and certain functions may not work as expected.
        /// </summary>
        Uncalibrated = -1074001885,
        
        /// <summary>
        /// Cannot set the requested level of accuracy.
        /// </summary>
        BadResistance = -1074001884,
        
        /// <summary>
        /// The Voltage/Amperage Generator FPGA failed to store at least one operation into buffer ahead of execution by FSM.
        /// </summary>
        BadStore = -1074001883,
        
        /// <summary>
        /// The Voltage/Amperage Generator FPGA was presented an invalid operation mode.
        /// </summary>
        BadMode = -1074001882,
        
        /// <summary>
        /// The device settings specified by the user conflict with one another.
        /// </summary>
        SettingsConflict = -1074001881,
        
        /// <summary>
        /// An invalid card type was specified for accessing a subunit.
        /// </summary>
        CardType = -1074001880,
        
        /// <summary>
        /// An illegal POLE number has been selected.
        /// </summary>
        BadPole = -1074001879,
        
        /// <summary>
        /// The card connected does not have the capabilities to perform the action asked for.
        /// </summary>
        MissingCapability = -1074001878,
        
        /// <summary>
        /// The hardware required to perform the actionis not installed or reachable.
        /// </summary>
        MissingHardware = -1074001877,
        
        /// <summary>
        /// The device reported a fault state.
        /// </summary>
        HardwareFault = -1074001876,
        
        /// <summary>
        /// Internal exception condition has been encountered, contact support.
        /// </summary>
        ExecutionFail = -1074001875,
        
        /// <summary>
        /// The requested setting is outside of programmer limits.
        /// </summary>
        BadCurrent = -1074001874,
        
        /// <summary>
        /// The resistance range requested is outside the resistors range.
        /// </summary>
        BadRange = -1074001873,
        
        /// <summary>
        /// Indicates that the attribute specified is not supported by this instrument.
        /// </summary>
        AttrUnsupported = -1074001872,
        
        /// <summary>
        /// At least one of the registers in the instrument could not be altered.
        /// </summary>
        BadRegister = -1074001871,
        
        /// <summary>
        /// An illegal for this particular instance of the Card.
        /// </summary>
        MatrixPIllegal = -1074001870,
        
        /// <summary>
        /// The specified buffer size was too small to contain the string.
        /// </summary>
        BufferUndersize = -1074001869,
        
        /// <summary>
        /// An inconsistency in the access mode has been detected. For example the user is trying
        /// to access the channel list using subunit access.
        /// </summary>
        InconsistentAccessMode = -1074001868,
        
        /// <summary>
        /// The resistor cannot provide this accuracy and the hiSpeed parameter was set low. Try setting hiSpeed high.
        /// </summary>
        UnobtainableResistance = -1074001867,
        
        /// <summary>
        /// The value specified by an attribute violated its constraints.
        /// </summary>
        BadAttributeValue = -1074001866,
        
        /// <summary>
        /// The parameter is null.
        /// </summary>
        InvalidPointer = -1074001865,
        
        /// <summary>
        /// The attribute specified is Read Only.
        /// </summary>
        AttributeReadOnly = -1074001864,
        
        /// <summary>
        /// The attribute specified was not available as the appropriate Sub-Channel Mode was disabled.
        /// </summary>
        AttributeDisabled = -1074001863,
        
        /// <summary>
        /// Cannot change output voltage or current limit properties while the main output is enabled.
        /// </summary>
        PsuMainOutputDisabled = -1074001862,
        
        /// <summary>
        /// An error occured allocating heap memory.
        /// </summary>
        OutOfMemoryHeap = -1074001861,
        
        /// <summary>
        /// An error occured creating named mutex.
        /// </summary>
        InvalidPid = -1074001860,
        
        /// <summary>
        /// An error occured creating shared memory.
        /// </summary>
        SharedMemory = -1074001859,
        
        /// <summary>
        /// The card has already opened in another process.
        /// </summary>
        CardOpenedByOtherProcess = -1074001858,
        
        /// <summary>
        /// Port D of DIO card is disabled and fixed as input.
        /// </summary>
        DioPortDisabled = -1074001857,
        
        /// <summary>
        /// Dynamic Pattern File is not valid for some reason; call pickdio40_ValidatePatternFile() for details.
        /// </summary>
        DioInvalidFile = -1074001856,
        
        /// <summary>
        /// Illegal to attempt operation while any Dynamic operation is active.
        /// </summary>
        DioDynamicActive = -1074001855,
        
        /// <summary>
        /// Error in Pattern file which is not structural e.g. times out of range.
        /// </summary>
        DioFileEntryErr = -1074001854,
        
        /// <summary>
        /// Attribute is reserved and not assigned yet.
        /// </summary>
        Reserved1 = -1074001853,
        
        /// <summary>
        /// The requested hardware interlock function is not available on this module.
        /// </summary>
        HardwareInterlockNotSupported = -1074001852,
        
        /// <summary>
        /// Device reports a hardware interlock fault (e.g. interlock active, or failed to engage).
        /// </summary>
        HardwareInterlockError = -1074001851,
        
        /// <summary>
        /// The channel you are attempting to enable is outside the range of the assigned measurement set.
        /// </summary>
        SetMeasureSetChannelEnable = -1074001850,
        
        /// <summary>
        /// The power supply is in current sense mode and can measure the output current.
        /// </summary>
        MeasuredCurrent = -1074001849,
        
        /// <summary>
        /// The requested temperature is outside the available range.
        /// </summary>
        BadTemperature = -1074001848,
        
        /// <summary>
        /// This operation cannot be done if Comparator Engine is running.  Halt the Comparator Engine first.
        /// </summary>
        ComparatorEngineRunning = -1074001847,
        
        /// <summary>
        /// The pattern is invalid to write to a subsystem. The valid pattern is depends on each subsystem like a pair of 1 and 0 around once.
        /// </summary>
        InvalidWritePattern = -1074001846,
        
        /// <summary>
        /// Unknown error code.
        /// </summary>
        Unknown = -1073999873,
    }
    
    /// <summary>
    /// SetResistance modes.
    /// </summary>
    public enum SetResistanceMode {
        
        /// <summary>
        /// Values are passed to the driver as plain integers, so each number must stay as it is.
        /// Assigned values are 0, 1, 2, 4, 999 and 9999 with gaps, so a loop that counts upward
        /// from one mode will produce undefined values.
        /// </summary>
        SpecifiedValue = 0,
        
        MakeBeforeBreak = 1,
        
        ApplyPattern = 2,
        
        /// <summary>
        /// The value skips 3. The enum has no Flags attribute, so combining modes with a bitwise OR
        /// yields a value with no name here, and ToString shows it as a number.
        /// </summary>
        NoSettling = 4,
        
        /// <summary>
        /// This value sits far from the other modes, so a range check that only accepts 0 to 4
        /// would reject it.
        /// </summary>
        CalculateOnly = 999,
        
        /// <summary>
        /// This is the largest value in the enum. A range check against it would accept every
        /// number up to 9999, including the many that have no name here.
        /// </summary>
        ModesEnd = 9999,
    }
    
    /// <summary>
    /// Relay closure count.
    /// </summary>
    public enum RelayClosureCount {
        
        /// <summary>
        /// Zero is the default for a field of this type, so an uninitialised value reads as
        /// Disabled.
        /// </summary>
        Disabled = 0,
        
        Every = 1,
        
        Close = 2,
        
        /// <summary>
        /// There is no member with value 3. Casting 3 to this enum succeeds but Enum.IsDefined
        /// returns false for it.
        /// </summary>
        Bulk = 4,
        
        Commanded = 5,
    }
    
    /// <summary>
    /// LVDT Input Modes.
    /// </summary>
    public enum LvdtInputModes {
        
        /// <summary>
        /// Numbering starts at 1. default(LvdtInputModes) is 0, which has no name, so a value that
        /// was never set can be detected by comparing with 0.
        /// </summary>
        Lvdt56Wire = 1,
        
        Lvdt4Wire = 2,
        
        Resolver = 3,
    }
    
    /// <summary>
    /// Subunit types.
    /// </summary>
    public enum SubunitType {
        
        /// <summary>
        /// Zero has no name in this enum, so default(SubunitType) is an unnamed value.
        /// </summary>
        Input = 1,
        
        InputComparator = 2,
        
        [System.ObsoleteAttribute("Use SubunitType.Switch instead.")]
        Sw = 1,
        
        Switch = 1,
        
        [System.ObsoleteAttribute("Use SubunitType.Multiplexer instead.")]
        Mux = 2,
        
        Multiplexer = 2,
        
        [System.ObsoleteAttribute("Use SubunitType.MultiChannelMultiplexer instead.")]
        Muxm = 3,
        
        MultiChannelMultiplexer = 3,
        
        [System.ObsoleteAttribute("Use SubunitType.Matrix instead.")]
        Mat = 4,
        
        Matrix = 4,
        
        [System.ObsoleteAttribute("Use SubunitType.RadioMatrix instead.")]
        Matr = 5,
        
        RadioMatrix = 5,
        
        [System.ObsoleteAttribute("Use SubunitType.Digital instead.")]
        Dig = 6,
        
        Digital = 6,
        
        [System.ObsoleteAttribute("Use SubunitType.Resistor instead.")]
        Res = 7,
        
        Resistor = 7,
        
        /// <summary>
        /// Each obsolete name has the same number as the member that replaces it.
        /// Code that still uses the old name sends the same integer, and both names compare equal.
        /// </summary>
        [System.ObsoleteAttribute("Use SubunitType.Attenuator instead.")]
        Atten = 8,
        
        /// <summary>
        /// Because Atten has the same value, Enum.GetName and ToString may return either name for
        /// 8. Code that parses the string form should accept both.
        /// </summary>
        Attenuator = 8,
        
        [System.ObsoleteAttribute("Use SubunitType.PowerSupply instead.")]
        Psudc = 9,
        
        PowerSupply = 9,
        
        [System.ObsoleteAttribute("Use SubunitType.BatterySimulator instead.")]
        Batt = 10,
        
        BatterySimulator = 10,
        
        [System.ObsoleteAttribute("Use SubunitType.VoltageSource instead.")]
        Vsource = 11,
        
        VoltageSource = 11,
        
        /// <summary>
        /// The obsolete names from here on keep their upper-case form. Renaming them changes the
        /// source-level API even though the numbers stay the same.
        /// </summary>
        [System.ObsoleteAttribute("Use SubunitType.RestrictedMatrix instead.")]
        TYPE_MATP = 12,
        
        RestrictedMatrix = 12,
        
        [System.ObsoleteAttribute("Use SubunitType.EmulatedMux instead.")]
        TYPE_MUXMS = 13,
        
        EmulatedMux = 13,
        
        [System.ObsoleteAttribute("Use SubunitType.FaultInsertion instead.")]
        TYPE_FI = 14,
        
        FaultInsertion = 14,
        
        [System.ObsoleteAttribute("Use SubunitType.DisplacementModule instead.")]
        TYPE_DM = 15,
        
        DisplacementModule = 15,
        
        /// <summary>
        /// Values 16 to 21 have no obsolete alias. Any new kind must take a number above 21 so that
        /// none of the existing integers change meaning.
        /// </summary>
        PowerSource = 16,
        
        DigitalInputOutput = 17,
        
        SelfAlignedMatrix = 18,
        
        DigitalAnalogConverter = 19,
        
        Comparator = 20,
        
        FunctionGenerator = 21,
    }
    
    /// <summary>
    /// Switch actions.
    /// </summary>
    public enum SwitchAction {
        
        /// <summary>
        /// As the zero member, ActNone is what an unset SwitchAction field holds.
        /// </summary>
        ActNone = 0,
        
        ActOpen = 1,
        
        ActClose = 2,
    }
    
    /// <summary>
    /// Power supply capabilities.
    /// </summary>
    [System.FlagsAttribute()]
    public enum PSUCapability {
        
        /// <summary>
        /// Each member is a distinct power of two, so a capability word from the instrument can
        /// hold any combination. Test one bit with HasFlag or a mask, for example (caps &amp;
        /// PSUCapability.ProgCurrent) != 0. A word with value 12 holds ProgVoltage and ProgCurrent.
        /// </summary>
        OutputControl = 1,
        
        OutputSense = 2,
        
        ProgVoltage = 4,
        
        ProgCurrent = 8,
        
        /// <summary>
        /// The enum has no zero member. A word with no bits set prints as "0", and HasFlag with a
        /// zero argument would always return true.
        /// </summary>
        CurrentModeSense = 16,
    }
    
    /// <summary>
    /// SelfTest fault codes.
    /// </summary>
    public enum SelftestFault {
        
        /// <summary>
        /// Numbering starts at 1, so 0 is not a named fault and can stand for no fault having been
        /// recorded.
        /// </summary>
        Unknown = 1,
        
        WrongDriver = 2,
        
        EepromError = 3,
        
        Hardware = 4,
        
        Parity = 5,
        
        CardInaccessible = 6,
        
        Uncalibrated = 7,
        
        CalibrationDue = 8,
    }

    /// <summary>
    /// Resistor capabilities.
    /// </summary>
    [System.FlagsAttribute()]
    public enum ResCapability {
        
        /// <summary>
        /// The zero member gives a name to a word with no bits set. HasFlag(ResCapability.None) is
        /// true for every value, so test for "no capabilities" with equality instead.
        /// </summary>
        None = 0,
        
        /// <summary>
        /// The named bits are 1, 2, 4 and 8. For example, a value of 6 means Zero and Inf together.
        /// </summary>
        Prec = 1,
        
        Zero = 2,
        
        Inf = 4,
        
        Ref = 8,
    }
    
    /// <summary>
    /// Get/Set attribute codes.
    /// </summary>
    public enum GetAttributeCodes {

        /// <summary>
        /// The same codes are used both to read and to write settings, as the entries named
        /// SetPotVal and SavePotVal show. The numbers are passed to the driver unchanged, so none
        /// may be renumbered.
        /// </summary>
        Type = 1024,

        Mode = 1025,

        ConfigRegister = 1026,

        ShuntvoltageRegister = 1027,

        CurrentA = 1028,

        InterlockStatus = 1029,

        MainOvercurrentStatus = 1030,

        ChannelOvercurrentStatus = 1031,

        MainOutputEnable = 1032,

        ChannelOutputEnable = 1033,

        SetRange = 1034,

        LowRangeMin = 1035,

        LowRangeMed = 1036,

        LowRangeMax = 1037,

        LowRangeMaxDev = 1038,

        LowRangePrecPc = 1039,

        LowRangePrecDel = 1040,

        MedRangeMin = 1041,

        MedRangeMed = 1042,

        MedRangeMax = 1043,

        MedRangeMaxDev = 1044,

        MedRangePrecPc = 1045,

        MedRangePrecDel = 1046,

        HighRangeMin = 1047,

        HighRangeHigh = 1048,

        HighRangeMax = 1049,

        HighRangeMaxDev = 1050,

        HighRangePrecPc = 1051,

        HighRangePrecDel = 1052,

        GetPotVal = 1053,

        SetPotVal = 1054,

        SavePotVal = 1055,

        DataDump = 1056,

        /// <summary>
        /// Codes 1058 to 1069 have no name here. Casting one of them gives an unnamed value, and
        /// the driver decides whether to accept it.
        /// </summary>
        MuxmMakeBeforeBreak = 1057,

        /// <summary>
        /// This block and the next pair of blocks are separated by gaps (1074–1084 and 1092–1103).
        /// New entries must not reuse a number from another group.
        /// </summary>
        TsTemperaturesCelsius = 1070,

        TsTemperaturesFahrenheit = 1071,

        TsEeprom = 1072,

        TsEepromOffset = 1073,

        CardPcbNumber = 1085,

        CardPcbRevisionNumber = 1086,

        CardPcbFirmwareRevisionNumber = 1087,

        CurrentMiliamps = 1088,

        VoltageVolts = 1089,

        SlewRate = 1090,

        IsSlew = 1091,

        VDTAutoInputAtten = 1104,

        VDTChannelPosition = 1105,

        VDTChannelPositionB = 1106,

        VDTChannelPercentPosition = 1107,

        VDTChannelPercentPositionB = 1108,

        VDTChannelVoltageSum = 1109,

        VDTChannelVoltageDiff = 1110,

        VDTChannelOutGain = 1111,

        VDTManualInputAtten = 1112,

        VDTChannelMode = 1113,

        VDTChannelDelayA = 1114,

        VDTChannelDelayB = 1115,

        VDTChannelInputLevel = 1116,

        VDTChannelInputFreq = 1117,

        VDTChannelOutLevel = 1118,

        VDTdsPicVersion = 1119,

        VDTChannelInvertA = 1120,

        VDTChannelInvertB = 1121,

        VDTPhaseTracking = 1122,

        VDTSampleLoad = 1123,

        VDTChannelInputFreqHiRes = 1124,

        VDTLosThreshold = 1125,

        VDTSmplBufferSize = 1126,

        VDTChannelNullOffset = 1127,

        VDTChannelLOSStatus = 1128,

        VDTMaxOutVoltage = 1129,

        VDTMinOutVoltage = 1130,

        VDTMaxInVoltage = 1131,

        VDTMinInVoltage = 1132,

        VDTPhaseDelayA = 1133,

        VDTPhaseDelayB = 1134,

        /// <summary>
        /// The value skips 1135, so resolver codes are not contiguous with the VDT phase codes.
        /// </summary>
        ResolverStartStopRotate = 1136,

        ResolverNumOfTurns = 1137,

        ResolverRotateSpeed = 1138,

        ResolverPosition = 1139,

        ResolverPosition0to360 = 1140,

        VDTNoWait = 1141,

        RampResponse = 1142,

        /// <summary>
        /// Codes 1143 to 1151 are unassigned, which puts this group at the next multiple of 16.
        /// 1152 is 0x480.
        /// </summary>
        SettleDelayZero = 1152,

        MeasureConfig = 1153,

        Load = 1154,

        ProgThreshold = 1155,

        SubCapabilities = 1156,

        ProgThresholdArray = 1157,

        ProgThresholdArrayCount = 1158,

        /// <summary>
        /// The digital I/O codes at 1168 (0x490) are a separate group from the digital I/O codes
        /// that start at 4096.
        /// </summary>
        DioPatternMode = 1168,

        DioExtClockMode = 1169,

        DioPattern = 1170,

        DioPatternOffset = 1171,

        DioPatternTotalCount = 1172,

        DioExtClockIoState = 1173,

        DioExtClockIoDir = 1174,

        VoltAmpOffset = 1184,

        /// <summary>
        /// The thermocouple codes start at 1200, and the PRT codes follow directly from 1206.
        /// ResolverReverseStartStopRotate at 1217 belongs with the resolver codes even though its
        /// number falls after the PRT group.
        /// </summary>
        ThermoSetTemperature = 1200,

        ThermoType = 1201,

        ThermoTemperatureScale = 1202,

        ThermoGetVoltage = 1203,

        ThermoCalcVoltage = 1204,

        ThermoCalcTemperature = 1205,

        PrtSetTemperature = 1206,

        PrtType = 1207,

        PrtTemperatureScale = 1208,

        PrtResR0 = 1209,

        PrtGetOhms = 1210,

        PrtRtdTempCoefficient = 1211,

        PrtCalcResistance = 1212,

        PrtCalcTemp = 1213,

        PrtCoeffUsrA = 1214,

        PrtCoeffUsrB = 1215,

        PrtCoeffUsrC = 1216,

        ResolverReverseStartStopRotate = 1217,

        /// <summary>
        /// 1232 is 0x4D0. The three codes here continue the 16-aligned grouping.
        /// </summary>
        HwInterlockMultiConfig = 1232,

        HwInterlockMultiConfigCardPopulation = 1233,

        MultiY = 1234,

        /// <summary>
        /// 4096 is 0x1000. This group and the two after it begin at multiples of 256: 0x1000,
        /// 0x1100 (4352) and 0x1200 (4608).
        /// </summary>
        DioIntClock = 4096,

        DioIntClockFreq = 4097,

        DioStartPosition = 4098,

        DioEndPosition = 4099,

        DioDynamicContinuous = 4100,

        /// <summary>
        /// The value skips 4102, so 4101 is followed directly by 4103.
        /// </summary>
        DioDynamicOneLoop = 4101,

        DioLoadPatternFile = 4103,

        DioSoftwareTrigger = 4104,

        DioDynamicBusy = 4105,

        DioAllPortData = 4106,

        DioAllPortDataOffset = 4107,

        DioFifoPosition = 4108,

        DioAbort = 4109,

        DioPatternFileErr = 4110,

        DioSavePatternFile = 4111,

        DioValidatePatternFile = 4112,

        DioGoToStart = 4113,

        DioClockDelay = 4114,

        /// <summary>
        /// 4352 is 0x1100. This group holds card-level settings, as distinct from the digital I/O
        /// codes at 0x1000.
        /// </summary>
        CardCapabilities = 4352,

        BattSetMeasureSet = 4353,

        TemperatureSensorCount = 4354,

        GlobalAddressSlotNumber = 4355,

        FlushRcDataSyncOption = 4356,

        /// <summary>
        /// 4608 is 0x1200. The comparator codes run without gaps up to 4630.
        /// </summary>
        CmpPolarity = 4608,

        CmpPhyTrigMode = 4609,

        CmpVirTrigMode = 4610,

        CmpVirOrAnd = 4611,

        CmpRange = 4612,

        /// <summary>
        /// The member name keeps its spelling. Changing it would break callers that refer to it by
        /// name or parse it from a string.
        /// </summary>
        CmpTreshold = 4613,

        CmpDebounceTime = 4614,

        CmpPhyMask = 4615,

        CmpVirMask = 4616,

        CmpCaptureEnable = 4617,

        CmpCaptureAppend = 4618,

        CmpCaptureIndex = 4619,

        CmpReadOffset = 4620,

        CmpReadDD3 = 4621,

        CmpPhyState = 4622,

        CmpVirState = 4623,

        CmpPhyFptMask = 4624,

        CmpVirFptMask = 4625,

        CmpFptReset = 4626,

        CmpDD3Reset = 4627,

        CmpTimeStamp = 4628,

        CmpTimeStampRef = 4629,

        CmpTimeStampReset = 4630,
    }
    
    /// <summary>
    /// Thermocouple simulator ranges.
    /// </summary>
    public enum ThermocoupleSimulatorRange {
        
        /// <summary>
        /// Uses the most appropriate range based on the segment to simulate.
        /// </summary>
        Auto = 0,
        
        /// <summary>
        /// Range -270 to +400 degrees C.
        /// </summary>
        Low = 1,
        
        /// <summary>
        /// Range -100 to +1370 degrees C.
        /// </summary>
        Medium = 2,
        
        /// <summary>
        /// Range 400 to +2316 degrees C.
        /// </summary>
        High = 3,
    }
    
    /// <summary>
    /// Voltage source type code subunits.
    /// </summary>
    public enum VoltageSourceSubUnit {
        
        /// <summary>
        /// Zero is the only member and is also the default value, so a VoltageSourceSubUnit that
        /// was never set means all voltage source subunits.
        /// </summary>
        AllVsourceSubUnits = 0,
    }
    
    /// <summary>
    /// Result codes.
    /// </summary>
    [System.FlagsAttribute()]
    public enum OutputSubunitCapabilities {
        
        /// <summary>
        /// Zero is the member an unset capability word takes. HasFlag(None) is true for every
        /// value, so test for "no capabilities" with equality.
        /// </summary>
        None = 0,
        
        /// <summary>
        /// This is the only defined bit. Any other set bit gives an unnamed value, which ToString
        /// prints as a number.
        /// </summary>
        ProgrammableThreshold = 1,
    }
    
    /// <summary>
    /// Switch function.
    /// </summary>
    public enum SwitchFunction {
        
        /// <summary>
        /// Channel is zero, so an unset SwitchFunction reads as Channel rather than as one of the
        /// isolation, loop-through or bifurcation functions.
        /// </summary>
        Channel = 0,
        
        XIso = 1,
        
        YIso = 2,
        
        /// <summary>
        /// The X and Y variants come in pairs: 1 and 2, 3 and 4, 5 and 6. X always takes the odd
        /// number and Y the following even one.
        /// </summary>
        XLoopthru = 3,
        
        YLoopthru = 4,
        
        XBifurcation = 5,
        
        YBifurcation = 6,
    }
    
    /// <summary>
    /// Restrictive result code.
    /// </summary>
    public enum MatrxPTopologyCode {
        
        /// <summary>
        /// Zero means no restriction applies. An unset value of this type therefore reads as
        /// NotApplicable, not as a restriction on X or Y.
        /// </summary>
        NotApplicable = 0,
        
        RestrictiveX = 1,
        
        RestrictiveY = 2,
    }
    
    /// <summary>
    /// Fault Insertion Matrix Card restrictions.
    /// </summary>
    public enum FaultInsertionRestrinctions {
        
        /// <summary>
        /// Zero is Unrestricted, so the default value of this type means that no fault insertion
        /// restriction is set. The type name keeps its spelling because callers refer to it by that
        /// name.
        /// </summary>
        Unrestricted = 0,
        
        Restricted = 1,
    }
}
