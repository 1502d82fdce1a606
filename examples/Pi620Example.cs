/*
 * Runs the Pi620Module flow for a local card. FindInstruments fills parallel bus and device
 * arrays, and the first pair becomes a resource string for Init. The handle from Init goes to
 * every later call.
 */
using System;
using System.Text;
using Obnotra.Pi620.Interop;

namespace Examples
{
    /// <summary>
    /// Obnotra.Pi620.Interop: finds the local 41-620 cards, opens the first and runs a triangle sweep from 1 kHz to 10 kHz
    /// on channel 1.
    /// </summary>
    public static class Pi620Example
    {
        public static void Run(string[] args)
        {
            int[] bus = new int[8], device = new int[8];
            // count goes in as the arrays' capacity of 8 and comes back as the number of cards
            // found.
            int count = bus.Length, vi = 0, status;
            StringBuilder text = new StringBuilder(256), instrument = new StringBuilder(256);

            status = Pi620Module.FindInstruments(bus, device, ref count);
            Console.WriteLine("FindInstruments: status " + status + ", " + count + " card(s)");
            if (status != 0 || count == 0)
                return;
            // For example, bus 3 and device 14 give PXI3::14::INSTR.
            string resource = "PXI" + bus[0] + "::" + device[0] + "::INSTR";
            status = Pi620Module.Init(resource, 1, 1, ref vi);
            Console.WriteLine("init " + resource + ": status " + status + ", vi " + vi);
            if (status != 0)
                return;
            Pi620Module.RevisionQuery(vi, text, instrument);
            Console.WriteLine("revision: driver " + text + ", instrument " + instrument);
            Pi620Module.SetActiveChannel(vi, 1);
            status = Pi620Module.GenerateSweep(vi, SignalShape.Triangle, 50, SweepMode.Triangle, 1000, 10000, 100, 0.01);
            Pi620Module.OutputOn(vi);
            // The text explains the GenerateSweep status kept above, not the OutputOn call made in
            // between.
            Pi620Module.ErrorMessage(vi, status, text);
            Console.WriteLine("GenerateSweep 1-10 kHz on channel 1: " + status + " (" + text + ")");
            // The output is switched off before Close, and the status of Close is printed.
            Pi620Module.OutputOff(vi);
            Console.WriteLine("close: " + Pi620Module.Close(vi));
        }
    }
}
