namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Currently defined MATRIXP topologies</summary>
    [Serializable()]
    public enum MatrxPTopologyCode
    {
        
        /// <summary>
        /// Zero: the subunit has no MATRIXP topology.
        /// </summary>
        NotApplicable = 0,
        
        /// <summary>
        ///Fewer X segments</summary>
        RestrictiveX = 1,
        
        /// <summary>
        ///Fewer Y segments</summary>
        RestrictiveY = 2,
    }
}
