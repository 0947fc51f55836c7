using System;
using System.Collections.Generic;
using System.Data;
using DataAccessServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    public static class ContractSection
    {
        /// <summary>
        /// The contract section of that ID, or null.
        /// </summary>
        public static ContractSectionDTO GetContractSectionByID(Guid id)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery("SELECT ID, Code, ContractID, EmployeeID FROM ContractSection WHERE ID = @ID",
                out ds, new Dictionary<string, object> { { "@ID", id } });
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            DataRow row = ds.Tables[0].Rows[0];
            return new ContractSectionDTO
            {
                ID = (Guid)row["ID"],
                Code = row["Code"] as string,
                ContractID = (Guid)row["ContractID"],
                EmployeeID = row["EmployeeID"] as Guid? ?? Guid.Empty
            };
        }
    }
}
