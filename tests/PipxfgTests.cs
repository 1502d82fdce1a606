/*
 * Exercises the pipxfg function-generator calls on sessions opened through Pipx40Module.Init. Each
 * test opens its own session with the Open helper and closes it with Pipx40Module.Close at the
 * end. Settings are written per subunit and read back through the matching getters, so each
 * assertion checks that the library keeps what was set: waveform parameters, generation mode and
 * state, trigger routing and the clock source. The last test checks the codes returned for a bad
 * subunit, an empty array length, a session on a card of another type and a closed session.
 */
using System.Text;
using Obnotra.Pipx40.Interop;
using Obnotra.Pipxfg.Interop;
using Xunit;
using ClockSource = Obnotra.Pipxfg.Interop.ClockSource;

namespace Obnotra.Tests
{
    /// <summary>
    /// Obnotra.Pipxfg.Interop on the libpipx40_32.so stand-in: an Obnotra.Pipx40.Interop session on the function-generator card
    /// ("PXI1::13::INSTR", three function-generator subunits).
    /// </summary>
    [Collection("pipx40")]
    public class PipxfgTests
    {
        /// <summary>
        /// Opens the function-generator card and returns its session handle, passing the two
        /// numeric arguments as they stand. A non-zero return fails the calling test before any
        /// generator call is made.
        /// </summary>
        static int Open()
        {
            int vi = 0;
            Assert.Equal(0, Pipx40Module.Init("PXI1::13::INSTR", 1, 0, ref vi));
            return vi;
        }

        [Fact]
        public void ConfiguredWaveformIsReadBack()
        {
            int vi = Open();
            // The 180.0 passed here in the start-phase position is replaced by SetStartPhase on
            // the next line, which is why the read-back expects 270.0.
            Assert.Equal(0, PipxfgModule.ConfigureWaveform(vi, 2, Waveforms.Pulse, 3.0, 0.5, 50.0, 180.0, 10.0, 0.01));
            Assert.Equal(0, PipxfgModule.SetStartPhase(vi, 2, 270.0));
            Waveforms w = 0;
            double amplitude = 0, offset = 0, frequency = 0, phase = 0, duty = 0, width = 0;
            // These getters' return codes are left unchecked, unlike GetPulseWidth's; the single
            // array comparison below verifies all seven values at once.
            PipxfgModule.GetWaveform(vi, 2, ref w);
            PipxfgModule.GetAmplitude(vi, 2, ref amplitude);
            PipxfgModule.GetDcOffset(vi, 2, ref offset);
            PipxfgModule.GetFrequency(vi, 2, ref frequency);
            PipxfgModule.GetStartPhase(vi, 2, ref phase);
            PipxfgModule.GetDutyCycleHigh(vi, 2, ref duty);
            Assert.Equal(0, PipxfgModule.GetPulseWidth(vi, 2, ref width));
            Assert.Equal(new object[] { Waveforms.Pulse, 3.0, 0.5, 50.0, 270.0, 10.0, 0.01 },
                new object[] { w, amplitude, offset, frequency, phase, duty, width });
            Assert.Equal(0, Pipx40Module.Close(vi));
        }

        [Fact]
        public void GenerationRunsAndStops()
        {
            int vi = Open();
            int[] state = new int[1], mode = new int[2];
            // The mode array holds the generation mode followed by 1000, with 2 as its length. The
            // read-back shows OneShot as 1.
            Assert.Equal(0, PipxfgModule.SetGenerationMode(vi, 3, new[] { (int)GenerationModes.OneShot, 1000 }, 2));
            Assert.Equal(0, PipxfgModule.GetGenerationMode(vi, 3, mode, 2));
            Assert.Equal(new[] { 1, 1000 }, mode);
            Assert.Equal(0, PipxfgModule.SetFrequency(vi, 3, 1.0));
            Assert.Equal(0, PipxfgModule.InitiateGeneration(vi, 3));
            PipxfgModule.GetGenerationState(vi, 3, state, 1);
            Assert.Equal(1, state[0]);
            Assert.Equal(0, PipxfgModule.AbortGeneration(vi, 3));
            PipxfgModule.GetGenerationState(vi, 3, state, 1);
            Assert.Equal(0, state[0]);
            // StartStopGeneration takes one flag per subunit in order, so { 0, 0, 1 } starts only
            // subunit 3, the one whose state is read.
            Assert.Equal(0, PipxfgModule.StartStopGeneration(vi, new[] { 0, 0, 1 }, 3));
            PipxfgModule.GetGenerationState(vi, 3, state, 1);
            Assert.Equal(1, state[0]);
            // Sets every flag to 0 before the session closes, so subunit 3 is stopped again; the
            // return code is not checked.
            PipxfgModule.StartStopGeneration(vi, new[] { 0, 0, 0 }, 3);
            Assert.Equal(0, Pipx40Module.Close(vi));
        }

