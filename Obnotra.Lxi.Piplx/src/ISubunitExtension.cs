namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Represents an extension attached to a sub-unit.
	/// </summary>
	public interface ISubunitExtension<ISubunitType> where ISubunitType : ISubunit
	{
		/// <summary>
		/// Gets the card the extended sub-unit belongs to.
		/// </summary>
		PiplxCard Card { get; }

		/// <summary>
		/// Gets the extended sub-unit.
		/// </summary>
		ISubunitType Subunit { get; }
	}
}
