/*
 * Exposes the native switching-card driver's entry points to .NET as static methods. Most are
 * direct P/Invoke declarations. Where the native signature takes plain ints in place of enums, a
 * private extern is paired with a public wrapper that casts the enums and routes ref outputs
 * through zero-initialised locals. Most calls return the native int status unchanged, and no
 * mutable state is kept here, so the only order between calls comes through the driver itself:
 * per-card calls need a number from OpenSpecifiedCard or Init. GetAttribute and SetAttribute move
 * typed values through an unmanaged buffer sized from the value's runtime type and freed in a
 * finally block, after first checking Version() for StringBuilder values.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Obnotra.Pilpxi.Interop {
	/// <summary>
	/// Interop class for Pilpxi.dll
	/// </summary>
	public sealed class PilpxiModule {
		/// <summary>
		/// Every DllImport below names this library, so the binary's name is set in one place. The
		/// platform loader resolves it at the first call of any extern, so a missing library
		/// surfaces as DllNotFoundException at that call rather than when the class loads.
		/// </summary>
		private const string LIBRARYNAME = "pilpxi.dll";

        /// <summary>
        /// Prepended to every EntryPoint, so the C# names leave the prefix out: ErrorMessage binds
        /// to the export PIL_ErrorMessage. Capitalisation follows the export, not the C# name:
        /// DioCheckPortDisabled binds to PIL_DIOCheckPortDisabled.
        /// </summary>
        private const string FUNCPREFIX = "PIL_";
        /// <summary>
        /// GetAttribute and SetAttribute subtract this from the value of Version() when that value
        /// is larger. A reported 5160436 becomes 436, while a value at or below 5160000 is compared
        /// unchanged.
        /// </summary>
        private const int MINVALUE = 5160000;
        /// <summary>
        /// The reduced version must be strictly greater than this for StringBuilder attribute
        /// values: 436 passes, while 435 or less makes GetAttribute and SetAttribute throw
        /// NotImplementedException before any buffer is allocated.
        /// </summary>
        private const int MINVERSION = 435;
        public static readonly int InvalidResult = -1;

		#region Dll Calls
		#region General Calls
		/// <summary>
		/// Writes the text for ErrorCode into Str. A StringBuilder parameter is marshalled as a
		/// writable native buffer of its capacity, so the caller sizes it beforehand, as the tests
		/// do with 256.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ErrorMessage", CallingConvention = CallingConvention.Winapi)]
		public static extern int ErrorMessage(int ErrorCode, StringBuilder Str);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OpenCards", CallingConvention = CallingConvention.Winapi)]
		public static extern int OpenCards();

		/// <summary>
		/// On success the driver writes into CardNum the card number that all per-card calls take.
		/// A bus and slot with no card gives a nonzero code such as BadLocation.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OpenSpecifiedCard", CallingConvention = CallingConvention.Winapi)]
		public static extern int OpenSpecifiedCard(int Bus, int Slot, ref int CardNum);

		/// <summary>
		/// Closes every open card; after CloseSpecifiedCard a single card's number answers Status
		/// with NoCard.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "CloseCards", CallingConvention = CallingConvention.Winapi)]
		public static extern int CloseCards();

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "CloseSpecifiedCard", CallingConvention = CallingConvention.Winapi)]
		public static extern int CloseSpecifiedCard(int CardNum);

		/// <summary>
		/// Fills the caller-sized Str with the card identification text, which the tests split into
		/// three comma-separated fields.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "CardId", CallingConvention = CallingConvention.Winapi)]
		public static extern int CardId(int CardNum, StringBuilder Str);

		/// <summary>
		/// Works as the inverse of OpenSpecifiedCard: it writes the bus and slot the card was
		/// opened at.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "CardLoc", CallingConvention = CallingConvention.Winapi)]
		public static extern int CardLoc(int CardNum, ref int Bus, ref int Slot);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "CardOpsCount", CallingConvention = CallingConvention.Winapi)]
		public static extern int CardOpsCount(int CardNum, ref int Count);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ClosureLimit", CallingConvention = CallingConvention.Winapi)]
		public static extern int ClosureLimit(int CardNum, int OutSub, ref int Limit);

		/// <summary>
		/// The count written here is what sizes the two arrays passed to FindFreeCards.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "CountFreeCards", CallingConvention = CallingConvention.Winapi)]
		public static extern int CountFreeCards(ref int NumCards);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Diagnostic", CallingConvention = CallingConvention.Winapi)]
		public static extern int Diagnostic(int CardNum, StringBuilder Str);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "EnumerateSubs", CallingConvention = CallingConvention.Winapi)]
		public static extern int EnumerateSubs(int CardNum, ref int InSubs, ref int OutSubs);

        /// <summary>
        /// Both arrays are marshalled [In][Out], so the driver's writes land in the caller's
        /// arrays. NumCards is passed separately from the arrays' lengths, so the caller keeps the
        /// two in step, usually from CountFreeCards.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FindFreeCards", CallingConvention = CallingConvention.Winapi)]
        public static extern int FindFreeCards(int NumCards, [In][Out]int[] BusList, [In][Out]int[] SlotList);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SettleTime", CallingConvention = CallingConvention.Winapi)]
		public static extern int SettleTime(int CardNum, int OutSub, ref int Time);

		/// <summary>
		/// Returns a status word that callers compare against CardStatus values, not an ErrorCode.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Status", CallingConvention = CallingConvention.Winapi)]
		public static extern int Status(int CardNum);

		/// <summary>
		/// The native export takes the attribute code as a plain int; the public wrapper below
		/// accepts the AttrCode enum instead.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SubAttribute", CallingConvention = CallingConvention.Winapi)]
		private static extern int _SubAttribute(int CardNum, int SubNum, int Out, int AttrCode, ref int AttrValue);
		/// <summary>
		/// Casts AttrCode to int and reads the result through a local that starts at 0. It then
		/// copies that local to AttrValue whatever the return code, so the caller's prior value is
		/// always replaced, with 0 when the driver writes nothing.
		/// </summary>
		public static int SubAttribute(int CardNum, int SubNum, int Out, AttrCode AttrCode, ref int AttrValue) {
			int AttrValueTemp = 0;
			int res = _SubAttribute(CardNum, SubNum, Out, (int)AttrCode, ref AttrValueTemp);
			AttrValue = AttrValueTemp;
			return res;
        }

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SubInfo", CallingConvention = CallingConvention.Winapi)]
		private static extern int _SubInfo(int CardNum, int SubNum, int Out, ref int TypeNum, ref int Rows, ref int Cols);
		/// <summary>
		/// Follows the SubAttribute pattern for three outputs. The type arrives as an int and is
		/// cast to SubunitType without checking that it is a defined member. Rows and columns are
		/// copied back even on failure, so a bad subunit leaves all three at 0.
		/// </summary>
		public static int SubInfo(int CardNum, int SubNum, int Out, ref SubunitType TypeNum, ref int Rows, ref int Cols) {
			int x = 0;
			int RowsTemp = 0;
			int ColsTemp = 0;
			int ret = _SubInfo(CardNum, SubNum, Out, ref x, ref RowsTemp, ref ColsTemp);
			TypeNum = (SubunitType)x;
			Rows = RowsTemp;
			Cols = ColsTemp;
			return ret;
        }

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SubStatus", CallingConvention = CallingConvention.Winapi)]
		public static extern int SubStatus(int CardNum, int SubNum);

		/// <summary>
		/// Writes a text description such as MATRIX(8X16) into the caller-sized Str.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SubType", CallingConvention = CallingConvention.Winapi)]
		public static extern int SubType(int CardNum, int SubNum, int Out, StringBuilder Str);

		/// <summary>
		/// Returns the raw driver version number; GetAttribute and SetAttribute reduce it by
		/// MINVALUE before comparing it with MINVERSION.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Version", CallingConvention = CallingConvention.Winapi)]
		public static extern int Version();
		#endregion

		#region Relay Switching Calls
		/// <summary>
		/// Clears every open card, not one: the tests close a matrix crosspoint, call this and then
		/// read the crosspoint as open.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ClearAll", CallingConvention = CallingConvention.Winapi)]
		public static extern int ClearAll();

		/// <summary>
		/// Clears all outputs of one card; the test helper Open calls it right after opening, so
		/// each test starts from a cleared card.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ClearCard", CallingConvention = CallingConvention.Winapi)]
		public static extern int ClearCard(int CardNum);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ClearSub", CallingConvention = CallingConvention.Winapi)]
		public static extern int ClearSub(int CardNum, int OutSub);

        /// <summary>
        /// Action is a 16-bit value; the tests pass 1 to close a bit and read the state back
        /// through ViewBit as 1.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OpBit", CallingConvention = CallingConvention.Winapi)]
		public static extern int OpBit(int CardNum, int OutSub, int BitNum, short Action);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ViewBit", CallingConvention = CallingConvention.Winapi)]
		public static extern int ViewBit(int CardNum, int OutSub, int BitNum, ref short State);

        /// <summary>
        /// The array is passed as a pointer and written in place. Its length is not passed, so the
        /// caller sizes it for the subunit.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ViewSub", CallingConvention = CallingConvention.Winapi)]
		public static extern int ViewSub(int CardNum, int OutSub, [In][Out]int[] Data);

        /// <summary>
        /// The array is marked [In] only, so the data go to the driver and, unlike ViewSub, nothing
        /// is copied back into the array.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteSub", CallingConvention = CallingConvention.Winapi)]
		public static extern int WriteSub(int CardNum, int OutSub, [In]int[] Data);

        /// <summary>
        /// ClearMask, MaskBit, MaskCrosspoint and WriteMask take the same addressing as ClearSub,
        /// OpBit, OpCrosspoint and WriteSub. Their View counterparts read back through ref or
        /// [In][Out] arguments.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ClearMask", CallingConvention = CallingConvention.Winapi)]
		public static extern int ClearMask(int CardNum, int OutSub);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "MaskBit", CallingConvention = CallingConvention.Winapi)]
		public static extern int MaskBit(int CardNum, int OutSub, int BitNum, short Action);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "MaskCrosspoint", CallingConvention = CallingConvention.Winapi)]
		public static extern int MaskCrosspoint(int CardNum, int OutSub, int Row, int Column, short Action);
        
		/// <summary>
		/// Addresses a matrix by row and column instead of by bit number. On the 16-column test
		/// matrix, row 2 column 5 reads back through ViewBit as bit 16 + 5 = 21.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OpCrosspoint", CallingConvention = CallingConvention.Winapi)]
		public static extern int OpCrosspoint(int CardNum, int OutSub, int Row, int Column, short Action);

        /// <summary>
        /// The native export takes the switch function and the action as ints; the wrapper below
        /// accepts the SwitchFunction and SwitchAction enums.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OpSwitch", CallingConvention = CallingConvention.Winapi)]
		private static extern int _OpSwitch(int CardNum, int OutSub, int SwitchFunc, int SegNum, int SwitchNum, int SubSwitch, int SwitchAction, ref short State);
		/// <summary>
		/// Casts both enums and reads the resulting switch state through a zero-initialised short.
		/// That short is copied to State unconditionally, so a failed call, such as one on a bad
		/// subunit, leaves State at 0.
		/// </summary>
		public static int OpSwitch(int CardNum, int OutSub, SwitchFunction SwitchFunc, int SegNum, int SwitchNum, int SubSwitch, SwitchAction SwitchAction, ref short State) {
			short StateTemp = 0;
			int res = _OpSwitch(CardNum, OutSub, (int)SwitchFunc, SegNum, SwitchNum, SubSwitch, (int)SwitchAction, ref StateTemp);
			State = StateTemp;
			return res;
        }
        
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ViewCrosspoint", CallingConvention = CallingConvention.Winapi)]
		public static extern int ViewCrosspoint(int CardNum, int OutSub, int Row, int Column, ref short State);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ViewMask", CallingConvention = CallingConvention.Winapi)]
		public static extern int ViewMask(int CardNum, int OutSub, [In][Out]int[] Data);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ViewMaskBit", CallingConvention = CallingConvention.Winapi)]
		public static extern int ViewMaskBit(int CardNum, int OutSub, int BitNum, ref short State);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ViewMaskCrosspoint", CallingConvention = CallingConvention.Winapi)]
		public static extern int ViewMaskCrosspoint(int CardNum, int OutSub, int Row, int Column, ref short State);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteMask", CallingConvention = CallingConvention.Winapi)]
		public static extern int WriteMask(int CardNum, int OutSub, [In]int[] Data);

        /// <summary>
        /// Uses the InSub numbering, which is kept apart from the output subunits and counted
        /// separately by EnumerateSubs.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadBit", CallingConvention = CallingConvention.Winapi)]
        public static extern int ReadBit(int CardNum, int InSub, int BitNum, ref short State);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadSub", CallingConvention = CallingConvention.Winapi)]
        public static extern int ReadSub(int CardNum, int InSub, [In][Out]int[] Data);
        #endregion

		#region Calibration Calls
        // PIL_WriteCal/PIL_ReadCal operate on int types
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadCal", CallingConvention = CallingConvention.Winapi)]
		public static extern int ReadCal(int CardNum, int OutSub, int Idx, ref int Data);

		/// <summary>
		/// Writes one integer value at index Idx; an index outside the card's range returns
		/// BadCalIndex, as the tests show with 1000.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteCal", CallingConvention = CallingConvention.Winapi)]
		public static extern int WriteCal(int CardNum, int OutSub, int Idx, int Data);

		/// <summary>
		/// In the floating-point calibration export the store is a plain int; the public wrapper
		/// takes it as the CalibrationStore enum.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteCalFP", CallingConvention = CallingConvention.Winapi)]
		private static extern int _WriteCalFP(int CardNum, int outputSubunit, int store, int offset, int numberValues, [In]double[] data);
		/// <summary>
		/// Calls down to Obnotra.Pilpxi.Interop.PilpxiModule._WriteCalFP(int CardNum, int outputSubunit, int store, int offset, int numberValues, [In]double[] data);
		/// </summary>
		public static int WriteCalFP(int CardNum, int OutSub, CalibrationStore Store, int Offset, int NumValues, [In]double[] Data) {
			// NumValues goes to the driver as given and is not compared with Data.Length, so the
			// caller keeps the two consistent.
			return _WriteCalFP(CardNum, OutSub, (int)Store, Offset, NumValues, Data);
		}

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadCalFP", CallingConvention = CallingConvention.Winapi)]
		private static extern int _ReadCalFP(int CardNum, int outputSubunit, int store, int offset, int numberValues, [In][Out]double[] data);
		/// <summary>
		/// Calls down to Obnotra.Pilpxi.Interop.PilpxiModule._ReadCalFP(int CardNum, int outputSubunit, int store, int offset, int numberValues, [In][Out]double[] data);
		/// </summary>
		public static int ReadCalFP(int CardNum, int OutSub, CalibrationStore Store, int Offset, int NumValues, [In][Out]double[] Data) {
			// Data is [In][Out], so the driver's values land in the caller's array. An undefined
			// store such as (CalibrationStore)5 still casts and reaches the driver, which returns
			// BadStore.
			return _ReadCalFP(CardNum, OutSub, (int)Store, Offset, NumValues, Data);
		}

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteCalDate", CallingConvention = CallingConvention.Winapi)]
		private static extern int _WriteCalDate(int CardNum, int outputSubunit, int store, int interval);
		/// <summary>
		/// Calls down to Obnotra.Pilpxi.Interop.PilpxiModule._WriteCalDate(int cardNum, int outputSubunit, int store, int interval);
		/// </summary>
		public static int WriteCalDate(int CardNum, int OutSub, CalibrationStore Store, int Interval) {
			// Only the interval is passed in and no date goes in; the tests read back the current
			// UTC year and day after this call.
			return _WriteCalDate(CardNum, OutSub, (int)Store, Interval);
		}

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadCalDate", CallingConvention = CallingConvention.Winapi)]
		private static extern int _ReadCalDate(int CardNum, int outputSubunit, int store, ref int year, ref int day, ref int interval);
		/// <summary>
		/// Calls down to Obnotra.Pilpxi.Interop.PilpxiModule._ReadCalDate(int cardNum, int outputSubunit, int store, ref int year, ref int day, ref int interval);
		/// </summary>
		public static int ReadCalDate(int CardNum, int OutSub, CalibrationStore Store, ref int Year, ref int Day, ref int Interval) {
			// Year, day and interval go through zero-initialised locals that are always copied
			// back. A subunit with no calibration date therefore yields 0 in all three alongside
			// the error code.
			int YearTemp = 0;
			int DayTemp = 0;
			int IntervalTemp = 0;
			int res = _ReadCalDate(CardNum, OutSub, (int)Store, ref YearTemp, ref DayTemp, ref IntervalTemp);
			Year = YearTemp;
			Day = DayTemp;
			Interval = IntervalTemp;
			return res;
        }

		/// <summary>
		/// Selects a calibration point by index; on the resistor card, ResGetResistance then
		/// reports the value written at that index with WriteCalFP.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetCalPoint", CallingConvention = CallingConvention.Winapi)]
		public static extern int SetCalPoint(int CardNum, int OutSub, int Index);
		#endregion

		#region Attenuator Subunit Calls
		/// <summary>
		/// Attenuation is a 32-bit float here and in AttenSetAttenuation and AttenPadValue.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "AttenGetAttenuation", CallingConvention = CallingConvention.Winapi)]
		public static extern int AttenGetAttenuation(int CardNum, int SubNum, ref float Atten);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "AttenInfo", CallingConvention = CallingConvention.Winapi)]
		private static extern int _AttenInfo(int CardNum, int SubNum, ref int TypeNum, ref int NumSteps, ref float StepSize);
		/// <summary>
		/// Same pattern as SubInfo: the type int is cast to SubunitType, and the step count and
		/// step size go through locals that are copied back on failure too.
		/// </summary>
		public static int AttenInfo(int CardNum, int SubNum, ref SubunitType TypeNum, ref int NumSteps, ref float StepSize) {
			int y = 0;
			int NumStepsTemp = 0;
			float StepSizeTemp = 0f;
			int ret = _AttenInfo(CardNum, SubNum, ref y, ref NumStepsTemp, ref StepSizeTemp);
			TypeNum = (SubunitType)y;
			NumSteps = NumStepsTemp;
			StepSize = StepSizeTemp;
			return ret;
        }

		/// <summary>
		/// Reports the attenuation of one pad by number, separate from the overall setting read by
		/// AttenGetAttenuation.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "AttenPadValue", CallingConvention = CallingConvention.Winapi)]
		public static extern int AttenPadValue(int CardNum, int SubNum, int PadNum, ref float Atten);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "AttenSetAttenuation", CallingConvention = CallingConvention.Winapi)]
		public static extern int AttenSetAttenuation(int CardNum, int SubNum, float Atten);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "AttenType", CallingConvention = CallingConvention.Winapi)]
		public static extern int AttenType(int CardNum, int SubNum, StringBuilder Str);
		#endregion

		#region PSU Subunit Calls
		/// <summary>
		/// State is a 16-bit flag; the tests pass 1.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "PsuEnable", CallingConvention = CallingConvention.Winapi)]
		public static extern int PsuEnable(int CardNum, int SubNum, short State);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "PsuGetVoltage", CallingConvention = CallingConvention.Winapi)]
		public static extern int PsuGetVoltage(int CardNum, int SubNum, ref double Voltage);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "PsuInfo", CallingConvention = CallingConvention.Winapi)]
		private static extern int _PsuInfo(int CardNum, int SubNum, ref int TypeNum, ref double Voltage, ref double Current, ref int Precis, ref int Capabilities);
		/// <summary>
		/// Reads five outputs through locals. The native order puts precision before capabilities,
		/// so PRC and C are passed in that order. The capabilities int becomes PSUCapability flags,
		/// which callers test with HasFlag.
		/// </summary>
		public static int PsuInfo(int CardNum, int SubNum, ref SubunitType TypeNum, ref double Voltage, ref double Current, ref int Precis, ref PSUCapability Capabilities) {
			int T = 0;
			double V = 0d;
			double I = 0d;
			int C = 0;
			int PRC = 0;
			int ret = _PsuInfo(CardNum, SubNum, ref T, ref V, ref I, ref PRC, ref C);
			TypeNum = (SubunitType)T;
			Voltage = V;
			Current = I;
			Precis = PRC;
			Capabilities = (PSUCapability)C;
			return ret;
		}

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "PsuSetVoltage", CallingConvention = CallingConvention.Winapi)]
		public static extern int PsuSetVoltage(int CardNum, int SubNum, double Voltage);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "PsuType", CallingConvention = CallingConvention.Winapi)]
		public static extern int PsuType(int CardNum, int SubNum, StringBuilder Str);
		#endregion

        #region Other Calls
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetMode", CallingConvention = CallingConvention.Winapi)]
		private static extern int _SetMode([In]int ModeFlags);
		/// <summary>
		/// Calls downto Obnotra.Pilpxi.Interop.PilpxiModule._SetMode([In]int ModeFlags);
		/// </summary>
		public static DriverMode SetMode(DriverMode ModeFlags) {
			// Passes the flags as an int and casts the int the driver returns back to DriverMode;
			// the tests expect that value to be the mode in force before the call.
			return (DriverMode)_SetMode((int)ModeFlags);
		}
        #endregion

		#region 40-004 Calls
		/// <summary>
		/// Mode is a plain int here; the tests pass a SetResistanceMode value cast to int.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ResSetResistance", CallingConvention = CallingConvention.Winapi)]
		public static extern int ResSetResistance(int CardNum, int OutSub, int Mode, double Resistance);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ResGetResistance", CallingConvention = CallingConvention.Winapi)]
		public static extern int ResGetResistance(int CardNum, int OutSub, ref double Resistance);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ResInfo", CallingConvention = CallingConvention.Winapi)]
		private static extern int _ResInfo(int CardNum, int outputSubunit, ref double minResistance, ref double maxResistance, ref double referenceResistance, ref double precisionPercentage, ref double precisionDelta, ref double int1, ref double internalDelta, ref int capabilities);
		/// <summary>
		/// Copies all eight outputs from locals after the call whether or not it succeeded, and
		/// turns the capabilities int into ResCapability flags.
		/// </summary>
		public static int ResInfo(int CardNum, int OutSub, ref double MinRes, ref double MaxRes, ref double RefRes, ref double PrecPC, ref double PrecDelta, ref double Int1, ref double IntDelta, ref ResCapability Capabilities) {
            double _MinRes = 0;
            double _MaxRes = 0;
            double _RefRes = 0;
            double _PrecPC = 0;
            double _PrecDelta = 0;
            double _Int1 = 0;
            double _IntDelta = 0;
			int _Capabilities = 0;
			int ret = _ResInfo(CardNum, OutSub, ref _MinRes, ref _MaxRes, ref _RefRes, ref _PrecPC, ref _PrecDelta, ref _Int1, ref _IntDelta, ref _Capabilities);
			MinRes = _MinRes;
			MaxRes = _MaxRes;
			RefRes = _RefRes;
			PrecPC = _PrecPC;
			PrecDelta = _PrecDelta;
			Int1 = _Int1;
			IntDelta = _IntDelta;
			Capabilities = (ResCapability)_Capabilities;
			return ret;
		}
		#endregion
		#region 41-010, 41-011, 40-210 Calls
		/// <summary>
		/// In the battery simulator calls SubNum selects one output. BattSetEnable also accepts the
		/// AllBattSubUnits value of BatterySimulatorSubunit cast to int.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BattGetCurrent", CallingConvention = CallingConvention.Winapi)]
		public static extern int BattGetCurrent(int CardNum, int SubNum, ref double Current);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BattGetEnable", CallingConvention = CallingConvention.Winapi)]
		public static extern int BattGetEnable(int CardNum, int SubNum, ref int Pattern);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BattGetVoltage", CallingConvention = CallingConvention.Winapi)]
		public static extern int BattGetVoltage(int CardNum, int SubNum, ref double Voltage);

        /// <summary>
        /// The interlock state is read as a 16-bit value.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BattReadInterlockState", CallingConvention = CallingConvention.Winapi)]
        public static extern int BattReadInterlockState(int CardNum, int SubNum, ref short Interlock);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BattSetCurrent", CallingConvention = CallingConvention.Winapi)]
		public static extern int BattSetCurrent(int CardNum, int SubNum, double Current);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BattSetEnable", CallingConvention = CallingConvention.Winapi)]
		public static extern int BattSetEnable(int CardNum, int SubNum, int Pattern);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BattSetVoltage", CallingConvention = CallingConvention.Winapi)]
        public static extern int BattSetVoltage(int CardNum, int SubNum, double Voltage);

        #region Vsource Card Calls
        /// <summary>
        /// Range and voltage are doubles; the tests show a voltage outside the set range refused
        /// with BadVoltage.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "VsourceSetRange", CallingConvention = CallingConvention.Winapi)]
        public static extern int VsourceSetRange(int CardNum, int SubNum, double Range);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "VsourceGetRange", CallingConvention = CallingConvention.Winapi)]
        public static extern int VsourceGetRange(int CardNum, int SubNum, ref double Range);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "VsourceSetVoltage", CallingConvention = CallingConvention.Winapi)]
        public static extern int VsourceSetVoltage(int CardNum, int SubNum, double Voltage);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "VsourceGetVoltage", CallingConvention = CallingConvention.Winapi)]
        public static extern int VsourceGetVoltage(int CardNum, int SubNum, ref double Voltage);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "VsourceSetEnable", CallingConvention = CallingConvention.Winapi)]
        public static extern int VsourceSetEnable(int CardNum, int SubNum, int Pattern);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "VsourceGetEnable", CallingConvention = CallingConvention.Winapi)]
        public static extern int VsourceGetEnable(int CardNum, int SubNum, ref int Pattern);

        #endregion
        #endregion
		#region Attribute
		/// <summary>
		/// Takes the value as an untyped pointer. The managed methods below allocate the buffer and
		/// fill or read it themselves, so the driver sees only raw bytes.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetAttribute", CallingConvention = CallingConvention.Winapi)]
		private static extern int _GetAttribute(int CardNum, int SubNum, Int16 outputSub, int attrCode, IntPtr attrValue);
		/// <summary>
		/// Reads an attribute of any listed type into attrValue. It sizes an unmanaged buffer from
		/// attrValue's runtime type, lets the driver fill it, copies it to a byte array and
		/// converts that back. Arrays and StringBuilder are filled in place, while scalar values
		/// are replaced. The driver's status is returned even when it is an error, and the
		/// conversion still runs on whatever the buffer held.
		/// </summary>
		public static int GetAttribute<T>(int CardNum, int SubNum, Int16 outputSub, GetAttributeCodes attrCode, ref T attrValue) {
			// The value supplies its own type and size, so a null reference leaves nothing to
			// measure; it is rejected before any native call.
			if(attrValue == null) throw new NullReferenceException("Really?");
			// Strings and string arrays are refused here; text is read only through a
			// StringBuilder, whose capacity sets the buffer size.
			if(attrValue is string || attrValue is string[]) throw new NotImplementedException(string.Format("'{0}' type isn't supported.", attrValue.GetType().FullName));
			int version = Version();
			// Reduces a large version number by MINVALUE: 5160436 becomes 436, which passes the
			// check below.
			version = (version > MINVALUE)? version - MINVALUE : version;
			if(attrValue is StringBuilder && version <= MINVERSION) throw new NotImplementedException("Not supported in this Pilpxi.dll version.");
			int ret = 0;
			IntPtr unmanagedPointer = IntPtr.Zero;
			Type type = attrValue.GetType();
			// Trimming the brackets from the full name gives the element type name for arrays, so
			// System.Double[] becomes System.Double. The same string is the key of the scalar
			// switch below.
			string typeString = type.FullName.Trim('[',']');
			try {
				int len = 0;
				Array arr = null;
				if(attrValue is StringBuilder) {
					// Text gets one byte per unit of capacity, so a StringBuilder of capacity 256
					// gives a 256-byte buffer.
					len = ((StringBuilder)(object)attrValue).Capacity;
				} else if(type.IsArray) {
					arr = (Array)(object)attrValue;
					// Length is element size times element count. Marshal.SizeOf gives marshalled
					// sizes, so a bool element counts 4 bytes and eight doubles need 64.
					len = Marshal.SizeOf(Type.GetType(typeString)) * arr.Length;
				} else {
					// A single scalar takes its marshalled size: 4 bytes for bool and 1 for char.
					len = Marshal.SizeOf(Type.GetType(typeString));
				}
				byte[] data = new byte[len];
				// AllocHGlobal does not zero the memory, so any bytes the driver leaves unwritten
				// keep whatever they held.
				unmanagedPointer = Marshal.AllocHGlobal(len);
				ret = _GetAttribute(CardNum, SubNum, outputSub, (int)attrCode, unmanagedPointer);
				// Copies the whole buffer out before conversion, whatever the return code.
				Marshal.Copy(unmanagedPointer, data, 0, data.Length);
				if(!type.IsArray) {
					switch(typeString) {
						// Each case decodes from the start of the byte array in machine byte order
						// through BitConverter; Byte, SByte and Char take only data[0].
						case "System.Byte": attrValue = (T)(object)data[0]; break;
						case "System.SByte": attrValue = (T)(object)(sbyte)data[0]; break;
						case "System.Int16": attrValue = (T)(object)BitConverter.ToInt16(data, 0); break;
						case "System.UInt16": attrValue = (T)(object)BitConverter.ToUInt16(data, 0); break;
						case "System.Int32": attrValue = (T)(object)BitConverter.ToInt32(data, 0); break;
						case "System.UInt32": attrValue = (T)(object)BitConverter.ToUInt32(data, 0); break;
						case "System.Int64": attrValue = (T)(object)BitConverter.ToInt64(data, 0); break;
						case "System.UInt64": attrValue = (T)(object)BitConverter.ToUInt64(data, 0); break;
						case "System.Char": attrValue = (T)(object)(char)data[0]; break;
						case "System.Single": attrValue = (T)(object)BitConverter.ToSingle(data, 0); break;
						case "System.Double": attrValue = (T)(object)BitConverter.ToDouble(data, 0); break;
						// Reads only the first of the 4 bytes, and any nonzero byte gives true.
						case "System.Boolean": attrValue = (T)(object)BitConverter.ToBoolean(data, 0); break;
						case "System.Text.StringBuilder":
							StringBuilder sb = (StringBuilder)(object)attrValue;
							// Text ends at the first zero byte. The bytes before it are decoded as
							// ASCII and appended, so any existing content stays in front and
							// callers clear the builder first.
							int z = Array.FindIndex(data, 0, (byte x) => x == 0);
							string tmpString = System.Text.Encoding.ASCII.GetString(data, 0, z);
							sb.Append(tmpString);
							break;
						// A type name not listed here leaves attrValue as it was, though the
						// driver was still called and its status is returned.
						default: break;
					}
				} else if(arr is bool[]) {
					// bool arrays were sized at 4 bytes per element, so each 4-byte group is read
					// as Int32 and any nonzero value becomes true. Other arrays receive the bytes
					// directly into their storage through Buffer.BlockCopy.
					for(int i = 0; i < arr.Length; i++) arr.SetValue(BitConverter.ToInt32(data, i * 4) != 0, i);
				} else Buffer.BlockCopy(data, 0, arr, 0, data.Length);
			} finally {
				// Runs on every path, including when a conversion throws; freeing IntPtr.Zero,
				// when no allocation happened, does nothing.
				Marshal.FreeHGlobal(unmanagedPointer);
			}
			return ret;
		}

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetAttribute", CallingConvention = CallingConvention.Winapi)]
		private static extern int _SetAttribute(int CardNum, int SubNum, Int16 outputSub, int attrCode, IntPtr attrValue);
        /// <summary>
        /// Writes attrValue to the driver through an unmanaged buffer laid out by its runtime type.
        /// Arrays go as raw element bytes, text as a null-terminated ANSI string and scalars
        /// through BitConverter. The buffer is freed in finally and the driver status is returned.
        /// Unlike GetAttribute, this method accepts a plain string.
        /// </summary>
        public static int SetAttribute<T>(int CardNum, int SubNum, Int16 outputSub, GetAttributeCodes attrCode, T attrValue) {
			// A null value has no type to size the buffer from.
			if(attrValue == null) throw new NullReferenceException("Really?");
			// Only string arrays are refused; a single string or StringBuilder goes through the
			// ANSI branch below.
			if(attrValue is string[]) throw new NotImplementedException(String.Format("'{0}' type isn't supported.", attrValue.GetType().FullName));
			int version = Version();
			version = (version > MINVALUE)? version - MINVALUE : version;
			// Applies the same version gate as GetAttribute: a StringBuilder needs the reduced
			// Version() above MINVERSION, while a plain string is not checked.
			if(attrValue is StringBuilder && version <= MINVERSION) throw new NotImplementedException("Not supported in this Pilpxi.dll version.");

            int ret = 0;
			IntPtr unmanagedPointer = IntPtr.Zero;
			Type type = attrValue.GetType();
			// Gives the element type name for arrays and the key for the scalar switch, as in
			// GetAttribute.
			string typeString = type.FullName.Trim('[',']');
			try {
				int len = 0;
				Array arr = null;
				if(type.IsArray) {
					arr = (Array)(object)attrValue;
					// Sized from the marshalled element size: a bool[] of 3 gives 12 bytes, which
					// matches the int[] it is converted to next.
					len = Marshal.SizeOf(Type.GetType(typeString)) * arr.Length;
					unmanagedPointer = Marshal.AllocHGlobal(len);
					byte[] rawData = new byte[len];
					// bool[] becomes an int[] of 1 and 0 so that BlockCopy copies 4-byte values. A
					// managed bool takes one byte, so copying len bytes from the bool[] itself
					// would overrun it.
					if(arr is bool[]) arr = Array.ConvertAll((bool[])arr, b => b ? 1 : 0);
					// Copies len bytes of the managed array's storage, so element bytes keep
					// machine byte order.
					Buffer.BlockCopy(arr, 0, rawData, 0, len);
					// The intermediate byte array is needed because Marshal.Copy copies from a
					// typed array such as byte[], not from an arbitrary Array.
					Marshal.Copy(rawData, 0, unmanagedPointer, rawData.Length);
				} else if(attrValue is string || attrValue is StringBuilder) {
					len = attrValue.ToString().Length;
					// StringToHGlobalAnsi allocates its own memory with a terminating zero, and
					// FreeHGlobal in finally releases it.
					unmanagedPointer = Marshal.StringToHGlobalAnsi(attrValue.ToString());
				} else {
					// For a scalar the buffer holds the marshalled size, and each case copies
					// exactly len bytes of BitConverter output.
					len = Marshal.SizeOf(Type.GetType(typeString));
					unmanagedPointer = Marshal.AllocHGlobal(len);
					switch(typeString) {
						case "System.Byte": Marshal.Copy(BitConverter.GetBytes((byte)(object)attrValue), 0, unmanagedPointer, len); break;
						case "System.SByte": Marshal.Copy(BitConverter.GetBytes((sbyte)(object)attrValue), 0, unmanagedPointer, len); break;
						case "System.Int16": Marshal.Copy(BitConverter.GetBytes((Int16)(object)attrValue), 0, unmanagedPointer, len); break;
						case "System.UInt16": Marshal.Copy(BitConverter.GetBytes((UInt16)(object)attrValue), 0, unmanagedPointer, len); break;
						case "System.Int32": Marshal.Copy(BitConverter.GetBytes((Int32)(object)attrValue), 0, unmanagedPointer, len); break;
						case "System.UInt32": Marshal.Copy(BitConverter.GetBytes((UInt32)(object)attrValue), 0, unmanagedPointer, len); break;
						case "System.Int64": Marshal.Copy(BitConverter.GetBytes((Int64)(object)attrValue), 0, unmanagedPointer, len); break;
						case "System.UInt64": Marshal.Copy(BitConverter.GetBytes((UInt64)(object)attrValue), 0, unmanagedPointer, len); break;
						// char marshals as one byte, so only the first of the two bytes from
						// GetBytes(char) is copied; on a little-endian machine that is the low
						// byte.
						case "System.Char": Marshal.Copy(BitConverter.GetBytes((char)(object)attrValue), 0, unmanagedPointer, len); break;
						case "System.Single": Marshal.Copy(BitConverter.GetBytes((float)(object)attrValue), 0, unmanagedPointer, len); break;
						case "System.Double": Marshal.Copy(BitConverter.GetBytes((double)(object)attrValue), 0, unmanagedPointer, len); break;
						// bool is sent as a 4-byte int 1 or 0, matching its marshalled size of 4.
						case "System.Boolean": Marshal.Copy(BitConverter.GetBytes((bool)(object)attrValue ? 1 : 0), 0, unmanagedPointer, len); break;
					}
				}
				// Reached on every path that allocated a buffer; a type name that no case matches
				// still passes an allocated but unfilled buffer.
				ret = _SetAttribute(CardNum, SubNum, outputSub, (int)attrCode, unmanagedPointer);
			} finally {
				// Frees either allocation, from AllocHGlobal or from StringToHGlobalAnsi, on every
				// path.
				Marshal.FreeHGlobal(unmanagedPointer);
			}

			return ret;
        }
		#endregion

		#region BIRST Calls
		/// <summary>
		/// The BIRST calls use out parameters, so callers need no initial values and no managed
		/// wrapper is involved. Unsigned values map to uint and axis letters to single bytes.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BirstCapabilities", CallingConvention = CallingConvention.Winapi)]
		public static extern int BirstCapabilities(int cardNumber, out uint topology, out uint capabilities, out uint refRes);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BirstInfo", CallingConvention = CallingConvention.Winapi)]
		public static extern int BirstInfo(int cardNumber, int outSub, out uint poles, out byte axis1, out uint line1, out byte axis2, out uint line2);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BirstSetControls", CallingConvention = CallingConvention.Winapi)]
		public static extern int BirstSetControls(int cardNumber, uint data);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BirstGetControls", CallingConvention = CallingConvention.Winapi)]
		public static extern int BirstGetControls(int cardNumber, out uint data);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BirstMeasurement", CallingConvention = CallingConvention.Winapi)]
		public static extern int BirstMeasurement(int cardNumber, int outSub, out uint value);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BirstWriteCal", CallingConvention = CallingConvention.Winapi)]
		public static extern int BirstWriteCal(int cardNumber, int outSub, uint pole, uint offset, uint length, [In]uint[] data);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BirstReadCal", CallingConvention = CallingConvention.Winapi)]
		public static extern int BirstReadCal(int cardNumber, int outSub, uint pole, uint offset, uint length, [In][Out]uint[] data);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BirstWriteCalDate", CallingConvention = CallingConvention.Winapi)]
		public static extern int BirstWriteCalDate(int cardNumber, int outSub);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BirstReadCalDate", CallingConvention = CallingConvention.Winapi)]
		public static extern int BirstReadCalDate(int cardNumber, int outSub, out uint year, out uint day);

		/// <summary>
		/// isOut is a C# bool, which P/Invoke marshals as a 4-byte value by default.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BirstGetAttribute", CallingConvention = CallingConvention.Winapi)]
		public static extern int BirstGetAttribute(int cardNumber, int subNum, bool isOut, uint attrCode, out uint attrValue);

        /// <summary>
        /// The Ex forms address a control register by number, while BirstSetControls and
        /// BirstGetControls take none; the tests read a value set by BirstSetControls back from
        /// register 1.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BirstSetControlsEx", CallingConvention = CallingConvention.Winapi)]
        public static extern int BirstSetControlsEx(int cardNumber, uint ctrlReg, uint data);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "BirstGetControlsEx", CallingConvention = CallingConvention.Winapi)]
		public static extern int BirstGetControlsEx(int cardNumber, uint ctrlReg, out uint data);
		#endregion

		#region 40-228 DIO Specific Revision 1.10
		#region Revision 1.11
		/// <summary>
		/// In the DIO calls, direction and disabled state are plain ints passed by ref or by value,
		/// with no enum wrappers.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DIOCheckPortDisabled", CallingConvention = CallingConvention.Winapi)]
		public static extern int DioCheckPortDisabled(int CardNum, int SubNum, ref int Disabled);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DIOGetChannelDirection", CallingConvention = CallingConvention.Winapi)]
		public static extern int DioGetChannelDirection(int CardNum, int SubNum, int Channel, ref int Direction);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DIOGetPortDirection", CallingConvention = CallingConvention.Winapi)]
		public static extern int DioGetPortDirection(int CardNum, int SubNum, ref int Direction);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DIOPortReEnable", CallingConvention = CallingConvention.Winapi)]
		public static extern int DioPortReEnable(int CardNum, int SubNum);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DIOSetChannelDirection", CallingConvention = CallingConvention.Winapi)]
		public static extern int DioSetChannelDirection(int CardNum, int SubNum, int Channel, int Direction);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DIOSetPortDirection", CallingConvention = CallingConvention.Winapi)]
		public static extern int DioSetPortDirection(int CardNum, int SubNum, int Direction);
		#endregion
		#endregion

		/// <summary>
		/// Strings marshal as ANSI by default for DllImport, and the card number is written
		/// straight into the caller's variable with no local copy.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Init", CallingConvention = CallingConvention.Winapi)]
		private static extern int _Init(string Alias, string Storage, int Access, ref int CardNum);
		/// <summary>
		/// Casts the access enum to int; the tests open a card by alias with an empty storage
		/// string.
		/// </summary>
		public static int Init(string Alias, string Storage, AccessTypesEnum Access, ref int CardNum) {
			return _Init(Alias, Storage, (int)Access, ref CardNum);
		}
		#endregion Dll Calls
	}
}
