// Stand-in for an LXI chassis (see LxiDevice.cs): the server-bridge functions (0x000F00xx) but the
// file system, from a small model of the chassis.
using System;
using System.Linq;
using Obnotra.Lxi;
using Obnotra.Lxi.Communication;
using AccessType = Obnotra.Lxi.Communication.AccessType;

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
        private const int FanCount = 3;
        private const int MaxFanRpm = 6000;

        private readonly double[] voltages = { 3.3, 5.0, 12.0, -12.0 };
        private readonly int[] temperatures = { 31, 34, 29 };
        private int fanSpeedPercent = 50;
        private int identify;
        private int[] storedStates;
        private string password;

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
                        if (!Enum.IsDefined(typeof(ServerBridgeErrorCode), code))
                        {
                            request.Reply((int)ServerBridgeErrorCode.InvalidErrorCode);
                            return true;
                        }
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
                case GetTotalOpenedCards:
                    request.Reply(Success, chassis.Sessions.Count(s => chassis.UsedCardsOf(s) > 0));
                    return true;
                case GetTotalModulesCount:
                    request.Reply(Success, request.Device.TotalCardCount - chassis.OpenedCardsCount);
                    return true;
                case GetTotalSessionsCount:
                    request.Reply(Success, chassis.Sessions.Count(s => s != session));
                    return true;
                case GetTotalSessionsByCardId:
                    {
                        CardType type = (CardType)request.Read<int>();
                        int id = request.Read<int>();
                        if (CheckCard(request, type, id))
                        {
                            request.Reply(Success, chassis.CardUsers(type, id).Count(u => u.Key != session));
                        }
                        return true;
                    }
                case UseAnotherSession:
                    {
                        Session foreign = chassis.FindSession(request.Read<int>());
                        string token = request.Read<string>();
                        if (foreign == null)
                        {
                            request.Reply((int)ServerBridgeErrorCode.InvalidSession);
                        }
                        else if (foreign.Token != token)
                        {
                            request.Reply((int)ServerBridgeErrorCode.InvalidToken);
                        }
                        else
                        {
                            session.ForeignSessions.Add(foreign.Id);
                            request.Reply(Success);
                        }
                        return true;
                    }
                case ReleaseAnotherSession:
                    {
                        int id = request.Read<int>();
                        Session foreign = chassis.FindSession(id);
                        if (foreign == null)
                        {
                            request.Reply((int)ServerBridgeErrorCode.InvalidSession);
                        }
                        else if (!session.ForeignSessions.Remove(id))
                        {
                            request.Reply((int)ServerBridgeErrorCode.AccessDenied);
                        }
                        else
                        {
                            chassis.ReleaseCards(foreign);
                            request.Reply(Success);
                        }
                        return true;
                    }
                case CurrentSession:
                    request.Read<int>();
                    request.Reply(Success, session.Id, session.Token);
                    return true;
                case UseCard:
                    {
                        CardType type = (CardType)request.Read<int>();
                        int id = request.Read<int>();
                        AccessType access = (AccessType)request.Read<int>();
                        if (!Enum.IsDefined(typeof(AccessType), access))
                        {
                            request.Reply(InvalidData);
                        }
                        else if (CheckCard(request, type, id))
                        {
                            request.Reply(chassis.UseCard(session, type, id, access) ? Success : (int)ServerBridgeErrorCode.ClientCardUsed, (int)access);
                        }
                        return true;
                    }
                case ReleaseCard:
                    {
                        CardType type = (CardType)request.Read<int>();
                        int id = request.Read<int>();
                        if (CheckCard(request, type, id))
                        {
                            chassis.ReleaseCard(type, id);
                            request.Reply(Success);
                        }
                        return true;
                    }
                case HasExclusiveAccess:
                case IsCardUsed:
                    {
                        CardType type = (CardType)request.Read<int>();
                        int id = request.Read<int>();
                        CardOwnerType owner = (CardOwnerType)request.Read<int>();
                        if (CheckCard(request, type, id))
                        {
                            var users = chassis.CardUsers(type, id);
                            bool result = request.FunctionId == IsCardUsed
                                ? users.Any(u => IsOwner(u.Key, session, owner))
                                : users.All(u => !u.Value || IsOwner(u.Key, session, owner));
                            request.Reply(Success, result ? 1 : 0);
                        }
                        return true;
                    }
                case GetUsedCards:
                    {
                        CardType type = (CardType)request.Read<int>();
                        request.Reply(Success, chassis.UsedCards(type).Take(request.Read<int>()).ToArray());
                        return true;
                    }
                case GetUsableCards:
                    {
                        CardType type = (CardType)request.Read<int>();
                        int[] usable = Enumerable.Range(1, request.Device.CardCount(type))
                            .Where(id => chassis.CardUsers(type, id).All(u => u.Key == session || !u.Value)).ToArray();
                        request.Reply(Success, usable.Take(request.Read<int>()).ToArray());
                        return true;
                    }
                case GetForeignSessions:
                    request.Reply(Success, chassis.Sessions.Where(s => s != session).Select(s => s.Id).Take(request.Read<int>()).ToArray());
                    return true;
                case GetConnectedHosts:
                    request.Read<int>();
                    request.Reply(Success, Hosts(chassis.Sessions));
                    return true;
                case GetConnectedCardHosts:
                    {
                        CardType type = (CardType)request.Read<int>();
                        int id = request.Read<int>();
                        request.Read<int>();
                        if (CheckCard(request, type, id))
                        {
                            request.Reply(Success, Hosts(chassis.CardUsers(type, id).Select(u => u.Key)));
                        }
                        return true;
                    }
                case GetChassisVoltages:
                    lock (this)
                    {
                        request.Reply(Success, voltages.Take(request.Read<int>()).ToArray());
                    }
                    return true;
                case GetChassisTemperatures:
                    lock (this)
                    {
                        request.Reply(Success, temperatures.Take(request.Read<int>()).ToArray());
                    }
                    return true;
                case GetChassisFanspeeds:
                    lock (this)
                    {
                        request.Reply(Success, Enumerable.Repeat(MaxFanRpm * fanSpeedPercent / 100, FanCount).Take(request.Read<int>()).ToArray());
                    }
                    return true;
                case SetChassisFanspeed:
                    {
                        int percent = request.Read<int>();
                        if (percent < 0 || percent > 100)
                        {
                            request.Reply(InvalidData);
                            return true;
                        }
                        lock (this)
                        {
                            fanSpeedPercent = percent;
                        }
                        request.Reply(Success, percent);
                        return true;
                    }
                case PowerCycle:
                    {
                        // A cold restart (0) drops every card use; a hot restart (1) keeps them.
                        int mode = request.Read<int>();
                        if (mode != 0 && mode != 1)
                        {
                            request.Reply(InvalidData);
                            return true;
                        }
                        if (mode == 0)
                        {
                            chassis.ReleaseAllCards();
                        }
                        request.Reply(Success, mode);
                        return true;
                    }
                case Identify:
                    {
                        int on = request.Read<int>();
                        if (on != 0 && on != 1)
                        {
                            request.Reply(InvalidData);
                            return true;
                        }
                        lock (this)
                        {
                            identify = on;
                        }
                        request.Reply(Success, on);
                        return true;
                    }
                case StoreStates:
                    {
                        // 0 saves the chassis settings (fan speed, identify light), 1 restores them.
                        int action = request.Read<int>();
                        lock (this)
                        {
                            if (action == 0 && chassis.Sessions.Length > 1)
                            {
                                request.Reply((int)ServerBridgeErrorCode.AccessDenied);
                            }
                            else if (action == 0)
                            {
                                storedStates = new[] { fanSpeedPercent, identify };
                                request.Reply(Success);
                            }
                            else if (action == 1 && storedStates != null)
                            {
                                fanSpeedPercent = storedStates[0];
                                identify = storedStates[1];
                                request.Reply(Success);
                            }
                            else
                            {
                                request.Reply(InvalidData);
                            }
                        }
                        return true;
                    }
                case DisableSecurity:
                    lock (this)
                    {
                        password = null;
                    }
                    request.Reply(Success);
                    return true;
                case EnableSecurity:
                    {
                        string newPassword = request.Read<string>();
                        if (string.IsNullOrEmpty(newPassword))
                        {
                            request.Reply(InvalidData);
                            return true;
                        }
                        lock (this)
                        {
                            password = newPassword;
                        }
                        request.Reply(Success);
                        return true;
                    }
                case IsServiceRunning:
                    {
                        int service = request.Read<int>();
                        if (!Enum.IsDefined(typeof(LxiServices), service))
                        {
                            request.Reply(InvalidData);
                            return true;
                        }
                        request.Reply(Success, (LxiServices)service == LxiServices.Ssh && password == null ? 0 : 1);
                        return true;
                    }
                case ClearSwReset:
                    request.Reply(Success);
                    return true;
                case GetRemoteModuleVersion:
                    {
                        int module = request.Read<int>();
                        if (!Enum.IsDefined(typeof(RemoteModulesVersion), module))
                        {
                            request.Reply(InvalidData);
                            return true;
                        }
                        request.Reply(Success, "1." + module + ".0");
                        return true;
                    }
                case ProtectionResetEnable:
                    {
                        CardType type = (CardType)request.Read<int>();
                        int[] buses = request.Read<int[]>();
                        int[] devices = request.Read<int[]>();
                        int timeout = request.Read<int>();
                        if (buses.Length != devices.Length || timeout <= 0 || !Enum.IsDefined(typeof(CardType), type))
                        {
                            request.Reply(InvalidData);
                            return true;
                        }
                        request.Reply(Success);
                        return true;
                    }
                case ProtectionResetDisable:
                    request.Reply(Success);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Card ids run from 1 to the number of cards of the type; another id is answered with
        /// InvalidCardId.
        /// </summary>
        private static bool CheckCard(Request request, CardType type, int id)
        {
            if (id < 1 || id > request.Device.CardCount(type))
            {
                request.Reply((int)ServerBridgeErrorCode.InvalidCardId);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Whether the user is one of the owners named by the flags, seen from the session asking.
        /// </summary>
        private static bool IsOwner(Session user, Session session, CardOwnerType owner)
        {
            return (owner.HasFlag(CardOwnerType.ClientSession) && user == session)
                || (owner.HasFlag(CardOwnerType.ClientSharedSessions) && user != session && user.Address == session.Address)
                || (owner.HasFlag(CardOwnerType.OtherSessions) && user.Address != session.Address);
        }

        /// <summary>"id-address;" for each session.</summary>
        private static string Hosts(System.Collections.Generic.IEnumerable<Session> sessions)
        {
            return string.Concat(sessions.Select(s => s.Id + "-" + s.Address + ";"));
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
