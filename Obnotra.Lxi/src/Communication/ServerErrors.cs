/*
 * Classifies received status codes and turns each one into a message. IsError counts a code as a
 * server error when its bits above bit 24 equal one. The one-argument GetMessage maps every listed
 * server or client bridge code to a local resource string. The two-argument overload first asks
 * the connected device through its manager, and falls back to the local text. A per-thread flag is
 * set only around that device query, so any nested call on the same thread answers locally instead
 * of querying the device again.
 */
using System;
using Obnotra.Lxi.Communication.Properties;

namespace Obnotra.Lxi.Communication
{
    /// <summary>
    /// Decides which received codes are server errors and gives the message of each code.
    /// </summary>
    public static class ServerErrors
    {
        /// <summary>
        /// Set while the device is asked for a message, so an error in that reply is not sent back
        /// to the device again.
        /// </summary>
        [ThreadStatic]
        private static bool askingDevice;

        /// <summary>
        /// Server codes are 1 &lt;&lt; 24 plus an index; any other code (card and driver codes)
        /// is not a server error.
        /// </summary>
        public static bool IsError(int errorCode)
        {
            // The shift is arithmetic, so the result is exactly 1 only for codes from 0x01000000
            // to 0x01FFFFFF. For example, 0x01000007 >> 24 is 1 and counts. 0x02000000 gives 2,
            // and a negative code gives a negative result, so neither of those counts.
            return (errorCode >> 24) == 1;
        }

