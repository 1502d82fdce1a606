/*
 * LXI classes A, B and C; default(LxiClass) is None, the zero value.
 */
using System;

namespace Obnotra.Lxi.Communication
{
    [Serializable]
    public enum LxiClass
    {
        None = 0,
        A = 1,
        B = 2,
        C = 3
    }
}
