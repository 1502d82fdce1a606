/*
 * Exercises the PiplxModule interop wrappers against cards on bus 1, checking both the return
 * codes and the values written back through ref parameters, arrays and StringBuilder buffers. Each
 * test opens and clears its cards through Open, then works through one area: session and card
 * discovery, switching and masks, calibration and simulated sources, typed attributes, DIO pattern
 * files, and per-session error state. Calls after Open share the fixed session S, so the last
 * error and ClearAll reach every card on it. The Collection attribute keeps these tests from
 * running in parallel with each other.
 */
using System.IO;
using System.Text;
using Obnotra.Piplx.Interop;
using Xunit;

namespace Obnotra.Tests
{
    /// <summary>
    /// Obnotra.Piplx.Interop on the libpiplx_w32.so stand-in, with a session id as the picmlx stand-in hands out (cards
    /// on bus 1: slot 1 switches/inputs, 2 matrices, 3 resistors, 4 attenuator, 6 PSU and power
    /// source, 7 battery simulator, 8 voltage source, 9 DIO).
    /// </summary>
    [Collection("piplx")]
    public class PiplxModuleTests
    {
        /// <summary>
        /// Fixed session handle used by every call except the Init and Close pair in the first
        /// test, so all tests share one error slot and one set of open cards.
        /// </summary>
        const int S = 7;

        /// <summary>
        /// Opens the card in the given slot on bus 1 and clears it, so each test starts from reset
        /// outputs; a nonzero return from either call fails the test at once.
        /// </summary>
        static int Open(int slot)
        {
            int card = 0;
            Assert.Equal(0, PiplxModule.OpenSpecifiedCard(S, 1, slot, ref card));
            Assert.Equal(0, PiplxModule.ClearCard(S, card));
            return card;
        }

        [Fact]
        public void SessionOpensDescribesAndClosesCards()
        {
            // Init hands out its own session and card, which are separate from S and are closed
            // again before the S calls below.
            int session = 0, card = 0, free = 0, bus = 0, slot = 0, ins = 0, outs = 0;
            Assert.Equal(0, PiplxModule.Init("PXI1::4::INSTR", "", AccessTypesEnum.Exclusive, ref session, ref card, 1000));
            Assert.True(session > 0);
            Assert.Equal(0, PiplxModule.CardLoc(session, card, ref bus, ref slot));
            // The location matches the resource string passed to Init: bus 1, slot 4.
            Assert.Equal(new[] { 1, 4 }, new[] { bus, slot });
            Assert.Equal(0, PiplxModule.Close(session, card));
            Assert.Equal(0, PiplxModule.CountFreeCards(S, ref free));
            // Both arrays are sized from the free count, so FindFreeCards fills at most that many
            // entries; if no card were free, buses[0] would throw IndexOutOfRangeException.
            int[] buses = new int[free], slots = new int[free];
            Assert.Equal(0, PiplxModule.FindFreeCards(S, free, buses, slots));
            // Builds the resource name from the first free card, e.g. bus 1 and slot 3 give
            // "PXI1::3::INSTR".
            Assert.Equal(0, PiplxModule.OpenCardByResource("PXI" + buses[0] + "::" + slots[0] + "::INSTR", S, ref card));
            StringBuilder text = new StringBuilder(64);
            // A 4-character capacity is too small for the identity string, so the call reports
            // BufferUndersize instead of truncating; the retry with the full capacity of 64
            // succeeds.
            Assert.Equal((int)LXIErrorCode.BufferUndersize, PiplxModule.CardId(S, card, text, 4));
            Assert.Equal(0, PiplxModule.CardId(S, card, text.Clear(), text.Capacity));
            // The identity text is checked only for having exactly three comma-separated fields.
            Assert.Equal(3, text.ToString().Split(',').Length);
            Assert.Equal(0, PiplxModule.EnumerateSubs(S, card, ref ins, ref outs));
            Assert.True(outs > 0);
            SubunitType type = 0;
            int rows = 0, cols = 0, value = 0;
            Assert.Equal(0, PiplxModule.SubInfo(S, card, 1, 1, ref type, ref rows, ref cols));
            Assert.Equal(0, PiplxModule.SubType(S, card, 1, 1, text.Clear(), text.Capacity));
            Assert.Equal(0, PiplxModule.SubAttribute(S, card, 1, 1, AttrCode.ChannelSubswitches, ref value));
            Assert.Equal(0, PiplxModule.SettleTime(S, card, 1, ref value));
            Assert.Equal(0, PiplxModule.ClosureLimit(S, card, 1, ref value));
            Assert.Equal(0, PiplxModule.Status(S, card));
            Assert.Equal(0, PiplxModule.GetStatusMessage(S, card, text.Clear(), text.Capacity));
            Assert.Equal("OK", text.ToString());
            Assert.Equal(0, PiplxModule.Diagnostic(S, card, text.Clear(), text.Capacity));
            Assert.Equal(0, PiplxModule.CloseSpecifiedCard(S, card));
            // Once the card is closed, Status on the same handle returns the NoCard code, and the
            // next call turns that code into the text "No card".
            Assert.Equal((int)CardStatus.NoCard, PiplxModule.Status(S, card));
            Assert.Equal(0, PiplxModule.StatusCodeToMessage((int)CardStatus.NoCard, text.Clear(), text.Capacity));
            Assert.Equal("No card", text.ToString());
        }

