using System;
using System.ComponentModel;
using Obnotra.Pilpxi.Interop;

namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Specifies the programmable voltage ranges of the ProgrammableVoltageSource subunit.
	/// </summary>
	[Serializable]
	public enum ProgrammableVoltageSourceRange
	{
		/// <summary>
		/// Automatic range
		/// </summary>
		[Description("Automatic range")]
		Auto = 0,
        /// <summary>
        /// Low range
        /// </summary>
        [Description("Low range")]
        [NumberRangeAttribute(-20, 20)]
        Low = 1,
        /// <summary>
        /// Medium range
        /// </summary>
        [Description("Medium range")]
        [NumberRangeAttribute(-50, 50)]
        Medium = 2,
        /// <summary>
        /// High range
        /// </summary>
        [Description("High range")]
        [NumberRangeAttribute(-200, 200)]
        High = 3
	}

	/// <summary>
	/// Represents a ProgrammableVoltageSource sub-unit.
	/// </summary>
	/// <remarks>A ProgrammableVoltageSource sub-unit generates a constant DC output voltage using a digital-analog converter.</remarks>
	public interface IProgrammableVoltageSource : ISubunit
	{
		/// <summary>
		/// Cold-junction compensation block attached to this source.
		/// </summary>
		ColdJunctionCompensationBlock ColdJunctionCompensationBlock { get; }

		/// <summary>
		/// Raw pot value, limited to a byte. SetPot takes an int for the same value.
		/// </summary>
		byte Pot
		{
			get;
			set;
		}

		/// <summary>
		/// Auto is 0. The other ranges carry NumberRange limits, for example Low covers -20 to 20.
		/// </summary>
		ProgrammableVoltageSourceRange Range
		{
			get;
			set;
		}

		/// <summary>
		/// Ranges supported by this source.
		/// </summary>
		ProgrammableVoltageSourceRanges Ranges { get; }

		/// <summary>
		/// Temperature extension, which turns thermocouple temperature into source voltage.
		/// </summary>
		ProgrammableVoltageSourceTemperatureExtension TemperatureConverter { get; }

		/// <summary>
		/// Type string of the source.
		/// </summary>
		string Type { get; }

		/// <summary>
		/// Output voltage. It must fall within the limits of the selected Range.
		/// </summary>
		double Voltage
		{
			get;
			set;
		}

		/// <summary>
		/// Reads the calibration date from the given store.
		/// </summary>
		CalibrationDate ReadCalibrationDate(CalibrationStore store);

		/// <summary>
		/// Reads numValues calibration doubles starting at offset.
		/// </summary>
		double[] ReadFloatingPointCalibration(CalibrationStore store, int offset, int numValues);

		/// <summary>
		/// Sets the data of the programmable voltage source to contain the value of the specified voltage pot;
		/// </summary>
		void SetPot(int value);

		/// <summary>
		/// Reads the switched-state of all bits in the sub-unit.
		/// </summary>
		/// <returns>Data for sub-unit in local bytes/words/doublewords etc.</returns>
		/// <remarks>If SafeArray type, shape or size is incorrect, BadArray error is raised.</remarks>
		int[] ViewSubunit();

		/// <summary>
		/// Writes the calibration date with an interval.
		/// </summary>
		void WriteCalibrationDate(CalibrationStore store, int interval);

		/// <summary>
		/// Writes calibration doubles starting at offset.
		/// </summary>
		void WriteFloatingPointCalibration(CalibrationStore store, int offset, double[] data);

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
