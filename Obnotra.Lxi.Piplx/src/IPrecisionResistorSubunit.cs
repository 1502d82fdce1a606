/*
 * Describes a precision resistor sub-unit that exposes read-only resistance limits and deltas next
 * to SetValue and GetValue. It also reads and writes floating-point calibration data and
 * calibration dates for each CalibrationStore.
 */
using Obnotra.Pilpxi.Interop;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Represents a Precision Resistor sub-unit.
    /// </summary>
    public interface IPrecisionResistorSubunit : ISubunit
    {
        ResistorCapabilities Capabilities { get; }

        double InternalDelta { get; }

        double MaximumResistance { get; }

        double MinimumResistance { get; }

        double PrecisionDelta { get; }

        double PrecisionPercentage { get; }

        double ReferenceResistance { get; }

        double GetValue();

        ResistorSubunit GetResistorSubunitObject();

        void WriteFloatingPointCalibration(CalibrationStore store, int offset, double[] data);
        void WriteCalibrationDate(CalibrationStore store, int interval);
        /// <summary>
        /// The mode sets how the value is applied: CalculateOnly (999) works out the setting
        /// without changing the card, and MakeBeforeBreak applies it with a settling delay.
        /// </summary>
        void SetValue(ResistanceSettingMode mode, double value);
        void SetCalibrationPoint(int index);
        double[] ReadFloatingPointCalibration(CalibrationStore store, int offset, int numValues);
        CalibrationDate ReadCalibrationDate(CalibrationStore store);
    }
}