        [Fact]
        public void SwitchingMasksAndInputsWork()
        {
            int card = Open(1), matrix = Open(2), state = 0, word = 0;
            short bit = 0;
            Assert.Equal(0, PiplxModule.WriteSub(S, card, 1, new[] { 0x0101 }, 1));
            int[] data = new int[1];
            // ViewSub reads back the output pattern written on the line above.
            Assert.Equal(0, PiplxModule.ViewSub(S, card, 1, data, 1));
            Assert.Equal(0x0101, data[0]);
            // The same one-word buffer is rejected for the matrix sub-unit with BadArray.
            Assert.Equal((int)LXIErrorCode.BadArray, PiplxModule.ViewSub(S, matrix, 1, data, 1));
            // Bits are numbered from 1, so bit 2 is 0x0002 and the pattern becomes 0x0101 | 0x0002
            // = 0x0103.
            Assert.Equal(0, PiplxModule.OpBit(S, card, 1, 2, 1));
            Assert.Equal(0, PiplxModule.ViewBit(S, card, 1, 2, ref bit));
            Assert.Equal(1, bit);
            Assert.Equal(0, PiplxModule.ReadSub(S, card, 1, ref word));
            Assert.Equal(0x0103, word);
            // Reading the inputs of slot 1 returns the same 0x0103 that was written to the
            // outputs.
            Assert.Equal(0, PiplxModule.ReadInputSub(S, card, 1, data, 1));
            Assert.Equal(0x0103, data[0]);
            // Bit 9 is 0x0100, which is set in 0x0103, so the bit reads 1.
            Assert.Equal(0, PiplxModule.ReadBit(S, card, 1, 9, ref bit));
            Assert.Equal(1, bit);
            Assert.Equal(0, PiplxModule.OpSwitch(S, card, 1, SwitchFunction.Channel, 1, 4, 1, SwitchAction.ActClose, ref state));
            Assert.Equal(1, state);
            Assert.Equal(0, PiplxModule.OpCrosspoint(S, matrix, 1, 8, 16, 1));
            Assert.Equal(0, PiplxModule.ViewCrosspoint(S, matrix, 1, 8, 16, ref bit));
            Assert.Equal(1, bit);
            Assert.Equal(0, PiplxModule.MaskCrosspoint(S, matrix, 1, 8, 15, 1));
            Assert.Equal(0, PiplxModule.ViewMaskCrosspoint(S, matrix, 1, 8, 15, ref bit));
            Assert.Equal(1, bit);
            // Crosspoint (8, 15) was masked two lines above, so operating it fails with
            // OutputMasked; ClearMask then removes every mask on the matrix sub-unit.
            Assert.Equal((int)LXIErrorCode.OutputMasked, PiplxModule.OpCrosspoint(S, matrix, 1, 8, 15, 1));
            Assert.Equal(0, PiplxModule.ClearMask(S, matrix, 1));
            Assert.Equal(0, PiplxModule.MaskBit(S, card, 1, 16, 1));
            Assert.Equal(0, PiplxModule.ViewMaskBit(S, card, 1, 16, ref bit));
            Assert.Equal(1, bit);
            Assert.Equal(0, PiplxModule.ViewMask(S, card, 1, data, 1));
            // Masking bit 16 sets 0x8000 in the mask word, following the same 1-based numbering as
            // OpBit.
            Assert.Equal(0x8000, data[0]);
            // Writing a zero word clears the bit-16 mask set above.
            Assert.Equal(0, PiplxModule.WriteMask(S, card, 1, new[] { 0 }, 1));
            Assert.Equal(0, PiplxModule.ClearSub(S, card, 1));
            // ClearAll works on the whole session, not on one card.
            Assert.Equal(0, PiplxModule.ClearAll(S));
            // The operation count is only required to be positive after the switching calls above.
            Assert.Equal(0, PiplxModule.CardOpsCount(S, card, ref word));
            Assert.True(word > 0);
        }

