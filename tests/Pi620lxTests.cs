/*
 * Exercises the Pi620lx interop layer against a live driver: every call carries the session Sid as
 * well as the instrument handle from the shared Open helper. Besides comparing return statuses
 * with zero, Parameter and ErrorCode members, several tests use the Register helper to check
 * exactly which register bits a call changed. They also check the waveform parser, the
 * soft-trigger flags, the calibration and EEPROM fields, and the stored-error query. Each test
 * that opens a handle closes it before it ends.
 */
using System.IO;
using System.Text;
using Obnotra.Pi620lx.Interop;
using Xunit;

namespace Obnotra.Tests
{
    public class Pi620lxTests
    {
        /// <summary>
        /// Session number passed as the first argument of every driver call; another number gets
        /// INV_HANDLE and 0 gets Parameter, as the last test shows.
        /// </summary>
        const int Sid = 7;
        const int Parameter = (int)ErrorCode.PI620LX_ERROR_PARAMETER1;

        /// <summary>
        /// The array length passed as count is the capacity; the first card found is opened with
        /// both boolean flags true.
        /// </summary>
        static int Open()
        {
            int[] bus = new int[4], device = new int[4];
            int count = bus.Length, vi = 0;
            Assert.Equal(0, Pi620lxModule.FindInstruments(Sid, bus, device, ref count));
            Assert.Equal(0, Pi620lxModule.Init(Sid, "PXI" + bus[0] + "::" + device[0] + "::INSTR", true, true, ref vi));
            return vi;
        }

        /// <summary>
        /// data starts at -1 so that a value the driver never wrote cannot pass as a real register
        /// value; a nonzero status fails the assertion instead.
        /// </summary>
        static int Register(int vi, int address)
        {
            int data = -1;
            Assert.Equal(0, Pi620lxModule.ReadRegister(Sid, vi, address, ref data));
            return data;
        }

        /// <summary>
        /// Passes 0 as the handle, so the message lookup works without an open instrument, even
        /// after a Close.
        /// </summary>
        static string Message(int status)
        {
            StringBuilder text = new StringBuilder(256);
            Assert.Equal(0, Pi620lxModule.Error_message(Sid, 0, status, text));
            return text.ToString();
        }

        [Fact]
        public void FindsAndOpensACard()
        {
            int[] bus = new int[4], device = new int[4];
            int count = bus.Length, vi = 0, id = 0;
            Assert.Equal(0, Pi620lxModule.FindInstruments(Sid, bus, device, ref count));
            Assert.Equal(2, count);
            Assert.NotEqual(0, bus[0]);
            // Opens the second card found, so the returned list must hold at least two entries.
            Assert.Equal(0, Pi620lxModule.Init(Sid, "PXI" + bus[1] + "::" + device[1] + "::INSTR", false, false, ref vi));
            Assert.Equal(0, Pi620lxModule.GetCardId(Sid, vi, ref id));
            Assert.Equal(0, Pi620lxModule.Close(Sid, vi));
            // A name missing its "::INSTR" part is refused as malformed, while a well-formed name
            // for bus 99 fails with OPEN and leaves vi at 0.
            Assert.Equal((int)ErrorCode.PI620LX_ERROR_INVALID_RSCNAME, Pi620lxModule.Init(Sid, "PXI2::12", false, false, ref vi));
            Assert.Equal((int)ErrorCode.PI620LX_ERROR_OPEN, Pi620lxModule.Init(Sid, "PXI99::1::INSTR", false, false, ref vi));
            Assert.Equal(0, vi);
        }

        [Fact]
        public void GeneratesASignalAndASweep()
        {
            int vi = Open();
            Assert.Equal(0, Pi620lxModule.SetActiveChannel(Sid, vi, (int)Channels.PI620LX_CH2));
            Assert.Equal(0, Pi620lxModule.SetSignal(Sid, vi, (int)SignalShape.Square, 2.5, 90, 30));
            Assert.Equal(0, Pi620lxModule.GenerateSignal(Sid, vi, 100000, (int)SignalShape.Triangle, 50));
            Assert.Equal(0, Pi620lxModule.OutputOn(Sid, vi));
            // Register 0 reads 2 after CH2 is made the active channel.
            Assert.Equal(2, Register(vi, 0));
            // After GenerateSignal and OutputOn, the low nibble of register 32 has bits 0 and 1
            // set and the shape in bits 2-3; register 33 holds the frequency, 100000.
            Assert.Equal(1 | 2 | (int)SignalShape.Triangle << 2, Register(vi, 32) & 0xF);
            Assert.Equal(100000, Register(vi, 33));
            Assert.Equal(0, Pi620lxModule.GenerateSweepEx(Sid, vi, (int)SignalShape.Sine, 50, (int)SweepMode.Manual, 1000, 2000, 10, 0.01, false));
            // After the manual sweep, bits 4-5 of register 32 hold 2 and bit 1 stays set, while
            // bit 0 is clear; register 33 holds the start frequency, 1000.
            Assert.Equal(2 << 4 | 2, Register(vi, 32) & 0x3F);
            Assert.Equal(1000, Register(vi, 33));
            // An Auto sweep whose start and stop are both 1000 is refused, and channel number 4 is
            // refused.
            Assert.Equal(Parameter, Pi620lxModule.GenerateSweep(Sid, vi, (int)SignalShape.Sine, 50, (int)SweepMode.Auto, 1000, 1000, 10, 0.01));
            Assert.Equal(Parameter, Pi620lxModule.SetActiveChannel(Sid, vi, 4));
            Assert.Equal(0, Pi620lxModule.Close(Sid, vi));
        }

