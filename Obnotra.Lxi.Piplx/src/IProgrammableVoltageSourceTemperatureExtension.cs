using System;

namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Represents a programmable voltage source temperature extension.
	/// </summary>
	public interface IProgrammableVoltageSourceTemperatureExtension : ISubunitExtension<ProgrammableVoltageSource>
	{
		/// <summary>
		/// Gets a value to determine if the device uses Fahrenheit or Celcius temperature measurements.
		/// </summary>
		ThermocoupleTemperatureScales Scale { get; set; }

		/// <summary>
		/// Gets a value to determine if the device uses Type K or Type T thermocouples.
		/// </summary>
		ThermocoupleTemperatureTypes Type { get; set; }

		/// <summary>
		/// Temperature in the selected Scale, for the thermocouple selected by Type.
		/// </summary>
		double Temperature { get; set; }
	}
}
