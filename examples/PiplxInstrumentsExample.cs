using System;
using System.Linq;
using Obnotra.Lxi.Piplx;
using Obnotra.LxiStandIn;

namespace Examples
{
    /// <summary>
    /// Obnotra.Lxi.Piplx: connects to an LXI chassis (by default the stand-in chassis) and sets and reads back a
    /// precision resistor, an RF attenuator, a power supply voltage and a thermocouple temperature.
    /// Arguments: [host echoPort rpcPort].
    /// </summary>
    public static class PiplxInstrumentsExample
    {
        public static void Run(string[] args)
        {
            LxiDevice chassis;
            PiplxManager manager = PiplxLxiExample.Connect(args, out chassis);
            // Cast throws InvalidCastException if a card is not a PiplxCard; SelectMany keeps card
            // order, then subunit order, so each First below picks the earliest card that holds
            // that type.
            Subunit[] subunits = manager.Cards.Cast<PiplxCard>().SelectMany(card => card.OutputSubunits).ToArray();

            // First throws InvalidOperationException when no subunit of the type exists, which
            // ends the run before Disconnect.
            PrecisionResistorSubunit resistor = subunits.OfType<PrecisionResistorSubunit>().First();
            resistor.Card.Open();
            resistor.SetValue(ResistanceSettingMode.SpecifiedValue, 4700);
            Console.WriteLine("{0}: resistance {1} ohm (range {2} to {3})", resistor.Card, resistor.GetValue(), resistor.MinimumResistance, resistor.MaximumResistance);
            resistor.Card.Close();

            PowerAttenuatorSubunit attenuator = subunits.OfType<PowerAttenuatorSubunit>().First();
            attenuator.Card.Open();
            attenuator.SetValue(12);
            Console.WriteLine("{0}: attenuation {1} dB ({2} steps of {3} dB)", attenuator.Card, attenuator.GetValue(), attenuator.StepsCount, attenuator.StepSize);
            attenuator.Card.Close();

            PowerSupplySubunit psu = subunits.OfType<PowerSupplySubunit>().First();
            psu.Card.Open();
            psu.SetValue(5.0);
            // Enabling before the print makes IsEnable report the enabled state, and the output is
            // disabled again before the card is closed.
            psu.Enable(true);
            Console.WriteLine("{0}: power supply {1} V, enabled {2}", psu.Card, psu.GetValue(), psu.IsEnable);
            psu.Enable(false);
            psu.Card.Close();

            ProgrammableVoltageSource source = subunits.OfType<ProgrammableVoltageSource>().First();
            source.Card.Open();
            ProgrammableVoltageSourceTemperatureExtension thermocouple = source.TemperatureConverter;
            // Type and Scale are set before Temperature, so 250 is taken as degrees Celsius for a
            // type K thermocouple; source.Voltage is then printed as the matching voltage.
            thermocouple.Type = ThermocoupleTemperatureTypes.K;
            thermocouple.Scale = ThermocoupleTemperatureScales.Celsius;
            thermocouple.Temperature = 250;
            Console.WriteLine("{0}: type {1} thermocouple at {2} °C gives {3} V", source.Card, thermocouple.Type, thermocouple.Temperature, source.Voltage);
            source.Card.Close();

            PiplxLxiExample.Disconnect(manager, chassis);
        }
    }
}
