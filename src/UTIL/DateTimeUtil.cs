using System;

namespace TVAMS.UTIL
{
    public static class DateTimeUtil
    {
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
