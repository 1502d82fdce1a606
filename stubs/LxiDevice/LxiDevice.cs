// Stand-in for an LXI chassis and the server on it, which cannot be had here. It listens on
// 127.0.0.1 only: the RPC port takes the commands of Obnotra.Lxi (TransferFilter/LxiStream frames), the
// echo port answers discovery (TCP: the description frame on connect; UDP: a 4-byte reply port,
// then the description frame sent back by TCP to that port of the sender).
//
// Plug point for other function ranges: a handler implements IFunctionHandler in its own file
// (read the arguments with request.Read<T>(), answer with request.Reply(status, values...);
// report the cards it serves in CardCount(cardType), which GetCountCardType adds up) and is
// registered with one line in RegisterHandlers below. Handlers are asked in that order; a function
// no handler takes is answered with InvalidFunction.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Obnotra.Lxi;
using Obnotra.Lxi.Communication;
using Obnotra.Lxi.Communication.Filters;

namespace Obnotra.LxiStandIn
{
    /// <summary>
    /// The stand-in chassis: start it with the RPC and echo ports (0 picks a free port) and the
    /// folder that roots its file system.
    /// </summary>
    public sealed class LxiDevice : IDisposable
    {
        private readonly List<IFunctionHandler> handlers = new List<IFunctionHandler>();
        private readonly List<Socket> clients = new List<Socket>();
        private TcpListener rpcListener;
        private TcpListener echoListener;
        private UdpClient echoUdp;
        private volatile bool running;

        public LxiDevice(int rpcPort, int echoPort, string rootFolder)
        {
            Chassis = new Chassis();
            RootFolder = Path.GetFullPath(rootFolder);
            Directory.CreateDirectory(RootFolder);
            Model = "LXI-STANDIN";
            SerialNumber = "SN0001";
            Name = "lxi-standin";
            LxiClass = "C";
            Version = "1.0";
            Firmware = "1.0";
            Description = "Stand-in LXI chassis";
            rpcListener = new TcpListener(IPAddress.Loopback, rpcPort);
            echoListener = new TcpListener(IPAddress.Loopback, echoPort);
            RegisterHandlers();
        }

        /// <summary>
        /// One line per function range.
        /// </summary>
        private void RegisterHandlers()
        {
            Register(new ServerBridgeHandler());     // 0x000F00xx, server bridge
            Register(new PowerSequencerHandler());   // 0x0002xxxx, power sequencer (Obnotra.Pipslx.Interop PipslxModule)
            Register(new FileSystemHandler());       // 0x000F0029-0x000F003B, device file system
            Register(new PiplxHandler());            // 0x0001xxxx, piplx (Obnotra.Lxi.Piplx)
        }

        /// <summary>Adds a handler after those registered already.</summary>
        public void Register(IFunctionHandler handler)
        {
            lock (handlers)
            {
                handlers.Add(handler);
            }
        }

        public Chassis Chassis { get; private set; }
        public string RootFolder { get; private set; }
        public int RpcPort { get; private set; }
        public int EchoPort { get; private set; }
        public string Model { get; set; }
        public string SerialNumber { get; set; }
        public string Name { get; set; }
        public string LxiClass { get; set; }
        public string Version { get; set; }
        public string Firmware { get; set; }
        public string Description { get; set; }

        /// <summary>The number of cards of the type that the handlers serve.</summary>
        public int CardCount(CardType cardType)
        {
            lock (handlers)
            {
                return handlers.Sum(h => h.CardCount(cardType));
            }
        }

        /// <summary>The number of cards of every type.</summary>
        public int TotalCardCount
        {
            get { return Enum.GetValues(typeof(CardType)).Cast<CardType>().Distinct().Sum(t => CardCount(t)); }
        }

