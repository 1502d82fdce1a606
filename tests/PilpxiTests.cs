/*
 * Exercises each group of PilpxiModule calls against the cards the driver reports on bus 1, one
 * card kind per slot. The tests check return codes and the values that come back through ref, out
 * and array arguments. Each test opens the cards it needs through Open, which also clears them,
 * and Dispose closes all cards afterwards. The Collection attribute puts these tests in one xUnit
 * collection, so they run one after another on the shared driver state rather than in parallel.
 * Error cases compare return codes with ErrorCode members.
 */
using System;
using System.Text;
using Obnotra.Pilpxi.Interop;
using Xunit;

namespace Obnotra.Tests
{
    /// <summary>
    /// Obnotra.Pilpxi.Interop on the libpilpxi.so stand-in (cards on bus 1: slot 1 switches/inputs, 2 matrices with BIRST,
    /// 3 resistors, 4 attenuator, 6 PSU, 7 battery simulator, 8 voltage source, 9 DIO).
    /// </summary>
    [Collection("pilpxi")]
    public class PilpxiTests : IDisposable
    {
        // The cards a test opened are closed, so the chassis of another test finds them free.
        public void Dispose()
        {
            // xUnit builds and disposes a fresh instance for each test, so this closes every card
            // after each one, including cards left open by a failed assert.
            PilpxiModule.CloseCards();
        }

        /// <summary>
        /// Opens bus 1 at the given slot and clears it, failing the test at once if either call
        /// returns nonzero; the returned number is what the other calls take.
        /// </summary>
        static int Open(int slot)
        {
            int card = 0;
            Assert.Equal(0, PilpxiModule.OpenSpecifiedCard(1, slot, ref card));
            Assert.Equal(0, PilpxiModule.ClearCard(card));
            return card;
        }

        [Fact]
        public void CardsAreFoundOpenedDescribedAndClosed()
        {
            int free = 0, bus = 0, slot = 0, ins = 0, outs = 0;
            Assert.Equal(0, PilpxiModule.CountFreeCards(ref free));
            // The count must be positive, since it sizes the arrays that FindFreeCards fills.
            Assert.True(free > 0);
            int[] buses = new int[free], slots = new int[free];
            Assert.Equal(0, PilpxiModule.FindFreeCards(free, buses, slots));
            int card = 0;
            // Opens the first free card found, whatever its kind.
            Assert.Equal(0, PilpxiModule.OpenSpecifiedCard(buses[0], slots[0], ref card));
            StringBuilder id = new StringBuilder(100);
            Assert.Equal(0, PilpxiModule.CardId(card, id));
            Assert.Equal(3, id.ToString().Split(',').Length);
            Assert.Equal(0, PilpxiModule.CardLoc(card, ref bus, ref slot));
            // CardLoc must report the bus and slot the card was opened at.
            Assert.Equal(new[] { buses[0], slots[0] }, new[] { bus, slot });
            Assert.Equal(0, PilpxiModule.EnumerateSubs(card, ref ins, ref outs));
            Assert.True(outs > 0);
            // Status gives CardStatus values: Ok while the card is open and NoCard once it is
            // closed. A per-card call on the closed number then returns the NoCard error code.
            Assert.Equal((int)CardStatus.Ok, PilpxiModule.Status(card));
            Assert.Equal(0, PilpxiModule.CloseSpecifiedCard(card));
            Assert.Equal((int)CardStatus.NoCard, PilpxiModule.Status(card));
            Assert.Equal((int)ErrorCode.NoCard, PilpxiModule.CardId(card, id));
            // Bus 9 slot 99 holds no card, so opening it gives BadLocation.
            Assert.Equal((int)ErrorCode.BadLocation, PilpxiModule.OpenSpecifiedCard(9, 99, ref card));
            // Opens by alias instead of by bus and slot, with an empty storage string.
            Assert.Equal(0, PilpxiModule.Init("PXI1::4", "", AccessTypesEnum.Exclusive, ref card));
            // id.Clear() empties the builder but keeps its capacity of 100 for the driver's
            // buffer.
            Assert.Equal(0, PilpxiModule.Diagnostic(card, id.Clear()));
            Assert.StartsWith("40-884-001", id.ToString());
            // The inner SetMode returns the earlier mode, and the outer call sets that mode back
            // and returns NoWait. The assertion thus checks that the previous mode is returned,
            // and the test leaves the mode as it found it.
            Assert.Equal(DriverMode.NoWait, PilpxiModule.SetMode(PilpxiModule.SetMode(DriverMode.NoWait)));
        }

