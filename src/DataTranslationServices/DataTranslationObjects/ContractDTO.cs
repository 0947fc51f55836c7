/*
 * Plain data carrier for a contract: its code and its customer and employee Guids.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class ContractDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public string Code { get; set; }
        public Guid CustomerID { get; set; }
        public Guid EmployeeID { get; set; }
    }
}
