/*
 * Drives one IVI switch session through the Pi40ivModule calls. Init yields the session handle
 * that every later call takes. Attributes are read by name or by channel, and a path is routed
 * through a column marked as a configuration channel before the crosspoints are read.
 */
using System;
using System.Text;
using Obnotra.Pi40iv.Interop;

namespace Examples
{
    /// <summary>
    /// pi40iv [resource]: opens an IVI switch session, reads driver and channel attributes, routes
    /// two rows through a configuration column and reads the matrix crosspoints as a word.
    /// </summary>
    public static class Pi40ivExample
    {
        public static void Run(string[] args)
        {
            string resource = args.Length > 0 ? args[0] : "PXI0::12::INSTR";
            // Init writes the session handle here through ref. On a non-zero status nothing was
            // opened, so the method returns without calling Close.
            int vi = 0;
            int status = Pi40ivModule.Init(resource, 1, 0, ref vi);
            Console.WriteLine("Init(" + resource + ") = " + status + ", vi " + vi);
            if (status != 0)
                return;
            // One 256-character buffer is reused for the model and for each channel name, and its
            // Capacity is passed so the driver knows how much room it has.
            var text = new StringBuilder(256);
            Pi40ivModule.GetAttributeViString(vi, "", (int)DriverInformation.InstrumentModel, text.Capacity, text);
            Console.WriteLine("model: " + text);
            int channels = 0;
            Pi40ivModule.GetAttributeViInt32(vi, "", (int)InstrumentCapabilities.ChannelCount, ref channels);
            for (int i = 0; i < channels; i++)
            {
                double settling = 0;
                Pi40ivModule.GetChannelName(vi, i, text.Capacity, text);
                Pi40ivModule.GetAttributeViReal64(vi, text.ToString(), (int)DeviceInformationAttributes.SettlingTime, ref settling);
                Console.WriteLine("channel " + text + ": settling time " + settling + " s");
            }
            // C8 is marked as a configuration channel first, because the path R1-C8-R4 goes
            // through it.
            Pi40ivModule.SetAttributeViBoolean(vi, "C8", (int)ConfigurationAttributes.IsConfigurationChannel, 1);
            status = Pi40ivModule.SetPath(vi, "R1-C8-R4");
            Pi40ivModule.WaitForDebounce(vi, 100);
            int[] crosspoints = new int[1];
            Pi40ivModule.GetOutputSub(vi, 1, crosspoints);
            // X8 prints the word as eight hex digits; for example, 5 prints as 00000005.
            Console.WriteLine("SetPath(R1-C8-R4) = " + status + ", crosspoints 0x" + crosspoints[0].ToString("X8"));
            Pi40ivModule.Close(vi);
        }
    }
}
