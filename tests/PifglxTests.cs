/*
 * Exercises the session-based function-generator calls of PifglxModule, where every call takes a
 * session id and card number and returns 0 on success or an error code. Each test uses its own
 * session id (21, 22, 24 or 26) and sets state with Set or Configure calls, then reads it back
 * through the matching Get calls. The error test covers an invalid session, a bad subunit, a
 * missing card and an undersized message buffer. It also checks that a later successful call
 * clears the session's error flag.
 */
using System.Text;
using Obnotra.Picmlx.Interop;
using Obnotra.Pifglx.Interop;
using LXIErrorCode = Obnotra.Piplx.Interop.LXIErrorCode;
using Xunit;

namespace Obnotra.Tests
{
    public class PifglxTests
    {
        /// <summary>
        /// Card number passed to every call; the error test uses 99 as a card number that gives
        /// NoCard.
        /// </summary>
        const int Card = 1;

        [Fact]
        public void ConfiguredWaveformIsReadBack()
        {
            int sid = 21;
            // Arguments after the waveform are amplitude, offset, frequency, start phase, duty
            // cycle and pulse width, in the order of the expected array below; the following
            // SetFrequency replaces 2000 with 5000, so the read-back shows the later setting wins.
            Assert.Equal(0, PifglxModule.ConfigureWaveform(sid, Card, 2, Waveforms.Pwm, 4.0, -1.5, 2000.0, 90.0, 25.0, 0.0001));
            Assert.Equal(0, PifglxModule.SetFrequency(sid, Card, 2, 5000.0));
            // Starts at Sine, not Pwm, so reading Pwm proves GetWaveform wrote the value.
            Waveforms w = Waveforms.Sine;
            double amplitude = 0, offset = 0, frequency = 0, phase = 0, duty = 0, width = 0;
            Assert.Equal(0, PifglxModule.GetWaveform(sid, Card, 2, ref w));
            Assert.Equal(0, PifglxModule.GetAmplitude(sid, Card, 2, ref amplitude));
            Assert.Equal(0, PifglxModule.GetDcOffset(sid, Card, 2, ref offset));
            Assert.Equal(0, PifglxModule.GetFrequency(sid, Card, 2, ref frequency));
            Assert.Equal(0, PifglxModule.GetStartPhase(sid, Card, 2, ref phase));
            Assert.Equal(0, PifglxModule.GetDutyCycleHigh(sid, Card, 2, ref duty));
            Assert.Equal(0, PifglxModule.GetPulseWidth(sid, Card, 2, ref width));
            // Object arrays are compared element by element with Equals on the boxed values, so
            // each double must match exactly, not within a tolerance.
            Assert.Equal(new object[] { Waveforms.Pwm, 4.0, -1.5, 5000.0, 90.0, 25.0, 0.0001 },
                new object[] { w, amplitude, offset, frequency, phase, duty, width });
        }

        [Fact]
        public void GenerationRunsAndStops()
        {
            int sid = 22;
            // The mode array carries two values, Continuous and 1, and its count 2 is passed with
            // it; state has one slot, matching the count 1 given to GetGenerationState.
            int[] state = new int[1], mode = { (int)GenerationModes.Continuous, 1 };
            Assert.Equal(0, PifglxModule.SetGenerationMode(sid, Card, 1, mode, 2));
            Assert.Equal(0, PifglxModule.InitiateGeneration(sid, Card, 1));
            Assert.Equal(0, PifglxModule.GetGenerationState(sid, Card, 1, state, 1));
            // 1 means the subunit is generating after InitiateGeneration; after AbortGeneration it
            // reads 0.
            Assert.Equal(1, state[0]);
            Assert.Equal(0, PifglxModule.AbortGeneration(sid, Card, 1));
            // Only the state is checked here, not the return code.
            PifglxModule.GetGenerationState(sid, Card, 1, state, 1);
            Assert.Equal(0, state[0]);

            // One flag per subunit starting at subunit 1, so {0, 1} starts subunit 2, whose state
            // then reads 1; {0, 0} stops it again.
            Assert.Equal(0, PifglxModule.StartStopGeneration(sid, Card, new[] { 0, 1 }, 2));
            PifglxModule.GetGenerationState(sid, Card, 2, state, 1);
            Assert.Equal(1, state[0]);
            Assert.Equal(0, PifglxModule.StartStopGeneration(sid, Card, new[] { 0, 0 }, 2));
            PifglxModule.GetGenerationState(sid, Card, 2, state, 1);
            Assert.Equal(0, state[0]);
        }

