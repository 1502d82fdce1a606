using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

using Obnotra.Lxi.Communication;
using Obnotra.Lxi.Piplx.Birst;
using Obnotra.Pilpxi.Interop;
using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Represents a piplx card.
    /// </summary>
    [Serializable]
    public sealed class PiplxCard : Card
    {
        private List<Subunit> inputSubunits;
        private List<Subunit> outputSubunits;
        private Subunit[] allSubunits;
        private int bus;
        private int device;
        private string cardStrIdentificator;
        private int inputSubunitsCount;
        private int outputSubunitsCount;
        private SubunitType subunitType;
        private int rows;
        private int columns;

        /// <summary>
        /// Public constant exposed for callers; nothing in this class reads it.
        /// </summary>
        public const int HIGHER_LAYER_ACCESS = 0;

        /// <summary>
        /// Contains matrix subunits which support BIRST procedures (self-testing and self-calibration).
        /// </summary>
        public ReadOnlyCollection<IGeneralMatrixSubunit> BirstSubunits { get; internal set; }

        /// <summary>
        /// Gets the capabilities of the PXI/PXIe card.
        /// </summary>
        public CardCapabilities Capabilities
        {
            // Cards or connections that cannot report capabilities come out as None instead of
            // throwing, so callers can test flags without a try block.
            get
            {
                CardCapabilities capabilities;

                try
                {
                    // Capabilities are read from subunit 0 here, while the relay counting methods
                    // read them from subunit 1.
                    capabilities = (CardCapabilities)SubunitFunctions.GetAttribute<int>(
                        this, 0, true, AttributeCode.CardCapabilities);
                }
                catch (PiplxException ex) when (ex.ErrorCode == 28 // PIPLX_ERR_ATTRIBUTE_NOT_SUPPORTED
                    || ex.ErrorCode == -1074001893 // PIPLX_SIMEX_ATTRIBUTE_NOT_SUPPORTED
                    || ex.ErrorCode == 49 // PIPLX_ERR_INVALID_OPTION
                    || ex.ErrorCode == -1074001872 // PIPLX_COMMUNICATIONS_ERR_INVALID_OPTION
                    || ex.ErrorCode == 4 // PIPLX_ERR_INVALID_SUBUNIT
                    || ex.ErrorCode == -1074001917) // PIPLX_COMMUNICATIONS_ERR_INVALID_SUBUNIT
                {
                    capabilities = CardCapabilities.None;
                }
                catch (Lxi.Communication.ServerBridgeException ex) when (((DeviceException)ex).ErrorCode == 0x01000000) // DCOM_COMM_FAILURE
                {
                    capabilities = CardCapabilities.None;
                }

                return capabilities;
            }
        }

        /// <summary>
        /// Gets the identification number of the card.
        /// </summary>
        /// <value>
        /// The identification number of the card.
        /// </value>
        [Obsolete("Use Info.Id instead")]
        public int CardNumber
        {
            get { return cardId; }
        }

        /// <summary>
        /// Gets the information about this card. It is interchangeable with InfoEx.
        /// </summary>
        public override CardInfo Info
        {
            get { return cardInfo; }
        }

        /// <summary>
        /// Gets extended information about this card. It can be interchanged with Info.
        /// </summary>
        public PiplxCardInfo InfoEx
        {
            get { return (PiplxCardInfo)cardInfo; }
        }

        /// <summary>
        /// Gets the list with the input subunits belonging to this PXI card.
        /// </summary>
        public ReadOnlyCollection<Subunit> InputSubunits =>
            new ReadOnlyCollection<Subunit>(inputSubunits);

        /// <summary>
        /// Indicates whether the interlock is up.
        /// </summary>
        /// <returns>true if the card's interlock is up; false if the card's interlock is keyed down.</returns>
        /// <exception cref="PiplxException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device. Display is blocked or summary state (Event Status Register XX_WOV_ESR) is polled.</exception>
        /// <exception cref="DeviceException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device.</exception>
        /// <exception cref="ServerBridgeException">In this method it can occur when the operation can not be performed because of a communication error with the server.</exception>
        /// <exception cref="System.ArgumentException">In this method it can occur when the operation can not be completed because the requested resource is not valid.</exception>
        public bool IsInterlockUp
        {
            get
            {
                // Stays false if the hardware read throws, so the attribute read below decides on
                // its own.
                bool hardwareInterlockState = false;

                try
                {
                    hardwareInterlockState = SubunitFunctions.BattReadInterlockState(this, 0);
                }
                catch { }

                bool interlockState;
                try
                {
                    // The interlock counts as up if either source says so; a nonzero status
                    // attribute converts to true.
                    interlockState = Convert.ToBoolean(SubunitFunctions.GetAttribute<int>(
                        this, 0, true, AttributeCode.InterlockStatus))
                        || hardwareInterlockState; // interlock is up when PIPLX_IL_STATUS returns 1 or when BattReadInterlockState returns 1
                }
                catch (PiplxException ex) when (ex.ErrorCode == 69 // PIPLX_ERR_UNAVAILABLE_WITH_DIRECT_HW_ACCESS
                    || ex.ErrorCode == -1074001852 // PIPLX_COMMUNICATIONS_ERR_UNAVAILABLE_DIRECT_HW_ACCESS
                    || ex.ErrorCode == 70 // PIPLX_ERR_UNAVAILABLE_WITH_VM_ACCESS
                    || ex.ErrorCode == -1074001851 // PIPLX_COMMUNICATIONS_ERR_UNAVAILABLE_VM_ACCESS
                    || ex.ErrorCode == 4 // PIPLX_ERR_INVALID_SUBUNIT
                    || ex.ErrorCode == -1074001917) // PIPLX_COMMUNICATIONS_ERR_INVALID_SUBUNIT
                {
                    // When the status attribute is unavailable for this access mode or subunit,
                    // the hardware reading is the only answer, and false if that also failed.
                    interlockState = hardwareInterlockState;
                }
                catch (Lxi.Communication.ServerBridgeException ex) when (((DeviceException)ex).ErrorCode == 0x01000000) // DCOM_COMM_FAILURE
                {
                    interlockState = hardwareInterlockState;
                }

                return interlockState;
            }
        }

        /// <summary>
        /// Gets the manager that handles this PXI card.
        /// </summary>
        public new PiplxManager Manager
        {
            // Returns null if the base manager is not a PiplxManager; the private setter is used
            // only by the constructors.
            get { return base.Manager as PiplxManager; }
            private set { base.Manager = value; }
        }

        /// <summary>
        /// Gets the list with the output subunits belonging to this PXI card.
        /// </summary>
        public ReadOnlyCollection<Subunit> OutputSubunits =>
            new ReadOnlyCollection<Subunit>(outputSubunits);

        /// <summary>
        /// Gets the manager that handles this card. It is interchangeable with Manager.
        /// </summary>
        public PiplxManager PiplxManager
        {
            get { return Manager; }
        }

        /// <summary>
        /// Gets the list of all subunits belonging to this PXI card.
        /// </summary>
        public ReadOnlyCollection<Subunit> Subunits
        {
            get
            {
                // A new array is built on every read, so each call returns a separate snapshot
                // with input subunits first, then output subunits.
                allSubunits = new Subunit[inputSubunits.Count + outputSubunits.Count];
                inputSubunits.CopyTo(allSubunits);
                outputSubunits.CopyTo(allSubunits, inputSubunits.Count);
                return new ReadOnlyCollection<Subunit>(allSubunits);
            }
        }

        /// <summary>
        /// Gets the temperature of the PXI card.
        /// </summary>
        /// <exception cref="PiplxException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device.</exception>
        public double[] SensorsTemperatures
        {
            get
            {
                // Error code 1000 is the card-not-open code also thrown by ClearCard, so
                // temperatures are only read from an open card.
                if (!IsOpen())
                {
                    throw new PiplxException(1000);
                }

                // Subunit 0 is passed so the reading is for the whole card.
                return PiplxManager.GetCardTemperature(Info.Id, 0);
            }
        }

        /// <summary>
        /// Resets the device to its power on state.
        /// </summary>
        /// <exception cref="PiplxException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device. Display is blocked().</exception>
        /// <exception cref="DeviceException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device.</exception>
        /// <exception cref="ServerBridgeException">In this method it can occur when the operation can not be performed because of a communication error with the server.</exception>
        /// <exception cref="System.ArgumentException">In this method it can occur when the operation can not be completed because the requested resource is not valid.</exception>
        public void ClearCard()
        {
            // The reset is only sent to an open card; a closed card throws instead of doing
            // nothing.
            if (cardOpened)
            {
                Manager.ClearCard(Info.Id);
            }
            else
            {
                throw new PiplxException(1000);
            }
        }

        /// <summary>
        /// Closes the <c>Card</c>. If the card is open in <c>DeviceSessionExclusivity.GainExclusively</c> mode,
        /// it is reset to its power-on state after it is closed.
        /// </summary>
        /// <exception cref="PiplxException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device.</exception>
        /// <exception cref="DeviceException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device.</exception>
        /// <exception cref="ServerBridgeException">In this method it can occur when the operation can not be performed because of a communication error with the server.</exception>
        /// <exception cref="System.ArgumentException">In this method it can occur when the operation can not be completed because the requested resource is not valid.</exception>
        public override void Close()
        {
            // Closing an unopened card does nothing, so Close can be called more than once; the
            // manager closes the card before the base class marks its own state.
            if (cardOpened)
            {
                Manager.CloseSpecifiedCard(Info.Id);
                base.Close();
            }
        }

        /// <summary>
        /// Flush the Relay Counting data stored in cache to the card.
        /// </summary>
        /// <exception cref="PiplxException">In this method it can occur when the operation cannot be completed due to some errors during processing this action in the device. Mainly, when RC functionality is not supported</exception>
        public void FlushSyncRelayCountingData()
        {
            try
            {
                // The capability check runs on every call, so a card without relay counting memory
                // fails here before any attribute is written.
                var cardCapabilities = (CardCapabilities)SubunitFunctions.GetAttribute<int>(
                    this, 1, true, AttributeCode.CardCapabilities);
                if (EnumExtensions.HasFlag(cardCapabilities, CardCapabilities.RelayCountingMemory))
                {
                    // Option 2 asks the card to flush cached relay counts synchronously;
                    // GenerateRelayCountingDbFile writes option 1 to the same attribute.
                    SubunitFunctions.SetAttribute<int>(this, 0, true,
                        AttributeCode.FlushRcDataSyncOption, 2); // FlushRc_Option_2_Flush_Sync
                }
                else
                {
                    throw new PiplxException("Relay Counting is not supported for this card.");
                }
            }
            catch (PiplxException ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this method.
                throw ex;
            }
        }

        /// <summary>
        /// Generate the Relay Counting database file.
        /// </summary>
        /// <exception cref="PiplxException">In this method it can occur when the operation cannot be completed due to some errors during processing this action in the device. Mainly, when RC functionality is not supported</exception>
        public void GenerateRelayCountingDbFile()
        {
            try
            {
                var cardCapabilities = (CardCapabilities)SubunitFunctions.GetAttribute<int>(
                    this, 1, true, AttributeCode.CardCapabilities);
                if (EnumExtensions.HasFlag(cardCapabilities, CardCapabilities.RelayCountingMemory))
                {
                    // Option 1 of the same attribute generates the database file instead of
                    // flushing.
                    SubunitFunctions.SetAttribute<int>(this, 0, true,
                        AttributeCode.FlushRcDataSyncOption, 1); // FlushRc_Option_1_Generate_Db_File
                }
                else
                {
                    throw new PiplxException("Relay Counting is not supported for this card.");
                }
            }
            catch (PiplxException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets the extension of the battery simulator subunit or null when such subunit is not available.
        /// </summary>
        /// <returns>Extension of the battery simulator subunit or null when such subunit is not available.</returns>
        public BatterySimulatorExtension GetBatterySimulatorExtension()
        {
            BatterySimulatorExtension extension = null;

            // Only output subunits are searched; one battery simulator is enough for an extension
            // that covers the whole card.
            foreach (Subunit subunit in this.OutputSubunits)
            {
                if (subunit.SubunitType == SubunitType.BatterySimulator)
                {
                    extension = new BatterySimulatorExtension(this);
                    break;
                }
            }

            return extension;
        }

        /// <summary>
        /// Gets the extension of the digital input/output subunit or null when such subunit is not available.
        /// </summary>
        /// <returns>Extension of the digital input/output subunit or null when such subunit is not available.</returns>
        public DigitalInputOutputExtension GetDigitalInputOutputExtension()
        {
            // Returns on the first digital I/O output subunit; null means the card has none.
            foreach (Subunit subunit in this.OutputSubunits)
            {
                if (subunit.SubunitType == SubunitType.DigitalInputOutput)
                {
                    return new DigitalInputOutputExtension(this);
                }
            }

            return null;
        }

        /// <summary>
        /// Loads card information.
        /// </summary>
        private void LoadCardInformation()
        {
            // The card must already be open, since the identity, the subunit counts and each
            // subunit's info are read through its id.
            Manager.CardId(cardId, ref cardStrIdentificator);
            Manager.EnumerateSubunits(cardId, ref inputSubunitsCount, ref outputSubunitsCount);
            cardInfo = new PiplxCardInfo(this, bus, device,
                cardStrIdentificator, inputSubunitsCount, outputSubunitsCount);

            inputSubunits = new List<Subunit>(inputSubunitsCount);

            // Subunit numbers start at 1 for both lists; input and output numbering are separate,
            // so the same number can appear in each list.
            for (int i = 1; i <= inputSubunitsCount; i++)
            {
                Manager.SubInfo(cardId, i, false,
                    ref subunitType, ref rows, ref columns);

                // Input subunits of any other type are skipped without error, unlike output
                // subunits, where an unknown type throws.
                if (subunitType.Equals(SubunitType.Input))
                {
                    inputSubunits.Add(new InputSubunit(this, i, columns));
                }
                else if (subunitType.Equals(SubunitType.InputComparator))
                {
                    inputSubunits.Add(new ComparatorSubunit(this, i, columns));
                }
            }

            // The rows, columns and type fields are reused scratch values, overwritten for each
            // subunit in turn.
            outputSubunits = new List<Subunit>(outputSubunitsCount);

            for (int i = 1; i <= outputSubunitsCount; i++)
            {
                Manager.SubInfo(cardId, i, true,
                    ref subunitType, ref rows, ref columns);
                switch (subunitType)
                {
                    case SubunitType.ProgrammableVoltageSource:
                        outputSubunits.Add(new ProgrammableVoltageSource(this, i, columns));
                        break;
                    case SubunitType.BatterySimulator:
                        outputSubunits.Add(new BatterySimulatorSubunit(this, i, columns));
                        break;
                    case SubunitType.Switch:
                        outputSubunits.Add(new SwitchSubunit(this, i, columns));
                        break;
                    case SubunitType.Multiplexer:
                    case SubunitType.MuxmS:
                        // A multiplexer on a card whose type code is listed as a voltage
                        // attenuator is wrapped as an attenuator, so the same subunit type gives
                        // different classes on different cards.
                        var piplCard = (PiplxCardInfo)cardInfo;
                        if (VoltageAttenuatorCards.IsVoltageAttenuator(piplCard.TypeCode))
                        {
                            outputSubunits.Add(new VoltageAttenuatorSubunit(this, i, columns));
                        }
                        else
                        {
                            outputSubunits.Add(new MultiplexerSubunit(this, i, columns));
                        }
                        break;
                    case SubunitType.MultichannelMultiplexer:
                        outputSubunits.Add(new MultichannelMultiplexerSubunit(this, i, columns));
                        break;
                    case SubunitType.Matrix:
                        outputSubunits.Add(new MatrixSubunit(this, i, rows, columns));
                        break;
                    case SubunitType.RadioMatrix:
                        outputSubunits.Add(new RadioMatrixSubunit(this, i, rows, columns));
                        break;
                    case SubunitType.Digital:
                        outputSubunits.Add(new DigitalSubunit(this, i, columns));
                        break;
                    case SubunitType.Resistor:
                        // All resistor values start at zero, so if the info call fails, d stays 0
                        // and the subunit falls back to a plain resistor.
                        double r = 0.0;
                        int d = 0;

                        double v1f = 0, v1c = 0, v2f = 0, v2c = 0;
                        double t1f = 0, t1c = 0;

                        try
                        {
                            // Any exception is swallowed, so cards that cannot report precision
                            // data still load.
                            Manager.ResistorInfo(cardId, i, ref v1f, ref v1c, ref v2f, ref v2c, ref t1f, ref r, ref t1c, ref d);
                        }
                        catch (Exception)
                        { }

                        // A nonzero d marks a precision resistor; the values read are passed on to
                        // it unchanged.
                        if (d == 0)
                        {
                            outputSubunits.Add(new ResistorSubunit(this, i, columns));
                        }
                        else
                        {
                            outputSubunits.Add(new PrecisionResistorSubunit(this, i, v1f, v1c, v2f, v2c, t1f, t1c, r, d));
                        }
                        break;
                    case SubunitType.Attenuator:
                        outputSubunits.Add(new PowerAttenuatorSubunit(this, i, columns));
                        break;
                    case SubunitType.PowerSupply:
                        outputSubunits.Add(new PowerSupplySubunit(this, i));
                        break;
                    case SubunitType.MatrixP:
                        outputSubunits.Add(new MatrixPSubunit(this, i, rows, columns));
                        break;
                    case SubunitType.FaultInsertion:
                        outputSubunits.Add(new FaultInsertionSubunit(this, i, columns));
                        break;
                    case SubunitType.DisplacementModule:
                        outputSubunits.Add(new DisplacementModuleSubunit(this, i));
                        break;
                    case SubunitType.PowerSource:
                        outputSubunits.Add(new PowerSourceSubunit(this, i));
                        break;
                    case SubunitType.DigitalInputOutput:
                        outputSubunits.Add(new DigitalInputOutputSubunit(this, i));
                        break;
                    case SubunitType.SelfAligningMatrix:
                        outputSubunits.Add(new SelfAligningMatrixSubunit(this, i, rows, columns));
                        break;
                    case SubunitType.DigitalAnalogConverter:
                        outputSubunits.Add(new DigitalAnalogConverterSubunit(this, i));
                        break;
                    default:
                        // Error 1001 stops loading for any output subunit type without a matching
                        // class, so the card cannot be built with a partial list.
                        throw new PiplxException(1001);
                }
            }

            // BIRST matrices are looked up unless the card is a PXI device reached through Pipx40
            // access, which always gets an empty list.
            if (!Manager.IsPxiDevice()
                || Manager.GetPXIAccessMethod() != PxiAccessType.Pipx40Access)
            {
                // This first pass only logs matrices whose HasBirst is not implemented; its result
                // is replaced right below by the second loop.
                var outputBirts = outputSubunits.FindAll(delegate (Subunit i)
                {
                    MatrixSubunit matrix = i as MatrixSubunit;
                    var hasBirst = false;
                    try
                    {
                        hasBirst = matrix != null && matrix.HasBirst();
                    }
                    catch (NotImplementedException x)
                    {
                        try
                        {
                            // Creating an event source needs administrative rights; failures are
                            // absorbed below so logging can never stop the card from loading.
                            if (!EventLog.SourceExists(Properties.Resources.EventLog_SourceName))
                            {
                                EventLog.CreateEventSource(Properties.Resources.EventLog_SourceName,
                                    EventLog.LogNameFromSourceName(Properties.Resources.EventLog_SourceName, "."));
                            }

                            EventLog.WriteEntry(Properties.Resources.EventLog_SourceName
                                , $"{x.Message}{Environment.NewLine}{Environment.NewLine}{x.StackTrace.ToString()}",
                                EventLogEntryType.Warning
                            );
                        }
                        catch
                        {
                            ; // Bury all Windows event log failures
                        }
                    }
                    return hasBirst;
                });

                // The second pass builds the list actually used, skipping matrices that throw
                // NotImplementedException from HasBirst.
                outputBirts = new List<Subunit>();
                foreach (var outputSubunit in outputSubunits)
                {
                    try
                    {
                        if (outputSubunit is MatrixSubunit birstModule && birstModule.HasBirst())
                        {
                            outputBirts.Add(birstModule);
                        }
                    }
                    catch (NotImplementedException)
                    {
                    }
                }

                // Every entry is a MatrixSubunit, so the cast to IGeneralMatrixSubunit cannot
                // fail.
                BirstSubunits = new ReadOnlyCollection<IGeneralMatrixSubunit>(
                    outputBirts.ConvertAll(input => (IGeneralMatrixSubunit)input));
            }
            else
            {
                BirstSubunits = new ReadOnlyCollection<IGeneralMatrixSubunit>(
                    new List<IGeneralMatrixSubunit>());
            }
        }

        /// <summary>
        /// Opens a <c>Obnotra.Lxi.Piplx.PiplxCard</c>.
        /// </summary>
        /// <param name="access">Specifies the access of the PXI card. If the request for access is denied, an exception is thrown and the PXI card remains closed.</param>
        /// <exception cref="PiplxException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device.</exception>
        /// <exception cref="DeviceException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device.</exception>
        /// <exception cref="ServerBridgeException">In this method it can occur when the operation can not be performed because of a communication error with the server.</exception>
        /// <exception cref="System.ArgumentException">In this method it can occur when the operation can not be completed because the requested resource is not valid.</exception>
        public override void Open(AccessType access = AccessType.Both)
        {
            // Opening an already open card does nothing, so the access mode of the first open
            // stays in force.
            if (!cardOpened)
            {
                base.Open(access);
                // Both and ReadWrite open the card for writing; any other access opens it
                // read-only.
                if (access == AccessType.ReadWrite || access == AccessType.Both)
                {
                    Manager.OpenSpecifiedCard(
                        ((PiplxCardInfo)this.cardInfo).Bus, ((PiplxCardInfo)this.cardInfo).Device,
                        ref cardId);
                }
                else
                {
                    Manager.OpenSpecifiedCardForRead(
                        ((PiplxCardInfo)this.cardInfo).Bus, ((PiplxCardInfo)this.cardInfo).Device,
                        ref cardId);
                }

                // Marked open only after the manager call returns, so a failed open leaves the
                // card closed.
                cardOpened = true;
            }
        }

        /// <summary>
        /// Initializes an instance of <c>PiplxCard</c>.
        /// </summary>
        private void SetUpCardObject()
        {
            try
            {
                // PXI devices are opened read-write; any other device is opened read-only, just
                // long enough to read its information.
                if (Manager.IsPxiDevice())
                {
                    Manager.OpenSpecifiedCard(bus, device, ref cardId);
                }
                else
                {
                    Manager.OpenSpecifiedCardForRead(bus, device, ref cardId);
                }

                this.cardOpened = true;
                this.LoadCardInformation();
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace; the finally block still runs
                // first.
                throw ex;
            }
            finally
            {
                // The card is closed again whether or not loading succeeds, so a new card object
                // always starts closed and must be opened with Open.
                if (this.cardOpened)
                {
                    Manager.CloseSpecifiedCard(cardId);
                    this.cardOpened = false;
                }
            }
        }

        /// <summary>
        /// Gets a string of {card type}@{bus number}:{device number}. Ex: "LAMBDA-TQM@1:2".
        /// </summary>
        /// <returns>Returns a string that represents the current object.</returns>
        public override string ToString()
        {
            // Example: type code LAMBDA-TQM on bus 1, device 2 gives "LAMBDA-TQM@1:2".
            return $"{InfoEx.TypeCode}@{InfoEx.Bus}:{InfoEx.Device}";
        }

        #region Constructors

        /// <summary>
        /// Initializes an instance of <c>Obnotra.Lxi.Piplx.PiplxCard</c>.
        /// </summary>
        /// <param name="deviceManager"> The manager that handles this card.</param>
        /// <param name="cardNumber">The number of the card.</param>
        /// <exception cref="Obnotra.Lxi.Communication.DeviceException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device. Connection type, device IP address and exclusivity flag - in the given combination are incorrect or the device is not available through the network.</exception>
        /// <exception cref="Obnotra.Lxi.Communication.ServerBridgeException">In this method it can occur when the operation can not be performed because of a communication error with the server.</exception>
        /// <exception cref="Obnotra.Lxi.Piplx.PiplxException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device.</exception>
        /// <exception cref="System.ArgumentException">In this method it can occur when the operation can not be completed because the requested resource is not valid.</exception>
        internal PiplxCard(PiplxManager deviceManager, int cardNumber)
        {
            this.Manager = deviceManager;
            var failed = false;
            try
            {
                // A failed lookup is retried once with all cards opened for reading, and they are
                // closed afterwards even if the retry throws.
                deviceManager.CardLocation(cardNumber, ref bus, ref device);
            }
            catch (DeviceException)
            {
                failed = true;
            }

            if (failed)
            {
                try
                {
                    deviceManager.OpenCardsForRead();
                    deviceManager.CardLocation(cardNumber, ref bus, ref device);
                }
                finally
                {
                    deviceManager.CloseCards();
                }
            }

            // Opens the card, loads its subunits and closes it again.
            this.SetUpCardObject();
        }

        /// <summary>
        /// Initializes an instance of <c>Obnotra.Lxi.Piplx.PiplxCard</c>. For internal use by other classes.
        /// </summary>
        /// <param name="deviceManager"> The manager that handles this card.</param>
        /// <param name="cardNumber">The number of the card.</param>
        /// <param name="opened">Indicates whether the card is already open in read-only or read-write mode. True if it is already open; otherwise, false.</param>
        /// <exception cref="Obnotra.Lxi.Communication.DeviceException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device. Connection type, device IP address and exclusivity flag - in the given combination are incorrect or the device is not available through the network.</exception>
        /// <exception cref="Obnotra.Lxi.Communication.ServerBridgeException">In this method it can occur when the operation can not be performed because of a communication error with the server.</exception>
        /// <exception cref="Obnotra.Lxi.Piplx.PiplxException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device.</exception>
        /// <exception cref="System.ArgumentException">In this method it can occur when the operation can not be completed because the requested resource is not valid.</exception>
        internal PiplxCard(PiplxManager deviceManager, int cardNumber, bool opened = true)
        {
            this.Manager = deviceManager;
            var failed = false;
            try
            {
                deviceManager.CardLocation(cardNumber, ref bus, ref device);
            }
            catch (DeviceException)
            {
                failed = true;
            }

            if (failed)
            {
                try
                {
                    deviceManager.OpenCardsForRead();
                    deviceManager.CardLocation(cardNumber, ref bus, ref device);
                }
                finally
                {
                    deviceManager.CloseCards();
                }
            }

            // The card number is used as the id without opening, on the assumption that the caller
            // already has it open; the flag is raised only while information loads.
            cardId = cardNumber;
            this.cardOpened = true;
            this.LoadCardInformation();
            // Leaves the card marked closed even though the caller keeps it open, so Close and
            // ClearCard act on it only after Open.
            this.cardOpened = false;
        }

        /// <summary>
        /// Initializes an instance of <c>Obnotra.Lxi.Piplx.PiplxCard</c>.
        /// </summary>
        /// <param name="deviceManager"> The manager that handles this card.</param>
        /// <param name="bus">The bus address of the PXI/cPCI card.</param>
        /// <param name="device">The device address of the PXI/cPCI card.</param>
        /// <exception cref="PiplxException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device.</exception>
        /// <exception cref="DeviceException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device.</exception>
        /// <exception cref="ServerBridgeException">In this method it can occur when the operation can not be performed because of a communication error with the server.</exception>
        /// <exception cref="System.ArgumentException">In this method it can occur when the operation can not be completed because the requested resource is not valid.</exception>
        internal PiplxCard(PiplxManager deviceManager, int bus, int device)
        {
            this.Manager = deviceManager;
            this.bus = bus;
            this.device = device;
            this.SetUpCardObject();
        }

        #endregion
    }
}
