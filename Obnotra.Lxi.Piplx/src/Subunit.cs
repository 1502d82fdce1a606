namespace Obnotra.Lxi.Piplx
{
    using System;
    using System.Linq;
    using System.Net.Sockets;
    using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;

    /// <summary>
    /// Class contains object model for PIP Lx subunit.
    /// Base class for all other subunit classes.
    /// </summary>
    public abstract class Subunit : MarshalByRefObject, ISubunit
    {
        /// <summary>
        /// Constant stores subunit size in bits.
        /// Subunit is 32 bit signed integer.
        /// </summary>
        internal const int SUBUNIT_SIZE = 32;

        private PiplxCard card;
        private bool isOut;
        private int subNumber;
        private SubunitType subunitType;

        /// <summary>
        /// Initializes a new instance of the <see cref="Subunit"/> class.
        /// </summary>
        /// <param name="baseCard">
        /// The base card.
        /// </param>
        /// <param name="subunitNumber">
        /// The number of specific subunit.
        /// </param>
        /// <param name="subunitType">
        /// The type of specific subunit.
        /// </param>
        /// <param name="isOutput">
        /// The specified subunit is output subunit.
        /// This parameter is true if we create an object of output subunit class.
        /// </param>
        internal Subunit(PiplxCard baseCard, int subunitNumber, SubunitType subunitType, bool isOutput)
        {
            this.card = baseCard;
            this.subNumber = subunitNumber;
            this.subunitType = subunitType;
            this.isOut = isOutput;
        }

        /// <summary>
        /// Gets the card subunit capabilities.
        /// </summary>
        public OutputSubunitCapabilities Capabilities
        {
            get
            {
                return (OutputSubunitCapabilities)SubunitFunctions.GetAttribute<int>(
                    this.Card, 
                    this.SubunitNumber, 
                    this.IsOutput, 
                    AttributeCode.SubCapabilities);
            }
        }

        /// <summary>
        /// Gets subunit number.
        /// </summary>
        public int SubunitNumber
        {
            get
            {
                return this.subNumber;
            }
        }

        /// <summary>
        /// Gets flag that specified subunit is output subunit or not.
        /// </summary>
        public bool IsOutput
        {
            get
            {
                return this.isOut;
            }
        }

        /// <summary>
        /// Gets subunit type.
        /// Expected values: switch, multiplexer or digital i/o.
        /// </summary>
        public SubunitType SubunitType
        {
            get
            {
                return this.subunitType;
            }
        }

        /// <summary>
        /// Gets original subunit type code.
        /// </summary>
        /// <param name="subunitType">
        /// The subunit type.
        /// </param>
        /// <param name="isOutput">
        /// The specified subunit is output subunit.
        /// This parameter is true if we create an object of output subunit class.
        /// </param>
        /// <returns>
        /// Original subunit type.
        /// </returns>
        public static int GetOriginalTypeCode(SubunitType subunitType, bool isOutput)
        {
            if (isOutput)
            {
                // Output subunits use type values offset by 10 from the raw type code, so the
                // offset is removed here. For example, an output type with value 11 maps back to
                // raw code 1.
                return (int)subunitType - 10;
            }

            return (int)subunitType;
        }

        /// <summary>
        /// Gets the subunit status from PIC on CMOD board.
        /// </summary>
        /// <returns>
        /// The obnotra.piplx.substatus.
        /// </returns>
        public SubStatus Status()
        {
            // Every hardware call in this library first checks that the card is open and throws
            // PiplxException(1000) otherwise. Callers can rely on that code to mean the card is
            // not open.
            if (this.card.IsOpen())
            {
                return this.card.PiplxManager.SubStatus(this.card.Info.Id, this.subNumber);
            }

            throw new PiplxException(1000);
        }

        /// <summary>
        /// Gets the base card.
        /// </summary>
        public PiplxCard Card
        {
            get
            {
                return this.card;
            }
        }

        public static int[] GetEmptySubunitBitPattern(int bitsCount)
        {
            // A zero or negative bit count returns null rather than an empty array, so callers
            // must check for null.
            if (bitsCount <= 0)
            {
                return null;
            }

            return SubunitFunctions.GetEmptySubunit(bitsCount);
        }

        /// <summary>
        /// Bits are read least significant first within each 32-bit word. Bit i of the result comes
        /// from word i/32, position i%32.
        /// </summary>
        public static bool[] BitsToBooleanArray(int[] data, int bitsCount)
        {
            return SubunitFunctions.BitsToBooleanArray(data, bitsCount);
        }

        public static int[] BooleanArrayToBits(bool[] data)
        {
            return SubunitFunctions.BooleanArrayToBits(data);
        }
    }
}
