/*
 * Reads customer groups by ID or by code, using one SELECT column list and the private Get. Get
 * maps the first returned row to a CustomerGroupDTO and gives null when no row comes back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataAccessServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>Parent customers (khách hàng cha).</summary>
    public static class CustomerGroup
    {
        private const string SELECT = "SELECT ID, Code, Name FROM CustomerGroup";

        /// <summary>The group of that ID, or null.</summary>
        public static CustomerGroupDTO GetCustomerGroupByID(Guid id)
        {
            return Get(SELECT + " WHERE ID = @ID", new Dictionary<string, object> { { "@ID", id } });
        }

        /// <summary>The group of that code (case-insensitive), or null.</summary>
        public static CustomerGroupDTO GetCustomerGroupByCode(string code)
        {
            // A null or empty code returns null without touching the database.
            if (string.IsNullOrEmpty(code))
                return null;
            return Get(SELECT + " WHERE Code = @Code", new Dictionary<string, object> { { "@Code", code } });
        }

        private static CustomerGroupDTO Get(string sql, IDictionary<string, object> parameters)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(sql, out ds, parameters);
            // FirstOrDefault keeps only the first row; ID is cast directly and must be non-null,
            // while a NULL Code or Name becomes null.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(row => new CustomerGroupDTO
            {
                ID = (Guid)row["ID"],
                Code = row["Code"] as string,
                Name = row["Name"] as string
            }).FirstOrDefault();
        }
    }
}
