/*
 * Walks the PicmlxModule chassis API. An echo broadcast counts the chassis that answer, and each
 * entry is read by index. Connect yields the session id that every later call takes until
 * Disconnect.
 */
using System;
using System.IO;
using System.Text;
using Obnotra.Picmlx.Interop;

namespace Examples
{
    /// <summary>
    /// picmlx [address]: finds the LXI chassis, connects a session, counts and uses its cards and
    /// uploads a file to the chassis file system with progress.
    /// </summary>
    public static class PicmlxExample
    {
        public static void Run(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "127.0.0.1";
            int count = 0, sid = 0;
            LxiEntry entry = new LxiEntry();
            PicmlxModule.EchoBroadcast(0, 500, ref count);
            // The loop stops at count or at the first entry that returns a non-zero status, and
            // the same entry is reused for each read.
            for (int i = 0; i < count && PicmlxModule.GetAvailableLXIEntry(i, ref entry) == 0; i++)
                Console.WriteLine("found " + entry.IP + ": " + entry.Description + ", " + entry.CardCount + " cards");
            int status = PicmlxModule.Connect(0, address, 0, 1000, ref sid);
            var text = new StringBuilder(256);
            // The message is fetched before the status check, so both success and failure are
            // printed with text.
            PicmlxModule.ErrorCodeToMessage(status, text, text.Capacity);
            Console.WriteLine("Connect(" + address + ") = " + status + " (" + text + "), session " + sid);
            if (status != 0)
                return;
            // Enum.GetValues walks every CardType value and prints one count per type.
            foreach (CardType type in Enum.GetValues(typeof(CardType)))
                Console.WriteLine(type + " cards: " + PicmlxModule.GetCountCardType(sid, type));
            // The card is released right after its exclusive use.
            status = PicmlxModule.UseCard(sid, CardType.PIC, 1, AccessType.ExclusiveAccess);
            Console.WriteLine("UseCard(PIC 1, exclusive) = " + status);
            PicmlxModule.ReleaseCard(sid, CardType.PIC, 1);
            string local = Path.GetTempFileName();
            File.WriteAllText(local, new string('x', 2000));
            status = PicmlxModule.FsUploadFileEx(sid, local, "example.txt",
                (size, done, percentage) => Console.WriteLine("upload " + done + " of " + size + " (" + percentage + "%)"), 1, 644);
            Console.WriteLine("FsUploadFileEx = " + status);
            // The remote copy is deleted before the local file and before Disconnect, while the
            // session is still open.
            PicmlxModule.FsDeleteFile(sid, "example.txt");
            File.Delete(local);
            PicmlxModule.Disconnect(sid);
        }
    }
}
