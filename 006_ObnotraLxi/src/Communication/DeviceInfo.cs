using System;
using System.Net;
using System.Net.NetworkInformation;

namespace Obnotra.Lxi.Communication
{
    /// <summary>
    /// Describes the status and information of a device, as its echo service reports them. Two
    /// descriptions are equal when every value is equal.
    /// </summary>
    [Serializable]
    public sealed class DeviceInfo : IDeviceInfo
    {
        private readonly string host;
        private readonly LxiClass lxiClass;
        private readonly string model;
        private readonly string name;
        private readonly string serialNumber;
        private readonly string description;
        private readonly string version;
        private readonly string firmware;
        private readonly int rpcPort;
        private readonly int echoPort;
        private readonly int cardsCount;
        private readonly int clientsCount;
        private readonly int openedCardsCount;

        /// <summary>
        /// Creates the description of a device.
        /// </summary>
        public DeviceInfo(string host, LxiClass lxiClass, string model, string name, string serialNumber, string description,
                          string version, string firmware, int rpcPort, int echoPort, int cardsCount, int clientsCount, int openedCardsCount)
        {
            this.host = host;
            this.lxiClass = lxiClass;
            this.model = model;
            this.name = name;
            this.serialNumber = serialNumber;
            this.description = description;
            this.version = version;
            this.firmware = firmware;
            this.rpcPort = rpcPort;
            this.echoPort = echoPort;
            this.cardsCount = cardsCount;
            this.clientsCount = clientsCount;
            this.openedCardsCount = openedCardsCount;
        }

        public int CardsCount { get { return cardsCount; } }

        public LxiClass LxiClass { get { return lxiClass; } }

        public int ClientsCount { get { return clientsCount; } }

        public string Description { get { return description; } }

        public int EchoPort { get { return echoPort; } }

        public string Firmware { get { return firmware; } }

        public string Host { get { return host; } }

        public string Model { get { return model; } }

        public string Name { get { return name; } }

        public int OpenedCardsCount { get { return openedCardsCount; } }

        public int RpcPort { get { return rpcPort; } }

        public string SerialNumber { get { return serialNumber; } }

        public string Version { get { return version; } }

        /// <summary>
        /// A loopback address, or an address of one of this machine's interfaces, is local.
        /// </summary>
        public bool IsLocalAddress()
        {
            IPAddress address;
            if (!IPAddress.TryParse(host, out address))
            {
                return string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(host, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase);
            }
            if (IPAddress.IsLoopback(address))
            {
                return true;
            }
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation unicast in networkInterface.GetIPProperties().UnicastAddresses)
                {
                    if (unicast.Address.Equals(address))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A PXI device has no echo service, so its description has no host.
        /// </summary>
        public bool IsPxiDevice()
        {
            return string.IsNullOrEmpty(host);
        }

        public override bool Equals(object obj)
        {
            DeviceInfo other = obj as DeviceInfo;
            return other != null && host == other.host && lxiClass == other.lxiClass && model == other.model
                && name == other.name && serialNumber == other.serialNumber && description == other.description
                && version == other.version && firmware == other.firmware && rpcPort == other.rpcPort
                && echoPort == other.echoPort && cardsCount == other.cardsCount && clientsCount == other.clientsCount
                && openedCardsCount == other.openedCardsCount;
        }

        public override int GetHashCode()
        {
            return (host ?? string.Empty).GetHashCode() ^ (serialNumber ?? string.Empty).GetHashCode() ^ rpcPort ^ (echoPort << 16);
        }
    }
}
