/*
 * Plain data carrier for a customer: a group Guid, free-text contact, tax and ERP fields, and the
 * Status and Kind codes described on each. Setters accept any short value, so codes outside those
 * listed pass through unchecked.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class CustomerDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public Guid CustomerGroupID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string PrintedName { get; set; }
        public string TaxCode { get; set; }
        public string Fax { get; set; }
        public string Description { get; set; }
        public string Address { get; set; }
        public string ERPCode { get; set; }
        /// <summary>0 no longer trading, 1 trading.</summary>
        public short Status { get; set; }
        /// <summary>0 customer, 1 product owner, 2 product owner with contract.</summary>
        public short Kind { get; set; }
    }
}
