namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Specifies the output modes of a Power Source sub-unit.
    /// </summary>
    public enum PowerSourceModes : int
    {
        /// <summary>
        /// The values start at 1, so 0 is not a valid mode. Three modes are current ranges in mA.
        /// </summary>
        Mode4to20mA = 1,
        Mode0to24mA = 2,
        ModeMinus24to24mA = 3,
        /// <summary>
        /// The remaining three modes are voltage ranges in V.
        /// </summary>
        Mode0to5V = 4,
        ModeMinus12to12V = 5,
        ModeMinus5to5V = 6
    }
}
