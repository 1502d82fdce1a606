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
        /// <param name="host">The host of the device.</param>
        /// <param name="lxiClass">The class of the device.</param>
        /// <param name="model">The model of the device.</param>
        /// <param name="name">The name of the device.</param>
        /// <param name="serialNumber">The serial number of the device.</param>
        /// <param name="description">The description of the device.</param>
        /// <param name="version">The version of the device.</param>
        /// <param name="firmware">The firmware of the device.</param>
        /// <param name="rpcPort">The RPC port of the device.</param>
        /// <param name="echoPort">The echo port of the device.</param>
        /// <param name="cardsCount">The number of cards in the device.</param>
        /// <param name="clientsCount">The number of clients connected to the device.</param>
        /// <param name="openedCardsCount">The number of opened cards.</param>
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

        /// <summary>
        /// Gets the number of cards in the device.
        /// </summary>
        public int CardsCount { get { return cardsCount; } }

        /// <summary>
        /// Gets the class of the device.
        /// </summary>
        public LxiClass LxiClass { get { return lxiClass; } }

        /// <summary>
        /// Gets the number of clients connected to the device.
        /// </summary>
        public int ClientsCount { get { return clientsCount; } }

        /// <summary>
        /// Gets the description of the device.
        /// </summary>
        public string Description { get { return description; } }

        /// <summary>
        /// Gets the echo port of the device.
        /// </summary>
        public int EchoPort { get { return echoPort; } }

        /// <summary>
        /// Gets the firmware of the device.
        /// </summary>
        public string Firmware { get { return firmware; } }

        /// <summary>
        /// Gets the host of the device.
        /// </summary>
        public string Host { get { return host; } }

        /// <summary>
        /// Gets the model of the device.
        /// </summary>
        public string Model { get { return model; } }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        public string Name { get { return name; } }

        /// <summary>
        /// Gets the number of opened cards.
        /// </summary>
        public int OpenedCardsCount { get { return openedCardsCount; } }

        /// <summary>
        /// Gets the RPC port of the device.
        /// </summary>
        public int RpcPort { get { return rpcPort; } }

        /// <summary>
        /// Gets the serial number of the device.
        /// </summary>
        public string SerialNumber { get { return serialNumber; } }

        /// <summary>
        /// Gets the version of the device.
        /// </summary>
        public string Version { get { return version; } }

        /// <summary>
        /// A loopback address, or an address of one of this machine's interfaces, is local.
        /// </summary>
        /// <returns>true if the address is local, false otherwise</returns>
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
        /// <returns>true if the device is a pxi device, false otherwise</returns>
        public bool IsPxiDevice()
        {
            return string.IsNullOrEmpty(host);
        }

        /// <summary>
        /// Determines whether another object is a description of a device with every value equal.
        /// </summary>
        /// <param name="obj">The object to compare with.</param>
        /// <returns>true if every value is equal, false otherwise</returns>
        public override bool Equals(object obj)
        {
            DeviceInfo other = obj as DeviceInfo;
            return other != null && host == other.host && lxiClass == other.lxiClass && model == other.model
                && name == other.name && serialNumber == other.serialNumber && description == other.description
                && version == other.version && firmware == other.firmware && rpcPort == other.rpcPort
                && echoPort == other.echoPort && cardsCount == other.cardsCount && clientsCount == other.clientsCount
                && openedCardsCount == other.openedCardsCount;
        }

        /// <summary>
        /// Gets a hash code from the host, the serial number and the ports.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            return (host ?? string.Empty).GetHashCode() ^ (serialNumber ?? string.Empty).GetHashCode() ^ rpcPort ^ (echoPort << 16);
        }
    }
}
