namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// The error codes the subunits raise, as the integers <see cref="PiplxException"/> takes;
    /// each one is the value of its <see cref="PiplxErrorCode"/> member.
    /// </summary>
    internal static class PiplxErrorCodes
    {
        /// <summary>
        /// 1000: the card is not open.
        /// </summary>
        internal const int CardNotOpen = (int)PiplxErrorCode.CardIsNotOpened;
    }
}
