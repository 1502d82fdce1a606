/*
 * Opens a power-sequencer manager on a chassis reached by host and two ports, and takes the first
 * output subunit of card 0. It adds channels 1 to 3 to the sequence with start and stop times,
 * starts the sequence and prints every channel's state, then shuts down and prints the channel
 * test. The using block disposes the manager even when a call throws, but the card is closed only
 * on the normal path.
 */
using System;
using Obnotra.Lxi.PowerSequencer;

namespace Examples
{
    /// <summary>
    /// Obnotra.Lxi.PowerSequencer: the power sequencer of an LXI chassis (the stand-in: stubs/LxiDevice): open the card, put
    /// channels 1-3 in the sequence with delays, start it, print the channel states, shut down.
    /// Args: [host=127.0.0.1] [echoPort=9999] [rpcPort=1024].
    /// </summary>
    public static class SequencerExample
    {
        public static void Run(string[] args)
        {
            string host = args.Length > 0 ? args[0] : "127.0.0.1";
            // The ports default to 9999 and 1024 only when fewer arguments are given; int.Parse
            // throws FormatException on text that is not a number.
            int echoPort = args.Length > 1 ? int.Parse(args[1]) : 9999;
            int rpcPort = args.Length > 2 ? int.Parse(args[2]) : 1024;
            using (PowerSequencerManager manager = new PowerSequencerManager("TCPIP::" + host + "::INSTR", echoPort, rpcPort))
            {
                // The cast throws InvalidCastException if card 0 is some other type; Open precedes
                // every subunit call, and Close pairs with it at the end.
                PowerSequencerCard card = (PowerSequencerCard)manager.Cards[0];
                card.Open();
                PowerSequencerSubunit subunit = card.OutputSubunits[0];
                Console.WriteLine("card {0}: {1} channels, settle time {2} ms", card.CardNumber, subunit.ChannelsCount, subunit.SettleTime);
                for (int channel = 1; channel <= 3; channel++)
                {
                    subunit.AddChannelToSequence(channel);
                    // Channel c starts at c*100 and stops at (4-c)*100: channel 1 at 100 and 300,
                    // channel 2 at 200 and 200, channel 3 at 300 and 100, so channels stop in the
                    // reverse of their start order.
                    subunit.SetChannelTime(channel, TimeType.StartSequenceTime, channel * 100);
                    subunit.SetChannelTime(channel, TimeType.StopSequenceTime, (4 - channel) * 100);
                }
                Console.WriteLine("in sequence: " + string.Join(" ", subunit.GetChannelsInSequence()));
                subunit.StartSequence(SequenceType.Start);
                // The loop covers every channel, not just 1 to 3, so channels outside the sequence
                // are printed too.
                for (int channel = 1; channel <= subunit.ChannelsCount; channel++)
                {
                    Console.WriteLine("channel {0}: {1}", channel, subunit.GetChannelState(channel) ? "on" : "off");
                }
                // Shutdown comes before ChannelTest, so the test reports the states after
                // shutdown.
                subunit.EmergencyShutdown();
                Console.WriteLine("after shutdown: " + string.Join(" ", subunit.ChannelTest()));
                card.Close();
            }
        }
    }
}
