/*
 * Calls the Pi40ivrtModule interop functions directly and checks each returned status, 0 for
 * success or an ErrorCode value, together with what lands in ref and StringBuilder arguments. Each
 * test opens a session through Open and closes it before returning. The tests cover option
 * parsing, session locking, coercion records, matrix routing, subunit words and bits, typed
 * attributes, the battery simulator and error reporting.
 */
using System.Text;
using Obnotra.Pi40ivrt.Interop;
using Xunit;

namespace Obnotra.Tests
{
    public class Pi40ivrtTests
    {
        /// <summary>
        /// A handle no test opens, so calls made with it give BadSession.
        /// </summary>
        const int UnknownVi = 987654;

        /// <summary>
        /// Every test opens the same resource, and any nonzero status stops the test before the
        /// handle is used.
        /// </summary>
        static int Open(string options)
        {
            int vi = 0;
            Assert.Equal(0, Pi40ivrtModule.InitWithOptions("PXI0::12::INSTR", 1, 1, options, ref vi));
            return vi;
        }

        [Fact]
        public void SessionWithOptionsLocksAndRecordsCoercions()
        {
            // DriverSetup swallows the rest of the option string, comma and all, which is why
            // "Model:1, Split" reads back intact.
            int vi = Open("Simulate=True, RecordCoercions=True, DriverSetup=Model:1, Split");
            short flag = 0;
            var text = new StringBuilder(256);
            var firmware = new StringBuilder(256);
            // Boolean attributes arrive as a short holding 1 for true.
            Assert.Equal(0, Pi40ivrtModule.GetAttributeViBoolean(vi, "", (int)UserOptions.Simulate, ref flag));
            Assert.Equal(1, flag);
            Assert.Equal(0, Pi40ivrtModule.GetAttributeViString(vi, "", (int)DriverInformation.DriverSetup, 256, text));
            Assert.Equal("Model:1, Split", text.ToString());
            Assert.Equal(0, Pi40ivrtModule.RevisionQuery(vi, text, firmware));
            Assert.Equal("Simulated Only", text.ToString());
            flag = 0;
            // The flag tracks lock ownership: LockSession sets it to 1 and UnlockSession sets it
            // back to 0.
            Assert.Equal(0, Pi40ivrtModule.LockSession(vi, ref flag));
            Assert.Equal(1, flag);
            Assert.Equal(0, Pi40ivrtModule.UnlockSession(vi, ref flag));
            Assert.Equal(0, flag);
            // The value 5.0004 gets coerced and recorded. Reading takes one record off, so the
            // next read yields an empty string.
            Assert.Equal(0, Pi40ivrtModule.BattSetVoltage(vi, 1, 5.0004));
            Assert.Equal(0, Pi40ivrtModule.GetNextCoercionRecord(vi, 256, text));
            Assert.Contains("5.000", text.ToString());
            Assert.Equal(0, Pi40ivrtModule.GetNextCoercionRecord(vi, 256, text));
            Assert.Equal("", text.ToString());
            Assert.Equal(0, Pi40ivrtModule.Close(vi));
            // Once a handle is closed it is gone, so a second Close answers BadSession.
            Assert.Equal((int)ErrorCode.BadSession, Pi40ivrtModule.Close(vi));
            int bad = 5;
            // The unknown option Turbo makes init fail and overwrites the handle's 5 with 0.
            Assert.Equal((int)ErrorCode.FailedInit, Pi40ivrtModule.InitWithOptions("PXI0::12::INSTR", 0, 0, "Turbo=True", ref bad));
            Assert.Equal(0, bad);
        }

