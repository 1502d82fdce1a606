namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Get attribute codes</summary>
    [Serializable()]
    public enum GetAttributeCodes
    {
        
        /// <summary>
        ///AC_PSU_TYPE</summary>
        Type = 1024,
        
        /// <summary>
        ///AC_PSU_MODE</summary>
        Mode = 1025,
        
        /// <summary>
        ///AC_PSU_CON_REG</summary>
        ConfigRegister = 1026,
        
        /// <summary>
        ///AC_PSU_SVOLT_REG</summary>
        ShuntvoltageRegister = 1027,
        
        /// <summary>
        ///AC_PSU_CURR_A</summary>
        CurrentA = 1028,
        
        /// <summary>
        ///AC_PSU_ILOCK_STATUS</summary>
        InterlockStatus = 1029,
        
        /// <summary>
        ///AC_PSU_OCURR_STATUS</summary>
        MainOvercurrentStatus = 1030,
        
        /// <summary>
        ///AC_PSU_CHAN_OCURR_STATUS</summary>
        ChannelOvercurrentStatus = 1031,
        
        /// <summary>
        ///AC_PSU_OUTPUT_ENABLE</summary>
        MainOutputEnable = 1032,
        
        /// <summary>
        ///AC_PSU_CHAN_OUTPUT_ENABLE</summary>
        ChannelOutputEnable = 1033,
        
        /// <summary>
        ///AC_PSU_SET_RNG</summary>
        SetRange = 1034,
        
        /// <summary>
        ///AC_PSU_LOW_RNG_MIN</summary>
        LowRangeMin = 1035,
        
        /// <summary>
        ///AC_PSU_LOW_RNG_MED</summary>
        LowRangeMed = 1036,
        
        /// <summary>
        ///AC_PSU_LOW_RNG_MAX</summary>
        LowRangeMax = 1037,
        
        /// <summary>
        ///AC_PSU_LOW_RNG_MAX_DEVICE</summary>
        LowRangeMaxDev = 1038,
        
        /// <summary>
        ///AC_PSU_LOW_RNG_PREC_PC</summary>
        LowRangePrecPc = 1039,
        
        /// <summary>
        ///AC_PSU_LOW_RNG_PREC_DEL</summary>
        LowRangePrecDel = 1040,
        
        /// <summary>
        ///AC_PSU_MED_RNG_MIN</summary>
        MedRangeMin = 1041,
        
        /// <summary>
        ///AC_PSU_MED_RNG_MED</summary>
        MedRangeMed = 1042,
        
        /// <summary>
        ///AC_PSU_MED_RNG_MAX</summary>
        MedRangeMax = 1043,
        
        /// <summary>
        ///AC_PSU_MED_RNG_MAX_DEV</summary>
        MedRangeMaxDev = 1044,
        
        /// <summary>
        ///AC_PSU_MED_RNG_PREC_PC</summary>
        MedRangePrecPc = 1045,
        
        /// <summary>
        ///AC_PSU_MED_RNG_PREC_DEL</summary>
        MedRangePrecDel = 1046,
        
        /// <summary>
        ///AC_PSU_HIGH_RNG_MIN</summary>
        HighRangeMin = 1047,
        
        /// <summary>
        ///AC_PSU_HIGH_RNG_HIGH</summary>
        HighRangeHigh = 1048,
        
        /// <summary>
        ///AC_PSU_HIGH_RNG_MAX</summary>
        HighRangeMax = 1049,
        
        /// <summary>
        ///AC_PSU_HIGH_RNG_MAX_DEV</summary>
        HighRangeMaxDev = 1050,
        
        /// <summary>
        ///AC_PSU_HIGH_RNG_PREC_PC</summary>
        HighRangePrecPc = 1051,
        
        /// <summary>
        ///AC_PSU_HIGH_RNG_PREC_DEL</summary>
        HighRangePrecDel = 1052,
        
        /// <summary>
        ///AC_ATEN_GET_POT_VAL</summary>
        GetPotVal = 1053,
        
        /// <summary>
        ///AC_ATEN_SET_POT_VAL</summary>
        SetPotVal = 1054,
        
        /// <summary>
        ///AC_ATEN_SAVE_POT_VAL</summary>
        SavePotVal = 1055,
        
        /// <summary>
        ///AC_ATEN_DATA_DUMP</summary>
        DataDump = 1056,
        
        /// <summary>
        ///AC_MUXM_MAKE_BEFORE_BREAK</summary>
        MuxmMakeBeforeBreak = 1057,
        
        /// <summary>
        ///AC_TS_TEMPERATURES_C</summary>
        TsTemperaturesCelsius = 1070,
        
        /// <summary>
        ///AC_TS_TEMPERATURES_F</summary>
        TsTemperaturesFahrenheit = 1071,
        
        /// <summary>
        ///AC_TS_EEPROM</summary>
        TsEeprom = 1072,
        
        /// <summary>
        ///AC_TS_EEPROM_OFFSET</summary>
        TsEepromOffset = 1073,
        
        /// <summary>
        ///AC_PSU_BOARD_ID</summary>
        CardPcbNumber = 1085,
        
        /// <summary>
        ///AC_PSU_BOARD_ID_REV</summary>
        CardPcbRevisionNumber = 1086,
        
        /// <summary>
        ///AC_PSU_BOARD_ID_VAR</summary>
        CardPcbFirmwareRevisionNumber = 1087,
        
        /// <summary>
        ///AC_PSU_CURRENT</summary>
        CurrentMiliamps = 1088,
        
        /// <summary>
        ///AC_PSU_VOLTAGE</summary>
        VoltageVolts = 1089,
        
        /// <summary>
        ///AC_PSU_SLEW_RATE</summary>
        SlewRate = 1090,
        
        /// <summary>
        ///AC_PSU_IS_SLEW</summary>
        IsSlew = 1091,
        
        /// <summary>
        ///AC_VDT_GET_AUTO_INPUT_ATTEN</summary>
        VDTAutoInputAtten = 1104,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_POSITION</summary>
        VDTChannelPosition = 1105,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_POSITION_B</summary>
        VDTChannelPositionB = 1106,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_PERCENT_POSITION</summary>
        VDTChannelPercentPosition = 1107,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_PERCENT_POSITION_B</summary>
        VDTChannelPercentPositionB = 1108,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_VOLTAGE_SUM</summary>
        VDTChannelVoltageSum = 1109,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_VOLTAGE_DIFF</summary>
        VDTChannelVoltageDiff = 1110,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_OUT_GAIN</summary>
        VDTChannelOutGain = 1111,
        
        /// <summary>
        ///AC_VDT_GET_MANUAL_INPUT_ATTEN</summary>
        VDTManualInputAtten = 1112,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_MODE</summary>
        VDTChannelMode = 1113,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_DELAY_A</summary>
        VDTChannelDelayA = 1114,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_DELAY_B</summary>
        VDTChannelDelayB = 1115,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_INPUT_LEVEL</summary>
        VDTChannelInputLevel = 1116,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_INPUT_FREQ</summary>
        VDTChannelInputFreq = 1117,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_OUT_LEVEL</summary>
        VDTChannelOutLevel = 1118,
        
        /// <summary>
        ///AC_VDT_DSP_PIC_VERSION</summary>
        VDTdsPicVersion = 1119,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_INVERT_A</summary>
        VDTChannelInvertA = 1120,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_INVERT_B</summary>
        VDTChannelInvertB = 1121,
        
        /// <summary>
        ///AC_VDT_GET_PHASE_TRACKING</summary>
        VDTPhaseTracking = 1122,
        
        /// <summary>
        ///AC_VDT_GET_SAMPLE_LOAD</summary>
        VDTSampleLoad = 1123,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_INPUT_FREQ_HI_RES</summary>
        VDTChannelInputFreqHiRes = 1124,
        
        /// <summary>
        ///AC_VDT_GET_LOS_THRESHOLD</summary>
        VDTLosThreshold = 1125,
        
        /// <summary>
        ///AC_VDT_GET_SMPL_BUFFER_SIZE</summary>
        VDTSmplBufferSize = 1126,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_NULL_OFFSET</summary>
        VDTChannelNullOffset = 1127,
        
        /// <summary>
        ///AC_VDT_GET_CHANNEL_LOS_STATE</summary>
        VDTChannelLOSStatus = 1128,
        
        /// <summary>
        ///AC_VDT_GET_OUT_V_MAX</summary>
        VDTMaxOutVoltage = 1129,
        
        /// <summary>
        ///AC_VDT_GET_OUT_V_MIN</summary>
        VDTMinOutVoltage = 1130,
        
        /// <summary>
        ///AC_VDT_GET_IN_V_MAX</summary>
        VDTMaxInVoltage = 1131,
        
        /// <summary>
        ///AC_VDT_GET_IN_V_MIN</summary>
        VDTMinInVoltage = 1132,
        
        /// <summary>
        ///AC_VDT_GET_PHASE_DELAY_A</summary>
        VDTPhaseDelayA = 1133,
        
        /// <summary>
        ///AC_VDT_GET_PHASE_DELAY_B</summary>
        VDTPhaseDelayB = 1134,
        
        /// <summary>
        ///AC_RSLV_GET_START_STOP_ROTATE</summary>
        ResolverStartStopRotate = 1136,
        
        /// <summary>
        ///AC_RSLV_GET_NUM_OF_TURNS</summary>
        ResolverNumOfTurns = 1137,
        
        /// <summary>
        ///AC_RSLV_GET_ROTATE_SPEED</summary>
        ResolverRotateSpeed = 1138,
        
        /// <summary>
        ///AC_RSLV_GET_POSITION</summary>
        ResolverPosition = 1139,
        
        /// <summary>
        ///AC_RSLV_GET_POSITION_0_360</summary>
        ResolverPosition0to360 = 1140,
        
        /// <summary>
        ///AC_GET_VDT_NO_WAIT</summary>
        VDTNoWait = 1141,
        
        /// <summary>
        ///AC_GET_RAMP_RESPONSE</summary>
        RampResponse = 1142,
        
        /// <summary>
        ///	AC_GET_SW_SETTLE</summary>
        SettleDelayZero = 1152,
        
        /// <summary>
        ///AC_GET_MEASURE_CONFIG</summary>
        MeasureConfig = 1153,
        
        /// <summary>
        ///AC_GET_SUBUNIT_LOAD</summary>
        Load = 1154,
        
        /// <summary>
        ///	AC_GET_PROG_THRESHOLD</summary>
        ProgThreshold = 1155,
        
        /// <summary>
        ///	AC_GET_SUBUNIT_CAPABILITIES</summary>
        SubCapabilities = 1156,
        
        /// <summary>
        /// Array form of ProgThreshold; it sits next to ProgThresholdArrayCount, which is read
        /// before it to size the buffer.
        /// </summary>
        ProgThresholdArray = 1157,
        
        ProgThresholdArrayCount = 1158,
        
        /// <summary>
        /// Digital I/O pattern codes start at 1168.
        /// </summary>
        DioPatternMode = 1168,
        
        /// <summary>
        ///AC_DIO_EXT_CLOCK_MODE</summary>
        DioExtClockMode = 1169,
        
        /// <summary>
        ///AC_DIO_PATTERN</summary>
        DioPattern = 1170,
        
        /// <summary>
        ///AC_DIO_PATTERN_OFFSET</summary>
        DioPatternOffset = 1171,
        
        /// <summary>
        ///AC_DIO_PATTERN_TOTAL_COUNT</summary>
        DioPatternTotalCount = 1172,
        
        /// <summary>
        ///AC_DIO_EXT_CLOCK_IO_STATE</summary>
        DioExtClockIoState = 1173,
        
        /// <summary>
        ///AC_DIO_EXT_CLOCK_IO_DIR</summary>
        DioExtClockIoDir = 1174,
        
        /// <summary>
        ///AC_VAMP_OFFSET</summary>
        VoltAmpOffset = 1184,
        
        /// <summary>
        ///AC_TSIM_GET_THERMO_SET_TEMPERATURE</summary>
        ThermoSetTemperature = 1200,
        
        /// <summary>
        ///AC_TSIM_GET_THERMO_TYPE</summary>
        ThermoType = 1201,
        
        /// <summary>
        ///AC_TSIM_GET_THERMO_TEMPERATURE_SCALE</summary>
        ThermoTemperatureScale = 1202,
        
        /// <summary>
        ///AC_TSIM_GET_THERMO_GET_VOLTAGE</summary>
        ThermoGetVoltage = 1203,
        
        /// <summary>
        ///AC_TSIM_GET_THERMO_CALC_VOLTAGE</summary>
        ThermoCalcVoltage = 1204,
        
        /// <summary>
        ///AC_TSIM_GET_THERMO_CALC_TEMPERATURE</summary>
        ThermoCalcTemperature = 1205,
        
        /// <summary>
        ///AC_TSIM_GET_PRT_SET_TEMPERATURE</summary>
        PrtSetTemperature = 1206,
        
        /// <summary>
        ///AC_TSIM_GET_PRT_TYPE</summary>
        PrtType = 1207,
        
        /// <summary>
        ///AC_TSIM_GET_PRT_TEMPERATURE_SCALE</summary>
        PrtTemperatureScale = 1208,
        
        /// <summary>
        ///AC_TSIM_GET_PRT_RES_R0</summary>
        PrtResR0 = 1209,
        
        /// <summary>
        ///AC_TSIM_GET_PRT_GET_OHMS</summary>
        PrtGetOhms = 1210,
        
        /// <summary>
        ///AC_TSIM_GET_PRT_RTD_TEMP_COEFFICIENT</summary>
        PrtRtdTempCoefficient = 1211,
        
        /// <summary>
        ///AC_TSIM_GET_PRT_CALC_RESISTANCE</summary>
        PrtCalcResistance = 1212,
        
        /// <summary>
        ///AC_TSIM_GET_PRT_CALC_TEMP</summary>
        PrtCalcTemp = 1213,
        
        /// <summary>
        ///AC_TSIM_GET_PRT_COEFF_USR_A</summary>
        PrtCoeffUsrA = 1214,
        
        /// <summary>
        ///AC_TSIM_GET_PRT_COEFF_USR_B</summary>
        PrtCoeffUsrB = 1215,
        
        /// <summary>
        ///AC_TSIM_GET_PRT_COEFF_USR_C</summary>
        PrtCoeffUsrC = 1216,
        
        /// <summary>
        ///AC_RSLV_GET_REV_START_STOP_ROTATE</summary>
        ResolverReverseStartStopRotate = 1217,
        
        /// <summary>
        ///AC_IL_MULTI_CONFIG</summary>
        HwInterlockMultiConfig = 1232,
        
        /// <summary>
        ///AC_IL_MULTI_CONFIG_CARD_POP</summary>
        HwInterlockMultiConfigCardPopulation = 1233,
        
        /// <summary>
        ///AC_MULTI_Y</summary>
        MultiY = 1234,
        
        /// <summary>
        ///AC_DIO_INT_CLOCK</summary>
        DioIntClock = 4096,
        
        /// <summary>
        ///AC_DIO_INT_CLOCK_FREQ</summary>
        DioIntClockFreq = 4097,
        
        /// <summary>
        ///AC_DIO_START_POSITION</summary>
        DioStartPosition = 4098,
        
        /// <summary>
        ///AC_DIO_END_POSITION</summary>
        DioEndPosition = 4099,
        
        /// <summary>
        ///AC_DIO_DYNAMIC_CONTINUOUS</summary>
        DioDynamicContinuous = 4100,
        
        /// <summary>
        ///AC_DIO_DYNAMIC_ONE_LOOP</summary>
        DioDynamicOneLoop = 4101,
        
        /// <summary>
        ///AC_DIO_LOAD_PATTERN_FILE</summary>
        DioLoadPatternFile = 4103,
        
        /// <summary>
        ///AC_DIO_SOFTWARE_TRIGGER</summary>
        DioSoftwareTrigger = 4104,
        
        /// <summary>
        ///AC_DIO_DYNAMIC_BUSY</summary>
        DioDynamicBusy = 4105,
        
        /// <summary>
        ///AC_DIO_ALL_PORT_DATA</summary>
        DioAllPortData = 4106,
        
        /// <summary>
        ///AC_DIO_ALL_PORT_DATA_OFFSET</summary>
        DioAllPortDataOffset = 4107,
        
        /// <summary>
        ///AC_DIO_FIFO_POSITION</summary>
        DioFifoPosition = 4108,
        
        /// <summary>
        ///AC_DIO_ABORT_CONTINUOUS_DYNAMIC_MODE</summary>
        DioAbort = 4109,
        
        /// <summary>
        ///AC_DIO_PATTERN_FILE_ERR_CODE</summary>
        DioPatternFileErr = 4110,
        
        /// <summary>
        ///AC_DIO_SAVE_PATTERN_FILE</summary>
        DioSavePatternFile = 4111,
        
        /// <summary>
        ///AC_DIO_VALIDATE_PATTERN_FILE</summary>
        DioValidatePatternFile = 4112,
        
        /// <summary>
        ///AC_DIO_GO_TO_START</summary>
        DioGoToStart = 4113,
        
        /// <summary>
        ///AC_DIO_CLOCK_DELAY</summary>
        DioClockDelay = 4114,
        
        /// <summary>
        ///AC_CARD_CAPABILITIES</summary>
        CardCapabilities = 4352,
        
        /// <summary>
        ///AC_BATT_SET_MEASURE_SET</summary>
        BattSetMeasureSet = 4353,
        
        /// <summary>
        /// The count is read before per-sensor temperature codes such as TsTemperaturesCelsius, so
        /// it can size the buffer.
        /// </summary>
        TemperatureSensorCount = 4354,
        
        /// <summary>
        ///AC_GLOBAL_ADDRESS_SLOT_NUMBER</summary>
        GlobalAddressSlotNumber = 4355,
        
        /// <summary>
        ///AC_FLUSH_RC_DATA_SYNC_OPTION</summary>
        FlushRcDataSyncOption = 4356,
        
        /// <summary>
        ///AC_ALIAS_MODE</summary>
        AliasMode = 4357,
        
        /// <summary>
        ///AC_ALIAS_REAL_ID</summary>
        AliasRealCardId = 4358,
        
        /// <summary>
        ///AC_CMP_POLARITY</summary>
        CmpPolarity = 4608,
        
        /// <summary> 
        ///AC_CMP_PHY_TRIG_MODE</summary>
        CmpPhyTrigMode = 4609,
        
        /// <summary>
        ///AC_CMP_VIR_TRIG_MODE</summary>
        CmpVirTrigMode = 4610,
        
        /// <summary>
        ///AC_CMP_VIR_OR_AND</summary>
        CmpVirOrAnd = 4611,
        
        /// <summary>
        ///AC_CMP_RANGE</summary>
        CmpRange = 4612,
        
        /// <summary>
        ///AC_CMP_THRESHOLD</summary>
        CmpTreshold = 4613,
        
        /// <summary>
        ///AC_CMP_DEBOUNCE_TIME</summary>
        CmpDebounceTime = 4614,
        
        /// <summary>
        ///AC_CMP_PHY_MASK</summary>
        CmpPhyMask = 4615,
        
        /// <summary>
        ///AC_CMP_VIR_MASK</summary>
        CmpVirMask = 4616,
        
        /// <summary>
        ///AC_CMP_CAPTURE_ENABLE</summary>
        CmpCaptureEnable = 4617,
        
        /// <summary>
        ///AC_CMP_CAPTURE_APPEND</summary>
        CmpCaptureAppend = 4618,
        
        /// <summary>
        ///AC_CMP_CAPTURE_INDEX</summary>
        CmpCaptureIndex = 4619,
        
        /// <summary>
        ///AC_CMP_READ_OFFSET</summary>
        CmpReadOffset = 4620,
        
        /// <summary>
        ///AC_CMP_READ_DD3</summary>
        CmpReadDD3 = 4621,
        
        /// <summary>
        ///AC_CMP_PHY_STATE</summary>
        CmpPhyState = 4622,
        
        /// <summary>
        ///AC_CMP_VIR_STATE</summary>
        CmpVirState = 4623,
        
        /// <summary>
        ///AC_CMP_PHY_FPT_MASK</summary>
        CmpPhyFptMask = 4624,
        
        /// <summary>
        ///AC_CMP_VIR_FPT_MASK</summary>
        CmpVirFptMask = 4625,
        
        /// <summary>
        ///AC_CMP_FPT_RESET</summary>
        CmpFptReset = 4626,
        
        /// <summary>
        ///AC_CMP_DD3_RESET</summary>
        CmpDD3Reset = 4627,
        
        /// <summary>
        ///AC_CMP_TIME_STAMP</summary>
        CmpTimeStamp = 4628,
        
        /// <summary>
        ///AC_CMP_TIME_STAMP_REF</summary>
        CmpTimeStampRef = 4629,
        
        /// <summary>
        ///AC_CMP_TIME_STAMP_RESET</summary>
        CmpTimeStampReset = 4630,
        
        /// <summary>
        /// The names the managed card library (Obnotra.Lxi.Piplx) uses for some of the codes above.
        /// </summary>
        CurrentInMilliamps = CurrentMiliamps,
        VoltageInVolts = VoltageVolts,
        GetPot = GetPotVal,
        SetPot = SetPotVal,
        SavePot = SavePotVal,
        LowRangeMinimum = LowRangeMin,
        LowRangeMedium = LowRangeMed,
        LowRangeMaximum = LowRangeMax,
        LowRangeMaximumDeviation = LowRangeMaxDev,
        LowRangePrecisionPercentage = LowRangePrecPc,
        LowRangePrecisionDelta = LowRangePrecDel,
        MediumRangeMinimum = MedRangeMin,
        MediumRangeMedium = MedRangeMed,
        MediumRangeMaximum = MedRangeMax,
        MediumRangeMaximumDeviation = MedRangeMaxDev,
        MediumRangePrecisionPercentage = MedRangePrecPc,
        MediumRangePrecisionDelta = MedRangePrecDel,
        HighRangeMinimum = HighRangeMin,
        HighRangeMedium = HighRangeHigh,
        HighRangeMaximum = HighRangeMax,
        HighRangeMaximumDeviation = HighRangeMaxDev,
        HighRangePrecisionPercentage = HighRangePrecPc,
        HighRangePrecisionDelta = HighRangePrecDel,
    }
}
