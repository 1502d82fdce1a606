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

        public int BitsCount
        {
            get { return this.bitsCount; }
        }

        public int ClosureLimit
        {
            get { return SubunitFunctions.ClosureLimit(this.Card, this.SubunitNumber); }
        }

        public int SettleTime
        {
            get { return SubunitFunctions.SettleTime(this.Card, this.SubunitNumber); }
        }

        public void ClearMask()
        {
            SubunitFunctions.ClearMask(this.Card, this.SubunitNumber);
        }

        public void ClearSubunit()
        {
            SubunitFunctions.ClearSubunit(this.Card, this.SubunitNumber);
        }

        public void MaskBit(int bitNumber, bool action)
        {
            SubunitFunctions.MaskBit(this.Card, this.SubunitNumber, bitNumber, action);
        }

        public void MaskBits(int[] bitNumbers, bool state)
        {
            SubunitFunctions.MaskBits(this.Card, this.SubunitNumber, bitNumbers, state, this.bitsCount);
        }

        public void OperateBit(int bitNumber, bool action)
        {
            SubunitFunctions.OperateBit(this.Card, this.SubunitNumber, bitNumber, action);
        }

        public bool ViewBit(int bitNumber)
        {
            return SubunitFunctions.ViewBit(this.Card, this.SubunitNumber, this.IsOutput, bitNumber);
        }

        public int[] ViewMask()
        {
            return SubunitFunctions.ViewMask(this.Card, this.SubunitNumber, this.bitsCount);
        }

        public bool ViewMaskBit(int bitNumber)
        {
            return SubunitFunctions.ViewMaskBit(this.Card, this.SubunitNumber, bitNumber);
        }

        public int[] ViewMaskByBits()
        {
            return SubunitFunctions.ViewMaskByBits(this.Card, this.SubunitNumber, this.bitsCount);
        }

        public int[] ViewSubunit()
        {
            return SubunitFunctions.ViewSubunit(this.Card, this.SubunitNumber, this.IsOutput, this.bitsCount);
        }

        public int[] ViewSubunitByBits()
        {
            return SubunitFunctions.ViewSubunitByBits(this.Card, this.SubunitNumber, this.IsOutput, this.bitsCount);
        }

        public void WriteMask(int[] data)
        {
            SubunitFunctions.WriteMask(this.Card, this.SubunitNumber, data);
        }

        public void WriteSubunit(int[] data)
        {
            SubunitFunctions.WriteSubunit(this.Card, this.SubunitNumber, data);
        }
    }
}
