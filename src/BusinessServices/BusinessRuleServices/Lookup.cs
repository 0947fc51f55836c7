using System;
using System.Collections.Generic;
using DataAccessServices;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>
    /// The rows a lookup list offers: ID, Code and a name column of one table.
    /// </summary>
    public static class Lookup
    {
        /// <summary>
        /// Rows (ID, Code, name) of the table whose code or name contains text (every row when it is
        /// empty), only those of the parent when parentColumn and parentID are given; by code.
        /// The table and column names are the program's own constants, never a user's text.
        /// </summary>
        public static string[][] Search(string table, string nameColumn, string parentColumn, Guid parentID, string text)
        {
            string sql = "SELECT ID, Code, " + nameColumn + " FROM " + table +
                " WHERE (Code LIKE @Text OR " + nameColumn + " LIKE @Text)";
            Dictionary<string, object> parameters = new Dictionary<string, object> { { "@Text", "%" + (text ?? "") + "%" } };
            if (parentColumn != null && parentID != Guid.Empty)
            {
                sql += " AND " + parentColumn + " = @ParentID";
                parameters.Add("@ParentID", parentID);
            }
            string[][] rows;
            DBAccess.CreateInstance().DARetrieve(sql + " ORDER BY Code", out rows, parameters);
            return rows;
        }

        /// <summary>A LIKE pattern (escape character \) for the values that contain text.</summary>
        internal static string ContainsPattern(string text)
        {
            return "%" + text.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_").Replace("[", "\\[") + "%";
        }
    }
}
