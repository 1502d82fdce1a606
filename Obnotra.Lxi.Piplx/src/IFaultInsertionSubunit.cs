using FaultInsertionRestriction = Obnotra.Pilpxi.Interop.FaultInsertionRestrinctions;

namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Represents a Fault Insertion sub-unit. Derevd from a General Switch Subunit.
	/// </summary>
	public interface IFaultInsertionSubunit : IGeneralSwitchSubunit, ISubunit
	{
		/// <summary>
		/// Operates one or more switches in the Fault Insertion Subunit.
		/// </summary>
		void OperateBits(int[] bitNumbers, bool state);

		/// <summary>
		/// Returns the current restriction state in the Fault Insertion Subunit. 
		/// </summary>
		void GetRestriction(ref FaultInsertionRestriction state);

		/// <summary>
		/// Sets the Fault Insertion state restriction in the Fault Insertion Subunit.  
		/// </summary>
		void SetRestriction(FaultInsertionRestriction state);
	}
}
