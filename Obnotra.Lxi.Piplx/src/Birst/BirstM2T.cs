namespace Obnotra.Lxi.Piplx.Birst {
    using System;

    /// <summary>
    /// This class provides a method for working with two-subunit BIRST subunits.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    [Obsolete("Use BirstFeature class or MatrixSubunitExtensions and PiplxCardExtensions functions instead.")]
    public sealed class BirstM2T {
        #region Private Fields
        private PiplxCard card;
        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="BirstM2T">BirstM2T</see> class.
        /// </summary>
        /// <param name="o">Valid instance of a <see cref="PiplxCard">PiplxCard</see>.</param>
        public BirstM2T(object o) {
            // A null argument and a non-PiplxCard object both give null here and are rejected, so
            // every method can use card without a check.
            this.card = o as PiplxCard;
            if(this.card == null) {
                throw new ArgumentException("o");
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Get an attribute.
        /// </summary>
        /// <param name="subNum">The subunit number to be read, counting from 1.</param>
        /// <param name="attribute">One of the valid <see cref="BirstAttributes">BirstAttributes</see> values.</param>
        public UInt32 GetAttribute(Int32 subNum, BirstAttributes attribute) {
            // Passing true reads the attribute on the output subunit.
            return BirstUtils.BirstGetAttribute(this.card, subNum, true, attribute);
        }
        /// <summary>
        /// Get the BIRST control register.
        /// </summary>
        public BirstControls1 GetControls() {
            return BirstUtils.BirstGetControls(this.card);
        }
        /// <summary>
        /// Get the given BIRST control register.
        /// </summary>
        public UInt32 GetControls(BirstControlRegister register) {
            // The raw register value is returned as it is, because register 2 does not use the
            // BirstControls1 flags.
            return BirstUtils.BirstGetControls(this.card, register);
        }
        /// <summary>
        /// Set the BIRST control register.
        /// </summary>
        /// <param name="data">One of the valid <see cref="BirstControls1">BirstControls1</see> values.</param>
        public void SetControls(BirstControls1 data) {
            BirstUtils.BirstSetControls(this.card, data);
        }
        /// <summary>
        /// Set the given BIRST control register.
        /// </summary>
        public void SetControls(BirstControlRegister register, UInt32 data) {
            BirstUtils.BirstSetControls(this.card, register, data);
        }
        /// <summary>
        /// Read the date a matrix was calibrated.
        /// </summary>
        /// <param name="subNum">The subunit number to be read, counting from 1.</param>
        /// <returns>The calibration date for the given matrix subunit.</returns>
        public DateTime ReadCalibrationDate(Int32 subNum) {
            return BirstUtils.ReadCalDate(this.card, subNum);
        }
        /// <summary>
        /// Write the system date to the card as its calibration date.
        /// </summary>
        /// <param name="subNum">The subunit number to be written, counting from 1.</param>
        public void WriteCalibrationDate(Int32 subNum) {
            BirstUtils.WriteCalDate(this.card, subNum);
        }
        /// <summary>
        /// Read calibration data for a given card. 
        /// </summary>
        /// <param name="subNum">The subunit number to be written, counting from 1.</param>
        /// <param name="pole">Logical group number counting from 1.</param>
        /// <param name="offset">The offset from the beginning of the array.</param>
        /// <param name="data">An array in which to return the data.</param>
        public void ReadCalibration(Int32 subNum, UInt32 pole, UInt32 offset, UInt32[] data) {
            // The caller's data array is filled in place.
            BirstUtils.ReadCal(this.card, subNum, pole, offset, data);
        }
        /// <summary>
        /// Write calibration data for a given card. 
        /// </summary>
        /// <param name="subNum">The subunit number to be written, counting from 1.</param>
        /// <param name="pole">Logical group number counting from 1.</param>
        /// <param name="offset">The offset from the beginning of the array.</param>
        /// <param name="data">An array containing the data to be written.</param>
        public void WriteCalibration(Int32 subNum, UInt32 pole, UInt32 offset, UInt32[] data) {
            BirstUtils.WriteCal(this.card, subNum, pole, offset, data);
        }
        /// <summary>
        /// Perform direct BIRST measurements on a card.
        /// </summary>
        /// <param name="subNum"></param>
        /// <returns>Value of the measurement.</returns>
        public UInt32 Measurement(Int32 subNum) {
            return BirstUtils.Measurement(this.card, subNum);
        }
        #endregion
    }
}
