/*
 * Declares static P/Invoke bindings to the native library pi40iv32.dll for sessions, channel
 * connections, attributes, digital subunits and battery calls, each returning the native int
 * status. A caller opens a session with Init or InitWithOptions, which writes an int handle into
 * newVi. Every other call takes that handle as vi, and Close ends the session. Attribute and error
 * identifiers are base constants plus small offsets, and the enums below give those sums names to
 * pass as the attribute argument or to compare with a status. The CanConnect and SubInfo wrappers
 * turn raw int outputs into the PathCapability and SubunitType enums.
 */
namespace Obnotra.Pi40iv.Interop
{
   using System;
   using System.Runtime.InteropServices;
   using System.Text;


   /// <summary>
   /// Holds only static members, so it is used by name and never needs an instance. The base
   /// constants are internal so the enums in this assembly can build their values from them.
   /// </summary>
   public sealed class Pi40ivModule
   {
      // Error constants
      internal const int IviAttrBase = 1000000;
      /// <summary>
      /// Attribute ids are a base plus an offset, e.g. IviClassPublicAttrBase + 1 = 1250001 for
      /// ConfigurationAttributes.IsSourceChannel. The three public bases are 100000 apart, so
      /// offsets in the hundreds keep the ranges from overlapping.
      /// </summary>
      internal const int IviEnginePublicAttrBase = 1050000;
      internal const int IviClassPublicAttrBase = 1250000;
      internal const int IviSpecificPublicAttrBase = 1150000;
      /// <summary>
      /// The two warning bases are positive and the three error bases negative, so within ErrorCode
      /// the sign of a status separates warnings from errors. Class warnings start 8192 above
      /// IviWarnBase.
      /// </summary>
      internal const int IviWarnBase = 1073348608;
      internal const int IviClassWarnBase = 1073356800;
      /// <summary>
      /// Each error base is 8192 above the previous one, e.g. IviSpecificErrorBase + 1 =
      /// -1074118655 for ErrorCode.BadSession. Offsets used here stay well inside that spacing.
      /// </summary>
      internal const int IviErrorBase = -1074135040;
      internal const int IviClassErrorBase = -1074126848;
      internal const int IviSpecificErrorBase = -1074118656;

      // Constants
      private const string LIBRARYNAME = "pi40iv32.dll";
      private const string FUNCPREFIX = "pi40iv_";


      // Init & close
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_InitWithOptions")]
      public static extern int InitWithOptions(string resourceName, short IDQuery, short resetDevice, string optionString, ref int newVi);

      /// <summary>
      /// Same as InitWithOptions without the option string. newVi is passed by ref and receives the
      /// handle used as vi by every other call. No CharSet is given, so string arguments throughout
      /// this class are marshalled as ANSI.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_init")]
      public static extern int Init(string resourceName, short IDQuery, short resetDevice, ref int newVi);

      /// <summary>
      /// Call last for a session. The int handle stays in the caller's variable, since nothing here
      /// clears it.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_close")]
      public static extern int Close(int vi);

      // Utility
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetNextCoercionRecord")]
      public static extern int GetNextCoercionRecord(int vi, int bufSize, StringBuilder record);

      /// <summary>
      /// LockSession and UnlockSession take the same 16-bit short by ref, so one variable can be
      /// passed to both calls to track whether this caller holds the lock.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_LockSession")]
      public static extern int LockSession(int vi, ref short callerHasLock);      

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_UnlockSession")]
      public static extern int UnlockSession(int vi, ref short callerHasLock);      

      
      // Connections
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_Connect")]
      public static extern int Connect(int vi, string channel1, string channel2);

      /// <summary>
      /// Channels are identified by name strings, and Disconnect takes the same pair of names as
      /// the Connect it undoes.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_Disconnect")]
      public static extern int Disconnect(int vi, string channel1, string channel2);

      /// <summary>
      /// Takes only the handle, unlike Disconnect, which needs a channel pair.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_DisconnectAll")]
      public static extern int DisconnectAll(int vi);

      /// <summary>
      /// pathList is filled through a StringBuilder. The marshaller allocates a native buffer from
      /// the builder's capacity, so set Capacity to at least bufSize before the call.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetPath")]
      public static extern int GetPath(int vi, string channel1, string channel2, int bufSize, StringBuilder pathList);

      /// <summary>
      /// Takes the whole path as one string, in the same text form that GetPath writes into its
      /// builder.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_SetPath")]
      public static extern int SetPath(int vi, string pathList);

      /// <summary>
      /// Private because the native side reports the capability as a plain int. The public
      /// CanConnect wrapper converts it to PathCapability.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_CanConnect")]
      private static extern int _CanConnect(int vi, string channel1, string channel2, ref int pathCapability);

      /// <summary>
      /// isDebounced is an int here, unlike the 16-bit short used for boolean attributes elsewhere
      /// in this class.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_IsDebounced")]
      public static extern int IsDebounced(int vi, ref int isDebounced);

