namespace Obnotra.Lxi.Piplx
{
    using System;
    using System.Text;

    using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;
    using DisplacementModuleMode = Obnotra.Pilpxi.Interop.LvdtInputModes;

    /// <summary>
    /// Represents a displacement module (LVDT/resolver simulator) channel; each value is one of
    /// the card's VDT attributes.
    /// </summary>
    [Serializable]
    public sealed class DisplacementModuleSubunit : Subunit, IDisplacementModuleSubunit
    {
        internal DisplacementModuleSubunit(PiplxCard card, int subunitNumber)
            : base(card, subunitNumber, SubunitType.DisplacementModule, true)
        {
        }

        /// <summary>
        /// Gets or sets the automatic input attenuation.
        /// </summary>
        public int AutoInputGain
        {
            get { return GetAutoInputGain(); }
            set { SetAutoInputGain(value); }
        }

        /// <summary>
        /// Gets or sets the delay on channel A.
        /// </summary>
        public int ChannelDelayA
        {
            get { return GetChannelDelayA(); }
            set { SetChannelDelayA(value); }
        }

        /// <summary>
        /// Gets or sets the delay on channel B.
        /// </summary>
        public int ChannelDelayB
        {
            get { return GetChannelDelayB(); }
            set { SetChannelDelayB(value); }
        }

        /// <summary>
        /// Gets or sets the channel input frequency.
        /// </summary>
        public int ChannelInputFrequency
        {
            get { return GetChannelInputFrequency(); }
            set { SetChannelInputFrequency(value); }
        }

        /// <summary>
        /// Gets the channel input frequency at higher resolution.
        /// </summary>
        public double ChannelInputFrequencyHiRes
        {
            get { return GetChannelInputFrequencyHiRes(); }
        }

        /// <summary>
        /// Gets or sets the channel input level.
        /// </summary>
        public int ChannelInputLevel
        {
            get { return GetChannelInputLevel(); }
            set { SetChannelInputLevel(value); }
        }

        /// <summary>
        /// Gets the loss-of-signal status.
        /// </summary>
        public bool ChannelLosStatus
        {
            get { return GetChannelLosStatus(); }
        }

        /// <summary>
        /// Gets or sets the loss-of-signal threshold.
        /// </summary>
        public int ChannelLosTreshold
        {
            get { return GetChannelLosTreshold(); }
            set { SetChannelLosTreshold(value); }
        }

        /// <summary>
        /// Gets or sets the operating mode of the channel.
        /// </summary>
        public DisplacementModuleMode ChannelMode
        {
            get { return GetChannelMode(); }
            set { SetChannelMode(value); }
        }

        /// <summary>
        /// Gets or sets the null offset of the channel.
        /// </summary>
        public int ChannelNullOffset
        {
            get { return GetChannelNullOffset(); }
            set { SetChannelNullOffset(value); }
        }

        /// <summary>
        /// Sets the output gain of the channel.
        /// </summary>
        public DisplacementModuleOutputGain ChannelOutputGain
        {
            set { SetChannelOutputGain(value); }
        }

        /// <summary>
        /// Gets or sets the output level of the channel.
        /// </summary>
        public int ChannelOutputLevel
        {
            get { return GetChannelOutputLevel(); }
            set { SetChannelOutputLevel(value); }
        }

        /// <summary>
        /// Gets or sets the position of the A output as a percentage.
        /// </summary>
        public double ChannelPercentPosition
        {
            get { return GetChannelPercentPosition(); }
            set { SetChannelPercentPosition(value); }
        }

        /// <summary>
        /// Gets or sets the position of the B output as a percentage.
        /// </summary>
        public double ChannelPercentPositionB
        {
            get { return GetChannelPercentPositionB(); }
            set { SetChannelPercentPositionB(value); }
        }

        /// <summary>
        /// Gets or sets the raw position of the A output.
        /// </summary>
        public int ChannelPosition
        {
            get { return GetChannelPosition(); }
            set { SetChannelPosition(value); }
        }

        /// <summary>
        /// Gets or sets the raw position of the B output.
        /// </summary>
        public int ChannelPositionB
        {
            get { return GetChannelPositionB(); }
            set { SetChannelPositionB(value); }
        }

        /// <summary>
        /// Gets or sets the difference voltage between the outputs.
        /// </summary>
        public double ChannelVoltageDiff
        {
            get { return GetChannelVoltageDiff(); }
            set { SetChannelVoltageDiff(value); }
        }

