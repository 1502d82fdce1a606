/*
 * Exercises the Pipx40Module interop wrappers against simulated cards by opening VISA-style
 * sessions on fixed slots and asserting both the status codes and the values returned through ref
 * and buffer parameters. Each test opens its sessions through Open, drives a family of calls
 * (switching, masks, calibration, resistors, attenuators, supplies, DIO, typed attributes), reads
 * the results back and closes every session it opened. Several outputs start at non-zero sentinels
 * so that an assertion of zero proves the wrapper wrote them. Failing calls are checked for their
 * ErrorCode and for the zeroed outputs the wrappers leave behind.
 */
using System.Text;
using Obnotra.Pipx40.Interop;
using Xunit;

namespace Obnotra.Tests
{
    /// <summary>
    /// Obnotra.Pipx40.Interop on the libpipx40_32.so stand-in: sessions on "PXI1::&lt;slot&gt;::INSTR" (slot 1 switches/inputs,
    /// 2 matrices, 3 resistors, 4 attenuator, 6 PSU, 7 battery simulator, 8 voltage source, 9 DIO).
    /// </summary>
    [Collection("pipx40")]
    public class Pipx40Tests
    {
        /// <summary>
        /// Builds the resource name "PXI1::&lt;slot&gt;::INSTR", fails the test unless Init returns
        /// 0, and returns the session handle that Init wrote into vi; callers must Close it.
        /// </summary>
        static int Open(int slot)
        {
            int vi = 0;
            Assert.Equal(0, Pipx40Module.Init("PXI1::" + slot + "::INSTR", 1, 1, ref vi));
            return vi;
        }

        [Fact]
        public void SessionsOpenTestReportAndClose()
        {
            // status and code start at -1 and 5 so the later zero checks show that GetCardStatus
            // and ErrorQuery overwrote them.
            int vi = Open(1), ins = 0, outs = 0, status = -1, code = 5;
            // Starts at Hardware so the zero check below proves SelfTest wrote the fault value.
            SelftestFault fault = SelftestFault.Hardware;
            StringBuilder text = new StringBuilder(256), rev = new StringBuilder(64);
            Assert.Equal(0, Pipx40Module.SelfTest(vi, ref fault, text));
            Assert.Equal(0, (int)fault);
            Assert.Equal(0, Pipx40Module.RevisionQuery(vi, rev, text.Clear()));
            Assert.NotEqual("", rev.ToString());
            Assert.Equal(0, Pipx40Module.GetCardId(vi, text.Clear()));
            Assert.StartsWith("40-100-001,", text.ToString());
            Assert.Equal(0, Pipx40Module.GetSubCounts(vi, ref ins, ref outs));
            // Slot 1 is expected to report 2 input and 6 output sub-units.
            Assert.Equal(new[] { 2, 6 }, new[] { ins, outs });
            Assert.Equal(0, Pipx40Module.GetCardStatus(vi, ref status));
            Assert.Equal(0, status);
            Assert.Equal(0, Pipx40Module.SetChannelState(vi, 1, 1, 1));
            // The channel closed just before must read back open after Reset, so Reset clears
            // output states.
            Assert.Equal(0, Pipx40Module.Reset(vi));
            short state = 1;
            Assert.Equal(0, Pipx40Module.GetChannelState(vi, 1, 1, ref state));
            Assert.Equal(0, state);
            // Sub-unit 9 is beyond the 6 outputs, so ClearSub fails with BadSub and leaves that
            // error pending on the session.
            Assert.Equal((int)ErrorCode.BadSub, Pipx40Module.ClearSub(vi, 9));
            Assert.Equal(0, Pipx40Module.ErrorQuery(vi, ref code, text.Clear()));
            Assert.Equal((int)ErrorCode.BadSub, code);
            Assert.Contains("Sub-unit", text.ToString());
            // A second ErrorQuery returns code 0, so reading the error also clears it.
            Assert.Equal(0, Pipx40Module.ErrorQuery(vi, ref code, text.Clear()));
            Assert.Equal(0, code);
            // SetDriverMode takes no session and reports the mode that was active before the call;
            // the Reopen value here is only overwritten.
            DriverMode previous = DriverMode.Reopen;
            Assert.Equal(0, Pipx40Module.SetDriverMode(DriverMode.NoWait, ref previous));
            // Restoring with the reported previous mode reports NoWait as the one being replaced,
            // which confirms that the first call took effect.
            Assert.Equal(0, Pipx40Module.SetDriverMode(previous, ref previous));
            Assert.Equal(DriverMode.NoWait, previous);
            Assert.Equal(0, Pipx40Module.Close(vi));
            // Once closed, the handle is rejected with BadSession.
            Assert.Equal((int)ErrorCode.BadSession, Pipx40Module.ClearCard(vi));
            // Init on an unknown resource fails with FailedInit and writes 0 into vi, replacing
            // the closed handle.
            Assert.Equal((int)ErrorCode.FailedInit, Pipx40Module.Init("PXI9::1::INSTR", 0, 0, ref vi));
            Assert.Equal(0, vi);
        }

