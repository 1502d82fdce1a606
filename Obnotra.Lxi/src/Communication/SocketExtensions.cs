/*
 * Packs a keep-alive on/off flag, an idle time and a retry interval into three 4-byte values and
 * applies them to a socket through the KeepAliveValues I/O control.
 */
using System;
using System.Net.Sockets;

namespace Obnotra.Lxi.Communication
{
    /// <summary>
    /// Extension methods for sockets.
    /// </summary>
    public static class SocketExtensions
    {
        public static void SetKeepAliveValues(this Socket socket, bool enable, int keepAliveInterval, int retryInterval)
        {
            if (socket == null)
            {
                return;
            }

            // SizeOf(0U) is 4, so the buffer is 12 bytes: the flag at offset 0 (true becomes 1),
            // keepAliveInterval at 4 and retryInterval at 8.
            var byteSize = System.Runtime.InteropServices.Marshal.SizeOf(0U);
            var buffer = new byte[byteSize * 3];
                
            Array.Copy(BitConverter.GetBytes(Convert.ToUInt32(enable)), 0, buffer, 0, byteSize);
            Array.Copy(BitConverter.GetBytes(keepAliveInterval), 0, buffer, byteSize, byteSize);
            Array.Copy(BitConverter.GetBytes(retryInterval), 0, buffer, byteSize * 2, byteSize);
            socket.IOControl(IOControlCode.KeepAliveValues, buffer, null);
        }
    }
}
