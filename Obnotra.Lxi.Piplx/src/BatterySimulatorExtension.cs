using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Operates all the battery simulator channels of a card at once.
    /// </summary>
    [Serializable]
    public sealed class BatterySimulatorExtension
    {
        private PiplxCard card;
        private int channels;

        internal BatterySimulatorExtension(PiplxCard card)
        {
            this.card = card;

            foreach (Subunit subunit in card.OutputSubunits)
            {
                if (subunit is BatterySimulatorSubunit)
                    channels++;
            }
        }

        /// <summary>
        /// Gets whether the card's interlock is up.
        /// </summary>
        public bool IsInterlockUp
        {
            get { return SubunitFunctions.BattReadInterlockState(this.card, 0); }
        }

        /// <summary>
        /// Enables the channels whose entries are true; bit n of the mask sent is channel n + 1.
        /// </summary>
        public void SetEnable(bool[] pattern)
        {
            int patternValue = 0;

            for (int channel = 0; channel < channels; channel++)
                patternValue |= pattern[channel] ? 1 << channel : 0;

            // Subunit number 0 addresses every channel in one call.
            SubunitFunctions.BattSetEnable(this.card, 0, patternValue);
        }

        /// <summary>
        /// Gets which channels are enabled; entry n is channel n + 1.
        /// </summary>
        /// <returns>One entry a channel, true where the channel is enabled.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public bool[] GetEnable()
        {
            uint patternValue = SubunitFunctions.BattGetEnable(this.card, 0);
            bool[] pattern = new bool[channels];

            for (int channel = 0; channel < channels; channel++)
                pattern[channel] = (patternValue & (1u << channel)) != 0;

            return pattern;
        }
    }
}
