// Stand-in for an LXI chassis (see LxiDevice.cs): the piplx functions (Obnotra.Lxi.Piplx FunctionId, 0x0001xxxx),
// answered by the chassis's own card driver, Obnotra.Pilpxi.Interop's PilpxiModule (the libpilpxi.so stand-in).
using System;
using System.IO;
using System.Text;
using Obnotra.Lxi.Communication;
using Obnotra.Pilpxi.Interop;

namespace Obnotra.LxiStandIn
{
    /// <summary>
    /// Answers each piplx function with the argument and reply types PiplxManager writes and reads:
    /// the card id and the arguments in, the driver's status and the values out (values only when
    /// the status is zero).
    /// </summary>
    public sealed class PiplxHandler : IFunctionHandler
    {
        // Function ids (Obnotra.Lxi.Piplx FunctionId values).
        private const int CardId = 0x10000, CardLoc = 0x10001, ClearAll = 0x10003;
        private const int ClearCard = 0x10004, ClearMask = 0x10005, ClearSub = 0x10006, CloseCards = 0x10007;
        private const int CloseSpecifiedCard = 0x10008, ClosureLimit = 0x10009, Diagnostic = 0x1000A, EnumerateSubs = 0x1000B;
        private const int MaskBit = 0x1000C, MaskCrossPoint = 0x1000D, OperateBit = 0x1000E, OperateCrossPoint = 0x1000F;
        private const int OpenSpecifiedCard = 0x10011, ReadBit = 0x10012, ReadCalibration = 0x10013;
        private const int ReadSub = 0x10014, SetMode = 0x10015, SettleTime = 0x10016, Status = 0x10017;
        private const int SubInfo = 0x10018, SubStatus = 0x10019, Version = 0x1001B;
        private const int ViewBit = 0x1001C, ViewCrossPoint = 0x1001D, ViewMask = 0x1001E, ViewMaskBit = 0x1001F;
        private const int ViewMaskCrossPoint = 0x10020, ViewSub = 0x10021, WriteCalibration = 0x10022, WriteMask = 0x10023;
        private const int WriteSub = 0x10024, AttenuatorType = 0x10025, AttenuatorInfo = 0x10026, AttenuatorSetAttenuation = 0x10027;
        private const int AttenuatorGetAttenuation = 0x10028, AttenuatorPadValue = 0x10029, PowerSupplyType = 0x1002A;
        private const int PowerSupplyInfo = 0x1002B, PowerSupplySetVoltage = 0x1002C, PowerSupplyGetVoltage = 0x1002D;
        private const int PowerSupplyEnable = 0x1002E, SubAttribute = 0x1002F, OperateSwitch = 0x10030;
        private const int OpenCardsForRead = 0x10033, OpenSpecifiedCardForRead = 0x10034;
        private const int WriteFloatingPointCalibration = 0x10035, ReadFloatingPointCalibration = 0x10036;
        private const int WriteCalibrationDate = 0x10037, ReadCalibrationDate = 0x10038, SetResistance = 0x10039;
        private const int GetResistance = 0x1003A, SetCalibrationPoint = 0x1003B, ResistorInfo = 0x1003C;
        private const int BirstCapabilities = 0x1003D, BirstInfo = 0x1003E, BirstSetControls = 0x1003F, BirstGetControls = 0x10040;
        private const int BirstMeasurement = 0x10041, BirstWriteCal = 0x10042, BirstReadCal = 0x10043;
        private const int BirstWriteCalDate = 0x10044, BirstReadCalDate = 0x10045, BattSetVoltage = 0x10046;
        private const int BattGetVoltage = 0x10047, BattSetCurrent = 0x10048, BattGetCurrent = 0x10049, BattSetEnable = 0x1004A;
        private const int BattGetEnable = 0x1004B, BattReadInterlockState = 0x1004C, VsourceSetRange = 0x1004D;
        private const int VsourceGetRange = 0x1004E, VsourceSetVoltage = 0x1004F, VsourceGetVoltage = 0x10050;
        private const int VsourceSetEnable = 0x10051, VsourceGetEnable = 0x10052, BirstGetAttribute = 0x10053;
        private const int BirstSetControlsEx = 0x10054, BirstGetControlsEx = 0x10055, ErrorMessage = 0x10056;
        private const int GetAttribute = 0x10058, SetAttribute = 0x10059, GetCardTemperature = 0x1005B;
        private const int DioCheckPortDisabled = 0x1005C, DioGetChannelDirection = 0x1005D, DioGetPortDirection = 0x1005E;
        private const int DioPortReEnable = 0x1005F, DioSetChannelDirection = 0x10060, DioSetPortDirection = 0x10061;