        [Fact]
        public void SubunitsAreDescribedWithTheDriverTypes()
        {
            int vi = Open(1), rows = 0, cols = 0, value = 0;
            SubunitType type = 0;
            // The third argument picks the output (1) or input (0) side of the sub-unit numbering.
            Assert.Equal(0, Pipx40Module.GetSubInfo(vi, 1, 1, ref type, ref rows, ref cols));
            Assert.Equal(SubunitType.Switch, type);
            Assert.Equal(0, Pipx40Module.GetSubInfo(vi, 2, 1, ref type, ref rows, ref cols));
            Assert.Equal(SubunitType.Multiplexer, type);
            // Input sub-unit 1 is described as 1 row by 16 columns.
            Assert.Equal(0, Pipx40Module.GetSubInfo(vi, 1, 0, ref type, ref rows, ref cols));
            Assert.Equal(new object[] { SubunitType.Input, 1, 16 }, new object[] { type, rows, cols });
            StringBuilder text = new StringBuilder(64);
            Assert.Equal(0, Pipx40Module.GetSubType(vi, 3, 1, text));
            Assert.Equal("MUXM(8)", text.ToString());
            Assert.Equal(0, Pipx40Module.GetSubAttribute(vi, 1, 1, AttrCode.XSegment01Size, ref value));
            Assert.Equal(16, value);
            Assert.Equal(0, Pipx40Module.GetSettlingTime(vi, 1, ref value));
            // Multiplexer sub-unit 2 allows only one closed channel at a time.
            Assert.Equal(0, Pipx40Module.GetClosureLimit(vi, 2, ref value));
            Assert.Equal(1, value);
            Assert.Equal(0, Pipx40Module.GetSubStatus(vi, 1, ref value));
            Assert.Equal(0, Pipx40Module.GetDiagnostic(vi, text.Clear()));
            Assert.Equal(0, Pipx40Module.Close(vi));
        }

