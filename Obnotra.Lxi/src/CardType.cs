using System;

namespace Obnotra.Lxi
{
    /// <summary>
    /// Card type description.
    /// </summary>
    [Serializable]
    public enum CardType
    {
        /// <summary>
        /// The specified card is the usual card type.
        /// </summary>
        StandardCard = 0,
        /// <summary>
        /// The specified card is the power sequencer card type.
        /// </summary>
        PowerSequencer = 1
    }//CardType
}//Obnotra.Lxi
