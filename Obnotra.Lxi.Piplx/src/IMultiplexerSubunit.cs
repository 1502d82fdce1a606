namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Represents a Multiplexer sub-unit. Multiplexer sub-unit inherits General switch as the base sub-unit type and is used to switch signals into a single measuring device, such as a DMM.
    /// </summary>
    /// <remarks>Multiplexer sub-units are switched by activating the bit corresponding to the input channel that needs to be observed. No more than a single input channel can be activated in a single Multiplexer sub-unit. If multiple input channels are activated, a MultiplexerIllegal error is raised. Similarly, if  SafeArray type, shape or size is incorrect, a BadArray error is raised.</remarks>
    public interface IMultiplexerSubunit : IGeneralSwitchSubunit , ISubunit
	{
		/// <summary>
		/// Reads the current selection of the multiplexer.
		/// </summary>
		/// <returns>Returns the bit that is acyive that is the bit that is selected.</returns>
		int GetSelectedBit();
	}
}
