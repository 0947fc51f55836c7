using System;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.PresentationServices.ViewObjects
{
    /// <summary>A TV program linked to a promotion.</summary>
    public class ProgramModel : ObjectModel
    {
        public Guid ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }

        public static ProgramModel FromDTO(ProgramDTO dto)
        {
            return new ProgramModel { ID = dto.ID, Code = dto.Code, Name = dto.Name };
        }

        public override Guid GetID()
        {
            return ID;
        }

        public override void SetID(Guid id)
        {
            ID = id;
        }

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