        [Fact]
        public void TriggersAndClockAreKept()
        {
            int vi = Open();
            TriggerInputSource source = (TriggerInputSource)2;
            TriggerInputModes inMode = 0;
            TriggerOutputModes outMode = 0;
            ClockSource clock = ClockSource.PXI;
            int[] lines = new int[3], monitor = new int[3];
            Assert.Equal(0, PipxfgModule.SetInputTriggerConfig(vi, TriggerInputSource.TrigInFront, TriggerInputModes.InLevelHigh));
            Assert.Equal(0, PipxfgModule.GetInputTriggerConfig(vi, ref source, ref inMode));
            Assert.Equal(new object[] { TriggerInputSource.TrigInFront, TriggerInputModes.InLevelHigh }, new object[] { source, inMode });
            // Sets one enable flag per line for subunit 1. GetInputTriggerEnable fills the same
            // three-element lines array, which is reused afterwards for the output enables.
            Assert.Equal(0, PipxfgModule.SetInputTriggerEnable(vi, 1, new[] { 0, 1, 1 }, 3));
            Assert.Equal(0, PipxfgModule.GetInputTriggerEnable(vi, 1, lines, 3));
            Assert.Equal(new[] { 0, 1, 1 }, lines);
            Assert.Equal(0, PipxfgModule.SetOutputTriggerConfig(vi, TriggerOutputModes.OutSoftLevel));
            Assert.Equal(0, PipxfgModule.GetOutputTriggerConfig(vi, ref outMode));
            Assert.Equal(TriggerOutputModes.OutSoftLevel, outMode);
            Assert.Equal(0, PipxfgModule.SetOutputTriggerEnable(vi, 1, new[] { 0, 0, 1 }, 3));
            Assert.Equal(0, PipxfgModule.GetOutputTriggerEnable(vi, 1, lines, 3));
            Assert.Equal(new[] { 0, 0, 1 }, lines);
            Assert.Equal(0, PipxfgModule.GenerateOutputTrigger(vi, 1));
            // With output lines { 0, 0, 1 } enabled and an output trigger generated, the monitor
            // is expected to show only the third line. The call that follows passes 0 and its
            // return is not checked.
            Assert.Equal(0, PipxfgModule.GetTriggerMonitorState(vi, 1, monitor, 3));
            Assert.Equal(new[] { 0, 0, 1 }, monitor);
            PipxfgModule.GenerateOutputTrigger(vi, 0);
            Assert.Equal(0, PipxfgModule.SetClockSource(vi, ClockSource.OnBoardOsc));
            Assert.Equal(0, PipxfgModule.GetClockSource(vi, ref clock));
            Assert.Equal(ClockSource.OnBoardOsc, clock);
            Assert.Equal(0, Pipx40Module.Close(vi));
        }

        [Fact]
        public void BadSessionsAndSubunitsGiveTheirCodesAndTexts()
        {
            int vi = Open(), switches = 0;
            StringBuilder text = new StringBuilder(256);
            Assert.Equal((int)ErrorCode.BadSub, PipxfgModule.SetAmplitude(vi, 0, 1.0));
            // A length of 0 gives BadArray even though the array passed has one element.
            Assert.Equal((int)ErrorCode.BadArray, PipxfgModule.GetGenerationState(vi, 1, new int[1], 0));
            Assert.Equal(0, Pipx40Module.Init("PXI1::1::INSTR", 0, 0, ref switches));
            // The session on "PXI1::1::INSTR" belongs to a different card, so the clock call is
            // refused with SubType rather than BadSession.
            Assert.Equal((int)ErrorCode.SubType, PipxfgModule.SetClockSource(switches, ClockSource.PXI));
            Assert.Equal(0, Pipx40Module.Close(switches));
            Assert.Equal(0, Pipx40Module.Close(vi));
            // vi is closed by now, so the same handle gives BadSession. ErrorMessage still returns
            // 0 and a non-empty text for that handle.
            Assert.Equal((int)ErrorCode.BadSession, PipxfgModule.SetAmplitude(vi, 1, 1.0));
            Assert.Equal(0, Pipx40Module.ErrorMessage(vi, (int)ErrorCode.BadSession, text));
            Assert.NotEqual("", text.ToString());
        }
    }
}
