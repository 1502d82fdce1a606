/*
 * Tests the Obnotra.Lxi.Piplx object model through PiplxManager against an LxiDevice that each
 * test instance starts in its own temporary folder, and also over the local PXI path. The
 * constructor starts the device and connects a manager to its echo and RPC ports. Dispose tears
 * them down in reverse order. Most tests open a card by its type code through Open, which also
 * clears it. They then work one family of subunits and check read-back values and the error codes
 * carried by PiplxException. The families are switches, multiplexers, matrices, resistors,
 * attenuators, power supplies, battery simulators, voltage sources, digital I/O, converters,
 * displacement modules and the BIRST self-test. Most tests close their card at the end.
 */
using System;
using System.IO;
using System.Linq;
using Obnotra.Lxi;
using Obnotra.Lxi.Communication;
using Obnotra.Lxi.Piplx;
using Obnotra.Lxi.Piplx.Birst;
using Obnotra.LxiStandIn;
using Obnotra.Pilpxi.Interop;
using Xunit;
using BatterySimulatorSubunit = Obnotra.Lxi.Piplx.BatterySimulatorSubunit;
using DisplacementModuleMode = Obnotra.Pilpxi.Interop.LvdtInputModes;
using SubunitType = Obnotra.Lxi.Piplx.SubunitType;
using SwitchAction = Obnotra.Lxi.Piplx.SwitchAction;
using SwitchFunction = Obnotra.Lxi.Piplx.SwitchFunction;

namespace Obnotra.Tests
{
    /// <summary>
    /// Obnotra.Lxi.Piplx through PiplxManager: against the stand-in chassis (stubs/LxiDevice, whose cards are those
    /// of the libpilpxi.so stand-in) and on the local PXI path.
    /// </summary>
    [Collection("pilpxi")]
    public class PiplxTests : IDisposable
    {
        /// <summary>
        /// Guid in "N" format gives 32 hex digits without hyphens, so each test-class instance, and
        /// with xUnit each test, gets a folder of its own.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "piplx-tests-" + Guid.NewGuid().ToString("N"));
        private readonly LxiDevice device;
        private readonly PiplxManager manager;

        public PiplxTests()
        {
            // The manager below is built after Start and is given the device's EchoPort and
            // RpcPort.
            device = new LxiDevice(0, 0, root);
            device.Start();
            manager = new PiplxManager("TCPIP::127.0.0.1::INSTR", device.EchoPort, device.RpcPort);
        }

        public void Dispose()
        {
            // The manager is disconnected before the device it talks to is disposed; the folder is
            // deleted last, recursively, with whatever the device wrote in it.
            manager.Disconnect();
            device.Dispose();
            Directory.Delete(root, true);
        }

        /// <summary>Opens the loaded card of the type code, cleared.</summary>
        private PiplxCard Open(string typeCode)
        {
            // Single throws if no loaded card, or more than one, has this type code; ClearCard
            // after Open resets any switch state left on the card.
            PiplxCard card = manager.Cards.Cast<PiplxCard>().Single(c => c.InfoEx.TypeCode == typeCode);
            card.Open();
            card.ClearCard();
            return card;
        }

        [Fact]
        public void ConnectLoadsTheCardsOfTheChassis()
        {
            int failures = 0;
            // The function generator card counts as a pi620 card of the chassis, not as a piplx card.
            PiplxManager other = new PiplxManager("TCPIP::127.0.0.1::INSTR", device.EchoPort, device.RpcPort, false);
            // Counts LoadCardsException events; Connect must raise none.
            other.LoadCardsException += (s, e) => failures++;
            other.Connect();
            Assert.Equal(0, failures);
            Assert.Equal(new[] { device.CardCount(CardType.PiplxCard), 1 }, new[] { other.CardsCount, device.CardCount(CardType.pi620) });
            other.Disconnect();
            // The resource with b1d2 loads just one card, the one shown as "40-500-001@1:2", the
            // type code followed by bus and slot.
            other.Connect("TCPIP::127.0.0.1::b1d2::INSTR", device.EchoPort, device.RpcPort);
            Assert.Equal("40-500-001@1:2", other.Cards.Single().ToString());
            other.Disconnect();

            // The indexer is reached through the IPiplxManager interface; card 0 is the 40-100-001
            // at bus 1, slot 1.
            PiplxCard card = (PiplxCard)((IPiplxManager)manager)[0];
            Assert.Equal("40-100-001@1:1", card.ToString());
            Assert.Equal("1001", card.InfoEx.SerialNumber);
            Assert.Equal("1.00", card.InfoEx.RevisionCode);
            // Two input and six output subunits, matching the InputSubunits and OutputSubunits
            // indexes used in the later tests.
            Assert.Equal(new[] { 2, 6 }, new[] { card.InfoEx.InputSubunitsCount, card.InfoEx.OutputSubunitsCount });
            // Connect loads the card without opening it.
            Assert.False(card.IsOpen());

            card.Open();
            Assert.True(card.IsOpen());
            Assert.Equal(SubStatus.Ok, card.InfoEx.Status());
            Assert.Equal(1, card.InfoEx.GlobalAddressSlotNumber);
            Assert.Equal(card.InfoEx.TemperatureSensorCount, card.SensorsTemperatures.Length);
            Assert.Equal(CardCapabilities.RelayCountingMemory, card.Capabilities);
            SwitchSubunit sw = (SwitchSubunit)card.OutputSubunits[0];
            // ClearCard opens bit 3 again, so ViewBit reads false.
            sw.OperateBit(3, true);
            card.ClearCard();
            Assert.False(sw.ViewBit(3));
            card.Close();
            Assert.False(card.IsOpen());

            // The power supply card reports its interlock up, and flushing relay-counting data on
            // it throws a PiplxException.
            PiplxCard psu = Open("41-750-001");
            Assert.True(psu.IsInterlockUp);
            Assert.Throws<PiplxException>(() => psu.FlushSyncRelayCountingData());
            psu.Close();
            Assert.True(manager.Version() > 0);
        }

