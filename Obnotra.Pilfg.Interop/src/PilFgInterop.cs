using System;
using System.Runtime.InteropServices;

namespace Obnotra.Pilfg.Interop
{
    /// <summary>
    /// Defines the generation clock sources available to the FGPXI instrument.
    /// </summary>
    public enum ClockSource
    {
        /// <summary>
        /// Use the onboard oscillator for clocking.
        /// </summary>
        OnBoardOsc = 0,
        /// <summary>
        /// PXI backplane clock signal.
        /// </summary>
        PXI
    }

    /// <summary>
    /// Defines the waveform generation modes available to the FGPXI instrument.
    /// </summary>
    public enum GenerationModes
    {
        /// <summary>
        /// The waveform is continuously generated.
        /// </summary>
        Continuous = 0,
        /// <summary>
        /// The number of cycles for waveform generation are specified by the user. 
        /// Once the generation block size has been reached in One Shot mode, waveform 
        /// generation is automatically aborted by the FGPXI driver.
        /// </summary>
        OneShot
    }

    /// <summary>
    /// Defines the parameters available to the FGPXI instrument with double data types.
    /// </summary>
    public enum ParamDouble
    {
        /// <summary>
        /// The amplitude parameter in Vpp.
        /// </summary>
        Amplitude = 0,
        /// <summary>
        /// The voltage parameter.
        /// </summary>
        Voltage,
        /// <summary>
        /// The frequency parameter.
        /// </summary>
        Frequency
    }

    /// <summary>
    /// Defines the parameters available to the FGPXI instrument with 32 bit integer data types.
    /// </summary>
    public enum ParamDword
    {
        /// <summary>
        /// The buffer size parameter.
        /// </summary>
        BufferSize = 0
    }

    /// <summary>
    /// Input Trigger modes
    /// </summary>
    public enum TriggerInputModes
    {
        /// <summary>
        /// Rising edge of input trigger.
        /// </summary>
        InEdgeRising = 0,
        /// <summary>
        /// Falling edge of input trigger.
        /// </summary>
        InEdgeFalling,
        /// <summary>
        /// Input trigger level is high.
        /// </summary>
        InLevelHigh,
        /// <summary>
        /// Input trigger level is low.
        /// </summary>
        InLevelLow
    }

    /// <summary>
    /// Input Trigger sources.
    /// </summary>
    public enum TriggerInputSource
    {
        /// <summary>
        /// Front panel BNC connector.
        /// </summary>
        TrigInFront = 0

    }

    /// <summary>
    /// Output Trigger modes
    /// </summary>
    public enum TriggerOutputModes
    {
        /// <summary>
        /// Trigger driver will output a TTL high on a generation manager trigger.
        /// </summary>
        OutGenPulsePositive = 0,
        /// <summary>
        /// Trigger driver will output a TTL low on a generation manager trigger.
        /// </summary>
        OutGenPulseNegative,
        /// <summary>
        /// Trigger driver will output a TTL high when trigger driver receives a PILFGTRIGSOFTWARE_OUT trigger.
        /// </summary>
        OutSoftPulsePositive,
        /// <summary>
        /// Trigger driver will output a TTL low when trigger driver receives a PILFGTRIGSOFTWARE_OUT trigger.
        /// </summary>
        OutSoftPulseNegative,
        /// <summary>
        /// Trigger driver high wil go high and stay high until the generation completes.
        /// </summary>
        OutGenLevelHigh,
        /// <summary>
        /// Trigger driver low wil go low and stay low until the generation completes.
        /// </summary>
        OutGenLevelLow,
        /// <summary>
        /// Trigger driver will update its output value on PILFGTRIGSOFTWARE_OUT trigger events sent by the application program.
        /// </summary>
        OutSoftLevel
    }