        [Fact]
        public void ChannelsCrosspointsMasksAndInputsOperate()
        {
            // Two sessions are held at once: slot 2 for the matrix and slot 1 for output and input
            // patterns.
            int vi = Open(2), card = Open(1);
            short state = 0;
            Assert.Equal(0, Pipx40Module.SetCrosspointState(vi, 1, 3, 4, 1));
            Assert.Equal(0, Pipx40Module.GetCrosspointState(vi, 1, 3, 4, ref state));
            Assert.Equal(1, state);
            int[] pattern = new int[4];
            Assert.Equal(0, Pipx40Module.GetChannelPattern(vi, 1, pattern));
            // The assertion expects crosspoint row 3, column 4 at bit (3-1)*16 + (4-1) = 35, which
            // falls in word 1 (bits 32 to 63) as bit 3, value 8.
            Assert.Equal(1 << (2 * 16 + 3 - 32), pattern[1]);
            // OperateSwitch reports the resulting state through ref, 1 after ActClose.
            Assert.Equal(0, Pipx40Module.OperateSwitch(vi, 1, SwitchFunction.YIso, 1, 2, 1, SwitchAction.ActClose, ref state));
            Assert.Equal(1, state);
            Assert.Equal(0, Pipx40Module.SetCrosspointMask(vi, 1, 1, 1, 1));
            Assert.Equal(0, Pipx40Module.GetCrosspointMask(vi, 1, 1, 1, ref state));
            Assert.Equal(1, state);
            // With crosspoint (1,1) masked, closing it is refused with OutputMasked.
            Assert.Equal((int)ErrorCode.OutputMasked, Pipx40Module.SetCrosspointState(vi, 1, 1, 1, 1));
            // Word 0 value 4 sets bit 2, which GetMaskState reports as channel 3, so mask bit n
            // maps to channel n + 1.
            Assert.Equal(0, Pipx40Module.SetMaskPattern(vi, 1, new[] { 4, 0, 0, 0 }));
            Assert.Equal(0, Pipx40Module.GetMaskState(vi, 1, 3, ref state));
            Assert.Equal(1, state);
            Assert.Equal(0, Pipx40Module.GetMaskPattern(vi, 1, pattern));
            Assert.Equal(4, pattern[0]);
            // Clears the masks set above so they do not affect later calls on this sub-unit.
            Assert.Equal(0, Pipx40Module.ClearMask(vi, 1));
            Assert.Equal(0, Pipx40Module.SetMaskState(vi, 1, 3, 0));
            // Pattern 6 sets bits 1 and 2 (channels 2 and 3); input sub-unit 1 is expected to read
            // that same pattern back.
            Assert.Equal(0, Pipx40Module.SetChannelPattern(card, 1, new[] { 6 }));
            Assert.Equal(0, Pipx40Module.ReadInputState(card, 1, 2, ref state));
            Assert.Equal(1, state);
            Assert.Equal(0, Pipx40Module.ReadInputPattern(card, 1, pattern));
            Assert.Equal(6, pattern[0]);
            Assert.Equal(0, Pipx40Module.Close(vi));
            Assert.Equal(0, Pipx40Module.Close(card));
        }

        [Fact]
        public void CalibrationResistorAndAttenuatorWork()
        {
            int vi = Open(3), atten = Open(4), value = 0, year = 0, day = 0, interval = 0, steps = 0;
            Assert.Equal(0, Pipx40Module.WriteCalibration(vi, 2, 3, 77));
            Assert.Equal(0, Pipx40Module.ReadCalibration(vi, 2, 3, ref value));
            Assert.Equal(77, value);
            double[] back = new double[1];
            // The arguments after the store are an offset and a count, so one value goes to
            // factory index 0 and is read back into back.
            Assert.Equal(0, Pipx40Module.WriteCalibrationFP(vi, 1, CalibrationStore.Factory, 0, 1, new[] { 330.0 }));
            Assert.Equal(0, Pipx40Module.ReadCalibrationFP(vi, 1, CalibrationStore.Factory, 0, 1, back));
            Assert.Equal(330.0, back[0]);
            Assert.Equal(0, Pipx40Module.WriteCalibrationDate(vi, 1, CalibrationStore.Factory, 180));
            Assert.Equal(0, Pipx40Module.ReadCalibrationDate(vi, 1, CalibrationStore.Factory, ref year, ref day, ref interval));
            Assert.Equal(180, interval);
            // Stores 1500 at user calibration index 2, which SetCalibrationPoint then selects, so
            // the resistance reported for sub-unit 1 becomes 1500.
            Assert.Equal(0, Pipx40Module.WriteCalibrationFP(vi, 1, CalibrationStore.User, 2, 1, new[] { 1500.0 }));
            Assert.Equal(0, Pipx40Module.SetCalibrationPoint(vi, 1, 2));
            double r = 0, min = 0, max = 0, d = 0;
            Assert.Equal(0, Pipx40Module.ResGetResistance(vi, 1, ref r));
            Assert.Equal(1500.0, r);
            Assert.Equal(0, Pipx40Module.ResSetResistance(vi, 2, 0, 1000));
            Assert.Equal(0, Pipx40Module.ResGetResistance(vi, 2, ref r));
            Assert.Equal(1000.0, r);
            ResCapability caps = ResCapability.Prec;
            // d receives every output the test does not check; only min, max and the capability
            // flags are asserted.
            Assert.Equal(0, Pipx40Module.ResGetInfo(vi, 2, ref min, ref max, ref d, ref d, ref d, ref d, ref d, ref caps));
            Assert.Equal(new object[] { 0.0, 65535.0, 0 }, new object[] { min, max, (int)caps });
            double step = 0;
            float db = 0;
            // value receives the sub-unit type code, expected to be Attenuator, with 64 steps of
            // 1.0 dB.
            Assert.Equal(0, Pipx40Module.AttenGetInfo(atten, 1, ref value, ref steps, ref step));
            Assert.Equal(new object[] { (int)SubunitType.Attenuator, 64, 1.0 }, new object[] { value, steps, step });
            Assert.Equal(0, Pipx40Module.AttenSetAttenuation(atten, 1, 33f));
            Assert.Equal(0, Pipx40Module.AttenGetAttenuation(atten, 1, ref db));
            Assert.Equal(33f, db);
            // The test expects pad 6 of sub-unit 1 to be worth 32 dB.
            Assert.Equal(0, Pipx40Module.AttenGetPadValue(atten, 1, 6, ref db));
            Assert.Equal(32f, db);
            StringBuilder text = new StringBuilder(128);
            Assert.Equal(0, Pipx40Module.AttenGetType(atten, 1, text));
            // Asking the resistor card for attenuation fails with SubType, not a channel or range
            // error.
            Assert.Equal((int)ErrorCode.SubType, Pipx40Module.AttenSetAttenuation(vi, 1, 1f));
            Assert.Equal(0, Pipx40Module.Close(vi));
            Assert.Equal(0, Pipx40Module.Close(atten));
        }

