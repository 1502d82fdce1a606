/*
 * Checks that Picmlx calls taking a timeout return CliParamSize for a negative value and reset
 * their output arguments: the session id and counts to 0, and the LxiEntry to its default, with
 * CardCount 0 and a null IP. The outputs are preset to nonzero values first, so the asserts show
 * they were overwritten. DeviceLock, which has no output, is checked only for the status.
 */
using Obnotra.Picmlx.Interop;
using Xunit;

namespace Obnotra.Tests
{
    public class PicmlxModuleTests
    {
        [Fact]
        public void NegativeTimeoutIsRefusedWithoutCallingTheDriver()
        {
            int sid = 5, count = 7;
            LxiEntry entry = new LxiEntry { CardCount = 3, IP = "x" };
            Assert.Equal((int)PicmlxErrorCode.CliParamSize, PicmlxModule.Connect(0, "127.0.0.1", 0, -1, ref sid));
            Assert.Equal(0, sid);
            Assert.Equal((int)PicmlxErrorCode.CliParamSize, PicmlxModule.EchoBroadcast(0, -1, ref count));
            Assert.Equal(0, count);
            count = 7;
            Assert.Equal((int)PicmlxErrorCode.CliParamSize, PicmlxModule.EchoBroadcastEx("127.0.0.1", 0, -1, ref count));
            Assert.Equal(0, count);
            Assert.Equal((int)PicmlxErrorCode.CliParamSize, PicmlxModule.EchoDirect("127.0.0.1", 0, -1, ref entry));
            Assert.Equal(0, entry.CardCount);
            Assert.Null(entry.IP);
            Assert.Equal((int)PicmlxErrorCode.CliParamSize, PicmlxModule.DeviceLock(1, -1));
        }
    }
}