        [Fact]
        public void SwitchingSubunitsOperateViewAndMaskTheirBits()
        {
            PiplxCard card = Open("40-100-001");
            SwitchSubunit sw = (SwitchSubunit)card.OutputSubunits[0];
            // Bits are numbered from 1: bits 1 and 16 read back in one 32-bit word as 1 | 1 << 15,
            // that is 32769.
            sw.OperateBits(new[] { 1, 16 }, true);
            Assert.Equal(new[] { 1, 16 }, sw.ViewSubunitByBits());
            Assert.Equal(new[] { 1 | 1 << 15 }, sw.ViewSubunit());
            // WriteSubunit replaces the whole state: 6 is binary 110, so bits 2 and 3 close and
            // bit 1 opens.
            sw.WriteSubunit(new[] { 6 });
            Assert.Equal(new[] { true, true, false }, new[] { sw.ViewBit(2), sw.ViewBit(3), sw.ViewBit(1) });
            // Masking 5 and 6, then unmasking 6, leaves only bit 5 masked.
            sw.MaskBits(new[] { 5, 6 }, true);
            sw.MaskBit(6, false);
            Assert.Equal(new[] { 5 }, sw.ViewMaskByBits());
            Assert.True(sw.ViewMaskBit(5));
            // WriteMask replaces the whole mask with one word, here 1 << 9, which is bit 10, and
            // ViewMask returns that word unchanged.
            sw.WriteMask(new[] { 1 << 9 });
            Assert.Equal(new[] { 1 << 9 }, sw.ViewMask());
            sw.ClearMask();
            Assert.Empty(sw.ViewMaskByBits());
            Assert.True(sw.ClosureLimit > 0 && sw.SettleTime >= 0);
            sw.ClearSubunit();
            Assert.Empty(sw.ViewSubunitByBits());

            MultiplexerSubunit mux = (MultiplexerSubunit)card.OutputSubunits[1];
            // -1 means no channel of the multiplexer is selected.
            Assert.Equal(-1, mux.GetSelectedBit());
            mux.OperateBit(3, true);
            Assert.Equal(3, mux.GetSelectedBit());
            MultichannelMultiplexerSubunit muxm = (MultichannelMultiplexerSubunit)card.OutputSubunits[2];
            // Unlike MultiplexerSubunit, which keeps only its last selected bit, the multichannel
            // multiplexer keeps both bits 2 and 4 closed.
            muxm.OperateBits(new[] { 2, 4 }, true);
            Assert.Equal(new[] { 2, 4 }, muxm.ViewSubunitByBits());
            DigitalSubunit digital = (DigitalSubunit)card.OutputSubunits[3];
            digital.OperateBits(new[] { 8, 9 }, true);
            Assert.Equal(new[] { 8, 9 }, digital.ViewSubunitByBits());
            digital.ThresholdVoltage = 1.8;
            Assert.Equal(1.8, digital.ThresholdVoltage);
            Assert.IsType<MultiplexerSubunit>(card.OutputSubunits[4]);
            FaultInsertionSubunit fault = (FaultInsertionSubunit)card.OutputSubunits[5];
            fault.OperateBits(new[] { 7 }, true);
            Assert.Equal(new[] { 7 }, fault.ViewSubunitByBits());
            card.Close();

            PiplxCard attenuatorCard = Open("41-650-001");
            VoltageAttenuatorSubunit attenuator = (VoltageAttenuatorSubunit)attenuatorCard.OutputSubunits[0];
            // Selecting bit 2 makes it the attenuator's selected bit; the offset of -3 is stored
            // and read back separately.
            attenuator.OperateBit(2, true);
            Assert.Equal(2, attenuator.GetSelectedBit());
            attenuator.SetOffset(-3);
            Assert.Equal(-3, attenuator.GetOffset());
            attenuatorCard.Close();
        }

