/*
 * Reads contracts by ID, by code or by customer, using the same column list in SELECT. Each row is
 * mapped to a ContractDTO through FromRow. The single lookups return null when nothing matches,
 * and the customer lookup returns a list that is empty when the customer has no contracts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataAccessServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    public static class Contract
    {
        private const string SELECT = "SELECT ID, Code, CustomerID, EmployeeID FROM Contract";

        /// <summary>
        /// The contract of that ID, or null.
        /// </summary>
        public static ContractDTO GetContractByID(Guid id)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(SELECT + " WHERE ID = @ID",
                out ds, new Dictionary<string, object> { { "@ID", id } });
            // No match gives null; only the first row is mapped.
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            return FromRow(ds.Tables[0].Rows[0]);
        }

        /// <summary>
        /// The contract of that code, or null.
        /// </summary>
        public static ContractDTO GetContractByCode(string code)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(SELECT + " WHERE Code = @Code",
                out ds, new Dictionary<string, object> { { "@Code", code } });
            // FirstOrDefault gives the same result as the ID lookup: null when empty, otherwise
            // the first row.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(FromRow).FirstOrDefault();
        }

        /// <summary>
        /// The customer's contracts, ordered by code.
        /// </summary>
        public static IList<ContractDTO> GetContractByCus(Guid customerID)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(SELECT + " WHERE CustomerID = @CustomerID ORDER BY Code",
                out ds, new Dictionary<string, object> { { "@CustomerID", customerID } });
            // Each row is mapped and the list is materialized before the DataSet goes out of
            // scope.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(FromRow).ToList();
        }

        private static ContractDTO FromRow(DataRow row)
        {
            // A NULL CustomerID or EmployeeID becomes Guid.Empty, so callers see the same value as
            // for an empty GUID; ID is cast directly and must be non-null.
            return new ContractDTO
            {
                ID = (Guid)row["ID"],
                Code = row["Code"] as string,
                CustomerID = row["CustomerID"] as Guid? ?? Guid.Empty,
                EmployeeID = row["EmployeeID"] as Guid? ?? Guid.Empty
            };
        }
    }
}
