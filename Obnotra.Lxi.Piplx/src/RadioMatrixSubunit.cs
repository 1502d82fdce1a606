namespace Obnotra.Lxi.Piplx
{
    using System;
    using Obnotra.Lxi.Communication;
    using Obnotra.Lxi.Piplx.Interop;
    using Obnotra.Lxi.Piplx.Properties;

    /// <summary>
    /// The RadioMatrixSubunit class represents subunit [287, 288, 289] available on 40-420,
    /// 40-440 and 40-450 RF/Microwave dual Multiplexer cards.
    /// </summary>
    /// <remarks>
    /// The Piplx driver as well as the basic card hardware treats these matrices as generic
    /// matrices where every switch can be opened and closed individually -
    /// it is the user's responsibility to configure the instrument in such a way
    /// that bus conflicts are avoided.
    /// The matrices may be of varying configurations with usually three common switches.
    /// For example a 40-420 matrix has 12x8+3 configuration,
    /// and a 40-440 matrix has 11x6+4 configuration.
    /// </remarks>
    [Serializable]
    public sealed class RadioMatrixSubunit : GeneralMatrixSubunit, IRadioMatrixSubunit
    {
        #region Constructor

        /// <param name="card">PiplxCard class instance that owns this subunit.</param>
        /// <param name="subunitNumber">Subunit number to use in Pilpx functions.</param>
        internal RadioMatrixSubunit(PiplxCard card, int subunitNumber, int rows, int columns)
            : base(card, subunitNumber, SubunitType.RadioMatrix, rows, columns)
        {
        }

        #endregion
    }
}