        [Fact]
        public void MatricesOperateCrosspointsAndSwitches()
        {
            PiplxCard card = Open("40-500-001");
            MatrixSubunit matrix = (MatrixSubunit)card.OutputSubunits[0];
            // 8 rows by 16 columns give 128 bits.
            Assert.Equal(new[] { 8, 16, 128 }, new[] { matrix.Rows, matrix.Columns, matrix.BitsCount });
            // OperateCrosspoint takes row then column, while CrosspointToBit takes column then
            // row: (16, 2) gives (2 - 1) * 16 + 16 = 32, the single closed bit.
            matrix.OperateCrosspoint(2, 16, true);
            Assert.True(matrix.ViewCrosspoint(2, 16));
            int bit = matrix.CrosspointToBit(16, 2), column = 0, row = 0;
            Assert.Equal(new[] { 32 }, matrix.ViewSubunitByBits());
            Assert.Equal(32, bit);
            // The last column of a row maps back to that row and column.
            matrix.BitToCrosspoint(bit, ref column, ref row);
            Assert.Equal(new[] { 2, 16 }, new[] { row, column });
            // Bit 33 gives row (33 - 1) / 16 + 1 = 3 and column (33 - 1) % 16 + 1 = 1; note the
            // ref arguments come back column first.
            matrix.BitToCrosspoint(33, ref column, ref row);
            Assert.Equal(new[] { 3, 1 }, new[] { row, column });
            matrix.MaskCrosspoint(1, 1, true);
            Assert.True(matrix.ViewMaskCrosspoint(1, 1));
            matrix.ClearMask();
            // One subswitch per channel, and a first X segment of 16, the same as the column
            // count.
            Assert.Equal(1, matrix.SubAttribute(SubAttributeCode.ChannelSubswitches));
            Assert.Equal(16, matrix.SubAttribute(SubAttributeCode.XSegment01Size));

            Assert.IsType<RadioMatrixSubunit>(card.OutputSubunits[1]);
            MatrixPSubunit matrixP = (MatrixPSubunit)card.OutputSubunits[2];
            Assert.Equal((int)MatrixPInfo.RestrictiveX, matrixP.SubAttribute(SubAttributeCode.MatrixPTopology));
            // OperateSwitch returns true after Close, still true after a None that follows it, and
            // false after Open.
            Assert.True(matrixP.OperateSwitch(SwitchFunction.Channel, 1, 3, 1, SwitchAction.Close));
            Assert.True(matrixP.OperateSwitch(SwitchFunction.Channel, 1, 3, 1, SwitchAction.None));
            Assert.False(matrixP.OperateSwitch(SwitchFunction.Channel, 1, 3, 1, SwitchAction.Open));
            SelfAligningMatrixSubunit aligning = (SelfAligningMatrixSubunit)card.OutputSubunits[3];
            // Bits 1 and 9 are closed, and bit 9 then reads as the crosspoint at row 2, column 1.
            aligning.OperateBits(new[] { 1, 9 }, true);
            Assert.True(aligning.ViewCrosspoint(2, 1));
            // The plain matrix is one of the card's BIRST-capable subunits.
            Assert.Contains(matrix, card.BirstSubunits);
            card.Close();
        }

        [Fact]
        public void InputsAndComparatorsAreReadAndErrorsExplained()
        {
            PiplxCard card = Open("40-100-001");
            InputSubunit input = (InputSubunit)card.InputSubunits[0];
            // The input subunit's state comes back as a single word.
            Assert.Single(input.ViewSubunit());
            Assert.IsType<ComparatorSubunit>(card.InputSubunits[1]);
            card.Close();

            Assert.Equal("Bit-number out-of-range for target sub-unit", PiplxErrors.GetMessage(PiplxErrorCode.BadBit));
            // 1000 is a known error code and 12345 is not; an exception built from 1000 carries
            // that code's message.
            Assert.True(PiplxErrors.IsError(1000) && !PiplxErrors.IsError(12345));
            Assert.Equal(PiplxErrors.GetMessage(1000), new PiplxException(1000).Message);
            Assert.False(string.IsNullOrEmpty(manager.ErrorMesage(5)));
            // UpdateErrors takes the message texts from the manager, so GetMessage(5) then matches
            // the manager's text.
            PiplxErrors.UpdateErrors(manager);
            Assert.Equal(manager.ErrorMesage(5), PiplxErrors.GetMessage(5));
        }

