/*
 * Looks up a channel by code with a parameterized query and returns the first matching row as a
 * ChanelDTO, or null when none matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataAccessServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>Channels (kênh phát sóng).</summary>
    public static class Chanel
    {
        /// <summary>
        /// The channel of that code, or null.
        /// </summary>
        public static ChanelDTO GetChanelByCode(string code)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery("SELECT ID, Code, Name FROM Chanel WHERE Code = @Code",
                out ds, new Dictionary<string, object> { { "@Code", code } });
            // FirstOrDefault gives null for no rows and ignores any rows after the first; ID is
            // cast directly, while a NULL Code or Name becomes null.
            return ds.Tables[0].Rows.Cast<DataRow>()
                .Select(row => new ChanelDTO { ID = (Guid)row["ID"], Code = row["Code"] as string, Name = row["Name"] as string })
                .FirstOrDefault();
        }
    }
}
