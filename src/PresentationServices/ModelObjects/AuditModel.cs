using System;
using System.ComponentModel;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.PresentationServices.ModelObjects
{
    /// <summary>A row of the audit trail: who did what to which object, and when.</summary>
    public class AuditModel : ObjectModel
    {
        /// <summary>
        /// Indexed by the DTO's action number: 0 gives Thêm, 1 Sửa, 2 Xóa.
        /// </summary>
        private static readonly string[] _actions = { "Thêm", "Sửa", "Xóa" };

        [Browsable(false)]
        public Guid ID { get; set; }

        [Description("Thời gian")]
        public DateTime Time { get; set; }

        [Description("Người dùng")]
        public string UserName { get; set; }

        [Description("Đối tượng")]
        public string AccessedObject { get; set; }

        [Description("Thao tác")]
        public string Action { get; set; }

        [Description("Mô tả")]
        public string Description { get; set; }

        [Description("ID đối tượng")]
        public Guid ObjectID { get; set; }

        public static AuditModel FromDTO(AuditDTO dto)
        {
            // An action number outside 0–2 is shown as its digits rather than throwing; for
            // example, 5 gives "5".
            return new AuditModel
            {
                ID = dto.ID,
                Time = dto.Time,
                UserName = dto.UserName,
                AccessedObject = dto.AccessedObject,
                Action = dto.Action >= 0 && dto.Action < _actions.Length ? _actions[dto.Action] : dto.Action.ToString(),
                Description = dto.Description,
                ObjectID = dto.ObjectID
            };
        }

        public override Guid GetID()
        {
            return ID;
        }

        public override void SetID(Guid id)
        {
            ID = id;
        }

        /// <summary>
        /// The accessed object serves as the code, so SetCode overwrites AccessedObject.
        /// </summary>
        public override string GetCode()
        {
            return AccessedObject;
        }

        public override void SetCode(string code)
        {
            AccessedObject = code;
        }
    }
}