        [Fact]
        public void PowerSupplyBatteryAndVoltageSourceKeepTheirSettings()
        {
            // Three sessions are open at once, for the PSU, the battery simulator and the voltage
            // source; all are closed together at the end.
            int psu = Open(6), batt = Open(7), vs = Open(8), precision = 0, pattern = 0;
            SubunitType type = 0;
            double v = 0, i = 0;
            PSUCapability caps = 0;
            Assert.Equal(0, Pipx40Module.PsuGetInfo(psu, 1, ref type, ref v, ref i, ref precision, ref caps));
            // The supply reports 30.0 V and 2.0 A limits.
            Assert.Equal(new object[] { SubunitType.PowerSupply, 30.0, 2.0 }, new object[] { type, v, i });
            Assert.Equal(0, Pipx40Module.PsuSetVoltage(psu, 1, 5.0));
            Assert.Equal(0, Pipx40Module.PsuGetVoltage(psu, 1, ref v));
            Assert.Equal(5.0, v);
            Assert.Equal(0, Pipx40Module.PsuEnable(psu, 1, 1));
            Assert.Equal(0, Pipx40Module.PsuGetType(psu, 1, new StringBuilder(64)));
            Assert.Equal(0, Pipx40Module.BattSetVoltage(batt, 2, 12.0));
            Assert.Equal(0, Pipx40Module.BattGetVoltage(batt, 2, ref v));
            Assert.Equal(12.0, v);
            Assert.Equal(0, Pipx40Module.BattSetCurrent(batt, 1, 1.5));
            Assert.Equal(0, Pipx40Module.BattGetCurrent(batt, 1, ref i));
            Assert.Equal(1.5, i);
            Assert.Equal(0, Pipx40Module.BattSetEnable(batt, 1, 1));
            Assert.Equal(0, Pipx40Module.BattGetEnable(batt, 1, ref pattern));
            Assert.Equal(1, pattern);
            short interlock = 0;
            Assert.Equal(0, Pipx40Module.BattReadInterlockState(batt, 1, ref interlock));
            // The interlock is expected to read 1 without having been set.
            Assert.Equal(1, interlock);
            Assert.Equal(0, Pipx40Module.VSourceSetRange(vs, 2, 20.0));
            Assert.Equal(0, Pipx40Module.VSourceGetRange(vs, 2, ref v));
            Assert.Equal(20.0, v);
            Assert.Equal(0, Pipx40Module.VSourceSetVoltage(vs, 2, 15.0));
            Assert.Equal(0, Pipx40Module.VSourceGetVoltage(vs, 2, ref v));
            Assert.Equal(15.0, v);
            // Sub-unit 0 takes an enable bit pattern; 3 is written and read back unchanged.
            Assert.Equal(0, Pipx40Module.VSourceSetEnable(vs, 0, 3));
            Assert.Equal(0, Pipx40Module.VSourceGetEnable(vs, 0, ref pattern));
            Assert.Equal(3, pattern);
            // A negative battery voltage is rejected with BadVoltage.
            Assert.Equal((int)ErrorCode.BadVoltage, Pipx40Module.BattSetVoltage(batt, 1, -1));
            foreach (int vi in new[] { psu, batt, vs }) Assert.Equal(0, Pipx40Module.Close(vi));
        }

