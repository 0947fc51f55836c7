/*
 * Plain data carrier for a sub-block: its owning block's Guid, code and name.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class SubBlockDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public Guid BlockID { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }
}
