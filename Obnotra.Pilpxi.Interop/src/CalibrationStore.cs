namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Passed in calls to acFPUtilGetCalibrationInfo and acFPUtilRestoreCalibrationTable</summary>
    [Serializable()]
    public enum CalibrationStore
    {
        /// <summary>
        /// User is 0, so a default-initialised value selects the user store.
        /// </summary>
        User = 0,
        Factory = 1,
    }
}
