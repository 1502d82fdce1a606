using System;
using System.Text;
using Obnotra.Piplx.Interop;

namespace Examples
{
    /// <summary>
    /// Obnotra.Piplx.Interop: with a session id (default 1, as the chassis-management driver hands out), opens a card
    /// (default bus 1, slot 2), closes and reads back a few crosspoints or switches of its first
    /// output subunit, prints what came back and closes the card.
    /// </summary>
    public static class PiplxExample
    {
        public static void Run(string[] args)
        {
            int session = args.Length > 0 ? int.Parse(args[0]) : 1;
            int slot = args.Length > 1 ? int.Parse(args[1]) : 2;
            int card = 0, rows = 0, cols = 0;
            Check(session, PiplxModule.OpenSpecifiedCard(session, 1, slot, ref card));
            StringBuilder text = new StringBuilder(256);
            PiplxModule.CardId(session, card, text, text.Capacity);
            SubunitType type = 0;
            PiplxModule.SubInfo(session, card, 1, 1, ref type, ref rows, ref cols);
            Console.WriteLine("card {0}: {1}; subunit 1: {2}, {3} x {4}", card, text, type, rows, cols);
            for (int i = 1; rows > 1 && i <= Math.Min(3, Math.Min(rows, cols)); i++)
            {
                short state = 0;
                Check(session, PiplxModule.OpCrosspoint(session, card, 1, i, i, 1));
                Check(session, PiplxModule.ViewCrosspoint(session, card, 1, i, i, ref state));
                Console.WriteLine("crosspoint {0},{0}: {1}", i, state == 1 ? "closed" : "open");
            }
            if (rows == 1)
            {
                Check(session, PiplxModule.OpBit(session, card, 1, 1, 1));
                int[] data = new int[(cols + 31) / 32];
                Check(session, PiplxModule.ViewSub(session, card, 1, data, data.Length));
                Console.WriteLine("subunit 1 state: 0x{0:X8}", data[0]);
            }
            PiplxModule.ClearCard(session, card);
            PiplxModule.CloseSpecifiedCard(session, card);
        }

        static void Check(int session, int error)
        {
            if (error == 0) return;
            StringBuilder text = new StringBuilder(256);
            PiplxModule.ErrorCodeToMessage(error, text, text.Capacity);
            throw new InvalidOperationException(text.ToString());
        }
    }
}
