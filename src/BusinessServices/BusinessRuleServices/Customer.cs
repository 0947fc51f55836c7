/*
 * Reads and writes rows of the Customer table through DBAccess and audits each successful save.
 * Every read builds its SQL from the shared SELECT plus a WHERE, JOIN or ORDER BY, runs it in
 * Query and maps each row with FromRow, so reads return customers in the order the SQL gives. Save
 * checks the code and name rules and code uniqueness, then chooses an insert or an update before
 * it writes and calls SecurityManager.Audit.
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
    public static class Customer
    {
        /// <summary>
        /// Resource name passed to SecurityManager.Audit for every create or update.
        /// </summary>
        private const string RESOURCE = "Customer";
        /// <summary>
        /// FromRow reads these columns by name, and every query appends its clauses after the alias
        /// c, so a new column must be added both here and in FromRow.
        /// </summary>
        private const string SELECT = "SELECT c.ID, c.CustomerGroupID, c.Code, c.Name, c.Phone, c.PrintedName, c.TaxCode, c.Fax," +
            " c.Description, c.Address, c.ERPCode, c.Status, c.Kind FROM Customer c";
        private static readonly ValidateLength CodeRule = new ValidateLength("Code", "Mã", 1, 20);
        private static readonly ValidateLength NameRule = new ValidateLength("Name", "Tên", 1, 200);

        /// <summary>The customer of that ID, or null.</summary>
        public static CustomerDTO GetCustomerByID(Guid id)
        {
            return Query(SELECT + " WHERE c.ID = @ID", new Dictionary<string, object> { { "@ID", id } }).FirstOrDefault();
        }

        /// <summary>The customer of that code (case-insensitive), or null.</summary>
        public static CustomerDTO GetCustomerByCode(string code)
        {
            // A null or empty code returns null without querying, so Save skips the uniqueness
            // check when the code is missing; the rule check has already reported it.
            if (string.IsNullOrEmpty(code))
                return null;
            return Query(SELECT + " WHERE c.Code = @Code", new Dictionary<string, object> { { "@Code", code } }).FirstOrDefault();
        }

        /// <summary>
        /// Every customer when text is empty, else those whose code or name contains it
        /// (case-insensitive); ordered by code.
        /// </summary>
        public static IList<CustomerDTO> Search(string text)
        {
            if (string.IsNullOrEmpty(text))
                return Query(SELECT + " ORDER BY c.Code", null);
            // ContainsPattern escapes \, %, _ and [ so the text matches literally; for example
            // "50%" becomes "%50\%%", matching only values containing "50%".
            return Query(SELECT + @" WHERE c.Code LIKE @Text ESCAPE '\' OR c.Name LIKE @Text ESCAPE '\' ORDER BY c.Code",
                new Dictionary<string, object> { { "@Text", Lookup.ContainsPattern(text) } });
        }

        /// <summary>
        /// Inserts the customer when no row has its ID (a new ID when it has none), else updates
        /// every column; audited under "Customer". Code of 1–20 and Name of 1–200 characters, the
        /// code unique. Status and Kind are stored as given. False, with the reasons one a line in
        /// msg, when it is refused.
        /// </summary>
        public static bool Save(CustomerDTO dto, ref string msg)
        {
            List<string> errors = new List<string>();
            // A null code is reported directly rather than passed to the rule.
            if (dto.Code == null || !CodeRule.Validate(dto))
                errors.Add(CodeRule.ErrorMessage);
            if (dto.Name == null || !NameRule.Validate(dto))
                errors.Add(NameRule.ErrorMessage);
            CustomerDTO same = GetCustomerByCode(dto.Code);
            // A row with the same code but the same ID is this customer, so saving it with its
            // code unchanged is allowed.
            if (same != null && same.ID != dto.ID)
                errors.Add(string.Format("Mã khách hàng [{0}] đã tồn tại.", dto.Code));
            // All failures are gathered first so msg lists every reason at once.
            if (errors.Count > 0)
            {
                msg = string.Join(Environment.NewLine, errors);
                return false;
            }

            // isNew is decided before an ID is generated: an empty ID is new without a query, and
            // a given ID with no row is inserted under that ID.
            bool isNew = dto.ID == Guid.Empty || GetCustomerByID(dto.ID) == null;
            if (dto.ID == Guid.Empty)
                dto.ID = Guid.NewGuid();
            string sql = isNew
                ? "INSERT INTO Customer (ID, CustomerGroupID, Code, Name, Phone, PrintedName, TaxCode, Fax, Description, Address, ERPCode, Status, Kind)" +
                  " VALUES (@ID, @CustomerGroupID, @Code, @Name, @Phone, @PrintedName, @TaxCode, @Fax, @Description, @Address, @ERPCode, @Status, @Kind)"
                : "UPDATE Customer SET CustomerGroupID = @CustomerGroupID, Code = @Code, Name = @Name, Phone = @Phone, PrintedName = @PrintedName," +
                  " TaxCode = @TaxCode, Fax = @Fax, Description = @Description, Address = @Address, ERPCode = @ERPCode, Status = @Status, Kind = @Kind" +
                  " WHERE ID = @ID";
            // An empty CustomerGroupID is stored as NULL, and FromRow turns NULL back into
            // Guid.Empty, so the value survives a round trip.
            bool saved = DBAccess.CreateInstance().DAQuery(sql, new Dictionary<string, object>
            {
                { "@ID", dto.ID },
                { "@CustomerGroupID", dto.CustomerGroupID == Guid.Empty ? (object)DBNull.Value : dto.CustomerGroupID },
                { "@Code", dto.Code }, { "@Name", dto.Name }, { "@Phone", dto.Phone }, { "@PrintedName", dto.PrintedName },
                { "@TaxCode", dto.TaxCode }, { "@Fax", dto.Fax }, { "@Description", dto.Description }, { "@Address", dto.Address },
                { "@ERPCode", dto.ERPCode }, { "@Status", dto.Status }, { "@Kind", dto.Kind }
            });
            if (!saved)
            {
                // An update can still fail when the row found at isNew has been deleted since.
                msg = isNew ? "Không thể thêm khách hàng." : "Không tìm thấy khách hàng để cập nhật.";
                return false;
            }
            // Audit runs only after the write succeeds, with the code as the description.
            SecurityManager.Audit(isNew ? ObjectCommand.Create : ObjectCommand.Update, RESOURCE, dto.ID, dto.Code);
            return true;
        }

        /// <summary>
        /// With dif false, the customers that have a contract section the promotion applies to; with
        /// dif true, those that have a contract section it does not apply to yet. Ordered by code.
        /// </summary>
        public static IList<CustomerDTO> GetCustomerListByPromotion(Guid promotionID, bool dif)
        {
            // Both variants are correlated on c.ID, so the outer EXISTS keeps a customer when any
            // section of any of its contracts matches.
            string sections = dif
                ? "SELECT cs.ID FROM ContractSection cs JOIN Contract ct ON ct.ID = cs.ContractID" +
                  " WHERE ct.CustomerID = c.ID AND NOT EXISTS (SELECT ps.ID FROM PromotionSection ps" +
                  " WHERE ps.ContractSectionID = cs.ID AND ps.PromotionID = @PromotionID)"
                : "SELECT cs.ID FROM ContractSection cs JOIN Contract ct ON ct.ID = cs.ContractID" +
                  " JOIN PromotionSection ps ON ps.ContractSectionID = cs.ID" +
                  " WHERE ct.CustomerID = c.ID AND ps.PromotionID = @PromotionID";
            return Query(SELECT + " WHERE EXISTS (" + sections + ") ORDER BY c.Code",
                new Dictionary<string, object> { { "@PromotionID", promotionID } });
        }

        /// <summary>
        /// The customer who signed the contract of that code, or null.
        /// </summary>
        public static CustomerDTO GetCustomerByContractCode(string contractCode)
        {
            // When several contracts share the code, FirstOrDefault returns the customer of the
            // first row.
            return Query(SELECT + " JOIN Contract ct ON ct.CustomerID = c.ID WHERE ct.Code = @Code",
                new Dictionary<string, object> { { "@Code", contractCode } }).FirstOrDefault();
        }

        private static IList<CustomerDTO> Query(string sql, IDictionary<string, object> parameters)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(sql, out ds, parameters);
            // Only the first table of the DataSet is read.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(FromRow).ToList();
        }

        private static CustomerDTO FromRow(DataRow row)
        {
            // The as casts turn DBNull into null for the text columns, while ID must be non-null
            // or the cast throws.
            return new CustomerDTO
            {
                ID = (Guid)row["ID"],
                CustomerGroupID = row["CustomerGroupID"] as Guid? ?? Guid.Empty,
                Code = row["Code"] as string,
                Name = row["Name"] as string,
                Phone = row["Phone"] as string,
                PrintedName = row["PrintedName"] as string,
                TaxCode = row["TaxCode"] as string,
                Fax = row["Fax"] as string,
                Description = row["Description"] as string,
                Address = row["Address"] as string,
                ERPCode = row["ERPCode"] as string,
                Status = (short)DBToVarConverter.ToInt32(row["Status"]),
                Kind = (short)DBToVarConverter.ToInt32(row["Kind"])
            };
        }
    }
}
