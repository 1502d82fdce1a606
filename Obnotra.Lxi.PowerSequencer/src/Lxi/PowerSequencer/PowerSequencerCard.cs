using Obnotra.Lxi.Communication;
using Obnotra.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obnotra.Lxi.PowerSequencer {
    /// <summary>
    /// Interface of the power sequencer card.
    /// </summary>
    public interface IPowerSequencerCard {
        /// <summary>
        /// Physical card number (1 - number of card in system).
        /// </summary>
        int CardNumber { get; }

        /// <summary>
        /// Closes communication with card.
        /// </summary>
        void Close();

        /// <summary>
        /// Tests communication with the card.
        /// </summary>
        /// <returns>True if connection exists and false if not.</returns>
        bool IsOpen();

        /// <summary>
        /// Opens communication with card.
        /// </summary>
        void Open();

        /// <summary>
        /// Gets output subunits.
        /// </summary>
        ReadOnlyCollection<PowerSequencerSubunit> OutputSubunits { get; }

        /// <summary>
        /// Gets device manager whitch card belongs to.
        /// </summary>
        PowerSequencerManager DeviceManager { get; }
    }

    /// <summary>
    /// Represents a power sequencer card.
    /// </summary>
    [Serializable()]
    public sealed class PowerSequencerCard : Card, IPowerSequencerCard {
        #region ~LxiCCard Members
        #region Data Members
        #region Private
        /// <summary>
        /// Device manager which card belongs to.
        /// </summary>
        private PowerSequencerManager deviceManager;

        /// <summary>
        /// The physical card number.
        /// </summary>
        private int cardNumber;

        /// <summary>
        /// Flag that determines whether the card is open.
        /// </summary>
        private bool cardOpened;

        /// <summary>
        /// Output subunits of the card.
        /// </summary>
        private List<PowerSequencerSubunit> outputSubunits;
        #endregion Private
        #endregion Data Members

        #region Construction
        /// <summary>
        /// Initializes a new instance of the PowerSequencerCard class with the specified device manager and card number.
        /// </summary>
        /// <param name="deviceManager">The device manager which card belongs to.</param>
        /// <param name="cardNumber">The physical card number.</param>
        public PowerSequencerCard(PowerSequencerManager deviceManager, int cardNumber) {
            // The manager is stored before the device is touched, because the subunits built below
            // reach the device through this card's DeviceManager property.
            this.deviceManager = deviceManager;
            this.cardNumber = cardNumber;
            cardId = cardNumber;
            cardInfo = new CardInfo(this, CardType.PowerSequencer);

            // The device is opened read-only just long enough to build the subunits, whose
            // constructors query settle time and channel count; it is closed again so a new card
            // starts closed.
            deviceManager.OpenForRead();
            loadCardInformation();
            deviceManager.Close();
        }

        /// <summary>
        /// Every card gets exactly one output subunit, numbered 1.
        /// </summary>
        private void loadCardInformation() {
            outputSubunits = new List<PowerSequencerSubunit>();
            outputSubunits.Add(new PowerSequencerSubunit(this, 1));
        }

        #endregion Construction

        #region Methods
        /// <summary>
        /// Opens communication with card.
        /// </summary>
        /// <seealso cref="IClosable.Open"/>
        public override void Open() {
            // Opening twice sends only one open request; the flag is the only record of state, so
            // it must match what the device last accepted.
            if(!cardOpened) {
                try {
                    deviceManager.Open();
                    cardOpened = true;
                } catch(PowerSequencerException) {
                    // On failure the flag stays false, so a later Open retries instead of being
                    // skipped.
                    cardOpened = false;
                    throw;
                }
            }
        }

        /// <summary>
        /// Closes communication with card.
        /// </summary>
        /// <seealso cref="IClosable.Close"/>
        public override void Close() {
            // Closing an already closed card sends nothing to the device.
            if(cardOpened) {
                try {
                    deviceManager.Close();
                    cardOpened = false;
                } catch(PowerSequencerException) {
                    // If the device refuses to close, the card still counts as open, so Close can
                    // be retried.
                    cardOpened = true;
                    throw;
                }
            }
        }
        #endregion Methods
        #endregion ~LxiCCard Members

        #region IPowerSequencerCard Members
        #region Properties
        /// <summary>
        /// Gets the physical card number in system (1 - number of card).
        /// </summary>
        public int CardNumber {
            get { return cardNumber; }
        }

        /// <summary>
        /// Tests communication with the card.
        /// </summary>
        /// <returns>True if communication is open and false if not.</returns>
        public override bool IsOpen() {
            // This reports the local flag only; it does not ask the device, so it can be stale if
            // the connection is lost.
            return cardOpened;
        }

        /// <summary>
        /// Gets list of the output subunits on card.
        /// </summary>
        public ReadOnlyCollection<PowerSequencerSubunit> OutputSubunits {
            // A new read-only wrapper is returned on each call; callers cannot add or remove
            // subunits, but the wrapper shows the live list.
            get { return new ReadOnlyCollection<PowerSequencerSubunit>(outputSubunits); }
        }

        /// <summary>
        /// Gets the device manager the card belongs to.
        /// </summary>
        public PowerSequencerManager DeviceManager {
            get { return deviceManager; }
        }
        #endregion Properties
        #endregion IPowerSequencerCard Members
    }
}
