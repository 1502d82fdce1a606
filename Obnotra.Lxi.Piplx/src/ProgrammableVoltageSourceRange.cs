/*
 * Reads the per-range voltage-source parameters from the card through attribute calls and groups
 * them by range. ProgrammableVoltageSourceRangeInfo is bound to one subunit and one range, and
 * each property read maps that range to an attribute code, queries the card, and rounds the
 * result. No value is cached, so every read is a new card call and reflects the card's current
 * state. ProgrammableVoltageSourceRanges builds one info object per range when created and hands
 * those same objects out through its properties and its indexer.
 */
using System;
using Obnotra.Lxi.Piplx.Interop;
using Obnotra.Lxi.Piplx.Properties;
using AttributeCode = Obnotra.Pilpxi.Interop.GetAttributeCodes;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// The ProgrammableVoltageSourceRangeInfo class represents range informational block for
    /// high, low and medium ranges in ProgrammableVoltageSource subunit.
    /// </summary>
    public class ProgrammableVoltageSourceRangeInfo
    {
        /// <summary>
        /// Initializes ProgrammableVoltageSourceRangeInfo object
        /// </summary>
        /// <param name="subunit">Owner subunit.</param>
        /// <param name="rangeType">Type of range described.</param>
        public ProgrammableVoltageSourceRangeInfo(ProgrammableVoltageSource subunit, ProgrammableVoltageSourceRange rangeType)
        {
            // Only the range and owner are stored here; no card call is made until a property is
            // read, so a closed or absent card shows up later as a failure from the manager call,
            // not here.
            this.Type  = rangeType;
            this.Subunit = subunit;
        }

        /// <summary>
        /// Maximum for the range in Type: High, Low and Medium each map to their own attribute
        /// code, and the value is fetched from the card on every get.
        /// </summary>
        public double Maximum
        {
            get
            {
                double value = 0;
                // Each non-throwing case assigns a real code, so this default is only a
                // placeholder that satisfies definite assignment and is never sent to the card.
                AttributeCode attribCode = default(AttributeCode);
                switch (this.Type)
                {
                    case ProgrammableVoltageSourceRange.High:
                        attribCode = AttributeCode.HighRangeMaximum;
                        break;
                    case ProgrammableVoltageSourceRange.Low:
                        attribCode = AttributeCode.LowRangeMaximum;
                        break;
                    case ProgrammableVoltageSourceRange.Medium:
                        attribCode = AttributeCode.MediumRangeMaximum;
                        break;
                    default:
                        // A Type outside the three known ranges, such as an integer cast to the
                        // enum, throws here before any card call is made.
                        throw new PiplxException(Obnotra.Lxi.Piplx.Properties.Resources.ResErrorInvalidRange);
                }

                // The size argument of sizeof(double), 8 bytes, tells the native call how much to
                // write into value. The true flag matches the output side used by the owning
                // subunit.
                this.Subunit.Card.PiplxManager.GetAttribute(
                   Subunit.Card.Info.Id, Subunit.SubunitNumber, true, attribCode, ref value, sizeof(double));

                // Example: with the default of 8, a raw 3.999999999 becomes
                // Math.Round(3.999999999, 8) = 4.0. Math.Round accepts only 0 to 15 digits, so any
                // RoundToDecimals other than -1 outside that span makes this getter throw.
                if (RoundToDecimals != -1)
                    return Math.Round(value, RoundToDecimals);
                return value;
            }
        }

        /// <summary>
        /// Uses the same range-to-code mapping and rounding as Maximum, but reads the range's
        /// maximum-deviation attribute.
        /// </summary>
        public double MaximumDeviation
        {
            get
            {
                double value = 0;
                AttributeCode attribCode = default(AttributeCode);
                switch (this.Type)
                {
                    case ProgrammableVoltageSourceRange.High:
                        attribCode = AttributeCode.HighRangeMaximumDeviation;
                        break;
                    case ProgrammableVoltageSourceRange.Low:
                        attribCode = AttributeCode.LowRangeMaximumDeviation;
                        break;
                    case ProgrammableVoltageSourceRange.Medium:
                        attribCode = AttributeCode.MediumRangeMaximumDeviation;
                        break;
                    default:
                        throw new PiplxException(Obnotra.Lxi.Piplx.Properties.Resources.ResErrorInvalidRange);
                }

                this.Subunit.Card.PiplxManager.GetAttribute(
                   Subunit.Card.Info.Id, Subunit.SubunitNumber, true, attribCode, ref value, sizeof(double));

                if (RoundToDecimals != -1)
                    return Math.Round(value, RoundToDecimals);

                return value;
            }
        }

        /// <summary>
        /// This is a per-range parameter read through the MediumRangeMedium, LowRangeMedium and
        /// HighRangeMedium codes, not the Medium range itself. Type still decides which range is
        /// queried.
        /// </summary>
        public double Medium
        {
            get
            {
                double value = 0;
                AttributeCode attribCode = default(AttributeCode);
                switch (this.Type)
                {
                    case ProgrammableVoltageSourceRange.High:
                        attribCode = AttributeCode.HighRangeMedium;
                        break;
                    case ProgrammableVoltageSourceRange.Low:
                        attribCode = AttributeCode.LowRangeMedium;
                        break;
                    case ProgrammableVoltageSourceRange.Medium:
                        attribCode = AttributeCode.MediumRangeMedium;
                        break;
                    default:
                        throw new PiplxException(Obnotra.Lxi.Piplx.Properties.Resources.ResErrorInvalidRange);
                }

                this.Subunit.Card.PiplxManager.GetAttribute(
                   Subunit.Card.Info.Id, Subunit.SubunitNumber, true, attribCode, ref value, sizeof(double));

                if (RoundToDecimals != -1)
                    return Math.Round(value, RoundToDecimals);

                return value;
            }
        }

        /// <summary>
        /// Same mapping and rounding steps as the other getters, reading the range's minimum
        /// attribute.
        /// </summary>
        public double Minimum
        {
            get
            {
                double value = 0;
                AttributeCode attribCode = default(AttributeCode);
                switch (this.Type)
                {
                    case ProgrammableVoltageSourceRange.High:
                        attribCode = AttributeCode.HighRangeMinimum;
                        break;
                    case ProgrammableVoltageSourceRange.Low:
                        attribCode = AttributeCode.LowRangeMinimum;
                        break;
                    case ProgrammableVoltageSourceRange.Medium:
                        attribCode = AttributeCode.MediumRangeMinimum;
                        break;
                    default:
                        throw new PiplxException(Obnotra.Lxi.Piplx.Properties.Resources.ResErrorInvalidRange);
                }

                this.Subunit.Card.PiplxManager.GetAttribute(
                   Subunit.Card.Info.Id, Subunit.SubunitNumber, true, attribCode,
                   ref value, sizeof(double));

                if (RoundToDecimals != -1)
                    return Math.Round(value, RoundToDecimals);

                return value;
            }
        }

        /// <summary>
        /// PrecisionDelta for the selected range. The default rounding to 8 decimals also applies
        /// to this small value, so a raw 0.000000004 is returned as 0.
        /// </summary>
        public double PrecisionDelta
        {
            get
            {
                double value = 0;
                AttributeCode attribCode = default(AttributeCode);
                switch (this.Type)
                {
                    case ProgrammableVoltageSourceRange.High:
                        attribCode = AttributeCode.HighRangePrecisionDelta;
                        break;
                    case ProgrammableVoltageSourceRange.Low:
                        attribCode = AttributeCode.LowRangePrecisionDelta;
                        break;
                    case ProgrammableVoltageSourceRange.Medium:
                        attribCode = AttributeCode.MediumRangePrecisionDelta;
                        break;
                    default:
                        throw new PiplxException(Obnotra.Lxi.Piplx.Properties.Resources.ResErrorInvalidRange);
                }

                this.Subunit.Card.PiplxManager.GetAttribute(
                   Subunit.Card.Info.Id, Subunit.SubunitNumber, true,
                   attribCode, ref value, sizeof(double));

                if (RoundToDecimals != -1)
                    return Math.Round(value, RoundToDecimals);
                return value;
            }
        }

        /// <summary>
        /// Percentage precision for the selected range, fetched and rounded like the other
        /// parameters.
        /// </summary>
        public double PrecisionPercentage
        {
            get
            {
                double value = 0;
                AttributeCode attribCode = default(AttributeCode);
                switch (this.Type)
                {
                    case ProgrammableVoltageSourceRange.High:
                        attribCode = AttributeCode.HighRangePrecisionPercentage;
                        break;
                    case ProgrammableVoltageSourceRange.Low:
                        attribCode = AttributeCode.LowRangePrecisionPercentage;
                        break;
                    case ProgrammableVoltageSourceRange.Medium:
                        attribCode = AttributeCode.MediumRangePrecisionPercentage;
                        break;
                    default:
                        throw new PiplxException(Obnotra.Lxi.Piplx.Properties.Resources.ResErrorInvalidRange);
                }

                this.Subunit.Card.PiplxManager.GetAttribute(
                   Subunit.Card.Info.Id, Subunit.SubunitNumber, true,
                   attribCode, ref value, sizeof(double));

                if (RoundToDecimals != -1)
                    return Math.Round(value, RoundToDecimals);
                return value;
            }
        }

        /// <summary>
        /// Gets the type of range.
        /// </summary>
        public ProgrammableVoltageSourceRange Type
        {
            get;
            // Because the setter is internal, code inside the library can retarget this object.
            // Every later property read then queries the new range's attributes.
            internal set;
        }

        /// <summary>
        /// Gets or sets number of decimals to round range parameters to.
        /// </summary>
        /// <remarks>
        /// Default value is 8. Set it to -1 to turn rounding off.
        /// </remarks>
        public int RoundToDecimals
        {
            // The initializer gives each instance 8 decimals. The value is per instance and shared
            // by all six parameter getters on it.
            get;
            set;
        } = 8;

        /// <summary>
        /// Supplies the card manager, card Id and subunit number that address every attribute read
        /// above.
        /// </summary>
        protected ProgrammableVoltageSource Subunit
        {
            get;
            set;
        }
    }


    /// <summary>
    /// The RangesBlock class represents ranges informational block for
    /// high, low and medium ranges in ProgrammableVoltageSource subunit.
    /// </summary>
    public class ProgrammableVoltageSourceRanges
    {
        /// <summary>
        /// Initializes Ranges object.
        /// </summary>
        /// <param name="subunit">Owner subunit.</param>
        public ProgrammableVoltageSourceRanges(ProgrammableVoltageSource subunit)
        {
            // This is created once in the ProgrammableVoltageSource constructor, so one subunit
            // keeps a single set of three info objects for its lifetime.
            this.Subunit = subunit;
            // Each info object starts with RoundToDecimals at 8. Changing it on High leaves Low
            // and Medium unchanged.
            this.High = new ProgrammableVoltageSourceRangeInfo(subunit, ProgrammableVoltageSourceRange.High);
            this.Low = new ProgrammableVoltageSourceRangeInfo(subunit, ProgrammableVoltageSourceRange.Low);
            this.Medium = new ProgrammableVoltageSourceRangeInfo(subunit, ProgrammableVoltageSourceRange.Medium);
        }

        #region Properties

        /// <summary>
        /// Gets high range info.
        /// </summary>
        public ProgrammableVoltageSourceRangeInfo High
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets low range info.
        /// </summary>
        public ProgrammableVoltageSourceRangeInfo Low
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets medium range info.
        /// </summary>
        public ProgrammableVoltageSourceRangeInfo Medium
        {
            get;
            internal set;
        }

        protected ProgrammableVoltageSource Subunit
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Gets range info for the specified range.
        /// </summary>
        /// <param name="range">Range to get info for.</param>
        public ProgrammableVoltageSourceRangeInfo this[ProgrammableVoltageSourceRange range]
        {
            get
            {
                // Returns the very instances held by High, Low and Medium, so rounding set through
                // the indexer is seen through the properties too. An unknown range yields null
                // here, whereas the info getters throw for one.
                switch (range)
                {
                    case ProgrammableVoltageSourceRange.High:
                        return High;
                    case ProgrammableVoltageSourceRange.Low:
                        return Low;
                    case ProgrammableVoltageSourceRange.Medium:
                        return Medium;
                    default:
                        return null;
                }
            }
        }

    }
}
