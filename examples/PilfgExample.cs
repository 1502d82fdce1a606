/*
 * Opens a PXI function-generator card by bus and slot with the Pilpxi calls and configures a
 * triangle on subunit 1 with Pilfg. Only if both return 0 does it read back the waveform and
 * frequency, start and stop generation and close the card. The card number that OpenSpecifiedCard
 * fills in is the handle that every later call takes, from either library.
 */
using System;
using System.Text;
using Obnotra.Pilfg.Interop;
using Obnotra.Pilpxi.Interop;

namespace Examples
{
    /// <summary>
    /// Obnotra.Pilfg.Interop: opens the function-generator card with Obnotra.Pilpxi.Interop's calls (default bus 1, slot 13), sets up a
    /// triangle on subunit 1, starts and stops it, prints what came back and closes the card.
    /// </summary>
    public static class PilfgExample
    {
        public static void Run(string[] args)
        {
            int bus = args.Length > 0 ? int.Parse(args[0]) : 1;
            int slot = args.Length > 1 ? int.Parse(args[1]) : 13;
            int card = 0;
            StringBuilder text = new StringBuilder(256);
            int err = PilpxiModule.OpenSpecifiedCard(bus, slot, ref card);
            // Configuration runs only after a successful open, so err below holds the first
            // nonzero status of the two.
            if (err == 0)
                err = PilfgModule.ConfigureWaveform(card, 1, Waveforms.Triangle, 2.0, 0.0, 500.0, 0.0, 50.0, 0.001);
            if (err != 0)
            {
                PilpxiModule.ErrorMessage(err, text);
                Console.WriteLine("error {0}: {1}", err, text);
                return;
            }
            // Zero works without a cast because the literal 0 converts to any enum; ref arguments
            // must be assigned before the call.
            Waveforms waveform = 0;
            double frequency = 0;
            PilfgModule.GetWaveform(card, 1, ref waveform);
            PilfgModule.GetFrequency(card, 1, ref frequency);
            Console.WriteLine("card {0}: {1} at {2} Hz", card, waveform, frequency);
            int[] state = new int[1];
            // From here on, statuses are discarded, so a failed start or stop shows only through
            // the printed state.
            PilfgModule.InitiateGeneration(card, 1);
            PilfgModule.GetGenerationState(card, 1, state, 1);
            Console.WriteLine("generating: {0}", state[0]);
            PilfgModule.AbortGeneration(card, 1);
            PilfgModule.GetGenerationState(card, 1, state, 1);
            Console.WriteLine("after abort: {0}", state[0]);
            PilpxiModule.CloseSpecifiedCard(card);
        }
    }
}
