using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Input mode of a displacement module channel (VDTChannelMode); the values are those of
    /// LvdtInputModes.
    /// </summary>
    [Serializable]
    public enum DisplacementModuleMode
    {
        /// <summary>5 or 6 wire LVDT.</summary>
        Lvdt56Wire = 1,

        /// <summary>4 wire LVDT.</summary>
        Lvdt4Wire = 2,

        /// <summary>Resolver.</summary>
        Resolver = 3
    }
}
