using System;
using System.Collections.Generic;
using Obnotra.Lxi.Communication;
using Obnotra.Lxi.Communication.Filters;
using Obnotra.Properties;

namespace Obnotra.Lxi.PowerSequencer {
    /// <summary>
    /// Identifiers for functions collecting all operations with the power sequencer card.
    /// </summary>
    internal enum FunctionId {
        /// <summary>
        /// Open sits at 0x20000 and each following member takes the next value, so reordering or
        /// inserting members changes the ids sent to the device.
        /// </summary>
        None = 0x00000,
        Open = 0x20000,
        OpenForRead,
        Close,
        GetChannelState,
        SetChannelState,
        GetChannelTime,
        SetChannelTime,
        GetChannelEnabled,
        SetChannelEnabled,
        ChannelTest,
        Sequence,
        SettleTime,
        Shutdown,
        GetChannelCount,
    }

    /// <summary>
    /// Represents error codes for unstable errors.
    /// </summary>
    [Serializable]
    public enum PowerSequencerErrorCode {
        /// <summary>
        /// Intially accepted as the “no error” condition.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Base is 0x3000, so InvalidSession is 0x3001, NotLocalFunction 0x3002 and so on; these
        /// must match the device codes, so members must not be reordered.
        /// </summary>
        Base = 0x3000,

        /// <summary>
        /// The PiLXI-IMPLEMENTATION has encountered an error in which
        /// the unique identifier assigned to a shared resource could not be found.
        /// </summary>
        InvalidSession,

        /// <summary>
        /// An operation was invoked that can only be performed in local mode.
        /// </summary>
        NotLocalFunction,

        /// <summary>
        /// An operation was invoked in an instrument session that is not initialized
        /// </summary>
        NotConnected,

        /// <summary>
        /// An error is detected in the serial communication between the embedded
        /// controllers within the sequencing instrument. Power down the sequencer
        /// for at least 30 seconds. In the unlikely circumstance that this condition
        /// happens repeatedly, contact your Obnotra representative.
        /// </summary>
        NotInitialized,

        /// <summary>
        /// The switching controller on a PXI card has failed its self-test.
        /// This is a fatal condition and the PXI card will need repair at the factory.
        /// </summary>
        SwitchFault,

        /// <summary>
        /// Data of the wrong type was passed as a parameter to a function.
        /// </summary>
        BadFormatData,

        /// <summary>
        /// The switching controller on a PXI card has failed to respond to a sent command.
        /// </summary>
        UnknownCommand,

        /// <summary>
        /// A command was sent to the instrument while the sequencer was busy (e.g.
        /// startup). Wait until the instrument indicates it has completed the
        /// operation upon which it was busy and then retry the command.
        /// </summary>
        Busy,

        /// <summary>
        /// The command Sequence_System_Up was sent while a previous power-up sequence
        /// was still executing.
        /// </summary>
        SequenceUpInProgress,

        /// <summary>
        /// The command Sequence_System_Down was sent while a previous downsequencing
        /// operation was still executing.
        /// </summary>
        SequenceDownInProgress,

        /// <summary>
        /// The command Channel_Test command was sent while a previous channel test
        /// was still executing.
        /// </summary>
        ChannelTestInProgress,

        /// <summary>
        /// An attempt to communicate with a power module failed, possibly because
        /// the device is disconnected.
        /// </summary>
        SerialFailed,

        /// <summary>
        /// A parameter received by a function is the wrong size. Consult your programming
        /// library or our support department for more information.
        /// </summary>
        ParameterSize,

        /// <summary>
        /// An operation was invoked in an instrument session that is not open.
        /// </summary>
        NotOpened,

        /// <summary>
        /// The driver calls viOpen() with a string that is too long. Can only happen
        /// when using PiVISA.
        /// </summary>
        BadVisaResource,
    }

    /// <summary>
    /// Interface of the power sequencer device
    /// </summary>
    internal interface IPowerSequencerManager {
        /// <summary>
        /// Initializes the new instance of PowerSequencerManager class for communicate with first unbusy power sequencer device.
        /// </summary>
        void Connect();

        /// <summary>
        /// Initializes the new instance of PowerSequencerManager class for communicate with power sequencer device on the specified TCP port or VISA resource name.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        void Connect(string resource);

        /// <summary>
        /// Initializes the new instance of PowerSequencerManager class for communicate with power sequencer device on the specified TCP port or VISA resource name..
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection</param>
        /// <param name="echoPort">The number of the TCP port on which multicast datagrams are received.</param>
        void Connect(string resource, int echoPort);

