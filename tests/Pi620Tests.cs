/*
 * Exercises the Pi620 interop layer against a live driver: each test opens an instrument through
 * the shared Open helper, makes a chain of calls and checks each returned status. Tests compare
 * against zero for success, against Parameter for refused arguments, and against ErrorCode members
 * for resource and handle faults. Some tests then read state back, such as waveform memory,
 * trigger flags and calibration fields, to confirm what an earlier call stored. Every test that
 * opens a handle closes it at the end, and Message turns a status into its library text for
 * comparison with ErrorQuery.
 */
using System.IO;
using System.Text;
using Obnotra.Pi620.Interop;
using Xunit;

namespace Obnotra.Tests
{
    public class Pi620Tests
    {
        /// <summary>
        /// Status the driver returns when it refuses an argument; each test compares a rejected
        /// call against this value rather than against an ErrorCode member.
        /// </summary>
        const int Parameter = -521983;

        /// <summary>
        /// The driver reads count as the capacity of bus and device and overwrites it. The first
        /// match is turned into a "PXI&lt;bus&gt;::&lt;device&gt;::INSTR" resource name and opened
        /// with both flags set to 1, and the handle is returned for the caller to close.
        /// </summary>
        static int Open()
        {
            int[] bus = new int[4], device = new int[4];
            int count = bus.Length, vi = 0;
            Assert.Equal(0, Pi620Module.FindInstruments(bus, device, ref count));
            Assert.Equal(0, Pi620Module.Init("PXI" + bus[0] + "::" + device[0] + "::INSTR", 1, 1, ref vi));
            return vi;
        }

        /// <summary>
        /// Passes 0 as the handle, so looking up text for a status needs no open instrument;
        /// UnknownHandleGivesTheLibrarysCodeAndText relies on this after its handle is closed.
        /// </summary>
        static string Message(int status)
        {
            StringBuilder text = new StringBuilder(256);
            Assert.Equal(0, Pi620Module.ErrorMessage(0, status, text));
            return text.ToString();
        }

        [Fact]
        public void FindsAndOpensACard()
        {
            int[] bus = new int[1], device = new int[1];
            int count = 1, vi = 0, id = 0;
            Assert.Equal(0, Pi620Module.FindInstruments(bus, device, ref count));
            // Only one slot is offered, yet count comes back as 2, so count reports how many cards
            // were found, not how many entries were written; callers must not index past their own
            // array length.
            Assert.Equal(2, count);
            // A lower-case resource name is accepted, so the prefix and suffix are matched
            // regardless of case.
            Assert.Equal(0, Pi620Module.Init("pxi" + bus[0] + "::" + device[0] + "::instr", 0, 0, ref vi));
            Assert.Equal(0, Pi620Module.GetCardId(vi, ref id));
            Assert.Equal(0, Pi620Module.Close(vi));
            // A non-PXI prefix is refused as a malformed name, while a well-formed name with no
            // card behind it fails with Open and leaves vi at 0.
            Assert.Equal((int)ErrorCode.InvalidRscname, Pi620Module.Init("GPIB0::1::INSTR", 0, 0, ref vi));
            Assert.Equal((int)ErrorCode.Open, Pi620Module.Init("PXI1::1::INSTR", 0, 0, ref vi));
            Assert.Equal(0, vi);
        }

        [Fact]
        public void GeneratesASignalAndASweep()
        {
            int vi = Open();
            Assert.Equal(0, Pi620Module.SetActiveChannel(vi, 3));
            Assert.Equal(0, Pi620Module.SetSignal(vi, SignalShape.Square, 2.5, 90, 30));
            Assert.Equal(0, Pi620Module.SetAttenuation(vi, 6));
            Assert.Equal(0, Pi620Module.GenerateSignal(vi, 100000, SignalShape.Triangle, 50));
            Assert.Equal(0, Pi620Module.OutputOn(vi));
            // The sweep is set up after OutputOn, and SyncChannels comes before OutputOff, all on
            // the channel chosen by SetActiveChannel.
            Assert.Equal(0, Pi620Module.GenerateSweep(vi, SignalShape.Sine, 50, SweepMode.Saw, 1000, 2000, 10, 0.01));
            Assert.Equal(0, Pi620Module.SyncChannels(vi));
            Assert.Equal(0, Pi620Module.OutputOff(vi));
            // The same sweep with the eighth argument raised from 10 to 2000 and the Triangle mode
            // is refused; a frequency of 0 is refused as well.
            Assert.Equal(Parameter, Pi620Module.GenerateSweep(vi, SignalShape.Sine, 50, SweepMode.Triangle, 1000, 2000, 2000, 0.01));
            Assert.Equal(Parameter, Pi620Module.GenerateSignal(vi, 0, SignalShape.Sine, 50));
            Assert.Equal(0, Pi620Module.Close(vi));
        }