        [Fact]
        public void CalibrationAndSimulationSubunitsKeepTheirValues()
        {
            // Opens five cards at once, one for each kind of calibrated or simulated sub-unit.
            int res = Open(3), atten = Open(4), psu = Open(6), batt = Open(7), vs = Open(8), value = 0, year = 0, day = 0, interval = 0, steps = 0, precision = 0;
            Assert.Equal(0, PiplxModule.WriteCal(S, res, 1, 0, 5));
            Assert.Equal(0, PiplxModule.ReadCal(S, res, 1, 0, ref value));
            Assert.Equal(5, value);
            double[] back = new double[2];
            // Stores two user calibration values starting at index 0; the read on the next line
            // must return them in the same order.
            Assert.Equal(0, PiplxModule.WriteCalFP(S, res, 1, CalibrationStore.User, 0, 2, new[] { 100.0, 200.0 }));
            Assert.Equal(0, PiplxModule.ReadCalFP(S, res, 1, CalibrationStore.User, 0, 2, back));
            Assert.Equal(new[] { 100.0, 200.0 }, back);
            // The value 30 passed here is read back as the interval; the year and day outputs are
            // not checked.
            Assert.Equal(0, PiplxModule.WriteCalDate(S, res, 1, CalibrationStore.User, 30));
            Assert.Equal(0, PiplxModule.ReadCalDate(S, res, 1, CalibrationStore.User, ref year, ref day, ref interval));
            Assert.Equal(30, interval);
            // Selecting calibration point 1 makes the resistance read as the second stored value,
            // 200.0, not the first, 100.0.
            Assert.Equal(0, PiplxModule.SetCalPoint(S, res, 1, 1));
            double r = 0, min = 0, max = 0, d = 0, v = 0, i = 0;
            Assert.Equal(0, PiplxModule.ResGetResistance(S, res, 1, ref r));
            Assert.Equal(200.0, r);
            Assert.Equal(0, PiplxModule.ResSetResistance(S, res, 1, 0, 12345.67));
            Assert.Equal(0, PiplxModule.ResGetResistance(S, res, 1, ref r));
            // The comparison is made to 6 decimal places, so any rounding of the set value must
            // stay below that.
            Assert.Equal(12345.67, r, 6);
            ResCapability rcaps = 0;
            // The same variable d receives five of the outputs; only max is checked, and it must
            // be 1e6.
            Assert.Equal(0, PiplxModule.ResInfo(S, res, 1, ref min, ref max, ref d, ref d, ref d, ref d, ref d, ref rcaps));
            Assert.Equal(1e6, max);
            SubunitType type = 0;
            float step = 0, db = 0;
            Assert.Equal(0, PiplxModule.AttenInfo(S, atten, 1, ref type, ref steps, ref step));
            Assert.Equal(SubunitType.Attenuator, type);
            Assert.Equal(0, PiplxModule.AttenSetAttenuation(S, atten, 1, 7f));
            Assert.Equal(0, PiplxModule.AttenGetAttenuation(S, atten, 1, ref db));
            Assert.Equal(7f, db);
            // Pad 2 reports a value of 2 dB.
            Assert.Equal(0, PiplxModule.AttenPadValue(S, atten, 1, 2, ref db));
            Assert.Equal(2f, db);
            Assert.Equal(0, PiplxModule.AttenType(S, atten, 1, new StringBuilder(128), 128));
            PSUCapability pcaps = 0;
            Assert.Equal(0, PiplxModule.PsuInfo(S, psu, 1, ref type, ref v, ref i, ref precision, ref pcaps));
            Assert.Equal(SubunitType.PowerSupply, type);
            Assert.Equal(0, PiplxModule.PsuSetVoltage(S, psu, 1, 24.0));
            Assert.Equal(0, PiplxModule.PsuGetVoltage(S, psu, 1, ref v));
            Assert.Equal(24.0, v);
            Assert.Equal(0, PiplxModule.PsuEnable(S, psu, 1, 1));
            Assert.Equal(0, PiplxModule.PsuType(S, psu, 1, new StringBuilder(64), 64));
            Assert.Equal(0, PiplxModule.BattSetVoltage(S, batt, 1, 9.0));
            Assert.Equal(0, PiplxModule.BattGetVoltage(S, batt, 1, ref v));
            Assert.Equal(9.0, v);
            Assert.Equal(0, PiplxModule.BattSetCurrent(S, batt, 1, 0.25));
            Assert.Equal(0, PiplxModule.BattGetCurrent(S, batt, 1, ref i));
            Assert.Equal(0.25, i);
            // Here sub-unit 0 is used with the value 3, and the same value is read back.
            Assert.Equal(0, PiplxModule.BattSetEnable(S, batt, 0, 3));
            Assert.Equal(0, PiplxModule.BattGetEnable(S, batt, 0, ref value));
            Assert.Equal(3, value);
            short interlock = 0;
            // The interlock state of the battery card reads 1.
            Assert.Equal(0, PiplxModule.BattReadInterlockState(S, batt, 1, ref interlock));
            Assert.Equal(1, interlock);
            Assert.Equal(0, PiplxModule.VsourceSetRange(S, vs, 1, 0.02));
            Assert.Equal(0, PiplxModule.VsourceGetRange(S, vs, 1, ref v));
            Assert.Equal(0.02, v);
            // With the range set to 0.02, a 1.0 V request fails with BadVoltage, while the 0.01 V
            // request on the next line is inside the range and reads back exactly.
            Assert.Equal((int)LXIErrorCode.BadVoltage, PiplxModule.VsourceSetVoltage(S, vs, 1, 1.0));
            Assert.Equal(0, PiplxModule.VsourceSetVoltage(S, vs, 1, 0.01));
            Assert.Equal(0, PiplxModule.VsourceGetVoltage(S, vs, 1, ref v));
            Assert.Equal(0.01, v);
            Assert.Equal(0, PiplxModule.VsourceSetEnable(S, vs, 1, 1));
            Assert.Equal(0, PiplxModule.VsourceGetEnable(S, vs, 1, ref value));
            Assert.Equal(1, value);
        }