        [Fact]
        public void LoadsAnArbitraryWaveformIntoMemory()
        {
            int vi = Open();
            string file = Path.GetTempFileName();
            // Commas, spaces and newlines all separate samples; five values are written, but the
            // buffer holds 4, so the fifth, 0.25, is dropped and length is 4.
            File.WriteAllText(file, "0, 0.5\n-1 1\n0.25");
            double[] wave = new double[4];
            int length = 0;
            int[] memory = new int[4];
            Assert.Equal(0, Pi620lxModule.ReadWaveformFromFile(Sid, vi, file, wave.Length, wave, ref length));
            File.Delete(file);
            Assert.Equal(4, length);
            Assert.Equal(new[] { 0, 0.5, -1, 1 }, wave);
            Assert.Equal(0, Pi620lxModule.LoadArbitraryWaveformEx(Sid, vi, length, wave, 1000));
            Assert.Equal(0, Pi620lxModule.ReadInstrumentMemoryArray(Sid, vi, 4, memory));
            // The expected words match scaling by 32767 with halves rounded away from zero: 0.5
            // gives 16383.5 and is stored as 16384, while -1 and 1 give -32767 and 32767.
            Assert.Equal(new[] { 0, 16384, -32767, 32767 }, memory);
            // A sample of 1.5 is refused, while 1 was accepted above.
            Assert.Equal(Parameter, Pi620lxModule.LoadArbitraryWaveform(Sid, vi, 1, new[] { 1.5 }));
            Assert.Equal((int)ErrorCode.PI620LX_ERROR_OPEN, Pi620lxModule.ReadWaveformFromFile(Sid, vi, file, 4, wave, ref length));
            Assert.Equal(0, Pi620lxModule.Close(Sid, vi));
        }

        [Fact]
        public void LaunchesAndClearsSoftTriggers()
        {
            int vi = Open();
            bool enabled = false, status = true;
            Assert.Equal(0, Pi620lxModule.PrepareChannelForSoftTrigger(Sid, vi, (int)TriggerSource.Pxi3));
            // PrepareChannelForSoftTrigger writes the trigger line number into bits 12-15 of
            // register 16.
            Assert.Equal((int)TriggerSource.Pxi3, Register(vi, 16) >> 12 & 0xF);
            // enabled and status start opposite to the values expected, so the assertions only
            // pass if the driver writes both flags.
            Assert.Equal(0, Pi620lxModule.GetSoftTriggerStatus(Sid, vi, (int)TriggerSource.Pxi3, ref enabled, ref status));
            Assert.True(enabled);
            // Prepare enables the line but leaves its status false until LaunchSoftTrigger sets
            // it; ClearSoftTrigger sets status back to false.
            Assert.False(status);
            Assert.Equal(0, Pi620lxModule.LaunchSoftTrigger(Sid, vi, (int)TriggerSource.Pxi3));
            Assert.Equal(0, Pi620lxModule.GetSoftTriggerStatus(Sid, vi, (int)TriggerSource.Pxi3, ref enabled, ref status));
            Assert.True(status);
            Assert.Equal(0, Pi620lxModule.ClearSoftTrigger(Sid, vi, (int)TriggerSource.Pxi3));
            Assert.Equal(0, Pi620lxModule.GetSoftTriggerStatus(Sid, vi, (int)TriggerSource.Pxi3, ref enabled, ref status));
            Assert.False(status);
            // With both flags forced false, a launch leaves enabled and status false, so Launch
            // does not enable a disabled line.
            Assert.Equal(0, Pi620lxModule.SetSoftTriggerStatus(Sid, vi, (int)TriggerSource.Pxi3, false, false));
            Assert.Equal(0, Pi620lxModule.LaunchSoftTrigger(Sid, vi, (int)TriggerSource.Pxi3));
            Assert.Equal(0, Pi620lxModule.GetSoftTriggerStatus(Sid, vi, (int)TriggerSource.Pxi3, ref enabled, ref status));
            Assert.False(enabled);
            Assert.False(status);
            Assert.Equal(0, Pi620lxModule.Close(Sid, vi));
        }

