using Obnotra.Lxi.Communication;
using Obnotra.Properties;
using System;
using System.Collections.Generic;

namespace Obnotra.Lxi.PowerSequencer {
    /// <summary>
    /// Interface of the output subunit of the power sequencer card
    /// </summary>
    internal interface IPowerSequencerSubunit {
        /// <summary>
        /// Adds some channels to sequence.
        /// </summary>
        /// <param name="channels">Channel numbers to be added to sequence.</param>
        void AddChanelsToSequence(int[] channels);

        /// <summary>
        /// Adds channel to sequence.
        /// </summary>
        /// <param name="channel">Channel number to be added to sequence.</param>
        void AddChannelToSequence(int channel);

        /// <summary>
        /// Performs an immediate emergency shutdown of all channels.
        /// </summary>
        void EmergencyShutdown();

        /// <summary>
        /// Gets channels numbers enabled to be in sequence.
        /// </summary>
        /// <returns>All channel numbers in sequence.</returns>
        int[] GetChannelsInSequence();

        /// <summary>
        /// Gets state of the channel.
        /// </summary>
        /// <param name="channel">A channel.</param>
        /// <returns>State of the channel.</returns>
        bool GetChannelState(int channel);

        /// <summary>
        /// Gets time of the channel which indicate moment to turn on or off.
        /// </summary>
        /// <param name="channel">A channel.</param>
        /// <param name="timeType">Sequence type at which power is turned on or off on the channel.</param>
        /// <returns>Time which indicates moment to turn on or off.</returns>
        int GetChannelTime(int channel, TimeType timeType);

        /// <summary>
        /// Gets count of the channels.
        /// </summary>
        int ChannelsCount { get; }

        /// <summary>
        /// Performs a channel test.
        /// </summary>
        /// <returns>An array showing connection status for all channels.</returns>
        int[] ChannelTest();

        /// <summary>
        /// Determines is specified channel is in sequence.
        /// </summary>
        /// <param name="channel">A channel.</param>
        /// <returns>The boolean value that indicates state of the specified channel.</returns>
        bool IsChannelInSequence(int channel);

        /// <summary>
        /// Removes specified channel from sequence.
        /// </summary>
        /// <param name="channel">A channel.</param>
        void RemoveChannelFromSequence(int channel);

        /// <summary>
        /// Removes some specified channels from sequence.
        /// </summary>
        /// <param name="channels">Channel numbers.</param>
        void RemoveChannelsFromSequence(int[] channels);

        /// <summary>
        /// Sets state of the channel.
        /// </summary>
        /// <param name="channel">A channel.</param>
        /// <param name="state">New state of the channel.</param>
        void SetChannelState(int channel, bool state);

        /// <summary>
        /// Sets time of the channel which indicate moment to turn on or off.
        /// </summary>
        /// <param name="channel">A channel.</param>
        /// <param name="timeType">Sequence type at which power is turned on or off on the channel.</param>
        /// <param name="time">Time which is be set.</param>
        void SetChannelTime(int channel, TimeType timeType, int time);

        /// <summary>
        /// Gets settle time, ms.
        /// </summary>
        int SettleTime { get; }

        /// <summary>
        /// Performs turning on or off sequence.
        /// </summary>
        /// <param name="sequenceType">Sequence type (turning on or off).</param>
        void StartSequence(SequenceType sequenceType);

        /// <summary>
        /// Gets the number of the output subunit.
        /// </summary>
        int SubunitNumber { get; }
    }

    /// <summary>
    /// Sequence types.
    /// </summary>
    [Serializable()]
    public enum SequenceType {
        /// <summary>
        /// Sequence will be stopped.
        /// </summary>
        Stop = 0,

        /// <summary>
        /// Sequence will be started.
        /// </summary>
        Start = 1
    }

