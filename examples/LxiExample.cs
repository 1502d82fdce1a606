/*
 * Runs the Obnotra.Lxi client end to end against one chassis. A direct echo gives the DeviceInfo,
 * which builds a DeviceManager. That manager's LxiManagement object carries the card, voltage and
 * file-system calls. Every lock and management call runs between the manager's creation and
 * Disconnect, and the remote file is deleted before the disconnect.
 */
using System;
using System.IO;
using System.Linq;
using Obnotra.Lxi.Communication;

namespace Examples
{
    /// <summary>
    /// Obnotra.Lxi: finds the chassis by its echo port, connects, locks and unlocks it, prints its card
    /// counts and voltages, uploads a file and downloads it back, then disconnects.
    /// Args: [host=127.0.0.1] [echoPort=9999].
    /// </summary>
    public static class LxiExample
    {
        public static void Run(string[] args)
        {
            string host = args.Length > 0 ? args[0] : "127.0.0.1";
            // int.Parse throws on a non-numeric second argument instead of falling back to 9999.
            int echoPort = args.Length > 1 ? int.Parse(args[1]) : 9999;

            DeviceInfo info = new LxiDiscovery().DirectEcho(host, echoPort, 2000);
            Console.WriteLine("Found {0} {1} (serial {2}) at {3}, RPC port {4}, {5} cards", info.Model, info.Name, info.SerialNumber, info.Host, info.RpcPort, info.CardsCount);

            // Because of the using block, Dispose runs even when a call inside throws, and it also
            // runs after the explicit Disconnect.
            using (DeviceManager manager = new DeviceManager(info))
            {
                Console.WriteLine("Connected: {0}", manager);
                manager.Lock(1000);
                Console.WriteLine("Locked: {0}", manager.HasLock);
                manager.Unlock();

                LxiDeviceManagement management = manager.LxiManagement;
                Console.WriteLine("Server bridge {0}", management.ServerBridgeVersion);
                Console.WriteLine("Cards: {0} in all, {1} standard, {2} power sequencers",
                    management.TotalCardsCount, management.GetCountCardType(CardType.StandardCard), management.GetCountCardType(CardType.PowerSequencer));
                Console.WriteLine("Chassis voltages: {0}", string.Join(", ", management.GetChassisVoltages()));

                string local = Path.GetTempFileName();
                File.WriteAllText(local, "Written by the lxi example at " + DateTime.Now);
                management.FsUploadFile(local, "/example.txt", true);
                MemoryStream back = new MemoryStream();
                // The callback reports progress through e.Percentage while the remote file is
                // written into the memory stream.
                management.FsDownloadFile("/example.txt", back, (s, e) => Console.WriteLine("Downloaded {0}%", e.Percentage));
                Console.WriteLine("Read back: {0}", new StreamReader(back).ReadToEnd());
                management.FsDeleteFile("/example.txt");
                File.Delete(local);

                // Disconnecting before the block ends lets the next line print the state after the
                // disconnect.
                manager.Disconnect();
                Console.WriteLine("Connected: {0}", manager.Connected);
            }
        }
    }
}
