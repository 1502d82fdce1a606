using System;

namespace Obnotra.Picmlx.Interop
{
    /// <summary>
    /// Access Type.
    /// </summary>
    public enum AccessType
    {
        /// <summary>
        /// Multiuser access.
        /// </summary>
        MultiuserAccess = 1,
        /// <summary>
        /// Exclusive access related to the client session ID.
        /// </summary>
        ExclusiveAccess = 2,
        /// <summary>
        /// Force exclusive access preempting current exclusive control.
        /// </summary>
        ForceExclusiveAccess = 3
    }
}
