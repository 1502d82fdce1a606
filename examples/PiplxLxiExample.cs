using System;
using System.IO;
using Obnotra.Lxi.Piplx;
using Obnotra.LxiStandIn;

namespace Examples
{
    /// <summary>
    /// Obnotra.Lxi.Piplx: connects to an LXI chassis (by default the stand-in chassis, started here on free
    /// loopback ports), lists its cards, and switches a switch subunit and a matrix crosspoint.
    /// Arguments: [host echoPort rpcPort].
    /// </summary>
    public static class PiplxLxiExample
    {
        public static void Run(string[] args)
        {
            LxiDevice chassis;
            PiplxManager manager = Connect(args, out chassis);
            foreach (PiplxCard card in manager.Cards)
                Console.WriteLine("{0}  serial {1}, {2} output subunits", card, card.InfoEx.SerialNumber, card.InfoEx.OutputSubunitsCount);

            foreach (PiplxCard card in manager.Cards)
            {
                if (!(card.OutputSubunits[0] is MatrixSubunit) && !(card.OutputSubunits[0] is SwitchSubunit))
                    continue;
                card.Open();
                if (card.OutputSubunits[0] is SwitchSubunit sw)
                {
                    sw.OperateBits(new[] { 1, 3 }, true);
                    Console.WriteLine("{0}: switch bits closed: {1}", card, string.Join(", ", sw.ViewSubunitByBits()));
                }
                else
                {
                    MatrixSubunit matrix = (MatrixSubunit)card.OutputSubunits[0];
                    matrix.OperateCrosspoint(2, 3, true);
                    Console.WriteLine("{0}: {1}x{2} matrix, crosspoint (2,3) closed: {3}", card, matrix.Rows, matrix.Columns, matrix.ViewCrosspoint(2, 3));
                }
                card.ClearCard();
                card.Close();
                break;
            }

            Disconnect(manager, chassis);
        }

        /// <summary>
        /// Connects to the chassis the arguments name (host echoPort rpcPort), or to a stand-in
        /// chassis started here, and loads its cards; a card that cannot be loaded is reported.
        /// </summary>
        internal static PiplxManager Connect(string[] args, out LxiDevice chassis)
        {
            chassis = null;
            string host = "127.0.0.1";
            int echoPort, rpcPort;
            if (args.Length >= 3)
            {
                host = args[0];
                echoPort = int.Parse(args[1]);
                rpcPort = int.Parse(args[2]);
            }
            else
            {
                chassis = new LxiDevice(0, 0, Root);
                chassis.Start();
                echoPort = chassis.EchoPort;
                rpcPort = chassis.RpcPort;
            }

            PiplxManager manager = new PiplxManager("TCPIP::" + host + "::INSTR", echoPort, rpcPort, false);
            manager.LoadCardsException += (s, e) => Console.WriteLine("card not loaded: " + e.Exception.Message);
            manager.Connect();
            return manager;
        }

        internal static void Disconnect(PiplxManager manager, LxiDevice chassis)
        {
            manager.Disconnect();
            if (chassis != null)
            {
                chassis.Dispose();
                Directory.Delete(Root, true);
            }
        }

        private static readonly string Root = Path.Combine(Path.GetTempPath(), "piplx-example");
    }
}
