/*
 * Holds a date as separate integer parts and renders it either as a fixed month-day-year string or
 * as a culture-specific long date, showing "-" when there is no value.
 */
using MiteDex.Helper;
using System.Globalization;

namespace MiteDex.Models.InsuredPortal
{
    public class Date
    {
        public int Day { get; set; }
        public int Month { get; set; }
        /// <summary>
        /// Shows "-" only when the three parts sum to zero; otherwise pads the month and day to two
        /// digits and the year to four, joined by hyphens.
        /// </summary>
        public string ToDateString => Day + Month + Year == 0 ? "-" : Month.ToString("D2") + '-' + Day.ToString("D2") + '-' + Year.ToString("D4");
        public int Year { get; set; }

        internal bool HasValue => Day != 0 && Month != 0 && Year != 0;

        private System.DateTime DateTime => new System.DateTime(Year, Month, Day);

        public string ToDateOrdinalString(bool year = false)
        {
            // Uses the "D" long-date pattern of the culture named by UserAppPreference.Language;
            // HasValue guards against zero parts, but other out-of-range parts make the DateTime
            // constructor throw.
            return !HasValue ? "-" : $"{DateTime.ToString("D", CultureInfo.GetCultureInfo(UserAppPreference.Language))}";
        }
    }
}
