using System;

namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Represents a Power Attenuator sub-unit. Power Attenuator sub-unit inherits General Switch as the base sub-unit type and is used to enable stepped switching of the rate of power dissipation of a signal source to a device-under-test (DUT).
	/// </summary>
	/// <remarks>Power Attenuator sub-units provide both coarse and fine attenuation. A variety of typical attenuator types are supported by this interface. Discrete sub-unit resistors control the maximum required power of the signal source. If the source's power dissipation is too large, the sub-unit closes its switches using a "make-before-break" technique.</remarks>
    public interface IPowerAttenuatorSubunit : ISubunit
    {
		/// <summary>
		/// Attenuator type string.
		/// </summary>
		string AttenuatorType { get; }
		
		/// <summary>
		/// Clears all switches in the sub-unit.
		/// </summary>
		void ClearSubunit();

		/// <summary>
		/// Returns the current overall attenuation in decibels.
		/// </summary>
		/// <returns>The overall attenuation provided by the Power Attenuator sub-unit.</returns>
		float GetValue();

		/// <summary>
		/// Maximum number of steps the attenuator sub-unit can be set to.
		/// </summary>
		int StepsCount { get; }

		/// <summary>
		/// Operates a specific bit. Activates (or clears) the switch corresponding to the specified bit.
		/// </summary>
		/// <param name="bitNumber">Bit Number</param>
		/// <param name="action">Switch action</param>
		void OperateBit(int bitNumber, bool action);

		/// <summary>
		/// Reads the current attenuation value.
		/// </summary>
		/// <param name="padNumber">Pad number to read attenuation from.</param>
        /// <returns>Returns the current overall attenuation in decibels.
        /// </returns>
        /// <remarks>Range 0 and 99
        /// If pad number is out of range BadPot error is raised.</remarks>
		float PadValue(int padNumber);

		/// <summary>
		/// Sets the power attenuator to the required value in decibels, automatically using "make-before-break" techniques whenever required.
		/// </summary>
		/// <param name="value">Attenuation value.</param>
		void SetValue(float value);

		/// <summary>
		/// Settling time after a switch operation in milliseconds.
		/// </summary>
		int SettleTime { get; }

		/// <summary>
		///  Change attenuation value automatically.
		/// </summary>
		float StepSize { get; }

		/// <summary>
		/// Reads the current state of a bit in the sub-unit.
		/// </summary>
        /// <param name="bitNumber">Bit Number</param>
		/// <returns>switch state</returns>
		/// <remarks>If bit number is out of range BadBit error is raised.</remarks>
		bool ViewBit(int bitNumber);

        /// <summary>
        /// Reads the switched-state of all bits in the sub-unit.
        /// </summary>
        /// <returns>Data for sub-unit in local bytes/words/doublewords etc.</returns>
        /// <remarks>If SafeArray type, shape or size is incorrect, BadArray error is raised.</remarks>
        int[] ViewSubunit();

        /// <summary>
        /// Writes all switches in the sub-unit.
        /// </summary>
        /// <param name="data">Data for sub-unit in local bytes/words/doublewords etc.
        /// Values in these local bytes, etc. should be formed in such a way as the value of the first local byte forms bits 0 to 7 with the second byte forming bits 8 to 15 and so on.
        /// The value of the last byte usually includes undefined bits that shoud always be zero.</param>
        /// <remarks>If SafeArray type, shape or size is incorrect, BadArray error is raised.</remarks>
        void WriteSubunit(int[] data);

    }
}
