// Stand-in for the soft front panel host's GSFPCommon.BaseControlOptions: a panel's options for the host.
namespace GSFPCommon
{
    public class BaseControlOptions
    {
    }
}
