/*
 * Declares managed entry points for a native waveform-generator library, plus the enums passed to
 * it. Each static extern method in PipxfgModule forwards its arguments directly to the matching
 * pipxfg_ export and returns that function's int status code unchanged. No checking or translation
 * happens on the managed side. Setters pass values in, while getters fill caller-supplied ref
 * variables or arrays. Most calls take the vi value followed by a subUnit number to pick their
 * target.
 */
namespace Obnotra.Pipxfg.Interop
{
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Holds only static extern declarations, so it keeps no state of its own; any order the calls
    /// need is set by the native library and the caller, not enforced here.
    /// </summary>
    public class PipxfgModule
    {       
        /// <summary>
        /// The runtime loads this library on the first call to any method below; if it cannot be
        /// found, that call throws DllNotFoundException, and a missing export throws
        /// EntryPointNotFoundException.
        /// </summary>
        private const string LIBRARYNAME = "pipx40_32.dll";
        private const string FUNCPREFIX = "pipxfg_";
        
        /// <summary>
        /// The double is passed by value; a failing native status comes back only as the int result
        /// and raises no exception, so callers must inspect it.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_setAmplitude")]
        public static extern int SetAmplitude (int vi, int subUnit, double amplitude);
        
        /// <summary>
        /// The ref double is marshaled as a pointer to the caller's variable, so that variable
        /// changes only if the native function writes through it.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getAmplitude")]
        public static extern int GetAmplitude (int vi, int subUnit, ref double amplitude);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_setDcOffset")]
        public static extern int SetDcOffset (int vi, int subUnit, double dcOffset);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getDcOffset")]
        public static extern int GetDcOffset (int vi, int subUnit, ref double dcOffset);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_setFrequency")]
        public static extern int SetFrequency (int vi, int subUnit, double frequency);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getFrequency")]
        public static extern int GetFrequency (int vi, int subUnit, ref double frequency);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_setStartPhase")]
        public static extern int SetStartPhase (int vi, int subUnit, double startPhase);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getStartPhase")]
        public static extern int GetStartPhase (int vi, int subUnit, ref double startPhase);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_setDutyCycleHigh")]
        public static extern int SetDutyCycleHigh (int vi, int subUnit, double dutyCycleHigh);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getDutyCycleHigh")]
        public static extern int GetDutyCycleHigh (int vi, int subUnit, ref double dutyCycleHigh);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_setWaveform")]
        public static extern int SetWaveform (int vi, int subUnit, Waveforms waveform);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getWaveform")]
        public static extern int GetWaveform (int vi, int subUnit, ref Waveforms waveform);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_setPulseWidth")]
        public static extern int SetPulseWidth (int vi, int subUnit, double pulseWidth);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getPulseWidth")]
        public static extern int GetPulseWidth (int vi, int subUnit, ref double pulseWidth);
        
        /// <summary>
        /// Sets every waveform parameter in one call; arguments bind by position, so swapping
        /// frequency and startPhase here would still compile but send each value to the other
        /// native parameter.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_configureWaveform")]
        public static extern int ConfigureWaveform (int vi, int subUnit, Waveforms waveform, double amplitude, double dcOffset, double frequency, double startPhase, double dutyCycleHigh, double pulseWidth);
        
        /// <summary>
        /// The int array is handed to native code, which fills it in place; size is a separate
        /// argument, and nothing here keeps it equal to mode.Length, so the caller must pass a
        /// matching count.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getGenerationMode")]
        public static extern int GetGenerationMode (int vi, int subUnit, [In, Out] int[] mode, int size);
        
        /// <summary>
        /// [In] marks the array as input only, with size passed alongside as its count.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_setGenerationMode")]
        public static extern int SetGenerationMode (int vi, int subUnit, [In] int[] mode, int size);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_initiateGeneration")]
        public static extern int InitiateGeneration (int vi, int subUnit);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_abortGeneration")]
        public static extern int AbortGeneration (int vi, int subUnit);
        
        /// <summary>
        /// Unlike the neighbouring generation calls, this takes no subUnit; the only selection
        /// comes from the contents of the state array and size.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_startStopGeneration")]
        public static extern int StartStopGeneration (int vi, [In] int[] state, int size);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getGenerationState")]
        public static extern int GetGenerationState (int vi, int subUnit, [In, Out] int[] state, int size);
        
        /// <summary>
        /// With no CharSet given, DllImport marshals this string as ANSI, so characters outside the
        /// system code page may not survive the conversion.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_createArbitraryWaveform")]
        public static extern int CreateArbitraryWaveform (int vi, int subUnit, string sampleSource);
        
