/*
 * Writes and reads the audit trail. Insert gives the DTO an ID if it lacks one and writes one row,
 * binding every field as a parameter. Search joins each audit row to its user and can filter with
 * a LIKE pattern from Lookup.ContainsPattern. It then maps the rows back to AuditDTO objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataAccessServices;
using DataTranslationServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    public static class Audit
    {
        /// <summary>
        /// Writes one row of the audit trail; a new ID is given when the DTO has none.
        /// </summary>
        public static bool Insert(AuditDTO audit)
        {
            // The new ID is written back into the caller's DTO, so after the call audit.ID holds
            // the key of the stored row.
            if (audit.ID == Guid.Empty)
                audit.ID = Guid.NewGuid();
            // True when the insert affected a row.
            return DBAccess.CreateInstance().DAQuery(
                "INSERT INTO Audit (ID, UserID, ResourceID, ObjectID, [Time], AccessedObject, Description, Action) " +
                "VALUES (@ID, @UserID, @ResourceID, @ObjectID, @Time, @AccessedObject, @Description, @Action)",
                new Dictionary<string, object>
                {
                    { "@ID", audit.ID }, { "@UserID", audit.UserID }, { "@ResourceID", audit.ResourceID },
                    { "@ObjectID", audit.ObjectID }, { "@Time", audit.Time }, { "@AccessedObject", audit.AccessedObject },
                    { "@Description", audit.Description }, { "@Action", audit.Action }
                });
        }

        /// <summary>
        /// The audit trail, newest first, with each row's user name: every row when text is empty,
        /// else those whose user name, accessed object or description contains it (case-insensitive).
        /// </summary>
        public static IList<AuditDTO> Search(string text)
        {
            string sql = "SELECT a.ID, a.UserID, a.ResourceID, a.ObjectID, a.[Time], a.AccessedObject, a.Description, a.Action, u.UserName" +
                " FROM Audit a LEFT JOIN AppUser u ON u.ID = a.UserID";
            // When there is no text, this stays null and the query runs with no WHERE clause and
            // no parameters.
            Dictionary<string, object> parameters = null;
            if (!string.IsNullOrEmpty(text))
            {
                // One @Text parameter serves all three LIKE tests; ESCAPE '\' makes a backslash in
                // the pattern mark the next character as literal.
                sql += @" WHERE u.UserName LIKE @Text ESCAPE '\' OR a.AccessedObject LIKE @Text ESCAPE '\' OR a.Description LIKE @Text ESCAPE '\'";
                parameters = new Dictionary<string, object> { { "@Text", Lookup.ContainsPattern(text) } };
            }
            DataSet ds;
            // ORDER BY is appended after the optional WHERE, so it always ends the statement.
            DBAccess.CreateInstance().ExecuteQuery(sql + " ORDER BY a.[Time] DESC", out ds, parameters);
            // ID is cast directly, so it must be non-null, while the text columns use as string
            // and become null for NULL. Action is read as an int and then narrowed to short.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(row => new AuditDTO
            {
                ID = (Guid)row["ID"],
                UserID = DBToVarConverter.ToGuid(row["UserID"]),
                ResourceID = DBToVarConverter.ToGuid(row["ResourceID"]),
                ObjectID = DBToVarConverter.ToGuid(row["ObjectID"]),
                Time = DBToVarConverter.ToDateTime(row["Time"]),
                AccessedObject = row["AccessedObject"] as string,
                Description = row["Description"] as string,
                Action = (short)DBToVarConverter.ToInt32(row["Action"]),
                UserName = row["UserName"] as string
            }).ToList();
        }
    }
}
