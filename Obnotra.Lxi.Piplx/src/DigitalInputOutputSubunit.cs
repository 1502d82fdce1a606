namespace Obnotra.Lxi.Piplx
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;

    /// <summary>
    /// Represents a digital input/output port: its channels, their directions and states, and
    /// its pattern memory.
    /// </summary>
    [Serializable]
    public sealed class DigitalInputOutputSubunit : Subunit, IDigitalInputOutputSubunit
    {
        private int bitsCount;
        private ReadOnlyCollection<IDigitalInputOutputChannel> channels;

        internal DigitalInputOutputSubunit(PiplxCard card, int subunitNumber)
            : base(card, subunitNumber, SubunitType.DigitalInputOutput, true)
        {
            // The channel count is the subunit's width, read while the card is being loaded.
            SubunitType type = SubunitType.None;
            int rows = 0;
            card.PiplxManager.SubInfo(card.Info.Id, subunitNumber, true, ref type, ref rows, ref bitsCount);

            List<IDigitalInputOutputChannel> list = new List<IDigitalInputOutputChannel>(bitsCount);
            for (int channel = 1; channel <= bitsCount; channel++)
                list.Add(new DigitalInputOutputChannel(this, channel));
            this.channels = new ReadOnlyCollection<IDigitalInputOutputChannel>(list);
        }

        /// <summary>
        /// Gets the channels of the port, numbered from 1.
        /// </summary>
        public ReadOnlyCollection<IDigitalInputOutputChannel> Channels
        {
            get { return this.channels; }
        }

        /// <summary>
        /// Gets or sets the clock pin mode.
        /// </summary>
        public ClockPinMode ClockPinMode
        {
            get { return (ClockPinMode)SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.DioExtClockMode); }
            set { SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.DioExtClockMode, (int)value); }
        }

        /// <summary>
        /// Gets or sets the direction of the port: 0 all inputs, 1 all outputs; read back, 2 when
        /// the channels differ.
        /// </summary>
        public int Direction
        {
            get { return SubunitFunctions.DioGetPortDirection(this.Card, this.SubunitNumber); }
            set { SubunitFunctions.DioSetPortDirection(this.Card, this.SubunitNumber, value); }
        }

        /// <summary>
        /// Gets whether the port is enabled, or re-enables it when set to true. A port is
        /// disabled by the card (for example on an overload), not by software.
        /// </summary>
        public bool IsEnabled
        {
            get { return !SubunitFunctions.DioCheckPortDisabled(this.Card, this.SubunitNumber); }
            set
            {
                if (value)
                    ReEnable();
            }
        }

        /// <summary>
        /// Gets the number of pattern positions available.
        /// </summary>
        public int PatternCount
        {
            get { return SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.DioPatternTotalCount); }
        }

        /// <summary>
        /// Gets or sets the pattern mode.
        /// </summary>
        public PatternMode PatternMode
        {
            get { return (PatternMode)SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.DioPatternMode); }
            set { SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.DioPatternMode, (int)value); }
        }

        /// <summary>
        /// Gets or sets the state of the port's channels, one bit a channel.
        /// </summary>
        public int State
        {
            get { return GetState(); }
            set { SubunitFunctions.WriteSubunit(this.Card, this.SubunitNumber, new int[] { value }); }
        }

        /// <summary>
        /// Clears the outputs of the port.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void ClearSubunit()
        {
            SubunitFunctions.ClearSubunit(this.Card, this.SubunitNumber);
        }

        /// <summary>
        /// Gets the contents of a pattern position.
        /// </summary>
        /// <param name="position">The position within the pattern buffer.</param>
        /// <returns>The pattern at that position.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public byte GetPattern(int position)
        {
            // The position is selected first; the pattern attribute, an int, then reads that position.
            SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.DioPatternOffset, position);
            return (byte)SubunitFunctions.GetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.DioPattern);
        }

        /// <summary>
        /// Gets the state of the port's channels, one bit a channel.
        /// </summary>
        /// <returns>The channel states as bits.</returns>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public int GetState()
        {
            return SubunitFunctions.ViewSubunit(this.Card, this.SubunitNumber, this.IsOutput, this.bitsCount)[0];
        }

        /// <summary>
        /// Re-enables the port after the card has disabled it.
        /// </summary>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void ReEnable()
        {
            SubunitFunctions.DioPortReEnable(this.Card, this.SubunitNumber);
        }

        /// <summary>
        /// Sets the direction of each channel, in channel order.
        /// </summary>
        /// <param name="channelsDirection">One direction a channel: true for output, false for input.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetDirection(bool[] channelsDirection)
        {
            for (int channel = 0; channel < channelsDirection.Length; channel++)
                this.channels[channel].Direction = channelsDirection[channel];
        }

        /// <summary>
        /// Writes a pattern into a pattern position.
        /// </summary>
        /// <param name="position">The position within the pattern buffer.</param>
        /// <param name="data">The pattern.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetPattern(int position, byte data)
        {
            SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.DioPatternOffset, position);
            SubunitFunctions.SetAttribute<int>(this.Card, this.SubunitNumber, this.IsOutput, AttributeCode.DioPattern, data);
        }

        /// <summary>
        /// Sets the state of each channel, in channel order.
        /// </summary>
        /// <param name="channelStates">One state a channel.</param>
        /// <exception cref="PiplxException">The card is not open.</exception>
        public void SetState(bool[] channelStates)
        {
            SubunitFunctions.WriteSubunit(this.Card, this.SubunitNumber, SubunitFunctions.BooleanArrayToBits(channelStates));
        }
    }
}
