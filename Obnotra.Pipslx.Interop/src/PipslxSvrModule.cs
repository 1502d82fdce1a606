/*
 * Declares the managed entry points into a native instrument-control library and the error codes
 * used with it. Each method is an extern P/Invoke stub whose native symbol name is built by
 * joining the shared prefix with the function name. Almost every call takes a session id first;
 * only ErrorCodeToMessage and GetVersion do not. Values the native side hands back arrive through
 * ref parameters, and the int return value is passed straight through to the caller.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Obnotra.Pipslx.Interop
{
    public enum PipslxErrorCode
    {
        /// <summary>
        /// Later members take no explicit value, so each is one more than the one before:
        /// InvalidSession is 0x3001, Busy is 0x3008 and EndMark is 0x300E.
        /// </summary>
        Base = 0x3000,
        InvalidSession,
        FuncNotLocal,
        NotConnected,
        NotInit,
        SwitchFault,
        BadFormatData,
        UnknownCmd,
        Busy,
        Sequpinprogress,
        Seqdowninprogress,
        Chantestinprogress,
        EmergencyStop,
        ParamSize,
        EndMark
    }

    /// <summary>
    /// PipslxModule is a sealed class used to declare static methods calling into the Pipslx Server DLL
    /// </summary>
    public sealed class PipslxModule
    {
        // Pipslx Server API names
        // ---------------------------------------------------------------------
        private const string LIBRARYNAME = "pipslx_w32.dll";
        /// <summary>
        /// Attribute arguments must be compile-time constants, so the prefix is a const. An entry
        /// point such as FUNCPREFIX + "Open" then resolves to the symbol PIPSLX_Open.
        /// </summary>
        private const string FUNCPREFIX = "PIPSLX_";

        // Global library functions
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetLastErrorCode")]
        public static extern int GetLastErrorCode(int sid,
                                                  ref int errorCode);

        /// <summary>
        /// With the default ANSI marshalling, the StringBuilder is passed as a writable character
        /// buffer and copied back after the call. Its capacity should be at least bufferLength so
        /// the native side has room to write.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetLastErrorMessage")]
        public static extern int GetLastErrorMessage(int sid,
                                                     StringBuilder buffer,
                                                     int bufferLength);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ErrorCodeToMessage")]
        public static extern int ErrorCodeToMessage(int errorCode,
                                                    StringBuilder buffer,
                                                    int bufferLength);

        /// <summary>
        /// This is the only stub with a 16-bit return value rather than an int.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "IsError")]
        public static extern Int16 IsError(int sid);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetVersion")]
        public static extern int GetVersion();

        // Instrument level functions
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Open")]
        public static extern int Open(int sid);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "OpenForRead")]
        public static extern int OpenForRead(int sid);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Close")]
        public static extern int Close(int sid);

        /// <summary>
        /// The Int16 is passed by reference, so the native call writes the channel state into the
        /// caller's variable.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetChanState")]
        public static extern int GetChanState(int sid,
                                              int chan,
                                              ref Int16 state);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetChanState")]
        public static extern int SetChanState(int sid,
                                              int chan,
                                              Int16 state);

        /// <summary>
        /// timeType is forwarded unchanged, and the result is written back through the time
        /// reference.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetChanTime")]
        public static extern int GetChanTime(int sid,
                                             int chan,
                                             int timeType,
                                             ref int time);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetChanTime")]
        public static extern int SetChanTime(int sid,
                                             int chan,
                                             int timeType,
                                             int time);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetChanEnabled")]
        public static extern int GetChanEnabled(int sid,
                                                int chan,
                                                ref Int16 enabled);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SetChanEnabled")]
        public static extern int SetChanEnabled(int sid,
                                                int chan,
                                                Int16 enabled);

        /// <summary>
        /// The array is marked In and Out, so its contents go to the native side and any changes
        /// come back. badChansLength is passed by reference, so the native call can read it and
        /// overwrite it.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "ChanTest")]
        public static extern int ChanTest(int sid,
                                          [In, Out] int[] badChans,
                                          ref int badChansLength);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Sequence")]
        public static extern int Sequence(int sid,
                                          int sequenceType);

        /// <summary>
        /// This stub takes no channel argument, so the value written into time applies to the whole
        /// session.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "SettleTime")]
        public static extern int SettleTime(int sid,
                                            ref int time);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "Shutdown")]
        public static extern int Shutdown(int sid);

        /// <summary>
        /// chanCount is written through the reference, so callers need a variable to receive it
        /// rather than a literal.
        /// </summary>
        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetChanCount")]
        public static extern int GetChanCount(int sid,
                                              ref int chanCount);

        [DllImport(LIBRARYNAME, EntryPoint = FUNCPREFIX + "GetPICVersion")]
        public static extern int GetPICVersion(int sid,
                                               ref int picVersion);
    }
}
