using System;
using System.Globalization;

namespace DataAccessServices
{
    /// <summary>
    /// SQL literals for values that the DT classes place in their SQL text, and the typed values of
    /// the @parameters that the newer DT classes pass instead.
    /// </summary>
    public static class DBVar
    {
        public enum Type { DBGuid, DBString, DBInt16, DBInt, DBDateTime, DBDecimal }

        /// <summary>Whether an empty value may be written as NULL.</summary>
        public enum DBNull { NotAble, Able }

        /// <summary>
        /// A string as N'…' with its quotes doubled, a GUID as '…', a number as digits, a date
        /// (read with the current culture, as DateTime.ToString() wrote it) as 'yyyy-MM-ddTHH:mm:ss'.
        /// An empty value is NULL where the column is Able and for every type but strings, which
        /// give N''.
        /// </summary>
        public static string EscByVarType(string value, Type type, DBNull dbNull = DBNull.NotAble)
        {
            object typed = ToParam(value, type, dbNull);
            if (typed is System.DBNull)
                return "NULL";
            if (typed is string)
                return "N'" + ((string)typed).Replace("'", "''") + "'";
            if (typed is Guid)
                return "'" + typed + "'";
            if (typed is DateTime)
                return "'" + ((DateTime)typed).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'";
            return Convert.ToString(typed, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The typed value of an @parameter for what EscByVarType would write as a literal: a Guid, a
        /// number or a date (read with the current culture) or the string; DBNull where it gives NULL.
        /// </summary>
        public static object ToParam(string value, Type type, DBNull dbNull = DBNull.NotAble)
        {
            if (string.IsNullOrEmpty(value) && (dbNull == DBNull.Able || type != Type.DBString))
                return System.DBNull.Value;
            switch (type)
            {
                case Type.DBGuid:
                    return new Guid(value);
                case Type.DBInt16:
                    return short.Parse(value.Trim());
                case Type.DBInt:
                    return int.Parse(value.Trim());
                case Type.DBDecimal:
                    return decimal.Parse(value.Trim(), CultureInfo.CurrentCulture);
                case Type.DBDateTime:
                    return DateTime.Parse(value, CultureInfo.CurrentCulture);
                default:
                    return value ?? "";
            }
        }
    }
}
