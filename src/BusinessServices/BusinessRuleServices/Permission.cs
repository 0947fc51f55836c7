using System;
using System.Collections.Generic;
using System.Data;
using DataAccessServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>
    /// Permission rows: granted to a user, or to a group that the user belongs to.
    /// </summary>
    public static class Permission
    {
        private const string SELECT = "SELECT ID, UserID, GroupID, ResourceID, PermissionType, ValidFrom, ValidTo FROM Permission ";

        /// <summary>
        /// The rows on the resource granted to the user directly or through the user's groups.
        /// </summary>
        public static IList<PermissionDTO> GetPermissionByUserWithRes(Guid userID, Guid resourceID)
        {
            return Load(SELECT + "WHERE ResourceID = @ResourceID AND (UserID = @UserID OR GroupID IN (SELECT GroupID FROM UserGroup WHERE UserID = @UserID))",
                userID, resourceID);
        }

        /// <summary>
        /// The row on the resource granted to the user directly, or null.
        /// </summary>
        public static PermissionDTO GetPermissionByUserID(Guid userID, Guid resourceID)
        {
            IList<PermissionDTO> rows = Load(SELECT + "WHERE ResourceID = @ResourceID AND UserID = @UserID", userID, resourceID);
            return rows.Count > 0 ? rows[0] : null;
        }

        private static IList<PermissionDTO> Load(string sql, Guid userID, Guid resourceID)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(sql, out ds,
                new Dictionary<string, object> { { "@UserID", userID }, { "@ResourceID", resourceID } });
            IList<PermissionDTO> list = new List<PermissionDTO>();
            foreach (DataRow row in ds.Tables[0].Rows)
                list.Add(new PermissionDTO
                {
                    ID = (Guid)row["ID"],
                    UserID = row["UserID"] as Guid? ?? Guid.Empty,
                    GroupID = row["GroupID"] as Guid? ?? Guid.Empty,
                    ResourceID = (Guid)row["ResourceID"],
                    PermissionType = (int)row["PermissionType"],
                    ValidFrom = (DateTime)row["ValidFrom"],
                    ValidTo = (DateTime)row["ValidTo"]
                });
            return list;
        }
    }
}