        /// <summary>
        /// Gets or sets the sum voltage of the outputs.
        /// </summary>
        public double ChannelVoltageSum
        {
            get { return GetChannelVoltageSum(); }
            set { SetChannelVoltageSum(value); }
        }

        /// <summary>
        /// Gets the firmware version string.
        /// </summary>
        public string DsPicVersion
        {
            get { return GetDsPicVersion(); }
        }

        /// <summary>
        /// Gets or sets whether channel A is inverted.
        /// </summary>
        public bool IsChannelInvertedA
        {
            get { return GetChannelInvertedA(); }
            set { SetChannelInvertedA(value); }
        }

        /// <summary>
        /// Gets or sets whether channel B is inverted.
        /// </summary>
        public bool IsChannelInvertedB
        {
            get { return GetChannelInvertedB(); }
            set { SetChannelInvertedB(value); }
        }

        /// <summary>
        /// Gets or sets whether the subunit runs in no-wait mode.
        /// </summary>
        public bool IsNoWait
        {
            get { return GetInt(AttributeCode.VDTNoWait) != 0; }
            set { SetInt(AttributeCode.VDTNoWait, value ? 1 : 0); }
        }

        /// <summary>
        /// Gets or sets the manual input attenuation.
        /// </summary>
        public int ManualInputAtten
        {
            get { return GetManualInputAtten(); }
            set { SetManualInputAtten(value); }
        }

        /// <summary>
        /// Gets the lower input voltage limit.
        /// </summary>
        public double MinInputVoltage
        {
            get { return GetMinInputVoltage(); }
        }

        /// <summary>
        /// Gets the upper input voltage limit.
        /// </summary>
        public double MaxInputVoltage
        {
            get { return GetMaxInputVoltage(); }
        }

        /// <summary>
        /// Gets the lower output voltage limit.
        /// </summary>
        public double MinOutputVoltage
        {
            get { return GetMinOutputVoltage(); }
        }

        /// <summary>
        /// Gets the upper output voltage limit.
        /// </summary>
        public double MaxOutputVoltage
        {
            get { return GetMaxOutputVoltage(); }
        }

        /// <summary>
        /// Gets or sets the phase delay of channel A.
        /// </summary>
        public double PhaseDelayA
        {
            get { return GetDouble(AttributeCode.VDTPhaseDelayA); }
            set { SetDouble(AttributeCode.VDTPhaseDelayA, value); }
        }

        /// <summary>
        /// Gets or sets the phase delay of channel B.
        /// </summary>
        public double PhaseDelayB
        {
            get { return GetDouble(AttributeCode.VDTPhaseDelayB); }
            set { SetDouble(AttributeCode.VDTPhaseDelayB, value); }
        }

        /// <summary>
        /// Sets phase tracking on or off.
        /// </summary>
        public bool PhaseTracking
        {
            set { SetPhaseTracking(value); }
        }

        /// <summary>
        /// Gets or sets the ramp time.
        /// </summary>
        public double RampResponse
        {
            get { return GetRampResponse(); }
            set { SetRampResponse(value); }
        }

        /// <summary>
        /// Gets or sets the size of the sample buffer.
        /// </summary>
        public int SampleBufferSize
        {
            get { return GetSampleBufferSize(); }
            set { SetSampleBufferSize(value); }
        }

        /// <summary>
        /// Sets the sample load, frequency and gain combined.
        /// </summary>
        public int SampleLoad
        {
            set { SetSampleLoad(value); }
        }

        /// <summary>
        /// Clears the subunit.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void ClearSubunit()
        {
            SubunitFunctions.ClearSubunit(this.Card, this.SubunitNumber);
        }

        /// <summary>
        /// Gets the automatic input attenuation.
        /// </summary>
        /// <returns>The automatic input attenuation.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetAutoInputGain()
        {
            return GetInt(AttributeCode.VDTAutoInputAtten);
        }

        /// <summary>
        /// Sets the automatic input attenuation.
        /// </summary>
        /// <param name="value">The new automatic input attenuation.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetAutoInputGain(int value)
        {
            SetInt(AttributeCode.VDTAutoInputAtten, value);
        }

        /// <summary>
        /// Gets the delay on channel A.
        /// </summary>
        /// <returns>The delay on channel A.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetChannelDelayA()
        {
            return GetInt(AttributeCode.VDTChannelDelayA);
        }

