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

        public void GetRestriction(ref FaultInsertionRestriction state)
        {
            state = this.restriction;
        }

        public void OperateBits(int[] bitNumbers, bool state)
        {
            SubunitFunctions.OperateBits(this.Card, this.SubunitNumber, bitNumbers, state, this.BitsCount);
        }

        public void SetRestriction(FaultInsertionRestriction state)
        {
            this.restriction = state;
        }
    }
}
