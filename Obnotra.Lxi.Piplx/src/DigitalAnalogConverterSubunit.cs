namespace Obnotra.Lxi.Piplx
{
    using System;

    using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;

    /// <summary>
    /// Represents a digital-analog converter channel, sourcing a voltage or a current.
    /// </summary>
    [Serializable]
    public sealed class DigitalAnalogConverterSubunit : Subunit, IDigitalAnologConverterSubunit
    {
        internal DigitalAnalogConverterSubunit(PiplxCard card, int subunitNumber)
            : base(card, subunitNumber, SubunitType.DigitalAnalogConverter, true)
        {
        }

        /// <summary>
        /// Gets or sets the output current; property form of GetCurrent and SetCurrent.
        /// </summary>
        public double Current
        {
            get { return GetCurrent(); }
            set { SetCurrent(value); }
        }

        /// <summary>
        /// Gets or sets the current range; property form of GetCurrentRange and SetCurrentRange.
        /// </summary>
        public DigitalAnalogConverterCurrentRange CurrentRange
        {
            get { return GetCurrentRange(); }
            set { SetCurrentRange(value); }
        }

        /// <summary>
        /// Gets or sets whether the output channel is on; property form of IsChannelEnabled and EnableChannel.
        /// </summary>
        public bool IsEnabled
        {
            get { return IsChannelEnabled(); }
            set { EnableChannel(value); }
        }

        /// <summary>
        /// Gets or sets the mode; property form of GetMode and SetMode.
        /// </summary>
        public DigitalAnalogConverterMode Mode
        {
            get { return GetMode(); }
            set { SetMode(value); }
        }

        /// <summary>
        /// Gets or sets the output voltage; property form of GetVoltage and SetVoltage.
        /// </summary>
        public double Voltage
        {
            get { return GetVoltage(); }
            set { SetVoltage(value); }
        }

        /// <summary>
        /// Gets or sets the voltage range; property form of GetVoltageRange and SetVoltageRange.
        /// </summary>
        public DigitalAnalogConverterVoltageRange VoltageRange
        {
            get { return GetVoltageRange(); }
            set { SetVoltageRange(value); }
        }

        /// <summary>
        /// Turns the output channel on or off.
        /// </summary>
        /// <param name="enable">True to turn the channel on, false to turn it off.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void EnableChannel(bool enable)
        {
            SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.ChannelOutputEnable, enable ? 1 : 0);
        }

        /// <summary>
        /// Gets the output current.
        /// </summary>
        /// <returns>The current in milliamps.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double GetCurrent()
        {
            return SubunitFunctions.GetAttribute<double>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.CurrentInMilliamps);
        }

        /// <summary>
        /// Gets the current range.
        /// </summary>
        /// <returns>The current range.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public DigitalAnalogConverterCurrentRange GetCurrentRange()
        {
            return (DigitalAnalogConverterCurrentRange)SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.SetRange);
        }

        /// <summary>
        /// Gets the mode, voltage or current.
        /// </summary>
        /// <returns>The mode.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public DigitalAnalogConverterMode GetMode()
        {
            return (DigitalAnalogConverterMode)SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.Mode);
        }

        /// <summary>
        /// Gets the output voltage.
        /// </summary>
        /// <returns>The voltage in volts.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double GetVoltage()
        {
            return SubunitFunctions.GetAttribute<double>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.VoltageInVolts);
        }

        /// <summary>
        /// Gets the voltage range.
        /// </summary>
        /// <returns>The voltage range.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public DigitalAnalogConverterVoltageRange GetVoltageRange()
        {
            return (DigitalAnalogConverterVoltageRange)SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.SetRange);
        }

        /// <summary>
        /// Gets whether the output channel is on.
        /// </summary>
        /// <returns>True if the channel is on, otherwise false.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public bool IsChannelEnabled()
        {
            return SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.ChannelOutputEnable) != 0;
        }

        /// <summary>
        /// Sets the output current.
        /// </summary>
        /// <param name="value">The current in milliamps.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetCurrent(double value)
        {
            SubunitFunctions.SetAttribute<double>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.CurrentInMilliamps, value);
        }

        /// <summary>
        /// Sets the current range.
        /// </summary>
        /// <param name="value">The current range.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetCurrentRange(DigitalAnalogConverterCurrentRange value)
        {
            SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.SetRange, (int)value);
        }

        /// <summary>
        /// Sets the mode, voltage or current.
        /// </summary>
        /// <param name="value">The mode.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetMode(DigitalAnalogConverterMode value)
        {
            SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.Mode, (int)value);
        }

        /// <summary>
        /// Sets the output voltage.
        /// </summary>
        /// <param name="value">The voltage in volts.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetVoltage(double value)
        {
            SubunitFunctions.SetAttribute<double>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.VoltageInVolts, value);
        }

        /// <summary>
        /// Sets the voltage range.
        /// </summary>
        /// <param name="value">The voltage range.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetVoltageRange(DigitalAnalogConverterVoltageRange value)
        {
            SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.SetRange, (int)value);
        }
    }
}