        /// <summary>
        /// Sets the delay on channel A.
        /// </summary>
        /// <param name="value">The new delay on channel A.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelDelayA(int value)
        {
            SetInt(AttributeCode.VDTChannelDelayA, value);
        }

        /// <summary>
        /// Gets the delay on channel B.
        /// </summary>
        /// <returns>The delay on channel B.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetChannelDelayB()
        {
            return GetInt(AttributeCode.VDTChannelDelayB);
        }

        /// <summary>
        /// Sets the delay on channel B.
        /// </summary>
        /// <param name="value">The new delay on channel B.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelDelayB(int value)
        {
            SetInt(AttributeCode.VDTChannelDelayB, value);
        }

        /// <summary>
        /// Gets the channel input frequency.
        /// </summary>
        /// <returns>The channel input frequency.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetChannelInputFrequency()
        {
            return GetInt(AttributeCode.VDTChannelInputFreq);
        }

        /// <summary>
        /// Sets the channel input frequency.
        /// </summary>
        /// <param name="value">The new channel input frequency.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelInputFrequency(int value)
        {
            SetInt(AttributeCode.VDTChannelInputFreq, value);
        }

        /// <summary>
        /// Gets the channel input frequency at higher resolution.
        /// </summary>
        /// <returns>The channel input frequency at higher resolution.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double GetChannelInputFrequencyHiRes()
        {
            return GetDouble(AttributeCode.VDTChannelInputFreqHiRes);
        }

        /// <summary>
        /// Gets the channel input level.
        /// </summary>
        /// <returns>The channel input level.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetChannelInputLevel()
        {
            return GetInt(AttributeCode.VDTChannelInputLevel);
        }

        /// <summary>
        /// Sets the channel input level.
        /// </summary>
        /// <param name="value">The new channel input level.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelInputLevel(int value)
        {
            SetInt(AttributeCode.VDTChannelInputLevel, value);
        }

        /// <summary>
        /// Gets the loss-of-signal status.
        /// </summary>
        /// <returns>True if the loss-of-signal status is set, otherwise false.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public bool GetChannelLosStatus()
        {
            return GetInt(AttributeCode.VDTChannelLOSStatus) != 0;
        }

        /// <summary>
        /// Gets the loss-of-signal threshold.
        /// </summary>
        /// <returns>The loss-of-signal threshold.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetChannelLosTreshold()
        {
            return GetInt(AttributeCode.VDTLosThreshold);
        }

        /// <summary>
        /// Sets the loss-of-signal threshold.
        /// </summary>
        /// <param name="value">The new loss-of-signal threshold.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelLosTreshold(int value)
        {
            SetInt(AttributeCode.VDTLosThreshold, value);
        }

        /// <summary>
        /// Gets the operating mode of the channel.
        /// </summary>
        /// <returns>The operating mode of the channel.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public DisplacementModuleMode GetChannelMode()
        {
            return (DisplacementModuleMode)GetInt(AttributeCode.VDTChannelMode);
        }

        /// <summary>
        /// Sets the operating mode of the channel.
        /// </summary>
        /// <param name="value">The new operating mode of the channel.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelMode(DisplacementModuleMode value)
        {
            SetInt(AttributeCode.VDTChannelMode, (int)value);
        }

        /// <summary>
        /// Gets the null offset of the channel.
        /// </summary>
        /// <returns>The null offset of the channel.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetChannelNullOffset()
        {
            return GetInt(AttributeCode.VDTChannelNullOffset);
        }

        /// <summary>
        /// Sets the null offset of the channel.
        /// </summary>
        /// <param name="value">The new null offset of the channel.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelNullOffset(int value)
        {
            SetInt(AttributeCode.VDTChannelNullOffset, value);
        }

        /// <summary>
        /// Sets the output gain of the channel.
        /// </summary>
        /// <param name="value">The new output gain of the channel.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelOutputGain(DisplacementModuleOutputGain value)
        {
            SetInt(AttributeCode.VDTChannelOutGain, (int)value);
        }

        /// <summary>
        /// Gets the output level of the channel.
        /// </summary>
        /// <returns>The output level of the channel.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetChannelOutputLevel()
        {
            return GetInt(AttributeCode.VDTChannelOutLevel);
        }

        /// <summary>
        /// Sets the output level of the channel.
        /// </summary>
        /// <param name="value">The new output level of the channel.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelOutputLevel(int value)
        {
            SetInt(AttributeCode.VDTChannelOutLevel, value);
        }

