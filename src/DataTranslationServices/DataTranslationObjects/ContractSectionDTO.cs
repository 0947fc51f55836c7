/*
 * Plain data carrier for a contract section: its code, owning contract and employee Guids.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class ContractSectionDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public string Code { get; set; }
        public Guid ContractID { get; set; }
        public Guid EmployeeID { get; set; }
    }
}
