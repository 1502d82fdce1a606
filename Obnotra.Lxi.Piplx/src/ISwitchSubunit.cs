namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Represents a Switch sub-unit. Switch sub-units are used as basic switch blocks in various non-routing and routing applications.
	/// </summary>
	/// <remarks>Switch sub-units are designed as general purpose switches available in both NO and NC configurations with user-definable loop-through busses available on each card.</remarks>
	public interface ISwitchSubunit : IGeneralSwitchSubunit, ISubunit
	{
		/// <summary>
		/// Operates a specific bit. Activates the switch corresponding to the bit number specified.
		/// </summary>
		void OperateBits(int[] bitNumbers, bool state);
	}
}
