/*
 * Builds a lookup row from a ProgramDTO by copying its ID, Code and Name; a null DTO throws
 * NullReferenceException.
 */
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.PresentationServices.ViewObjects
{
    /// <summary>A TV program linked to a promotion.</summary>
    public class ProgramModel : LookupModel
    {
        public static ProgramModel FromDTO(ProgramDTO dto)
        {
            return new ProgramModel { ID = dto.ID, Code = dto.Code, Name = dto.Name };
        }
    }
}
