using DisplacementModuleMode = Obnotra.Pilpxi.Interop.LvdtInputModes;

namespace Obnotra.Lxi.Piplx
{
	/// <summary>
	/// Represents a Displacement sub-unit. Displacement sub-units are used to switch digital "high" and "low" signals.
	/// </summary>
	public interface IDisplacementModuleSubunit : ISubunit
	{
		/// <summary>
		/// Gets or sets input force displacement attenuation.
		/// </summary>
		int AutoInputGain { get; set; }

		/// <summary>
		/// Delay on channel A. It pairs with ChannelDelayB, and the two are set separately.
		/// </summary>
		int ChannelDelayA { get; set; }

		/// <summary>
		/// Delay on channel B. It pairs with ChannelDelayA.
		/// </summary>
		int ChannelDelayB { get; set; }

		/// <summary>
		/// Integer input frequency. ChannelInputFrequencyHiRes reads the same quantity as a double.
		/// </summary>
		int ChannelInputFrequency { get; set; }

		/// <summary>
		/// Read-only, higher-resolution reading of the input frequency.
		/// </summary>
		double ChannelInputFrequencyHiRes { get; }

		/// <summary>
		/// Input level, on the same integer scale that SetChannelInputLevel takes.
		/// </summary>
		int ChannelInputLevel { get; set; }

		/// <summary>
		/// Loss-of-signal status. It is compared against ChannelLosTreshold and is read-only.
		/// </summary>
		bool ChannelLosStatus { get; }

		/// <summary>
		/// Threshold for the loss-of-signal status. The spelling "Treshold" is part of the public
		/// member name.
		/// </summary>
		int ChannelLosTreshold { get; set; }

		/// <summary>
		/// Operating mode of the channel. Which of the position and voltage members apply can
		/// depend on it.
		/// </summary>
		DisplacementModuleMode ChannelMode { get; set; }

		/// <summary>
		/// Null offset applied to the channel.
		/// </summary>
		int ChannelNullOffset { get; set; }

		/// <summary>
		/// Write-only. It has no matching getter, so callers must track the gain they set.
		/// </summary>
		DisplacementModuleOutputGain ChannelOutputGain { set; }

		/// <summary>
		/// Output level, on the same integer scale as SetChannelOutputLevel.
		/// </summary>
		int ChannelOutputLevel { get; set; }

		/// <summary>
		/// Position as a percentage. It is an alternative view to the integer ChannelPosition.
		/// </summary>
		double ChannelPercentPosition { get; set; }

		/// <summary>
		/// Percentage position for the B output.
		/// </summary>
		double ChannelPercentPositionB { get; set; }

		/// <summary>
		/// Position as a raw integer for the A output.
		/// </summary>
		int ChannelPosition { get; set; }

		/// <summary>
		/// Raw integer position for the B output.
		/// </summary>
		int ChannelPositionB { get; set; }

		/// <summary>
		/// Difference voltage between the outputs.
		/// </summary>
		double ChannelVoltageDiff { get; set; }

		/// <summary>
		/// Sum voltage of the outputs.
		/// </summary>
		double ChannelVoltageSum { get; set; }

		/// <summary>
		/// Firmware version string, also read by GetDsPicVersion.
		/// </summary>
		string DsPicVersion { get; }

		/// <summary>
		/// Inverts channel A.
		/// </summary>
		bool IsChannelInvertedA { get; set; }

		/// <summary>
		/// Inverts channel B.
		/// </summary>
		bool IsChannelInvertedB { get; set; }

		/// <summary>
		/// Sub-unit-level no-wait setting. It mirrors the NoWait flag in Modes, but at sub-unit
		/// scope.
		/// </summary>
		bool IsNoWait { get; set; }

		/// <summary>
		/// Gets or sets input force displacement attenuation.
		/// </summary>
		int ManualInputAtten { get; set; }

		/// <summary>
		/// Lower input voltage limit, read-only.
		/// </summary>
		double MinInputVoltage { get; }

		/// <summary>
		/// Upper input voltage limit, read-only.
		/// </summary>
		double MaxInputVoltage { get; }

		/// <summary>
		/// Lower output voltage limit, read-only.
		/// </summary>
		double MinOutputVoltage { get; }

		/// <summary>
		/// Upper output voltage limit, read-only.
		/// </summary>
		double MaxOutputVoltage { get; }

		/// <summary>
		/// Phase delay for channel A, as a double. ChannelDelayA is the integer delay.
		/// </summary>
		double PhaseDelayA { get; set; }

		/// <summary>
		/// Phase delay for channel B.
		/// </summary>
		double PhaseDelayB { get; set; }

