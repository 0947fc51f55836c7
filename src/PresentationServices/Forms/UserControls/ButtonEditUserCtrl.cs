using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using TVAMS.PresentationServices.Forms.ListFrms;
using TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.PresentationServices.Forms.UserControls
{
    /// <summary>
    /// A lookup box: its button opens ListFrm (narrowed to ParentID) as a dialog, and the row
    /// picked there fills the box as "CODE - Name"; Code gives the code back.
    /// </summary>
    public class ButtonEditUserCtrl : UserControl
    {
        public ButtonEdit buttonEdit1;

        public ButtonEditUserCtrl()
        {
            buttonEdit1 = new ButtonEdit { Name = "buttonEdit1", Dock = DockStyle.Fill };
            buttonEdit1.ButtonClick += new ButtonPressedEventHandler(buttonEdit1_ButtonClick);
            Controls.Add(buttonEdit1);
            Height = 20;
        }

        public ListObjectsFrm ListFrm { get; set; }

        public Guid ParentID { get; set; }

        /// <summary>The ID of the row picked last, as text.</summary>
        public string SelectedID { get; set; }

        public string EditButtonText
        {
            get { return buttonEdit1.Text; }
            set { buttonEdit1.Text = value; }
        }

        public string Code
        {
            get { return ObjectModel.GetCodeFrom(buttonEdit1.Text); }
        }

        private void buttonEdit1_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (ListFrm == null)
                return;
            ListFrm.ParentID = ParentID;
            if (ListFrm.ShowDialog(this) != DialogResult.OK || ListFrm.SelectedModel == null)
                return;
            ObjectModel model = ListFrm.SelectedModel;
            SelectedID = model.GetID().ToString();
            System.Reflection.PropertyInfo name = model.GetType().GetProperty("Name");
            EditButtonText = ObjectModel.ToCode(model.GetCode(), name == null ? "" : Convert.ToString(name.GetValue(model, null)));
        }
    }
}