      /// <summary>
      /// maxTime is passed straight through. ErrorCode.MaxTimeExceeded is the member named for
      /// running past a time limit.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_WaitForDebounce")]
      public static extern int WaitForDebounce(int vi, int maxTime);

      
      // Interchangeability and cloning
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_error_query")]
      public static extern int ErrorQuery(int vi, ref int errorCode, StringBuilder errorMessage);

      /// <summary>
      /// ErrorQuery, ErrorMessage, SelfTest and RevisionQuery pass StringBuilders without a length
      /// argument. The builder's capacity is therefore the only bound on the text written, so
      /// allocate it before calling.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_error_message")]
      public static extern int ErrorMessage(int vi, int errorCode, StringBuilder errorMessage);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_reset")]
      public static extern int Reset(int vi);

      /// <summary>
      /// selfTestResult comes back as a short by ref, alongside the message text.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_self_test")]
      public static extern int SelfTest(int vi, ref short selfTestResult, StringBuilder selfTestMessage);

      /// <summary>
      /// Takes two builders, one for each revision string, and neither has a length argument.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_revision_query")]
      public static extern int RevisionQuery(int vi, StringBuilder instrumentDriverRevision, StringBuilder firmwareRevision);
      
      /// <summary>
      /// index selects a channel by number, and bufSize bounds the name written into the builder.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetChannelName")]
      public static extern int GetChannelName(int vi, int index, int bufSize, StringBuilder name);

      /// <summary>
      /// The Get, Set and Check families share one shape: the handle, a channel name, an attribute
      /// id from the enums below cast to int, and a value whose C# type matches the suffix.
      /// ViSession values are carried as int, like vi itself.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetAttributeViInt32")]
      public static extern int GetAttributeViInt32(int vi, string channelName, int attribute, ref int value);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetAttributeViReal64")]
      public static extern int GetAttributeViReal64(int vi, string channelName, int attribute, ref double value);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetAttributeViString")]
      public static extern int GetAttributeViString(int vi, string channelName, int attribute, int bufsize, StringBuilder value);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetAttributeViSession")]
      public static extern int GetAttributeViSession(int vi, string channelName, int attribute, ref int value);      

      /// <summary>
      /// Booleans cross as short rather than C# bool, which the default marshaller would send as a
      /// 4-byte value, so callers convert to and from numbers themselves.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetAttributeViBoolean")]
      public static extern int GetAttributeViBoolean(int vi, string channelName, int attribute, ref short value);      

