using System;

namespace Obnotra.Lxi.Communication
{
    /// <summary>
    /// Situations the device manager reports with ClientBridgeException; each value is the
    /// ClientBridgeErrorCode of the same situation.
    /// </summary>
    [Serializable]
    public enum ipcs_ClientBridgeSeverityType
    {
        CBRG_E_ALREADYCONNECTED = ClientBridgeErrorCode.DeviceAlreadyConnected,
        CBRG_E_INVALIDBOARD = ClientBridgeErrorCode.InvalidBoard,
        CBRG_E_CONNECTIONTIMEOUT = ClientBridgeErrorCode.ConnectionTimeout,
        CBRG_E_CONNECTIONFAILED = ClientBridgeErrorCode.ConnectionFailed,
        CBRG_E_RECEIVEFAILED = ClientBridgeErrorCode.CommunicationFailed,
        CBRG_E_REQUIRESLXIDEVICE = ClientBridgeErrorCode.DeviceIsPxi,
        CBRG_E_SESSIONNOTCONNECTED = ClientBridgeErrorCode.Disconnected
    }
}