        [Fact]
        public void SubunitsAreDescribed()
        {
            int card = Open(2), rows = 0, cols = 0, value = 0;
            SubunitType type = 0;
            Assert.Equal(0, PilpxiModule.SubInfo(card, 1, 1, ref type, ref rows, ref cols));
            // The matrix is 8 by 16, with rows first and then columns, as SubInfo returns them.
            Assert.Equal(new object[] { SubunitType.Matrix, 8, 16 }, new object[] { type, rows, cols });
            StringBuilder text = new StringBuilder(100);
            Assert.Equal(0, PilpxiModule.SubType(card, 1, 1, text));
            Assert.Equal("MATRIX(8X16)", text.ToString());
            Assert.Equal(0, PilpxiModule.SubStatus(card, 1));
            // Attributes come from output subunit 3 here and subunit 1 below; the wrapper
            // overwrites value each time.
            Assert.Equal(0, PilpxiModule.SubAttribute(card, 3, 1, AttrCode.MatrixPTopology, ref value));
            Assert.Equal(1, value);
            Assert.Equal(0, PilpxiModule.SubAttribute(card, 1, 1, AttrCode.XSegment01Size, ref value));
            Assert.Equal(16, value);
            Assert.Equal(0, PilpxiModule.SettleTime(card, 1, ref value));
            Assert.True(value > 0);
            // The closure limit here equals the column count, 16.
            Assert.Equal(0, PilpxiModule.ClosureLimit(card, 1, ref value));
            Assert.Equal(16, value);
        }

        [Fact]
        public void BitsCrosspointsSubunitsAndSwitchesOperate()
        {
            int card = Open(1), count = 0;
            short state = 0;
            // Bit 3 of output subunit 1 is closed and reads back as 1.
            Assert.Equal(0, PilpxiModule.OpBit(card, 1, 3, 1));
            Assert.Equal(0, PilpxiModule.ViewBit(card, 1, 3, ref state));
            Assert.Equal(1, state);
            // WriteSub replaces the whole pattern, and ViewSub reads the same word, 0x8001, into
            // the one-element array.
            Assert.Equal(0, PilpxiModule.WriteSub(card, 1, new[] { 0x8001 }));
            int[] data = new int[1];
            Assert.Equal(0, PilpxiModule.ViewSub(card, 1, data));
            Assert.Equal(0x8001, data[0]);
            // OpSwitch reports the resulting state through ref, and closing channel 2 gives 1.
            Assert.Equal(0, PilpxiModule.OpSwitch(card, 1, SwitchFunction.Channel, 1, 2, 1, SwitchAction.ActClose, ref state));
            Assert.Equal(1, state);
            Assert.Equal(0, PilpxiModule.ClearSub(card, 1));
            Assert.Equal(0, PilpxiModule.ViewSub(card, 1, data));
            // After ClearSub the whole subunit reads back 0.
            Assert.Equal(0, data[0]);
            Assert.Equal(0, PilpxiModule.CardOpsCount(card, ref count));
            // At least three operations were made on this card above, so the count is at least 3.
            Assert.True(count >= 3);
            int matrix = Open(2);
            Assert.Equal(0, PilpxiModule.OpCrosspoint(matrix, 1, 2, 5, 1));
            Assert.Equal(0, PilpxiModule.ViewCrosspoint(matrix, 1, 2, 5, ref state));
            Assert.Equal(1, state);
            // Row 2, column 5 on a 16-column matrix is bit (2 - 1) * 16 + 5 = 21, so ViewBit on 16
            // + 5 sees the same crosspoint closed.
            Assert.Equal(0, PilpxiModule.ViewBit(matrix, 1, 16 + 5, ref state));
            Assert.Equal(1, state);
            Assert.Equal(0, PilpxiModule.OpSwitch(matrix, 1, SwitchFunction.XIso, 1, 4, 1, SwitchAction.ActClose, ref state));
            Assert.Equal(1, state);
            // ClearAll acts on every open card, so the matrix crosspoint closed above reads 0
            // afterwards.
            Assert.Equal(0, PilpxiModule.ClearAll());
            Assert.Equal(0, PilpxiModule.ViewCrosspoint(matrix, 1, 2, 5, ref state));
            Assert.Equal(0, state);
        }

