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

        public int BitsCount
        {
            get { return this.bitsCount; }
        }

        public bool ViewBit(int bitNumber)
        {
            return SubunitFunctions.ViewBit(this.Card, this.SubunitNumber, this.IsOutput, bitNumber);
        }

        public int[] ViewSubunit()
        {
            return SubunitFunctions.ViewSubunit(this.Card, this.SubunitNumber, this.IsOutput, this.bitsCount);
        }

        public int[] ViewSubunitByBits()
        {
            return SubunitFunctions.ViewSubunitByBits(this.Card, this.SubunitNumber, this.IsOutput, this.bitsCount);
        }
    }
}
