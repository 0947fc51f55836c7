/*
 * Wraps one PromotionDTO for insert and update, and offers static reads, a guarded delete and
 * replacement of the promotion's links to contract sections and programs. Save and Update run
 * IsValid first, which applies the constructor's length rules and then rejects a code already held
 * by another promotion; only successful writes are audited. DeleteByID refuses while either link
 * table still has rows for the promotion. SaveSections and SavePrograms both go through
 * ReplaceLinks, which rewrites one link table inside a DBAccess transaction. Rows pass to and from
 * PromotionDT as positional string arrays kept in one column order by FromRow and ToRow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessObjects;
using BusinessObjects.BusinessRules;
using DataAccessServices;
using DataTranslationServices;
using TVAMS.DataTranslationServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.DataTranslationServices.DT;
using TVAMS.PresentationServices.Forms;
using TVAMS.PresentationServices.ViewObjects;
using TVAMS.Security;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>
    /// A promotion (khuyến mãi) over PromotionDT: Code of 1–20 and Name of 1–100 characters, the
    /// code unique; it applies to the contract sections and programs linked to it. A promotion that
    /// still has such links is not deleted.
    /// </summary>
    public class Promotion : BusinessObject
    {
        /// <summary>
        /// Resource name used for every audit entry written here.
        /// </summary>
        private const string RESOURCE = "Promotion";
        private readonly PromotionDTO _dto;

        public Promotion(ObjectDTO dto)
        {
            _dto = (PromotionDTO)dto;
            AddRule(new ValidateLength("Code", "Mã", 1, 20));
            AddRule(new ValidateLength("Name", "Tên", 1, 100));
        }

        /// <summary>Inserts the DTO, with a new ID when it has none.</summary>
        public bool Save()
        {
            if (!IsValid())
                return false;
            // The ID is assigned after validation, so a new DTO's code check compares against
            // Guid.Empty and any existing row with that code counts as a duplicate.
            if (_dto.ID == Guid.Empty)
                _dto.ID = Guid.NewGuid();
            if (!PromotionDT.Insert(ToRow(_dto)))
            {
                ValidationErrors.Add("Không thể thêm khuyến mãi.");
                return false;
            }
            SecurityManager.Audit(ObjectCommand.Create, RESOURCE, _dto.ID, _dto.Code);
            return true;
        }

        public bool Update()
        {
            if (!IsValid())
                return false;
            if (!PromotionDT.UpdateByID(_dto.ID.ToString(), ToRow(_dto)))
            {
                ValidationErrors.Add("Không tìm thấy khuyến mãi để cập nhật.");
                return false;
            }
            SecurityManager.Audit(ObjectCommand.Update, RESOURCE, _dto.ID, _dto.Code);
            return true;
        }

        private bool IsValid()
        {
            // A failed length rule returns at once, so the duplicate-code lookup does not run on
            // invalid input.
            if (!Validate(_dto))
                return false;
            PromotionDTO same = GetPromotionByCode(_dto.Code) as PromotionDTO;
            // On Update the row found by code is normally the promotion itself, with the same ID,
            // and passes.
            if (same != null && same.ID != _dto.ID)
                ValidationErrors.Add(string.Format("Mã khuyến mãi [{0}] đã tồn tại.", _dto.Code));
            return ValidationErrors.Count == 0;
        }

        /// <summary>False, with the reason in msg, when the promotion is missing or still linked.</summary>
        public static bool DeleteByID(Guid id, ref string msg)
        {
            // The promotion is loaded first so the refusal messages can name its code.
            PromotionDTO dto = GetPromotionByID(id) as PromotionDTO;
            if (dto == null)
            {
                msg = "Không tìm thấy khuyến mãi để xóa.";
                return false;
            }
            // Section links are checked before program links, so when both kinds exist the message
            // names the contract sections.
            if (Exists("SELECT ID FROM PromotionSection WHERE PromotionID = @ID", id))
            {
                msg = string.Format("Khuyến mãi [{0}] đang áp dụng cho điều khoản hợp đồng, không thể xóa.", dto.Code);
                return false;
            }
            if (Exists("SELECT ID FROM PromotionProgram WHERE PromotionID = @ID", id))
            {
                msg = string.Format("Khuyến mãi [{0}] đang áp dụng cho chương trình, không thể xóa.", dto.Code);
                return false;
            }
            PromotionDT.DeleteByID(id.ToString());
            SecurityManager.Audit(ObjectCommand.Delete, RESOURCE, id, dto.Code);
            return true;
        }

        public static IList<ObjectDTO> GetPromotionList()
        {
            string[][] table;
            PromotionDT.GetPromotionsByCol(PromotionColumns.All, null, out table);
            return table.Select(FromRow).ToList<ObjectDTO>();
        }

        public static ObjectDTO GetPromotionByID(Guid id)
        {
            string[][] table;
            // A hit maps only the first returned row.
            return PromotionDT.GetPromotionsByCol(PromotionColumns.ID, id.ToString(), out table) ? FromRow(table[0]) : null;
        }

        public static ObjectDTO GetPromotionByCode(string code)
        {
            string[][] table;
            return PromotionDT.GetPromotionsByCol(PromotionColumns.Code, code, out table) ? FromRow(table[0]) : null;
        }

        public static IList<ObjectDTO> Search(IList<SearchFilter> filters)
        {
            string[][] table;
            PromotionDT.Search(filters, out table);
            return table.Select(FromRow).ToList<ObjectDTO>();
        }

        /// <summary>The first promotion whose code or name starts with txt, or null.</summary>
        public static PromotionDTO Search(string txt)
        {
            string[][] table;
            return PromotionDT.Search(txt, out table) ? FromRow(table[0]) : null;
        }

        /// <summary>Makes these sections the promotion's, in place of those it had.</summary>
        public static bool SaveSections(Guid promotionID, IList<ContractSectionDTO> sections)
        {
            return ReplaceLinks("PromotionSection", "ContractSectionID", promotionID, sections.Select(s => s.ID));
        }

        /// <summary>Makes these programs the promotion's, in place of those it had.</summary>
        public static bool SavePrograms(Guid promotionID, IList<ProgramModel> programs)
        {
            return ReplaceLinks("PromotionProgram", "ProgramID", promotionID, programs.Select(p => p.ID));
        }

        /// <summary>
        /// Deletes the promotion's rows of the link table and inserts one per ID, in one transaction.
        /// False, and nothing done, when the promotion does not exist.
        /// </summary>
        private static bool ReplaceLinks(string table, string column, Guid promotionID, IEnumerable<Guid> ids)
        {
            // The existence check runs before the transaction starts, so a missing promotion
            // returns false without touching the link table.
            if (GetPromotionByID(promotionID) == null)
                return false;
            DBAccess db = DBAccess.CreateInstance();
            DBAccess.BeginTrans();
            try
            {
                // Table and column names are concatenated into the SQL; the two callers pass fixed
                // names, while the IDs go in as parameters.
                db.DAQuery("DELETE FROM " + table + " WHERE PromotionID = @PromotionID",
                    new Dictionary<string, object> { { "@PromotionID", promotionID } });
                // Distinct drops repeated IDs, so passing the same program twice inserts one link
                // row; an empty list leaves the promotion with no links of this kind.
                foreach (Guid id in ids.Distinct())
                    db.DAQuery("INSERT INTO " + table + " (ID, PromotionID, " + column + ") VALUES (@ID, @PromotionID, @LinkID)",
                        new Dictionary<string, object> { { "@ID", Guid.NewGuid() }, { "@PromotionID", promotionID }, { "@LinkID", id } });
            }
            catch
            {
                // Any exception rolls back the delete and the inserts together, and the exception
                // is rethrown to the caller.
                DBAccess.RollbackTrans();
                throw;
            }
            // Commit happens only after every statement ran without throwing.
            DBAccess.CommitTrans();
            return true;
        }

        // A PromotionDT row: ID, Code, Name, Discount, PriorityDiscount, StartDate, EndDate, Description.
        private static PromotionDTO FromRow(string[] row)
        {
            // An empty Discount or PriorityDiscount cell becomes null rather than being passed to
            // ToDecimal.
            return new PromotionDTO
            {
                ID = DBToVarConverter.ToGuid(row[0]),
                Code = DBToVarConverter.ToString(row[1]),
                Name = DBToVarConverter.ToString(row[2]),
                Discount = row[3] == "" ? (decimal?)null : DBToVarConverter.ToDecimal(row[3]),
                PriorityDiscount = row[4] == "" ? (decimal?)null : DBToVarConverter.ToDecimal(row[4]),
                StartDate = DBToVarConverter.ToDateTime(row[5]),
                EndDate = DBToVarConverter.ToDateTime(row[6]),
                Description = DBToVarConverter.ToString(row[7])
            };
        }

        private static string[] ToRow(PromotionDTO dto)
        {
            // Values go in the positional order that FromRow reads.
            return new[]
            {
                dto.ID.ToString(), dto.Code, dto.Name, dto.Discount.ToString(), dto.PriorityDiscount.ToString(),
                dto.StartDate.ToString(), dto.EndDate.ToString(), dto.Description
            };
        }
    }
}
