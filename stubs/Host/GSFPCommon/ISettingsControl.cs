// Stand-in for the soft front panel host's GSFPCommon.ISettingsControl: a panel's settings control.
namespace GSFPCommon
{
    public interface ISettingsControl
    {
    }
}
