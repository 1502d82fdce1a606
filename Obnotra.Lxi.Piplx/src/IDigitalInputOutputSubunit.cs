using System.Collections.ObjectModel;

namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Digital input/output sub-unit interface.
	/// </summary>
	public interface IDigitalInputOutputSubunit : ISubunit
	{
		/// <summary>
		/// Gets array of channels.
		/// </summary>
		ReadOnlyCollection<IDigitalInputOutputChannel> Channels { get; }

		/// <summary>
		/// Gets or sets clock pin mode.
		/// </summary>
		ClockPinMode ClockPinMode { get; set; }

		/// <summary>
		/// Gets or sets the direction.
		/// </summary>
		int Direction { get; set; }

		/// <summary>
		/// Enables or disables the sub-unit outputs as a whole. Channel directions and states are
		/// kept separately.
		/// </summary>
		bool IsEnabled { get; set; }

		/// <summary>
		/// Number of pattern positions available. GetPattern and SetPattern positions fall within
		/// this count.
		/// </summary>
		int PatternCount { get; }

		/// <summary>
		/// Gets or sets pattern mode.
		/// </summary>
		PatternMode PatternMode { get; set; }

		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		int State { get; set; }

		/// <summary>
		/// Clears the sub-unit outputs. Pattern memory set through SetPattern is a separate store.
		/// </summary>
		void ClearSubunit();

		/// <summary>
		/// Returns the contents of the specified pattern position within the FIFO buffer.
		/// </summary>
		/// <param name="position">Position within the pattern buffer (i.e. 0 to 255)</param>
		/// <returns>Specified pattern position contents.</returns>
		byte GetPattern(int position);

		/// <summary>
		/// Gets state.
		/// </summary>
		int GetState();

		/// <summary>
		/// Enables the channels which are corresponds to 'Set 1' in the mask.
		/// </summary>
		void ReEnable();

		/// <summary>
		/// Sets one direction per channel, in channel order. The array is expected to match the
		/// Channels count.
		/// </summary>
		void SetDirection(bool[] channelsDirection);

		/// <summary>
		/// Writes the contents into the specified pattern position.
		/// </summary>
		/// <param name="position">Specified pattern position contents</param>
		/// <param name="data">
		/// Confines to [0, 255]. Every value can be converted to 8 bits, represents Bit 1 to Bit 8, except Bit 6. If this bit = 1, this channel direction is Output. Else, if this bit = 0, this channel direction is Tristate (input).
		/// </param>
		void SetPattern(int position, byte data);

		/// <summary>
		/// Sets one state per channel, in channel order. It only affects channels whose direction
		/// is output.
		/// </summary>
		void SetState(bool[] channelStates);
	}
}
