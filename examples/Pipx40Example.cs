/*
 * Opens a session on a card by resource name, prints its id and subunit counts, then turns on up
 * to three channels of output subunit 1, reading each back, before it clears the card and closes
 * the session. vi is the handle that Init fills in and that every later call takes. Check throws
 * with the driver's message on any nonzero status.
 */
using System;
using System.Text;
using Obnotra.Pipx40.Interop;

namespace Examples
{
    /// <summary>
    /// Obnotra.Pipx40.Interop: opens a session on a card (default resource PXI1::1::INSTR), closes and reads back a few
    /// switches of its first output subunit, prints what came back and closes the session.
    /// </summary>
    public static class Pipx40Example
    {
        public static void Run(string[] args)
        {
            string resource = args.Length > 0 ? args[0] : "PXI1::1::INSTR";
            int vi = 0, ins = 0, outs = 0, rows = 0, cols = 0;
            // vi is still 0 while Init's own status is checked, so a failed Init is looked up with
            // handle 0.
            Check(vi, Pipx40Module.Init(resource, 1, 1, ref vi));
            StringBuilder text = new StringBuilder(256);
            Pipx40Module.GetCardId(vi, text);
            Pipx40Module.GetSubCounts(vi, ref ins, ref outs);
            Console.WriteLine("{0}: {1}, {2} input and {3} output subunits", resource, text, ins, outs);
            SubunitType type = 0;
            Pipx40Module.GetSubInfo(vi, 1, 1, ref type, ref rows, ref cols);
            Console.WriteLine("subunit 1: {0}, {1} x {2}", type, rows, cols);
            // Channels stop at three or at rows*cols: 4 x 2 gives channels 1 to 3, and 1 x 2 gives
            // 1 and 2.
            for (int channel = 1; channel <= Math.Min(3, rows * cols); channel++)
            {
                short state = 0;
                Check(vi, Pipx40Module.SetChannelState(vi, 1, channel, 1));
                Check(vi, Pipx40Module.GetChannelState(vi, 1, channel, ref state));
                Console.WriteLine("channel {0}: {1}", channel, state == 1 ? "closed" : "open");
            }
            // Clearing the card and closing the session ignore their statuses, so they run last,
            // after all the checks.
            Pipx40Module.ClearCard(vi);
            Pipx40Module.Close(vi);
        }

        static void Check(int vi, int status)
        {
            if (status == 0) return;
            StringBuilder text = new StringBuilder(256);
            Pipx40Module.ErrorMessage(vi, status, text);
            throw new InvalidOperationException(text.ToString());
        }
    }
}