        [Fact]
        public void ErrorPathsOfTheSwitchingSubunits()
        {
            PiplxCard card = Open("40-100-001");
            SwitchSubunit sw = (SwitchSubunit)card.OutputSubunits[0];
            // Bit 17 lies past the switch's 16 bits; the exception carries BadBit and the message
            // for code 5.
            PiplxException bad = Assert.Throws<PiplxException>(() => sw.OperateBit(17, true));
            Assert.Equal((int)PiplxErrorCode.BadBit, bad.ErrorCode);
            Assert.Equal(PiplxErrors.GetMessage(5), bad.Message);
            sw.MaskBit(4, true);
            // A masked bit cannot be operated: a DeviceException or subclass is thrown and bit 4
            // stays open.
            Assert.ThrowsAny<DeviceException>(() => sw.OperateBit(4, true));
            Assert.False(sw.ViewBit(4));
            sw.ClearMask();
            MultiplexerSubunit mux = (MultiplexerSubunit)card.OutputSubunits[1];
            mux.OperateBit(1, true);
            // Selecting bit 6 on the multiplexer drops bit 1, so only 6 remains.
            mux.OperateBit(6, true);
            Assert.Equal(new[] { 6 }, mux.ViewSubunitByBits());
            card.Close();

            // After Close, calls on the card or its subunits, including reading sensor
            // temperatures, throw with code 1000.
            Assert.Equal(1000, Assert.Throws<PiplxException>(() => sw.ViewBit(1)).ErrorCode);
            Assert.Equal(1000, Assert.Throws<PiplxException>(() => card.ClearCard()).ErrorCode);
            Assert.Equal(1000, Assert.Throws<PiplxException>(() => card.SensorsTemperatures).ErrorCode);
        }

        [Fact]
        public void LocalPxiCardsAreLoadedAndSwitched()
        {
            // An empty resource string selects the local PXI path through Pilpxi access, and it
            // loads the same number of cards as the chassis.
            PiplxManager local = new PiplxManager(string.Empty);
            Assert.True(local.IsPxiDevice());
            Assert.Equal(PxiAccessType.PilpxiAccess, local.GetPXIAccessMethod());
            Assert.Equal(manager.CardsCount, local.CardsCount);
            PiplxCard card = (PiplxCard)local[1];
            Assert.Equal("40-500-001@1:2", card.ToString());
            card.Open();
            card.ClearCard();
            MatrixSubunit matrix = (MatrixSubunit)card.OutputSubunits[0];
            // Row 3, column 4 on the 16-column matrix is bit (3 - 1) * 16 + 4 = 36.
            matrix.OperateCrosspoint(3, 4, true);
            Assert.Equal(new[] { 36 }, matrix.ViewSubunitByBits());
            Assert.Equal("40-500-001", card.InfoEx.TypeCode);
            card.Close();
            card = (PiplxCard)local[0];
            card.Open();
            // The digital subunit of card 0 reports 16 threshold voltages.
            Assert.Equal(16, ((DigitalSubunit)card.OutputSubunits[3]).GetThresholdVoltages().Length);
            card.Close();
            local.Disconnect();

            // "PXI1::9" loads only the card at slot 9.
            PiplxManager single = new PiplxManager("PXI1::9");
            Assert.Equal("40-412-001@1:9", single[0].ToString());
            single.Disconnect();
        }

