/*
 * A generic add, edit and delete window driven by a UCManageInfoCtrl. The controller's DTO type
 * gives the grid its columns, the searchable string fields and the object that Thêm creates, and
 * every read or write goes through the controller. A slot controller adds a CUT combo that sets
 * the controller's ParentID and narrows the list, plus a tab to split a slot over a date range or
 * copy it to other CUTs. A promotion controller adds tabs that edit the selected promotion's
 * contract sections and programs. The _adding flag chooses between Add and Update on Lưu, and
 * after each write the controller's ValidationErrors are listed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.BusinessServices.UCController;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.PresentationServices.Forms
{
    /// <summary>
    /// The generic manage screen, handed a controller: the list of its DTOs, search by a field's
    /// value or by code, Thêm / Sửa in a property grid, Xóa, and the controller's errors. The
    /// promotion and slot controllers add their own tabs.
    /// </summary>
    public class ManageInfoFrm : Form
    {
        /// <summary>
        /// Never replaced. Its concrete type decides here and in CreateExtras which extra controls
        /// exist, so the fields of the other kind stay null.
        /// </summary>
        private readonly UCManageInfoCtrl _ctrl;
        private ComboBox comboBox_Parent;
        private ComboBox comboBox_Field;
        private TextBox textBox_Value;
        private TextBox textBox_Code;
        private Label label_FullCode;
        private DataGridView dataGridView_List;
        private PropertyGrid propertyGrid_Item;
        private ListBox listBox_Errors;
        private Label label_Message;
        /// <summary>
        /// True after Thêm and false after Sửa. Lưu uses it to choose Add or Update for the object
        /// in the property grid.
        /// </summary>
        private bool _adding;

        // Promotion tabs
        private ComboBox comboBox_Customer, comboBox_Contract, comboBox_Section;
        private ListBox listBox_Sections, listBox_Programs;
        private TextBox textBox_Program;
        // Slot tab
        private DateTimePicker dateTimePicker_From, dateTimePicker_To;

        public ManageInfoFrm(UCManageInfoCtrl ctrl, string title)
        {
            _ctrl = ctrl;
            Text = title;
            ClientSize = new Size(940, 600);

            FlowLayoutPanel search = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64, Padding = new Padding(4) };
            // Only slot controllers get the CUT combo. For any other controller comboBox_Parent
            // stays null, and LoadList checks for that null.
            if (_ctrl is UCManageSlotCtrl)
            {
                comboBox_Parent = new ComboBox { Name = "comboBox_Parent", DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
                comboBox_Parent.DisplayMember = "Name";
                comboBox_Parent.DataSource = SubBlock.GetSubBlockList();
                comboBox_Parent.BindingContext = BindingContext;  // bound now, so the first LoadList reads its CUT
                // The handler is attached after the data is bound, so binding does not call
                // LoadList before dataGridView_List exists. After that, each change of CUT reloads
                // the list under the new parent.
                comboBox_Parent.SelectedIndexChanged += delegate { LoadList(); };
                search.Controls.Add(new Label { Text = "CUT", AutoSize = true, Margin = new Padding(3, 7, 3, 0) });
                search.Controls.Add(comboBox_Parent);
            }
            comboBox_Field = new ComboBox { Name = "comboBox_Field", DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
            // Offers the names of the DTO type's string properties only. If there are none, the
            // combo stays unselected and Tìm sends a null Name.
            comboBox_Field.Items.AddRange(_ctrl.GetDTOType().GetProperties().Where(p => p.PropertyType == typeof(string)).Select(p => (object)p.Name).ToArray());
            if (comboBox_Field.Items.Count > 0)
                comboBox_Field.SelectedIndex = 0;
            textBox_Value = new TextBox { Name = "textBox_Value", Width = 140 };
            textBox_Code = new TextBox { Name = "textBox_Code", Width = 120 };
            label_FullCode = new Label { Name = "label_FullCode", AutoSize = true, Margin = new Padding(3, 7, 3, 0) };
            search.Controls.Add(new Label { Text = "Tìm theo", AutoSize = true, Margin = new Padding(3, 7, 3, 0) });
            search.Controls.Add(comboBox_Field);
            search.Controls.Add(textBox_Value);
            search.Controls.Add(NewButton("button_Search", "Tìm", button_Search_Click));
            search.Controls.Add(NewButton("button_All", "Tất cả", delegate { LoadList(); }));
            search.Controls.Add(new Label { Text = "Mã / tên", AutoSize = true, Margin = new Padding(12, 7, 3, 0) });
            search.Controls.Add(textBox_Code);
            search.Controls.Add(NewButton("button_FindCode", "Tìm mã", button_FindCode_Click));
            search.Controls.Add(label_FullCode);

            dataGridView_List = new DataGridView
            {
                Name = "dataGridView_List", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false
            };
            // Every row change refreshes the promotion tabs. LoadExtras returns at once for other
            // controllers.
            dataGridView_List.SelectionChanged += delegate { LoadExtras(); };
            propertyGrid_Item = new PropertyGrid { Name = "propertyGrid_Item", Dock = DockStyle.Fill, ToolbarVisible = false };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 64 };
            buttons.Controls.Add(NewButton("button_Add", "Thêm", button_Add_Click));
            buttons.Controls.Add(NewButton("button_Edit", "Sửa", button_Edit_Click));
            buttons.Controls.Add(NewButton("button_Save", "Lưu", button_Save_Click));
            buttons.Controls.Add(NewButton("button_Delete", "Xóa", button_Delete_Click));
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 600 };
            split.Panel1.Controls.Add(dataGridView_List);
            split.Panel2.Controls.Add(propertyGrid_Item);
            split.Panel2.Controls.Add(buttons);

            listBox_Errors = new ListBox { Name = "listBox_Errors", Dock = DockStyle.Bottom, Height = 60, ForeColor = Color.DarkRed };
            label_Message = new Label { Name = "label_Message", Dock = DockStyle.Bottom, Height = 22 };
            // Docking lays out the last added control first. So the search bar takes the top, then
            // errors, message and extras stack up from the bottom edge in that order, and the
            // split fills what is left.
            Controls.Add(split);
            if (_ctrl is UCManagePromotionCtrl || _ctrl is UCManageSlotCtrl)
                Controls.Add(CreateExtras());
            Controls.Add(label_Message);
            Controls.Add(listBox_Errors);
            Controls.Add(search);
            // The first load runs inside the constructor, so the controller must already be able
            // to list its DTOs (and, for slots, read the bound CUT) when the window is created.
            LoadList();
        }

        private static Button NewButton(string name, string text, EventHandler click)
        {
            Button button = new Button { Name = name, Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        private void ShowList(IList<ObjectDTO> list)
        {
            // A typed array, so that the grid shows the DTO's properties.
            Array rows = Array.CreateInstance(_ctrl.GetDTOType(), list == null ? 0 : list.Count);
            for (int i = 0; i < rows.Length; i++)
                rows.SetValue(list[i], i);
            dataGridView_List.DataSource = rows;
        }

        private void LoadList()
        {
            if (comboBox_Parent != null)
            {
                SubBlockDTO subBlock = comboBox_Parent.SelectedItem as SubBlockDTO;
                // With no CUT selected, Guid.Empty is stored and used as the parent.
                _ctrl.ParentID = subBlock == null ? Guid.Empty : subBlock.ID;
                ShowList(_ctrl.GetDTOListByParentID(_ctrl.ParentID));
            }
            else
                ShowList(_ctrl.GetDTOList());
        }

        private Guid SelectedID
        {
            get
            {
                if (dataGridView_List.CurrentRow == null)
                    return Guid.Empty;
                object item = dataGridView_List.CurrentRow.DataBoundItem;
                // The ID is read by reflection, so every DTO type shown needs a Guid property
                // named ID. Without one, GetProperty gives null and this throws, and a non-Guid ID
                // fails the cast.
                return (Guid)item.GetType().GetProperty("ID").GetValue(item, null);
            }
        }

        private void ShowErrors(bool ok)
        {
            // The box is emptied on every call, so a successful write also wipes messages left by
            // an earlier failure.
            listBox_Errors.Items.Clear();
            if (!ok)
                foreach (string error in _ctrl.ValidationErrors)
                    listBox_Errors.Items.Add(error);
        }

        private void button_Search_Click(object sender, EventArgs e)
        {
            List<SearchFilter> filters = new List<SearchFilter>
            {
                new SearchFilter { Name = (string)comboBox_Field.SelectedItem, Code = "=", DefaultValue = textBox_Value.Text.Trim() }
            };
            ShowList(_ctrl.Search(filters));
        }

        private void button_FindCode_Click(object sender, EventArgs e)
        {
            string fullCode = _ctrl.GetFullCode(textBox_Code.Text.Trim());
            // An empty string from GetFullCode means nothing was found. The label says so and the
            // list is left as it was.
            label_FullCode.Text = fullCode == "" ? "Không tìm thấy" : fullCode;
            if (fullCode != "")
                ShowList(new List<ObjectDTO> { _ctrl.GetByCode(ObjectModel.GetCodeFrom(fullCode)) });
        }

        private void button_Add_Click(object sender, EventArgs e)
        {
            _adding = true;
            // The DTO type needs a public parameterless constructor, or Activator.CreateInstance
            // throws.
            ObjectDTO dto = (ObjectDTO)Activator.CreateInstance(_ctrl.GetDTOType());
            if (dto is SlotDTO)
                ((SlotDTO)dto).SubBlockID = _ctrl.ParentID;
            propertyGrid_Item.SelectedObject = dto;
        }

        private void button_Edit_Click(object sender, EventArgs e)
        {
            // Sửa does nothing without a current row. Otherwise the editor gets what GetByID
            // returns for that row's ID, not the grid row object itself.
            if (SelectedID == Guid.Empty)
                return;
            _adding = false;
            propertyGrid_Item.SelectedObject = _ctrl.GetByID(SelectedID);
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            ObjectDTO dto = propertyGrid_Item.SelectedObject as ObjectDTO;
            if (dto == null)
                return;
            // The choice rests on the last Thêm or Sửa. After a success the editor is emptied, so
            // pressing Lưu again does nothing until another object is loaded.
            bool ok = _adding ? _ctrl.Add(dto) : _ctrl.Update(dto);
            ShowErrors(ok);
            if (ok)
            {
                propertyGrid_Item.SelectedObject = null;
                LoadList();
            }
        }

        private void button_Delete_Click(object sender, EventArgs e)
        {
            // Xóa does nothing without a current row. On failure the list stays as it was and the
            // errors are shown.
            if (SelectedID == Guid.Empty)
                return;
            bool ok = _ctrl.Delete(SelectedID);
            ShowErrors(ok);
            if (ok)
                LoadList();
        }

        #region promotion and slot tabs

        private TabControl CreateExtras()
        {
            TabControl tabs = new TabControl { Name = "tabControl_Extras", Dock = DockStyle.Bottom, Height = 190 };
            // Promotion controllers get two tabs, a sections tab and a programs tab. The
            // constructor calls this only for promotion or slot controllers, so the else branch is
            // always the slot tab.
            if (_ctrl is UCManagePromotionCtrl)
            {
                comboBox_Customer = new ComboBox { Name = "comboBox_Customer", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200, DisplayMember = "Name" };
                comboBox_Contract = new ComboBox { Name = "comboBox_Contract", DropDownStyle = ComboBoxStyle.DropDownList, Width = 150, DisplayMember = "Code" };
                comboBox_Section = new ComboBox { Name = "comboBox_Section", DropDownStyle = ComboBoxStyle.DropDownList, Width = 150, DisplayMember = "Code" };
                comboBox_Customer.SelectedIndexChanged += delegate
                {
                    CustomerDTO customer = comboBox_Customer.SelectedItem as CustomerDTO;
                    // Choosing a customer reloads the contracts, whose change in turn reloads the
                    // sections, so the three combos cascade. DisplayMember is set again after each
                    // new DataSource.
                    comboBox_Contract.DataSource = customer == null ? null : Promotion.GetContractsOfCustomer(customer.ID);
                    comboBox_Contract.DisplayMember = "Code";
                };
                comboBox_Contract.SelectedIndexChanged += delegate
                {
                    ContractDTO contract = comboBox_Contract.SelectedItem as ContractDTO;
                    comboBox_Section.DataSource = contract == null ? null : Promotion.GetSectionsOfContract(contract.ID);
                    comboBox_Section.DisplayMember = "Code";
                };
                listBox_Sections = new ListBox { Name = "listBox_Sections", Width = 200, Height = 120, DisplayMember = "Code" };
                FlowLayoutPanel sections = new FlowLayoutPanel { Dock = DockStyle.Fill };
                sections.Controls.AddRange(new Control[] { comboBox_Customer, comboBox_Contract, comboBox_Section,
                    NewButton("button_AddSection", "Thêm", delegate { if (comboBox_Section.SelectedItem != null) listBox_Sections.Items.Add(comboBox_Section.SelectedItem); }),
                    listBox_Sections,
                    NewButton("button_RemoveSection", "Bỏ", delegate { listBox_Sections.Items.Remove(listBox_Sections.SelectedItem); }),
                    NewButton("button_SaveSections", "Lưu điều khoản", button_SaveSections_Click) });
                TabPage sectionPage = new TabPage("Điều khoản hợp đồng");
                sectionPage.Controls.Add(sections);

                textBox_Program = new TextBox { Name = "textBox_Program", Width = 120 };
                listBox_Programs = new ListBox { Name = "listBox_Programs", Width = 260, Height = 120, DisplayMember = "Name" };
                FlowLayoutPanel programs = new FlowLayoutPanel { Dock = DockStyle.Fill };
                programs.Controls.AddRange(new Control[] { new Label { Text = "Mã chương trình", AutoSize = true }, textBox_Program,
                    NewButton("button_AddProgram", "Thêm", button_AddProgram_Click), listBox_Programs,
                    NewButton("button_RemoveProgram", "Bỏ", delegate { listBox_Programs.Items.Remove(listBox_Programs.SelectedItem); }),
                    NewButton("button_SavePrograms", "Lưu chương trình", button_SavePrograms_Click) });
                TabPage programPage = new TabPage("Chương trình");
                programPage.Controls.Add(programs);
                tabs.TabPages.AddRange(new[] { sectionPage, programPage });
            }
            else
            {
                dateTimePicker_From = new DateTimePicker { Name = "dateTimePicker_From", Format = DateTimePickerFormat.Short, Width = 110 };
                dateTimePicker_To = new DateTimePicker { Name = "dateTimePicker_To", Format = DateTimePickerFormat.Short, Width = 110 };
                FlowLayoutPanel slot = new FlowLayoutPanel { Dock = DockStyle.Fill };
                slot.Controls.AddRange(new Control[] { new Label { Text = "Từ ngày", AutoSize = true }, dateTimePicker_From,
                    new Label { Text = "Đến ngày", AutoSize = true }, dateTimePicker_To,
                    NewButton("button_Split", "Tách slot", button_Split_Click),
                    NewButton("button_ApplyToCUTs", "Áp dụng cho các CUT khác", button_ApplyToCUTs_Click) });
                TabPage slotPage = new TabPage("Slot");
                slotPage.Controls.Add(slot);
                tabs.TabPages.Add(slotPage);
            }
            return tabs;
        }

        private UCManagePromotionCtrl Promotion
        {
            get { return (UCManagePromotionCtrl)_ctrl; }
        }

        private void LoadExtras()
        {
            // The null check keeps this from touching the promotion boxes while they have not been
            // built yet.
            if (!(_ctrl is UCManagePromotionCtrl) || listBox_Sections == null)
                return;
            Guid id = SelectedID;
            listBox_Sections.Items.Clear();
            listBox_Programs.Items.Clear();
            // Cleared even when a row is selected and refilled below. Setting the new source can
            // fire the cascade to contracts and sections.
            comboBox_Customer.DataSource = null;
            if (id == Guid.Empty)
                return;
            comboBox_Customer.DataSource = Promotion.GetCustomerList(id, true);
            comboBox_Customer.DisplayMember = "Name";
            foreach (ContractSectionDTO section in Promotion.GetSections(id))
                listBox_Sections.Items.Add(section);
            foreach (ProgramModel program in Promotion.GetProgramsOfPromotion(id))
                listBox_Programs.Items.Add(program);
        }

        private void button_SaveSections_Click(object sender, EventArgs e)
        {
            // Errors are cleared first so that ShowErrors lists only what this save reports.
            _ctrl.ValidationErrors.Clear();
            // SelectedID is read at the click, so the sections are saved under whichever promotion
            // row is current then, or under Guid.Empty if none is.
            bool ok = Promotion.SaveSections(SelectedID, listBox_Sections.Items.Cast<ContractSectionDTO>().ToList());
            ShowErrors(ok);
            label_Message.Text = ok ? "Đã lưu các điều khoản hợp đồng của khuyến mãi." : "";
        }

        private void button_AddProgram_Click(object sender, EventArgs e)
        {
            // The program is looked up by the trimmed code. A match is wrapped with
            // ProgramModel.FromDTO so that the list holds only ProgramModels, which
            // button_SavePrograms_Click casts.
            ProgramDTO program = Promotion.GetProgram(textBox_Program.Text.Trim());
            if (program == null)
                label_Message.Text = "Không có chương trình mã " + textBox_Program.Text.Trim();
            else
                listBox_Programs.Items.Add(ProgramModel.FromDTO(program));
        }

        private void button_SavePrograms_Click(object sender, EventArgs e)
        {
            // Unlike the sections save, this one lists no ValidationErrors and only shows one of
            // two fixed messages.
            bool ok = Promotion.SavePrograms(SelectedID, listBox_Programs.Items.Cast<ProgramModel>().ToList());
            label_Message.Text = ok ? "Đã lưu các chương trình của khuyến mãi." : "Không thể lưu các chương trình.";
        }

        private void button_Split_Click(object sender, EventArgs e)
        {
            string msg = "";
            // Both dates are taken at midnight with .Date. msg is shown whether the split worked
            // or not, and the list reloads only when SplitSlots returns true.
            bool ok = ((UCManageSlotCtrl)_ctrl).SplitSlots(SelectedID, dateTimePicker_From.Value.Date, dateTimePicker_To.Value.Date, ref msg);
            label_Message.Text = msg;
            if (ok)
                LoadList();
        }

        private void button_ApplyToCUTs_Click(object sender, EventArgs e)
        {
            UCManageSlotCtrl slots = (UCManageSlotCtrl)_ctrl;
            Guid id = SelectedID;
            if (id == Guid.Empty)
                return;
            // The value GetByID returns is not used here, so only what the call does inside the
            // controller matters before UpdateOtherSlots runs.
            slots.GetByID(id);
            // The count is the number of CUTs that GetCUTToSetProgram returns for the current
            // parent and this slot, taken before the update. It is shown only when
            // UpdateOtherSlots returns true.
            int count = slots.GetCUTToSetProgram(_ctrl.ParentID, id).Count;
            label_Message.Text = slots.UpdateOtherSlots()
                ? string.Format("Đã áp dụng cho {0} CUT.", count)
                : "Không thể cập nhật các slot của các CUT khác.";
        }

        #endregion
    }
}
