using System;
using Obnotra.Lxi.Communication;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Represents a multichannel multiplexer subunit.
    /// </summary>
    [Serializable]
    public sealed class MultichannelMultiplexerSubunit : GeneralSwitchSubunit, IMultichannelMultiplexerSubunit
    {
        /// <summary>
        /// Subunit numbers and bit counts come from the card's subunit enumeration; this type is
        /// only built internally while a card loads its output subunits.
        /// </summary>
        internal MultichannelMultiplexerSubunit(PiplxCard card, int subunitNumber, int bitsCount) :
            base(card, subunitNumber, SubunitType.MultichannelMultiplexer, bitsCount)
        {
        }

        /// <summary>
        /// For multichannel multiplexer subunit family.
        /// Connects (ON state)/Disconnects (OFF state) bits (channels) of the multiplexer. Note: the states of all the channels of the multiplexer can be changed independently of each other.
        /// </summary>
        /// <param name="bitNumbers">The numbers of the channels to switch state.</param>
        /// <param name="state">The state to set for the given channels: true for ON state, false for OFF state.</param>
        /// <exception cref="PiplxException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device. Display is blocked().</exception>
        /// <exception cref="DeviceException">In this method it can occur when the operation can not be completed due to some errors during processing this action in the device.</exception>
        /// <exception cref="ServerBridgeException">In this method it can occur when the operation can not be performed because of a communication error with the server.</exception>
        /// <exception cref="System.ArgumentException">In this method it can occur when the operation can not be completed because the requested resource is not valid.</exception>
        public void OperateBits(int[] bitNumbers, bool state)
        {
            // Unlike a plain multiplexer, several channels may be on at once, so the whole array
            // is applied in one call with the same state; the bit count is passed so the numbers
            // can be checked against the subunit's width.
            SubunitFunctions.OperateBits(this.Card,
                SubunitNumber, bitNumbers, state, BitsCount);
        }
    }
}
