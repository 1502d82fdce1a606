// Stand-in for the soft front panel host's GSFPCommon.SupportedCardBase: the host's description of
// a card a plug-in supports, handed to GetControlInfo.
namespace GSFPCommon
{
    public class SupportedCardBase
    {
    }
}
