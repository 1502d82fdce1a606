/*
 * Finds LXI devices in one of two ways: it sends a UDP datagram that carries a local TCP port and
 * accepts TCP connections on which each device sends back its description, or it connects to a
 * known host and reads the same description. Given the limited broadcast address, BroadcastMessage
 * starts one SingleBroadcast per active IPv4 interface, polls the asynchronous results and joins
 * the lists. Each reply is requested from LxiStream.ReceiveMessage as four Int32 values and a
 * string, decoded by ParseParam into an LxiInfo and copied into a DeviceInfo. The VXI-11 overload
 * gets a list of URL strings and calls DirectEcho on each.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Obnotra.Lxi.Communication.Filters;
using Lxi.Vxi11Discovery;

namespace Obnotra.Lxi.Communication
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Implementation of a discovery mechanism for LXI-compatible cards on a network.
    /// </summary>
    [Serializable]
    public sealed class LxiDiscovery
    {
        #region Private
        /// <summary>
        /// Holds the fields decoded from one device reply by ParseParam until they are copied into
        /// a DeviceInfo; a string field stays null when its token is missing or shorter than three
        /// characters.
        /// </summary>
        [Serializable]
        private struct LxiInfo
        {
            public string    Model;
            public string    Firmware;
            public string    Version;
            public string    SerialNumber;
            public string    Description;
            /// <summary>
            /// Taken from the remote end of the TCP connection, not from the reply text.
            /// </summary>
            public string    Host;
            public string    Name;
            public int       CardsCount;
            public int       ClientsCount;
            public int       OpenedCardsCount;
            /// <summary>
            /// Read from the reply, and separate from the port argument that DeviceInfo also
            /// receives.
            /// </summary>
            public int       RpcPort;
            public LxiClass  Class;
        }

        /// <summary>
        /// Sends one UDP datagram to broadcastAddress:port holding the TCP port of a fresh
        /// listener, then accepts replies until timeout milliseconds have passed since the send,
        /// and returns the devices with duplicates removed.
        /// </summary>
        private List<DeviceInfo> SingleBroadcast(IPAddress broadcastAddress, int port, int tcpServerPort, int timeout)
        {
            List<DeviceInfo> devices = new List<DeviceInfo>();
            byte[] data = null;
            DeviceInfo device = null;
            UdpClient broadcastSender = new UdpClient {EnableBroadcast = true};
            TcpListener replyListener = new TcpListener(IPAddress.Any, tcpServerPort);
            TcpClient client = null;
            LxiStream network = null;
            // Holds only the timeout in ticks until the send time is added after the datagram goes
            // out; for example, timeout 2000 gives 20,000,000 ticks, a deadline 2 s after the
            // send.
            long stopTime = timeout*TimeSpan.TicksPerMillisecond;

            // Locking the instance makes SingleBroadcast and MulticastEcho calls on one
            // LxiDiscovery run one at a time, so the per-interface calls started by
            // BroadcastMessage take turns and only one listener holds tcpServerPort at a time.
            lock (this)
            {
                try
                {
                    // Started before anything is sent, so LocalEndpoint reports the bound port
                    // (the one the system picks when tcpServerPort is 0) and connections that
                    // arrive right after the send can be queued.
                    replyListener.Start();
                    // The payload is just the 4-byte port, in the machine's byte order as produced
                    // by BitConverter.
                    data = BitConverter.GetBytes(((IPEndPoint)replyListener.LocalEndpoint).Port);

                    // A short send is thrown as a failure; the outer finally block still stops the
                    // listener and closes the UDP client.
                    if (broadcastSender.Send(data, data.Length, new IPEndPoint(broadcastAddress, port)) != data.Length)
                    {
                        throw new ClientBridgeException(131073);
                    }

                    stopTime += System.DateTime.Now.Ticks;

                    // Polls Pending without blocking so that the deadline can be checked; the
                    // deadline is tested only on a pass where no connection is waiting.
                    while (true)
                    {
                        if (replyListener.Pending())
                        {
                            try
                            {
                                client = replyListener.AcceptTcpClient();
                                data = new byte[1024];
                                // The stream's reads use the same timeout in milliseconds as the
                                // listening window.
                                network = new LxiStream(client.Client, null) {ReadTimeout = timeout};

                                object[] param = network.ReceiveMessage(new[] { typeof(Int32), typeof(Int32),  
                                                                                typeof(Int32), typeof(Int32), typeof(String) });

                                LxiInfo info = ParseParam(param, client);
                                device = new DeviceInfo(info.Host, info.Class, info.Model, info.Name, info.SerialNumber, info.Description, info.Version, info.Firmware,
                                                        info.RpcPort, port, info.CardsCount, info.ClientsCount, info.OpenedCardsCount);

                                // found stays true for a new device and is cleared when an entry
                                // already in the list is equal by DeviceInfo.Equals, so a device
                                // that replies twice is kept once.
                                bool found = true;

                                for (int i = 0; i < devices.Count; ++i)
                                {
                                    if (devices[i].Equals(device))
                                    {
                                        found = false;
                                        break;
                                    }
                                }

                                if (found)
                                {
                                    devices.Add(device);
                                }
                            }
                            catch (Exception exception)
                            {
                                // Handle the exception
                                if (this.DiscoveryException != null)
                                {
                                    // A failing reply is reported through DiscoveryException and
                                    // the loop goes on to the next connection; with no subscriber
                                    // the error is dropped.
                                    this.DiscoveryException(this, new ExceptionEventArgs(exception));
                                }
                            }
                            finally
                            {
                                // Each accepted connection is closed whether or not its reply
                                // parsed, and the locals are reset to null before the next
                                // connection.
                                if (network != null)
                                {
                                    network.Close();
                                    network = null;
                                }

                                if (client != null)
                                {
                                    client.Close();
                                    client = null;
                                }
                            }
                        }
                        else if (System.DateTime.Now.Ticks > stopTime)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    // Runs on every exit path, including a failed send, so the TCP port and the
                    // UDP socket are released.
                    if (replyListener != null)
                    {
                        replyListener.Stop();
                        replyListener = null;
                    }

                    if (broadcastSender != null)
                    {
                        broadcastSender.Close();
                        broadcastSender = null;
                    }
                }
            }

            return devices;
        }

        /// <summary>
        /// Has the same signature as SingleBroadcast, so BroadcastMessage can start it with
        /// BeginInvoke and collect its list with EndInvoke.
        /// </summary>
        public delegate List<DeviceInfo> AsyncMethodCaller(IPAddress broadcastAddress, int port, int tcpServerPort, int timeout);

        /// <summary>
        /// Given the limited broadcast address, runs one SingleBroadcast per usable IPv4 interface,
        /// using that interface's own subnet broadcast address; any other address gets a single
        /// broadcast. Lists from different interfaces are joined without removing duplicates
        /// between them.
        /// </summary>
        private ReadOnlyCollection<DeviceInfo> BroadcastMessage(IPAddress broadcastAddress, int port, int tcpServerPort, int timeout)
        {
            List<DeviceInfo> devices = new List<DeviceInfo>();
            if (broadcastAddress.Equals(IPAddress.Broadcast))
            {                
                NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();

                List<IAsyncResult> ret = new List<IAsyncResult>();
                ret.Clear();
                
                List<AsyncMethodCaller> caller = new List<AsyncMethodCaller>();
                caller.Clear();

                for (int i = 0; i < interfaces.Length; i++)
                {
                    // Only interfaces that support IPv4, are not loopback and are up are used.
                    if (interfaces[i].Supports(NetworkInterfaceComponent.IPv4)
                        && interfaces[i].NetworkInterfaceType != NetworkInterfaceType.Loopback
                        && interfaces[i].OperationalStatus == OperationalStatus.Up)
                    {
                        UnicastIPAddressInformationCollection addrs = interfaces[i].GetIPProperties().UnicastAddresses;
                        if (addrs != null && addrs.Count > 0)
                        {
                            StringBuilder localBroadcast = new StringBuilder();

                            foreach (UnicastIPAddressInformation addr in addrs)
                            {
                                // An address whose text contains a colon is IPv6 and is skipped,
                                // as is an address with no IPv4 mask.
                                if (!addr.Address.ToString().Contains(":") && addr.IPv4Mask != null)
                                {
                                    byte[] maskBytes = addr.IPv4Mask.GetAddressBytes();
                                    byte[] ipBytes = addr.Address.GetAddressBytes();

                                    for (int j = 0; j < maskBytes.Length; j++)
                                    {
                                        if (maskBytes[j] == 255)
                                        {
                                            localBroadcast.Append(ipBytes[j].ToString());
                                        }
                                        else
                                        {
                                            localBroadcast.Append((255 - maskBytes[j] | (ipBytes[j])).ToString());
                                        }

                                        if (j != maskBytes.Length - 1)
                                        {
                                            localBroadcast.Append(".");
                                        }
                                    }

                                    IAsyncResult retNow = null;
                                    AsyncMethodCaller callerNow = new AsyncMethodCaller(SingleBroadcast);
                                    retNow = callerNow.BeginInvoke(IPAddress.Parse(localBroadcast.ToString()), port, tcpServerPort, timeout, null, null);
                                    ret.Add(retNow);
                                    caller.Add(callerNow);
                                    // Stops after the first qualifying address, so each interface
                                    // gets at most one broadcast.
                                    break;
                                }
                            }
                        }
                    }
                }

                // ret and caller are parallel lists in which index i of each belongs to the same
                // call, so entries are removed from both together.
                while (ret.Count != 0)
                {
                    // Walks backwards so that RemoveAt does not shift entries not yet visited.
                    for (int i = ret.Count - 1; i >= 0; --i)
                    {
                        if (ret[i].IsCompleted)
                        {
                            // EndInvoke returns that call's list, or rethrows an exception that
                            // escaped SingleBroadcast.
                            devices.AddRange(caller[i].EndInvoke(ret[i]));
                            ret.RemoveAt(i);
                            caller.RemoveAt(i);
                        }
                    }

                    // Waits 100 ms between polls; the loop ends only when every started call has
                    // completed.
                    Thread.Sleep(100);                   
                };
            }
            else
            {
                // Parsing the address's own text yields an equal IPAddress, so this is one
                // broadcast straight to the caller's address.
                devices.AddRange(SingleBroadcast(IPAddress.Parse(broadcastAddress.ToString()), port, tcpServerPort, timeout));
            }

            return new ReadOnlyCollection<DeviceInfo>(devices);
        }

        /// <summary>
        /// Parses info from an encoded message
        /// </summary>
        /// <param name="param">An array containing encoded LXI-device info</param>
        /// <param name="session">Information about the connection session</param>
        /// <returns>Instance of a parsed description info</returns>
        static private LxiInfo ParseParam(object[] param, TcpClient session)
        {
            LxiInfo info = new LxiInfo();

            // len is 2 because each quoted token loses one leading and one trailing character.
            int len = 2;
            // Elements 1 to 4 must be boxed Int32 values; a wrong type or a too-short array ends
            // up as ClientBridgeException(131072).
            try
            {
                info.CardsCount = (Int32)param[1];
                info.OpenedCardsCount = (Int32)param[2];
                info.ClientsCount = (Int32)param[3];
                info.RpcPort = (Int32)param[4];
            }
            catch (Exception)
            {
                throw new ClientBridgeException(131072);
            }

            info.Host = ((IPEndPoint)(session.Client.RemoteEndPoint)).Address.ToString();

            // The string at index 5 is split on commas, and a token's position decides its field:
            // model, serial number, name, class, version, firmware, description. Tokens after the
            // seventh are ignored.
            String[] tokens = param[5].ToString().Split(',');

            for (int i = 0; i < tokens.Length; i++)
            {
                // A token under three characters, such as an empty pair of quotes, is skipped and
                // its field keeps its default.
                if (tokens[i].Length < 3)
                {
                    continue;
                }
                //Strings got from the wire with quotes around them -- we have to cut them off
                switch (i)
                {
                    case 0:
                        // A four-character token made of two letters in quotes gives Substring(1,
                        // 2), the two inner letters.
                        info.Model = tokens[i].Substring(1, tokens[i].Length - len);
                        break;

                    case 1:
                        info.SerialNumber = tokens[i].Substring(1, tokens[i].Length - len);
                        break;

                    case 2:
                        info.Name = tokens[i].Substring(1, tokens[i].Length - len);
                        break;

                    case 3:
                        try
                        {
                            // Only the character after the opening quote is used, parsed
                            // case-insensitively as an LxiClass name; a value that Enum.Parse
                            // rejects falls back to LxiClass.C.
                            info.Class = (LxiClass)Enum.Parse(typeof(LxiClass), tokens[i].Substring(1, 1), true);
                        }
                        catch (ArgumentException)
                        {
                            info.Class = LxiClass.C;
                        }
                        break;

                    case 4:
                        info.Version = tokens[i].Substring(1, tokens[i].Length - len);
                        break;

                    case 5:
                        info.Firmware = tokens[i].Substring(1, tokens[i].Length - len);
                        break;
                    case 6:
                        info.Description = tokens[i].Substring(1, tokens[i].Length - len);
                        break;
                }
            }
            return info;
        }

        #endregion

        #region Public
            /// <summary>Event for discovery exceptions</summary>
            public event EventHandler<ExceptionEventArgs> DiscoveryException;
        /// <summary>Connects directly to a device and reads its description</summary>
        /// <param name="hostName">Host name or address of the device</param>
        /// <param name="port">TCP-port to connect to</param>
        /// <param name="timeout">Time to wait for the connection and the reply. Milliseconds</param>
        /// <returns>The description of the found device</returns>
        /// <exception cref="System.Net.Sockets.SocketException"></exception>
        /// <exception cref="System.ObjectDisposedException"></exception>
        /// <exception cref="System.InvalidCastException"></exception>
        /// <exception cref="System.IO.IOException"></exception>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        /// <exception cref="System.OutOfMemoryException"></exception>
        public DeviceInfo DirectEcho(string hostName, int port, int timeout)
        {
            DeviceInfo device = null;
            TcpClient session = null;
            LxiStream network = null;

            try
            {
                session = new TcpClient();
                // The connect is started asynchronously so that the wait for it can be bounded by
                // timeout.
                IAsyncResult ar = session.BeginConnect(hostName, port, null, session);

                // On a timeout the pending connect is abandoned and the finally block closes the
                // client.
                if (!ar.AsyncWaitHandle.WaitOne(TimeSpan.FromMilliseconds(timeout)))
                {
                    throw new ClientBridgeException(131081);
                }

                // The wait handle also signals when a connect fails, so Connected is checked
                // before EndConnect.
                if (!session.Connected)
                {
                    throw new ClientBridgeException(131082);
                }

                session.EndConnect(ar);

                // Nothing is written to the device; its description is read as soon as the
                // connection is open.
                network = new LxiStream(session.Client, null);
                network.ReadTimeout = timeout;
                object[] param = network.ReceiveMessage(new[] { typeof(Int32), typeof(Int32), typeof(Int32), typeof(Int32), typeof(String) });
                var info = ParseParam(param, session);

                device = new DeviceInfo(info.Host, info.Class, info.Model, info.Name, info.SerialNumber, info.Description, info.Version, info.Firmware,
                                            info.RpcPort, port, info.CardsCount, info.ClientsCount, info.OpenedCardsCount);
            }
            finally
            {
                if (network != null)
                {
                    network.Close();
                    network = null;
                }

                if (session != null)
                {
                    session.Close();
                    session = null;
                }
            }

            // device is non-null on every normal return; failures leave as exceptions.
            return device;
        }

        /// <summary>Performs UDP-broadcasting and TCP server prepared to accept replies</summary>
        /// <param name="port">UDP-port to broadcast to</param>
        /// <param name="tcpServerPort">TCP-port to receive replies on</param>
        /// <param name="timeout">Time to listen for answers. Milliseconds</param>
        /// <returns>A collection of found devices</returns>
        public ReadOnlyCollection<DeviceInfo> BroadcastEcho(Int32 port, int tcpServerPort, int timeout)
        {
            // IPAddress.Broadcast selects the per-interface path in BroadcastMessage.
            return BroadcastMessage(IPAddress.Broadcast, port, tcpServerPort, timeout);
        }

        /// <summary>Performs UDP-broadcasting and TCP server prepared to accept replies</summary>
        /// <param name="port">UDP-port to broadcast to</param>
        /// <param name="broadcastAddress">Network to broadcast to</param>
        /// <param name="timeout">Time to listen for answers. Milliseconds</param>
        /// <param name="tcpServerPort">TCP-port to receive replies on</param>
        /// <returns>A collection of found devices</returns>
        public ReadOnlyCollection<DeviceInfo> BroadcastEcho(string broadcastAddress, Int32 port, int tcpServerPort, int timeout)
        {
            return BroadcastMessage(IPAddress.Parse(broadcastAddress), port, tcpServerPort, timeout);
        }

        /// <summary>
        /// Please, use BroadcastEcho instead. This stuff is for testing purposes only
        /// </summary>
        /// <param name="group">Multicast group address to send a message to</param>
        /// <param name="port">Port number to send a message on</param>
        /// <param name="tcpServerPort">Port number to listen for replies on</param>
        /// <param name="timeout">Time to wait for replies. In milliseconds</param>
        /// <param name="timeToLive">Multicast time-to-live of the sent message</param>
        /// <returns>A collection of found devices</returns>
        [Obsolete("use BroadcastEcho instead, this is only for testing purposes")]
        public ReadOnlyCollection<DeviceInfo> MulticastEcho(string group, Int32 port, int tcpServerPort, int timeout, int timeToLive)
        {
            List<DeviceInfo> devices = new List<DeviceInfo>();

            byte[] data = null;
            DeviceInfo device = null;

            TcpListener replyListener = new TcpListener(IPAddress.Any, tcpServerPort);
            TcpClient client = null;
            LxiStream  network = null;
            Socket broadcastSender = null;
            long stopTime = timeout * TimeSpan.TicksPerMillisecond;

            IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(group), port);

            lock (this)
            {
                try
                {
                    replyListener.Start();                   
                    broadcastSender = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    // Sets how many router hops the multicast datagram may cross.
                    broadcastSender.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, timeToLive);
                    // Connecting the UDP socket fixes the group endpoint as the destination for
                    // Send.
                    broadcastSender.Connect(endpoint);

                    // The 50-byte datagram carries the ASCII text PIC at offset 0, ECHO at offset
                    // 4 and the listener's 4-byte port at offset 41; all other bytes stay zero.
                    data = new byte[50];
                    Encoding.ASCII.GetBytes("PIC").CopyTo(data, 0);
                    Encoding.ASCII.GetBytes("ECHO").CopyTo(data, 4);
                    BitConverter.GetBytes(((IPEndPoint)replyListener.LocalEndpoint).Port).CopyTo(data, 41);

                    if (broadcastSender.Send(data, data.Length, SocketFlags.None) != data.Length)
                    {
                        throw new ClientBridgeException(131073);
                    }

                    stopTime += System.DateTime.Now.Ticks;

                    while (true)
                    {
                        if (replyListener.Pending())
                        {
                            // Unlike SingleBroadcast, there is no catch here: a bad reply ends the
                            // scan and its exception leaves the method after cleanup, and
                            // duplicate devices are not filtered out.
                            try
                            {
                                client = replyListener.AcceptTcpClient();
                                data = new byte[1024]; 
                                
                                network = new LxiStream(client.Client, null);
                                network.ReadTimeout = timeout;

                                object[] param = network.ReceiveMessage(new[] { typeof(Int32), typeof(Int32),  
                                                                                typeof(Int32), typeof(Int32), typeof(String) });

                                LxiInfo info = ParseParam(param, client);
                                device = new DeviceInfo(info.Host, info.Class, info.Model, info.Name, info.SerialNumber, info.Description,
                                                         info.Version, info.Firmware,info.RpcPort, port, info.CardsCount, info.ClientsCount, info.OpenedCardsCount);

                                devices.Add(device);
                            }
                            finally
                            {
                                if (network != null)
                                {
                                    network.Close();
                                    network = null;
                                }

                                if (client != null)
                                {
                                    client.Close();
                                    client = null;
                                }
                            }
                        }
                        else if (System.DateTime.Now.Ticks > stopTime)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    if (replyListener != null)
                    {
                        replyListener.Stop();
                        replyListener = null;
                    }
                    
                    if (broadcastSender != null)
                    {
                        broadcastSender.Close();
                        broadcastSender = null;
                    }
                }
            }
            return new ReadOnlyCollection<DeviceInfo>(devices);
        }





        /// <summary>
        /// Finds devices through VXI-11 discovery, then calls DirectEcho on each returned string
        /// with tcpServerPort and echoTimeout; an entry whose echo throws or returns null is left
        /// out.
        /// </summary>
        public ReadOnlyCollection<DeviceInfo> BroadcastMessage(bool lockDevice, int lockTimeout,
                                                               int ioTimeout, int retryTimeout,
                                                               int communicationTimeout, int mode,
                                                               int tcpServerPort,
                                                               int echoTimeout)
        {
            DiscoveryParameters parameters = new DiscoveryParameters(lockDevice, lockTimeout, ioTimeout,
                                                                     retryTimeout, communicationTimeout, mode);

            // The returned strings are passed unchanged to DirectEcho as host names.
            IList<string> urls = Vxi11Discovery.Vxi11NetworkDiscovery("AllCards", parameters);
            List<DeviceInfo> evgs = new List<DeviceInfo>();

            // A null or empty result gives an empty collection.
            if ((urls != null) && (urls.Count > 0))
            {
                foreach(string url in urls)
                {
                    try
                    {
                        DeviceInfo evg = this.DirectEcho(url, tcpServerPort, echoTimeout);

                        if (evg != null)
                        {
                            evgs.Add(evg);
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }

            return evgs.AsReadOnly();
        }
        #endregion
    }
}
