using System;
using System.Collections.Generic;
using System.Data;
using DataAccessServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    public static class Contract
    {
        /// <summary>
        /// The contract of that ID, or null.
        /// </summary>
        public static ContractDTO GetContractByID(Guid id)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery("SELECT ID, Code, CustomerID, EmployeeID FROM Contract WHERE ID = @ID",
                out ds, new Dictionary<string, object> { { "@ID", id } });
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            DataRow row = ds.Tables[0].Rows[0];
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