        /// <summary>
        /// These trigger and clock configuration calls take no subUnit, so they apply to the vi
        /// value as a whole rather than per subUnit.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_setInputTriggerConfig")]
        public static extern int SetInputTriggerConfig (int vi, TriggerInputSource source, TriggerInputModes trigger);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getInputTriggerConfig")]
        public static extern int GetInputTriggerConfig (int vi, ref TriggerInputSource source, ref TriggerInputModes trigger);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_setOutputTriggerConfig")]
        public static extern int SetOutputTriggerConfig (int vi, TriggerOutputModes trigger);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getOutputTriggerConfig")]
        public static extern int GetOutputTriggerConfig (int vi, ref TriggerOutputModes trigger);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_setInputTriggerEnable")]
        public static extern int SetInputTriggerEnable (int vi, int subUnit, [In] int[] trigger, int size);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getInputTriggerEnable")]
        public static extern int GetInputTriggerEnable (int vi, int subUnit, [In, Out] int[] trigger, int size);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_setOutputTriggerEnable")]
        public static extern int SetOutputTriggerEnable (int vi, int subUnit, [In] int[] trigger, int size);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getOutputTriggerEnable")]
        public static extern int GetOutputTriggerEnable (int vi, int subUnit, [In, Out] int[] trigger, int size);
        
        /// <summary>
        /// Here state is a single int passed by value rather than an array.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_generateOutputTrigger")]
        public static extern int GenerateOutputTrigger (int vi, int state);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getTriggerMonitorState")]
        public static extern int GetTriggerMonitorState (int vi, int subUnit, [In, Out] int[] state, int size);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_setClockSource")]
        public static extern int SetClockSource (int vi, ClockSource source);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getClockSource")]
        public static extern int GetClockSource (int vi, ref ClockSource source);
        
        /// <summary>
        /// Both limits come back through ref variables, and the enum's int value chooses which
        /// parameter is queried.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getParameterLimitsViUInt32")]
        public static extern int GetParameterLimitsViUInt32 (int vi, ParamDword parameter, ref int minLimit, ref int maxLimit);
        
        [DllImport(LIBRARYNAME, EntryPoint="pipxfg_getParameterLimitsViReal64")]
        public static extern int GetParameterLimitsViReal64 (int vi, ParamDouble parameter, ref double minLimit, ref double maxLimit);
    }
    
    /// <summary>
    /// Members are sent as their underlying int, so the explicit numbers are what crosses the call;
    /// renumbering a member changes what the native library receives.
    /// </summary>
    public enum Waveforms
    {
        Sine = 0,
        
        Square = 1,
        
        Triangle = 2,
        
        RampUp = 3,
        
        RampDown = 4,
        
        DC = 5,
        
        Pulse = 6,
        
        Pwm = 7,
        
        Arbitrary = 8,
    }
    
    /// <summary>
    /// A single source, numbered 0, is the only choice this enum offers to SetInputTriggerConfig.
    /// </summary>
    public enum TriggerInputSource
    {
        TrigInFront = 0,
    }
    
    /// <summary>
    /// Edge and level modes share one numbering, 0 to 3, passed as an int.
    /// </summary>
    public enum TriggerInputModes
    {
        InEdgeRising = 0,
        
        InEdgeFalling = 1,
        
        InLevelHigh = 2,
        
        InLevelLow = 3,
    }
    
    /// <summary>
    /// Numbered 0 to 6; like the other enums, the numbers rather than the names reach native code.
    /// </summary>
    public enum TriggerOutputModes
    {
        OutGenPulsePositive = 0,
        
        OutGenPulseNegative = 1,
        
        OutSoftPulsePositive = 2,
        
        OutSoftPulseNegative = 3,
        
        OutGenLevelHigh = 4,
        
        OutGenLevelLow = 5,
        
        OutSoftLevel = 6,
    }
    
    /// <summary>
    /// GenerationModes appears in no signature here; SetGenerationMode and GetGenerationMode take
    /// plain int arrays.
    /// </summary>
    public enum GenerationModes
    {
        Continuous = 0,
        
        OneShot = 1,
    }
    
    /// <summary>
    /// Passed by value to SetClockSource and returned through a ref by GetClockSource.
    /// </summary>
    public enum ClockSource
    {
        OnBoardOsc = 0,
        
        PXI = 1,
    }
    
    /// <summary>
    /// Selects which integer limit GetParameterLimitsViUInt32 reports.
    /// </summary>
    public enum ParamDword
    {
        BufferSize = 0,
    }
    
    /// <summary>
    /// Selects which double limit GetParameterLimitsViReal64 reports.
    /// </summary>
    public enum ParamDouble
    {
        Amplitude = 0,
        
        Voltage = 1,
        
        Frequency = 2,
    }
}
