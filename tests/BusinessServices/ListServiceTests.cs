/*
 * Tests customer saves, quota saves, and customer and audit search against the test database. The
 * constructor signs in a fresh user before each test, so the audit rows each test writes carry
 * that user's name, which the search test relies on. Each test builds its own rows from new codes
 * made by TestDb.NewCode. Saved DTOs are read back through Customer.Search, Quota.GetQuotaByID and
 * direct SQL on the Audit table.
 */
using System;
using System.Linq;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using Xunit;

namespace TVAMS.Tests.BusinessServices
{
    /// <summary>The customer, quota and audit services behind the list screens.</summary>
    public class ListServiceTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own user; its UserName
        /// is matched later against Audit.Search results.
        /// </summary>
        private readonly AppUserDTO _user = TestDb.NewUser();

        public ListServiceTests()
        {
            TestDb.SignIn(_user);
        }

        /// <summary>
        /// Saves an active customer (Status 1) and fails the calling test with Save's message if it
        /// is refused. The same DTO is returned, and callers rely on its ID having been set by the
        /// save.
        /// </summary>
        private static CustomerDTO SavedCustomer(string code, string name)
        {
            string msg = null;
            CustomerDTO dto = new CustomerDTO { Code = code, Name = name, Status = 1 };
            Assert.True(Customer.Save(dto, ref msg), msg);
            return dto;
        }

        [Fact]
        public void Customer_Save_refuses_an_empty_or_used_code_and_an_update_keeps_the_ID_and_writes_the_group()
        {
            string msg = null;
            // An empty code is refused on length alone, before any uniqueness check, and the
            // message states the allowed range.
            Assert.False(Customer.Save(new CustomerDTO { Code = "", Name = "Tên" }, ref msg));
            Assert.Equal("Mã phải có độ dài trong khoảng 1 đến 20 ký tự.", msg);

            // The code is upper-cased so that the lower-cased copy used below differs from it only
            // in case.
            string code = TestDb.NewCode("KH").ToUpperInvariant();
            CustomerDTO saved = SavedCustomer(code, "Tên");
            // The uniqueness check ignores case, so the lower-case copy of an existing code is
            // refused. The message quotes the code as it was given, not as it was stored.
            Assert.False(Customer.Save(new CustomerDTO { Code = code.ToLowerInvariant(), Name = "Khác" }, ref msg));
            Assert.Equal(string.Format("Mã khách hàng [{0}] đã tồn tại.", code.ToLowerInvariant()), msg);

            // A group row needs only ID and Code here; Rows.Insert returns the ID it generated.
            Guid group = Rows.Insert("INSERT INTO CustomerGroup (ID, Code) VALUES (@p0, @p1)", TestDb.NewCode("G"));
            saved.CustomerGroupID = group;
            // Saving the same DTO again, with its ID now set, is an update: Search finds a single
            // row with the same ID and the new group.
            Assert.True(Customer.Save(saved, ref msg), msg);
            CustomerDTO stored = Customer.Search(code).Single();
            Assert.Equal(saved.ID, stored.ID);
            Assert.Equal(group, stored.CustomerGroupID);
            // Each save writes one audit row under the Customer resource, so the insert and the
            // update give action values 0 and 1.
            Assert.Equal(new[] { "Customer 0", "Customer 1" }, TestDb.Query(
                "SELECT r.Code, a.Action FROM Audit a JOIN Resource r ON r.ID = a.ResourceID WHERE a.ObjectID = @p0 ORDER BY a.Action",
                saved.ID).Select(row => row[0] + " " + row[1]));
        }

        [Fact]
        public void Quota_Save_refuses_a_quota_without_a_customer_or_with_reversed_dates()
        {
            // The customer row exists, but quota.CustomerID is left unset so that the first save
            // has no customer.
            Guid customer = Rows.Insert("INSERT INTO Customer (ID, Code) VALUES (@p0, @p1)", TestDb.NewCode("KH"));
            DateTime mar1 = new DateTime(2024, 3, 1), mar31 = new DateTime(2024, 3, 31);
            QuotaDTO quota = new QuotaDTO { Code = TestDb.NewCode("Q"), BlockID = Rows.NewBlock(), StartTime = mar1, EndTime = mar31, Status = 1 };
            string msg = null;

            // The customer check fails first, even though the dates are valid at this point.
            Assert.False(Quota.Save(quota, ref msg));
            Assert.Equal("Khách hàng của quota không có trong hệ thống", msg);
            quota.CustomerID = customer;
            // A start one day after the end (1 April against 31 March) is refused with the
            // date-order message.
            quota.StartTime = mar31.AddDays(1);
            Assert.False(Quota.Save(quota, ref msg));
            Assert.Equal("Thời gian bắt đầu phải nhỏ hơn hoặc bằng thời gian kết thúc", msg);

            // Equal start and end dates pass, so the rule is start ≤ end.
            quota.StartTime = mar31;
            Assert.True(Quota.Save(quota, ref msg), msg);
            // Save filled quota.ID, and the stored quota points at the customer.
            Assert.Equal(customer, Quota.GetQuotaByID(quota.ID).CustomerID);
        }

        [Fact]
        public void Search_narrows_customers_and_the_audit_trail_to_a_part_of_the_text_in_any_case()
        {
            // The fresh code is embedded in the customer name, so a slice of it can match only
            // this customer.
            string mark = TestDb.NewCode("m");
            CustomerDTO byName = SavedCustomer(TestDb.NewCode("KH"), "Công ty " + mark);
            CustomerDTO other = SavedCustomer(TestDb.NewCode("KH"), "Khác");

            // Six characters from offset 2 of the mark, upper-cased, find the customer by its
            // name. Matching is on any part of the text and ignores case; the mark must be at
            // least 8 characters long.
            Assert.Equal(new[] { byName.ID }, Customer.Search(mark.Substring(2, 6).ToUpperInvariant()).Select(c => c.ID));
            Assert.Equal(new[] { other.ID }, Customer.Search(other.Code.Substring(3).ToUpperInvariant()).Select(c => c.ID));

            // The audit trail can be searched by the customer code text, which gives only the
            // audit row of other's save.
            Assert.Equal(new[] { other.ID }, Audit.Search(other.Code.Substring(3).ToUpperInvariant()).Select(a => a.ObjectID));
            // Part of the user name finds the audit rows of both saves, since both ran as this
            // test's user, and every hit carries that user's exact name.
            var byUser = Audit.Search(_user.UserName.Substring(2).ToUpperInvariant());
            Assert.Equal(new[] { byName.ID, other.ID }.OrderBy(id => id), byUser.Select(a => a.ObjectID).OrderBy(id => id));
            Assert.All(byUser, a => Assert.Equal(_user.UserName, a.UserName));
        }
    }
}
