using System;
using Obnotra.Lxi.Piplx.Interop;
using Obnotra.Pilpxi.Interop;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// The PrecisionResistorSubunit class represents subunit [332 .. 343] available on
    /// 40-337, 40-537 Modular VXI 16 or 17 Channel Selectable Resistive Load.
    /// </summary>
    /// <remarks>
    /// The Selectable Resistive Load card provides sixteen high-precision resistances which can be
    /// controlled and read back programmatically.
    /// </remarks>
    [Serializable]
    public sealed class PrecisionResistorSubunit : Subunit, IPrecisionResistorSubunit
    {
        #region Internal fields

        /// <summary>
        /// NaN marks a value not yet loaded; each getter calls RefreshResistorInfo again while its
        /// field stays NaN.
        /// </summary>
        double minResistance;
        double maxResistance;
        double referenceResistance;
        double precisionPercentage;
        double precisionDelta;
        double internalDelta;
        /// <summary>
        /// None marks capabilities as not loaded, so a card that truly reports no capabilities is
        /// queried on every read of Capabilities.
        /// </summary>
        ResistorCapabilities capabilities;
        int settleTime;

        #endregion

        #region Constructors

        /// <param name="baseCard">PiplxCard class instance that owns this subunit.</param>
        /// <param name="subunitNumber">Subunit number to use in Pilpx functions.</param>
        internal PrecisionResistorSubunit(PiplxCard baseCard, int subunitNumber)
            : base(baseCard, subunitNumber, SubunitType.Resistor, true)
        {
            this.settleTime = SubunitFunctions.SettleTime(baseCard, subunitNumber);
            // Every field starts as NaN so that a failed info read leaves it NaN and a later
            // property access retries.
            minResistance = maxResistance = referenceResistance = precisionPercentage =
                precisionDelta = internalDelta = double.NaN;
            capabilities = ResistorCapabilities.None;
            RefreshResistorInfo();
        }

        /// <summary>
        /// This overload takes the values directly and makes no info call; int1 is accepted but not
        /// stored.
        /// </summary>
        internal PrecisionResistorSubunit(
            PiplxCard baseCard,
            int subunitNumber,
            double minResistance,
            double maxResistance,
            double referenceResistance,
            double precisionPercentage,
            double precisionDelta,
            double internalDelta,
            double int1,
            int capabilities)
            : base(baseCard, subunitNumber, SubunitType.Resistor, true)
        {
            this.settleTime = SubunitFunctions.SettleTime(baseCard, subunitNumber);
            this.minResistance = minResistance;
            this.maxResistance = maxResistance;
            this.referenceResistance = referenceResistance;
            this.precisionPercentage = precisionPercentage;
            this.precisionDelta = precisionDelta;
            this.internalDelta = internalDelta;
            // Enum.ToObject accepts any integer, so bits with no matching ResistorCapabilities
            // member are kept in the mask.
            this.capabilities = (ResistorCapabilities)Enum.ToObject(typeof(ResistorCapabilities), capabilities);
        }
        #endregion

        private void RefreshResistorInfo()
        {
            // int1 receives an output of ResistorInfo but is not stored anywhere.
            double int1 = 0.0;
            int capabilities = 0;
            // Any exception is swallowed, so a failed read leaves fields as they were, NaN or
            // None, and is retried on the next property access.
            try
            {
                this.Card.PiplxManager.ResistorInfo(
                    Card.Info.Id, this.SubunitNumber, ref minResistance, ref maxResistance, ref referenceResistance,
                    ref precisionPercentage, ref precisionDelta, ref int1, ref internalDelta, ref capabilities);
                this.capabilities = (ResistorCapabilities)Enum.ToObject(typeof(ResistorCapabilities), capabilities);
            }
            catch (Exception)
            { }
        }

        #region Properties

        /// <summary>
        /// Gets subunit capabilities represented as mask of ResistorCapabilities enumeration values.
        /// </summary>
        /// <remarks>
        /// Values of enumeration are resistor capabilities having one to one mapping from
        /// hardware defined values.<br />
        /// Currently supported capabilities are:<br />
        /// 1. <b>ReadBack</b> - Ability to read the selected load value.<br />
        /// 2. <b>SetPercentage</b> - Ability to switch the load resistors based upon a
        ///    percentage of the reference resistance.<br />
        /// 3. <b>Calibrate</b> - Device supports calibration.
        /// </remarks>
        public ResistorCapabilities Capabilities
        {
            get
            {
                // Re-queries while still None; see the field note on cards that report no
                // capabilities.
                if (this.capabilities == ResistorCapabilities.None)
                {
                    RefreshResistorInfo();
                }
                return this.capabilities;
            }
        }

        /// <summary>
        /// Gets worst-case variation between adjacent resistance values in ohms.
        /// </summary>
        public double InternalDelta
        {
            get
            {
                if (double.IsNaN(internalDelta))
                {
                    RefreshResistorInfo();
                }
                return internalDelta;
            }
        }

        /// <summary>
        /// Gets normalized value of resistor.
        /// </summary>
        /// <remarks>
        /// Switching a value gives access to a range of resistances from
        /// minimum to maximum. In this case we select value as resistance between
        /// minimum and maximum resistances.
        /// </remarks>
        public double ReferenceResistance
        {
            get
            {
                if (double.IsNaN(referenceResistance))
                {
                    RefreshResistorInfo();
                }
                return referenceResistance;
            }
        }

        /// <summary>
        /// Gets precision for a resistance value necessary to switch a resistor to.
        /// </summary>
        /// <remarks>
        /// Switching a value gives access to a range of resistances from
        /// minimum to maximum. In this case we select value as resistance between
        /// minimum and maximum resistances.
        /// </remarks>
        public double PrecisionPercentage
        {
            get
            {
                if (double.IsNaN(precisionPercentage))
                {
                    RefreshResistorInfo();
                }
                return precisionPercentage;
            }
        }

        /// <summary>
        /// Gets precision for a resistance value necessary to switch a resistor to in ohms.
        /// </summary>
        /// <remarks>
        /// Switching a value gives access to a range of resistances from
        /// minimum to maximum. In this case we select value as resistance between
        /// minimum and maximum resistances.
        /// </remarks>
        public double PrecisionDelta
        {
            get
            {
                if (double.IsNaN(precisionDelta))
                {
                    RefreshResistorInfo();
                }
                return precisionDelta;
            }
        }

        /// <summary>
        /// Gets minimal resistance value in ohms to which a resistor could be switched to.
        /// </summary>
        public double MinimumResistance
        {
            get
            {
                if (double.IsNaN(minResistance))
                {
                    RefreshResistorInfo();
                }
                return minResistance;
            }
        }

        /// <summary>
        /// Gets maximum resistance value in ohms to which a resistor could be switched to.
        /// </summary>
        public double MaximumResistance
        {
            get
            {
                if (double.IsNaN(maxResistance))
                {
                    RefreshResistorInfo();
                }
                return maxResistance;
            }
        }

        #endregion

        #region IPrecisionResistorSubunit members

        /// <summary>
        /// Gets Number of milliseconds to be waited before considering operation completed.
        /// </summary>
        public int SettleTime
        {
            get
            {
                return this.settleTime;
            }
        }

        /// <summary>
        /// Selects a resistor to value at a given calibration point.
        /// </summary>
        /// <remarks>
        ///  Index parameter variation determines the internal resistor and the offset to that resistor to
        /// provide the calibration point. The greater the index value, the finer the calibration point will be.
        /// Minimum value of index equals one and maximum - sixteen.
        /// </remarks>
        /// <param name="index">Index for a calibration point to select.</param>
        public void SetCalibrationPoint(int index)
        {
            if (Card.IsOpen())
            {
                // Per the remarks, the index ranges from one to sixteen; it is passed unchecked
                // here.
                this.Card.PiplxManager.SetCalibrationPoint(Card.Info.Id, this.SubunitNumber, index);
            }
            else
            {
                throw new PiplxException(PiplxErrorCodes.CardNotOpen);
            }
        }

        /// <summary>
        /// Gets current resistance on a resistor subunit.
        /// </summary>
        /// <returns>The resistance in ohms.</returns>
        public double GetValue()
        {
            if (Card.IsOpen())
            {
                double value = 0;
                this.Card.PiplxManager.GetResistance(Card.Info.Id, this.SubunitNumber, ref value);
                return value;
            }
            throw new PiplxException(PiplxErrorCodes.CardNotOpen);
        }

        /// <summary>
        /// Sets resistance on a resistor subunit according to a specified
        /// mode and value.
        /// </summary>
        /// <remarks>
        /// The ResistanceSettingMode determines how the value parameter will be used; either to specify
        /// the resistance based upon a calibration point (index value) or to specify the resistance
        /// referenced to the resistor reference value (percentage of reference resistance).
        /// </remarks>
        /// <param name="mode">Set resistance method.</param>
        public void SetValue(ResistanceSettingMode mode, double value)
        {
            if (Card.IsOpen())
            {
                // The mode is sent as an integer and decides whether value is read as an index or
                // a percentage.
                this.Card.PiplxManager.SetResistance(Card.Info.Id, this.SubunitNumber, (int)mode, value);
            }
            else
            {
                throw new PiplxException(PiplxErrorCodes.CardNotOpen);
            }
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
                // The buffer size fixes how many values are read; numValues of zero yields an
                // empty array, and a negative value throws before the card is called.
                double[] data = new double[numValues];
                this.Card.PiplxManager.ReadFloatingPointCalibration(
                  Card.Info.Id, this.SubunitNumber, (int)store, offset, ref data);
                return data;
            }
            throw new PiplxException(PiplxErrorCodes.CardNotOpen);
        }

        /// <summary>
        ///  Writes floating point values into the specified calibration store at given offset.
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
        /// Reads calibration date out of registry for specified calibration store.
        /// </summary>
        /// <param name="store">Calibration store to read data from.</param>
        public CalibrationDate ReadCalibrationDate(CalibrationStore store)
        {
            // These start at zero and are overwritten by ReadCalibrationDate.
            int year = 0;
            int month = 0;
            int interval = 0;
            CalibrationDate date = null;

            if (Card.IsOpen())
            {
                this.Card.PiplxManager.ReadCalibrationDate(
                   Card.Info.Id, this.SubunitNumber, (int)store, ref year, ref month, ref interval);
                // The date is built only on the open path; the closed path throws, so null is
                // never returned.
                date = new CalibrationDate(year, month, interval);
            }
            else
            {
                throw new PiplxException(PiplxErrorCodes.CardNotOpen);
            }
            return date;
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
                // Only the interval is passed; the date stored is chosen by the card side.
                this.Card.PiplxManager.WriteCalibrationDate(
                    Card.Info.Id, this.SubunitNumber, (int)store, interval);
            }
            else
            {
                throw new PiplxException(PiplxErrorCodes.CardNotOpen);
            }
        }

        /// <summary>
        /// Provides direct access to resistor subunit object.
        /// </summary>
        /// <returns>The native object.</returns>
        public ResistorSubunit GetResistorSubunitObject()
        {
            int arg1 = 0;
            int arg2 = 0;
            SubunitType arg3 = SubunitType.None;

            if (Card.IsOpen())
            {
                // SubInfo fills the subunit type, then two dimensions; their product becomes the
                // bit count of the returned ResistorSubunit, for example 2 × 8 = 16.
                this.Card.PiplxManager.SubInfo(Card.Info.Id, this.SubunitNumber, true, ref arg3, ref arg1, ref arg2);
                // A new wrapper is created on each call over the same subunit number, so two
                // wrappers can drive the same hardware.
                return new ResistorSubunit(Card, this.SubunitNumber, arg1 * arg2);
            }
            else
            {
                throw new PiplxException(PiplxErrorCodes.CardNotOpen);
            }

        }

        #endregion

    }
}
