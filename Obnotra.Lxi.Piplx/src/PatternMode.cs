using System.ComponentModel;
namespace Obnotra.Lxi.Piplx
{
	///<sumary>
	///Pattern Mode to enable the operation either to acquire or generate.
	///</sumary>
	public enum PatternMode : int
	{
		/// <summary>
		/// 0 means the sub-unit drives the patterns out.
		/// </summary>
		[Description("Pattern generation")]
		Generation = 0,

		/// <summary>
		/// 1 means the sub-unit captures incoming patterns.
		/// </summary>
		[Description("Pattern acquisition")]
		Acquisition = 1
	}
}
