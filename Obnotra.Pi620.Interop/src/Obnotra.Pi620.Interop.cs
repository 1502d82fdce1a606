// ==========================================================================
//
//  File:        Obnotra.Pi620.Interop.cs
//
//  Description: This file provides .NET access to the functions in
//               PI620.H and the constants and data structures defined
//               in PI620.HTEXT using Platform Invoke.
//
// ==========================================================================

namespace Obnotra.Pi620.Interop
{
    using System.Text;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Gives managed code named access to the functions of a native instrument library through
    /// Platform Invoke. The enums give names to the integer codes passed to the library.
    /// Pi620Module binds each native function by entry point name, as static methods that return
    /// the native int status. Most are public. Those whose native parameters are plain codes are
    /// private and wrapped by public methods that take the enums and cast them. Init writes a
    /// session handle into its ref parameter, and nearly every other call takes that handle as vi.
    /// </summary>
    public enum ClockMode
    {
        Continuous = 0,
        TriangleSweep = 1,
        SingleSweep = 2,
        FSKPin = 3,
    }

    /// <summary>
    /// Cast to int for the connect argument of SetOutputOffsetVoltage, so the numbers must stay
    /// equal to what the native function expects.
    /// </summary>
    public enum DCOffsetConnection
    {
        Disconnect = 0,
        Connect = 1,
    }

    /// <summary>
    /// Each value is SpecificBase plus an offset of 1 to 7; for example, Memtest is -1074001664 + 1
    /// = -1074001663. Changing SpecificBase does not change these literals, so the two must be kept
    /// in step by hand.
    /// </summary>
    public enum ErrorCode
    {
        Memtest = unchecked((int)-1074001663),
        Open = unchecked((int)-1074001662),
        InvalidRscname = unchecked((int)-1074001661),
        Driver = unchecked((int)-1074001660),
        Alloc = unchecked((int)-1074001659),
        InvHandle = unchecked((int)-1074001658),
        SpecificEnd = unchecked((int)-1074001657),
    }

