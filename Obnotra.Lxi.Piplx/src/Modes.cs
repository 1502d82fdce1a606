using System;
using System.ComponentModel;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Specifies mode of operation flags.
    /// </summary>
    [Serializable]
    [Flags]
    public enum Modes : int
    {
        /// <summary>
        /// Zero means no flags are set. Values combine bitwise, for example NoWait | Unlimited = 3.
        /// </summary>
        [Description("Standard operating mode")]
        Default = 0,

        /// <summary>1</summary>
        /// <summary>All sequencing and settling time delays disabled</summary>
        [Description("Sequencing and settling time delays disabled")]
        NoWait = 1 << 0,

        /// <summary>2</summary>
        /// <summary>Driver-wide closure limits disabled</summary>
        [Description("Closure limits disabled")]
        Unlimited = 1 << 1,

        /// <summary>4</summary>
        /// <summary>Allow re-opening without clearing cards</summary>
        [Description("Allow re-opening without clearing cards")]
        Reopen = 1 << 2,

        /// <summary>8</summary>
        /// <summary>Enable card operation even if self test fails</summary>
        [Description("Enable card operation even if self test fails")]
        IgnoreTest = 1 << 3,

        /// <summary>16</summary>
        /// <summary>Enable shared access to cards</summary>
        [Description("Enable shared access to cards")]
        SharedAccess = 1 << 4,

        /// <summary>32</summary>
        /// <summary>Enables sync/abort mode of operation, cards do not operate switches until either a sync signal is received</summary>
        [Description("Enables sync/abort mode of operation, cards do not operate switches until either a sync signal is received")]
        SyncStart = 1 << 5,

        /// <summary>
        /// Bit 6, value 64.
        /// </summary>
        [Description("TODO: Add comment here")]
        SimCard = 1 << 6
    }
}
