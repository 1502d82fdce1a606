using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Represents a multiplexer subunit.
    /// </summary>
    [Serializable]
    public class MultiplexerSubunit : GeneralSwitchSubunit, IMultiplexerSubunit
    {
        /// <summary>
        /// Also built for the MuxmS type, so SubunitType reports Multiplexer for both kinds of
        /// subunit.
        /// </summary>
        internal MultiplexerSubunit(PiplxCard card, int subunitNumber, int bitsCount)
            : base(card, subunitNumber, SubunitType.Multiplexer, bitsCount)
        {
        }

        /// <summary>
        /// Gets the number of the channel in ON state switched earlier by the multiplexer subunit.
        /// </summary>
        /// <returns>The number of the channel in ON state.</returns>
        /// <exception cref="PiplxException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device. Display is blocked().</exception>
        /// <exception cref="DeviceException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device.</exception>
        /// <exception cref="ServerBridgeException">In this method it can occur when the operation can not be performed because of a communication error with the server.</exception>
        /// <exception cref="System.ArgumentException">In this method it can occur when the operation can not be completed because the requested resource is not valid.</exception>
        public int GetSelectedBit()
        {
            // Returns one channel number, matching a multiplexer where at most one channel is on
            // at a time; the bit count bounds the valid range.
            return SubunitFunctions.GetSelectedBit(this.Card, SubunitNumber, BitsCount);
        }
    }
}
