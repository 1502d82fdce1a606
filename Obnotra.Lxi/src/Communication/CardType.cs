using System;

namespace Obnotra.Lxi.Communication
{
    [Serializable]
    public enum CardType
    {
        /// <summary>
        /// Standard card type which is used by default, when communication filter is not obtained
        /// </summary>
        StandardCard = 0,
        /// <summary>
        /// This is an alias, so PiplxCard and StandardCard compare equal.
        /// </summary>
        PiplxCard = StandardCard,
        PowerSequencer = 1,
        Psu743 = 2,
        pi620 = 3,
        /// <summary>
        /// 4 is not used.
        /// </summary>
        Pxm78xx = 5,
        Px773x = 6,
        Pxa72xx = 7
    };
}
