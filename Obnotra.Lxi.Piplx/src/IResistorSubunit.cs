using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Represents a Resistor sub-unit. Resistor sub-units are designed to be used as resistive loads for passive resistance simulation.
    /// </summary>
    /// <remarks>Resistor sub-units are made up of individual discrete resistor elements whose values are selected by means of the sub-unit switches. The relationship between the sub-unit switching pattern and the resulting sub-unit resistance in ohms is generally non-linear. Inherits from General switch sub-unit type.</remarks>
    public interface IResistorSubunit : ISubunit
    {
        /// <summary>
        /// Number of switch bits. Unlike the switch types, this interface does not inherit from
        /// IGeneralSwitchSubunit.
        /// </summary>
        int BitsCount { get; }
        /// <summary>
        /// Clears all switches in the sub-unit.
        /// </summary>
        void ClearSubunit();
        /// <summary>
        /// Queries maximum recommended number of switches to be closed concurrently in this sub-unit.
        /// </summary>
        /// <remarks>If the number of switches exceeds this limit, an error is raised.</remarks>
        int ClosureLimit { get; }
        /// <summary>
        /// Operates a specific switch in the sub-unit.
        /// </summary>
        void OperateBit(int bitNumber, bool action);
        /// <summary>
        /// Operate one or more switches in the sub-unit.
        /// </summary>
        void OperateBits(int[] bitNumbers, bool state);
        /// <summary>
        /// Reads a calibration value from the resistor sub-unit.
        /// </summary>
        /// <param name="index">Calibration index to read </param>
        /// <returns>Calibration value read </returns>
        /// <remarks>Range 0 and 9. If index is out of range BadCalibrationIndex error is raised</remarks>
        int ReadCalibration(int index);
        /// <summary>
        /// Settling time after a switch has been operated in milliseconds.
        /// </summary>
        int SettleTime { get; }
        /// <summary>
        /// Reads the switch state of a specific bit.
        /// </summary>
        /// <param name="bitNumber">Bit number to read </param>
        /// <returns>Switch state </returns>
        /// <remarks>Range 0x00000000 and 0xFFFFFFFF. If bit number is out of range BadBit error is raised.</remarks>
        bool ViewBit(int bitNumber);
        /// <summary>
        /// Reads the switched-state of all bits in the sub-unit.
        /// </summary>
        /// <returns>back Data for sub-unit in local bytes/words/doublewords etc.</returns>
        /// <remarks>If SafeArray type, shape or size is incorrect, BadArray error is raised.</remarks>
        int[] ViewSubunit();

        /// <summary>
        /// Writes a calibration value to the Resistor sub-unit.
        /// </summary>
        /// <param name="index">Calibration index to write</param>
        /// <param name="data">Calibration value to write.</param>
        /// <remarks>Range 0 and 9. If index is out of range BadCalibrationIndex error is raised</remarks>
        void WriteCalibration(int index, int data);
        /// <summary>
        /// Writes all switches in the sub-unit.
        /// </summary>
        /// <param name="data">Data for sub-unit in local bytes/words/doublewords etc.
        /// Values in these local bytes/etc. should be formed in such a way as the value of the first local byte forms bits 0 to 7 with the second byte forming bits 8 to 15 and so on.
        /// The value of the last byte usually includes undefined bits that shoud always be zero. </param>
        /// <remarks>If SafeArray type, shape or size is incorrect, BadArray error is raised.</remarks>
        void WriteSubunit(int[] data);

    }
}
