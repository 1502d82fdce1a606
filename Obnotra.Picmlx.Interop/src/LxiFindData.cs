/*
 * Filled by FsFindFirstFile and FsFindNextFile: int, fixed 260-character string buffer, then long.
 */
using System;
using System.Runtime.InteropServices;

namespace Obnotra.Picmlx.Interop
{
    public struct LxiFindData
    {
        public int attributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public String fileNameDst;
        public long fileSize;
    }
}