        [Fact]
        public void TypedAttributesAndDioWork()
        {
            // disabled starts at 1 so the later zero check proves DioCheckPortDisabled wrote it.
            int vi = Open(6), dio = Open(9), dir = 0, disabled = 1;
            double current = 0;
            bool slewing = false;
            // SetAttribute and GetAttribute are overloaded by value type; this pair uses double,
            // and the following ones use bool, bool[], StringBuilder, double[] and string.
            Assert.Equal(0, Pipx40Module.SetAttribute(vi, 2, 1, GetAttributeCodes.CurrentMiliamps, 42.0));
            Assert.Equal(0, Pipx40Module.GetAttribute(vi, 2, 1, GetAttributeCodes.CurrentMiliamps, ref current));
            Assert.Equal(42.0, current);
            Assert.Equal(0, Pipx40Module.SetAttribute(vi, 2, 1, GetAttributeCodes.IsSlew, true));
            Assert.Equal(0, Pipx40Module.GetAttribute(vi, 2, 1, GetAttributeCodes.IsSlew, ref slewing));
            Assert.True(slewing);
            bool[] slewings = { true };
            // Writing a one-element array overrides the bool set just before, and the read fills
            // the caller's array, which started as true.
            Assert.Equal(0, Pipx40Module.SetAttribute(vi, 2, 1, GetAttributeCodes.IsSlew, new[] { false }));
            Assert.Equal(0, Pipx40Module.GetAttribute(vi, 2, 1, GetAttributeCodes.IsSlew, ref slewings));
            Assert.False(slewings[0]);
            StringBuilder dump = new StringBuilder(256);
            // The data dump is returned in a StringBuilder passed by ref; its text starts with
            // "PSUDC".
            Assert.Equal(0, Pipx40Module.GetAttribute(vi, 1, 1, GetAttributeCodes.DataDump, ref dump));
            Assert.StartsWith("PSUDC", dump.ToString());
            int cmp = Open(1);
            // Eight thresholds are written to input sub-unit 2 of slot 1 (third argument 0) and
            // must come back element for element in order.
            double[] thresholds = { 0.5, 1, 1.5, 2, 2.5, 3, 3.5, 4 }, back = new double[8];
            Assert.Equal(0, Pipx40Module.SetAttribute(cmp, 2, 0, GetAttributeCodes.ProgThresholdArray, thresholds));
            Assert.Equal(0, Pipx40Module.GetAttribute(cmp, 2, 0, GetAttributeCodes.ProgThresholdArray, ref back));
            Assert.Equal(thresholds, back);
            Assert.Equal(0, Pipx40Module.Close(cmp));
            Assert.Equal(0, Pipx40Module.DioPortReEnable(dio, 2));
            Assert.Equal(0, Pipx40Module.DioSetPortDirection(dio, 2, 1));
            Assert.Equal(0, Pipx40Module.DioGetPortDirection(dio, 2, ref dir));
            Assert.Equal(1, dir);
            Assert.Equal(0, Pipx40Module.DioSetChannelDirection(dio, 2, 2, 0));
            Assert.Equal(0, Pipx40Module.DioGetChannelDirection(dio, 2, 2, ref dir));
            Assert.Equal(0, dir);
            Assert.Equal(0, Pipx40Module.DioCheckPortDisabled(dio, 2, ref disabled));
            Assert.Equal(0, disabled);
            // Channel 9 on port 2 fails with BadChannel.
            Assert.Equal((int)ErrorCode.BadChannel, Pipx40Module.DioSetChannelDirection(dio, 2, 9, 1));
            // pattern files go through the string attributes
            string file = System.IO.Path.GetTempFileName();
            // The pattern file is saved and then loaded again, once with a string path and once
            // through the StringBuilder overload.
            Assert.Equal(0, Pipx40Module.SetAttribute(dio, 1, 1, GetAttributeCodes.DioSavePatternFile, file));
            Assert.Equal(0, Pipx40Module.SetAttribute(dio, 1, 1, GetAttributeCodes.DioLoadPatternFile, new StringBuilder(file)));
            // Appending a line that is not a valid entry makes validation fail with
            // DioFileEntryErr.
            System.IO.File.AppendAllText(file, "x\n");
            Assert.Equal((int)ErrorCode.DioFileEntryErr, Pipx40Module.SetAttribute(dio, 1, 1, GetAttributeCodes.DioValidatePatternFile, file));
            System.IO.File.Delete(file);
            Assert.Equal(0, Pipx40Module.Close(vi));
            Assert.Equal(0, Pipx40Module.Close(dio));
        }