    /// <summary>
    /// Represents power sequencer output subunit.
    /// </summary>
    [Serializable()]
    public class PowerSequencerSubunit : IPowerSequencerSubunit {
        #region Data Members
        #region Private
        /// <summary>
        /// Settle time and channel count are read once at construction and cached; later device
        /// changes are not seen.
        /// </summary>
        private int subunitNumber, settleTime, channelsCount;

        private PowerSequencerCard card = null;
        #endregion
        #endregion Data Members

        #region Construction
        /// <summary>
        /// Initializes a new instance of the PowerSequencerSubunit class with the specified power sequencer card and output subunit number.
        /// </summary>
        /// <param name="card">The power sequencer card that is the subunit's parent.</param>
        /// <param name="subunitNumber">The number of the output subunit.</param>
        public PowerSequencerSubunit(PowerSequencerCard card, int subunitNumber) {
            this.card = card;
            this.subunitNumber = subunitNumber;

            // These queries need the device session to be open, which the card constructor
            // arranges before creating subunits.
            card.DeviceManager.SettleTime(out settleTime);
            card.DeviceManager.ChannelsCount(out channelsCount);
        }
        #endregion Construction

        #region IPowerSequencerSubunit Members
        #region Properties
        /// <summary>
        /// Gets settle time of channel, ms.
        /// </summary>
        public int SettleTime {
            get { return settleTime; }
        }

        /// <summary>
        /// Gets count of the channels.
        /// </summary>
        public int ChannelsCount {
            get { return channelsCount; }
        }

        /// <summary>
        /// Gets the number of the output subunit.
        /// </summary>
        public int SubunitNumber {
            get { return subunitNumber; }
        }
        #endregion Properties
        #endregion IPowerSequencerSubunit Members

        #region Methods
        /// <summary>
        /// Adds channel to sequence.
        /// </summary>
        /// <param name="channel">The channel to be added to sequence.</param>
        /// <remarks>This method is used to set channels that must be in sequence. The channel which is not enabled to be in sequence isn't included to it and doesn't change state.</remarks>
        public void AddChannelToSequence(int channel) {
            // Every public operation first checks the card is open and throws NotOpened otherwise,
            // before any channel check.
            if(card.IsOpen()) {
                // Channels are numbered from 1 to ChannelsCount inclusive; 0 and negatives are
                // rejected.
                if((channel > 0) && (channel <= channelsCount))
                    card.DeviceManager.SetChannelEnabled(channel, true);
                else
                    throw new ArgumentOutOfRangeException("channel", Resources.ExMesIndexOutOfRange);
            } else
                throw new PowerSequencerException((int)PowerSequencerErrorCode.NotOpened);
        }

        /// <summary>
        /// Adds some channels to sequence.
        /// </summary>
        /// <param name="channels">An array of channel number enabled to be in sequence.</param>
        /// <remarks>This method is used to set channels that must be in sequence.</remarks>
        public void AddChanelsToSequence(int[] channels) {
            if(card.IsOpen()) {
                // Channels are enabled one at a time; a bad number part way through throws after
                // earlier channels were already enabled, so the change is not all-or-nothing. A
                // null array throws NullReferenceException, an empty one does nothing.
                for(int i = 0; i < channels.Length; i++) {
                    if((channels[i] > 0) && (channels[i] <= channelsCount))
                        card.DeviceManager.SetChannelEnabled(channels[i], true);
                    else
                        throw new ArgumentOutOfRangeException("channels", Resources.ExMesIndexOutOfRange);
                }
            } else
                throw new PowerSequencerException((int)PowerSequencerErrorCode.NotOpened);
        }

        /// <summary>
        /// Performs an immediate emergency shutdown of all channels.
        /// </summary>
        /// <remarks>This method is used when need to hurry up turn off of all channels.</remarks>
        public void EmergencyShutdown() {
            // No channel checks here; the shutdown applies to the whole device.
            if(card.IsOpen())
                card.DeviceManager.EmergencyShutdown();
            else
                throw new PowerSequencerException((int)PowerSequencerErrorCode.NotOpened);
        }

