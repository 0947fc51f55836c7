using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TVAMS.PresentationServices.Forms.OtherFrms;
using TVAMS.PresentationServices.Forms.Reports;
using TVAMS.Tests.Booking;
using TVAMS.Tests.BusinessServices;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.BusinessServices.UCController;
using TVAMS.UTIL;
using Xunit;
using static TVAMS.Tests.Reports.ReportFilterFrmTests;

namespace TVAMS.Tests.Reports
{
    public class PreviewReportTests
    {
        /// <summary>Clicks the button and gives the title and table of the preview window it opens (closed again).</summary>
        private static DataTable Preview(Button button, out string title)
        {
            DataTable rows = null;
            string shown = null;
            Ui.WhenShown<Form>(f =>
            {
                shown = f.Text;
                DataGridView grid = f.Controls.OfType<DataGridView>().FirstOrDefault();
                rows = grid == null ? null : ((DataView)grid.DataSource).Table;
                f.Close();
            });
            button.PerformClick();
            title = shown;
            return rows;
        }

        private static DataTable Preview(ReportFilterFrm filter, out string title)
        {
            return Preview((Button)Field<SimpleButton>(filter, "simpleButton_View"), out title);
        }

        [Theory]
        [InlineData("BangKeGRP", "Bảng kê GRP")]
        [InlineData("DoanhThuPSTH", "Doanh thu phát sóng tổng hợp")]
        [InlineData("TheoDoiDiscountGRP", "Theo dõi discount GRP")]
        [InlineData("BangTheoDoiTLPS_MelriTra", "Theo dõi thời lượng phát sóng")]
        public void A_preview_report_shows_its_rows_and_says_when_there_are_none(string report, string title)
        {
            ReportData data = ReportData.Shared;
            string shown;
            using (ReportFilterFrm filter = Open(report))
            {
                Assert.True(Field<RadioButton>(filter, "radioButton_" + report).Visible);
                Assert.NotEmpty(Preview(filter, out shown).Rows);
                Assert.Equal(title, shown);
            }
            if (report == "BangKeGRP")
                return;  // an empty table still previews
            using (ReportFilterFrm filter = Open(report))
            {
                Field<DateEdit>(filter, "dateEdit_FromDate").DateTime = new DateTime(2040, 1, 1);
                Field<DateEdit>(filter, "dateEdit_ToDate").DateTime = new DateTime(2040, 1, 31);
                Assert.Null(Preview(filter, out shown));  // a message box, no table
            }
        }

        [Fact]
        public void The_registration_form_merges_a_products_tape_rows()
        {
            ReportData data = ReportData.Shared;
            string shown;
            using (ReportFilterFrm filter = Open("PhieuDangKy"))
            {
                Apply(filter, "Tape", data);
                DataRow row = Preview(filter, out shown).Rows.Cast<DataRow>().Single();
                Assert.Equal("Phiếu đăng ký quảng cáo", shown);
                Assert.Equal("A", row["date2"]);
                Assert.Equal("AB", string.Concat(row["date9"].ToString().OrderBy(c => c)));
                Assert.Equal(3, row["SpotNum"]);
                Assert.Equal(1, row["PriorityNum"]);
                Assert.Equal(data.BookScheduler.Substring(data.BookScheduler.IndexOf(':') + 1), row["Book"]);
            }
        }

