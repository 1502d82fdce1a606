/*
 * Defines the value sets that the rest of the program uses to describe cards and their sub-units:
 * status bit flags, sub-unit kinds, switch actions and switch roles, thermocouple scales and
 * types, and a voltage or current selector. A second group, in the Birst namespace, gives the
 * BIRST attribute codes, axis letters, control register selectors, the two control bit sets, test
 * current and gain indices, and topology codes. A third group is internal and gives each library
 * function a numeric identifier. No code here has logic or shared state. Callers cast, combine and
 * compare these values, so every explicit number is part of the contract: changing one changes
 * what each caller that stores or exchanges it sees.
 */
using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Each named flag owns one bit of the upper 16, from bit 31 (NoCard) down to bit 16
    /// (BirstEnabled), so the lower 16 bits have no name and all named flags together make
    /// 0xFFFF0000. A status word is read by testing single bits. For example, 0x00060000 decodes as
    /// Uncalibrated plus CalibrationDue, and because of [Flags] its ToString lists both names
    /// separated by a comma.
    /// </summary>
    [Serializable]
    [Flags]
    public enum SubStatus
    {
        [System.ComponentModel.Description("No card with specified number")]
        NoCard = unchecked((int)0x80000000),
        [System.ComponentModel.Description("Card requires newer driver")]
        WrongDriver = 0x40000000,
        [System.ComponentModel.Description("Card EEPROM fault")]
        EepromError = 0x20000000,
        [System.ComponentModel.Description("Card disabled")]
        Disabled = 0x10000000,
        [System.ComponentModel.Description("No sub-unit with specified number")]
        NoSubunit = 0x08000000,
        [System.ComponentModel.Description("Sub-unit operations not completed")]
        Busy = 0x4000000,
        [System.ComponentModel.Description("Card hardware defect")]
        HardwareFault = 0x02000000,
        [System.ComponentModel.Description("PCI bus parity error")]
        ParityError = 0x01000000,
        /// <summary>
        /// Bits 23 down to 21 cover the power supply conditions. A supply that is both shut down
        /// and current-limited reads 0x00600000.
        /// </summary>
        [System.ComponentModel.Description("Power supply output is disabled - by software")]
        PowerSupplyInhibited = 0x00800000,
        [System.ComponentModel.Description("Power supply output is shutdown - due to overload")]
        PowerSupplyShutdown = 0x00400000,
        [System.ComponentModel.Description("Power supply is operating in current-limited mode")]
        PowerSupplyCurrentLimit = 0x00200000,
        [System.ComponentModel.Description("Sub-unit logical state is corrupted")]
        Corrupted = 0x00100000,
        [System.ComponentModel.Description("Card cannot be accessed - failed/removed/unpowered")]
        CardInaccessible = 0x00080000,
        [System.ComponentModel.Description("Sub-unit is uncalibrated")]
        Uncalibrated = 0x00040000,
        [System.ComponentModel.Description("Sub-unit is due for calibration")]
        CalibrationDue = 0x00020000,
        /// <summary>
        /// Ok is zero, meaning no flag is set. HasFlag(Ok) is true for every value, so test for Ok
        /// by equality with zero and not with HasFlag or a mask.
        /// </summary>
        [System.ComponentModel.Description("Sub-unit is functional and stable")]
        Ok = 0x00000000,
        [System.ComponentModel.Description("BIRST is active (card or sub-unit)")]
        BirstEnabled = 0x00010000
    };

    /// <summary>
    /// The members are plain codes, not bits, so they are compared by equality and never ORed. The
    /// numbering jumps from 2 to 11, so casting any number from 3 to 10 gives an unnamed value that
    /// Enum.IsDefined rejects.
    /// </summary>
    [Serializable]
    public enum SubunitType
    {
        /// <summary>
        /// Zero is the enum's default and has no Description, so code that shows descriptions finds
        /// no text for it.
        /// </summary>
        None = 0,
        [System.ComponentModel.Description("Digital Inputs")]
        Input = 1,
        [System.ComponentModel.Description("Comparator")]
        InputComparator = 2,
        [System.ComponentModel.Description("Uncommitted Switch")]
        Switch = 11,
        [System.ComponentModel.Description("Relay Multiplexer (single channel only)")]
        Multiplexer = 12,
        [System.ComponentModel.Description("Relay Multiplexer (multi-channel capable)")]
        MultichannelMultiplexer = 13,
        [System.ComponentModel.Description("Standard Matrix")]
        Matrix = 14,
        [System.ComponentModel.Description("RF Matrix")]
        RadioMatrix = 15,
        [System.ComponentModel.Description("Digital Outputs")]
        Digital = 16,
        [System.ComponentModel.Description("Programmable Resistor")]
        Resistor = 17,
        [System.ComponentModel.Description("Programmable RF Attenuator")]
        Attenuator = 18,
        [System.ComponentModel.Description("Power Supply - DC")]
        PowerSupply = 19,
        [System.ComponentModel.Description("Battery Simulator")]
        BatterySimulator = 20,
        [System.ComponentModel.Description("Programmable Voltage Source")]
        ProgrammableVoltageSource = 21,
        [System.ComponentModel.Description("Pole-switched Matrix")]
        MatrixP = 22,
        [System.ComponentModel.Description("Multiplexer (single or multi channel)")]
        MuxmS = 23,
        [System.ComponentModel.Description("Fault Insertion")]
        FaultInsertion = 24,
        [System.ComponentModel.Description("Displacement Module")]
        DisplacementModule = 25,
        [System.ComponentModel.Description("Power Source")]
        PowerSource = 26,
        [System.ComponentModel.Description("Digital Input Output")]
        DigitalInputOutput = 27,
        [System.ComponentModel.Description("Matrix (MATRIXS) with self aligning capability")]
        SelfAligningMatrix = 28,
        [System.ComponentModel.Description("Digital Analog Converter")]
        DigitalAnalogConverter = 29,
        /// <summary>
        /// InputComparator (2) and Comparator (30) carry the same Description text, so only the
        /// numeric value tells the two apart.
        /// </summary>
        [System.ComponentModel.Description("Comparator")]
        Comparator = 30,
    };

    /// <summary>
    /// The three values are exclusive choices, not flags: Open | Close would give 3, which has no
    /// name.
    /// </summary>
    [Serializable]
    public enum SwitchAction
    {
        [System.ComponentModel.Description("No switch change - just set State result")]
        None = 0,
        [System.ComponentModel.Description("Open switch")]
        Open = 1,
        [System.ComponentModel.Description("Close switch")]
        Close = 2
    };

    /// <summary>
    /// Each code, 0 to 6, names the role of one switch. Channel is 0, so a default-initialised
    /// value means a crosspoint switch rather than "unset".
    /// </summary>
    [Serializable]
    public enum SwitchFunction
    {
        [System.ComponentModel.Description("A channel (matrix crosspoint) switch")]
        Channel = 0,
        [System.ComponentModel.Description("A matrix X-isolation switch")]
        XIsolation = 1,
        [System.ComponentModel.Description("A matrix Y-isolation switch")]
        YIsolation = 2,
        [System.ComponentModel.Description("A matrix X-loopthru switch")]
        XLoopThru = 3,
        [System.ComponentModel.Description("A matrix Y-loopthru switch")]
        YLoopThru = 4,
        [System.ComponentModel.Description("A X-bifurcation switch")]
        XBifurcation = 5,
        [System.ComponentModel.Description("A Y-bifurcation switch")]
        YBifurcation = 6
    };

    /// <summary>
    /// The enum is byte-backed. In an unchecked context, converting a larger int keeps only the low
    /// byte, so 258 becomes 2, which is Kelvin.
    /// </summary>
    public enum ThermocoupleTemperatureScales : byte
    {
        Celsius = 0,
        Fahrenheit = 1,
        Kelvin = 2,
    }

    /// <summary>
    /// Byte-backed codes 0 to 7, one per thermocouple letter. Each member also carries a
    /// NumberRange attribute with two arguments, and in every case the first argument is below the
    /// second. E, K, N and T share the lowest first argument, -270, and R and S carry identical
    /// pairs.
    /// </summary>
    public enum ThermocoupleTemperatureTypes : byte
    {
        [System.ComponentModel.Description("Pt-30% Rh versus Pt-6% Rh")]
        [NumberRange(0, 1820)]
        B = 0,
        [System.ComponentModel.Description("Ni-Cr alloy versus a Cu-Ni alloy")]
        [NumberRange(-270, 1000)]
        E = 1,
        [System.ComponentModel.Description("Fe versus a Cu-Ni alloy")]
        [NumberRange(-210, 1200)]
        J = 2,
        [System.ComponentModel.Description("Fe versus a Cu-Ni alloy")]
        [NumberRange(-270, 1372)]
        K = 3,
        [System.ComponentModel.Description("Fe versus a Cu-Ni alloy")]
        [NumberRange(-270, 1300)]
        N = 4,
        [System.ComponentModel.Description("Pt-13% Rh versus Pt")]
        [NumberRange(-50, 1768)]
        R = 5,
        [System.ComponentModel.Description("Pt-10% Rh versus Pt")]
        [NumberRange(-50, 1768)]
        S = 6,
        [System.ComponentModel.Description("Cu versus a Cu-Ni alloy")]
        [NumberRange(-270, 400)]
        T = 7,
    }

    /// <summary>
    /// Inside this namespace, the name ValueType binds to this enum before the System.ValueType
    /// brought in by the using directive, so code here must write System.ValueType to mean the
    /// runtime type. Neither member is zero, so default(ValueType) is an unnamed value that
    /// Enum.IsDefined rejects.
    /// </summary>
    [Serializable]
    public enum ValueType
    {
        Voltage = 1,
        Current = 2
    };
}

