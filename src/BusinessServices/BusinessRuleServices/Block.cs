/*
 * Reads single time blocks by ID or by code. Both lookups share the SELECT column list and the
 * private Get, which runs the query and maps the first row to a BlockDTO. Get returns null when no
 * row comes back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DataAccessServices;
using DataTranslationServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>Time blocks of the broadcast day.</summary>
    public static class Block
    {
        /// <summary>
        /// Column list shared by both lookups; Get reads the columns by these names.
        /// </summary>
        private const string SELECT = "SELECT ID, Code, Name, StartTime, EndTime FROM Block";

        /// <summary>
        /// The block of that ID, or null.
        /// </summary>
        public static BlockDTO GetBlockByID(Guid id)
        {
            return Get(SELECT + " WHERE ID = @ID", new Dictionary<string, object> { { "@ID", id } });
        }

        /// <summary>
        /// The block of that code (case-insensitive), or null.
        /// </summary>
        public static BlockDTO GetBlockByCode(string code)
        {
            // A null or empty code returns null without a query.
            if (string.IsNullOrEmpty(code))
                return null;
            return Get(SELECT + " WHERE Code = @Code", new Dictionary<string, object> { { "@Code", code } });
        }

        private static BlockDTO Get(string sql, IDictionary<string, object> parameters)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(sql, out ds, parameters);
            // No match gives null; when several rows come back, only the first is used.
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            DataRow row = ds.Tables[0].Rows[0];
            // ID is cast directly and must be non-null; the times go through
            // DBToVarConverter.ToDateTime, and a NULL Code or Name becomes null.
            return new BlockDTO
            {
                ID = (Guid)row["ID"],
                Code = row["Code"] as string,
                Name = row["Name"] as string,
                StartTime = DBToVarConverter.ToDateTime(row["StartTime"]),
                EndTime = DBToVarConverter.ToDateTime(row["EndTime"])
            };
        }
    }
}
