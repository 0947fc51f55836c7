/*
 * Exercises reports that open in a separate preview window or are printed from the schedule print
 * form, checking titles and rows against bookings made for each test. Preview registers a handler
 * with Ui.WhenShown and clicks the button. The handler copies the shown form's title and the table
 * behind its first DataGridView, then closes it; a null table means no grid appeared. TwoJunes and
 * BookTapes build booking data in fixed years, and PreviewRow and Print set the filters before
 * previewing. The tests cover empty results, merged registration rows, per-year and per-period
 * separation, promotion discounts and the grouping of the daily print.
 */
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
            // Both stay null if no form appears, and a null table is what callers take to mean
            // that only a message was shown.
            DataTable rows = null;
            string shown = null;
            Ui.WhenShown<Form>(f =>
            {
                shown = f.Text;
                DataGridView grid = f.Controls.OfType<DataGridView>().FirstOrDefault();
                // The grid is bound to a DataView; its Table is returned so tests read the
                // underlying rows.
                rows = grid == null ? null : ((DataView)grid.DataSource).Table;
                f.Close();
            });
            button.PerformClick();
            // The handler is expected to have run during the click, so title and rows are filled
            // by now.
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
                // The report's radio button is named after the report code and must be visible.
                Assert.True(Field<RadioButton>(filter, "radioButton_" + report).Visible);
                Assert.NotEmpty(Preview(filter, out shown).Rows);
                Assert.Equal(title, shown);
            }
            // The no-rows check below is skipped for BangKeGRP.
            if (report == "BangKeGRP")
                return;  // an empty table still previews
            using (ReportFilterFrm filter = Open(report))
            {
                // A January 2040 range is expected to hold no bookings, so no grid window opens
                // and Preview returns null.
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
                Apply(filter, "Contract", data);
                // The tape and contract filters narrow the preview to one row that merges the
                // product's tape rows.
                DataRow row = Preview(filter, out shown).Rows.Cast<DataRow>().Single();
                Assert.Equal("Phiếu đăng ký quảng cáo", shown);
                Assert.Equal("A", row["date2"]);
                // The letters in date9 are sorted before comparing, so A and B may appear in
                // either order.
                Assert.Equal("AB", string.Concat(row["date9"].ToString().OrderBy(c => c)));
                Assert.Equal(3, row["SpotNum"]);
                Assert.Equal(1, row["PriorityNum"]);
                // Book holds the schedule code after its first colon; for a code with no colon
                // IndexOf gives -1 and Substring(0) keeps the whole code.
                Assert.Equal(data.BookScheduler.Substring(data.BookScheduler.IndexOf(':') + 1), row["Book"]);
            }
        }

        /// <summary>
        /// A section of CType 1 with a spot of one tape in one CUT on 5 June 2034 and on 5 June
        /// 2035, a schedule each valid from its month, a GRP row for each month (GPRP 2 and 3,
        /// CPRP 1000), and a second period of the CUT's block in 2036.
        /// </summary>
        private static BookingData TwoJunes()
        {
            ReportData shared = ReportData.Shared;  // its standard duration gives the tape a 30s ratio of 1
            DateTime june = new DateTime(2034, 6, 1);
            // The booking runs from 1 June 2034 to the last day of June 2035.
            BookingData data = new BookingData(june, june.AddYears(1).GetLastDateOfMonth());
            TestDb.Exec("UPDATE ContractSection SET CType = 1 WHERE ID = @p0", data.SectionID);
            TestDb.Exec("UPDATE Contract SET EmployeeID = @p1 WHERE ID = @p0", data.ContractID,
                Rows.Insert("INSERT INTO Employee (ID, Code, Name) VALUES (@p0, @p1, @p1)", TestDb.NewCode("NV")));
            // Copies the block period rows of the CUT's block into a new one valid through 2036,
            // keeping their start and end times, so the block has a second period.
            TestDb.Exec("INSERT INTO BlockNames (ID, Name, BlockID, StartDate, EndDate, StartTime, EndTime) SELECT @p0, @p1, BlockID, @p2, @p3, StartTime, EndTime FROM BlockNames" +
                " WHERE BlockID = (SELECT BlockID FROM SubBlock WHERE ID = @p4)", Guid.NewGuid(), TestDb.NewCode("BN"), new DateTime(2036, 1, 1), new DateTime(2036, 12, 31), data.CutID);
            // Runs twice, for June 2034 and June 2035, and stops once the year reaches 2036.
            for (DateTime month = june; month.Year < 2036; month = month.AddYears(1))
            {
                Guid schedule = data.NewSchedule();
                TestDb.Exec("UPDATE BookScheduler SET ValidFrom = @p1 WHERE ID = @p0", schedule, month);
                data.Book(schedule, month.AddDays(4), 'A');
                // GPRP is the year less 2032, so 2 for 2034 and 3 for 2035; each month also gets
                // its own schedule valid from that month and a spot on the 5th.
                Rows.Insert("INSERT INTO GRP (ID, TapeID, ContractSectionID, BookMonth, RequestGRP, GPRP, CPRP, MaxGRP, PurchaseGRP) VALUES (@p0, @p1, @p2, @p3, 10, @p4, 1000, 12, 0)",
                    data.TapeID, data.SectionID, month, month.Year - 2032);
            }
            return data;
        }

        /// <summary>
        /// Previews one report for one month and one tape, optionally narrowed to a single block
        /// used as both ends of the block range, and returns its only row.
        /// </summary>
        private static DataRow PreviewRow(string report, BookingData data, DateTime from, string block = null)
        {
            using (ReportFilterFrm filter = Open(report))
            {
                Field<DateEdit>(filter, "dateEdit_FromDate").DateTime = from;
                Field<DateEdit>(filter, "dateEdit_ToDate").DateTime = from.GetLastDateOfMonth();
                Tick(filter, "Tape", "TapeCode", data.Tape);
                if (block != null)
                {
                    Tick(filter, "Block", "BlockCodeFrom", block);
                    // The To end of the block range is filled by setting the box's text, not by
                    // ticking.
                    Field<TVAMS.PresentationServices.Forms.UserControls.ButtonEditUserCtrl>(filter, "buttonEditUserCtrl_BlockCodeTo").EditButtonText = block;
                }
                string shown;
                return Preview(filter, out shown).Rows.Cast<DataRow>().Single();
            }
        }

        [Fact]
        public void Reports_keep_each_year_and_each_block_period_apart()
        {
            BookingData data = TwoJunes();
            DateTime june = new DateTime(2034, 6, 1);
            // Reads the code of the block that owns the CUT, for the block-filtered preview.
            string block = TestDb.Query("SELECT b.Code FROM SubBlock sb JOIN Block b ON b.ID = sb.BlockID WHERE sb.ID = @p0", data.CutID)[0][0];

            // Each expectation is limited to one month, so one year's values must not mix with the
            // other's.
            Assert.Equal(1000000m, Convert.ToDecimal(GridRows("BangKeTraQuyenLoi", data.Tape, june, june.GetLastDateOfMonth()).Single()["Thực book trong kỳ"]));
            Assert.Equal(0m, Convert.ToDecimal(GridRows("CPKT", data.Tape, june.AddYears(1), june.AddYears(1).GetLastDateOfMonth()).Single()["% Thành tiền tăng/giảm"]));
            DataRow detail = GridRows("BangKeChiTietQCTH", data.Tape, june, june.GetLastDateOfMonth()).Single();
            Assert.Equal(Convert.ToDecimal(detail["Đơn giá"]), Convert.ToDecimal(detail["Đơn giá Offer"]));
            Assert.Equal(2000m, Convert.ToDecimal(PreviewRow("TheoDoiDiscountGRP", data, june)["Value"]));
            // Single() in PreviewRow fails if the second block period produces a second row.
            Assert.Equal(2000m, Convert.ToDecimal(PreviewRow("TheoDoiDiscountGRP", data, june, block)["Value"]));
            Assert.Equal(1, Convert.ToInt32(PreviewRow("BangKeGRP", data, june)["Spots"]));
        }

        [Fact]
        public void The_cancelled_bookings_net_price_takes_the_promotions_discount()
        {
            DateTime day = new DateTime(2033, 9, 9);
            BookingData data = new BookingData(day, day);
            data.Book(data.NewSchedule(), day, 'A');
            // Marks every spot in the CUT's slots with status 2 before the report runs.
            TestDb.Exec("UPDATE Spot SET Status = 2 WHERE SlotID IN (SELECT ID FROM Slot WHERE SubBlockID = @p0)", data.CutID);
            // A 20 percent promotion valid only on the booked day, then linked to the section.
            Guid promotion = Rows.Insert("INSERT INTO Promotion (ID, Code, Name, Discount, StartDate, EndDate) VALUES (@p0, @p1, @p1, 20, @p2, @p2)", TestDb.NewCode("KM"), day);
            Rows.Insert("INSERT INTO PromotionSection (ID, PromotionID, ContractSectionID) VALUES (@p0, @p1, @p2)", promotion, data.SectionID);

            DataRow row = GridRows("DoanhsoLichhuy", data.Tape, day, day).Single();
            // The net price must be 800,000,000, and the line total must equal it.
            Assert.Equal(800000000m, Convert.ToDecimal(row["Giá NET"]));
            Assert.Equal(Convert.ToDecimal(row["Thành tiền"]), Convert.ToDecimal(row["Giá NET"]));
        }

        /// <summary>Books tapes of that style and duration, one after another in a CUT of a block at that hour.</summary>
        private static BookingData BookTapes(DateTime day, int style, int duration, int hour, int count)
        {
            BookingData data = new BookingData(day, day);
            Guid group = Rows.Insert("INSERT INTO BlockGroup (ID, Name, Code) VALUES (@p0, @p1, @p1)", TestDb.NewCode("BG"));
            // Gives the tape's ad type the style passed and kind 1, then the tape the duration
            // passed and status 4.
            TestDb.Exec("UPDATE AdType SET Style = @p1, Kind = 1 WHERE ID = (SELECT AddTypeID FROM Tape WHERE ID = @p0)", data.TapeID, style);
            TestDb.Exec("UPDATE Tape SET Duration = @p1, Status = 4 WHERE ID = @p0", data.TapeID, duration);
            TestDb.Exec("UPDATE Block SET BlockGroupID = @p1 WHERE ID = (SELECT BlockID FROM SubBlock WHERE ID = @p0)", data.CutID, group);
            // Only the hour matters here; 1 January 1900 is a fixed base date for the time value.
            TestDb.Exec("UPDATE BlockNames SET StartTime = @p1 WHERE BlockID = (SELECT BlockID FROM SubBlock WHERE ID = @p0)", data.CutID, new DateTime(1900, 1, 1, hour, 0, 0));
            // One schedule per call; each pass books another spot of the same tape in the CUT at
            // position A with zero price and priority.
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
            // With styles given, the styles dialog the print raises is answered by ticking only
            // items whose text starts with a style and " - ", then OK; "5" matches "5 - …" but not
            // "50 - …".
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
            // Five 120 s spots of style 5 at 19h, two 200 s spots of style 8 at 20h, and one 30 s
            // spot of style 7 at 21h, which the filter leaves out.
            BookingData first = BookTapes(day, 5, 120, 19, 5), second = BookTapes(day, 8, 200, 20, 2);
            BookTapes(day, 7, 30, 21, 1);
            using (PrintScheduleFrm form = new PrintScheduleFrm())
            {
                form.Show();
                DataTable rows = Print(form, 0, day, "5", "8");
                Assert.Equal(new[] { first.Tape, first.Tape, first.Tape, first.Tape, first.Tape, second.Tape, second.Tape },
                    rows.Rows.Cast<DataRow>().Select(r => r["TapeCode"]));
                // The groups fit the running seconds at each spot's end divided by 300, rounded
                // down: 120, 240, 360, 480 and 600 give 0, 0, 1, 1, 2, and 200 and 400 give 0, 1.
                Assert.Equal(new[] { "0", "0", "1", "1", "2", "0", "1" }, rows.Rows.Cast<DataRow>().Select(r => r["groups"].ToString()));

                // With only style 8 ticked, the print keeps just the two 200 s spots.
                Assert.Equal(new[] { second.Tape, second.Tape }, Print(form, 0, day, "8").Rows.Cast<DataRow>().Select(r => r["TapeCode"]));
            }
        }

        [Fact]
        public void Each_printed_schedule_shows_its_rows()
        {
            ReportData data = ReportData.Shared;
            // Sets status 1 on the shared schedule's spots booked on the 9th of the report month.
            TestDb.Exec("UPDATE Spot SET Status = 1 WHERE BookScheudlerID = (SELECT ID FROM BookScheduler WHERE Code = @p0) AND BookDate = @p1", data.BookScheduler, ReportData.Month.AddDays(8));
            using (PrintScheduleFrm form = new PrintScheduleFrm())
            {
                form.Show();
                form.Controls.Find("textBox_BookCode", true)[0].Text = data.BookScheduler;
                foreach (string range in new[] { "dateTimePicker_From", "dateTimePicker_To" })
                    ((DateTimePicker)form.Controls.Find(range, true)[0]).Value = ReportData.Month.AddDays(8);
                // Each print index with the day of ReportData.Month it is previewed on; the
                // assertion lists every index that came back empty, so a failure names it.
                var prints = new[] { new { Index = 1, Day = 9 }, new { Index = 2, Day = 16 }, new { Index = 3, Day = 2 }, new { Index = 4, Day = 2 }, new { Index = 5, Day = 2 }, new { Index = 6, Day = 2 } };
                Assert.Empty(prints.Where(p => Print(form, p.Index, ReportData.Month.AddDays(p.Day - 1)).Rows.Count == 0).Select(p => p.Index));
                // Print 4 from the first of the month: the shared tape's summary row must count 2
                // spots and 1 priority spot.
                DataRow summary = Print(form, 4, ReportData.Month).Rows.Cast<DataRow>().Single(r => (string)r["TapeCode"] == data.Booking.Tape);
                Assert.Equal(new[] { 2, 1 }, new[] { Convert.ToInt32(summary["SpotCount"]), Convert.ToInt32(summary["PrioritySpot"]) });
            }
        }
    }
}
