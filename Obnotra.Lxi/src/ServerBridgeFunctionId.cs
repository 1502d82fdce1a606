/*
 * Function identifiers for requests to the server bridge, each (15 << 16) plus an offset, so
 * 0x000F0000 upward, with None as zero. When one is passed as the first element of a message to
 * TransferFilter, O2B converts the enum to its int value, so its four bytes lead the request and
 * the payload length follows. The hex comments give each value as sent.
 */
namespace Obnotra.Lxi
{
    /// <summary>
    /// Having no access modifier, the enum is internal to its assembly.
    /// </summary>
    enum ServerBridgeFunctionId{
        None = 0,
        Version = (15 << 16) + 0,			// 0x000f0000
        Reset = (15 << 16) + 1,				// 0x000f0001
        ServerInfo = (15 << 16) + 2,		// 0x000f0002
        GetCountCardByType = (15 << 16) + 3,// 0x000f0003
        Lock = (15 << 16) + 4,				// 0x000f0004
        Unlock = (15 << 16) + 5,			// 0x000f0005
        /// <summary>
        /// Offset 6 is not used, so GetTotalCardsCount follows Unlock with a gap.
        /// </summary>
        GetTotalCardsCount = (15 << 16) + 7,// 0x000f0007
        GetTotalOpenedCards = (15 << 16) + 8,// 0x000f0008
        GetTotalModulesCount = (15 << 16) + 9,// 0x000f0009
        GetTotalSessionsCount = (15 << 16) + 10,// 0x000f000a
        GetTotalSessionsByCardId = (15 << 16) + 11,// 0x000f000b
        UseAnotherSession = (15 << 16) + 12,// 0x000f000c
        ReleaseAnotherSession = (15 << 16) + 13,// 0x000f000d
        /// <summary>
        /// ReleaseForUse and CurrentSession share 0x000F000E, so the server receives the same id
        /// for either one, and converting that number back to a name can return either.
        /// </summary>
        ReleaseForUse = (15 << 16) + 14,	// 0x000f000e
        CurrentSession = (15 << 16) + 14,	// 0x000f000e
        UseCard = (15 << 16) + 15,			// 0x000f000f
        UseCards = (15 << 16) + 16,			// 0x000f0010
        ReleaseCard = (15 << 16) + 17,		// 0x000f0011
        ReleaseCards = (15 << 16) + 18,		// 0x000f0012
        HasExclusiveAccess = (15 << 16) + 19,// 0x000f0013
        IsCardUsed = (15 << 16) + 20,		// 0x000f0014
        GetConnectedHosts = (15 << 16) + 21,// 0x000f0015
        GetConnectedCardHosts = (15 << 16) + 22,// 0x000f0016
        GetUsedCards = (15 << 16) + 23,		// 0x000f0017
        GetUsableCards = (15 << 16) + 24,	// 0x000f0018
        GetForeignSessions = (15 << 16) + 25,// 0x000f0019
        ErrorCodeToMessage = (15 << 16) + 26,// 0x000f001a
        GetAllSessions = (15 << 16) + 27,	// 0x000f001b
        KillSession = (15 << 16) + 28,		// 0x000f001c
        GetChassisVoltages = (15 << 16) + 29,// 0x000f001d
        GetChassisTemperatures = (15 << 16) + 30,// 0x000f001e
        GetChassisFanspeeds = (15 << 16) + 31,// 0x000f001f
        SetChassisFanspeed = (15 << 16) + 32,// 0x000f0020
        PowerCycle = (15 << 16) + 33,		// 0x000f0021
        Identify = (15 << 16) + 34,			// 0x000f0022
        StoreStates = (15 << 16) + 35,		// 0x000f0023
        GetErrorsData = (15 << 16) + 36,	// 0x000f0024
        GetJsonErrorsData = (15 << 16) + 37,// 0x000f0025
        SbVersionString = (15 << 16) + 38,  // 0x000f0026
        DisableSecurity = (15 << 16) + 39,  // 0x000f0027
        EnableSecurity = (15 << 16) + 40,   // 0x000f0028
        /// <summary>
        /// The Fs entries, offsets 41 to 59 and 63 to 66, are file-system requests; download and
        /// upload are each split into Begin, Data and End ids.
        /// </summary>
        FsCreateDirectory = (15 << 16) + 41,// 0x000f0029
        FsDeleteDirectory = (15 << 16) + 42,// 0x000f002a
        FsDeleteFile = (15 << 16) + 43,     // 0x000f002b
        FsDirectoryExists = (15 << 16) + 44,// 0x000f002c
        FsDownloadFileBegin = (15 << 16) + 45,// 0x000f002d
        FsDownloadFileData = (15 << 16) + 46,// 0x000f002e
        FsDownloadFileEnd = (15 << 16) + 47,// 0x000f002f
        FsFileExists = (15 << 16) + 48,     // 0x000f0030
        FsGetDirectoryAttributes = (15 << 16) + 49,// 0x000f0031
        FsGetDirectoryOwner = (15 << 16) + 50,// 0x000f0032
        FsGetFileAttributes = (15 << 16) + 51,// 0x000f0033
        FsGetFileOwner = (15 << 16) + 52,   // 0x000f0034
        FsSetDirectoryAttributes = (15 << 16) + 53,// 0x000f0035
        FsSetDirectoryOwner = (15 << 16) + 54,// 0x000f0036
        FsSetFileAttributes = (15 << 16) + 55,// 0x000f0037
        FsSetFileOwner = (15 << 16) + 56,   // 0x000f0038
        FsUploadFileBegin = (15 << 16) + 57,// 0x000f0039
        FsUploadFileData = (15 << 16) + 58, // 0x000f003a
        FsUploadFileEnd = (15 << 16) + 59,  // 0x000f003b
        IsServiceRunning = (15 << 16) + 60, // 0x000f003c
        ClearSwReset = (15 << 16) + 61,     // 0x000f003d
        GetRemoteModuleVersion = (15 << 16) + 62, // 0x000f003e
        FsFindFirstFile = (15 << 16) + 63,  // 0x000f003f
        FsFinNextFile = (15 << 16) + 64,     // 0x000f0040
        FsCloseGate  = (15 << 16) + 65,     // 0x000f0041
        FsOpenGate  = (15 << 16) + 66,     // 0x000f0042
        /// <summary>
        /// Offset 68 is the highest in use. Two names with the same offset cannot be told apart
        /// once sent, so a new id needs an unused offset.
        /// </summary>
        ProtectionResetEnable = (15 << 16) + 67,  // 0x000f0043     
        ProtectionResetDisable = (15 << 16) + 68  // 0x000f0044
    }
}
