/*
 * Serves the cards of one device over two paths, chosen on every call by IsPxiDevice. The local
 * path calls the PilpxiModule driver functions and passes their returned status to Check. The
 * chassis path goes through Call, which sends a FunctionId code and the arguments on Stream and
 * reads a reply whose first value is the status. Each constructor that ends connected, and each
 * Connect override, fills CardList through LoadCards. Call and the card indexer share lock(this),
 * so another thread's exchange never splits a request from its reply. Reply values start at index
 * 1, after the status.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Obnotra.Lxi.Communication;
using Obnotra.Lxi.Piplx.Birst;
using Obnotra.Lxi.Piplx.Interop;
using Obnotra.Pilpxi.Interop;

using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Represents a device manager of the cards of an LXI chassis, or of the local PXI system.
    /// </summary>
    /// <remarks>
    /// On an LXI chassis every operation is sent as its <c>FunctionId</c> with the card id and the
    /// arguments, and the reply carries the driver's status and the values. On a local PXI system
    /// (an empty or "PXI..." resource) the same operation calls the direct I/O driver.
    /// A status other than zero is thrown as a <see cref="PiplxException"/>.
    /// </remarks>
    [Serializable]
    public sealed class PiplxManager : DeviceManager, IPiplxManager
    {
        /// <summary>
        /// Reply type list for functions that return nothing after the status. The status is not
        /// among the listed types, since one-type lists are read at index 1. Call still reads
        /// values[0] and throws on a non-zero status even when this empty list is passed.
        /// </summary>
        private static readonly Type[] NoValues = new Type[0];

        #region Construction

        /// <summary>
        /// Initializes a new instance of the PiplxManager class.
        /// </summary>
        public PiplxManager() : base() { }

        /// <summary>
        /// Initializes a new instance of the PiplxManager class and loads the cards.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection; empty for the local PXI system.</param>
        public PiplxManager(string resource) : base(resource)
        {
            // The test uses Connected from the base constructor, not an argument. When the base
            // did not connect, no cards are loaded here and a later Connect call has to load them.
            if (Connected)
                LoadCards();
        }

        /// <summary>
        /// Initializes a new instance of the PiplxManager class.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        /// <param name="connect">If true, the manager connects to the device and loads its cards.</param>
        public PiplxManager(string resource, bool connect) : base(resource, connect)
        {
            // LoadCards runs only when the base constructor actually left the manager connected,
            // whatever the connect argument asked for.
            if (Connected)
                LoadCards();
        }

        /// <summary>
        /// Initializes a new instance of the PiplxManager class and loads the cards.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        /// <param name="echoPort">The number of the TCP port on which multicast datagrams are received.</param>
        public PiplxManager(string resource, int echoPort) : base(resource, echoPort)
        {
            // If LoadCards throws here, for example because a driver count call returns a non-zero
            // status, the constructor throws and no manager is returned.
            if (Connected)
                LoadCards();
        }

        /// <summary>
        /// Initializes a new instance of the PiplxManager class.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        /// <param name="echoPort">The number of the TCP port on which multicast datagrams are received.</param>
        /// <param name="connect">If true, the manager connects to the device and loads its cards.</param>
        public PiplxManager(string resource, int echoPort, bool connect) : base(resource, echoPort, connect)
        {
            // Same rule as the other constructors: cards are loaded only after a successful base
            // connection.
            if (Connected)
                LoadCards();
        }

        /// <summary>
        /// Initializes a new instance of the PiplxManager class and loads the cards.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        /// <param name="echoPort">The number of the TCP port on which multicast datagrams are received.</param>
        /// <param name="rpcPort">The number of TCP port for sending data with rpc.</param>
        public PiplxManager(string resource, int echoPort, int rpcPort) : base(resource, echoPort, rpcPort)
        {
            // The rpcPort and echoPort values are handled by the base; this class only loads the
            // cards once Connected is true.
            if (Connected)
                LoadCards();
        }

        /// <summary>
        /// Initializes a new instance of the PiplxManager class.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        /// <param name="echoPort">The number of the TCP port on which multicast datagrams are received.</param>
        /// <param name="rpcPort">The number of TCP port for sending data with rpc.</param>
        /// <param name="connect">If true, the manager connects to the device and loads its cards.</param>
        public PiplxManager(string resource, int echoPort, int rpcPort, bool connect) : base(resource, echoPort, rpcPort, connect)
        {
            // Connected decides, so passing connect as true still loads no cards if the base
            // failed to connect without throwing.
            if (Connected)
                LoadCards();
        }

        /// <summary>
        /// Initializes a new instance of the PiplxManager class with device information and loads the cards.
        /// </summary>
        /// <param name="deviceInfo">Device information which contains all necessary fields.</param>
        public PiplxManager(DeviceInfo deviceInfo) : base(deviceInfo)
        {
            // The DeviceInfo fields reach LoadCards through the base, for example through Data,
            // which can name a single bus and device.
            if (Connected)
                LoadCards();
        }

        /// <summary>
        /// Initializes a new instance of the PiplxManager class with device information.
        /// </summary>
        /// <param name="deviceInfo">Device information which contains all necessary fields.</param>
        /// <param name="connect">If true, the manager connects to the device and loads its cards.</param>
        public PiplxManager(DeviceInfo deviceInfo, bool connect) : base(deviceInfo, connect)
        {
            // As with the resource overloads, nothing is loaded while the manager is unconnected.
            if (Connected)
                LoadCards();
        }

        #endregion

        #region Connection

        /// <summary>
        /// Connects to the suitable unbusy device in the network and loads its cards.
        /// </summary>
        public override void Connect()
        {
            // The base connection must come first, because LoadCards reads Data and IsPxiDevice
            // and, for a chassis, sends messages on Stream. If LoadCards throws, the exception
            // leaves Connect after the base has already connected, and CardList keeps its previous
            // value.
            base.Connect();
            LoadCards();
        }

        /// <summary>
        /// Connects to the device with the specified information and loads its cards.
        /// </summary>
        public override void Connect(DeviceInfo devInfo)
        {
            // Connecting with new device information replaces CardList with the cards found on
            // that device.
            base.Connect(devInfo);
            LoadCards();
        }

        /// <summary>
        /// Connects to the device with the specified resource and loads its cards.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        public override void Connect(string resource)
        {
            // The resource decides the path that LoadCards takes: a bus and device pair in Data,
            // the local driver, or the chassis.
            base.Connect(resource);
            LoadCards();
        }

        /// <summary>
        /// Connects to the device with the specified data and loads its cards.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        /// <param name="echoPort">The number of the TCP port on which multicast datagrams are received.</param>
        public override void Connect(string resource, int echoPort)
        {
            // Cards are reloaded on every call, so an earlier card list is dropped and replaced.
            base.Connect(resource, echoPort);
            LoadCards();
        }

        /// <summary>
        /// Connects to the device with the specified data and loads its cards.
        /// </summary>
        /// <param name="resource">TCP port or VISA resource name for connection.</param>
        /// <param name="echoPort">The number of the TCP port on which multicast datagrams are received.</param>
        /// <param name="rpcPort">The number of TCP port for sending data with rpc.</param>
        public override void Connect(string resource, int echoPort, int rpcPort)
        {
            // The order matters here as in the other overloads: base.Connect, then LoadCards.
            base.Connect(resource, echoPort, rpcPort);
            LoadCards();
        }

        /// <summary>
        /// Loads the cards: the one card the resource names by bus and device, else every card of
        /// the local driver (PXI) or of the chassis (LXI). A card that fails to load is reported
        /// through the LoadCardsException event and left out.
        /// </summary>
        private void LoadCards()
        {
            // Cards are gathered in a local list and assigned only at the end. If a count call
            // throws partway through, CardList is left unchanged instead of half-filled.
            List<ICard> cards = new List<ICard>();

            // When the resource carried a bus and a device, only that one card is built. This
            // construction sits outside any try, so its failure goes to the caller instead of the
            // LoadCardsException event.
            if (Data.ContainsKey("bus") && Data.ContainsKey("device"))
            {
                cards.Add(new PiplxCard(this, Convert.ToInt32(Data["bus"]), Convert.ToInt32(Data["device"])));
            }
            else if (IsPxiDevice())
            {
                // Two-step driver query: the count comes first, so that the bus and device arrays
                // can be sized before FindFreeCards fills them. A count of 0 gives empty arrays
                // and no cards.
                int count = 0;
                Check(PilpxiModule.CountFreeCards(ref count));
                int[] buses = new int[count];
                int[] devices = new int[count];
                // FindFreeCards writes pairs into the two arrays at the same index; buses[i] and
                // devices[i] together locate one card.
                Check(PilpxiModule.FindFreeCards(count, buses, devices));

                // A failure of one card is caught inside the loop, so one bad card does not stop
                // the others from loading.
                for (int i = 0; i < count; i++)
                {
                    try
                    {
                        cards.Add(new PiplxCard(this, buses[i], devices[i]));
                    }
                    catch (Exception ex)
                    {
                        // The exception goes to the event and the card is skipped, so CardList can
                        // hold fewer cards than the count.
                        OnLoadCardsException(ex);
                    }
                }
            }
            else
            {
                // On a chassis, cards are numbered from 1. A count of 3 builds cards 1, 2 and 3,
                // and a count of 0 runs no loop.
                int count = GetCountCardType(CardType.PiplxCard);

                for (int i = 1; i <= count; i++)
                {
                    try
                    {
                        // Here a card is made from its chassis number alone, not from a bus and
                        // device pair as on the local path.
                        cards.Add(new PiplxCard(this, i));
                    }
                    catch (Exception ex)
                    {
                        OnLoadCardsException(ex);
                    }
                }
            }

            // A single assignment swaps in the whole new list, replacing any list from an earlier
            // connection.
            CardList = cards;
        }

        #endregion

        #region IPiplxManager Members

        /// <summary>
        /// Gets if shared memory is active. The direct I/O driver used here has no shared memory.
        /// </summary>
        public bool IsPxiSharedMemoryActive
        {
            // Fixed at false on both paths; no driver call is made.
            get { return false; }
        }

        /// <summary>
        /// Gets if shared memory api is installed in the system. The direct I/O driver used here
        /// has no shared memory.
        /// </summary>
        public bool IsPxiSharedMemoryInstalled
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the card at the specified index of the loaded cards.
        /// </summary>
        public override Card this[int index]
        {
            get
            {
                // Takes the same lock as Call, so reading CardList does not interleave with a
                // message exchange. An index outside the list throws from the list itself.
                lock (this)
                {
                    return (Card)CardList[index];
                }
            }
        }

        /// <summary>
        /// Explicit interface member that narrows the cast to PiplxCard. Every card LoadCards adds
        /// is a PiplxCard, so the cast holds for those lists.
        /// </summary>
        PiplxCard IPiplxManager.this[int index]
        {
            get { return (PiplxCard)this[index]; }
        }

        /// <summary>
        /// Clears all the cards.
        /// </summary>
        public void ClearAll()
        {
            // The local path checks the driver status. The chassis path sends no arguments and
            // expects nothing back but the status.
            if (IsPxiDevice())
                Check(PilpxiModule.ClearAll());
            else
                Call(FunctionId.ClearAll, NoValues);
        }

        /// <summary>
        /// Sets the driver's mode flags.
        /// </summary>
        /// <returns>The flags in force before.</returns>
        public int SetMode(Modes mode)
        {
            // The local SetMode result is the previous flag set, not a status, so it is returned
            // without Check.
            if (IsPxiDevice())
                return (int)PilpxiModule.SetMode((DriverMode)mode);
            // The reply is the status followed by one int, the previous flags, read at index 1.
            return (int)Call(FunctionId.SetMode, new[] { typeof(int) }, (int)mode)[1];
        }

        /// <summary>
        /// Returns the version number of the driver.
        /// </summary>
        public int Version()
        {
            // The local driver returns the version number itself, not a status, so no Check is
            // made.
            if (IsPxiDevice())
                return PilpxiModule.Version();
            return (int)Call(FunctionId.Version, new[] { typeof(int) })[1];
        }

        #endregion

        #region Access

        /// <summary>
        /// Gets the library that serves a local PXI system: always the direct I/O driver. An LXI
        /// chassis gives None.
        /// </summary>
        public PxiAccessType GetPXIAccessMethod()
        {
            // The answer depends only on the path: PilpxiAccess for the local driver, None for a
            // chassis.
            return IsPxiDevice() ? PxiAccessType.PilpxiAccess : PxiAccessType.None;
        }

        /// <summary>
        /// Gets the driver's text for an error code.
        /// </summary>
        public string ErrorMesage(int code)
        {
            if (IsPxiDevice())
            {
                // The driver writes the text into this preallocated buffer of 1024 characters. The
                // status of the lookup itself is checked before the text is returned.
                StringBuilder message = new StringBuilder(1024);
                Check(PilpxiModule.ErrorMessage(code, message));
                return message.ToString();
            }
            // On a chassis the code is sent and the text comes back as the reply's one value after
            // the status.
            return (string)Call(FunctionId.ErrorMessage, new[] { typeof(string) }, code)[1];
        }

        /// <summary>
        /// Sends one function to the chassis and reads its reply; a status other than zero is
        /// thrown. The values follow the status in the result.
        /// </summary>
        private object[] Call(FunctionId function, Type[] replyTypes, params object[] arguments)
        {
            // The message is the function code followed by the arguments in order. For example,
            // SubInfo with card 5, subunit 2 and isOutput true becomes {(int)SubInfo, 5, 2, true}.
            object[] message = new object[arguments.Length + 1];
            object[] values;

            message[0] = (int)function;
            arguments.CopyTo(message, 1);
            // Send and receive happen under one lock, so every reply read belongs to the request
            // just sent, even when several threads share the manager.
            lock (this)
            {
                Stream.SendMessage(message);
                values = Stream.ReceiveMessage(replyTypes);
            }

            // values[0] must be the int status. It stays in the returned array, which is why every
            // caller reads its values from index 1.
            if ((int)values[0] != (int)PiplxErrorCode.Success)
                throw new PiplxException((int)values[0]);

            return values;
        }

        /// <summary>
        /// Throws the status of a driver call unless it is zero.
        /// </summary>
        private static void Check(int status)
        {
            // Local-path equivalent of the status test in Call: any non-zero driver return becomes
            // a PiplxException carrying that code.
            if (status != (int)PiplxErrorCode.Success)
                throw new PiplxException(status);
        }

        /// <summary>
        /// The driver's switching calls take a short flag, so true becomes 1 and false becomes 0.
        /// The chassis path sends the bool itself.
        /// </summary>
        private static short Flag(bool value)
        {
            return (short)(value ? 1 : 0);
        }

        #endregion

        #region Cards

        /// <summary>
        /// Fills bus and device through ref. On a chassis they come back as the reply's first and
        /// second values.
        /// </summary>
        internal void CardLocation(int cardNumber, ref int bus, ref int device)
        {
            if (IsPxiDevice())
            {
                // The driver writes bus and device straight into the caller's ref variables.
                Check(PilpxiModule.CardLoc(cardNumber, ref bus, ref device));
                return;
            }
            object[] values = Call(FunctionId.CardLoc, new[] { typeof(int), typeof(int) }, cardNumber);
            bus = (int)values[1];
            device = (int)values[2];
        }

        /// <summary>
        /// The local OpenCards result is not passed to Check, so its status is not thrown here. On
        /// a chassis, Call still throws on a non-zero status, and the one int in the reply is not
        /// used.
        /// </summary>
        internal void OpenCardsForRead()
        {
            if (IsPxiDevice())
                PilpxiModule.OpenCards();
            else
                Call(FunctionId.OpenCardsForRead, new[] { typeof(int) });
        }

        /// <summary>
        /// Same asymmetry as OpenCardsForRead: the driver's return is ignored, while the chassis
        /// status is checked.
        /// </summary>
        internal void CloseCards()
        {
            if (IsPxiDevice())
                PilpxiModule.CloseCards();
            else
                Call(FunctionId.CloseCards, new[] { typeof(int) });
        }

        /// <summary>
        /// This and the read-only variant share one helper and differ only in the FunctionId sent
        /// to a chassis.
        /// </summary>
        internal void OpenSpecifiedCard(int bus, int device, ref int cardId)
        {
            OpenSpecifiedCard(FunctionId.OpenSpecifiedCard, bus, device, ref cardId);
        }

        internal void OpenSpecifiedCardForRead(int bus, int device, ref int cardId)
        {
            OpenSpecifiedCard(FunctionId.OpenSpecifiedCardForRead, bus, device, ref cardId);
        }

        /// <summary>
        /// The function code matters only on a chassis; both FunctionIds reach the same driver call
        /// locally.
        /// </summary>
        private void OpenSpecifiedCard(FunctionId function, int bus, int device, ref int cardId)
        {
            // The direct I/O driver has one way of opening a card, for reading and writing.
            if (IsPxiDevice())
            {
                Check(PilpxiModule.OpenSpecifiedCard(bus, device, ref cardId));
                return;
            }
            // On a chassis the card id is the reply's one value after the status, written back to
            // the caller through ref.
            cardId = (int)Call(function, new[] { typeof(int) }, bus, device)[1];
        }

        internal void CloseSpecifiedCard(int cardId)
        {
            if (IsPxiDevice())
                Check(PilpxiModule.CloseSpecifiedCard(cardId));
            else
                Call(FunctionId.CloseSpecifiedCard, NoValues, cardId);
        }

        /// <summary>
        /// The local driver fills a 256-character buffer. The chassis returns the id text as its
        /// one reply value.
        /// </summary>
        internal void CardId(int cardId, ref string id)
        {
            if (IsPxiDevice())
            {
                StringBuilder text = new StringBuilder(256);
                Check(PilpxiModule.CardId(cardId, text));
                id = text.ToString();
                return;
            }
            id = (string)Call(FunctionId.CardId, new[] { typeof(string) }, cardId)[1];
        }

        internal void ClearCard(int cardId)
        {
            if (IsPxiDevice())
                Check(PilpxiModule.ClearCard(cardId));
            else
                Call(FunctionId.ClearCard, NoValues, cardId);
        }

        /// <summary>
        /// The buffer capacity comes from the MaxDiagLength.Length member, cast to int, so the
        /// driver has room for a diagnostic of that length.
        /// </summary>
        internal string Diagnostic(int cardId)
        {
            if (IsPxiDevice())
            {
                StringBuilder text = new StringBuilder((int)MaxDiagLength.Length);
                Check(PilpxiModule.Diagnostic(cardId, text));
                return text.ToString();
            }
            return (string)Call(FunctionId.Diagnostic, new[] { typeof(string) }, cardId)[1];
        }

        /// <summary>
        /// Returns the input and output subunit counts through ref: the reply's first and second
        /// values on a chassis, or written by the driver locally.
        /// </summary>
        internal void EnumerateSubunits(int cardId, ref int inputSubunits, ref int outputSubunits)
        {
            if (IsPxiDevice())
            {
                Check(PilpxiModule.EnumerateSubs(cardId, ref inputSubunits, ref outputSubunits));
                return;
            }
            object[] values = Call(FunctionId.EnumerateSubs, new[] { typeof(int), typeof(int) }, cardId);
            inputSubunits = (int)values[1];
            outputSubunits = (int)values[2];
        }

        /// <summary>
        /// Gets the type and size of a subunit. Output types are given in this library's
        /// numbering, the driver's code plus 10 (see Subunit.GetOriginalTypeCode).
        /// </summary>
        internal void SubInfo(int cardId, int subunit, bool isOutput, ref SubunitType subunitType, ref int rows, ref int columns)
        {
            // Both paths reduce the driver's type code to a plain int first, so the shift applied
            // below is the same on either path.
            int type;
            if (IsPxiDevice())
            {
                Obnotra.Pilpxi.Interop.SubunitType driverType = 0;
                // The driver takes the direction as 1 or 0, while the chassis message at the next
                // branch carries the bool itself.
                Check(PilpxiModule.SubInfo(cardId, subunit, isOutput ? 1 : 0, ref driverType, ref rows, ref columns));
                type = (int)driverType;
            }
            else
            {
                object[] values = Call(FunctionId.SubInfo, new[] { typeof(int), typeof(int), typeof(int) }, cardId, subunit, isOutput);
                type = (int)values[1];
                rows = (int)values[2];
                columns = (int)values[3];
            }
            // Output types are shifted by 10 and input types keep the driver's code. For example,
            // driver code 3 gives 13 for an output subunit and 3 for an input subunit.
            subunitType = (SubunitType)(isOutput ? type + 10 : type);
        }

        /// <summary>
        /// The local Status return is the status bits themselves and is cast without Check, so a
        /// non-zero value is not thrown. On a chassis, a non-zero reply status is thrown by Call,
        /// and the bits are read at index 1.
        /// </summary>
        internal SubStatus Status(int cardId)
        {
            if (IsPxiDevice())
                return (SubStatus)PilpxiModule.Status(cardId);
            return (SubStatus)(int)Call(FunctionId.Status, new[] { typeof(int) }, cardId)[1];
        }

        internal SubStatus SubStatus(int cardId, int subunit)
        {
            if (IsPxiDevice())
                return (SubStatus)PilpxiModule.SubStatus(cardId, subunit);
            // The same split as Status, with the subunit added to the driver call and to the
            // message.
            return (SubStatus)(int)Call(FunctionId.SubStatus, new[] { typeof(int) }, cardId, subunit)[1];
        }

        /// <summary>
        /// Reads the temperatures of the card's sensors, in degrees Celsius.
        /// </summary>
        internal double[] GetCardTemperature(int cardId, int subunit)
        {
            // Locally, two attribute reads are made on the output side: first the sensor count,
            // then that many doubles. A count of 4 asks for 4 × 8 = 32 bytes.
            if (IsPxiDevice())
            {
                int count = 0;
                // The count has to be known before the array is made, because the driver fills an
                // array of the size it is given.
                GetAttribute(cardId, subunit, true, AttributeCode.TemperatureSensorCount, ref count, sizeof(int));
                double[] temperatures = new double[count];
                GetAttribute(cardId, subunit, true, AttributeCode.TsTemperaturesCelsius, ref temperatures, count * sizeof(double));
                return temperatures;
            }
            // A chassis answers in one exchange, with the whole temperature array as the reply's
            // single value.
            return (double[])Call(FunctionId.GetCardTemperature, new[] { typeof(double[]) }, cardId, subunit)[1];
        }

        #endregion

        #region Switching

        /// <summary>
        /// The action flag becomes 1 or 0 for the driver. The chassis receives the bool and sends
        /// back only a status.
        /// </summary>
        internal void OperateBit(int cardId, int subunit, int bitNumber, bool action)
        {
            if (IsPxiDevice())
                Check(PilpxiModule.OpBit(cardId, subunit, bitNumber, Flag(action)));
            else
                Call(FunctionId.OperateBit, NoValues, cardId, subunit, bitNumber, action);
        }

        internal void ViewBit(int cardId, int subunit, int bitNumber, ref bool state)
        {
            // The driver function is passed as a BitReader, so ViewBit, ReadBit and ViewMaskBit
            // share one implementation and differ only in the FunctionId and the driver call.
            state = ReadState(FunctionId.ViewBit, PilpxiModule.ViewBit, cardId, subunit, bitNumber);
        }

        internal void ReadBit(int cardId, int subunit, int bitNumber, ref bool state)
        {
            state = ReadState(FunctionId.ReadBit, PilpxiModule.ReadBit, cardId, subunit, bitNumber);
        }

        internal void ViewMaskBit(int cardId, int subunit, int bitNumber, ref bool state)
        {
            state = ReadState(FunctionId.ViewMaskBit, PilpxiModule.ViewMaskBit, cardId, subunit, bitNumber);
        }

        /// <summary>
        /// Matches the driver's bit-reading functions, which return a status and write the bit into
        /// a short.
        /// </summary>
        private delegate int BitReader(int cardNum, int subunit, int bitNumber, ref short state);

        private bool ReadState(FunctionId function, BitReader driverCall, int cardId, int subunit, int bitNumber)
        {
            if (IsPxiDevice())
            {
                short state = 0;
                Check(driverCall(cardId, subunit, bitNumber, ref state));
                // Any non-zero short counts as set. The chassis path already returns a bool at
                // index 1.
                return state != 0;
            }
            return (bool)Call(function, new[] { typeof(bool) }, cardId, subunit, bitNumber)[1];
        }

        internal void ViewSub(int cardId, int subunit, ref int[] data)
        {
            // Data is replaced through ref because the chassis path returns a new array instead of
            // filling the one given.
            data = ReadWords(FunctionId.ViewSub, PilpxiModule.ViewSub, cardId, subunit, data);
        }

        internal void ReadSub(int cardId, int subunit, ref int[] data)
        {
            data = ReadWords(FunctionId.ReadSub, PilpxiModule.ReadSub, cardId, subunit, data);
        }

        internal void ViewMask(int cardId, int subunit, ref int[] data)
        {
            data = ReadWords(FunctionId.ViewMask, PilpxiModule.ViewMask, cardId, subunit, data);
        }

        /// <summary>
        /// Shared by ViewSub, ReadSub and ViewMask. Locally the driver fills the caller's array in
        /// place and that same array is returned. On a chassis only data.Length is sent and the
        /// reply's array is returned, so the caller's original array is left untouched.
        /// </summary>
        private int[] ReadWords(FunctionId function, Func<int, int, int[], int> driverCall, int cardId, int subunit, int[] data)
        {
            if (IsPxiDevice())
            {
                Check(driverCall(cardId, subunit, data));
                return data;
            }
            // The length sent tells the chassis how many words to read back; the reply's array can
            // differ in length from data.
            return (int[])Call(function, new[] { typeof(int[]) }, cardId, subunit, data.Length)[1];
        }

        internal void WriteSub(int cardId, int subunit, int[] data)
        {
            // The whole word array goes to the driver locally, or inside the message on a chassis;
            // only the status comes back.
            if (IsPxiDevice())
                Check(PilpxiModule.WriteSub(cardId, subunit, data));
            else
                Call(FunctionId.WriteSub, NoValues, cardId, subunit, data);
        }

        internal void WriteMask(int cardId, int subunit, int[] data)
        {
            // Same shape as WriteSub, with the mask words in place of the switch words.
            if (IsPxiDevice())
                Check(PilpxiModule.WriteMask(cardId, subunit, data));
            else
                Call(FunctionId.WriteMask, NoValues, cardId, subunit, data);
        }

        internal void ClearSub(int cardId, int subunit)
        {
            // Clears the subunit's state with no data. The chassis reply holds only the status.
            if (IsPxiDevice())
                Check(PilpxiModule.ClearSub(cardId, subunit));
            else
                Call(FunctionId.ClearSub, NoValues, cardId, subunit);
        }

        internal void ClearMask(int cardId, int subunit)
        {
            // Counterpart of ClearSub that acts on the mask words.
            if (IsPxiDevice())
                Check(PilpxiModule.ClearMask(cardId, subunit));
            else
                Call(FunctionId.ClearMask, NoValues, cardId, subunit);
        }

        internal void MaskBit(int cardId, int subunit, int bitNumber, bool action)
        {
            // Like OperateBit, the flag becomes a 1 or 0 short for the driver and stays a bool for
            // the chassis.
            if (IsPxiDevice())
                Check(PilpxiModule.MaskBit(cardId, subunit, bitNumber, Flag(action)));
            else
                Call(FunctionId.MaskBit, NoValues, cardId, subunit, bitNumber, action);
        }

        internal void OperateCrosspoint(int cardId, int subunit, int row, int column, bool action)
        {
            // Row and column locate the crosspoint. The action goes out as 1 or 0 locally and as a
            // bool on a chassis.
            if (IsPxiDevice())
                Check(PilpxiModule.OpCrosspoint(cardId, subunit, row, column, Flag(action)));
            else
                Call(FunctionId.OperateCrossPoint, NoValues, cardId, subunit, row, column, action);
        }

        internal void MaskCrosspoint(int cardId, int subunit, int row, int column, bool action)
        {
            // Same argument layout as OperateCrosspoint, sent with the mask function codes.
            if (IsPxiDevice())
                Check(PilpxiModule.MaskCrosspoint(cardId, subunit, row, column, Flag(action)));
            else
                Call(FunctionId.MaskCrossPoint, NoValues, cardId, subunit, row, column, action);
        }

        internal void ViewCrosspoint(int cardId, int subunit, int row, int column, ref bool state)
        {
            // Reads go through ReadCrosspoint, which pairs a FunctionId with the matching driver
            // function.
            state = ReadCrosspoint(FunctionId.ViewCrossPoint, PilpxiModule.ViewCrosspoint, cardId, subunit, row, column);
        }

        internal void ViewMaskCrosspoint(int cardId, int subunit, int row, int column, ref bool state)
        {
            state = ReadCrosspoint(FunctionId.ViewMaskCrossPoint, PilpxiModule.ViewMaskCrosspoint, cardId, subunit, row, column);
        }

        /// <summary>
        /// Signature of the driver's crosspoint readers, which write the state into a short.
        /// </summary>
        private delegate int CrosspointReader(int cardNum, int subunit, int row, int column, ref short state);

        /// <summary>
        /// Any non-zero short is read as set, as in ReadState. The chassis reply already carries a
        /// bool.
        /// </summary>
        private bool ReadCrosspoint(FunctionId function, CrosspointReader driverCall, int cardId, int subunit, int row, int column)
        {
            if (IsPxiDevice())
            {
                short state = 0;
                Check(driverCall(cardId, subunit, row, column, ref state));
                return state != 0;
            }
            return (bool)Call(function, new[] { typeof(bool) }, cardId, subunit, row, column)[1];
        }

        internal void OperateSwitch(int cardId, int subunit, SwitchFunction switchFunction, int segmentNumber, int switchNumber, int subSwitch, SwitchAction switchAction, ref bool state)
        {
            if (IsPxiDevice())
            {
                short result = 0;
                // The library's SwitchFunction and SwitchAction are cast to the driver's enums by
                // numeric value, so the two enum sets must keep the same numbers.
                Check(PilpxiModule.OpSwitch(cardId, subunit, (Obnotra.Pilpxi.Interop.SwitchFunction)switchFunction, segmentNumber, switchNumber, subSwitch, (Obnotra.Pilpxi.Interop.SwitchAction)switchAction, ref result));
                state = result != 0;
                return;
            }
            // On a chassis both enums travel as ints, and the resulting state comes back as a bool
            // at index 1.
            state = (bool)Call(FunctionId.OperateSwitch, new[] { typeof(bool) }, cardId, subunit, (int)switchFunction, segmentNumber, switchNumber, subSwitch, (int)switchAction)[1];
        }

        internal void SettleTime(int cardId, int subunit, ref int time)
        {
            // The driver writes the time straight into the ref variable. The chassis path assigns
            // it from the reply.
            if (IsPxiDevice())
                Check(PilpxiModule.SettleTime(cardId, subunit, ref time));
            else
                time = (int)Call(FunctionId.SettleTime, new[] { typeof(int) }, cardId, subunit)[1];
        }

        internal void ClosureLimit(int cardId, int subunit, ref int limit)
        {
            // Same pattern as SettleTime: the driver fills the ref variable directly, and a
            // chassis supplies the value at index 1.
            if (IsPxiDevice())
                Check(PilpxiModule.ClosureLimit(cardId, subunit, ref limit));
            else
                limit = (int)Call(FunctionId.ClosureLimit, new[] { typeof(int) }, cardId, subunit)[1];
        }

        internal void SubAttribute(int cardId, int subunit, bool isOutput, int attributeCode, ref int value)
        {
            // The int code is cast to the driver's AttrCode by value, and the direction is sent as
            // 1 or 0. The chassis gets the bool and the raw int code.
            if (IsPxiDevice())
                Check(PilpxiModule.SubAttribute(cardId, subunit, isOutput ? 1 : 0, (AttrCode)attributeCode, ref value));
            else
                value = (int)Call(FunctionId.SubAttribute, new[] { typeof(int) }, cardId, subunit, isOutput, attributeCode)[1];
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Reads an attribute into <paramref name="value"/>: a number, an array (filled to its
        /// length) or a StringBuilder (appended to). On LXI <paramref name="length"/> bytes are
        /// asked for.
        /// </summary>
        internal void GetAttribute<T>(int cardId, int subunit, bool isOutput, AttributeCode attributeCode, ref T value, int length)
        {
            // Locally the generic value goes by ref straight to the driver, which does the typing.
            // The length argument is used only on a chassis.
            if (IsPxiDevice())
            {
                Check(PilpxiModule.GetAttribute(cardId, subunit, (short)(isOutput ? 1 : 0), attributeCode, ref value));
                return;
            }

            // A chassis returns raw bytes. The branches below pick how to read them from what
            // value actually is: a text buffer, an array, or anything else as a scalar.
            byte[] data = (byte[])Call(FunctionId.GetAttribute, new[] { typeof(byte[]) }, cardId, subunit, isOutput, (int)attributeCode, length)[1];
            StringBuilder text = value as StringBuilder;
            Array array = value as Array;
            if (text != null)
            {
                // The text ends at the first zero byte, or at the end of the reply when there is
                // none. A reply of 2 bytes, a zero and padding appends exactly 2 characters.
                int end = Array.IndexOf(data, (byte)0);
                text.Append(Encoding.ASCII.GetString(data, 0, end < 0 ? data.Length : end));
            }
            else if (array != null)
            {
                // Copies no more than either side holds. An array of 4 doubles takes 32 bytes, so
                // a 40-byte reply copies 32, and a 16-byte reply fills only the first two elements
                // and leaves the rest unchanged.
                Buffer.BlockCopy(data, 0, array, 0, Math.Min(data.Length, Buffer.ByteLength(array)));
            }
            else
            {
                // Any other T is read as a scalar by FromBytes and cast back to T.
                value = (T)FromBytes(typeof(T), data);
            }
        }

        /// <summary>
        /// Writes an attribute: a number, an array or a text. On LXI the value travels as the
        /// bytes the driver takes.
        /// </summary>
        internal void SetAttribute<T>(int cardId, int subunit, bool isOutput, AttributeCode attributeCode, T value, int length)
        {
            if (IsPxiDevice())
            {
                // The value is handed to the driver as it is. The conversions below are made only
                // for a chassis.
                Check(PilpxiModule.SetAttribute(cardId, subunit, (short)(isOutput ? 1 : 0), attributeCode, value));
                return;
            }

            byte[] data;
            Array array = value as Array;
            if (value is string || value is StringBuilder)
            {
                // Text is sent as ASCII with a zero byte added at the end. "AB" becomes 3 bytes.
                data = Encoding.ASCII.GetBytes(value.ToString() + "\0");
            }
            else if (array != null)
            {
                // Arrays travel as their raw element bytes. Buffer.ByteLength and BlockCopy accept
                // only arrays of primitive types.
                data = new byte[Buffer.ByteLength(array)];
                Buffer.BlockCopy(array, 0, data, 0, data.Length);
            }
            else
            {
                // Everything else goes through ToBytes, which picks the width from the runtime
                // type.
                data = ToBytes(value);
            }
            // The byte array is the last argument of the message; the reply holds only the status.
            Call(FunctionId.SetAttribute, NoValues, cardId, subunit, isOutput, (int)attributeCode, data);
        }

        /// <summary>
        /// A byte type takes the first byte and a double takes 8 bytes. Every other type code is
        /// read as a 4-byte int, so the reply must hold at least that many bytes. BitConverter uses
        /// the machine's byte order.
        /// </summary>
        private static object FromBytes(Type type, byte[] data)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: return data[0];
                case TypeCode.Double: return BitConverter.ToDouble(data, 0);
                default: return BitConverter.ToInt32(data, 0);
            }
        }

        /// <summary>
        /// Mirror of FromBytes: 1 byte for a byte, 8 for a double, and 4 for anything else after
        /// Convert.ToInt32. A short of 5 therefore becomes 4 bytes.
        /// </summary>
        private static byte[] ToBytes(object value)
        {
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Byte: return new byte[] { (byte)value };
                case TypeCode.Double: return BitConverter.GetBytes((double)value);
                default: return BitConverter.GetBytes(Convert.ToInt32(value));
            }
        }

        #endregion

        #region Calibration

        internal void ReadCalibration(int cardId, int subunit, int index, ref int data)
        {
            // The calibration word at the given index is written through ref locally, or read at
            // index 1 of the chassis reply.
            if (IsPxiDevice())
                Check(PilpxiModule.ReadCal(cardId, subunit, index, ref data));
            else
                data = (int)Call(FunctionId.ReadCalibration, new[] { typeof(int) }, cardId, subunit, index)[1];
        }

        internal void WriteCalibration(int cardId, int subunit, int index, int data)
        {
            // One int is written at the index; only the status comes back.
            if (IsPxiDevice())
                Check(PilpxiModule.WriteCal(cardId, subunit, index, data));
            else
                Call(FunctionId.WriteCalibration, NoValues, cardId, subunit, index, data);
        }

        internal void ReadFloatingPointCalibration(int cardId, int subunit, int store, int offset, ref double[] values)
        {
            // values.Length sets how many doubles to read. Locally the driver fills the given
            // array. On a chassis the reply's array replaces it through ref, and the int store is
            // cast to the driver's CalibrationStore by value.
            if (IsPxiDevice())
                Check(PilpxiModule.ReadCalFP(cardId, subunit, (CalibrationStore)store, offset, values.Length, values));
            else
                values = (double[])Call(FunctionId.ReadFloatingPointCalibration, new[] { typeof(double[]) }, cardId, subunit, store, offset, values.Length)[1];
        }

        internal void WriteFloatingPointCalibration(int cardId, int subunit, int store, int offset, double[] data)
        {
            // Locally the count comes from data.Length. A chassis receives the array itself and
            // works out the count from it.
            if (IsPxiDevice())
                Check(PilpxiModule.WriteCalFP(cardId, subunit, (CalibrationStore)store, offset, data.Length, data));
            else
                Call(FunctionId.WriteFloatingPointCalibration, NoValues, cardId, subunit, store, offset, data);
        }

        /// <summary>
        /// Reads the calibration date of a store: the year, the day of the year and the interval
        /// in days.
        /// </summary>
        internal void ReadCalibrationDate(int cardId, int subunit, int store, ref int year, ref int day, ref int interval)
        {
            // Locally the driver writes the three parts through ref. A chassis returns year, day
            // and interval in that order at indexes 1 to 3.
            if (IsPxiDevice())
            {
                Check(PilpxiModule.ReadCalDate(cardId, subunit, (CalibrationStore)store, ref year, ref day, ref interval));
                return;
            }
            object[] values = Call(FunctionId.ReadCalibrationDate, new[] { typeof(int), typeof(int), typeof(int) }, cardId, subunit, store);
            year = (int)values[1];
            day = (int)values[2];
            interval = (int)values[3];
        }

        internal void WriteCalibrationDate(int cardId, int subunit, int store, int interval)
        {
            // Only the interval is sent; no year or day is passed with it.
            if (IsPxiDevice())
                Check(PilpxiModule.WriteCalDate(cardId, subunit, (CalibrationStore)store, interval));
            else
                Call(FunctionId.WriteCalibrationDate, NoValues, cardId, subunit, store, interval);
        }

        internal void SetCalibrationPoint(int cardId, int subunit, int index)
        {
            // Sends the calibration point index; nothing but the status comes back.
            if (IsPxiDevice())
                Check(PilpxiModule.SetCalPoint(cardId, subunit, index));
            else
                Call(FunctionId.SetCalibrationPoint, NoValues, cardId, subunit, index);
        }

        #endregion

        #region Resistor

        internal void SetResistance(int cardId, int subunit, int mode, double resistance)
        {
            // The mode is passed on as an int on both paths, with the resistance as a double.
            if (IsPxiDevice())
                Check(PilpxiModule.ResSetResistance(cardId, subunit, mode, resistance));
            else
                Call(FunctionId.SetResistance, NoValues, cardId, subunit, mode, resistance);
        }

        internal void GetResistance(int cardId, int subunit, ref double resistance)
        {
            // The driver writes the resistance through ref. The chassis gives it as the one double
            // after the status.
            if (IsPxiDevice())
                Check(PilpxiModule.ResGetResistance(cardId, subunit, ref resistance));
            else
                resistance = (double)Call(FunctionId.GetResistance, new[] { typeof(double) }, cardId, subunit)[1];
        }

        internal void ResistorInfo(int cardId, int subunit, ref double minResistance, ref double maxResistance, ref double referenceResistance,
            ref double precisionPercentage, ref double precisionDelta, ref double int1, ref double internalDelta, ref int capabilities)
        {
            // Returns eight values through ref: seven doubles and the capability flags as an int.
            if (IsPxiDevice())
            {
                ResCapability resCapabilities = 0;
                Check(PilpxiModule.ResInfo(cardId, subunit, ref minResistance, ref maxResistance, ref referenceResistance,
                    ref precisionPercentage, ref precisionDelta, ref int1, ref internalDelta, ref resCapabilities));
                // The driver's ResCapability flags are converted to a plain int by value.
                capabilities = (int)resCapabilities;
                return;
            }
            Type d = typeof(double);
            // Reply layout: seven doubles at indexes 1 to 7, then the capability int at index 8,
            // assigned in the order of the ref parameters.
            object[] values = Call(FunctionId.ResistorInfo, new[] { d, d, d, d, d, d, d, typeof(int) }, cardId, subunit);
            minResistance = (double)values[1];
            maxResistance = (double)values[2];
            referenceResistance = (double)values[3];
            precisionPercentage = (double)values[4];
            precisionDelta = (double)values[5];
            int1 = (double)values[6];
            internalDelta = (double)values[7];
            capabilities = (int)values[8];
        }

        #endregion

        #region Attenuator

        internal void AttenuatorType(int cardId, int subunit, ref string type)
        {
            // A 256-character buffer receives the type text locally; the chassis sends it as its
            // one string value.
            if (IsPxiDevice())
            {
                StringBuilder text = new StringBuilder(256);
                Check(PilpxiModule.AttenType(cardId, subunit, text));
                type = text.ToString();
                return;
            }
            type = (string)Call(FunctionId.AttenuatorType, new[] { typeof(string) }, cardId, subunit)[1];
        }

        /// <summary>
        /// The subunit type that both paths report is not passed to the caller; only the step count
        /// and step size are.
        /// </summary>
        internal void AttenuatorInfo(int cardId, int subunit, ref int stepsCount, ref float stepSize)
        {
            if (IsPxiDevice())
            {
                Obnotra.Pilpxi.Interop.SubunitType type = 0;
                Check(PilpxiModule.AttenInfo(cardId, subunit, ref type, ref stepsCount, ref stepSize));
                return;
            }
            object[] values = Call(FunctionId.AttenuatorInfo, new[] { typeof(int), typeof(int), typeof(float) }, cardId, subunit);
            // Index 1 holds the type, so the step count starts at index 2.
            stepsCount = (int)values[2];
            stepSize = (float)values[3];
        }

        internal void AttenuatorSetAttenuation(int cardId, int subunit, float attenuation)
        {
            // The attenuation is sent as a float on both paths.
            if (IsPxiDevice())
                Check(PilpxiModule.AttenSetAttenuation(cardId, subunit, attenuation));
            else
                Call(FunctionId.AttenuatorSetAttenuation, NoValues, cardId, subunit, attenuation);
        }

        internal void AttenuatorGetAttenuation(int cardId, int subunit, ref float attenuation)
        {
            // The driver writes the float through ref. The chassis gives it at index 1.
            if (IsPxiDevice())
                Check(PilpxiModule.AttenGetAttenuation(cardId, subunit, ref attenuation));
            else
                attenuation = (float)Call(FunctionId.AttenuatorGetAttenuation, new[] { typeof(float) }, cardId, subunit)[1];
        }

        internal void AttenuatorPadValue(int cardId, int subunit, int padNumber, ref float attenuation)
        {
            // Reads the value of one pad, chosen by padNumber, into attenuation.
            if (IsPxiDevice())
                Check(PilpxiModule.AttenPadValue(cardId, subunit, padNumber, ref attenuation));
            else
                attenuation = (float)Call(FunctionId.AttenuatorPadValue, new[] { typeof(float) }, cardId, subunit, padNumber)[1];
        }

        #endregion

        #region Power supply

        internal void PowerSupplyType(int cardId, int subunit, ref string type)
        {
            // Same buffer pattern as AttenuatorType, with a 256-character buffer for the supply's
            // type text.
            if (IsPxiDevice())
            {
                StringBuilder text = new StringBuilder(256);
                Check(PilpxiModule.PsuType(cardId, subunit, text));
                type = text.ToString();
                return;
            }
            type = (string)Call(FunctionId.PowerSupplyType, new[] { typeof(string) }, cardId, subunit)[1];
        }

        internal void PowerSupplyInfo(int cardId, int subunit, ref double voltage, ref double current, ref int precision, ref PowerSupplyCapabilities capabilities)
        {
            // As with AttenuatorInfo, the subunit type is read on both paths but not returned.
            if (IsPxiDevice())
            {
                Obnotra.Pilpxi.Interop.SubunitType type = 0;
                PSUCapability psuCapabilities = 0;
                Check(PilpxiModule.PsuInfo(cardId, subunit, ref type, ref voltage, ref current, ref precision, ref psuCapabilities));
                // Flags are converted through int, so PSUCapability and PowerSupplyCapabilities
                // must share bit values.
                capabilities = (PowerSupplyCapabilities)(int)psuCapabilities;
                return;
            }
            // Reply layout: type, voltage, current, precision, capabilities. The type at index 1
            // is skipped.
            object[] values = Call(FunctionId.PowerSupplyInfo, new[] { typeof(int), typeof(double), typeof(double), typeof(int), typeof(int) }, cardId, subunit);
            voltage = (double)values[2];
            current = (double)values[3];
            precision = (int)values[4];
            capabilities = (PowerSupplyCapabilities)(int)values[5];
        }

        internal void PowerSupplySetVoltage(int cardId, int subunit, double voltage)
        {
            // The voltage is sent as a double; the reply holds only the status.
            if (IsPxiDevice())
                Check(PilpxiModule.PsuSetVoltage(cardId, subunit, voltage));
            else
                Call(FunctionId.PowerSupplySetVoltage, NoValues, cardId, subunit, voltage);
        }

        internal void PowerSupplyGetVoltage(int cardId, int subunit, ref double voltage)
        {
            // The driver writes the voltage through ref; a chassis gives it at index 1.
            if (IsPxiDevice())
                Check(PilpxiModule.PsuGetVoltage(cardId, subunit, ref voltage));
            else
                voltage = (double)Call(FunctionId.PowerSupplyGetVoltage, new[] { typeof(double) }, cardId, subunit)[1];
        }

        internal void PowerSupplyEnable(int cardId, int subunit, bool state)
        {
            // The enable state becomes a 1 or 0 short for the driver and stays a bool for a
            // chassis.
            if (IsPxiDevice())
                Check(PilpxiModule.PsuEnable(cardId, subunit, Flag(state)));
            else
                Call(FunctionId.PowerSupplyEnable, NoValues, cardId, subunit, state);
        }

        #endregion

        #region Battery simulator

        /// <summary>
        /// Sets the voltage or the current of a battery simulator.
        /// </summary>
        internal void BattSetValue(int cardId, int subunit, ValueType valueType, double value)
        {
            // Only ValueType.Voltage selects the voltage calls; every other value selects current.
            bool voltage = valueType == ValueType.Voltage;
            if (IsPxiDevice())
                Check(voltage ? PilpxiModule.BattSetVoltage(cardId, subunit, value) : PilpxiModule.BattSetCurrent(cardId, subunit, value));
            else
                Call(voltage ? FunctionId.BattSetVoltage : FunctionId.BattSetCurrent, NoValues, cardId, subunit, value);
        }

        /// <summary>
        /// Reads the voltage or the current of a battery simulator.
        /// </summary>
        internal void BattGetValue(int cardId, int subunit, ValueType valueType, ref double value)
        {
            // The same selection as BattSetValue, applied to the driver's get functions and the
            // chassis function codes.
            bool voltage = valueType == ValueType.Voltage;
            if (IsPxiDevice())
                Check(voltage ? PilpxiModule.BattGetVoltage(cardId, subunit, ref value) : PilpxiModule.BattGetCurrent(cardId, subunit, ref value));
            else
                value = (double)Call(voltage ? FunctionId.BattGetVoltage : FunctionId.BattGetCurrent, new[] { typeof(double) }, cardId, subunit)[1];
        }

        internal void BattSetEnable(int cardId, int subunit, int pattern)
        {
            // The pattern goes out as an int on both paths.
            if (IsPxiDevice())
                Check(PilpxiModule.BattSetEnable(cardId, subunit, pattern));
            else
                Call(FunctionId.BattSetEnable, NoValues, cardId, subunit, pattern);
        }

        internal void BattGetEnable(int cardId, int subunit, out uint pattern)
        {
            // The int pattern is cast to uint. A pattern with bit 31 set, negative as an int,
            // reads as a uint above int.MaxValue.
            pattern = (uint)ReadPattern(FunctionId.BattGetEnable, PilpxiModule.BattGetEnable, cardId, subunit);
        }

        internal void BattReadInterlockState(int cardId, int subunit, out bool interlock)
        {
            // The driver writes the interlock into a short, and any non-zero value means engaged.
            // A chassis sends a bool.
            if (IsPxiDevice())
            {
                short state = 0;
                Check(PilpxiModule.BattReadInterlockState(cardId, subunit, ref state));
                interlock = state != 0;
                return;
            }
            interlock = (bool)Call(FunctionId.BattReadInterlockState, new[] { typeof(bool) }, cardId, subunit)[1];
        }

        /// <summary>
        /// Signature of the driver getters that return a status and write one value through ref. It
        /// is used with int and with double.
        /// </summary>
        private delegate int ValueReader<TValue>(int cardNum, int subunit, ref TValue value);

        /// <summary>
        /// Shared by the enable-pattern getters and the digital I/O port reads. It starts at 0,
        /// which the driver or chassis then overwrites.
        /// </summary>
        private int ReadPattern(FunctionId function, ValueReader<int> driverCall, int cardId, int subunit)
        {
            int pattern = 0;
            if (IsPxiDevice())
                Check(driverCall(cardId, subunit, ref pattern));
            else
                pattern = (int)Call(function, new[] { typeof(int) }, cardId, subunit)[1];
            return pattern;
        }

        /// <summary>
        /// Double counterpart of ReadPattern, used for the voltage source range and voltage.
        /// </summary>
        private double ReadDouble(FunctionId function, ValueReader<double> driverCall, int cardId, int subunit)
        {
            double value = 0;
            if (IsPxiDevice())
                Check(driverCall(cardId, subunit, ref value));
            else
                value = (double)Call(function, new[] { typeof(double) }, cardId, subunit)[1];
            return value;
        }

        #endregion

        #region Voltage source

        internal void VsourceSetRange(int cardId, int subunit, double range)
        {
            // The range is sent as a double on both paths.
            if (IsPxiDevice())
                Check(PilpxiModule.VsourceSetRange(cardId, subunit, range));
            else
                Call(FunctionId.VsourceSetRange, NoValues, cardId, subunit, range);
        }

        internal void VsourceGetRange(int cardId, int subunit, out double range)
        {
            // ReadDouble picks the driver getter or the chassis function.
            range = ReadDouble(FunctionId.VsourceGetRange, PilpxiModule.VsourceGetRange, cardId, subunit);
        }

        internal void VsourceSetVoltage(int cardId, int subunit, double voltage)
        {
            // The output voltage is set with one double; only the status is returned.
            if (IsPxiDevice())
                Check(PilpxiModule.VsourceSetVoltage(cardId, subunit, voltage));
            else
                Call(FunctionId.VsourceSetVoltage, NoValues, cardId, subunit, voltage);
        }

        internal void VsourceGetVoltage(int cardId, int subunit, out double voltage)
        {
            // Read back through ReadDouble, in the same way as the range.
            voltage = ReadDouble(FunctionId.VsourceGetVoltage, PilpxiModule.VsourceGetVoltage, cardId, subunit);
        }

        internal void VsourceSetEnable(int cardId, int subunit, int pattern)
        {
            // The enable pattern goes out as an int, as for the battery simulator.
            if (IsPxiDevice())
                Check(PilpxiModule.VsourceSetEnable(cardId, subunit, pattern));
            else
                Call(FunctionId.VsourceSetEnable, NoValues, cardId, subunit, pattern);
        }

        internal void VsourceGetEnable(int cardId, int subunit, out uint pattern)
        {
            // As in BattGetEnable, the int pattern is reinterpreted as a uint.
            pattern = (uint)ReadPattern(FunctionId.VsourceGetEnable, PilpxiModule.VsourceGetEnable, cardId, subunit);
        }

        #endregion

        #region Digital input/output

        internal bool DioCheckPortDisabled(int cardId, int subunit)
        {
            // Any non-zero result means the port is disabled.
            return ReadPattern(FunctionId.DioCheckPortDisabled, PilpxiModule.DioCheckPortDisabled, cardId, subunit) != 0;
        }

        internal int DioGetPortDirection(int cardId, int subunit)
        {
            // Returns the raw direction int with no conversion.
            return ReadPattern(FunctionId.DioGetPortDirection, PilpxiModule.DioGetPortDirection, cardId, subunit);
        }

        internal bool DioGetChannelDirection(int cardId, int subunit, int channel)
        {
            // A single channel's direction comes back as an int, and any non-zero value is
            // returned as true on both paths.
            if (IsPxiDevice())
            {
                int direction = 0;
                Check(PilpxiModule.DioGetChannelDirection(cardId, subunit, channel, ref direction));
                return direction != 0;
            }
            return (int)Call(FunctionId.DioGetChannelDirection, new[] { typeof(int) }, cardId, subunit, channel)[1] != 0;
        }

        internal void DioSetChannelDirection(int cardId, int subunit, int channel, bool direction)
        {
            // The bool becomes 1 or 0 on both paths, so the chassis gets an int here rather than a
            // bool.
            if (IsPxiDevice())
                Check(PilpxiModule.DioSetChannelDirection(cardId, subunit, channel, direction ? 1 : 0));
            else
                Call(FunctionId.DioSetChannelDirection, NoValues, cardId, subunit, channel, direction ? 1 : 0);
        }

        internal void DioSetPortDirection(int cardId, int subunit, int direction)
        {
            // The port direction int is passed through unchanged.
            if (IsPxiDevice())
                Check(PilpxiModule.DioSetPortDirection(cardId, subunit, direction));
            else
                Call(FunctionId.DioSetPortDirection, NoValues, cardId, subunit, direction);
        }

        internal void DioPortReEnable(int cardId, int subunit)
        {
            // Sends only the card and subunit; only the status comes back.
            if (IsPxiDevice())
                Check(PilpxiModule.DioPortReEnable(cardId, subunit));
            else
                Call(FunctionId.DioPortReEnable, NoValues, cardId, subunit);
        }

        #endregion

        #region BIRST

        internal void BirstCapabilities(int cardId, out BirstTopology topology, out BirstControls1 capabilities, out uint referenceResistance)
        {
            // Both paths first yield raw uint codes, which are converted to the BIRST enums once
            // at the end.
            uint topologyCode, capabilityBits;
            if (IsPxiDevice())
            {
                Check(PilpxiModule.BirstCapabilities(cardId, out topologyCode, out capabilityBits, out referenceResistance));
            }
            else
            {
                // Reply layout: topology code, capability bits, reference resistance, at indexes 1
                // to 3.
                object[] values = Call(FunctionId.BirstCapabilities, new[] { typeof(uint), typeof(uint), typeof(uint) }, cardId);
                topologyCode = (uint)values[1];
                capabilityBits = (uint)values[2];
                referenceResistance = (uint)values[3];
            }
            // The numeric casts mean BirstTopology and BirstControls1 have to match the driver's
            // codes and bits.
            topology = (BirstTopology)topologyCode;
            capabilities = (BirstControls1)capabilityBits;
        }

        internal void BirstInfo(int cardId, int subunit, out uint poles, out BirstAxis axis1, out uint line1, out BirstAxis axis2, out uint line2)
        {
            // Axis codes arrive as bytes and are converted to BirstAxis once, after either path.
            byte axisCode1, axisCode2;
            if (IsPxiDevice())
            {
                Check(PilpxiModule.BirstInfo(cardId, subunit, out poles, out axisCode1, out line1, out axisCode2, out line2));
            }
            else
            {
                // Reply layout: poles, first axis, first line, second axis, second line, read at
                // indexes 1 to 5.
                object[] values = Call(FunctionId.BirstInfo, new[] { typeof(uint), typeof(byte), typeof(uint), typeof(byte), typeof(uint) }, cardId, subunit);
                poles = (uint)values[1];
                axisCode1 = (byte)values[2];
                line1 = (uint)values[3];
                axisCode2 = (byte)values[4];
                line2 = (uint)values[5];
            }
            axis1 = (BirstAxis)axisCode1;
            axis2 = (BirstAxis)axisCode2;
        }

        internal void BirstSetControls(int cardId, BirstControls1 data)
        {
            // This overload writes the BirstControls1 bits. The other overload names a register
            // and uses the extended functions.
            if (IsPxiDevice())
                Check(PilpxiModule.BirstSetControls(cardId, (uint)data));
            else
                Call(FunctionId.BirstSetControls, NoValues, cardId, (uint)data);
        }

        internal void BirstSetControls(int cardId, BirstControlRegister register, uint data)
        {
            // The register is sent as its uint value, together with the raw data word.
            if (IsPxiDevice())
                Check(PilpxiModule.BirstSetControlsEx(cardId, (uint)register, data));
            else
                Call(FunctionId.BirstSetControlsEx, NoValues, cardId, (uint)register, data);
        }

        internal BirstControls1 BirstGetControls(int cardId)
        {
            uint data;
            if (IsPxiDevice())
                Check(PilpxiModule.BirstGetControls(cardId, out data));
            else
                data = (uint)Call(FunctionId.BirstGetControls, new[] { typeof(uint) }, cardId)[1];
            // The uint from either path is cast to the BirstControls1 flags.
            return (BirstControls1)data;
        }

        internal uint BirstGetControls(int cardId, BirstControlRegister register)
        {
            uint data;
            if (IsPxiDevice())
                Check(PilpxiModule.BirstGetControlsEx(cardId, (uint)register, out data));
            else
                data = (uint)Call(FunctionId.BirstGetControlsEx, new[] { typeof(uint) }, cardId, (uint)register)[1];
            // The extended read returns the raw register word with no enum conversion.
            return data;
        }

        internal uint BirstMeasurement(int cardId, int subunit)
        {
            uint value;
            if (IsPxiDevice())
                Check(PilpxiModule.BirstMeasurement(cardId, subunit, out value));
            else
                value = (uint)Call(FunctionId.BirstMeasurement, new[] { typeof(uint) }, cardId, subunit)[1];
            // The measurement is returned as a raw uint.
            return value;
        }

        internal void BirstWriteCal(int cardId, int subunit, uint pole, uint offset, uint[] data)
        {
            // Locally the count comes from data.Length. A chassis receives the whole array.
            if (IsPxiDevice())
                Check(PilpxiModule.BirstWriteCal(cardId, subunit, pole, offset, (uint)data.Length, data));
            else
                Call(FunctionId.BirstWriteCal, NoValues, cardId, subunit, pole, offset, data);
        }

        /// <summary>
        /// Reads BIRST calibration values into <paramref name="data"/>, as many as it holds.
        /// </summary>
        internal void BirstReadCal(int cardId, int subunit, uint pole, uint offset, uint[] data)
        {
            if (IsPxiDevice())
            {
                Check(PilpxiModule.BirstReadCal(cardId, subunit, pole, offset, (uint)data.Length, data));
                return;
            }
            // The parameter is not ref, so the reply is copied into the caller's array. Copying
            // the shorter length avoids overrun; a short reply leaves the tail of data unchanged.
            uint[] values = (uint[])Call(FunctionId.BirstReadCal, new[] { typeof(uint[]) }, cardId, subunit, pole, offset, data.Length)[1];
            Array.Copy(values, data, Math.Min(values.Length, data.Length));
        }

        internal void BirstWriteCalDate(int cardId, int subunit)
        {
            // Sends only the card and subunit; no date value is passed.
            if (IsPxiDevice())
                Check(PilpxiModule.BirstWriteCalDate(cardId, subunit));
            else
                Call(FunctionId.BirstWriteCalDate, NoValues, cardId, subunit);
        }

        /// <summary>
        /// Reads the BIRST calibration date, kept by the card as a year and a day of the year.
        /// </summary>
        internal DateTime BirstReadCalDate(int cardId, int subunit)
        {
            uint year, day;
            if (IsPxiDevice())
            {
                Check(PilpxiModule.BirstReadCalDate(cardId, subunit, out year, out day));
            }
            else
            {
                object[] values = Call(FunctionId.BirstReadCalDate, new[] { typeof(uint), typeof(uint) }, cardId, subunit);
                year = (uint)values[1];
                day = (uint)values[2];
            }
            // The year plus the day of the year is turned into a date by adding day − 1 days to
            // January 1. Day 1 gives January 1, and day 32 gives February 1.
            return new DateTime((int)year, 1, 1).AddDays(day - 1);
        }

        internal uint BirstGetAttribute(int cardId, int subunit, bool isOutput, uint attributeCode)
        {
            uint value;
            // Unlike the other attribute calls, the direction goes to the driver as a bool here,
            // not as 1 or 0.
            if (IsPxiDevice())
                Check(PilpxiModule.BirstGetAttribute(cardId, subunit, isOutput, attributeCode, out value));
            else
                value = (uint)Call(FunctionId.BirstGetAttribute, new[] { typeof(uint) }, cardId, subunit, isOutput, attributeCode)[1];
            return value;
        }

        #endregion
    }
}
