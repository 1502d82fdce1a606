using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Obnotra.Picmlx.Interop;
using Xunit;

namespace Obnotra.Tests
{
    public class PicmlxTests
    {
        /// <summary>
        /// A session id that Connect is not expected to hand out, used to provoke
        /// CliInvalidSession.
        /// </summary>
        const int UnknownSession = 424242;

        /// <summary>
        /// Connects to the local chassis with a timeout of 1000 and asserts a positive session id,
        /// since a failed Connect leaves the id at 0.
        /// </summary>
        static int Connect()
        {
            int sid = 0;
            Assert.Equal(0, PicmlxModule.Connect(0, "127.0.0.1", 0, 1000, ref sid));
            Assert.True(sid > 0);
            return sid;
        }

        [Fact]
        public void ConnectEchoAndForeignSession()
        {
            int a = Connect(), b = Connect(), count = 0, active = 0;
            LxiEntry entry = new LxiEntry();
            Assert.Equal(0, PicmlxModule.EchoBroadcast(0, 100, ref count));
            Assert.Equal(1, count);
            Assert.Equal(1, PicmlxModule.GetAvailableLXICount());
            Assert.Equal(0, PicmlxModule.GetAvailableLXIEntry(0, ref entry));
            Assert.Equal("127.0.0.1", entry.IP);
            Assert.Equal(6, entry.CardCount);
            // One chassis is listed, so index 1 is out of range.
            Assert.Equal((int)PicmlxErrorCode.CliInvalidIndex, PicmlxModule.GetAvailableLXIEntry(1, ref entry));
            count = 0;
            Assert.Equal(0, PicmlxModule.EchoBroadcastEx("127.255.255.255", 0, 100, ref count));
            Assert.Equal(1, count);
            Assert.Equal(0, PicmlxModule.EchoDirect("127.0.0.1", 0, 100, ref entry));
            // a and b are both still connected here, so at least two clients are reported.
            Assert.True(entry.ClientCount >= 2);
            // The .invalid top-level domain is reserved and never resolves, so the direct echo
            // fails; Connect to the same name below returns HostUnavailable and sets a to 0.
            Assert.Equal((int)PicmlxErrorCode.CliDirectechoFailed, PicmlxModule.EchoDirect("chassis.invalid", 0, 100, ref entry));
            var token = new StringBuilder(64);
            // GetActiveSession writes the token of session a into the builder; that token lets b
            // adopt a, while the string "wrong" is refused with InvalidToken.
            Assert.Equal(0, PicmlxModule.GetActiveSession(a, ref active, token, token.Capacity));
            Assert.Equal(a, active);
            Assert.Equal((int)PicmlxErrorCode.SrvInvalidToken, PicmlxModule.UseForeignSession(b, a, "wrong", 5));
            Assert.Equal(0, PicmlxModule.UseForeignSession(b, a, token.ToString(), token.Length));
            Assert.Equal(0, PicmlxModule.GetActiveSession(b, ref active, token, token.Capacity));
            Assert.Equal(a, active);
            Assert.Equal(0, PicmlxModule.Disconnect(a));
            Assert.Equal(0, PicmlxModule.Disconnect(b));
            // Disconnecting b a second time reports an invalid session.
            Assert.Equal((int)PicmlxErrorCode.CliInvalidSession, PicmlxModule.Disconnect(b));
            Assert.Equal((int)PicmlxErrorCode.CliHostUnavailable, PicmlxModule.Connect(0, "chassis.invalid", 0, 100, ref a));
            Assert.Equal(0, a);
        }

