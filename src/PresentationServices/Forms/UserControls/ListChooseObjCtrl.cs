using System.Collections.Generic;
using System.Windows.Forms;
using TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.PresentationServices.Forms.UserControls
{
    /// <summary>
    /// Several objects picked one at a time with the lookup box: Thêm adds the picked one, Bỏ
    /// removes the selected one; Objs lists them.
    /// </summary>
    public class ListChooseObjCtrl : UserControl
    {
        public ButtonEditUserCtrl buttonEditUserCtrl1;
        private ListBox listBox_Objs;
        /// <summary>
        /// Kept in step with listBox_Objs: row i of the list box shows _objs[i], so both are added
        /// to and removed from at the same index.
        /// </summary>
        private readonly List<ChoosenObj> _objs = new List<ChoosenObj>();

        public ListChooseObjCtrl()
        {
            buttonEditUserCtrl1 = new ButtonEditUserCtrl { Name = "buttonEditUserCtrl1", Dock = DockStyle.Top };
            listBox_Objs = new ListBox { Name = "listBox_Objs", Dock = DockStyle.Fill };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 60, FlowDirection = FlowDirection.TopDown };
            Button add = new Button { Name = "button_Add", Text = "Thêm", Width = 54 };
            add.Click += delegate { Add(); };
            Button remove = new Button { Name = "button_Remove", Text = "Bỏ", Width = 54 };
            remove.Click += delegate
            {
                // -1 means nothing is selected, and then nothing is removed.
                if (listBox_Objs.SelectedIndex >= 0)
                {
                    // _objs goes first, while SelectedIndex still points at the row; removing the
                    // list box item first would change SelectedIndex before the second removal.
                    _objs.RemoveAt(listBox_Objs.SelectedIndex);
                    listBox_Objs.Items.RemoveAt(listBox_Objs.SelectedIndex);
                }
            };
            buttons.Controls.AddRange(new Control[] { add, remove });
            Controls.Add(listBox_Objs);
            Controls.Add(buttons);
            Controls.Add(buttonEditUserCtrl1);
        }

        /// <summary>
        /// This is the live list, not a copy. Changes made through it do not reach the list box.
        /// </summary>
        public IList<ChoosenObj> Objs
        {
            get { return _objs; }
        }

        private void Add()
        {
            string code = buttonEditUserCtrl1.Code;
            // Empty codes and codes already in the list are skipped, so each code appears at most
            // once.
            if (string.IsNullOrEmpty(code) || _objs.Exists(o => o.Code == code))
                return;
            _objs.Add(new ChoosenObj { Code = code });
            listBox_Objs.Items.Add(buttonEditUserCtrl1.EditButtonText);
            // The shown text is cleared only after a successful add; a skipped pick keeps it.
            buttonEditUserCtrl1.EditButtonText = "";
        }
    }

    /// <summary>An object picked in a ListChooseObjCtrl, by its code.</summary>
    public class ChoosenObj
    {
        public string Code { get; set; }
    }
}