        /// <summary>Books tapes of that style and duration, one after another in a CUT of a block at that hour.</summary>
        private static BookingData BookTapes(DateTime day, int style, int duration, int hour, int count)
        {
            BookingData data = new BookingData(day, day);
            Guid group = Rows.Insert("INSERT INTO BlockGroup (ID, Name, Code) VALUES (@p0, @p1, @p1)", TestDb.NewCode("BG"));
            TestDb.Exec("UPDATE AdType SET Style = @p1, Kind = 1 WHERE ID = (SELECT AddTypeID FROM Tape WHERE ID = @p0)", data.TapeID, style);
            TestDb.Exec("UPDATE Tape SET Duration = @p1, Status = 4 WHERE ID = @p0", data.TapeID, duration);
            TestDb.Exec("UPDATE Block SET BlockGroupID = @p1 WHERE ID = (SELECT BlockID FROM SubBlock WHERE ID = @p0)", data.CutID, group);
            TestDb.Exec("UPDATE BlockNames SET StartTime = @p1 WHERE BlockID = (SELECT BlockID FROM SubBlock WHERE ID = @p0)", data.CutID, new DateTime(1900, 1, 1, hour, 0, 0));
            UCBookCtrl ctrl = new UCBookCtrl(data.NewSchedule());
            for (int i = 0; i < count; i++)
            {
                decimal price = 0, priority = 0, amount;
                ctrl.BookASpot(data.Cut, day, SpotPos.PosA, "A", ref price, ref priority, out amount, 0, DateTimeUtil.FixedDate);
            }
            return data;
        }

        private static DataTable Print(PrintScheduleFrm form, int print, DateTime day, params string[] styles)
        {
            ((ComboBox)form.Controls.Find("comboBox_Print", true)[0]).SelectedIndex = print;
            ((DateTimePicker)form.Controls.Find("dateTimePicker_Date", true)[0]).Value = day;
            if (styles.Length > 0)
                Ui.WhenShown<TVCTypesChoosenFrm>(f =>
                {
                    CheckedListBox list = (CheckedListBox)f.Controls.Find("checkedListBox_Styles", true)[0];
                    for (int i = 0; i < list.Items.Count; i++)
                        list.SetItemChecked(i, styles.Any(s => list.Items[i].ToString().StartsWith(s + " - ")));
                    ((Button)f.Controls.Find("button_OK", true)[0]).PerformClick();
                });
            string title;
            return Preview((Button)form.Controls.Find("button_View", true)[0], out title);
        }

        [Fact]
        public void The_daily_print_keeps_the_chosen_types_and_groups_each_time_band_by_300_seconds()
        {
            DateTime day = new DateTime(2032, 7, 7);
            BookingData first = BookTapes(day, 5, 120, 19, 5), second = BookTapes(day, 8, 200, 20, 2);
            BookTapes(day, 7, 30, 21, 1);
            using (PrintScheduleFrm form = new PrintScheduleFrm())
            {
                form.Show();
                DataTable rows = Print(form, 0, day, "5", "8");
                Assert.Equal(new[] { first.Tape, first.Tape, first.Tape, first.Tape, first.Tape, second.Tape, second.Tape },
                    rows.Rows.Cast<DataRow>().Select(r => r["TapeCode"]));
                Assert.Equal(new[] { "0", "0", "1", "1", "2", "0", "1" }, rows.Rows.Cast<DataRow>().Select(r => r["groups"].ToString()));

                Assert.Equal(new[] { second.Tape, second.Tape }, Print(form, 0, day, "8").Rows.Cast<DataRow>().Select(r => r["TapeCode"]));
            }
        }

        [Fact]
        public void Each_printed_schedule_shows_its_rows()
        {
            ReportData data = ReportData.Shared;
            TestDb.Exec("UPDATE Spot SET Status = 1 WHERE BookScheudlerID = (SELECT ID FROM BookScheduler WHERE Code = @p0) AND BookDate = @p1", data.BookScheduler, ReportData.Month.AddDays(8));
            using (PrintScheduleFrm form = new PrintScheduleFrm())
            {
                form.Show();
                form.Controls.Find("textBox_BookCode", true)[0].Text = data.BookScheduler;
                var prints = new[] { new { Index = 1, Day = 9 }, new { Index = 2, Day = 16 }, new { Index = 3, Day = 2 }, new { Index = 4, Day = 2 }, new { Index = 5, Day = 2 }, new { Index = 6, Day = 2 } };
                Assert.Empty(prints.Where(p => Print(form, p.Index, ReportData.Month.AddDays(p.Day - 1)).Rows.Count == 0).Select(p => p.Index));
            }
        }
    }
}