        [Fact]
        public void CardCountsUseReleaseAndExclusiveAccess()
        {
            int a = Connect(), b = Connect(), count = 0;
            bool flag = false;
            // GetCountCardType returns the count as its value, whereas GetTotalModulesCount
            // returns a status and writes the count through ref.
            Assert.Equal(4, PicmlxModule.GetCountCardType(a, CardType.PIC));
            Assert.Equal(0, PicmlxModule.GetTotalModulesCount(a, ref count));
            Assert.Equal(5, count);
            Assert.Equal(0, PicmlxModule.UseCard(a, CardType.PIC, 2, AccessType.ExclusiveAccess));
            // While a holds card 2 exclusively, b cannot even take it for multiuser access.
            Assert.Equal((int)PicmlxErrorCode.SrvCardUsedBycli, PicmlxModule.UseCard(b, CardType.PIC, 2, AccessType.MultiuserAccess));
            Assert.Equal(0, PicmlxModule.HasExclusiveAccess(a, CardType.PIC, 2, OwnerType.ClientSession, ref flag));
            Assert.True(flag);
            Assert.Equal(0, PicmlxModule.HasExclusiveAccess(b, CardType.PIC, 2, OwnerType.ClientSession | OwnerType.ClientSharedSessions, ref flag));
            Assert.False(flag);
            Assert.Equal(0, PicmlxModule.IsCardUsed(b, CardType.PIC, 2, OwnerType.OtherSessions, ref flag));
            Assert.True(flag);
            Assert.Equal(0, PicmlxModule.GetCardSessionsCount(b, CardType.PIC, 2, ref count));
            Assert.Equal(1, count);
            var clients = new StringBuilder(256);
            Assert.Equal(0, PicmlxModule.GetConnectedCardClients(b, CardType.PIC, 2, clients, clients.Capacity));
            // Client list format is "<session>-<ip>;" for each session holding the card.
            Assert.Equal(a + "-127.0.0.1;", clients.ToString());
            int[] cards = new int[4];
            count = cards.Length;
            // count goes in as the array capacity and comes out as the number written; card 2,
            // held by a, is left out, giving 1, 3 and 4.
            Assert.Equal(0, PicmlxModule.GetUsableCards(b, CardType.PIC, cards, ref count));
            Assert.Equal(new[] { 1, 3, 4 }, new ArraySegment<int>(cards, 0, count));
            // ForceExclusiveAccess lets b take card 2 from a, after which a's list of used cards
            // is empty.
            Assert.Equal(0, PicmlxModule.UseCard(b, CardType.PIC, 2, AccessType.ForceExclusiveAccess));
            count = cards.Length;
            Assert.Equal(0, PicmlxModule.GetUsedCards(a, CardType.PIC, cards, ref count));
            Assert.Equal(0, count);
            Assert.Equal(0, PicmlxModule.ReleaseCard(b, CardType.PIC, 2));
            // After b releases card 2, no owner is reported for the value 7 passed as OwnerType.
            Assert.Equal(0, PicmlxModule.IsCardUsed(a, CardType.PIC, 2, (OwnerType)7, ref flag));
            Assert.False(flag);
            Assert.Equal(0, PicmlxModule.UseCards(a, CardType.PI620, AccessType.MultiuserAccess));
            Assert.Equal(0, PicmlxModule.GetTotalOpenedCards(b, ref count));
            Assert.Equal(1, count);
            Assert.Equal(0, PicmlxModule.ReleaseCards(a, CardType.PI620));
            Assert.Equal(0, PicmlxModule.DeviceLock(a, 0));
            // While a holds a device lock taken with timeout 0, b is refused with DeviceLocked
            // until a unlocks.
            Assert.Equal((int)PicmlxErrorCode.SrvDeviceLocked, PicmlxModule.UseCard(b, CardType.PIC, 1, AccessType.MultiuserAccess));
            Assert.Equal(0, PicmlxModule.DeviceUnlock(a));
            Assert.Equal((int)PicmlxErrorCode.SrvCardType, PicmlxModule.UseCard(a, (CardType)4, 1, AccessType.MultiuserAccess));
            // Card type 4 is refused, and card 5 of type PIC is refused as an invalid id.
            Assert.Equal((int)PicmlxErrorCode.SrvInvalidCardid, PicmlxModule.UseCard(a, CardType.PIC, 5, AccessType.MultiuserAccess));
            PicmlxModule.Disconnect(a);
            PicmlxModule.Disconnect(b);
        }

