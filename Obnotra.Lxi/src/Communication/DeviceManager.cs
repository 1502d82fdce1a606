/*
 * Opens and tracks a client session to an instrument named by a resource string. The instrument is
 * either a PXI address that needs no socket, or a TCP/IP host reached over an RPC port.
 * Constructors and the Connect overloads store the echo and RPC ports and then call
 * Connect2Device. Connect2Device parses the resource into the shared data dictionary and sets the
 * PXI/LXI flag; for LXI, Connect2Lxi opens the TcpClient and wraps it in an LxiStream. Most public
 * members lock on the instance, and Disconnect resets the parsed and connection state so the
 * object can connect again. An optional background watcher polls the socket and raises
 * ConnectionLost, then Disconnect, when the link drops.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Threading;
using System.Net.NetworkInformation;

using Lxi.Vxi11Discovery;
using Obnotra.Lxi.Communication.Filters;

namespace Obnotra.Lxi.Communication
{
    /// <summary>
    /// Derives from MarshalByRefObject so it can be used by reference across application domains,
    /// and implements the deserialization callback so a copied instance reopens its socket.
    /// </summary>
    public class DeviceManager : MarshalByRefObject, IDeserializationCallback, IDisposable
    {
        /// <summary>
        /// Wraps the exception and raises LoadCardsException only when a handler is attached; with
        /// no subscriber nothing happens.
        /// </summary>
        protected virtual void OnLoadCardsException(Exception exception)
        {
            ExceptionEventArgs exceptionEventArgs = new ExceptionEventArgs(exception);
            if (LoadCardsException != null)
            {
                LoadCardsException(this, exceptionEventArgs);
            }
        }

        /// <summary>
        /// Exposes the backing list itself, so derived classes that add or replace cards change
        /// what Cards, OpenedCards and CardsCount report.
        /// </summary>
        protected System.Collections.Generic.List<ICard> CardList
        {
            get
            {
                return cardList;
            }
            set
            {
                cardList = value;
            }
        }

        /// <summary>
        /// Returns the live dictionary filled by Connect2Device: strings under bus, device,
        /// interface, host and instrument, and an int under board. Disconnect clears it.
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, object> Data
        {
            get
            {
                return data;
            }
        }

        /// <summary>
        /// Three outcomes from the tri-state flag. Null (not connected, or after Disconnect) gives
        /// false, and PXI gives true without any socket. LXI reports the socket's Connected value,
        /// which reflects the last I/O rather than a live probe.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                lock (this)
                {
                    if (isDevicePxi != null)
                    {
                        if (isDevicePxi.Value)
                        {
                            return true;
                        }
                        if (session != null && session.Client != null)
                        {
                            return session.Client.Connected;
                        }
                        return false;
                    }
                }
                return false;
            }
        }

        public bool IsDisposed
        {
            get
            {
                return disposed;
            }
        }

        /// <summary>
        /// Set only when a nonzero board number forces a local bind in Connect2Lxi; otherwise it
        /// keeps its previous value or null.
        /// </summary>
        public IPHostEntry LocalHostInfo { get; internal set; }

        /// <summary>
        /// Asks the discovery service on the echo port (9999 unless one was given) for the device's
        /// RPC port. Any failure, including one within readTimeout, falls back to 1024.
        /// </summary>
        private int GetRpcPortFromEchoPort()
        {
            int result = 1024;
            try
            {
                result = discovery.DirectEcho((string)data["host"], echoPort.GetValueOrDefault(9999), readTimeout).RpcPort;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Parses the resource and connects. It refuses to run while the PXI/LXI flag has a value,
        /// so a caller must Disconnect before connecting again.
        /// </summary>
        private void Connect2Device(string resource)
        {
            Regex regex = null;
            string text = null;
            if (isDevicePxi != null)
            {
                throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_ALREADYCONNECTED);
            }
            // A null or empty resource is taken as a local PXI device, and no network connection
            // is made.
            if (!string.IsNullOrEmpty(resource))
            {
                // Accepts bus::device or interface::bus-device forms. PXI2::15 gives bus 2 and
                // device 15, while PXI0::3-5::INSTR fails the first form and gives interface 0,
                // bus 3 and device 5. Only non-empty groups are stored.
                regex = new Regex("^PXI(((?<bus>\\d*)::(?<device>\\d+))|((?<interface>\\d*)::(?<bus>\\d*)-(?<device>\\d+)))(::INSTR)?$", RegexOptions.IgnoreCase);
                if (regex.IsMatch(resource))
                {
                    Match match = regex.Match(resource);
                    if (!string.IsNullOrEmpty(text = match.Groups["bus"].Value))
                    {
                        data.Add("bus", text);
                    }
                    if (!string.IsNullOrEmpty(text = match.Groups["device"].Value))
                    {
                        data.Add("device", text);
                    }
                    if (!string.IsNullOrEmpty(text = match.Groups["interface"].Value))
                    {
                        data.Add("interface", text);
                    }
                    isDevicePxi = true;
                }
                else
                {
                    // The host may hold only word characters and dots, and the optional suffix is
                    // bNdM, N.M or instN. For TCPIP1::scope1::b2d3 this stores board 1, host
                    // scope1, bus 2 and device 3.
                    regex = new Regex("^TCPIP(?<board>\\d*)::(?<host>[\\w.]+)((::b(?<bus>\\d+)d(?<device>\\d+))?|(::(?<bus>\\d+).(?<device>\\d+))?|(::(?:inst(?<instrument>\\d+)))?)(::INSTR)?$", RegexOptions.IgnoreCase);
                    if (regex.IsMatch(resource))
                    {
                        Match match2 = regex.Match(resource);
                        if (!string.IsNullOrEmpty(text = match2.Groups["board"].Value))
                        {
                            int num;
                            // The group holds only digits, so TryParse fails only when the number
                            // overflows an int; that is reported as an invalid board. Board is the
                            // one key stored as an int.
                            if (int.TryParse(text, out num))
                            {
                                if (num < 0)
                                {
                                    throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_INVALIDBOARD);
                                }
                                data.Add("board", num);
                            }
                            else
                            {
                                throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_INVALIDBOARD);
                            }
                        }
                        if (!string.IsNullOrEmpty(text = match2.Groups["host"].Value))
                        {
                            data.Add("host", text);
                        }
                        if (!string.IsNullOrEmpty(text = match2.Groups["bus"].Value))
                        {
                            data.Add("bus", text);
                        }
                        if (!string.IsNullOrEmpty(text = match2.Groups["device"].Value))
                        {
                            data.Add("device", text);
                        }
                        if (!string.IsNullOrEmpty(text = match2.Groups["instrument"].Value))
                        {
                            data.Add("instrument", text);
                        }
                        isDevicePxi = false;
                    }
                    else
                    {
                        // Anything that is neither a PXI nor a TCPIP resource string, such as a
                        // bare host name or one with a hyphen, is used whole as the host.
                        data.Add("host", resource);
                        isDevicePxi = false;
                    }
                }
            }
            else
            {
                isDevicePxi = true;
            }
            // The flag is already set at this point, so the handler must clear it again.
            // Disconnect then wipes data, so a retry does not throw on duplicate keys in data.Add.
            try
            {
                if (!isDevicePxi.Value)
                {
                    Connect2Lxi();
                }
            }
            catch (Exception exp)
            {
                isDevicePxi = default(bool?);
                Disconnect();
                // ClientBridgeException errors pass through unchanged; anything else, such as a
                // socket or DNS error, is wrapped in a ClientBridgeException built from the
                // original.
                if (exp is ClientBridgeException)
                {
                    throw exp;
                }
                else
                {
                    throw new ClientBridgeException("Unexpected exception", exp);
                }
            }
        }

        /// <summary>
        /// Opens the TCP session to data["host"] within ConnectionTimeout, then layers an LxiStream
        /// on the socket and may start the watcher. Connect2Device stores a host for every non-PXI
        /// resource before calling this.
        /// </summary>
        private void Connect2Lxi()
        {
            // A nonzero board picks the local IPv4 address to connect from, counted from 1 in the
            // order DNS lists the local host's IPv4 addresses. Board 0, or no board, lets the
            // system choose.
            if (data.ContainsKey("board") && (int)data["board"] != 0)
            {
                LocalHostInfo = Dns.GetHostEntry(string.Empty);
                List<IPAddress> list = new List<IPAddress>();
                IPAddress[] addressList = LocalHostInfo.AddressList;
                foreach (IPAddress ipaddress in addressList)
                {
                    if (ipaddress.AddressFamily == AddressFamily.InterNetwork)
                    {
                        list.Add(ipaddress);
                    }
                }
                // Example: board 2 with three local IPv4 addresses binds to list[1], while board 4
                // with three addresses is rejected.
                if (list.Count < (int)data["board"])
                {
                    throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_INVALIDBOARD);
                }
                // Local port 0 lets the system pick an ephemeral port while pinning the interface
                // address.
                session = new TcpClient(new IPEndPoint(list[(int)data["board"] - 1], 0));
                // A caller-supplied RPC port is used directly; otherwise the device is first asked
                // over the echo port, which adds a round trip before the connect.
                IAsyncResult asyncResult = session.BeginConnect((string)data["host"], rpcPort.HasValue ? rpcPort.Value : GetRpcPortFromEchoPort(), null, session);
                // Waits at most ConnectionTimeout milliseconds (5000 by default). On timeout the
                // exception reaches the handler in Connect2Device, which disconnects and closes
                // the session.
                if (!asyncResult.AsyncWaitHandle.WaitOne(TimeSpan.FromMilliseconds((double)ConnectionTimeout)))
                {
                    throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_CONNECTIONTIMEOUT);
                }
                // A completed wait can still mean a refused connection, so Connected is checked
                // before EndConnect.
                if (!session.Connected)
                {
                    throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_CONNECTIONFAILED);
                }
                session.EndConnect(asyncResult);
            }
            else
            {
                // Same sequence as above, without binding a local address.
                session = new TcpClient();
                IAsyncResult asyncResult2 = session.BeginConnect((string)data["host"], rpcPort.HasValue ? rpcPort.Value : GetRpcPortFromEchoPort(), null, session);
                if (!asyncResult2.AsyncWaitHandle.WaitOne(TimeSpan.FromMilliseconds((double)ConnectionTimeout)))
                {
                    throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_CONNECTIONTIMEOUT);
                }
                if (!session.Connected)
                {
                    throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_CONNECTIONFAILED);
                }
                session.EndConnect(asyncResult2);
            }
            // The stream takes the current timeouts. The constructor's -1 values pass through
            // unchanged until a caller sets positive ones.
            ls = new LxiStream(session.Client, this);
            ls.ReadTimeout = readTimeout;
            ls.WriteTimeout = writeTimeout;
            // The static switch is read only here, so changing it affects only later connections.
            // m_Watcher is null after Disconnect, so each new connection starts its own watcher.
            if (EnableConnectionLostDetection && m_Watcher == null)
            {
                m_Watcher = new BackgroundWorker();
                m_Watcher.DoWork += new DoWorkEventHandler(Watcher_DoWork);
                m_Watcher.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Watcher_RunWorkerCompleted);
                m_Watcher.WorkerSupportsCancellation = true;
                // Session and period travel in the argument array, so the worker keeps the session
                // it was started for even after the field changes.
                m_Watcher.RunWorkerAsync(new object[]
                {
                    session,
                    ConnectionLostDetectionPeriod
                });
            }
        }

        /// <summary>
        /// Loops on a pool thread: it sleeps one period, honours cancellation, then finds the
        /// session in the system's active TCP table by local and remote port. The loop ends without
        /// setting Cancel when the entry vanishes, when the state turns to a closing one, or when
        /// the probe on an established link throws IOException.
        /// </summary>
        private void Watcher_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker backgroundWorker = sender as BackgroundWorker;
            TcpClient tcpClient = ((object[])e.Argument)[0] as TcpClient;
            int num = Convert.ToInt32(((object[])e.Argument)[1]);

            bool flag = true;
            while (flag)
            {
                Thread.Sleep(num);
                if (backgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                TcpConnectionInformation[] activeTcpConnections = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections();
                TcpConnectionInformation tcpConnectionInformation = null;
                foreach (TcpConnectionInformation tcpConnectionInformation2 in activeTcpConnections)
                {
                    // The Client null check covers a session already closed by Disconnect; with no
                    // match, the entry counts as gone.
                    if (tcpClient.Client != null && tcpConnectionInformation2.LocalEndPoint.Port == (tcpClient.Client.LocalEndPoint as IPEndPoint).Port && tcpConnectionInformation2.RemoteEndPoint.Port == (tcpClient.Client.RemoteEndPoint as IPEndPoint).Port)
                    {
                        tcpConnectionInformation = tcpConnectionInformation2;
                        break;
                    }
                }
                if (tcpConnectionInformation == null)
                {
                    break;
                }
                switch (tcpConnectionInformation.State)
                {
                    case TcpState.Established:
                        try
                        {
                            // A request over the same session acts as a liveness probe. Only
                            // IOException ends watching here; any other exception leaves DoWork
                            // and completes the worker with an error.
                            LxiManagement.GetCountCardType(CardType.StandardCard);
                            continue;
                        }
                        catch (System.IO.IOException) 
                        {
                            flag = false;
                            continue;
                        }
                    // Closing states fall out of the switch to flag = false. Any other state, such
                    // as SynSent or TimeWait, keeps polling.
                    case TcpState.FinWait1:
                    case TcpState.FinWait2:
                    case TcpState.CloseWait:
                    case TcpState.Closing:
                    case TcpState.LastAck:
                        break;
                    default:
                        continue;
                }
                flag = false;
            }
        }

        /// <summary>
        /// Cancellation comes only from Disconnect, and after Disconnect IsConnected is false. So
        /// only an unexpected end of the loop raises ConnectionLost, and Disconnect then raises
        /// Disconnected.
        /// </summary>
        private void Watcher_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled && IsConnected)
            {
                FireConnectionLostEvent();
                Disconnect();
            }
        }

        /// <summary>
        /// Sets defaults without connecting: -1 read and write timeouts, a 5000 ms connect timeout
        /// and no echo or RPC port, so defaults or discovery apply later. The resource starts
        /// empty, which Connect would treat as PXI.
        /// </summary>
        public DeviceManager()
        {
            discovery = new LxiDiscovery();
            readTimeout = -1;
            writeTimeout = -1;
            connectionTimeout = 5000;
            echoPort = default(int?);
            rpcPort = default(int?);
            resource = string.Empty;
            cardList = new List<ICard>();
            data = new Dictionary<string, object>();
            management = new LxiDeviceManagement(this);
        }

        /// <summary>
        /// The finalizer passes false, so Disconnect, its events and the closing of cards never run
        /// on the finalizer thread.
        /// </summary>
        ~DeviceManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// Connects at once, so a bad resource or an unreachable host throws from the constructor.
        /// </summary>
        public DeviceManager(string resource) : this()
        {
            this.resource = resource;
            Connect2Device(resource);
        }

        /// <summary>
        /// With connect false, the resource is only stored for a later parameterless Connect().
        /// </summary>
        public DeviceManager(string resource, bool connect) : this()
        {
            this.resource = resource;
            if (connect)
            {
                Connect2Device(resource);
            }
        }

        /// <summary>
        /// Fixes the echo port; the RPC port is still discovered through it.
        /// </summary>
        public DeviceManager(string resource, int echoPort) : this()
        {
            this.echoPort = echoPort;
            this.resource = resource;
            Connect2Device(resource);
        }

        public DeviceManager(string resource, int echoPort, bool connect) : this()
        {
            this.echoPort = echoPort;
            this.resource = resource;
            if (connect)
            {
                Connect2Device(resource);
            }
        }

        /// <summary>
        /// Both ports are fixed, so connecting skips the echo query.
        /// </summary>
        public DeviceManager(string resource, int echoPort, int rpcPort) : this()
        {
            this.echoPort = echoPort;
            this.rpcPort = rpcPort;
            this.resource = resource;
            Connect2Device(resource);
        }

        public DeviceManager(string resource, int echoPort, int rpcPort, bool connect) : this()
        {
            this.echoPort = echoPort;
            this.rpcPort = rpcPort;
            this.resource = resource;
            if (connect)
            {
                Connect2Device(resource);
            }
        }

        /// <summary>
        /// Takes the host and ports from a discovery result; the host string goes through the same
        /// resource parsing.
        /// </summary>
        public DeviceManager(DeviceInfo devInfo) : this()
        {
            if (devInfo == null)
            {
                throw new ArgumentNullException("devInfo");
            }
            echoPort = devInfo.EchoPort;
            rpcPort = devInfo.RpcPort;
            resource = devInfo.Host;
            Connect2Device(devInfo.Host);
        }

        public DeviceManager(DeviceInfo devInfo, bool connect) : this()
        {
            if (devInfo == null)
            {
                throw new ArgumentNullException("devInfo");
            }
            echoPort = devInfo.EchoPort;
            rpcPort = devInfo.RpcPort;
            resource = devInfo.Host;
            if (connect)
            {
                Connect2Device(devInfo.Host);
            }
        }

        /// <summary>
        /// PXI devices get an empty placeholder. Otherwise each read queries the device over the
        /// echo port while holding the instance lock, so other locking members wait for it.
        /// </summary>
        public DeviceInfo Information
        {
            get
            {
                DeviceInfo result;
                lock (this)
                {
                    if (IsPxiDevice())
                    {
                        result = new DeviceInfo(string.Empty, LxiClass.None, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0);
                    }
                    else
                    {
                        result = discovery.DirectEcho((string)data["host"], echoPort.GetValueOrDefault(9999), readTimeout);
                    }
                }
                return result;
            }
        }

        public bool Connected
        {
            get
            {
                return IsConnected;
            }
        }

        /// <summary>
        /// Reconnects with the stored resource. After Disconnect that resource is empty, so this
        /// then sets up a PXI session.
        /// </summary>
        public virtual void Connect()
        {
            lock (this)
            {
                Connect2Device(resource);
            }
        }

        /// <summary>
        /// Passes the host and ports to the three-argument overload; taking the instance lock again
        /// on the same thread is allowed.
        /// </summary>
        public virtual void Connect(DeviceInfo devInfo)
        {
            lock (this)
            {
                if (devInfo == null)
                {
                    throw new ArgumentNullException("devInfo");
                }
                Connect(devInfo.Host, devInfo.EchoPort, devInfo.RpcPort);
            }
        }

        public virtual void Connect(string resource)
        {
            lock (this)
            {
                Connect2Device(resource);
            }
        }

        /// <summary>
        /// The port is stored before connecting and is used by later connects until Disconnect
        /// clears it.
        /// </summary>
        public virtual void Connect(string resource, int echoPort)
        {
            lock (this)
            {
                this.echoPort = echoPort;
                Connect2Device(resource);
            }
        }

        public virtual void Connect(string resource, int echoPort, int rpcPort)
        {
            lock (this)
            {
                this.echoPort = echoPort;
                this.rpcPort = rpcPort;
                Connect2Device(resource);
            }
        }

        /// <summary>
        /// Also closes the device's open cards.
        /// </summary>
        public virtual void Disconnect()
        {
            lock (this)
            {
                Disconnect(true);
            }
        }

        /// <summary>
        /// Order matters. Cancelling the watcher first, and the flag turning null below, keeps this
        /// deliberate close from being reported as ConnectionLost. Cards are closed while the link
        /// still works, then the stream and TcpClient are closed, and finally the parsed state is
        /// reset.
        /// </summary>
        public virtual void Disconnect(bool closeCards)
        {
            lock (this)
            {
                if (m_Watcher != null)
                {
                    if (m_Watcher.WorkerSupportsCancellation)
                    {
                        m_Watcher.CancelAsync();
                    }
                    m_Watcher = null;
                }
                if (IsConnected && closeCards && OpenedCards != null)
                {
                    // An exception from one card is ignored, so the remaining cards still close
                    // and the socket is still released.
                    foreach (Card card in OpenedCards)
                    {
                        try
                        {
                            card.Close();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                if (session != null)
                {
                    if (ls != null)
                    {
                        ls.Close();
                    }
                    session.Close();
                }
                // Clearing the flag and data lets Connect2Device run again. Resource and ports are
                // cleared too, so a later Connect() without arguments has none to reuse.
                isDevicePxi = default(bool?);
                locked = false;
                cardList.Clear();
                data.Clear();
                resource = string.Empty;
                echoPort = default(int?);
                rpcPort = default(int?);
                // Raised on every call, even when nothing was connected, while the instance lock
                // is still held.
                if (Disconnected != null)
                {
                    Disconnected(this, EventArgs.Empty);
                }
            }
        }

        [Obsolete("Use LxiManagement.GetServerBridgeVersion() instead.")]
        public string ServerBridgeVersion
        {
            get
            {
                return management.ServerBridgeVersion;
            }
        }

        [Obsolete("Use LxiManagement.GetCountCardType() instead.")]
        public int GetCountCardType(CardType cardType)
        {
            return management.GetCountCardType(cardType);
        }

        /// <summary>
        /// The getter returns -1 until a value is set. The setter accepts only positive
        /// milliseconds and also applies them to an open stream.
        /// </summary>
        public int ReadTimeout
        {
            get
            {
                int result;
                lock (this)
                {
                    result = readTimeout;
                }
                return result;
            }
            set
            {
                lock (this)
                {
                    if (value <= 0)
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    readTimeout = value;
                    if (ls != null)
                    {
                        ls.ReadTimeout = value;
                    }
                }
            }
        }

        /// <summary>
        /// Read only by Connect2Lxi, so a change applies to the next connect.
        /// </summary>
        public int ConnectionTimeout
        {
            get
            {
                int result;
                lock (this)
                {
                    result = connectionTimeout;
                }
                return result;
            }
            set
            {
                lock (this)
                {
                    if (value <= 0)
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    connectionTimeout = value;
                }
            }
        }

        /// <summary>
        /// Like ReadTimeout, a positive value is also pushed into an open stream.
        /// </summary>
        public int WriteTimeout
        {
            get
            {
                int result;
                lock (this)
                {
                    result = writeTimeout;
                }
                return result;
            }
            set
            {
                lock (this)
                {
                    if (value <= 0)
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    writeTimeout = value;
                    if (ls != null)
                    {
                        ls.WriteTimeout = value;
                    }
                }
            }
        }

        /// <summary>
        /// Null until an LXI connection is made; Lock and Unlock send their request and read the
        /// reply through it.
        /// </summary>
        protected internal LxiStream Stream
        {
            get
            {
                LxiStream result;
                lock (this)
                {
                    result = ls;
                }
                return result;
            }
        }

        /// <summary>
        /// Returns false both for LXI and when not connected; IsConnected tells these apart.
        /// </summary>
        public bool IsPxiDevice()
        {
            lock (this)
            {
                if (isDevicePxi != null)
                {
                    return isDevicePxi.Value;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a snapshot copy. Each element is cast to Card, so an ICard that is not a Card
        /// throws InvalidCastException here.
        /// </summary>
        public ReadOnlyCollection<Card> Cards
        {
            get
            {
                ReadOnlyCollection<Card> result;
                lock (this)
                {
                    result = new ReadOnlyCollection<Card>(cardList.ConvertAll(card => (Card)card));
                }
                return result;
            }
        }

        /// <summary>
        /// Builds a fresh list of the cards whose IsOpen is true; Disconnect closes exactly these.
        /// </summary>
        public ReadOnlyCollection<Card> OpenedCards
        {
            get
            {
                List<Card> list = new List<Card>();
                foreach (Card card in cardList)
                {
                    if (card.IsOpen())
                    {
                        list.Add(card);
                    }
                }
                return new ReadOnlyCollection<Card>(list);
            }
        }

        public virtual Card this[int index]
        {
            get
            {
                lock (this)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the LxiStream as a filter only for a connected LXI session; PXI and disconnected
        /// managers get null.
        /// </summary>
        public IFilter CommunicationFilter
        {
            get
            {
                lock (this)
                {
                    if (Connected && !IsPxiDevice())
                    {
                        return ls;
                    }
                }
                return null;
            }
        }

        public int CardsCount
        {
            get
            {
                return cardList.Count;
            }
        }

        /// <summary>
        /// Socket, stream and watcher are not serialized, so the connection is reopened from the
        /// serialized data and ports. A lock held before serialization is then requested again with
        /// a 10000 ms timeout; if that request fails, the flag is cleared instead of throwing.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            if (!IsPxiDevice())
            {
                Connect2Lxi();
            }
            if (locked)
            {
                try
                {
                    Lock(10000);
                    return;
                }
                catch (ClientBridgeException)
                {
                    locked = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Finalization is suppressed because Dispose(true) has already released the stream.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs its body once; later calls do nothing. It disconnects only on the explicit path and
        /// only when connected, and on both paths it disposes the stream and drops the stream and
        /// TcpClient references.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing && Connected)
                {
                    Disconnect();
                }
                if (ls != null)
                {
                    ls.Dispose();
                }
                ls = null;
                session = null;
                disposed = true;
            }
        }

        /// <summary>
        /// Works only on a connected LXI session. It sends a request carrying the timeout and
        /// expects a one-element reply before marking the lock as held. A PXI manager gets the
        /// requires-LXI error and an unconnected one gets the not-connected error.
        /// </summary>
        public virtual void Lock(int timeout)
        {
            lock (this)
            {
                if (isDevicePxi != null && isDevicePxi == false)
                {
                    Stream.SendMessage(new object[]
                    {
                        983044,
                        timeout
                    });
                    object[] array = Stream.ReceiveMessage(null);
                    if (array == null || array.Length != 1)
                    {
                        throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_RECEIVEFAILED);
                    }
                    locked = true;
                }
                else
                {
                    if (isDevicePxi != null && isDevicePxi == true)
                    {
                        throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_REQUIRESLXIDEVICE);
                    }
                    throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_SESSIONNOTCONNECTED);
                }
            }
        }

        /// <summary>
        /// Mirrors Lock without a timeout argument, and clears the held flag only after the device
        /// replies with one element.
        /// </summary>
        public virtual void Unlock()
        {
            lock (this)
            {
                if (isDevicePxi != null && isDevicePxi == false)
                {
                    Stream.SendMessage(new object[]
                    {
                        983045
                    });
                    object[] array = Stream.ReceiveMessage(null);
                    if (array == null || array.Length != 1)
                    {
                        throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_RECEIVEFAILED);
                    }
                    locked = false;
                }
                else
                {
                    if (isDevicePxi != null && isDevicePxi == true)
                    {
                        throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_REQUIRESLXIDEVICE);
                    }
                    throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_SESSIONNOTCONNECTED);
                }
            }
        }

        /// <summary>
        /// Reports a local record only, set by Lock and cleared by Unlock, Disconnect or a failed
        /// re-lock after deserialization; the device is not queried.
        /// </summary>
        public bool HasLock
        {
            get
            {
                bool result;
                lock (this)
                {
                    result = locked;
                }
                return result;
            }
        }

        /// <summary>
        /// Refused for PXI devices, but also returned while no session exists.
        /// </summary>
        public LxiDeviceManagement LxiManagement
        {
            get
            {
                LxiDeviceManagement result;
                lock (this)
                {
                    if (isDevicePxi != null && isDevicePxi == true)
                    {
                        throw new ClientBridgeException(ipcs_ClientBridgeSeverityType.CBRG_E_REQUIRESLXIDEVICE);
                    }
                    result = management;
                }
                return result;
            }
        }

        /// <summary>
        /// Called by the watcher's completion handler just before the manager disconnects.
        /// </summary>
        internal void FireConnectionLostEvent()
        {
            if (ConnectionLost != null)
            {
                ConnectionLost(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reports the host while connected; otherwise it returns a fixed resource text.
        /// </summary>
        public override string ToString()
        {
            if (Connected)
            {
                return string.Format(CultureInfo.InvariantCulture, Obnotra.Lxi.Communication.Properties.Resources.ResDeviceManagerTS1, data["host"]);
            }
            return Obnotra.Lxi.Communication.Properties.Resources.ResDeviceManagerTS2;
        }

        public event EventHandler ConnectionLost;

        public event EventHandler Disconnected;

        public event EventHandler<ExceptionEventArgs> LoadCardsException;

        /// <summary>
        /// Milliseconds slept between watcher polls. It is read when a watcher starts, so a change
        /// reaches only later connections.
        /// </summary>
        public static int ConnectionLostDetectionPeriod = 2000;

        /// <summary>
        /// Shared by all instances and checked only in Connect2Lxi.
        /// </summary>
        public static bool EnableConnectionLostDetection = false;

        /// <summary>
        /// These four fields are not serialized; OnDeserialization reopens session and ls through
        /// Connect2Lxi.
        /// </summary>
        [NonSerialized]
        private BackgroundWorker m_Watcher;

        [NonSerialized]
        private TcpClient session;

        [NonSerialized]
        private LxiDeviceManagement management;

        [NonSerialized]
        private LxiStream ls;

        private int connectionTimeout;

        private int readTimeout;

        private int writeTimeout;

        private int? echoPort;

        private int? rpcPort;

        /// <summary>
        /// Null when not connected, true for PXI and false for a TCP/IP session; Connect2Device
        /// refuses to run while it has a value.
        /// </summary>
        private bool? isDevicePxi;

        private LxiDiscovery discovery;

        /// <summary>
        /// Remembers a held device lock across serialization so it can be requested again.
        /// </summary>
        private bool locked;

        private List<ICard> cardList;

        private Dictionary<string, object> data;

        /// <summary>
        /// The resource used by the parameterless Connect; Disconnect clears it.
        /// </summary>
        private string resource;

        private bool disposed;

        private const string PXI_REG_EXPRESSION = "^PXI(((?<bus>\\d*)::(?<device>\\d+))|((?<interface>\\d*)::(?<bus>\\d*)-(?<device>\\d+)))(::INSTR)?$";

        private const string LXI_REG_EXPRESSION = "^TCPIP(?<board>\\d*)::(?<host>[\\w.]+)((::b(?<bus>\\d+)d(?<device>\\d+))?|(::(?<bus>\\d+).(?<device>\\d+))?|(::(?:inst(?<instrument>\\d+)))?)(::INSTR)?$";

        /// <summary>
        /// Same value as the echo-port fallback passed to DirectEcho.
        /// </summary>
        private const int DEFAULT_ECHOPORT = 9999;

        /// <summary>
        /// Same value as the RPC-port fallback in GetRpcPortFromEchoPort.
        /// </summary>
        private const int DEFAULT_RPCPORT = 1024;
    }
}
