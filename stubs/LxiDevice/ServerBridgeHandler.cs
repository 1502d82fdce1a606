// Stand-in for an LXI chassis (see LxiDevice.cs): the server-bridge functions (0x000F00xx) but the
// file system, from a small model of the chassis.
using System;
using System.Linq;
using Obnotra.Lxi;
using Obnotra.Lxi.Communication;

namespace Obnotra.LxiStandIn
{
    /// <summary>
    /// Answers the session, card-use and chassis functions with the argument and reply types that
    /// LxiDeviceManagement writes and reads.
    /// </summary>
    public sealed class ServerBridgeHandler : IFunctionHandler
    {
        // Function ids (ServerBridgeFunctionId values).
        private const int Lock = 0xF0004, Unlock = 0xF0005, GetCountCardByType = 0xF0003;
        private const int GetTotalCardsCount = 0xF0007, GetTotalOpenedCards = 0xF0008, GetTotalModulesCount = 0xF0009;
        private const int GetTotalSessionsCount = 0xF000A, GetTotalSessionsByCardId = 0xF000B;
        private const int UseAnotherSession = 0xF000C, ReleaseAnotherSession = 0xF000D, CurrentSession = 0xF000E;
        private const int UseCard = 0xF000F, ReleaseCard = 0xF0011, HasExclusiveAccess = 0xF0013, IsCardUsed = 0xF0014;
        private const int GetConnectedHosts = 0xF0015, GetConnectedCardHosts = 0xF0016, GetUsedCards = 0xF0017;
        private const int GetUsableCards = 0xF0018, GetForeignSessions = 0xF0019, ErrorCodeToMessage = 0xF001A;
        private const int GetChassisVoltages = 0xF001D, GetChassisTemperatures = 0xF001E, GetChassisFanspeeds = 0xF001F;
        private const int SetChassisFanspeed = 0xF0020, PowerCycle = 0xF0021, Identify = 0xF0022, StoreStates = 0xF0023;
        private const int SbVersionString = 0xF0026, DisableSecurity = 0xF0027, EnableSecurity = 0xF0028;
        private const int IsServiceRunning = 0xF003C, ClearSwReset = 0xF003D, GetRemoteModuleVersion = 0xF003E;
        private const int ProtectionResetEnable = 0xF0043, ProtectionResetDisable = 0xF0044;

        private const int Success = (int)ServerBridgeErrorCode.Success;
        private const int InvalidData = (int)ServerBridgeErrorCode.InvalidData;

        private const string BridgeVersion = "3.71.2";

        public bool Handle(Request request)
        {
            Chassis chassis = request.Device.Chassis;
            Session session = request.Session;
            switch (request.FunctionId)
            {
                case Lock:
                    request.Reply(chassis.Lock(session, request.Read<int>()) ? Success : (int)ServerBridgeErrorCode.DeviceLocked);
                    return true;
                case Unlock:
                    request.Reply(chassis.Unlock(session) ? Success : (int)ServerBridgeErrorCode.DeviceLocked);
                    return true;
                case ErrorCodeToMessage:
                    {
                        int code = request.Read<int>();
                        string message = ServerErrors.GetMessage(code);
                        int max = request.Read<int>();
                        request.Reply(Success, message.Length < max ? message : message.Substring(0, Math.Max(max - 1, 0)));
                        return true;
                    }
                case SbVersionString:
                    request.Read<int>();
                    request.Reply(Success, BridgeVersion);
                    return true;
                case GetCountCardByType:
                    request.Reply(Success, request.Device.CardCount((CardType)request.Read<int>()));
                    return true;
                case GetTotalCardsCount:
                    request.Reply(Success, request.Device.TotalCardCount);
                    return true;
                default:
                    return false;
            }
        }

        public int CardCount(CardType cardType)
        {
            return 0;
        }

        public void SessionClosed(Session session)
        {
        }
    }
}
