/*
 * Drives the generic manage-info form end to end through ManageScreen against the test database.
 * The theory runs with three controllers and adds, finds, edits and deletes records. It then shows
 * that a record referenced by another row refuses deletion with an error naming its code. The
 * promotion test attaches contract sections and a program, then reopens the screen to check that
 * both lists were saved. The slot tests pick a CUT in the parent box, then add, edit, apply to
 * sibling CUTs and split slots, checking the status label text.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TVAMS.BusinessServices.UCController;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.PresentationServices.ViewObjects;
using TVAMS.Tests.BusinessServices;
using Xunit;

namespace TVAMS.Tests.PresentationServices
{
    public class ManageInfoFrmTests
    {
        /// <summary>
        /// Maps the theory's name to a controller; any name not matched, "Promotion" included,
        /// falls to the promotion controller.
        /// </summary>
        private static UCManageInfoCtrl Controller(string name)
        {
            switch (name)
            {
                case "ContractType": return new UCManageContractTypeCtrl();
                case "DaySession": return new UCManageDaySessionCtrl();
                default: return new UCManagePromotionCtrl();
            }
        }

        /// <summary>A row that uses the object, so that it can't be deleted.</summary>
        private static void Use(string name, Guid id)
        {
            // Each branch inserts a dependent row that points at id: a contract section for a
            // contract type, a block for a day session, and for a promotion a PromotionSection row
            // joining it to a new contract section.
            switch (name)
            {
                case "ContractType": Rows.NewSection(contractTypeID: id); break;
                case "DaySession": Rows.NewBlock(daySessionID: id); break;
                default: Rows.Insert("INSERT INTO PromotionSection (ID, PromotionID, ContractSectionID) VALUES (@p0, @p1, @p2)", id, Rows.NewSection()); break;
            }
        }

        [Theory]
        [InlineData("ContractType")]
        [InlineData("DaySession")]
        [InlineData("Promotion")]
        public void Add_two_find_one_by_code_edit_it_delete_the_other(string name)
        {
            TestDb.SignIn(TestDb.NewUser());
            // The A and B prefixes keep the two codes apart; only the first seven characters of
            // first are later typed into the search box.
            string first = TestDb.NewCode("A"), second = TestDb.NewCode("B");
            using (ManageScreen screen = new ManageScreen(Controller(name)))
            {
                screen.Add("Code", first, "Name", "Thứ nhất");
                screen.Add("Code", second, "Name", "Thứ hai");
                Assert.Empty(screen.Errors);
                Assert.NotNull(screen.Row("Code", first));
                Assert.NotNull(screen.Row("Code", second));

                // Types a seven-character prefix of first in lower case, so the find is expected
                // to match on a prefix, ignore case, and return only the first record, not the
                // second.
                screen.Get<TextBox>("textBox_Code").Text = first.Substring(0, 7).ToLowerInvariant();
                screen.Click("button_FindCode");
                // The full-code label must read ObjectModel.ToCode of the first code and its name.
                Assert.Equal(ObjectModel.ToCode(first, "Thứ nhất"), screen.Get<Label>("label_FullCode").Text);
                Assert.Equal(first, screen.Rows.Single().GetType().GetProperty("Code").GetValue(screen.Rows.Single(), null));

                // Select clicks button_All first, so the search filter left by the find above is
                // cleared before the row is looked up.
                screen.Select("Code", first);
                screen.Click("button_Edit");
                screen.Set("Name", "Đã sửa");
                screen.Click("button_Save");
                // The name is read back by reflection because the row type differs per controller.
                Assert.Equal("Đã sửa", screen.Row("Code", first).GetType().GetProperty("Name").GetValue(screen.Row("Code", first), null));

                screen.Select("Code", second);
                screen.Click("button_Delete");
                Assert.Null(screen.Row("Code", second));

                // An empty code is refused, and Errors then holds the code-length message and
                // nothing else.
                screen.Add("Code", "", "Name", "Không mã");
                Assert.Equal(new[] { "Mã phải có độ dài trong khoảng 1 đến 20 ký tự." }, screen.Errors);

                // The ID is the record's key; Use inserts a row that references it, so the delete
                // that follows must fail.
                Guid id = (Guid)screen.Row("Code", first).GetType().GetProperty("ID").GetValue(screen.Row("Code", first), null);
                Use(name, id);
                screen.Select("Code", first);
                screen.Click("button_Delete");
                // The refused delete yields one error naming the record's code, and the row stays
                // in the grid.
                Assert.Single(screen.Errors);
                Assert.Contains(first, screen.Errors[0]);
                Assert.NotNull(screen.Row("Code", first));
            }
        }

        [Fact]
        public void A_promotion_keeps_the_sections_and_program_attached_to_it()
        {
            TestDb.SignIn(TestDb.NewUser());
            // Rows.Insert supplies @p0 itself and returns it as the new ID, so the arguments start
            // at @p1; a customer, its contract and two sections are built for the promotion
            // screen's boxes.
            Guid customer = Rows.Insert("INSERT INTO Customer (ID, Code, Name) VALUES (@p0, @p1, @p1)", TestDb.NewCode("KH"));
            Guid contract = Rows.Insert("INSERT INTO Contract (ID, Code, CustomerID) VALUES (@p0, @p1, @p2)", TestDb.NewCode("HD"), customer);
            string[] sections = { TestDb.NewCode("DK"), TestDb.NewCode("DK") };
            foreach (string section in sections)
                Rows.Insert("INSERT INTO ContractSection (ID, Code, ContractID) VALUES (@p0, @p1, @p2)", section, contract);
            string program = TestDb.NewCode("CT");
            Rows.Insert("INSERT INTO Program (ID, Code, Name) VALUES (@p0, @p1, @p1)", program);
            string code = TestDb.NewCode("KM");

            using (ManageScreen screen = new ManageScreen(new UCManagePromotionCtrl()))
            {
                screen.Add("Code", code, "Name", "Khuyến mãi");
                screen.Select("Code", code);
                // For each section the customer, contract and section boxes are set in that order
                // and the section is added; all of them are saved together once the loop ends.
                foreach (string section in sections)
                {
                    ComboBox customers = screen.Get<ComboBox>("comboBox_Customer");
                    customers.SelectedItem = customers.Items.Cast<CustomerDTO>().First(c => c.ID == customer);
                    ComboBox contracts = screen.Get<ComboBox>("comboBox_Contract");
                    contracts.SelectedItem = contracts.Items.Cast<ContractDTO>().First(c => c.ID == contract);
                    ComboBox sectionBox = screen.Get<ComboBox>("comboBox_Section");
                    sectionBox.SelectedItem = sectionBox.Items.Cast<ContractSectionDTO>().First(s => s.Code == section);
                    screen.Click("button_AddSection");
                }
                screen.Click("button_SaveSections");
                // The program box lives on the second tab, which is selected before the box is
                // filled.
                screen.Get<TabControl>("tabControl_Extras").SelectedIndex = 1;
                screen.Get<TextBox>("textBox_Program").Text = program;
                screen.Click("button_AddProgram");
                screen.Click("button_SavePrograms");
                Assert.Empty(screen.Errors);
            }
            // A second screen with a new controller reads the promotion back from the database, so
            // the assertions check what was saved, not what the first form held.
            using (ManageScreen screen = new ManageScreen(new UCManagePromotionCtrl()))
            {
                screen.Select("Code", code);
                // Both sides are sorted, so the order of the sections doesn't matter.
                Assert.Equal(sections.OrderBy(s => s), screen.Get<ListBox>("listBox_Sections").Items.Cast<ContractSectionDTO>().Select(s => s.Code).OrderBy(s => s));
                Assert.Equal(program, screen.Get<ListBox>("listBox_Programs").Items.Cast<ProgramModel>().Single().GetCode());
            }
        }

        [Fact]
        public void The_slot_screen_opens_on_the_slots_of_the_CUT_it_shows()
        {
            TestDb.SignIn(TestDb.NewUser());
            // The slot goes on whichever CUT GetSubBlockList returns first, which need not be the
            // one made here; the screen must open showing that CUT's slots.
            Rows.NewSubBlock(Rows.NewBlock(), 1);
            Guid first = TVAMS.BusinessServices.BusinessRuleServices.SubBlock.GetSubBlockList().First().ID;
            Guid slot = Rows.NewSlot(first, new DateTime(2030, 3, 1), new DateTime(2030, 3, 31), Guid.Empty, Guid.Empty, Guid.Empty);
            using (ManageScreen screen = new ManageScreen(new UCManageSlotCtrl()))
                Assert.Contains(slot, screen.Rows.Cast<SlotDTO>().Select(s => s.ID));
        }

        [Fact]
        public void Slots_of_a_CUT_are_added_edited_split_and_copied_to_the_other_CUTs()
        {
            TestDb.SignIn(TestDb.NewUser());
            Guid block = Rows.NewBlock();
            Guid cut = Rows.NewSubBlock(block, 1), otherCut = Rows.NewSubBlock(block, 2);
            DateTime march1 = new DateTime(2030, 3, 1), march31 = new DateTime(2030, 3, 31);
            // A slot on the sibling CUT for the same March range; ApplyToCUTs must copy the price
            // onto it.
            Guid other = Rows.NewSlot(otherCut, march1, march31, Guid.Empty, Guid.Empty, Guid.Empty);
            Guid price = Guid.NewGuid();

            using (ManageScreen screen = new ManageScreen(new UCManageSlotCtrl()))
            {
                ComboBox cuts = screen.Get<ComboBox>("comboBox_Parent");
                cuts.SelectedItem = cuts.Items.Cast<SubBlockDTO>().First(s => s.ID == cut);
                // The chosen CUT has no slots yet, so the grid is empty until Add creates one
                // there.
                Assert.Empty(screen.Rows);
                screen.Add("StartDate", march1, "EndDate", march31);
                SlotDTO slot = (SlotDTO)screen.Rows.Single();
                Assert.Equal(cut, slot.SubBlockID);

                screen.Select("ID", slot.ID);
                screen.Click("button_Edit");
                screen.Set("PriceID", price);
                screen.Click("button_Save");
                Assert.Equal(price, ((SlotDTO)screen.Row("ID", slot.ID)).PriceID);

                // Two spots, on the 5th and the 12th, let the split below move exactly one of
                // them.
                Rows.NewSpot(slot.ID, new DateTime(2030, 3, 5));
                Rows.NewSpot(slot.ID, new DateTime(2030, 3, 12));
                screen.Select("ID", slot.ID);
                // The block has two CUTs and the message reports 2; the sibling slot's PriceID
                // must then equal the price set above.
                screen.Click("button_ApplyToCUTs");
                Assert.Equal("Đã áp dụng cho 2 CUT.", screen.Message);
                Assert.Equal(price.ToString(), TestDb.Query("SELECT PriceID FROM Slot WHERE ID = @p0", other)[0][0]);

                // Splitting at 10 March ends the old slot on 9 March and adds one from 10 to 31
                // March; only the spot on the 12th falls in the new range, hence one spot moved.
                screen.Get<DateTimePicker>("dateTimePicker_From").Value = new DateTime(2030, 3, 10);
                screen.Get<DateTimePicker>("dateTimePicker_To").Value = march31;
                screen.Click("button_Split");
                Assert.Equal("Slot mới đã được tạo, có thời gian hiệu lực từ 10/03/2030 đến 31/03/2030. 1 spot đã được chuyển từ spot cũ qua spot vừa được tạo", screen.Message);
                Assert.Equal(new[] { new DateTime(2030, 3, 9), march31 }, screen.Rows.Cast<SlotDTO>().Select(s => s.EndDate).OrderBy(d => d));

                // The original slot now ends on 9 March; From and To are both 31 March, so there
                // is no day between them and the split is refused with the message checked below.
                screen.Select("ID", slot.ID);
                screen.Get<DateTimePicker>("dateTimePicker_From").Value = march31;
                screen.Click("button_Split");
                Assert.Equal("Ngày bắt đầu mới phải nhỏ hơn ngày kết thúc ít nhất 1 ngày", screen.Message);
            }
        }
    }
}