        [Fact]
        public void BadSubunitGivesItsCodeAndTextAndWrappersGiveZero()
        {
            // Every output starts at 5 or a non-zero enum so the checks can prove that failing
            // wrappers reset them to zero.
            int vi = Open(1), rows = 5, cols = 5, precision = 5, year = 5, day = 5, interval = 5;
            SubunitType type = SubunitType.Matrix;
            short state = 5;
            double v = 5, i = 5, d = 5;
            PSUCapability pcaps = PSUCapability.OutputSense;
            ResCapability rcaps = ResCapability.Ref;
            Assert.Equal((int)ErrorCode.BadSub, Pipx40Module.GetSubInfo(vi, 99, 1, ref type, ref rows, ref cols));
            // On BadSub the type, rows and columns are all zeroed, not left at their old values.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { (int)type, rows, cols });
            StringBuilder text = new StringBuilder(256);
            // ErrorMessage converts any code to text without the error having occurred on the
            // session.
            Assert.Equal(0, Pipx40Module.ErrorMessage(vi, (int)ErrorCode.BadSub, text));
            Assert.Contains("Sub-unit", text.ToString());
            Assert.Equal((int)ErrorCode.BadSub, Pipx40Module.OperateSwitch(vi, 99, SwitchFunction.Channel, 1, 1, 1, SwitchAction.ActClose, ref state));
            Assert.Equal(0, state);
            // Slot 1 has no supply, so PsuGetInfo fails with SubType and zeroes voltage, current,
            // precision and capabilities.
            Assert.Equal((int)ErrorCode.SubType, Pipx40Module.PsuGetInfo(vi, 1, ref type, ref v, ref i, ref precision, ref pcaps));
            Assert.Equal(new object[] { 0.0, 0.0, 0, 0 }, new object[] { v, i, precision, (int)pcaps });
            Assert.Equal((int)ErrorCode.SubType, Pipx40Module.ResGetInfo(vi, 1, ref v, ref i, ref d, ref d, ref d, ref d, ref d, ref rcaps));
            Assert.Equal(new object[] { 0.0, 0.0, 0 }, new object[] { v, d, (int)rcaps });
            Assert.Equal((int)ErrorCode.BadSub, Pipx40Module.ReadCalibrationDate(vi, 99, CalibrationStore.User, ref year, ref day, ref interval));
            Assert.Equal(new[] { 0, 0, 0 }, new[] { year, day, interval });
            // Session handle 0 is never valid and is rejected with BadSession.
            Assert.Equal((int)ErrorCode.BadSession, Pipx40Module.SetChannelState(0, 1, 1, 1));
            Assert.Equal(0, Pipx40Module.Close(vi));
        }
    }
}
