using System;

namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Specifies mode of operation flags.
	/// </summary>
	[Flags]
	public enum OutputSubunitCapabilities : int
	{
		/// <summary>
		/// No capabilities.
		/// </summary>
		None = 0,
		/// <summary>
		/// The threshold voltage can be set, as with IDigitalSubunit.SetThresholdVoltage.
		/// </summary>
		ProgrammableThreshold = 1
	}
}
