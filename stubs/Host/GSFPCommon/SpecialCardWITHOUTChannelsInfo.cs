// Stand-in for the soft front panel host's GSFPCommon.SpecialCardWITHOUTChannelsInfo: what a
// plug-in for a card without channels tells the host about the card, and how the host gets the
// card's panel (GetControlInfo, then GetControl).
using System;
using Obnotra.Lxi;

namespace GSFPCommon
{
    public abstract class SpecialCardWITHOUTChannelsInfo
    {
        /// <summary>
        /// Whether the host offers "clear card" for this card.
        /// </summary>
        public abstract bool HasClearCard { get; }

        /// <summary>
        /// The name the host keeps the plug-in under.
        /// </summary>
        public abstract string LabelUnique { get; }

        /// <summary>
        /// The name the host shows.
        /// </summary>
        public abstract string LabelDisplayed { get; }

        /// <summary>
        /// The type of the panel's settings, or null when it has none.
        /// </summary>
        public abstract Type SettingsType { get; }

        /// <summary>
        /// The types GetState returns, which the host saves and restores with XmlSerializer.
        /// </summary>
        public abstract Type[] StateTypes { get; }

        /// <summary>
        /// The type describing the cards the plug-in supports.
        /// </summary>
        protected abstract Type SupportedCardType { get; }

        public abstract ControlBaseInfo GetControlInfo(Card card, SupportedCardBase supportedCard);

        public abstract IControlBase GetControl(ControlBaseInfo controlInfo, object optionalSNSettings = null);
    }
}