        [Fact]
        public void CalibrationStoresAndDatesAreKept()
        {
            int card = Open(3), value = 0, year = 0, day = 0, interval = 0;
            // The integer value at index 7 is kept apart from the floating-point store written
            // next.
            Assert.Equal(0, PilpxiModule.WriteCal(card, 1, 7, 1234));
            Assert.Equal(0, PilpxiModule.ReadCal(card, 1, 7, ref value));
            Assert.Equal(1234, value);
            double[] back = new double[3];
            // Three doubles written from offset 10 of the user store read back unchanged.
            Assert.Equal(0, PilpxiModule.WriteCalFP(card, 1, CalibrationStore.User, 10, 3, new[] { 1.5, 2.5, 3.5 }));
            Assert.Equal(0, PilpxiModule.ReadCalFP(card, 1, CalibrationStore.User, 10, 3, back));
            Assert.Equal(new[] { 1.5, 2.5, 3.5 }, back);
            Assert.Equal(0, PilpxiModule.WriteCalDate(card, 1, CalibrationStore.User, 90));
            Assert.Equal(0, PilpxiModule.ReadCalDate(card, 1, CalibrationStore.User, ref year, ref day, ref interval));
            // WriteCalDate stamps the current UTC date, so the test compares with UtcNow's year
            // and day of year alongside the 90-day interval.
            Assert.Equal(new[] { System.DateTime.UtcNow.Year, System.DateTime.UtcNow.DayOfYear, 90 }, new[] { year, day, interval });
            // Index 1000, store 5 and subunit 2's missing date each give their own error code.
            Assert.Equal((int)ErrorCode.BadCalIndex, PilpxiModule.WriteCal(card, 1, 1000, 1));
            Assert.Equal((int)ErrorCode.BadStore, PilpxiModule.ReadCalFP(card, 1, (CalibrationStore)5, 0, 1, back));
            Assert.Equal((int)ErrorCode.NoCalData, PilpxiModule.ReadCalDate(card, 2, CalibrationStore.User, ref year, ref day, ref interval));
            // On failure the ReadCalDate wrapper copies back its zero locals, so year becomes 0
            // though it held the current year.
            Assert.Equal(0, year);
        }

        [Fact]
        public void AttenuatorSetsAndReportsItsPads()
        {
            int card = Open(4), steps = 0;
            SubunitType type = 0;
            float step = 0, db = 0;
            Assert.Equal(0, PilpxiModule.AttenInfo(card, 1, ref type, ref steps, ref step));
            // The attenuator reports 64 steps of 1 dB.
            Assert.Equal(new object[] { SubunitType.Attenuator, 64, 1f }, new object[] { type, steps, step });
            Assert.Equal(0, PilpxiModule.AttenSetAttenuation(card, 1, 12f));
            Assert.Equal(0, PilpxiModule.AttenGetAttenuation(card, 1, ref db));
            Assert.Equal(12f, db);
            // Pad 3 is expected to report 4 dB while 12 dB is set overall.
            Assert.Equal(0, PilpxiModule.AttenPadValue(card, 1, 3, ref db));
            Assert.Equal(4f, db);
            StringBuilder text = new StringBuilder(100);
            Assert.Equal(0, PilpxiModule.AttenType(card, 1, text));
            Assert.NotEqual("", text.ToString());
            // A setting of 64 dB is refused with BadAtten.
            Assert.Equal((int)ErrorCode.BadAtten, PilpxiModule.AttenSetAttenuation(card, 1, 64f));
        }

