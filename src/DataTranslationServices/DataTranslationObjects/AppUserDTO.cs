/*
 * Plain data carrier for one user account between layers. Setters store any value as given, so
 * unset Guids stay Guid.Empty and unset dates stay DateTime.MinValue.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class AppUserDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public short Kind { get; set; }
        public Guid EmployeeID { get; set; }
        public DateTime ValidFromDate { get; set; }
        public DateTime ValidToDate { get; set; }
    }
}
