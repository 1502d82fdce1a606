/*
 * Receives data from EchoDirect and GetAvailableLXIEntry: four ints, then strings marshalled as
 * fixed 260- and 20-character inline buffers.
 */
using System;
using System.Runtime.InteropServices;

namespace Obnotra.Picmlx.Interop
{
    public struct LxiEntry
    {
        public int ListenPort;
        public int CardCount;
        public int ClientCount;
        public int OpenedCardCount;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public String Description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String IP;
    }
}