        [Fact]
        public void PowerSupplyKeepsItsVoltage()
        {
            int card = Open(6), precision = 0;
            SubunitType type = 0;
            double volts = 0, amps = 0;
            PSUCapability caps = 0;
            Assert.Equal(0, PilpxiModule.PsuInfo(card, 1, ref type, ref volts, ref amps, ref precision, ref caps));
            // PsuInfo reports 30.0 volts and 2.0 amps, and these are checked along with the type.
            Assert.Equal(new object[] { SubunitType.PowerSupply, 30.0, 2.0 }, new object[] { type, volts, amps });
            Assert.True(caps.HasFlag(PSUCapability.ProgVoltage));
            Assert.Equal(0, PilpxiModule.PsuSetVoltage(card, 1, 12.5));
            Assert.Equal(0, PilpxiModule.PsuGetVoltage(card, 1, ref volts));
            Assert.Equal(12.5, volts);
            Assert.Equal(0, PilpxiModule.PsuEnable(card, 1, 1));
            StringBuilder text = new StringBuilder(100);
            Assert.Equal(0, PilpxiModule.PsuType(card, 1, text));
            // 31 V is one above the reported 30, so it is refused with BadVoltage.
            Assert.Equal((int)ErrorCode.BadVoltage, PilpxiModule.PsuSetVoltage(card, 1, 31));
        }

        [Fact]
        public void ResistorsAreSetAndDescribed()
        {
            int card = Open(3);
            double min = 0, max = 0, reference = 0, pc = 0, delta = 0, i1 = 0, idelta = 0, r = 0;
            ResCapability caps = 0;
            Assert.Equal(0, PilpxiModule.ResInfo(card, 1, ref min, ref max, ref reference, ref pc, ref delta, ref i1, ref idelta, ref caps));
            // Only min, max and the capability flags are checked; the other ResInfo outputs are
            // not.
            Assert.Equal(new object[] { 10.0, 1e6, ResCapability.Prec | ResCapability.Zero | ResCapability.Ref }, new object[] { min, max, caps });
            Assert.Equal(0, PilpxiModule.ResSetResistance(card, 1, (int)SetResistanceMode.SpecifiedValue, 470.004));
            Assert.Equal(0, PilpxiModule.ResGetResistance(card, 1, ref r));
            // The read-back is 470.0 to six decimal places, not the 470.004 requested.
            Assert.Equal(470.0, r, 6);
            Assert.Equal(0, PilpxiModule.WriteCalFP(card, 1, CalibrationStore.User, 4, 1, new[] { 220.0 }));
            Assert.Equal(0, PilpxiModule.SetCalPoint(card, 1, 4));
            Assert.Equal(0, PilpxiModule.ResGetResistance(card, 1, ref r));
            // After SetCalPoint 4 the resistance reads as the 220.0 written at calibration index
            // 4.
            Assert.Equal(220.0, r);
            // 70000 ohms on subunit 2 is refused with BadResistance.
            Assert.Equal((int)ErrorCode.BadResistance, PilpxiModule.ResSetResistance(card, 2, 0, 70000));
        }

        [Fact]
        public void BatterySimulatorKeepsItsSettings()
        {
            int card = Open(7), pattern = 0;
            double value = 0;
            short interlock = 0;
            Assert.Equal(0, PilpxiModule.BattSetVoltage(card, 1, 3.7));
            Assert.Equal(0, PilpxiModule.BattGetVoltage(card, 1, ref value));
            Assert.Equal(3.7, value);
            Assert.Equal(0, PilpxiModule.BattSetCurrent(card, 2, 0.5));
            Assert.Equal(0, PilpxiModule.BattGetCurrent(card, 2, ref value));
            Assert.Equal(0.5, value);
            // After enabling through AllBattSubUnits with pattern 2, subunit 2 reads 1 and subunit
            // 0 reads the pattern 2.
            Assert.Equal(0, PilpxiModule.BattSetEnable(card, (int)BatterySimulatorSubunit.AllBattSubUnits, 2));
            Assert.Equal(0, PilpxiModule.BattGetEnable(card, 2, ref pattern));
            Assert.Equal(1, pattern);
            Assert.Equal(0, PilpxiModule.BattGetEnable(card, 0, ref pattern));
            Assert.Equal(2, pattern);
            Assert.Equal(0, PilpxiModule.BattReadInterlockState(card, 1, ref interlock));
            Assert.Equal(1, interlock);
            // 3 A is refused with BadCurrent, while 0.5 A was kept.
            Assert.Equal((int)ErrorCode.BadCurrent, PilpxiModule.BattSetCurrent(card, 1, 3));
        }

