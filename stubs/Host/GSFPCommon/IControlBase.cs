// Stand-in for the soft front panel host's GSFPCommon.IControlBase: the panel a plug-in gives the
// host; the host saves and restores its state and asks it to refresh from the card.
namespace GSFPCommon
{
    public interface IControlBase
    {
        /// <summary>
        /// The panel's settings control, or null when it has none.
        /// </summary>
        ISettingsControl SettingsControl { get; }

        /// <summary>
        /// The panel's options for the host, or null when it has none.
        /// </summary>
        BaseControlOptions BaseOptions { get; }

        /// <summary>
        /// Returns the state to save, of one of the plug-in's StateTypes.
        /// </summary>
        object GetState();

        /// <summary>
        /// Restores a state GetState returned.
        /// </summary>
        void SetState(object state);

        /// <summary>
        /// Reads the card back into the panel; monitorThread is true when the host's monitoring
        /// thread calls it.
        /// </summary>
        void UpdateSFPState(bool monitorThread);
    }
}
