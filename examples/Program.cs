/*
 * Dispatches to one example by name. The first argument picks an entry of the table, and the
 * remaining arguments go to that example's Run.
 */
using System;
using System.Collections.Generic;

namespace Examples
{
    /// <summary>
    /// One short example per library: mono Examples.exe &lt;name&gt; [args].
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Keys compare case-sensitively with the default comparer; the initializer calls Add, so a
        /// duplicate name would throw while the type is initialised.
        /// </summary>
        static readonly Dictionary<string, Action<string[]>> examples = new Dictionary<string, Action<string[]>>
        {
            { "pi620lx", Pi620lxExample.Run },
            { "pi620", Pi620Example.Run },
            { "pi40ivrt", Pi40ivrtExample.Run },
            { "pi40iv", Pi40ivExample.Run },
            { "picmlx", PicmlxExample.Run },
            { "pipslx", PipslxExample.Run },
            { "sequencer", SequencerExample.Run },
            { "lxi", LxiExample.Run },
            { "vxi11", Vxi11Example.Run },
            { "pifglx", PifglxExample.Run },
            { "pilfg", PilfgExample.Run },
            { "pipxfg", PipxfgExample.Run },
            { "piplx-lxi", PiplxLxiExample.Run },
            { "piplx-instruments", PiplxInstrumentsExample.Run },
            { "pilpxi", PilpxiExample.Run },
            { "pipx40", Pipx40Example.Run },
            { "piplx", PiplxExample.Run },
        };

        public static int Main(string[] args)
        {
            // An empty command line or an unknown name prints every key and returns 1.
            if (args.Length == 0 || !examples.ContainsKey(args[0]))
            {
                Console.WriteLine("usage: Examples.exe <name> [args]; names: " + string.Join(", ", examples.Keys));
                return 1;
            }
            // rest drops the name: for "pilpxi 1 13", rest is {"1", "13"}; with only a name it is
            // empty, so the example uses its defaults.
            string[] rest = new string[args.Length - 1];
            Array.Copy(args, 1, rest, 0, rest.Length);
            // Exceptions from an example are not caught here, so they end the process instead of
            // producing a return code.
            examples[args[0]](rest);
            return 0;
        }
    }
}