		/// <summary>
		/// Write-only. The current phase-tracking state cannot be read back here.
		/// </summary>
		bool PhaseTracking { set; }

		/// <summary>
		/// Gets or sets the ramp time.
		/// </summary>
		double RampResponse { get; set; }

		/// <summary>
		/// Size of the sample buffer.
		/// </summary>
		int SampleBufferSize { get; set; }

		/// <summary>
		/// Write-only combined value. SetSampleLoad(frequency, gain) takes the same information as
		/// two separate parts.
		/// </summary>
		int SampleLoad { set; }

		/// <summary>
		/// Clears the sub-unit to its cleared state.
		/// </summary>
		void ClearSubunit();

		/// <summary>
		/// Returns the attenuation of the input channel.
		/// </summary>
		/// <returns>Attenuation value</returns>
		int GetAutoInputGain();

		/// <summary>
		/// Method form of DsPicVersion.
		/// </summary>
		string GetDsPicVersion();

		/// <summary>
		/// The Get and Set methods from here on are the method forms of the properties above, for
		/// callers that do not use properties.
		/// </summary>
		int GetChannelDelayA();

		int GetChannelDelayB();

		int GetChannelInputFrequency();

		double GetChannelInputFrequencyHiRes();

		int GetChannelInputLevel();

		bool GetChannelInvertedA();

		bool GetChannelInvertedB();

		bool GetChannelLosStatus();

		int GetChannelLosTreshold();

		DisplacementModuleMode GetChannelMode();

		int GetChannelNullOffset();

		int GetChannelOutputLevel();

		double GetChannelPercentPosition();

		double GetChannelPercentPositionB();

		int GetChannelPosition();

		int GetChannelPositionB();

		double GetChannelVoltageDiff();

		double GetChannelVoltageSum();

		/// <summary>
		/// Returns the attenuation of the input channel.
		/// </summary>
		/// <returns>Attenuation value</returns>
		int GetManualInputAtten();

		double GetMinInputVoltage();

		double GetMaxInputVoltage();

		double GetMinOutputVoltage();

		double GetMaxOutputVoltage();

		/// <summary>
		/// Returns the ramp time.
		/// </summary>
		/// <returns>Ramp time value</returns>
		double GetRampResponse();

		/// <summary>
		/// Method form of SampleBufferSize.
		/// </summary>
		int GetSampleBufferSize();

		/// <summary>
		/// Sets input force displacement attenuation.
		/// </summary>
		/// <param name="value">AutoInputGain value</param>
		void SetAutoInputGain(int value);

		/// <summary>
		/// Sets the channel input frequency.
		/// </summary>
		void SetChannelInputFrequency(int value);

		/// <summary>
		/// The Set methods that follow take the same units and scales as their matching properties.
		/// </summary>
		void SetChannelInputLevel(int value);

		void SetChannelLosTreshold(int value);

		void SetChannelMode(DisplacementModuleMode mode);

		void SetChannelNullOffset(int value);

		void SetChannelDelayA(int value);

		void SetChannelDelayB(int value);

		/// <summary>
		/// The only way to set the output gain apart from the write-only property. No getter
		/// exists.
		/// </summary>
		void SetChannelOutputGain(DisplacementModuleOutputGain value);

		void SetChannelOutputLevel(int value);

		void SetChannelPosition(int value);

		void SetChannelPositionB(int value);

		void SetChannelPercentPosition(double value);

		void SetChannelPercentPositionB(double value);

		void SetChannelVoltageDiff(double value);

		void SetChannelVoltageSum(double value);

		void SetChannelInvertedA(bool value);

		void SetChannelInvertedB(bool value);

		/// <summary>
		/// Sets input force displacement manual attenuation.
		/// </summary>
		/// <param name="value">ManualInputAtten value</param>
		void SetManualInputAtten(int value);

		/// <summary>
		/// Method form of the write-only PhaseTracking property.
		/// </summary>
		void SetPhaseTracking(bool value);

		/// <summary>
		/// Sets the ramp time.
		/// </summary>
		/// <param name="value">Ramp time value</param>
		void SetRampResponse(double value);

		/// <summary>
		/// Method form of SampleBufferSize.
		/// </summary>
		void SetSampleBufferSize(int value);

		/// <summary>
		/// Sets the sample load.
		/// </summary>
		/// <param name="value">Frequency and Gain combined</param>
		void SetSampleLoad(int value);

		/// <summary>
		/// Overload that takes frequency and gain separately instead of as one combined int.
		/// </summary>
		void SetSampleLoad(int frequency, int gain);

		/// <summary>
		/// Overload with short arguments. Callers passing int literals resolve to the int overload
		/// instead.
		/// </summary>
		void SetSampleLoad(short frequency, short gain);
	}
}