    /// <summary>
    /// Cast to int by SetFSKSource. The PXI lines start at 2 here but at 1 in TriggerSource, so the
    /// two enums cannot be converted into each other by value.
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
        PxiStar = 10,
    }

    /// <summary>
    /// Cast to int by SetInstrumentMode, but to short for the generate argument of GenerateSweepEx
    /// and GenerateSignalEx, so values must stay within short range.
    /// </summary>
    public enum InstrumentMode
    {
        Configure = 0,
        Generate = 1,
    }

    /// <summary>
    /// Shared by GenerateSignal, GenerateSignalEx, GenerateSweep, GenerateSweepEx and SetSignal,
    /// each of which casts it to int. For example, Square reaches the native call as 2.
    /// </summary>
    public enum SignalShape
    {
        Sine = 0,
        Triangle = 1,
        Square = 2,
    }

    /// <summary>
    /// Cast to int for the mode argument of GenerateSweep and GenerateSweepEx.
    /// </summary>
    public enum SweepMode
    {
        Triangle = 0,
        Saw = 1,
    }

    /// <summary>
    /// Cast to int for the mode argument of SetTriggerMode, together with a TriggerSource.
    /// </summary>
    public enum TriggerMode
    {
        High = 0,
        Low = 1,
        Posedge = 2,
        Negedge = 3,
        Posedgesingle = 4,
        Negedgesingle = 5,
        Cont = 6,
    }

    /// <summary>
    /// Front is 0 here while FSKSource.Front is 1, so each enum matches only its own native
    /// function.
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
        PxiStar = 9,
    }

    /// <summary>
    /// Each value is SpecificWarningBase plus 1 to 3; for example, WarningEepromcheck is 1073481984
    /// + 1 = 1073481985.
    /// </summary>
    public enum WarningCode
    {
        WarningEepromcheck = unchecked((int)1073481985),
        WarningCalparameter = unchecked((int)1073481986),
        SpecificWarningEnd = unchecked((int)1073481987),
    }

    /// <summary>
    /// Has no instance state: every member is static, so the public constructor creates an object
    /// with nothing to use.
    /// </summary>
    public sealed class Pi620Module
    {
        public Pi620Module() { }

        /// <summary>
        /// Bases from which the ErrorCode and WarningCode members are offset; internal, so they are
        /// visible only inside this assembly.
        /// </summary>
        internal const int SpecificBase = unchecked((int)-1074001664);
        internal const int SpecificWarningBase = unchecked((int)1073481984);

        /// <summary>
        /// The runtime loads this library by name on the first call to any import below; if it
        /// cannot be found, that call throws DllNotFoundException.
        /// </summary>
        private const string LIBRARYNAME = "pi620_32.dll";
        /// <summary>
        /// Prefixed to every EntryPoint, so "pi620_" + "close" looks up the export "pi620_close".
        /// The suffixes keep the native mixed case, for example "error_message" beside
        /// "GenerateSignal", because the lookup is by exact name.
        /// </summary>
        private const string FUNCPREFIX = "pi620_";

        #region DLL functions

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "close")]
        public static extern int Close([In] int vi);

        /// <summary>
        /// The StringBuilder is marshalled as a writable character buffer of its current capacity.
        /// The caller must therefore give it enough capacity before the call for the native side to
        /// write the text.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "error_message")]
        public static extern int ErrorMessage([In] int vi, [In] int statusCode, [In, Out] StringBuilder errorMessage);

        /// <summary>
        /// statusCode is passed by reference, so the native call can write a status back into it
        /// alongside the message text.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "error_query")]
        public static extern int ErrorQuery([In] int vi, [In, Out] ref int statusCode, [In, Out] StringBuilder errorMessage);

        /// <summary>
        /// Only pointers to the two int arrays are passed; int is blittable, so the native side
        /// writes straight into the caller's arrays. The number of entries comes back through
        /// count.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FindInstruments")]
        public static extern int FindInstruments([In, Out] int[] buslist, [In, Out] int[] devicelist, [In, Out] ref int count);

        /// <summary>
        /// The date comes back as three separate ints through the ref parameters, not as a
        /// DateTime.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetCalibrationDate")]
        public static extern int GetCalibrationDate([In] int vi, [In, Out] ref int year, [In, Out] ref int month, [In, Out] ref int day);

        /// <summary>
        /// Private because signaltype is a raw int; callers use the public GenerateSignal wrapper,
        /// which takes a SignalShape.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GenerateSignal")]
        private static extern int _GenerateSignal([In] int vi, [In] double frequency, [In] int signaltype, [In] double symmetry);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GenerateSweep")]
        private static extern int _GenerateSweep([In] int vi, [In] int signaltype, [In] double symmetry, [In] int mode, [In] double startfrequency, [In] double endfrequency, [In] double freqstepsize, [In] double freqsteptime);

        /// <summary>
        /// Like _GenerateSweep with an extra short generate flag, which the public wrapper fills
        /// from InstrumentMode.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GenerateSweepEx")]
        private static extern int _GenerateSweepEx([In] int vi, [In] int signaltype, [In] double symmetry, [In] int mode, [In] double startfrequency, [In] double endfrequency, [In] double freqstepsize, [In] double freqsteptime, [In] short generate);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetCardId")]
        public static extern int GetCardId([In] int vi, [In, Out] ref int id);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetOffsetCalCode")]
        public static extern int GetOffsetCalCode([In] int vi, [In, Out] ref int code, [In, Out] ref int offset);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetOutputOffsetCalVoltages")]
        public static extern int GetOutputOffsetCalVoltages([In] int vi, [In, Out] ref double maxvolt, [In, Out] ref double minvolt);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetRangeLimitVoltages")]
        public static extern int GetRangeLimitVoltages([In] int vi, [In, Out] ref double maxvolt, [In, Out] ref double minvolt);

        /// <summary>
        /// resourceDescription is marshalled with the DllImport default character set, which is
        /// ANSI. IDQuery and reset are 16-bit flags, and the new session handle is written into vi.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "init")]
        public static extern int Init([In] string resourceDescription, [In] short IDQuery, [In] short reset, [In, Out] ref int vi);

        /// <summary>
        /// The marshaler passes only a pointer to the first element, so the count has to be given
        /// separately in waveformlength.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "LoadArbitraryWaveform")]
        public static extern int LoadArbitraryWaveform([In] int vi, [In] int waveformlength, [In] double[] waveform);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "MemoryTest")]
        public static extern int MemoryTest([In] int vi, [In, Out] ref int erroraddress, [In, Out] ref int errordata, [In, Out] ref int expectdata);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadInstrumentMemory")]
        public static extern int ReadInstrumentMemory([In] int vi, [In, Out] ref int data);

        /// <summary>
        /// As with the waveform loaders, only a pointer to buf32 is passed, and length tells the
        /// native side how many elements to use.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadInstrumentMemoryArray")]
        public static extern int ReadInstrumentMemoryArray([In] int vi, [In] int length, [In, Out] int[] buf32);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "reset")]
        public static extern int Reset([In] int vi);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ResetAddressCounter")]
        public static extern int ResetAddressCounter([In] int vi);

        /// <summary>
        /// Both revision strings are written into caller-supplied StringBuilder buffers, so each
        /// needs enough capacity before the call.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "revision_query")]
        public static extern int RevisionQuery([In] int vi, [In, Out] StringBuilder driverRev, [In, Out] StringBuilder instrumentRev);

        /// <summary>
        /// The result comes back as a short through testResult, with any text written into
        /// errorMessage.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "self_test")]
        public static extern int SelfTest([In] int vi, [In, Out] ref short testResult, [In, Out] StringBuilder errorMessage);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetActiveChannel")]
        public static extern int SetActiveChannel([In] int vi, [In] int channel);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetAMMode")]
        public static extern int SetAMMode([In] int vi, [In] int ammode);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetAttenuation")]
        public static extern int SetAttenuation([In] int vi, [In] double attenuation);

        /// <summary>
        /// Private so that callers pass a ClockMode through the public SetClockMode wrapper instead
        /// of a raw int.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetClockMode")]
        private static extern int _SetClockMode([In] int vi, [In] int mode, [In] double startfreq, [In] double endfreq, [In] double freqstep, [In] double freqsteptime);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetClockSource")]
        public static extern int SetClockSource([In] int vi, [In] int clocksource, [In] double extclockfreq, [In] int clockmul);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetCounterStep")]
        public static extern int SetCounterStep([In] int vi, [In] int counterstep);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetFSKPin")]
        public static extern int SetFSKPin([In] int vi, [In] int state);

        /// <summary>
        /// Wrapped by SetFSKSource.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetFSKSource")]
        private static extern int _SetFSKSource([In] int vi, [In] int source);

        /// <summary>
        /// Wrapped by SetInstrumentMode.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetInstrumentMode")]
        private static extern int _SetInstrumentMode([In] int vi, [In] int mode);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetMainDacCode")]
        public static extern int SetMainDacCode([In] int vi, [In] int code);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetOffsetCalCode")]
        public static extern int SetOffsetCalCode([In] int vi, [In] int code, [In] int offset);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetOutputOffsetCalVoltages")]
        public static extern int SetOutputOffsetCalVoltages([In] int vi, [In] double maxvolt, [In] double minvolt);

        /// <summary>
        /// Wrapped by SetOutputOffsetVoltage, which turns DCOffsetConnection into the connect int.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetOutputOffsetVoltage")]
        private static extern int _SetOutputOffsetVoltage([In] int vi, [In] double voltage, [In] int connect);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetOutputVoltage")]
        public static extern int SetOutputVoltage([In] int vi, [In] double voltage, [In] int method);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetRangeDacCode")]
        public static extern int SetRangeDacCode([In] int vi, [In] int code);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetRangeLimitVoltages")]
        public static extern int SetRangeLimitVoltages([In] int vi, [In] double maxvolt, [In] double minvolt);

        /// <summary>
        /// Wrapped by SetSignal.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetSignal")]
        private static extern int _SetSignal([In] int vi, [In] int signaltype, [In] double amplitude, [In] double startphase, [In] double symmetry);

        /// <summary>
        /// Wrapped by SetTriggerMode, which casts both of its enums to int.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetTriggerMode")]
        private static extern int _SetTriggerMode([In] int vi, [In] int source, [In] int mode);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "StoreCalibrationData")]
        public static extern int StoreCalibrationData([In] int vi);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteCalibrationDate")]
        public static extern int WriteCalibrationDate([In] int vi, [In] int year, [In] int month, [In] int day);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteInstrumentMemory")]
        public static extern int WriteInstrumentMemory([In] int vi, [In] int data);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "WriteInstrumentMemoryArray")]
        public static extern int WriteInstrumentMemoryArray([In] int vi, [In] int length, [In] int[] buf32);

        /// <summary>
        /// The soft-trigger functions take source as a plain int and have no enum wrapper, so
        /// callers choose the numeric value themselves.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "PrepareChannelForSoftTrigger")]
        public static extern int PrepareChannelForSoftTrigger([In] int vi, [In] int source);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "LaunchSoftTrigger")]
        public static extern int LaunchSoftTrigger([In] int vi, [In] int source);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ClearSoftTrigger")]
        public static extern int ClearSoftTrigger([In] int vi, [In] int source);

        /// <summary>
        /// enable and status are 16-bit values; GetSoftTriggerStatus returns the same pair through
        /// ref parameters.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetSoftTriggerStatus")]
        public static extern int SetSoftTriggerStatus([In] int vi, [In] int source, [In] short enable, [In] short status);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetSoftTriggerStatus")]
        public static extern int GetSoftTriggerStatus([In] int vi, [In] int source, [In, Out] ref short enabled, [In, Out] ref short status);

        /// <summary>
        /// Wrapped by GenerateSignalEx, which adds startphase and the short generate flag on top of
        /// _GenerateSignal.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GenerateSignalEx")]
        private static extern int _GenerateSignalEx([In] int vi, [In] double frequency, [In] int signaltype, [In] double symmetry, [In] double startphase, [In] short generate);

        /// <summary>
        /// Same pointer-and-count convention as LoadArbitraryWaveform, plus a repetition rate.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "LoadArbitraryWaveformEx")]
        public static extern int LoadArbitraryWaveformEx([In] int vi, [In] int waveformlength, [In] double[] waveform, [In] double repetitionrate);

        /// <summary>
        /// waveformfieldsize is passed with the caller's waveform array, and the number of values
        /// is written back through waveformlength.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReadWaveformFromFile")]
        public static extern int ReadWaveformFromFile([In] int vi, [In] string filename, [In] int waveformfieldsize, [In, Out] double[] waveform, [In, Out] ref int waveformlength);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OutputOff")]
        public static extern int OutputOff([In] int vi);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OutputOn")]
        public static extern int OutputOn([In] int vi);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SyncChannels")]
        public static extern int SyncChannels([In] int vi);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ResetAddressCounters")]
        public static extern int ResetAddressCounters([In] int vi);
        #endregion /* DLL functions */

        #region Wrappers

        /// <summary>
        /// Each wrapper in this region only casts its enums to the int or short the native function
        /// takes, then returns the native status unchanged.
        /// </summary>
        public static int GenerateSignal(int vi, double frequency, SignalShape signaltype, double symmetry)
        {
            return _GenerateSignal(vi, frequency, (int) signaltype, symmetry);
        }

        public static int GenerateSweep(int vi, SignalShape signaltype, double symmetry, SweepMode mode, double startfrequency, double endfrequency, double freqstepsize, double freqsteptime)
        {
            return _GenerateSweep(vi, (int) signaltype, symmetry, (int) mode, startfrequency, endfrequency, freqstepsize, freqsteptime);
        }

        /// <summary>
        /// The generate flag is cast to short; for example, InstrumentMode.Generate becomes 1.
        /// </summary>
        public static int GenerateSweepEx(int vi, SignalShape signaltype, double symmetry, SweepMode mode, double startfrequency, double endfrequency, double freqstepsize, double freqsteptime, InstrumentMode generate)
        {
            return _GenerateSweepEx(vi, (int) signaltype, symmetry, (int) mode, startfrequency, endfrequency, freqstepsize, freqsteptime, (short) generate);
        }

        /// <summary>
        /// ClockMode is cast to int; the four frequency arguments are passed through unchanged.
        /// </summary>
        public static int SetClockMode(int vi, ClockMode mode, double startfreq, double endfreq, double freqstep, double freqsteptime)
        {
            return _SetClockMode(vi, (int) mode, startfreq, endfreq, freqstep, freqsteptime);
        }

        public static int SetFSKSource(int vi, FSKSource source)
        {
            return _SetFSKSource(vi, (int) source);
        }

        public static int SetInstrumentMode(int vi, InstrumentMode mode)
        {
            return _SetInstrumentMode(vi, (int) mode);
        }

        public static int SetOutputOffsetVoltage(int vi, double voltage, DCOffsetConnection connect)
        {
            return _SetOutputOffsetVoltage(vi, voltage, (int) connect);
        }

        public static int SetSignal(int vi, SignalShape signaltype, double amplitude, double startphase, double symmetry)
        {
            return _SetSignal(vi, (int) signaltype, amplitude, startphase, symmetry);
        }

        /// <summary>
        /// Source and mode are cast separately. For example, TriggerSource.Pxi0 with
        /// TriggerMode.Negedge reaches the native call as 1 and 3.
        /// </summary>
        public static int SetTriggerMode(int vi, TriggerSource source, TriggerMode mode)
        {
            return _SetTriggerMode(vi, (int) source, (int) mode);
        }

        /// <summary>
        /// Same casts as GenerateSignal, with generate narrowed to short as in GenerateSweepEx.
        /// </summary>
        public static int GenerateSignalEx(int vi, double frequency, SignalShape signaltype, double symmetry, double startphase, InstrumentMode generate)
        {
            return _GenerateSignalEx(vi, frequency, (int) signaltype, symmetry, startphase, (short) generate);
        }

        #endregion /* Wrappers */
    }
}
