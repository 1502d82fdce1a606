namespace Obnotra.Lxi.Piplx
{
    using System;

    /// <summary>
    /// Class is intended to store and encapsulate all operations with switch subunit of PIP Lx card.
    /// </summary>
    [Serializable]
    public sealed class SwitchSubunit : GeneralSwitchSubunit, ISwitchSubunit 
    {
        /// <summary>
        /// Builds a switch subunit on the given card. bitsCount sets the buffer size for every
        /// bitwise read and write.
        /// </summary>
        public SwitchSubunit(PiplxCard baseCard, int subunitNumber, int bitsCount)
            : base(baseCard, subunitNumber, SubunitType.Switch, bitsCount)
        {
        }

        public void OperateBits(int[] bitNumbers, bool state)
        {
            // Bit numbers are 1-based. All listed bits are set to the given state in one write,
            // and other bits keep their current state.
            SubunitFunctions.OperateBits(this.Card, SubunitNumber, bitNumbers, state, this.BitsCount);
        }
    }
}
