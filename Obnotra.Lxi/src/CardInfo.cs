using System;
using Obnotra.Lxi.Communication;

namespace Obnotra.Lxi
{
    /// <summary>
    /// Describes a card: its current id and its type.
    /// </summary>
    [Serializable]
    public class CardInfo
    {
        private readonly Card card;
        private readonly CardType typeInfo;

        /// <summary>
        /// Creates the information of the specified card.
        /// </summary>
        /// <param name="card">The card described.</param>
        /// <param name="typeInfo">The type of the card.</param>
        public CardInfo(Card card, CardType typeInfo)
        {
            this.card = card;
            this.typeInfo = typeInfo;
        }

        /// <summary>
        /// Gets the current id of the card; it can change when the card is opened.
        /// </summary>
        public int Id
        {
            get { return card.cardId; }
        }

        /// <summary>
        /// Gets the type of the card.
        /// </summary>
        public CardType TypeInfo
        {
            get { return typeInfo; }
        }
    }
}