        /// <summary>
        /// Initializes the new instance of PowerSequencerManager class for communicate with power sequencer device with specified device info.
        /// </summary>
        /// <param name="devInfo">Device information which contains data about device.</param>
        void Connect(Obnotra.Lxi.Communication.DeviceInfo devInfo);

        /// <summary>
        /// Initializes the new instance of PowerSequencerManager class for communicate with first unbusy power sequencer device on specified TCP port.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        /// <param name="echoPort">The number of the TCP port on  which multicast datagrams are received.</param>
        /// <param name="rpcPort">The number of TCP port for sending data with rpc.</param>
        void Connect(string resource, int echoPort, int rpcPort);
    }

    /// <summary>
    /// Represents a device manager of the power sequencer.
    /// </summary>
    [Serializable()]
    public sealed class PowerSequencerManager : DeviceManager, IPowerSequencerManager {
        #region ~LxiDeviceManager Members
        /// <summary>
        /// Initializes a new instance of the PowerSequencerManager class.
        /// </summary>
        public PowerSequencerManager() : base() { }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerManager class.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        public PowerSequencerManager(string resource) : base(resource) {
            // Cards are loaded only when the base constructor reached the device; otherwise a
            // later Connect call loads them.
            if(Connected) {
                LoadCards();

                // A "bus" entry in the base's data makes the constructor throw BadVisaResource,
                // after the cards were loaded.
                if(((Dictionary<string, object>)Data).ContainsKey("bus"))
                    throw new PowerSequencerException((int)PowerSequencerErrorCode.BadVisaResource);
            }
        }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerManager class.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        /// <param name="connect">Initialization parameter. If true, manager try to detect and to connect with device.</param>
        public PowerSequencerManager(string resource, bool connect) : base(resource, connect) {
            if(Connected) {
                LoadCards();

                if(((Dictionary<string, object>)Data).ContainsKey("bus"))
                    throw new PowerSequencerException((int)PowerSequencerErrorCode.BadVisaResource);
            }
        }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerManager class.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        /// <param name="echoPort">The number of the TCP port on which multicast datagrams are received.</param>
        public PowerSequencerManager(string resource, int echoPort) : base(resource, echoPort) {
            if(Connected) {
                LoadCards();

                if(((Dictionary<string, object>)Data).ContainsKey("bus"))
                    throw new PowerSequencerException((int)PowerSequencerErrorCode.BadVisaResource);
            }
        }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerManager class.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        /// <param name="echoPort">The number of the TCP port on which multicast datagrams are received.</param>
        /// <param name="connect">Initialization parameter. If true, manager try to detect and to connect with device.</param>
        public PowerSequencerManager(string resource, int echoPort, bool connect) : base(resource, echoPort, connect) {
            if(Connected) {
                LoadCards();

                if(((Dictionary<string, object>)Data).ContainsKey("bus"))
                    throw new PowerSequencerException((int)PowerSequencerErrorCode.BadVisaResource);
            }
        }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerManager class.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        /// <param name="echoPort">The number of the TCP port on which multicast datagrams are received.</param>
        /// <param name="rpcPort">The number of TCP port for sending data with rpc.</param>
        public PowerSequencerManager(string resource, int echoPort, int rpcPort) : base(resource, echoPort, rpcPort) {
            if(Connected) {
                LoadCards();

                if(((Dictionary<string, object>)Data).ContainsKey("bus"))
                    throw new PowerSequencerException((int)PowerSequencerErrorCode.BadVisaResource);
            }
        }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerManager class.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        /// <param name="echoPort">The number of the TCP port on which multicast datagrams are received.</param>
        /// <param name="rpcPort">The number of TCP port for sending data with rpc.</param>
        /// <param name="connect">Initialization parameter. If true, manager try to detect and to connect with device.</param>
        public PowerSequencerManager(string resource, int echoPort, int rpcPort, bool connect) : base(resource, echoPort, rpcPort, connect) {
            if(Connected) {
                LoadCards();

                if(((Dictionary<string, object>)Data).ContainsKey("bus"))
                    throw new PowerSequencerException((int)PowerSequencerErrorCode.BadVisaResource);
            }
        }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerManager class with device information.
        /// </summary>
        /// <param name="deviceInfo">Device information which contains all necessary fields.</param>
        public PowerSequencerManager(DeviceInfo deviceInfo) : base(deviceInfo) {
            // The DeviceInfo constructors skip the "bus" check done by the resource-string
            // constructors.
            if(Connected)
                LoadCards();
        }

