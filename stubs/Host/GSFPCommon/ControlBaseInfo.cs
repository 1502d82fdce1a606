// Stand-in for the soft front panel host's GSFPCommon.ControlBaseInfo: the card a panel is made
// for and the caption the host shows over it.
using Obnotra.Lxi;

namespace GSFPCommon
{
    public class ControlBaseInfo
    {
        public ControlBaseInfo(Card card, string caption)
        {
            Card = card;
            Caption = caption;
        }

        public Card Card { get; private set; }

        public string Caption { get; private set; }
    }
}
