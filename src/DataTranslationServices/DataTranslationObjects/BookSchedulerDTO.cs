/*
 * Plain data carrier for one booking schedule, holding links by Guid to a channel, tape, contract,
 * contract section and user, along with its dates, status and spot count. The second using imports
 * the namespace of the ScheduleStatus enum.
 */
using System;
using TVAMS.BusinessServices.BusinessRuleServices;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class BookSchedulerDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public Guid ChanelID { get; set; }
        public Guid TapeID { get; set; }
        public Guid ContractSectionID { get; set; }
        public Guid ContractID { get; set; }
        public Guid UserID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public DateTime RegisterDate { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidToDate { get; set; }
        /// <summary>
        /// An unset Status holds the enum's zero value.
        /// </summary>
        public ScheduleStatus Status { get; set; }
        public int SpotCount { get; set; }
    }
}
