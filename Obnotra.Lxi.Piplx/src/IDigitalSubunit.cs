namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Represents a Digital sub-unit. Digital sub-units are used to switch digital "high" and "low" signals.
    /// </summary>
    public interface IDigitalSubunit : IGeneralSwitchSubunit, ISubunit
	{
		/// <summary>
		/// Gets or sets threshold voltage.
		/// </summary>
		double ThresholdVoltage { get; set; }

		/// <summary>
		/// Gets or sets threshold voltage .
		/// </summary>
		double[] ThresholdVoltages { get; set; }

		/// <summary>
		/// Gets threshold voltage count.
		/// </summary>
		int ThresholdVoltagesCount { get; }

		/// <summary>
		/// Returns the user-programmable threshold voltage for an output.
		/// </summary>
		double GetThresholdVoltage();

		/// <summary>
		/// Returns the user-programmable threshold voltages for outputs of a DIO Digital Sub-unit.
		/// </summary>
		double[] GetThresholdVoltages();

		/// <summary>
		/// Gets threshold voltage count.
		/// </summary>
		int GetThresholdVoltagesCount();

		/// <summary>
		/// Operate specific bits. Activates  the switches corresponding to the bit numbers.
		/// </summary>
		void OperateBits(int[] bitNumbers, bool state);

		/// <summary>
		/// User-programmable threshold voltage for an output.
		/// </summary>
		void SetThresholdVoltage(double voltage);

		/// <summary>
		/// Set user-programmable threshold voltages for outputs of a DIO Digital Sub-unit.
		/// </summary>
		void SetThresholdVoltages(double[] voltages);
	}
}