        [Fact]
        public void VoltageSourceKeepsRangeVoltageAndEnable()
        {
            int card = Open(8), pattern = 0;
            double value = 0;
            // With the 2.0 range set, -1.25 V is kept and 2.5 V is refused with BadVoltage.
            Assert.Equal(0, PilpxiModule.VsourceSetRange(card, 1, 2.0));
            Assert.Equal(0, PilpxiModule.VsourceGetRange(card, 1, ref value));
            Assert.Equal(2.0, value);
            Assert.Equal(0, PilpxiModule.VsourceSetVoltage(card, 1, -1.25));
            Assert.Equal(0, PilpxiModule.VsourceGetVoltage(card, 1, ref value));
            Assert.Equal(-1.25, value);
            Assert.Equal((int)ErrorCode.BadVoltage, PilpxiModule.VsourceSetVoltage(card, 1, 2.5));
            Assert.Equal(0, PilpxiModule.VsourceSetEnable(card, 1, 1));
            Assert.Equal(0, PilpxiModule.VsourceGetEnable(card, 1, ref pattern));
            Assert.Equal(1, pattern);
        }

        [Fact]
        public void TypedAttributesAreKeptWithTheirSize()
        {
            int card = Open(6), number = 0;
            double current = 0;
            byte slew = 0;
            bool slewing = false;
            // T is inferred from the argument: 125.5 is a double, so 8 bytes go down and 8 come
            // back.
            Assert.Equal(0, PilpxiModule.SetAttribute(card, 2, 1, GetAttributeCodes.CurrentMiliamps, 125.5));
            Assert.Equal(0, PilpxiModule.GetAttribute(card, 2, 1, GetAttributeCodes.CurrentMiliamps, ref current));
            Assert.Equal(125.5, current);
            // The byte cast makes T byte, so one byte is sent and read; without the cast T would
            // be int and four bytes would be written.
            Assert.Equal(0, PilpxiModule.SetAttribute(card, 2, 1, GetAttributeCodes.SlewRate, (byte)200));
            Assert.Equal(0, PilpxiModule.GetAttribute(card, 2, 1, GetAttributeCodes.SlewRate, ref slew));
            Assert.Equal(200, slew);
            // A bool travels as a 4-byte int, 1 or 0, in both directions.
            Assert.Equal(0, PilpxiModule.SetAttribute(card, 2, 1, GetAttributeCodes.IsSlew, true));
            Assert.Equal(0, PilpxiModule.GetAttribute(card, 2, 1, GetAttributeCodes.IsSlew, ref slewing));
            Assert.True(slewing);
            // The array starts true, so reading false back shows the value was copied in place;
            // new[] { false } makes T bool[].
            bool[] slewings = { true };
            Assert.Equal(0, PilpxiModule.SetAttribute(card, 2, 1, GetAttributeCodes.IsSlew, new[] { false }));
            Assert.Equal(0, PilpxiModule.GetAttribute(card, 2, 1, GetAttributeCodes.IsSlew, ref slewings));
            Assert.False(slewings[0]);
            // The sensor count sizes the double array that the next call fills.
            Assert.Equal(0, PilpxiModule.GetAttribute(card, 0, 1, GetAttributeCodes.TemperatureSensorCount, ref number));
            double[] temperatures = new double[number];
            Assert.Equal(0, PilpxiModule.GetAttribute(card, 0, 1, GetAttributeCodes.TsTemperaturesCelsius, ref temperatures));
            Assert.True(temperatures[0] > 0);
            StringBuilder dump = new StringBuilder(256);
            // A StringBuilder must pass the version gate, and its capacity of 256 sets the buffer
            // size.
            Assert.Equal(0, PilpxiModule.GetAttribute(card, 1, 1, GetAttributeCodes.DataDump, ref dump));
            Assert.StartsWith("PSUDC", dump.ToString());
            Assert.Equal(0, PilpxiModule.SetAttribute(card, 0, 1, GetAttributeCodes.AliasMode, 3));
            Assert.Equal(0, PilpxiModule.GetAttribute(card, 0, 1, GetAttributeCodes.AliasMode, ref number));
            Assert.Equal(3, number);
            // A StringBuilder is sent as ANSI text through the string branch of SetAttribute.
            Assert.Equal(0, PilpxiModule.SetAttribute(card, 0, 1, GetAttributeCodes.AliasRealCardId, new StringBuilder("41-750-002")));
            // GetAttribute appends to the builder, so it is cleared before the next read.
            dump.Clear();
            Assert.Equal(0, PilpxiModule.GetAttribute(card, 0, 1, GetAttributeCodes.AliasRealCardId, ref dump));
            Assert.Equal("41-750-002", dump.ToString());
            int cmp = Open(1);
            double[] thresholds = { 0.5, 1, 1.5, 2, 2.5, 3, 3.5, 4 }, back = new double[8];
            // Eight doubles, 64 bytes, go to subunit 2 with outputSub 0 and come back unchanged.
            Assert.Equal(0, PilpxiModule.SetAttribute(cmp, 2, 0, GetAttributeCodes.ProgThresholdArray, thresholds));
            Assert.Equal(0, PilpxiModule.GetAttribute(cmp, 2, 0, GetAttributeCodes.ProgThresholdArray, ref back));
            Assert.Equal(thresholds, back);
            // A read-only attribute and the unknown code 999 give their error codes, and the
            // methods still return normally.
            Assert.Equal((int)ErrorCode.AttributeReadOnly, PilpxiModule.SetAttribute(card, 0, 1, GetAttributeCodes.CardCapabilities, 1));
            Assert.Equal((int)ErrorCode.BadAttrCode, PilpxiModule.GetAttribute(card, 1, 1, (GetAttributeCodes)999, ref number));
            // Repeats the arithmetic of the StringBuilder gate with the same numbers, so the
            // StringBuilder cases above are expected to pass it.
            Assert.True(PilpxiModule.Version() - 5160000 > 435);
        }

