using System;

namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Represents the Obnotra PXI/PCI API.
	/// </summary>
	/// <remarks>PiplxManager is the starting point for the ObnotraLxi API. PiplxManager maintains a collection of cards that are availlable on the LXI backplane and allows you to close cards and access their ISubunit objects. PiplxManager also exposes several driver-wide operations.</remarks>
	public interface IPiplxManager
    {
		/// <summary>
		/// Gets if shared memory is active.
		/// </summary>
		bool IsPxiSharedMemoryActive { get; }

		/// <summary>
		/// Gets if shared memory api is installed in the system.
		/// Available only for PXI LXI Driver.
		/// </summary>
		bool IsPxiSharedMemoryInstalled { get; }

		/// <summary>
		/// Clears all physically present Obnotra cards.
		/// </summary>
		void ClearAll();

		/// <summary>
		/// Sets access mode. Check Mode enum for flag values.
		/// </summary>
		/// <param name="mode">Access mode bit mask</param>
		int SetMode(Modes mode);

		/// <summary>
		/// Returns the version number for the driver.
		/// </summary>
		/// <returns>Version Number</returns>
		int Version();

		/// <summary>
		/// Gets the card specified by index.
		/// </summary>
		PiplxCard this[int index] { get; }

	}
}
