using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Topology code, as returned for SubAttributeCode.MatrixPTopology.
    /// </summary>
    [Serializable]
    public enum MatrixPInfo : int
    {
        /// <summary>0 = MATRIXP not applicable</summary>
        NotApplicable = 0,

        /// <summary>1 = MATRIXP1 restrictive X lines (4095 and earlier)</summary>
        RestrictiveX = 1,

        /// <summary>2 = MATRIXP2 restrictive Y lines (4095 and earlier)</summary>
        RestrictiveY = 2
    }
}