        /// <summary>
        /// Gets state of the channel.
        /// </summary>
        /// <param name="channel">A channel.</param>
        /// <returns>State of the channel</returns>
        /// <remarks>This method can be specified with parameter index in the IPowerSequencerSubunit interface.</remarks>
        public bool GetChannelState(int channel) {
            // The default is never returned; either the device answer is returned or an exception
            // is thrown.
            bool state = false;

            if(card.IsOpen()) {
                if((channel > 0) && (channel <= channelsCount)) {
                    card.DeviceManager.GetChannelState(channel, out state);
                    return state;
                } else
                    throw new ArgumentOutOfRangeException("channel", Resources.ExMesIndexOutOfRange);
            } else
                throw new PowerSequencerException((int)PowerSequencerErrorCode.NotOpened);
        }

        /// <summary>
        /// Gets time of the channel which indicate moment to turn on or off.
        /// </summary>
        /// <param name="channel">The number of the channel.</param>
        /// <param name="timeType">Sequence type at which power is turned on or off on the channel.</param>
        /// <returns>Time, ms, indicated moment to turn on or off.</returns>
        /// <remarks>This method can be specified with parameter index in the IPowerSequencerSubunit interface.</remarks>
        public int GetChannelTime(int channel, TimeType timeType) {
            int time = 0;

            if(card.IsOpen()) {
                if((channel > 0) && (channel <= channelsCount)) {
                    // The enum value is sent as an int: 0 for the stop (power-off) time and 1 for
                    // the start (power-on) time.
                    card.DeviceManager.GetChannelTime(channel, (int)timeType, out time);
                    return time;
                } else
                    throw new ArgumentOutOfRangeException("channel", Resources.ExMesIndexOutOfRange);
            } else
                throw new PowerSequencerException((int)PowerSequencerErrorCode.NotOpened);
        }

        /// <summary>
        /// Performs a channel test.
        /// </summary>
        /// <returns>Array represents channels states.</returns>
        /// <remarks>This method is used to read states of current sequence. It shows real states of channels rather then setted states.</remarks>
        public int[] ChannelTest() {
            // The device decides the array length; ChannelsCount is only passed as the maximum to
            // report.
            int[] testData = new int[] { };

            if(card.IsOpen()) {
                // This call waits on the device with a 5000 ms limit set in the manager.
                card.DeviceManager.ChannelTest(channelsCount, out testData);
                return testData;
            } else
                throw new PowerSequencerException((int)PowerSequencerErrorCode.NotOpened);
        }

        /// <summary>
        /// Determines channel whether is enabled to be in sequence.
        /// </summary>
        /// <param name="channel">A channel.</param>
        /// <returns>The boolean value lets channel to be in whether sequence</returns>
        /// <remarks>This method is used to determines channel whether is enabled to be in sequence.</remarks>
        public bool IsChannelInSequence(int channel) {
            bool state = false;

            if(card.IsOpen()) {
                // The channel check happens before the query, so an out-of-range number never
                // reaches the device.
                if((channel > 0) && (channel <= channelsCount))
                    card.DeviceManager.GetChannelEnabled(channel, out state);
                else
                    throw new ArgumentOutOfRangeException("channel", Resources.ExMesIndexOutOfRange);

                return state;
            } else
                throw new PowerSequencerException((int)PowerSequencerErrorCode.NotOpened);
        }

        /// <summary>
        /// Removes specified channel from sequence.
        /// </summary>
        /// <param name="channel">The channel number to be removed from sequence.</param>
        /// <remarks>This method is used to remove channels from sequence.</remarks>
        public void RemoveChannelFromSequence(int channel) {
            if(card.IsOpen()) {
                if((channel > 0) && (channel <= channelsCount))
                    card.DeviceManager.SetChannelEnabled(channel, false);
                else
                    throw new ArgumentOutOfRangeException("channel", Resources.ExMesIndexOutOfRange);
            } else
                throw new PowerSequencerException((int)PowerSequencerErrorCode.NotOpened);
        }

