using System;
using System.ComponentModel;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Specifies Power Supply capabilities
    /// </summary>
    [Flags]
    [Serializable]
    public enum PowerSupplyCapabilities : int
    {
        /// <summary>
        /// Has output on/off control
        /// </summary>
        [Description("Has output on/off control")]
        OutputControl = 1 << 0,
        /// <summary>
        /// Has logic-level sensing of output active state
        /// </summary>
        [Description("Has logic-level sensing of output active state")]
        OutputSense = 1 << 1,
        /// <summary>
        /// Output voltage is programmable
        /// </summary>
        [Description("Output voltage is programmable")]
        ProgrammableVoltage = 1 << 2,
        /// <summary>
        /// Output current is programmable
        /// </summary>
        [Description("Output current is programmable")]
        ProgrammableCurrent = 1 << 3,
        /// <summary>
        /// Can sense if operating in current-limited mode
        /// </summary>
        [Description("Can sense if operating in current-limited mode")]
        CurrentModeSense = 1 << 4
    }

    /// <summary>
    /// Represents a Power Supply sub-unit.
    /// </summary>
    public interface IPowerSupplySubunit : ISubunit
	{
		
		/// <summary>
		/// Flags saying which members apply. For example, Enable needs OutputControl, and SetValue
		/// for voltage needs ProgrammableVoltage.
		/// </summary>
		PowerSupplyCapabilities Capabilities { get; }

		/// <summary>
		/// Clears all the switches in the sub-unit.
		/// </summary>
		void ClearSubunit();

		/// <summary>
		/// Gets the rated current.
		/// </summary>
		double RatedCurrent { get; }
		
		/// <summary>
		/// Enables/Disables the power supply.
		/// </summary>
        /// <param name="state">Enable (true)/Disable (false) the power supply subunits.</param>
        void Enable(bool state);

		/// <summary>
		/// Returns the actual measured value of the voltage/current.
		/// </summary>
		/// <returns>Voltage or amperage</returns>
		double GetValue();

        /// <summary>
        /// Gets the precision specified.
        /// </summary>
        int Precision { get; }

        /// <summary>
		/// Gets the power supply subunit type.
		/// </summary>
		string PowerSupplyType { get; }

		/// <summary>
		/// Sets the actual voltage/current.
		/// </summary>
		/// <param name="value">Voltage/current</param>
		void SetValue(double value);

		/// <summary>
		/// Rated voltage, a read-only limit that sits beside RatedCurrent.
		/// </summary>
		double RatedVoltage { get; }
	}
}
