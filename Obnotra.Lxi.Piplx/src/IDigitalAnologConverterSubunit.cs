/*
 * Describes a digital-analog converter channel whose voltage, current, both ranges, mode and
 * enabled state can each be read and written through either a property or a matching Get/Set
 * method pair. It extends ISubunit, so every instance also carries its card, sub-unit number and
 * status.
 */
using Obnotra.Pilpxi.Interop;

namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Digital-analog converter sub-unit interface.
	/// </summary>
	public interface IDigitalAnologConverterSubunit : ISubunit
	{
		double Current { get; set; }

		DigitalAnalogConverterCurrentRange CurrentRange { get; set; }

		bool IsEnabled { get; set; }

		DigitalAnalogConverterMode Mode { get; set; }

		double Voltage { get; set; }

		DigitalAnalogConverterVoltageRange VoltageRange { get; set; }

		void EnableChannel(bool enable);

		double GetCurrent();

		DigitalAnalogConverterCurrentRange GetCurrentRange();

		DigitalAnalogConverterMode GetMode();

		double GetVoltage();

		DigitalAnalogConverterVoltageRange GetVoltageRange();

		bool IsChannelEnabled();

		void SetCurrent(double value);

		void SetCurrentRange(DigitalAnalogConverterCurrentRange value);

		void SetMode(DigitalAnalogConverterMode value);

		void SetVoltage(double value);

		void SetVoltageRange(DigitalAnalogConverterVoltageRange value);
	}
}
