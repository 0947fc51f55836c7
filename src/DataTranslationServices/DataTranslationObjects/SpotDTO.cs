/*
 * Plain data carrier for one booked spot, holding its slot and BookScheudlerID Guids and booking
 * date.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class SpotDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public Guid SlotID { get; set; }
        public Guid BookScheudlerID { get; set; }
        public DateTime BookDate { get; set; }
    }
}