namespace Obnotra.Lxi.Piplx.Birst
{
    /// <summary>
    /// The codes fall into three bands. 0x0001 to 0x0006 are card-level, 0x0007 to 0x000C are
    /// sub-unit-level, and each segment block uses the high byte as the segment number and the low
    /// byte as a field offset from 0x00 to 0x0A. A segment code is therefore (segment &lt;&lt; 8) |
    /// offset: segment 3's YMax is (3 &lt;&lt; 8) | 0x05 = 0x0305. ComVisible(false) keeps the enum
    /// out of COM type information.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum BirstAttributes
    {
        [System.ComponentModel.DescriptionAttribute ("Topology code")]
        CardTopology = 0x0001,
        [System.ComponentModel.DescriptionAttribute ("Reference resistance #1 value, milliohms (e.g. 1000 = 1R0)")]
        CardRefRes1 = 0x0002,
        [System.ComponentModel.DescriptionAttribute ("Reference resistance #2 value, milliohms (e.g. 100 = 0R1)")]
        CardRefRes2 = 0x0003,
        [System.ComponentModel.DescriptionAttribute ("Bit flags indicating BIRST control register #1 capabilities")]
        CardCapabilitiesReg1 = 0x0004,
        [System.ComponentModel.DescriptionAttribute ("Bit flags indicating BIRST control register #2 capabilities")]
        CardCapabilitiesReg2 = 0x0005,
        [System.ComponentModel.DescriptionAttribute ("Number of card-level calibration values")]
        CardCalibrationValues = 0x0006,
        [System.ComponentModel.DescriptionAttribute ("Number of testable poles")]
        SubUnitPoles = 0x0007,
        [System.ComponentModel.DescriptionAttribute ("Number of BIRST segments in the sub-unit")]
        SubunitSegments = 0x0008,
        [System.ComponentModel.DescriptionAttribute ("Number of sub-unit-level calibration values")]
        SubunitCalibrationValues = 0x0009,
        [System.ComponentModel.DescriptionAttribute ("Number of sub-unit-level calibration values")]
        PoleCalibrationValues = 0x000A,
        [System.ComponentModel.DescriptionAttribute ("Default test current (BIRST Mk2) index")]
        SubunitDefaultCurrent = 0x000B,
        [System.ComponentModel.DescriptionAttribute ("Default test gain (BIRST Mk2) index")]
        SubunitDefaultGain = 0x000C,
        /// <summary>
        /// Segment 1's fields start at 0x0100. Each later block from 0x0200 to 0x0600 repeats the
        /// same eleven offsets in the same order, so the field meaning depends only on the low
        /// byte.
        /// </summary>
        [System.ComponentModel.DescriptionAttribute ("Segment X-size (columns)")]
        SubSeg1XSize = 0x0100,
        [System.ComponentModel.DescriptionAttribute ("Segment Y-size (rows)")]
        SubSeg1YSize = 0x0101,
        [System.ComponentModel.DescriptionAttribute ("Segment minimum X-line (column)")]
        SubSeg1XMin = 0x0102,
        [System.ComponentModel.DescriptionAttribute ("Segment maximum X-line (column)")]
        SubSeg1XMax = 0x0103,
        [System.ComponentModel.DescriptionAttribute ("Segment minimum Y-line (row)")]
        SubSeg1YMin = 0x0104,
        [System.ComponentModel.DescriptionAttribute ("Segment maximum Y-line (row)")]
        SubSeg1YMax = 0x0105,
        /// <summary>
        /// BlockNum sits at offset 0x06 in every segment. Its Description calls it the physical
        /// block number, the same term used by the per-block relay bits in BirstControls1.
        /// </summary>
        [System.ComponentModel.DescriptionAttribute ("BIRST physical block number")]
        SubSeg1BlockNum = 0x0106,
        [System.ComponentModel.DescriptionAttribute ("Axis (alpha) reference of BIRST connection 1")]
        SubSeg1Axis1 = 0x0107,
        [System.ComponentModel.DescriptionAttribute ("Line (numeric) reference of BIRST connection 1")]
        SubSeg1Line1 = 0x0108,
        [System.ComponentModel.DescriptionAttribute ("Axis (alpha) reference of BIRST connection 2")]
        SubSeg1Axis2 = 0x0109,
        [System.ComponentModel.DescriptionAttribute ("Line (numeric) reference of BIRST connection 2")]
        SubSeg1Line2 = 0x010A,
        [System.ComponentModel.DescriptionAttribute ("Segment X-size (columns)")]
        SubSeg2XSize = 0x0200,
        [System.ComponentModel.DescriptionAttribute ("Segment Y-size (rows)")]
        SubSeg2YSize = 0x0201,
        [System.ComponentModel.DescriptionAttribute ("Segment minimum X-line (column)")]
        SubSeg2XMin = 0x0202,
        [System.ComponentModel.DescriptionAttribute ("Segment maximum X-line (column)")]
        SubSeg2XMax = 0x0203,
        [System.ComponentModel.DescriptionAttribute ("Segment minimum Y-line (row)")]
        SubSeg2YMin = 0x0204,
        [System.ComponentModel.DescriptionAttribute ("Segment maximum Y-line (row)")]
        SubSeg2YMax = 0x0205,
        [System.ComponentModel.DescriptionAttribute ("BIRST physical block number")]
        SubSeg2BlockNum = 0x0206,
        [System.ComponentModel.DescriptionAttribute ("Axis (alpha) reference of BIRST connection 1")]
        SubSeg2Axis1 = 0x0207,
        [System.ComponentModel.DescriptionAttribute ("Line (numeric) reference of BIRST connection 1")]
        SubSeg2Line1 = 0x0208,
        [System.ComponentModel.DescriptionAttribute ("Axis (alpha) reference of BIRST connection 2")]
        SubSeg2Axis2 = 0x0209,
        [System.ComponentModel.DescriptionAttribute ("Line (numeric) reference of BIRST connection 2")]
        SubSeg2Line2 = 0x020A,
        [System.ComponentModel.DescriptionAttribute ("Segment X-size (columns)")]
        SubSeg3XSize = 0x0300,
        [System.ComponentModel.DescriptionAttribute ("Segment Y-size (rows)")]
        SubSeg3YSize = 0x0301,
        [System.ComponentModel.DescriptionAttribute ("Segment minimum X-line (column)")]
        SubSeg3XMin = 0x0302,
        [System.ComponentModel.DescriptionAttribute ("Segment maximum X-line (column)")]
        SubSeg3XMax = 0x0303,
        [System.ComponentModel.DescriptionAttribute ("Segment minimum Y-line (row)")]
        SubSeg3YMin = 0x0304,
        [System.ComponentModel.DescriptionAttribute ("Segment maximum Y-line (row)")]
        SubSeg3YMax = 0x0305,
        [System.ComponentModel.DescriptionAttribute ("BIRST physical block number")]
        SubSeg3BlockNum = 0x0306,
        [System.ComponentModel.DescriptionAttribute ("Axis (alpha) reference of BIRST connection 1")]
        SubSeg3Axis1 = 0x0307,
        [System.ComponentModel.DescriptionAttribute ("Line (numeric) reference of BIRST connection 1")]
        SubSeg3Line1 = 0x0308,
        [System.ComponentModel.DescriptionAttribute ("Axis (alpha) reference of BIRST connection 2")]
        SubSeg3Axis2 = 0x0309,
        [System.ComponentModel.DescriptionAttribute ("Line (numeric) reference of BIRST connection 2")]
        SubSeg3Line2 = 0x030A,
        [System.ComponentModel.DescriptionAttribute ("Segment X-size (columns)")]
        SubSeg4XSize = 0x0400,
        [System.ComponentModel.DescriptionAttribute ("Segment Y-size (rows)")]
        SubSeg4YSize = 0x0401,
        [System.ComponentModel.DescriptionAttribute ("Segment minimum X-line (column)")]
        SubSeg4XMin = 0x0402,
        [System.ComponentModel.DescriptionAttribute ("Segment maximum X-line (column)")]
        SubSeg4XMax = 0x0403,
        [System.ComponentModel.DescriptionAttribute ("Segment minimum Y-line (row)")]
        SubSeg4YMin = 0x0404,
        [System.ComponentModel.DescriptionAttribute ("Segment maximum Y-line (row)")]
        SubSeg4YMax = 0x0405,
        [System.ComponentModel.DescriptionAttribute ("BIRST physical block number")]
        SubSeg4BlockNum = 0x0406,
        [System.ComponentModel.DescriptionAttribute ("Axis (alpha) reference of BIRST connection 1")]
        SubSeg4Axis1 = 0x0407,
        [System.ComponentModel.DescriptionAttribute ("Line (numeric) reference of BIRST connection 1")]
        SubSeg4Line1 = 0x0408,
        [System.ComponentModel.DescriptionAttribute ("Axis (alpha) reference of BIRST connection 2")]
        SubSeg4Axis2 = 0x0409,
        [System.ComponentModel.DescriptionAttribute ("Line (numeric) reference of BIRST connection 2")]
        SubSeg4Line2 = 0x040A,
        [System.ComponentModel.DescriptionAttribute ("Segment X-size (columns)")]
        SubSeg5XSize = 0x0500,
        [System.ComponentModel.DescriptionAttribute ("Segment Y-size (rows)")]
        SubSeg5YSize = 0x0501,
        [System.ComponentModel.DescriptionAttribute ("Segment minimum X-line (column)")]
        SubSeg5XMin = 0x0502,
        [System.ComponentModel.DescriptionAttribute ("Segment maximum X-line (column)")]
        SubSeg5XMax = 0x0503,
        [System.ComponentModel.DescriptionAttribute ("Segment minimum Y-line (row)")]
        SubSeg5YMin = 0x0504,
        [System.ComponentModel.DescriptionAttribute ("Segment maximum Y-line (row)")]
        SubSeg5YMax = 0x0505,
        [System.ComponentModel.DescriptionAttribute ("BIRST physical block number")]
        SubSeg5BlockNum = 0x0506,
        [System.ComponentModel.DescriptionAttribute ("Axis (alpha) reference of BIRST connection 1")]
        SubSeg5Axis1 = 0x0507,
        [System.ComponentModel.DescriptionAttribute ("Line (numeric) reference of BIRST connection 1")]
        SubSeg5Line1 = 0x0508,
        [System.ComponentModel.DescriptionAttribute ("Axis (alpha) reference of BIRST connection 2")]
        SubSeg5Axis2 = 0x0509,
        [System.ComponentModel.DescriptionAttribute ("Line (numeric) reference of BIRST connection 2")]
        SubSeg5Line2 = 0x050A,
        /// <summary>
        /// Segment 6 is the last block. No code above 0x060A has a name, so a code computed for a
        /// seventh segment (0x0700 and up) matches no member.
        /// </summary>
        [System.ComponentModel.DescriptionAttribute ("Segment X-size (columns)")]
        SubSeg6XSize = 0x0600,
        [System.ComponentModel.DescriptionAttribute ("Segment Y-size (rows)")]
        SubSeg6YSize = 0x0601,
        [System.ComponentModel.DescriptionAttribute ("Segment minimum X-line (column)")]
        SubSeg6XMin = 0x0602,
        [System.ComponentModel.DescriptionAttribute ("Segment maximum X-line (column)")]
        SubSeg6XMax = 0x0603,
        [System.ComponentModel.DescriptionAttribute ("Segment minimum Y-line (row)")]
        SubSeg6YMin = 0x0604,
        [System.ComponentModel.DescriptionAttribute ("Segment maximum Y-line (row)")]
        SubSeg6YMax = 0x0605,
        [System.ComponentModel.DescriptionAttribute ("BIRST physical block number")]
        SubSeg6BlockNum = 0x0606,
        [System.ComponentModel.DescriptionAttribute ("Axis (alpha) reference of BIRST connection 1")]
        SubSeg6Axis1 = 0x0607,
        [System.ComponentModel.DescriptionAttribute ("Line (numeric) reference of BIRST connection 1")]
        SubSeg6Line1 = 0x0608,
        [System.ComponentModel.DescriptionAttribute ("Axis (alpha) reference of BIRST connection 2")]
        SubSeg6Axis2 = 0x0609,
        [System.ComponentModel.DescriptionAttribute ("Line (numeric) reference of BIRST connection 2")]
        SubSeg6Line2 = 0x060A
    };

