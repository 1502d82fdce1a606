namespace Obnotra.Lxi.Piplx
{
    using System;

    /// <summary>
    /// Represents an input subunit. Its bits are only read.
    /// </summary>
    [Serializable]
    public class InputSubunit : Subunit, IInputSubunit
    {
        private int bitsCount;

        internal InputSubunit(PiplxCard card, int subunitNumber, int bitsCount)
            : this(card, subunitNumber, SubunitType.Input, bitsCount)
        {
        }

        /// <summary>
        /// Builds an input subunit of the given input type.
        /// </summary>
        internal InputSubunit(PiplxCard card, int subunitNumber, SubunitType subunitType, int bitsCount)
            : base(card, subunitNumber, subunitType, false)
        {
            this.bitsCount = bitsCount;
        }

        /// <summary>
        /// Gets the number of input bits.
        /// </summary>
        public int BitsCount
        {
            get { return this.bitsCount; }
        }

        /// <summary>
        /// Reads one input bit.
        /// </summary>
        /// <param name="bitNumber">The bit number to read.</param>
        /// <returns>True if the input is set, otherwise false.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public bool ViewBit(int bitNumber)
        {
            return SubunitFunctions.ViewBit(this.Card, this.SubunitNumber, this.IsOutput, bitNumber);
        }

        /// <summary>
        /// Reads all inputs, packed in local bytes, words or doublewords.
        /// </summary>
        /// <returns>The input data.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int[] ViewSubunit()
        {
            return SubunitFunctions.ViewSubunit(this.Card, this.SubunitNumber, this.IsOutput, this.bitsCount);
        }

        /// <summary>
        /// Reads all inputs packed into 32-bit words.
        /// </summary>
        /// <returns>The input bits in 32-bit words.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int[] ViewSubunitByBits()
        {
            return SubunitFunctions.ViewSubunitByBits(this.Card, this.SubunitNumber, this.IsOutput, this.bitsCount);
        }
    }
}
