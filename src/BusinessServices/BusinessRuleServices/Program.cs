/*
 * Reads programs through GetList, which runs a query with a single @Value parameter and maps each
 * row's ID, Code and Name into a ProgramDTO; the two public lookups differ only in their SQL and
 * the value bound to it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataAccessServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>TV programs (chương trình).</summary>
    public static class Program
    {
        /// <summary>
        /// The program of that code, or null.
        /// </summary>
        public static ProgramDTO GetProgramByCode(string code)
        {
            IList<ProgramDTO> programs = GetList("SELECT p.ID, p.Code, p.Name FROM Program p WHERE p.Code = @Value", code);
            // Should several rows share the code, the first one returned is used.
            return programs.Count == 0 ? null : programs[0];
        }

        /// <summary>
        /// The programs the promotion applies to, ordered by code.
        /// </summary>
        public static IList<ProgramDTO> GetProgramsOfPromotion(Guid promotionID)
        {
            return GetList("SELECT p.ID, p.Code, p.Name FROM Program p JOIN PromotionProgram pp ON pp.ProgramID = p.ID" +
                " WHERE pp.PromotionID = @Value ORDER BY p.Code", promotionID);
        }

        private static IList<ProgramDTO> GetList(string sql, object value)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(sql, out ds, new Dictionary<string, object> { { "@Value", value } });
            // Code and Name are read with as, so database NULLs become null strings, while a NULL
            // ID would fail the cast.
            return ds.Tables[0].Rows.Cast<DataRow>()
                .Select(row => new ProgramDTO { ID = (Guid)row["ID"], Code = row["Code"] as string, Name = row["Name"] as string })
                .ToList();
        }
    }
}
