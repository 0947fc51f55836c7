using System;
using System.Collections.Generic;
using System.Linq;
using TVAMS.PresentationServices.Forms;

namespace DataTranslationServices
{
    public static class DTUtil
    {
        /// <summary>
        /// The column an enum member names, bracketed as the DT classes' field constants are:
        /// ContractTypeColumns.Code gives "[Code]".
        /// </summary>
        public static string GetEnumName(Type enumType, object value)
        {
            return "[" + Enum.GetName(enumType, value) + "]";
        }

        // The SQL of the DT classes that pass every value as an @parameter. A field is a bracketed
        // column constant such as "[Code]"; its parameter is "@Code"; fields[0] is the key (ID).

        public static string ParamName(string field)
        {
            return "@" + field.Trim('[', ']');
        }

        /// <summary>INSERT INTO table (f0, f1, …) VALUES (@f0, @f1, …).</summary>
        public static string InsertSql(string table, string[] fields)
        {
            return " INSERT INTO " + table + " (" + string.Join(", ", fields) + ")" +
                   " VALUES (" + string.Join(", ", fields.Select(ParamName)) + ")";
        }

        /// <summary>UPDATE table SET f1 = @f1, … WHERE f0 = @f0.</summary>
        public static string UpdateSql(string table, string[] fields)
        {
            return " UPDATE " + table +
                   " SET " + string.Join(", ", fields.Skip(1).Select(f => f + " = " + ParamName(f))) +
                   " WHERE " + fields[0] + " = " + ParamName(fields[0]);
        }

        /// <summary>The parameters of a row laid out as fields, each typed by paramField.</summary>
        public static Dictionary<string, object> RowParams(string[] fields, string[] data, Func<string, string, object> paramField)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            for (int i = 0; i < fields.Length; i++)
                parameters.Add(ParamName(fields[i]), paramField(fields[i], data[i]));
            return parameters;
        }

        /// <summary>
        /// " WHERE f = @w0 AND …", one equality per filter with a value whose Name is one of the
        /// fields (other filters are skipped), or "" when none is left; adds the parameters.
        /// </summary>
        public static string FilterWhere(IList<SearchFilter> filters, string[] fields, Func<string, string, object> paramField,
            IDictionary<string, object> parameters)
        {
            List<string> conditions = new List<string>();
            foreach (SearchFilter filter in filters)
            {
                string field = "[" + filter.Name + "]";
                if (string.IsNullOrEmpty(filter.DefaultValue) || Array.IndexOf(fields, field) < 0)
                    continue;
                string name = "@w" + conditions.Count;
                conditions.Add(field + " = " + name);
                parameters.Add(name, paramField(field, filter.DefaultValue));
            }
            return conditions.Count == 0 ? "" : " WHERE " + string.Join(" AND ", conditions);
        }
    }
}