    /// <summary>
    /// X and Y take their character codes, 88 and 89, so an axis letter held as a char converts
    /// with a plain cast: (BirstAxis)'Y' is Y. None is 0, which no letter maps to.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum BirstAxis
    {
        X = 'X',
        Y = 'Y',
        None = 0x00
    };

    /// <summary>
    /// The registers are numbered from 1, so the default value 0 names no register.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum BirstControlRegister
    {
        [System.ComponentModel.Description ("Control register #1")]
        Register1 = 1,
        [System.ComponentModel.Description ("Control register #2")]
        Register2 = 2
    };

    /// <summary>
    /// Flag bits 0 to 18 are all named, and together they make 0x7FFFF. From Block1Pri1 on,
    /// physical block n owns two adjacent bits: relay 1 is 0x20 &lt;&lt; 2(n-1) and relay 2 is 0x40
    /// &lt;&lt; 2(n-1), so block 4 gets 0x800 and 0x1000. Block6Pri2 and the two bits after it lie
    /// above bit 15, so a full value does not fit in 16 bits.
    /// </summary>
    [Serializable]
    [Flags]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum BirstControls1
    {
        None = 0x0000,
        [System.ComponentModel.Description("Logical bit controlling current source polarity reverser")]
        PolarityReverser = 0x0001,
        /// <summary>
        /// Bits 1 to 4 map in order onto the circuits the descriptions call RL1 to RL4, even though
        /// the member names do not follow that numbering.
        /// </summary>
        [System.ComponentModel.Description("Logical bit controlling BIRST circuit \"RL1\"")]
        Connect = 0x0002,
        [System.ComponentModel.Description("Logical bit controlling BIRST circuit \"RL2\"")]
        Pole2 = 0x0004,
        [System.ComponentModel.Description("Logical bit controlling BIRST circuit \"RL3\"")]
        Pole1Sub2 = 0x0008,
        [System.ComponentModel.Description("Logical bit controlling BIRST circuit \"RL4\"")]
        Pole2Sub2 = 0x0010,
        [System.ComponentModel.Description("Logical bit controlling physical block 1 primary connection relay 1")]
        Block1Pri1 = 0x0020,
        [System.ComponentModel.Description("Logical bit controlling physical block 1 primary connection relay 2")]
        Block1Pri2 = 0x0040,
        [System.ComponentModel.Description("Logical bit controlling physical block 2 primary connection relay 1")]
        Block2Pri1 = 0x0080,
        [System.ComponentModel.Description("Logical bit controlling physical block 2 primary connection relay 2")]
        Block2Pri2 = 0x0100,
        [System.ComponentModel.Description("Logical bit controlling physical block 3 primary connection relay 1")]
        Block3Pri1 = 0x0200,
        [System.ComponentModel.Description("Logical bit controlling physical block 3 primary connection relay 2")]
        Block3Pri2 = 0x0400,
        [System.ComponentModel.Description("Logical bit controlling physical block 4 primary connection relay 1")]
        Block4Pri1 = 0x0800,
        [System.ComponentModel.Description("Logical bit controlling physical block 4 primary connection relay 2")]
        Block4Pri2 = 0x1000,
        [System.ComponentModel.Description("Logical bit controlling physical block 5 primary connection relay 1")]
        Block5Pri1 = 0x2000,
        [System.ComponentModel.Description("Logical bit controlling physical block 5 primary connection relay 2")]
        Block5Pri2 = 0x4000,
        [System.ComponentModel.Description("Logical bit controlling physical block 6 primary connection relay 1")]
        Block6Pri1 = 0x8000,
        [System.ComponentModel.Description("Logical bit controlling physical block 6 primary connection relay 2")]
        Block6Pri2 = 0x10000,
        /// <summary>
        /// SubunitSelector is bit 17, directly above the last block relay bit.
        /// </summary>
        [System.ComponentModel.Description("")]
        SubunitSelector = 0x20000,
        [System.ComponentModel.Description("Logical bit controlling BIRST circuit \"RL09\" on PCB1558")]
        ConnectRelayTest = 0x40000
    };

