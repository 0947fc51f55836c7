/*
 * Tests booking from three sides: importing a generated workbook through UCImportBookCtrl, booking
 * spots directly through UCBookCtrl, and reading them back through BroadcastScheduleFrm and the
 * daily order query. Each test seeds its own BookingData, and the tests that import sign in a new
 * user first. All but one use a month after the current one so the booked days are not in the
 * past; one uses a past month on purpose. Results are checked in the import's message text and in
 * the Spot rows read back by schedule code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.BusinessServices.UCController;
using TVAMS.PresentationServices.Forms;
using TVAMS.PresentationServices.ViewObjects;
using TVAMS.UTIL;
using Xunit;

namespace TVAMS.Tests.Booking
{
    public class BookingTests
    {
        /// <summary>A month after this one, never January (where day and month read alike).</summary>
        private static DateTime NextMonth()
        {
            // This is the first of the month after today's. In December that is January, so a
            // second AddMonths gives February.
            DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);
            return month.Month == 1 ? month.AddMonths(1) : month;
        }

        private static string Import(string path, bool imported = false)
        {
            // The thread's culture is saved and put back in finally, so whatever culture the
            // thread has after Import, or after an assertion throws, does not reach later tests.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                string msg = "";
                // Checks Import's own result against the expected flag. The returned message holds
                // the per-spot log or the reason the import stopped.
                Assert.Equal(imported, new UCImportBookCtrl().Import(path, ref msg));
                return msg;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        private static string[] BookDates(string scheduleCode)
        {
            // Each spot of the named schedule becomes "yyyy-MM-dd P", ordered by day and position,
            // so the array compares directly with the expected bookings.
            return TestDb.Query("SELECT sp.BookDate, sp.Position FROM Spot sp JOIN BookScheduler bs ON bs.ID = sp.BookScheudlerID WHERE bs.Code = @p0 ORDER BY sp.BookDate, sp.Position", scheduleCode)
                .Select(r => DateTime.Parse(r[0]).ToString("yyyy-MM-dd ") + r[1]).ToArray();
        }

        [Fact]
        public void Import_books_a_spot_for_each_letter_on_the_days_of_the_sheets_month()
        {
            DateTime month = NextMonth();
            BookingData data = new BookingData(month, month.GetLastDateOfMonth());
            TestDb.SignIn(TestDb.NewUser());
            string brand = TestDb.NewCode("BR"), missingCut = TestDb.NewCode("NOCUT");
            // Row 12 books the seeded CUT: element 2 "A" is day 2, and element 5 "ab" is day 5,
            // read letter by letter in lower case. Row 13 names a CUT with no row, on day 1.
            string path = data.Workbook(month, brand, new[] { data.Cut, "", "A", "", "", "ab" }, new[] { missingCut, "A" });
            // The import creates the schedule under this code, which is made from the customer
            // code and the brand.
            string code = BookScheduler.GetCode(data.Customer, brand);

            string msg = Import(path, true);

            Assert.Contains("Đã thêm thành công lịch book [" + code + "]", msg);
            // The log shows codes upper-cased and days as dd/MM/yyyy. AddDays(1) is day 2 of the
            // month.
            Assert.Contains(string.Format("spot [CUT: {0}, ngày: {1}, vị trí: A: --> Nhập thành công.", data.Cut.ToUpperInvariant(), month.AddDays(1).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)), msg);
            Assert.Contains("không tồn tại CUT: " + missingCut.ToUpperInvariant(), msg);
            // Three spots book (day 2 A, day 5 A and day 5 B), and the missing CUT is the one
            // failure.
            Assert.Contains("--- Tổng kết: nhập được 3 thành công, bị lỗi 1", msg);
            Assert.Contains(string.Format("spot [CUT: {0}, ngày: {1}, vị trí: B: --> Nhập thành công.", data.Cut.ToUpperInvariant(), month.AddDays(4).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)), msg);
            string day2 = month.AddDays(1).ToString("yyyy-MM-dd"), day5 = month.AddDays(4).ToString("yyyy-MM-dd");
            Assert.Equal(new[] { day2 + " A", day5 + " A", day5 + " B" }, BookDates(code));

            Assert.Equal(string.Format("Lịch book [{0}] đã tồn tại trong hệ thống, để book lại bạn vui lòng xóa lịch đang có hiện tại trong hệ thống ra", code), Import(path));
            // An empty path stops the import with the file-not-found reason.
            Assert.Equal("Không tìm thấy file chứa lịch book, vui lòng kiểm tra lại đường dẫn", Import(""));
            // Only the workbook's Z4 cell changes. The seeded section still exists, but the sheet
            // now names one that does not.
            data.Section = TestDb.NewCode("NODK");
            Assert.Equal(string.Format("Không tìm thấy điều khoản [{0}] trong hệ thống, vui lòng kiểm tra lại dữ liệu import phần Contract Rule", data.Section.ToUpperInvariant()),
                Import(data.Workbook(month, brand, new[] { data.Cut, "A" })));
        }

        [Fact]
        public void Import_refuses_days_before_today()
        {
            // A month well before today, so every day in it is in the past.
            DateTime month = new DateTime(2020, 3, 1);
            BookingData data = new BookingData(month, month.GetLastDateOfMonth());
            TestDb.SignIn(TestDb.NewUser());
            string brand = TestDb.NewCode("BR");

            // The import itself reports success but refuses the single day-1 spot, so nothing is
            // booked.
            string msg = Import(data.Workbook(month, brand, new[] { data.Cut, "A" }), true);

            Assert.Contains("Lỗi: Thời gian book của spot nhỏ hơn thời gian hiện tại.", msg);
            Assert.Contains("--- Tổng kết: nhập được 0 thành công, bị lỗi 1", msg);
            Assert.Empty(BookDates(BookScheduler.GetCode(data.Customer, brand)));
        }

        [Fact]
        public void Import_stops_with_the_reason_on_a_month_cell_it_cannot_read()
        {
            DateTime month = NextMonth();
            BookingData data = new BookingData(month, month.GetLastDateOfMonth());
            TestDb.SignIn(TestDb.NewUser());
            string brand = TestDb.NewCode("BR");

            // Text that is not a month stops the import with its general error prefix.
            data.MonthCell = "tháng 3";
            Assert.StartsWith("Lỗi khi nhập lịch book: ", Import(data.Workbook(month, brand, new[] { data.Cut, "A" })));
            // A month name with a year leads instead to the month-format reason.
            // Ui.Answer(DialogResult.OK) is set before this call.
            data.MonthCell = "March " + month.Year;
            Ui.Answer(DialogResult.OK);
            Assert.Equal("Vui lòng định dạng tháng phát sóng trong file template theo định dạng sau: MM/yyyy",
                Import(data.Workbook(month, brand, new[] { data.Cut, "A" })));
            // Neither attempt leaves a schedule under the customer-and-brand code.
            Assert.Null(BookScheduler.GetBookSchedulerByCode(BookScheduler.GetCode(data.Customer, brand)));
        }

        [Fact]
        public void A_CUT_full_for_the_day_is_over_its_book_time()
        {
            DateTime day = NextMonth().AddDays(3);
            // The slot and the block name cover only this one day, and the CUT takes at most 60
            // seconds.
            BookingData data = new BookingData(day, day, cutMaxDuration: 60);
            UCBookCtrl ctrl = new UCBookCtrl(data.NewSchedule());
            string msg = "";
            decimal price = 0, priority = 0, amount;

            // The CUT is empty, so it is not over its limit yet.
            Assert.False(ctrl.IsOverBookTime(data.Cut, day, price, priority, ref msg));
            Assert.True(ctrl.BookASpot(data.Cut, day, SpotPos.PosA, "A", ref price, ref priority, out amount, 0, DateTimeUtil.FixedDate));
            // Two 30-second spots fill the 60 seconds exactly. After that the CUT counts as over
            // its book time, and the message names the limit.
            Assert.True(ctrl.BookASpot(data.Cut, day, SpotPos.PosA, "A", ref price, ref priority, out amount, 0, DateTimeUtil.FixedDate));
            Assert.True(ctrl.IsOverBookTime(data.Cut, day, price, priority, ref msg));
            Assert.Contains("vượt thời lượng tối đa 60 giây", msg);
            // The next day is outside the slot's single-day range, so there is no slot for it.
            Assert.False(ctrl.ExistSlot(data.Cut, day.AddDays(1)));
        }

        /// <summary>
        /// Drives the form as a user would: fills in the channel and dates, clicks View and returns
        /// what the grid is bound to. When to is null the To picker keeps its value.
        /// </summary>
        private static object View(BroadcastScheduleFrm form, string chanel, DateTime from, DateTime? to = null)
        {
            form.Show();
            form.Controls.Find("textBox_Chanel", true)[0].Text = chanel;
            ((DateTimePicker)form.Controls.Find("dateTimePicker_From", true)[0]).Value = from;
            if (to != null)
                ((DateTimePicker)form.Controls.Find("dateTimePicker_To", true)[0]).Value = to.Value;
            ((Button)form.Controls.Find("button_View", true)[0]).PerformClick();
            return ((DataGridView)form.Controls.Find("dataGridView_Spots", true)[0]).DataSource;
        }

        [Fact]
        public void The_daily_order_lists_the_channels_spots_in_on_air_order_with_their_priority_counts()
        {
            DateTime day = NextMonth().AddDays(5);
            BookingData data = new BookingData(day, day);
            UCBookCtrl ctrl = new UCBookCtrl(data.NewSchedule());
            foreach (char pos in "AB")
            {
                decimal price, priority, amount; int cutOrder; decimal blockDuration;
                Assert.True(ctrl.GetPriceOfSpot(data.Cut, day, pos, out price, out priority, 0, out cutOrder, out blockDuration));
                Assert.True(ctrl.BookASpot(data.Cut, day, pos == 'A' ? SpotPos.PosA : SpotPos.PosB, pos.ToString(), ref price, ref priority, out amount, 0, DateTimeUtil.FixedDate));
            }

            IList<DailySchedulerOrderModel> spots;
            // The false form binds a list of DailySchedulerOrderModel; the true form in the
            // monthly test binds a DataTable. The channel code is typed in lower case here and
            // still matches.
            using (BroadcastScheduleFrm form = new BroadcastScheduleFrm(false))
                spots = (IList<DailySchedulerOrderModel>)View(form, data.Chanel.ToLowerInvariant(), day);

            Assert.Equal(new[] { "A", "B" }, spots.Select(s => s.Pos));
            Assert.Equal(new[] { 1, 2 }, spots.Select(s => s.Ord));
            Assert.Equal(new[] { 1000000m, 1000000m }, spots.Select(s => s.Amount));
            // A is 1,000,000 with no surcharge. B adds 20%, which is 200,000.
            Assert.Equal(new[] { 0m, 200000m }, spots.Select(s => s.PriorityAmount));
            // One of the schedule's two spots is at priority position B. Both rows show this as
            // SpotUT 1 and 50%, one spot out of two.
            Assert.All(spots, s => Assert.Equal(1, s.SpotUT));
            Assert.All(spots, s => Assert.Equal("50%", s.Phantramspotuutien));
            Assert.All(spots, s => Assert.Equal("19:00 - 19:10", s.Start_end_Time));
        }

        [Fact]
        public void A_schedule_without_a_spot_count_leaves_the_percentage_empty()
        {
            DateTime day = NextMonth().AddDays(6);
            BookingData data = new BookingData(day, day);
            // SpotCount stays 0, and the spot goes straight into Spot instead of through
            // UCBookCtrl.
            Guid schedule = data.NewSchedule(spotCount: 0);
            // Picks the one slot of the CUT whose WeekDay equals the day's DayOfWeek as a number,
            // with Sunday as 0.
            TestDb.Exec("INSERT INTO Spot (ID, SlotID, BookScheudlerID, BookDate, Position) SELECT @p0, ID, @p1, @p2, 'B' FROM Slot WHERE SubBlockID = @p3 AND WeekDay = @p4",
                Guid.NewGuid(), schedule, day, data.CutID, (short)day.DayOfWeek);

            // Single expects exactly one row for the channel on that day.
            DailySchedulerOrderModel spot = TVAMS.BusinessServices.BusinessObjects.DailySchOrd.GetDailySchOrdsOfDate(data.Chanel, day, 0).Single();

            Assert.Equal(1, spot.SpotUT);
            // The priority count is still 1, but with SpotCount 0 the percentage is null.
            Assert.Null(spot.Phantramspotuutien);
        }

        [Fact]
        public void The_monthly_schedule_lists_the_channels_spots_between_two_dates()
        {
            DateTime from = NextMonth();
            BookingData data = new BookingData(from, from.GetLastDateOfMonth());
            UCBookCtrl ctrl = new UCBookCtrl(data.NewSchedule());
            // Spots on the 1st, the 4th and the 11th. Price and priority start at 0 because
            // BookASpot takes them by ref.
            foreach (int day in new[] { 0, 3, 10 })
            {
                decimal price = 0, priority = 0, amount;
                ctrl.BookASpot(data.Cut, from.AddDays(day), SpotPos.PosA, "A", ref price, ref priority, out amount, 0, DateTimeUtil.FixedDate);
            }

            DataTable spots;
            using (BroadcastScheduleFrm form = new BroadcastScheduleFrm(true))
                spots = (DataTable)View(form, data.Chanel, from, from.AddDays(5));

            // The view from the 1st to the 6th leaves out the 11th, so two rows come back in date
            // order.
            Assert.Equal(new[] { from, from.AddDays(3) }, spots.Rows.Cast<DataRow>().Select(r => (DateTime)r["BookDate"]));
            Assert.Equal(data.Tape, spots.Rows[0]["TapeCode"]);
        }
    }
}
