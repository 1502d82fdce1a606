using System;

namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Represents a Matrix sub-that inherits from <see cref="IGeneralSwitchSubunit"/>. This interface supports all matrix sub-units, and therefore the contained methods do not have a generic explanation. For further information regarding any particular card, refer to the card's own manual.
	/// </summary>
	public interface IGeneralMatrixSubunit : IGeneralSwitchSubunit, ISubunit
	{
		/// <summary>
		/// Number of rows. Row arguments to crosspoint methods must be within this, otherwise
		/// BadRow is raised.
		/// </summary>
		int Rows { get; }

		/// <summary>
		/// Number of columns. Out-of-range columns raise BadColumn.
		/// </summary>
		int Columns { get; }

		/// <summary>
		/// Returns the current state of the specified crosspoint (i.e. the bit associated with a particular row and column intersection).
		/// </summary>
		/// <param name="row">Physical row number</param>
		/// <param name="column">Physical column number</param>
		/// <returns>State of switch at the given intersection.</returns>
		bool ViewMaskCrosspoint(int row, int column);

		/// <summary>
		/// Returns the state of a specified crosspoint in a matrix.
		/// </summary>
		/// <param name="row">Row number</param>
		/// <param name="column">Column number</param>
		/// <returns>Crosspoint state</returns>
		bool ViewCrosspoint(int row, int column);

		/// <summary>
		/// Operates a specified crosspoint in a matrix.
		/// </summary>
		/// <param name="row">Row number</param>
		/// <param name="column">Column number</param>
		/// <param name="action">Action</param>
		void OperateCrosspoint(int row, int column, bool action);

		/// <summary>
		/// Operate a specific bit. Activates the switch corresponding to the bit number specified.
		/// </summary>
		void OperateBits(int[] bitNumbers, bool state);

		/// <summary>
		/// Masks a given row/column intersection.
		/// </summary>
		/// <param name="row">Row number</param>
		/// <param name="column">Column number</param>
		/// <param name="action">
		/// Mask action: 1 to mask action, 0 to clear the mask.
		/// </param>
		/// <remarks>If SafeArray type, shape or size is incorrect, BadArray error is raised</remarks>
		void MaskCrosspoint(int row, int column, bool action);

		/// <summary>
		/// Returns the bit-number corresponding to the matrix with a given column and row intersection.
		/// </summary>
		/// <param name="column">Column to look up.</param>
		/// <param name="row">Row to look up.</param>
		int CrosspointToBit(int column, int row);

		/// <summary>
		/// Returns the column/row pair corresponding to a specified bit-number.
		/// </summary>
		/// <param name="bitNumber">Bit number to look up.</param>
		/// <param name="column">Returns column</param>
		/// <param name="row">Returns row</param>
		void BitToCrosspoint(int bitNumber, ref int column, ref int row);

		/// <summary>
		/// Queried a device for the attribute for a matrix X- or Y- sub-unit.
		/// </summary>
		/// <param name="attributeCode">The attribute code of interest.</param>
		/// <returns>The value of the attribute.</returns>
		int SubAttribute(SubAttributeCode attributeCode);

		/// <summary>
		/// Operate a specific switch in a MATRIXP configuration.
		/// </summary>
		/// <returns>True - success; False - unobtinable</returns>
		bool OperateSwitch(SwitchFunction switchFunction, int segmentNumber, int switchNumber, int subSwitch, SwitchAction switchAction);
	}
}
