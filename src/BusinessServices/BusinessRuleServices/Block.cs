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
        /// The block of that ID, or null.
        /// </summary>
        public static BlockDTO GetBlockByID(Guid id)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery("SELECT ID, Code, Name, StartTime, EndTime FROM Block WHERE ID = @ID",
                out ds, new Dictionary<string, object> { { "@ID", id } });
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            DataRow row = ds.Tables[0].Rows[0];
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
