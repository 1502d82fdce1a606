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

        /// <summary>
        /// Gets the number of rows of the matrix.
        /// </summary>
        public int Rows
        {
            get { return this.rows; }
        }

        /// <summary>
        /// Gets the number of columns of the matrix.
        /// </summary>
        public int Columns
        {
            get { return this.columns; }
        }

        /// <summary>
        /// Gets the column and row of a bit number; all three are 1-based.
        /// </summary>
        /// <param name="bitNumber">The bit number to look up.</param>
        /// <param name="column">Returns the column.</param>
        /// <param name="row">Returns the row.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">The bit number lies past the last row.</exception>
        public void BitToCrosspoint(int bitNumber, ref int column, ref int row)
        {
            SubunitFunctions.BitToCrosspoint(this.Card, this.SubunitNumber, bitNumber, ref column, ref row, this.columns, this.rows);
        }

        /// <summary>
        /// Gets the bit number of a column and row intersection; all three are 1-based.
        /// </summary>
        /// <param name="column">The column to look up.</param>
        /// <param name="row">The row to look up.</param>
        /// <returns>The bit number.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">The bit number lies past the last crosspoint.</exception>
        public int CrosspointToBit(int column, int row)
        {
            return SubunitFunctions.CrosspointToBit(this.Card, this.SubunitNumber, column, row, this.columns, this.rows);
        }

        /// <summary>
        /// Masks or unmasks a row and column intersection.
        /// </summary>
        /// <param name="row">The row number.</param>
        /// <param name="column">The column number.</param>
        /// <param name="action">True to mask the crosspoint, false to clear its mask.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void MaskCrosspoint(int row, int column, bool action)
        {
            SubunitFunctions.MaskCrosspoint(this.Card, this.SubunitNumber, row, column, action);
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
        /// Operates or releases a crosspoint of the matrix.
        /// </summary>
        /// <param name="row">The row number.</param>
        /// <param name="column">The column number.</param>
        /// <param name="action">True to operate the crosspoint, false to release it.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void OperateCrosspoint(int row, int column, bool action)
        {
            SubunitFunctions.OperateCrosspoint(this.Card, this.SubunitNumber, row, column, action);
        }

        /// <summary>
        /// Operates or releases a switch in a MATRIXP configuration.
        /// </summary>
        /// <param name="switchFunction">The switch function.</param>
        /// <param name="segmentNumber">The segment number.</param>
        /// <param name="switchNumber">The switch number.</param>
        /// <param name="subSwitch">The sub-switch number.</param>
        /// <param name="switchAction">The switch action.</param>
        /// <returns>The state the card reports for the switch.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public bool OperateSwitch(SwitchFunction switchFunction, int segmentNumber, int switchNumber, int subSwitch, SwitchAction switchAction)
        {
            bool state = false;
            SubunitFunctions.OperateSwitch(this.Card, this.SubunitNumber, switchFunction, segmentNumber, switchNumber, subSwitch, switchAction, ref state);
            return state;
        }

        /// <summary>
        /// Queries an attribute of the matrix subunit.
        /// </summary>
        /// <param name="attributeCode">The attribute code of interest.</param>
        /// <returns>The value of the attribute.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int SubAttribute(SubAttributeCode attributeCode)
        {
            return SubunitFunctions.SubAttribute(this.Card, this.SubunitNumber, this.IsOutput, attributeCode);
        }

        /// <summary>
        /// Reads the state of a crosspoint of the matrix.
        /// </summary>
        /// <param name="row">The row number.</param>
        /// <param name="column">The column number.</param>
        /// <returns>True if the crosspoint is operated, otherwise false.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public bool ViewCrosspoint(int row, int column)
        {
            return SubunitFunctions.ViewCrosspoint(this.Card, this.SubunitNumber, row, column);
        }

        /// <summary>
        /// Reads the mask state of a crosspoint of the matrix.
        /// </summary>
        /// <param name="row">The row number.</param>
        /// <param name="column">The column number.</param>
        /// <returns>True if the crosspoint is masked, otherwise false.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public bool ViewMaskCrosspoint(int row, int column)
        {
            return SubunitFunctions.ViewMaskCrosspoint(this.Card, this.SubunitNumber, row, column);
        }
    }
}
