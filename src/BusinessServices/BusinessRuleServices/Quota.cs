/*
 * Reads and saves quotas with direct SQL through DBAccess, rather than through a DT class or a
 * BusinessObject base. Every read builds on the shared SELECT column list and goes through Query,
 * which maps each DataRow with FromRow. Save gathers all validation errors before touching the
 * database. It then chooses INSERT or UPDATE by whether a row already has the DTO's ID, binds
 * every column as a parameter, and audits only a successful write. Search escapes the user's text
 * with Lookup.ContainsPattern so that wildcard characters match literally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BusinessObjects;
using BusinessObjects.BusinessRules;
using DataAccessServices;
using DataTranslationServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.Security;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>
    /// A customer's quota of golden and priority spots in a block for a period: Code of 1–20
    /// characters and unique, a customer and a block, StartTime no later than EndTime.
    /// </summary>
    public static class Quota
    {
        private const string RESOURCE = "Quota";
        private const string SELECT = "SELECT ID, CustomerID, BlockID, Code, Name, Description, StartTime, EndTime, GoldenPercent," +
            " PriorityPercent, Discount, GoldenPercentBL, PriorityPercentBL, GoldenSpot, PrioritySpot, Status FROM Quota";
        /// <summary>
        /// One rule instance is shared by every Save call, and its ErrorMessage supplies the text
        /// of the code error.
        /// </summary>
        private static readonly ValidateLength CodeRule = new ValidateLength("Code", "Mã", 1, 20);

        /// <summary>
        /// Every quota when text is empty, else those whose code or name contains it
        /// (case-insensitive); ordered by code.
        /// </summary>
        public static IList<QuotaDTO> Search(string text)
        {
            if (string.IsNullOrEmpty(text))
                return Query(SELECT + " ORDER BY Code", null);
            // ContainsPattern backslash-escapes the LIKE wildcards to match ESCAPE '\': text 10%
            // becomes %10\%%, which finds codes or names containing the literal 10%.
            return Query(SELECT + @" WHERE Code LIKE @Text ESCAPE '\' OR Name LIKE @Text ESCAPE '\' ORDER BY Code",
                new Dictionary<string, object> { { "@Text", Lookup.ContainsPattern(text) } });
        }

        /// <summary>The quota of that ID, or null.</summary>
        public static QuotaDTO GetQuotaByID(Guid id)
        {
            return Query(SELECT + " WHERE ID = @ID", new Dictionary<string, object> { { "@ID", id } }).FirstOrDefault();
        }

        /// <summary>
        /// Inserts the quota when no row has its ID (a new ID when it has none), else updates every
        /// column; audited under "Quota". False, with the reasons one a line in msg, when refused.
        /// </summary>
        public static bool Save(QuotaDTO dto, ref string msg)
        {
            List<string> errors = new List<string>();
            // A null Code is rejected without calling the rule.
            if (dto.Code == null || !CodeRule.Validate(dto))
                errors.Add(CodeRule.ErrorMessage);
            if (dto.CustomerID == Guid.Empty)
                errors.Add("Khách hàng của quota không có trong hệ thống");
            if (dto.BlockID == Guid.Empty)
                errors.Add("Block của quota không có trong hệ thống");
            // Equal times pass; only a start after the end is refused.
            if (dto.StartTime > dto.EndTime)
                errors.Add("Thời gian bắt đầu phải nhỏ hơn hoặc bằng thời gian kết thúc");
            // The duplicate check runs even when earlier checks failed, so every problem is
            // reported together; an empty or null code finds nothing here.
            QuotaDTO same = GetQuotaByCode(dto.Code);
            if (same != null && same.ID != dto.ID)
                errors.Add(string.Format("Mã quota [{0}] đã tồn tại.", dto.Code));
            if (errors.Count > 0)
            {
                // Example: an empty Code and a start after the end give two lines, first the
                // rule's message and then the time message.
                msg = string.Join(Environment.NewLine, errors);
                return false;
            }

            // This is computed before an ID is assigned. An empty ID always means new, and a DTO
            // that carries an ID no row has yet is inserted under that ID rather than updated.
            bool isNew = dto.ID == Guid.Empty || GetQuotaByID(dto.ID) == null;
            if (dto.ID == Guid.Empty)
                dto.ID = Guid.NewGuid();
            string sql = isNew
                ? "INSERT INTO Quota (ID, CustomerID, BlockID, Code, Name, Description, StartTime, EndTime, GoldenPercent, PriorityPercent," +
                  " Discount, GoldenPercentBL, PriorityPercentBL, GoldenSpot, PrioritySpot, Status) VALUES (@ID, @CustomerID, @BlockID, @Code," +
                  " @Name, @Description, @StartTime, @EndTime, @GoldenPercent, @PriorityPercent, @Discount, @GoldenPercentBL, @PriorityPercentBL," +
                  " @GoldenSpot, @PrioritySpot, @Status)"
                : "UPDATE Quota SET CustomerID = @CustomerID, BlockID = @BlockID, Code = @Code, Name = @Name, Description = @Description," +
                  " StartTime = @StartTime, EndTime = @EndTime, GoldenPercent = @GoldenPercent, PriorityPercent = @PriorityPercent," +
                  " Discount = @Discount, GoldenPercentBL = @GoldenPercentBL, PriorityPercentBL = @PriorityPercentBL," +
                  " GoldenSpot = @GoldenSpot, PrioritySpot = @PrioritySpot, Status = @Status WHERE ID = @ID";
            // Both statements share this one parameter set; the INSERT uses all of it, and the
            // UPDATE matches the row by @ID.
            bool saved = DBAccess.CreateInstance().DAQuery(sql, new Dictionary<string, object>
            {
                { "@ID", dto.ID }, { "@CustomerID", dto.CustomerID }, { "@BlockID", dto.BlockID }, { "@Code", dto.Code },
                { "@Name", dto.Name }, { "@Description", dto.Description }, { "@StartTime", dto.StartTime }, { "@EndTime", dto.EndTime },
                { "@GoldenPercent", dto.GoldenPercent }, { "@PriorityPercent", dto.PriorityPercent }, { "@Discount", dto.Discount },
                { "@GoldenPercentBL", dto.GoldenPercentBL }, { "@PriorityPercentBL", dto.PriorityPercentBL },
                { "@GoldenSpot", dto.GoldenSpot }, { "@PrioritySpot", dto.PrioritySpot }, { "@Status", dto.Status }
            });
            if (!saved)
            {
                msg = isNew ? "Không thể thêm quota." : "Không tìm thấy quota để cập nhật.";
                return false;
            }
            // The audit command follows the statement chosen: Create for an insert, Update
            // otherwise.
            SecurityManager.Audit(isNew ? ObjectCommand.Create : ObjectCommand.Update, RESOURCE, dto.ID, dto.Code);
            return true;
        }

        private static QuotaDTO GetQuotaByCode(string code)
        {
            // Null or empty codes return null without a query, so Save's duplicate check skips
            // them.
            if (string.IsNullOrEmpty(code))
                return null;
            return Query(SELECT + " WHERE Code = @Code", new Dictionary<string, object> { { "@Code", code } }).FirstOrDefault();
        }

        private static IList<QuotaDTO> Query(string sql, IDictionary<string, object> parameters)
        {
            DataSet ds;
            // Search passes null parameters for the unfiltered list.
            DBAccess.CreateInstance().ExecuteQuery(sql, out ds, parameters);
            return ds.Tables[0].Rows.Cast<DataRow>().Select(FromRow).ToList();
        }

        private static QuotaDTO FromRow(DataRow row)
        {
            // A NULL CustomerID or BlockID loads as Guid.Empty, which Save then refuses, so such a
            // row must get both before it can be saved again; Status is read as an Int32 and
            // narrowed to short.
            return new QuotaDTO
            {
                ID = (Guid)row["ID"],
                CustomerID = row["CustomerID"] as Guid? ?? Guid.Empty,
                BlockID = row["BlockID"] as Guid? ?? Guid.Empty,
                Code = row["Code"] as string,
                Name = row["Name"] as string,
                Description = row["Description"] as string,
                StartTime = DBToVarConverter.ToDateTime(row["StartTime"]),
                EndTime = DBToVarConverter.ToDateTime(row["EndTime"]),
                GoldenPercent = DBToVarConverter.ToDecimal(row["GoldenPercent"]),
                PriorityPercent = DBToVarConverter.ToDecimal(row["PriorityPercent"]),
                Discount = DBToVarConverter.ToDecimal(row["Discount"]),
                GoldenPercentBL = DBToVarConverter.ToDecimal(row["GoldenPercentBL"]),
                PriorityPercentBL = DBToVarConverter.ToDecimal(row["PriorityPercentBL"]),
                GoldenSpot = DBToVarConverter.ToInt32(row["GoldenSpot"]),
                PrioritySpot = DBToVarConverter.ToInt32(row["PrioritySpot"]),
                Status = (short)DBToVarConverter.ToInt32(row["Status"])
            };
        }
    }
}
