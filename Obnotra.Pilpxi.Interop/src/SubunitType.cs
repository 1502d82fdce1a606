namespace Obnotra.Pilpxi.Interop
{
    using System;
    
    
    /// <summary>
    ///Subunit types</summary>
    [Serializable()]
    public enum SubunitType
    {
        
        /// <summary>
        ///Input</summary>
        Input = 1,
        
        /// <summary>
        ///Input comparator</summary>
        InputComparator = 2,
        
        /// <summary>
        ///Switch</summary>
        [Obsolete("Use SubunitType.Switch instead.")]
        Sw = 1,
        
        /// <summary>
        ///Switch</summary>
        Switch = 1,
        
        /// <summary>
        ///Mux</summary>
        [Obsolete("Use SubunitType.Multiplexer instead.")]
        Mux = 2,
        
        /// <summary>
        ///Mux</summary>
        Multiplexer = 2,
        
        /// <summary>
        ///Muxm</summary>
        [Obsolete("Use SubunitType.MultiChannelMultiplexer instead.")]
        Muxm = 3,
        
        /// <summary>
        ///Muxm</summary>
        MultiChannelMultiplexer = 3,
        
        /// <summary>
        ///Mat</summary>
        [Obsolete("Use SubunitType.Matrix instead.")]
        Mat = 4,
        
        /// <summary>
        ///Mat</summary>
        Matrix = 4,
        
        /// <summary>
        ///Matr</summary>
        [Obsolete("Use SubunitType.RadioMatrix instead.")]
        Matr = 5,
        
        /// <summary>
        ///Matr</summary>
        RadioMatrix = 5,
        
        /// <summary>
        ///Digital</summary>
        [Obsolete("Use SubunitType.Digital instead.")]
        Dig = 6,
        
        /// <summary>
        ///Digital</summary>
        Digital = 6,
        
        /// <summary>
        ///Res</summary>
        [Obsolete("Use SubunitType.Resistor instead.")]
        Res = 7,
        
        /// <summary>
        ///Res</summary>
        Resistor = 7,
        
        /// <summary>
        ///Atten</summary>
        [Obsolete("Use SubunitType.Attenuator instead.")]
        Atten = 8,
        
        /// <summary>
        ///Atten</summary>
        Attenuator = 8,
        
        /// <summary>
        ///Psudc</summary>
        [Obsolete("Use SubunitType.PowerSupply instead.")]
        Psudc = 9,
        
        /// <summary>
        ///Psudc</summary>
        PowerSupply = 9,
        
        /// <summary>
        ///Batt</summary>
        [Obsolete("Use SubunitType.BatterySimulator instead.")]
        Batt = 10,
        
        /// <summary>
        ///Batt</summary>
        BatterySimulator = 10,
        
        /// <summary>
        ///Vsource</summary>
        [Obsolete("Use SubunitType.VoltageSource instead.")]
        Vsource = 11,
        
        /// <summary>
        ///Vsource</summary>
        VoltageSource = 11,
        
        /// <summary>
        ///Matp</summary>
        [Obsolete("Use SubunitType.RestrictedMatrix instead.")]
        TYPE_MATP = 12,
        
        /// <summary>
        ///Matp</summary>
        RestrictedMatrix = 12,
        
        /// <summary>
        ///Muxms</summary>
        [Obsolete("Use SubunitType.EmulatedMux instead.")]
        TYPE_MUXMS = 13,
        
        /// <summary>
        ///Muxms</summary>
        EmulatedMux = 13,
        
        /// <summary>
        ///Fault insertion</summary>
        [Obsolete("Use SubunitType.FaultInsertion instead.")]
        TYPE_FI = 14,
        
        /// <summary>
        ///Fault insertion</summary>
        FaultInsertion = 14,
        
        /// <summary>
        ///Displacement module</summary>
        [Obsolete("Use SubunitType.DisplacementModule instead.")]
        TYPE_DM = 15,
        
        /// <summary>
        ///Displacement module</summary>
        DisplacementModule = 15,
        
        /// <summary>
        ///Power Source</summary>
        PowerSource = 16,
        
        /// <summary>
        ///Digital Input Output</summary>
        DigitalInputOutput = 17,
        
        /// <summary>
        ///IntelliMatrix</summary>
        SelfAlignedMatrix = 18,
        
        /// <summary>
        ///Digital Analog Converter</summary>
        DigitalAnalogConverter = 19,
        
        /// <summary>
        ///Comparator/analogue input</summary>
        Comparator = 20,
        
        /// <summary>
        ///Function Generator/output</summary>
        FunctionGenerator = 21,
    }
}