     /// <summary>
     /// Set calls pass the value directly, while the matching Get call uses ref for the same type.
     /// </summary>
     [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_SetAttributeViInt32")]
      public static extern int SetAttributeViInt32(int vi, string channelName, int attribute,  int value);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_SetAttributeViReal64")]
      public static extern int SetAttributeViReal64(int vi, string channelName, int attribute,  double value);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_SetAttributeViString")]
      public static extern int SetAttributeViString(int vi, string channelName, int attribute, string value);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_SetAttributeViSession")]
      public static extern int SetAttributeViSession(int vi, string channelName, int attribute,  int value);      

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_SetAttributeViBoolean")]
      public static extern int SetAttributeViBoolean(int vi, string channelName, int attribute, short value);      

      /// <summary>
      /// Check calls have exactly the same parameters as the Set call of the same type, so
      /// switching between them only changes the method name.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_CheckAttributeViInt32")]
      public static extern int CheckAttributeViInt32(int vi, string channelName, int attribute, int value);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_CheckAttributeViReal64")]
      public static extern int CheckAttributeViReal64(int vi, string channelName, int attribute, double value);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_CheckAttributeViString")]
      public static extern int CheckAttributeViString(int vi, string channelName, int attribute, string value);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_CheckAttributeViSession")]
      public static extern int CheckAttributeViSession(int vi, string channelName, int attribute, int value);      

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_CheckAttributeViBoolean")]
      public static extern int CheckAttributeViBoolean(int vi, string channelName, int attribute, short value);      

      /// <summary>
      /// Input and output subunits are counted separately by GetNumberInputSubs and
      /// GetNumberOutputSubs. Per-subunit calls take InSub or OutSub as the subunit number.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetNumberInputSubs")]
      public static extern int GetNumberInputSubs(int vi, ref int InSubs);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetInputSizeBits")]
      public static extern int GetInputSizeBits(int vi, int InSub, ref int Size);

      /// <summary>
      /// The size in dwords maps onto the int[] buffers below at one 32-bit int per dword. The size
      /// in bits goes with the per-bit calls.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetInputSizeDwords")]
      public static extern int GetInputSizeDwords(int vi, int InSub, ref int Size);

      /// <summary>
      /// State comes back by ref as an int for the single bit BitNum within subunit InSub.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetInputBit")]
      public static extern int GetInputBit(int vi, int InSub, int BitNum, ref int State);

      /// <summary>
      /// [In, Out] makes the values written by the call appear in Data. The length is not passed,
      /// so Data must already be large enough, for example GetInputSizeDwords elements for the same
      /// InSub.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetInputSub")]
      public static extern int GetInputSub(int vi, int InSub, [In, Out] int [] Data);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetNumberOutputSubs")]
      public static extern int GetNumberOutputSubs(int vi, ref int OutSubs);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetOutputSizeBits")]
      public static extern int GetOutputSizeBits(int vi, int OutSub, ref int Size);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetOutputSizeDwords")]
      public static extern int GetOutputSizeDwords(int vi, int OutSub, ref int Size);

      /// <summary>
      /// SetOutputBit passes State by value, while GetOutputBit returns it by ref as an int.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_SetOutputBit")]
      public static extern int SetOutputBit(int vi, int OutSub, int BitNum, int State);

      /// <summary>
      /// [In] only: the native side reads Data, and nothing is copied back into the array.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_SetOutputSub")]
      public static extern int SetOutputSub(int vi, int OutSub, [In] int[] Data);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetOutputBit")]
      public static extern int GetOutputBit(int vi, int OutSub, int BitNum, ref int State);

      /// <summary>
      /// Same buffer rule as GetInputSub, with the size taken from GetOutputSizeDwords for the same
      /// OutSub.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetOutputSub")]
      public static extern int GetOutputSub(int vi, int OutSub, [In, Out] int[] Data);

      /// <summary>
      /// Private because Type arrives as a plain int, which the public SubInfo converts to
      /// SubunitType. InOut is a short passed through unchanged.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_SubInfo")]
      private static extern int _SubInfo(int vi, int Sub, short InOut, ref int Type, ref int Rows, ref int Cols);

      /// <summary>
      /// Battery calls address a subunit by SubNum. BatterySimulatorSubUnit gives the value 0 a
      /// name for this argument.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_BattSetVoltage")]
      public static extern int BattSetVoltage(int vi, int SubNum, double Voltage);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_BattGetVoltage")]
      public static extern int BattGetVoltage(int vi, int SubNum, ref double Voltage);

      /// <summary>
      /// Current follows the same pattern as voltage: a double by value to set and by ref to get.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_BattSetCurrent")]
      public static extern int BattSetCurrent(int vi, int SubNum, double Current);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_BattGetCurrent")]
      public static extern int BattGetCurrent(int vi, int SubNum, ref double Current);

      /// <summary>
      /// Pattern is an int, and BattGetEnable returns the same form by ref.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_BattSetEnable")]
      public static extern int BattSetEnable(int vi, int SubNum, int Pattern);

      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_BattGetEnable")]
      public static extern int BattGetEnable(int vi, int SubNum, ref int Pattern);

      /// <summary>
      /// Interlock is a 16-bit short, like the boolean attribute values.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_BattReadInterlockState")]
      public static extern int BattReadInterlockState(int vi, int SubNum, ref short Interlock);

      /// <summary>
      /// Reads a single int by ref for the whole session and takes no channel or subunit argument.
      /// </summary>
      [DllImport(LIBRARYNAME, EntryPoint = "pi40iv_GetMatrixSplit")]
      public static extern int GetMatrixSplit(int vi, ref int value);

      /// <summary>   Can connect. </summary>
      /// <param name="vi">             The vi. </param>
      /// <param name="channel1">       The first channel in the path being tested. </param>
      /// <param name="channel2">       The second channel in the path being tested. </param>
      /// <param name="pathCapability"> [in,out] Is the path supported. </param>
      public static int CanConnect(int vi, string channel1, string channel2, ref PathCapability pathCapability)
      {
         // Starts at 0, which is not a PathCapability member. If the native call leaves it
         // unwritten, it shows up as the unnamed value 0 after the cast.
         int pathCap = 0;
         // A ref to a PathCapability cannot be passed where ref int is declared, so the native
         // value is collected in this local first.
         int retVal = _CanConnect(vi, channel1, channel2, ref pathCap);
         // The cast does no range check: native 2 becomes PathExists, and 9 becomes an unnamed
         // PathCapability. The output is assigned even when retVal reports an error.
         pathCapability = (PathCapability)pathCap;
         // Returns the native status unchanged, and the wrapper throws nothing of its own.
         return retVal;
      }

      /// <summary>
      /// Converts the int outputs of _SubInfo. All three ref parameters are overwritten from locals
      /// after the call, whatever status it returns.
      /// </summary>
      public static int SubInfo(int vi, int Sub, short InOut, ref SubunitType Type, ref int Rows, ref int Cols)
      {
         int subtype = 0;
         int rows = 0;
         int cols = 0;
         // Locals are needed because ref SubunitType cannot be passed where ref int is declared.
         // Rows and Cols also go through locals, so the caller's variables change only after the
         // call returns.
         int retVal = _SubInfo(vi, Sub, InOut, ref subtype, ref rows, ref cols);
         // For example, native 4 becomes SubunitType.Mat and 10 becomes Batt. Values outside 1 to
         // 11, including the starting 0, cast to unnamed members.
         Type = (SubunitType)subtype;
         Rows = rows;
         Cols = cols;
         return retVal;
      }

   }


