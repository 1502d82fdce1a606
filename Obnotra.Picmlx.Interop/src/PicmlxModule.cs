/*
 * Exposes the functions of the native picmlx_w32.dll to .NET through P/Invoke, each bound to the
 * export named PICMLX_ followed by the function name. Imports that need no adaptation are public
 * as declared; the others are private externs wrapped by public methods further down. Those
 * wrappers convert the CardType, AccessType and OwnerType enums to int, turn int flags into bool,
 * copy ref results through locals, and refuse negative timeouts before any native call. Connect
 * hands back a session id through Sid, and most other functions take such an id as their first
 * argument.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Obnotra.Picmlx.Interop
{

    /// <summary>
    /// Modular LXI Instrument (PXI, PC-Instrument and FPGA) functions for Picmlx Card.
    /// </summary>
    public sealed class PicmlxModule
    {
        //***************************************************************************
        #region Constants

        /// <summary>
        /// Value of an invalid function result.
        /// </summary>
        public static int InvalidResult = -1;

        /// <summary>
        /// Value of an invalid session.
        /// </summary>
        public static int InvalidSession = -1;

        /// <summary>
        /// Name of library ("picmlx_w32.dll").
        /// </summary>
        private const String LIBRARYNAME = "picmlx_w32.dll";

        /// <summary>
        /// Prefix name of function ("PICMLX_").
        /// </summary>
        private const String FUNCPREFIX = "PICMLX_";

        #endregion

        //***************************************************************************
        #region Imported functions

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Connect")]
        private static extern int _Connect(int Board, String Address, int Port, int Timeout, ref int Sid);

        /// <summary>
        /// Public extern with no wrapper: the id goes to native code as given and the native status
        /// is returned unchanged.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Disconnect")]
        public static extern int Disconnect(int Sid);

        /// <summary>
        /// Kept private so that callers go through EchoBroadcast, which checks the timeout before
        /// this is reached.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "EchoBroadcast")]
        private static extern int _EchoBroadcast(int ListenPort, int Timeout, ref int LxiCount);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "EchoBroadcastEx")]
        private static extern int _EchoBroadcastEx(String BroadcastAddress, int ListenPort, int Timeout, ref int LxiCount);

        /// <summary>
        /// LxiEntry is marshalled by reference: its two ByValTStr strings become fixed inline
        /// character buffers, so native code sees one flat block of four ints followed by the text
        /// fields; longer strings are cut to fit.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "EchoDirect")]
        private static extern int _EchoDirect(String Address, int Port, int Timeout, ref LxiEntry LXI);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetAvailableLXICount")]
        public static extern int GetAvailableLXICount();

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetAvailableLXIEntry")]
        public static extern int GetAvailableLXIEntry(int Index, ref LxiEntry LXI);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetLastErrorCode")]
        public static extern int GetLastErrorCode(int Sid, ref int ErrorCode);

        /// <summary>
        /// The marshaller allocates the native buffer from the StringBuilder's capacity and copies
        /// the text back after the call, so BuffLen should not exceed that capacity.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetLastErrorMessage")]
        public static extern int GetLastErrorMessage(int Sid, StringBuilder Buffer, int BuffLen);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ErrorCodeToMessage")]
        public static extern int ErrorCodeToMessage(int ErrorCode, StringBuilder Str, int StrLen);

        /// <summary>
        /// Default bool marshalling reads a four-byte Win32 BOOL, so any nonzero native value
        /// becomes true.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "IsError")]
        public static extern bool IsError(int Sid);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetVersion")]
        public static extern int GetVersion();

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SbVersion")]
        public static extern int SbVersion(int Sid);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetCountCardType")]
        private static extern int _GetCountCardType(int Sid, int Type);

        /// <summary>
        /// Private because DeviceLock adds the timeout check; DeviceUnlock below takes no timeout
        /// and is public directly.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DeviceLock")]
        private static extern int _DeviceLock(int Sid, int Timeout);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "DeviceUnlock")]
        public static extern int DeviceUnlock(int Sid);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetTotalCardsCount")]
        public static extern int GetTotalCardsCount(int SID, ref int count);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetTotalOpenedCards")]
        public static extern int GetTotalOpenedCards(int SID, ref int count);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetTotalModulesCount")]
        public static extern int GetTotalModulesCount(int SID, ref int count);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetSessionsCount")]
        public static extern int GetSessionsCount(int SID, ref int count);

        /// <summary>
        /// The private externs from here on take plain ints where their public wrappers take enums,
        /// so any int reaching them is sent as is.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetCardSessionsCount")]
        private static extern int _GetCardSessionsCount(int SID, int cardType, int card, ref int count);

        /// <summary>
        /// token is passed as a string using the default ANSI character set of DllImport; length is
        /// sent as given and is not computed from token here.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "UseForeignSession")]
        public static extern int UseForeignSession(int SID, int session, String token, int length);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReleaseForeignSession")]
        public static extern int ReleaseForeignSession(int SID, int session);

        /// <summary>
        /// Same buffer rule as GetLastErrorMessage: length should fit within the capacity of token.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetActiveSession")]
        public static extern int GetActiveSession(int SID, ref int session, StringBuilder token, int length);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "UseCard")]
        private static extern int _UseCard(int SID, int cardType, int card, int exclusive);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "UseCards")]
        private static extern int _UseCards(int SID, int cardType, int exclusive);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReleaseCard")]
        private static extern int _ReleaseCard(int SID, int cardType, int card);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ReleaseCards")]
        private static extern int _ReleaseCards(int SID, int cardType);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "HasExclusiveAccess")]
        private static extern int _HasExclusiveAccess(int SID, int cardType, int card, int ownerType, ref int isExclusive);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "IsCardUsed")]
        private static extern int _IsCardUsed(int SID, int cardType, int card, int ownerType, ref int isUsed);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetConnectedClients")]
        public static extern int GetConnectedClients(int SID, StringBuilder clients, int length);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetConnectedCardClients")]
        private static extern int _GetConnectedCardClients(int SID, int cardType, int card, StringBuilder clients, int length);

        /// <summary>
        /// [In, Out] makes the marshaller copy the int array to native memory and back, so the
        /// caller must allocate cards beforehand; numCards is passed by reference both ways.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetUsedCards")]
        private static extern int _GetUsedCards(int SID, int cardType, [In, Out] int[] cards, ref int numCards);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetUsableCards")]
        private static extern int _GetUsableCards(int SID, int cardType, [In, Out] int[] cards, ref int numCards);

        /// <summary>
        /// Same array contract as GetUsedCards, declared public because it takes no enum to
        /// convert.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetForeignSessions")]
        public static extern int GetForeignSessions(int SID, [In, Out] int[] sessions, ref int numSessions);

        /// <summary>
        /// Takes the int gate that FsOpenGate writes through its ref argument.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsCloseGate")]
        public static extern int FsCloseGate(int SID, int gate);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsCreateDirectory")]
        public static extern int FsCreateDirectory(int SID, String remoteDirectory, int force, int attributes);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsDeleteDirectory")]
        public static extern int FsDeleteDirectory(int SID, String remoteDirectory);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsDeleteFile")]
        public static extern int FsDeleteFile(int SID, String remoteFile);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsDirectoryExists")]
        public static extern int FsDirectoryExists(int SID, String remoteDirectory, ref int exists);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsDownloadFile")]
        public static extern int FsDownloadFile(int SID, String remoteFile, String localFile);

        /// <summary>
        /// The delegate becomes a StdCall function pointer for native code; the caller has to keep
        /// the delegate instance reachable for as long as native code may still call it, or the
        /// garbage collector can reclaim it.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsDownloadFileEx")]
        public static extern int FsDownloadFileEx(int SID, String remoteFile, String localFile, ProgressCallBack progressStatus);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsFileExists")]
        public static extern int FsFileExists(int SID, String remoteFile, ref int exist);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsFindFirstFile")]
        public static extern int FsFindFirstFile(int SID, String remoteFile, ref LxiFindData lxiFindData);

        /// <summary>
        /// Takes the same LxiFindData by reference as FsFindFirstFile, together with a nextFile int
        /// written by native code.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsFindNextFile")]
        public static extern int FsFindNextFile(int SID, ref LxiFindData lxiFindData, ref int nextFile);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsGetDirectoryAttributes")]
        public static extern int FsGetDirectoryAttributes(int SID, String remoteDirectory, ref int attributes);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsGetFileAttributes")]
        public static extern int FsGetFileAttributes(int SID, String remoteFile, ref int attributes);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsOpenGate")]
        public static extern int FsOpenGate(int SID, String gateToken, ref int gate);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsSetDirectoryAttributes")]
        public static extern int FsSetDirectoryAttributes(int SID, String remoteDirectory, int attributes);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsSetFileAttributes")]
        public static extern int FsSetFileAttributes(int SID, String remoteFile, int attributes);

        /// <summary>
        /// force and attributes are plain ints here, unlike the enum-taking wrappers.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsUploadFile")]
        public static extern int FsUploadFile(int SID, String localFile, String remoteFile, int force, int attributes);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "FsUploadFileEx")]
        public static extern int FsUploadFileEx(int SID, String localFile, String remoteFile, ProgressCallBack progressCallBack, int force, int attributes);

        #endregion

        //***************************************************************************
        #region Functions

        public static int Connect(int Board, String Address, int Port, int Timeout, ref int Sid)
        {
            int retVal = 0;
            // ssid starts at zero, so Sid is set to 0 rather than left at the caller's old value
            // when the timeout is refused.
            int ssid = 0;
            // A negative timeout is refused with CliParamSize and _Connect is never called; zero
            // passes through to native code. For example Timeout = -5 returns
            // (int)PicmlxErrorCode.CliParamSize and sets Sid to 0.
            if (Timeout < 0)
            {
                retVal = (int)PicmlxErrorCode.CliParamSize;
            }
            else
            {
                retVal = _Connect(Board, Address, Port, Timeout, ref ssid);
            }
            // Sid is written on every path, after any native call, from the local copy.
            Sid = ssid;
            return retVal;
        }

        /// <summary>
        /// Same guard as Connect: a negative Timeout yields CliParamSize and LxiCount = 0 without
        /// calling native code.
        /// </summary>
        public static int EchoBroadcast(int ListenPort, int Timeout, ref int LxiCount)
        {
            int retVal = 0;
            int count = 0;
            if (Timeout < 0)
            {
                retVal = (int)PicmlxErrorCode.CliParamSize;
            }
            else
            {
                retVal = _EchoBroadcast(ListenPort, Timeout, ref count);
            }
            LxiCount = count;
            return retVal;
        }

        /// <summary>
        /// Follows EchoBroadcast exactly, apart from passing BroadcastAddress through to the native
        /// call unchanged.
        /// </summary>
        public static int EchoBroadcastEx(String BroadcastAddress, int ListenPort, int Timeout, ref int LxiCount)
        {
            int retVal = 0;
            int count = 0;
            if (Timeout < 0)
            {
                retVal = (int)PicmlxErrorCode.CliParamSize;
            }
            else
            {
                retVal = _EchoBroadcastEx(BroadcastAddress, ListenPort, Timeout, ref count);
            }
            LxiCount = count;
            return retVal;
        }

        public static int EchoDirect(String Address, int Port, int Timeout, ref LxiEntry LXI)
        {
            int retVal = 0;
            // A fresh default LxiEntry, with zero ints and null strings, is what LXI receives when
            // the timeout is refused, so callers should check the return code before reading it.
            LxiEntry sLXI = new LxiEntry();
            if (Timeout < 0)
            {
                retVal = (int)PicmlxErrorCode.CliParamSize;
            }
            else
            {
                retVal = _EchoDirect(Address, Port, Timeout, ref sLXI);
            }
            LXI = sLXI;
            return retVal;
        }

        /// <summary>
        /// Native code receives the enum's underlying value, for example 5 for PXM78XX, and its
        /// result is returned directly.
        /// </summary>
        public static int GetCountCardType(int Sid, CardType Type)
        {
            return _GetCountCardType(Sid, (int)Type);
        }

        /// <summary>
        /// Unlike the other guarded wrappers there is no out value; a negative Timeout only changes
        /// the returned status to CliParamSize.
        /// </summary>
        public static int DeviceLock(int Sid, int Timeout)
        {
            int retVal = 0;
            if (Timeout < 0)
            {
                retVal = (int)PicmlxErrorCode.CliParamSize;
            }
            else
            {
                retVal = _DeviceLock(Sid, Timeout);
            }
            return retVal;
        }

        public static int GetCardSessionsCount(int SID, CardType cardType, int card, ref int count)
        {
            int ccount = 0;
            // count is copied from the local only after the call, so it is overwritten on every
            // call, failed ones included, and is 0 if native code left it untouched.
            int retVal = _GetCardSessionsCount(SID, (int)cardType, card, ref ccount);
            count = ccount;
            return retVal;
        }

        /// <summary>
        /// AccessType values 1 to 3 are cast to int; values outside the enum are not refused here
        /// and reach native code as is.
        /// </summary>
        public static int UseCard(int SID, CardType cardType, int card, AccessType exclusive)
        {
            return _UseCard(SID, (int)cardType, card, (int)exclusive);
        }

        /// <summary>
        /// Takes no card index; the other arguments are converted as in UseCard.
        /// </summary>
        public static int UseCards(int SID, CardType cardType, AccessType exclusive)
        {
            return _UseCards(SID, (int)cardType, (int)exclusive);
        }

        public static int ReleaseCard(int SID, CardType cardType, int card)
        {
            return _ReleaseCard(SID, (int)cardType, card);
        }

        public static int ReleaseCards(int SID, CardType cardType)
        {
            return _ReleaseCards(SID, (int)cardType);
        }

        /// <summary>
        /// ownerType is a [Flags] value, so a combination such as ClientSession | OtherSessions is
        /// sent as one int, 1 | 4 = 5.
        /// </summary>
        public static int HasExclusiveAccess(int SID, CardType cardType, int card, OwnerType ownerType, ref bool isExclusive)
        {
            int ise = 0;
            int retVal = _HasExclusiveAccess(SID, (int)cardType, card, (int)ownerType, ref ise);
            // Any nonzero native flag maps to true; isExclusive is set to false whenever native
            // code leaves the local at 0.
            isExclusive = ise != 0;
            return retVal;
        }

        /// <summary>
        /// Uses the same flag and bool conversion as HasExclusiveAccess.
        /// </summary>
        public static int IsCardUsed(int SID, CardType cardType, int card, OwnerType ownerType, ref bool isUsed)
        {
            int isu = 0;
            int retVal = _IsCardUsed(SID, (int)cardType, card, (int)ownerType, ref isu);
            isUsed = isu != 0;
            return retVal;
        }

        /// <summary>
        /// Only cardType is converted; buffer sizing follows the StringBuilder rule noted at the
        /// imports.
        /// </summary>
        public static int GetConnectedCardClients(int SID, CardType cardType, int card, StringBuilder clients, int length)
        {
            return _GetConnectedCardClients(SID, (int)cardType, card, clients, length);
        }

        public static int GetUsedCards(int SID, CardType cardType, [In, Out] int[] cards, ref int numCards)
        {
            // numCards is copied in before the call, so its incoming value reaches native code,
            // and the value native code leaves is copied back afterwards; cards must already be
            // allocated, since only its contents, not its length, can change.
            int numc = numCards;
            int retVal = _GetUsedCards(SID, (int)cardType, cards, ref numc);
            numCards = numc;
            return retVal;
        }
        
        /// <summary>
        /// Same in-and-out count and preallocated array as GetUsedCards.
        /// </summary>
        public static int GetUsableCards(int SID, CardType cardType, [In, Out] int[] cards, ref int numCards)
        {
            int numc = numCards;
            int retVal = _GetUsableCards(SID, (int)cardType, cards, ref numc);
            numCards = numc;
            return retVal;
        }

        #endregion

        //***************************************************************************
    }
}
