using System;
using System.Drawing;
using System.Windows.Forms;
using TVAMS.PresentationServices.UIController;
using TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.PresentationServices.Forms.DetailFrms
{
    /// <summary>
    /// The detail of one object of a list in a property grid; Lưu saves it through the list's
    /// controller and shows the reasons when it can't.
    /// </summary>
    public class DetailFrm : Form
    {
        private PropertyGrid propertyGrid_Detail;
        private Button button_Save;
        private Label label_Message;
        private UIListCtrl _ctrl;

        public DetailFrm()
        {
            Text = "Chi tiết";
            ClientSize = new Size(460, 480);
            StartPosition = FormStartPosition.CenterParent;
            propertyGrid_Detail = new PropertyGrid { Name = "propertyGrid_Detail", Dock = DockStyle.Fill, ToolbarVisible = false };
            label_Message = new Label { Name = "label_Message", Dock = DockStyle.Bottom, Height = 40, ForeColor = Color.DarkRed };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            Button close = new Button { Text = "Đóng", DialogResult = DialogResult.Cancel };
            button_Save = new Button { Name = "button_Save", Text = "Lưu" };
            button_Save.Click += new EventHandler(button_Save_Click);
            buttons.Controls.AddRange(new Control[] { close, button_Save });
            Controls.Add(propertyGrid_Detail);
            Controls.Add(label_Message);
            Controls.Add(buttons);
            CancelButton = close;
        }

        /// <summary>True for details that are only read.</summary>
        protected virtual bool ReadOnlyDetail
        {
            get { return false; }
        }

        /// <summary>Shows the object until it is saved (OK) or the window is closed.</summary>
        public DialogResult ShowModel(ObjectModel model, UIListCtrl ctrl, IWin32Window owner)
        {
            _ctrl = ctrl;
            propertyGrid_Detail.SelectedObject = model;
            button_Save.Visible = !ReadOnlyDetail;
            label_Message.Text = "";
            return ShowDialog(owner);
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            string msg = "";
            if (_ctrl.Save((ObjectModel)propertyGrid_Detail.SelectedObject, ref msg))
                DialogResult = DialogResult.OK;
            else
                label_Message.Text = msg;
        }
    }

    /// <summary>A row of the audit trail, read only.</summary>
    public class AuditFrm : DetailFrm
    {
        public AuditFrm()
        {
            Text = "Nhật ký";
        }

        protected override bool ReadOnlyDetail
        {
            get { return true; }
        }
    }
}
