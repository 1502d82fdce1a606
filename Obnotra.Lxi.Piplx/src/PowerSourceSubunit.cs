
using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// The PowerSourceSubunit class represents subunit 0 available on 40-002A 34 Channel Power Amplifier
    /// and Attenuator Cards or 6 Channel Matrix Cards.
    /// </summary>
    /// <remarks>
    /// The power source subunit is a programmable dc source which internally generates a current ramp
    /// driven by an input voltage. The user sets up the source by selecting the operating mode
    /// (constant current , constant voltage or current limited constant voltage output), setting a maximum
    /// current limit (in mA) and a maximum voltaget limit (in V) and setting up the slew rate for the
    /// ramped output to control the rate of change of the output current (0 to 255).
    /// </remarks>
    public class PowerSourceSubunit : Subunit, IPowerSourceSubunit
    {
        #region Constructor

        /// <summary>
        /// This subunit keeps no local state; every property reads or writes the card on each
        /// access.
        /// </summary>
        internal PowerSourceSubunit(PiplxCard baseCard, int subunitNumber)
            : base(baseCard, subunitNumber, SubunitType.PowerSource, true)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets maximum current limits in mA.
        /// </summary>
        /// <remarks>
        /// If an intermediate ramp value programmed is above the current limit for this channel , the
        /// output current will be clipped at the value of the current limit. Once the ramp voltage
        /// reaches a level that causes the output current to be less than this new output current limit,
        /// the output will be unclipped.
        /// Setting this value to -1 will result in the output current clipping being disabled for
        /// the channel.
        /// </remarks>
        public double Current
        {
            get
            {
                // Each get is a fresh attribute read from the card, so two reads in a row can
                // differ.
                return GetCurrent();
            }
            set
            {
                SetCurrent(value);
            }
        }

        /// <summary>
        /// Gets whether slew is enabled.
        /// </summary>
        public bool IsSlew
        {
            get
            {
                return IsSlewEnabled();
            }
        }

        /// <summary>
        /// Gets or sets the operating mode.
        /// </summary>
        public PowerSourceModes Mode
        {
            get
            {
                return GetMode();
            }
            set
            {
                SetMode(value);
            }
        }

        /// <summary>
        /// Gets or sets the rate of output current change (in percent).
        /// </summary>
        public byte SlewRate
        {
            get
            {
                return GetSlewRate();
            }
            set
            {
                SetSlewRate(value);
            }
        }

        /// <summary>
        /// Gets or sets maximum voltage limits in V.
        /// </summary>
        /// <remarks>
        /// If an intermediate ramp value programmed is above the current limit for this channel , the
        /// output current will be clipped at the value of the current limit. Once the ramp voltage
        /// reaches a level that causes the output current to be less than this new output current limit,
        /// the output will be unclipped.
        /// Setting this value to -1 will result in the output current clipping being disabled for
        /// the channel.
        /// </remarks>
        public double Voltage
        {
            get
            {
                return GetVoltage();
            }
            set
            {
                SetVoltage(value);
            }
        }

        #endregion

        #region IPowerSourceSubunit members

        /// <summary>
        /// Clear relay memory of selected subunit of selected card to the value of 0.
        /// </summary>
        public void ClearSubunit()
        {
            SubunitFunctions.ClearSubunit(Card, this.SubunitNumber);
        }

        /// <summary>
        /// Gets maximum current limits in mA for the selected PowerSource subunit.
        /// </summary>
        /// <returns>The current value in mA.</returns>
        public double GetCurrent()
        {
            // Read as a double in mA; the setter sends the same attribute code and type, so the
            // two must stay matched.
            return SubunitFunctions.GetAttribute<double>(Card, this.SubunitNumber, IsOutput,
                AttributeCode.CurrentInMilliamps);
        }

        /// <summary>
        /// Determines whether slew is enabled.
        /// </summary>
        public bool IsSlewEnabled()
        {
            // Any positive integer counts as enabled; zero and negative values read as disabled.
            return SubunitFunctions.GetAttribute<int>(Card, this.SubunitNumber, IsOutput,
                AttributeCode.IsSlew) > 0;
        }

        /// <summary>
        /// Gets the operating mode for the selected PowerSource subunit.
        /// </summary>
        public PowerSourceModes GetMode()
        {
            // The raw integer is cast without validation, so a value outside PowerSourceModes
            // yields an unnamed enum value.
            return (PowerSourceModes)SubunitFunctions.GetAttribute<int>(Card, this.SubunitNumber, IsOutput,
                AttributeCode.Mode);
        }

        /// <summary>
        /// Gets the rate of output current change (in percent) for the selected PowerSource subunit.
        /// </summary>
        public byte GetSlewRate()
        {
            // Read as a single byte, which limits the slew rate to 0 to 255.
            return SubunitFunctions.GetAttribute<byte>(Card, this.SubunitNumber, IsOutput,
                AttributeCode.SlewRate);
        }

        /// <summary>
        /// Gets maximum voltage limits in Volts for the selected PowerSource subunit.
        /// </summary>
        public double GetVoltage()
        {
            return
                SubunitFunctions.GetAttribute<double>(Card, this.SubunitNumber, IsOutput,
                AttributeCode.VoltageInVolts);
        }

        /// <summary>
        /// Sets maximum current limits in mA for the selected PowerSource subunit.
        /// </summary>
        /// <remarks>
        /// If an intermediate ramp value programmed is above the current limit for this channel , the
        /// output current will be clipped at the value of the current limit. Once the ramp voltage
        /// reaches a level that causes the output current to be less than this new output current limit,
        /// the output will be unclipped.
        /// Setting this value to -1 will result in the output current clipping being disabled for
        /// the channel.
        /// </remarks>
        /// <param name="currrent">The current value in mA.</param>
        public void SetCurrent(double currrent)
        {
            // A value of -1 is sent as is and, per the remarks, disables current clipping.
            SubunitFunctions.SetAttribute<double>(Card, this.SubunitNumber, IsOutput,
                AttributeCode.CurrentInMilliamps, currrent);
        }

        /// <summary>
        /// Sets the operating mode for the selected PowerSource subunit.
        /// </summary>
        public void SetMode(PowerSourceModes mode)
        {
            // The mode is sent as its integer value, matching the int read in GetMode.
            SubunitFunctions.SetAttribute<int>(Card, this.SubunitNumber, IsOutput,
               AttributeCode.Mode, (int)mode);
        }

        /// <summary>
        /// Sets the rate of output current change (in percent) for the selected PowerSource subunit.
        /// </summary>
        public void SetSlewRate(byte slewRate)
        {
            // The byte type here must match GetSlewRate so that both use the same attribute width.
            SubunitFunctions.SetAttribute<byte>(Card, this.SubunitNumber, IsOutput,
               AttributeCode.SlewRate, slewRate);
        }

        /// <summary>
        /// Sets maximum voltage limits in volts for the selected PowerSource subunit.
        /// </summary>
        /// <remarks>
        /// If an intermediate ramp value programmed is above the current limit for this channel , the
        /// output current will be clipped at the value of the current limit. Once the ramp voltage
        /// reaches a level that causes the output current to be less than this new output current limit,
        /// the output will be unclipped.
        /// Setting this value to -1 will result in the output current clipping being disabled for
        /// the channel.
        /// </remarks>
        /// <param name="voltage">The voltage value in volts.</param>
        public void SetVoltage(double voltage)
        {
            // Sent in volts as a double, the same type that GetVoltage reads back.
            SubunitFunctions.SetAttribute<double>(Card, this.SubunitNumber, IsOutput,
                AttributeCode.VoltageInVolts, voltage);
        }

        #endregion
    }
}
