/*
 * Error codes reported by the server bridge, each (1 << 24) plus an offset, from 0x01000000 to
 * 0x0100001E, with Success as zero. ReadTypedResponse and LxiStream.ReadResponseEx read the first
 * 32-bit value of a reply as a status and throw ServerBridgeException when ServerErrors.IsError
 * flags it. These codes lie well above the ClientBridgeErrorCode values, which start at 1 << 17.
 */
using System;

namespace Obnotra.Lxi
{
    [Serializable]
    public enum ServerBridgeErrorCode
    {
        Success = 0,
        /// <summary>
        /// Offsets run from 0 to 30 with no gaps or repeats, so each code names exactly one
        /// condition.
        /// </summary>
        InvalidFunction = (1 << 24) + 0,									// 0x01000000
	    InvalidData = (1 << 24) + 1,										// 0x01000001
	    InvalidCardId = (1 << 24) + 2,										// 0x01000002
	    InvalidAddress = (1 << 24) + 3,										// 0x01000003
	    OpenCard = (1 << 24) + 4,											// 0x01000004
	    AccessDenied = (1 << 24) + 5,										// 0x01000005
	    NotSupported = (1 << 24) + 6,										// 0x01000006
	    DeviceInfo = (1 << 24) + 7,											// 0x01000007
	    OutOfResources = (1 << 24) + 8,										// 0x01000008
	    DataLength = (1 << 24) + 9,											// 0x01000009
	    CardType = (1 << 24) + 10,											// 0x0100000A
	    FunctionNotImplemented = (1 << 24) + 11,							// 0x0100000B
	    ClientCardUsed = (1 << 24) + 12,									// 0x0100000C
	    WaitTimeout = (1 << 24) + 13,										// 0x0100000D
	    DeviceLocked = (1 << 24) + 14,										// 0x0100000E
	    InvalidSession = (1 << 24) + 15,									// 0x0100000F
	    InvalidToken = (1 << 24) + 16,										// 0x01000010
	    InvalidErrorCode = (1 << 24) + 17,									// 0x01000011
	    Fatal01 = (1 << 24) + 18,											// 0x01000012
	    DataCopy = (1 << 24) + 19,											// 0x01000013
	    CreateDirectoryFailed = (1 << 24) + 20,								// 0x01000014
	    DeleteDirectoryFailed = (1 << 24) + 21,								// 0x01000015
	    DeleteFileFailed = (1 << 24) + 22,									// 0x01000016
	    DirectoryNotExists = (1 << 24) + 23,								// 0x01000017
	    FileNotExists = (1 << 24) + 24,										// 0x01000018
	    FileOpenFailed = (1 << 24) + 25,									// 0x01000019
	    FileReadFail = (1 << 24) + 26,                                      // 0x0100001A
	    NoFileTransfer = (1 << 24) + 27,                                    // 0x0100001B
	    FileWriteFailed = (1 << 24) + 28,									// 0x0100001C
	    SetAttributesFailed = (1 << 24) + 29,								// 0x0100001D
	    /// <summary>
	    /// Offset 30 is the highest, so 0x0100001E is the largest code in this set.
	    /// </summary>
	    ProtectionResetPerformed = (1 << 24) + 30							// 0x0100001E
    }
}
