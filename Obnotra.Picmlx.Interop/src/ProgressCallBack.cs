using System;
using System.Runtime.InteropServices;

namespace Obnotra.Picmlx.Interop
{
    /// <summary>
    /// Function Pointer to progress function.
    /// </summary>
    /// <param name="size">File size.</param>
    /// <param name="transfered">Tranfered data.</param>
    /// <param name="percentage">Transfered data percentage.</param>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void ProgressCallBack(Int32 size, Int32 transfered, Int32 percentage);
}