        /// <summary>
        /// Initializes a new instance of the PowerSequencerManager class with device information.
        /// </summary>
        /// <param name="deviceInfo">Device information which contains all necessary fields.</param>
        /// <param name="connect">Initialization parameter. If true, manager try to detect and to connect with device.</param>
        public PowerSequencerManager(DeviceInfo deviceInfo, bool connect) : base(deviceInfo, connect) {
            if(Connected)
                LoadCards();
        }

        /// <summary>
        /// Connects to the suitable unbusy device in the network.
        /// </summary>
        public override void Connect() {
            // The card list is rebuilt on each connect, replacing cards from any earlier
            // connection.
            base.Connect();
            LoadCards();
        }

        /// <summary>
        /// Connects to the device with the specified resource.
        /// </summary>
        public override void Connect(DeviceInfo devInfo) {
            base.Connect(devInfo);
            LoadCards();
        }

        /// <summary>
        /// Connects to the device with the specified data.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        public override void Connect(string resource) {
            base.Connect(resource);
            LoadCards();
        }

        /// <summary>
        /// Connects to the device with the specified data.
        /// </summary>
        /// <param name="resource">The VISA resource for connection.</param>
        /// <param name="echoPort">The number of the TCP port on which multicast datagrams are received.</param>
        public override void Connect(string resource, int echoPort) {
            base.Connect(resource, echoPort);
            LoadCards();
        }

        /// <summary>
        /// Connects to the device with the specified data.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        /// <param name="echoPort">The number of the TCP port on which multicast datagrams are received.</param>
        /// <param name="rpcPort">The number of TCP port for sending data with rpc.</param>
        public override void Connect(string resource, int echoPort, int rpcPort) {
            base.Connect(resource, echoPort, rpcPort);
            LoadCards();
        }

        /// <summary>
        /// Closes communication with device.
        /// </summary>
        public override void Disconnect() {
            base.Disconnect();
        }

        /// <summary>
        /// Load cards information.
        /// </summary>
        /// <remarks>This method loads cards information and must be called after Connect method.</remarks>
        private void LoadCards() {
            // Card numbers run from 1 to the count; building each card opens and closes the device
            // to read its subunit data, so this makes several round trips per card.
            int countCards = GetCountCardType(CardType.PowerSequencer);
            CardList = new List<ICard>(countCards);

            for(int i = 0; i < countCards; i++) {
                CardList.Add(new PowerSequencerCard(this, i + 1));
            }
        }
        #endregion ~LxiDeviceManager Members

        #region IPowerSequencerManager Members
        #region Methods
        internal void SettleTime(out int time) {
            object[] values;

            // Every reply starts with a status code; anything other than Success is thrown as a
            // PowerSequencerException carrying that code, and only then is the value at index 1
            // read.
            Stream.SendMessage((int)FunctionId.SettleTime);
            values = Stream.ReceiveMessage(typeof(int));

            if((int)values[0] != (int)PowerSequencerErrorCode.Success)
                throw new PowerSequencerException((int)values[0]);

            time = (int)values[1];
        }

        internal void ChannelsCount(out int count) {
            object[] values;

            Stream.SendMessage((int)FunctionId.GetChannelCount);
            values = Stream.ReceiveMessage(typeof(int));

            if((int)values[0] != (int)PowerSequencerErrorCode.Success)
                throw new PowerSequencerException((int)values[0]);

            count = (int)values[1];
        }

        /// <summary>
        /// Open, OpenForRead and Close hold a lock on this manager so their request and reply pair
        /// is not interleaved; the other requests are not locked and can interleave if called from
        /// several threads.
        /// </summary>
        internal void Open() {
            object[] values;

            lock(this) {
                Stream.SendMessage((int)FunctionId.Open);
                values = Stream.ReceiveMessage();

                if((int)values[0] != (int)PowerSequencerErrorCode.Success)
                    throw new PowerSequencerException((int)values[0]);
            }
        }

        internal void OpenForRead() {
            object[] values;

            lock(this) {
                Stream.SendMessage((int)FunctionId.OpenForRead);
                values = Stream.ReceiveMessage();

                if((int)values[0] != (int)PowerSequencerErrorCode.Success)
                    throw new PowerSequencerException((int)values[0]);
            }
        }

