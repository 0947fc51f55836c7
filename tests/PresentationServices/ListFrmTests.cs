/*
 * Opens list forms and drives them through controls found by name: typing into the search box,
 * clicking buttons and reading the grid's DataSource as models. When a click opens another form,
 * Ui.WhenShown is registered first so the handler can edit, save or choose in that form and close
 * it. The tests cover the audit list, editing customers and quotas through DetailFrm, the error
 * for a stored status outside the list, and lookup boxes that choose from a list form narrowed by
 * ParentID.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using TVAMS.PresentationServices.Forms.DetailFrms;
using TVAMS.PresentationServices.Forms.ListFrms;
using TVAMS.PresentationServices.Forms.UserControls;
using TVAMS.PresentationServices.ModelObjects;
using TVAMS.PresentationServices.UIController;
using TVAMS.PresentationServices.ViewObjects;
using TVAMS.Tests.BusinessServices;
using Xunit;

namespace TVAMS.Tests.PresentationServices
{
    public class ListFrmTests
    {
        /// <summary>
        /// Finds the control by name anywhere below parent, takes the first match, and clicks it as
        /// a Button.
        /// </summary>
        private static void Click(Control parent, string name)
        {
            ((Button)parent.Controls.Find(name, true)[0]).PerformClick();
        }

        /// <summary>
        /// Types the text, clicks Search, then reads the grid's DataSource, so the result is what
        /// the grid shows after that search.
        /// </summary>
        private static T[] Search<T>(ListObjectsFrm list, string text)
        {
            list.Controls.Find("textBox_Search", true)[0].Text = text;
            Click(list, "button_Search");
            return ((System.Collections.IEnumerable)((GridControl)list.Controls.Find("gridControl1", true)[0]).DataSource).Cast<T>().ToArray();
        }

        /// <summary>Focuses the row of the model with that code.</summary>
        private static void Focus(ListObjectsFrm list, string code)
        {
            // Sets the focused row handle to the model's index in the DataSource, which assumes
            // handles and indexes agree. FindIndex gives -1 when no model has the code.
            GridControl grid = (GridControl)list.Controls.Find("gridControl1", true)[0];
            ((GridView)grid.MainView).FocusedRowHandle = ((System.Collections.IEnumerable)grid.DataSource).Cast<ObjectModel>().ToList().FindIndex(m => m.GetCode() == code);
        }

        /// <summary>
        /// The model being edited is the selected object of the detail form's PropertyGrid.
        /// </summary>
        private static object Detail(DetailFrm form)
        {
            return ((PropertyGrid)form.Controls.Find("propertyGrid_Detail", true)[0]).SelectedObject;
        }

        [Fact]
        public void The_audit_list_shows_narrows_and_opens_the_rows_written()
        {
            TestDb.SignIn(TestDb.NewUser());
            string marker = TestDb.NewCode("audit");
            // Writes an audit row whose text is a fresh marker, so a search can single it out.
            TVAMS.Security.SecurityManager.Audit(global::BusinessObjects.ObjectCommand.Update, "ContractType", Guid.NewGuid(), marker);
            using (AuditListFrm list = new AuditListFrm())
            {
                list.Show();
                // An empty search lists every row, so the list is not empty.
                Assert.NotEmpty(Search<AuditModel>(list, ""));
                // The upper-cased marker finds just this row, so search ignores case. Update is
                // shown with its action text.
                AuditModel row = Search<AuditModel>(list, marker.ToUpperInvariant()).Single();
                Assert.Equal("Sửa", row.Action);
                Assert.Equal(TVAMS.Context.TVAMSContext.GetCurrentUsername(), row.UserName);

                object shown = null;
                // Registered before the click so that it runs when AuditFrm opens; it keeps the
                // model the detail form shows and then closes the form.
                Ui.WhenShown<AuditFrm>(f => { shown = Detail(f); f.Close(); });
                // After the search the grid holds only the marker row, and that row's code is the
                // resource name.
                Focus(list, "ContractType");
                Click(list, "button_Open");
                // The detail form shows the very model instance from the list, not a copy.
                Assert.Same(row, shown);
            }
        }

        [Fact]
        public void A_list_narrowed_below_its_selected_row_shows_its_rows_then_all_again_and_opens_one()
        {
            TestDb.SignIn(TestDb.NewUser());
            string marker = TestDb.NewCode("audit");
            for (int i = 0; i < 5; i++)
                TVAMS.Security.SecurityManager.Audit(global::BusinessObjects.ObjectCommand.Update, "ContractType", Guid.NewGuid(), marker + "-" + i);
            using (AuditListFrm list = new AuditListFrm())
            {
                list.Show();
                // Row counts are read from the DataGridView inside the grid control.
                DataGridView rows = list.Controls.Find("gridControl1", true)[0].Controls.OfType<DataGridView>().Single();
                Search<AuditModel>(list, marker);
                ((GridView)((GridControl)rows.Parent).MainView).FocusedRowHandle = 3;
                Search<AuditModel>(list, marker + "-4");
                Assert.Equal(new[] { "", "1" }, new[] { list.Controls.Find("label_Message", true)[0].Text, rows.RowCount.ToString() });
                Search<AuditModel>(list, marker);
                Assert.Equal(5, rows.RowCount);

                bool opened = false;
                Ui.WhenShown<AuditFrm>(f => { opened = true; f.Close(); });
                // Row 4 is made current through the DataGridView, and Open must still open a
                // detail form.
                rows.CurrentCell = rows.Rows[4].Cells[0];
                Click(list, "button_Open");
                Assert.True(opened);
            }
        }

        [Fact]
        public void A_customer_edited_in_its_detail_shows_the_change_when_reopened()
        {
            TestDb.SignIn(TestDb.NewUser());
            string group = TestDb.NewCode("NHOM"), code = TestDb.NewCode("KH");
            Guid groupID = Rows.Insert("INSERT INTO CustomerGroup (ID, Code, Name) VALUES (@p0, @p1, 'Tập đoàn')", group);
            // Status 1 and Kind 2 are stored as numbers; the list shows them as number-and-label
            // text.
            Rows.Insert("INSERT INTO Customer (ID, Code, Name, Status, Kind) VALUES (@p0, @p1, 'Cũ', 1, 2)", code);
            using (CustomerListFrm list = new CustomerListFrm())
            {
                list.Show();
                // Other customers may share the first 8 characters, so the exact code is then
                // picked out.
                CustomerModel customer = Search<CustomerModel>(list, code.Substring(0, 8)).Single(c => c.Code == code);
                Assert.Equal("1-Còn giao dịch", customer.Status);
                Assert.Equal("2-Chủ sản phẩm có ký HĐ", customer.Kind);

                Ui.WhenShown<DetailFrm>(f =>
                {
                    CustomerModel model = (CustomerModel)Detail(f);
                    model.Name = "Mới";
                    // The group is set as a plain code, but it reads back in ToCode form with the
                    // group's name, and the stored row then holds the group's ID.
                    model.CustomerGroupCode = group;
                    Click(f, "button_Save");
                });
                Focus(list, code);
                Click(list, "button_Open");

                customer = Search<CustomerModel>(list, code).Single();
                Assert.Equal("Mới", customer.Name);
                Assert.Equal(ObjectModel.ToCode(group, "Tập đoàn"), customer.CustomerGroupCode);
                Assert.Equal(groupID.ToString(), TestDb.Query("SELECT CustomerGroupID FROM Customer WHERE Code = @p0", code)[0][0]);
            }
        }

        [Fact]
        public void A_stored_customer_status_outside_the_list_raises_the_models_error()
        {
            string code = TestDb.NewCode("KH");
            // Status 5 is outside the values the customer model accepts.
            Rows.Insert("INSERT INTO Customer (ID, Code, Name, Status, Kind) VALUES (@p0, @p1, @p1, 5, 0)", code);
            try
            {
                // The list controller's Search throws a plain Exception with this message.
                Exception error = Assert.Throws<Exception>(() => new UICustomerListCtrl().Search(code));
                Assert.Equal("Can't find correct value of customer's satus", error.Message);
            }
            finally
            {
                // Removed in finally, because any customer list that included it would throw the
                // same error.
                TestDb.Exec("DELETE FROM Customer WHERE Code = @p0", code);  // it would break every other customer list
            }
        }

        [Fact]
        public void A_quota_is_added_for_a_customer_and_a_block_and_edited()
        {
            TestDb.SignIn(TestDb.NewUser());
            string customer = TestDb.NewCode("KH"), block = TestDb.NewCode("B"), code = TestDb.NewCode("Q");
            Rows.Insert("INSERT INTO Customer (ID, Code, Name) VALUES (@p0, @p1, 'Khách')", customer);
            Rows.Insert("INSERT INTO Block (ID, Code, Name) VALUES (@p0, @p1, 'Thời sự')", block);
            using (QuotaListFrm list = new QuotaListFrm())
            {
                list.Show();
                // On Add the detail form shows a new QuotaModel. The customer is given in ToCode
                // form and the block as a plain code, and both read back in ToCode form.
                Ui.WhenShown<DetailFrm>(f =>
                {
                    QuotaModel model = (QuotaModel)Detail(f);
                    model.Code = code;
                    model.Name = "Quota quý";
                    model.CustomerCode = ObjectModel.ToCode(customer, "Khách");
                    model.BlockCode = block;
                    model.GoldenSpot = 10;
                    Click(f, "button_Save");
                });
                Click(list, "button_Add");
                QuotaModel quota = Search<QuotaModel>(list, code).Single();
                Assert.Equal(ObjectModel.ToCode(customer, "Khách"), quota.CustomerCode);
                Assert.Equal(ObjectModel.ToCode(block, "Thời sự"), quota.BlockCode);

                // The second handler is registered before Open, so it edits the existing quota;
                // the list then shows 12.
                Ui.WhenShown<DetailFrm>(f => { ((QuotaModel)Detail(f)).GoldenSpot = 12; Click(f, "button_Save"); });
                Focus(list, quota.Code);
                Click(list, "button_Open");
                Assert.Equal(12, Search<QuotaModel>(list, code).Single().GoldenSpot);
            }
        }

        /// <summary>
        /// Reads ButtonEdit's private _button field through reflection and clicks it, which opens
        /// the box's list form.
        /// </summary>
        private static void PressButton(ButtonEditUserCtrl box)
        {
            ((Button)typeof(ButtonEdit).GetField("_button", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box.buttonEdit1)).PerformClick();
        }

        /// <summary>Opens the box's list, picks the row of that code with Chọn; gives the codes listed.</summary>
        private static string[] Pick(ButtonEditUserCtrl box, string code)
        {
            string[] listed = null;
            Ui.WhenShown<ListObjectsFrm>(f =>
            {
                // Records the codes the picker lists before choosing, so callers can check how the
                // list was narrowed.
                listed = ((Array)((GridControl)f.Controls.Find("gridControl1", true)[0]).DataSource).Cast<ObjectModel>().Select(m => m.GetCode()).ToArray();
                Focus(f, code);
                Click(f, "button_Choose");
            });
            PressButton(box);
            return listed;
        }

        [Fact]
        public void Lookup_boxes_pick_a_row_as_code_and_name_narrowed_to_their_parent()
        {
            string block = TestDb.NewCode("B");
            Rows.Insert("INSERT INTO Block (ID, Code, Name) VALUES (@p0, @p1, 'Thời sự')", block);
            Guid customer = Rows.Insert("INSERT INTO Customer (ID, Code, Name) VALUES (@p0, @p1, @p1)", TestDb.NewCode("KH"));
            Guid contract = Rows.Insert("INSERT INTO Contract (ID, Code, CustomerID) VALUES (@p0, @p1, @p2)", TestDb.NewCode("HD"), customer);
            string section = TestDb.NewCode("DK");
            // This contract's section is the one expected; NewSection below adds another section
            // under another contract, which must not be listed.
            Rows.Insert("INSERT INTO ContractSection (ID, Code, ContractID) VALUES (@p0, @p1, @p2)", section, contract);
            Rows.NewSection();
            string[] customers = { TestDb.NewCode("KH"), TestDb.NewCode("KH") };
            foreach (string c in customers)
                Rows.Insert("INSERT INTO Customer (ID, Code, Name) VALUES (@p0, @p1, 'Khách')", c);

            using (Form host = new Form())
            {
                ButtonEditUserCtrl blockBox = new ButtonEditUserCtrl { ListFrm = new BlockListFrm() };
                // ParentID narrows the section list to this contract's sections, so only the one
                // section is listed.
                ButtonEditUserCtrl sectionBox = new ButtonEditUserCtrl { ListFrm = new ContractSectionListFrm(), ParentID = contract };
                ListChooseObjCtrl customerList = new ListChooseObjCtrl();
                customerList.buttonEditUserCtrl1.ListFrm = new CustomerListFrm();
                host.Controls.AddRange(new Control[] { blockBox, sectionBox, customerList });
                host.Show();

                Pick(blockBox, block);
                // The box shows the code with its name, while Code holds the plain code.
                Assert.Equal(ObjectModel.ToCode(block, "Thời sự"), blockBox.EditButtonText);
                Assert.Equal(block, blockBox.Code);

                Assert.Equal(new[] { section }, Pick(sectionBox, section));

                // Each pick followed by Add appends to Objs, so the customers come back in the
                // order they were picked.
                foreach (string c in customers)
                {
                    Pick(customerList.buttonEditUserCtrl1, c);
                    Click(customerList, "button_Add");
                }
                Assert.Equal(customers, customerList.Objs.Select(o => o.Code));
            }
        }
    }
}
