/*
 * Controls a programmable voltage source subunit of a card by passing the card and subunit number
 * to SubunitFunctions, or the card's Info.Id and subunit number to its PiplxManager for
 * calibration data. The calibration methods check that the card is open first and throw
 * PiplxException otherwise. A second class counts these subunits among the card's output subunits
 * and reads or writes all their enable flags at once as one bit pattern through subunit number 0.
 */
using System;
using Obnotra.Pilpxi.Interop;

namespace Obnotra.Lxi.Piplx
{
    [Serializable]
    public sealed class ProgrammableVoltageSourceSubunit : Subunit
    {
        /// <summary>
        /// Set once by the constructor and used only as the size argument passed to ViewSubunit.
        /// </summary>
        private int bitsCount;

        internal ProgrammableVoltageSourceSubunit(PiplxCard card, int subunitNumber, int bitsCount) : base(card, subunitNumber, SubunitType.ProgrammableVoltageSource, true)
        {
            this.bitsCount = bitsCount;
        }

        public bool Enabled
        {
            // Any nonzero value from the card reads as enabled, not just 1.
            get { return SubunitFunctions.VsourceGetEnable(this.Card, this.SubunitNumber) == 0 ? false : true; }
            // True is sent as 1 and false as 0.
            set { SubunitFunctions.VsourceSetEnable(this.Card, this.SubunitNumber, value ? 1 : 0); }
        }

        public void SetVoltage(double voltage)
        {
            SubunitFunctions.VsourceSetVoltage(this.Card, this.SubunitNumber, voltage);
        }

        public void SetRange(double range)
        {
            SubunitFunctions.VsourceSetRange(this.Card, this.SubunitNumber, range);
        }

        public double GetVoltage()
        {
            return SubunitFunctions.VsourceGetVoltage(this.Card, this.SubunitNumber);
        }

        public double GetRange()
        {
            return SubunitFunctions.VsourceGetRange(this.Card, this.SubunitNumber);
        }

        public void ClearSubunit()
        {
            SubunitFunctions.ClearSubunit(this.Card, this.SubunitNumber);
        }

        public int[] ViewSubunit()
        {
            return SubunitFunctions.ViewSubunit(this.Card, this.SubunitNumber, this.IsOutput, bitsCount);
        }

        public void WriteSubunit(Int32[] data)
        {
            SubunitFunctions.WriteSubunit(this.Card, this.SubunitNumber, data);
        }

        public CalibrationDate ReadCalibrationDate(CalibrationStore store)
        {
            // The three parts start at zero because ref arguments must be assigned before the
            // call.
            int day, month, year;
            day = 0;
            month = 0;
            year = 0;
            CalibrationDate date = null;

            // The date is built only after the manager has filled in day, month and year, so a
            // closed card throws rather than returning null.
            if (this.Card.IsOpen())
            {
                this.Card.PiplxManager.ReadCalibrationDate(this.Card.Info.Id, this.SubunitNumber, (int)store, ref day, ref month, ref year);
                date = new CalibrationDate(day, month, year);
            }
            else
                throw new PiplxException(1000);

            return date;
        }

        public void WriteCalibrationDate(CalibrationStore store, int interval)
        {
            if (this.Card.IsOpen())
                this.Card.PiplxManager.WriteCalibrationDate(this.Card.Info.Id, this.SubunitNumber, (int)store, interval);
            else
                throw new PiplxException(1000);
        }

        public double[] ReadFloatingPointCalibration(CalibrationStore store, int offset, int numValues)
        {
            if (this.Card.IsOpen())
            {
                // The caller's numValues sets the buffer size, and offset is passed through to say
                // where reading starts.
                double[] values = new double[numValues];
                this.Card.PiplxManager.ReadFloatingPointCalibration(this.Card.Info.Id, this.SubunitNumber, (int)store, offset, ref values);
                return values;
            }
            else
                throw new PiplxException(1000);
        }

        public void WriteFloatingPointCalibration(CalibrationStore store, int offset, Double[] data)
        {
            if (this.Card.IsOpen())
                this.Card.PiplxManager.WriteFloatingPointCalibration(this.Card.Info.Id, this.SubunitNumber, (int)store, offset, data);
            else
                throw new PiplxException(1000);
        }
    }

    [Serializable]
    public sealed class ProgrammableVoltageSourceExtension
    {
        private PiplxCard card;
        /// <summary>
        /// Fixed at construction, this bounds both pattern loops, so subunits added later are not
        /// covered.
        /// </summary>
        private int channels;

        internal ProgrammableVoltageSourceExtension(PiplxCard card)
        {
            this.card = card;

            // Only output subunits are checked, so a voltage source listed elsewhere is not
            // counted.
            foreach (Subunit subunit in card.OutputSubunits)
            {
                if (subunit is ProgrammableVoltageSourceSubunit)
                    channels++;
            }
        }

        public void SetEnable(bool[] pattern)
        {
            int patternValue = 0;

            // Channel n sets bit n; for pattern {true, false, true} the value is 1 + 4 = 5. The
            // array must hold at least channels entries or indexing throws.
            for (int channel = 0; channel < channels; channel++)
                patternValue += pattern[channel] ? (int)Math.Pow(2, channel) : 0;

            // Subunit 0 is passed because the pattern covers every channel at once.
            SubunitFunctions.VsourceSetEnable(this.card, 0, patternValue);
        }

        public bool[] GetEnable()
        {
            uint patternValue = SubunitFunctions.VsourceGetEnable(this.card, 0);
            bool[] pattern = new bool[channels];

            for (int channel = 0; channel < channels; channel++)
            {
                // Each channel tests its own bit, so 5 with three channels gives {true, false,
                // true}; bits at or above channels are ignored.
                pattern[channel] = (patternValue & (uint)Math.Pow(2, channel)) == 0 ? false : true;
            }

            return pattern;
        }
    }
    public enum PXIAccessType
    {
        None = 0,
        Pipx40Access = 1,
        PilpxiAccess = 2
    }
}