        [Fact]
        public void TypedAttributesUseTheGivenLengths()
        {
            int psu = Open(6), range = 0;
            double current = 0;
            bool slewing = false;
            // Each SetAttribute and GetAttribute pair picks its overload from the value's C# type,
            // so double, bool, bool[] and byte each pass a different length.
            Assert.Equal(0, PiplxModule.SetAttribute(S, psu, 2, true, AttributeCodesEnum.CurrentMiliamps, 12.5));
            Assert.Equal(0, PiplxModule.GetAttribute(S, psu, 2, true, AttributeCodesEnum.CurrentMiliamps, ref current));
            Assert.Equal(12.5, current);
            Assert.Equal(0, PiplxModule.SetAttribute(S, psu, 2, true, AttributeCodesEnum.IsSlew, true));
            Assert.Equal(0, PiplxModule.GetAttribute(S, psu, 2, true, AttributeCodesEnum.IsSlew, ref slewing));
            Assert.True(slewing);
            // The array starts as true, so reading false below proves the element was overwritten.
            bool[] slewings = { true };
            Assert.Equal(0, PiplxModule.SetAttribute(S, psu, 2, true, AttributeCodesEnum.IsSlew, new[] { false }));
            Assert.Equal(0, PiplxModule.GetAttribute(S, psu, 2, true, AttributeCodesEnum.IsSlew, ref slewings));
            Assert.False(slewings[0]);
            byte slew = 0;
            Assert.Equal(0, PiplxModule.SetAttribute(S, psu, 2, true, AttributeCodesEnum.SlewRate, (byte)200));
            Assert.Equal(0, PiplxModule.GetAttribute(S, psu, 2, true, AttributeCodesEnum.SlewRate, ref slew));
            Assert.Equal(200, slew);
            // The sensor count read here sizes the temperature array; a count of zero would make
            // temperatures[range - 1] throw.
            Assert.Equal(0, PiplxModule.GetAttribute(S, psu, 0, true, AttributeCodesEnum.TemperatureSensorCount, ref range));
            double[] temperatures = new double[range];
            Assert.Equal(0, PiplxModule.GetAttribute(S, psu, 0, true, AttributeCodesEnum.TsTemperaturesCelsius, ref temperatures));
            Assert.True(temperatures[range - 1] > 0);
            StringBuilder dump = new StringBuilder(200);
            // The dump goes into a buffer with a capacity of 200 and must start with "PSUDC" and
            // hold no NUL characters.
            Assert.Equal(0, PiplxModule.GetAttribute(S, psu, 1, true, AttributeCodesEnum.DataDump, ref dump));
            Assert.StartsWith("PSUDC", dump.ToString());
            Assert.Equal(-1, dump.ToString().IndexOf('\0'));
            short small = 0;
            // A short is too small for the current value, so the call fails with BufferUndersize
            // instead of writing a partial value.
            Assert.Equal((int)LXIErrorCode.BufferUndersize, PiplxModule.GetAttribute(S, psu, 2, true, AttributeCodesEnum.CurrentMiliamps, ref small));
        }

