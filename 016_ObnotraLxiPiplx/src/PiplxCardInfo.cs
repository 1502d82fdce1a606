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
        /// <param name="cardId">The id string of the card: type code, serial number and revision code, separated by commas.</param>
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

        public int Bus
        {
            get { return this.bus; }
        }

        public int Device
        {
            get { return this.device; }
        }

        public int GlobalAddressSlotNumber
        {
            get { return SubunitFunctions.GetAttribute<int>(this.card, 0, true, AttributeCode.GlobalAddressSlotNumber); }
        }

        public int InputSubunitsCount
        {
            get { return this.inputSubunitsCount; }
        }

        public int OutputSubunitsCount
        {
            get { return this.outputSubunitsCount; }
        }

        public string RevisionCode
        {
            get { return this.revisionCode; }
        }

        public string SerialNumber
        {
            get { return this.serialNumber; }
        }

        public int TemperatureSensorCount
        {
            get { return SubunitFunctions.GetAttribute<int>(this.card, 0, true, AttributeCode.TemperatureSensorCount); }
        }

        public string TypeCode
        {
            get { return this.typeCode; }
        }

        public string Diagnostic()
        {
            if (this.card.IsOpen())
                return this.card.PiplxManager.Diagnostic(this.Id);

            throw new PiplxException(PiplxErrorCodes.CardNotOpen);
        }

        public CardStatuses Status()
        {
            if (this.card.IsOpen())
                return this.card.PiplxManager.Status(this.Id);

            throw new PiplxException(PiplxErrorCodes.CardNotOpen);
        }
    }
}
