using System;
using Obnotra.Lxi.Communication;

namespace Obnotra.Lxi
{
    /// <summary>
    /// Base of the cards a device manager loads. A subclass opens and closes the card on its
    /// device and keeps the card's current id, open flag and information in the fields below.
    /// </summary>
    [Serializable]
    public abstract class Card : ICard
    {
        /// <summary>
        /// Current id of the card on its device; a subclass may get a new id when it opens the card.
        /// </summary>
        protected internal int cardId;

        /// <summary>
        /// Whether the card is open.
        /// </summary>
        protected bool cardOpened;

        /// <summary>
        /// Information about the card, set by the subclass.
        /// </summary>
        protected CardInfo cardInfo;

        /// <summary>
        /// Gets the manager that handles this card.
        /// </summary>
        public DeviceManager Manager { get; protected set; }

        /// <summary>
        /// Gets the CardInfo object corresponding with this card.
        /// </summary>
        public virtual CardInfo Info
        {
            get { return cardInfo; }
        }

        /// <summary>
        /// Determines whether this card is open.
        /// </summary>
        /// <returns>true if this card is open, false otherwise</returns>
        public virtual bool IsOpen()
        {
            return cardOpened;
        }

        /// <summary>
        /// Opens the card for access, with both read and write access.
        /// </summary>
        public virtual void Open()
        {
            Open(AccessType.Both);
        }

        /// <summary>
        /// Opens the card with the specified access. The subclass opens the card on its device and
        /// then marks it open.
        /// </summary>
        /// <param name="access">The access to open the card with.</param>
        public virtual void Open(AccessType access = AccessType.Both)
        {
        }

        /// <summary>
        /// Closes the card for further access.
        /// </summary>
        public virtual void Close()
        {
            cardOpened = false;
        }
    }
}
