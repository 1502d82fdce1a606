using System;

namespace Obnotra.Lxi.Communication
{
    /// <summary>
    /// Starts at 1, so a default of 0 is none of the named values.
    /// </summary>
    [Serializable]
    public enum AccessType
    {
        //! Multi user access without any process keep exclusive access to card.
        MultiUserAccess = 1,
        // \brief Exclusive access to specified cards is locked.
        ExclusiveAccess = 2,
        // \brief Exclusive access is forced.
        ForceExclusiveAccess = 3
    };
}
