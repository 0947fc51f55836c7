/*
 * Looks up one tape by its code in the Tape table and maps the row to a TapeDTO, or gives null
 * when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataAccessServices;
using DataTranslationServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>Tapes (băng hình).</summary>
    public static class Tape
    {
        /// <summary>
        /// The tape of that code, or null.
        /// </summary>
        public static TapeDTO GetTapeByCode(string code)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery("SELECT ID, Code, Name, Duration, AddTypeID FROM Tape WHERE Code = @Code",
                out ds, new Dictionary<string, object> { { "@Code", code } });
            // With several rows of the same code, only the first returned is kept. A NULL Duration
            // becomes 0 and a NULL AddTypeID becomes Guid.Empty, so neither is ever null in the
            // DTO.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(row => new TapeDTO
            {
                ID = (Guid)row["ID"],
                Code = row["Code"] as string,
                Name = row["Name"] as string,
                Duration = DBToVarConverter.ToInt32(row["Duration"]),
                AddTypeID = row["AddTypeID"] as Guid? ?? Guid.Empty
            }).FirstOrDefault();
        }
    }
}
