/*
 * Registers the Matrix card type with the host framework. It gives the card's unique and displayed
 * labels, reports that the card can be cleared, and names State as the only saved-state type, with
 * no settings type. GetControlInfo casts the generic card to a PIPLX card and titles it from the
 * card's type code, and GetControl then builds the view for that same card.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using GSFPCommon;
using Obnotra.Lxi;
using Obnotra.Lxi.Piplx;

namespace Matrix_60_590
{
    public class CardInfo : SpecialCardWITHOUTChannelsInfo
    {
        #region implemented

        public override bool HasClearCard { get { return true; } }

        public override string LabelUnique { get { return "Matrix_60-590"; } }
        public override string LabelDisplayed { get { return "Matrix"; } } 

        /// <summary>
        /// Null means this card has no settings object to persist.
        /// </summary>
        public override Type SettingsType { get { return null; } }

        public override Type[] StateTypes { get { return new Type[] { typeof(State) }; } } 

        #endregion implemented

        protected override Type SupportedCardType { get { return typeof(SupportedCardBase); } }

        public override ControlBaseInfo GetControlInfo(Obnotra.Lxi.Card _card, SupportedCardBase supportedCard)
        {
            // The cast throws InvalidCastException if the card passed in is not a PiplxCard.
            PiplxCard card = (PiplxCard)_card;
            PiplxCardInfo info = (PiplxCardInfo)card.Info;
            return new ControlBaseInfo(card, info.TypeCode + " Modular Matrix");
        }

        public override IControlBase GetControl(ControlBaseInfo controlInfo, object optionalSNSettings = null)
        {
            return new Matrix_60_590_View((PiplxCard)controlInfo.Card);
        }
    }
}