        [Fact]
        public void ResistorsAreSetReadAndCalibrated()
        {
            PiplxCard card = Open("40-297-001");
            PrecisionResistorSubunit precision = (PrecisionResistorSubunit)card.OutputSubunits[0];
            Assert.Equal(new[] { 10.0, 1e6, 1000.0, 0.1, 0.01 }, new[] { precision.MinimumResistance, precision.MaximumResistance,
                precision.ReferenceResistance, precision.PrecisionPercentage, precision.PrecisionDelta });
            Assert.True(precision.Capabilities.HasFlag(ResistorCapabilities.PrecisionResistor));
            // SpecifiedValue sets the resistance and is compared to 6 decimal places;
            // CalculateOnly with 500 leaves the setting at 1000.25.
            precision.SetValue(ResistanceSettingMode.SpecifiedValue, 1000.25);
            Assert.Equal(1000.25, precision.GetValue(), 6);
            precision.SetValue(ResistanceSettingMode.CalculateOnly, 500);
            Assert.Equal(1000.25, precision.GetValue(), 6);
            // 5 ohms is below MinimumResistance of 10, giving BadResistance with the matching
            // message.
            PiplxException bad = Assert.Throws<PiplxException>(() => precision.SetValue(ResistanceSettingMode.SpecifiedValue, 5));
            Assert.Equal((int)PiplxErrorCode.BadResistance, bad.ErrorCode);
            Assert.Equal(PiplxErrors.GetMessage(bad.ErrorCode.Value), bad.Message);

            // Two values stored from calibration index 2, so 1500.5 sits at index 2 and 2500.5 at
            // index 3; SetCalibrationPoint(3) then yields 2500.5 from GetValue.
            precision.WriteFloatingPointCalibration(CalibrationStore.User, 2, new[] { 1500.5, 2500.5 });
            Assert.Equal(new[] { 1500.5, 2500.5 }, precision.ReadFloatingPointCalibration(CalibrationStore.User, 2, 2));
            precision.SetCalibrationPoint(3);
            Assert.Equal(2500.5, precision.GetValue());
            // Only the interval is passed; the stored year and day read back as today's in UTC.
            precision.WriteCalibrationDate(CalibrationStore.User, 365);
            CalibrationDate date = precision.ReadCalibrationDate(CalibrationStore.User);
            Assert.Equal(new[] { DateTime.UtcNow.Year, DateTime.UtcNow.DayOfYear, 365 }, new[] { date.Year, date.Day, date.Interval });
            // The resistor object behind the precision subunit has 24 bits.
            Assert.Equal(24, precision.GetResistorSubunitObject().BitsCount);

            ResistorSubunit resistor = (ResistorSubunit)card.OutputSubunits[1];
            // Bits 1 and 3 read back as one word, 1 + 4 = 5.
            resistor.OperateBits(new[] { 1, 3 }, true);
            Assert.Equal(new[] { 5 }, resistor.ViewSubunit());
            Assert.True(resistor.ViewBit(3));
            // Calibration index 2 stores 77 and reads back 77.
            resistor.WriteCalibration(2, 77);
            Assert.Equal(77, resistor.ReadCalibration(2));
            Assert.True(resistor.ClosureLimit > 0 && resistor.SettleTime >= 0);
            // This card reports no card-level capabilities.
            Assert.Equal(CardCapabilities.None, card.Capabilities);
            card.Close();
        }

        [Fact]
        public void AttenuatorPowerSupplyAndPowerSource()
        {
            PiplxCard card = Open("40-884-001");
            PowerAttenuatorSubunit attenuator = (PowerAttenuatorSubunit)card.OutputSubunits[0];
            // Float array: 64 steps of size 1 across 6 pads.
            Assert.Equal(new[] { 64f, 1f, 6f }, new[] { attenuator.StepsCount, attenuator.StepSize, attenuator.PadsCount });
            Assert.False(string.IsNullOrEmpty(attenuator.AttenuatorType));
            // Setting 5 reads back 5 and closes pads 1 and 3 while leaving pad 2 open; pad 3 alone
            // is worth 4.
            attenuator.SetValue(5);
            Assert.Equal(5f, attenuator.GetValue());
            Assert.Equal(new[] { true, false, true }, new[] { attenuator.ViewBit(1), attenuator.ViewBit(2), attenuator.ViewBit(3) });
            Assert.Equal(4f, attenuator.PadValue(3));
            // 64 is rejected with BadAttenuation.
            Assert.Equal((int)PiplxErrorCode.BadAttenuation, Assert.Throws<PiplxException>(() => attenuator.SetValue(64)).ErrorCode);
            card.Close();

            card = Open("41-750-001");
            PowerSupplySubunit psu = (PowerSupplySubunit)card.OutputSubunits[0];
            Assert.True(psu.RatedVoltage > 0 && psu.RatedCurrent > 0);
            Assert.False(string.IsNullOrEmpty(psu.PowerSupplyType));
            // 12.5 V is stored and read back; Enable turns the output on and off through IsEnable.
            psu.SetValue(12.5);
            Assert.Equal(12.5, psu.GetValue());
            psu.Enable(true);
            Assert.True(psu.IsEnable);
            psu.Enable(false);
            Assert.False(psu.IsEnable);
            // With another status flag beside the inhibit (calibration due), the supply still reads as inhibited.
            PilpxiModule.WriteCalDate(card.Info.Id, 1, CalibrationStore.User, 0);
            Assert.Equal(SubStatus.PowerSupplyInhibited | SubStatus.CalibrationDue, psu.Status());
            Assert.False(psu.IsEnable);
            PilpxiModule.WriteCalDate(card.Info.Id, 1, CalibrationStore.User, 365);
            // 31 V is rejected with BadVoltage.
            Assert.Equal((int)PiplxErrorCode.BadVoltage, Assert.Throws<PiplxException>(() => psu.SetValue(31)).ErrorCode);

            PowerSourceSubunit source = (PowerSourceSubunit)card.OutputSubunits[1];
            // Voltage, current, mode and slew rate are each stored independently and read back.
            source.SetVoltage(3.3);
            source.SetCurrent(250);
            source.SetMode(PowerSourceModes.Mode0to24mA);
            source.SetSlewRate(7);
            Assert.Equal(3.3, source.GetVoltage());
            Assert.Equal(250, source.GetCurrent());
            Assert.Equal(PowerSourceModes.Mode0to24mA, source.GetMode());
            Assert.Equal(7, source.GetSlewRate());
            card.Close();
        }

