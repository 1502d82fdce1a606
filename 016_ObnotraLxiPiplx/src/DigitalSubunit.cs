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

        public double ThresholdVoltage
        {
            get { return GetThresholdVoltage(); }
            set { SetThresholdVoltage(value); }
        }

        public double[] ThresholdVoltages
        {
            get { return GetThresholdVoltages(); }
            set { SetThresholdVoltages(value); }
        }

        public int ThresholdVoltagesCount
        {
            get { return GetThresholdVoltagesCount(); }
        }

        public double GetThresholdVoltage()
        {
            return SubunitFunctions.GetAttribute<double>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.ProgThreshold);
        }

        public double[] GetThresholdVoltages()
        {
            // The array is sized from the count the card reports, one voltage per output.
            double[] voltages = new double[GetThresholdVoltagesCount()];
            return SubunitFunctions.GetAttribute<double[]>(this.Card, this.SubunitNumber, this.IsOutput,
                AttributeCode.ProgThresholdArray, ref voltages, voltages.Length * sizeof(double));
        }

        public int GetThresholdVoltagesCount()
        {
            return SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.ProgThresholdArrayCount);
        }

        public void OperateBits(int[] bitNumbers, bool state)
        {
            SubunitFunctions.OperateBits(this.Card, this.SubunitNumber, bitNumbers, state, this.BitsCount);
        }

        public void SetThresholdVoltage(double voltage)
        {
            SubunitFunctions.SetAttribute<double>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.ProgThreshold, voltage);
        }

        public void SetThresholdVoltages(double[] voltages)
        {
            SubunitFunctions.SetAttribute<double[]>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.ProgThresholdArray, voltages);
        }
    }
}