        /// <summary>Starts listening; the chosen ports are then in RpcPort and EchoPort.</summary>
        public void Start()
        {
            rpcListener.Start();
            echoListener.Start();
            RpcPort = ((IPEndPoint)rpcListener.LocalEndpoint).Port;
            EchoPort = ((IPEndPoint)echoListener.LocalEndpoint).Port;
            echoUdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, EchoPort));
            running = true;
            StartThread(RpcLoop);
            StartThread(EchoLoop);
            StartThread(UdpLoop);
        }

        public void Dispose()
        {
            running = false;
            rpcListener.Stop();
            echoListener.Stop();
            if (echoUdp != null)
            {
                echoUdp.Close();
            }
            lock (clients)
            {
                foreach (Socket client in clients)
                {
                    client.Close();
                }
            }
        }

        private static void StartThread(ThreadStart start)
        {
            new Thread(start) { IsBackground = true }.Start();
        }

        private void RpcLoop()
        {
            while (running)
            {
                Socket socket;
                try
                {
                    socket = rpcListener.AcceptSocket();
                }
                catch (Exception)
                {
                    return;
                }
                lock (clients)
                {
                    clients.Add(socket);
                }
                StartThread(() => Serve(socket));
            }
        }

        /// <summary>
        /// Serves one client: reads each frame whole (header, then the length it gives) and answers
        /// it before reading the next.
        /// </summary>
        private void Serve(Socket socket)
        {
            Session session = Chassis.OpenSession(((IPEndPoint)socket.RemoteEndPoint).Address.ToString());
            try
            {
                using (LxiStream stream = new LxiStream(socket, true))
                {
                    byte[] header = new byte[8];
                    while (running && ReadFull(stream, header))
                    {
                        int length = BitConverter.ToInt32(header, 4);
                        byte[] arguments = new byte[Math.Max(length, 0)];
                        if (!ReadFull(stream, arguments))
                        {
                            break;
                        }
                        Dispatch(new Request(this, session, stream, BitConverter.ToInt32(header, 0), arguments));
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                Chassis.CloseSession(session);
                lock (handlers)
                {
                    foreach (IFunctionHandler handler in handlers)
                    {
                        handler.SessionClosed(session);
                    }
                }
                lock (clients)
                {
                    clients.Remove(socket);
                }
            }
        }

        private void Dispatch(Request request)
        {
            try
            {
                IFunctionHandler[] current;
                lock (handlers)
                {
                    current = handlers.ToArray();
                }
                if (!current.Any(h => h.Handle(request)))
                {
                    request.Reply((int)ServerBridgeErrorCode.InvalidFunction);
                }
                else if (!request.Replied)
                {
                    request.Reply((int)ServerBridgeErrorCode.Success);
                }
            }
            catch (EndOfStreamException) when (!request.Replied)
            {
                request.Reply((int)ServerBridgeErrorCode.DataLength);
            }
            catch (Exception) when (!request.Replied)
            {
                // A fault of the chassis itself; the connection stays up.
                request.Reply((int)ServerBridgeErrorCode.Fatal01);
            }
        }

        private static bool ReadFull(Stream stream, byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read == 0)
                {
                    return false;
                }
                offset += read;
            }
            return true;
        }

        private void EchoLoop()
        {
            while (running)
            {
                try
                {
                    using (Socket socket = echoListener.AcceptSocket())
                    {
                        SendDescription(socket);
                    }
                }
                catch (SocketException)
                {
                    if (!running)
                    {
                        return;
                    }
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (InvalidOperationException)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// A datagram of 4 bytes is the port to connect back to, on the sender's (loopback)
        /// address; anything else is ignored.
        /// </summary>
        private void UdpLoop()
        {
            while (running)
            {
                try
                {
                    IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                    byte[] data = echoUdp.Receive(ref sender);
                    if (data.Length != 4 || !IPAddress.IsLoopback(sender.Address))
                    {
                        continue;
                    }
                    using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                    {
                        socket.Connect(new IPEndPoint(sender.Address, BitConverter.ToInt32(data, 0)));
                        SendDescription(socket);
                    }
                }
                catch (SocketException)
                {
                    if (!running)
                    {
                        return;
                    }
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// The description frame: [0][len][cards][opened][clients][rpcPort]["Model","Serial",
        /// "Name","Class","Version","Firmware","Description"].
        /// </summary>
        private void SendDescription(Socket socket)
        {
            string text = string.Join(",", new[] { Model, SerialNumber, Name, LxiClass, Version, Firmware, Description }.Select(s => "\"" + s + "\""));
            using (LxiStream stream = new LxiStream(socket, false))
            {
                stream.SendMessage(0, TotalCardCount, Chassis.OpenedCardsCount, Chassis.Sessions.Length, RpcPort, Encoding.ASCII.GetBytes(text + "\0"));
            }
            socket.Shutdown(SocketShutdown.Send);
        }
    }
}
