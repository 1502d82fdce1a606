/*
 * Runs a power-sequencer session through pipslx: it opens the session, reads the channel count and
 * puts channels 1 to 3 into the sequence with two times each. It then sequences up, prints a
 * channel test, sequences down and closes. Each status-returning call goes through Check, which
 * throws with the session's last error message on a nonzero code.
 */
using System;
using System.Text;
using Obnotra.Pipslx.Interop;

namespace Examples
{
    /// <summary>
    /// Obnotra.Pipslx.Interop: a power-sequencer session through the pipslx driver: channels 1-3 in the sequence with
    /// delays, sequence up, channel test, sequence down. Args: [session id].
    /// </summary>
    public static class PipslxExample
    {
        public static void Run(string[] args)
        {
            int sid = args.Length > 0 ? int.Parse(args[0]) : 1;
            int count = 0, length;
            Check(sid, PipslxModule.Open(sid));
            Check(sid, PipslxModule.GetChanCount(sid, ref count));
            Console.WriteLine("driver version {0}, {1} channels", PipslxModule.GetVersion(), count);
            // For channel c, the time with flag 1 is c*100 and the time with flag 0 is (4-c)*100:
            // channel 1 gets 100 and 300, channel 3 gets 300 and 100, so the order under one flag
            // reverses the other.
            for (int chan = 1; chan <= 3; chan++)
            {
                Check(sid, PipslxModule.SetChanEnabled(sid, chan, 1));
                Check(sid, PipslxModule.SetChanTime(sid, chan, 1, chan * 100));
                Check(sid, PipslxModule.SetChanTime(sid, chan, 0, (4 - chan) * 100));
            }
            Check(sid, PipslxModule.Sequence(sid, 1));
            int[] states = new int[count];
            // length goes in as the array size, and states is resized to the value that comes
            // back; 8 channels with 5 returned leaves 5 entries.
            length = states.Length;
            Check(sid, PipslxModule.ChanTest(sid, states, ref length));
            Array.Resize(ref states, length);
            Console.WriteLine("channel test: " + string.Join(" ", states));
            Check(sid, PipslxModule.Sequence(sid, 0));
            Check(sid, PipslxModule.Close(sid));
        }

        static void Check(int sid, int error)
        {
            if (error == 0)
                return;
            StringBuilder text = new StringBuilder(256);
            PipslxModule.GetLastErrorMessage(sid, text, text.Capacity);
            // The code is shown in hex next to the text, so status 255 prints as 0xFF.
            throw new InvalidOperationException(string.Format("pipslx error 0x{0:X}: {1}", error, text));
        }
    }
}