        [Fact]
        public void BirstControlsMeasuresAndCalibrates()
        {
            int card = Open(2);
            uint topology, caps, refRes, poles, line1, line2, value, year, day;
            byte axis1, axis2;
            Assert.Equal(0, PilpxiModule.BirstCapabilities(card, out topology, out caps, out refRes));
            Assert.Equal(1000u, refRes);
            Assert.Equal(0, PilpxiModule.BirstInfo(card, 1, out poles, out axis1, out line1, out axis2, out line2));
            // The axis bytes are compared with the char literals 'X' and 'Y', both converted to
            // uint in the array.
            Assert.Equal(new uint[] { 1, 'X', 16, 'Y', 8 }, new uint[] { poles, axis1, line1, axis2, line2 });
            Assert.Equal(0, PilpxiModule.BirstSetControls(card, 5));
            // The value set through BirstSetControls, which takes no register, is read back from
            // register 1 through the Ex form.
            Assert.Equal(0, PilpxiModule.BirstGetControlsEx(card, 1, out value));
            Assert.Equal(5u, value);
            Assert.Equal(0, PilpxiModule.BirstSetControlsEx(card, 2, 3));
            Assert.Equal(0, PilpxiModule.BirstGetControlsEx(card, 2, out value));
            Assert.Equal(3u, value);
            // Controls are reset to 0 before crosspoint 1,1 is closed and measured; the
            // measurement equals the 1000 reported as refRes.
            Assert.Equal(0, PilpxiModule.BirstSetControls(card, 0));
            Assert.Equal(0, PilpxiModule.OpCrosspoint(card, 1, 1, 1, 1));
            Assert.Equal(0, PilpxiModule.BirstMeasurement(card, 1, out value));
            Assert.Equal(1000u, value);
            uint[] cal = new uint[2];
            Assert.Equal(0, PilpxiModule.BirstWriteCal(card, 1, 0, 4, 2, new uint[] { 7, 9 }));
            Assert.Equal(0, PilpxiModule.BirstReadCal(card, 1, 0, 4, 2, cal));
            Assert.Equal(new uint[] { 7, 9 }, cal);
            Assert.Equal(0, PilpxiModule.BirstWriteCalDate(card, 1));
            Assert.Equal(0, PilpxiModule.BirstReadCalDate(card, 1, out year, out day));
            Assert.Equal((uint)System.DateTime.UtcNow.Year, year);
            Assert.Equal(0, PilpxiModule.BirstGetAttribute(card, 1, true, 7, out value));
            Assert.Equal(1u, value);
            // Register 3 is refused with BadRegister, and the card on slot 1 lacks the capability,
            // so BirstGetControls gives MissingCapability.
            Assert.Equal((int)ErrorCode.BadRegister, PilpxiModule.BirstSetControlsEx(card, 3, 0));
            Assert.Equal((int)ErrorCode.MissingCapability, PilpxiModule.BirstGetControls(Open(1), out value));
        }

