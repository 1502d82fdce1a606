namespace Obnotra.Picmlx.Interop
{
    /// <summary>
    /// Chassis fan speed selection mode.
    /// </summary>
    public enum ChassisFanSpeeds
    {
        /// <summary>
        /// Automatic selection.
        /// </summary>
        Auto = 0,
        /// <summary>
        /// Maximum selection.
        /// </summary>
        Maximum = 1
    }
}