    /// <summary>
    /// Twelve flag bits, 0x0001 to 0x0800, which make 0xFFF when all are set. The first four are
    /// current and reference selections, and the remaining eight are analog switches paired two per
    /// purpose. Combining HiCurrentPos with HiResRef, for example, gives 0x0005.
    /// </summary>
    [Serializable]
    [Flags]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum BirstControls2
    {
        [System.ComponentModel.Description("No controls.")]
        None = 0x0000,
        /// <summary>
        /// HiCurrentPos and HiCurrentNeg are separate bits, so nothing in the type stops both from
        /// being set in one value.
        /// </summary>
        [System.ComponentModel.Description("Logical bit controlling \"RL5\", 100mA+.")]
        HiCurrentPos = 0x0001,
        [System.ComponentModel.Description("Logical bit controlling \"RL6\", 100mA-.")]
        HiCurrentNeg = 0x0002,
        [System.ComponentModel.Description("Logical bit controlling \"RL7\", 1R0 ref.")]
        HiResRef = 0x0004,
        [System.ComponentModel.Description("Logical bit controlling \"RL8\", 0R1 ref.")]
        LoResRef = 0x0008,
        [System.ComponentModel.Description("Logical bit controlling SW1, Matrix Access Point 1.")]
        AnalogSw1 = 0x0010,
        [System.ComponentModel.Description("Logical bit controlling SW2, Matrix Access Point 1.")]
        AnalogSw2 = 0x0020,
        [System.ComponentModel.Description("Logical bit controlling SW3, Matrix Access Point 2.")]
        AnalogSw3 = 0x0040,
        [System.ComponentModel.Description("Logical bit controlling SW4, Matrix Access Point 2.")]
        AnalogSw4 = 0x0080,
        [System.ComponentModel.Description("Logical bit controlling SW5, Diff. Amp. Gain Selection.")]
        AnalogSw5 = 0x0100,
        [System.ComponentModel.Description("Logical bit controlling SW6, Diff. Amp. Gain Selection.")]
        AnalogSw6 = 0x0200,
        [System.ComponentModel.Description("Logical bit controlling SW7, 100mA Calibration.")]
        AnalogSw7 = 0x0400,
        [System.ComponentModel.Description("Logical bit controlling SW8, 100mA Calibration.")]
        AnalogSw8 = 0x0800
    };

