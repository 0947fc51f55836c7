using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    /// <summary>A parent customer (khách hàng cha).</summary>
    public class CustomerGroupDTO : ObjectDTO
    {
        public Guid ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