        /// <summary>
        /// Gets the message of a server or client bridge error code.
        /// </summary>
        public static string GetMessage(int errorCode)
        {
            // Both enums share one switch, and C# rejects duplicate case constants, so a server
            // code and a client code can never share a value here. A new code added to either enum
            // needs its own case, or it falls to the default message.
            switch (errorCode)
            {
                case (int)ServerBridgeErrorCode.Success: return Resources.ResEmSuccess;
                case (int)ServerBridgeErrorCode.InvalidFunction: return Resources.ResEmInvalidFunction;
                case (int)ServerBridgeErrorCode.InvalidData: return Resources.ResEmParameterType;
                case (int)ServerBridgeErrorCode.InvalidCardId: return Resources.ResEmInvalidCardId;
                case (int)ServerBridgeErrorCode.InvalidAddress: return Resources.ResEmInvalidAddress;
                case (int)ServerBridgeErrorCode.OpenCard: return Resources.ResEmOpenCard;
                case (int)ServerBridgeErrorCode.AccessDenied: return Resources.ResEmAccessDenied;
                case (int)ServerBridgeErrorCode.NotSupported: return Resources.ResEmNotSurportedFunction;
                case (int)ServerBridgeErrorCode.DeviceInfo: return Resources.ResEmDeviceInfo;
                case (int)ServerBridgeErrorCode.OutOfResources: return Resources.ResEmOutOfResources;
                case (int)ServerBridgeErrorCode.DataLength: return Resources.ResEmDataLength;
                case (int)ServerBridgeErrorCode.CardType: return Resources.ResEmCardType;
                case (int)ServerBridgeErrorCode.FunctionNotImplemented: return Resources.ResEmFunctionNotImplemented;
                case (int)ServerBridgeErrorCode.ClientCardUsed: return Resources.ResEmClientCardUsed;
                case (int)ServerBridgeErrorCode.WaitTimeout: return Resources.ResEmWaitTimeout;
                case (int)ServerBridgeErrorCode.DeviceLocked: return Resources.ResEmDeviceLocked;
                case (int)ServerBridgeErrorCode.InvalidSession: return Resources.ResEmInvalidSession;
                case (int)ServerBridgeErrorCode.InvalidToken: return Resources.ResEmInvalidToken;
                case (int)ServerBridgeErrorCode.InvalidErrorCode: return Resources.ResEmInvalidErrorCode;
                case (int)ServerBridgeErrorCode.Fatal01: return Resources.ResEmFatal01;
                case (int)ServerBridgeErrorCode.DataCopy: return Resources.ResEmDataCopy;
                case (int)ServerBridgeErrorCode.CreateDirectoryFailed: return Resources.ResEmCreateDirectoryFailed;
                case (int)ServerBridgeErrorCode.DeleteDirectoryFailed: return Resources.ResEmDeleteDirectoryFailed;
                case (int)ServerBridgeErrorCode.DeleteFileFailed: return Resources.ResEmDeleteFileFailed;
                case (int)ServerBridgeErrorCode.DirectoryNotExists: return Resources.ResEmDirectoryNotExists;
                case (int)ServerBridgeErrorCode.FileNotExists: return Resources.ResEmFileNotExists;
                case (int)ServerBridgeErrorCode.FileOpenFailed: return Resources.ResEmFileOpenFailed;
                case (int)ServerBridgeErrorCode.FileReadFail: return Resources.ResEmFileReadFailed;
                case (int)ServerBridgeErrorCode.NoFileTransfer: return Resources.ResEmNoFileTransfer;
                case (int)ServerBridgeErrorCode.FileWriteFailed: return Resources.ResEmFileWriteFailed;
                case (int)ServerBridgeErrorCode.SetAttributesFailed: return Resources.ResEmSetAttributeFailed;
                case (int)ServerBridgeErrorCode.ProtectionResetPerformed: return Resources.ResEmProtectionResetPerformed;
                case (int)ClientBridgeErrorCode.DiscoveryFormat: return Resources.ResEmDiscoveryFormat;
                case (int)ClientBridgeErrorCode.CommunicationFailed: return Resources.ResEmCommunicationFailed;
                case (int)ClientBridgeErrorCode.UnsupportedType: return Resources.ResEmUnsupportedType;
                case (int)ClientBridgeErrorCode.InvalidMessage: return Resources.ResEmInvalidMessage;
                case (int)ClientBridgeErrorCode.Disconnected: return Resources.ResEmDisconnected;
                case (int)ClientBridgeErrorCode.DeviceIsPxi: return Resources.ResEmDeviceIsPxi;
                case (int)ClientBridgeErrorCode.DeviceAlreadyConnected: return Resources.ResEmDeviceAlreadyConnected;
                case (int)ClientBridgeErrorCode.InvalidBoard: return Resources.ResEmInvalidBoard;
                case (int)ClientBridgeErrorCode.BoardNotSupported: return Resources.ResEmBoardNotSupported;
                case (int)ClientBridgeErrorCode.ConnectionTimeout: return Resources.ResEmConnectionTimeout;
                case (int)ClientBridgeErrorCode.ConnectionFailed: return Resources.ResEmConnectionFailed;
                // Any code not listed, card and driver codes included, gets the generic
                // unknown-code text instead of an exception.
                default: return Resources.ResEmStrangeErrorCode;
            }
        }

        /// <summary>
        /// Gets the message of an error code, asking the device of the specified manager when it
        /// is connected; otherwise, or when the device cannot answer, the own message is given.
        /// </summary>
        public static string GetMessage(int errorCode, DeviceManager manager)
        {
            // The checks run in this order so that a null manager is caught before any member is
            // read. A nested call on this thread also returns the local text before the manager is
            // touched. A disconnected or PXI device is not asked.
            if (manager == null || askingDevice || !manager.IsConnected || manager.IsPxiDevice())
            {
                return GetMessage(errorCode);
            }
            // The flag is thread-static, so it blocks only re-entry from this thread, while other
            // threads can still query their devices at the same time.
            askingDevice = true;
            try
            {
                string message = manager.LxiManagement.ErrorCodeToMessage(errorCode);
                // An empty or null reply from the device counts as no answer, and the local
                // message is used.
                return string.IsNullOrEmpty(message) ? GetMessage(errorCode) : message;
            }
            catch (Exception)
            {
                // Any exception from the query is swallowed, so getting a message never fails
                // because the device did.
                return GetMessage(errorCode);
            }
            finally
            {
                // The flag is cleared in finally so that a query that throws does not leave it
                // set, which would silence every later device query on this thread.
                askingDevice = false;
            }
        }
    }
}
