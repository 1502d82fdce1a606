namespace Obnotra.Lxi.Piplx
{
    using System;

    using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;

    /// <summary>
    /// Represents a digital output subunit, with its programmable threshold voltages where the
    /// card has them (OutputSubunitCapabilities.ProgrammableThreshold).
    /// </summary>
    [Serializable]
    public sealed class DigitalSubunit : GeneralSwitchSubunit, IDigitalSubunit
    {
        internal DigitalSubunit(PiplxCard card, int subunitNumber, int bitsCount)
            : base(card, subunitNumber, SubunitType.Digital, bitsCount)
        {
        }

        /// <summary>
        /// Gets or sets the programmable threshold voltage.
        /// </summary>
        public double ThresholdVoltage
        {
            get { return GetThresholdVoltage(); }
            set { SetThresholdVoltage(value); }
        }

        /// <summary>
        /// Gets or sets the programmable threshold voltages of the outputs.
        /// </summary>
        public double[] ThresholdVoltages
        {
            get { return GetThresholdVoltages(); }
            set { SetThresholdVoltages(value); }
        }

        /// <summary>
        /// Gets the number of threshold voltages.
        /// </summary>
        public int ThresholdVoltagesCount
        {
            get { return GetThresholdVoltagesCount(); }
        }

        /// <summary>
        /// Gets the user-programmable threshold voltage.
        /// </summary>
        /// <returns>The threshold voltage in volts.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double GetThresholdVoltage()
        {
            return SubunitFunctions.GetAttribute<double>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.ProgThreshold);
        }

        /// <summary>
        /// Gets the user-programmable threshold voltages, one for each output.
        /// </summary>
        /// <returns>The threshold voltages in volts.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double[] GetThresholdVoltages()
        {
            // The array is sized from the count the card reports, one voltage per output.
            double[] voltages = new double[GetThresholdVoltagesCount()];
            return SubunitFunctions.GetAttribute<double[]>(this.Card, this.SubunitNumber, this.IsOutput,
                AttributeCode.ProgThresholdArray, ref voltages, voltages.Length * sizeof(double));
        }

        /// <summary>
        /// Gets the number of threshold voltages.
        /// </summary>
        /// <returns>The number of threshold voltages.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetThresholdVoltagesCount()
        {
            return SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.ProgThresholdArrayCount);
        }

        /// <summary>
        /// Operates or releases the switches of the given bits.
        /// </summary>
        /// <param name="bitNumbers">The bit numbers, from 1 through BitsCount.</param>
        /// <param name="state">True to operate the switches, false to release them.</param>
        /// <exception cref="PiplxException">The card is not open, or a bit number is out of range.</exception>
        public void OperateBits(int[] bitNumbers, bool state)
        {
            SubunitFunctions.OperateBits(this.Card, this.SubunitNumber, bitNumbers, state, this.BitsCount);
        }

        /// <summary>
        /// Sets the user-programmable threshold voltage.
        /// </summary>
        /// <param name="voltage">The threshold voltage in volts.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetThresholdVoltage(double voltage)
        {
            SubunitFunctions.SetAttribute<double>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.ProgThreshold, voltage);
        }

        /// <summary>
        /// Sets the user-programmable threshold voltages of the outputs.
        /// </summary>
        /// <param name="voltages">The threshold voltages in volts, one for each output.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetThresholdVoltages(double[] voltages)
        {
            SubunitFunctions.SetAttribute<double[]>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.ProgThresholdArray, voltages);
        }
    }
}