    /// <summary>
    /// Defines the waveforms available to the FGPXI instrument.
    /// </summary>
    public enum Waveforms
    {
        /// <summary>
        /// Create a sine wave signal.
        /// </summary>
        Sine = 0,
        /// <summary>
        /// Create a square wave signal.
        /// </summary>
        Square,
        /// <summary>
        /// Create a triangle wave signal.
        /// </summary>
        Triangle,
        /// <summary>
        /// Create a ramp up signal.
        /// </summary>
        RampUp,
        /// <summary>
        /// Create a ramp down signal.
        /// </summary>
        RampDown,
        /// <summary>
        /// Create a fixed DC value signal.
        /// </summary>
        DC,
        /// <summary>
        /// Create a pulse train signal.
        /// </summary>
        Pulse,
        /// <summary>
        /// Create a PWM signal.
        /// </summary>
        Pwm,
        /// <summary>
        /// Create an arbitrary signal.
        /// </summary>
        Arbitrary
    };

    /// <summary>
    /// PilfgAPI function wrappers
    /// </summary>
    public sealed class PilfgModule
    {
        /// <summary>
        /// The DLL that will be loaded at runtime to call the native functions.
        /// </summary>
        private const string LIBRARYNAME = "pilpxi.dll";

        /// <summary>
        /// Prefix for PilfgAPI functions.
        /// </summary>
        private const string FUNCPREFIX = "PILFG_";

        /// <summary>	
        /// This call specifies the amplitude for the references lo and hi.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetAmplitude")]
        public static extern int SetAmplitude(int CardNum, int SubNum, double Amplitude);

        /// <summary>	
        /// This call gets the amplitude for the references lo and hi.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetAmplitude")]
        public static extern int GetAmplitude(int CardNum, int SubNum, ref double Amplitude);

        /// <summary>	
        /// This call specifies the offset value in counts of output bits.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetDcOffset")]
        public static extern int SetDcOffset(int CardNum, int SubNum, double DcOffset);

        /// <summary>	
        /// This call gets the offset value in counts of output bits.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetDcOffset")]
        public static extern int GetDcOffset(int CardNum, int SubNum, ref double DcOffset);

        /// <summary>	
        /// This call specifies the frequency of the waveform to be generated.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetFrequency")]
        public static extern int SetFrequency(int CardNum, int SubNum, double Frequency);

        /// <summary>	
        /// This call gets the frequency of the waveform to be generated.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetFrequency")]
        public static extern int GetFrequency(int CardNum, int SubNum, ref double Frequency);

        /// <summary>	
        /// This call specifies the starting phase value of the waveform to be generated.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetStartPhase")]
        public static extern int SetStartPhase(int CardNum, int SubNum, double StartPhase);

        /// <summary>	
        /// This call gets the starting phase value of the waveform to be generated.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetStartPhase")]
        public static extern int GetStartPhase(int CardNum, int SubNum, ref double StartPhase);

        /// <summary>	
        /// This call specifies the duty cycle high period of the waveform to be generated.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetDutyCycleHigh")]
        public static extern int SetDutyCycleHigh(int CardNum, int SubNum, double DutyCycleHigh);

        /// <summary>	
        /// This call gets the duty cycle high period of the waveform to be generated.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetDutyCycleHigh")]
        public static extern int GetDutyCycleHigh(int CardNum, int SubNum, ref double DutyCycleHigh);

        /// <summary>	
        /// This call specifies the type of waveform to be generated.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetWaveform")]
        public static extern int SetWaveform(int CardNum, int SubNum, Waveforms Waveform);

        /// <summary>	
        /// This call gets the type of waveform to be generated.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetWaveform")]
        public static extern int GetWaveform(int CardNum, int SubNum, ref Waveforms Waveform);

        /// <summary>	
        /// This call specifies the pulse width of the PWM to be generated.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetPulseWidth")]
        public static extern int SetPulseWidth(int CardNum, int SubNum, double PulseWidth);

        /// <summary>	
        /// This call gets the pulse width of the PWM to be generated.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetPulseWidth")]
        public static extern int GetPulseWidth(int CardNum, int SubNum, ref double PulseWidth);

        /// <summary>	
        /// This helper call specifies all attributes of the waveform to be generated.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ConfigureWaveform")]
        public static extern int ConfigureWaveform(int CardNum, int SubNum,
            Waveforms Waveform, double Amplitude, double DcOffset,
            double Frequency, double StartPhase, double DutyCycleHigh,
            double PulseWidth);

        /// <summary>	
        /// This call returns the generation mode for the device.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetGenerationMode")]
        public static extern int GetGenerationMode(int CardNum, int SubNum, [In, Out] int[] Mode, int Size);

