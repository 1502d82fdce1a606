namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Represents an RF matrix sub-unit. It is operated as a general matrix.
	/// </summary>
	public interface IRadioMatrixSubunit : IGeneralMatrixSubunit, ISubunit
	{
	}
}
