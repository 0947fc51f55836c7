/*
 * Wraps one DaySessionDTO for insert and update, and offers static reads and a guarded delete over
 * DaySessionDT. Save and Update both run IsValid first. IsValid applies the two length rules from
 * the constructor, then looks up the code to reject a duplicate. Only a successful write reaches
 * SecurityManager.Audit. Rows move between DaySessionDT and DTOs as positional string arrays, so
 * FromRow and ToRow must keep the same column order. DeleteByID reloads the session first and
 * refuses while any Block row still points at it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessObjects;
using BusinessObjects.BusinessRules;
using DataTranslationServices;
using TVAMS.DataTranslationServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.DataTranslationServices.DT;
using TVAMS.PresentationServices.Forms;
using TVAMS.Security;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>
    /// A day session (buổi) over DaySessionDT: Code of 1–20 and Name of 1–100 characters, the code
    /// unique. A session that a block belongs to is not deleted.
    /// </summary>
    public class DaySession : BusinessObject
    {
        /// <summary>
        /// Resource name passed to every SecurityManager.Audit call in this class.
        /// </summary>
        private const string RESOURCE = "DaySession";
        private readonly DaySessionDTO _dto;

        public DaySession(ObjectDTO dto)
        {
            _dto = (DaySessionDTO)dto;
            AddRule(new ValidateLength("Code", "Mã", 1, 20));
            AddRule(new ValidateLength("Name", "Tên", 1, 100));
        }

        /// <summary>Inserts the DTO, with a new ID when it has none.</summary>
        public bool Save()
        {
            if (!IsValid())
                return false;
            // The ID is set only after IsValid, so the duplicate check compares against Guid.Empty
            // and any existing row with this code blocks the insert.
            if (_dto.ID == Guid.Empty)
                _dto.ID = Guid.NewGuid();
            if (!DaySessionDT.Insert(ToRow(_dto)))
            {
                ValidationErrors.Add("Không thể thêm buổi phát sóng.");
                return false;
            }
            SecurityManager.Audit(ObjectCommand.Create, RESOURCE, _dto.ID, _dto.Code);
            return true;
        }

        public bool Update()
        {
            if (!IsValid())
                return false;
            if (!DaySessionDT.UpdateByID(_dto.ID.ToString(), ToRow(_dto)))
            {
                ValidationErrors.Add("Không tìm thấy buổi phát sóng để cập nhật.");
                return false;
            }
            SecurityManager.Audit(ObjectCommand.Update, RESOURCE, _dto.ID, _dto.Code);
            return true;
        }

        private bool IsValid()
        {
            // Returning here skips the code lookup, so a DTO that breaks a length rule reports
            // only those errors.
            if (!Validate(_dto))
                return false;
            DaySessionDTO same = GetDaySessionByCode(_dto.Code) as DaySessionDTO;
            // A row with the same code counts only when it is a different session. On Update the
            // row found is normally the DTO's own, with the same ID, and passes; on Save of a new
            // DTO the ID is still empty, so any match fails.
            if (same != null && same.ID != _dto.ID)
                ValidationErrors.Add(string.Format("Mã buổi phát sóng [{0}] đã tồn tại.", _dto.Code));
            return ValidationErrors.Count == 0;
        }

        /// <summary>False, with the reason in msg, when the session is missing or in use.</summary>
        public static bool DeleteByID(Guid id, ref string msg)
        {
            DaySessionDTO dto = GetDaySessionByID(id) as DaySessionDTO;
            if (dto == null)
            {
                msg = "Không tìm thấy buổi phát sóng để xóa.";
                return false;
            }
            // A block that references the session makes the delete refuse and leaves the row in
            // place.
            if (Exists("SELECT ID FROM Block WHERE DaySessionID = @ID", id))
            {
                msg = string.Format("Buổi phát sóng [{0}] đang có block, không thể xóa.", dto.Code);
                return false;
            }
            DaySessionDT.DeleteByID(id.ToString());
            SecurityManager.Audit(ObjectCommand.Delete, RESOURCE, id, dto.Code);
            return true;
        }

        public static IList<ObjectDTO> GetDaySessionList()
        {
            string[][] table;
            DaySessionDT.GetDaySessionsByCol(DaySessionColumns.All, null, out table);
            return table.Select(FromRow).ToList<ObjectDTO>();
        }

        public static ObjectDTO GetDaySessionByID(Guid id)
        {
            string[][] table;
            // On a hit only the first returned row is turned into a DTO.
            return DaySessionDT.GetDaySessionsByCol(DaySessionColumns.ID, id.ToString(), out table) ? FromRow(table[0]) : null;
        }

        public static ObjectDTO GetDaySessionByCode(string code)
        {
            string[][] table;
            return DaySessionDT.GetDaySessionsByCol(DaySessionColumns.Code, code, out table) ? FromRow(table[0]) : null;
        }

        public static IList<ObjectDTO> Search(IList<SearchFilter> filters)
        {
            string[][] table;
            DaySessionDT.Search(filters, out table);
            return table.Select(FromRow).ToList<ObjectDTO>();
        }

        /// <summary>The first session whose code or name starts with txt, or null.</summary>
        public static ObjectDTO Search(string txt)
        {
            string[][] table;
            return DaySessionDT.Search(txt, out table) ? FromRow(table[0]) : null;
        }

        // A DaySessionDT row: ID, Code, Name, StartTime, EndTime, Description.
        private static DaySessionDTO FromRow(string[] row)
        {
            return new DaySessionDTO
            {
                ID = DBToVarConverter.ToGuid(row[0]),
                Code = DBToVarConverter.ToString(row[1]),
                Name = DBToVarConverter.ToString(row[2]),
                StartTime = DBToVarConverter.ToDateTime(row[3]),
                EndTime = DBToVarConverter.ToDateTime(row[4]),
                Description = DBToVarConverter.ToString(row[5])
            };
        }

        private static string[] ToRow(DaySessionDTO dto)
        {
            // Same positional order as FromRow, which is the order DaySessionDT rows are read in.
            return new[] { dto.ID.ToString(), dto.Code, dto.Name, dto.StartTime.ToString(), dto.EndTime.ToString(), dto.Description };
        }
    }
}
