/*
 * Manages contract types through ContractTypeDT, which exchanges rows as string arrays in the
 * order ID, Code, Name, ContractSectionID, Description. ToRow and FromRow convert between that
 * order and ContractTypeDTO. Save and Update both run IsValid before writing, and each records a
 * Create or Update entry in the audit trail. DeleteByID uses the base class's Exists to check the
 * Contract and ContractSection tables before deleting. The static getters and searches build their
 * results with the same row mapping.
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
    /// A contract type (loại hợp đồng) over ContractTypeDT: Code of 1–20 and Name of 1–100
    /// characters, the code unique. A type that a contract or a contract section uses is not deleted.
    /// </summary>
    public class ContractType : BusinessObject
    {
        private const string RESOURCE = "ContractType";
        private readonly ContractTypeDTO _dto;

        public ContractType(ObjectDTO dto)
        {
            // The cast throws InvalidCastException for any DTO that is not a ContractTypeDTO.
            _dto = (ContractTypeDTO)dto;
            AddRule(new ValidateLength("Code", "Mã", 1, 20));
            AddRule(new ValidateLength("Name", "Tên", 1, 100));
        }

        /// <summary>Inserts the DTO, with a new ID when it has none.</summary>
        public bool Save()
        {
            if (!IsValid())
                return false;
            // The ID is assigned before the insert, so the audit entry records the key that was
            // stored.
            if (_dto.ID == Guid.Empty)
                _dto.ID = Guid.NewGuid();
            if (!ContractTypeDT.Insert(ToRow(_dto)))
            {
                ValidationErrors.Add("Không thể thêm loại hợp đồng.");
                return false;
            }
            SecurityManager.Audit(ObjectCommand.Create, RESOURCE, _dto.ID, _dto.Code);
            return true;
        }

        public bool Update()
        {
            if (!IsValid())
                return false;
            // The row is found by the DTO's own ID, and a false result is reported as "not found".
            if (!ContractTypeDT.UpdateByID(_dto.ID.ToString(), ToRow(_dto)))
            {
                ValidationErrors.Add("Không tìm thấy loại hợp đồng để cập nhật.");
                return false;
            }
            SecurityManager.Audit(ObjectCommand.Update, RESOURCE, _dto.ID, _dto.Code);
            return true;
        }

        private bool IsValid()
        {
            // The code lookup runs only when the length rules pass, so an empty code is never
            // searched.
            if (!Validate(_dto))
                return false;
            // Comparing IDs lets an update keep its own code without clashing with itself, while a
            // new type (empty or fresh ID) clashes with any existing row of that code.
            ContractTypeDTO same = GetContractTypeByCode(_dto.Code) as ContractTypeDTO;
            if (same != null && same.ID != _dto.ID)
                ValidationErrors.Add(string.Format("Mã loại hợp đồng [{0}] đã tồn tại.", _dto.Code));
            // The result is decided by the error list, which now also holds the duplicate message
            // if one was added.
            return ValidationErrors.Count == 0;
        }

        /// <summary>False, with the reason in msg, when the type is missing or in use.</summary>
        public static bool DeleteByID(Guid id, ref string msg)
        {
            // The type is loaded first to get the code used in the messages and in the audit
            // entry.
            ContractTypeDTO dto = GetContractTypeByID(id) as ContractTypeDTO;
            if (dto == null)
            {
                msg = "Không tìm thấy loại hợp đồng để xóa.";
                return false;
            }
            // Contracts are checked before sections, so when both use the type, the contract
            // message is the one returned.
            if (Exists("SELECT ID FROM Contract WHERE ContractTypeID = @ID", id))
            {
                msg = string.Format("Loại hợp đồng [{0}] đang được dùng trong hợp đồng, không thể xóa.", dto.Code);
                return false;
            }
            if (Exists("SELECT ID FROM ContractSection WHERE ContractTypeID = @ID", id))
            {
                msg = string.Format("Loại hợp đồng [{0}] đang được dùng trong điều khoản hợp đồng, không thể xóa.", dto.Code);
                return false;
            }
            // The audit entry uses the code read before the delete.
            ContractTypeDT.DeleteByID(id.ToString());
            SecurityManager.Audit(ObjectCommand.Delete, RESOURCE, id, dto.Code);
            return true;
        }

        public static IList<ObjectDTO> GetContractTypeList()
        {
            string[][] table;
            // ContractTypeColumns.All with no value fetches the whole table.
            ContractTypeDT.GetContractTypesByCol(ContractTypeColumns.All, null, out table);
            return table.Select(FromRow).ToList<ObjectDTO>();
        }

        public static ObjectDTO GetContractTypeByID(Guid id)
        {
            string[][] table;
            // Only the first matching row is mapped; null when the lookup reports no row.
            return ContractTypeDT.GetContractTypesByCol(ContractTypeColumns.ID, id.ToString(), out table) ? FromRow(table[0]) : null;
        }

        public static ObjectDTO GetContractTypeByCode(string code)
        {
            string[][] table;
            // IsValid uses this to find a code that another type already holds.
            return ContractTypeDT.GetContractTypesByCol(ContractTypeColumns.Code, code, out table) ? FromRow(table[0]) : null;
        }

        /// <summary>The rows equal to every filter with a value (filters use Code "=").</summary>
        public static IList<ObjectDTO> Search(IList<SearchFilter> filters)
        {
            string[][] table;
            ContractTypeDT.Search(filters, out table);
            return table.Select(FromRow).ToList<ObjectDTO>();
        }

        /// <summary>The first type whose code or name starts with txt, or null.</summary>
        public static ContractTypeDTO Search(string txt)
        {
            string[][] table;
            // Only the first row is returned, even when several types match the prefix.
            return ContractTypeDT.Search(txt, out table) ? FromRow(table[0]) : null;
        }

        // A ContractTypeDT row: ID, Code, Name, ContractSectionID, Description.
        private static ContractTypeDTO FromRow(string[] row)
        {
            // FromRow reads ContractSectionID from index 3 and ToRow writes it back there; the two
            // methods must keep one column order.
            return new ContractTypeDTO
            {
                ID = DBToVarConverter.ToGuid(row[0]),
                Code = DBToVarConverter.ToString(row[1]),
                Name = DBToVarConverter.ToString(row[2]),
                ContractSectionID = DBToVarConverter.ToGuid(row[3]),
                Description = DBToVarConverter.ToString(row[4])
            };
        }

        private static string[] ToRow(ContractTypeDTO dto)
        {
            // Guids go out in their string form; a null Code, Name or Description stays null in
            // the row.
            return new[] { dto.ID.ToString(), dto.Code, dto.Name, dto.ContractSectionID.ToString(), dto.Description };
        }
    }
}
