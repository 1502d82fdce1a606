using System;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// The date of a calibration as the card keeps it: the year, the day of the year and the
    /// interval, in days, until the next calibration is due.
    /// </summary>
    [Serializable]
    public sealed class CalibrationDate
    {
        /// <summary>
        /// Initializes a calibration date from the three values the card reports, in its order.
        /// </summary>
        public CalibrationDate(int year, int day, int interval)
        {
            this.Year = year;
            this.Day = day;
            this.Interval = interval;
        }

        /// <summary>
        /// Gets the year of the calibration.
        /// </summary>
        public int Year { get; private set; }

        /// <summary>
        /// Gets the day of the year of the calibration.
        /// </summary>
        public int Day { get; private set; }

        /// <summary>
        /// Gets the number of days after which the next calibration is due.
        /// </summary>
        public int Interval { get; private set; }
    }
}
