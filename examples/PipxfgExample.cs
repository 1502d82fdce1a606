using System;
using System.Text;
using Obnotra.Pipx40.Interop;
using Obnotra.Pipxfg.Interop;

namespace Examples
{
    /// <summary>
    /// Obnotra.Pipxfg.Interop: opens an Obnotra.Pipx40.Interop session on the function-generator card (default resource PXI1::13::INSTR),
    /// sets up a sine on subunit 1, starts and stops it, prints what came back and closes the session.
    /// </summary>
    public static class PipxfgExample
    {
        public static void Run(string[] args)
        {
            string resource = args.Length > 0 ? args[0] : "PXI1::13::INSTR";
            int vi = 0;
            StringBuilder text = new StringBuilder(256);
            int err = Pipx40Module.Init(resource, 1, 0, ref vi);
            if (err == 0)
                err = PipxfgModule.ConfigureWaveform(vi, 1, Waveforms.Sine, 1.5, 0.25, 10000.0, 90.0, 50.0, 0.00005);
            if (err != 0)
            {
                Pipx40Module.ErrorMessage(vi, err, text);
                Console.WriteLine("error {0}: {1}", err, text);
                return;
            }
            double amplitude = 0, frequency = 0;
            PipxfgModule.GetAmplitude(vi, 1, ref amplitude);
            PipxfgModule.GetFrequency(vi, 1, ref frequency);
            Console.WriteLine("session {0}: sine of {1} Vpp at {2} Hz", vi, amplitude, frequency);
            int[] state = new int[1];
            PipxfgModule.InitiateGeneration(vi, 1);
            PipxfgModule.GetGenerationState(vi, 1, state, 1);
            Console.WriteLine("generating: {0}", state[0]);
            PipxfgModule.AbortGeneration(vi, 1);
            PipxfgModule.GetGenerationState(vi, 1, state, 1);
            Console.WriteLine("after abort: {0}", state[0]);
            Pipx40Module.Close(vi);
        }
    }
}
