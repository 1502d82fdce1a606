namespace Obnotra.Lxi.Piplx.Birst {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This clss provide way to work with BIRST cards. This class helps get and change cards capabilities and helps manage 
    /// card subunits.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    [CLSCompliant(false)]
    [Obsolete("Use BirstFeature instead.")]
    public sealed class BirstCardInfo {
        #region Private Fields
        private PiplxCard card;
        private BirstTopology topology;
        private BirstControls1 capabilities;
        private IList<BirstM1T> bsubs;
        private uint refResistnace;
        #endregion

        #region ctor
        /// <summary>
        /// Initialize a new instance of the <see cref="BirstCardInfo">BirstCardInfo</see> class.
        /// </summary>
        /// <param name="o">The instance of <see cref="PiplxCard">PiplxCard</see>.</param>
        /// <param name="c">The number of subunit for for scanning. Subunits will be scanned in the range from 1 to c.</param>
        public BirstCardInfo(object o, int c) {
            // Subunits are numbered from 1, so a count below 1 is rejected before the card is
            // touched.
            if(c < 1) {
                throw new ArgumentOutOfRangeException("c");
            }
            // The 'as' cast gives null both for a null argument and for any object that is not a
            // PiplxCard, and both cases are rejected just below.
            this.card = o as PiplxCard;
            if(this.card == null) {
                throw new ArgumentException("o");
            }
            // The capabilities register is read only once, here. Topology, capabilities and
            // reference resistance are kept for the life of the object, so later changes on the
            // card are not seen. This throws PiplxException if the card is not open.
            BirstUtils.BirstCapabilities(this.card, out this.topology, out this.capabilities, out this.refResistnace);
            // A card that reports no BIRST topology is rejected, so every instance that gets built
            // holds a real topology.
            if(this.topology == BirstTopology.None) {
                throw new ArgumentNullException();
            }
            this.bsubs = new List<BirstM1T>();
            uint pn;
            BirstAxis axis1;
            UInt32 l_1;
            BirstAxis axis2;
            UInt32 l_2;
            // The scan runs from 1 to c inclusive; for example, c = 3 queries subunits 1, 2 and 3.
            for(int i = 1; i <= c; i++) {
                BirstUtils.BirstInfo(this.card, i, out pn, out axis1, out l_1, out axis2, out l_2);
                // A subunit is kept only when its poles and both lines are non-zero.
                // IsBirstSubunit accepts a subunit with either line non-zero, so it can report
                // subunits that this list leaves out.
                if(pn != 0 && l_1 != 0 && l_2 != 0) {
                    this.bsubs.Add(new BirstM1T(this.card, i));
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Get the value of the topology field of the BIRST capabilities register.
        /// </summary>
        public BirstTopology Topology {
            get {
                return this.topology;
            }
        }
        /// <summary>
        /// Get the value of the capabilities field of the BIRST capabilities register.
        /// </summary>
        public BirstControls1 Capabilities {
            get {
                return this.capabilities;
            }
        }
        /// <summary>
        /// Get or set the configuration of the BIRST control register.
        /// </summary>
        public BirstControls1 Controls {
            // This value is not cached: every get and every set goes to the card.
            get {
                return BirstUtils.BirstGetControls(this.card);
            }
            set {
                BirstUtils.BirstSetControls(this.card, value);
            }
        }
        /// <summary>
        /// Get the value of the reference resistance field of the BIRST capabilities register.
        /// </summary>
        public UInt32 ReferenceResistance {
            get {
                return this.refResistnace;
            }
        }
        /// <summary>
        /// An array of the <see cref="BirstM1T" /> objects for each BIRST subunit.
        /// </summary>
        public IList<BirstM1T> Subunits {
            get {
                return this.bsubs;
            }
        }
        /// <summary>
        /// Read the date the matrix was calibrated.
        /// </summary>
        /// <returns>
        /// The calibration date for the given matrix subunit.
        /// </returns>
        public DateTime ReadCalDate() {
            // Subunit 0 is passed here to address the card as a whole rather than one subunit.
            return BirstUtils.ReadCalDate(this.card, 0);
        }
        /// <summary>
        /// Read the date a matrix was calibrated.
        /// </summary>
        /// <param name="outputSubunit">The matrix subunit number to be written, counting from 1.</param>
        /// <returns>
        /// The calibration date for the given matrix subunit.
        /// </returns>
        public DateTime ReadCalDate(Int32 outputSubunit) {
            return BirstUtils.ReadCalDate(this.card, outputSubunit);
        }
        /// <summary>
        /// Write the system date to the card as its calibration date.
        /// </summary>
        public void WriteCalDate() {
            BirstUtils.WriteCalDate(this.card, 0);
        }
        /// <summary>
        /// Write the system date to the card as its calibration date.
        /// </summary>
        /// <param name="outputSubunit">The matrix subunit number to be written, counting from 1.</param>
        public void WriteCalDate(Int32 outputSubunit) {
            BirstUtils.WriteCalDate(this.card, outputSubunit);
        }
        /// <summary>
        /// Read calibration data for a given card.
        /// </summary>
        /// <param name="offset">The offset from the beginning of the array.</param>
        /// <param name="dataLen">The length of the data array.</param>
        /// <returns></returns>
        public UInt32[] ReadCal(UInt32 offset, UInt32 dataLen) {
            // The caller's dataLen sets how much is read; a dataLen of 0 gives an empty array.
            var values = new uint[dataLen];
            // Subunit 0 and pole 0 address the card-level calibration area.
            BirstUtils.ReadCal(this.card, 0, 0, offset, values);
            return values;
        }
        /// <summary>
        /// Read calibration data for a given card.
        /// </summary>
        /// <param name="outputSubunit">The matrix subunit number to be written, counting from 1.</param>
        /// <param name="pole">Logical group number counting from 1.</param>
        /// <param name="offset">The offset from the beginning of the array</param>
        /// <param name="dataLen">The length of the data array.</param>
        /// <returns></returns>
        public UInt32[] ReadCal(Int32 outputSubunit, UInt32 pole, UInt32 offset, UInt32 dataLen) {
            var values = new uint[dataLen];
            BirstUtils.ReadCal(this.card, outputSubunit, pole, offset, values);
            return values;
        }
        /// <summary>
        /// Write calibration data for a given card. 
        /// </summary>
        /// <param name="offset">The offset from the beginning of the array.</param>
        /// <param name="data">An array containing the data to be written.</param>
        public void WriteCal(UInt32 offset, UInt32[] data) {
            // Subunit 0 and pole 0 address the card-level calibration area, as in ReadCal.
            BirstUtils.WriteCal(this.card, 0, 0, offset, data);
        }
        /// <summary>
        /// Write calibration data for a given card. 
        /// </summary>
        /// <param name="outputSubunit">The matrix subunit number to be written, counting from 1.</param>
        /// <param name="pole">Logical group number counting from 1.</param>
        /// <param name="offset">The offset from the beginning of the array.</param>
        /// <param name="data">An array containing the data to be written.</param>
        public void WriteCal(Int32 outputSubunit, UInt32 pole, UInt32 offset, UInt32[] data) {
            BirstUtils.WriteCal(this.card, outputSubunit, pole, offset, data);
        }
        /// <summary>
        /// Check subunit for BIRST support.
        /// </summary>
        /// <param name="subunit">Instance of the <see cref="Subunit">Subunit</see> class, which represents card subunit.</param>
        /// <returns>true if subunit is a BIRST subunit; otherwise, false.</returns>
        public static bool IsBirstSubunit(Subunit subunit) {
            // The check is explicit because subunit.Card is used at once; without it a null would
            // fail later with a less clear exception.
            if(subunit == null) {
                throw new ArgumentNullException("subunit");
            }
            UInt32 pn;
            BirstAxis axis1;
            UInt32 l_1;
            BirstAxis axis2;
            UInt32 l_2;
            BirstUtils.BirstInfo(subunit.Card, subunit.SubunitNumber, out pn, out axis1, out l_1, out axis2, out l_2);

            // Either line being non-zero is enough here, which is looser than the filter in the
            // constructor.
            if(l_1 != 0 || l_2 != 0) { // subunit supports direct measurment
                return true;
            }
            return false;
        }
        /// <summary>
        /// Checks if the card is a BIRST card.
        /// </summary>
        /// <param name="card">Instance of the <see cref="PiplxCard">PiplxCard</see> class, which represents LXI card.</param>
        /// <returns>true if the card is a BIRST card; otherwise, false.</returns>
        public static Boolean IsBirstCard(PiplxCard card) {
            // A null card throws NullReferenceException at this foreach. The loop stops at the
            // first BIRST subunit, and a card with no output subunits gives false.
            foreach(Subunit subunit in card.OutputSubunits) {
                if(IsBirstSubunit(subunit) == true) {
                    return true;
                }
            }
            return false;
        } 
        /// <summary>
        /// Checks if the card is a BIRST card.
        /// </summary>
        /// <returns>true if the card is a BIRST card; otherwise, false.</returns>
        public Boolean IsBirstCard() {
            // This does the same scan as the static overload, using the card held by this
            // instance.
            foreach(Subunit subunit in this.card.OutputSubunits) {
                if(IsBirstSubunit(subunit) == true) {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
