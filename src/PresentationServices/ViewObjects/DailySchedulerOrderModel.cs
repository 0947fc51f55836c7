using System;

namespace TVAMS.PresentationServices.ViewObjects
{
    /// <summary>
    /// One spot of the daily broadcast order (DailySchOrd.UnPackFromStringArray fills it from the
    /// daily schedule query, column by column).
    /// </summary>
    public class DailySchedulerOrderModel
    {
        /// <summary>
        /// Every field is a plain settable property with no checks, so keeping the fields
        /// consistent with each other rests on the code that fills them.
        /// </summary>
        public string Start_end_Time { get; set; }
        public string ProductName { get; set; }
        public string Campaign { get; set; }
        public string AdStyle { get; set; }
        public string ProductCategory { get; set; }
        public string DaySession { get; set; }
        public string Block { get; set; }
        public string SubBlockCode { get; set; }
        public string ContractCode { get; set; }
        public string ContractSessionCode { get; set; }
        public string BookCode { get; set; }
        public Guid SpotID { get; set; }
        public bool Pending { get; set; }
        public string Pos { get; set; }
        public bool IsBroadcasted { get; set; }
        public string Description { get; set; }
        public string ScheduleTime { get; set; }
        public string BroadcastTime { get; set; }
        public int Duration { get; set; }
        public int Ord { get; set; }
        public string TapeCode { get; set; }
        public string BookNote { get; set; }
        public string PrintedName { get; set; }
        public decimal Amount { get; set; }
        public decimal PriorityAmount { get; set; }
        public Guid SlotID { get; set; }
        public int IntAdStyle { get; set; }
        public string TapeName { get; set; }
        public string Program { get; set; }
        public string Advertiser { get; set; }
        public string BookSchedulerID { get; set; }
        /// <summary>
        /// SpotCount is the denominator of Phantramspotuutien and SpotUT + SpotUTF its numerator.
        /// For example, 3 + 1 priority spots of 7 gives 4/7, about 57%.
        /// </summary>
        public int SpotCount { get; set; }
        public int SpotUT { get; set; }
        public int SpotUTF { get; set; }
        /// <summary>Priority spots (UT + UTF) as a share of the schedule's spots, e.g. "57%".</summary>
        public string Phantramspotuutien { get; set; }
        public string BrandName { get; set; }
        public string BrandName_BC { get; set; }
        public string TapeDescription { get; set; }
    }
}
