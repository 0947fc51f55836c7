/*
 * Builds a filter bar and a read-only grid of a channel's broadcast spots, in one of two shapes
 * chosen once in the constructor: monthly, with a from date and a to date, or daily, with one date
 * and an ad style number. Xem reads the trimmed channel text and the picked values. It then binds
 * the grid either to the first table that DailySchOrdDT.GetMonthSch returns or to whatever
 * DailySchOrd.GetDailySchOrdsOfDate returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TVAMS.BusinessServices.BusinessObjects;
using TVAMS.DataTranslationServices.DT;

namespace TVAMS.PresentationServices.Forms
{
    /// <summary>
    /// The broadcast schedule of a channel in a grid: the daily order of a date and ad style
    /// (DailySchOrd.GetDailySchOrdsOfDate), or the spots between two dates (DailySchOrdDT.GetMonthSch).
    /// </summary>
    public class BroadcastScheduleFrm : Form
    {
        /// <summary>
        /// Fixed for the life of the window. It decides which controls get built, so only one of
        /// dateTimePicker_To and numericUpDown_AdStyle is ever created and the other stays null.
        /// </summary>
        private readonly bool _monthly;
        private TextBox textBox_Chanel;
        private DateTimePicker dateTimePicker_From, dateTimePicker_To;
        private NumericUpDown numericUpDown_AdStyle;
        private DataGridView dataGridView_Spots;

        public BroadcastScheduleFrm(bool monthly)
        {
            _monthly = monthly;
            Text = monthly ? "Lịch phát sóng tháng" : "Lịch phát sóng ngày";
            ClientSize = new Size(940, 560);
            FlowLayoutPanel filter = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            textBox_Chanel = new TextBox { Name = "textBox_Chanel", Width = 100 };
            dateTimePicker_From = new DateTimePicker { Name = "dateTimePicker_From", Format = DateTimePickerFormat.Short, Width = 110 };
            filter.Controls.Add(new Label { Text = "Kênh", AutoSize = true, Margin = new Padding(3, 7, 3, 0) });
            filter.Controls.Add(textBox_Chanel);
            filter.Controls.Add(new Label { Text = monthly ? "Từ ngày" : "Ngày", AutoSize = true, Margin = new Padding(3, 7, 3, 0) });
            filter.Controls.Add(dateTimePicker_From);
            // The monthly shape gets the end date. The daily shape gets the style box, which runs
            // from 0 to 99 because only Maximum is changed from the default.
            if (monthly)
            {
                dateTimePicker_To = new DateTimePicker { Name = "dateTimePicker_To", Format = DateTimePickerFormat.Short, Width = 110 };
                filter.Controls.Add(new Label { Text = "Đến ngày", AutoSize = true, Margin = new Padding(3, 7, 3, 0) });
                filter.Controls.Add(dateTimePicker_To);
            }
            else
            {
                numericUpDown_AdStyle = new NumericUpDown { Name = "numericUpDown_AdStyle", Width = 50, Maximum = 99 };
                filter.Controls.Add(new Label { Text = "Loại QC (style)", AutoSize = true, Margin = new Padding(3, 7, 3, 0) });
                filter.Controls.Add(numericUpDown_AdStyle);
            }
            Button view = new Button { Name = "button_View", Text = "Xem", AutoSize = true };
            view.Click += new EventHandler(button_View_Click);
            filter.Controls.Add(view);
            dataGridView_Spots = new DataGridView { Name = "dataGridView_Spots", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            // The grid goes in before the filter bar because docking lays out the last added
            // control first. The bar takes the top and the Fill grid gets what is left.
            Controls.Add(dataGridView_Spots);
            Controls.Add(filter);
        }

        private void button_View_Click(object sender, EventArgs e)
        {
            string chanel = textBox_Chanel.Text.Trim();
            // The month query gets both dates as strings, from DateTime.ToString in the current
            // culture with a midnight time. The daily query gets a DateTime and the style as an
            // int. This branch runs only when _monthly is true, which is also the only case in
            // which dateTimePicker_To was created.
            if (_monthly)
                dataGridView_Spots.DataSource = DailySchOrdDT.GetMonthSch(chanel, dateTimePicker_From.Value.Date.ToString(),
                    dateTimePicker_To.Value.Date.ToString()).Tables[0];
            else
                dataGridView_Spots.DataSource = DailySchOrd.GetDailySchOrdsOfDate(chanel, dateTimePicker_From.Value.Date, (int)numericUpDown_AdStyle.Value);
        }
    }
}
