// Example of Matrix_60_590, doing the soft front panel host's part: connect to an LXI chassis,
// take its 60-590 card, open it, ask the plug-in for the card's panel and show it, read the relays
// back into it, and restore and save its state as the host does.
//   Matrix60590Example.exe <chassis address> [echo port] [RPC port]
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using GSFPCommon;
using Obnotra.Lxi;
using Obnotra.Lxi.Piplx;

namespace Matrix60590Example
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: Matrix60590Example.exe <chassis address> [echo port] [RPC port]");
                return 1;
            }
            PiplxManager manager = args.Length >= 3
                ? new PiplxManager(args[0], int.Parse(args[1]), int.Parse(args[2]))
                : args.Length == 2 ? new PiplxManager(args[0], int.Parse(args[1])) : new PiplxManager(args[0]);
            Card card = manager.Cards.FirstOrDefault(c => ((PiplxCardInfo)c.Info).TypeCode.StartsWith("60-590"));
            if (card == null)
            {
                Console.WriteLine("The chassis at " + args[0] + " has no 60-590 card.");
                manager.Disconnect();
                return 1;
            }
            card.Open();

            Matrix_60_590.CardInfo plugin = new Matrix_60_590.CardInfo();
            ControlBaseInfo controlInfo = plugin.GetControlInfo(card, new SupportedCardBase());
            IControlBase control = plugin.GetControl(controlInfo);
            // As the host does, a state saved on closing is given back to the new panel.
            if (File.Exists(plugin.LabelUnique + ".xml"))
                using (StreamReader reader = new StreamReader(plugin.LabelUnique + ".xml"))
                    control.SetState(new XmlSerializer(plugin.StateTypes[0]).Deserialize(reader));
            Window window = new Window { Title = controlInfo.Caption, Content = control, Width = 1000, Height = 800 };
            window.ContentRendered += (sender, e) => control.UpdateSFPState(false);
            window.Closing += (sender, e) =>
            {
                // The host keeps the panel's state with an XmlSerializer of the plug-in's StateTypes.
                using (StreamWriter writer = new StreamWriter(plugin.LabelUnique + ".xml"))
                    new XmlSerializer(plugin.StateTypes[0]).Serialize(writer, control.GetState());
            };
            new Application().Run(window);

            card.Close();
            manager.Disconnect();
            return 0;
        }
    }
}
