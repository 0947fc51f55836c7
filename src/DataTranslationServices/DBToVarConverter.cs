using System;

namespace DataTranslationServices
{
    /// <summary>
    /// Typed values from database cells: the strings of DARetrieve rows (written with the current
    /// culture) or the values of DataRows. An empty cell gives the type's default.
    /// </summary>
    public static class DBToVarConverter
    {
        private static bool IsEmpty(object value)
        {
            return value == null || value is DBNull || (value is string && ((string)value).Length == 0);
        }

        public static string ToString(object value)
        {
            return IsEmpty(value) ? "" : Convert.ToString(value);
        }

        public static DateTime ToDateTime(object value)
        {
            return IsEmpty(value) ? DateTime.MinValue : Convert.ToDateTime(value);
        }

        public static Guid ToGuid(object value)
        {
            return IsEmpty(value) ? Guid.Empty : (value is Guid ? (Guid)value : new Guid(value.ToString()));
        }

        /// <summary>Accepts "True"/"False" and "1"/"0" (bit columns are 0/1 numbers).</summary>
        public static bool ToBoolean(object value)
        {
            if (IsEmpty(value))
                return false;
            string text = value.ToString().Trim();
            bool result;
            return bool.TryParse(text, out result) ? result : Convert.ToDecimal(text) != 0;
        }

        public static int ToInt32(object value)
        {
            return IsEmpty(value) ? 0 : Convert.ToInt32(value);
        }

        public static decimal ToDecimal(object value)
        {
            return IsEmpty(value) ? 0 : Convert.ToDecimal(value);
        }

        /// <summary>A char(n) cell such as Spot.Position, without the padding.</summary>
        public static string ToAnsiStringFixedLength(object value)
        {
            return ToString(value).TrimEnd();
        }
    }
}
