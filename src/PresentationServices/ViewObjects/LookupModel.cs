using System;
using System.ComponentModel;

namespace TVAMS.PresentationServices.ViewObjects
{
    /// <summary>A row of a lookup list: its code and name.</summary>
    public class LookupModel : ObjectModel
    {
        /// <summary>
        /// Browsable(false) keeps ID out of property-driven views; GetID and SetID still reach it.
        /// </summary>
        [Browsable(false)]
        public Guid ID { get; set; }

        [Description("Mã")]
        public string Code { get; set; }

        [Description("Tên")]
        public string Name { get; set; }

        public override Guid GetID()
        {
            return ID;
        }

        public override void SetID(Guid id)
        {
            ID = id;
        }

        /// <summary>
        /// GetCode and SetCode map onto Code, so ObjectModel's code is the same value shown under
        /// Mã.
        /// </summary>
        public override string GetCode()
        {
            return Code;
        }

        public override void SetCode(string code)
        {
            Code = code;
        }
    }
}
