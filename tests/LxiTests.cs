/*
 * Drives the LXI client library and the VXI-11 discovery library over loopback against an
 * LxiDevice chassis. Each test builds its own chassis in the constructor and tears it down in
 * Dispose, because xUnit creates a new class instance for every test. Tests open client sessions
 * through Connect, which passes the chassis's echo and RPC ports, and read failures back as
 * numeric codes through Code. Besides discovery and connection faults, the tests cover locking,
 * session and card management, the device file system, error messages, and a logging filter
 * spliced into a live connection's filter chain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Lxi.Vxi11Discovery;
using Obnotra.Lxi.Communication;
using Obnotra.Lxi.Communication.Filters;
using Obnotra.LxiStandIn;
using Xunit;
using AccessType = Obnotra.Lxi.Communication.AccessType;
using DeviceInfo = Obnotra.Lxi.Communication.DeviceInfo;

namespace Obnotra.Tests
{
    /// <summary>
    /// Runs alone: ConnectHoldsTheSession sets the process-wide connection-lost switch, which any
    /// manager connecting meanwhile in another collection would read.
    /// </summary>
    [CollectionDefinition("LxiDevice", DisableParallelization = true)]
    public class LxiDeviceCollection
    {
    }

    /// <summary>
    /// Obnotra.Lxi and Lxi.Vxi11Discovery against the stand-in chassis (stubs/LxiDevice, on free loopback ports) and the
    /// libpivxi11.so stand-in.
    /// </summary>
    [Collection("LxiDevice")]
    public class LxiTests : IDisposable
    {
        /// <summary>
        /// A folder unique to this instance. It is passed to the chassis and also holds the local
        /// file that the upload test sends, and Dispose removes it with everything inside.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "lxi-tests-" + Guid.NewGuid().ToString("N"));
        private readonly LxiDevice device;

        /// <summary>The chassis's cards of a type no other handler serves, for the card-use test.</summary>
        private sealed class ThreeCards : IFunctionHandler
        {
            /// <summary>
            /// Claims no request, so every request is left to the chassis's other handlers.
            /// </summary>
            public bool Handle(Request request) { return false; }
            /// <summary>
            /// Reports three Pxa72xx cards and none of any other type; the management test sees
            /// them numbered 1 to 3.
            /// </summary>
            public int CardCount(CardType cardType) { return cardType == CardType.Pxa72xx ? 3 : 0; }
            public void SessionClosed(Session session) { }
        }

        /// <summary>
        /// The card handler is registered before Start, so it is in place before any client can
        /// connect.
        /// </summary>
        public LxiTests()
        {
            device = new LxiDevice(0, 0, root);
            device.Register(new ThreeCards());
            device.Start();
        }

        public void Dispose()
        {
            // ConnectHoldsTheSession has already disposed the chassis by this point, so this
            // second Dispose must be harmless. The chassis is disposed before the folder it was
            // given is deleted.
            device.Dispose();
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Each call opens one more client session on the chassis; ConnectHoldsTheSession counts
        /// three of them through Information.ClientsCount.
        /// </summary>
        private DeviceManager Connect()
        {
            DeviceManager manager = new DeviceManager();
            manager.Connect("TCPIP::127.0.0.1::INSTR", device.EchoPort, device.RpcPort);
            return manager;
        }

        /// <summary>
        /// ThrowsAny accepts DeviceException and any subclass, such as ServerBridgeException.
        /// ErrorCode is nullable, and .Value fails the test with InvalidOperationException if the
        /// exception carries no code.
        /// </summary>
        private static int Code(Action action)
        {
            return Assert.ThrowsAny<DeviceException>(action).ErrorCode.Value;
        }

        [Fact]
        public void DiscoveryFindsTheChassis()
        {
            LxiDiscovery discovery = new LxiDiscovery();
            DeviceInfo direct = discovery.DirectEcho("127.0.0.1", device.EchoPort, 2000);
            Assert.Equal("127.0.0.1", direct.Host);
            Assert.Equal(device.Model, direct.Model);
            Assert.Equal(device.RpcPort, direct.RpcPort);
            Assert.Equal(LxiClass.C, direct.LxiClass);
            Assert.Equal(device.TotalCardCount, direct.CardsCount);

            // Single() throws on zero or several replies, so each broadcast must find exactly one
            // chassis and describe it as DirectEcho did, compared by DeviceInfo equality.
            Assert.Equal(direct, discovery.BroadcastEcho("127.0.0.1", device.EchoPort, 0, 500).Single());
            Assert.Equal(direct, discovery.BroadcastMessage(false, 1000, 1000, 100, 1000, 0, device.EchoPort, 2000).Single());
        }

        [Fact]
        public void ConnectHoldsTheSession()
        {
            // The switch is read at connect time only; it is set just for this connection. The
            // watched manager makes no calls of its own, as its watcher shares its stream.
            DeviceManager.EnableConnectionLostDetection = true;
            // A short period lets the watcher notice the disposed chassis well inside the 5000 ms
            // waits below. The finally block resets both statics even if Connect throws.
            DeviceManager.ConnectionLostDetectionPeriod = 100;
            DeviceManager watched;
            try
            {
                watched = Connect();
            }
            finally
            {
                DeviceManager.EnableConnectionLostDetection = false;
                DeviceManager.ConnectionLostDetectionPeriod = 2000;
            }
            // Three sessions are open here: watched and manager come from Connect, and bare is
            // built from the host and echo port alone and is already connected when its
            // constructor returns.
            using (watched)
            using (DeviceManager manager = Connect())
            using (DeviceManager bare = new DeviceManager("127.0.0.1", device.EchoPort))
            {
                Assert.True(bare.Connected);
                manager.Lock(1000);
                Assert.True(manager.HasLock);
                // While manager holds the lock, bare's attempt with a 100 ms timeout ends in
                // DeviceLocked; after Unlock the same attempt succeeds.
                Assert.Equal((int)Lxi.ServerBridgeErrorCode.DeviceLocked, Code(() => bare.Lock(100)));
                // All three managers, watched included, count as clients.
                Assert.Equal(3, manager.Information.ClientsCount);
                manager.Unlock();
                Assert.False(manager.HasLock);
                bare.Lock(100);
                Assert.Equal("TCPIP[127.0.0.1]::INST0::INSTR", manager.ToString());

                ManualResetEvent lost = new ManualResetEvent(false);
                // The handler is attached before the chassis goes away, and a ManualResetEvent
                // stays set, so a loss raised before WaitOne starts is still seen.
                watched.ConnectionLost += (s, e) => lost.Set();
                // Disposing the chassis drops every connection, which is what the watcher on
                // watched detects.
                device.Dispose();
                Assert.True(lost.WaitOne(5000));
                // The event is raised just before the manager disconnects itself.
                Assert.True(SpinWait.SpinUntil(() => !watched.Connected, 5000));
                Assert.Equal("TCPIP[{1}]::INST0::INSTR", watched.ToString());
            }
        }

        [Fact]
        public void ManagementOfSessionsCardsAndChassis()
        {
            using (DeviceManager first = Connect())
            using (DeviceManager second = Connect())
            {
                LxiDeviceManagement one = first.LxiManagement, two = second.LxiManagement;
                string token;
                // token is written twice, so from here on it holds the second session's token,
                // which UseForeignSession needs below.
                int firstId = one.GetActiveSession(out token);
                int secondId = two.GetActiveSession(out token);
                // The count of 3 comes from ThreeCards.
                Assert.Equal(3, one.GetCountCardType(CardType.Pxa72xx));
                Assert.Equal(device.TotalCardCount, one.TotalCardsCount);
                Assert.Equal(1, one.GetTotalSessionsCount());
                Assert.Equal(new[] { secondId }, one.GetForeignSessions());

                // The first client takes card 2 for itself, so the second client cannot change
                // that card's access and gets ClientCardUsed.
                one.ChangeCardAccess(CardType.Pxa72xx, 2, AccessType.ExclusiveAccess);
                Assert.Equal((int)Lxi.ServerBridgeErrorCode.ClientCardUsed, Code(() => two.ChangeCardAccess(CardType.Pxa72xx, 2, AccessType.MultiUserAccess)));
                Assert.True(one.HasExclusiveAccess(CardType.Pxa72xx, 2, CardOwnerType.ClientSession));
                Assert.False(two.HasExclusiveAccess(CardType.Pxa72xx, 2, CardOwnerType.ClientSession));
                Assert.True(two.IsCardUsed(CardType.Pxa72xx, 2, CardOwnerType.ClientSharedSessions));
                // Of cards 1 to 3, the one held exclusively is listed as used and the other two
                // stay usable.
                Assert.Equal(new[] { 2 }, two.GetUsedCards(CardType.Pxa72xx));
                Assert.Equal(new[] { 1, 3 }, two.GetUsableCards(CardType.Pxa72xx));
                Assert.Equal(1, two.GetCardSessionsCount(CardType.Pxa72xx, 2));
                Assert.Equal(1, one.GetTotalOpenedCards());
                // The module count leaves out the opened card: with 5 cards in total it would read
                // 4.
                Assert.Equal(device.TotalCardCount - 1, one.TotalModulesCount);
                Assert.Equal(firstId, two.GetConnectedCardClients(CardType.Pxa72xx, 2).Single().Id);
                Assert.Equal(new[] { "127.0.0.1", "127.0.0.1" }, one.GetConnectedClients().Select(c => c.Address));

                two.ChangeCardAccess(CardType.Pxa72xx, 1, AccessType.MultiUserAccess);
                // Releasing a foreign session that was never taken up is refused. After
                // UseForeignSession with the second session's token, the same release succeeds.
                Assert.Equal((int)Lxi.ServerBridgeErrorCode.AccessDenied, Code(() => one.ReleaseForeignSession(secondId)));
                one.UseForeignSession(secondId, token);
                one.ReleaseForeignSession(secondId);
                Assert.Equal(new[] { 2 }, one.GetUsedCards(CardType.Pxa72xx));
                // Only the card the first session holds itself is listed, and releasing it empties
                // the list.
                one.ReleaseCard(CardType.Pxa72xx, 2);
                Assert.Empty(one.GetUsedCards(CardType.Pxa72xx));

                Assert.NotEmpty(one.GetChassisVoltages());
                Assert.NotEmpty(one.GetChassisTemperatures());
                // A fan speed of 40 is accepted, while 101 is refused with InvalidData in the
                // error test.
                one.SetChassisFanSpeeds(40);
                Assert.NotEmpty(two.GetChassisFanSpeeds());
                Assert.Equal("1.3.0", one.GetRemoteModuleVersion(RemoteModulesVersion.Piplx));
            }
        }

        [Fact]
        public void FileSystemOfTheDevice()
        {
            string local = Path.Combine(root, "local.bin");
            // The 1300 byte values run from 0 to 255 and then wrap around, so any shifted or
            // dropped byte breaks the comparison after the download.
            byte[] content = Enumerable.Range(0, 1300).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(local, content);
            using (DeviceManager manager = Connect())
            {
                LxiDeviceManagement fs = manager.LxiManagement;
                // Attribute values are stored as given: 750 comes back as 750, and later 700 after
                // the set.
                fs.FsCreateDirectory("/data", false, 750);
                Assert.True(fs.FsDirectoryExists("/data"));
                Assert.Equal(750, fs.FsGetDirectoryAttributes("/data"));
                fs.FsSetDirectoryAttributes("/data", 700);
                Assert.Equal(700, fs.FsGetDirectoryAttributes("/data"));

                List<int> progress = new List<int>();
                // Only the last reported percentage is checked, and it must be 100 once the upload
                // returns.
                fs.FsUploadFile(local, "/data/file.bin", (s, e) => progress.Add(e.Percentage), false, 600);
                Assert.Equal(100, progress.Last());
                Assert.True(fs.FsFileExists("/data/file.bin"));
                Assert.Equal(600, fs.FsGetFileAttributes("/data/file.bin"));
                fs.FsSetFileAttributes("/data/file.bin", 644);
                Assert.Equal(644, fs.FsGetFileAttributes("/data/file.bin"));

                MemoryStream downloaded = new MemoryStream();
                progress.Clear();
                fs.FsDownloadFile("/data/file.bin", downloaded, (s, e) => progress.Add(e.Percentage));
                Assert.Equal(content, downloaded.ToArray());
                Assert.Equal(100, progress.Last());

                fs.FsUploadFile(new MemoryStream(), "/data/empty.bin");
                progress.Clear();
                // A zero-length file still reports progress exactly once, at 100.
                fs.FsDownloadFile("/data/empty.bin", new MemoryStream(), (s, e) => progress.Add(e.Percentage));
                Assert.Equal(new[] { 100 }, progress);
                fs.FsDeleteFile("/data/empty.bin");

                // Files are removed before their directory, and each removal is confirmed with the
                // matching Exists call.
                fs.FsDeleteFile("/data/file.bin");
                Assert.False(fs.FsFileExists("/data/file.bin"));
                fs.FsDeleteDirectory("/data");
                Assert.False(fs.FsDirectoryExists("/data"));
            }
        }

        [Fact]
        public void ErrorsCarryTheirCodeAndMessageAndTheLogFilterLogs()
        {
            using (DeviceManager manager = Connect())
            {
                // The chassis refuses 101, and the exception carries both the code and the message
                // text that goes with it.
                ServerBridgeException error = Assert.Throws<ServerBridgeException>(() => manager.LxiManagement.SetChassisFanSpeeds(101));
                Assert.Equal((int)Lxi.ServerBridgeErrorCode.InvalidData, error.ErrorCode);
                Assert.Equal("Incorrect type of the specified parameter(s).", error.Message);
                Assert.Equal((int)Lxi.ServerBridgeErrorCode.FileNotExists, Code(() => manager.LxiManagement.FsGetFileAttributes("/missing")));

                // The connection's filter chain is doubly linked, with the LxiStream as
                // CommunicationFilter and the transfer filter before it.
                LxiStream stream = (LxiStream)manager.CommunicationFilter;
                IFilter transfer = stream.PreviousFilter;
                StringWriter log = new StringWriter();
                LogCommandMessages logger = new LogCommandMessages(log);
                // The logger is linked to both neighbours first, and then each neighbour is
                // pointed at it, so traffic in both directions passes through the logger.
                logger.PreviousFilter = transfer;
                logger.NextFilter = stream;
                transfer.NextFilter = logger;
                stream.PreviousFilter = logger;
                Assert.Equal(device.TotalCardCount, manager.LxiManagement.TotalCardsCount);
                Assert.Contains("W->|0xF0007,0x00-", log.ToString());
                // The card count is formatted as two hex digits, so 12 gives "0x0C", and it is
                // followed by three zero bytes. This expectation holds only while the count stays
                // below 256.
                Assert.Contains("R<-|0x00,0x04-0x" + device.TotalCardCount.ToString("X2") + " 0x00 0x00 0x00", log.ToString());

                // The device is asked once for a message; its own error in that reply is not sent back to it.
                Assert.Equal("Unknown error.", new ServerBridgeException(0x010000FF, manager).Message);
                // The log holds everything since the splice, including the card-count request
                // above, so a single match also shows that request used a different command.
                Assert.Single(Regex.Matches(log.ToString(), @"W->\|0xF001A,"));
            }
        }

        [Fact]
        public void ConnectionAndFramingFaults()
        {
            // Takes a port the system has just handed out and stops listening on it, so connecting
            // there is refused.
            TcpListener unused = new TcpListener(IPAddress.Loopback, 0);
            unused.Start();
            int closedPort = ((IPEndPoint)unused.LocalEndpoint).Port;
            unused.Stop();
            DeviceManager refused = new DeviceManager();
            ClientBridgeException failed = Assert.Throws<ClientBridgeException>(() => refused.Connect("127.0.0.1", device.EchoPort, closedPort));
            Assert.Equal((int)Lxi.ClientBridgeErrorCode.ConnectionFailed, failed.ErrorCode);
            Assert.EndsWith("Connection failed.", failed.Message);
            // A failed Connect leaves the manager disconnected.
            Assert.False(refused.Connected);

            // A PXI resource string gives a manager that reports itself as PXI and refuses LXI
            // locking with DeviceIsPxi.
            using (DeviceManager pxi = new DeviceManager("PXI0::3-5::INSTR"))
            {
                Assert.Equal((int)Lxi.ClientBridgeErrorCode.DeviceIsPxi, Code(() => pxi.Lock(100)));
                Assert.True(pxi.Information.IsPxiDevice());
            }
            // A manager that never connected fails Unlock with Disconnected.
            Assert.Equal((int)Lxi.ClientBridgeErrorCode.Disconnected, Code(() => new DeviceManager().Unlock()));

            // A description frame whose length field claims more than is sent.
            TcpListener liar = new TcpListener(IPAddress.Loopback, 0);
            liar.Start();
            // The listener thread accepts one connection, sends the short frame and keeps the
            // socket open for 200 ms before the using block closes it.
            Thread answer = new Thread(() =>
            {
                using (Socket socket = liar.AcceptSocket())
                {
                    socket.Send(new byte[] { 0, 0, 0, 0, 99, 0, 0, 0, 1, 0, 0, 0 });
                    Thread.Sleep(200);
                }
            });
            answer.Start();
            // The client reports the frame as InvalidMessage. Join and Stop follow so that the
            // thread and the listener end with the test.
            Assert.Equal((int)Lxi.ClientBridgeErrorCode.InvalidMessage, Code(() => new LxiDiscovery().DirectEcho("127.0.0.1", ((IPEndPoint)liar.LocalEndpoint).Port, 2000)));
            answer.Join();
            liar.Stop();
        }

        [Fact]
        public void Vxi11DiscoveryReportsTheNamedInstruments()
        {
            // These are the same six values that the LxiDiscovery broadcast above uses.
            DiscoveryParameters parameters = new DiscoveryParameters(false, 1000, 1000, 100, 1000, 0);
            // InstrumentDiscovery gives Host as an IPAddress. NetworkDiscovery returns nested
            // collections, and Single().Single() requires exactly one group holding exactly one
            // instrument.
            Assert.Equal(IPAddress.Loopback, Vxi11Discovery.InstrumentDiscovery("127.0.0.1", parameters).Single().Host);
            Assert.Equal("127.0.0.1", Vxi11Discovery.NetworkDiscovery("127.255.255.255", parameters).Single().Single().Host.ToString());
            Vxi11Exception error = Assert.Throws<Vxi11Exception>(() => Vxi11Discovery.InstrumentDiscovery("127.0.0.9", parameters));
            // The code travels in the exception's Data dictionary under "ErrorCode"; an unparsable
            // address also ends in Vxi11Exception.
            Assert.Equal((int)Vxi11Errors.VxiNoAccess, error.Data["ErrorCode"]);
            Assert.Throws<Vxi11Exception>(() => Vxi11Discovery.NetworkDiscovery("not an address", parameters));
        }
    }
}
