/*
 * Finds the free PXI cards, opens the first one, and prints its id and its input and output
 * subunit counts. It then closes up to three switches of output subunit 1 one by one, reading each
 * back, and prints the first word of the subunit's state before it clears and closes the card.
 * Check turns a nonzero status from the calls it wraps into an InvalidOperationException that
 * carries the driver's message. The statuses of the other calls are ignored.
 */
using System;
using System.Text;
using Obnotra.Pilpxi.Interop;

namespace Examples
{
    /// <summary>
    /// Obnotra.Pilpxi.Interop: opens the first free PXI card, closes and reads back a few switches of its first output
    /// subunit, prints what came back and closes the card.
    /// </summary>
    public static class PilpxiExample
    {
        public static void Run(string[] args)
        {
            int count = 0, card = 0, ins = 0, outs = 0, rows = 0, cols = 0;
            PilpxiModule.CountFreeCards(ref count);
            // With no free card nothing is opened; count also sizes the bus and slot arrays that
            // FindFreeCards fills.
            if (count == 0)
            {
                Console.WriteLine("no free card");
                return;
            }
            int[] buses = new int[count], slots = new int[count];
            PilpxiModule.FindFreeCards(count, buses, slots);
            Check(PilpxiModule.OpenSpecifiedCard(buses[0], slots[0], ref card));
            StringBuilder text = new StringBuilder(256);
            PilpxiModule.CardId(card, text);
            PilpxiModule.EnumerateSubs(card, ref ins, ref outs);
            Console.WriteLine("card {0} at {1}:{2}: {3}, {4} input and {5} output subunits", card, buses[0], slots[0], text, ins, outs);
            SubunitType type = 0;
            PilpxiModule.SubInfo(card, 1, 1, ref type, ref rows, ref cols);
            // Clear empties the buffer that still holds the card id, so the type text is not
            // appended to it; Clear returns the same builder.
            PilpxiModule.SubType(card, 1, 1, text.Clear());
            Console.WriteLine("subunit 1: {0} ({1})", type, text);
            // Bits count from 1 and stop at three or at rows*cols: 2 rows by 1 column gives bits 1
            // and 2, and a subunit with no bits gets none.
            for (int bit = 1; bit <= Math.Min(3, rows * cols); bit++)
            {
                short state = 0;
                Check(PilpxiModule.OpBit(card, 1, bit, 1));
                Check(PilpxiModule.ViewBit(card, 1, bit, ref state));
                Console.WriteLine("bit {0}: {1}", bit, state == 1 ? "closed" : "open");
            }
            // One int per 32 bits, rounded up: 8 x 8 = 64 bits gives 2 words and 1 x 33 gives 2;
            // only the first word is printed.
            int[] data = new int[(rows * cols + 31) / 32];
            PilpxiModule.ViewSub(card, 1, data);
            Console.WriteLine("subunit 1 state: 0x{0:X8}", data[0]);
            PilpxiModule.ClearCard(card);
            PilpxiModule.CloseSpecifiedCard(card);
        }

        static void Check(int error)
        {
            // Status 0 means success; any other code is turned into its message and thrown, so the
            // rest of Run is skipped.
            if (error == 0) return;
            StringBuilder text = new StringBuilder(256);
            PilpxiModule.ErrorMessage(error, text);
            throw new InvalidOperationException(text.ToString());
        }
    }
}
