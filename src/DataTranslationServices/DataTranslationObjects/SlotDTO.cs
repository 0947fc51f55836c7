/*
 * Plain data carrier for one slot, with the same eight values SlotDT lays out in a row array. The
 * copy constructor gives an independent object with equal values. Since the copy keeps the ID,
 * saving it as a new row reuses that ID unless it is changed first.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class SlotDTO : ObjectDTO
    {
        /// <summary>
        /// Leaves every Guid as Guid.Empty, WeekDay as 0 and both dates as DateTime.MinValue.
        /// </summary>
        public SlotDTO()
        {
        }

        /// <summary>A copy of every value, the ID included.</summary>
        public SlotDTO(SlotDTO slot)
        {
            ID = slot.ID;
            SubBlockID = slot.SubBlockID;
            WeekDay = slot.WeekDay;
            StartDate = slot.StartDate;
            EndDate = slot.EndDate;
            PriceID = slot.PriceID;
            ProgramID = slot.ProgramID;
            PriorityPolicyID = slot.PriorityPolicyID;
        }

        public Guid ID { get; set; }
        public Guid SubBlockID { get; set; }
        /// <summary>0 = Sunday .. 6 = Saturday.</summary>
        public short WeekDay { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public Guid PriceID { get; set; }
        public Guid ProgramID { get; set; }
        public Guid PriorityPolicyID { get; set; }
    }
}
