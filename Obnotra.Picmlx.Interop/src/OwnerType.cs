using System;

namespace Obnotra.Picmlx.Interop
{
    /// <summary>
    /// Specify because of which session a card is used. Multiple types can be used.
    /// </summary>
    [Flags]
    public enum OwnerType
    {
        /// <summary>
        /// Client session used as argument.
        /// </summary>
        ClientSession = 1,
        /// <summary>
        /// Any client session with shared session id to the session from the argument.
        /// </summary>
        ClientSharedSessions = 2,
        /// <summary>
        /// Other sessions not related to the target.
        /// </summary>
        OtherSessions = 4
    };
}
