/*
 * Converts quota records between the stored QuotaDTO form and an editable view form. In the view
 * form, the customer and block are display strings, and the status is a labeled string. FromDTO
 * resolves the customer and block by ID and formats them with ToCode. It maps the numeric status
 * to a label by index. ToDTO reverses this: it extracts codes with GetCodeFrom, looks the records
 * up by code, and reads the status from the label's leading digit. The percent, spot, discount and
 * time fields are copied unchanged in both directions.
 */
using System;
using System.ComponentModel;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.UTIL;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.BusinessServices.BusinessObjects;

namespace TVAMS.PresentationServices.ViewObjects
{
    public class QuotaModel : ObjectModel
    {
        #region Variables
        /// <summary>
        /// Each label's leading digit equals its index; ToDTO depends on this when it turns a label
        /// back into a number.
        /// </summary>
        protected static string[] _status = new string[] { "0-Không hiệu lực", "1-Hiệu lực" };
        #endregion
        #region PROPERTIES
        [Description("ID")]
        public Guid ID { get; set; }

        [Description("Mã")]
        public string Code { get; set; }

        [Description("Tên")]
        public string Name { get; set; }

        /// <summary>
        /// Holds ToCode display text of the customer, not an ID. ToDTO turns it back into an ID
        /// through GetCodeFrom and a code lookup.
        /// </summary>
        [Description("Khách hàng")]
        public string CustomerCode { get; set; }

        /// <summary>
        /// Same display-text form as CustomerCode, but for the block.
        /// </summary>
        [Description("BlockID")]
        public string BlockCode { get; set; }

        [Description("Thời gian bắt đầu")]
        public DateTime StartTime { get; set; }

        [Description("Thời gian kết thúc")]
        public DateTime EndTime { get; set; }

        [Description("Tỉ lệ giờ vàng")]
        public decimal GoldenPercent { get; set; }

        [Description("Số spot giờ vàng")]
        public int GoldenSpot { get; set; }

        [Description("Tỉ lệ ưu tiên")]
        public decimal PriorityPercent { get; set; }

        [Description("Số spot ưu tiên")]
        public int PrioritySpot { get; set; }

        [Description("Mô tả")]
        public string Description { get; set; }

        [Description("Trạng thái")]
        public string Status { get; set; }

        [Description("Discount")]
        public decimal Discount { get; set; }

        /// <summary>
        /// Copied unchanged between model and DTO; no conversion applies to it or to
        /// PriorityPercentBL.
        /// </summary>
        [Description("Tỉ lệ giờ vàng")]
        public decimal GoldenPercentBL { get; set; }

        [Description("Tỉ lệ ưu tiên")]
        public decimal PriorityPercentBL { get; set; }

        #endregion
        #region METHODS
        /// <summary>
        /// Returns the shared static array, so changes to its entries affect every QuotaModel.
        /// </summary>
        public static string[] GetStatusDictionary()
        {
            return _status;
        }
        #endregion

        #region CONSTRUCTOR
        public QuotaModel()
        {
            this.ID = Guid.NewGuid();
            this.Code = "";
            this.Name = "";
            this.CustomerCode = "";
            this.BlockCode = "";
            // A new quota covers the current month by default: from the first date to the last
            // date that DateTimeUtil gives for today.
            this.StartTime = DateTimeUtil.GetFirstDateOfMonth(DateTime.Today);
            this.EndTime = DateTimeUtil.GetLastDateOfMonth(DateTime.Today);
            this.GoldenPercent = 0;
            this.GoldenSpot = 0;
            this.PriorityPercent = 0;
            this.PrioritySpot = 0;
            this.Description = "";
            // New quotas start with the label at index 1, stored as text so ToDTO can recover the
            // digit.
            this.Status = _status[1];
            this.Discount = 0;
            this.GoldenPercentBL = 0;
            this.PriorityPercentBL = 0;
        }
        #endregion

        #region FORM AND TUNNING METHODS

        #region ConvertToModel
        public static QuotaModel FromDTO(QuotaDTO dto)
        {
            QuotaModel model = new QuotaModel();
            model.ID = dto.ID;
            model.Code = dto.Code;
            model.Name = dto.Name;
            // A missing customer or block leaves its display string empty, as the constructor set
            // it.
            CustomerDTO cus = Customer.GetCustomerByID(dto.CustomerID);
            if (cus != null)
                model.CustomerCode = ToCode(cus.Code, cus.Name);
            BlockDTO block = Block.GetBlockByID(dto.BlockID);
            if (block != null)
                model.BlockCode = ToCode(block.Code, block.Name);
            model.StartTime = dto.StartTime;
            model.EndTime = dto.EndTime;
            model.GoldenPercent = dto.GoldenPercent;
            model.GoldenSpot = dto.GoldenSpot;
            model.PriorityPercent = dto.PriorityPercent;
            model.PrioritySpot = dto.PrioritySpot;
            model.Description = dto.Description;
            // The stored number is used directly as the array index, so 0 and 1 pick the two
            // labels.
            model.Status = _status[dto.Status];
            model.Discount = dto.Discount;
            model.GoldenPercentBL = dto.GoldenPercentBL;
            model.PriorityPercentBL = dto.PriorityPercentBL;
            return model;
        }
        #endregion

        #region ConvertToDTO
        public static QuotaDTO ToDTO(QuotaModel model)
        {
            QuotaDTO dto = new QuotaDTO();
            dto.ID = model.ID;
            // Only Code goes through StandardString; Name and Description are copied as entered.
            dto.Code = UTIL.Util.StandardString(model.Code);
            dto.Name = model.Name;
            // The customer is found by the code taken from the display text. If nothing matches,
            // CustomerID keeps the new DTO's default. The block below is handled the same way.
            CustomerDTO cus = Customer.GetCustomerByCode(GetCodeFrom(model.CustomerCode));
            if (cus != null)
                dto.CustomerID = cus.ID;
            BlockDTO block = Block.GetBlockByCode(GetCodeFrom(model.BlockCode));
            if (block != null)
                dto.BlockID = block.ID;
            dto.StartTime = model.StartTime;
            dto.EndTime = model.EndTime;
            dto.GoldenPercent = model.GoldenPercent;
            dto.GoldenSpot = model.GoldenSpot;
            dto.PriorityPercent = model.PriorityPercent;
            dto.PrioritySpot = model.PrioritySpot;
            dto.Description = model.Description;
            // Subtracting '0' from the label's first character gives the status number. For
            // example, "1-…" gives 1.
            dto.Status = (short)(model.Status[0] - '0');
            dto.Discount = model.Discount;
            dto.GoldenPercentBL = model.GoldenPercentBL;
            dto.PriorityPercentBL = model.PriorityPercentBL;
            return dto;
        }
        #endregion
        #region ImplementMethod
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
