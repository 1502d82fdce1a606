using System;
using System.Collections.Generic;
using Obnotra.Lxi.Piplx.Interop;
using Obnotra.Lxi.Piplx.Properties;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// The PowerAttenuatorSubunit class represents subunit 56 available on 40-002A 34 Channel Power.
    /// Amplifier and Attenuator Cards
    /// The Attenuator subunit is used to select (using an XX.13 relay) a suitable attenuator value from the
    /// bank of available resistors.
    /// </summary>
    [Serializable]
    public sealed class PowerAttenuatorSubunit : Subunit, IPowerAttenuatorSubunit
    {
        #region Internal fields

        /// <summary>
        /// Number of attenuation steps, filled once by AttenuatorInfo in the constructor and never
        /// refreshed afterwards.
        /// </summary>
        private int stepsCount;
        private float stepSize;
        private int padsCount;
        private int settleTime;
        private string typeString;
        /// <summary>
        /// Cache of pad values keyed by pad number; an entry is added on first successful read and
        /// then served without asking the card again.
        /// </summary>
        private IDictionary<int, float> padValues;

        #endregion

        #region Constructor

        /// <summary>
        /// The columns argument becomes the pad count, which also sizes the array returned by
        /// ViewSubunit.
        /// </summary>
        internal PowerAttenuatorSubunit(PiplxCard baseCard, int subunitNumber, int columns)
            : base(baseCard, subunitNumber, SubunitType.Attenuator, true)
        {
            this.padsCount = columns;
            // Step count and step size are read once here, so StepsCount and StepSize report the
            // values seen when the subunit was built.
            baseCard.PiplxManager.AttenuatorInfo(baseCard.Info.Id, subunitNumber, ref this.stepsCount, ref this.stepSize);
            // Settle time is likewise read once at construction and cached for the life of the
            // object.
            this.settleTime = SubunitFunctions.SettleTime(baseCard, this.SubunitNumber);
            this.typeString = string.Empty;
            // typeString starts empty so the property still returns a string if this call leaves
            // it unchanged.
            Card.PiplxManager.AttenuatorType(Card.Info.Id, this.SubunitNumber, ref typeString);
            this.padValues = new Dictionary<int, float>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The step size of the subunit represents the increase or decrease in attenuation when
        /// incrementing or decrementing the step valye by 1.
        /// </summary>
        public float StepSize
        {
            get
            {
                return this.stepSize;
            }
        }

        /// <summary>
        /// The steps count represents number of attenuation steps supported by subunit.
        /// </summary>
        /// <remarks>
        /// First step represents minimum attenuation value and the last represents maximum attenuation value.
        /// </remarks>
        public int StepsCount
        {
            get
            {
                return this.stepsCount;
            }
        }

        /// <summary>
        /// Pads count represents number of attenuation pads that subunit supports.
        /// </summary>
        public int PadsCount
        {
            get
            {
                return this.padsCount;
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

        /// <summary>
        /// The attenuator type represents subunit type, for example, 'Fixed and Variable Attenuator'.
        /// </summary>
        public string AttenuatorType
        {
            get
            {
                return typeString;
            }
        }

        #endregion

        #region IPowerAttenuatorSubunit members

        /// <summary>
        /// Gets current attenuation on attenuator subunit.
        /// </summary>
        /// <returns>Attenuation value .</returns>
        public float GetValue()
        {
            // Reading attenuation needs an open card; a closed card raises CardNotOpen and no
            // value is returned.
            if (Card.IsOpen())
            {
                float value = 0.0F;
                this.Card.PiplxManager.AttenuatorGetAttenuation(Card.Info.Id,
                    this.SubunitNumber, ref value);
                return value;
            }
            throw new PiplxException(PiplxErrorCodes.CardNotOpen);
        }

        /// <summary>
        /// Pad value represents the normalized weights for a pad.
        /// </summary>
        /// <remarks>
        /// To get the actual attenuation value - multiply the pad value by step size.
        /// </remarks>
        /// <param name="padNumber">Pad number starting from 1 from left to right.</param>
        /// <returns>Pad value.</returns>
        public float PadValue(int padNumber)
        {
            // A pad not yet cached is fetched only while the card is open; once cached, it is
            // returned even after the card closes.
            if ((!this.padValues.ContainsKey(padNumber)) && Card.IsOpen())
            {
                float value = 0.0F;
                this.Card.PiplxManager.AttenuatorPadValue(Card.Info.Id,
                    this.SubunitNumber, padNumber, ref value);
                // Add is reached only for keys that are not present, so it cannot throw a
                // duplicate-key error here.
                this.padValues.Add(padNumber, value);
            }
            // If the card is closed and the pad was never cached, nothing was added, so this
            // indexer throws KeyNotFoundException rather than PiplxException.
            return this.padValues[padNumber];
        }

        /// <summary>
        /// Sets attenuation on attenuator subunit.
        /// </summary>
        /// <param name="value">Attenuation value to set.</param>
        public void SetValue(float value)
        {
            if (Card.IsOpen())
            {
                // The value goes to the card as given; no range check against StepsCount or
                // StepSize is made here.
                this.Card.PiplxManager.AttenuatorSetAttenuation(Card.Info.Id,
                    this.SubunitNumber, value);
            }
            else
            {
                throw new PiplxException(PiplxErrorCodes.CardNotOpen);
            }
        }

        /// <summary>
        /// Clear relay memory of selected subunit of selected card to the value of 0.
        /// Where bit positions represent the mappings described in the Appendix.
        /// </summary>
        public void ClearSubunit()
        {
            SubunitFunctions.ClearSubunit(Card, this.SubunitNumber);
        }

        /// <summary>
        /// Operate a bit corresponding to the subunit relay memory file.
        /// The subunit memory file can be considered as a two dimensional data array where
        /// subunit data sent as one block is placed in the first element of the array
        /// (WriteSubunit) and single bits are toggled in the second element (OperateBit).
        /// When the file is saved using the 'UpdateCard' command both sections are combined with
        /// a "*Logical OR" function and loaded into the relays with the new data.
        /// This allows the user to toggle switches without affecting the other switches.
        /// For example, WriteSubunit   (mod,sub,true) will set up the configuration for a reed relay
        /// card. To open/operate a particular switch, OperateBit should be carried out on the individual
        /// bit required. For the example above, Operatebit (mod,sub,1,true) would close bit 1. WriteSubunit
        /// would then have to be carried out to re-write the configuration to set up the card to its
        /// operational state before the card can be used.
        /// </summary>
        /// <param name="bitNumber">The bit identifier in subunit.</param>
        /// <param name="action">True operate specified bit, otherwise to un-operate specified bit.</param>
        public void OperateBit(int bitNumber, bool action)
        {
            SubunitFunctions.OperateBit(Card, this.SubunitNumber, bitNumber, action);
        }

        /// <summary>
        /// View the actual state of a single bit (whether a switch relay is open or closed) disregarding
        /// any commands that have been entered into the driver since the last write/update.
        /// </summary>
        /// <remarks>
        /// This command will return the actual condition of the desired subunit switch.
        /// The size of bit array corresponds to subunit bits count as specified in MUX file.
        /// The bit positions are numbered from right to left 0 through n-1 where n is a number of bits.
        /// </remarks>
        /// <param name="bitNumber">The bit number to return state of.</param>
        /// <returns>True if bit is operated, otherwise false.</returns>
        public bool ViewBit(int bitNumber)
        {
            return SubunitFunctions.ViewBit(this.Card, this.SubunitNumber, this.IsOutput, bitNumber);
        }

        /// <summary>
        /// Gets the state of all switch relays in the subunit disregarding any commands that have been
        /// entered into the driver since the last write/update.
        /// For subunits with caches, the data will be as described in the MUX file, being two arrays –
        /// cache data and subunit data.
        /// </summary>
        /// <returns>
        /// Numeric array that represents the state of subunit with number of items equal to number
        /// of pads. Where array element could have one of the following values:
        ///  0 if all resistors for the specified pad are bypassed,
        ///  1 if one resistor is not bypassed,
        /// -1 if two resistors are not bypassed.
        /// </returns>
        public int[] ViewSubunit()
        {
            // The pad count bounds how many elements are read back, one per pad.
            return SubunitFunctions.ViewSubunit(this.Card, this.SubunitNumber, this.IsOutput, this.padsCount);
        }

        /// <summary>
        /// Transfers subunit setting to the specified subunit relay memory file.
        /// </summary>
        /// <remarks>
        /// Each bit in data parameeter corresponds to pad value in Appnedix being - 1dB, 2dB, 4dB, etc.
        /// Bit equal to one represents bypassed state. Bit equal to zero represents not bypassed state.
        /// </remarks>
        /// <param name="data">A numeric array that represents the state of attenuator.
        /// The number of items in the data array must be equal to number of pads.
        /// Where array element could have one of the following values:
        ///  0 if all resistors for the specified pad are to be bypassed,
        ///  1 if one resistor is not to be bypassed,
        /// -1 if two resistors are not to be bypassed.
        /// </param>
        public void WriteSubunit(int[] data)
        {
            // The array is passed through without a length check against PadsCount here.
            SubunitFunctions.WriteSubunit(Card, this.SubunitNumber, data);
        }
        #endregion
    }
}