        /// <summary>
        /// Remvoes channels from sequence.
        /// </summary>
        /// <param name="channels">Array of channel numbers.</param>
        /// <remarks>This method is used to remove channels from sequence.</remarks>
        public void RemoveChannelsFromSequence(int[] channels) {
            if(card.IsOpen()) {
                // As with adding, a bad number mid-array throws after earlier channels were
                // already removed.
                for(int i = 0; i < channels.Length; i++) {
                    if((channels[i] > 0) && (channels[i] <= channelsCount))
                        card.DeviceManager.SetChannelEnabled(channels[i], false);
                    else
                        throw new ArgumentOutOfRangeException("channels", Resources.ExMesIndexOutOfRange);
                }
            } else
                throw new PowerSequencerException((int)PowerSequencerErrorCode.NotOpened);
        }

        /// <summary>
        /// Sets state of the channel.
        /// </summary>
        /// <param name="channel">A channel.</param>
        /// <param name="state">State of the channel to be set: True means on and False means off.</param>
        /// <remarks>This method can be specified with parameter index in the IPowerSequencerSubunit interface.</remarks>
        public void SetChannelState(int channel, bool state) {
            if(card.IsOpen()) {
                if((channel > 0) && (channel <= channelsCount))
                    card.DeviceManager.SetChannelState(channel, state);
                else
                    throw new ArgumentOutOfRangeException("channel", Resources.ExMesIndexOutOfRange);
            } else
                throw new PowerSequencerException((int)PowerSequencerErrorCode.NotOpened);
        }

        /// <summary>
        /// Sets time of the channel which indicate moment to turn on or off.
        /// </summary>
        /// <param name="channel">The number of the channel.</param>
        /// <param name="timeType">Sequence type at which power is turned on or off on the channel.</param>
        /// <param name="time">Time, ms, to be set.</param>
        /// <remarks>This method can be specified with parameter index in the IPowerSequencerSubunit interface.</remarks>
        public void SetChannelTime(int channel, TimeType timeType, int time) {
            if(card.IsOpen()) {
                if((channel > 0) && (channel <= channelsCount))
                    card.DeviceManager.SetChannelTime(channel, (int)timeType, time);
                else
                    throw new ArgumentOutOfRangeException("channel", Resources.ExMesIndexOutOfRange);
            } else
                throw new PowerSequencerException((int)PowerSequencerErrorCode.NotOpened);
        }

        /// <summary>
        /// Performs an immediate turning on or off sequence depend on sequence type.
        /// </summary>
        /// <param name="sequenceType">Sequence type: Start - sequence will be started; Stop - sequence will be stopped.</param>
        /// <remarks>This method used to control whether and when the power on or off sequence begins.</remarks>
        public void StartSequence(SequenceType sequenceType) {
            // The manager first reads every channel's delay for this sequence type to size the
            // timeout, so this makes one device round trip per channel before the sequence starts.
            if(card.IsOpen())
                card.DeviceManager.Sequence(this, (int)sequenceType);
            else
                throw new PowerSequencerException((int)PowerSequencerErrorCode.NotOpened);
        }

        /// <summary>
        /// Gets channels numbers enabled to be in sequence.
        /// </summary>
        /// <returns>An array of channel numbers.</returns>
        public int[] GetChannelsInSequence() {
            // One request per channel; for 16 channels that is 16 round trips.
            bool state;
            List<int> chs;

            if(card.IsOpen()) {
                state = false;
                chs = new List<int>();

                // The loop index is zero-based while device channels start at 1, hence i + 1.
                for(int i = 0; i < channelsCount; i++) {
                    card.DeviceManager.GetChannelEnabled(i + 1, out state);
                    if(state)
                        chs.Add(i + 1);
                }

                return chs.ToArray();
            } else
                throw new PowerSequencerException((int)PowerSequencerErrorCode.NotOpened);
        }
        #endregion Methods
    }
}
