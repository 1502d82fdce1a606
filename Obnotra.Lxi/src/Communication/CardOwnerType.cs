using System;

namespace Obnotra.Lxi.Communication
{
    /// <summary>
    /// These are flags, so a card can report several owner kinds at once.
    /// </summary>
    [Flags]
    [Serializable]
    public enum CardOwnerType
    {
        // \brief Card is used by the calling thread.
        ClientSession = 0x00000001,
	    // \brief Card is used by a calling client, but different sessions.
	    ClientSharedSessions = 0x00000002,
        // \brief Card is used by a different clients.
        OtherSessions = 0x00000004
    }
}
