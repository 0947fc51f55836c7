/*
 * Plain data carrier for one permission, linking a user, group and resource by Guid with an
 * integer type and a validity range.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class PermissionDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public Guid UserID { get; set; }
        public Guid GroupID { get; set; }
        public Guid ResourceID { get; set; }
        public int PermissionType { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
    }
}
