/*
 * Checks the grid-style report window opened from the report filter form, using the shared report
 * data. One test walks the window through its life: filter text in the status bar, the footer, and
 * a layout file saved on close that reopens with a hidden column. It goes on to a reload that
 * yields a new table of equal size, a print preview, and a reset that deletes the layout. Another
 * test checks how the revenue report divides a section's value among rows. A third checks that
 * price columns and the CPKT option follow the signed-in user's rights.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using TVAMS.PresentationServices.Forms.OtherFrms;
using TVAMS.PresentationServices.Forms.Reports;
using TVAMS.Tests.BusinessServices;
using Xunit;
using static TVAMS.Tests.Reports.ReportFilterFrmTests;

namespace TVAMS.Tests.Reports
{
    public class GridDataRptTests
    {
        private static void Click(Form form, string button)
        {
            ((Button)Field<SimpleButton>(form, button)).PerformClick();
        }

        [Fact]
        public void The_report_window_lists_the_filters_keeps_its_layout_reloads_previews_and_resets()
        {
            ReportData data = ReportData.Shared;
            // The layout file is deleted first, so the later File.Exists check proves that closing
            // the window wrote it.
            string layout = Path.Combine(TVAMS.Global.Global.RefPath, "Layouts", "BangKeQuangCao_Layout.xml");
            File.Delete(layout);
            using (ReportFilterFrm filter = Open("BangKeQC"))
            {
                Apply(filter, "Contract", data);
                Apply(filter, "BookSchedule", data);
                GridDataRpt grid;
                DataTable rows = View(filter, out grid);
                GridView view = Field<GridView>(grid, "gridView1");
                string header = Field<ToolStripStatusLabel>(grid, "toolStripStatusLabel_Title").Text;
                Assert.Contains("Hợp đồng: " + data.Booking.Contract, header);
                // The status text joins the filters with '|'; exactly one part must be the
                // schedule filter.
                Assert.Single(header.Split('|'), line => line == "Lịch Book: " + data.BookScheduler);
                Assert.True(view.OptionsView.ShowFooter);
                // Hiding the first column and closing saves that layout; the next View must reopen
                // with the column still hidden.
                view.Columns[0].Visible = false;
                grid.Close();
                Assert.True(File.Exists(layout));

                rows = View(filter, out grid);
                view = Field<GridView>(grid, "gridView1");
                Assert.False(view.Columns[0].Visible);

                // Changes a note on the schedule's spots so Reload has fresh data; the test then
                // requires a different table with the same row count.
                TestDb.Exec("UPDATE Spot SET Note = 'đã đọc lại' WHERE BookScheudlerID = (SELECT ID FROM BookScheduler WHERE Code = @p0)", data.BookScheduler);
                Click(grid, "simpleButton_Reload");
                DataTable reloaded = (DataTable)Field<GridControl>(grid, "gridControl1").DataSource;
                Assert.NotSame(rows, reloaded);
                Assert.Equal(rows.Rows.Count, reloaded.Rows.Count);

                bool previewed = false;
                // Ui.WhenShown catches the preview form when it appears and closes it, so the
                // click can return; previewed records that it was shown.
                Ui.WhenShown<Form>(f => { previewed = true; f.Close(); });
                Click(grid, "simpleButton_Print");
                Assert.True(previewed);

                // Queues Yes and OK as the answers to the dialogs the reset raises, so no box
                // waits for a user.
                Ui.Answer(DialogResult.Yes, DialogResult.OK);
                Click(grid, "simpleButton_ResetLayout");
                grid.Close();
                // After the reset and close the layout file is gone, and a new view shows the
                // first column again.
                Assert.False(File.Exists(layout));
                View(filter, out grid);
                Assert.True(Field<GridView>(grid, "gridView1").Columns[0].Visible);
                grid.Close();
            }
        }

        [Fact]
        public void The_revenue_report_shares_a_BookPolicy_2_sections_value_less_its_bonus_among_its_rows()
        {
            ReportData data = ReportData.Shared;
            using (ReportFilterFrm filter = Open("DoanhThuPS"))
            {
                GridDataRpt grid;
                // Keeps only the rows of the shared booking's section.
                DataRow[] rows = View(filter, out grid).Rows.Cast<DataRow>().Where(r => (string)r["Điều khoản"] == data.Booking.Section).ToArray();
                grid.Close();
                Assert.NotEmpty(rows);
                // Each row carries an equal share of 9,000,000 less 10 percent; with 3 rows that
                // is 9,000,000 × 0.9 / 3 = 2,700,000, compared to 3 decimal places.
                Assert.All(rows, r => Assert.Equal(9000000.0 * 0.9 / rows.Length, Convert.ToDouble(r["Tổng cộng"]), 3));
            }
        }

        private static Guid Resource(string code)
        {
            // Reuses the resource with that code if one exists, otherwise creates it, so repeated
            // runs add no duplicate.
            string[][] row = TestDb.Query("SELECT ID FROM Resource WHERE Code = @p0", code);
            return row.Length > 0 ? Guid.Parse(row[0][0]) : TestDb.NewResource(code);
        }

        /// <summary>The first revenue row of the section as the user sees it: its unit price (flag 1) and net price (flag 0).</summary>
        private static decimal[] Prices(ReportData data, TVAMS.DataTranslationServices.DataTranslationObjects.AppUserDTO user)
        {
            using (ReportFilterFrm filter = Open("DoanhThuPS"))
            {
                // Signs in after Open; the view built next runs under this user.
                TestDb.SignIn(user);
                GridDataRpt grid;
                DataRow row = View(filter, out grid).Rows.Cast<DataRow>().First(r => (string)r["Điều khoản"] == data.Booking.Section);
                grid.Close();
                // The unit price comes first and the net price second; callers index the array as
                // [0] and [1].
                return new[] { Convert.ToDecimal(row["Đơn giá"]), Convert.ToDecimal(row["Giá NET"]) };
            }
        }

        [Fact]
        public void Money_shows_only_to_users_allowed_and_the_CPKT_report_only_with_its_right()
        {
            ReportData data = ReportData.Shared;
            var plain = TestDb.NewUser();
            var finance = TestDb.NewUser();
            var denied = TestDb.NewUser();
            // finance gets the FinaceRecordsOfReports resource and denied gets DenyGetPrice; plain
            // gets neither.
            TestDb.Grant(finance.ID, Guid.Empty, Resource("FinaceRecordsOfReports"), 2);
            TestDb.Grant(denied.ID, Guid.Empty, Resource("DenyGetPrice"), 2);

            // A plain user sees a unit price but a zero net price, finance sees a net price, and
            // denied sees a zero unit price.
            decimal[] seen = Prices(data, plain);
            Assert.True(seen[0] > 0);
            Assert.Equal(0, seen[1]);
            Assert.True(Prices(data, finance)[1] > 0);
            Assert.Equal(0, Prices(data, denied)[0]);

            Guid cpkt = Resource("Thue_CPKT_Product");
            // Runs once without the right and once with it, each time with a new user, and the
            // CPKT radio button's visibility must match.
            foreach (bool allowed in new[] { false, true })
            {
                var user = TestDb.NewUser();
                if (allowed)
                    TestDb.Grant(user.ID, Guid.Empty, cpkt, 2);
                TestDb.SignIn(user);
                using (ReportFilterFrm filter = new ReportFilterFrm())
                {
                    filter.DisplayAdvertisingReports();
                    Assert.Equal(allowed, Field<RadioButton>(filter, "radioButton_CPKT").Visible);
                }
            }
        }
    }
}
