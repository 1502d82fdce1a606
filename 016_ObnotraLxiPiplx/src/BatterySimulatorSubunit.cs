using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Represents one channel of a battery simulator: its voltage, its current limit and its
    /// output enable.
    /// </summary>
    [Serializable]
    public sealed class BatterySimulatorSubunit : Subunit
    {
        private int bitsCount;

        internal BatterySimulatorSubunit(PiplxCard card, int subunitNumber, int bitsCount) : base(card, subunitNumber, SubunitType.BatterySimulator, true)
        {
            this.bitsCount = bitsCount;
        }

        public double Voltage
        {
            get { return SubunitFunctions.BattGetValue(this.Card, this.SubunitNumber, ValueType.Voltage); }
            set { SubunitFunctions.BattSetValue(this.Card, this.SubunitNumber, ValueType.Voltage, value); }
        }

        public double Current
        {
            get { return SubunitFunctions.BattGetValue(this.Card, this.SubunitNumber, ValueType.Current); }
            set { SubunitFunctions.BattSetValue(this.Card, this.SubunitNumber, ValueType.Current, value); }
        }

        public bool Enabled
        {
            // Any nonzero value reported by the card counts as enabled.
            get { return SubunitFunctions.BattGetEnable(this.Card, this.SubunitNumber) != 0; }
            set { SubunitFunctions.BattSetEnable(this.Card, this.SubunitNumber, value ? 1 : 0); }
        }

        /// <summary>
        /// Gets whether the hardware interlock of this channel is up.
        /// </summary>
        public bool IsInterlockUp
        {
            get { return SubunitFunctions.BattReadInterlockState(this.Card, this.SubunitNumber); }
        }

        public void ClearSubunit()
        {
            SubunitFunctions.ClearSubunit(this.Card, this.SubunitNumber);
        }

        public int[] ViewSubunit()
        {
            return SubunitFunctions.ViewSubunit(this.Card, this.SubunitNumber, this.IsOutput, bitsCount);
        }
    }
}
