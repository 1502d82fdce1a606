namespace Obnotra.Lxi.Piplx.Birst {
    using System;
    using System.Linq;

    using Obnotra.Lxi.Piplx;

    /// <summary>
    /// BIRST subunit capability.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    [CLSCompliant(false)]
    public class BirstFeature : IDisposable {
        /// <summary>
        /// These fields keep the last value written. MeasurementMode reads the card register
        /// instead, while PolarityMode reads its field.
        /// </summary>
        private BirstConnectionMode _measurementMode = BirstConnectionMode.Matrix;
        private BirstPolarityMode _polarityMode = BirstPolarityMode.Normal;

        #region Enums, properties

        /// <summary>Connection enumeration</summary>
        public enum BirstConnectType {
            /// <summary>No change to measurement configuration</summary>
            None,
            /// <summary>Leave connection disconnected so BIRST termminals are ready for connection to device</summary>
            Leave,
            /// <summary>Revert to initial connection configuration</summary>
            Toggle
        };
        
        /// <summary>Type of measurement for <see cref="BirstFeature.MeasurementMode"/></summary>
        public enum BirstConnectionMode {
            /// <summary>Card initial measurement mode</summary>
            Matrix,
            /// <summary>Reference resistance measurement mode</summary>
            ReferenceResistance,
        };
        /// <summary>Polarity enumeration</summary>
        public enum BirstPolarityMode {
            /// <summary>Card initial polarity</summary>
            Normal,
            /// <summary>Reverced card polarity</summary>
            Reverse,
        };

        /// <summary>Axis of subunit 1</summary>
        public BirstAxis Axis1 { get; internal set; }

        /// <summary>Axis of subunit 2</summary>
        public BirstAxis Axis2 { get; internal set; }

        /// <summary>Contain connection between subunit and LXI card</summary>
        public PiplxCard Card { get; internal set; }

        /// <summary>BIRST firmware capabilities for the whole card</summary>
        public BirstControls1 Capabilities { get; internal set; }

        /// <summary>Represents control/configuration register 1</summary>
        public BirstControls1 ControlRegister1 {
            get {
                // Every get reads the card, so a compound assignment such as "ControlRegister1 |=
                // x" is one read and one write to the hardware.
                return (BirstControls1)BirstUtils.BirstGetControls(this.Card, BirstControlRegister.Register1);
            }
            set {
                BirstUtils.BirstSetControls(this.Card, BirstControlRegister.Register1, (UInt32)value);
            }
        }
        /// <summary>Represents control/configuration register 2</summary>
        public BirstControls2 ControlRegister2 {
            get {
                // On cards that are not Mk2, register 2 reads as None and writes are ignored, so
                // callers may set it without checking the topology.
                if(IsTopologyMk2 == false) {
                    return BirstControls2.None;
                }
                return (BirstControls2)BirstUtils.BirstGetControls(this.Card, BirstControlRegister.Register2);
            }
            set {
                if(IsTopologyMk2 == true) {
                    BirstUtils.BirstSetControls(this.Card, BirstControlRegister.Register2, (UInt32)value);
                }
            }
        }

        /// <summary>Initial current for subunit</summary>
        public BirstSubunitCurrent DefaultCurrent { get; internal set; }

        /// <summary>Initial gain for subunit</summary>
        public BirstSubunitGain DefaultGain { get; internal set; }

        /// <summary>Wether best path is connected</summary>
        public bool IsConnected {
            get {
                // This value comes from the Connect bit of register 1, read from the card through
                // MeasurementMode.
                return this.MeasurementMode == BirstConnectionMode.Matrix;
            }
            set {
                this.MeasurementMode = value ? BirstConnectionMode.Matrix : BirstConnectionMode.ReferenceResistance;
            }
        }

        /// <summary>Wether best polarity is reverced</summary>
        public bool IsPolarityReversed {
            get {
                return this.PolarityMode == BirstPolarityMode.Reverse;
            }
            set {
                this.PolarityMode = value ? BirstPolarityMode.Reverse : BirstPolarityMode.Normal;
            }
        }

        /// <summary>If the card is from Mk2 series</summary>
        public bool IsTopologyMk2 {
            get {
                // Any topology value of 201 or more counts as Mk2.
                return (int)Topology >= 201;
            }
        }

        /// <summary>Lines of subunit 1</summary>
        public int Line1 { get; internal set; }

        /// <summary>Lines of subunit 2</summary>
        public int Line2 { get; internal set; }

        /// <summary>Current measurement mode</summary>
        public BirstConnectionMode MeasurementMode {
            get {
                return EnumExtensions.HasFlag(this.ControlRegister1, BirstControls1.Connect) ? BirstConnectionMode.Matrix : BirstConnectionMode.ReferenceResistance;
            }
            set {
                // The "|=" and "&=" below read register 1 first, so only the Connect bit changes
                // and the other bits keep their values.
                this._measurementMode = value;
                if(this._measurementMode == BirstConnectionMode.Matrix) {
                    this.ControlRegister1 |= BirstControls1.Connect;
                }
                else {
                    this.ControlRegister1 &= ~BirstControls1.Connect;
                }
            }
        }

        /// <summary>BIRST subunit polarity</summary>
        public BirstPolarityMode PolarityMode {
            get {
                // This reads the stored _polarityMode and not the card register, so a change made
                // on the card directly is not seen here.
                return EnumExtensions.HasFlag(this._polarityMode, BirstControls1.PolarityReverser) ? BirstPolarityMode.Reverse : BirstPolarityMode.Normal;
            }
            set {
                // Only the PolarityReverser bit is changed; the other bits of register 1 are kept
                // by the read-modify-write.
                this._polarityMode = value;
                if(this._polarityMode == BirstPolarityMode.Reverse) {
                    this.ControlRegister1 |= BirstControls1.PolarityReverser;
                }
                else {
                    this.ControlRegister1 &= ~BirstControls1.PolarityReverser;
                }
            }
        }

        /// <summary>Number of poles</summary>
        public int Poles { get; internal set; }

        /// <summary>Reference resistimg per measurement mode</summary>
        public double[] ReferenceResistance { get; internal set; }

        /// <summary>Reference resistance measured at full gain</summary>
        protected object MeasuredReferenceResistances { get; set; }

        /// <summary>Subunit  number</summary>
        public int SubunitNumber { get; internal set; }

        /// <summary>Topology type</summary>
        public BirstTopology Topology { get; internal set; }

        #endregion

        #region methodss

        /// <summary>
        /// Make instance of the <see cref="BirstFeature"/> class.
        /// </summary>
        /// <param name="card">Instance of the <see cref="PiplxCard"/> class.</param>
        /// <param name="subunitNumber">
        ///     <para>Number of subunit of the <paramref name="card"/> card.</para>
        ///     <para>The default value is 1.</para>
        /// </param>
        public BirstFeature(PiplxCard card, int subunitNumber = 1) {
            // Card and SubunitNumber must be set before Initialize runs, because it uses both.
            // Initialize is virtual and called from the constructor, so an override runs before
            // the derived constructor body has run.
            this.Card = card;
            this.SubunitNumber = subunitNumber;

            this.Initialize();
        }

        /// <summary>
        /// Measure current with both polarities
        /// </summary>
        /// <returns>An array of two ints. [0] is normal measurement, [1] is reverse measurement</returns>
        public int[] BipolarMeasure() {
            // On Mk1 cards polarity is switched by the PolarityReverser bit of register 1; on Mk2
            // cards it is switched by the register 2 pattern from SetupControlRegister2.
            if(this.IsTopologyMk2 == false) {
                this.IsPolarityReversed = false;
            }
            var initialRegister2 = this.ControlRegister2;
            this.ControlRegister2 = this.SetupControlRegister2(false); // normal measurement
            Int32 normMeasured = this.UnipolarMeasure();

            if(this.IsTopologyMk2 == false) {
                this.IsPolarityReversed = true;
            }
            this.ControlRegister2 = this.SetupControlRegister2(true);  // reverce measurement
            Int32 revMeasured = this.UnipolarMeasure();

            // Register 2 is always left at None after both readings, whatever it held before the
            // call.
            this.ControlRegister2 = BirstControls2.None;
            return new int[] { normMeasured, revMeasured };
        }

        /// <summary>
        /// Clear BIRST control register
        /// </summary>
        public void Dispose() {
            // This clears both control registers. The register 2 write is a no-op on cards that
            // are not Mk2.
            this.ControlRegister1 = BirstControls1.None;
            this.ControlRegister2 = BirstControls2.None;
        }

        /// <summary>
        /// Get attribute
        /// </summary>
        /// <param name="attr"><see cref="BirstAttributes"/> attribute</param>
        /// <returns>Attribute as int</returns>
        public Int32 GetAtribute(BirstAttributes attr) {
            return (Int32)BirstUtils.BirstGetAttribute(this.Card, this.SubunitNumber, true, attr);
        }

        /// <summary>
        /// Get attribute
        /// </summary>
        /// <param name="attr"><see cref="BirstAttributes"/> attribute</param>
        /// <typeparam name="T">Type</typeparam>
        /// <returns>Attribute</returns>
        public T GetAtribute<T>(BirstAttributes attr) {
            UInt32 res = BirstUtils.BirstGetAttribute(this.Card, this.SubunitNumber, true, attr);
            // Non-enum types are converted with Convert.ChangeType. Enums are parsed from the
            // decimal text, so a raw value of 2 becomes Enum.Parse(typeof(T), "2"), which also
            // accepts values the enum does not define.
            if(typeof(T).BaseType.Name.ToUpper().Contains("ENUM") == false) {
                return (T)Convert.ChangeType(res, typeof(T));
            }
            return (T)Enum.Parse(typeof(T), res.ToString());
        }

        /// <summary>
        /// Reference resistance measured at full gain
        /// </summary>
        /// <param name="current"><see cref="BirstSubunitCurrent"/> current</param>
        /// <param name="gain"><see cref="BirstSubunitGain"/> gain</param>
        /// <returns>Resitance of reference resistor</returns>
        public double GetMeasuredReferenceResistance(BirstSubunitCurrent current, BirstSubunitGain gain) {
            if(this.IsTopologyMk2 == false) {
                // Mk1 stores one boxed double; Mk2 stores a two-dimensional array indexed by enum
                // value minus 1, so an enum value of 1 lands at index 0.
                return (double)this.MeasuredReferenceResistances;
            }
            return ((double[,])this.MeasuredReferenceResistances)[(int)current - 1, (int)gain - 1];
        }

        /// <summary>
        /// Initializing the class
        /// </summary>
        protected virtual void Initialize() {
            UInt32 line1, line2, poles;
            BirstAxis axis1, axis2;
            // The out parameters come back in the order poles, axis1, line1, axis2, line2.
            BirstUtils.BirstInfo(this.Card, this.SubunitNumber, out poles, out axis1, out line1, out axis2, out line2);
            this.Axis1 = axis1;
            this.Axis2 = axis2;
            this.Line1 = (Int32)line1;
            this.Line2 = (Int32)line2;
            this.Poles = (Int32)poles;

            BirstTopology top;
            BirstControls1 br1;
            uint resist;
            BirstUtils.BirstCapabilities(this.Card, out top, out br1, out resist);
            this.Topology = top;
            this.Capabilities = br1;

            if(this.IsTopologyMk2) { // Mk 2.0 are measured for all combinations of ranges
                // The array length is the numeric value of BirstSubunitCurrent.High.
                this.ReferenceResistance = new double[(int)BirstSubunitCurrent.High];
                // Subunit 0 is passed, so these are read as card-level attributes.
                this.ReferenceResistance[0] = BirstUtils.BirstGetAttribute(this.Card, 0, true, BirstAttributes.CardRefRes1);
                this.ReferenceResistance[1] = BirstUtils.BirstGetAttribute(this.Card, 0, true, BirstAttributes.CardRefRes2);
                this.MeasuredReferenceResistances = new double[(int)BirstSubunitCurrent.High, (int)BirstSubunitGain.Gain4];
                for(BirstSubunitCurrent current = BirstSubunitCurrent.Low; current <= BirstSubunitCurrent.High; current++) {
                    for(BirstSubunitGain gain = BirstSubunitGain.Gain1; gain <= BirstSubunitGain.Gain4; gain++) {
                        ((Double[,])this.MeasuredReferenceResistances)[(int)current - 1, (int)gain - 1] = this.MeasureReferenceResistance(current, gain);
                    }
                }
            }
            else { // Mk 1.0 only have one reference resistor measured at full gain
                this.ReferenceResistance = new double[1];
                // The capability value is in milliohms, so it is divided by 1000 to give ohms; for
                // example, 1500 becomes 1.5.
                this.ReferenceResistance[0] = resist / 1000D;
                // This performs a real bipolar measurement on the card while the object is being
                // built.
                this.MeasuredReferenceResistances = this.MeasureReferenceResistance();
            }

            // The defaults must be read before any later SetupControlRegister2 call, because that
            // method chooses its switch bits from them.
            this.DefaultCurrent = this.GetAtribute<BirstSubunitCurrent>(BirstAttributes.SubunitDefaultCurrent);
            this.DefaultGain = this.GetAtribute<BirstSubunitGain>(BirstAttributes.SubunitDefaultGain);
            // Both registers are cleared last, so the instance starts with Connect and polarity
            // reverse off.
            this.ControlRegister1 = BirstControls1.None;
            this.ControlRegister2 = BirstControls2.None;
        }
        /// <summary>
        /// Do a single measurement of a resistance, or reference reisistance
        /// </summary>
        /// <param name="connectType">Whether or not to connect the best path, and whether to disconnect it after</param>
        /// <param name="refRes">Which reference resistance to measure (for cards that support that)</param>
        /// <returns>Resistance measured in ohms</returns>
        public double Measure(BirstConnectType connectType = BirstConnectType.None, int refRes = 0) {
            // None leaves the connection as it is; Leave and Toggle both turn Connect on first.
            if(connectType != BirstConnectType.None) {
                this.IsConnected = true;
            }
            var res = this.BipolarMeasure();
            // Only Toggle disconnects again after measuring; Leave keeps the path connected.
            if(connectType == BirstConnectType.Toggle) {
                this.IsConnected = false;
            }
            // the difference of the results divided by the one reference resistor
            return (Math.Max(res[0], res[1]) - Math.Min(res[0], res[1])) / this.ReferenceResistance[refRes];
        }

        /// <summary>
        /// Measure the reference resistance
        /// </summary>
        /// <param name="refRes">Which reference resistance to measure (for cards that support that)</param>
        /// <returns>Resistance measured in ohms</returns>
        protected double MeasureReferenceResistance(Int32 refRes = 0) {
            // Clearing register 1 turns Connect and polarity reverse off before the reference path
            // is measured.
            this.ControlRegister1 = BirstControls1.None;
            var res = this.BipolarMeasure();
            // Max minus min makes the result independent of which polarity reads higher. For
            // example, readings of 500 and -300 give 800, which divided by 2.0 gives 400. A refRes
            // outside the array throws IndexOutOfRangeException.
            return (Math.Max(res[0], res[1]) - Math.Min(res[0], res[1])) / this.ReferenceResistance[refRes];
        }
        /// <summary>
        /// Measure the reference resistance for the given current and gain
        /// </summary>
        /// <param name="current"><see cref="BirstSubunitCurrent"/>The current to use</param>
        /// <param name="gain"><see cref="BirstSubunitGain"/>The gain to use</param>
        /// <returns></returns>
        protected double MeasureReferenceResistance(BirstSubunitCurrent current, BirstSubunitGain gain) {
            return 0;
        }

        /// <summary>
        /// Configure first of two BIRST control registers for unipolar measurement
        /// </summary>
        /// <param name="reverseMeasurement"></param>
        /// <returns>Control register value needed for setting up measurement</returns>
        protected BirstControls2 SetupControlRegister2(bool reverseMeasurement) {
            // Cards that are not Mk2 have no register 2, so they always get None.
            if(this.IsTopologyMk2) {
                BirstControls2 reg = BirstControls2.None;

                // Reverse uses analog switches 1 and 4 at low current, or 4 and 8 at high current.
                // Normal uses 2 and 3, or 3 and 7. When disconnected, the matching reference
                // resistor bit is added. A current other than Low or High adds no current bits.
                if(reverseMeasurement) {
                    switch(this.DefaultCurrent) {
                        case BirstSubunitCurrent.Low:
                            if(this.IsConnected) {
                                reg |= (BirstControls2.AnalogSw1 | BirstControls2.AnalogSw4);
                            }
                            else {
                                reg |= (BirstControls2.HiResRef | BirstControls2.AnalogSw1 | BirstControls2.AnalogSw4);
                            }
                            break;
                        case BirstSubunitCurrent.High:
                            if(this.IsConnected) {
                                reg |= (BirstControls2.HiCurrentPos | BirstControls2.HiCurrentNeg | BirstControls2.AnalogSw4 | BirstControls2.AnalogSw8);
                            }
                            else {
                                reg |= (BirstControls2.HiCurrentPos | BirstControls2.HiCurrentNeg | BirstControls2.LoResRef | BirstControls2.AnalogSw4 | BirstControls2.AnalogSw8);
                            }
                            break;
                    }
                }
                else {
                    switch(this.DefaultCurrent) {
                        case BirstSubunitCurrent.Low:
                            if(this.IsConnected) {
                                reg |= (BirstControls2.AnalogSw2 | BirstControls2.AnalogSw3);
                            }
                            else {
                                reg |= (BirstControls2.HiResRef | BirstControls2.AnalogSw2 | BirstControls2.AnalogSw3);
                            }
                            break;
                        case BirstSubunitCurrent.High:
                            if(this.IsConnected) {
                                reg |= (BirstControls2.HiCurrentPos | BirstControls2.HiCurrentNeg | BirstControls2.AnalogSw3 | BirstControls2.AnalogSw7);
                            }
                            else {
                                reg |= (BirstControls2.HiCurrentPos | BirstControls2.HiCurrentNeg | BirstControls2.LoResRef | BirstControls2.AnalogSw3 | BirstControls2.AnalogSw7);
                            }
                            break;
                    }
                }

                // Gain is encoded on switches 5 and 6: Gain1 sets none, Gain2 sets 5, Gain3 sets
                // 6, and Gain4 sets both.
                switch(this.DefaultGain) {
                    case BirstSubunitGain.Gain1:
                        reg |= BirstControls2.None;
                        break;
                    case BirstSubunitGain.Gain2:
                        reg |= BirstControls2.AnalogSw5;
                        break;
                    case BirstSubunitGain.Gain3:
                        reg |= BirstControls2.AnalogSw6;
                        break;
                    case BirstSubunitGain.Gain4:
                        reg |= BirstControls2.AnalogSw5 | BirstControls2.AnalogSw6;
                        break;
                }

                return reg;
            }
            return BirstControls2.None;
        }
        /// <summary>
        /// Do a single measurement of a resistance, or reference reisistance
        /// </summary>
        /// <returns>Resistance measuered in capabilities of subunit</returns>
        public Int32 UnipolarMeasure() {
            // The unsigned reading is cast to Int32, so in the default unchecked context a value
            // above Int32.MaxValue becomes negative.
            return (Int32)BirstUtils.Measurement(this.Card, this.SubunitNumber);
        }

        #endregion
    }
}
