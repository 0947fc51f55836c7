using System;

namespace TVAMS.UTIL
{
    public static class DateTimeUtil
    {
        /// <summary>The date that time-of-day values (block and schedule times) are kept on.</summary>
        public static DateTime FixedDate = new DateTime(1900, 1, 1);

        /// <summary>The first day of the date's month.</summary>
        public static DateTime GetFirstDateOfMonth(DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        /// <summary>The last day of the date's month.</summary>
        public static DateTime GetLastDateOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
        }

        /// <summary>
        /// True when value lies between from and to, both ends included; with dateOnly the times
        /// of day are left out of the comparison.
        /// </summary>
        public static bool InRange(DateTime from, DateTime to, DateTime value, bool dateOnly)
        {
            if (dateOnly)
            {
                from = from.Date;
                to = to.Date;
                value = value.Date;
            }
            return from <= value && value <= to;
        }
    }
}
