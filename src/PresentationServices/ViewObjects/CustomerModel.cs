/*
 * Converts customer records between the stored CustomerDTO form and an editable view form, where
 * Kind and Status become labeled strings and the parent group becomes a display code. FromDTO
 * turns each numeric field into its label through the static arrays, looks up the group by ID and
 * builds its display text with ToCode. ToDTO reverses this: it reads the digit at the start of
 * each label and resolves the group again through GetCodeFrom. Both directions rely on each
 * label's leading digit equaling its index in its array.
 */
using System;
using System.ComponentModel;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.UTIL;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.BusinessServices.BusinessObjects;

namespace TVAMS.PresentationServices.ViewObjects
{
    public class CustomerModel : ObjectModel
    {
        #region Variables
        /// <summary>
        /// Each label's leading digit matches its index, so ToDTO can rebuild the stored number
        /// from the first character alone.
        /// </summary>
        protected static string[] _status = new string[] { "0-Ngưng giao dịch", "1-Còn giao dịch" };
        /// <summary>
        /// Same digit-prefix rule as _status: entry i starts with the character for i, which ToDTO
        /// subtracts '0' from.
        /// </summary>
        protected static string[] _kinds = new string[] { "0-Khách hàng", "1-Chủ sản phẩm", "2-Chủ sản phẩm có ký HĐ" };
        #endregion

        #region PROPERTIES

        [Description("ID")]
        public Guid ID { get; set; }

        [Description("Mã")]
        public string Code { get; set; }

        [Description("Tên")]
        public string Name { get; set; }

        [Description("Tên khi in")]
        public string PrintedName { get; set; }

        [Description("Loại KH")]
        public string Kind { get; set; }

        [Description("Tình trạng")]
        public string Status { get; set; }
        
        [Description("Địa chỉ")]
        public string Address { get; set; }

        [Description("Điện thoại")]
        public string Phone { get; set; }

        [Description("Fax")]
        public string Fax { get; set; }

        [Description("Mã số thuế")]
        public string TaxCode { get; set; }

        [Description("Mô tả")]
        public string Description { get; set; }

        /// <summary>
        /// Holds display text built by ToCode from the group's code and name, not a raw code; ToDTO
        /// passes it through GetCodeFrom before looking the group up.
        /// </summary>
        [Description("Khách hàng cha")]
        public string CustomerGroupCode { get; set; }

        [Description("ERP")]
        public string ERPCode { get; set; }
       
        #endregion

        #region METHODS
        /// <summary>
        /// Returns the shared static array itself, so any change a caller makes to its entries is
        /// seen by every CustomerModel.
        /// </summary>
        public static string[] GetStatusDictionary()
        {
            return _status;
        }

        public static string[] GetKindsDictionary()
        {
            return _kinds;
        }
        #endregion

        #region CONSTRUCTOR
        public CustomerModel()
        {
            // A new model gets a fresh ID at once so it can be saved without the caller assigning
            // one.
            this.ID = Guid.NewGuid();
            this.Code = "";
            this.Name = "";
            this.PrintedName = "";
            this.Address = "";
            // A new customer defaults to the kind at index 2 and the status at index 1, written as
            // labels so ToDTO can read their digits back.
            this.Kind = _kinds[2];
            this.Status = _status[1];
            this.Phone = "";
            this.Fax = "";
            this.TaxCode = "";
            this.Description = "";
            this.CustomerGroupCode = "";
            this.ERPCode = "";
        }
        #endregion

        #region FORM AND TUNNING METHODS

        #region ConvertToModel
        public static CustomerModel FromDTO(CustomerDTO cusDTO)
        {
            CustomerModel model = new CustomerModel();
            model.ID = cusDTO.ID;
            model.Code = cusDTO.Code;
            model.Name = cusDTO.Name;
            model.Phone = cusDTO.Phone;
            model.PrintedName = cusDTO.PrintedName;
            // The range check runs before indexing, so a stored Status of 2 with only two labels
            // throws this message instead of an index error.
            if (cusDTO.Status < 0 || cusDTO.Status >= _status.Length)
                throw new Exception("Can't find correct value of customer's satus");
            model.Status = _status[cusDTO.Status];
            if (cusDTO.Kind < 0 || cusDTO.Kind >= _kinds.Length)
                throw new Exception("Can't find correct value of customer's kind");
            model.Kind = _kinds[cusDTO.Kind];
            model.TaxCode = cusDTO.TaxCode;
            model.Fax = cusDTO.Fax;
            model.Description = cusDTO.Description;
            model.Address = cusDTO.Address;
            // If no group matches the ID, CustomerGroupCode keeps the empty string set by the
            // constructor.
            CustomerGroupDTO cusGroup = CustomerGroup.GetCustomerGroupByID(cusDTO.CustomerGroupID);
            if (cusGroup != null)
                model.CustomerGroupCode = ToCode(cusGroup.Code, cusGroup.Name);
            model.ERPCode = cusDTO.ERPCode;
            return model;
        }
        #endregion

        #region ConvertToDTO
        public static CustomerDTO ToDTO(CustomerModel cusModel)
        {
            CustomerDTO cusDTO = new CustomerDTO();
            cusDTO.ID = cusModel.ID;
            // Only Code is normalized through StandardString; the other text fields are copied
            // unchanged.
            cusDTO.Code = UTIL.Util.StandardString(cusModel.Code);
            cusDTO.Name = cusModel.Name;
            cusDTO.Phone = cusModel.Phone;
            cusDTO.PrintedName = cusModel.PrintedName;
            // Subtracting '0' from the first character gives the index. For example, "1-…" gives
            // 1. This reads only one digit, so it depends on every label starting with a single
            // digit.
            cusDTO.Status = (short)(cusModel.Status[0] - '0');
            cusDTO.Kind = (short)(cusModel.Kind[0] - '0');
            cusDTO.TaxCode = cusModel.TaxCode;
            cusDTO.Fax = cusModel.Fax;
            cusDTO.Description = cusModel.Description;
            cusDTO.Address = cusModel.Address;
            // If no group matches the extracted code, CustomerGroupID keeps whatever default the
            // new CustomerDTO has.
            CustomerGroupDTO cusGroup = CustomerGroup.GetCustomerGroupByCode(GetCodeFrom(cusModel.CustomerGroupCode));
            if (cusGroup != null)
                cusDTO.CustomerGroupID = cusGroup.ID;
            cusDTO.ERPCode = cusModel.ERPCode;
            return cusDTO;
        }
        #endregion

        #region ImplementMethod
        /// <summary>
        /// These overrides let ObjectModel code read and set the key and code without knowing the
        /// concrete model type.
        /// </summary>
        public override Guid GetID()
        {
            return ID;
        }

        public override void SetID(Guid id)
        {
            ID = id;
        }

        public override string GetCode()
        {
            return Code;
        }
        public override void SetCode(string code)
        {
            Code = code;
        }
        #endregion
        #endregion
    }
}