        [Fact]
        public void BatterySimulatorChannels()
        {
            PiplxCard card = Open("41-752-001");
            // The battery channel is output subunit 1, the second channel of the card.
            BatterySimulatorSubunit battery = (BatterySimulatorSubunit)card.OutputSubunits[1];
            battery.Voltage = 4.2;
            battery.Current = 0.5;
            Assert.Equal(new[] { 4.2, 0.5 }, new[] { battery.Voltage, battery.Current });
            BatterySimulatorExtension all = card.GetBatterySimulatorExtension();
            // One flag per channel: {false, true} enables the second channel, the same one the
            // battery object reads as Enabled; disabling it through the subunit shows up in the
            // extension too.
            all.SetEnable(new[] { false, true });
            Assert.Equal(new[] { false, true }, all.GetEnable());
            Assert.True(battery.Enabled);
            battery.Enabled = false;
            Assert.Equal(new[] { false, false }, all.GetEnable());
            Assert.True(all.IsInterlockUp && card.IsInterlockUp);
            // 25 V is rejected with BadVoltage.
            Assert.Equal((int)PiplxErrorCode.BadVoltage, Assert.Throws<PiplxException>(() => battery.Voltage = 25).ErrorCode);
            // A card without battery simulator channels returns no extension.
            Assert.Null(Open("40-884-001").GetBatterySimulatorExtension());
            card.Close();
        }

        [Fact]
        public void VoltageSourceRangesAndThermocouple()
        {
            PiplxCard card = Open("41-610-001");
            ProgrammableVoltageSource source = (ProgrammableVoltageSource)card.OutputSubunits[0];
            source.Range = ProgrammableVoltageSourceRange.Medium;
            Assert.Equal(ProgrammableVoltageSourceRange.Medium, source.Range);
            source.Voltage = 1.25;
            Assert.Equal(1.25, source.Voltage);
            // Ranges can be indexed by range value or read through named properties such as High.
            ProgrammableVoltageSourceRangeInfo low = source.Ranges[ProgrammableVoltageSourceRange.Low];
            Assert.True(low.Minimum < low.Medium && low.Medium < low.Maximum);
            Assert.True(source.Ranges.High.Maximum > low.Maximum);
            source.Pot = 42;
            Assert.Equal(42, source.Pot);
            Assert.False(string.IsNullOrEmpty(source.Type));

            ProgrammableVoltageSourceTemperatureExtension thermocouple = source.TemperatureConverter;
            thermocouple.Type = ThermocoupleTemperatureTypes.K;
            thermocouple.Scale = ThermocoupleTemperatureScales.Celsius;
            Assert.Equal(new object[] { ThermocoupleTemperatureTypes.K, ThermocoupleTemperatureScales.Celsius }, new object[] { thermocouple.Type, thermocouple.Scale });
            // 100 °C reads as 212 °F after the scale change, 100 * 9 / 5 + 32, while the source
            // voltage stays the same, so the scale changes only the units read.
            thermocouple.Temperature = 100;
            Assert.Equal(100, thermocouple.Temperature, 6);
            double voltage = source.Voltage;
            thermocouple.Scale = ThermocoupleTemperatureScales.Fahrenheit;
            Assert.Equal(212, thermocouple.Temperature, 6);
            Assert.Equal(voltage, source.Voltage);

            // Two calibration values stored from index 0, then a 90-day interval.
            source.WriteFloatingPointCalibration(CalibrationStore.User, 0, new[] { 0.5, -0.25 });
            Assert.Equal(new[] { 0.5, -0.25 }, source.ReadFloatingPointCalibration(CalibrationStore.User, 0, 2));
            source.WriteCalibrationDate(CalibrationStore.User, 90);
            Assert.Equal(90, source.ReadCalibrationDate(CalibrationStore.User).Interval);
            ProgrammableVoltageSource second = (ProgrammableVoltageSource)card.OutputSubunits[1];
            // The second source has no calibration date, giving NoCalibrationData; 500 V on it
            // gives BadVoltage.
            Assert.Equal((int)PiplxErrorCode.NoCalibrationData,
                Assert.Throws<PiplxException>(() => second.ReadCalibrationDate(CalibrationStore.User)).ErrorCode);
            Assert.Equal((int)PiplxErrorCode.BadVoltage, Assert.Throws<PiplxException>(() => second.Voltage = 500).ErrorCode);
            card.Close();
        }

