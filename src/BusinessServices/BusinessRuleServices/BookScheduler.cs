/*
 * Inserts booking schedules and reads them back by code through BookSchedulerDT, which works with
 * rows of strings. Save applies the code length rule and rejects a code that
 * GetBookSchedulerByCode already finds. It then gives the DTO an ID if needed and passes the
 * fields to BookSchedulerDT.Insert in a fixed column order. On success it writes a Create entry to
 * the audit trail through SecurityManager. Messages collect in the base class's ValidationErrors.
 */
using System;
using BusinessObjects;
using BusinessObjects.BusinessRules;
using DataTranslationServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.DataTranslationServices.DT;
using TVAMS.Security;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>
    /// A booking schedule (lịch book): the spots of one tape of a contract section on a channel.
    /// </summary>
    public class BookScheduler : BusinessObject
    {
        private const string RESOURCE = "BookScheduler";
        private readonly BookSchedulerDTO _dto;

        public BookScheduler(BookSchedulerDTO dto)
        {
            _dto = dto;
            // The code must be 1 to 100 characters long.
            AddRule(new ValidateLength("Code", "Mã lịch book", 1, 100));
        }

        /// <summary>The schedule's code: the customer's code, ':', the brand, e.g. "KH01:OMO".</summary>
        public static string GetCode(string customerCode, string brandName)
        {
            // Both parts are trimmed, so " KH01 " and "OMO " give "KH01:OMO"; a null part throws
            // when Trim is called on it.
            return customerCode.Trim() + ":" + brandName.Trim();
        }

        public static BookSchedulerDTO GetBookSchedulerByCode(string code)
        {
            string[][] table;
            // A false result means no row matched, so the method returns null.
            if (!BookSchedulerDT.GetBookSchedulerByCode(code, out table))
                return null;
            // Only the first row is used; indexes 0 to 13 follow the same column order that Save
            // passes to Insert.
            string[] row = table[0];
            return new BookSchedulerDTO
            {
                ID = DBToVarConverter.ToGuid(row[0]),
                Code = row[1],
                Name = row[2],
                Note = row[3],
                ChanelID = DBToVarConverter.ToGuid(row[4]),
                TapeID = DBToVarConverter.ToGuid(row[5]),
                ContractSectionID = DBToVarConverter.ToGuid(row[6]),
                ContractID = DBToVarConverter.ToGuid(row[7]),
                RegisterDate = DBToVarConverter.ToDateTime(row[8]),
                ValidFrom = DBToVarConverter.ToDateTime(row[9]),
                ValidToDate = DBToVarConverter.ToDateTime(row[10]),
                Status = (ScheduleStatus)DBToVarConverter.ToInt32(row[11]),
                SpotCount = DBToVarConverter.ToInt32(row[12]),
                UserID = DBToVarConverter.ToGuid(row[13])
            };
        }

        /// <summary>Inserts the schedule, refusing a code already used.</summary>
        public bool Save()
        {
            if (!Validate(_dto))
                return false;
            // The duplicate lookup runs only after the rules pass, so a code of bad length is
            // reported without a query.
            if (GetBookSchedulerByCode(_dto.Code) != null)
            {
                ValidationErrors.Add(string.Format("Lịch book [{0}] đã tồn tại.", _dto.Code));
                return false;
            }
            // The ID is set before the insert, so the stored row, the audit entry and the caller's
            // DTO all share it.
            if (_dto.ID == Guid.Empty)
                _dto.ID = Guid.NewGuid();
            // Status goes in as a short; this array order must match both the table's columns and
            // the indexes read in GetBookSchedulerByCode.
            if (!BookSchedulerDT.Insert(new object[] { _dto.ID, _dto.Code, _dto.Name, _dto.Note, _dto.ChanelID, _dto.TapeID,
                _dto.ContractSectionID, _dto.ContractID, _dto.RegisterDate, _dto.ValidFrom, _dto.ValidToDate, (short)_dto.Status,
                _dto.SpotCount, _dto.UserID }))
            {
                ValidationErrors.Add("Không thể thêm lịch book.");
                return false;
            }
            // The audit entry is written only after a successful insert.
            SecurityManager.Audit(ObjectCommand.Create, RESOURCE, _dto.ID, _dto.Code);
            return true;
        }
    }
}
