using System;
using System.IO;
using Obnotra.Lxi.Communication;
using Obnotra.LxiStandIn;
using Xunit;

namespace Obnotra.Tests
{
    /// <summary>
    /// 006 against the stand-in chassis (stubs/LxiDevice), started on free loopback ports.
    /// </summary>
    [Collection("LxiDevice")]
    public class LxiTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "lxi-tests-" + Guid.NewGuid().ToString("N"));
        private readonly LxiDevice device;

        public LxiTests()
        {
            device = new LxiDevice(0, 0, root);
            device.Start();
        }

        public void Dispose()
        {
            device.Dispose();
            Directory.Delete(root, true);
        }

        private DeviceManager Connect()
        {
            DeviceManager manager = new DeviceManager();
            manager.Connect("TCPIP::127.0.0.1::INSTR", device.EchoPort, device.RpcPort);
            return manager;
        }

        [Fact]
        public void DirectEchoDescribesTheChassis()
        {
            DeviceInfo info = new LxiDiscovery().DirectEcho("127.0.0.1", device.EchoPort, 2000);
            Assert.Equal("127.0.0.1", info.Host);
            Assert.Equal(device.Model, info.Model);
            Assert.Equal(device.RpcPort, info.RpcPort);
            Assert.Equal(LxiClass.C, info.LxiClass);
        }

        [Fact]
        public void ConnectLockAndDisconnect()
        {
            using (DeviceManager manager = Connect())
            {
                Assert.True(manager.Connected);
                manager.Lock(1000);
                Assert.True(manager.HasLock);
                Assert.Equal("3.71.2", manager.LxiManagement.ServerBridgeVersion);
                manager.Unlock();
                Assert.False(manager.HasLock);
                Assert.Equal("TCPIP[127.0.0.1]::INST0::INSTR", manager.ToString());
                manager.Disconnect();
                Assert.False(manager.Connected);
            }
        }
    }
}
