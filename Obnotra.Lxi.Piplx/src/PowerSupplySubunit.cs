using System;
using Obnotra.Lxi.Piplx.Interop;
using Obnotra.Lxi.Piplx.Properties;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// The PowerSupplySubunit class represents subunit 72 available on 40-708 and 40-709 PowerSupply .
    /// </summary>
    /// <remarks>
    /// The subunit is a programmable voltage source (-1.8V to +1.8V on the PS54I and the PS54V and
    /// −900mV to +900mV on the PS50V and PS50I take on some working ranges. The ranges differ between
    /// PS54I and PS54V cards and between PS50I and PS50V cards), capable of sourcing 3A or 1A depending
    /// on model.
    /// </remarks>
    [Serializable]
    public sealed class PowerSupplySubunit : Subunit, IPowerSupplySubunit
    {
        #region Internal fields

        /// <summary>
        /// Rated voltage, rated current, precision and capabilities are all filled together by one
        /// PowerSupplyInfo call in the constructor.
        /// </summary>
        private double ratedVoltage;
        private double ratedCurrent;
        private int precision;
        private PowerSupplyCapabilities capabilities;
        private string typeString;

        #endregion

        #region Constructor

        internal PowerSupplySubunit(PiplxCard baseCard, int subunitNumber)
            : base(baseCard, subunitNumber, SubunitType.PowerSupply, true)
        {
            // Fetched once; later changes on the card are not seen by these cached properties.
            baseCard.PiplxManager.PowerSupplyInfo(
                baseCard.Info.Id, subunitNumber, ref ratedVoltage, ref ratedCurrent, ref precision,
                ref capabilities);
            // Initialised to empty so PowerSupplyType is never null, even if the type call leaves
            // it unchanged.
            typeString = string.Empty;
            Card.PiplxManager.PowerSupplyType(Card.Info.Id, this.SubunitNumber, ref typeString);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets subunit rated (maximum) current capacity in amperes.
        /// </summary>
        public double RatedCurrent
        {
            get
            {
                return this.ratedCurrent;
            }
        }

        /// <summary>
        /// Gets subunit precision.
        /// </summary>
        public int Precision
        {
            get
            {
                return this.precision;
            }
        }

        /// <summary>
        /// Gets subunit rated (maximum) voltage capacity in volts.
        /// </summary>
        public double RatedVoltage
        {
            get
            {
                return this.ratedVoltage;
            }
        }

        /// <summary>
        /// Gets subunit capabilities represented as mask of PowerSupplyCapabilities enumeration values.
        /// </summary>
        /// <remarks>
        /// Values of enumeration are power capabilities of power supply subunit having one to one mapping
        /// from hardware defined values.
        /// </remarks>
        public PowerSupplyCapabilities Capabilities
        {
            get
            {
                return this.capabilities;
            }
        }

        /// <summary>
        /// Gets output voltage to be a regulation voltage (true) or an inhibit level (false).
        /// </summary>
        public bool IsEnable
        {
            get
            {
                // The status is a set of flags: the supply is enabled unless the
                // PowerSupplyInhibited flag is among them.
                return (Status() & SubStatus.PowerSupplyInhibited) == 0;
            }
        }

        /// <summary>
        /// The power supply type determined by power supply rated characteristics registry.
        /// </summary>
        public string PowerSupplyType
        {
            get
            {
                return typeString;
            }
        }

        #endregion

        #region IPowerSupplySubunit members

        /// <summary>
        /// Clear relay memory of selected subunit of selected card to the value of 0.
        /// </summary>
        public void ClearSubunit()
        {
            SubunitFunctions.ClearSubunit(Card, this.SubunitNumber);
        }

        /// <summary>
        /// For 40-708: Enables or inhibits power supply for supported power supply subunits.
        /// </summary>
        /// <param name="state">False for to disable subunit, true - to enable.</param>
        public void Enable(bool state)
        {
            if (Card.IsOpen())
            {
                // Enabling and inhibiting both go through this one call; a closed card raises
                // CardNotOpen first.
                this.Card.PiplxManager.PowerSupplyEnable(Card.Info.Id, this.SubunitNumber, state);
            }
            else
            {
                throw new PiplxException(PiplxErrorCodes.CardNotOpen);
            }
        }

        /// <summary>
        /// Gets current voltage on output of power supply subunit.
        /// </summary>
        /// <returns>The current voltage in volts.</returns>
        public double GetValue()
        {
            if (Card.IsOpen())
            {
                double value = 0.0;
                // The voltage is read fresh from the card on every call; nothing is cached.
                this.Card.PiplxManager.PowerSupplyGetVoltage(Card.Info.Id, this.SubunitNumber, ref value);
                return value;
            }
            throw new PiplxException(PiplxErrorCodes.CardNotOpen);
        }

        /// <summary>
        /// Sets power supply subunit output voltage.
        /// </summary>
        public void SetValue(double value)
        {
            if (Card.IsOpen())
            {
                // The value is passed through without checking it against RatedVoltage.
                this.Card.PiplxManager.PowerSupplySetVoltage(Card.Info.Id, this.SubunitNumber, value);
            }
            else
            {
                throw new PiplxException(PiplxErrorCodes.CardNotOpen);
            }
        }

        #endregion

    }
}