        [Fact]
        public void TriggersAndClockAreKeptAndDriveTheLines()
        {
            int sid = 24;
            // Starts at 5, a source the test never sets, so equality afterwards proves the getter
            // wrote it.
            TriggerInputSource source = (TriggerInputSource)5;
            TriggerInputModes inMode = 0;
            TriggerOutputModes outMode = 0;
            ClockSource clock = 0;
            int[] lines = new int[4], monitor = new int[4];
            Assert.Equal(0, PifglxModule.SetInputTriggerConfig(sid, Card, TriggerInputSource.TrigInFront, TriggerInputModes.InLevelLow));
            Assert.Equal(0, PifglxModule.GetInputTriggerConfig(sid, Card, ref source, ref inMode));
            Assert.Equal(TriggerInputSource.TrigInFront, source);
            Assert.Equal(TriggerInputModes.InLevelLow, inMode);
            // Four enable flags, one per trigger line; for subunit 1 only the third line is
            // enabled.
            Assert.Equal(0, PifglxModule.SetInputTriggerEnable(sid, Card, 1, new[] { 0, 0, 1, 0 }, 4));
            Assert.Equal(0, PifglxModule.GetInputTriggerEnable(sid, Card, 1, lines, 4));
            Assert.Equal(new[] { 0, 0, 1, 0 }, lines);

            // Before the output trigger mode is OutSoftLevel, a software output trigger is refused
            // with IllegalOp; the same call succeeds once that mode is set and subunit 2 has an
            // enabled output line.
            Assert.Equal((int)LXIErrorCode.IllegalOp, PifglxModule.GenerateOutputTrigger(sid, Card, 1));
            Assert.Equal(0, PifglxModule.SetOutputTriggerConfig(sid, Card, TriggerOutputModes.OutSoftLevel));
            Assert.Equal(0, PifglxModule.GetOutputTriggerConfig(sid, Card, ref outMode));
            Assert.Equal(TriggerOutputModes.OutSoftLevel, outMode);
            Assert.Equal(0, PifglxModule.SetOutputTriggerEnable(sid, Card, 2, new[] { 0, 1, 0, 0 }, 4));
            Assert.Equal(0, PifglxModule.GetOutputTriggerEnable(sid, Card, 2, lines, 4));
            Assert.Equal(new[] { 0, 1, 0, 0 }, lines);
            Assert.Equal(0, PifglxModule.GenerateOutputTrigger(sid, Card, 1));
            // The monitor for subunit 1 reads {0, 1, 0, 0}, the same pattern enabled for subunit
            // 2's output, after the software trigger.
            Assert.Equal(0, PifglxModule.GetTriggerMonitorState(sid, Card, 1, monitor, 4));
            Assert.Equal(new[] { 0, 1, 0, 0 }, monitor);

            Assert.Equal(0, PifglxModule.SetClockSource(sid, Card, ClockSource.PXI));
            Assert.Equal(0, PifglxModule.GetClockSource(sid, Card, ref clock));
            Assert.Equal(ClockSource.PXI, clock);
        }

        [Fact]
        public void ErrorsGiveCodesAndTexts()
        {
            int sid = 26, code = -1;
            StringBuilder text = new StringBuilder(256);
            // Session 0 is rejected with CliInvalidSession, and IsError(0) then reports an error
            // for that session.
            Assert.Equal((int)PicmlxErrorCode.CliInvalidSession, PifglxModule.SetAmplitude(0, Card, 1, 1.0));
            Assert.True(PifglxModule.IsError(0));
            // The StringBuilder's capacity of 256 is passed as the buffer size the message may
            // fill.
            Assert.Equal(0, PifglxModule.ErrorCodeToMessage((int)PicmlxErrorCode.CliInvalidSession, text, text.Capacity));
            Assert.Equal("Invalid session.", text.ToString());

            // Subunit 4 is out of range for this card, giving BadSub, which becomes the last error
            // of session 26.
            Assert.Equal((int)LXIErrorCode.BadSub, PifglxModule.SetAmplitude(sid, Card, 4, 1.0));
            Assert.True(PifglxModule.IsError(sid));
            Assert.Equal(0, PifglxModule.GetLastErrorCode(sid, ref code));
            Assert.Equal((int)LXIErrorCode.BadSub, code);
            Assert.Equal(0, PifglxModule.GetLastErrorMessage(sid, text, text.Capacity));
            Assert.Equal("Illegal subunit number for this card.", text.ToString());
            // The NoCard error replaces BadSub as the last error; asking for its message with a
            // 4-character buffer gives BufferUndersize.
            Assert.Equal((int)LXIErrorCode.NoCard, PifglxModule.SetClockSource(sid, 99, ClockSource.PXI));
            Assert.Equal((int)LXIErrorCode.BufferUndersize, PifglxModule.GetLastErrorMessage(sid, text, 4));
            // A successful call clears the session's error flag, so IsError turns false.
            Assert.Equal(0, PifglxModule.SetAmplitude(sid, Card, 1, 1.0));
            Assert.False(PifglxModule.IsError(sid));
            // -5 is not a known error code, so no message is produced and SrvInvalidErrorCode is
            // returned.
            Assert.Equal((int)PicmlxErrorCode.SrvInvalidErrorCode, PifglxModule.ErrorCodeToMessage(-5, text, text.Capacity));
        }
    }
}
