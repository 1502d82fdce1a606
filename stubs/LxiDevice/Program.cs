// Stand-in for an LXI chassis (see LxiDevice.cs): the command line.
using System;
using System.Threading;

namespace Obnotra.LxiStandIn
{
    public static class Program
    {
        /// <summary>
        /// LxiDevice.exe [rpcPort=1024] [echoPort=9999] [rootFolder=./lxi-root]: serves on
        /// 127.0.0.1 until stopped.
        /// </summary>
        public static int Main(string[] args)
        {
            int rpcPort = args.Length > 0 ? int.Parse(args[0]) : 1024;
            int echoPort = args.Length > 1 ? int.Parse(args[1]) : 9999;
            string root = args.Length > 2 ? args[2] : "lxi-root";
            using (LxiDevice device = new LxiDevice(rpcPort, echoPort, root))
            {
                device.Start();
                Console.WriteLine("LXI stand-in on 127.0.0.1: RPC port {0}, echo port {1}, files in {2}", device.RpcPort, device.EchoPort, device.RootFolder);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
