/*
 * Drives one function-generator channel through the pifglx driver, using a session id and a card
 * number taken from the command line. It prints the driver version, configures a sine on subunit 1
 * and reads its frequency and amplitude back. It then starts and stops generation, reading the
 * generation state after each step. Only the statuses of ConfigureWaveform, InitiateGeneration and
 * AbortGeneration are kept in err, and the getters' results are ignored.
 */
using System;
using Obnotra.Pifglx.Interop;

namespace Examples
{
    /// <summary>
    /// pifglx [session] [card]: configures a sine on subunit 1 of a function-generator card of an LXI
    /// chassis, starts and stops it and prints what the driver reports.
    /// </summary>
    public static class PifglxExample
    {
        public static void Run(string[] args)
        {
            // int.Parse throws FormatException on a non-numeric argument; with no arguments both
            // session and card are 1.
            int sid = args.Length > 0 ? int.Parse(args[0]) : 1;
            int card = args.Length > 1 ? int.Parse(args[1]) : 1;
            Version_Info v = PifglxModule.GetVersionEx();
            Console.WriteLine("pifglx version {0}.{1}.{2}", v.Major, v.Minor, v.Patch);

            int err = PifglxModule.ConfigureWaveform(sid, card, 1, Waveforms.Sine, 2.0, 0.5, 1000.0, 0.0, 50.0, 0.0005);
            double frequency = 0, amplitude = 0;
            PifglxModule.GetFrequency(sid, card, 1, ref frequency);
            PifglxModule.GetAmplitude(sid, card, 1, ref amplitude);
            Console.WriteLine("configure: {0}; frequency {1} Hz, amplitude {2} Vpp", err, frequency, amplitude);

            int[] state = new int[1];
            err = PifglxModule.InitiateGeneration(sid, card, 1);
            PifglxModule.GetGenerationState(sid, card, 1, state, 1);
            Console.WriteLine("initiate: {0}; generating {1}", err, state[0]);
            err = PifglxModule.AbortGeneration(sid, card, 1);
            // state is reused, so this print shows what the second call wrote, or the earlier
            // value if that call wrote nothing.
            PifglxModule.GetGenerationState(sid, card, 1, state, 1);
            Console.WriteLine("abort: {0}; generating {1}", err, state[0]);

            // IsError is asked only after every call, and by then err holds AbortGeneration's
            // status, so the message printed is for that code, not for an earlier one.
            if (PifglxModule.IsError(sid))
            {
                System.Text.StringBuilder text = new System.Text.StringBuilder(256);
                // The builder's capacity, 256, is passed as the size the driver may fill.
                PifglxModule.ErrorCodeToMessage(err, text, text.Capacity);
                Console.WriteLine("error: " + text);
            }
        }
    }
}