        /// <summary>	
        /// This call specifies the generation mode for the device.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetGenerationMode")]
        public static extern int SetGenerationMode(int CardNum, int SubNum, [In] int[] Mode, int Size);

        /// <summary>	
        /// This call starts the waveform generation.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "InitiateGeneration")]
        public static extern int InitiateGeneration(int CardNum, int SubNum);

        /// <summary>	
        /// This call aborts the waveform generation.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "AbortGeneration")]
        public static extern int AbortGeneration(int CardNum, int SubNum);

        /// <summary>	
        /// This call starts or stops waveform generation on the card.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "StartStopGeneration")]
        public static extern int StartStopGeneration(int CardNum, [In, Out] int[] State, int Size);

        /// <summary>	
        /// This call returns the state of waveform generation.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetGenerationState")]
        public static extern int GetGenerationState(int CardNum, int SubNum, [In, Out] int[] State, int Size);

        /// <summary>	
        /// This call validates and stores the custom waveform data.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "CreateArbitraryWaveform")]
        public static extern int CreateArbitraryWaveform(int CardNum, int SubNum, string SampleSource);

        /// <summary>	
        /// This call sets the input trigger configuration for the card.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetInputTriggerConfig")]
        public static extern int SetInputTriggerConfig(int CardNum, TriggerInputSource Source, TriggerInputModes Trigger);

        /// <summary>	
        /// This call returns the input trigger configuration for the card.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetInputTriggerConfig")]
        public static extern int GetInputTriggerConfig(int CardNum, ref TriggerInputSource Source, ref TriggerInputModes Trigger);

        /// <summary>	
        /// This call sets the output trigger configuration for the card.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetOutputTriggerConfig")]
        public static extern int SetOutputTriggerConfig(int CardNum, TriggerOutputModes Trigger);

        /// <summary>	
        /// This call returns the output trigger configuration for the card.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetOutputTriggerConfig")]
        public static extern int GetOutputTriggerConfig(int CardNum, ref TriggerOutputModes Trigger);

        /// <summary>	
        /// This call sets the input trigger routing for the FG card.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetInputTriggerEnable")]
        public static extern int SetInputTriggerEnable(int CardNum, int SubNum, [In] int[] Trigger, int size);

        /// <summary>	
        /// This call returns the input trigger routing for the FG card.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetInputTriggerEnable")]
        public static extern int GetInputTriggerEnable(int CardNum, int SubNum, [In, Out] int[] Trigger, int size);

        /// <summary>	
        /// This call sets the output trigger routing for the FG card.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetOutputTriggerEnable")]
        public static extern int SetOutputTriggerEnable(int CardNum, int SubNum, [In] int[] Trigger, int size);

        /// <summary>	
        /// This call returns the output trigger routing for the FG card.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetOutputTriggerEnable")]
        public static extern int GetOutputTriggerEnable(int CardNum, int SubNum, [In, Out] int[] Trigger, int size);

        /// <summary>	
        /// This call generates an output trigger with a specific state.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GenerateOutputTrigger")]
        public static extern int GenerateOutputTrigger(int CardNum, int State);

        /// <summary>	
        /// This call gets the value of the hardware trigger input lines.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetTriggerMonitorState")]
        public static extern int GetTriggerMonitorState(int CardNum, int SubNum, [In, Out] int[] State, int Size);

        /// <summary>	
        /// This call chooses the clock source for a card.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetClockSource")]
        public static extern int SetClockSource(int CardNum, ClockSource Source);

        /// <summary>	
        /// This call retrieves the current clock source of a card.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetClockSource")]
        public static extern int GetClockSource(int CardNum, ref ClockSource Source);

        /// <summary>
        /// This call gets the minimum and maximum values of the specified DWORD parameter.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetParameterLimitsDWORD")]
        public static extern int GetParameterLimitsDWORD(int CardNum, ParamDword Parameter, ref Int32 MinLimit, ref Int32 MaxLimit);

        /// <summary>
        /// This call gets the minimum and maximum values of the specified DOUBLE parameter.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetParameterLimitsDOUBLE")]
        public static extern int GetParameterLimitsDOUBLE(int CardNum, ParamDouble Parameter, ref double MinLimit, ref double MaxLimit);
    }
}
