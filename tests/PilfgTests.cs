/*
 * Tests the card-number-based function-generator calls of PilfgModule on a card opened through
 * PilpxiModule. Each test calls Open, which opens the card at bus 1, slot 13 and checks that
 * subunit 1 is a function generator. Dispose closes every opened card after each test. The tests
 * set waveform parameters, generation mode and state, triggers and clock, and read them back. They
 * also check that the card's reported parameter limits bound the generation buffer size and the DC
 * offset. Finally they check the error codes for a bad subunit, a bad waveform, a card of another
 * subunit type and a closed card.
 */
using System;
using System.Text;
using Obnotra.Pilfg.Interop;
using Obnotra.Pilpxi.Interop;
using Xunit;
using ClockSource = Obnotra.Pilfg.Interop.ClockSource;

namespace Obnotra.Tests
{
    /// <summary>
    /// Obnotra.Pilfg.Interop on the libpilpxi.so stand-in: the function-generator card (bus 1, slot 13, three
    /// function-generator subunits) opened with Obnotra.Pilpxi.Interop's calls.
    /// </summary>
    [Collection("pilpxi")]
    public class PilfgTests : IDisposable
    {
        // The cards a test opened are closed, so the chassis of another test finds them free.
        public void Dispose()
        {
            PilpxiModule.CloseCards();
        }

        /// <summary>
        /// Returns the card number that PilfgModule calls take; any nonzero result from opening or
        /// SubInfo, or a subunit type other than FunctionGenerator, fails the calling test here.
        /// </summary>
        static int Open()
        {
            int card = 0, rows = 0, cols = 0;
            SubunitType type = 0;
            Assert.Equal(0, PilpxiModule.OpenSpecifiedCard(1, 13, ref card));
            Assert.Equal(0, PilpxiModule.SubInfo(card, 1, 1, ref type, ref rows, ref cols));
            Assert.Equal(SubunitType.FunctionGenerator, type);
            return card;
        }

        [Fact]
        public void ConfiguredWaveformIsReadBack()
        {
            int card = Open();
            // Subunit 3, with arguments in the order of the expected array below; the following
            // SetDcOffset replaces the offset 1.0 with -2.0, so the later setting wins.
            Assert.Equal(0, PilfgModule.ConfigureWaveform(card, 3, Waveforms.Square, 5.0, 1.0, 100.0, 45.0, 30.0, 0.002));
            Assert.Equal(0, PilfgModule.SetDcOffset(card, 3, -2.0));
            Waveforms w = 0;
            double amplitude = 0, offset = 0, frequency = 0, phase = 0, duty = 0, width = 0;
            // Only the last getter's return code is checked; the final array comparison still
            // catches any getter that left its zero start value.
            PilfgModule.GetWaveform(card, 3, ref w);
            PilfgModule.GetAmplitude(card, 3, ref amplitude);
            PilfgModule.GetDcOffset(card, 3, ref offset);
            PilfgModule.GetFrequency(card, 3, ref frequency);
            PilfgModule.GetStartPhase(card, 3, ref phase);
            PilfgModule.GetDutyCycleHigh(card, 3, ref duty);
            Assert.Equal(0, PilfgModule.GetPulseWidth(card, 3, ref width));
            Assert.Equal(new object[] { Waveforms.Square, 5.0, -2.0, 100.0, 45.0, 30.0, 0.002 },
                new object[] { w, amplitude, offset, frequency, phase, duty, width });
        }

        [Fact]
        public void GenerationRunsAndStops()
        {
            int card = Open();
            // The mode buffer has two slots and its size 2 is passed to GetGenerationMode,
            // although only one value was set; only the first is checked.
            int[] state = new int[1], mode = new int[2];
            Assert.Equal(0, PilfgModule.SetGenerationMode(card, 1, new[] { (int)GenerationModes.Continuous }, 1));
            Assert.Equal(0, PilfgModule.GetGenerationMode(card, 1, mode, 2));
            Assert.Equal((int)GenerationModes.Continuous, mode[0]);
            Assert.Equal(0, PilfgModule.InitiateGeneration(card, 1));
            PilfgModule.GetGenerationState(card, 1, state, 1);
            Assert.Equal(1, state[0]);
            Assert.Equal(0, PilfgModule.AbortGeneration(card, 1));
            PilfgModule.GetGenerationState(card, 1, state, 1);
            Assert.Equal(0, state[0]);
            // One flag per subunit for all three subunits: {1, 0, 0} starts subunit 1 and leaves 2
            // and 3 stopped.
            Assert.Equal(0, PilfgModule.StartStopGeneration(card, new[] { 1, 0, 0 }, 3));
            Assert.Equal(0, PilfgModule.GetGenerationState(card, 1, state, 1));
            Assert.Equal(1, state[0]);
            // Stops subunit 1 again with a single flag, without checking the result, before
            // Dispose closes the card.
            PilfgModule.StartStopGeneration(card, new[] { 0 }, 1);
        }

