using System;
using System.IO;
using System.Linq;
using Obnotra.Lxi;
using Obnotra.Lxi.Communication;
using Obnotra.Lxi.Piplx;
using Obnotra.LxiStandIn;
using Obnotra.Pilpxi.Interop;
using Xunit;
using SubunitType = Obnotra.Lxi.Piplx.SubunitType;

namespace Obnotra.Tests
{
    /// <summary>
    /// 016 through PiplxManager: against the stand-in chassis (stubs/LxiDevice, whose cards are those
    /// of the libpilpxi.so stand-in) and on the local PXI path.
    /// </summary>
    [Collection("pilpxi")]
    public class PiplxTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "piplx-tests-" + Guid.NewGuid().ToString("N"));
        private readonly LxiDevice device;
        private readonly PiplxManager manager;

        public PiplxTests()
        {
            device = new LxiDevice(0, 0, root);
            device.Start();
            manager = new PiplxManager("TCPIP::127.0.0.1::INSTR", device.EchoPort, device.RpcPort);
        }

        public void Dispose()
        {
            manager.Disconnect();
            device.Dispose();
            Directory.Delete(root, true);
        }

        /// <summary>Opens the loaded card of the type code, cleared.</summary>
        private PiplxCard Open(string typeCode)
        {
            PiplxCard card = manager.Cards.Cast<PiplxCard>().Single(c => c.InfoEx.TypeCode == typeCode);
            card.Open();
            card.ClearCard();
            return card;
        }

        [Fact]
        public void ConnectLoadsTheCardsOfTheChassis()
        {
            int failures = 0;
            // The function generator card has no subunit type of 016, so it is reported and left out.
            PiplxManager other = new PiplxManager("TCPIP::127.0.0.1::INSTR", device.EchoPort, device.RpcPort, false);
            other.LoadCardsException += (s, e) => failures++;
            other.Connect();
            Assert.Equal(1, failures);
            Assert.Equal(device.CardCount(CardType.PiplxCard) - 1, other.CardsCount);
            other.Disconnect();

            PiplxCard card = (PiplxCard)((IPiplxManager)manager)[0];
            Assert.Equal("40-100-001@1:1", card.ToString());
            Assert.Equal("1001", card.InfoEx.SerialNumber);
            Assert.Equal("1.00", card.InfoEx.RevisionCode);
            Assert.Equal(new[] { 2, 6 }, new[] { card.InfoEx.InputSubunitsCount, card.InfoEx.OutputSubunitsCount });
            Assert.False(card.IsOpen());

            card.Open();
            Assert.True(card.IsOpen());
            Assert.Equal(SubStatus.Ok, card.InfoEx.Status());
            Assert.Equal(1, card.InfoEx.GlobalAddressSlotNumber);
            Assert.Equal(card.InfoEx.TemperatureSensorCount, card.SensorsTemperatures.Length);
            Assert.Equal(CardCapabilities.RelayCountingMemory, card.Capabilities);
            card.FlushSyncRelayCountingData();
            card.GenerateRelayCountingDbFile();
            SwitchSubunit sw = (SwitchSubunit)card.OutputSubunits[0];
            sw.OperateBit(3, true);
            card.ClearCard();
            Assert.False(sw.ViewBit(3));
            card.Close();
            Assert.False(card.IsOpen());

            PiplxCard psu = Open("41-750-001");
            Assert.True(psu.IsInterlockUp);
            Assert.Throws<PiplxException>(() => psu.FlushSyncRelayCountingData());
            psu.Close();
            Assert.True(manager.Version() > 0);
        }
    }
}
