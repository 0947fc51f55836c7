using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace TVAMS.PresentationServices.Forms.Reports
{
    /// <summary>
    /// Lịch → In lịch phát sóng: a date, a kind (-1: all), a book code and a from/to range, and
    /// one of the printed schedules of PrintReports, shown in a preview.
    /// </summary>
    public class PrintScheduleFrm : Form
    {
        /// <summary>
        /// button_View_Click picks the query by index into this array. An entry added after the
        /// last one falls to the default case (GetLichPhatSongThang2) unless a case is added for
        /// it.
        /// </summary>
        private static readonly string[] Prints =
        {
            "Lịch phát sóng ngày", "Lịch phát sóng bổ sung", "Phiếu hủy lịch phát sóng", "Lịch phát sóng ngày theo lịch book",
            "Tổng kết quảng cáo", "Lịch phát sóng tháng", "Lịch phát sóng tháng theo CUT"
        };

        private ComboBox comboBox_Print;
        private DateTimePicker dateTimePicker_Date, dateTimePicker_From, dateTimePicker_To;
        private NumericUpDown numericUpDown_Kind;
        private TextBox textBox_BookCode;

        public PrintScheduleFrm()
        {
            Text = "In lịch phát sóng";
            ClientSize = new Size(420, 220);
            TableLayoutPanel panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            comboBox_Print = new ComboBox { Name = "comboBox_Print", DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
            comboBox_Print.Items.AddRange(Prints);
            // A DropDownList always has a selection once this is set, so SelectedItem is never
            // null when it is used as the report title.
            comboBox_Print.SelectedIndex = 0;
            dateTimePicker_Date = new DateTimePicker { Name = "dateTimePicker_Date", Format = DateTimePickerFormat.Short };
            dateTimePicker_From = new DateTimePicker { Name = "dateTimePicker_From", Format = DateTimePickerFormat.Short };
            dateTimePicker_To = new DateTimePicker { Name = "dateTimePicker_To", Format = DateTimePickerFormat.Short };
            // -1 is both the lower bound and the start value; it stands for all kinds.
            numericUpDown_Kind = new NumericUpDown { Name = "numericUpDown_Kind", Minimum = -1, Maximum = 99, Value = -1 };
            textBox_BookCode = new TextBox { Name = "textBox_BookCode", Width = 160 };
            Button view = new Button { Name = "button_View", Text = "Xem" };
            view.Click += new EventHandler(button_View_Click);
            // Each pair is a caption and its control. The two-column panel fills row by row, so
            // this order is the on-screen order.
            foreach (object[] row in new[]
            {
                new object[] { "Bản in", comboBox_Print }, new object[] { "Ngày", dateTimePicker_Date }, new object[] { "Loại (kind)", numericUpDown_Kind },
                new object[] { "Mã lịch book", textBox_BookCode }, new object[] { "Từ ngày", dateTimePicker_From }, new object[] { "Đến ngày", dateTimePicker_To }
            })
            {
                panel.Controls.Add(new Label { Text = (string)row[0], AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
                panel.Controls.Add((Control)row[1]);
            }
            // The six label/control pairs fill rows 0–5, so the button goes in column 1 of row 6,
            // under the controls.
            panel.Controls.Add(view, 1, 6);
            Controls.Add(panel);
        }

        private void button_View_Click(object sender, EventArgs e)
        {
            // .Date drops the time of day that the picker keeps.
            DateTime date = dateTimePicker_Date.Value.Date;
            int kind = (int)numericUpDown_Kind.Value;
            DataSet ds;
            // Each print reads only the inputs it takes. The book code is used by case 3 alone,
            // the from/to range by case 4 alone, and cases 5 and above take no input.
            switch (comboBox_Print.SelectedIndex)
            {
                case 0: ds = PrintReports.GetLichphatngay(date, kind); break;
                case 1: ds = PrintReports.GetBoSungLichPhatSong(date); break;
                case 2: ds = PrintReports.GetPhieuHuyLichPhatSong(date); break;
                case 3: ds = PrintReports.GetLichphatngay2(date, kind, textBox_BookCode.Text.Trim()); break;
                case 4: ds = PrintReports.GetTongketQC(dateTimePicker_From.Value.Date, dateTimePicker_To.Value.Date); break;
                case 5: ds = PrintReports.GetLichPhatSongThang(); break;
                default: ds = PrintReports.GetLichPhatSongThang2(); break;
            }
            // Only the first table of the set is shown; a set with no tables throws here.
            new XtraReport { DisplayName = (string)comboBox_Print.SelectedItem, DataSource = ds.Tables[0] }.ShowPreview();
        }
    }
}
