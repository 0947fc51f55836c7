/*
 * Plain data carrier for one audit record. It ties a user, a resource and an object together by
 * Guid, with a time, text and a short action code. Setters do no checking.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class AuditDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public Guid UserID { get; set; }
        public Guid ResourceID { get; set; }
        public Guid ObjectID { get; set; }
        public DateTime Time { get; set; }
        public string AccessedObject { get; set; }
        public string Description { get; set; }
        public short Action { get; set; }
        /// <summary>The user's name; filled by Audit.Search only.</summary>
        public string UserName { get; set; }
    }
}
