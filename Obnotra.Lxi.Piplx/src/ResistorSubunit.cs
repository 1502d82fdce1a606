using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// The ResistorSubunit class represents subunit 355 available
    /// on 40-326 VXI 8 Channel Resistive Load.
    /// </summary>
    [Serializable]
    public sealed class ResistorSubunit : Subunit, IResistorSubunit
    {
        #region Internal fields

        /// <summary>
        /// Bit count from the caller; it bounds OperateBits and ViewSubunit.
        /// </summary>
        private int bitsCount;
        /// <summary>
        /// Read once at construction; not refreshed if the card's limit changes.
        /// </summary>
        private int closureLimit;
        private int settleTime;

        #endregion

        #region Constructor

        internal ResistorSubunit(
            PiplxCard baseCard,
            int subunitNumber,
            int bitsCount)
            : base(baseCard, subunitNumber, SubunitType.Resistor, true)
        {
            this.bitsCount = bitsCount;
            // ClosureLimit and SettleTime are fetched once here and cached.
            this.closureLimit = SubunitFunctions.ClosureLimit(baseCard, this.SubunitNumber);
            this.settleTime = SubunitFunctions.SettleTime(baseCard, this.SubunitNumber);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the bits count of this subunit.
        /// </summary>
        public int BitsCount
        {
            get
            {
                return this.bitsCount;
            }
        }

        /// <summary>
        /// Gets how many relays can be set at a time
        /// </summary>
        public int ClosureLimit
        {
            get
            {
                return this.closureLimit;
            }
        }

        /// <summary>
        /// Gets Number of milliseconds to be waited before considering operation completed.
        /// </summary>
        public int SettleTime
        {
            get
            {
                return this.settleTime;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads data from a specified calibration location reserved for the subunit.
        /// The card driver maintains the concept of a one-dimensional array with every subunit occupying a
        /// unique area of memory.This data can be written to or read from the array with full error check-
        /// ing.Data is normally stored in compensation devices on a per channel basis.
        /// The memory array consists of 32bit integer data - it is the responsibility of the user to interpret the
        /// contents of the subunit's calibration area.
        /// </summary>
        /// <param name="index">The index to read returned resistor count value</param>
        /// <returns>An integer value that represents the data read.
        /// It can present the count value returned by the card resistor subunit as 
        /// result to setting specified index value.
        /// </returns>
        /// <remarks>
        /// Tests conducted during completion of the self-calibration routine provide a test result measured in
        /// resistor counts which is the internal scale used by the VXI card to represent currently used
        /// resistor value. To achieve the desired gain, the calibration routine uses the data provided by this
        /// call to adjust the gain registers accordingly.
        /// If value read by this function not equals to 0 you should rerun calibration.
        /// </remarks>
        public int ReadCalibration(int index)
        {
            // Per the remarks, a nonzero result means calibration should be rerun.
            return SubunitFunctions.ReadCalibration(this.Card, this.SubunitNumber, index);

        }
        /// <summary>
        /// Use this function in conjunction with ReadCalibration calls to perform resistor card's calibration.
        /// </summary>
        /// <remarks>
        /// Gain error is stored in resistor count (resistor count is the internal scale used by the VXI card to
        /// represent resistor's value).
        /// The user will only have access to the offset resistor count value - it is up to the calibration 
        /// routines to calculate the actual count error.
        /// To achieve the desired gain, the calibration routine uses the data provided by ReadCalibration call 
        /// to adjust the gain registers accordingly.
        /// ReadCalibration and WriteCalibration are usually performed as a pair with the calibration subroutine
        /// reading the current count error and then writing the gain correction to the gain correction device.
        /// </remarks>
        /// <param name="index">The index value of the element of the user-defined array to be read.</param>
        /// <param name="data">An integer value that represents the data to be written.</param>
        public void WriteCalibration(int index, int data)
        {
            // Usually paired with ReadCalibration: read the count error first, then write the
            // correction.
            SubunitFunctions.WriteCalibration(this.Card, this.SubunitNumber, index, data);

        }

        /// <summary>
        /// Clear resistor subunit of selected card to the value of 0.
        /// </summary>
        public void ClearSubunit()
        {
            SubunitFunctions.ClearSubunit(Card, this.SubunitNumber);
        }

        /// <summary>
        /// Operate a controller bit corresponding to the subunit resistor memory file.
        /// The resistor memory file can be considered as a two dimensional array where
        /// subunit data sent as one block is placed in the first element of the array
        /// (WriteSubunit) and single bits are toggled in the second element (OperateBit).
        /// When the file is updated using the 'UpdateCard' command both sections are combined with
        /// a "*Logical OR" function and loaded into the controller with the new data.
        /// This allows the user to toggle switches without affecting the other switches.
        /// </summary>
        /// <param name="bitNumber">The controller bit to operate.</param>
        /// <param name="action">True operate specified bit, otherwise to un-operate specified bit.</param>
        public void OperateBit(int bitNumber, bool action)
        {
            SubunitFunctions.OperateBit(this.Card, SubunitNumber, bitNumber, action);
        }

        /// <summary>
        /// Operates the specified output controller bits of the resistor subunit.
        /// All controller bits that are present in the array are operated, while others are released.
        /// The resistor memory file can be considered as a two dimensional array where
        /// subunit data sent as one block is placed in the first element of the array
        /// (Write) and single bits are toggled in the second element (OperateBit).
        /// When the file is updated using the 'UpdateCard' command both sections are combined with
        /// a "*Logical OR" function and loaded into the controller with the new data.
        /// </summary>
        /// <param name="bitNumbers">Numbers of controller bits to operate from zero through BitsCount-1.</param>
        /// <param name="state">True to operate specified bits, otherwise to decontrolled specified bits.</param>
        public void OperateBits(int[] bitNumbers, bool state)
        {
            // bitsCount is passed so the bit numbers can be bounded to 0 through BitsCount-1.
            SubunitFunctions.OperateBits(this.Card, SubunitNumber, bitNumbers, state, this.bitsCount);
        }

        /// <summary>
        /// View the actual state of a single bit corresponding to resistor subunit (whether a switch relay is
        /// open or closed) disregarding any commands that have been entered into the driver since the
        /// last write/update.
        /// </summary>
        /// <remarks>
        /// This command will return the actual condition of the desired switch.
        /// The bit positions are numbered from right to left 0 through n-1 where n is the number of bits in
        /// the controller.
        /// </remarks>
        /// <param name="bitNumber">The bit number to return state of.</param>
        /// <returns>True if bit is operated, otherwise false.</returns>
        public bool ViewBit(int bitNumber)
        {
            return SubunitFunctions.ViewBit(this.Card, SubunitNumber, IsOutput, bitNumber);
        }

        /// <summary>
        /// Gets the state of all switch relays in the resistor subunit disregarding any commands that have been
        /// entered into the driver since the last write/update.
        /// </summary>
        /// <returns>
        /// A 32-bit integer value that represents the state of relay switches.<br/>
        /// Bit 0 represents switch 0 of the subunit, bit 1 - switch 1, and so on.
        /// Bit value 1 represents closed relay contact (or on condition) state, bit equal to zero
        /// represents opened relay contact (or off) state.
        /// </returns>
        public int[] ViewSubunit()
        {
            // bitsCount sets how much state is read back.
            return SubunitFunctions.ViewSubunit(Card, SubunitNumber, IsOutput, bitsCount);
        }

        /// <summary>
        /// Transfers subunit setting to the specified subunit relay memory file.
        /// </summary>
        /// <remarks>
        /// Each bit in data parameeter corresponds to the relay or switch in the subunit starting from sb 0 .. msb n
        /// where n is number of bits.
        /// Bit equal to zero represents opened relay contact (or off) state.
        /// Bit equal to one represents closed relay contact (or on condition) state.
        /// </remarks>
        /// <param name="data">A 32-bit integer value that represents the state of relay switches.
        /// Bit 0 represents switch 0 of the subunit, bit 1 - switch 1, and so on.
        /// Bit value 1 represents closed relay contact (or on condition) state, bit equal
        /// to zero represents opened relay contact (or off) state.
        /// </param>
        public void WriteSubunit(int[] data)
        {
            // The array is passed without checking its length against BitsCount.
            SubunitFunctions.WriteSubunit(Card, this.SubunitNumber, data);

        }

        #endregion
    }
}
