/*
 * Loads a user's group memberships by joining Group to UserGroup on the user's ID and mapping each
 * result row to a GroupDTO; a user with no memberships yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DataAccessServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    public static class Group
    {
        /// <summary>
        /// The groups the user belongs to, by code.
        /// </summary>
        public static IList<GroupDTO> GetGroupsByUser(Guid userID)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(
                "SELECT g.ID, g.Code, g.Name FROM [Group] g INNER JOIN UserGroup ug ON ug.GroupID = g.ID WHERE ug.UserID = @UserID ORDER BY g.Code",
                out ds, new Dictionary<string, object> { { "@UserID", userID } });
            IList<GroupDTO> groups = new List<GroupDTO>();
            foreach (DataRow row in ds.Tables[0].Rows)
                groups.Add(new GroupDTO { ID = (Guid)row["ID"], Code = (string)row["Code"], Name = row["Name"] as string });
            return groups;
        }
    }
}
