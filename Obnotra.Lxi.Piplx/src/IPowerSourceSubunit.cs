namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Represents a Power Source Subunit Interface.
    /// </summary>
    public interface IPowerSourceSubunit : ISubunit
    {
        /// <summary>
        /// READ ONLY 
        /// Gets is the slewing is completed
        /// </summary>
        bool IsSlew { get; }

        /// <summary>
        /// Output current. It is used in the current modes of PowerSourceModes.
        /// </summary>
        double Current { get; set; }

        /// <summary>
        /// Output mode, property form of GetMode and SetMode. The mode sets whether the output is
        /// in mA or V.
        /// </summary>
        PowerSourceModes Mode { get; set; }

        /// <summary>
        /// Slew rate, limited to a byte range of 0 to 255. IsSlew reports whether slewing has
        /// finished.
        /// </summary>
        byte SlewRate { get; set; }

        /// <summary>
        /// Provides value of the amperage of voltage
        /// </summary>
        double Voltage { get; set; }

        /// <summary>
        /// Clears all switches in the sub-unit.
        /// </summary>
        void ClearSubunit();

        /// <summary>
        /// Returns the actual amperage of the power source.
        /// </summary>
        /// <returns>Amperage</returns>
        double GetCurrent();

        /// <summary>
        /// Gets the Power Source Mode.
        /// </summary>
        /// <returns>Power Source mode.</returns>
        PowerSourceModes GetMode();

        /// <summary>
        /// Returns the actual voltage of the power source.
        /// </summary>
        /// <returns>Voltage</returns>
        double GetVoltage();

        /// <summary>
        /// Sets the actual amperage of the power source.
        /// </summary>
        /// <param name="currrent">Amperage</param>
        void SetCurrent(double currrent);

        /// <summary>
        /// Sets the Power Source Mode.
        /// </summary>
        /// <param name="mode">Power Source mode</param>
        void SetMode(PowerSourceModes mode);

        /// <summary>
        /// Sets the actual voltage of the power source.
        /// </summary>
        /// <param name="voltage">Voltage</param>
        void SetVoltage(double voltage);
    }
}
