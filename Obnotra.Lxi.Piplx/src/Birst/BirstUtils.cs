namespace Obnotra.Lxi.Piplx.Birst {
    using System;
    using Obnotra.Lxi.Piplx.Interop;

    /// <summary>
    /// Helper methods for working with BIRST subunits
    /// </summary>
    static class BirstUtils {
        /// <summary>Error code raised when the card connection is closed.</summary>
        private const Int32 ConnectionClosedError = 1000;

        /// <summary>
        /// Write to the system date the card is calibrated.
        /// </summary>
        /// <param name="card">Card for calibration.</param>
        /// <param name="outputSubunit">The subunit number to be read, counting from 1.</param>
        public static void WriteCalDate(PiplxCard card, Int32 outputSubunit) {
            // Every helper in this class checks IsOpen first and throws PiplxException with code
            // 1000 if the card is closed, so no call reaches a closed card.
            if(card.IsOpen()) {
                card.PiplxManager.BirstWriteCalDate(card.Info.Id, outputSubunit);
            }
            else {
                throw new PiplxException(ConnectionClosedError);
            }
        }
        /// <summary>
        /// Write to the Calibration (FRAM) memory.
        /// </summary>
        /// <param name="card">Card for calibration.</param>
        /// <param name="outputSubunit">The subunit number to be read, counting from 1.</param>
        /// <param name="pole">Logical group number counting from 1.</param>
        /// <param name="offset">The offset from the beginning of the array</param>
        /// <param name="data">An array of values containing the data to be written</param>
        public static void WriteCal(PiplxCard card, Int32 outputSubunit, UInt32 pole, UInt32 offset, UInt32[] data) {
            if(card.IsOpen()) {
                // The data array is passed as given; offset and pole are counted as the parameter
                // docs state.
                card.PiplxManager.BirstWriteCal(card.Info.Id, outputSubunit, pole, offset, data);
            }
            else {
                throw new PiplxException(ConnectionClosedError);
            }
        }
        /// <summary>
        /// Read in the date the device was calibrated.
        /// </summary>
        /// <param name="card">Card for calibration.</param>
        /// <param name="outputSubunit">The subunit number to be read, counting from 1.</param>
        /// <returns></returns>
        public static DateTime ReadCalDate(PiplxCard card, Int32 outputSubunit) {
            if(card.IsOpen()) {
                return card.PiplxManager.BirstReadCalDate(card.Info.Id, outputSubunit);
            }
            else {
                throw new PiplxException(ConnectionClosedError);
            }
        }
        /// <summary>
        /// Read from the Calibration (FRAM) memory.
        /// </summary>
        /// <param name="card">Card for calibration.</param>
        /// <param name="outputSubunit">The subunit number to be read, counting from 1.</param>
        /// <param name="pole">Logical group number counting from 1.</param>
        /// <param name="offset">The offset from the beginning of the array</param>
        /// <param name="data">An array in which to return the data.</param>
        public static void ReadCal(PiplxCard card, Int32 outputSubunit, UInt32 pole, UInt32 offset, UInt32[] data) {
            if(card.IsOpen()) {
                // The caller's data array receives the values in place.
                card.PiplxManager.BirstReadCal(card.Info.Id, outputSubunit, pole, offset, data);
            }
            else {
                throw new PiplxException(ConnectionClosedError);
            }
        }
        /// <summary>
        /// Perform single measurements if a subunit has linked resistance.
        /// </summary>
        /// <param name="card">Card for calibration.</param>
        /// <param name="outputSubunit">The subunit number to be read, counting from 1.</param>
        /// <returns>Value measured</returns>
        public static UInt32 Measurement(PiplxCard card, Int32 outputSubunit) {
            if(card.IsOpen()) {
                return card.PiplxManager.BirstMeasurement(card.Info.Id, outputSubunit);
            }
            else {
                throw new PiplxException(ConnectionClosedError);
            }
        }
        /// <summary>
        /// Get the value of the capabilities register.
        /// </summary>
        /// <param name="card">Card to get the information from.</param>
        /// <param name="topology">Valid <see cref="BirstTopology">BirstTopology</see> value.</param>
        /// <param name="capabilities">Valid <see cref="BirstControls1">BirstControls1</see> value.</param>
        /// <param name="refResistance">Reference resistance value in milliohms. </param>
        public static void BirstCapabilities(PiplxCard card, out BirstTopology topology, out BirstControls1 capabilities, out UInt32 refResistance) {
            if(card.IsOpen()) {
                // refResistance comes back in milliohms.
                card.PiplxManager.BirstCapabilities(card.Info.Id, out topology, out capabilities, out refResistance);
            }
            else {
                throw new PiplxException(ConnectionClosedError);
            }
        }
        /// <summary>
        /// Get the BIRST control register.
        /// </summary>
        /// <param name="card">Card to get the information from.</param>
        /// <returns>Values read from <see cref="BirstControls1">BirstControls1</see>.</returns>
        public static BirstControls1 BirstGetControls(PiplxCard card) {
            if(card.IsOpen()) {
                return card.PiplxManager.BirstGetControls(card.Info.Id);
            }
            else {
                throw new PiplxException(ConnectionClosedError);
            }
        }
        /// <summary>
        /// Get the given BIRST control register.
        /// </summary>
        /// <param name="card">Card to get the information from.</param>
        /// <param name="ctrlReg"><see cref="BirstControlRegister">BirstControlRegister</see> value.</param>
        /// <returns>Value read.</returns>
        public static UInt32 BirstGetControls(PiplxCard card, BirstControlRegister ctrlReg) {
            if(card.IsOpen()) {
                // This is returned as UInt32 because callers cast it to BirstControls1 or
                // BirstControls2 depending on the register.
                return card.PiplxManager.BirstGetControls(card.Info.Id, ctrlReg);
            }
            else {
                throw new PiplxException(ConnectionClosedError);
            }
        }
        /// <summary>
        /// Set the BIRST control register.
        /// </summary>
        /// <param name="card">Card to get the information from.</param>
        /// <param name="data"><see cref="BirstControls1">BirstControls1</see> value.</param>
        public static void BirstSetControls(PiplxCard card, BirstControls1 data) {
            if(card.IsOpen()) {
                card.PiplxManager.BirstSetControls(card.Info.Id, data);
            }
            else {
                throw new PiplxException(ConnectionClosedError);
            }
        }
        /// <summary>
        /// Set the given BIRST control register.
        /// </summary>
        /// <param name="card">Card to get the information from.</param>        
        /// <param name="ctrlReg"><see cref="BirstControlRegister">BirstControlRegister</see> value.</param>
        /// <param name="data">Value to be written.</param>
        public static void BirstSetControls(PiplxCard card, BirstControlRegister ctrlReg, UInt32 data) {
            if(card.IsOpen()) {
                card.PiplxManager.BirstSetControls(card.Info.Id, ctrlReg, data);
            }
            else {
                throw new PiplxException(ConnectionClosedError);
            }
        }
        /// <summary>
        /// Get an attribute.
        /// </summary>
        /// <param name="card">Card to get the information from.</param>
        /// <param name="subUnit">The subunit number or channel number to be read, counting from 1</param>
        /// <param name="isOut">Subunit input (FALSE) or Subunit output (TRUE)</param>        
        /// <param name="attrCode">One of the valid <see cref="BirstAttributes">BirstAttributes</see> values.</param>
        /// <returns>Value read.</returns>
        public static UInt32 BirstGetAttribute(PiplxCard card, Int32 subUnit, bool isOut, BirstAttributes attrCode) {
            if(card.IsOpen()) {
                // The enum value is sent as its numeric code.
                return card.PiplxManager.BirstGetAttribute(card.Info.Id, subUnit, isOut, (UInt32)attrCode);
            }
            else {
                throw new PiplxException(ConnectionClosedError);
            }
        }
        /// <summary>
        /// Read the device information for a single BIRST subunit.
        /// </summary>
        /// <param name="card">Card to get the information from.</param>
        /// <param name="outputSubunit">The subunit number to be read, counting from 1.</param>
        /// <param name="poles">A variable in which to return the number of poles.</param>
        /// <param name="axis1">A variable in which to return the axis for Line 1.</param>
        /// <param name="line1">A variable in which to return the line connected by Line 1.</param>
        /// <param name="axis2">A variable in which to return the axis for Line 2.</param>
        /// <param name="line2">A variable in which to return the line connected by Line 2</param>
        public static void BirstInfo(PiplxCard card, Int32 outputSubunit, out UInt32 poles, out BirstAxis axis1, out UInt32 line1, out BirstAxis axis2, out UInt32 line2) {
            if(card.IsOpen()) {
                card.PiplxManager.BirstInfo(card.Info.Id, outputSubunit, out poles, out axis1, out line1, out axis2, out line2);
            }
            else {
                throw new PiplxException(ConnectionClosedError);
            }
        }
    }
}