        [Fact]
        public void DioPatternFilesAreSavedValidatedAndLoaded()
        {
            // disabled starts at 1, so reading 0 below shows that the call wrote it.
            int card = Open(9), dir = 0, disabled = 1, pattern = 0;
            // GetTempFileName creates an empty file, which the finally block deletes even when an
            // assertion fails.
            string file = Path.GetTempFileName();
            try
            {
                Assert.Equal(0, PiplxModule.DioPortReEnable(S, card, 1));
                Assert.Equal(0, PiplxModule.DioSetPortDirection(S, card, 1, 1));
                Assert.Equal(0, PiplxModule.DioGetPortDirection(S, card, 1, ref dir));
                Assert.Equal(1, dir);
                Assert.Equal(0, PiplxModule.DioSetChannelDirection(S, card, 1, 3, 0));
                Assert.Equal(0, PiplxModule.DioGetChannelDirection(S, card, 1, 3, ref dir));
                Assert.Equal(0, dir);
                Assert.Equal(0, PiplxModule.DioCheckPortDisabled(S, card, 1, ref disabled));
                Assert.Equal(0, disabled);
                // Sets pattern 0xA5 at offset 2 with positions 0 to 3 before saving, so the file
                // holds a known pattern.
                Assert.Equal(0, PiplxModule.SetAttribute(S, card, 1, true, AttributeCodesEnum.DioPatternOffset, 2));
                Assert.Equal(0, PiplxModule.SetAttribute(S, card, 1, true, AttributeCodesEnum.DioPattern, 0xA5));
                Assert.Equal(0, PiplxModule.SetAttribute(S, card, 1, true, AttributeCodesEnum.DioStartPosition, 0));
                Assert.Equal(0, PiplxModule.SetAttribute(S, card, 1, true, AttributeCodesEnum.DioEndPosition, 3));
                Assert.Equal(0, PiplxModule.DioUploadPatterFile(S, card, file));
                Assert.Equal(0, PiplxModule.SetAttribute(S, card, 1, true, AttributeCodesEnum.DioValidatePatternFile, file));
                StringBuilder result = new StringBuilder(128);
                Assert.Equal(0, PiplxModule.DioGetPatternFileValidationResult(S, card, result, result.Capacity));
                // The pattern is zeroed before loading the file, so reading 0xA5 afterwards shows
                // it came from the file.
                Assert.Equal(0, PiplxModule.SetAttribute(S, card, 1, true, AttributeCodesEnum.DioPattern, 0));
                Assert.Equal(0, PiplxModule.DioDownloadPatterFile(S, card, file));
                Assert.Equal(0, PiplxModule.GetAttribute(S, card, 1, true, AttributeCodesEnum.DioPattern, ref pattern));
                Assert.Equal(0xA5, pattern);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ErrorsAreKeptPerSessionWithTheirTexts()
        {
            // The outputs start at 5, so the zero checks below show that a failed call resets its
            // outputs.
            int card = Open(1), code = 0, rows = 5, cols = 5, state = 5;
            SubunitType type = SubunitType.Matrix;
            // The card has no sub-unit 42, so SubInfo returns BadSub and sets the type, rows and
            // columns to 0.
            Assert.Equal((int)LXIErrorCode.BadSub, PiplxModule.SubInfo(S, card, 42, 1, ref type, ref rows, ref cols));
            Assert.Equal(new[] { 0, 0, 0 }, new[] { (int)type, rows, cols });
            // After the failure IsError returns 1 and the last error code stays BadSub until a
            // successful call.
            Assert.Equal(1, PiplxModule.IsError(S));
            Assert.Equal(0, PiplxModule.GetLastErrorCode(S, ref code));
            Assert.Equal((int)LXIErrorCode.BadSub, code);
            StringBuilder text = new StringBuilder(256);
            Assert.Equal(0, PiplxModule.GetLastErrorMessage(S, text, text.Capacity));
            Assert.Contains("Sub-unit", text.ToString());
            Assert.Equal((int)LXIErrorCode.BadSub, PiplxModule.OpSwitch(S, card, 42, SwitchFunction.Channel, 1, 1, 1, SwitchAction.ActClose, ref state));
            Assert.Equal(0, state);
            int steps = 5, precision = 5, year = 5, day = 5, interval = 5;
            float step = 5;
            double v = 5, i = 5, d = 5;
            PSUCapability pcaps = PSUCapability.OutputSense;
            ResCapability rcaps = ResCapability.Ref;
            type = SubunitType.Matrix;
            // Sub-unit 1 of the slot 1 card is not an attenuator, PSU or resistor, so each Info
            // call returns SubType and zeroes all of its outputs, including the capability flags.
            Assert.Equal((int)LXIErrorCode.SubType, PiplxModule.AttenInfo(S, card, 1, ref type, ref steps, ref step));
            Assert.Equal(new object[] { 0, 0, 0f }, new object[] { (int)type, steps, step });
            Assert.Equal((int)LXIErrorCode.SubType, PiplxModule.PsuInfo(S, card, 1, ref type, ref v, ref i, ref precision, ref pcaps));
            Assert.Equal(new object[] { 0.0, 0.0, 0, 0 }, new object[] { v, i, precision, (int)pcaps });
            Assert.Equal((int)LXIErrorCode.SubType, PiplxModule.ResInfo(S, card, 1, ref v, ref i, ref d, ref d, ref d, ref d, ref d, ref rcaps));
            Assert.Equal(new object[] { 0.0, 0.0, 0 }, new object[] { v, d, (int)rcaps });
            Assert.Equal((int)LXIErrorCode.BadSub, PiplxModule.ReadCalDate(S, card, 42, CalibrationStore.User, ref year, ref day, ref interval));
            Assert.Equal(new[] { 0, 0, 0 }, new[] { year, day, interval });
            // A successful ClearSub resets the session's error state, so IsError then returns 0.
            Assert.Equal(0, PiplxModule.ClearSub(S, card, 1));
            Assert.Equal(0, PiplxModule.IsError(S));
            // Session 0 is rejected with the Piplx InvalidSession code, which comes from a
            // different enum than the LXI codes above.
            Assert.Equal((int)PiplxErrorCode.InvalidSession, PiplxModule.ClearCard(0, card));
            Assert.True(PiplxModule.Version(S) - 5160000 > 435);
            // The session-free GetVersion must agree with Version on S.
            Assert.Equal(PiplxModule.GetVersion(), PiplxModule.Version(S));
            // SetMode returns the previous mode, so the inner call sets NoWait and returns the old
            // mode, and the outer call restores that mode and returns NoWait.
            Assert.Equal(DriverMode.NoWait, PiplxModule.SetMode(S, PiplxModule.SetMode(S, DriverMode.NoWait)));
            Assert.Equal(0, PiplxModule.ErrorCodeToMessage((int)PiplxErrorCode.InvalidSession, text.Clear(), text.Capacity));
            Assert.Equal("Invalid session", text.ToString());
        }
    }
}