    /// <summary>
    /// Plain codes, not flags: Low | High would be 3, which has no name. The number only selects a
    /// level, and the current mentioned in each Description is not stored anywhere in the enum.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum BirstSubunitCurrent
    {
        [System.ComponentModel.Description("No current")]
        None = 0x0000,
        [System.ComponentModel.Description("Low current (usually 10mA)")]
        Low = 0x0001,
        [System.ComponentModel.Description("High current (usually 100mA)")]
        High = 0x0002
    };

    /// <summary>
    /// The values are indices 1 to 4, not multipliers. Gain3 is 3 even though its text mentions
    /// x100, so arithmetic that needs the actual gain cannot use the enum value.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum BirstSubunitGain
    {
        [System.ComponentModel.Description("Gain not specified")]
        None = 0x0000,
        [System.ComponentModel.Description("Gain 1 (usually x10)")]
        Gain1 = 0x0001,
        [System.ComponentModel.Description("Gain 2 (usually x30)")]
        Gain2 = 0x0002,
        [System.ComponentModel.Description("Gain 3 (usually x100)")]
        Gain3 = 0x0003,
        [System.ComponentModel.Description("Gain 4 (usually x120)")]
        Gain4 = 0x0004
    };

    /// <summary>
    /// The codes form two bands, 1 to 20 and 201 to 220, with nothing in between, so a code such as
    /// 150 casts to an unnamed value. Unlike the other enums in this namespace, this one carries
    /// neither Serializable nor ComVisible(false).
    /// </summary>
    public enum BirstTopology
    {
        None = 0,
        Topology001 = 1,
        Topology002 = 2,
        Topology003 = 3,
        Topology004 = 4,
        Topology005 = 5,
        Topology006 = 6,
        Topology007 = 7,
        Topology008 = 8,
        Topology009 = 9,
        Topology010 = 10,
        Topology011 = 11,
        Topology012 = 12,
        Topology013 = 13,
        Topology014 = 14,
        Topology015 = 15,
        Topology016 = 16,
        Topology017 = 17,
        Topology018 = 18,
        Topology019 = 19,
        Topology020 = 20,
        Topology201 = 201,
        Topology202 = 202,
        Topology203 = 203,
        Topology204 = 204,
        Topology205 = 205,
        Topology206 = 206,
        Topology207 = 207,
        Topology208 = 208,
        Topology209 = 209,
        Topology210 = 210,
        Topology211 = 211,
        Topology212 = 212,
        Topology213 = 213,
        Topology214 = 214,
        Topology215 = 215,
        Topology216 = 216,
        Topology217 = 217,
        Topology218 = 218,
        Topology219 = 219,
        Topology220 = 220
    };
}

