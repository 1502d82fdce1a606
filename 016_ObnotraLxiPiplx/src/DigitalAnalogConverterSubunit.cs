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

        public double Current
        {
            get { return GetCurrent(); }
            set { SetCurrent(value); }
        }

        public DigitalAnalogConverterCurrentRange CurrentRange
        {
            get { return GetCurrentRange(); }
            set { SetCurrentRange(value); }
        }

        public bool IsEnabled
        {
            get { return IsChannelEnabled(); }
            set { EnableChannel(value); }
        }

        public DigitalAnalogConverterMode Mode
        {
            get { return GetMode(); }
            set { SetMode(value); }
        }

        public double Voltage
        {
            get { return GetVoltage(); }
            set { SetVoltage(value); }
        }

        public DigitalAnalogConverterVoltageRange VoltageRange
        {
            get { return GetVoltageRange(); }
            set { SetVoltageRange(value); }
        }

        public void EnableChannel(bool enable)
        {
            SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.ChannelOutputEnable, enable ? 1 : 0);
        }

        public double GetCurrent()
        {
            return SubunitFunctions.GetAttribute<double>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.CurrentInMilliamps);
        }

        public DigitalAnalogConverterCurrentRange GetCurrentRange()
        {
            return (DigitalAnalogConverterCurrentRange)SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.SetRange);
        }

        public DigitalAnalogConverterMode GetMode()
        {
            return (DigitalAnalogConverterMode)SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.Mode);
        }

        public double GetVoltage()
        {
            return SubunitFunctions.GetAttribute<double>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.VoltageInVolts);
        }

        public DigitalAnalogConverterVoltageRange GetVoltageRange()
        {
            return (DigitalAnalogConverterVoltageRange)SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.SetRange);
        }

        public bool IsChannelEnabled()
        {
            return SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.ChannelOutputEnable) != 0;
        }

        public void SetCurrent(double value)
        {
            SubunitFunctions.SetAttribute<double>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.CurrentInMilliamps, value);
        }

        public void SetCurrentRange(DigitalAnalogConverterCurrentRange value)
        {
            SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.SetRange, (int)value);
        }

        public void SetMode(DigitalAnalogConverterMode value)
        {
            SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.Mode, (int)value);
        }

        public void SetVoltage(double value)
        {
            SubunitFunctions.SetAttribute<double>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.VoltageInVolts, value);
        }

        public void SetVoltageRange(DigitalAnalogConverterVoltageRange value)
        {
            SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.SetRange, (int)value);
        }
    }
}
