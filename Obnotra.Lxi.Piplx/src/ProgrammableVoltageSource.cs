using System;
using System.Text;
using Obnotra.Lxi.Piplx.Interop;
using Obnotra.Lxi.Piplx.Properties;
using Obnotra.Pilpxi.Interop;
using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// The ProgrammableVoltageSource class represents subunit 49 available on 40-751 PSU Card and 40-571 750V HV Card.
    /// </summary>
    /// <remarks>
    /// The PSU card contains four individually programmable high accuracy voltage sources whilst the
    /// 750V card contains a single programmable source. The programmable voltage sources come in three
    /// ranges, a low range with a voltage span of ±4V, a medium range of ±40V and a high range
    /// of ±400V. The precision reference device used in the design is only capable of providing
    /// 4V and -4V outputs and therefore in order to achieve the two higher voltage ranges a precision gain
    /// block and an attenuator are switched in as required.
    /// There are two registers that determine the output of the programmable voltage source,
    /// the range POT and the precision POT. The range POT is a 15 bit register where the least significant
    /// bit is 25/32767 and the most significant is 6.25/32767. This allows the voltage range to span
    /// from ±-6.25V up to ±6.25V in 190µV steps.
    /// </remarks>
    [Serializable]
    public sealed class ProgrammableVoltageSource : Subunit, IProgrammableVoltageSource
    {
        #region Internal fields

        /// <summary>
        /// Bit count supplied by the caller; it sizes the ViewSubunit result.
        /// </summary>
        private int bitsCount;

        #endregion

        #region Constructor

        internal ProgrammableVoltageSource(PiplxCard card, int subunitNumber, int bitsCount)
            : base(card, subunitNumber, SubunitType.ProgrammableVoltageSource, true)
        {
            this.bitsCount = bitsCount;
            // Both helpers are created once with this subunit as owner and kept for its lifetime.
            this.ColdJunctionCompensationBlock = new ColdJunctionCompensationBlock(this);
            this.Ranges = new ProgrammableVoltageSourceRanges(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets ColdJunctionCompensationBlock for direct access to its commands and properties.
        /// </summary>
        /// <remarks>
        /// Thermocouple sources have a cold junction compensation feature. This allows the system to
        /// maintain a reliable isothermal reference point at the end of each thermocouple lead and
        /// thereby compensate for the effects of shifts in the environmental temperature surrounding
        /// the relay switching matrix. Under normal operating conditions this feature should remain
        /// switched on at all times.In this mode, an IDT TsensorT defined sensor type is set up on
        /// channels 0-47 using the TemperatureConverter property,
        /// Where cold junction compensation is switched off, a programmable TsensorT defined sensor
        /// type is set up using the TemperatureConverter property.
        /// </remarks>
        public ColdJunctionCompensationBlock ColdJunctionCompensationBlock
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets range register bit field that determines range of supported outputs for
        /// the selected source on 40-751 PSU Card and the 40-571 750V HV Card.
        /// </summary>
        public byte Pot
        {
            get
            {
                byte value = 0;
                // Reads with GetPot while the setter writes SavePot; the two use different
                // attribute codes.
                this.Card.PiplxManager.GetAttribute(
                    Card.Info.Id, SubunitNumber, true, AttributeCode.GetPot, ref value, sizeof(byte));

                return value;
            }
            set
            {
                // This saves the pot value; SetPot below writes a temporary value that the driver
                // overwrites later.
                this.Card.PiplxManager.SetAttribute(
                    Card.Info.Id, SubunitNumber, true, AttributeCode.SavePot, value, sizeof(byte));
            }
        }

        /// <summary>
        /// Gets or sets range of available outputs for the selected source.
        /// </summary>
        /// <remarks>
        /// Refer to section "Guard Relays and their Operation" to understand the high voltage range operation.
        /// </remarks>
        public ProgrammableVoltageSourceRange Range
        {
            get
            {
                int data = 0;
                // SetRange is the attribute code for both get and set; the integer read is cast to
                // the range enum without validation.
                this.Card.PiplxManager.GetAttribute(
                  Card.Info.Id, SubunitNumber, true, AttributeCode.SetRange, ref data, sizeof(int));
                return (ProgrammableVoltageSourceRange)data;
            }
            set
            {
                this.Card.PiplxManager.SetAttribute(
                 Card.Info.Id, SubunitNumber, true, AttributeCode.SetRange, (int)value, sizeof(int));
            }
        }


        /// <summary>
        /// Gets extension for direct access to its commands and properties.
        /// </summary>
        public ProgrammableVoltageSourceRanges Ranges
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets extension for direct access to its commands and properties.
        /// </summary>
        /// <remarks>
        /// This extension is used for temperature conversion and corosponding operations.
        /// </remarks>
        public ProgrammableVoltageSourceTemperatureExtension TemperatureConverter
        {
            get
            {
                // A new extension object is returned on every access; it holds no state of its own
                // beyond the subunit.
                return new ProgrammableVoltageSourceTemperatureExtension(this);
            }
        }

        /// <summary>
        /// Gets type of source.
        /// </summary>
        /// <remarks>
        /// The value returned contains the source type, possible ranges for that channel and other
        /// features available.
        /// </remarks>
        public string Type
        {
            get
            {
                // The builder's capacity is the buffer size passed for the text to come back in.
                StringBuilder dump = new StringBuilder(1024);
                Card.PiplxManager.GetAttribute(Card.Info.Id, SubunitNumber, true,
                    AttributeCode.DataDump, ref dump, dump.Capacity);
                return dump.ToString();
            }
        }

        /// <summary>
        /// Gets or sets output voltage on 40-751 PSU Card, 40-571 750V HV Card.
        /// </summary>
        public double Voltage
        {
            get
            {
                // Voltage goes through SubunitFunctions rather than the attribute calls used by
                // Pot and Range.
                return SubunitFunctions.VsourceGetVoltage(Card, this.SubunitNumber);
            }
            set
            {
                SubunitFunctions.VsourceSetVoltage(Card, this.SubunitNumber, value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clear relay memory of selected subunit of selected card to the value of 0.
        /// </summary>
        public void ClearSubunit()
        {
            SubunitFunctions.ClearSubunit(Card, this.SubunitNumber);
        }

        /// <summary>
        /// Reads calibration date out of registry for specified calibration store.
        /// </summary>
        /// <param name="store">Calibration store to read data from.</param>
        public CalibrationDate ReadCalibrationDate(CalibrationStore store)
        {
            int year = 0;
            int month = 0;
            int interval = 0;
            // Stays null only until the open path assigns it; the closed path throws, so null is
            // never returned.
            CalibrationDate date = null;

            if (Card.IsOpen())
            {
                this.Card.PiplxManager.ReadCalibrationDate(
                   Card.Info.Id, this.SubunitNumber, (int)store, ref year, ref month, ref interval);
                date = new CalibrationDate(year, month, interval);
            }
            else
            {
                throw new PiplxException(PiplxErrorCodes.CardNotOpen);
            }
            return date;
        }

        /// <summary>
        /// Reads floating point values out of the given calibration store from specified offset.
        /// </summary>
        /// <param name="store">Calibration store to read data from.</param>
        /// <param name="offset">Offset in calibration store to start reading from.</param>
        /// <param name="numValues">The number of floating point values to read out.</param>
        /// <returns>Data stored in calibration store.</returns>
        public double[] ReadFloatingPointCalibration(CalibrationStore store, int offset, int numValues)
        {
            if (Card.IsOpen())
            {
                // numValues fixes the buffer size that the read fills.
                double[] data = new double[numValues];
                this.Card.PiplxManager.ReadFloatingPointCalibration(
                  Card.Info.Id, this.SubunitNumber, (int)store, offset, ref data);
                return data;
            }
            throw new PiplxException(PiplxErrorCodes.CardNotOpen);
        }

        /// <summary>
        /// Temporarily sets the variable resistor register to the passed value.
        /// </summary>
        /// <remarks>
        /// The operation is the same as the calibration compensation but will be overwritten by the
        /// driver when a command is passed out that sets the output parameter.
        /// This allows the user to temporarily change the register to aid in diagnostics.
        /// </remarks>
        /// <param name="value">Value to write.</param>
        public void SetPot(int value)
        {
            // No open-card check here, unlike the calibration methods; the call goes straight to
            // the manager.
            this.Card.PiplxManager.SetAttribute(
                   Card.Info.Id, SubunitNumber, true, AttributeCode.SetPot, value, sizeof(int));
        }

        /// <summary>
        /// Gets the state of all switch relays in the subunit disregarding any commands that have been
        /// entered into the driver since the last write/update.
        /// </summary>
        /// <returns>
        /// A 32-bit integer value that represents the state of relay switches.<br/>
        /// Bit 0 represents digital output line 0 of the subunit, bit 1 - line 1 of subunit and
        /// so on.
        /// Bit value 1 represents closed relay contact (or on condition) state, bit equal to zero
        /// represents opened relay contact (or off) state.
        /// </returns>
        public int[] ViewSubunit()
        {
            // bitsCount from the constructor bounds the state read back.
            return SubunitFunctions.ViewSubunit(Card, this.SubunitNumber, this.IsOutput, this.bitsCount);
        }

        /// <summary>
        /// Writes calibration date into registry with specified calibration store.
        /// </summary>
        /// <param name="store">Calibration store to write data to.</param>
        /// <param name="interval">Calibration interval in months.</param>
        public void WriteCalibrationDate(CalibrationStore store, int interval)
        {
            if (Card.IsOpen())
            {
                this.Card.PiplxManager.WriteCalibrationDate(
                    Card.Info.Id, this.SubunitNumber, (int)store, interval);
            }
            else
            {
                throw new PiplxException(PiplxErrorCodes.CardNotOpen);
            }
        }

        /// <summary>
        /// Writes floating point values into the specified calibration store at given offset.
        /// </summary>
        /// <param name="store">Calibration store to write data to.</param>
        /// <param name="offset">Offset in calibration store to start writing at.</param>
        /// <param name="data">Data to write to calibration store.</param>
        public void WriteFloatingPointCalibration(CalibrationStore store, int offset, double[] data)
        {
            if (Card.IsOpen())
            {
                this.Card.PiplxManager.WriteFloatingPointCalibration(
                    Card.Info.Id, this.SubunitNumber, (int)store, offset, data);
            }
            else
            {
                throw new PiplxException(PiplxErrorCodes.CardNotOpen);
            }
        }

        /// <summary>
        /// Transfers subunit setting to the specified subunit relay memory file.
        /// </summary>
        /// <remarks>
        /// Each bit in data parameeter corresponds to relay or digital out line starting from sb 0 .. msb n
        /// where n is number of bits.
        /// Bit equal to zero represents open or normally open (i.e. non-operated) state.
        /// Bit equal to one based on normally open or normally closed state can represent either
        /// operate or not operated state of the digital output or relay line.
        /// </remarks>
        /// <param name="data">A 32-bit integer value that represents the state of relay switches or
        /// digital output lines.
        /// Bit 0 represents line 0 of the subunit, bit 1 - line 1, and so on.
        /// Bit value 1 represents closed relay contact (or on condition) state, bit equal to zero
        /// represents not operated relay contact (or off) state (based on Normally open or
        /// Normally closed state of the contact).
        /// </param>
        public void WriteSubunit(int[] data)
        {
            SubunitFunctions.WriteSubunit(Card, this.SubunitNumber, data);
        }

        #endregion

    }
}
