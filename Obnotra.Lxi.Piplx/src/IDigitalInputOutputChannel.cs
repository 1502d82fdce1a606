namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Digital input/output channel interface.
	/// </summary>
	public interface IDigitalInputOutputChannel
	{
		/// <summary>
		/// Gets or sets direction - Input or Output.
		/// </summary>
		bool Direction { get; set; }

		/// <summary>
		/// Gets channel number.
		/// </summary>
		int Number { get; }

		/// <summary>
		/// Gets or sets channel value.
		/// </summary>
		bool State { get; set; }
	}
}
