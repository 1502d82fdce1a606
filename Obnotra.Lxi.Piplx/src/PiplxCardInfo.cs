using System;

using Obnotra.Lxi.Communication;

using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;
using CardStatuses = Obnotra.Lxi.Piplx.SubStatus;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Represents the information of a piplx card: its location, its identity and its subunits.
    /// </summary>
    [Serializable]
    public sealed class PiplxCardInfo : CardInfo, IPiplxCardInfo
    {
        private PiplxCard card;
        private int bus;
        private int device;
        private string typeCode;
        private string serialNumber;
        private string revisionCode;
        private int inputSubunitsCount;
        private int outputSubunitsCount;

        /// <summary>
        /// Initializes the information of a card from its location, its id string and its
        /// subunit counts.
        /// </summary>
        /// <param name="card">The card the information belongs to.</param>
        /// <param name="bus">The bus number.</param>
        /// <param name="device">The device number.</param>
        /// <param name="cardId">The id string of the card: type code, serial number and revision code, separated by commas.</param>
        /// <param name="inputSubunitsCount">The number of input subunits.</param>
        /// <param name="outputSubunitsCount">The number of output subunits.</param>
        internal PiplxCardInfo(PiplxCard card, int bus, int device, string cardId, int inputSubunitsCount, int outputSubunitsCount)
            : base(card, CardType.PiplxCard)
        {
            this.card = card;
            this.bus = bus;
            this.device = device;
            this.inputSubunitsCount = inputSubunitsCount;
            this.outputSubunitsCount = outputSubunitsCount;

            // Example: "40-100-001,1001,1.00" is type code 40-100-001, serial 1001, revision 1.00.
            string[] parts = (cardId ?? string.Empty).Split(',');
            this.typeCode = parts[0].Trim();
            this.serialNumber = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            this.revisionCode = parts.Length > 2 ? parts[2].Trim() : string.Empty;
        }

        /// <summary>
        /// Gets the bus number.
        /// </summary>
        public int Bus
        {
            get { return this.bus; }
        }

        /// <summary>
        /// Gets the device number.
        /// </summary>
        public int Device
        {
            get { return this.device; }
        }

        /// <summary>
        /// Gets the global address slot number of the card within the chassis.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GlobalAddressSlotNumber
        {
            get { return SubunitFunctions.GetAttribute<int>(this.card, 0, true, AttributeCode.GlobalAddressSlotNumber); }
        }

        /// <summary>
        /// Gets the number of input subunits of the card.
        /// </summary>
        public int InputSubunitsCount
        {
            get { return this.inputSubunitsCount; }
        }

        /// <summary>
        /// Gets the number of output subunits of the card.
        /// </summary>
        public int OutputSubunitsCount
        {
            get { return this.outputSubunitsCount; }
        }

        /// <summary>
        /// Gets the revision code.
        /// </summary>
        public string RevisionCode
        {
            get { return this.revisionCode; }
        }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        public string SerialNumber
        {
            get { return this.serialNumber; }
        }

        /// <summary>
        /// Gets the number of temperature sensors on the card.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int TemperatureSensorCount
        {
            get { return SubunitFunctions.GetAttribute<int>(this.card, 0, true, AttributeCode.TemperatureSensorCount); }
        }

        /// <summary>
        /// Gets the type code.
        /// </summary>
        public string TypeCode
        {
            get { return this.typeCode; }
        }

        /// <summary>
        /// Gets the diagnostic information of the card.
        /// </summary>
        /// <returns>The diagnostic text.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public string Diagnostic()
        {
            if (this.card.IsOpen())
                return this.card.PiplxManager.Diagnostic(this.Id);

            throw new PiplxException(PiplxErrorCodes.CardNotOpen);
        }

        /// <summary>
        /// Gets the status of the card.
        /// </summary>
        /// <returns>The card status.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public CardStatuses Status()
        {
            if (this.card.IsOpen())
                return this.card.PiplxManager.Status(this.Id);

            throw new PiplxException(PiplxErrorCodes.CardNotOpen);
        }
    }
}
