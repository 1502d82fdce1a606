/*
 * Exposes a native driver library to managed code as static methods of one sealed class. Each
 * method is bound by DllImport to an export whose name is a shared prefix plus the method name.
 * Most members are direct externs. Where the native side takes plain ints, a private extern is
 * paired with a public wrapper that casts enum arguments to int, passes out-values through
 * zero-initialised locals and casts them back to enums. A session handle from Init is passed into
 * most calls along with a card and subunit number, and no method checks the native status it gets
 * back. GetAttribute and SetAttribute move a generic value through an unmanaged block sized from
 * its runtime type, and first query Version to decide whether a StringBuilder value is accepted.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Obnotra.Piplx.Interop
{
    /// <summary>
    /// Holds no instance state, because every member is static. The session handle and card numbers
    /// the native side hands out are the caller's to keep and pass back on later calls.
    /// </summary>
    public sealed class PiplxModule
    {
        /// <summary>
        /// Every DllImport in the class names this library, so changing the constant rebinds all of
        /// them at once. The runtime resolves each export when its binding is first called, so a
        /// missing export fails only at that first call.
        /// </summary>
        private const string LIBRARYNAME = @"piplx_w32.dll";
        /// <summary>
        /// Prepended to each entry point name at compile time, so GetVersion binds to the export
        /// PIPLX_GetVersion. The private underscore externs work only because EntryPoint is spelled
        /// out, which lets their managed names differ from their exports.
        /// </summary>
        private const string FUNCPREFIX = @"PIPLX_";

        /// <summary>
        /// The error code comes back through the ref int. The int returned is the call's own
        /// status, and the class leaves checking it to the caller, as it does for the other
        /// bindings.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetLastErrorCode")]
        public static extern int GetLastErrorCode(int Session, ref int ErrorCode);

        /// <summary>
        /// The StringBuilder is marshalled as an ANSI buffer, the DllImport default character set,
        /// and the native side fills it. BuffLen is the only length the native side receives, so
        /// passing the builder's Capacity keeps its writes inside the buffer.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetLastErrorMessage")]
        public static extern int GetLastErrorMessage(int Session, StringBuilder Buffer, int BuffLen);

        /// <summary>
        /// Takes no session, so it can turn a code obtained from GetLastErrorCode into text without
        /// one. It uses the same builder-and-length convention as GetLastErrorMessage.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ErrorCodeToMessage")]
        public static extern int ErrorCodeToMessage(int ErrorCode, StringBuilder Str, int StrLen);

        /// <summary>
        /// Same builder-and-length convention, again with no session argument.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "StatusCodeToMessage")]
        public static extern int StatusCodeToMessage(int StatusCode, StringBuilder Str, int StrLen);

        /// <summary>
        /// Returns a 16-bit value rather than an int status with an out-parameter, so the caller
        /// tests the return directly.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "IsError")]
        public static extern short IsError(int Session);

        /// <summary>
        /// Takes no session, unlike Version further down, which GetAttribute and SetAttribute call
        /// per session.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetVersion")]
        public static extern int GetVersion();

        /// <summary>
        /// Takes a session and a card number. CloseSpecifiedCard below has the same signature,
        /// while CloseCards drops the card number.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Close")]
        public static extern int Close(int Session, int CardNum);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "CloseCards")]
        public static extern int CloseCards(int Session);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "CloseSpecifiedCard")]
        public static extern int CloseSpecifiedCard(int Session, int CardNum);

        /// <summary>
        /// Raw binding with Access as a plain int. Session and CardNum are ref, so the native side
        /// writes its results back into the caller's variables.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Init")]
        private static extern int _Init(string Alias, string Storage, int Access, ref int Session, ref int CardNum, int Timeout);
		/// <summary>
		/// Casts the enum to its underlying value unchanged, so AccessTypesEnum members must hold
		/// the codes the native side expects. Unlike the wrappers further down, it passes the
		/// caller's ref variables straight through, so their incoming values reach the native side.
		/// </summary>
		public static int Init(string Alias, string Storage, AccessTypesEnum Access, ref int Session, ref int CardNum, int Timeout)
		{
			return _Init(Alias, Storage, (int)Access, ref Session, ref CardNum, Timeout);
		}

        /// <summary>
        /// Takes only the session. OpenSpecifiedCard below selects a card by bus and slot and
        /// writes its number through CardNum.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OpenCards")]
        public static extern int OpenCards(int Session);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OpenCardsForRead")]
        public static extern int OpenCardsForRead(int Session);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OpenSpecifiedCard")]
        public static extern int OpenSpecifiedCard(int Session, int Bus, int Slot, ref int CardNum);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OpenSpecifiedCardForRead")]
        public static extern int OpenSpecifiedCardForRead(int Session, int Bus, int Slot, ref int CardNum);

        /// <summary>
        /// The session comes after the resource string here and is passed by value. The string is
        /// marshalled as ANSI by the DllImport default.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OpenCardByResource")]
        public static extern int OpenCardByResource(string Resource, int Session, ref int CardNum);

        /// <summary>
        /// Card identity text using the builder-and-length convention; StrLen should match the
        /// builder's Capacity.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "CardId")]
        public static extern int CardId(int Session, int CardNum, StringBuilder Str, int StrLen);

        /// <summary>
        /// Writes a bus and slot through the two ref ints, the same pair of values
        /// OpenSpecifiedCard takes as input.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "CardLoc")]
        public static extern int CardLoc(int Session, int CardNum, ref int Bus, ref int Slot);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "CardOpsCount")]
        public static extern int CardOpsCount(int Session, int CardNum, ref int Count);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ClosureLimit")]
        public static extern int ClosureLimit(int Session, int CardNum, int OutSub, ref int Limit);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "CountFreeCards")]
        public static extern int CountFreeCards(int Session, ref int NumCards);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Diagnostic")]
        public static extern int Diagnostic(int Session, int CardNum, StringBuilder Str, int StrLen);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "EnumerateSubs")]
        public static extern int EnumerateSubs(int Session, int CardNum, ref int InSubs, ref int OutSubs);

        /// <summary>
        /// [In, Out] makes the marshaller carry native writes back into both arrays. The native
        /// side receives no array length, so the caller must size both arrays before the call.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FindFreeCards")]
        public static extern int FindFreeCards(int Session, int CardNum, [In, Out] int[] BusList, [In, Out] int[] SlotList);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SettleTime")]
        public static extern int SettleTime(int Session, int CardNum, int OutSub, ref int Time);

        /// <summary>
        /// Returns the status directly as its int result, with no out-parameter.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Status")]
        public static extern int Status(int Session, int CardNum);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SubAttribute")]
        private static extern int _SubAttribute(int Session, int CardNum, int SubNum, int Out, int AttrCode, ref int AttrValue);
		/// <summary>
		/// The caller's AttrValue is never sent to the native side; a zeroed local goes instead and
		/// is copied back afterwards. AttrValue is therefore overwritten even when the status
		/// reports failure, and becomes 0 if the native side wrote nothing.
		/// </summary>
		public static int SubAttribute(int Session, int CardNum, int SubNum, int Out, AttrCode AttrCode, ref int AttrValue)
		{
			int evalAttrValue = 0;
			// AttrCode is cast to its underlying int, so the enum values must match the native
			// attribute codes.
			int returnValue = _SubAttribute(Session, CardNum, SubNum, Out, (int)AttrCode, ref evalAttrValue);
			AttrValue = evalAttrValue;
			return returnValue;
		}

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SubInfo")]
        private static extern int _SubInfo(int Session, int CardNum, int SubNum, int Out, ref int TypeNum, ref int Rows, ref int Cols);
		/// <summary>
		/// Uses the same zeroed-local pattern for three outputs. The type number is cast to
		/// SubunitType without a range check, so a code the enum lacks, such as 99, arrives as
		/// (SubunitType)99.
		/// </summary>
		public static int SubInfo(int Session, int CardNum, int SubNum, int Out, ref SubunitType TypeNum, ref int Rows, ref int Cols)
		{
			int evalTypeNum = 0; int evalRows = 0; int evalCols = 0;
			int returnValue = _SubInfo(Session, CardNum, SubNum, Out, ref evalTypeNum, ref evalRows, ref evalCols);
			TypeNum = (SubunitType)evalTypeNum;
			Rows = evalRows;
			Cols = evalCols;
			return returnValue;
		}

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SubStatus")]
        public static extern int SubStatus(int Session, int CardNum, int SubNum);

        /// <summary>
        /// Subunit type text using the builder-and-length convention.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SubType")]
        public static extern int SubType(int Session, int CardNum, int SubNum, int Out, StringBuilder Str, int StrLen);

        /// <summary>
        /// Returns a per-session version as a plain int. GetAttribute and SetAttribute reduce it
        /// before comparing it.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Version")]
        public static extern int Version(int Session);

        /// <summary>
        /// Clears at three scopes: the whole session here, one card in ClearCard, and one subunit
        /// in ClearSub.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ClearAll")]
        public static extern int ClearAll(int Session);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ClearCard")]
        public static extern int ClearCard(int Session, int CardNum);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ClearSub")]
        public static extern int ClearSub(int Session, int CardNum, int OutSub);

        /// <summary>
        /// Action is a plain int here, whereas OpSwitch wraps its action in an enum.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OpBit")]
        public static extern int OpBit(int Session, int CardNum, int OutSub, int BitNum, int Action);

        /// <summary>
        /// State comes back as a 16-bit short through ref. ViewCrosspoint, ViewMaskBit,
        /// ViewMaskCrosspoint and ReadBit report state the same way.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ViewBit")]
        public static extern int ViewBit(int Session, int CardNum, int OutSub, int BitNum, ref short State);

        /// <summary>
        /// [In, Out] makes values the native side writes land in the caller's array. DataLen tells
        /// the native side how many ints it may write, so it must not exceed Data.Length.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ViewSub")]
        public static extern int ViewSub(int Session, int CardNum, int OutSub, [In, Out] int[] Data, int DataLen);

        /// <summary>
        /// [In] only: the array's contents are passed to the native side and nothing is copied
        /// back.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteSub")]
        public static extern int WriteSub(int Session, int CardNum, int OutSub, [In] int[] Data, int DataLen);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ClearMask")]
        public static extern int ClearMask(int Session, int CardNum, int OutSub);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "MaskBit")]
        public static extern int MaskBit(int Session, int CardNum, int OutSub, int BitNum, int Action);

        /// <summary>
        /// Addresses a point by row and column instead of a single bit number. OpCrosspoint below
        /// has the same shape of arguments.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "MaskCrosspoint")]
        public static extern int MaskCrosspoint(int Session, int CardNum, int OutSub, int Row, int Column, int Action);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OpCrosspoint")]
        public static extern int OpCrosspoint(int Session, int CardNum, int OutSub, int Row, int Column, int Action);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OpSwitch")]
        private static extern int _OpSwitch(int Session, int CardNum, int OutSub, int SwitchFunc, int SegNum, int SwitchNum, int SubSwitch, int SwitchAction, ref int State);
		/// <summary>
		/// Both enums are cast to int. State goes through a zeroed local, so its incoming value
		/// never reaches the native side and it is overwritten after every call.
		/// </summary>
		public static int OpSwitch(int Session, int CardNum, int OutSub, SwitchFunction SwitchFunc, int SegNum, int SwitchNum, int SubSwitch, SwitchAction SwitchAction, ref int State)
		{
			int evalState = 0;
			int returnValue = _OpSwitch(Session, CardNum, OutSub, (int)SwitchFunc, SegNum, SwitchNum, SubSwitch, (int)SwitchAction, ref evalState);
			State = evalState;
			return returnValue;
		}

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ViewCrosspoint")]
        public static extern int ViewCrosspoint(int Session, int CardNum, int OutSub, int Row, int Column, ref short State);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ViewMask")]
        public static extern int ViewMask(int Session, int CardNum, int OutSub, [In, Out] int[] Data, int DataLen);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ViewMaskBit")]
        public static extern int ViewMaskBit(int Session, int CardNum, int OutSub, int BitNum, ref short State);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ViewMaskCrosspoint")]
        public static extern int ViewMaskCrosspoint(int Session, int CardNum, int OutSub, int Row, int Column, ref short State);

        /// <summary>
        /// Carries no [In] or [Out] attribute, so the int[] marshals with the default for a
        /// blittable array. DataLen again bounds what the native side reads.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteMask")]
        public static extern int WriteMask(int Session, int CardNum, int OutSub, int[] Data, int DataLen);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadBit")]
        public static extern int ReadBit(int Session, int CardNum, int InSub, int BitNum, ref short State);

        /// <summary>
        /// Reads into a single int through ref, whereas ReadInputSub below fills an array of up to
        /// DataLen ints.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadSub")]
        public static extern int ReadSub(int Session, int CardNum, int InSub, ref int Data);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadInputSub")]
        public static extern int ReadInputSub(int Session, int CardNum, int InSub, [In, Out] int[] Data, int DataLen);

        /// <summary>
        /// Integer calibration values addressed by index. The FP variants below move doubles in
        /// runs of NumValues at Offset, choosing a store through the CalibrationStore enum.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadCal")]
        public static extern int ReadCal(int Session, int CardNum, int OutSub, int Idx, ref int Data);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteCal")]
        public static extern int WriteCal(int Session, int CardNum, int OutSub, int Idx, int Data);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteCalFP")]
        private static extern int _WriteCalFP(int Session, int CardNum, int OutSub, int Store, int Offset, int NumValues, [In] double[] Data);
		/// <summary>
		/// Store is cast to int. Data is [In] only and the native side receives only NumValues as a
		/// count, so Data must hold at least that many elements.
		/// </summary>
		public static int WriteCalFP(int Session, int CardNum, int OutSub, CalibrationStore Store, int Offset, int NumValues, [In] double[] Data)
		{
			return _WriteCalFP(Session, CardNum, OutSub, (int)Store, Offset, NumValues, Data);
		}

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadCalFP")]
        private static extern int _ReadCalFP(int Session, int CardNum, int OutSub, int Store, int Offset, int NumValues, [In, Out] double[] Data);
		/// <summary>
		/// [In, Out] copies the native writes back into the caller's array. Data must have room for
		/// NumValues doubles.
		/// </summary>
		public static int ReadCalFP(int Session, int CardNum, int OutSub, CalibrationStore Store, int Offset, int NumValues, [In, Out] double[] Data)
		{
			return _ReadCalFP(Session, CardNum, OutSub, (int)Store, Offset, NumValues, Data);
		}

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteCalDate")]
        private static extern int _WriteCalDate(int Session, int CardNum, int OutSub, int Store, int Interval);
		/// <summary>
		/// Only an interval is sent; the wrapper takes no year or day, unlike ReadCalDate, which
		/// returns them.
		/// </summary>
		public static int WriteCalDate(int Session, int CardNum, int OutSub, CalibrationStore Store, int Interval)
		{
			return _WriteCalDate(Session, CardNum, OutSub, (int)Store, Interval);
		}

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadCalDate")]
        private static extern int _ReadCalDate(int Session, int CardNum, int OutSub, int Store, ref int Year, ref int Day, ref int Interval);
		/// <summary>
		/// Year, day and interval all come back through zeroed locals, so the caller's values are
		/// replaced even after a failed call.
		/// </summary>
		public static int ReadCalDate(int Session, int CardNum, int OutSub, CalibrationStore Store, ref int Year, ref int Day, ref int Interval)
		{
			int evalYear = 0;
			int evalDay = 0;
			int evalInterval = 0;
			int returnValue = _ReadCalDate(Session, CardNum, OutSub, (int)Store, ref evalYear, ref evalDay, ref evalInterval);
			Year = evalYear;
			Day = evalDay;
			Interval = evalInterval;
			return returnValue;
		}

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetCalPoint")]
        public static extern int SetCalPoint(int Session, int CardNum, int OutSub, int Index);

        /// <summary>
        /// Attenuation is single-precision float here and in the other Atten calls, while the Psu,
        /// Res, Batt and Vsource calls use double.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "AttenGetAttenuation")]
        public static extern int AttenGetAttenuation(int Session, int CardNum, int SubNum, ref float Atten);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "AttenInfo")]
        private static extern int _AttenInfo(int Session, int CardNum, int SubNum, ref int TypeNum, ref int NumSteps, ref float StepSize);
		/// <summary>
		/// Uses zeroed locals for all three outputs. The type number is cast to the same
		/// SubunitType enum that SubInfo uses, with no range check.
		/// </summary>
		public static int AttenInfo(int Session, int CardNum, int SubNum, ref SubunitType TypeNum, ref int NumSteps, ref float StepSize)
		{
			int evalTypeNum = 0;
			int evalNumSteps = 0;
			float evalStepSize = 0;
			int returnValue = _AttenInfo(Session, CardNum, SubNum, ref evalTypeNum, ref evalNumSteps, ref evalStepSize);
			TypeNum = (SubunitType)evalTypeNum;
			NumSteps = evalNumSteps;
			StepSize = evalStepSize;
			return returnValue;
		}

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "AttenPadValue")]
        public static extern int AttenPadValue(int Session, int CardNum, int SubNum, int PadNum, ref float Atten);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "AttenSetAttenuation")]
        public static extern int AttenSetAttenuation(int Session, int CardNum, int SubNum, float Atten);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "AttenType")]
        public static extern int AttenType(int Session, int CardNum, int SubNum, StringBuilder Str, int StrLen);

        /// <summary>
        /// State is a plain int passed by value.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "PsuEnable")]
        public static extern int PsuEnable(int Session, int CardNum, int SubNum, int State);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "PsuGetVoltage")]
        public static extern int PsuGetVoltage(int Session, int CardNum, int SubNum, ref double Voltage);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "PsuInfo")]
        private static extern int _PsuInfo(int Session, int CardNum, int SubNum, ref int TypeNum, ref double Voltage, ref double Current, ref int Precis, ref int Capabilities);
		/// <summary>
		/// Capabilities is cast to PSUCapability. An enum cast keeps every bit, so a combination of
		/// flags survives even if the enum declares no member for it.
		/// </summary>
		public static int PsuInfo(int Session, int CardNum, int SubNum, ref SubunitType TypeNum, ref double Voltage, ref double Current, ref int Precis, ref PSUCapability Capabilities)
		{
			int evalTypeNum = 0;
			double evalVoltage = 0;
			double evalCurrent = 0;
			int evalPrecis = 0;
			int evalCapabilities = 0;
			int returnValue = _PsuInfo(Session, CardNum, SubNum, ref evalTypeNum, ref evalVoltage, ref evalCurrent, ref evalPrecis, ref evalCapabilities);
			TypeNum = (SubunitType)evalTypeNum;
			Voltage = evalVoltage;
			Current = evalCurrent;
			Precis = evalPrecis;
			Capabilities = (PSUCapability)evalCapabilities;
			return returnValue;
		}

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "PsuSetVoltage")]
        public static extern int PsuSetVoltage(int Session, int CardNum, int SubNum, double Voltage);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "PsuType")]
        public static extern int PsuType(int Session, int CardNum, int SubNum, StringBuilder Str, int StrLen);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetMode")]
        private static extern int _SetMode(int Session, int ModeFlags);
		/// <summary>
		/// The native int result is cast straight to DriverMode, so this wrapper, unlike the
		/// others, hands the caller an enum rather than an int status.
		/// </summary>
		public static DriverMode SetMode(int Session, DriverMode ModeFlags)
		{
			return  (DriverMode)_SetMode(Session, (int)ModeFlags);
		}

        /// <summary>
        /// Mode is a plain int; the resistance value goes as a double.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ResSetResistance")]
        public static extern int ResSetResistance(int Session, int CardNum, int OutSub, int Mode, double Resistance);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ResGetResistance")]
        public static extern int ResGetResistance(int Session, int CardNum, int OutSub, ref double Resistance);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ResInfo")]
        private static extern int _ResInfo(int Session, int CardNum, int OutSub, ref double MinRes, ref double MaxRes, ref double RefRes, ref double PrecPC, ref double PrecDelta, ref double Int1, ref double IntDelta, ref int Capabilities);
		/// <summary>
		/// Passes eight outputs through zeroed locals. Capabilities is cast to ResCapability with
		/// the same bit-preserving enum cast as PsuInfo.
		/// </summary>
		public static int ResInfo(int Session, int CardNum, int OutSub, ref double MinRes, ref double MaxRes, ref double RefRes, ref double PrecPC, ref double PrecDelta, ref double Int1, ref double IntDelta, ref ResCapability Capabilities)
		{
			double evalMinRes = 0;
			double evalMaxRes = 0;
			double evalRefRes = 0;
			double evalPrecPC = 0;
			double evalPrecDelta = 0;
			double evalInt1 = 0;
			double evalIntDelta = 0;
			int evalCapabilities = 0;
			int returnValue = _ResInfo(Session, CardNum, OutSub, ref evalMinRes, ref evalMaxRes, ref evalRefRes, ref evalPrecPC, ref evalPrecDelta, ref evalInt1, ref evalIntDelta, ref evalCapabilities);
			MinRes = evalMinRes;
			MaxRes = evalMaxRes;
			RefRes = evalRefRes;
			PrecPC = evalPrecPC;
			PrecDelta = evalPrecDelta;
			Int1 = evalInt1;
			IntDelta = evalIntDelta;
			Capabilities = (ResCapability)evalCapabilities;
			return returnValue;
		}

        /// <summary>
        /// Current and voltage travel as double. Enable state is an int Pattern, the same
        /// representation the Vsource enable calls use.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BattGetCurrent")]
        public static extern int BattGetCurrent(int Session, int CardNum, int SubNum, ref double Current);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BattGetEnable")]
        public static extern int BattGetEnable(int Session, int CardNum, int SubNum, ref int Pattern);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BattGetVoltage")]
        public static extern int BattGetVoltage(int Session, int CardNum, int SubNum, ref double Voltage);

        /// <summary>
        /// The interlock state comes back as a 16-bit short, like the View and Read bit calls.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BattReadInterlockState")]
        public static extern int BattReadInterlockState(int Session, int CardNum, int SubNum, ref short Interlock);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BattSetCurrent")]
        public static extern int BattSetCurrent(int Session, int CardNum, int SubNum, double Current);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BattSetEnable")]
        public static extern int BattSetEnable(int Session, int CardNum, int SubNum, int Pattern);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BattSetVoltage")]
        public static extern int BattSetVoltage(int Session, int CardNum, int SubNum, double Voltage);

        /// <summary>
        /// Range and voltage travel as double, set by value and read back through ref.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "VsourceSetRange")]
        public static extern int VsourceSetRange(int Session, int CardNum, int SubNum, double Range);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "VsourceGetRange")]
        public static extern int VsourceGetRange(int Session, int CardNum, int SubNum, ref double Range);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "VsourceSetVoltage")]
        public static extern int VsourceSetVoltage(int Session, int CardNum, int SubNum, double Voltage);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "VsourceGetVoltage")]
        public static extern int VsourceGetVoltage(int Session, int CardNum, int SubNum, ref double Voltage);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "VsourceSetEnable")]
        public static extern int VsourceSetEnable(int Session, int CardNum, int SubNum, int Pattern);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "VsourceGetEnable")]
        public static extern int VsourceGetEnable(int Session, int CardNum, int SubNum, ref int Pattern);

        /// <summary>
        /// Status text using the builder-and-length convention, with Length as the size the native
        /// side may fill.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetStatusMessage")]
        public static extern int GetStatusMessage(int Session, int CardNum, StringBuilder StatusMsg, int Length);

        /// <summary>
        /// Takes the value as a raw pointer plus a byte length, so the wrapper below owns the
        /// unmanaged block and decides its size. The native side gets no type information beyond
        /// AttrCode and that length.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetAttribute")]
        private static extern int _GetAttribute(int Session, int CardNum, int SubNum, int Out, int AttrCode, IntPtr AttrValue, int AttrValueLength);
        /// <summary>
        /// Retrieve Generic Attributes
        /// </summary>
        /// <param name="Session">Instrument handle returned from Init or InitWithOptions functions.</param>
        /// <param name="CardNum">Device sequence number starting from 1.</param>
        /// <param name="SubNum">Subcard sequence number starting from 1.</param>
        /// <param name="Out">0 indicates input direction.
        /// 1 indicates output direction.</param>
        /// <param name="AttrCode">Attribute code.</param>
        /// <param name="AttrValue">Attribute value ( returned )</param>
        public static int GetAttribute<T>(int Session, int CardNum, int SubNum, bool Out, AttributeCodesEnum AttrCode, ref T AttrValue)
        {
            // Only a null reference, or a nullable with no value, reaches the throw; a plain value
            // type always passes.
            if (AttrValue == null)
            {
                throw new NullReferenceException("Really?");
            }
            // Rejected before any native call, including the version query, so no round trip is
            // made. Text is read through a StringBuilder instead.
            if (AttrValue is string || AttrValue is string[])
            {
                throw new NotImplementedException(string.Format("'{0}' type isn't supported. Please contact developer(s) for update.", AttrValue.GetType().FullName));
            }
            // Queries the native side for this session's version on every call.
            int version = Version(Session);
            // A value above 5160000 is reduced by that amount, so 5160435 becomes 435 and 5160436
            // becomes 436. A value at or below 5160000 is used as is.
            version = (version > 5160000) ? version - 5160000 : version;
            // After the reduction, a version of 435 or less rejects a StringBuilder before any
            // memory is allocated; 436 and above pass.
            if (AttrValue is StringBuilder && version <= 435)
            {
                // Pilpxi.dll  < = 4.3.5 don't support this parameter type.
                throw new NotImplementedException("Not supported in this Pilpxi.dll version.");
            }
            int returnVal = 0;
            // Starts at IntPtr.Zero so the finally block can run even if sizing throws before
            // allocation. FreeHGlobal accepts a zero pointer.
            IntPtr pAttrValue = IntPtr.Zero;
            Type attrType = AttrValue.GetType();
            // Trimming brackets turns an array name such as System.Int32[] into its element name
            // System.Int32, which both Type.GetType and the switch below use. A scalar name has no
            // brackets and is unchanged.
            string typeName = attrType.FullName.Trim(new char[] { '[', ']' });

            try
            {                
                int size = 0;
                Array arrayAttrValue = null;
                
                // A StringBuilder is sized by its Capacity at one byte per ASCII character, so a
                // builder created with capacity 64 gets a 64-byte buffer.
                if (AttrValue is StringBuilder)
                {                    
                    size = ((StringBuilder)(object)AttrValue).Capacity;
                }
                else if (attrType.IsArray)
                {
                    arrayAttrValue = (Array)(object)AttrValue;
                    // Element size times length: an int[4] gives 4 * 4 = 16 bytes, and a bool[3]
                    // gives 3 * 4 = 12, since bool marshals as four bytes. Type.GetType without an
                    // assembly name resolves core library types only; for other types it returns
                    // null and SizeOf throws.
                    size = Marshal.SizeOf(Type.GetType(typeName)) * arrayAttrValue.Length;
                }
                else
                {
                    // Uses the marshalled size, so a double gives 8, a char 1 and a bool 4. The
                    // decode below reads only bytes within that size.
                    size = Marshal.SizeOf(Type.GetType(typeName));
                }
                // A managed copy of the block, so decoding works on a byte array and the unmanaged
                // block can be freed in finally.
                byte[] bAttrValue = new byte[size];
                // AllocHGlobal does not zero the block, so bytes the native side leaves unwritten
                // hold whatever was already there.
                pAttrValue = Marshal.AllocHGlobal(size);

                // size is passed as the length so the native side knows how many bytes it may
                // write. Out maps true to 1 and false to 0.
                returnVal = _GetAttribute(Session, CardNum, SubNum, Out ? 1 : 0, (int)AttrCode, pAttrValue, size);
                // Copied whatever returnVal is, so after a failed call AttrValue is still decoded
                // from the block.
                Marshal.Copy(pAttrValue, bAttrValue, 0, bAttrValue.Length);
                // Scalars and StringBuilder are decoded by type name. Arrays are filled in place:
                // the ref points at the caller's array object, and AttrValue itself is never
                // reassigned for them.
                if (!attrType.IsArray)
                {
                    // A type name with no matching case leaves AttrValue as it was, even though
                    // the native call has already run.
                    switch (typeName)
                    {
                        // Single-byte types read only byte 0 of the block.
                        case "System.Byte":
                            AttrValue = (T)(object)bAttrValue[0];
                            break;
                        case "System.SByte":
                            AttrValue = (T)(object)(sbyte)bAttrValue[0];
                            break;
                        case "System.Int16":
                            // BitConverter reads in the machine's byte order, which is the order
                            // the native code in the same process wrote in.
                            AttrValue = (T)(object)BitConverter.ToInt16(bAttrValue, 0);
                            break;
                        case "System.UInt16":
                            AttrValue = (T)(object)BitConverter.ToUInt16(bAttrValue, 0);
                            break;
                        case "System.Int32":
                            AttrValue = (T)(object)BitConverter.ToInt32(bAttrValue, 0);
                            break;
                        case "System.UInt32":
                            AttrValue = (T)(object)BitConverter.ToUInt32(bAttrValue, 0);
                            break;
                        case "System.Int64":
                            AttrValue = (T)(object)BitConverter.ToInt64(bAttrValue, 0);
                            break;
                        case "System.UInt64":
                            AttrValue = (T)(object)BitConverter.ToUInt64(bAttrValue, 0);
                            break;
                        case "System.Char":
                            // Reads one byte and widens it to a char, matching the one-byte size
                            // chosen above.
                            AttrValue = (T)(object)(char)bAttrValue[0];
                            break;
                        case "System.Single":
                            AttrValue = (T)(object)BitConverter.ToSingle(bAttrValue, 0);
                            break;
                        case "System.Double":
                            AttrValue = (T)(object)BitConverter.ToDouble(bAttrValue, 0);
                            break;
                        case "System.Boolean":
                            // ToBoolean looks only at byte 0 of the four-byte block, so any
                            // nonzero first byte yields true.
                            AttrValue = (T)(object)BitConverter.ToBoolean(bAttrValue, 0);
                            break;
                        // The text up to its terminating null is decoded as ASCII and appended. The
                        // builder is not cleared first, so any text already in it stays in front
                        // of the result.
                        case "System.Text.StringBuilder":
                            ((StringBuilder)(object)AttrValue).Append(Encoding.ASCII.GetString(bAttrValue).Split('\0')[0]);
                            break;                       
                    }
                }
                else if (arrayAttrValue is bool[])
                {
                    // A bool takes four bytes in the block (its marshalled size) but one in the array.
                    for (int i = 0; i < arrayAttrValue.Length; i++)
                    {
                        // Element i is read from bytes i*4 to i*4+3, so element 2 of a bool[3]
                        // comes from bytes 8 to 11. Any nonzero int becomes true.
                        arrayAttrValue.SetValue(BitConverter.ToInt32(bAttrValue, i * 4) != 0, i);
                    }
                }
                else
                {
                    // BlockCopy writes the raw bytes straight into the caller's primitive array,
                    // so an int[4] receives all 16 bytes. A non-primitive element type makes it
                    // throw after the native call has already happened.
                    Buffer.BlockCopy(bAttrValue, 0, arrayAttrValue, 0, bAttrValue.Length);
                }
            }
            finally
            {
                // Runs whether decoding succeeded or threw, so the block allocated above is
                // released once in every case.
                Marshal.FreeHGlobal(pAttrValue);
            }
            // The result is the native status, not the decoded value. The value reaches the caller
            // through the ref parameter or the filled array.
            return returnVal;
        }

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetAttribute")]
        private static extern int _SetAttribute(int Session, int CardNum, int SubNum, int Out, int AttrCode, IntPtr AttrValue, int AttrValueLength);
        /// <summary>
        /// Set Generic Attributes
        /// </summary>
        /// <param name="Session">Instrument handle returned from Init or InitWithOptions functions.</param>
        /// <param name="CardNum">Device sequence number starting from 1.</param>
        /// <param name="SubNum">Subcard sequence number starting from 1.</param>
        /// <param name="Out">0 indicates input direction.
        /// 1 indicates output direction.</param>
        /// <param name="AttrCode">Attribute code.</param>
        /// <param name="AttrValue">Attribute value</param>
        public static int SetAttribute<T>(int Session, int CardNum, int SubNum, bool Out, AttributeCodesEnum AttrCode, T AttrValue)
        {
            // Same null rule as GetAttribute: only a null reference or an empty nullable is
            // refused.
            if (AttrValue == null)
            {
                throw new NullReferenceException("Really?");
            }
            // Only string arrays are refused here. A plain string is accepted, unlike in
            // GetAttribute, and is sent as ANSI text below.
            if (AttrValue is string[])
            {
                throw new NotImplementedException(string.Format("'{0}' type isn't supported.", AttrValue.GetType().FullName));
            }
            // Same reduction and 435 cut-off as GetAttribute. The cut-off applies to StringBuilder
            // only, not to a plain string.
            int version = Version(Session);
            version = (version > 5160000) ? version - 5160000 : version;
            if (AttrValue is StringBuilder && version <= 435)
            {
                // Pilpxi.dll  < = 4.3.5 don't support this parameter type.
                throw new NotImplementedException("Not supported in this Pilpxi.dll version.");
            }
            int returnVal = 0;
            // Stays zero until a branch allocates, so the finally frees nothing if the type lookup
            // throws first.
            IntPtr pAttrValue = IntPtr.Zero;
            Type attrType = AttrValue.GetType();
            // Bracket trimming works as in GetAttribute, giving the element type name for arrays.
            string typeName = attrType.FullName.Trim(new char[] { '[', ']' });

            try
            {
                int size = 0;
                Array arrayAttrValue = null;
                if (attrType.IsArray)
                {
                    arrayAttrValue = (Array)(object)AttrValue;
                    // Same element-size product as in GetAttribute, so a bool[2] gives 8 bytes.
                    size = Marshal.SizeOf(Type.GetType(typeName)) * arrayAttrValue.Length;
                    pAttrValue = Marshal.AllocHGlobal(size);
                    // Staging buffer: BlockCopy cannot write to unmanaged memory, so the bytes go
                    // through this array and Marshal.Copy then moves them.
                    byte[] bAttrValue = new byte[size];
                    // BlockCopy requires a primitive element type and throws for any other array
                    // before the native call. A bool array goes as four-byte values, the
                    // marshalled size of bool.
                    if (arrayAttrValue is bool[])
                    {
                        // Replaces the reference with an int[] holding 1 or 0 per element, so its
                        // byte length matches the size computed from four-byte bools. For example,
                        // {true, false} becomes {1, 0}, which is 8 bytes.
                        arrayAttrValue = Array.ConvertAll((bool[])arrayAttrValue, b => b ? 1 : 0);
                    }
                    Buffer.BlockCopy(arrayAttrValue, 0, bAttrValue, 0, size);
                    Marshal.Copy(bAttrValue, 0, pAttrValue, bAttrValue.Length);
                }
                else if (AttrValue is string || AttrValue is StringBuilder)
                {
                    // size is the character count from ToString, while StringToHGlobalAnsi
                    // allocates its own block with a terminating zero. So "ABC" is sent with
                    // length 3 over a 4-byte block.
                    size = AttrValue.ToString().Length;
                    pAttrValue = Marshal.StringToHGlobalAnsi(AttrValue.ToString());
                }
                else
                {
                    // Uses the marshalled size as in GetAttribute. Only the first size bytes of
                    // each GetBytes result below are copied.
                    size = Marshal.SizeOf(Type.GetType(typeName));
                    pAttrValue = Marshal.AllocHGlobal(size);
                    switch (typeName)
                    {
                        case "System.Byte":
                            // Byte and sbyte are widened to short, giving two bytes, of which only
                            // the first is copied because size is 1. On a little-endian machine
                            // that first byte is the value's own byte.
                            Marshal.Copy(BitConverter.GetBytes((short)(byte)(object)AttrValue), 0, pAttrValue, size);
                            break;
                        case "System.SByte":
                            Marshal.Copy(BitConverter.GetBytes((short)(sbyte)(object)AttrValue), 0, pAttrValue, size);
                            break;
                        case "System.Int16":
                            Marshal.Copy(BitConverter.GetBytes((short)(object)AttrValue), 0, pAttrValue, size);
                            break;
                        case "System.UInt16":
                            Marshal.Copy(BitConverter.GetBytes((ushort)(object)AttrValue), 0, pAttrValue, size);
                            break;
                        case "System.Int32":
                            Marshal.Copy(BitConverter.GetBytes((int)(object)AttrValue), 0, pAttrValue, size);
                            break;
                        case "System.UInt32":
                            Marshal.Copy(BitConverter.GetBytes((uint)(object)AttrValue), 0, pAttrValue, size);
                            break;
                        case "System.Int64":
                            Marshal.Copy(BitConverter.GetBytes((long)(object)AttrValue), 0, pAttrValue, size);
                            break;
                        case "System.UInt64":
                            Marshal.Copy(BitConverter.GetBytes((ulong)(object)AttrValue), 0, pAttrValue, size);
                            break;
                        case "System.Char":
                            // GetBytes on a char gives two bytes; with a size of 1, only the first
                            // is sent.
                            Marshal.Copy(BitConverter.GetBytes((char)(object)AttrValue), 0, pAttrValue, size);
                            break;
                        case "System.Single":
                            Marshal.Copy(BitConverter.GetBytes((float)(object)AttrValue), 0, pAttrValue, size);
                            break;
                        case "System.Double":
                            Marshal.Copy(BitConverter.GetBytes((double)(object)AttrValue), 0, pAttrValue, size);
                            break;
                        case "System.Boolean":
                            // A bool is sent as a four-byte int, 1 or 0, which matches bool's
                            // marshalled size of four.
                            Marshal.Copy(BitConverter.GetBytes((bool)(object)AttrValue ? 1 : 0), 0, pAttrValue, size);
                            break;                                       
                    }
                }
                // size is the byte length for scalars and arrays and the character count for text.
                // pAttrValue stays allocated until the finally block below, so the native side can
                // read it for the whole call.
                returnVal = _SetAttribute(Session, CardNum, SubNum, Out ? 1 : 0, (int)AttrCode, pAttrValue, size);
            }
            finally
            {
                // Releases whichever block a branch allocated, including the one from
                // StringToHGlobalAnsi, for which FreeHGlobal is the matching release.
                Marshal.FreeHGlobal(pAttrValue);
            }
            // Returns the native status unchanged; SetAttribute has no value to hand back.
            return returnVal;
        }

        /// <summary>
        /// Check if the specified port has been disabled by the card.
        /// </summary>
        /// <param name="Session">Instrument handle returned from Init or InitWithOptions.</param>
        /// <param name="CardNum">Device sequence number starting from 1.</param>
        /// <param name="SubNum">Subcard sequence number starting from 1.</param>       
        /// <param name="Disabled">0 indicates port enabled.
        /// 1 indicates port disabled.</param>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DioCheckPortDisabled")]
        public static extern int DioCheckPortDisabled(int Session, int CardNum, int SubNum, ref int Disabled);

        /// <summary>
        /// Download or upload the pattern file data using synchronous-mode. It cannot be done using asynchronous-mode.
        /// </summary>
        /// <param name="Session">Instrument handle returned from Init or InitWithOptions.</param>
        /// <param name="CarNum">Device sequence number starting from 1.</param>
        /// <param name="FileName">Name of the main pattern file to be downloaded.</param>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DioDownloadPatterFile")]
        public static extern int DioDownloadPatterFile(int Session, int CarNum, string FileName);

        /// <summary>
        /// Get direction of the specified bidirectional digital I/O channel.
        /// This method checks the configuration for specified channel only, and does not include information whether the whole port is disabled.
        /// </summary>
        /// <param name="Session">Instrument handle returned from Init or InitWithOptions.</param>
        /// <param name="CardNum">Device sequence number starting from 1.</param>
        /// <param name="SubNum">Subcard sequence number starting from 1.</param>
        /// <param name="Channel">Selects the digital I/O channel to operate with.</param>
        /// <param name="Direction">Selects the direction of the channel.
        /// 0 indicates Input.
        /// 1 indicates Output.</param>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DioGetChannelDirection")]
        public static extern int DioGetChannelDirection(int Session, int CardNum, int SubNum, int Channel, ref int Direction);

        /// <summary>
        /// Get result of pattern file validation, describing what is wrong in syntax of vaildated pattern file.
        /// </summary>
        /// <param name="Session">Instrument handle returned from Init or InitWithOptions.</param>
        /// <param name="CardNum">Device sequence number starting from 1.</param>
        /// <param name="Buffer">Program buffer area to receive error message.</param>
        /// <param name="BufferLength">Number of bytes in the buffer array where the message text is stored.</param>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DioGetPatternFileValidationResult")]
        public static extern int DioGetPatternFileValidationResult(int Session, int CardNum, StringBuilder Buffer, int BufferLength);

        /// <summary>
        /// Get the direction of the specified digital I/O port.
        /// This method checks the configuration for specified port only, and does not include information whether the port is fully disabled or not.
        /// </summary>
        /// <param name="Session">Instrument handle returned from Init or InitWithOptions.</param>
        /// <param name="CardNum">Device sequence number starting from 1.</param>
        /// <param name="SubNum">Subcard sequence number starting from 1.</param>
        /// <param name="Direction">Selects the direction of the port.
        /// 0 indicates Input.
        /// 1 indicates Output.</param>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DioGetPortDirection")]
        public static extern int DioGetPortDirection(int Session, int CardNum, int SubNum, ref int Direction);

        /// <summary>
        /// Re-enable port that has been disabled by the hardware.
        /// </summary>
        /// <param name="Session">Instrument handle returned from Init or InitWithOptions.</param>
        /// <param name="CardNum">Device sequence number starting from 1.</param>
        /// <param name="SubNum">Subcard sequence number starting from 1.</param>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DioPortReEnable")]
        public static extern int DioPortReEnable(int Session, int CardNum, int SubNum);

        /// <summary>
        /// Set direction of the specified bidirectional digital I/O channel.
        /// This method changes the configuration for specified channel only, and does not change configuration of the whole port.
        /// </summary>
        /// <param name="Session">Instrument handle returned from Init or InitWithOptions.</param>
        /// <param name="CardNum">Device sequence number starting from 1.</param>
        /// <param name="SubNum">Subcard sequence number starting from 1.</param>
        /// <param name="Channel">Selects the digital I/O channel to operate with.</param>
        /// <param name="Direction">Selects the direction of the channel.
        /// 0 indicates Input.
        /// 1 indicates Output.</param>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DioSetChannelDirection")]
        public static extern int DioSetChannelDirection(int Session, int CardNum, int SubNum, int Channel, int Direction);

        /// <summary>
        /// Set the direction of the specified digital I/O port.
        /// This method changes the configuration for specified port only.
        /// </summary>
        /// <param name="Session">Instrument handle returned from Init or InitWithOptions.</param>
        /// <param name="CardNum">Device sequence number starting from 1.</param>
        /// <param name="SubNum">Subcard sequence number starting from 1.</param>
        /// <param name="Direction">Selects the direction of the port.
        /// 0 indicates Input.
        /// 1 indicates Output.</param>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DioSetPortDirection")]
        public static extern int DioSetPortDirection(int Session, int CardNum, int SubNum, int Direction);

        /// <summary>
        /// Download or upload the pattern file data using asynchronous-mode.
        /// </summary>
        /// <param name="Session">Instrument handle returned from Init or InitWithOptions.</param>
        /// <param name="CarNum">Device sequence number starting from 1.</param>
        /// <param name="FileName">Name of the main pattern file to be uploaded.</param>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DioUploadPatterFile")]
        public static extern int DioUploadPatterFile(int Session, int CarNum, string FileName);

        /// <summary>
        /// Perform pattern file validation.
        /// </summary>
        /// <param name="Session">Instrument handle returned from Init or InitWithOptions.</param>
        /// <param name="CarNum">Device sequence number starting from 1.</param>
        /// <param name="FileName">Name of the main pattern file to be validated.</param>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DioValidatePatternFile")]
        public static extern int DioValidatePatternFile(int Session, int CarNum, string FileName);
    }
}
