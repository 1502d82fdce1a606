using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// The SelfAligningMatrixSubunit class represents subunit [279, 281, 290] available
    /// on 40-290 Self Aligning Matrix Cards.
    /// </summary>
    /// <remarks>
    /// Every switch in a matrix subunit of a 40-290 Matrix Card may be operated individually in which
    /// case the result of connecting more that one input to the common output is undefined, or the
    /// matrix may be operated in cross-point decoded mode where the driver, whenever a path through
    /// the matrix is closed/connected, opens any previously connected channel used for a given bus.
    /// On the 40-290 card the default mode is cross-point decoded but it is transparently reconfigured to
    /// operate in individual switch mode for reed based matrices. Individual switch mode can also be
    /// selected by the user as an optional state for the 40-290.
    /// </remarks>
    [Serializable]
    public sealed class SelfAligningMatrixSubunit : GeneralMatrixSubunit, ISelfAlignedMatrixSubunit
    {
        #region Constructor

        /// <summary>
        /// Unlike the other subunits here, this constructor is public, so the subunit can be built
        /// outside the assembly.
        /// </summary>
        public SelfAligningMatrixSubunit(PiplxCard card, int subunitNumber, int rows, int columns)
            : base(card, subunitNumber, SubunitType.SelfAligningMatrix, rows, columns)
        {
        }

        #endregion
    }
}
