namespace Obnotra.Lxi {
    /// <summary>
    /// Describes methods of a card class.
    /// </summary>
    public interface ICard{
        /// <summary>
        /// Gets the CardInfo object corresponding with this card.
        /// </summary>
        CardInfo Info{
            // Available whether or not the card is open, so callers can inspect a card before
            // calling Open.
            get;
        }

        /// <summary>
        /// Determines whether this card is open.
        /// </summary>
        /// <returns>true if this card is open, false otherwise</returns>
        bool IsOpen();

        /// <summary>
        /// Opens the card for access.
        /// </summary>
        void Open();

        /// <summary>
        /// Closes the card for further access.
        /// </summary>
        void Close();
    }//ICard
}//Obnotra.Lxi
