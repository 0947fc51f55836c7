/*
 * Plain data carrier for a tape: its code, name, integer Duration and AddTypeID Guid.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class TapeDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int Duration { get; set; }
        public Guid AddTypeID { get; set; }
    }
}
