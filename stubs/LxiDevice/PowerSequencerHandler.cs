// Stand-in for an LXI chassis (see LxiDevice.cs): the power-sequencer functions (0x0002xxxx, Obnotra.Lxi.PowerSequencer's
// FunctionId), answered by the chassis's own sequencer driver, Obnotra.Pipslx.Interop's PipslxModule (the
// libpipslx_w32.so stand-in).
using System;
using System.Collections.Generic;
using System.Linq;
using Obnotra.Lxi.Communication;
using Obnotra.Pipslx.Interop;

namespace Obnotra.LxiStandIn
{
    /// <summary>
    /// Answers the power-sequencer functions with the argument and reply types that
    /// PowerSequencerManager writes and reads (bool as one byte, the channel test as int[]). Each
    /// client session drives the sequencer through a driver session id of its own; opening the
    /// card for write uses it exclusively on the chassis, so another session's Open is Busy.
    /// </summary>
    public sealed class PowerSequencerHandler : IFunctionHandler
    {
        // Function ids (Obnotra.Lxi.PowerSequencer FunctionId values).
        private const int Open = 0x20000, OpenForRead = 0x20001, Close = 0x20002, GetChannelState = 0x20003;
        private const int SetChannelState = 0x20004, GetChannelTime = 0x20005, SetChannelTime = 0x20006;
        private const int GetChannelEnabled = 0x20007, SetChannelEnabled = 0x20008, ChannelTest = 0x20009;
        private const int Sequence = 0x2000A, SettleTime = 0x2000B, Shutdown = 0x2000C, GetChannelCount = 0x2000D;

        /// <summary>The chassis holds one sequencer card, number 1.</summary>
        private const int CardId = 1;

        /// <summary>Driver session ids 1..MaxSid, shared by every chassis of the process.</summary>
        private const int MaxSid = 50;
        private static readonly HashSet<int> sidsInUse = new HashSet<int>();

        private readonly Dictionary<Session, int> sids = new Dictionary<Session, int>();

        public bool Handle(Request request)
        {
            if ((request.FunctionId & ~0xFFFF) != Open || request.FunctionId > GetChannelCount)
            {
                return false;
            }
            int sid = Sid(request.Session);
            short flag = 0;
            int value = 0;
            switch (request.FunctionId)
            {
                case Open:
                    if (!request.Device.Chassis.UseCard(request.Session, CardType.PowerSequencer, CardId, AccessType.ExclusiveAccess))
                    {
                        request.Reply((int)PipslxErrorCode.Busy);
                        return true;
                    }
                    request.Reply(PipslxModule.Open(sid));
                    return true;
                case OpenForRead:
                    request.Reply(PipslxModule.OpenForRead(sid));
                    return true;
                case Close:
                    if (request.Device.Chassis.CardUsers(CardType.PowerSequencer, CardId).All(u => u.Key == request.Session))
                    {
                        request.Device.Chassis.ReleaseCard(CardType.PowerSequencer, CardId);
                    }
                    request.Reply(PipslxModule.Close(sid));
                    return true;
                case GetChannelState:
                    Reply(request, PipslxModule.GetChanState(sid, request.Read<int>(), ref flag), flag != 0);
                    return true;
                case SetChannelState:
                    request.Reply(PipslxModule.SetChanState(sid, request.Read<int>(), (short)(request.Read<bool>() ? 1 : 0)));
                    return true;
                case GetChannelTime:
                    Reply(request, PipslxModule.GetChanTime(sid, request.Read<int>(), request.Read<int>(), ref value), value);
                    return true;
                case SetChannelTime:
                    request.Reply(PipslxModule.SetChanTime(sid, request.Read<int>(), request.Read<int>(), request.Read<int>()));
                    return true;
                case GetChannelEnabled:
                    Reply(request, PipslxModule.GetChanEnabled(sid, request.Read<int>(), ref flag), flag != 0);
                    return true;
                case SetChannelEnabled:
                    request.Reply(PipslxModule.SetChanEnabled(sid, request.Read<int>(), (short)(request.Read<bool>() ? 1 : 0)));
                    return true;
                case ChannelTest:
                    {
                        // The arguments are the most channels to report and a time the test may take.
                        int length = request.Read<int>();
                        request.Read<int>();
                        int[] states = new int[Math.Max(length, 0)];
                        int status = PipslxModule.ChanTest(sid, states, ref length);
                        Array.Resize(ref states, Math.Max(Math.Min(length, states.Length), 0));
                        Reply(request, status, states);
                        return true;
                    }
                case Sequence:
                    // The second argument is the time the client waits for the reply.
                    value = request.Read<int>();
                    request.Read<int>();
                    request.Reply(PipslxModule.Sequence(sid, value));
                    return true;
                case SettleTime:
                    Reply(request, PipslxModule.SettleTime(sid, ref value), value);
                    return true;
                case Shutdown:
                    request.Reply(PipslxModule.Shutdown(sid));
                    return true;
                default:
                    Reply(request, PipslxModule.GetChanCount(sid, ref value), value);
                    return true;
            }
        }

        /// <summary>The value goes with a successful status only.</summary>
        private static void Reply(Request request, int status, object value)
        {
            if (status == 0)
            {
                request.Reply(status, value);
            }
            else
            {
                request.Reply(status);
            }
        }

        /// <summary>The driver session id of the client session, taken on its first request.</summary>
        private int Sid(Session session)
        {
            lock (sidsInUse)
            {
                int sid;
                if (!sids.TryGetValue(session, out sid))
                {
                    sid = Enumerable.Range(1, MaxSid).First(s => !sidsInUse.Contains(s));
                    sidsInUse.Add(sid);
                    sids.Add(session, sid);
                }
                return sid;
            }
        }

        public int CardCount(CardType cardType)
        {
            return cardType == CardType.PowerSequencer ? 1 : 0;
        }

        public void SessionClosed(Session session)
        {
            lock (sidsInUse)
            {
                int sid;
                if (sids.TryGetValue(session, out sid))
                {
                    PipslxModule.Close(sid);
                    sids.Remove(session);
                    sidsInUse.Remove(sid);
                }
            }
        }
    }
}