        internal void Close() {
            object[] values;

            lock(this) {
                Stream.SendMessage((int)FunctionId.Close);
                values = Stream.ReceiveMessage();

                if((int)values[0] != (int)PowerSequencerErrorCode.Success)
                    throw new PowerSequencerException((int)values[0]);
            }
        }

        internal void GetChannelState(int channel, out bool state) {
            object[] values;

            Stream.SendMessage((int)FunctionId.GetChannelState, channel);
            values = Stream.ReceiveMessage(typeof(bool));

            if((int)values[0] != (int)PowerSequencerErrorCode.Success)
                throw new PowerSequencerException((int)values[0]);

            state = (bool)values[1];
        }

        internal void GetChannelEnabled(int channel, out bool state) {
            object[] values;

            Stream.SendMessage((int)FunctionId.GetChannelEnabled, channel);
            values = Stream.ReceiveMessage(typeof(bool));

            if((int)values[0] != (int)PowerSequencerErrorCode.Success)
                throw new PowerSequencerException((int)values[0]);

            state = (bool)values[1];
        }

        internal void SetChannelState(int channel, bool state) {
            object[] values;

            Stream.SendMessage((int)FunctionId.SetChannelState, channel, state);
            values = Stream.ReceiveMessage();

            if((int)values[0] != (int)PowerSequencerErrorCode.Success)
                throw new PowerSequencerException((int)values[0]);
        }

        internal void GetChannelTime(int channel, int timeType, out int time) {
            object[] values;

            Stream.SendMessage((int)FunctionId.GetChannelTime, channel, timeType);
            values = Stream.ReceiveMessage(typeof(int));

            if((int)values[0] != (int)PowerSequencerErrorCode.Success)
                throw new PowerSequencerException((int)values[0]);

            time = (int)values[1];
        }

        internal void SetChannelTime(int channel, int timeType, int time) {
            object[] values;

            Stream.SendMessage((int)FunctionId.SetChannelTime, channel, timeType, time);
            values = Stream.ReceiveMessage();

            if((int)values[0] != (int)PowerSequencerErrorCode.Success)
                throw new PowerSequencerException((int)values[0]);
        }

        internal void SetChannelEnabled(int channel, bool enabled) {
            object[] values;

            Stream.SendMessage((int)FunctionId.SetChannelEnabled, channel, enabled);
            values = Stream.ReceiveMessage();

            if((int)values[0] != (int)PowerSequencerErrorCode.Success)
                throw new PowerSequencerException((int)values[0]);
        }

        internal void ChannelTest(int maxChannels, out int[] testData) {
            // The channel test is sent with a fixed 5000 ms time.
            int time = 5000;
            object[] values;

            Stream.SendMessage((int)FunctionId.ChannelTest, maxChannels, time);
            values = Stream.ReceiveMessage(typeof(int[]));

            if((int)values[0] != (int)PowerSequencerErrorCode.Success)
                throw new PowerSequencerException((int)values[0]);

            testData = (int[])values[1];
        }

        internal void Sequence(PowerSequencerSubunit subunit, int sequenceType) {
            // The wait for the reply starts from the stream's current read timeout and is raised
            // to the longest channel delay of the requested sequence.
            int timeOut = Stream.ReadTimeout;
            int channelTime = 0;
            object[] values;

            for(int i = 1; i <= subunit.ChannelsCount; i++) {
                // Start uses the power-on delays and any other value uses the power-off delays.
                GetChannelTime(i, sequenceType == (int)SequenceType.Start ? (int)TimeType.StartSequenceTime : (int)TimeType.StopSequenceTime, out channelTime);
                if(timeOut < channelTime)
                    timeOut = channelTime;
            }
            // 5000 ms is added on top; for example a read timeout of 2000 with a longest delay of
            // 8000 gives 8000 + 5000 = 13000 ms.
            timeOut += 5000;

            Stream.SendMessage((int)FunctionId.Sequence, sequenceType, timeOut);
            values = Stream.ReceiveMessage();

            if((int)values[0] != (int)PowerSequencerErrorCode.Success)
                throw new PowerSequencerException((int)values[0]);
        }

        internal void EmergencyShutdown() {
            object[] values;

            // Unlike Sequence, no per-channel delays are read first, so shutdown is a single
            // request.
            Stream.SendMessage((int)FunctionId.Shutdown);
            values = Stream.ReceiveMessage();

            if((int)values[0] != (int)PowerSequencerErrorCode.Success)
                throw new PowerSequencerException((int)values[0]);
        }
        #endregion Methods
        #endregion IPowerSequencerManager members
    }
}
