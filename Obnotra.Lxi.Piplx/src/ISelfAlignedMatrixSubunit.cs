namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Represents a self aligning matrix sub-unit. It is operated as a general matrix.
	/// </summary>
	public interface ISelfAlignedMatrixSubunit : IGeneralMatrixSubunit, ISubunit
	{
	}
}
