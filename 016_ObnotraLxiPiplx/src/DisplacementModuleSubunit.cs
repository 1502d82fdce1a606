namespace Obnotra.Lxi.Piplx
{
    using System;
    using System.Text;

    using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;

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

        public int AutoInputGain
        {
            get { return GetAutoInputGain(); }
            set { SetAutoInputGain(value); }
        }

        public int ChannelDelayA
        {
            get { return GetChannelDelayA(); }
            set { SetChannelDelayA(value); }
        }

        public int ChannelDelayB
        {
            get { return GetChannelDelayB(); }
            set { SetChannelDelayB(value); }
        }

        public int ChannelInputFrequency
        {
            get { return GetChannelInputFrequency(); }
            set { SetChannelInputFrequency(value); }
        }

        public double ChannelInputFrequencyHiRes
        {
            get { return GetChannelInputFrequencyHiRes(); }
        }

        public int ChannelInputLevel
        {
            get { return GetChannelInputLevel(); }
            set { SetChannelInputLevel(value); }
        }

        public bool ChannelLosStatus
        {
            get { return GetChannelLosStatus(); }
        }

        public int ChannelLosTreshold
        {
            get { return GetChannelLosTreshold(); }
            set { SetChannelLosTreshold(value); }
        }

        public DisplacementModuleMode ChannelMode
        {
            get { return GetChannelMode(); }
            set { SetChannelMode(value); }
        }

        public int ChannelNullOffset
        {
            get { return GetChannelNullOffset(); }
            set { SetChannelNullOffset(value); }
        }

        public DisplacementModuleOutputGain ChannelOutputGain
        {
            set { SetChannelOutputGain(value); }
        }

        public int ChannelOutputLevel
        {
            get { return GetChannelOutputLevel(); }
            set { SetChannelOutputLevel(value); }
        }

        public double ChannelPercentPosition
        {
            get { return GetChannelPercentPosition(); }
            set { SetChannelPercentPosition(value); }
        }

        public double ChannelPercentPositionB
        {
            get { return GetChannelPercentPositionB(); }
            set { SetChannelPercentPositionB(value); }
        }

        public int ChannelPosition
        {
            get { return GetChannelPosition(); }
            set { SetChannelPosition(value); }
        }

        public int ChannelPositionB
        {
            get { return GetChannelPositionB(); }
            set { SetChannelPositionB(value); }
        }

        public double ChannelVoltageDiff
        {
            get { return GetChannelVoltageDiff(); }
            set { SetChannelVoltageDiff(value); }
        }

        public double ChannelVoltageSum
        {
            get { return GetChannelVoltageSum(); }
            set { SetChannelVoltageSum(value); }
        }

        public string DsPicVersion
        {
            get { return GetDsPicVersion(); }
        }

        public bool IsChannelInvertedA
        {
            get { return GetChannelInvertedA(); }
            set { SetChannelInvertedA(value); }
        }

        public bool IsChannelInvertedB
        {
            get { return GetChannelInvertedB(); }
            set { SetChannelInvertedB(value); }
        }

        public bool IsNoWait
        {
            get { return GetInt(AttributeCode.VDTNoWait) != 0; }
            set { SetInt(AttributeCode.VDTNoWait, value ? 1 : 0); }
        }

        public int ManualInputAtten
        {
            get { return GetManualInputAtten(); }
            set { SetManualInputAtten(value); }
        }

        public double MinInputVoltage
        {
            get { return GetMinInputVoltage(); }
        }

        public double MaxInputVoltage
        {
            get { return GetMaxInputVoltage(); }
        }

        public double MinOutputVoltage
        {
            get { return GetMinOutputVoltage(); }
        }

        public double MaxOutputVoltage
        {
            get { return GetMaxOutputVoltage(); }
        }

        public double PhaseDelayA
        {
            get { return GetDouble(AttributeCode.VDTPhaseDelayA); }
            set { SetDouble(AttributeCode.VDTPhaseDelayA, value); }
        }

        public double PhaseDelayB
        {
            get { return GetDouble(AttributeCode.VDTPhaseDelayB); }
            set { SetDouble(AttributeCode.VDTPhaseDelayB, value); }
        }

        public bool PhaseTracking
        {
            set { SetPhaseTracking(value); }
        }

        public double RampResponse
        {
            get { return GetRampResponse(); }
            set { SetRampResponse(value); }
        }

        public int SampleBufferSize
        {
            get { return GetSampleBufferSize(); }
            set { SetSampleBufferSize(value); }
        }

        public int SampleLoad
        {
            set { SetSampleLoad(value); }
        }

        public void ClearSubunit()
        {
            SubunitFunctions.ClearSubunit(this.Card, this.SubunitNumber);
        }

        public int GetAutoInputGain()
        {
            return GetInt(AttributeCode.VDTAutoInputAtten);
        }

        public void SetAutoInputGain(int value)
        {
            SetInt(AttributeCode.VDTAutoInputAtten, value);
        }

        public int GetChannelDelayA()
        {
            return GetInt(AttributeCode.VDTChannelDelayA);
        }

        public void SetChannelDelayA(int value)
        {
            SetInt(AttributeCode.VDTChannelDelayA, value);
        }

        public int GetChannelDelayB()
        {
            return GetInt(AttributeCode.VDTChannelDelayB);
        }

        public void SetChannelDelayB(int value)
        {
            SetInt(AttributeCode.VDTChannelDelayB, value);
        }

        public int GetChannelInputFrequency()
        {
            return GetInt(AttributeCode.VDTChannelInputFreq);
        }

        public void SetChannelInputFrequency(int value)
        {
            SetInt(AttributeCode.VDTChannelInputFreq, value);
        }

        public double GetChannelInputFrequencyHiRes()
        {
            return GetDouble(AttributeCode.VDTChannelInputFreqHiRes);
        }

        public int GetChannelInputLevel()
        {
            return GetInt(AttributeCode.VDTChannelInputLevel);
        }

        public void SetChannelInputLevel(int value)
        {
            SetInt(AttributeCode.VDTChannelInputLevel, value);
        }

        public bool GetChannelLosStatus()
        {
            return GetInt(AttributeCode.VDTChannelLOSStatus) != 0;
        }

        public int GetChannelLosTreshold()
        {
            return GetInt(AttributeCode.VDTLosThreshold);
        }

        public void SetChannelLosTreshold(int value)
        {
            SetInt(AttributeCode.VDTLosThreshold, value);
        }

        public DisplacementModuleMode GetChannelMode()
        {
            return (DisplacementModuleMode)GetInt(AttributeCode.VDTChannelMode);
        }

        public void SetChannelMode(DisplacementModuleMode value)
        {
            SetInt(AttributeCode.VDTChannelMode, (int)value);
        }

        public int GetChannelNullOffset()
        {
            return GetInt(AttributeCode.VDTChannelNullOffset);
        }

        public void SetChannelNullOffset(int value)
        {
            SetInt(AttributeCode.VDTChannelNullOffset, value);
        }

        public void SetChannelOutputGain(DisplacementModuleOutputGain value)
        {
            SetInt(AttributeCode.VDTChannelOutGain, (int)value);
        }

        public int GetChannelOutputLevel()
        {
            return GetInt(AttributeCode.VDTChannelOutLevel);
        }

        public void SetChannelOutputLevel(int value)
        {
            SetInt(AttributeCode.VDTChannelOutLevel, value);
        }

        public double GetChannelPercentPosition()
        {
            return GetDouble(AttributeCode.VDTChannelPercentPosition);
        }

        public void SetChannelPercentPosition(double value)
        {
            SetDouble(AttributeCode.VDTChannelPercentPosition, value);
        }

        public double GetChannelPercentPositionB()
        {
            return GetDouble(AttributeCode.VDTChannelPercentPositionB);
        }

        public void SetChannelPercentPositionB(double value)
        {
            SetDouble(AttributeCode.VDTChannelPercentPositionB, value);
        }

        public int GetChannelPosition()
        {
            return GetInt(AttributeCode.VDTChannelPosition);
        }

        public void SetChannelPosition(int value)
        {
            SetInt(AttributeCode.VDTChannelPosition, value);
        }

        public int GetChannelPositionB()
        {
            return GetInt(AttributeCode.VDTChannelPositionB);
        }

        public void SetChannelPositionB(int value)
        {
            SetInt(AttributeCode.VDTChannelPositionB, value);
        }

        public double GetChannelVoltageDiff()
        {
            return GetDouble(AttributeCode.VDTChannelVoltageDiff);
        }

        public void SetChannelVoltageDiff(double value)
        {
            SetDouble(AttributeCode.VDTChannelVoltageDiff, value);
        }

        public double GetChannelVoltageSum()
        {
            return GetDouble(AttributeCode.VDTChannelVoltageSum);
        }

        public void SetChannelVoltageSum(double value)
        {
            SetDouble(AttributeCode.VDTChannelVoltageSum, value);
        }

        public string GetDsPicVersion()
        {
            return GetString(AttributeCode.VDTdsPicVersion);
        }

        public bool GetChannelInvertedA()
        {
            return GetInt(AttributeCode.VDTChannelInvertA) != 0;
        }

        public void SetChannelInvertedA(bool value)
        {
            SetInt(AttributeCode.VDTChannelInvertA, value ? 1 : 0);
        }

        public bool GetChannelInvertedB()
        {
            return GetInt(AttributeCode.VDTChannelInvertB) != 0;
        }

        public void SetChannelInvertedB(bool value)
        {
            SetInt(AttributeCode.VDTChannelInvertB, value ? 1 : 0);
        }

        public int GetManualInputAtten()
        {
            return GetInt(AttributeCode.VDTManualInputAtten);
        }

        public void SetManualInputAtten(int value)
        {
            SetInt(AttributeCode.VDTManualInputAtten, value);
        }

        public double GetMinInputVoltage()
        {
            return GetDouble(AttributeCode.VDTMinInVoltage);
        }

        public double GetMaxInputVoltage()
        {
            return GetDouble(AttributeCode.VDTMaxInVoltage);
        }

        public double GetMinOutputVoltage()
        {
            return GetDouble(AttributeCode.VDTMinOutVoltage);
        }

        public double GetMaxOutputVoltage()
        {
            return GetDouble(AttributeCode.VDTMaxOutVoltage);
        }

        public void SetPhaseTracking(bool value)
        {
            SetInt(AttributeCode.VDTPhaseTracking, value ? 1 : 0);
        }

        public double GetRampResponse()
        {
            return GetDouble(AttributeCode.RampResponse);
        }

        public void SetRampResponse(double value)
        {
            SetDouble(AttributeCode.RampResponse, value);
        }

        public int GetSampleBufferSize()
        {
            return GetInt(AttributeCode.VDTSmplBufferSize);
        }

        public void SetSampleBufferSize(int value)
        {
            SetInt(AttributeCode.VDTSmplBufferSize, value);
        }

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
