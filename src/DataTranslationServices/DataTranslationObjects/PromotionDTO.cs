/*
 * Plain data carrier for a promotion. Code and Name start as "", and the two discounts are
 * nullable.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class PromotionDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        /// <summary>Percent; null means the section's discount applies (GetDiscount).</summary>
        public decimal? Discount { get; set; }
        /// <summary>
        /// Nullable like Discount; PromotionDT.ParamField also lets this column be written as null.
        /// </summary>
        public decimal? PriorityDiscount { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Description { get; set; }
    }
}