   #region Api Enums


   /// <summary>   Values that represent AdvancedSessionInformation. </summary>
   public enum AdvancedSessionInformation
   {
      /// <summary>
      /// Engine attribute ids, e.g. 1050000 + 305 = 1050305 for LogicalName. Cast to int to use
      /// them as the attribute argument of the Get and Set attribute calls.
      /// </summary>
      LogicalName = Pi40ivModule.IviEnginePublicAttrBase + 305,
      IoResourceDescriptor = Pi40ivModule.IviEnginePublicAttrBase + 304
   }


   /// <summary>   Values that represent AdvancedSessionInformationEnum. </summary>
   public enum AdvancedSessionInformationEnum
   {
      IoSessionType = Pi40ivModule.IviEnginePublicAttrBase + 324,
      IoSession = Pi40ivModule.IviEnginePublicAttrBase + 322
   }


   /// <summary>   Values that represent BatterySimulatorSubUnit. </summary>
   public enum BatterySimulatorSubUnit
   {
      AllBattSubUnits = 0
   }


   /// <summary>   Values that represent CardStatus. </summary>
   [Flags]
   public enum CardStatus
   {
      /// <summary>
      /// 0x80000000 does not fit in int, so unchecked is needed. NoCard therefore equals
      /// int.MinValue, the sign bit.
      /// </summary>
      NoCard = unchecked((int) 0x80000000),
      /// <summary>
      /// Every other status is a distinct single bit from 0x40000000 down to 0x00020000, so several
      /// can be combined with | and tested with &amp;.
      /// </summary>
      WrongDriver = 0x40000000,
      EepromErr = 0x20000000,
      Disabled = 0x10000000,
      NoSub = 0x08000000,
      Busy = 0x04000000,
      HwFault = 0x02000000,
      ParityError = 0x01000000,
      PsuInhibited = 0x00800000,
      PsuShutdown = 0x00400000,
      PsuCurrentLimit = 0x00200000,
      Corrupted = 0x00100000,
      CardInaccessible = 0x00080000,
      Uncalibrated = 0x00040000,
      CalibrationDue = 0x00020000,
      /// <summary>
      /// Ok is 0, meaning no bits are set. With Flags, HasFlag(Ok) is true for every value, so test
      /// with == Ok instead.
      /// </summary>
      Ok = 0x00000000
   }


   /// <summary>   Values that represent ConfigurationAttributes. </summary>
   public enum ConfigurationAttributes
   {
      /// <summary>
      /// Offsets 1 to 19 above IviClassPublicAttrBase are each used once across
      /// ConfigurationAttributes, StatusAttributes and DeviceInformationAttributes.
      /// </summary>
      IsSourceChannel = Pi40ivModule.IviClassPublicAttrBase + 1,
      IsConfigurationChannel = Pi40ivModule.IviClassPublicAttrBase + 3
   }


   /// <summary>   Values that represent DeviceInformationAttributes. </summary>
   public enum DeviceInformationAttributes
   {
      SettlingTime = Pi40ivModule.IviClassPublicAttrBase + 4,
      Bandwidth = Pi40ivModule.IviClassPublicAttrBase + 5,
      MaxDcVoltage = Pi40ivModule.IviClassPublicAttrBase + 6,
      MaxAcVoltage = Pi40ivModule.IviClassPublicAttrBase + 7,
      /// <summary>
      /// Declaration order does not follow numeric order here (AC at +9 before DC at +8, and
      /// WireMode at +17 last), so do not rely on member order when iterating.
      /// </summary>
      MaxSwitchingAcCurrent = Pi40ivModule.IviClassPublicAttrBase + 9,
      MaxSwitchingDcCurrent = Pi40ivModule.IviClassPublicAttrBase + 8,
      MaxCarryAcCurrent = Pi40ivModule.IviClassPublicAttrBase + 11,
      MaxCarryDcCurrent = Pi40ivModule.IviClassPublicAttrBase + 10,
      MaxSwitchingAcPower = Pi40ivModule.IviClassPublicAttrBase + 13,
      MaxSwitchingDcPower = Pi40ivModule.IviClassPublicAttrBase + 12,
      MaxCarryAcPower = Pi40ivModule.IviClassPublicAttrBase + 15,
      MaxCarryDcPower = Pi40ivModule.IviClassPublicAttrBase + 14,
      CharacteristicImpedance = Pi40ivModule.IviClassPublicAttrBase + 16,
      NumOfRows = Pi40ivModule.IviClassPublicAttrBase + 18,
      NumOfColumns = Pi40ivModule.IviClassPublicAttrBase + 19,
      WireMode = Pi40ivModule.IviClassPublicAttrBase + 17
   }