        [Fact]
        public void StoresCalibrationAndIdentity()
        {
            int vi = Open();
            int yy = 0, mm = 0, dd = 0, id = 0, code = 0;
            double max = 0, min = 0;
            Assert.Equal(0, Pi620lxModule.WriteCalibrationDate(Sid, vi, 2025, 6, 30));
            Assert.Equal(0, Pi620lxModule.WriteCardId(Sid, vi, 4321));
            Assert.Equal(0, Pi620lxModule.SetOffsetCalCode(Sid, vi, 0x1234, 3));
            Assert.Equal(0, Pi620lxModule.SetOutputOffsetCalVoltages(Sid, vi, 4.5, -4.5));
            // Stores after all four setters, before any getter reads the values back.
            Assert.Equal(0, Pi620lxModule.StoreCalibrationData(Sid, vi));
            Assert.Equal(0, Pi620lxModule.GetCalibrationDate(Sid, vi, ref yy, ref mm, ref dd));
            Assert.Equal(new[] { 2025, 6, 30 }, new[] { yy, mm, dd });
            Assert.Equal(0, Pi620lxModule.GetCardId(Sid, vi, ref id));
            Assert.Equal(4321, id);
            // Unlike the Pi620 call, the offset 3 goes in by value here and only code is returned.
            Assert.Equal(0, Pi620lxModule.GetOffsetCalCode(Sid, vi, ref code, 3));
            Assert.Equal(0x1234, code);
            Assert.Equal(0, Pi620lxModule.GetOutputOffsetCalVoltages(Sid, vi, ref max, ref min));
            Assert.Equal(new[] { 4.5, -4.5 }, new[] { max, min });
            // Month 13 is refused.
            Assert.Equal(Parameter, Pi620lxModule.WriteCalibrationDate(Sid, vi, 2025, 13, 1));
            Assert.Equal(0, Pi620lxModule.Close(Sid, vi));
        }

        [Fact]
        public void RunsDiagnostics()
        {
            int vi = Open();
            short result = -1;
            int address = -1, got = -1, expect = -1, code = 0, data = 0;
            StringBuilder text = new StringBuilder(256), instrument = new StringBuilder(256);
            Assert.Equal(0, Pi620lxModule.Self_test(Sid, vi, ref result, text));
            Assert.NotEqual("", text.ToString());
            Assert.Equal(0, Pi620lxModule.MemoryTest(Sid, vi, ref address, ref got, ref expect));
            Assert.Equal(0, Pi620lxModule.Revision_query(Sid, vi, text, instrument));
            Assert.NotEqual("", instrument.ToString());
            // GetVersion takes neither the session nor a handle, and text.Capacity bounds how much
            // it may write into the reused builder.
            Assert.Equal(0, Pi620lxModule.GetVersion(text, text.Capacity));
            Assert.StartsWith("Pi620lx", text.ToString());
            Assert.Equal(0, Pi620lxModule.WriteEeprom(Sid, vi, 200, 0xBEEF));
            Assert.Equal(0, Pi620lxModule.ReadEeprom(Sid, vi, 200, ref data));
            Assert.Equal(0xBEEF, data);
            Assert.Equal(0, Pi620lxModule.WriteRegister(Sid, vi, 63, 0x12345678));
            Assert.Equal(0x12345678, Register(vi, 63));
            // Address 200 is usable for a write and read-back, while 256 is refused; Error_query
            // then reports that refusal once and returns 0 on the next call.
            Assert.Equal(Parameter, Pi620lxModule.ReadEeprom(Sid, vi, 256, ref data));
            Assert.Equal(0, Pi620lxModule.Error_query(Sid, vi, ref code, text));
            Assert.Equal(Parameter, code);
            Assert.Equal(Message(Parameter), text.ToString());
            Assert.Equal(0, Pi620lxModule.Error_query(Sid, vi, ref code, text));
            Assert.Equal(0, code);
            Assert.Equal(0, Pi620lxModule.Close(Sid, vi));
        }

        [Fact]
        public void UnknownHandleOrSessionGivesTheLibrarysCodeAndText()
        {
            int vi = Open(), id = 0;
            // A session other than Sid makes a valid handle unknown and gives INV_HANDLE, while
            // session 0 is refused as a bad argument.
            Assert.Equal((int)ErrorCode.PI620LX_ERROR_INV_HANDLE, Pi620lxModule.GetCardId(Sid + 1, vi, ref id));
            Assert.Equal(Parameter, Pi620lxModule.GetCardId(0, vi, ref id));
            Assert.Equal(0, Pi620lxModule.Close(Sid, vi));
            Assert.Equal((int)ErrorCode.PI620LX_ERROR_INV_HANDLE, Pi620lxModule.OutputOn(Sid, vi));
            Assert.Equal("Invalid instrument handle", Message((int)ErrorCode.PI620LX_ERROR_INV_HANDLE));
            Assert.NotEqual("", Message(Parameter));
        }
    }
}
