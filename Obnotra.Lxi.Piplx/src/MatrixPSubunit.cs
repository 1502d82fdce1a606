namespace Obnotra.Lxi.Piplx
{
    using System;

    /// <summary>
    /// Represents a pole-switched matrix (MATRIXP) subunit. Its switches are operated one by one
    /// with OperateSwitch; SubAttribute(SubAttributeCode.MatrixPTopology) gives its topology.
    /// </summary>
    [Serializable]
    public sealed class MatrixPSubunit : GeneralMatrixSubunit, IGeneralMatrixSubunit
    {
        internal MatrixPSubunit(PiplxCard card, int subunitNumber, int rows, int columns)
            : base(card, subunitNumber, SubunitType.MatrixP, rows, columns)
        {
        }
    }
}