   /// <summary>   Values that represent DriverInformation. </summary>
   public enum DriverInformation
   {
      SpecificDriverPrefix = Pi40ivModule.IviEnginePublicAttrBase + 302,
      SupportedInstrumentModels = Pi40ivModule.IviEnginePublicAttrBase + 327,
      InstrumentManufacturer = Pi40ivModule.IviEnginePublicAttrBase + 511,
      InstrumentModel = Pi40ivModule.IviEnginePublicAttrBase + 512,
      InstrumentFirmwareRevision = Pi40ivModule.IviEnginePublicAttrBase + 510,
      SpecificDriverRevision = Pi40ivModule.IviEnginePublicAttrBase + 551,
      SpecificDriverVendor = Pi40ivModule.IviEnginePublicAttrBase + 513,
      SpecificDriverDescription = Pi40ivModule.IviEnginePublicAttrBase + 514,
      SpecificDriverClassSpecMajorVersion = Pi40ivModule.IviEnginePublicAttrBase + 515,
      SpecificDriverClassSpecMinorVersion = Pi40ivModule.IviEnginePublicAttrBase + 516,
      /// <summary>
      /// Written as literals rather than as base plus offset: 1050007 equals
      /// IviEnginePublicAttrBase + 7, and 1050021 equals + 21.
      /// </summary>
      DriverSetup = 1050007,
      InterchangeCheck = 1050021,
      SpecificDriverMajorVersion = Pi40ivModule.IviEnginePublicAttrBase + 503,
      SpecificDriverMinorVersion = Pi40ivModule.IviEnginePublicAttrBase + 504
   }


   /// <summary>   Values that represent DriverMode. </summary>
   [Flags]
   public enum DriverMode
   {
      /// <summary>
      /// Default is 0 and the others are single bits, so they combine: NoWait | Reopen = 0x5.
      /// </summary>
      Default = 0x00000000,
      NoWait = 0x00000001,
      Unlimited = 0x00000002,
      Reopen = 0x00000004,
      IgnoreTest = 0x00000008,
      Debug = 0x00010000
   }