        [Fact]
        public void FileSystemUploadAndDownloadWithProgress()
        {
            int sid = Connect(), exists = 0, attributes = 0, next = 0;
            // A fresh directory name for each run keeps repeated runs from reusing each other's
            // files.
            string dir = "t" + Guid.NewGuid().ToString("N"), local = Path.GetTempFileName(), back = Path.GetTempFileName();
            byte[] data = new byte[1300];
            // A fixed seed of 7 fills the 1300 bytes, so the download can be compared byte for
            // byte.
            new Random(7).NextBytes(data);
            File.WriteAllBytes(local, data);
            var progress = new List<int[]>();
            // Each callback records size, bytes done and percentage; the last upload entry must be
            // 1300, 1300, 100.
            ProgressCallBack record = (size, done, percentage) => progress.Add(new[] { size, done, percentage });
            Assert.Equal(0, PicmlxModule.FsCreateDirectory(sid, dir, 0, 755));
            Assert.Equal(0, PicmlxModule.FsUploadFileEx(sid, local, dir + "/data.bin", record, 0, 644));
            Assert.Equal(new[] { 1300, 1300, 100 }, progress[progress.Count - 1]);
            Assert.Equal(0, PicmlxModule.FsUploadFile(sid, local, dir + "/more.bin", 0, 600));
            Assert.Equal(0, PicmlxModule.FsGetFileAttributes(sid, dir + "/data.bin", ref attributes));
            // Attributes are returned as the same decimal number that was passed at upload, 644.
            Assert.Equal(644, attributes);
            LxiFindData found = new LxiFindData();
            Assert.Equal(0, PicmlxModule.FsFindFirstFile(sid, dir + "/*.bin", ref found));
            Assert.Equal(("data.bin", 1300L), (found.fileNameDst, found.fileSize));
            // FsFindNextFile sets next to 1 and returns more.bin; the following call sets next to
            // 0, ending the search.
            Assert.Equal(0, PicmlxModule.FsFindNextFile(sid, ref found, ref next));
            Assert.Equal((1, "more.bin", 600), (next, found.fileNameDst, found.attributes));
            Assert.Equal(0, PicmlxModule.FsFindNextFile(sid, ref found, ref next));
            Assert.Equal(0, next);
            progress.Clear();
            Assert.Equal(0, PicmlxModule.FsDownloadFileEx(sid, dir + "/data.bin", back, record));
            Assert.Equal(data, File.ReadAllBytes(back));
            Assert.Equal(1300, progress[progress.Count - 1][1]);
            Assert.Equal((int)PicmlxErrorCode.SrvFileNotExists, PicmlxModule.FsDownloadFile(sid, dir + "/missing.bin", back));
            // Both files are deleted before their directory is removed.
            Assert.Equal(0, PicmlxModule.FsDeleteFile(sid, dir + "/data.bin"));
            Assert.Equal(0, PicmlxModule.FsDeleteFile(sid, dir + "/more.bin"));
            Assert.Equal(0, PicmlxModule.FsDeleteDirectory(sid, dir));
            Assert.Equal(0, PicmlxModule.FsDirectoryExists(sid, dir, ref exists));
            Assert.Equal(0, exists);
            File.Delete(local);
            File.Delete(back);
            PicmlxModule.Disconnect(sid);
        }

        [Fact]
        public void UnknownSessionGivesItsCodeAndText()
        {
            int count = 0, code = 0;
            var text = new StringBuilder(256);
            Assert.Equal((int)PicmlxErrorCode.CliInvalidSession, PicmlxModule.GetTotalCardsCount(UnknownSession, ref count));
            // A failed call records its code against the session id, even one that was never
            // connected, where GetLastErrorCode and GetLastErrorMessage can read it.
            Assert.True(PicmlxModule.IsError(UnknownSession));
            Assert.Equal(0, PicmlxModule.GetLastErrorCode(UnknownSession, ref code));
            Assert.Equal((int)PicmlxErrorCode.CliInvalidSession, code);
            Assert.Equal(0, PicmlxModule.GetLastErrorMessage(UnknownSession, text, text.Capacity));
            Assert.Equal("Invalid session.", text.ToString());
            // Calls that return a count give InvalidResult for an unknown session instead of a
            // status code.
            Assert.Equal(PicmlxModule.InvalidResult, PicmlxModule.GetCountCardType(UnknownSession, CardType.PIC));
            Assert.Equal(0, PicmlxModule.ErrorCodeToMessage((int)PicmlxErrorCode.SrvFileNotExists, text, text.Capacity));
            Assert.Equal("File not exists.", text.ToString());
            // A code with no message is refused with SrvInvalidErrorCode.
            Assert.Equal((int)PicmlxErrorCode.SrvInvalidErrorCode, PicmlxModule.ErrorCodeToMessage(12345, text, text.Capacity));
            int sid = Connect();
            Assert.Equal(0, PicmlxModule.GetTotalCardsCount(sid, ref count));
            Assert.Equal(6, count);
            // A new session that has made only a successful call reports no error.
            Assert.False(PicmlxModule.IsError(sid));
            PicmlxModule.Disconnect(sid);
        }
    }
}
