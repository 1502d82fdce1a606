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
        internal BatterySimulatorSubunit(PiplxCard card, int subunitNumber, int bitsCount) : base(card, subunitNumber, SubunitType.BatterySimulator, true)
        {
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
    }
}