   /// <summary>   Values that represent ErrorCode. </summary>
   public enum ErrorCode
   {
      /// <summary>
      /// Warnings use IviClassWarnBase and are positive, e.g. WarnPathRemains = 1073356801. All
      /// later members are negative errors.
      /// </summary>
      WarnPathRemains = Pi40ivModule.IviClassWarnBase + 1,
      WarnImplicitConnectionExists = Pi40ivModule.IviClassWarnBase + 2,
      /// <summary>
      /// Class errors skip offsets 2, 4, 6 and 7, so not every sum near the base has a name. A
      /// status with no member casts to an unnamed ErrorCode.
      /// </summary>
      InvalidSwitchPath = Pi40ivModule.IviClassErrorBase + 1,
      RsrcInUse = Pi40ivModule.IviClassErrorBase + 3,
      EmptySwitchPath = Pi40ivModule.IviClassErrorBase + 5,
      NoSuchPath = Pi40ivModule.IviClassErrorBase + 8,
      IsConfigurationChannel = Pi40ivModule.IviClassErrorBase + 9,
      NotAConfigurationChannel = Pi40ivModule.IviClassErrorBase + 10,
      AttemptToConnectSources = Pi40ivModule.IviClassErrorBase + 11,
      ExplicitConnectionExists = Pi40ivModule.IviClassErrorBase + 12,
      LegMissingFirstChannel = Pi40ivModule.IviClassErrorBase + 13,
      LegMissingSecondChannel = Pi40ivModule.IviClassErrorBase + 14,
      ChannelDuplicatedInLeg = Pi40ivModule.IviClassErrorBase + 15,
      ChannelDuplicatedInPath = Pi40ivModule.IviClassErrorBase + 16,
      PathNotFound = Pi40ivModule.IviClassErrorBase + 17,
      DiscontinuousPath = Pi40ivModule.IviClassErrorBase + 18,
      CannotConnectDirectly = Pi40ivModule.IviClassErrorBase + 19,
      ChannelsAlreadyConnected = Pi40ivModule.IviClassErrorBase + 20,
      CannotConnectToItself = Pi40ivModule.IviClassErrorBase + 21,
      MaxTimeExceeded = Pi40ivModule.IviClassErrorBase + 22,
      /// <summary>
      /// Specific errors run without gaps from + 1 to + 124, e.g. BadSession = -1074118655 and
      /// BadRange = -1074118532.
      /// </summary>
      BadSession = Pi40ivModule.IviSpecificErrorBase + 1,
      NoInfo = Pi40ivModule.IviSpecificErrorBase + 2,
      CardDisabled = Pi40ivModule.IviSpecificErrorBase + 3,
      BadSub = Pi40ivModule.IviSpecificErrorBase + 4,
      BadChannel = Pi40ivModule.IviSpecificErrorBase + 5,
      NoCalData = Pi40ivModule.IviSpecificErrorBase + 6,
      BadArray = Pi40ivModule.IviSpecificErrorBase + 7,
      MuxIllegal = Pi40ivModule.IviSpecificErrorBase + 8,
      ExcessClosure = Pi40ivModule.IviSpecificErrorBase + 9,
      IllegalMask = Pi40ivModule.IviSpecificErrorBase + 10,
      OutputDisabled = Pi40ivModule.IviSpecificErrorBase + 11,
      FailedInit = Pi40ivModule.IviSpecificErrorBase + 12,
      ReadFail = Pi40ivModule.IviSpecificErrorBase + 13,
      WriteFail = Pi40ivModule.IviSpecificErrorBase + 14,
      VisaOp = Pi40ivModule.IviSpecificErrorBase + 15,
      VisaVersion = Pi40ivModule.IviSpecificErrorBase + 16,
      SubType = Pi40ivModule.IviSpecificErrorBase + 17,
      BadRow = Pi40ivModule.IviSpecificErrorBase + 18,
      BadColumn = Pi40ivModule.IviSpecificErrorBase + 19,
      BadAtten = Pi40ivModule.IviSpecificErrorBase + 20,
      BadVoltage = Pi40ivModule.IviSpecificErrorBase + 21,
      BadCalIndex = Pi40ivModule.IviSpecificErrorBase + 22,
      BadSegment = Pi40ivModule.IviSpecificErrorBase + 23,
      BadFuncCode = Pi40ivModule.IviSpecificErrorBase + 24,
      BadSubswitch = Pi40ivModule.IviSpecificErrorBase + 25,
      BadAction = Pi40ivModule.IviSpecificErrorBase + 26,
      StateCorrupt = Pi40ivModule.IviSpecificErrorBase + 27,
      BadAttrCode = Pi40ivModule.IviSpecificErrorBase + 28,
      EepromWriteTmo = Pi40ivModule.IviSpecificErrorBase + 29,
      IllegalOp = Pi40ivModule.IviSpecificErrorBase + 30,
      BadPot = Pi40ivModule.IviSpecificErrorBase + 31,
      MatrixrIllegal = Pi40ivModule.IviSpecificErrorBase + 32,
      MissingChannel = Pi40ivModule.IviSpecificErrorBase + 33,
      CardInaccessible = Pi40ivModule.IviSpecificErrorBase + 34,
      BadFpFormat = Pi40ivModule.IviSpecificErrorBase + 35,
      Uncalibrated = Pi40ivModule.IviSpecificErrorBase + 36,
      BadResistance = Pi40ivModule.IviSpecificErrorBase + 37,
      BadStore = Pi40ivModule.IviSpecificErrorBase + 38,
      BadMode = Pi40ivModule.IviSpecificErrorBase + 39,
      CoreDriverUnknown = Pi40ivModule.IviSpecificErrorBase + 40,
      /// <summary>
      /// The Stat members, offsets 41 to 55 plus StatOk at 56, follow the same names and order as
      /// the CardStatus bits. They are single error codes, not bit flags.
      /// </summary>
      StatNoCard = Pi40ivModule.IviSpecificErrorBase + 41,
      StatWrongDriver = Pi40ivModule.IviSpecificErrorBase + 42,
      StatEepromErr = Pi40ivModule.IviSpecificErrorBase + 43,
      StatDisabled = Pi40ivModule.IviSpecificErrorBase + 44,
      StatNoSub = Pi40ivModule.IviSpecificErrorBase + 45,
      StatBusy = Pi40ivModule.IviSpecificErrorBase + 46,
      StatHwFault = Pi40ivModule.IviSpecificErrorBase + 47,
      StatParityError = Pi40ivModule.IviSpecificErrorBase + 48,
      StatPsuInhibited = Pi40ivModule.IviSpecificErrorBase + 49,
      StatPsuShutdown = Pi40ivModule.IviSpecificErrorBase + 50,
      StatPsuCurrentLimit = Pi40ivModule.IviSpecificErrorBase + 51,
      StatCorrupted = Pi40ivModule.IviSpecificErrorBase + 52,
      StatCardInaccessible = Pi40ivModule.IviSpecificErrorBase + 53,
      StatUncalibrated = Pi40ivModule.IviSpecificErrorBase + 54,
      StatCalibrationDue = Pi40ivModule.IviSpecificErrorBase + 55,
      StatOk = Pi40ivModule.IviSpecificErrorBase + 56,
      IniModuleNotFound = Pi40ivModule.IviSpecificErrorBase + 57,
      IniFormatVersion = Pi40ivModule.IviSpecificErrorBase + 58,
      IniFileNotFound = Pi40ivModule.IviSpecificErrorBase + 59,
      IniMfgNo = Pi40ivModule.IviSpecificErrorBase + 60,
      NoSetupModelInfo = Pi40ivModule.IviSpecificErrorBase + 61,
      ReadingRegistry = Pi40ivModule.IviSpecificErrorBase + 62,
      WrongCardValues = Pi40ivModule.IviSpecificErrorBase + 63,
      DriverSetupOption2 = Pi40ivModule.IviSpecificErrorBase + 64,
      ResistorValueExc = Pi40ivModule.IviSpecificErrorBase + 65,
      PicmlxCliNotInit = Pi40ivModule.IviSpecificErrorBase + 66,
      PicmlxCliInvalidSession = Pi40ivModule.IviSpecificErrorBase + 67,
      PicmlxCliHostUnavailable = Pi40ivModule.IviSpecificErrorBase + 68,
      PicmlxCliPingDll = Pi40ivModule.IviSpecificErrorBase + 69,
      PicmlxCliPingHandle = Pi40ivModule.IviSpecificErrorBase + 70,
      PicmlxCliPingTimeout = Pi40ivModule.IviSpecificErrorBase + 71,
      PicmlxCliEchobServer = Pi40ivModule.IviSpecificErrorBase + 72,
      PicmlxCliEchobSend = Pi40ivModule.IviSpecificErrorBase + 73,
      PicmlxCliEchobOption = Pi40ivModule.IviSpecificErrorBase + 74,
      PicmlxCliEchobCreate = Pi40ivModule.IviSpecificErrorBase + 75,
      PicmlxCliEchodData = Pi40ivModule.IviSpecificErrorBase + 76,
      PicmlxCliEchodHost = Pi40ivModule.IviSpecificErrorBase + 77,
      PicmlxCliEchodRecv = Pi40ivModule.IviSpecificErrorBase + 78,
      PicmlxCliEchodCreate = Pi40ivModule.IviSpecificErrorBase + 79,
      PicmlxCliSession = Pi40ivModule.IviSpecificErrorBase + 80,
      PicmlxCliConnect = Pi40ivModule.IviSpecificErrorBase + 81,
      PicmlxCliRecvFailed = Pi40ivModule.IviSpecificErrorBase + 82,
      PicmlxCliRecvData = Pi40ivModule.IviSpecificErrorBase + 83,
      PicmlxCliSendFailed = Pi40ivModule.IviSpecificErrorBase + 84,
      PicmlxCliFuncNotLocal = Pi40ivModule.IviSpecificErrorBase + 85,
      PicmlxCliNotConnected = Pi40ivModule.IviSpecificErrorBase + 86,
      PicmlxCliParamSize = Pi40ivModule.IviSpecificErrorBase + 87,
      PicmlxCliBonjourFailed = Pi40ivModule.IviSpecificErrorBase + 88,
      PicmlxSrvInvalidFid = Pi40ivModule.IviSpecificErrorBase + 89,
      PicmlxSrvRpcData = Pi40ivModule.IviSpecificErrorBase + 90,
      PicmlxSrvInvalidCardid = Pi40ivModule.IviSpecificErrorBase + 91,
      PicmlxSrvInvalidAddress = Pi40ivModule.IviSpecificErrorBase + 92,
      PicmlxSrvOpenCard = Pi40ivModule.IviSpecificErrorBase + 93,
      PicmlxSrvAccessDenied = Pi40ivModule.IviSpecificErrorBase + 94,
      PicmlxSrvNotSupported = Pi40ivModule.IviSpecificErrorBase + 95,
      PicmlxSrvDeviceInfo = Pi40ivModule.IviSpecificErrorBase + 96,
      PicmlxSrvOutOfResources = Pi40ivModule.IviSpecificErrorBase + 97,
      PicmlxSrvDataLength = Pi40ivModule.IviSpecificErrorBase + 98,
      PicmlxSrvCardType = Pi40ivModule.IviSpecificErrorBase + 99,
      PicmlxSrvFuncNotImpl = Pi40ivModule.IviSpecificErrorBase + 100,
      PicmlxSrvCardUsedBycli = Pi40ivModule.IviSpecificErrorBase + 101,
      PicmlxSrvUndefined = Pi40ivModule.IviSpecificErrorBase + 102,
      PicmlxSrvWaitTimeout = Pi40ivModule.IviSpecificErrorBase + 103,
      PicmlxSrvDeviceLocked = Pi40ivModule.IviSpecificErrorBase + 104,
      PiplxInvalidSession = Pi40ivModule.IviSpecificErrorBase + 105,
      PiplxFuncNotLoaded = Pi40ivModule.IviSpecificErrorBase + 106,
      PiplxNotConnected = Pi40ivModule.IviSpecificErrorBase + 107,
      PiplxFuncNotLocal = Pi40ivModule.IviSpecificErrorBase + 108,
      PiplxNotInit = Pi40ivModule.IviSpecificErrorBase + 109,
      PiplxParamSize = Pi40ivModule.IviSpecificErrorBase + 110,
      DriverUnknown = Pi40ivModule.IviSpecificErrorBase + 111,
      PicmlxCliBegintrans = Pi40ivModule.IviSpecificErrorBase + 112,
      PicmlxCliEndtrans = Pi40ivModule.IviSpecificErrorBase + 113,
      PicmlxCliInvalidIndex = Pi40ivModule.IviSpecificErrorBase + 114,
      PicmlxCliDirectechoFailed = Pi40ivModule.IviSpecificErrorBase + 115,
      PicmlxCliBroadcastechoFailed = Pi40ivModule.IviSpecificErrorBase + 116,
      CardType = Pi40ivModule.IviSpecificErrorBase + 117,
      BadPole = Pi40ivModule.IviSpecificErrorBase + 118,
      MissingCapability = Pi40ivModule.IviSpecificErrorBase + 119,
      MissingHardware = Pi40ivModule.IviSpecificErrorBase + 120,
      HardwareFault = Pi40ivModule.IviSpecificErrorBase + 121,
      ExecutionFail = Pi40ivModule.IviSpecificErrorBase + 122,
      BadCurrent = Pi40ivModule.IviSpecificErrorBase + 123,
      BadRange = Pi40ivModule.IviSpecificErrorBase + 124
   }


