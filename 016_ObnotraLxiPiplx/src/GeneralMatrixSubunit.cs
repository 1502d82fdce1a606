namespace Obnotra.Lxi.Piplx
{
    using System;

    /// <summary>
    /// Base of the matrix subunits: the switches are crosspoints of rows and columns, numbered
    /// row by row as bits.
    /// </summary>
    [Serializable]
    public class GeneralMatrixSubunit : GeneralSwitchSubunit, IGeneralMatrixSubunit
    {
        private int rows;
        private int columns;

        /// <summary>
        /// Builds a matrix of rows × columns crosspoints; the bit count is their product.
        /// </summary>
        internal GeneralMatrixSubunit(PiplxCard card, int subunitNumber, SubunitType subunitType, int rows, int columns)
            : base(card, subunitNumber, subunitType, rows * columns)
        {
            this.rows = rows;
            this.columns = columns;
        }

        public int Rows
        {
            get { return this.rows; }
        }

        public int Columns
        {
            get { return this.columns; }
        }

        public void BitToCrosspoint(int bitNumber, ref int column, ref int row)
        {
            SubunitFunctions.BitToCrosspoint(this.Card, this.SubunitNumber, bitNumber, ref column, ref row, this.columns, this.rows);
        }

        public int CrosspointToBit(int column, int row)
        {
            return SubunitFunctions.CrosspointToBit(this.Card, this.SubunitNumber, column, row, this.columns, this.rows);
        }

        public void MaskCrosspoint(int row, int column, bool action)
        {
            SubunitFunctions.MaskCrosspoint(this.Card, this.SubunitNumber, row, column, action);
        }

        public void OperateBits(int[] bitNumbers, bool state)
        {
            SubunitFunctions.OperateBits(this.Card, this.SubunitNumber, bitNumbers, state, this.BitsCount);
        }

        public void OperateCrosspoint(int row, int column, bool action)
        {
            SubunitFunctions.OperateCrosspoint(this.Card, this.SubunitNumber, row, column, action);
        }

        public bool OperateSwitch(SwitchFunction switchFunction, int segmentNumber, int switchNumber, int subSwitch, SwitchAction switchAction)
        {
            bool state = false;
            SubunitFunctions.OperateSwitch(this.Card, this.SubunitNumber, switchFunction, segmentNumber, switchNumber, subSwitch, switchAction, ref state);
            return state;
        }

        public int SubAttribute(SubAttributeCode attributeCode)
        {
            return SubunitFunctions.SubAttribute(this.Card, this.SubunitNumber, this.IsOutput, attributeCode);
        }

        public bool ViewCrosspoint(int row, int column)
        {
            return SubunitFunctions.ViewCrosspoint(this.Card, this.SubunitNumber, row, column);
        }

        public bool ViewMaskCrosspoint(int row, int column)
        {
            return SubunitFunctions.ViewMaskCrosspoint(this.Card, this.SubunitNumber, row, column);
        }
    }
}
