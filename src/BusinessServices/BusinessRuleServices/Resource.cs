/*
 * Looks up one Resource row by exact code with a parameterized query and maps it to a ResourceDTO,
 * returning null when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DataAccessServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    public static class Resource
    {
        /// <summary>
        /// The secured resource of that code, or null.
        /// </summary>
        public static ResourceDTO GetResourceByCode(string code)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery("SELECT ID, Code, Name FROM Resource WHERE Code = @Code",
                out ds, new Dictionary<string, object> { { "@Code", code } });
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            // Only the first row is used when several share the code; a NULL Name becomes null.
            DataRow row = ds.Tables[0].Rows[0];
            return new ResourceDTO { ID = (Guid)row["ID"], Code = (string)row["Code"], Name = row["Name"] as string };
        }
    }
}
