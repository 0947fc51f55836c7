using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TVAMS.BusinessServices.BusinessRuleServices;

namespace TVAMS.PresentationServices.Forms.OtherFrms
{
    /// <summary>What the ad-type dialog is asked for.</summary>
    public enum TVCDisplay
    {
        DailySchedule
    }

    /// <summary>
    /// The dialog that chooses the ad types (by AdType.Style) a printed schedule lists, and
    /// whether only tapes not yet approved are listed; the choice stays in Styles and NotApproved.
    /// </summary>
    public class TVCTypesChoosenFrm : Form
    {
        private static IList<string> _styles = new List<string>();
        private CheckedListBox checkedListBox_Styles;
        private CheckBox checkBox_NotApproved;

        /// <summary>The chosen styles, in ascending order ("5", "7", "8" …).</summary>
        public static IList<string> Styles
        {
            get { return _styles; }
        }

        public static bool NotApproved { get; private set; }

        public TVCTypesChoosenFrm()
        {
            Text = "Chọn loại quảng cáo";
            ClientSize = new Size(340, 300);
            StartPosition = FormStartPosition.CenterParent;
            checkedListBox_Styles = new CheckedListBox { Name = "checkedListBox_Styles", Dock = DockStyle.Fill, CheckOnClick = true };
            foreach (string[] style in AdType.GetStyles())
                checkedListBox_Styles.Items.Add(style[0] + " - " + style[1], _styles.Contains(style[0]));
            checkBox_NotApproved = new CheckBox { Name = "checkBox_NotApproved", Text = "Chỉ băng chưa duyệt", Dock = DockStyle.Bottom, Checked = NotApproved };
            Button ok = new Button { Name = "button_OK", Text = "Đồng ý", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            ok.Click += delegate
            {
                _styles = checkedListBox_Styles.CheckedItems.Cast<string>().Select(s => s.Substring(0, s.IndexOf(" - "))).OrderBy(s => int.Parse(s)).ToList();
                NotApproved = checkBox_NotApproved.Checked;
            };
            Controls.Add(checkedListBox_Styles);
            Controls.Add(checkBox_NotApproved);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>Asks for the ad types of that kind of print.</summary>
        public static void Display(TVCDisplay display)
        {
            using (TVCTypesChoosenFrm form = new TVCTypesChoosenFrm())
                form.ShowDialog();
        }
    }
}
