namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Represents a Multichannel Multiplexer sub-unit. Multichannel Multiplexer sub-unit inherits General switch as the base sub-unit type and is used to switch multiple signal channels into a single measuring device, such as a DMM.
	/// </summary>
	/// <remarks>Multichannel Multiplexer sub-units are switched by activating the bit corresponding to the input channel that needs to be observed. No more than a single input channel can be activated in a single Multichannel Multiplexer sub-unit. If multiple input channels are activated, a MultiplexerIllegal error is raised. Similarly, if  SafeArray type, shape or size is incorrect, a BadArray error is raised. Multichannel Multiplexer sub-units are also used to transfer signals from multiple inputs to a single output. In this case, a number of cards are connected together. Multiple loop-through bus structures are made available to enable this kind of muliplexer expansion. However, all cards in a single obnotra backplane occupy a single, unique  LXI subunit.</remarks>
	public interface IMultichannelMultiplexerSubunit : IGeneralSwitchSubunit, ISubunit
	{
		/// <summary>
		/// Operate a specific bit. Activates the switch corresponding to the bit number specified.
		/// </summary>
		void OperateBits(int[] bitNumbers, bool state);
	}
}
