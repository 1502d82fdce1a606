/*
 * Drives PowerSequencerManager, its card and the card's output subunit against a local LxiDevice,
 * reached over its echo and RPC ports at the loopback resource. xUnit builds a new instance for
 * each test, so the constructor starts a fresh device over its own temporary directory, and
 * Dispose stops the device and removes that directory. Each test opens a manager, takes its single
 * card through the Open helper and works on the first output subunit. Channel states and sequence
 * membership are kept by the device, so tests reset the sequence first, and a second manager sees
 * what the first one set.
 */
using System;
using System.IO;
using Obnotra.Lxi.Communication;
using Obnotra.Lxi.PowerSequencer;
using Obnotra.LxiStandIn;
using Xunit;

namespace Obnotra.Tests
{
    /// <summary>
    /// Obnotra.Lxi.PowerSequencer against the stand-in chassis (stubs/LxiDevice), which answers through Obnotra.Pipslx.Interop on
    /// libpipslx_w32.so; in the collection of the other pipslx tests, as the driver's sessions are
    /// process-wide.
    /// </summary>
    [Collection("pipslx")]
    public class PowerSequencerTests : IDisposable
    {
        private const string Resource = "TCPIP::127.0.0.1::INSTR";
        /// <summary>
        /// The GUID in the name keeps each test instance's directory apart from every other
        /// instance's.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "pslx-tests-" + Guid.NewGuid().ToString("N"));
        private readonly LxiDevice device;

        public PowerSequencerTests()
        {
            // The two zero arguments are passed as they stand; root is the directory given to the
            // device.
            device = new LxiDevice(0, 0, root);
            device.Start();
        }

        public void Dispose()
        {
            device.Dispose();
            // Runs only after the device is disposed. Passing recursive true removes the
            // directory's contents too; without it, Delete throws on a non-empty directory.
            Directory.Delete(root, true);
        }

        /// <summary>The only card of the manager, opened, and its output subunit.</summary>
        private static PowerSequencerSubunit Open(PowerSequencerManager manager)
        {
            // Assert.Single fails the test unless the manager lists exactly one card.
            PowerSequencerCard card = (PowerSequencerCard)Assert.Single(manager.Cards);
            card.Open();
            return card.OutputSubunits[0];
        }

        [Fact]
        public void ConnectLoadsTheSequencerCard()
        {
            using (PowerSequencerManager manager = new PowerSequencerManager(Resource, device.EchoPort, device.RpcPort))
            {
                PowerSequencerCard card = (PowerSequencerCard)Assert.Single(manager.Cards);
                Assert.Equal(CardType.PowerSequencer, card.Info.TypeInfo);
                Assert.Single(card.OutputSubunits);
                card.Open();
                Assert.True(card.IsOpen());
                // Opening marks the card as used by a client session and adds it to the manager's
                // OpenedCards.
                Assert.True(manager.LxiManagement.IsCardUsed(card, CardOwnerType.ClientSession));
                Assert.Single(manager.OpenedCards);
                card.Close();
                Assert.False(card.IsOpen());
            }
        }

        [Fact]
        public void ChannelStatesSequenceMembershipAndDelays()
        {
            using (PowerSequencerManager manager = new PowerSequencerManager(Resource, device.EchoPort, device.RpcPort))
            {
                PowerSequencerSubunit subunit = Open(manager);
                subunit.SetChannelState(3, true);
                Assert.True(subunit.GetChannelState(3));
                subunit.SetChannelState(3, false);
                Assert.False(subunit.GetChannelState(3));

                // Removing all eight channels first gives a known empty sequence, because
                // membership persists in the device between managers.
                subunit.RemoveChannelsFromSequence(new[] { 1, 2, 3, 4, 5, 6, 7, 8 });
                subunit.AddChanelsToSequence(new[] { 2, 5, 7 });
                subunit.AddChannelToSequence(8);
                subunit.RemoveChannelFromSequence(5);
                Assert.True(subunit.IsChannelInSequence(2));
                Assert.False(subunit.IsChannelInSequence(5));
                // Adding 2, 5, 7 and 8 and then removing 5 leaves { 2, 7, 8 }, which is returned
                // in channel order.
                Assert.Equal(new[] { 2, 7, 8 }, subunit.GetChannelsInSequence());

                subunit.SetChannelTime(2, TimeType.StartSequenceTime, 120);
                subunit.SetChannelTime(2, TimeType.StopSequenceTime, 40);
                Assert.Equal(120, subunit.GetChannelTime(2, TimeType.StartSequenceTime));
                Assert.Equal(40, subunit.GetChannelTime(2, TimeType.StopSequenceTime));
                // The card must be closed before the second manager opens it. A card still held
                // open makes another manager's Open throw Busy, as the last test shows.
                manager.Cards[0].Close();
                using (PowerSequencerManager other = new PowerSequencerManager(Resource, device.EchoPort, device.RpcPort))
                    Assert.Equal(new[] { 2, 7, 8 }, Open(other).GetChannelsInSequence());
            }
        }

