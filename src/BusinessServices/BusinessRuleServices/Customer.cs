using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataAccessServices;
using DataTranslationServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    public static class Customer
    {
        /// <summary>
        /// With dif false, the customers that have a contract section the promotion applies to; with
        /// dif true, those that have a contract section it does not apply to yet. Ordered by code.
        /// </summary>
        public static IList<CustomerDTO> GetCustomerListByPromotion(Guid promotionID, bool dif)
        {
            string sections = dif
                ? "SELECT cs.ID FROM ContractSection cs JOIN Contract ct ON ct.ID = cs.ContractID" +
                  " WHERE ct.CustomerID = c.ID AND NOT EXISTS (SELECT ps.ID FROM PromotionSection ps" +
                  " WHERE ps.ContractSectionID = cs.ID AND ps.PromotionID = @PromotionID)"
                : "SELECT cs.ID FROM ContractSection cs JOIN Contract ct ON ct.ID = cs.ContractID" +
                  " JOIN PromotionSection ps ON ps.ContractSectionID = cs.ID" +
                  " WHERE ct.CustomerID = c.ID AND ps.PromotionID = @PromotionID";
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(
                "SELECT c.ID, c.CustomerGroupID, c.Code, c.Name, c.Phone, c.PrintedName, c.TaxCode, c.Fax, c.Description," +
                " c.Address, c.ERPCode, c.Status, c.Kind FROM Customer c WHERE EXISTS (" + sections + ") ORDER BY c.Code",
                out ds, new Dictionary<string, object> { { "@PromotionID", promotionID } });
            return ds.Tables[0].Rows.Cast<DataRow>().Select(FromRow).ToList();
        }

        /// <summary>
        /// The customer who signed the contract of that code, or null.
        /// </summary>
        public static CustomerDTO GetCustomerByContractCode(string contractCode)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(
                "SELECT c.ID, c.CustomerGroupID, c.Code, c.Name, c.Phone, c.PrintedName, c.TaxCode, c.Fax, c.Description," +
                " c.Address, c.ERPCode, c.Status, c.Kind FROM Customer c JOIN Contract ct ON ct.CustomerID = c.ID WHERE ct.Code = @Code",
                out ds, new Dictionary<string, object> { { "@Code", contractCode } });
            return ds.Tables[0].Rows.Cast<DataRow>().Select(FromRow).FirstOrDefault();
        }

        private static CustomerDTO FromRow(DataRow row)
        {
            return new CustomerDTO
            {
                ID = (Guid)row["ID"],
                CustomerGroupID = row["CustomerGroupID"] as Guid? ?? Guid.Empty,
                Code = row["Code"] as string,
                Name = row["Name"] as string,
                Phone = row["Phone"] as string,
                PrintedName = row["PrintedName"] as string,
                TaxCode = row["TaxCode"] as string,
                Fax = row["Fax"] as string,
                Description = row["Description"] as string,
                Address = row["Address"] as string,
                ERPCode = row["ERPCode"] as string,
                Status = (short)DBToVarConverter.ToInt32(row["Status"]),
                Kind = (short)DBToVarConverter.ToInt32(row["Kind"])
            };
        }
    }
}
