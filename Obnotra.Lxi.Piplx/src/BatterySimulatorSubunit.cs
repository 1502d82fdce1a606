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
        internal BatterySimulatorSubunit(PiplxCard card, int subunitNumber, int bitsCount)
            : base(card, subunitNumber, SubunitType.BatterySimulator, true)
        {
        }

        /// <summary>
        /// Gets or sets the voltage of the channel.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double Voltage
        {
            get { return SubunitFunctions.BattGetValue(this.Card, this.SubunitNumber, ValueType.Voltage); }
            set { SubunitFunctions.BattSetValue(this.Card, this.SubunitNumber, ValueType.Voltage, value); }
        }

        /// <summary>
        /// Gets or sets the current limit of the channel.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double Current
        {
            get { return SubunitFunctions.BattGetValue(this.Card, this.SubunitNumber, ValueType.Current); }
            set { SubunitFunctions.BattSetValue(this.Card, this.SubunitNumber, ValueType.Current, value); }
        }

        /// <summary>
        /// Gets or sets whether the output of the channel is enabled.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public bool Enabled
        {
            // Any nonzero value reported by the card counts as enabled.
            get { return SubunitFunctions.BattGetEnable(this.Card, this.SubunitNumber) != 0; }
            set { SubunitFunctions.BattSetEnable(this.Card, this.SubunitNumber, value ? 1 : 0); }
        }
    }
}
