namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Represents a ObnotraLxi sub-unit. All PiplxCard cards contain one or more ObnotraLxi sub-units.
	/// </summary>
	public interface ISubunit
	{
		/// <summary>
		/// Card that owns this sub-unit.
		/// </summary>
		PiplxCard Card { get; }

        /// <summary>
        /// Determines whether the sub-unit is an input or output type. Input sub-units can only be written to.
        /// </summary>
        bool IsOutput{get;}
        
        /// <summary>
		/// Determines the current status of the sub-unit.
		/// </summary>
		SubStatus Status();

		/// <summary>
		/// Capability flags. ProgrammableThreshold is the only defined flag.
		/// </summary>
		OutputSubunitCapabilities Capabilities { get; }

		/// <summary>
		/// Number of the sub-unit on its card.
		/// </summary>
		int SubunitNumber { get; }

		/// <summary>
		/// Type of the sub-unit. It decides which sub-unit interface applies.
		/// </summary>
		SubunitType SubunitType { get; }
	}
}
