/*
 * Plain data carrier for a contract type. Code and Name start as "" rather than null, while
 * Description starts null.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class ContractTypeDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        public Guid ContractSectionID { get; set; }
        public string Description { get; set; }
    }
}
