/*
 * Drives the pipslx channel calls directly against session numbers chosen by the test, checking
 * that each return code is zero unless a specific error is expected. The first test walks one
 * session through state, enable and time settings, a start sequence, a channel test, a stop
 * sequence and a shutdown. The second test uses a separate session number, so its deliberate error
 * stays apart from the first test's session. Each test opens and closes its own session.
 */
using System.Text;
using Obnotra.Pipslx.Interop;
using Xunit;

namespace Obnotra.Tests
{
    /// <summary>
    /// Obnotra.Pipslx.Interop on the libpipslx_w32.so stand-in; shares the library's process-wide sessions with the
    /// power-sequencer tests, hence one collection.
    /// </summary>
    [Collection("pipslx")]
    public class PipslxTests
    {
        /// <summary>
        /// Session number used by the first test; the error test uses Sid + 1.
        /// </summary>
        const int Sid = 60;

        [Fact]
        public void SessionChannelsSequenceAndChannelTest()
        {
            short state = 0, enabled = 0;
            int time = 0, count = 0;
            Assert.Equal(0, PipslxModule.Open(Sid));
            Assert.Equal(0, PipslxModule.GetChanCount(Sid, ref count));
            Assert.True(count >= 3);
            Assert.Equal(0, PipslxModule.SetChanState(Sid, 1, 1));
            Assert.Equal(0, PipslxModule.GetChanState(Sid, 1, ref state));
            Assert.Equal(1, state);
            Assert.Equal(0, PipslxModule.SetChanEnabled(Sid, 2, 1));
            Assert.Equal(0, PipslxModule.SetChanEnabled(Sid, 3, 0));
            Assert.Equal(0, PipslxModule.GetChanEnabled(Sid, 2, ref enabled));
            Assert.Equal(1, enabled);
            Assert.Equal(0, PipslxModule.SetChanTime(Sid, 2, 1, 150));
            Assert.Equal(0, PipslxModule.SetChanTime(Sid, 2, 0, 70));
            Assert.Equal(0, PipslxModule.GetChanTime(Sid, 2, 1, ref time));
            Assert.Equal(150, time);
            Assert.Equal(0, PipslxModule.GetChanTime(Sid, 2, 0, ref time));
            Assert.Equal(70, time);

            Assert.Equal(0, PipslxModule.Sequence(Sid, 1));
            // The buffer is four slots larger than the channel count, and its full length goes in
            // through length. ChanTest writes back how many entries it filled, so with a count of
            // 3 the call receives 7 and the test expects 3.
            int[] chans = new int[count + 4];
            int length = chans.Length;
            Assert.Equal(0, PipslxModule.ChanTest(Sid, chans, ref length));
            Assert.Equal(count, length);
            // Channel 1 was switched on directly, channel 2 enabled and channel 3 disabled before
            // the start sequence, so only the first two are expected to read as on.
            Assert.Equal(new[] { 1, 1, 0 }, new[] { chans[0], chans[1], chans[2] });
            Assert.Equal(0, PipslxModule.Sequence(Sid, 0));
            Assert.Equal(0, PipslxModule.GetChanState(Sid, 2, ref state));
            Assert.Equal(0, state);
            Assert.Equal(0, PipslxModule.Shutdown(Sid));
            Assert.Equal(0, PipslxModule.GetChanState(Sid, 1, ref state));
            Assert.Equal(0, state);
            Assert.Equal(0, PipslxModule.Close(Sid));
        }

        [Fact]
        public void ErrorCodesAndTheirMessages()
        {
            int code = 0;
            StringBuilder text = new StringBuilder(256);
            Assert.Equal(0, PipslxModule.Open(Sid + 1));
            // Channel 99 makes GetChanTime return the error code itself. The same code is then
            // reported as the session's last error, which IsError, GetLastErrorCode and
            // GetLastErrorMessage read back.
            Assert.Equal((int)PipslxErrorCode.BadFormatData, PipslxModule.GetChanTime(Sid + 1, 99, 0, ref code));
            Assert.Equal(1, PipslxModule.IsError(Sid + 1));
            Assert.Equal(0, PipslxModule.GetLastErrorCode(Sid + 1, ref code));
            Assert.Equal((int)PipslxErrorCode.BadFormatData, code);
            Assert.Equal(0, PipslxModule.GetLastErrorMessage(Sid + 1, text, text.Capacity));
            Assert.Equal("Bad format data", text.ToString());
            // ErrorCodeToMessage takes no session. text.Capacity, 256, is passed as the buffer
            // size, and the builder is expected to hold only the new message afterwards.
            Assert.Equal(0, PipslxModule.ErrorCodeToMessage((int)PipslxErrorCode.Busy, text, text.Capacity));
            Assert.Equal("Sequencer busy", text.ToString());
            Assert.Equal(0, PipslxModule.Close(Sid + 1));
        }
    }
}
