/*
 * Plain data carrier for a session of the day. Code and Name start as "", while Description starts
 * null.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class DaySessionDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Description { get; set; }
    }
}