        [Fact]
        public void DigitalInputOutputPortsAndPatternFiles()
        {
            PiplxCard card = Open("40-412-001");
            DigitalInputOutputSubunit port = (DigitalInputOutputSubunit)card.OutputSubunits[0];
            Assert.Equal(8, port.Channels.Count);
            // After clearing, SetDirection sets the first four channels in order and the fifth
            // keeps its cleared direction; Direction then reads 2.
            port.Direction = 0;
            port.SetDirection(new[] { true, true, false, true });
            Assert.Equal(2, port.Direction);
            Assert.Equal(new[] { true, true, false, true, false }, port.Channels.Take(5).Select(c => c.Direction));
            port.Channels[2].Direction = true;
            // With channel 2 made an output, states {true, false, true} give State 1 + 4 = 5.
            port.SetState(new[] { true, false, true });
            Assert.Equal(5, port.State);
            Assert.True(port.Channels[2].State);
            port.Channels[4].Direction = false;
            // Writing the state of a channel set as an input gives DioPortDisabled and disables
            // the port until ReEnable.
            Assert.Equal((int)PiplxErrorCode.DioPortDisabled, Assert.Throws<PiplxException>(() => port.Channels[4].State = true).ErrorCode);
            Assert.False(port.IsEnabled);
            port.ReEnable();
            Assert.True(port.IsEnabled);

            // Positions 0 to 3 get 0x10 to 0x13, so position 2 holds 0x12.
            for (int position = 0; position < 4; position++)
                port.SetPattern(position, (byte)(0x10 + position));
            Assert.Equal(0x12, port.GetPattern(2));
            DigitalInputOutputExtension patterns = card.GetDigitalInputOutputExtension();
            // Position 3 is set on each port in order, so the second port gets 0x23.
            patterns.SetAllPortsPattern(3, new[] { 0x13, 0x23 });
            Assert.Equal(0x23, ((DigitalInputOutputSubunit)card.OutputSubunits[1]).GetPattern(3));
            Assert.Equal(new[] { 0x13, 0x23 }, patterns.GetAllPortsPattern(3));
            string local = Path.Combine(root, "local.pattern");
            patterns.DownloadPatternFile(0, 3, local);
            string[] lines = File.ReadAllLines(local);
            // Each line of the downloaded file is a position and a hex value, so "2 12" is
            // position 2 holding 0x12; editing it to "2 5A" and uploading sets 0x5A.
            Assert.Contains("2 12", lines);
            File.WriteAllLines(local, lines.Select(line => line == "2 12" ? "2 5A" : line));
            Assert.True(patterns.ValidatePatternFile(local));
            patterns.UploadPatternFile(local);
            Assert.Equal(0x5A, port.GetPattern(2));
            // A header with an unparseable line fails validation, and the results text names a bad
            // entry.
            File.WriteAllText(local, "DIO PATTERN 1\nnot a pattern\n");
            Assert.False(patterns.ValidatePatternFile(local));
            Assert.Contains("bad entry", patterns.GetPatternFileValidationResults());
            card.Close();
        }

        [Fact]
        public void ConverterAndDisplacementModule()
        {
            PiplxCard card = Open("40-412-001");
            DigitalAnalogConverterSubunit converter = (DigitalAnalogConverterSubunit)card.OutputSubunits[2];
            // Mode, current, voltage and enable are stored separately and all read back.
            converter.Mode = DigitalAnalogConverterMode.Current;
            converter.Current = 12.5;
            converter.Voltage = 2.5;
            converter.IsEnabled = true;
            Assert.Equal(DigitalAnalogConverterMode.Current, converter.Mode);
            Assert.Equal(new[] { 12.5, 2.5 }, new[] { converter.Current, converter.Voltage });
            Assert.True(converter.IsChannelEnabled());
            converter.CurrentRange = DigitalAnalogConverterCurrentRange.Range4To20mA;
            Assert.Equal(DigitalAnalogConverterCurrentRange.Range4To20mA, converter.CurrentRange);
            card.Close();

            card = Open("40-265-001");
            DisplacementModuleSubunit module = (DisplacementModuleSubunit)card.OutputSubunits[0];
            // Some values read back through getter methods rather than the same properties.
            module.ChannelMode = DisplacementModuleMode.Resolver;
            module.ChannelPercentPosition = 37.5;
            module.ChannelVoltageSum = 1.5;
            module.PhaseDelayA = 0.25;
            module.IsChannelInvertedA = true;
            module.AutoInputGain = 3;
            module.ChannelPosition = -1200;
            module.ChannelDelayA = 15;
            module.ChannelLosTreshold = 40;
            Assert.Equal(DisplacementModuleMode.Resolver, module.GetChannelMode());
            Assert.Equal(new[] { 37.5, 1.5, 0.25 }, new[] { module.ChannelPercentPosition, module.ChannelVoltageSum, module.PhaseDelayA });
            Assert.True(module.GetChannelInvertedA());
            Assert.Equal(new[] { 3, -1200, 15, 40 }, new[] { module.GetAutoInputGain(), module.ChannelPosition, module.ChannelDelayA, module.ChannelLosTreshold });
            card.Close();
        }

