using System;
using System.Collections.Generic;
using DataAccessServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    public static class Audit
    {
        /// <summary>
        /// Writes one row of the audit trail; a new ID is given when the DTO has none.
        /// </summary>
        public static bool Insert(AuditDTO audit)
        {
            if (audit.ID == Guid.Empty)
                audit.ID = Guid.NewGuid();
            return DBAccess.CreateInstance().DAQuery(
                "INSERT INTO Audit (ID, UserID, ResourceID, ObjectID, [Time], AccessedObject, Description, Action) " +
                "VALUES (@ID, @UserID, @ResourceID, @ObjectID, @Time, @AccessedObject, @Description, @Action)",
                new Dictionary<string, object>
                {
                    { "@ID", audit.ID }, { "@UserID", audit.UserID }, { "@ResourceID", audit.ResourceID },
                    { "@ObjectID", audit.ObjectID }, { "@Time", audit.Time }, { "@AccessedObject", audit.AccessedObject },
                    { "@Description", audit.Description }, { "@Action", audit.Action }
                });
        }
    }
}
