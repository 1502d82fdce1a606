/*
 * Discovers VXI-11 instruments on the network and prints the host, name and description of each
 * device found. A first argument is used as the broadcast address together with the instance's
 * parameters; with no arguments, the instance's own discovery runs.
 */
using System;
using System.Collections.Generic;
using Lxi.Vxi11Discovery;

namespace Examples
{
    /// <summary>
    /// Lxi.Vxi11Discovery: VXI-11 discovery of the network. Args: [broadcastAddress].
    /// </summary>
    public static class Vxi11Example
    {
        public static void Run(string[] args)
        {
            Vxi11Discovery discovery = new Vxi11Discovery();
            IList<IList<DeviceInfo>> found = args.Length > 0
                ? Vxi11Discovery.NetworkDiscovery(args[0], discovery.Parameters)
                : discovery.NetworkDiscovery();
            // The count is of outer lists, while the loop prints every device in each list, so
            // more lines than the count can follow.
            Console.WriteLine("{0} instrument(s) found", found.Count);
            foreach (IList<DeviceInfo> node in found)
            {
                foreach (DeviceInfo info in node)
                {
                    Console.WriteLine("{0} {1}: {2}", info.Host, info.Name, info.Description);
                }
            }
        }
    }
}
