namespace Obnotra.Picmlx.Interop
{
    /// <summary>
    /// A plain enum, not flags, so choose exactly one of the two values.
    /// </summary>
    public enum ConfigurationStatuses
    {
        /// <summary>
        /// Keep the last configuration, configuration remains after power cycle.
        /// </summary>
        LastConfiguration = 0,
        /// <summary>
        /// Revert to the default configuration after a power cycle or client disconnect.
        /// </summary>
        Reset = 1
    }
}
