/*
 * Client-side error codes. Success is zero, and every failure is (1 << 17) plus an offset from 0
 * to 10, giving 0x00020000 to 0x0002000A. LxiStream and TransferFilter cast Disconnected,
 * InvalidMessage and UnsupportedType to int when they throw ClientBridgeException.
 */
using System;

namespace Obnotra.Lxi
{
    [Serializable]
    public enum ClientBridgeErrorCode{
        Success = 0,
        DiscoveryFormat = (1 << 17) + 0,      // 0x00020000
        CommunicationFailed = (1 << 17) + 1,  // 0x00020001
        UnsupportedType = (1 << 17) + 2,      // 0x00020002
        InvalidMessage = (1 << 17) + 3,       // 0x00020003
        Disconnected = (1 << 17) + 4,         // 0x00020004
        DeviceIsPxi = (1 << 17) + 5,          // 0x00020005
        DeviceAlreadyConnected = (1 << 17) + 6,  // 0x00020006
        InvalidBoard = (1 << 17) + 7,            // 0x00020007
        BoardNotSupported = (1 << 17) + 8,       // 0x00020008
        ConnectionTimeout = (1 << 17) + 9,       // 0x00020009 
        ConnectionFailed = (1 << 17) + 10        // 0x0002000a
    }
}
