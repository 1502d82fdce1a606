using System;
using System.ComponentModel;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Specifies values used for settings the various resistance modes.
    /// </summary>
    [Serializable]
    public enum ResistanceSettingMode : int
    {
        /// <summary>Mode in which Resistor sub-unit tries to set the value close to the actual value.</summary>
        [Description("Set resistance to the specified value.")]
        SpecifiedValue = 0,
        /// <summary>Mode to support make before break with settling delay.</summary>
        [Description("Mode to support make before break with settling delay.")]
        MakeBeforeBreak = 1,
        /// <summary>Apply new pattern immediately and wait till settling delay.</summary>
        [Description("Apply new pattern immediately and wait till settling delay.")]
        ApplyPattern = 2,
        /// <summary>Disable settling delay. This mode is same as DriverMode NO_WAIT, but at sub-unit level.</summary>
        [Description("Disable settling delay. This mode is same as DriverMode NO_WAIT, but at sub-unit level.")]
        NoSettling = 4,
        /// <summary>Do the calculations but don't set the card.</summary>
        [Description("Do the calculations but don't set the card.")]
        CalculateOnly = 999,
        /// <summary>End mark for resistance modes.</summary>
        [Description("End mark for resistance modes.")]
        ModesEnd = 9999
    }

    /// <summary>
    /// Specifies resistor capabilities flags.
    /// </summary>
	[Serializable]
    [Flags]
    public enum ResistorCapabilities : int
    {
        /// <summary>No special capabilities.</summary>
        [Description("No special capabilities")]
        None = 0,
        /// <summary>Precision resistor.</summary>
        [Description("Precision resistor")]
        PrecisionResistor = 1,
        /// <summary>Supports ZERO_OHM and STANDARD_NO_WAIT operations.</summary>
        [Description("Supports setting \"zero ohms\"")]
        ZeroOhms = 2,

        /// <summary>Supports open circuit (Zero resistance/Infinity resistance).</summary>
        [Description("Supports setting \"open - circuit\" (infinity)")]
        OpenCiruit = 4,

        /// <summary>Support reference calibration value.</summary>
        [Description("Supports reference calibration value")]
        RefrenceCalibrationValue = 8
    }
}
