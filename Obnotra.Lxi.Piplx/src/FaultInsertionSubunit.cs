namespace Obnotra.Lxi.Piplx
{
    using System;

    using FaultInsertionRestriction = Obnotra.Pilpxi.Interop.FaultInsertionRestrinctions;

    /// <summary>
    /// Represents a fault insertion subunit.
    /// </summary>
    [Serializable]
    public sealed class FaultInsertionSubunit : GeneralSwitchSubunit, IFaultInsertionSubunit
    {
        /// <summary>
        /// The driver has no call for the restriction, so it is kept with the subunit object.
        /// </summary>
        private FaultInsertionRestriction restriction = FaultInsertionRestriction.Unrestricted;

        internal FaultInsertionSubunit(PiplxCard card, int subunitNumber, int bitsCount)
            : base(card, subunitNumber, SubunitType.FaultInsertion, bitsCount)
        {
        }

        /// <summary>
        /// Gets the restriction state of the subunit.
        /// </summary>
        /// <param name="state">Returns the restriction state.</param>
        public void GetRestriction(ref FaultInsertionRestriction state)
        {
            state = this.restriction;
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
        /// Sets the restriction state of the subunit.
        /// </summary>
        /// <param name="state">The restriction state.</param>
        public void SetRestriction(FaultInsertionRestriction state)
        {
            this.restriction = state;
        }
    }
}
