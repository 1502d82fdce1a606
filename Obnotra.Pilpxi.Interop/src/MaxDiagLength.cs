namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Maximum length for the diagnostic "acps301_error_msg" and "acps301_get_frame" strings</summary>
    [Serializable()]
    public enum MaxDiagLength
    {
        /// <summary>
        /// Diagnostic string buffers need at least this many characters.
        /// </summary>
        Length = 1024,
    }
}
