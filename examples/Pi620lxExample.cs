/*
 * Follows the same flow as the local 41-620 driver, but every Pi620lxModule call also carries the
 * chassis session id as its first argument. FindInstruments lists the cards within that session,
 * and the first bus and device pair forms the resource for Init. The returned handle is used
 * together with the session id until Close.
 */
using System;
using System.Text;
using Obnotra.Pi620lx.Interop;

namespace Examples
{
    /// <summary>
    /// Obnotra.Pi620lx.Interop: finds the 41-620 cards of an LXI chassis session, opens the first and generates a 1 kHz sine
    /// on channel 1. The session id (the chassis-management session, default 1) is the first argument.
    /// </summary>
    public static class Pi620lxExample
    {
        public static void Run(string[] args)
        {
            // int.Parse throws when the first argument is not a number.
            int sid = args.Length > 0 ? int.Parse(args[0]) : 1;
            int[] bus = new int[8], device = new int[8];
            // count is passed in as the arrays' capacity of 8 and comes back as the number of
            // cards found.
            int count = bus.Length, vi = 0, status;
            StringBuilder text = new StringBuilder(256), instrument = new StringBuilder(256);

            Pi620lxModule.GetVersion(text, text.Capacity);
            Console.WriteLine("library: " + text);
            status = Pi620lxModule.FindInstruments(sid, bus, device, ref count);
            Console.WriteLine("FindInstruments: status " + status + ", " + count + " card(s)");
            if (status != 0 || count == 0)
                return;
            string resource = "PXI" + bus[0] + "::" + device[0] + "::INSTR";
            status = Pi620lxModule.Init(sid, resource, true, true, ref vi);
            Console.WriteLine("init " + resource + ": status " + status + ", vi " + vi);
            if (status != 0)
                return;
            Pi620lxModule.Revision_query(sid, vi, text, instrument);
            Console.WriteLine("revision: driver " + text + ", instrument " + instrument);
            // The channel enum is cast to int because these calls take plain integers.
            Pi620lxModule.SetActiveChannel(sid, vi, (int)Channels.PI620LX_CH1);
            Pi620lxModule.SetSignal(sid, vi, (int)SignalShape.Sine, 1.0, 0, 50);
            status = Pi620lxModule.GenerateSignal(sid, vi, 1000, (int)SignalShape.Sine, 50);
            Pi620lxModule.OutputOn(sid, vi);
            // The message describes the GenerateSignal status, not the OutputOn call made after
            // it.
            Pi620lxModule.Error_message(sid, vi, status, text);
            Console.WriteLine("GenerateSignal 1 kHz sine on channel 1: " + status + " (" + text + ")");
            Pi620lxModule.OutputOff(sid, vi);
            Console.WriteLine("close: " + Pi620lxModule.Close(sid, vi));
        }
    }
}
