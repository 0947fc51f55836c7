using System;
using System.Collections.Generic;
using System.Linq;
using BusinessObjects;
using DataTranslationServices;
using TVAMS.DataTranslationServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.DataTranslationServices.DT;
using TVAMS.PresentationServices.Forms;
using TVAMS.Security;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>
    /// A slot of a CUT (sub-block) over SlotDT: the price, priority policy and program of the CUT
    /// on one week day, valid StartDate..EndDate. It must belong to an existing CUT and start no
    /// later than it ends. A slot with booked spots is not deleted.
    /// </summary>
    public class Slot : BusinessObject
    {
        private const string RESOURCE = "Slot";
        private readonly SlotDTO _dto;

        public Slot(ObjectDTO dto)
        {
            _dto = (SlotDTO)dto;
        }

        /// <summary>Inserts the DTO, with a new ID when it has none.</summary>
        public bool Save()
        {
            if (!IsValid())
                return false;
            if (_dto.ID == Guid.Empty)
                _dto.ID = Guid.NewGuid();
            if (!SlotDT.Insert(ToRow(_dto)))
            {
                ValidationErrors.Add("Không thể thêm slot.");
                return false;
            }
            SecurityManager.Audit(ObjectCommand.Create, RESOURCE, _dto.ID, Describe(_dto));
            return true;
        }

        public bool Update()
        {
            if (!IsValid())
                return false;
            if (!UpdateByID(_dto.ID, _dto))
            {
                ValidationErrors.Add("Không tìm thấy slot để cập nhật.");
                return false;
            }
            SecurityManager.Audit(ObjectCommand.Update, RESOURCE, _dto.ID, Describe(_dto));
            return true;
        }

        private bool IsValid()
        {
            Validate(_dto);
            if (SubBlock.GetSubBlockByID(_dto.SubBlockID) == null)
                ValidationErrors.Add("Slot phải thuộc một CUT có trong hệ thống.");
            if (_dto.StartDate > _dto.EndDate)
                ValidationErrors.Add("Ngày bắt đầu phải nhỏ hơn hoặc bằng ngày kết thúc");
            return ValidationErrors.Count == 0;
        }

        /// <summary>False, with the reason in msg, when the slot is missing or has booked spots.</summary>
        public static bool DeleteByID(Guid id, ref string msg)
        {
            SlotDTO dto = GetSlotByID(id);
            if (dto == null)
            {
                msg = "Không tìm thấy slot để xóa.";
                return false;
            }
            if (Exists("SELECT ID FROM Spot WHERE SlotID = @ID", id))
            {
                msg = string.Format("Slot {0} đã có spot được book, không thể xóa.", Describe(dto));
                return false;
            }
            SlotDT.DeleteByID(id.ToString());
            SecurityManager.Audit(ObjectCommand.Delete, RESOURCE, id, Describe(dto));
            return true;
        }

        /// <summary>
        /// Writes the DTO over the slot's row, with no check and no audit: the slot controller calls
        /// it inside its own transaction. False when there is no such row.
        /// </summary>
        public static bool UpdateByID(Guid id, SlotDTO dto)
        {
            return SlotDT.UpdateByID(id.ToString(), ToRow(dto));
        }

        public static IList<ObjectDTO> GetSlotList()
        {
            string[][] table;
            SlotDT.GetSlotsByCol(SlotColumns.All, null, out table);
            return table.Select(FromRow).ToList<ObjectDTO>();
        }

        public static SlotDTO GetSlotByID(Guid id)
        {
            string[][] table;
            return SlotDT.GetSlotsByCol(SlotColumns.ID, id.ToString(), out table) ? FromRow(table[0]) : null;
        }

        public static IList<SlotDTO> GetSlotBySubBlock(Guid subBlockID)
        {
            string[][] table;
            SlotDT.GetSlotsByCol(SlotColumns.SubBlockID, subBlockID.ToString(), out table);
            return table.Select(FromRow).ToList();
        }

        public static IList<ObjectDTO> GetDTOListByParentID(Guid subBlockID)
        {
            return GetSlotBySubBlock(subBlockID).ToList<ObjectDTO>();
        }

        /// <summary>The slots of the sub-block parentID equal to every filter with a value.</summary>
        public static IList<ObjectDTO> Search(IList<SearchFilter> filters, Guid parentID)
        {
            List<SearchFilter> scoped = new List<SearchFilter>(filters);
            scoped.Add(new SearchFilter { Name = "SubBlockID", Code = "=", DefaultValue = parentID.ToString() });
            string[][] table;
            SlotDT.Search(scoped, out table);
            return table.Select(FromRow).ToList<ObjectDTO>();
        }

        private static string Describe(SlotDTO dto)
        {
            return string.Format("{0:dd/MM/yyyy} - {1:dd/MM/yyyy}", dto.StartDate, dto.EndDate);
        }

        // A SlotDT row: ID, SubBlockID, WeekDay, StartDate, EndDate, PriceID, ProgramID, PriorityPolicyID.
        private static SlotDTO FromRow(string[] row)
        {
            return new SlotDTO
            {
                ID = DBToVarConverter.ToGuid(row[0]),
                SubBlockID = DBToVarConverter.ToGuid(row[1]),
                WeekDay = (short)DBToVarConverter.ToInt32(row[2]),
                StartDate = DBToVarConverter.ToDateTime(row[3]),
                EndDate = DBToVarConverter.ToDateTime(row[4]),
                PriceID = DBToVarConverter.ToGuid(row[5]),
                ProgramID = DBToVarConverter.ToGuid(row[6]),
                PriorityPolicyID = DBToVarConverter.ToGuid(row[7])
            };
        }

        private static string[] ToRow(SlotDTO dto)
        {
            return new[]
            {
                dto.ID.ToString(), dto.SubBlockID.ToString(), dto.WeekDay.ToString(), dto.StartDate.ToString(),
                dto.EndDate.ToString(), dto.PriceID.ToString(), dto.ProgramID.ToString(), dto.PriorityPolicyID.ToString()
            };
        }
    }
}
