/*
 * Reads contract sections by ID, by code, by contract, or by promotion through the
 * PromotionSection link table. Every query goes through GetList, which binds its single value as
 * @ID whatever column it filters. GetList maps the rows through FromRow. The single-section
 * lookups take the first element of that list, or null when it is empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataAccessServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    public static class ContractSection
    {
        private const string SELECT = "SELECT cs.ID, cs.Code, cs.ContractID, cs.EmployeeID FROM ContractSection cs";

        /// <summary>
        /// The contract section of that ID, or null.
        /// </summary>
        public static ContractSectionDTO GetContractSectionByID(Guid id)
        {
            IList<ContractSectionDTO> sections = GetList(SELECT + " WHERE cs.ID = @ID", id);
            return sections.Count == 0 ? null : sections[0];
        }

        /// <summary>
        /// The contract section of that code, or null.
        /// </summary>
        public static ContractSectionDTO GetContractSectionByCode(string code)
        {
            // The code is bound under the name @ID because GetList only ever supplies that
            // parameter name.
            IList<ContractSectionDTO> sections = GetList(SELECT + " WHERE cs.Code = @ID", code);
            return sections.Count == 0 ? null : sections[0];
        }

        /// <summary>
        /// The sections of the contract, ordered by code.
        /// </summary>
        public static IList<ContractSectionDTO> GetContractSectionByContractID(Guid contractID)
        {
            return GetList(SELECT + " WHERE cs.ContractID = @ID ORDER BY cs.Code", contractID);
        }

        /// <summary>
        /// The sections the promotion applies to, ordered by code.
        /// </summary>
        public static IList<ContractSectionDTO> GetSectionListOfPromotion(Guid promotionID)
        {
            // The join keeps only sections linked to the promotion; a section linked by more than
            // one PromotionSection row appears once for each link.
            return GetList(SELECT + " JOIN PromotionSection ps ON ps.ContractSectionID = cs.ID" +
                " WHERE ps.PromotionID = @ID ORDER BY cs.Code", promotionID);
        }

        private static IList<ContractSectionDTO> GetList(string sql, object id)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(sql, out ds, new Dictionary<string, object> { { "@ID", id } });
            return ds.Tables[0].Rows.Cast<DataRow>().Select(FromRow).ToList();
        }

        private static ContractSectionDTO FromRow(DataRow row)
        {
            // ID and ContractID are cast directly and must be non-null; a NULL EmployeeID becomes
            // Guid.Empty.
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