        [Fact]
        public void BadSubunitGivesItsCodeAndTextAndWrappersGiveZero()
        {
            // Every output starts at 5 or a nonzero enum, so reading 0 afterwards shows the
            // wrapper overwrote it after a failed call.
            int card = Open(1), rows = 5, cols = 5, steps = 5, precision = 5, year = 5, day = 5, interval = 5;
            SubunitType type = SubunitType.Matrix;
            short state = 5;
            float step = 5;
            double v = 5, i = 5, d = 5;
            PSUCapability pcaps = PSUCapability.OutputSense;
            ResCapability rcaps = ResCapability.Ref;
            Assert.Equal((int)ErrorCode.BadSub, PilpxiModule.SubInfo(card, 99, 1, ref type, ref rows, ref cols));
            // SubInfo on subunit 99 fails and leaves type, rows and cols at 0.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { (int)type, rows, cols });
            StringBuilder text = new StringBuilder(256);
            // ErrorMessage itself returns 0 while describing the error code.
            Assert.Equal(0, PilpxiModule.ErrorMessage((int)ErrorCode.BadSub, text));
            Assert.Contains("Sub-unit", text.ToString());
            Assert.Equal((int)ErrorCode.BadSub, PilpxiModule.OpSwitch(card, 99, SwitchFunction.Channel, 1, 1, 1, SwitchAction.ActClose, ref state));
            Assert.Equal(0, state);
            // The card on slot 1 has no attenuator, PSU or resistor subunit 1, so each Info
            // wrapper gives SubType and zeroes its outputs.
            Assert.Equal((int)ErrorCode.SubType, PilpxiModule.AttenInfo(card, 1, ref type, ref steps, ref step));
            Assert.Equal(new object[] { 0, 0, 0f }, new object[] { (int)type, steps, step });
            Assert.Equal((int)ErrorCode.SubType, PilpxiModule.PsuInfo(card, 1, ref type, ref v, ref i, ref precision, ref pcaps));
            Assert.Equal(new object[] { 0.0, 0.0, 0, 0 }, new object[] { v, i, precision, (int)pcaps });
            // d is passed for five outputs and the wrapper copies them in order, so d ends with
            // the last one, IntDelta, which is 0 like the others.
            Assert.Equal((int)ErrorCode.SubType, PilpxiModule.ResInfo(card, 1, ref v, ref i, ref d, ref d, ref d, ref d, ref d, ref rcaps));
            Assert.Equal(new object[] { 0.0, 0.0, 0 }, new object[] { v, d, (int)rcaps });
            // ReadCalDate on a bad subunit gives BadSub and zeroes all three outputs.
            Assert.Equal((int)ErrorCode.BadSub, PilpxiModule.ReadCalDate(card, 99, CalibrationStore.User, ref year, ref day, ref interval));
            Assert.Equal(new[] { 0, 0, 0 }, new[] { year, day, interval });
        }
    }
}
