namespace Obnotra.Lxi.Piplx.Birst {
    using System;

    /// <summary>
    /// This class provides a method for working with one-subunit BIRST subunits.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    [CLSCompliant(false)]
    [Obsolete("Use BirstFeature class or MatrixSubunitExtensions and PiplxCardExtensions functions instead.")]
    public sealed class BirstM1T {
        #region Private Fields
        /// <summary>
        /// Zero marks a value as not yet loaded, and each getter refreshes on first use. A value
        /// that really is zero is queried again on every access.
        /// </summary>
        private BirstAxis axis1 = 0;
        private BirstAxis axis2 = 0;
        private UInt32 poles = 0;
        private UInt32 line1 = 0;
        private UInt32 line2 = 0;
        private Int32 subunitNumber;
        private PiplxCard card;
        #endregion

        #region Private Methods
        private void RefreshInfo() {
            // This calls the manager directly, without the IsOpen check that the BirstUtils
            // helpers make.
            this.card.PiplxManager.BirstInfo(this.card.Info.Id, this.subunitNumber, out this.poles, out  this.axis1, out this.line1, out  this.axis2, out  this.line2);
        }
        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="BirstM1T">BirstM1T</see> class.
        /// </summary>
        /// <param name="o">Valid instance of a <see cref="PiplxCard">PiplxCard</see>.</param>
        /// <param name="i">The subunit number to be used in methods.</param>
        public BirstM1T(object o, Int32 i) {
            // Subunits are numbered from 1, so values below 1 are rejected.
            if(i < 1) {
                throw new ArgumentOutOfRangeException("i");
            }
            // A null argument and a non-PiplxCard object both give null here, and both are
            // rejected.
            this.card = o as PiplxCard;
            if(this.card == null) {
                throw new ArgumentException("o");
            }
            this.subunitNumber = i;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Get the number of poles on this subunit.
        /// </summary>
        public Int32 Poles {
            get {
                // A single refresh fills all five cached fields at once.
                if(this.poles == 0) {
                    this.RefreshInfo();
                }
                return (int)this.poles;
            }
        }
        /// <summary>
        /// Get the BIRST resistance calibration type for the first axis.
        /// </summary>
        public BirstAxis Axis1 {
            get {
                if(this.axis1 == 0) {
                    this.RefreshInfo();
                }
                return this.axis1;
            }
        }
        /// <summary>
        /// Get the line number to which the first axis is connected   .
        /// </summary>
        public Int32 Line1 {
            get {
                if(this.line1 == 0) {
                    this.RefreshInfo();
                }
                return (int)this.line1;
            }
        }
        /// <summary>
        /// Get the BIRST resistance calibration type for the second axis.
        /// </summary>
        public BirstAxis Axis2 {
            get {
                if(this.axis2 == 0) {
                    this.RefreshInfo();
                }
                return this.axis2;
            }
        }
        /// <summary>
        /// Get the line number to which the second axis is connected .
        /// </summary>
        public Int32 Line2 {
            get {
                if(this.line2 == 0) {
                    this.RefreshInfo();
                }
                return (int)this.line2;
            }
        }
        /// <summary>
        /// Get the number of a BIRST subunit.
        /// </summary>
        public Int32 SubunitNumber {
            get {
                return this.subunitNumber;
            }
        }
        /// <summary>
        /// Make single measurements if a subunit has linked resistance.
        /// </summary>
        /// <returns>The measured value in the subunit's capability.</returns>
        public UInt32 Measurement() {
            return BirstUtils.Measurement(this.card, this.subunitNumber);
        }
        /// <summary>
        /// Make bipolar measurements if a subunit has linked resistance.
        /// </summary>
        /// <returns>The measured value in the subunit's capability.</returns>
        public UInt32[] BipolarMeasurement() {
            UInt32 norm = 0, rev = 0;

            // Register 1 is read first so that only the reverser bit changes and the other control
            // bits are kept.
            BirstControls1 ctrl = BirstUtils.BirstGetControls(this.card);
            ctrl &= ~BirstControls1.PolarityReverser; // Reversal Reverser Off
            BirstUtils.BirstSetControls(this.card, ctrl);
            norm = BirstUtils.Measurement(this.card, this.subunitNumber);
            // The reverser is left on after this method returns; it is not restored.
            ctrl |= BirstControls1.PolarityReverser;  // invert polarity
            BirstUtils.BirstSetControls(this.card, ctrl);
            rev = BirstUtils.Measurement(this.card, this.subunitNumber);
            return new UInt32[] { norm, rev };
        }
        /// <summary>
        /// Write to the Calibration (FRAM) memory. </summary>
        /// <param name="pole">Logical group number counting from 1.</param>
        /// <param name="offset">The offset from the beginning of the array</param>
        /// <param name="data">An array of values containing the data to be written.</param>
        public void WriteCal(UInt32 pole, UInt32 offset, UInt32[] data) {
            BirstUtils.WriteCal(this.card, this.subunitNumber, pole, offset, data);
        }
        /// <summary>
        /// Read from the Calibration (FRAM) memory.
        /// </summary>
        /// <param name="pole">Logical group number counting from 1.</param>
        /// <param name="offset">The offset from the beginning of the array</param>
        /// <param name="dataLen">The length of the data array.</param>
        /// <returns></returns>
        public UInt32[] ReadCal(UInt32 pole, UInt32 offset, UInt32 dataLen) {
            // The caller's dataLen sets the length of the read; a dataLen of 0 gives an empty
            // array.
            var values = new uint[dataLen];
            BirstUtils.ReadCal(this.card, this.subunitNumber, pole, offset, values);
            return values;
        }
        /// <summary>
        /// Write to the system date the card is calibrated.
        /// </summary>
        public void WriteCalDate() {
            BirstUtils.WriteCalDate(this.card, this.subunitNumber);
        }
        /// <summary>
        /// Read the date the device was calibrated.
        /// </summary>
        /// <returns></returns>
        public DateTime ReadCalDate() {
            return BirstUtils.ReadCalDate(this.card, this.subunitNumber);
        }
        #endregion
    }
}
