/*
 * Looks up one application user by user name with a parameterized query and maps the first
 * matching row to an AppUserDTO.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DataAccessServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessObjects
{
    public static class AppUser
    {
        /// <summary>
        /// The user signed in under that name, or null when there is none.
        /// </summary>
        public static ObjectDTO GetUserByUserName(string userName)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(
                "SELECT ID, UserName, Password, Kind, EmployeeID, ValidFromDate, ValidToDate FROM AppUser WHERE UserName = @UserName",
                out ds, new Dictionary<string, object> { { "@UserName", userName } });
            // No match returns null; when several rows share the name, only the first is used.
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            DataRow row = ds.Tables[0].Rows[0];
            // The unboxing casts need non-null values of the exact stored types (Kind must come
            // back as a short); only EmployeeID tolerates NULL, which becomes Guid.Empty.
            return new AppUserDTO
            {
                ID = (Guid)row["ID"],
                UserName = (string)row["UserName"],
                Password = (string)row["Password"],
                Kind = (short)row["Kind"],
                EmployeeID = row["EmployeeID"] as Guid? ?? Guid.Empty,
                ValidFromDate = (DateTime)row["ValidFromDate"],
                ValidToDate = (DateTime)row["ValidToDate"]
            };
        }
    }
}
