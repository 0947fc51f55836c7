/*
 * Tests the save, delete and search rules of contract types, day sessions, promotions and slots
 * through their manage controllers. When a rule refuses, a controller returns false and fills
 * ValidationErrors. Helpers read the audit rows an object leaves, as resource code and action
 * number, and one shared code check covers the three coded types. Referencing rows are made with
 * Rows and TestDb.Exec, so a test can put a reference in place, see the delete refused with its
 * reason, remove the reference and delete again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.BusinessServices.UCController;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.PresentationServices.Forms;
using TVAMS.PresentationServices.ViewObjects;
using Xunit;

namespace TVAMS.Tests.BusinessServices
{
    /// <summary>
    /// The rules of the contract type, day session, promotion and slot objects, through the
    /// controllers of their manage screens.
    /// </summary>
    public class BusinessRuleTests
    {
        /// <summary>
        /// Fixed March bounds. The slot delete message shows them as dd/MM/yyyy.
        /// </summary>
        private static readonly DateTime Mar1 = new DateTime(2024, 3, 1), Mar31 = new DateTime(2024, 3, 31);

        /// <summary>
        /// xUnit builds a new instance for each test, so each test runs signed in as its own new
        /// user.
        /// </summary>
        public BusinessRuleTests()
        {
            TestDb.SignIn(TestDb.NewUser());
        }

        private static Guid IDOf(ObjectDTO dto)
        {
            // The ID is read by reflection from the DTO's runtime type.
            return (Guid)dto.GetType().GetProperty("ID").GetValue(dto, null);
        }

        private static string[] AuditOf(Guid objectID)
        {
            // One "ResourceCode Action" string per audit row of the object, ordered by action
            // number. In these tests Add shows as 0 and Delete as 2.
            return TestDb.Query("SELECT r.Code, a.Action FROM Audit a JOIN Resource r ON r.ID = a.ResourceID WHERE a.ObjectID = @p0" +
                " ORDER BY a.Action", objectID).Select(row => row[0] + " " + row[1]).ToArray();
        }

        private static void CheckCodes(UCManageInfoCtrl ctrl, Func<string, ObjectDTO> newDTO, string resource, string duplicate)
        {
            // An empty code breaks the 1-to-20 length rule, and that is the only error reported.
            Assert.False(ctrl.Add(newDTO("")));
            Assert.Equal(new[] { "Mã phải có độ dài trong khoảng 1 đến 20 ký tự." }, ctrl.ValidationErrors);

            string code = TestDb.NewCode("M");
            ObjectDTO saved = newDTO(code);
            Assert.True(ctrl.Add(saved));
            // A successful Add leaves exactly one audit row, with action 0, under the given
            // resource code.
            Assert.Equal(new[] { resource + " 0" }, AuditOf(IDOf(saved)));

            // The same code in lower case counts as a duplicate. The message repeats the code as
            // it was typed.
            Assert.False(ctrl.Add(newDTO(code.ToLowerInvariant())));
            Assert.Equal(new[] { string.Format(duplicate, code.ToLowerInvariant()) }, ctrl.ValidationErrors);
            // A search with Code "=" the saved code returns only the saved row.
            IList<ObjectDTO> found = ctrl.Search(new List<SearchFilter> { new SearchFilter { Name = "Code", Code = "=", DefaultValue = code } });
            Assert.Equal(new[] { IDOf(saved) }, found.Select(IDOf));
        }

        [Fact]
        public void Save_refuses_an_empty_code_and_a_code_already_used_and_audits_what_it_saves()
        {
            CheckCodes(new UCManageContractTypeCtrl(), code => new ContractTypeDTO { Code = code, Name = "Loại" },
                "ContractType", "Mã loại hợp đồng [{0}] đã tồn tại.");
            CheckCodes(new UCManageDaySessionCtrl(), code => new DaySessionDTO { Code = code, Name = "Buổi" },
                "DaySession", "Mã buổi phát sóng [{0}] đã tồn tại.");
            CheckCodes(new UCManagePromotionCtrl(), code => new PromotionDTO { Code = code, Name = "Khuyến mãi" },
                "Promotion", "Mã khuyến mãi [{0}] đã tồn tại.");
        }

        [Fact]
        public void A_slot_must_start_no_later_than_it_ends_and_belong_to_a_CUT()
        {
            Guid cut = Rows.NewSubBlock(Rows.NewBlock(), 1);
            UCManageSlotCtrl ctrl = new UCManageSlotCtrl();

            // Start after end gives only the date reason. A missing SubBlockID gives only the CUT
            // reason.
            Assert.False(ctrl.Add(new SlotDTO { SubBlockID = cut, StartDate = Mar31, EndDate = Mar1 }));
            Assert.Equal(new[] { "Ngày bắt đầu phải nhỏ hơn hoặc bằng ngày kết thúc" }, ctrl.ValidationErrors);
            Assert.False(ctrl.Add(new SlotDTO { StartDate = Mar1, EndDate = Mar31 }));
            Assert.Equal(new[] { "Slot phải thuộc một CUT có trong hệ thống." }, ctrl.ValidationErrors);
            // Neither refused Add left a slot on the CUT.
            Assert.Empty(Slot.GetSlotBySubBlock(cut));

            // A start equal to the end is allowed.
            SlotDTO oneDay = new SlotDTO { SubBlockID = cut, StartDate = Mar1, EndDate = Mar1 };
            Assert.True(ctrl.Add(oneDay));
            oneDay.EndDate = Mar1.AddDays(-1);
            // The refused Update leaves the stored EndDate as it was.
            Assert.False(ctrl.Update(oneDay));
            Assert.Equal(Mar1, Slot.GetSlotByID(oneDay.ID).EndDate);
        }

        /// <summary>
        /// A refused delete reports exactly one reason, and the row can still be fetched.
        /// </summary>
        private static void AssertRefused(UCManageInfoCtrl ctrl, Guid id, string message)
        {
            Assert.False(ctrl.Delete(id));
            Assert.Equal(new[] { message }, ctrl.ValidationErrors);
            Assert.NotNull(ctrl.GetByID(id));
        }

        /// <summary>
        /// After a delete the row is gone but its audit remains: the add (0) and the delete (2).
        /// </summary>
        private static void AssertDeleted(UCManageInfoCtrl ctrl, Guid id, string resource)
        {
            Assert.True(ctrl.Delete(id));
            Assert.Null(ctrl.GetByID(id));
            Assert.Equal(new[] { resource + " 0", resource + " 2" }, AuditOf(id));
        }

        [Fact]
        public void Delete_refuses_a_row_still_in_use_with_the_reason_and_deletes_it_once_free()
        {
            UCManageContractTypeCtrl types = new UCManageContractTypeCtrl();
            ContractTypeDTO type = new ContractTypeDTO { Code = TestDb.NewCode("LHD"), Name = "Loại" };
            Assert.True(types.Add(type));
            Guid section = Rows.NewSection(type.ID);
            // The section already carries the type, as the later UPDATE that clears it shows. Its
            // contract gets the type too. The contract reason comes first, and the section reason
            // appears only once the contract no longer uses the type.
            TestDb.Exec("UPDATE Contract SET ContractTypeID = @p0 WHERE ID = (SELECT ContractID FROM ContractSection WHERE ID = @p1)", type.ID, section);
            AssertRefused(types, type.ID, string.Format("Loại hợp đồng [{0}] đang được dùng trong hợp đồng, không thể xóa.", type.Code));
            TestDb.Exec("UPDATE Contract SET ContractTypeID = NULL WHERE ID = (SELECT ContractID FROM ContractSection WHERE ID = @p0)", section);
            AssertRefused(types, type.ID, string.Format("Loại hợp đồng [{0}] đang được dùng trong điều khoản hợp đồng, không thể xóa.", type.Code));
            TestDb.Exec("UPDATE ContractSection SET ContractTypeID = NULL WHERE ID = @p0", section);
            AssertDeleted(types, type.ID, "ContractType");

            UCManageDaySessionCtrl sessions = new UCManageDaySessionCtrl();
            DaySessionDTO session = new DaySessionDTO { Code = TestDb.NewCode("BUOI"), Name = "Buổi tối" };
            Assert.True(sessions.Add(session));
            // The block keeps the session in use until its DaySessionID is cleared.
            Guid block = Rows.NewBlock(session.ID);
            AssertRefused(sessions, session.ID, string.Format("Buổi phát sóng [{0}] đang có block, không thể xóa.", session.Code));
            TestDb.Exec("UPDATE Block SET DaySessionID = NULL WHERE ID = @p0", block);
            AssertDeleted(sessions, session.ID, "DaySession");

            UCManagePromotionCtrl promotions = new UCManagePromotionCtrl();
            PromotionDTO promotion = new PromotionDTO { Code = TestDb.NewCode("KM"), Name = "Tết", Discount = 10 };
            Assert.True(promotions.Add(promotion));
            // A promotion is refused for its sections first, then for its programs. Saving an
            // empty list clears each link.
            Assert.True(promotions.SaveSections(promotion.ID, new List<ContractSectionDTO> { ContractSection.GetContractSectionByID(section) }));
            AssertRefused(promotions, promotion.ID, string.Format("Khuyến mãi [{0}] đang áp dụng cho điều khoản hợp đồng, không thể xóa.", promotion.Code));
            Assert.True(promotions.SaveSections(promotion.ID, new List<ContractSectionDTO>()));
            Guid program = Rows.Insert("INSERT INTO Program (ID, Code, Name) VALUES (@p0, @p1, @p1)", TestDb.NewCode("CT"));
            Assert.True(promotions.SavePrograms(promotion.ID, new List<ProgramModel> { new ProgramModel { ID = program } }));
            AssertRefused(promotions, promotion.ID, string.Format("Khuyến mãi [{0}] đang áp dụng cho chương trình, không thể xóa.", promotion.Code));
            Assert.True(promotions.SavePrograms(promotion.ID, new List<ProgramModel>()));
            AssertDeleted(promotions, promotion.ID, "Promotion");

            UCManageSlotCtrl slots = new UCManageSlotCtrl();
            // The slot's CUT hangs on the block from the day-session part of this test. A booked
            // spot blocks the delete, and the reason shows the slot's dates.
            SlotDTO slot = new SlotDTO { SubBlockID = Rows.NewSubBlock(block, 1), StartDate = Mar1, EndDate = Mar31 };
            Assert.True(slots.Add(slot));
            Guid spot = Rows.NewSpot(slot.ID, Mar1);
            AssertRefused(slots, slot.ID, "Slot 01/03/2024 - 31/03/2024 đã có spot được book, không thể xóa.");
            TestDb.Exec("DELETE FROM Spot WHERE ID = @p0", spot);
            AssertDeleted(slots, slot.ID, "Slot");
        }

        [Fact]
        public void Saving_a_promotions_sections_replaces_them_and_splits_the_customers_by_what_is_left()
        {
            UCManagePromotionCtrl ctrl = new UCManagePromotionCtrl();
            PromotionDTO promotion = new PromotionDTO { Code = TestDb.NewCode("KM"), Name = "Hè" };
            Assert.True(ctrl.Add(promotion));
            Guid customer = Rows.Insert("INSERT INTO Customer (ID, Code) VALUES (@p0, @p1)", TestDb.NewCode("KH"));
            ContractSectionDTO first = ContractSection.GetContractSectionByID(Rows.NewSection(customerID: customer));
            ContractSectionDTO second = ContractSection.GetContractSectionByID(Rows.NewSection(customerID: customer));
            // With dif false, the customer is listed once one of their sections is in the
            // promotion. With dif true, here, they stay listed while one of their sections is
            // still outside it.
            Func<bool, IEnumerable<Guid>> customers = dif => ctrl.GetCustomerList(promotion.ID, dif).Select(c => c.ID);

            Assert.DoesNotContain(customer, customers(false));
            Assert.True(ctrl.SaveSections(promotion.ID, new List<ContractSectionDTO> { first }));
            Assert.Equal(new[] { customer }, customers(false));
            Assert.Contains(customer, customers(true));

            // The repeated second section is saved only once. With both sections in, the customer
            // drops out of the true list.
            Assert.True(ctrl.SaveSections(promotion.ID, new List<ContractSectionDTO> { first, second, second }));
            Assert.Equal(new[] { first.ID, second.ID }.OrderBy(id => id), ctrl.GetSections(promotion.ID).Select(s => s.ID).OrderBy(id => id));
            Assert.DoesNotContain(customer, customers(true));

            // Saving replaces the whole set, so first is removed.
            Assert.True(ctrl.SaveSections(promotion.ID, new List<ContractSectionDTO> { second }));
            Assert.Equal(new[] { second.ID }, ctrl.GetSections(promotion.ID).Select(s => s.ID));
        }

        [Fact]
        public void Search_by_text_gives_the_first_code_or_name_starting_with_it_or_nothing()
        {
            UCManageDaySessionCtrl ctrl = new UCManageDaySessionCtrl();
            string code = TestDb.NewCode("BUOI");
            DaySessionDTO session = new DaySessionDTO { Code = code, Name = "Tên" + code };
            Assert.True(ctrl.Add(session));
            // GetFullCode matches the code regardless of case and returns code and name joined by
            // " - ".
            Assert.Equal(session.Code + " - " + session.Name, ctrl.GetFullCode(session.Code.ToLowerInvariant()));
            // Search also matches the name, regardless of case.
            Assert.Equal(session.ID, ((DaySessionDTO)DaySession.Search(session.Name.ToUpperInvariant())).ID);

            string none = TestDb.NewCode("KHONGCO");
            // Unknown text gives null from each Search and an empty string from each GetFullCode.
            Assert.Null(DaySession.Search(none));
            Assert.Null(ContractType.Search(none));
            Assert.Null(Promotion.Search(none));
            Assert.Equal("", ctrl.GetFullCode(none));
            Assert.Equal("", new UCManageContractTypeCtrl().GetFullCode(none));
            Assert.Equal("", new UCManagePromotionCtrl().GetFullCode(none));
        }

        [Fact]
        public void GetCodeFrom_takes_the_code_back_out_of_ToCode_and_a_bare_code_as_it_is()
        {
            Assert.Equal("KM01 - Khuyến mãi Tết", ObjectModel.ToCode("KM01", "Khuyến mãi Tết"));
            // GetCodeFrom still yields just KM01 when the name itself contains " - ".
            Assert.Equal("KM01", ObjectModel.GetCodeFrom(ObjectModel.ToCode("KM01", "Khuyến mãi - Tết")));
            Assert.Equal("KM01", ObjectModel.GetCodeFrom("KM01"));
            // Spaces around a bare code are trimmed.
            Assert.Equal("KM01", ObjectModel.GetCodeFrom(" KM01 "));
        }
    }
}
