/*
 * Exposes the native pipx40 driver library to .NET as static P/Invoke methods, grouped by area:
 * system queries, cards, switching and masks, attenuators, power supplies, attributes,
 * calibration, resistance, battery and voltage sources, and digital I/O. Most members bind
 * straight to an exported function and pass the library's int status back unchanged. The wrapper
 * methods convert between managed enums and the raw ints the library uses. They receive every
 * output in a zero-initialised local and then copy it to the caller, so outputs are overwritten
 * whatever the status says. The handle Init writes to vi is the value the session-based calls take
 * as vi. GetAttribute and SetAttribute move values through unmanaged memory blocks that are freed
 * in finally blocks. No member here turns a failing status into an exception.
 */
namespace Obnotra.Pipx40.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Represents the PIPX40 module
    /// </summary>
    public sealed class Pipx40Module
    {
        internal const int Base = -1074001920;
        /// <summary>
        /// Every DllImport in this class binds to this native library. It must be loadable from the
        /// process's DLL search path when the first call is made, otherwise that call throws
        /// DllNotFoundException.
        /// </summary>
        const string LIBRARYNAME = "pipx40_32.dll";
        /// <summary>
        /// This prefix is prepended to each EntryPoint, so FUNCPREFIX + "getCardId" binds to the
        /// exported symbol pipx40_getCardId. The managed method name plays no part in the lookup.
        /// </summary>
        const string FUNCPREFIX = "pipx40_";
        #region System functions

        #region init

        // int pipx40_init(ViRsrc resource, ViInt16 id_query, ViInt16 reset, ViPSession vi);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "init")]
        public static extern int Init(string rsrcName, short id_query, short reset_instr, ref int vi);
        #endregion init

        #region close

        // int pipx40_close(ViSession vi);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "close")]
        public static extern int Close(int vi);
        #endregion close

        #region self_test

        // int pipx40_self_test(ViSession vi, ViPInt16 test_result, ViChar _VI_FAR test_message[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "self_test")]
        static extern int _SelfTest(int vi, ref short test_result, StringBuilder test_message);

        /// <summary>
        /// Receives the self-test result as the native 16-bit value and casts it to SelftestFault,
        /// so a code with no matching member still comes through as its number. The StringBuilder
        /// is marshalled as a character buffer of its current capacity, so test_message needs room
        /// for the whole message the library writes.
        /// </summary>
        public static int SelfTest(int vi, ref SelftestFault test_result, StringBuilder test_message)
        {
            // This local is needed because a ref SelftestFault cannot bind to the import's ref
            // short. If the library leaves it unwritten, test_result becomes (SelftestFault)0
            // rather than keeping the caller's value.
            short fault = 0;
            int retVal = _SelfTest(vi, ref fault, test_message);
            test_result = (SelftestFault)fault;
            // The status is returned unchanged, and test_result has already been overwritten even
            // if that status reports a failure.
            return retVal;
        }
        #endregion self_test

        #region reset

        // int pipx40_reset(ViSession vi);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "reset")]
        public static extern int Reset(int vi);
        #endregion reset

        #region revision_query

        // int pipx40_revision_query(ViSession vi, ViChar driverRev[], ViChar instrRev[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "revision_query")]
        public static extern int RevisionQuery(int vi, StringBuilder driver_rev, StringBuilder instr_rev);
        #endregion revision_query

        #region error_query

        // int pipx40_error_query(ViSession vi, ViPInt32 ecode, ViChar message[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "error_query")]
        public static extern int ErrorQuery(int vi, ref int ecode, StringBuilder emessage);
        #endregion error_query

        #region error_message

        // int pipx40_error_message(ViSession vi, ViStatus errorCode, ViChar errMessage[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "error_message")]
        public static extern int ErrorMessage(int vi, int status_code, StringBuilder message);
        #endregion error_message

        #region getCardId

        // int pipx40_getCardId(ViSession vi, ViChar cardId[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getCardId")]
        public static extern int GetCardId(int vi, StringBuilder id);
        #endregion getCardId

        #region getClosureLimit

        // int pipx40_getClosureLimit(ViSession vi, ViInt32 subUnit, ViPInt32 limit);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getClosureLimit")]
        public static extern int GetClosureLimit(int vi, int subUnit, ref int limit);
        #endregion getClosureLimit

        #region getDiagnostic

        // int pipx40_getDiagnostic(ViSession vi, ViChar _VI_FAR hardwareState[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getDiagnostic")]
        public static extern int GetDiagnostic(int vi, StringBuilder message);
        #endregion getDiagnostic

        #region getSettlingTime

        // int pipx40_getSettlingTime(ViSession vi, ViInt32 subUnit, ViPInt32 time);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getSettlingTime")]
        public static extern int GetSettlingTime(int vi, int subUnit, ref int time);
        #endregion getSettlingTime

        #region getSubCounts

        // int pipx40_getSubCounts(ViSession vi, ViPInt32 inSubs, ViPInt32 outSubs);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getSubCounts")]
        public static extern int GetSubCounts(int vi, ref int inSubs, ref int outSubs);
        #endregion getSubCounts

        #region getSubType

        // int pipx40_getSubType(ViSession vi, ViInt32 subUnit, ViInt16 outUnit, ViChar subType[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getSubType")]
        public static extern int GetSubType(int vi, int subUnit, short outUnit, StringBuilder subType);
        #endregion getSubType

        #region getSubInfo

        // int pipx40_getSubInfo(ViSession vi, ViInt32 subUnit, ViInt16 outUnit, ViPInt32 subType, ViPInt32 rows, ViPInt32 columns);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getSubInfo")]
        static extern int _GetSubInfo(int vi, int subUnit, short outUnit, ref int subType, ref int rows, ref int columns);

        /// <summary>
        /// The library yields three ints: the type code is cast to SubunitType, and the other two
        /// are copied unchanged into rows and columns. The cast does not check that the code
        /// matches a named member.
        /// </summary>
        public static int GetSubInfo(int vi, int subUnit, short outUnit, ref SubunitType subType, ref int rows, ref int columns)
        {
            // A ref SubunitType cannot be passed where the import expects ref int, so the type
            // goes through a local. Rows and columns get the same treatment, so all three outputs
            // start from 0 regardless of what the caller passed in.
            int st = 0;
            int ni = 0;
            int no = 0;
            // The second and third ints the library writes land in rows and columns, in that
            // order.
            int retVal = _GetSubInfo(vi, subUnit, outUnit, ref st, ref ni, ref no);
            subType = (SubunitType)st;
            rows = ni;
            columns = no;
            // All three outputs are assigned before this return, even when the status is an error,
            // so check the status before using them.
            return retVal;
        }
        #endregion getSubInfo

        #region getCardStatus

        // int pipx40_getCardStatus(ViSession vi, ViPInt32 status);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getCardStatus")]
        public static extern int GetCardStatus(int vi, ref int status);
        #endregion getCardStatus

        #endregion System functions

        #region Cards

        #region clearCard

        // int pipx40_clearCard(ViSession vi);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "clearCard")]
        public static extern int ClearCard(int vi);
        #endregion clearCard

        #region readCalibration

        // int pipx40_readCalibration(ViSession vi, ViInt32 subUnit, ViInt32 idx, ViPInt32 data);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "readCalibration")]
        public static extern int ReadCalibration(int vi, int subUnit, int idx, ref int data);
        #endregion readCalibration

        #region writeCalibration

        // int pipx40_writeCalibration(ViSession vi, ViInt32 subUnit, ViInt32 idx, ViInt32 data);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "writeCalibration")]
        public static extern int WriteCalibration(int vi, int subUnit, int idx, int data);
        #endregion writeCalibration

        #endregion Cards

        #region Input functions

        #region clearSub

        // int pipx40_clearSub(ViSession vi, ViInt32 subUnit);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "clearSub")]
        public static extern int ClearSub(int vi, int subUnit);
        #endregion clearSub

        #region setChannelState

        // int pipx40_setChannelState(ViSession vi, ViInt32 subUnit, ViInt32 channel, ViInt16 state);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "setChannelState")]
        public static extern int SetChannelState(int vi, int subUnit, int channel, short state);
        #endregion setChannelState

        #region setCrosspointState

        // int pipx40_setCrosspointState(ViSession vi, ViInt32 subUnit, ViInt32 row, ViInt32 column, ViInt16 state);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "setCrosspointState")]
        public static extern int SetCrosspointState(int vi, int subUnit, int row, int column, short state);
        #endregion setCrosspointState

        #region setChannelPattern

        // int pipx40_setChannelPattern(ViSession vi, ViInt32 subUnit, ViInt32 channelPattern[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "setChannelPattern")]
        public static extern int SetChannelPattern(int vi, int subUnit, [In] int[] pattern);
        #endregion setChannelPattern

        #region getChannelState

        // int pipx40_getChannelState(ViSession vi, ViInt32 subUnit, ViInt32 channel, ViPInt16 state);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getChannelState")]
        public static extern int GetChannelState(int vi, int subUnit, int channel, ref short state);
        #endregion getChannelState

        #region getCrosspointState

        // int pipx40_getCrosspointState(ViSession vi, ViInt32 subUnit, ViInt32 row, ViInt32 column, ViPInt16 state);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getCrosspointState")]
        public static extern int GetCrosspointState(int vi, int subUnit, int row, int column, ref short state);
        #endregion getCrosspointState

        #region getChannelPattern

        // int pipx40_getChannelPattern(ViSession vi, ViInt32 subUnit, ViInt32 channelPattern[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getChannelPattern")]
        public static extern int GetChannelPattern(int vi, int subUnit, [In, Out] int[] pattern);
        #endregion getChannelPattern

        #region clearMask

        // int pipx40_clearMask(ViSession vi, ViInt32 subUnit);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "clearMask")]
        public static extern int ClearMask(int vi, int subUnit);
        #endregion clearMask

        #region setMaskState

        // int pipx40_setMaskState(ViSession vi, ViInt32 subUnit, ViInt32 channel, ViInt16 state);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "setMaskState")]
        public static extern int SetMaskState(int vi, int subUnit, int channel, short state);
        #endregion setMaskState

        #region setCrosspointMask

        // int pipx40_setCrosspointMask(ViSession vi, ViInt32 subUnit, ViInt32 row, ViInt32 column, ViInt16 state);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "setCrosspointMask")]
        public static extern int SetCrosspointMask(int vi, int subUnit, int row, int column, short state);
        #endregion setCrosspointMask

        #region setMaskPattern

        // int pipx40_setMaskPattern(ViSession vi, ViInt32 subUnit, ViInt32 channelPattern[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "setMaskPattern")]
        public static extern int SetMaskPattern(int vi, int subUnit, [In] int[] pattern);
        #endregion setMaskPattern

        #region getMaskState

        // int pipx40_getMaskState(ViSession vi, ViInt32 subUnit, ViInt32 channel, ViPInt16 state);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getMaskState")]
        public static extern int GetMaskState(int vi, int subUnit, int channel, ref short state);
        #endregion getMaskState

        #region getCrosspointMask

        // int pipx40_getCrosspointMask(ViSession vi, ViInt32 subUnit, ViInt32 row, ViInt32 column, ViPInt16 state);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getCrosspointMask")]
        public static extern int GetCrosspointMask(int vi, int subUnit, int row, int column, ref short state);
        #endregion getCrosspointMask

        #region getMaskPattern

        // int pipx40_getMaskPattern(ViSession vi, ViInt32 subUnit, ViInt32 channelPattern[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getMaskPattern")]
        public static extern int GetMaskPattern(int vi, int subUnit, [In, Out] int[] pattern);
        #endregion getMaskPattern

        #region readInputState

        // int pipx40_readInputState(ViSession vi, ViInt32 subUnit, ViInt32 channel, ViPInt16 state);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "readInputState")]
        public static extern int ReadInputState(int vi, int subUnit, int channel, ref short state);
        #endregion readInputState

        #region readInputPattern

        // int pipx40_readInputPattern(ViSession vi, ViInt32 subUnit, ViInt32 pattern[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "readInputPattern")]
        public static extern int ReadInputPattern(int vi, int subUnit, [In, Out] int[] pattern);
        #endregion readInputPattern

        #endregion Input functions

        #region Attenuator functions

        #region setDriverMode

        // int pipx40_setDriverMode(ViInt32 newMode, ViPInt32 previousMode);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "setDriverMode")]
        static extern int _SetDriverMode(int newMode, ref int previousMode);

        /// <summary>
        /// Unlike most calls here, this one takes no session handle. Flags combine bitwise: NoWait
        /// | Reopen sends 1 | 4 = 5. Wait is 0, so passing Wait alone sends no flag bits at all.
        /// </summary>
        public static int SetDriverMode(DriverMode newMode, ref DriverMode previousMode)
        {
            // This local is needed because a ref DriverMode cannot bind to the import's ref int.
            // It is 0 (Wait) if the library writes nothing.
            int prvMode = 0;
            int retVal = _SetDriverMode((int)newMode, ref prvMode);
            // The previous mode is cast back without validation, so a returned 24 reads as
            // IgnoreTest | SharedAccess, and any bit outside the defined flags stays in the value.
            previousMode = (DriverMode)prvMode;
            return retVal;
        }
        #endregion setDriverMode

        #region attenGetType

        // int pipx40_attenGetType(ViSession vi, ViInt32 subUnit, ViChar subType[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "attenGetType")]
        public static extern int AttenGetType(int vi, int subUnit, StringBuilder subType);
        #endregion attenGetType

        #region attenGetInfo

        // int pipx40_attenGetInfo(ViSession vi, ViInt32 subUnit, ViPInt32 typeNum, ViPInt32 numSteps, ViPReal64 stepSize);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "attenGetInfo")]
        public static extern int AttenGetInfo(int vi, int subUnit, ref int typeNum, ref int numSteps, ref double stepSize);
        #endregion attenGetInfo

        #region attenSetAttenuation

        // int pipx40_attenSetAttenuation(ViSession vi, ViInt32 subUnit, ViReal32 atten);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "attenSetAttenuation")]
        public static extern int AttenSetAttenuation(int vi, int subUnit, float atten);
        #endregion attenSetAttenuation

        #region attenGetAttenuation

        // int pipx40_attenGetAttenuation(ViSession vi, ViInt32 subUnit, ViPReal32 atten);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "attenGetAttenuation")]
        public static extern int AttenGetAttenuation(int vi, int subUnit, ref float atten);
        #endregion attenGetAttenuation

        #region attenGetPadValue

        // int pipx40_attenGetPadValue(ViSession vi, ViInt32 subUnit, ViInt32 padNum, ViPReal32 atten);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "attenGetPadValue")]
        public static extern int AttenGetPadValue(int vi, int subUnit, int padNum, ref float atten);
        #endregion attenGetPadValue

        #endregion Attenuator functions

        #region PSU functions

        #region getSubStatus

        // int pipx40_getSubStatus(ViSession vi, ViInt32 subUnit, ViPInt32 status);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getSubStatus")]
        public static extern int GetSubStatus(int vi, int subUnit, ref int status);
        #endregion getSubStatus

        #region psuEnable

        // int pipx40_psuEnable(ViSession vi, ViInt32 subUnit, ViInt16 state);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "psuEnable")]
        public static extern int PsuEnable(int vi, int subUnit, short state);
        #endregion psuEnable

        #region psuGetInfo

        // int pipx40_psuGetInfo(ViSession vi, ViInt32 subUnit, ViPInt32 typeNum, ViPReal64 voltage, ViPReal64 current, ViPInt32 precision, ViPInt32 capabilities);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "psuGetInfo")]
        static extern int _PsuGetInfo(int vi, int subUnit, ref int typeNum, ref double voltage, ref double current, ref int precision, ref int capabilities);

        /// <summary>
        /// The library fills, in order, a type number, two doubles, a precision int and a
        /// capability int. The first double is returned in voltage and the second in current.
        /// precision passes through as a raw int, while type and capabilities are cast to their
        /// enums without checking that the values match a member.
        /// </summary>
        public static int PsuGetInfo(int vi, int subUnit, ref SubunitType typeNum, ref double voltage, ref double current, ref int precision, ref PSUCapability capabilities)
        {
            // typeNum and capabilities are enum refs that cannot bind to the import's ref int, so
            // every output is received in a zero-initialised local. As a result, each output is
            // overwritten even on a failing status.
            int type = 0;
            double min_vol = 0;
            double max_vol = 0;
            int prec = 0;
            int caps = 0;
            int retVal = _PsuGetInfo(vi, subUnit, ref type, ref min_vol, ref max_vol, ref prec, ref caps);
            typeNum = (SubunitType)type;
            // min_vol holds the first double the library writes, the one the native prototype
            // calls voltage.
            voltage = min_vol;
            // max_vol holds the second double, the one the native prototype calls current.
            current = max_vol;
            precision = prec;
            capabilities = (PSUCapability)caps;
            // The status is returned unchanged after all five outputs have been assigned.
            return retVal;
        }
        #endregion psuGetInfo

        #region psuGetType

        // int pipx40_psuGetType(ViSession vi, ViInt32 subUnit, ViChar subType[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "psuGetType")]
        public static extern int PsuGetType(int vi, int subUnit, StringBuilder subType);
        #endregion psuGetType

        #region psuGetVoltage

        // int pipx40_psuGetVoltage(ViSession vi, ViInt32 subUnit, ViPReal64 voltage);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "psuGetVoltage")]
        public static extern int PsuGetVoltage(int vi, int subUnit, ref double voltage);
        #endregion psuGetVoltage

        #region psuSetVoltage

        // int pipx40_psuSetVoltage(ViSession vi, ViInt32 subUnit, ViReal64 voltage);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "psuSetVoltage")]
        public static extern int PsuSetVoltage(int vi, int subUnit, double voltage);
        #endregion psuSetVoltage

        #endregion PSU functions

        #region attribute functions

        #region getSubAttribute

        // int pipx40_getSubAttribute(ViSession vi, ViInt32 subUnit, ViInt16 outUnit, ViInt32 attrCode, ViPInt32 attrValue);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "getSubAttribute")]
        static extern int _GetSubAttribute(int vi, int subUnit, short outUnit, int attrCode, ref int attrValue);

        /// <summary>
        /// AttrCode is sent as its integer value: AttrCode.NumXSegments becomes 256 and
        /// AttrCode.XSegment03Size becomes 259. A code with no named member can still be passed by
        /// casting an int to AttrCode.
        /// </summary>
        public static int GetSubAttribute(int vi, int subUnit, short outUnit, AttrCode attrCode, ref int attrValue)
        {
            // attrValue reads 0 if the library writes nothing to this local.
            int refVal = 0;
            int retVal = _GetSubAttribute(vi, subUnit, outUnit, (int)attrCode, ref refVal);
            // This assignment happens regardless of retVal, so a failed call still replaces the
            // caller's attrValue.
            attrValue = refVal;
            return retVal;
        }
        #endregion getSubAttribute

        #endregion attribute functions

        #region Switch operations

        #region operateSwitch

        // int pipx40_operateSwitch(ViSession vi, ViInt32 subUnit, ViInt32 switchFunc, ViInt32 segNum, ViInt32 switchNum, ViInt32 subSwitch, ViInt32 switchAction, ViPInt16 state);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "operateSwitch")]
        static extern int _OperateSwitch(int vi, int subUnit, int switchFunc, int segNum, int switchNum, int subSwitch, int switchAction, ref short state);

        /// <summary>
        /// switchFunc and switchAction are converted to their integer values for the native call,
        /// while segNum, switchNum and subSwitch pass through unchanged. state is filled from the
        /// 16-bit value the library writes back, or 0 if it writes nothing.
        /// </summary>
        public static int OperateSwitch(int vi, int subUnit, SwitchFunction switchFunc, int segNum, int switchNum, int subSwitch, SwitchAction switchAction, ref short state)
        {
            short refVal = 0;
            int retVal = _OperateSwitch(vi, subUnit, (int)switchFunc, segNum, switchNum, subSwitch, (int)switchAction, ref refVal);
            state = refVal;
            return retVal;
        }
        #endregion operateSwitch

        #endregion Switch operations

        #region Calibration functions

        #region writeCalibrationFP

        // int pipx40_writeCalibrationFP(ViSession vi, ViInt32 subUnit, ViInt32 store, ViInt32 offset, ViInt32 numValues, ViReal64 data[]);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "writeCalibrationFP")]
        static extern int _WriteCalibrationFP(int vi, int subUnit, int store, int offset, int numValues, [In] double[] data);

        /// <summary>
        /// store is sent as 0 for CalibrationStore.User and 1 for Factory. The array is marshalled
        /// [In] only, so any change the library makes to it is not copied back. numValues and
        /// offset are forwarded as given and are not compared with data.Length here, so keeping
        /// them within the array is the caller's responsibility.
        /// </summary>
        public static int WriteCalibrationFP(int vi, int subUnit, CalibrationStore store, int offset, int numValues, [In] double[] data)
        {
            int retVal = _WriteCalibrationFP(vi, subUnit, (int)store, offset, numValues, data);
            return retVal;
        }
        #endregion writeCalibrationFP

        #region readCalibrationFP

        // int pipx40_readCalibrationFP(ViSession vi, ViInt32 subUnit, ViInt32 store, ViInt32 offset, ViInt32 numValues, ViPReal64 data);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "readCalibrationFP")]
        static extern int _ReadCalibrationFP(int vi, int subUnit, int store, int offset, int numValues, [In, Out] double[] data);

        /// <summary>
        /// The store mapping is the same as in WriteCalibrationFP. data is [In, Out], so the values
        /// the library writes are visible in the caller's array after the call. The caller must
        /// allocate the array with room for numValues entries. offset is only forwarded to the
        /// library and is not used to index data on this side.
        /// </summary>
        public static int ReadCalibrationFP(int vi, int subUnit, CalibrationStore store, int offset, int numValues, [In, Out] double[] data)
        {
            int retVal = _ReadCalibrationFP(vi, subUnit, (int)store, offset, numValues, data);
            return retVal;
        }
        #endregion readCalibrationFP

        #region writeCalibrationDate

        // int pipx40_writeCalibrationDate(ViSession vi, ViInt32 subUnit, ViInt32 store, ViInt32 interval);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "writeCalibrationDate")]
        static extern int _WriteCalibrationDate(int vi, int subUnit, int store, int interval);

        /// <summary>
        /// Only the store and an interval are sent. No year or day is supplied from managed code,
        /// even though ReadCalibrationDate returns both. The store is cast to 0 for User or 1 for
        /// Factory.
        /// </summary>
        public static int WriteCalibrationDate(int vi, int subUnit, CalibrationStore store, int interval)
        {
            int retVal = _WriteCalibrationDate(vi, subUnit, (int)store, interval);
            return retVal;
        }
        #endregion writeCalibrationDate

        #region readCalibrationDate

        // int pipx40_readCalibrationDate(ViSession vi, ViInt32 subUnit, ViInt32 store, ViPInt32 year, ViPInt32 day, ViPInt32 interval);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "readCalibrationDate")]
        static extern int _ReadCalibrationDate(int vi, int subUnit, int store, ref int year, ref int day, ref int interval);

        /// <summary>
        /// Returns year, day and interval as separate ints through zero-initialised locals. All
        /// three are overwritten even when the status reports failure, and any value the library
        /// leaves unwritten reads 0. Combining them into a date is left to the caller.
        /// </summary>
        public static int ReadCalibrationDate(int vi, int subUnit, CalibrationStore store, ref int year, ref int day, ref int interval)
        {
            int yr = 0;
            int dy = 0;
            int intvl = 0;
            int retVal = _ReadCalibrationDate(vi, subUnit, (int)store, ref yr, ref dy, ref intvl);
            year = yr;
            day = dy;
            interval = intvl;
            return retVal;
        }
        #endregion readCalibrationDate

        #region setCalibrationPoint

        // int pipx40_setCalibrationPoint(ViSession vi, ViInt32 subUnit, ViInt32 idx);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "setCalibrationPoint")]
        public static extern int SetCalibrationPoint(int vi, int subUnit, int idx);
        #endregion setCalibrationPoint

        #endregion Calibration functions

        #region Resistance Simulation functions

        #region resSetResistance

        // int pipx40_resSetResistance(ViSession vi, ViInt32 subUnit, ViInt32 mode, ViReal64 resistance);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "resSetResistance")]
        public static extern int ResSetResistance(int vi, int subUnit, int mode, Double resistance);
        #endregion resSetResistance

        #region resGetResistance

        // int pipx40_resGetResistance(ViSession vi, ViInt32 subUnit, ViPReal64 resistance);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "resGetResistance")]
        public static extern int ResGetResistance(int vi, int subUnit, ref double resistance);
        #endregion resGetResistance

        #region resGetInfo

        // int pipx40_resGetInfo(ViSession vi, ViInt32 subUnit, ViReal64 _VI_FAR minRes, ViReal64 _VI_FAR maxRes, ViReal64 _VI_FAR refRes, ViReal64 _VI_FAR precPC, ViReal64 _VI_FAR precDelta, ViReal64 _VI_FAR iso1, ViReal64 _VI_FAR isoDelta, ViPInt32 capabilities);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "resGetInfo")]
        static extern int _ResGetInfo(int vi, int subUnit, ref double minRes, ref double maxRes, ref double refRes, ref double precPC, ref double precDelta, ref double int1, ref double intDelta, ref int capabilities);

        /// <summary>
        /// Eight outputs come back from the library in this order: minRes, maxRes, refRes, precPC,
        /// precDelta, int1, intDelta and capabilities. The last is cast to ResCapability. The
        /// native prototype names the sixth and seventh values iso1 and isoDelta; here they land in
        /// int1 and intDelta.
        /// </summary>
        public static int ResGetInfo(int vi, int subUnit, ref double minRes, ref double maxRes, ref double refRes, ref double precPC, ref double precDelta, ref double int1, ref double intDelta, ref ResCapability capabilities)
        {
            // A ref ResCapability cannot bind to the import's ref int, so every output goes
            // through a zero-initialised local. Each caller variable is therefore replaced even
            // when the call fails.
            double minr = 0;
            double maxr = 0;
            double refr = 0;
            double prec_pc = 0;
            double prec_delta = 0;
            double int_1 = 0;
            double int_delta = 0;
            int capsbl = 0;
            int retVal = _ResGetInfo(vi, subUnit, ref minr, ref maxr, ref refr, ref prec_pc, ref prec_delta, ref int_1, ref int_delta, ref capsbl);
            minRes = minr;
            maxRes = maxr;
            refRes = refr;
            precPC = prec_pc;
            precDelta = prec_delta;
            int1 = int_1;
            intDelta = int_delta;
            // The capability bits are cast without validation, so unnamed bits survive in the enum
            // value.
            capabilities = (ResCapability)capsbl;
            // The status is returned unchanged after all eight outputs have been copied.
            return retVal;
        }
        #endregion resGetInfo

        #endregion Resistance Simulation functions

        #region Battery Simulation functions

        #region battSetVoltage

        // int pipx40_battSetVoltage(ViSession vi, ViInt32 subUnit, ViReal64 voltage);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "battSetVoltage")]
        public static extern int BattSetVoltage(int vi, int subUnit, double voltage);
        #endregion battSetVoltage

        #region battGetVoltage

        // int pipx40_battGetVoltage(ViSession vi, ViInt32 subUnit, ViPReal64 voltage);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "battGetVoltage")]
        public static extern int BattGetVoltage(int vi, int subUnit, ref double voltage);
        #endregion battGetVoltage

        #region battSetCurrent

        // int pipx40_battSetCurrent(ViSession vi, ViInt32 subUnit, ViReal64 current);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "battSetCurrent")]
        public static extern int BattSetCurrent(int vi, int subUnit, double current);
        #endregion battSetCurrent

        #region battGetCurrent

        // int pipx40_battGetCurrent(ViSession vi, ViInt32 subUnit, ViPReal64 current);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "battGetCurrent")]
        public static extern int BattGetCurrent(int vi, int subUnit, ref double current);
        #endregion battGetCurrent

        #region battSetEnable

        // int pipx40_battSetEnable(ViSession vi, ViInt32 subUnit, ViInt32 pattern);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "battSetEnable")]
        public static extern int BattSetEnable(int vi, int subUnit, int pattern);
        #endregion battSetEnable

        #region battGetEnable

        // int pipx40_battGetEnable(ViSession vi, ViInt32 subUnit, ViPInt32 pattern);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "battGetEnable")]
        public static extern int BattGetEnable(int vi, int subUnit, ref int pattern);
        #endregion battGetEnable

        #region battReadInterlockState

        // int pipx40_battReadInterlockState(ViSession vi, ViInt32 subUnit, ViPInt16 interlock);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "battReadInterlockState")]
        public static extern int BattReadInterlockState(int vi, int subUnit, ref short interlock);
        #endregion battReadInterlockState

        #endregion Battery Simulation functions

        #region Voltage Source functions

        #region vsourceSetRange

        // int pipx40_vsourceSetRange(ViSession vi, ViInt32 subUnit, ViReal64 range);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "vsourceSetRange")]
        public static extern int VSourceSetRange(int vi, int subUnit, double range);
        #endregion vsourceSetRange

        #region vsourceGetRange

        // int pipx40_vsourceGetRange(ViSession vi, ViInt32 subUnit, ViPReal64 range);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "vsourceGetRange")]
        public static extern int VSourceGetRange(int vi, int subUnit, ref double range);
        #endregion vsourceGetRange

        #region vsourceSetVoltage

        // int pipx40_vsourceSetVoltage(ViSession vi, ViInt32 subUnit, ViReal64 voltage);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "vsourceSetVoltage")]
        public static extern int VSourceSetVoltage(int vi, int subUnit, double voltage);
        #endregion vsourceSetVoltage

        #region vsourceGetVoltage

        // int pipx40_vsourceGetVoltage(ViSession vi, ViInt32 subUnit, ViPReal64 voltage);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "vsourceGetVoltage")]
        public static extern int VSourceGetVoltage(int vi, int subUnit, ref double voltage);
        #endregion vsourceGetVoltage

        #region vsourceSetEnable

        // int pipx40_vsourceSetEnable(ViSession vi, ViInt32 subUnit, ViInt32 pattern);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "vsourceSetEnable")]
        public static extern int VSourceSetEnable(int vi, int subUnit, int pattern);
        #endregion vsourceSetEnable

        #region vsourceGetEnable

        // int pipx40_vsourceGetEnable(ViSession vi, ViInt32 subUnit, ViPInt32 pattern);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "vsourceGetEnable")]
        public static extern int VSourceGetEnable(int vi, int subUnit, ref int pattern);
        #endregion vsourceGetEnable

        #endregion Voltage Source functions

        #region 60-Series Interop

        #region pipx40_GetAttribute

        // DIOMODULE int __stdcall pipx40_GetAttribute(ViInt32 CardNum, ViInt32 SubNum, ViInt16 outputSub, ViInt32 attrCode, ViInt64 attrValue);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetAttribute")]
        static extern int _GetAttribute(int CardNum, int SubNum, short outputSub, int attrCode, IntPtr attrValue);

        /// <summary>
        /// Reads an attribute into attrValue. Supported types are primitive values, one-dimensional
        /// primitive arrays and StringBuilder. The incoming value matters because its runtime type,
        /// array length or StringBuilder capacity sets the size of the unmanaged block. The library
        /// writes into that block, and the bytes are then copied back and decoded into attrValue.
        /// This call takes a card and subunit number instead of a session handle.
        /// </summary>
        public static int GetAttribute<T>(int CardNum, int SubNum, short outputSub, GetAttributeCodes attrCode, ref T attrValue)
        {
            // attrValue must not be null because its runtime type decides the block size. A null
            // value is reported as a NullReferenceException, not an ArgumentNullException.
            if (attrValue == null)
                throw new NullReferenceException("Really?");

            // string and string[] are rejected. Read text through a StringBuilder instead, whose
            // capacity sets the buffer length.
            if (attrValue is string || attrValue is string[])
                throw new NotImplementedException(string.Format("'{0}' type isn't supported.", attrValue.GetType().FullName));

            int retVal = 0;
            // dest starts as IntPtr.Zero so the finally block can always call FreeHGlobal, even if
            // an exception occurs before allocation; FreeHGlobal does nothing for IntPtr.Zero.
            IntPtr dest = IntPtr.Zero;

            // The runtime type is used rather than typeof(T), so T can be object and the boxed
            // value still decides the layout.
            Type t = attrValue.GetType();
            // Trimming square brackets turns an array type name into its element type name:
            // System.Int32[] becomes System.Int32, and non-array names are left as they are.
            // Type.GetType resolves these names for the System types listed in the switch below.
            string t_name = t.FullName.Trim(new[] { '[', ']' });

            try
            {
                int size = 0;
                Array arr = null;
                if (attrValue is StringBuilder)
                {
                    // The byte count comes from the StringBuilder's Capacity, not its Length, so
                    // new StringBuilder(64) gives a 64-byte block. Each byte is later decoded as
                    // one ASCII character.
                    size = ((StringBuilder)((object)attrValue)).Capacity;
                }
                else if (t.IsArray)
                {
                    arr = (Array)((object)attrValue);
                    // The block size is the marshalled element size times the length. A double[5]
                    // needs 8 × 5 = 40 bytes, and a bool[3] needs 4 × 3 = 12 because bool marshals
                    // as four bytes.
                    size = Marshal.SizeOf(Type.GetType(t_name)) * arr.Length;
                }
                else
                {
                    // A single value uses the marshalled size of its type: 4 for Int32 and
                    // Boolean, 8 for Double, and 1 for Char, because Marshal.SizeOf treats char as
                    // a one-byte ANSI character.
                    size = Marshal.SizeOf(Type.GetType(t_name));
                }

                // The block is read into this managed byte array first, because it is decoded byte
                // by byte afterwards and, for arrays, copied on with Buffer.BlockCopy.
                byte[] buffer = new byte[size];

                // The finally block below frees this unmanaged block whatever happens afterwards.
                dest = Marshal.AllocHGlobal(size);
                // The library receives only the pointer, not the size, so the block must already
                // be as large as the attribute it writes. The status is kept for the return value
                // but does not stop the decoding below.
                retVal = _GetAttribute(CardNum, SubNum, outputSub, (int)attrCode, dest);


                // The whole block is copied back regardless of retVal, and AllocHGlobal does not
                // zero memory. Callers should therefore check the returned status before trusting
                // attrValue.
                Marshal.Copy(dest, buffer, 0, buffer.Length);

                if (!t.IsArray)
                {
                    // Each case reinterprets the leading bytes in the machine's byte order and
                    // boxes the result back to T. A type that matches no case, such as a custom
                    // struct, leaves attrValue as it was passed in.
                    switch (t_name)
                    {
                        case "System.Byte":   attrValue = (T)((object)buffer[0]); break;
                        case "System.SByte":  attrValue = (T)((object)(sbyte)buffer[0]); break;
                        case "System.Int16":  attrValue = (T)((object)BitConverter.ToInt16(buffer, 0)); break;
                        case "System.UInt16": attrValue = (T)((object)BitConverter.ToUInt16(buffer, 0)); break;
                        case "System.Int32":  attrValue = (T)((object)BitConverter.ToInt32(buffer, 0)); break;
                        case "System.UInt32": attrValue = (T)((object)BitConverter.ToUInt32(buffer, 0)); break;
                        case "System.Int64":  attrValue = (T)((object)BitConverter.ToInt64(buffer, 0)); break;
                        case "System.UInt64": attrValue = (T)((object)BitConverter.ToUInt64(buffer, 0)); break;
                        // Char reads one byte, matching the one-byte block sized for it above.
                        case "System.Char":   attrValue = (T)((object)(char)buffer[0]); break;
                        case "System.Single": attrValue = (T)((object)BitConverter.ToSingle(buffer, 0)); break;
                        case "System.Double": attrValue = (T)((object)BitConverter.ToDouble(buffer, 0)); break;
                        // ToBoolean gives true when the first byte is nonzero; the other three
                        // bytes of the block are not read.
                        case "System.Boolean": attrValue = (T)((object)BitConverter.ToBoolean(buffer, 0)); break;

                        // The decoded text is appended to whatever the StringBuilder already
                        // holds, so pass an empty one to receive only the attribute text.
                        case "System.Text.StringBuilder":
                            StringBuilder sb = (StringBuilder)((object)attrValue);
                            // The text ends at the first zero byte: bytes 'A', 'B', 0 decode to
                            // "AB", and anything after the terminator is ignored.
                            int index = Array.FindIndex(buffer, 0, x => x == 0x00);
                            string str = Encoding.ASCII.GetString(buffer, 0, index);
                            sb.Append(str);
                            break;
                    }
                }
                else if (arr is bool[])
                {
                    // A bool takes four bytes in the block (its marshalled size) but one in the array.
                    for (int i = 0; i < arr.Length; i++)
                        arr.SetValue(BitConverter.ToInt32(buffer, i * 4) != 0, i);
                }
                else
                {
                    // Copies the raw bytes into the array starting at element 0; 16 bytes into an
                    // int[4] sets all four elements. Buffer.BlockCopy accepts only arrays of
                    // primitive types and throws ArgumentException for any other element type.
                    Buffer.BlockCopy(buffer, 0, arr, 0, buffer.Length);
                }
            }
            finally
            {
                // Runs on both success and exception, so the block is released exactly once per
                // call.
                Marshal.FreeHGlobal(dest);
            }

            // The native status is returned unchanged; a nonzero value is not turned into an
            // exception.
            return retVal;
        }
        #endregion pipx40_GetAttribute

        #region pipx40_SetAttribute

        // DIOMODULE int __stdcall pipx40_SetAttribute(ViInt32 CardNum, ViInt32 SubNum, ViInt16 outputSub, ViInt32 attrCode, ViInt64 attrValue);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetAttribute")]
        static extern int _SetAttribute(int CardNum, int SubNum, short outputSub, int attrCode, IntPtr attrValue);

        /// <summary>
        /// Writes attrValue to an attribute by copying it into an unmanaged block and passing the
        /// block's pointer to the library. Supported types are primitive values, one-dimensional
        /// primitive arrays, and string or StringBuilder text. attrValue is passed by value and
        /// nothing is read back into it.
        /// </summary>
        public static int SetAttribute<T>(int CardNum, int SubNum, short outputSub, GetAttributeCodes attrCode, T attrValue)
        {
            // Same guard as GetAttribute: the runtime type drives the layout, so null is refused
            // with a NullReferenceException.
            if (attrValue == null)
                throw new NullReferenceException("Really?");

            // Only string[] is refused. Unlike in GetAttribute, a plain string is accepted here as
            // input text.
            if (attrValue is string[])
                throw new NotImplementedException(string.Format("'{0}' type isn't supported.", attrValue.GetType().FullName));

            int retVal = 0;
            // Zero until allocation, so FreeHGlobal in the finally block is harmless if an
            // exception comes first.
            IntPtr src = IntPtr.Zero;

            Type t = attrValue.GetType();
            // The same bracket trimming as in GetAttribute turns an array type name into its
            // element type name.
            string t_name = t.FullName.Trim(new[] { '[', ']' });

            try
            {
                int size = 0;
                if (t.IsArray)
                {
                    Array arr = (Array)((object)attrValue);
                    // The size comes from the element's marshalled size; an int[4] gives 4 × 4 =
                    // 16 bytes.
                    size = Marshal.SizeOf(Type.GetType(t_name)) * arr.Length;
                    // Allocated before staging and released in the finally block.
                    src = Marshal.AllocHGlobal(size);
                    byte[] buffer = new byte[size];
                    // The data is staged in a managed byte array because Marshal.Copy has no
                    // overload that takes a plain Array. A bool array goes as four-byte values,
                    // the marshalled size of bool.
                    if (arr is bool[])
                        arr = Array.ConvertAll((bool[])arr, b => b ? 1 : 0);
                    // BlockCopy takes the raw bytes of the array, after any bool conversion, in
                    // machine byte order; int[] {1} becomes bytes 1, 0, 0, 0 on a little-endian
                    // machine.
                    Buffer.BlockCopy(arr, 0, buffer, 0, buffer.Length);
                    // Moves the staged bytes into the unmanaged block that the library will read.
                    Marshal.Copy(buffer, 0, src, buffer.Length);
                }
                else if (attrValue is string || attrValue is StringBuilder)
                {
                    size = (attrValue).ToString().Length;
                    // StringToHGlobalAnsi allocates a new block holding the ANSI text plus a
                    // terminating zero byte, and the finally block releases it with FreeHGlobal. A
                    // StringBuilder contributes its current contents through ToString.
                    src = Marshal.StringToHGlobalAnsi((attrValue).ToString());
                }
                else
                {
                    // These are the same marshalled sizes as in GetAttribute: 4 for Int32 and
                    // Boolean, 8 for Double, 1 for Char.
                    size = Marshal.SizeOf(Type.GetType(t_name));
                    src = Marshal.AllocHGlobal(size);

                    // Each case converts the value to bytes with BitConverter and copies exactly
                    // size bytes into the block. Char copies only its first byte because its
                    // marshalled size is 1, and Boolean is sent as the four-byte int 1 or 0.
                    switch (t_name)
                    {
                        case "System.Byte": Marshal.Copy(BitConverter.GetBytes((Byte)((object)attrValue)), 0, src, size); break;
                        case "System.SByte": Marshal.Copy(BitConverter.GetBytes((SByte)((object)attrValue)), 0, src, size); break;
                        case "System.Int16": Marshal.Copy(BitConverter.GetBytes((Int16)((object)attrValue)), 0, src, size); break;
                        case "System.UInt16": Marshal.Copy(BitConverter.GetBytes((UInt16)((object)attrValue)), 0, src, size); break;
                        case "System.Int32": Marshal.Copy(BitConverter.GetBytes((Int32)((object)attrValue)), 0, src, size); break;
                        case "System.UInt32": Marshal.Copy(BitConverter.GetBytes((UInt32)((object)attrValue)), 0, src, size); break;
                        case "System.Int64": Marshal.Copy(BitConverter.GetBytes((Int64)((object)attrValue)), 0, src, size); break;
                        case "System.UInt64": Marshal.Copy(BitConverter.GetBytes((UInt64)((object)attrValue)), 0, src, size); break;
                        case "System.Char": Marshal.Copy(BitConverter.GetBytes((Char)((object)attrValue)), 0, src, size); break;
                        case "System.Single": Marshal.Copy(BitConverter.GetBytes((Single)((object)attrValue)), 0, src, size); break;
                        case "System.Double": Marshal.Copy(BitConverter.GetBytes((Double)((object)attrValue)), 0, src, size); break;
                        case "System.Boolean": Marshal.Copy(BitConverter.GetBytes((Boolean)((object)attrValue) ? 1 : 0), 0, src, size); break;
                    }
                }

                // The library receives only the pointer, and its status comes back unchanged.
                retVal = _SetAttribute(CardNum, SubNum, outputSub, (int)attrCode, src);
            }
            finally
            {
                // Releases the block from either AllocHGlobal or StringToHGlobalAnsi, both of
                // which pair with FreeHGlobal.
                Marshal.FreeHGlobal(src);
            }

            return retVal;
        }
        #endregion pipx40_SetAttribute

        #region pipx40_dioCheckPortDisabled

        // DIOMODULE int __stdcall pipx40_dioCheckPortDisabled(ViInt32 CardNum, ViInt32 SubNum, ViInt32 *Disabled);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "dioCheckPortDisabled")]
        public static extern int DioCheckPortDisabled(int CardNum, int SubNum, ref int Disabled);
        #endregion pipx40_dioCheckPortDisabled

        #region pipx40_dioGetChannelDirection

        // DIOMODULE int __stdcall pipx40_dioGetChannelDirection(ViInt32 CardNum, ViInt32 SubNum, ViInt32 Channel, ViInt32* Direction);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "dioGetChannelDirection")]
        public static extern int DioGetChannelDirection(int CardNum, int SubNum, int Channel, ref int Direction);
        #endregion pipx40_dioGetChannelDirection

        #region pipx40_dioGetPortDirection

        // DIOMODULE int __stdcall pipx40_dioGetPortDirection(ViInt32 CardNum, ViInt32 SubNum, ViInt32 *Direction);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "dioGetPortDirection")]
        public static extern int DioGetPortDirection(int CardNum, int SubNum, ref int Direction);
        #endregion pipx40_dioGetPortDirection

        #region pipx40_dioPortReEnable

        // DIOMODULE int __stdcall pipx40_dioPortReEnable(ViInt32 CardNum, ViInt32 SubNum);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "dioPortReEnable")]
        public static extern int DioPortReEnable(int CardNum, int SubNum);
        #endregion pipx40_dioPortReEnable

        #region pipx40_dioSetChannelDirection

        // DIOMODULE int __stdcall pipx40_dioSetChannelDirection(ViInt32 CardNum, ViInt32 SubNum, ViInt32 Channel, ViInt32 Direction);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "dioSetChannelDirection")]
        public static extern int DioSetChannelDirection(int CardNum, int SubNum, int Channel, int Direction);
        #endregion pipx40_dioSetChannelDirection

        #region pipx40_dioSetPortDirection

        // DIOMODULE int __stdcall pipx40_dioSetPortDirection(ViInt32 CardNum, ViInt32 SubNum, ViInt32 Direction);
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "dioSetPortDirection")]
        public static extern int DioSetPortDirection(int CardNum, int SubNum, int Direction);
        #endregion pipx40_dioSetPortDirection

        #endregion 60-Series Interop
    }
}