        [Fact]
        public void SequenceShutdownAndChannelTest()
        {
            using (PowerSequencerManager manager = new PowerSequencerManager(Resource, device.EchoPort, device.RpcPort))
            {
                PowerSequencerSubunit subunit = Open(manager);
                subunit.RemoveChannelsFromSequence(new[] { 1, 2, 3, 4, 5, 6, 7, 8 });
                subunit.AddChanelsToSequence(new[] { 1, 3 });
                // The shutdown clears every channel state before channel 8, which is not in the
                // sequence, is switched on directly.
                subunit.EmergencyShutdown();
                subunit.SetChannelState(8, true);
                subunit.StartSequence(SequenceType.Start);
                // ChannelTest returns one entry per channel from 1 to 8. The start sequence turned
                // on 1 and 3, and 8 is still on from the direct set.
                Assert.Equal(new[] { 1, 0, 1, 0, 0, 0, 0, 1 }, subunit.ChannelTest());
                subunit.StartSequence(SequenceType.Stop);
                // The stop sequence turns off only the sequence members, so channel 8 stays on
                // until the emergency shutdown that follows.
                Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 1 }, subunit.ChannelTest());
                subunit.EmergencyShutdown();
                Assert.False(subunit.GetChannelState(8));
            }
        }

        [Fact]
        public void ClosedCardBadChannelAndDeviceErrors()
        {
            using (PowerSequencerManager manager = new PowerSequencerManager(Resource, device.EchoPort, device.RpcPort))
            using (PowerSequencerManager other = new PowerSequencerManager(Resource, device.EchoPort, device.RpcPort))
            {
                // The subunit is taken without opening the card, so the first call on it throws
                // with NotOpened.
                PowerSequencerSubunit subunit = ((PowerSequencerCard)manager.Cards[0]).OutputSubunits[0];
                PowerSequencerException closed = Assert.Throws<PowerSequencerException>(() => subunit.GetChannelState(1));
                Assert.Equal((int)PowerSequencerErrorCode.NotOpened, closed.ErrorCode);
                Assert.Equal("An operation was invoked in an instrument session that is not open.", closed.Message);

                Open(manager);
                // Channels run from 1 to 8, so 0 and 9 are rejected with
                // ArgumentOutOfRangeException instead of a PowerSequencerException.
                Assert.Throws<ArgumentOutOfRangeException>(() => subunit.SetChannelState(0, true));
                Assert.Throws<ArgumentOutOfRangeException>(() => subunit.IsChannelInSequence(9));

                // The cast value 2 is passed through as a TimeType and comes back as BadFormatData
                // along with its message text.
                PowerSequencerException bad = Assert.Throws<PowerSequencerException>(() => subunit.GetChannelTime(1, (TimeType)2));
                Assert.Equal((int)PowerSequencerErrorCode.BadFormatData, bad.ErrorCode);
                Assert.Equal("Data of the wrong type was passed as a parameter to a function.", bad.Message);
                // manager still holds the card open, so the second manager's Open throws Busy and
                // leaves its own card closed.
                PowerSequencerException busy = Assert.Throws<PowerSequencerException>(() => ((PowerSequencerCard)other.Cards[0]).Open());
                Assert.Equal((int)PowerSequencerErrorCode.Busy, busy.ErrorCode);
                Assert.False(other.Cards[0].IsOpen());

                // A resource naming a bus loads the cards, then refuses it.
                PowerSequencerException visa = Assert.Throws<PowerSequencerException>(() => new PowerSequencerManager("TCPIP::127.0.0.1::1.2::INSTR", device.EchoPort, device.RpcPort));
                // The exception is thrown from the constructor itself, so no manager is created
                // and nothing is left to dispose.
                Assert.Equal((int)PowerSequencerErrorCode.BadVisaResource, visa.ErrorCode);
                Assert.Equal("The driver calls viOpen() with a string that is too long. Can only happen when using PiVISA.", visa.Message);
            }
        }
    }
}
