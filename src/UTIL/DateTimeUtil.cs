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

        /// <summary>The earliest date the reports take (the first day of 1900).</summary>
        public static DateTime MinDate = new DateTime(1900, 1, 1);

        /// <summary>The grid's date format.</summary>
        public static string VietnameseFormatString = "dd/MM/yyyy";

        /// <summary>A date as SQL text takes it whatever the culture: yyyy-MM-ddTHH:mm:ss.</summary>
        public static string StandardizeDateTime(DateTime date)
        {
            return date.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The first day of the quarter (1–4) of the year.</summary>
        public static DateTime GetStartDateQuy(int quarter, int year)
        {
            return new DateTime(year, quarter * 3 - 2, 1);
        }

        /// <summary>The last day of the quarter (1–4) of the year.</summary>
        public static DateTime GetEndDateQuy(int quarter, int year)
        {
            return GetStartDateQuy(quarter, year).AddMonths(3).AddDays(-1);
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
