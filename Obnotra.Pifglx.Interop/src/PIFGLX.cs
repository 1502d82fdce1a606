/*
 * Declares managed bindings for a native signal-generator library. The int-backed enums and a
 * version struct cross the boundary as plain 32-bit values. One static class holds extern methods,
 * and each one maps to a single named export. Most calls take Sid, a card number and often a
 * sub-unit number, and return an int. Results come back through ref parameters, caller-sized int
 * arrays or StringBuilder buffers. Nothing is kept on the managed side between calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Obnotra.Pifglx.Interop
{
    /// <summary>
    /// Members have no explicit values, so they take 0 through 8 in declared order (Sine is 0,
    /// Arbitrary is 8). That integer is what SetWaveform sends and what GetWaveform writes back, so
    /// inserting or reordering members changes what the native side receives.
    /// </summary>
    public enum Waveforms : int
    {
        Sine,
        Square,
        Triangle,
        RampUp,
        RampDown,
        DC,
        Pulse,
        Pwm,
        Arbitrary
    };

    /// <summary>
    /// TrigInFront is the only member and has the value 0.
    /// </summary>
    public enum TriggerInputSource : int
    {
        TrigInFront
    };

    /// <summary>
    /// The values run 0 to 3 in declared order, so InLevelLow is sent as 3.
    /// </summary>
    public enum TriggerInputModes : int
    {
        InEdgeRising,
        InEdgeFalling,
        InLevelHigh,
        InLevelLow
    };

    /// <summary>
    /// The values run 0 to 6 in declared order, with OutSoftLevel as 6.
    /// </summary>
    public enum TriggerOutputModes : int
    {
        OutGenPulsePositive,
        OutGenPulseNegative,
        OutSoftPulsePositive,
        OutSoftPulseNegative,
        OutGenLevelHigh,
        OutGenLevelLow,
        OutSoftLevel
    };


    /// <summary>
    /// Continuous is 0 and OneShot is 1. The generation-mode methods take plain int arrays rather
    /// than this enum, so a member must be cast to int before it is stored in the array.
    /// </summary>
    public enum GenerationModes : int
    {
        /// <summary>Continuous generation mode.</summary>
        Continuous,
        /// <summary>One shot generation mode.</summary>
        OneShot
    };

    /// <summary>
    /// OnBoardOsc is 0 and PXI is 1.
    /// </summary>
    public enum ClockSource : int
    {
        OnBoardOsc,
        PXI
    };

    /// <summary>
    /// GetVersionEx returns this by value. A C# struct marshals with sequential layout, so these
    /// three ints must keep this order and type to match the record the native call returns.
    /// </summary>
    public struct Version_Info
    {
        public int Major;
        public int Minor;
        public int Patch;
    };


    /// <summary>
    /// BufferSize, with the value 0, is the only member. It is used with GetParameterLimitsDWORD,
    /// whose limits come back as ints.
    /// </summary>
    public enum ParamDword : int
    {
        BufferSize
    };

    /// <summary>
    /// Amplitude, Voltage and Frequency are 0, 1 and 2. They are used with
    /// GetParameterLimitsDOUBLE, whose limits come back as doubles.
    /// </summary>
    public enum ParamDouble : int
    {
        Amplitude,
        Voltage,
        Frequency
    };


    //=================================
    //Main Library
    //=================================
    public class PifglxModule
    {
        /// <summary>
        /// Every import below names this file. It is loaded on the first call to any extern method,
        /// so a missing library shows up as a DllNotFoundException at that call rather than when
        /// the class is used.
        /// </summary>
        const string LIBRARYNAME = "pifglx_w32.dll";
        const string FUNCPREFIX = "PIFGLX_";

        /// <summary>
        /// Each import gives EntryPoint explicitly, so managed names may differ from the exports.
        /// No CharSet or CallingConvention is set, so the defaults apply: ANSI strings and the
        /// Winapi convention.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetVersion")]
        public static extern int GetVersion();

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetVersionEx")]
        public static extern Version_Info GetVersionEx();

        /// <summary>
        /// The caller creates the StringBuilder with a capacity of at least Size and passes that
        /// Size. The native side fills the buffer in place, so Size should not exceed the capacity.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetVersionString")]
        public static extern int GetVersionString(
            System.Text.StringBuilder Version,
            int Size);

        /// <summary>
        /// This uses the same caller-allocated buffer pattern as GetVersionString, but it converts
        /// any code to text and takes no Sid.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_ErrorCodeToMessage")]
        public static extern int ErrorCodeToMessage(int ErrorCode,
            System.Text.StringBuilder ErrorMessage, int Length);

        /// <summary>
        /// ErrorCode is passed by ref, so the caller supplies an int variable that receives the
        /// code. The int return value is a separate result.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetLastErrorCode")]
        public static extern int GetLastErrorCode(int Sid, ref int ErrorCode);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetLastErrorMessage")]
        public static extern int GetLastErrorMessage(int Sid,
            System.Text.StringBuilder ErrorMessage, int Length);

        /// <summary>
        /// A bool return marshals by default as a 4-byte Win32 BOOL, where any nonzero value
        /// becomes true.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_IsError")]
        public static extern bool IsError(int Sid);

        /// <summary>
        /// In the Set/Get pairs that follow, setters pass the value by copy. Getters pass it by
        /// ref, so the caller's variable is overwritten with the reading.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_SetAmplitude")]
        public static extern int SetAmplitude(int Sid,
            int CardNum, int SubNum, double Amplitude);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetAmplitude")]
        public static extern int GetAmplitude(int Sid,
            int CardNum, int SubNum, ref double Amplitude);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_SetDcOffset")]
        public static extern int SetDcOffset(int Sid,
            int CardNum, int SubNum, double DcOffset);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetDcOffset")]
        public static extern int GetDcOffset(int Sid,
            int CardNum, int SubNum, ref double DcOffset);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_SetFrequency")]
        public static extern int SetFrequency(int Sid,
            int CardNum, int SubNum, double Frequency);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetFrequency")]
        public static extern int GetFrequency(int Sid,
            int CardNum, int SubNum, ref double Frequency);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_SetStartPhase")]
        public static extern int SetStartPhase(int Sid,
            int CardNum, int SubNum, double StartPhase);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetStartPhase")]
        public static extern int GetStartPhase(int Sid,
            int CardNum, int SubNum, ref double StartPhase);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_SetDutyCycleHigh")]
        public static extern int SetDutyCycleHigh(int Sid,
            int CardNum, int SubNum, double DutyCycleHigh);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetDutyCycleHigh")]
        public static extern int GetDutyCycleHigh(int Sid,
            int CardNum, int SubNum, ref double DutyCycleHigh);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_SetWaveform")]
        public static extern int SetWaveform(int Sid,
            int CardNum, int SubNum, Waveforms Waveform);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetWaveform")]
        public static extern int GetWaveform(int Sid,
            int CardNum, int SubNum, ref Waveforms Waveform);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_SetPulseWidth")]
        public static extern int SetPulseWidth(int Sid,
            int CardNum, int SubNum, double pulseWidth);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetPulseWidth")]
        public static extern int GetPulseWidth(int Sid,
            int CardNum, int SubNum, ref double pulseWidth);

        /// <summary>
        /// Sets every waveform value in one call. The doubles are positional, so swapping two of
        /// them still compiles but sends each value to the wrong parameter.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_ConfigureWaveform")]
        public static extern int ConfigureWaveform(int Sid, int CardNum,
            int SubNum, Waveforms Waveform,
            double Amplitude, double DcOffset,
            double Frequency, double StartPhase,
            double DutyCycleHigh, double pulseWidth);

        /// <summary>
        /// Mode is [In,Out], so the array is copied to native memory and copied back afterwards.
        /// Size tells the native side how many elements it may use; for example, pass an int[1]
        /// with Size 1.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetGenerationMode")]
        public static extern int GetGenerationMode(int Sid,
            int CardNum, int SubNum, [In,Out] int[] Mode, int Size);

        /// <summary>Set analogue signal generation mode.</summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_SetGenerationMode")]
        public static extern int SetGenerationMode(int Sid,
            int CardNum, int SubNum, [In] int[] Mode, int Size);

        /// <summary>Initiate signal generation.</summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_InitiateGeneration")]
        public static extern int InitiateGeneration(int Sid,
            int CardNum, int SubNum);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_AbortGeneration")]
        public static extern int AbortGeneration(int Sid,
            int CardNum, int SubNum);

        /// <summary>
        /// Unlike its neighbours, this call takes no SubNum. The State array is both sent and
        /// copied back.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_StartStopGeneration")]
        public static extern int StartStopGeneration(int Sid,
            int CardNum, [In,Out] int[] State, int Size);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetGenerationState")]
        public static extern int GetGenerationState(int Sid,
            int CardNum, int SubNum, [In,Out] int[] State, int Size);

        /// <summary>
        /// SampleSource marshals as a null-terminated ANSI string under the default CharSet.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_CreateArbitraryWaveform")]
        public static extern int CreateArbitraryWaveform(int Sid,
            int CardNum, int SubNum, string SampleSource);

        /// <summary>
        /// The trigger config calls work per card with no SubNum. The enable calls further down add
        /// SubNum and an int array.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_SetInputTriggerConfig")]
        public static extern int SetInputTriggerConfig(int Sid, int CardNum,
            TriggerInputSource Source, TriggerInputModes Trigger);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetInputTriggerConfig")]
        public static extern int GetInputTriggerConfig(int Sid, int CardNum,
            ref TriggerInputSource Source, ref TriggerInputModes Trigger);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_SetOutputTriggerConfig")]
        public static extern int SetOutputTriggerConfig(int Sid, int CardNum,
            TriggerOutputModes Trigger);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetOutputTriggerConfig")]
        public static extern int GetOutputTriggerConfig(int Sid, int CardNum,
            ref TriggerOutputModes Trigger);

        /// <summary>
        /// With [In] the array is only copied to native memory, so anything the native side writes
        /// into it is not seen here. The Get counterpart uses [In,Out] to read values back.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_SetInputTriggerEnable")]
        public static extern int SetInputTriggerEnable(int Sid, int CardNum,
            int SubNum, [In] int[] Trigger, int size);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetInputTriggerEnable")]
        public static extern int GetInputTriggerEnable(int Sid, int CardNum,
            int SubNum, [In,Out] int[] Trigger, int size);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_SetOutputTriggerEnable")]
        public static extern int SetOutputTriggerEnable(int Sid, int CardNum,
            int SubNum, [In] int[] Trigger, int size);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetOutputTriggerEnable")]
        public static extern int GetOutputTriggerEnable(int Sid, int CardNum,
            int SubNum, [In,Out] int[] Trigger, int size);

        /// <summary>
        /// State is passed as a plain int by value.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GenerateOutputTrigger")]
        public static extern int GenerateOutputTrigger(int Sid, int CardNum,
            int State);

        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetTriggerMonitorState")]
        public static extern int GetTriggerMonitorState(int Sid, int CardNum,
            int SubNum, [In,Out] int[] State, int Size); 

        /// <summary>
        /// ClockSource is sent as its int value, either 0 or 1.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_SetClockSource")]
        public static extern int SetClockSource(int Sid, int CardNum,
            ClockSource Source);

        /// <summary>
        /// The caller's ClockSource variable receives the native value. That value is not
        /// range-checked against the enum members.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetClockSource")]
        public static extern int GetClockSource(int Sid, int CardNum,
            ref ClockSource Source);

        /// <summary>
        /// A single call fills both MinLimit and MaxLimit. For example, after passing
        /// ParamDword.BufferSize, the two variables hold that parameter's range as ints.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetParameterLimitsDWORD")]
        public static extern int GetParameterLimitsDWORD(int Sid, int CardNum,
            ParamDword Parameter, ref int MinLimit, ref int MaxLimit);

        /// <summary>
        /// This is the double counterpart of the call above. Passing ParamDouble.Frequency, which
        /// is 2, returns that parameter's range through the two ref doubles.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = "PIFGLX_GetParameterLimitsDOUBLE")]
        public static extern int GetParameterLimitsDOUBLE(int Sid, int CardNum,
            ParamDouble Parameter, ref double MinLimit, ref double MaxLimit);
    }
}