        // Attribute codes the temperature reading is made of.
        private const GetAttributeCodes SensorCount = GetAttributeCodes.TemperatureSensorCount;
        private const GetAttributeCodes TemperaturesCelsius = GetAttributeCodes.TsTemperaturesCelsius;

        private const string PatternFolder = "lxi/pil/sequencer";

        private readonly int cardCount;

        /// <summary>
        /// The cards served are those the driver finds free when the chassis starts.
        /// </summary>
        public PiplxHandler()
        {
            PilpxiModule.CountFreeCards(ref cardCount);
        }

        public bool Handle(Request r)
        {
            // The folder the card driver keeps its pattern files in exists on the chassis.
            Directory.CreateDirectory(Path.Combine(r.Device.RootFolder, PatternFolder));
            int status, i = 0, j = 0, k = 0;
            short s = 0;
            double d = 0;
            float f = 0;
            uint u1, u2, u3;
            StringBuilder text = new StringBuilder(1024);
            switch (r.FunctionId)
            {
                case CardId: status = PilpxiModule.CardId(Int(r), text); Answer(r, status, text.ToString()); break;
                case CardLoc: status = PilpxiModule.CardLoc(Int(r), ref i, ref j); Answer(r, status, i, j); break;
                case ClearAll: Answer(r, PilpxiModule.ClearAll()); break;
                case ClearCard: Answer(r, PilpxiModule.ClearCard(Int(r))); break;
                case ClearMask: Answer(r, PilpxiModule.ClearMask(Int(r), Int(r))); break;
                case ClearSub: Answer(r, PilpxiModule.ClearSub(Int(r), Int(r))); break;
                case CloseCards: Answer(r, PilpxiModule.CloseCards(), 0); break;
                case CloseSpecifiedCard: Answer(r, PilpxiModule.CloseSpecifiedCard(Int(r))); break;
                case ClosureLimit: status = PilpxiModule.ClosureLimit(Int(r), Int(r), ref i); Answer(r, status, i); break;
                case Diagnostic: status = PilpxiModule.Diagnostic(Int(r), text); Answer(r, status, text.ToString()); break;
                case EnumerateSubs: status = PilpxiModule.EnumerateSubs(Int(r), ref i, ref j); Answer(r, status, i, j); break;
                case MaskBit: Answer(r, PilpxiModule.MaskBit(Int(r), Int(r), Int(r), Flag(r))); break;
                case MaskCrossPoint: Answer(r, PilpxiModule.MaskCrosspoint(Int(r), Int(r), Int(r), Int(r), Flag(r))); break;
                case OperateBit: Answer(r, PilpxiModule.OpBit(Int(r), Int(r), Int(r), Flag(r))); break;
                case OperateCrossPoint: Answer(r, PilpxiModule.OpCrosspoint(Int(r), Int(r), Int(r), Int(r), Flag(r))); break;
                case OpenCardsForRead:
                    i = PilpxiModule.OpenCards();
                    Answer(r, 0, i);
                    break;
                case OpenSpecifiedCard:
                case OpenSpecifiedCardForRead:
                    status = PilpxiModule.OpenSpecifiedCard(Int(r), Int(r), ref i);
                    Answer(r, status, i);
                    break;
                case ReadBit: status = PilpxiModule.ReadBit(Int(r), Int(r), Int(r), ref s); Answer(r, status, s != 0); break;
                case ReadCalibration: status = PilpxiModule.ReadCal(Int(r), Int(r), Int(r), ref i); Answer(r, status, i); break;
                case ReadSub: Words(r, PilpxiModule.ReadSub); break;
                case SetMode: Answer(r, 0, (int)PilpxiModule.SetMode((DriverMode)Int(r))); break;
                case SettleTime: status = PilpxiModule.SettleTime(Int(r), Int(r), ref i); Answer(r, status, i); break;
                case Status: Answer(r, 0, PilpxiModule.Status(Int(r))); break;
                case SubInfo:
                    {
                        SubunitType type = 0;
                        status = PilpxiModule.SubInfo(Int(r), Int(r), r.Read<bool>() ? 1 : 0, ref type, ref i, ref j);
                        Answer(r, status, (int)type, i, j);
                        break;
                    }
                case SubStatus: Answer(r, 0, PilpxiModule.SubStatus(Int(r), Int(r))); break;
                case Version: Answer(r, 0, PilpxiModule.Version()); break;
                case ViewBit: status = PilpxiModule.ViewBit(Int(r), Int(r), Int(r), ref s); Answer(r, status, s != 0); break;
                case ViewCrossPoint: status = PilpxiModule.ViewCrosspoint(Int(r), Int(r), Int(r), Int(r), ref s); Answer(r, status, s != 0); break;
                case ViewMask: Words(r, PilpxiModule.ViewMask); break;
                case ViewMaskBit: status = PilpxiModule.ViewMaskBit(Int(r), Int(r), Int(r), ref s); Answer(r, status, s != 0); break;
                case ViewMaskCrossPoint: status = PilpxiModule.ViewMaskCrosspoint(Int(r), Int(r), Int(r), Int(r), ref s); Answer(r, status, s != 0); break;
                case ViewSub: Words(r, PilpxiModule.ViewSub); break;
                case WriteCalibration: Answer(r, PilpxiModule.WriteCal(Int(r), Int(r), Int(r), Int(r))); break;
                case WriteMask: Answer(r, PilpxiModule.WriteMask(Int(r), Int(r), r.Read<int[]>())); break;
                case WriteSub: Answer(r, PilpxiModule.WriteSub(Int(r), Int(r), r.Read<int[]>())); break;
                case AttenuatorType: status = PilpxiModule.AttenType(Int(r), Int(r), text); Answer(r, status, text.ToString()); break;
                case AttenuatorInfo:
                    {
                        SubunitType type = 0;
                        status = PilpxiModule.AttenInfo(Int(r), Int(r), ref type, ref i, ref f);
                        Answer(r, status, (int)type, i, f);
                        break;
                    }
                case AttenuatorSetAttenuation: Answer(r, PilpxiModule.AttenSetAttenuation(Int(r), Int(r), r.Read<float>())); break;
                case AttenuatorGetAttenuation: status = PilpxiModule.AttenGetAttenuation(Int(r), Int(r), ref f); Answer(r, status, f); break;
                case AttenuatorPadValue: status = PilpxiModule.AttenPadValue(Int(r), Int(r), Int(r), ref f); Answer(r, status, f); break;
                case PowerSupplyType: status = PilpxiModule.PsuType(Int(r), Int(r), text); Answer(r, status, text.ToString()); break;
                case PowerSupplyInfo:
                    {
                        SubunitType type = 0;
                        PSUCapability capabilities = 0;
                        double current = 0;
                        status = PilpxiModule.PsuInfo(Int(r), Int(r), ref type, ref d, ref current, ref i, ref capabilities);
                        Answer(r, status, (int)type, d, current, i, (int)capabilities);
                        break;
                    }
                case PowerSupplySetVoltage: Answer(r, PilpxiModule.PsuSetVoltage(Int(r), Int(r), r.Read<double>())); break;
                case PowerSupplyGetVoltage: status = PilpxiModule.PsuGetVoltage(Int(r), Int(r), ref d); Answer(r, status, d); break;
                case PowerSupplyEnable: Answer(r, PilpxiModule.PsuEnable(Int(r), Int(r), Flag(r))); break;
                case SubAttribute: status = PilpxiModule.SubAttribute(Int(r), Int(r), r.Read<bool>() ? 1 : 0, (AttrCode)Int(r), ref i); Answer(r, status, i); break;
                case OperateSwitch:
                    status = PilpxiModule.OpSwitch(Int(r), Int(r), (SwitchFunction)Int(r), Int(r), Int(r), Int(r), (SwitchAction)Int(r), ref s);
                    Answer(r, status, s != 0);
                    break;
                case WriteFloatingPointCalibration:
                    {
                        i = Int(r); j = Int(r); k = Int(r);
                        int offset = Int(r);
                        double[] values = r.Read<double[]>();
                        Answer(r, PilpxiModule.WriteCalFP(i, j, (CalibrationStore)k, offset, values.Length, values));
                        break;
                    }
                case ReadFloatingPointCalibration:
                    {
                        i = Int(r); j = Int(r); k = Int(r);
                        int offset = Int(r);
                        double[] values = new double[Math.Max(Int(r), 0)];
                        Answer(r, PilpxiModule.ReadCalFP(i, j, (CalibrationStore)k, offset, values.Length, values), values);
                        break;
                    }
                case WriteCalibrationDate: Answer(r, PilpxiModule.WriteCalDate(Int(r), Int(r), (CalibrationStore)Int(r), Int(r))); break;
                case ReadCalibrationDate:
                    {
                        int interval = 0;
                        status = PilpxiModule.ReadCalDate(Int(r), Int(r), (CalibrationStore)Int(r), ref i, ref j, ref interval);
                        Answer(r, status, i, j, interval);
                        break;
                    }
                case SetResistance: Answer(r, PilpxiModule.ResSetResistance(Int(r), Int(r), Int(r), r.Read<double>())); break;
                case GetResistance: status = PilpxiModule.ResGetResistance(Int(r), Int(r), ref d); Answer(r, status, d); break;
                case SetCalibrationPoint: Answer(r, PilpxiModule.SetCalPoint(Int(r), Int(r), Int(r))); break;
                case ResistorInfo:
                    {
                        double[] v = new double[7];
                        ResCapability capabilities = 0;
                        status = PilpxiModule.ResInfo(Int(r), Int(r), ref v[0], ref v[1], ref v[2], ref v[3], ref v[4], ref v[5], ref v[6], ref capabilities);
                        Answer(r, status, v[0], v[1], v[2], v[3], v[4], v[5], v[6], (int)capabilities);
                        break;
                    }
                case BirstCapabilities: status = PilpxiModule.BirstCapabilities(Int(r), out u1, out u2, out u3); Answer(r, status, u1, u2, u3); break;
                case BirstInfo:
                    {
                        byte axis1, axis2;
                        status = PilpxiModule.BirstInfo(Int(r), Int(r), out u1, out axis1, out u2, out axis2, out u3);
                        Answer(r, status, u1, axis1, u2, axis2, u3);
                        break;
                    }
                case BirstSetControls: Answer(r, PilpxiModule.BirstSetControls(Int(r), r.Read<uint>())); break;
                case BirstGetControls: status = PilpxiModule.BirstGetControls(Int(r), out u1); Answer(r, status, u1); break;
                case BirstMeasurement: status = PilpxiModule.BirstMeasurement(Int(r), Int(r), out u1); Answer(r, status, u1); break;
                case BirstWriteCal:
                    {
                        i = Int(r); j = Int(r); u1 = r.Read<uint>(); u2 = r.Read<uint>();
                        uint[] values = r.Read<uint[]>();
                        Answer(r, PilpxiModule.BirstWriteCal(i, j, u1, u2, (uint)values.Length, values));
                        break;
                    }
                case BirstReadCal:
                    {
                        i = Int(r); j = Int(r); u1 = r.Read<uint>(); u2 = r.Read<uint>();
                        uint[] values = new uint[Math.Max(Int(r), 0)];
                        Answer(r, PilpxiModule.BirstReadCal(i, j, u1, u2, (uint)values.Length, values), values);
                        break;
                    }
                case BirstWriteCalDate: Answer(r, PilpxiModule.BirstWriteCalDate(Int(r), Int(r))); break;
                case BirstReadCalDate: status = PilpxiModule.BirstReadCalDate(Int(r), Int(r), out u1, out u2); Answer(r, status, u1, u2); break;
                case BattSetVoltage: Answer(r, PilpxiModule.BattSetVoltage(Int(r), Int(r), r.Read<double>())); break;
                case BattGetVoltage: status = PilpxiModule.BattGetVoltage(Int(r), Int(r), ref d); Answer(r, status, d); break;
                case BattSetCurrent: Answer(r, PilpxiModule.BattSetCurrent(Int(r), Int(r), r.Read<double>())); break;
                case BattGetCurrent: status = PilpxiModule.BattGetCurrent(Int(r), Int(r), ref d); Answer(r, status, d); break;
                case BattSetEnable: Answer(r, PilpxiModule.BattSetEnable(Int(r), Int(r), Int(r))); break;
                case BattGetEnable: status = PilpxiModule.BattGetEnable(Int(r), Int(r), ref i); Answer(r, status, i); break;
                case BattReadInterlockState: status = PilpxiModule.BattReadInterlockState(Int(r), Int(r), ref s); Answer(r, status, s != 0); break;
                case VsourceSetRange: Answer(r, PilpxiModule.VsourceSetRange(Int(r), Int(r), r.Read<double>())); break;
                case VsourceGetRange: status = PilpxiModule.VsourceGetRange(Int(r), Int(r), ref d); Answer(r, status, d); break;
                case VsourceSetVoltage: Answer(r, PilpxiModule.VsourceSetVoltage(Int(r), Int(r), r.Read<double>())); break;
                case VsourceGetVoltage: status = PilpxiModule.VsourceGetVoltage(Int(r), Int(r), ref d); Answer(r, status, d); break;
                case VsourceSetEnable: Answer(r, PilpxiModule.VsourceSetEnable(Int(r), Int(r), Int(r))); break;
                case VsourceGetEnable: status = PilpxiModule.VsourceGetEnable(Int(r), Int(r), ref i); Answer(r, status, i); break;
                case BirstGetAttribute:
                    status = PilpxiModule.BirstGetAttribute(Int(r), Int(r), r.Read<bool>(), r.Read<uint>(), out u1);
                    Answer(r, status, u1);
                    break;
                case BirstSetControlsEx: Answer(r, PilpxiModule.BirstSetControlsEx(Int(r), r.Read<uint>(), r.Read<uint>())); break;
                case BirstGetControlsEx: status = PilpxiModule.BirstGetControlsEx(Int(r), r.Read<uint>(), out u1); Answer(r, status, u1); break;
                case ErrorMessage: status = PilpxiModule.ErrorMessage(Int(r), text); Answer(r, status, text.ToString()); break;
                case GetAttribute:
                    {
                        // The value travels as the raw bytes the driver fills, as many as asked for.
                        i = Int(r); j = Int(r);
                        short output = (short)(r.Read<bool>() ? 1 : 0);
                        k = Int(r);
                        byte[] data = new byte[Math.Max(Int(r), 0)];
                        status = data.Length == 0 ? 0 : PilpxiModule.GetAttribute(i, j, output, (GetAttributeCodes)k, ref data);
                        Answer(r, status, data);
                        break;
                    }
                case SetAttribute:
                    {
                        i = Int(r); j = Int(r);
                        short output = (short)(r.Read<bool>() ? 1 : 0);
                        GetAttributeCodes code = (GetAttributeCodes)Int(r);
                        byte[] data = r.Read<byte[]>();
                        if (code == GetAttributeCodes.DioLoadPatternFile || code == GetAttributeCodes.DioSavePatternFile || code == GetAttributeCodes.DioValidatePatternFile)
                            data = DevicePath(r, data);
                        Answer(r, PilpxiModule.SetAttribute(i, j, output, code, data));
                        break;
                    }
                case GetCardTemperature:
                    {
                        i = Int(r); j = Int(r);
                        status = PilpxiModule.GetAttribute(i, j, 1, SensorCount, ref k);
                        double[] temperatures = new double[status == 0 ? k : 0];
                        if (status == 0 && k > 0)
                            status = PilpxiModule.GetAttribute(i, j, 1, TemperaturesCelsius, ref temperatures);
                        Answer(r, status, temperatures);
                        break;
                    }
                case DioCheckPortDisabled: status = PilpxiModule.DioCheckPortDisabled(Int(r), Int(r), ref i); Answer(r, status, i); break;
                case DioGetChannelDirection: status = PilpxiModule.DioGetChannelDirection(Int(r), Int(r), Int(r), ref i); Answer(r, status, i); break;
                case DioGetPortDirection: status = PilpxiModule.DioGetPortDirection(Int(r), Int(r), ref i); Answer(r, status, i); break;
                case DioPortReEnable: Answer(r, PilpxiModule.DioPortReEnable(Int(r), Int(r))); break;
                case DioSetChannelDirection: Answer(r, PilpxiModule.DioSetChannelDirection(Int(r), Int(r), Int(r), Int(r))); break;
                case DioSetPortDirection: Answer(r, PilpxiModule.DioSetPortDirection(Int(r), Int(r), Int(r))); break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>The 41-620 function generator, the last card, counts as a pi620 card.</summary>
        public int CardCount(CardType cardType)
        {
            return cardType == CardType.PiplxCard ? cardCount - 1 : cardType == CardType.pi620 ? 1 : 0;
        }

        public void SessionClosed(Session session)
        {
        }

        private static int Int(Request request)
        {
            return request.Read<int>();
        }

        /// <summary>Reads a bool argument as the driver's 0/1 action.</summary>
        private static short Flag(Request request)
        {
            return (short)(request.Read<bool>() ? 1 : 0);
        }

        /// <summary>Replies with the status, and with the values only when it is zero.</summary>
        private static void Answer(Request request, int status, params object[] values)
        {
            request.Reply(status, status == 0 ? values : new object[0]);
        }

        /// <summary>
        /// Turns a path of the chassis's file system, sent as a zero-ended text, into the path of
        /// the file in the folder that roots it.
        /// </summary>
        private static byte[] DevicePath(Request request, byte[] text)
        {
            int end = Array.IndexOf(text, (byte)0);
            string path = Encoding.ASCII.GetString(text, 0, end < 0 ? text.Length : end);
            return Encoding.ASCII.GetBytes(Path.Combine(request.Device.RootFolder, path.TrimStart('/', '\\')) + "\0");
        }

        /// <summary>Reads a subunit's words: card, subunit and word count in, the words out.</summary>
        private static void Words(Request request, Func<int, int, int[], int> driverCall)
        {
            int card = Int(request), subunit = Int(request);
            int[] data = new int[Math.Max(Int(request), 0)];
            Answer(request, driverCall(card, subunit, data), data);
        }
    }
}
