namespace Obnotra.Picmlx.Interop
{
    /// <summary>
    /// Power cycle modes.
    /// </summary>
    public enum PowerCycleModes
    {
        /// <summary>
        /// Power off and then power on the main controller.
        /// </summary>
        Reboot = 0,
        /// <summary>
        /// Power off the main controller.
        /// </summary>
        Shutdown = 1
    }
}