namespace Obnotra.Lxi.Piplx.Interop
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Internal to the assembly. Each identifier is 0x00010000 plus a running index: CardId is
    /// index 0x00, DioSetPortDirection is 0x61, and the indices are consecutive in between. Masking
    /// with 0xFFFF gives the index, so Status (0x00010017) gives 23. None is the only value without
    /// 0x0001 in the high half, which is what keeps it distinct from CardId, whose low half is also
    /// zero.
    /// </summary>
    [Serializable]
    internal enum FunctionId
    {
        None = 0x00000000,
        /// <summary>
        /// The sequence starts with the core card and sub-unit calls (index 0x00 to 0x24), and each
        /// later group, such as attenuators, power supplies and resistors, takes the next indices
        /// in turn.
        /// </summary>
        CardId = 0x00010000,
        CardLoc = 0x00010001,
        CardOpsCount = 0x00010002,
        ClearAll = 0x00010003,
        ClearCard = 0x00010004,
        ClearMask = 0x00010005,
        ClearSub = 0x00010006,
        CloseCards = 0x00010007,
        CloseSpecifiedCard = 0x00010008,
        ClosureLimit = 0x00010009,
        Diagnostic = 0x0001000A,
        EnumerateSubs = 0x0001000B,
        MaskBit = 0x0001000C,
        MaskCrossPoint = 0x0001000D,
        OperateBit = 0x0001000E,
        OperateCrossPoint = 0x0001000F,
        OpenCards = 0x00010010,
        OpenSpecifiedCard = 0x00010011,
        ReadBit = 0x00010012,
        ReadCalibration = 0x00010013,
        ReadSub = 0x00010014,
        SetMode = 0x00010015,
        SettleTime = 0x00010016,
        Status = 0x00010017,
        SubInfo = 0x00010018,
        SubStatus = 0x00010019,
        SubType = 0x0001001A,
        Version = 0x0001001B,
        ViewBit = 0x0001001C,
        ViewCrossPoint = 0x0001001D,
        ViewMask = 0x0001001E,
        ViewMaskBit = 0x0001001F,
        ViewMaskCrossPoint = 0x00010020,
        ViewSub = 0x00010021,
        WriteCalibration = 0x00010022,
        WriteMask = 0x00010023,
        WriteSub = 0x00010024,
        AttenuatorType = 0x00010025,
        AttenuatorInfo = 0x00010026,
        AttenuatorSetAttenuation = 0x00010027,
        AttenuatorGetAttenuation = 0x00010028,
        AttenuatorPadValue = 0x00010029,
        PowerSupplyType = 0x0001002A,
        PowerSupplyInfo = 0x0001002B,
        PowerSupplySetVoltage = 0x0001002C,
        PowerSupplyGetVoltage = 0x0001002D,
        PowerSupplyEnable = 0x0001002E,
        SubAttribute = 0x0001002F,
        /// <summary>
        /// OperateSwitch (0x30) takes the index after SubAttribute, which shows that indices follow
        /// one running order rather than being grouped by subsystem.
        /// </summary>
        OperateSwitch = 0x00010030,
        CountFreeCards = 0x00010031,
        FindFreeCards = 0x00010032,
        OpenCardsForRead = 0x00010033,
        OpenSpecifiedCardForRead = 0x00010034,
        WriteFloatingPointCalibration = 0x00010035,
        ReadFloatingPointCalibration = 0x00010036,
        WriteCalibrationDate = 0x00010037,
        ReadCalibrationDate = 0x00010038,
        SetResistance = 0x00010039,
        GetResistance = 0x0001003A,
        SetCalibrationPoint = 0x0001003B,
        ResistorInfo = 0x0001003C,
        BirstCapabilities = 0x0001003D,
        BirstInfo = 0x0001003E,
        BirstSetControls = 0x0001003F,
        BirstGetControls = 0x00010040,
        BirstMeasurement = 0x00010041,
        BirstWriteCal = 0x00010042,
        BirstReadCal = 0x00010043,
        BirstWriteCalDate = 0x00010044,
        BirstReadCalDate = 0x00010045,
        BattSetVoltage = 0x00010046,
        BattGetVoltage = 0x00010047,
        BattSetCurrent = 0x00010048,
        BattGetCurrent = 0x00010049,
        BattSetEnable = 0x0001004A,
        BattGetEnable = 0x0001004B,
        BattReadInterlockState = 0x0001004C,
        VsourceSetRange = 0x0001004D,
        VsourceGetRange = 0x0001004E,
        VsourceSetVoltage = 0x0001004F,
        VsourceGetVoltage = 0x00010050,
        VsourceSetEnable = 0x00010051,
        VsourceGetEnable = 0x00010052,
        /// <summary>
        /// BirstGetAttribute (0x53) and the two Ex control codes come after the voltage-source
        /// codes, apart from the other Birst codes at 0x3D to 0x45. Code that relies on a range
        /// check to find Birst functions must therefore cover both ranges.
        /// </summary>
        BirstGetAttribute = 0x00010053,
        BirstSetControlsEx = 0x00010054,
        BirstGetControlsEx = 0x00010055,
        ErrorMessage = 0x00010056,
        GetStatusMessage = 0x00010057,
        GetAttribute = 0x00010058,
        SetAttribute = 0x00010059,
        GetJsonErrorData = 0x0001005A,
        GetCardTemperature = 0x0001005B,
        /// <summary>
        /// The six Dio codes, 0x5C to 0x61, close the sequence, so the next free index is 0x62.
        /// </summary>
        DioCheckPortDisabled = 0x0001005C,
        DioGetChannelDirection = 0x0001005D,
        DioGetPortDirection = 0x0001005E,
        DioPortReEnable = 0x0001005F,
        DioSetChannelDirection = 0x00010060,
        DioSetPortDirection = 0x00010061
    };
}
