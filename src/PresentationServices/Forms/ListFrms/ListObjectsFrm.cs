/*
 * A searchable list of objects whose data comes from a UIListCtrl that a subclass puts in _uICtrl.
 * Each time the window becomes visible, it shows Chọn only if it was opened with ShowDialog,
 * clears the last pick and reloads. Reloading asks the controller to search with the trimmed
 * search text and binds the grid to the controller's ObjModels. Xem and Thêm hand a model to the
 * DetailFrm given through the DetailFrm property. A save there that ends in OK calls
 * RefeshDataSource and reloads again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using TVAMS.PresentationServices.Forms.DetailFrms;
using TVAMS.PresentationServices.UIController;
using TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.PresentationServices.Forms.ListFrms
{
    /// <summary>
    /// A list of objects that its controller searches: Tìm narrows it by the search text, Xem
    /// opens the focused row in the detail form, Thêm a new object. Opened as a dialog (from a
    /// lookup box) Chọn picks the focused row.
    /// </summary>
    public class ListObjectsFrm : Form
    {
        /// <summary>
        /// Must be set by the subclass constructor before ParentID is used or the form is shown,
        /// since both read it directly.
        /// </summary>
        protected UIListCtrl _uICtrl;
        protected GridControl gridControl1;
        private DetailFrm _detailFrm;
        private TextBox textBox_Search;
        private Label label_Info, label_Message;
        private Button button_Choose;

        public ListObjectsFrm()
        {
            ClientSize = new Size(760, 480);
            StartPosition = FormStartPosition.CenterParent;
            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            label_Info = new Label { Name = "label_Info", AutoSize = true, Font = new Font(Font, FontStyle.Bold), Margin = new Padding(3, 7, 12, 0) };
            textBox_Search = new TextBox { Name = "textBox_Search", Width = 200 };
            button_Choose = new Button { Name = "button_Choose", Text = "Chọn", Visible = false };
            button_Choose.Click += delegate { Choose(); };
            top.Controls.AddRange(new Control[] { label_Info, textBox_Search, NewButton("button_Search", "Tìm", delegate { Reload(); }),
                NewButton("button_Open", "Xem", delegate { Open(FocusedModel); }), NewButton("button_Add", "Thêm", button_Add_Click), button_Choose });
            gridControl1 = new GridControl { Name = "gridControl1", Dock = DockStyle.Fill };
            gridControl1.MainView = new GridView();
            label_Message = new Label { Name = "label_Message", Dock = DockStyle.Bottom, Height = 22, ForeColor = Color.DarkRed };
            Controls.Add(gridControl1);
            Controls.Add(label_Message);
            Controls.Add(top);
            AcceptButton = null;
        }

        private static Button NewButton(string name, string text, EventHandler click)
        {
            Button button = new Button { Name = name, Text = text };
            button.Click += click;
            return button;
        }

        public DetailFrm DetailFrm
        {
            set { _detailFrm = value; }
        }

        public string Info
        {
            // The same text goes to the bold caption in the bar and to the title bar.
            set { label_Info.Text = value; Text = value; }
        }

        /// <summary>Narrows the list to the children of this parent (Guid.Empty: all).</summary>
        public Guid ParentID
        {
            get { return _uICtrl.ParentID; }
            set { _uICtrl.ParentID = value; }
        }

        /// <summary>The row picked with Chọn.</summary>
        public ObjectModel SelectedModel { get; private set; }

        public string GetSearchString()
        {
            return textBox_Search.Text.Trim();
        }

        protected virtual void BindData()
        {
            _uICtrl.Search(GetSearchString());
            // A typed array, so that the grid shows the model's properties.
            Array rows = Array.CreateInstance(_uICtrl.ObjModels.Count > 0 ? _uICtrl.ObjModels[0].GetType() : typeof(ObjectModel), _uICtrl.ObjModels.Count);
            for (int i = 0; i < rows.Length; i++)
                rows.SetValue(_uICtrl.ObjModels[i], i);
            gridControl1.DataSource = rows;
        }

        protected virtual void RefeshDataSource()
        {
        }

        /// <summary>Each time the list opens (a lookup box opens the same one again and again).</summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Hiding the window also raises this event. Only the change to visible resets the pick
            // and reloads.
            if (Visible)
            {
                // Modal is true under ShowDialog, so only a caller that opens the list as a dialog
                // sees Chọn.
                button_Choose.Visible = Modal;
                SelectedModel = null;
                Reload();
            }
            base.OnVisibleChanged(e);
        }

        private void Reload()
        {
            label_Message.Text = "";
            // Any exception from the search or the binding ends up as the red message instead of
            // leaving the form. The grid keeps whatever rows it had before.
            try
            {
                BindData();
            }
            catch (Exception ex)
            {
                label_Message.Text = ex.Message;
            }
        }

        private ObjectModel FocusedModel
        {
            // The as cast gives null when no row is focused or the row is not an ObjectModel. In
            // either case Xem and Chọn do nothing.
            get { return ((GridView)gridControl1.MainView).GetFocusedRow() as ObjectModel; }
        }

        private void Choose()
        {
            SelectedModel = FocusedModel;
            // With no focused row, the dialog stays open and SelectedModel stays null.
            if (SelectedModel != null)
                DialogResult = DialogResult.OK;
        }

        private void Open(ObjectModel model)
        {
            // A list built without a DetailFrm ignores both Xem and the new model that Thêm makes.
            if (model == null || _detailFrm == null)
                return;
            if (_detailFrm.ShowModel(model, _uICtrl, this) == DialogResult.OK)
            {
                // RefeshDataSource is an empty hook here. A subclass can override it to refresh
                // its source before the grid is bound again.
                RefeshDataSource();
                Reload();
            }
        }

        private void button_Add_Click(object sender, EventArgs e)
        {
            ObjectModel model = _uICtrl.NewModel();
            // A null model means the controller makes no new objects for this list. This is
            // reported in the message label, and no detail window opens.
            if (model == null)
                label_Message.Text = "Danh sách này không thêm được.";
            else
                Open(model);
        }
    }
}