        [Fact]
        public void TypedWrappersPassTheEnumNumbers()
        {
            int vi = Open();
            Assert.Equal(0, Pi620Module.GenerateSweepEx(vi, SignalShape.Square, 20, SweepMode.Triangle, 5000, 100, 50, 0.1, InstrumentMode.Configure));
            Assert.Equal(0, Pi620Module.GenerateSignalEx(vi, 5000, SignalShape.Square, 20, 180, InstrumentMode.Generate));
            Assert.Equal(0, Pi620Module.SetClockMode(vi, ClockMode.SingleSweep, 100, 200, 1, 0.5));
            // SingleSweep with 100 and 200 is accepted, but TriangleSweep with equal bounds of 100
            // and 100 is refused.
            Assert.Equal(Parameter, Pi620Module.SetClockMode(vi, ClockMode.TriangleSweep, 100, 100, 1, 0.5));
            Assert.Equal(0, Pi620Module.SetInstrumentMode(vi, InstrumentMode.Generate));
            Assert.Equal(0, Pi620Module.SetOutputOffsetVoltage(vi, 0.5, DCOffsetConnection.Connect));
            Assert.Equal(0, Pi620Module.SetFSKSource(vi, FSKSource.PxiStar));
            Assert.Equal(0, Pi620Module.SetTriggerMode(vi, TriggerSource.PxiStar, TriggerMode.Cont));
            // Casting FSKSource.PxiStar to TriggerSource carries its number rather than its name,
            // and that number is refused as a trigger source; the raw shape value 3 is refused the
            // same way.
            Assert.Equal(Parameter, Pi620Module.SetTriggerMode(vi, (TriggerSource)FSKSource.PxiStar, TriggerMode.Cont));
            Assert.Equal(Parameter, Pi620Module.SetSignal(vi, (SignalShape)3, 1, 0, 50));
            Assert.Equal(0, Pi620Module.Close(vi));
        }

        [Fact]
        public void LoadsAnArbitraryWaveformIntoMemory()
        {
            int vi = Open();
            string file = Path.GetTempFileName();
            // Semicolon-separated samples; the buffer has room for 8, and length comes back as 3,
            // the count actually parsed.
            File.WriteAllText(file, "0.5;-0.5;1");
            double[] wave = new double[8];
            int length = 0;
            int[] memory = new int[3];
            Assert.Equal(0, Pi620Module.ReadWaveformFromFile(vi, file, wave.Length, wave, ref length));
            File.Delete(file);
            Assert.Equal(3, length);
            Assert.Equal(0, Pi620Module.LoadArbitraryWaveform(vi, length, wave));
            Assert.Equal(0, Pi620Module.ReadInstrumentMemoryArray(vi, 3, memory));
            // The expected words match scaling each sample by 32767 with halves rounded away from
            // zero: 0.5 gives 16383.5 and is stored as 16384, -0.5 gives -16384, and 1 gives
            // 32767.
            Assert.Equal(new[] { 16384, -16384, 32767 }, memory);
            Assert.Equal(0, Pi620Module.LoadArbitraryWaveformEx(vi, 3, wave, 250));
            // The Ex variant accepts 250 as its last argument and refuses 0.
            Assert.Equal(Parameter, Pi620Module.LoadArbitraryWaveformEx(vi, 3, wave, 0));
            // The temporary file was deleted above, so reading it again fails with Open.
            Assert.Equal((int)ErrorCode.Open, Pi620Module.ReadWaveformFromFile(vi, file, 8, wave, ref length));
            Assert.Equal(0, Pi620Module.Close(vi));
        }

