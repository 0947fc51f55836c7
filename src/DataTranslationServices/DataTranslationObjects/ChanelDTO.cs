/*
 * Plain data carrier for a channel's ID, code and name.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class ChanelDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
