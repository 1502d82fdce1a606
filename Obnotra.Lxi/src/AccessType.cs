using System;

namespace Obnotra.Lxi
{
    /// <summary>
    /// Access a card is opened with: Both and ReadWrite open it for writing, Read opens it
    /// read-only.
    /// </summary>
    [Serializable]
    public enum AccessType
    {
        Read = 1,
        ReadWrite = 2,
        Both = 3
    }
}
