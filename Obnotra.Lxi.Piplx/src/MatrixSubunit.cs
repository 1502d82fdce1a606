namespace Obnotra.Lxi.Piplx
{
    using System;

    /// <summary>
    /// Represents a standard matrix subunit. Matrices of this type may support BIRST (see the
    /// MatrixSubunitExtensions).
    /// </summary>
    [Serializable]
    public sealed class MatrixSubunit : GeneralMatrixSubunit, IGeneralMatrixSubunit
    {
        internal MatrixSubunit(PiplxCard card, int subunitNumber, int rows, int columns)
            : base(card, subunitNumber, SubunitType.Matrix, rows, columns)
        {
        }
    }
}