        [Fact]
        public void TriggersAndClockAreKept()
        {
            int card = Open();
            // Starts at 3, not TrigInFront, so the comparison proves GetInputTriggerConfig wrote
            // the source.
            TriggerInputSource source = (TriggerInputSource)3;
            TriggerInputModes inMode = 0;
            TriggerOutputModes outMode = 0;
            ClockSource clock = 0;
            // Two entries per enable array here, and the count 2 is passed with each.
            int[] lines = new int[2], monitor = new int[2];
            Assert.Equal(0, PilfgModule.SetInputTriggerConfig(card, TriggerInputSource.TrigInFront, TriggerInputModes.InEdgeFalling));
            Assert.Equal(0, PilfgModule.GetInputTriggerConfig(card, ref source, ref inMode));
            Assert.Equal(new object[] { TriggerInputSource.TrigInFront, TriggerInputModes.InEdgeFalling }, new object[] { source, inMode });
            Assert.Equal(0, PilfgModule.SetInputTriggerEnable(card, 2, new[] { 1, 0 }, 2));
            Assert.Equal(0, PilfgModule.GetInputTriggerEnable(card, 2, lines, 2));
            Assert.Equal(new[] { 1, 0 }, lines);
            Assert.Equal(0, PilfgModule.SetOutputTriggerConfig(card, TriggerOutputModes.OutGenLevelHigh));
            Assert.Equal(0, PilfgModule.GetOutputTriggerConfig(card, ref outMode));
            Assert.Equal(TriggerOutputModes.OutGenLevelHigh, outMode);
            Assert.Equal(0, PilfgModule.SetOutputTriggerEnable(card, 2, new[] { 0, 1 }, 2));
            Assert.Equal(0, PilfgModule.GetOutputTriggerEnable(card, 2, lines, 2));
            Assert.Equal(new[] { 0, 1 }, lines);
            // With the output mode OutGenLevelHigh a software output trigger is refused; instead,
            // once subunit 2 is generating, the monitor shows its enabled output line {0, 1}.
            Assert.Equal((int)ErrorCode.IllegalOp, PilfgModule.GenerateOutputTrigger(card, 1));
            PilfgModule.InitiateGeneration(card, 2);
            Assert.Equal(0, PilfgModule.GetTriggerMonitorState(card, 2, monitor, 2));
            Assert.Equal(new[] { 0, 1 }, monitor);
            // Stops subunit 2 again so the card is idle before the clock settings are checked.
            PilfgModule.AbortGeneration(card, 2);
            Assert.Equal(0, PilfgModule.SetClockSource(card, ClockSource.PXI));
            Assert.Equal(0, PilfgModule.GetClockSource(card, ref clock));
            Assert.Equal(ClockSource.PXI, clock);
        }

        [Fact]
        public void ParameterLimitsBoundTheSettings()
        {
            int card = Open(), min = 0, max = 0;
            double low = 0, high = 0;
            // The second mode value is max + 1, one past the BufferSize limit, and is rejected
            // with BadRange, so that value is checked against these limits.
            Assert.Equal(0, PilfgModule.GetParameterLimitsDWORD(card, ParamDword.BufferSize, ref min, ref max));
            Assert.Equal((int)ErrorCode.BadRange, PilfgModule.SetGenerationMode(card, 1, new[] { (int)GenerationModes.OneShot, max + 1 }, 2));
            // The lowest allowed voltage itself is accepted as a DC offset, while 0.5 below it is
            // rejected with BadVoltage, so the lower bound is inclusive.
            Assert.Equal(0, PilfgModule.GetParameterLimitsDOUBLE(card, ParamDouble.Voltage, ref low, ref high));
            Assert.Equal(0, PilfgModule.SetDcOffset(card, 1, low));
            Assert.Equal((int)ErrorCode.BadVoltage, PilfgModule.SetDcOffset(card, 1, low - 0.5));
        }

        [Fact]
        public void BadCardsAndSubunitsGiveTheirCodesAndTexts()
        {
            int card = Open(), switches = 0;
            StringBuilder text = new StringBuilder(256);
            // Subunit 4 lies past the card's three function-generator subunits, so BadSub is
            // returned.
            Assert.Equal((int)ErrorCode.BadSub, PilfgModule.SetFrequency(card, 4, 10.0));
            // A waveform value of 9 is rejected with BadMode.
            Assert.Equal((int)ErrorCode.BadMode, PilfgModule.SetWaveform(card, 1, (Waveforms)9));
            // The card at bus 1, slot 1 gives SubType to a function-generator call, so its subunit
            // 1 is of another type.
            Assert.Equal(0, PilpxiModule.OpenSpecifiedCard(1, 1, ref switches));
            Assert.Equal((int)ErrorCode.SubType, PilfgModule.SetFrequency(switches, 1, 10.0));
            // Once closed, the same card number gives NoCard.
            Assert.Equal(0, PilpxiModule.CloseSpecifiedCard(card));
            Assert.Equal((int)ErrorCode.NoCard, PilfgModule.SetFrequency(card, 1, 10.0));
            // The message for NoCard is written into the StringBuilder and is not empty.
            Assert.Equal(0, PilpxiModule.ErrorMessage((int)ErrorCode.NoCard, text));
            Assert.NotEqual("", text.ToString());
        }
    }
}
