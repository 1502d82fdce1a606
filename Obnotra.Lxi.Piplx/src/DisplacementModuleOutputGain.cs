using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Output gain code of a displacement module channel (VDTChannelOutGain).
    /// </summary>
    [Serializable]
    public enum DisplacementModuleOutputGain
    {
        /// <summary>Low output gain.</summary>
        Low = 0,

        /// <summary>High output gain.</summary>
        High = 1
    }
}
