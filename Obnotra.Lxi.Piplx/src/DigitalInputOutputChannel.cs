namespace Obnotra.Lxi.Piplx
{
    using System;

    /// <summary>
    /// One channel (bit) of a digital input/output subunit.
    /// </summary>
    [Serializable]
    public sealed class DigitalInputOutputChannel : IDigitalInputOutputChannel
    {
        private DigitalInputOutputSubunit subunit;
        private int number;

        internal DigitalInputOutputChannel(DigitalInputOutputSubunit subunit, int number)
        {
            this.subunit = subunit;
            this.number = number;
        }

        /// <summary>
        /// Gets or sets the direction: true for output, false for input.
        /// </summary>
        public bool Direction
        {
            get { return SubunitFunctions.DioGetChannelDirection(this.subunit.Card, this.subunit.SubunitNumber, this.number); }
            set { SubunitFunctions.DioSetChannelDirection(this.subunit.Card, this.subunit.SubunitNumber, this.number, value); }
        }

        /// <summary>
        /// Gets the channel number.
        /// </summary>
        public int Number
        {
            get { return this.number; }
        }

        /// <summary>
        /// Gets or sets the state of the channel.
        /// </summary>
        public bool State
        {
            get { return SubunitFunctions.ViewBit(this.subunit.Card, this.subunit.SubunitNumber, true, this.number); }
            set { SubunitFunctions.OperateBit(this.subunit.Card, this.subunit.SubunitNumber, this.number, value); }
        }
    }
}
