using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    /// <summary>A customer's quota of golden and priority spots in a block for a period.</summary>
    public class QuotaDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public Guid CustomerID { get; set; }
        public Guid BlockID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public decimal GoldenPercent { get; set; }
        public decimal PriorityPercent { get; set; }
        public decimal Discount { get; set; }
        public decimal GoldenPercentBL { get; set; }
        public decimal PriorityPercentBL { get; set; }
        public int GoldenSpot { get; set; }
        public int PrioritySpot { get; set; }
        /// <summary>0 not in force, 1 in force.</summary>
        public short Status { get; set; }
    }
}