   /// <summary>   Values that represent ErrorInfo. </summary>
   public enum ErrorInfo
   {
      /// <summary>
      /// Engine ids 101 to 103 above IviEnginePublicAttrBase, e.g. PrimaryError = 1050101.
      /// </summary>
      PrimaryError = Pi40ivModule.IviEnginePublicAttrBase + 101,
      SecondaryError = Pi40ivModule.IviEnginePublicAttrBase + 102,
      ErrorElaboration = Pi40ivModule.IviEnginePublicAttrBase + 103
   }


   /// <summary>   Values that represent InstrumentCapabilities. </summary>
   public enum InstrumentCapabilities
   {
      ChannelCount = Pi40ivModule.IviEnginePublicAttrBase + 203,
      GroupCapabilities = Pi40ivModule.IviEnginePublicAttrBase + 401
   }


   /// <summary>   Values that represent PathCapability. </summary>
   public enum PathCapability
   {
      /// <summary>
      /// Numbering starts at 1, so default(PathCapability) is 0 and matches no member. CanConnect
      /// returns its native int through this enum.
      /// </summary>
      PathAvailable = 1,
      PathExists = 2,
      PathUnsupported = 3,
      RsrcInUse = 4,
      SourceConflict = 5,
      ChannelNotAvailable = 6
   }


