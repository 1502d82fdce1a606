namespace Obnotra.Lxi.Piplx
{
    using System;

    /// <summary>
    /// Base of the switching subunits: every switch is a bit that can be operated, viewed and
    /// masked.
    /// </summary>
    [Serializable]
    public class GeneralSwitchSubunit : Subunit, IGeneralSwitchSubunit
    {
        private int bitsCount;

        /// <summary>
        /// Builds an output subunit of the given type; bitsCount sizes every bitwise read and
        /// write.
        /// </summary>
        internal GeneralSwitchSubunit(PiplxCard card, int subunitNumber, SubunitType subunitType, int bitsCount)
            : base(card, subunitNumber, subunitType, true)
        {
            this.bitsCount = bitsCount;
        }

        /// <summary>
        /// Gets the total number of switch bits of this subunit.
        /// </summary>
        public int BitsCount
        {
            get { return this.bitsCount; }
        }

        /// <summary>
        /// Gets the maximum recommended number of switches closed at a time in this subunit.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int ClosureLimit
        {
            get { return SubunitFunctions.ClosureLimit(this.Card, this.SubunitNumber); }
        }

        /// <summary>
        /// Gets the settling time of the subunit after a switch operation, in milliseconds.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int SettleTime
        {
            get { return SubunitFunctions.SettleTime(this.Card, this.SubunitNumber); }
        }

        /// <summary>
        /// Clears the subunit's mask, so that all switches may be operated.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void ClearMask()
        {
            SubunitFunctions.ClearMask(this.Card, this.SubunitNumber);
        }

        /// <summary>
        /// Clears all switches in the subunit.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void ClearSubunit()
        {
            SubunitFunctions.ClearSubunit(this.Card, this.SubunitNumber);
        }

        /// <summary>
        /// Masks or unmasks one switch.
        /// </summary>
        /// <param name="bitNumber">The switch (bit) number.</param>
        /// <param name="action">True to mask the switch, false to unmask it.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void MaskBit(int bitNumber, bool action)
        {
            SubunitFunctions.MaskBit(this.Card, this.SubunitNumber, bitNumber, action);
        }

        /// <summary>
        /// Masks or unmasks the given switches.
        /// </summary>
        /// <param name="bitNumbers">The switch (bit) numbers, from 1 through BitsCount.</param>
        /// <param name="state">True to mask the switches, false to unmask them.</param>
        /// <exception cref="PiplxException">The card is not open, or a bit number is out of range.</exception>
        public void MaskBits(int[] bitNumbers, bool state)
        {
            SubunitFunctions.MaskBits(this.Card, this.SubunitNumber, bitNumbers, state, this.bitsCount);
        }

        /// <summary>
        /// Operates or releases the switch of one bit.
        /// </summary>
        /// <param name="bitNumber">The switch (bit) number.</param>
        /// <param name="action">True to operate the switch, false to release it.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void OperateBit(int bitNumber, bool action)
        {
            SubunitFunctions.OperateBit(this.Card, this.SubunitNumber, bitNumber, action);
        }

        /// <summary>
        /// Reads the state of one switch.
        /// </summary>
        /// <param name="bitNumber">The bit number to read.</param>
        /// <returns>True if the switch is closed, otherwise false.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public bool ViewBit(int bitNumber)
        {
            return SubunitFunctions.ViewBit(this.Card, this.SubunitNumber, this.IsOutput, bitNumber);
        }

        /// <summary>
        /// Reads the subunit mask, each element of which shows if a switch is disabled.
        /// </summary>
        /// <returns>The mask data.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int[] ViewMask()
        {
            return SubunitFunctions.ViewMask(this.Card, this.SubunitNumber, this.bitsCount);
        }

        /// <summary>
        /// Reads the state of one bit in the subunit mask.
        /// </summary>
        /// <param name="bitNumber">The bit number to read.</param>
        /// <returns>True if the switch is masked, otherwise false.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public bool ViewMaskBit(int bitNumber)
        {
            return SubunitFunctions.ViewMaskBit(this.Card, this.SubunitNumber, bitNumber);
        }

        /// <summary>
        /// Reads the subunit mask in 32-bit words, each bit showing if a switch is disabled.
        /// </summary>
        /// <returns>The mask bits in 32-bit words.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int[] ViewMaskByBits()
        {
            return SubunitFunctions.ViewMaskByBits(this.Card, this.SubunitNumber, this.bitsCount);
        }

        /// <summary>
        /// Reads the state of all switches of the subunit.
        /// </summary>
        /// <returns>The subunit data.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int[] ViewSubunit()
        {
            return SubunitFunctions.ViewSubunit(this.Card, this.SubunitNumber, this.IsOutput, this.bitsCount);
        }

        /// <summary>
        /// Reads the state of all switches of the subunit in 32-bit words.
        /// </summary>
        /// <returns>The switch states, one bit a switch, in 32-bit words.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int[] ViewSubunitByBits()
        {
            return SubunitFunctions.ViewSubunitByBits(this.Card, this.SubunitNumber, this.IsOutput, this.bitsCount);
        }

        /// <summary>
        /// Writes the subunit mask.
        /// </summary>
        /// <param name="data">The mask data.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void WriteMask(int[] data)
        {
            SubunitFunctions.WriteMask(this.Card, this.SubunitNumber, data);
        }

        /// <summary>
        /// Writes all switches of the subunit.
        /// </summary>
        /// <param name="data">The subunit data, bit 0 of the first element being switch 0.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void WriteSubunit(int[] data)
        {
            SubunitFunctions.WriteSubunit(this.Card, this.SubunitNumber, data);
        }
    }
}
