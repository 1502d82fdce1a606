/*
 * Declares managed entry points for the native pipx40_64.dll library, mostly as direct DllImport
 * externs that return the native int status code. Init writes an int handle through its ref vi
 * argument, and most of the other calls take that value as their first argument. Some natives are
 * declared private and reached through public wrappers. These wrappers turn enum arguments into
 * ints, call the native into locals, and copy the locals back into the ref parameters as enums or
 * plain values. GetAttribute and SetAttribute pass a value of any supported type through a block
 * of unmanaged memory. That memory is freed in a finally block. The enums at the end supply codes
 * and bit flags for these calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Obnotra.Pipx40.Interop
{


    public sealed class Pipx40Module
    {
        internal const int Base = -1074001920;
        /// <summary>
        /// Every DllImport in the class binds to this library name, so renaming the DLL means
        /// changing only this constant.
        /// </summary>
        private const string LIBRARYNAME = "pipx40_64.dll";
        /// <summary>
        /// Joined at compile time with each entry name, so "pipx40_" + "init" binds to the export
        /// pipx40_init. The C# method names differ from these entry names.
        /// </summary>
        private const string FUNCPREFIX = "pipx40_";
        /// <summary>
        /// The native call writes the handle into vi; keep that value for later calls and for
        /// Close.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "init")] public static extern int Init(string rsrcName, short id_query, short reset_instr, ref int vi);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "close")] public static extern int Close(int vi);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "clearCard")] public static extern int ClearCard(int vi);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "clearSub")] public static extern int ClearSub(int vi, int subUnit);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "setChannelState")] public static extern int SetChannelState(int vi, int subUnit, int channel, short state);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "setCrosspointState")] public static extern int SetCrosspointState(int vi, int subUnit, int row, int column, short state);
        /// <summary>
        /// [In] sends the array contents to native code only. Changes made on the native side are
        /// not copied back.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "setChannelPattern")] public static extern int SetChannelPattern(int vi, int subUnit, [In] int[] pattern);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getChannelState")] public static extern int GetChannelState(int vi, int subUnit, int channel, ref short state);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getCrosspointState")] public static extern int GetCrosspointState(int vi, int subUnit, int row, int column, ref short state);
        /// <summary>
        /// [In, Out] copies what native code writes back into the caller's array, so the caller
        /// must supply an array already sized for the pattern.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getChannelPattern")] public static extern int GetChannelPattern(int vi, int subUnit, [In, Out] int[] pattern);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "clearMask")] public static extern int ClearMask(int vi, int subUnit);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "setMaskState")] public static extern int SetMaskState(int vi, int subUnit, int channel, short state);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "setCrosspointMask")] public static extern int SetCrosspointMask(int vi, int subUnit, int row, int column, short state);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "setMaskPattern")] public static extern int SetMaskPattern(int vi, int subUnit, [In] int[] pattern);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getMaskState")] public static extern int GetMaskState(int vi, int subUnit, int channel, ref short state);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getCrosspointMask")] public static extern int GetCrosspointMask(int vi, int subUnit, int row, int column, ref short state);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getMaskPattern")] public static extern int GetMaskPattern(int vi, int subUnit, [In, Out] int[] pattern);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "reset")] public static extern int Reset(int vi);
        /// <summary>
        /// The StringBuilder is passed as a writable buffer, so the caller must give it enough
        /// Capacity for the message before the call.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "self_test")] private static extern int _SelfTest(int vi, ref short test_result, System.Text.StringBuilder test_message);
		/// <summary>
		/// Calls the native self test into a short local, then casts that value to SelftestFault.
		/// test_result is written even when the returned status reports an error.
		/// </summary>
		public static int SelfTest(int vi, ref SelftestFault test_result, System.Text.StringBuilder test_message)
		{
			short __local_test_result = 0;

			// The local, not the caller's ref, receives the native value, because the native side
			// expects a short rather than an enum.
			int __result = _SelfTest(vi, ref __local_test_result, test_message);
			test_result = (SelftestFault)__local_test_result;
			return __result;
		}
        /// <summary>
        /// Both StringBuilders are filled by native code and need enough preset Capacity.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "revision_query")] public static extern int RevisionQuery(int vi, System.Text.StringBuilder driver_rev, System.Text.StringBuilder instr_rev);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "error_query")] public static extern int ErrorQuery(int vi, ref int ecode, System.Text.StringBuilder emessage);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "error_message")] public static extern int ErrorMessage(int vi, int status_code, System.Text.StringBuilder message);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getCardId")] public static extern int GetCardId(int vi, System.Text.StringBuilder id);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getClosureLimit")] public static extern int GetClosureLimit(int vi, int subUnit, ref int limit);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getDiagnostic")] public static extern int GetDiagnostic(int vi, System.Text.StringBuilder message);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getSettlingTime")] public static extern int GetSettlingTime(int vi, int subUnit, ref int time);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getSubCounts")] public static extern int GetSubCounts(int vi, ref int inSubs, ref int outSubs);
        /// <summary>
        /// outUnit selects which side of the card's sub-units is queried, so the same subUnit
        /// number can name two different units.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getSubType")] public static extern int GetSubType(int vi, int subUnit, short outUnit, System.Text.StringBuilder subType);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getSubInfo")] private static extern int _GetSubInfo(int vi, int subUnit, short outUnit, ref int subType, ref int rows, ref int columns);
		/// <summary>
		/// Reads three outputs into zeroed locals, then casts the type to SubunitType. If the
		/// native call leaves an output untouched, the caller receives 0 for it rather than its old
		/// value.
		/// </summary>
		public static int GetSubInfo(int vi, int subUnit, short outUnit, ref SubunitType subType, ref int rows, ref int columns)
		{
			int __local_subType = 0;
			int __local_rows = 0;
			int __local_columns = 0;

			int __result = _GetSubInfo(vi, subUnit, outUnit, ref __local_subType, ref __local_rows, ref __local_columns);
			subType = (SubunitType)__local_subType;
			rows = __local_rows;
			columns = __local_columns;
			return __result;
		}
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getCardStatus")] public static extern int GetCardStatus(int vi, ref int status);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "readCalibration")] public static extern int ReadCalibration(int vi, int subUnit, int idx, ref int data);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "writeCalibration")] public static extern int WriteCalibration(int vi, int subUnit, int idx, int data);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "readInputState")] public static extern int ReadInputState(int vi, int subUnit, int channel, ref short state);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "readInputPattern")] public static extern int ReadInputPattern(int vi, int subUnit, [In, Out] int[] pattern);
        /// <summary>
        /// This call takes no vi argument, so it works without a handle from Init.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "setDriverMode")] private static extern int _SetDriverMode(int newMode, ref int previousMode);
		/// <summary>
		/// DriverMode is a flags enum, so combined modes pass through as one int; for example
		/// NoWait|SharedAccess gives 1+16 = 17. The prior mode comes back the same way, cast to
		/// DriverMode.
		/// </summary>
		public static int SetDriverMode(DriverMode newMode, ref DriverMode previousMode)
		{
			int __local_previousMode = 0;

			int __result = _SetDriverMode((int)newMode, ref __local_previousMode);
			previousMode = (DriverMode)__local_previousMode;
			return __result;
		}
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "attenGetType")] public static extern int AttenGetType(int vi, int subUnit, System.Text.StringBuilder subType);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "attenGetInfo")] public static extern int AttenGetInfo(int vi, int subUnit, ref int typeNum, ref int numSteps, ref double stepSize);
        /// <summary>
        /// The set and get calls use float, while AttenGetInfo reports the step size as a double.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "attenSetAttenuation")] public static extern int AttenSetAttenuation(int vi, int subUnit, float atten);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "attenGetAttenuation")] public static extern int AttenGetAttenuation(int vi, int subUnit, ref float atten);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "attenGetPadValue")] public static extern int AttenGetPadValue(int vi, int subUnit, int padNum, ref float atten);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getSubStatus")] public static extern int GetSubStatus(int vi, int subUnit, ref int status);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "psuEnable")] public static extern int PsuEnable(int vi, int subUnit, short state);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "psuGetInfo")] private static extern int _PsuGetInfo(int vi, int subUnit, ref int typeNum, ref double voltage, ref double current, ref int precision, ref int capabilities);
		/// <summary>
		/// Reads five outputs into locals, then casts typeNum to SubunitType and capabilities to
		/// the PSUCapability flags type. The other outputs are copied back unchanged.
		/// </summary>
		public static int PsuGetInfo(int vi, int subUnit, ref SubunitType typeNum, ref double voltage, ref double current, ref int precision, ref PSUCapability capabilities)
		{
			int __local_typeNum = 0;
			double __local_voltage = 0d;
			double __local_current = 0d;
			int __local_precision = 0;
			int __local_capabilities = 0;

			int __result = _PsuGetInfo(vi, subUnit, ref __local_typeNum, ref __local_voltage, ref __local_current, ref __local_precision, ref __local_capabilities);
			typeNum = (SubunitType)__local_typeNum;
			voltage = __local_voltage;
			current = __local_current;
			precision = __local_precision;
			capabilities = (PSUCapability)__local_capabilities;
			return __result;
		}
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "psuGetType")] public static extern int PsuGetType(int vi, int subUnit, System.Text.StringBuilder subType);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "psuGetVoltage")] public static extern int PsuGetVoltage(int vi, int subUnit, ref double voltage);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "psuSetVoltage")] public static extern int PsuSetVoltage(int vi, int subUnit, double voltage);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "getSubAttribute")] private static extern int _GetSubAttribute(int vi, int subUnit, short outUnit, int attrCode, ref int attrValue);
		/// <summary>
		/// Only the AttrCode enum is converted to int here. attrValue starts at 0 in the local and
		/// is copied out after the call.
		/// </summary>
		public static int GetSubAttribute(int vi, int subUnit, short outUnit, AttrCode attrCode, ref int attrValue)
		{
			int __local_attrCode = (int)attrCode;
			int __local_attrValue = 0;


			int __result = _GetSubAttribute(vi, subUnit, outUnit, __local_attrCode, ref __local_attrValue);

			attrValue = __local_attrValue;
			return __result;
		}
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "operateSwitch")] private static extern int _OperateSwitch(int vi, int subUnit, int switchFunc, int segNum, int switchNum, int subSwitch, int switchAction, ref short state);
		/// <summary>
		/// The caller's incoming state is not sent to native code. The native call starts from a
		/// zeroed local, and only its written value is copied back. switchFunc and switchAction are
		/// sent as their enum ints.
		/// </summary>
		public static int OperateSwitch(int vi, int subUnit, SwitchFunction switchFunc, int segNum, int switchNum, int subSwitch, SwitchAction switchAction, ref short state)
		{
			int __local_switchFunc = (int)switchFunc;
			int __local_switchAction = (int)switchAction;
			short __local_state = 0;


			int __result = _OperateSwitch(vi, subUnit, __local_switchFunc, segNum, switchNum, subSwitch, __local_switchAction, ref __local_state);

			state = __local_state;
			return __result;
		}
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "writeCalibrationFP")] private static extern int _WriteCalibrationFP(int vi, int subUnit, int store, int offset, int numValues, [In] double[] data);
		/// <summary>
		/// data is marshalled in only. numValues is passed separately from data.Length, and offset
		/// is passed as given.
		/// </summary>
		public static int WriteCalibrationFP(int vi, int subUnit, CalibrationStore store, int offset, int numValues, [In] double[] data )
		{
			int __local_store = (int)store;


			return _WriteCalibrationFP(vi, subUnit, __local_store, offset, numValues, data);

		}
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "readCalibrationFP")] private static extern int _ReadCalibrationFP(int vi, int subUnit, int store, int offset, int numValues, [In, Out] double[] data);
		/// <summary>
		/// [In, Out] copies the values written by native code back into the caller's data array.
		/// The caller must allocate the array beforehand.
		/// </summary>
		public static int ReadCalibrationFP(int vi, int subUnit, CalibrationStore store, int offset, int numValues, [In, Out] double[] data )
		{
			int __local_store = (int)store;


			return _ReadCalibrationFP(vi, subUnit, __local_store, offset, numValues, data);

		}
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "writeCalibrationDate")] private static extern int _WriteCalibrationDate(int vi, int subUnit, int store, int interval);
		/// <summary>
		/// Converts only the store enum; interval is passed straight through.
		/// </summary>
		public static int WriteCalibrationDate(int vi, int subUnit, CalibrationStore store, int interval)
		{
			int __local_store = (int)store;


			return _WriteCalibrationDate(vi, subUnit, __local_store, interval);

		}
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "readCalibrationDate")] private static extern int _ReadCalibrationDate(int vi, int subUnit, int store, ref int year, ref int day, ref int interval);
		/// <summary>
		/// The three outputs start at 0 in locals and are copied out after the call, whatever
		/// status it returns.
		/// </summary>
		public static int ReadCalibrationDate(int vi, int subUnit, CalibrationStore store, ref int year, ref int day, ref int interval)
		{
			int __local_store = (int)store;
			int __local_year = 0;
			int __local_day = 0;
			int __local_interval = 0;


			int __result = _ReadCalibrationDate(vi, subUnit, __local_store, ref __local_year, ref __local_day, ref __local_interval);

			year = __local_year;
			day = __local_day;
			interval = __local_interval;
			return __result;
		}
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "setCalibrationPoint")] public static extern int SetCalibrationPoint(int vi, int subUnit, int idx);
        /// <summary>
        /// mode is a raw int here; no enum in this file wraps it.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "resSetResistance")] public static extern int ResSetResistance(int vi, int subUnit, int mode, double resistance);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "resGetResistance")] public static extern int ResGetResistance(int vi, int subUnit, ref double resistance);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "resGetInfo")] private static extern int _ResGetInfo(int vi, int subUnit, ref double minRes, ref double maxRes, ref double refRes, ref double precPC, ref double precDelta, ref double int1, ref double intDelta, ref int capabilities);
		/// <summary>
		/// Reads seven doubles and one int into zeroed locals. Only capabilities is cast, to
		/// ResCapability; the doubles are copied back unchanged.
		/// </summary>
		public static int ResGetInfo(int vi, int subUnit, ref double minRes, ref double maxRes, ref double refRes, ref double precPC, ref double precDelta, ref double int1, ref double intDelta, ref ResCapability capabilities)
		{
			double __local_minRes = 0d;
			double __local_maxRes = 0d;
			double __local_refRes = 0d;
			double __local_precPC = 0d;
			double __local_precDelta = 0d;
			double __local_int1 = 0d;
			double __local_intDelta = 0d;
			int __local_capabilities = 0;

			int __result = _ResGetInfo(vi, subUnit, ref __local_minRes, ref __local_maxRes, ref __local_refRes, ref __local_precPC, ref __local_precDelta, ref __local_int1, ref __local_intDelta, ref __local_capabilities);
			minRes = __local_minRes;
			maxRes = __local_maxRes;
			refRes = __local_refRes;
			precPC = __local_precPC;
			precDelta = __local_precDelta;
			int1 = __local_int1;
			intDelta = __local_intDelta;
			capabilities = (ResCapability)__local_capabilities;
			return __result;
		}
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "battSetVoltage")] public static extern int BattSetVoltage(int vi, int subUnit, double voltage);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "battGetVoltage")] public static extern int BattGetVoltage(int vi, int subUnit, ref double voltage);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "battSetCurrent")] public static extern int BattSetCurrent(int vi, int subUnit, double current);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "battGetCurrent")] public static extern int BattGetCurrent(int vi, int subUnit, ref double current);
        /// <summary>
        /// pattern is a plain int holding the enable pattern; battGetEnable returns it the same
        /// way.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "battSetEnable")] public static extern int BattSetEnable(int vi, int subUnit, int pattern);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "battGetEnable")] public static extern int BattGetEnable(int vi, int subUnit, ref int pattern);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "battReadInterlockState")] public static extern int BattReadInterlockState(int vi, int subUnit, ref short interlock);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "vsourceSetRange")] public static extern int VSourceSetRange(int vi, int subUnit, double range);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "vsourceGetRange")] public static extern int VSourceGetRange(int vi, int subUnit, ref double range);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "vsourceSetVoltage")] public static extern int VSourceSetVoltage(int vi, int subUnit, double voltage);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "vsourceGetVoltage")] public static extern int VSourceGetVoltage(int vi, int subUnit, ref double voltage);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "vsourceSetEnable")] public static extern int VSourceSetEnable(int vi, int subUnit, int pattern);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "vsourceGetEnable")] public static extern int VSourceGetEnable(int vi, int subUnit, ref int pattern);
        /// <summary>
        /// The native side receives an untyped pointer, and the managed wrappers below decide how
        /// large the block is and how to read or write it.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "GetAttribute")] private static extern int _pipx40_GetAttribute(int CardNum, int SubNum, short outputSub, int attrCode, IntPtr attrValue);
		/// <summary>
		/// The runtime type of attrValue, not T, picks the block size and how the returned bytes
		/// are decoded. An int gives 4 bytes, a double[3] gives 8*3 = 24, and a StringBuilder gives
		/// its Capacity. Arrays are filled in place; scalars are replaced through the ref.
		/// </summary>
		public static int GetAttribute<T>(int CardNum, int SubNum, short outputSub, GetAttributeCodes attrCode, ref T attrValue)
		{
			// A value must be supplied even for output, because its GetType call below drives the
			// block size.
			if (attrValue == null)
			{
				throw new NullReferenceException("Really?");
			}
			// Strings and string arrays are rejected before any memory is allocated.
			if (attrValue is string || attrValue is string[])
			{
				throw new NotImplementedException(string.Format("'{0}' type isn't supported.", attrValue.GetType().FullName));
			}

			int __result = 0;
			IntPtr __value = IntPtr.Zero;

			Type type = attrValue.GetType();
			// Removes array brackets so "System.Double[]" becomes "System.Double". The same name
			// then serves Type.GetType and the switch below.
			string typeName = type.FullName.Trim('[', ']');

			try
			{
				int __size = 0;
				Array arr = null;
				if (attrValue is System.Text.StringBuilder)
				{
					// One byte is reserved per character of Capacity, matching the single-byte
					// ASCII decoding below.
					__size = ((System.Text.StringBuilder)(object)attrValue).Capacity;
				}
				else if (type.IsArray)
				{
					arr = (Array)(object)attrValue;
					// Marshal.SizeOf gives the unmanaged element size. For bool this is 4, not the
					// 1 byte that bool takes in a managed array.
					__size = Marshal.SizeOf(Type.GetType(typeName)) * arr.Length;
				}
				else
				{
					__size = Marshal.SizeOf(Type.GetType(typeName));
				}

				byte[] __buffer = new byte[__size];
				// The block is freed in the finally clause even if the native call or the decoding
				// throws.
				__value = Marshal.AllocHGlobal(__size);

				// The status is kept and returned, but the block is copied and decoded whether or
				// not it reports success.
				__result = _pipx40_GetAttribute(CardNum, SubNum, outputSub, (int)attrCode, __value);
				// Copies the unmanaged block into a managed byte array so BitConverter and
				// BlockCopy can read it.
				Marshal.Copy(__value, __buffer, 0, __buffer.Length);

				if (!type.IsArray)
				{
					// BitConverter reads in the machine's byte order. A scalar type not listed
					// here leaves attrValue as it was passed in.
					switch (typeName)
					{
						case "System.Byte":
							attrValue = (T)(object)__buffer[0];
							break;
						case "System.SByte":
							// unchecked keeps the byte's bit pattern, so 255 becomes -1.
							attrValue = (T)(object)unchecked((sbyte)__buffer[0]);
							break;
						case "System.Int16":
							attrValue = (T)(object)BitConverter.ToInt16(__buffer, 0);
							break;
						case "System.UInt16":
							attrValue = (T)(object)BitConverter.ToUInt16(__buffer, 0);
							break;
						case "System.Int32":
							attrValue = (T)(object)BitConverter.ToInt32(__buffer, 0);
							break;
						case "System.UInt32":
							attrValue = (T)(object)BitConverter.ToUInt32(__buffer, 0);
							break;
						case "System.Int64":
							attrValue = (T)(object)BitConverter.ToInt64(__buffer, 0);
							break;
						case "System.UInt64":
							attrValue = (T)(object)BitConverter.ToUInt64(__buffer, 0);
							break;
						case "System.Char":
							// The character is taken from a single byte, matching the one byte
							// that Marshal.SizeOf reports for char.
							attrValue = (T)(object)(char)__buffer[0];
							break;
						case "System.Single":
							attrValue = (T)(object)BitConverter.ToSingle(__buffer, 0);
							break;
						case "System.Double":
							attrValue = (T)(object)BitConverter.ToDouble(__buffer, 0);
							break;
						case "System.Boolean":
							// Reads only the first byte; any nonzero value gives true.
							attrValue = (T)(object)BitConverter.ToBoolean(__buffer, 0);
							break;
						case "System.Text.StringBuilder":
							System.Text.StringBuilder sb = (System.Text.StringBuilder)(object)attrValue;
							// Finds the first zero byte to end the text. For bytes 'A','B',0 it
							// gives "AB".
							int nullPos = Array.FindIndex(__buffer, (byte x) => { return x == 0;  });
							string temp = System.Text.Encoding.ASCII.GetString(__buffer, 0, nullPos);
							// The text is appended, so anything already in the caller's
							// StringBuilder stays in front of it.
							sb.Append(temp);
							break;
					}
				}
				else if (arr is bool[])
				{
					// A bool takes four bytes in the block (its marshalled size) but one in the array.
					for (int i = 0; i < arr.Length; i++)
					{
						// Element i reads bytes i*4 through i*4+3; for i = 2 that is bytes 8 to
						// 11.
						arr.SetValue(BitConverter.ToInt32(__buffer, i * 4) != 0, i);
					}
				}
				else
				{
					// The byte count equals the array length times the element size, so the copy
					// fills the whole caller array in place.
					Buffer.BlockCopy(__buffer, 0, arr, 0, __buffer.Length);
				}
			}
			finally
			{
				// The guard frees memory only if allocation was reached.
				if (__value != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(__value);
				}
			}
			return __result;
		}
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "SetAttribute")] private static extern int _pipx40_SetAttribute(int CardNum, int SubNum, short outputSub, int attrCode, IntPtr attrValue);
		/// <summary>
		/// Mirrors GetAttribute in the other direction. The value's runtime type picks how it is
		/// written into a fresh unmanaged block, which is then handed to the native setter. Plain
		/// strings are accepted here, unlike in GetAttribute.
		/// </summary>
		public static int SetAttribute<T>(int CardNum, int SubNum, short outputSub, GetAttributeCodes attrCode, T attrValue)
		{
			// The null check comes first, because GetType below needs an instance.
			if (attrValue == null)
			{
				throw new NullReferenceException("Really?");
			}
			if (attrValue is string[])
			{
				throw new NotImplementedException(string.Format("'{0}' type isn't supported.", attrValue.GetType().FullName));
			}

			int __result = 0;
			IntPtr __value = IntPtr.Zero;

			Type type = attrValue.GetType();
			string typeName = type.FullName.Trim('[', ']');

			try
			{
				int __size = 0;
				if (type.IsArray)
				{
					Array arr = (Array)(object)attrValue;
					__size = Marshal.SizeOf(Type.GetType(typeName)) * arr.Length;
					__value = Marshal.AllocHGlobal(__size);

					byte[] __buffer = new byte[__size];
					// A bool[] becomes an int[] of 1s and 0s. Each element then takes the 4 bytes
					// counted for it in __size; for example, three bools need 12 bytes.
					if (arr is bool[])
					{
						arr = Array.ConvertAll((bool[])arr, b => b ? 1 : 0);
					}
					// Goes through a managed byte array because Marshal.Copy needs a byte[]
					// source, while BlockCopy works on any primitive array.
					Buffer.BlockCopy(arr, 0, __buffer, 0, __buffer.Length);
					Marshal.Copy(__buffer, 0, __value, __buffer.Length);
				}
				else if (attrValue is string || attrValue is System.Text.StringBuilder)
				{
					__size = attrValue.ToString().Length;
					// StringToHGlobalAnsi allocates its own null-terminated ANSI copy. That memory
					// is released by the same FreeHGlobal call in finally.
					__value = Marshal.StringToHGlobalAnsi(attrValue.ToString());
				}
				else
				{
					// A scalar gets a block exactly the size of its unmanaged type, and each case
					// below copies at most that many bytes.
					__size = Marshal.SizeOf(Type.GetType(typeName));
					__value = Marshal.AllocHGlobal(__size);

					switch (typeName)
					{
						case "System.Byte":
							Marshal.Copy(BitConverter.GetBytes((byte)(object)attrValue), 0, __value, __size);
							break;
						case "System.SByte":
							Marshal.Copy(BitConverter.GetBytes((sbyte)(object)attrValue), 0, __value, __size);
							break;
						case "System.Int16":
							Marshal.Copy(BitConverter.GetBytes((Int16)(object)attrValue), 0, __value, __size);
							break;
						case "System.UInt16":
							Marshal.Copy(BitConverter.GetBytes((UInt16)(object)attrValue), 0, __value, __size);
							break;
						case "System.Int32":
							Marshal.Copy(BitConverter.GetBytes((int)(object)attrValue), 0, __value, __size);
							break;
						case "System.UInt32":
							Marshal.Copy(BitConverter.GetBytes((uint)(object)attrValue), 0, __value, __size);
							break;
						case "System.Int64":
							Marshal.Copy(BitConverter.GetBytes((long)(object)attrValue), 0, __value, __size);
							break;
						case "System.UInt64":
							Marshal.Copy(BitConverter.GetBytes((ulong)(object)attrValue), 0, __value, __size);
							break;
						case "System.Char":
							Marshal.Copy(BitConverter.GetBytes((char)(object)attrValue), 0, __value, __size);
							break;
						case "System.Single":
							Marshal.Copy(BitConverter.GetBytes((float)(object)attrValue), 0, __value, __size);
							break;
						case "System.Double":
							Marshal.Copy(BitConverter.GetBytes((double)(object)attrValue), 0, __value, __size);
							break;
						case "System.Boolean":
							// A bool is written as a 4-byte int, 1 or 0, matching the 4-byte size
							// reserved for it.
							Marshal.Copy(BitConverter.GetBytes((bool)(object)attrValue ? 1 : 0), 0, __value, __size);
							break;
					}
				}

				// Called only after the block is filled; the native status is returned unchanged.
				__result = _pipx40_SetAttribute(CardNum, SubNum, outputSub, (int)attrCode, __value);
			}
			finally
			{
				if (__value != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(__value);
				}
			}
			return __result;
		}
        /// <summary>
        /// Disabled and Direction travel as plain ints; no enum in this file wraps them.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "dioCheckPortDisabled")] public static extern int DioCheckPortDisabled(int CardNum, int SubNum, ref int Disabled);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "dioGetChannelDirection")] public static extern int DioGetChannelDirection(int CardNum, int SubNum, int Channel, ref int Direction);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "dioGetPortDirection")] public static extern int DioGetPortDirection(int CardNum, int SubNum, ref int Direction);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "dioPortReEnable")] public static extern int DioPortReEnable(int CardNum, int SubNum);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "dioSetChannelDirection")] public static extern int DioSetChannelDirection(int CardNum, int SubNum, int Channel, int Direction);
        [DllImport(LIBRARYNAME, EntryPoint=FUNCPREFIX + "dioSetPortDirection")] public static extern int DioSetPortDirection(int CardNum, int SubNum, int Direction);
    }
    #region Enums

	/// <summary>
	/// These codes are what GetSubAttribute casts to int and sends. The values are not flags, so
	/// they are not meant to be combined.
	/// </summary>
	public enum AttrCode
	{
		ChannelSubswitches = 0x0001,		/// ViInt32 RW, Number of channel sub-switches.
		XIsoSubswitches = 0x0002,				/// ViInt32 RW, Number of X isolation sub-switches.
		YIsoSubswitches = 0x0003,				/// ViInt32 RW, Number of Y isolation sub-switches.
		XLoopthruSubswitches = 0x0004,		/// ViInt32 RW, Number of X loopthru sub-switches.
		YLoopthruSubswitches = 0x0005,		/// ViInt32 RW, Number of Y loopthru sub-switches.
		NumXSegments = 0x0100,				/// ViInt32 RW, Number of X loopthru segments.
		XSegment01Size = 0x0101,				/// ViInt32 RW, Number of sub-switches in the X loopthru Segment 1.
		XSegment02Size = 0x0102,				/// ViInt32 RW, Number of sub-switches in the X loopthru Segment 2.
		XSegment03Size = 0x0103,				/// ViInt32 RW, Number of sub-switches in the X loopthru Segment 3.
		XSegment04Size = 0x0104,				/// ViInt32 RW, Number of sub-switches in the X loopthru Segment 4.
		XSegment05Size = 0x0105,				/// ViInt32 RW, Number of sub-switches in the X loopthru Segment 5.
		XSegment06Size = 0x0106,				/// ViInt32 RW, Number of sub-switches in the X loopthru Segment 6.
		XSegment07Size = 0x0107,				/// ViInt32 RW, Number of sub-switches in the X loopthru Segment 7.
		XSegment08Size = 0x0108,				/// ViInt32 RW, Number of sub-switches in the X loopthru Segment 8.
		XSegment09Size = 0x0109,				/// ViInt32 RW, Number of sub-switches in the X loopthru Segment 9.
		XSegment10Size = 0x010A,				/// ViInt32 RW, Number of sub-switches in the X loopthru Segment 10.
		XSegment11Size = 0x010B,				/// ViInt32 RW, Number of sub-switches in the X loopthru Segment 11.
		XSegment12Size = 0x010C,				/// ViInt32 RW, Number of sub-switches in the X loopthru Segment 12.
		NumYSegments = 0x0200,				/// ViInt32 RW, Number of Y loopthru segments.
		YSegment01Size = 0x0201,				/// ViInt32 RW, Number of sub-switches in the Y loopthru Segment 1.
		YSegment02Size = 0x0202				/// ViInt32 RW, Number of sub-switches in the Y loopthru Segment 2.
	};

	/// <summary>
	/// A bit set; None means no capability bits are set.
	/// </summary>
	[Flags]
	public enum CardCapabilities
	{
		None = 0,
		HardwareInterlock = 0x0001,
		Measurement = 0x0002,
		RelayCountingMemory = 0x0004
	};

	/// <summary>
	/// Each member is one bit, so several states can be present in one int at once. NoCard needs
	/// unchecked because 0x80000000 exceeds int.MaxValue and becomes int.MinValue. Ok is 0, so it
	/// is the absence of every other bit, not a bit you can test for.
	/// </summary>
	[Flags]
	public enum CardStatus
	{
		Ok = 0,
		NoCard = unchecked((int)0x80000000),
		WrongDriver = 0x40000000,
		EepromErr = 0x20000000,
		Disabled = 0x10000000,
		NoSub = 0x08000000,
		Busy = 0x04000000,
		HwFault = 0x02000000,
		ParityError = 0x01000000,
		PsuInhibited = 0x00800000,
		PsuShutdown = 0x00400000,
		PsuCurrentLimit = 0x00200000,
		Corrupted = 0x00100000,
		CardInaccessible = 0x00080000,
		Uncalibrated = 0x00040000,
		CalibrationDue = 0x00020000,
		BirstEnabled = 0x00010000
	};

	/// <summary>
	/// Sequential codes, not flags, so exactly one mode is meant at a time.
	/// </summary>
	public enum CurrentLoopModes
	{
		Mode4to20mA = 0x0001,
		Mode0to24mA = 0x0002,
		ModeMinus24to24mA = 0x0003,
		Mode0to5V = 0x0004,
		ModeMinus12to12V = 0x0005,
		ModeMinus5to5V = 0x0006
	};

	/// <summary>
	/// The values are used exactly as written. The enum has no Flags attribute.
	/// </summary>
	public enum CurrentMonitoringPrecision
	{
		Precision1for8244 = 278589,
		Precision16for1100 = 17445,
		Precision1for140 = 16389,
		Precision16for824 = 17469
	};

	/// <summary>
	/// Wait is 0, so it means no other mode bits are set, and HasFlag(Wait) is true for every
	/// value. For example, NoWait|IgnoreTest gives 1+8 = 9.
	/// </summary>
	[Flags]
	public enum DriverMode
	{
		Wait = 0,
		NoWait = 1,
		Unlimited = 2,
		Reopen = 4,
		IgnoreTest = 8,
		SharedAccess = 16
	};

    /// <summary>
    /// The subUnit parameters in Pipx40Module are plain ints, so this member must be cast with
    /// (int) before use.
    /// </summary>
    public enum BatterySimulatorSubUnit
	{
		AllBattSubUnits = 0  /* Used to apply a command to all battery simulator sub-units (subUnit parameter only). */
	};

    /// <summary>
    /// The calibration wrappers send these values as ints, 0 for User and 1 for Factory.
    /// </summary>
    public enum CalibrationStore
	{
		User = 0,
		Factory = 1
	}

	#endregion
}