        [Fact]
        public void BirstSelfTest()
        {
            PiplxCard card = Open("40-500-001");
            // The 40-500-001 card has exactly one BIRST subunit, its plain matrix.
            MatrixSubunit matrix = (MatrixSubunit)card.BirstSubunits.Single();
            Assert.True(matrix.HasBirst());
            // The chars promote to int, so this is an int array; the 16 and 8 lines match the
            // matrix's 16 columns and 8 rows.
            Assert.Equal(new[] { 'X', 16, 'Y', 8, 1 }, new[] { matrix.GetBirstAxis1(), matrix.GetBirstLine1(), matrix.GetBirstAxis2(), matrix.GetBirstLine2(), matrix.GetBirstPoles() });
            Assert.Equal(1000, card.GetBisrtReferenceResistance());
            Assert.Equal(BirstTopology.Topology001, card.GetBirstTopology());
            Assert.Equal((BirstControls1)0x0F, card.GetBirstCapabilities());
            Assert.Equal(1000, card.GetBirstAttribute(BirstAttributes.CardRefRes1));
            // The generic overload returns the same attribute as uint.
            Assert.Equal(1000u, card.GetBirstAttribute<uint>(BirstAttributes.CardRefRes1));
            // A BirstControls2 value written to the control register reads back through the
            // generic getter.
            card.SetBirstControlRegister(BirstControls2.AnalogSw1 | BirstControls2.AnalogSw4);
            Assert.Equal(BirstControls2.AnalogSw1 | BirstControls2.AnalogSw4, card.GetBirstControlRegister<BirstControls2>());
            matrix.OperateCrosspoint(1, 1, true);
            matrix.OperateCrosspoint(2, 2, true);
            card.SetBirstControlRegister(BirstControls1.Connect);
            Assert.Equal(100, matrix.DoBirstMeasuremnt());

            // Disposing the feature puts the control register back to None.
            using (BirstFeature feature = new BirstFeature(card))
            {
                Assert.Equal(new[] { 16, 8, 1 }, new[] { feature.Line1, feature.Line2, feature.Poles });
                Assert.Equal(1.0, feature.ReferenceResistance[0]);
                Assert.Equal(2000.0, feature.GetMeasuredReferenceResistance(feature.DefaultCurrent, feature.DefaultGain));
                Assert.Equal(200.0, feature.Measure(BirstFeature.BirstConnectType.Toggle));
                Assert.False(feature.IsConnected);
                // Choosing Matrix mode writes Connect and PolarityReverser to the control
                // register.
                feature.MeasurementMode = BirstFeature.BirstConnectionMode.Matrix;
                Assert.Equal(BirstControls1.Connect | BirstControls1.PolarityReverser, card.GetBirstControlRegister<BirstControls1>());
            }
            Assert.Equal(BirstControls1.None, card.GetBirstControlRegister<BirstControls1>());

#pragma warning disable 618
            BirstCardInfo info = new BirstCardInfo(card, card.OutputSubunits.Count);
            Assert.Equal(4, info.Subunits.Count);
            // Two values written from index 1 of store 0 read back in order.
            info.WriteCal(1, 0, 1, new uint[] { 7, 8 });
            Assert.Equal(new uint[] { 7, 8 }, info.ReadCal(1, 0, 1, 2));
            info.WriteCalDate(1);
            Assert.Equal(DateTime.UtcNow.Date, info.ReadCalDate(1));
            // This overload writes 5 to a place read by ReadCal(1, 1), while index 1 of store 0
            // still reads 7.
            info.WriteCal(1, new uint[] { 5 });
            Assert.Equal(new uint[] { 5, 7 }, new[] { info.ReadCal(1, 1)[0], info.ReadCal(1, 0, 1, 1)[0] });
            info.WriteCalDate();
            Assert.Equal(DateTime.UtcNow.Date, info.ReadCalDate());
            // unchecked lets the constant -1000 be cast to uint, 4294966296, the second reading.
            Assert.Equal(new[] { 1000u, unchecked((uint)-1000) }, info.Subunits[0].BipolarMeasurement());
            info.Controls = BirstControls1.None;
#pragma warning restore 618
            // The resistor card is not a BIRST card.
            Assert.False(BirstCardInfo.IsBirstCard(Open("40-297-001")));
            card.Close();
        }
    }
}