   /// <summary>   Values that represent ScanModeValues. </summary>
   public enum ScanModeValues
   {
      ValNone = 0
   }


   /// <summary>   Values that represent SelftestFault. </summary>
   public enum SelftestFault
   {
      /// <summary>
      /// Starts at 1, so a result of 0 has no name here.
      /// </summary>
      Unknown = 1,
      WrongDriver = 2,
      EepromError = 3,
      Hardware = 4,
      Parity = 5,
      CardInaccessible = 6
   }


   /// <summary>   Values that represent SpecificAttributes. </summary>
   public enum SpecificAttributes
   {
      /// <summary>
      /// Specific attribute ids, e.g. VxiManfId = 1150001, sit in their own range between the
      /// engine and class bases.
      /// </summary>
      VxiManfId = Pi40ivModule.IviSpecificPublicAttrBase + 1,
      VxiModelCode = Pi40ivModule.IviSpecificPublicAttrBase + 2,
      Changeover = Pi40ivModule.IviSpecificPublicAttrBase + 3,
      InstrumentConfig = Pi40ivModule.IviSpecificPublicAttrBase + 4
   }



   /// <summary>   Values that represent StatusAttributes. </summary>
   public enum StatusAttributes
   {
      /// <summary>
      /// Offset 2 fills the gap between IsSourceChannel (+1) and IsConfigurationChannel (+3).
      /// </summary>
      IsDebounced = Pi40ivModule.IviClassPublicAttrBase + 2
   }


   /// <summary>   Values that represent SubunitType. </summary>
   public enum SubunitType
   {
      /// <summary>
      /// Values 1 to 11 are the ints that SubInfo casts, and there is no member for 0.
      /// </summary>
      Sw = 1,
      Mux = 2,
      Muxm = 3,
      Mat = 4,
      Matr = 5,
      Dig = 6,
      Res = 7,
      Atten = 8,
      Psudc = 9,
      Batt = 10,
      Vsource = 11
   }


   /// <summary>   Values that represent UserOptions. </summary>
   public enum UserOptions
   {
      /// <summary>
      /// The literal ids 1050002 to 1050006 equal IviEnginePublicAttrBase + 2 to + 6, next to
      /// DriverSetup at + 7 in DriverInformation.
      /// </summary>
      RangeCheck = 1050002,
      QueryInstrumentStatus = 1050003,
      Cache = 1050004,
      Simulate = 1050005,
      RecordCoercions = 1050006
   }
   #endregion
}