        /// <summary>
        /// Gets the position of the A output as a percentage.
        /// </summary>
        /// <returns>The position of the A output as a percentage.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double GetChannelPercentPosition()
        {
            return GetDouble(AttributeCode.VDTChannelPercentPosition);
        }

        /// <summary>
        /// Sets the position of the A output as a percentage.
        /// </summary>
        /// <param name="value">The new position of the A output as a percentage.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelPercentPosition(double value)
        {
            SetDouble(AttributeCode.VDTChannelPercentPosition, value);
        }

        /// <summary>
        /// Gets the position of the B output as a percentage.
        /// </summary>
        /// <returns>The position of the B output as a percentage.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double GetChannelPercentPositionB()
        {
            return GetDouble(AttributeCode.VDTChannelPercentPositionB);
        }

        /// <summary>
        /// Sets the position of the B output as a percentage.
        /// </summary>
        /// <param name="value">The new position of the B output as a percentage.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelPercentPositionB(double value)
        {
            SetDouble(AttributeCode.VDTChannelPercentPositionB, value);
        }

        /// <summary>
        /// Gets the raw position of the A output.
        /// </summary>
        /// <returns>The raw position of the A output.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetChannelPosition()
        {
            return GetInt(AttributeCode.VDTChannelPosition);
        }

        /// <summary>
        /// Sets the raw position of the A output.
        /// </summary>
        /// <param name="value">The new raw position of the A output.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelPosition(int value)
        {
            SetInt(AttributeCode.VDTChannelPosition, value);
        }

        /// <summary>
        /// Gets the raw position of the B output.
        /// </summary>
        /// <returns>The raw position of the B output.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetChannelPositionB()
        {
            return GetInt(AttributeCode.VDTChannelPositionB);
        }

        /// <summary>
        /// Sets the raw position of the B output.
        /// </summary>
        /// <param name="value">The new raw position of the B output.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelPositionB(int value)
        {
            SetInt(AttributeCode.VDTChannelPositionB, value);
        }

        /// <summary>
        /// Gets the difference voltage between the outputs.
        /// </summary>
        /// <returns>The difference voltage between the outputs.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double GetChannelVoltageDiff()
        {
            return GetDouble(AttributeCode.VDTChannelVoltageDiff);
        }

        /// <summary>
        /// Sets the difference voltage between the outputs.
        /// </summary>
        /// <param name="value">The new difference voltage between the outputs.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelVoltageDiff(double value)
        {
            SetDouble(AttributeCode.VDTChannelVoltageDiff, value);
        }

        /// <summary>
        /// Gets the sum voltage of the outputs.
        /// </summary>
        /// <returns>The sum voltage of the outputs.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double GetChannelVoltageSum()
        {
            return GetDouble(AttributeCode.VDTChannelVoltageSum);
        }

        /// <summary>
        /// Sets the sum voltage of the outputs.
        /// </summary>
        /// <param name="value">The new sum voltage of the outputs.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelVoltageSum(double value)
        {
            SetDouble(AttributeCode.VDTChannelVoltageSum, value);
        }

        /// <summary>
        /// Gets the firmware version string.
        /// </summary>
        /// <returns>The version string.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public string GetDsPicVersion()
        {
            return GetString(AttributeCode.VDTdsPicVersion);
        }

        /// <summary>
        /// Gets whether channel A is inverted.
        /// </summary>
        /// <returns>True if the channel is inverted, otherwise false.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public bool GetChannelInvertedA()
        {
            return GetInt(AttributeCode.VDTChannelInvertA) != 0;
        }

        /// <summary>
        /// Sets whether channel A is inverted.
        /// </summary>
        /// <param name="value">True to invert the channel, otherwise false.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelInvertedA(bool value)
        {
            SetInt(AttributeCode.VDTChannelInvertA, value ? 1 : 0);
        }

        /// <summary>
        /// Gets whether channel B is inverted.
        /// </summary>
        /// <returns>True if the channel is inverted, otherwise false.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public bool GetChannelInvertedB()
        {
            return GetInt(AttributeCode.VDTChannelInvertB) != 0;
        }

        /// <summary>
        /// Sets whether channel B is inverted.
        /// </summary>
        /// <param name="value">True to invert the channel, otherwise false.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetChannelInvertedB(bool value)
        {
            SetInt(AttributeCode.VDTChannelInvertB, value ? 1 : 0);
        }

