using System;

namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Represents a General Switch sub-unit.
	/// </summary>
	/// <remarks>All subunits are derived from the general switch sub-unit interface methods and properties.</remarks>
	public interface IGeneralSwitchSubunit : ISubunit
	{
		/// <summary>
		/// Total number of switch bits. ViewBit and OperateBit reject bit numbers outside it with
		/// BadBit.
		/// </summary>
		int BitsCount { get; }

		/// <summary>
		/// Clears the subunit's disabled channel mask so that all channels are allowed to be switched.
		/// </summary>
		void ClearMask();

		/// <summary>
		/// Clears all switches in the sub-unit.
		/// </summary>
		void ClearSubunit();

		/// <summary>
		/// Maximum recommended number of switches to be closed concurrently in this sub-unit.
		/// </summary>
		/// <remarks>If the number of switches exceeds this limit, an error is raised.</remarks>
		int ClosureLimit { get; }

		/// <summary>
		/// Masks/unmasks a switch, if Bit is 1 then the switch is set and if Bit is 0 then the switch is unset.
		/// </summary>
		/// <param name="bitNumber">Switch number/Bit</param>
		/// <param name="action">Switch action</param>
		void MaskBit(int bitNumber, bool action);

		/// <summary>
		/// Masks/unmasks switches, if BitN is 1 then the switch is set and if BitN is 0 then the switch is unset.
		/// </summary>
		/// <param name="bitNumbers">Switch number/Bits</param>
		/// <param name="state">Switch action</param>
		void MaskBits(int[] bitNumbers, bool state);

		/// <summary>
		/// Operate a specific bit. Activates (or clears) the switch corresponding to the specified bit.
		/// </summary>
		void OperateBit(int bitNumber, bool action);

		/// <summary>
		/// Gets the settling time after a switch operation in milliseconds.
		/// </summary>
		/// <remarks>
		/// This is the settling time of the sub-unit not of the CARD.
		/// Use SubStatus interface for that purpose.</remarks>
		int SettleTime { get; }

		/// <summary>
		/// Reads the current state of a specific bit.
		/// </summary>
		/// <remarks>e.g. open = 0, closed = 1.</remarks>
		/// <param name="bitNumber">Bit number to read.</param>
		/// <returns>The current state of the bit.</returns>
		/// <remarks>Range 0x0 and 0xFFFFFFFF. If bit number is out of range BadBit error is raised.</remarks>
		bool ViewBit(int bitNumber);

		/// <summary>
		/// Reads the sub-unit "mask" value, each element of which shows if a switch has been disabled.
		/// </summary>
		/// <remarks>If SafeArray type, shape or size is incorrect, BadArray error is raised.</remarks>
		int[] ViewMask();

		/// <summary>
		/// Reads the current state of a bit in the sub-unit "disabled" mask.
		/// </summary>
		/// <param name="bitNumber">Bit number to read.</param>
		/// <remarks>If bit number is out of range BadBit error is raised.</remarks>
		bool ViewMaskBit(int bitNumber);

		/// <summary>
		/// Reads the sub-unit 'mask' by bits. Irrespective of how many local bytes/words/doublewords etc. there are in the sub-unit, comes in 32-bit words.
		/// Each 'bit' in the resulting value shows if a switch has been disabled.
		/// </summary>
		int[] ViewMaskByBits();

		/// <summary>
		/// Reads the switched-state of all bits in the sub-unit as local bytes/ words/ doublewords etc.
		/// </summary>
		/// <remarks>If SafeArray type, shape or size is incorrect, BadArray error is raised.</remarks>
		int[] ViewSubunit();

		/// <summary>
		/// Reads the switched-state of all bits in the sub-unit.
		/// </summary>
		/// <remarks>Irrespective of how many local bytes/ words/ doublewords etc. there are in the sub-unit, comes in 32-bit words.</remarks>
		int[] ViewSubunitByBits();

		/// <summary>
		/// Write the sub-unit "mask" by local bytes/ words/ doublewords etc.
		/// </summary>
		/// <param name="data">Data</param>
		/// <remarks>If SafeArray type, shape or size is incorrect, BadArray error is raised.</remarks>
		void WriteMask(int[] data);

		/// <summary>
		/// Write all switches in the sub-unit.
		/// </summary>
		/// <param name="data">
		/// Data for sub-unit in local bytes/words/doublewords etc. Values in these local bytes, etc. should be formed in such a way as the value of the first
		/// local byte forms bits 0 to 7 with the second byte forming bits 8 to 15 and <br/> so on. The value of the last byte usually includes undefined bits that shoud always be zero.
		/// </param>
		/// <remarks>If SafeArray type, shape or size is incorrect, BadArray error is raised.</remarks>
		void WriteSubunit(int[] data);
	}
}
