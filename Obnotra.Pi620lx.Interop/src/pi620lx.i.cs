/*
 * Declares the managed entry points into one native instrument driver library and the named
 * integer values that go with them. Each static extern method binds by P/Invoke to an export named
 * by the shared prefix plus a suffix, and returns the driver's int status. Init hands back an
 * instrument handle through its ref vi argument, and most other calls then take a session id Sid
 * together with that vi, including Close. The enums are not used in any signature, so callers cast
 * them to int when passing channel, mode, source or shape arguments.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace Obnotra.Pi620lx.Interop
{
	/// <summary>
	/// Holds only static extern declarations, each returning the driver's int status rather than
	/// throwing, so callers check that value after every call and can turn a status into text with
	/// Error_message.
	/// </summary>
	public sealed class Pi620lxModule
	{
		#region constants
		/// <summary>
		/// Resolved by the runtime loader on the first call to any method below; if the library or
		/// an export can't be found, that call throws DllNotFoundException or
		/// EntryPointNotFoundException instead of returning a status.
		/// </summary>
		const string LIBRARYNAME = "Pi620lx_w32.dll";
		/// <summary>
		/// Joined to each EntryPoint suffix at compile time, so "close" binds to the export
		/// PI620LX_close; the EntryPoint string, not the managed method name, decides which export
		/// is called, and several differ in case.
		/// </summary>
		const string FUNCPREFIX = "PI620LX_";
		#endregion

		#region exported functions
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "close")]
		public static extern int Close(int Sid, int vi);

		/// <summary>
		/// The StringBuilder goes to native code as a writable buffer sized by its Capacity, and no
		/// length argument is sent, so the caller must give it enough capacity for the longest
		/// message the driver writes.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "error_message")]
		public static extern int Error_message(int Sid, int vi, int statusCode,
			StringBuilder errorMessage);

		/// <summary>
		/// errorCode is passed by reference so the driver can return a number alongside the message
		/// text, whose StringBuilder has the same capacity rule as in Error_message.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "error_query")]
		public static extern int Error_query(int Sid, int vi, ref int errorCode,
			StringBuilder errorMessage);

		/// <summary>
		/// Takes the session id but no instrument handle. Both arrays reach native code as pointers
		/// with no length, so count, passed by reference, is the only size the driver sees;
		/// devicelist must be at least that long, and [Out] copies the driver's writes back into
		/// it.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FindInstruments")]
		public static extern int FindInstruments(int Sid, int[] buslist,
			[Out] int[] devicelist, ref int count);

		/// <summary>
		/// The date comes back as three separate ints through ref arguments; WriteCalibrationDate
		/// sends the same three by value.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetCalibrationDate")]
		public static extern int GetCalibrationDate(int Sid, int vi, ref int yy,
			ref int mm, ref int dd);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GenerateSignal")]
		public static extern int GenerateSignal(int Sid, int vi, double frequency,
			int signalType, double symmetry);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GenerateSweep")]
		public static extern int GenerateSweep(int Sid, int vi, int signalType,
			double symmetry, int mode, double startFrequency, double endFrequency,
			double freqstepsize, double freqsteptime);

		/// <summary>
		/// Same arguments as GenerateSweep plus generate; by default a bool is marshaled as a
		/// 4-byte Win32 BOOL, nonzero for true.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GenerateSweepEx")]
		public static extern int GenerateSweepEx(int Sid, int vi, int signalType,
			double symmetry, int mode, double startFrequency, double endFrequency,
			double freqstepsize, double freqsteptime, bool generate);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetCardId")]
		public static extern int GetCardId(int Sid, int vi, ref int id);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetOffsetCalCode")]
		public static extern int GetOffsetCalCode(int Sid, int vi, ref int code,
			int offset);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetOutputOffsetCalVoltages")]
		public static extern int GetOutputOffsetCalVoltages(int Sid, int vi,
			ref double maxvolt, ref double minvolt);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetRangeLimitVoltages")]
		public static extern int GetRangeLimitVoltages(int Sid, int vi,
			ref double maxvolt, ref double minvolt);

		/// <summary>
		/// resourceDescription is marshaled as a null-terminated ANSI string by default. The handle
		/// written to vi is the one the per-instrument calls below take, so Init has to succeed
		/// before them.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "init")]
		public static extern int Init(int Sid, string resourceDescription, bool IDQuery,
			bool reset, ref int vi);

		/// <summary>
		/// waveformlength is the only size the driver receives for the double array, since the
		/// array arrives as a bare pointer, so it must not exceed waveform.Length.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "LoadArbitraryWaveform")]
		public static extern int LoadArbitraryWaveform(int Sid, int vi,
			int waveformlength, double[] waveform);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "MemoryTest")]
		public static extern int MemoryTest(int Sid, int vi, ref int erroraddress,
			ref int errordata, ref int expectdata);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadEeprom")]
		public static extern int ReadEeprom(int Sid, int vi, int eeaddress, ref int data);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadInstrumentMemory")]
		public static extern int ReadInstrumentMemory(int Sid, int vi, ref int data);

		/// <summary>
		/// [In] [Out] marshals the array both ways; length must fit within buf32.Length because the
		/// pointer carries no size.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadInstrumentMemoryArray")]
		public static extern int ReadInstrumentMemoryArray(int Sid, int vi, int length,
			[In] [Out] int[] buf32);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadRegister")]
		public static extern int ReadRegister(int Sid, int vi, int address, ref int data);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "reset")]
		public static extern int Reset(int Sid, int vi);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ResetAddressCounter")]
		public static extern int ResetAddressCounter(int Sid, int vi);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ResetAddressCounters")]
		public static extern int ResetAddressCounters(int Sid, int vi);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "revision_query")]
		public static extern int Revision_query(int Sid, int vi, StringBuilder driverRev,
			StringBuilder instrumentRev);

		/// <summary>
		/// testResult is a 16-bit short, unlike the ref int outputs elsewhere.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "self_test")]
		public static extern int Self_test(int Sid, int vi, ref short testResult,
			StringBuilder errorMessage);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetActiveChannel")]
		public static extern int SetActiveChannel(int Sid, int vi, int channel);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetAMMode")]
		public static extern int SetAMMode(int Sid, int vi, int ammode);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetAttenuation")]
		public static extern int SetAttenuation(int Sid, int vi, double attenuation);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetClockMode")]
		public static extern int SetClockMode(int Sid, int vi, int mode, double startfreq,
			double endfreq, double freqstep, double freqsteptime);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetClockSource")]
		public static extern int SetClockSource(int Sid, int vi, int clocksource,
			double extclockfreq, int clockmul);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetCounterStep")]
		public static extern int SetCounterStep(int Sid, int vi, int counterstep);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetFSKPin")]
		public static extern int SetFSKPin(int Sid, int vi, int state);

		/// <summary>
		/// source takes FSKSource values cast to int.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetFSKSource")]
		public static extern int SetFSKSource(int Sid, int vi, int source);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetInstrumentMode")]
		public static extern int SetInstrumentMode(int Sid, int vi, int mode);

		/// <summary>
		/// The parameter is named _lock because lock is a reserved C# keyword.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetLockMode")]
		public static extern int SetLockMode(int Sid, int vi, int _lock);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetMainDacCode")]
		public static extern int SetMainDacCode(int Sid, int vi, int code);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetOffsetCalCode")]
		public static extern int SetOffsetCalCode(int Sid, int vi, int code, int offset);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetOutputOffsetCalVoltages")]
		public static extern int SetOutputOffsetCalVoltages(int Sid, int vi,
			double maxvolt, double minvolt);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetOutputOffsetDacCode")]
		public static extern int SetOutputOffsetDacCode(int Sid, int vi, int code,
			int connect);

		/// <summary>
		/// connect takes DCOffsetConnection values cast to int, as in SetOutputOffsetDacCode.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetOutputOffsetVoltage")]
		public static extern int SetOutputOffsetVoltage(int Sid, int vi, double voltage, int connect);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetOutputVoltage")]
		public static extern int SetOutputVoltage(int Sid, int vi, double voltage, int method);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetRangeDacCode")]
		public static extern int SetRangeDacCode(int Sid, int vi, int code);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetRangeLimitVoltages")]
		public static extern int SetRangeLimitVoltages(int Sid, int vi, double maxvolt,
			double minvolt);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetSignal")]
		public static extern int SetSignal(int Sid, int vi, int signaltype,
			double amplitude, double startphase, double symmetry);

		/// <summary>
		/// source takes TriggerSource values and mode takes TriggerMode values, both cast to int.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetTriggerMode")]
		public static extern int SetTriggerMode(int Sid, int vi, int source, int mode);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "StoreCalibrationData")]
		public static extern int StoreCalibrationData(int Sid, int vi);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SyncChannels")]
		public static extern int SyncChannels(int Sid, int vi);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteCalibrationDate")]
		public static extern int WriteCalibrationDate(int Sid, int vi, int yy, int mm,
			int dd);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteEeprom")]
		public static extern int WriteEeprom(int Sid, int vi, int eeaddress, int data);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteCardId")]
		public static extern int WriteCardId(int Sid, int vi, int id);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteInstrumentMemory")]
		public static extern int WriteInstrumentMemory(int Sid, int vi, int data);

		/// <summary>
		/// Only [In] is given, so nothing written on the native side is expected back; length must
		/// still fit within buf32.Length.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteInstrumentMemoryArray")]
		public static extern int WriteInstrumentMemoryArray(int Sid, int vi, int length,
			[In] int[] buf32);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteRegister")]
		public static extern int WriteRegister(int Sid, int vi, int address, int data);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "PrepareChannelForSoftTrigger")]
		public static extern int PrepareChannelForSoftTrigger(int Sid, int vi,
			int source);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "LaunchSoftTrigger")]
		public static extern int LaunchSoftTrigger(int Sid, int vi, int source);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ClearSoftTrigger")]
		public static extern int ClearSoftTrigger(int Sid, int vi, int source);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetSoftTriggerStatus")]
		public static extern int SetSoftTriggerStatus(int Sid, int vi, int source,
			bool enable, bool status);

		/// <summary>
		/// Both flags are marshaled as 4-byte BOOLs by reference, so they are read back after the
		/// call.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetSoftTriggerStatus")]
		public static extern int GetSoftTriggerStatus(int Sid, int vi, int source,
			ref bool enabled, ref bool status);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GenerateSignalEx")]
		public static extern int GenerateSignalEx(int Sid, int vi, double frequency,
			int signaltype, double symmetry, double startphase, bool generate);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "LoadArbitraryWaveformEx")]
		public static extern int LoadArbitraryWaveformEx(int Sid, int vi,
			int waveformlength, double[] waveform, double repetition_rate);

		/// <summary>
		/// filename goes as an ANSI string; waveformfieldsize is the only capacity the driver gets
		/// for the waveform array, so the array must be at least that long, and waveformlength is
		/// passed by reference so a count can come back.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadWaveformFromFile")]
		public static extern int ReadWaveformFromFile(int Sid, int vi, string filename,
			int waveformfieldsize, [Out] double[] waveform, ref int waveformlength);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OutputOff")]
		public static extern int OutputOff(int Sid, int vi);

		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OutputOn")]
		public static extern int OutputOn(int Sid, int vi);

		/// <summary>
		/// Takes neither Sid nor vi, and unlike the other StringBuilder calls it sends the buffer
		/// size explicitly, for example new StringBuilder(64) with 64 as moduleversionlength.
		/// </summary>
		[DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetVersion")]
		public static extern int GetVersion(StringBuilder moduleversion, int moduleversionlength);
		#endregion
	}

	#region unexported stuff
	/// <summary>
	/// Numbered from 1, so there is no channel 0; cast to int for SetActiveChannel.
	/// </summary>
	public enum Channels
	{
		PI620LX_CH1 = 1,
		PI620LX_CH2 = 2,
		PI620LX_CH3 = 3
	}

	/// <summary>
	/// Each specific warning is the base plus an offset: EEPROMCHECK is base+1, CALPARAMETER
	/// base+2, and END at base+3 closes the range.
	/// </summary>
	public enum WarningCode
	{
		PI620LX_SPECIFIC_WARNING_BASE = 1073481984,
		PI620LX_WARNING_EEPROMCHECK = 1073481985,
		PI620LX_WARNING_CALPARAMETER = 1073481986,
		PI620LX_SPECIFIC_WARNING_END = 1073481987
	}


	/// <summary>
	/// Driver-specific errors run from MEMTEST at base+1 to INV_HANDLE at base+6, with END at
	/// base+7; these are negative while the warnings above are positive.
	/// </summary>
	public enum ErrorCode
	{
		/// <summary>
		/// These two are positive and consecutive, so a sign test alone does not separate them from
		/// the warning codes.
		/// </summary>
		PI620LX_ERROR_FUNC_NOT_LOADED = 24576,
		PI620LX_ERROR_FUNC_NOT_LOCAL = 24577,
		PI620LX_SPECIFIC_ERROR_BASE = -1074001664,
		PI620LX_ERROR_MEMTEST = -1074001663,
		PI620LX_ERROR_OPEN = -1074001662,
		PI620LX_ERROR_INVALID_RSCNAME = -1074001661,
		PI620LX_ERROR_DRIVER = -1074001660,
		PI620LX_ERROR_ALLOC = -1074001659,
		PI620LX_ERROR_INV_HANDLE = -1074001658,
		PI620LX_SPECIFIC_ERROR_END = -1074001657,
		/// <summary>
		/// Lies outside the BASE to END span above, so a range test on that span won't catch it.
		/// </summary>
		PI620LX_ERROR_PARAMETER1 = -521983
	}


	/// <summary>
	/// Software takes 0 here, shifting every other source up by one against TriggerSource: Pxi3 is
	/// 5 here but 4 there, so never convert between the two enums by casting through int.
	/// </summary>
	public enum FSKSource
	{
		Software = 0,
		Front = 1,
		Pxi0 = 2,
		Pxi1 = 3,
		Pxi2 = 4,
		Pxi3 = 5,
		Pxi4 = 6,
		Pxi5 = 7,
		Pxi6 = 8,
		Pxi7 = 9,
		PxiStar = 10
	}

	/// <summary>
	/// Passed as the mode argument of SetClockMode.
	/// </summary>
	public enum ClockMode
	{
		Continuous = 0,
		TriangleSweep = 1,
		SingleSweep = 2,
		FSKPin = 3
	}

	/// <summary>
	/// Passed to SetInstrumentMode.
	/// </summary>
	public enum InstrumentMode
	{
		Configure = 0,
		Generate = 1,
	}

	/// <summary>
	/// Passed as the signalType or signaltype argument of the signal and sweep calls.
	/// </summary>
	public enum SignalShape
	{
		Sine = 0,
		Triangle = 1,
		Square = 2
	}

	public enum DCOffsetConnection
	{
		Disconnect = 0,
		Connect = 1
	}

	public enum SweepMode
	{
		Auto = 0,
		Manual = 1
	}

	public enum TriggerMode
	{
		High = 0,
		Low = 1,
		Posedge = 2,
		Negedge = 3,
		Posedgesingle = 4,
		Negedgesingle = 5,
		Cont = 6
	}

	/// <summary>
	/// Front is 0 here, one lower than in FSKSource.
	/// </summary>
	public enum TriggerSource
	{
		Front = 0,
		Pxi0 = 1,
		Pxi1 = 2,
		Pxi2 = 3,
		Pxi3 = 4,
		Pxi4 = 5,
		Pxi5 = 6,
		Pxi6 = 7,
		Pxi7 = 8,
		PxiStar = 9
	}

	#endregion
}