        /// <summary>
        /// Gets the manual input attenuation.
        /// </summary>
        /// <returns>The manual input attenuation.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetManualInputAtten()
        {
            return GetInt(AttributeCode.VDTManualInputAtten);
        }

        /// <summary>
        /// Sets the manual input attenuation.
        /// </summary>
        /// <param name="value">The new manual input attenuation.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetManualInputAtten(int value)
        {
            SetInt(AttributeCode.VDTManualInputAtten, value);
        }

        /// <summary>
        /// Gets the lower input voltage limit.
        /// </summary>
        /// <returns>The lower input voltage limit.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double GetMinInputVoltage()
        {
            return GetDouble(AttributeCode.VDTMinInVoltage);
        }

        /// <summary>
        /// Gets the upper input voltage limit.
        /// </summary>
        /// <returns>The upper input voltage limit.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double GetMaxInputVoltage()
        {
            return GetDouble(AttributeCode.VDTMaxInVoltage);
        }

        /// <summary>
        /// Gets the lower output voltage limit.
        /// </summary>
        /// <returns>The lower output voltage limit.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double GetMinOutputVoltage()
        {
            return GetDouble(AttributeCode.VDTMinOutVoltage);
        }

        /// <summary>
        /// Gets the upper output voltage limit.
        /// </summary>
        /// <returns>The upper output voltage limit.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double GetMaxOutputVoltage()
        {
            return GetDouble(AttributeCode.VDTMaxOutVoltage);
        }

        /// <summary>
        /// Sets phase tracking on or off.
        /// </summary>
        /// <param name="value">True to turn phase tracking on, false to turn it off.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetPhaseTracking(bool value)
        {
            SetInt(AttributeCode.VDTPhaseTracking, value ? 1 : 0);
        }

        /// <summary>
        /// Gets the ramp time.
        /// </summary>
        /// <returns>The ramp time.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public double GetRampResponse()
        {
            return GetDouble(AttributeCode.RampResponse);
        }

        /// <summary>
        /// Sets the ramp time.
        /// </summary>
        /// <param name="value">The new ramp time.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetRampResponse(double value)
        {
            SetDouble(AttributeCode.RampResponse, value);
        }

        /// <summary>
        /// Gets the size of the sample buffer.
        /// </summary>
        /// <returns>The size of the sample buffer.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetSampleBufferSize()
        {
            return GetInt(AttributeCode.VDTSmplBufferSize);
        }

        /// <summary>
        /// Sets the size of the sample buffer.
        /// </summary>
        /// <param name="value">The new size of the sample buffer.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetSampleBufferSize(int value)
        {
            SetInt(AttributeCode.VDTSmplBufferSize, value);
        }

        /// <summary>
        /// Sets the sample load, frequency and gain combined.
        /// </summary>
        /// <param name="value">The frequency in the high 16 bits and the gain in the low 16 bits.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetSampleLoad(int value)
        {
            SetInt(AttributeCode.VDTSampleLoad, value);
        }

        /// <summary>
        /// Sets the sample load from its two parts: the frequency in the high 16 bits and the
        /// gain in the low 16 bits.
        /// </summary>
        public void SetSampleLoad(int frequency, int gain)
        {
            SetSampleLoad((frequency << 16) | (gain & 0xFFFF));
        }

        /// <summary>
        /// Sets the sample load from its frequency and gain, as SetSampleLoad(int, int) does.
        /// </summary>
        /// <param name="frequency">The frequency, put in the high 16 bits.</param>
        /// <param name="gain">The gain, put in the low 16 bits.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetSampleLoad(short frequency, short gain)
        {
            SetSampleLoad((int)frequency, (int)gain);
        }

        private int GetInt(AttributeCode code)
        {
            return SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, code);
        }

        private double GetDouble(AttributeCode code)
        {
            return SubunitFunctions.GetAttribute<double>(this.Card, this.SubunitNumber, this.IsOutput, code);
        }

        private string GetString(AttributeCode code)
        {
            StringBuilder text = new StringBuilder(256);
            SubunitFunctions.GetAttribute<StringBuilder>(this.Card, this.SubunitNumber, this.IsOutput, code, ref text, text.Capacity);
            return text.ToString();
        }

        private void SetInt(AttributeCode code, int value)
        {
            SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, code, value);
        }

        private void SetDouble(AttributeCode code, double value)
        {
            SubunitFunctions.SetAttribute<double>(this.Card, this.SubunitNumber, this.IsOutput, code, value);
        }
    }
}