        [Fact]
        public void LaunchesAndClearsSoftTriggers()
        {
            int vi = Open();
            short enabled = 0, status = 0;
            Assert.Equal(0, Pi620Module.PrepareChannelForSoftTrigger(vi, (int)TriggerSource.Pxi7));
            Assert.Equal(0, Pi620Module.LaunchSoftTrigger(vi, (int)TriggerSource.Pxi7));
            Assert.Equal(0, Pi620Module.GetSoftTriggerStatus(vi, (int)TriggerSource.Pxi7, ref enabled, ref status));
            // After Prepare and Launch, both the enabled flag and the status flag read 1.
            Assert.Equal(new short[] { 1, 1 }, new[] { enabled, status });
            Assert.Equal(0, Pi620Module.ClearSoftTrigger(vi, (int)TriggerSource.Pxi7));
            Assert.Equal(0, Pi620Module.SetSoftTriggerStatus(vi, (int)TriggerSource.Pxi7, 0, 0));
            // Once the line is cleared and both flags are set to 0, launching again leaves enabled
            // and status at 0, so Launch does not re-enable a disabled line.
            Assert.Equal(0, Pi620Module.LaunchSoftTrigger(vi, (int)TriggerSource.Pxi7));
            Assert.Equal(0, Pi620Module.GetSoftTriggerStatus(vi, (int)TriggerSource.Pxi7, ref enabled, ref status));
            Assert.Equal(new short[] { 0, 0 }, new[] { enabled, status });
            Assert.Equal(Parameter, Pi620Module.LaunchSoftTrigger(vi, 10));
            Assert.Equal(0, Pi620Module.Close(vi));
        }

        [Fact]
        public void StoresCalibrationAndIdentity()
        {
            int vi = Open();
            int year = 0, month = 0, day = 0, code = 0, offset = 5;
            double max = 0, min = 0;
            Assert.Equal(0, Pi620Module.WriteCalibrationDate(vi, 2026, 2, 28));
            Assert.Equal(0, Pi620Module.SetOffsetCalCode(vi, 0x7777, 5));
            Assert.Equal(0, Pi620Module.SetRangeLimitVoltages(vi, 7.5, -2.5));
            // StoreCalibrationData is called after the three setters and before any getter reads
            // the stored values back.
            Assert.Equal(0, Pi620Module.StoreCalibrationData(vi));
            Assert.Equal(0, Pi620Module.GetCalibrationDate(vi, ref year, ref month, ref day));
            Assert.Equal(new[] { 2026, 2, 28 }, new[] { year, month, day });
            // offset is passed by reference starting at 5; only the returned code is checked.
            Assert.Equal(0, Pi620Module.GetOffsetCalCode(vi, ref code, ref offset));
            Assert.Equal(0x7777, code);
            Assert.Equal(0, Pi620Module.GetRangeLimitVoltages(vi, ref max, ref min));
            Assert.Equal(new[] { 7.5, -2.5 }, new[] { max, min });
            // A maximum below the minimum is refused.
            Assert.Equal(Parameter, Pi620Module.SetRangeLimitVoltages(vi, -1, 1));
            Assert.Equal(0, Pi620Module.Close(vi));
        }

        [Fact]
        public void RunsDiagnostics()
        {
            int vi = Open();
            short result = -1;
            int address = -1, got = -1, expect = -1, code = 0;
            StringBuilder text = new StringBuilder(256), instrument = new StringBuilder(256);
            Assert.Equal(0, Pi620Module.SelfTest(vi, ref result, text));
            Assert.Equal(0, Pi620Module.MemoryTest(vi, ref address, ref got, ref expect));
            Assert.Equal(0, Pi620Module.RevisionQuery(vi, text, instrument));
            Assert.StartsWith("pi620", text.ToString());
            Assert.Equal(Parameter, Pi620Module.SetAMMode(vi, 2));
            // The Parameter status from the refused SetAMMode call is reported by the first
            // ErrorQuery, with text matching ErrorMessage for that code.
            Assert.Equal(0, Pi620Module.ErrorQuery(vi, ref code, text));
            Assert.Equal(Parameter, code);
            Assert.Equal(Message(Parameter), text.ToString());
            // A second ErrorQuery returns 0, so the query clears the stored error once it has been
            // read.
            Assert.Equal(0, Pi620Module.ErrorQuery(vi, ref code, text));
            Assert.Equal(0, code);
            Assert.Equal(0, Pi620Module.Close(vi));
        }

        [Fact]
        public void UnknownHandleGivesTheLibrarysCodeAndText()
        {
            int vi = Open();
            Assert.Equal(0, Pi620Module.Close(vi));
            // Once closed, the handle is unknown: later calls, including a second Close, return
            // InvHandle.
            Assert.Equal((int)ErrorCode.InvHandle, Pi620Module.SetActiveChannel(vi, 1));
            Assert.Equal((int)ErrorCode.InvHandle, Pi620Module.Close(vi));
            Assert.Equal("Invalid instrument handle", Message((int)ErrorCode.InvHandle));
        }
    }
}
