using System;
using System.ComponentModel;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Specifies the library used to access PXI/PCI cards.
    /// </summary>
    [Serializable]
    public enum PxiAccessType : int
    {
        /// <summary>
        /// 0 means no particular library is chosen.
        /// </summary>
        [Description("Default access")]
        None = 0,

        /// <summary>
        /// Access goes through the VISA library.
        /// </summary>
        [Description("Use VISA (pipx40_32.dll) library to control PXI/PCI cards")]
        Pipx40Access = 1,

        /// <summary>
        /// Access goes through the direct I/O library.
        /// </summary>
        [Description("Use direct I/O (pilpxi.dll) library to control PXI/PCI cards")]
        PilpxiAccess = 2
    }
}
