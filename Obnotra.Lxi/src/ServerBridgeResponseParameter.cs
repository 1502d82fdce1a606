namespace Obnotra.Lxi
{
    /// <summary>
    /// Indexes into a received reply: slot 0 holds the status code, the typed values start at
    /// slot 1.
    /// </summary>
    internal static class ServerBridgeResponseParameter
    {
        public const int StatusCode = 0;
        public const int Message = 1;
        public const int ArrayCountCardType = 1;
        public const int CurrentSession = 1;
        public const int Token = 2;
        public const int CardConnectionPossible = 1;
        public const int CardsList = 1;
        public const int VoltagesList = 1;
        public const int ArrayOfInt = 1;
        public const int FileAttributes = 1;
        public const int FileLength = 1;
        public const int FileData = 1;
        public const int IsServiceRunning = 1;
        public const int RemoteModuleVersion = 1;
    }
}
