using System;
using System.Collections.ObjectModel;

namespace Obnotra.Lxi.Communication {
    /// <summary>
    /// Provides methods for broadcast discovery to find available
    /// devices in the local subnet and direct discovery to find
    /// a device with the specified host name.
    /// </summary>
    public interface ILxiDiscovery {
        /// <summary>
        ///  Starts broadcast discovery to find available
        ///  devices in the local subnet.
        /// </summary>
        /// <param name="port">The port to be broadcast to.</param>
        /// <param name="tcpServerPort">The port for a remote client
        /// to connect to.</param>
        /// <param name="timeout">The time, in milliseconds, to wait
        /// for the device responses.</param>
        /// <returns>A read-only collection of available devices.</returns>
        ReadOnlyCollection<DeviceInfo> BroadcastEcho(int port, int tcpServerPort, int timeout);

        /// <summary>
        ///  Starts broadcast discovery to find available
        ///  devices over the specified broadcast address.
        /// </summary>
        /// <param name="broadcastAddress">The address to be broadcast to.</param>
        /// <param name="port">The port to be broadcast to.</param>
        /// <param name="tcpServerPort">The port for a remote client
        /// to connect to.</param>
        /// <param name="timeout">The time, in milliseconds, to wait
        /// for the device responses.</param>
        /// <returns>A read-only collection of available devices.</returns>
        ReadOnlyCollection<DeviceInfo> BroadcastEcho(String broadcastAddress, int port, int tcpServerPort, int timeout);

        /// <summary>
        /// Sends a datagram to a device with the specified
        /// host name and gets a device information.
        /// </summary>
        /// <param name="hostName">A device host name.</param>
        /// <param name="port">A port of a device.</param>
        /// <param name="timeout">The time, in milliseconds, to wait
        /// for the device to response.</param>
        /// <returns>A description of a device status and information.</returns>
        DeviceInfo DirectEcho(string hostName, int port, int timeout);

        /// <summary>
        /// Starts discovery to find available devices
        /// over the multicast IP address and port.
        /// </summary>
        /// <param name="group">The group to be broadcast to.</param>
        /// <param name="port">The port to be broadcast to.</param>
        /// <param name="tcpServerPort">The port for a remote client
        /// to connect to.</param>
        /// <param name="timeout">The time, in milliseconds, to wait
        /// for the device responses.</param>
        /// <param name="timeToLive">The time to live of the packets.</param>
        /// <returns>A read-only collection of available devices.</returns>
        ReadOnlyCollection<DeviceInfo> MulticastEcho(string group, int port, int tcpServerPort, int timeout, int timeToLive);
    }
}
