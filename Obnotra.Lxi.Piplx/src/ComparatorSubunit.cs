namespace Obnotra.Lxi.Piplx
{
    using System;

    /// <summary>
    /// Represents a comparator input subunit; its bits are the comparator states.
    /// </summary>
    [Serializable]
    public sealed class ComparatorSubunit : InputSubunit
    {
        internal ComparatorSubunit(PiplxCard card, int subunitNumber, int bitsCount)
            : base(card, subunitNumber, SubunitType.InputComparator, bitsCount)
        {
        }
    }
}
