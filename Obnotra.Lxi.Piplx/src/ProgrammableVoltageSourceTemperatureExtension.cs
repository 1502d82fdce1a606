using System;
using Obnotra.Lxi.Piplx.Properties;
using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// The ProgrammableVoltageSourceTemperatureExtension class represents extension for
    /// ProgrammableVoltageSource subunit to provide additional access to TemperatureConverter
    /// commands and properties.
    /// </summary>
    public class ProgrammableVoltageSourceTemperatureExtension : SubunitExtension<ProgrammableVoltageSource>, IProgrammableVoltageSourceTemperatureExtension
    {
        #region Constructor

        /// <summary>
        /// Initializes ProgrammableVoltageSourceTemperatureExtension object
        /// </summary>
        public ProgrammableVoltageSourceTemperatureExtension(ProgrammableVoltageSource subunit)
            : base(subunit)
        {
        }

        #endregion

        #region Public properties block
        /// <summary>
        /// Gets or sets thermocouple temperature coversion scale on 40-752 PSU Card or 40-572 750V HV Card.
        /// </summary>
        public ThermocoupleTemperatureScales Scale
        {
            get
            {
                return GetTemperatureScale();
            }
            set
            {
                SetTemperatureScale(value);
            }
        }

        /// <summary>
        /// Gets or sets thermocouple type to use in temperature conversion.
        /// </summary>
        public ThermocoupleTemperatureTypes Type
        {
            get
            {
                return GetTemperatureType();
            }
            set
            {
                SetTemperatureType(value);
            }
        }

        /// <summary>
        /// Gets calculated thermocouple temperature value on 40-752 PSU Card or 40-572 750V HV Card.
        /// </summary>
        public double Temperature
        {
            get
            {
                return CalculateTemperature();
            }
            set
            {
                SetTemperature(value);
            }
        }

        #endregion

        #region Protected methods block
        /// <summary>
        /// Calculates thermocouple temperature value from already set register value.
        /// </summary>
        /// <returns>Calculated temperature.</returns>
        protected double CalculateTemperature()
        {
            // Reads the temperature the card calculates from its current settings.
            return SubunitFunctions.GetAttribute<double>(
                this.Card, 
                this.Subunit.SubunitNumber, 
                this.Subunit.IsOutput, 
                AttributeCode.ThermoCalcTemperature);
        }

        /// <summary>
        /// Generates new extension output based on already set temperature value.
        /// </summary>
        /// <returns>Resulting voltage in volts.</returns>
        protected double CalculateVoltage()
        {
            // The set temperature is read and written back before the voltage is calculated.
            double value = SubunitFunctions.GetAttribute<double>(
                this.Card,
                this.Subunit.SubunitNumber,
                this.Subunit.IsOutput,
                AttributeCode.ThermoSetTemperature);
            SubunitFunctions.SetAttribute<double>(
                this.Card,
                this.Subunit.SubunitNumber,
                this.Subunit.IsOutput,
                AttributeCode.ThermoSetTemperature, 
                value);
            // The same value goes to ThermoCalcVoltage; the voltage is then read from a separate
            // attribute, so the order of these three calls matters.
            SubunitFunctions.SetAttribute<double>(
                this.Card,
                this.Subunit.SubunitNumber,
                this.Subunit.IsOutput,
                AttributeCode.ThermoCalcVoltage, 
                value);
            return SubunitFunctions.GetAttribute<double>(
                this.Card, 
                this.Subunit.SubunitNumber, 
                this.Subunit.IsOutput, 
                AttributeCode.ThermoGetVoltage);
        }

        /// <summary>
        /// Gets thermocouple temperature coversion scale.
        /// </summary>
        /// <returns>Thermocouple scale.</returns>
        protected ThermocoupleTemperatureScales GetTemperatureScale()
        {
            // The value is narrowed to a byte before the enum cast, so only its low eight bits are
            // kept.
            return (ThermocoupleTemperatureScales)(byte)SubunitFunctions.GetAttribute<int>(
                this.Card,
                this.Subunit.SubunitNumber,
                this.Subunit.IsOutput,
                AttributeCode.ThermoTemperatureScale);
        }

        /// <summary>
        /// Gets thermocouple type to use in temperature conversion.
        /// </summary>
        /// <returns>Thermocouple type.</returns>
        protected ThermocoupleTemperatureTypes GetTemperatureType()
        {
            // Narrowed to a byte in the same way as the scale.
            return (ThermocoupleTemperatureTypes)(byte)SubunitFunctions.GetAttribute<int>(
                this.Card,
                this.Subunit.SubunitNumber,
                this.Subunit.IsOutput,
                AttributeCode.ThermoType);
        }

        /// <summary>
        /// Sets thermocouple scale conversion to be either C, F or K.
        /// </summary>
        /// <param name="value">The ThermoscoupleTemperatureScales enumerator value specifying 
        /// temperature scale.</param>
        protected void SetTemperatureScale(ThermocoupleTemperatureScales value)
        {
            // Written as an int attribute holding the byte value of the enum, to match the int
            // read in GetTemperatureScale.
            SubunitFunctions.SetAttribute<int>(
                this.Card,
                this.Subunit.SubunitNumber,
                this.Subunit.IsOutput,
                AttributeCode.ThermoTemperatureScale,
                (byte)value);
        }

        /// <summary>
        /// Sets thermocouple type to use in temperature conversion.
        /// </summary>
        /// <param name="value">The ThermotemperatureTypes enumerator value specifying 
        /// thermocouple type.</param>
        protected void SetTemperatureType(ThermocoupleTemperatureTypes value)
        {
            // Written as an int holding the byte value of the enum, matching GetTemperatureType.
            SubunitFunctions.SetAttribute<int>(
                this.Card,
                this.Subunit.SubunitNumber,
                this.Subunit.IsOutput,
                AttributeCode.ThermoType,
                (byte)value);
        }

        /// <summary>
        /// Sets temperature to generate.
        /// </summary>
        /// <param name="temperature">Temperature in degrees specified by temperature scale.</param>
        protected void SetTemperature(double temperature)
        {
            // Only the target temperature is stored; the output voltage is derived by the
            // CalculateVoltage sequence.
            SubunitFunctions.SetAttribute<double>(
                this.Card,
                this.Subunit.SubunitNumber,
                this.Subunit.IsOutput,
                AttributeCode.ThermoSetTemperature,
                temperature);
        }
        #endregion
    }
}
