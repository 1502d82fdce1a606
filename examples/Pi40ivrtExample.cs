/*
 * Exercises the Pi40ivrtModule session calls. InitWithOptions opens the session with range
 * checking and coercion recording turned on, and its handle is passed to every later call until
 * Close.
 */
using System;
using System.Text;
using Obnotra.Pi40ivrt.Interop;

namespace Examples
{
    /// <summary>
    /// pi40ivrt [resource]: opens an IVI switch session, connects two channels, reads the path and
    /// the subunits, and shows the text of a failed call.
    /// </summary>
    public static class Pi40ivrtExample
    {
        public static void Run(string[] args)
        {
            string resource = args.Length > 0 ? args[0] : "PXI0::12::INSTR";
            int vi = 0;
            int status = Pi40ivrtModule.InitWithOptions(resource, 1, 1, "RangeCheck=True, RecordCoercions=True", ref vi);
            Console.WriteLine("InitWithOptions(" + resource + ") = " + status + ", vi " + vi);
            if (status != 0)
                return;
            var text = new StringBuilder(256);
            // The Connect result is not checked here; GetPath reads the route back into the shared
            // buffer.
            Pi40ivrtModule.Connect(vi, "R2", "C5");
            Pi40ivrtModule.GetPath(vi, "R2", "C5", text.Capacity, text);
            Console.WriteLine("path R2 to C5: " + text);
            int subs = 0, rows = 0, cols = 0;
            // An enum accepts the literal 0 without a cast, and SubInfo overwrites this value
            // through ref.
            SubunitType type = 0;
            Pi40ivrtModule.GetNumberOutputSubs(vi, ref subs);
            // Subunits are numbered from 1 up to the reported count, inclusive.
            for (int sub = 1; sub <= subs; sub++)
            {
                Pi40ivrtModule.SubInfo(vi, sub, 1, ref type, ref rows, ref cols);
                Console.WriteLine("output subunit " + sub + ": " + type + " " + rows + " x " + cols);
            }
            double volts = 0;
            // The voltage is set and then read back on subunit 1, so the printed value shows what
            // the driver holds.
            Pi40ivrtModule.BattSetVoltage(vi, 1, 3.3);
            Pi40ivrtModule.BattGetVoltage(vi, 1, ref volts);
            Console.WriteLine("battery voltage: " + volts);
            status = Pi40ivrtModule.Connect(vi, "R1", "R2");
            // The status of the R1-to-R2 call is turned into text in the same reused buffer.
            Pi40ivrtModule.ErrorMessage(vi, status, text);
            Console.WriteLine("Connect(R1, R2) = " + status + ": " + text);
            Pi40ivrtModule.Close(vi);
        }
    }
}