        [Fact]
        public void ConnectReadAndClearPaths()
        {
            int vi = Open("");
            var path = new StringBuilder(256);
            PathCapability capability = PathCapability.PathExists;
            Assert.Equal(0, Pi40ivrtModule.Connect(vi, "R1", "C3"));
            // Paths read out from the first channel given, so C3 then R1 yields "C3-R1".
            Assert.Equal(0, Pi40ivrtModule.GetPath(vi, "C3", "R1", 256, path));
            Assert.Equal("C3-R1", path.ToString());
            Assert.Equal(0, Pi40ivrtModule.CanConnect(vi, "R1", "C3", ref capability));
            Assert.Equal(PathCapability.PathExists, capability);
            int state = 0;
            // Subunit 1 is the 4-row, 8-column matrix, and connecting R1 to C3 sets its bit 3.
            Assert.Equal(0, Pi40ivrtModule.GetOutputBit(vi, 1, 3, ref state));
            Assert.Equal(1, state);
            // Two rows meet only through a column marked as configuration channel.
            Assert.Equal(0, Pi40ivrtModule.CanConnect(vi, "R1", "R2", ref capability));
            Assert.Equal(PathCapability.PathUnsupported, capability);
            // Marking C8 as a configuration channel is what lets two rows be joined, and the route
            // then reads "R1-C8-R2".
            Assert.Equal(0, Pi40ivrtModule.SetAttributeViBoolean(vi, "C8", (int)ConfigurationAttributes.IsConfigurationChannel, 1));
            Assert.Equal(0, Pi40ivrtModule.CanConnect(vi, "R1", "R2", ref capability));
            Assert.Equal(PathCapability.PathAvailable, capability);
            Assert.Equal(0, Pi40ivrtModule.Connect(vi, "R1", "R2"));
            Assert.Equal(0, Pi40ivrtModule.GetPath(vi, "R1", "R2", 256, path));
            Assert.Equal("R1-C8-R2", path.ToString());
            Assert.Equal(0, Pi40ivrtModule.SetPath(vi, "R3-C1"));
            // R3-C1 is an explicit connection after SetPath, so Connect with the channels swapped
            // is still refused.
            Assert.Equal((int)ErrorCode.ExplicitConnectionExists, Pi40ivrtModule.Connect(vi, "C1", "R3"));
            // The path through C2 is refused because C2 was never marked as a configuration
            // channel.
            Assert.Equal((int)ErrorCode.NotAConfigurationChannel, Pi40ivrtModule.SetPath(vi, "R4-C2-R3"));
            Assert.Equal(0, Pi40ivrtModule.Disconnect(vi, "R1", "C3"));
            Assert.Equal((int)ErrorCode.NoSuchPath, Pi40ivrtModule.GetPath(vi, "R1", "C3", 256, path));
            // DisconnectAll clears the SetPath connection as well, so no path from R3 remains.
            Assert.Equal(0, Pi40ivrtModule.DisconnectAll(vi));
            Assert.Equal((int)ErrorCode.NoSuchPath, Pi40ivrtModule.GetPath(vi, "R3", "", 256, path));
            // Waits up to 1000 for the switches to settle, and IsDebounced then reports 1.
            Assert.Equal(0, Pi40ivrtModule.WaitForDebounce(vi, 1000));
            Assert.Equal(0, Pi40ivrtModule.IsDebounced(vi, ref state));
            Assert.Equal(1, state);
            // A failed call leaves the capability 0, not the caller's value.
            Assert.Equal((int)ErrorCode.BadChannel, Pi40ivrtModule.CanConnect(vi, "R1", "X9", ref capability));
            Assert.Equal((PathCapability)0, capability);
            Pi40ivrtModule.Close(vi);
        }

        [Fact]
        public void SubunitsBitsAndWords()
        {
            int vi = Open("");
            SubunitType type = SubunitType.Sw;
            int rows = 9, cols = 9, state = 0;
            Assert.Equal(0, Pi40ivrtModule.SubInfo(vi, 1, 1, ref type, ref rows, ref cols));
            Assert.Equal((SubunitType.Mat, 4, 8), (type, rows, cols));
            Assert.Equal((int)ErrorCode.BadSub, Pi40ivrtModule.SubInfo(vi, 9, 1, ref type, ref rows, ref cols));
            // A failed SubInfo zeroes the type, rows and columns rather than keeping the earlier 4
            // by 8 result.
            Assert.Equal(((SubunitType)0, 0, 0), (type, rows, cols));
            int[] words = new int[2];
            Assert.Equal(0, Pi40ivrtModule.SetOutputSub(vi, 2, new[] { 0x12345678, 0x1AB }));
            Assert.Equal(0, Pi40ivrtModule.GetOutputSub(vi, 2, words));
            // Subunit 2 is 40 bits wide, a full first word plus 8 bits of the second, so 0x1AB is
            // cut to 0xAB. Bit 35 is accepted and bit 41 is refused with BadChannel.
            Assert.Equal(new[] { 0x12345678, 0xAB }, words);
            Assert.Equal(0, Pi40ivrtModule.SetOutputBit(vi, 2, 35, 1));
            Assert.Equal(0, Pi40ivrtModule.GetOutputBit(vi, 2, 35, ref state));
            Assert.Equal(1, state);
            Assert.Equal(0, Pi40ivrtModule.GetInputSub(vi, 1, words));
            Assert.Equal(0x5678, words[0]);
            // Input bits count from 1: the low nibble of 0x5678 is binary 1000, so bit 4 reads 1.
            Assert.Equal(0, Pi40ivrtModule.GetInputBit(vi, 1, 4, ref state));
            Assert.Equal(1, state);
            // Subunit 3 answers SubType to a bit write.
            Assert.Equal((int)ErrorCode.SubType, Pi40ivrtModule.SetOutputBit(vi, 3, 1, 1));
            Assert.Equal((int)ErrorCode.BadChannel, Pi40ivrtModule.GetOutputBit(vi, 2, 41, ref state));
            Pi40ivrtModule.Close(vi);
        }

        [Fact]
        public void TypedAttributesByChannelAndId()
        {
            int vi = Open("");
            double settling = 0;
            int value = 0;
            var text = new StringBuilder(256);
            Assert.Equal(0, Pi40ivrtModule.SetAttributeViReal64(vi, "C2", (int)DeviceInformationAttributes.SettlingTime, 0.01));
            // Channel lookup ignores case, so C2 and c2 reach the same setting.
            Assert.Equal(0, Pi40ivrtModule.GetAttributeViReal64(vi, "c2", (int)DeviceInformationAttributes.SettlingTime, ref settling));
            Assert.Equal(0.01, settling);
            // SettlingTime is a per-channel attribute, and omitting the channel gives
            // MissingChannel.
            Assert.Equal((int)ErrorCode.MissingChannel, Pi40ivrtModule.GetAttributeViReal64(vi, "", (int)DeviceInformationAttributes.SettlingTime, ref settling));
            Assert.Equal(0, Pi40ivrtModule.GetAttributeViInt32(vi, "", (int)DeviceInformationAttributes.NumOfColumns, ref value));
            Assert.Equal(8, value);
            // NumOfColumns can be read but not set, so the set gives IllegalOp.
            Assert.Equal((int)ErrorCode.IllegalOp, Pi40ivrtModule.SetAttributeViInt32(vi, "", (int)DeviceInformationAttributes.NumOfColumns, 5));
            Assert.Equal((int)ErrorCode.BadAttrCode, Pi40ivrtModule.GetAttributeViInt32(vi, "C1", (int)DeviceInformationAttributes.Bandwidth, ref value));
            // CheckAttribute only validates: 7 is out of range, and the later set of 2 shows up
            // through GetMatrixSplit.
            Assert.Equal((int)ErrorCode.BadRange, Pi40ivrtModule.CheckAttributeViInt32(vi, "", (int)SpecificAttributes.InstrumentConfig, 7));
            Assert.Equal(0, Pi40ivrtModule.SetAttributeViInt32(vi, "", (int)SpecificAttributes.InstrumentConfig, 2));
            Assert.Equal(0, Pi40ivrtModule.GetMatrixSplit(vi, ref value));
            Assert.Equal(2, value);
            Assert.Equal(0, Pi40ivrtModule.GetAttributeViString(vi, "", (int)DriverInformation.SpecificDriverPrefix, 256, text));
            // The driver prefix reported here is "pi40ivrt".
            Assert.Equal("pi40ivrt", text.ToString());
            Pi40ivrtModule.Close(vi);
        }

        [Fact]
        public void BatterySimulator()
        {
            int vi = Open("");
            double volts = 0, amps = 0;
            int enabled = 0;
            short interlock = 0;
            // Voltage written to all battery subunits at once reads back on subunit 1.
            Assert.Equal(0, Pi40ivrtModule.BattSetVoltage(vi, (int)BatterySimulatorSubUnit.AllBattSubUnits, 12.5));
            Assert.Equal(0, Pi40ivrtModule.BattSetCurrent(vi, 1, 1.5));
            Assert.Equal(0, Pi40ivrtModule.BattSetEnable(vi, 1, 1));
            Assert.Equal(0, Pi40ivrtModule.BattGetVoltage(vi, 1, ref volts));
            Assert.Equal(0, Pi40ivrtModule.BattGetCurrent(vi, 1, ref amps));
            Assert.Equal(0, Pi40ivrtModule.BattGetEnable(vi, 1, ref enabled));
            Assert.Equal(0, Pi40ivrtModule.BattReadInterlockState(vi, 1, ref interlock));
            Assert.Equal((12.5, 1.5, 1, (short)1), (volts, amps, enabled, interlock));
            // 25 volts lies outside the accepted range, while 12.5 lies inside it.
            Assert.Equal((int)ErrorCode.BadVoltage, Pi40ivrtModule.BattSetVoltage(vi, 1, 25));
            // Subunit 0 does not exist among the battery subunits, so the read gives BadSub.
            Assert.Equal((int)ErrorCode.BadSub, Pi40ivrtModule.BattGetVoltage(vi, 0, ref volts));
            Pi40ivrtModule.Close(vi);
        }

        [Fact]
        public void ErrorQueryAndMessages()
        {
            int vi = Open("");
            int code = 0;
            var message = new StringBuilder(256);
            Assert.Equal((int)ErrorCode.BadSession, Pi40ivrtModule.Connect(UnknownVi, "R1", "C1"));
            // ErrorMessage needs no open session; it is called with 0 and still returns the text
            // for BadSession.
            Assert.Equal(0, Pi40ivrtModule.ErrorMessage(0, (int)ErrorCode.BadSession, message));
            Assert.Equal("Bad session.", message.ToString());
            // Channel names ignore case, so R1 and r1 are the same channel and cannot be
            // connected.
            Assert.Equal((int)ErrorCode.CannotConnectToItself, Pi40ivrtModule.Connect(vi, "R1", "r1"));
            Assert.Equal(0, Pi40ivrtModule.ErrorQuery(vi, ref code, message));
            Assert.Equal((int)ErrorCode.CannotConnectToItself, code);
            Assert.Equal("A channel cannot be connected to itself.", message.ToString());
            // The stored error is consumed by the first query, so the second one reports 0.
            Assert.Equal(0, Pi40ivrtModule.ErrorQuery(vi, ref code, message));
            Assert.Equal(0, code);
            Pi40ivrtModule.Close(vi);
        }
    }
}
