/*
 * Drives the report filter window through its private fields and reads the rows of the grid report
 * that its View button opens. Open signs in, picks a report and sets every date edit to the report
 * month. Apply or Tick then sets one filter, and View clicks the button and returns the new grid's
 * DataTable. GridRows combines these steps for one tape and date range. The theory runs each
 * listed report with no filter and then with each filter, and collects failures in one list, so
 * one bad filter does not hide the others.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.BusinessServices.UCController;
using TVAMS.PresentationServices.Forms.OtherFrms;
using TVAMS.PresentationServices.Forms.Reports;
using TVAMS.PresentationServices.Forms.UserControls;
using TVAMS.PresentationServices.ViewObjects;
using TVAMS.Tests.Booking;
using TVAMS.UTIL;
using Xunit;

namespace TVAMS.Tests.Reports
{
    public class ReportFilterFrmTests
    {
        /// <summary>
        /// Reads a non-public instance field by name from the owner's runtime type. A misspelt name
        /// makes GetField return null and GetValue throw, and a wrong T throws on the cast.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>The report filter as the finance menu shows it, its dates on the report month (by day, as it opens).</summary>
        public static ReportFilterFrm Open(string report)
        {
            // Signs in as Administrator; the security tests show that this user name gets every
            // right from GetPermission.
            TestDb.SignIn(new TVAMS.DataTranslationServices.DataTranslationObjects.AppUserDTO { UserName = "Administrator", ID = new Guid("00000000-0000-0000-0000-000000000001") });
            ReportFilterFrm form = new ReportFilterFrm();
            form.DisplayFinaceReports();
            // Each report has a radio button named radioButton_ plus the report name, so the names
            // in GridReports must match those fields.
            Field<RadioButton>(form, "radioButton_" + report).Checked = true;
            // Every from-edit gets the first day and every to-edit the last day, so the range
            // covers the report month whichever period (date, month, quarter, year) is selected.
            foreach (string edit in new[] { "FromDate", "FromMonth", "FromYear" })
                Field<DateEdit>(form, "dateEdit_" + edit).DateTime = ReportData.Month;
            foreach (string edit in new[] { "ToDate", "ToMonth", "ToYear" })
                Field<DateEdit>(form, "dateEdit_" + edit).DateTime = ReportData.Month.GetLastDateOfMonth();
            // The report month is the fifth month, so both quarter boxes say 2.
            Field<ComboBoxEdit>(form, "comboBoxEdit_FromQuarter").Text = "2";
            Field<ComboBoxEdit>(form, "comboBoxEdit_ToQuarter").Text = "2";
            // Selecting the by-day period last makes it the default; Apply's default case may
            // switch to Month, Quarter or Year.
            Field<RadioButton>(form, "radioButton_Date").Checked = true;
            return form;
        }

        /// <summary>
        /// Ticks the checkbox that turns a filter on. When a button edit is named, its text is set
        /// to the code passed through ObjectModel.ToCode. List filters pass null and fill their
        /// lists separately.
        /// </summary>
        public static void Tick(ReportFilterFrm form, string box, string control, string code)
        {
            Field<CheckEdit>(form, "checkEdit_" + box).Checked = true;
            if (control != null)
                Field<ButtonEditUserCtrl>(form, "buttonEditUserCtrl_" + control).EditButtonText = ObjectModel.ToCode(code, "x");
        }

        /// <summary>Sets one filter (null: none) on the report data.</summary>
        public static void Apply(ReportFilterFrm form, string filter, ReportData data)
        {
            // Each case sets exactly one filter on a freshly opened form. The Block case uses the
            // same code for both ends of the block range, so the range holds that one block.
            switch (filter)
            {
                case "Block":
                    Tick(form, "Block", "BlockCodeFrom", data.Block);
                    Field<ButtonEditUserCtrl>(form, "buttonEditUserCtrl_BlockCodeTo").EditButtonText = data.Block;
                    break;
                case "Product": Tick(form, "Product", "ProductCode", data.Product); break;
                case "Tape": Tick(form, "Tape", "TapeCode", data.Booking.Tape); break;
                case "Contract": Tick(form, "Contract", "Contract", data.Booking.Contract); break;
                case "ContractSection": Tick(form, "ContractSection", "ContractSection", data.Booking.Section); break;
                case "BookSchedule": Tick(form, "BookSchedule", "BookSchedule", data.BookScheduler); break;
                case "Customer":
                    Tick(form, "Customer", null, null);
                    Field<ListChooseObjCtrl>(form, "listChooseObjCtrl_Customers").Objs.Add(new ChoosenObj { Code = data.CustomerCode });
                    break;
                case "BlockList":
                    Tick(form, "BlockList", null, null);
                    Field<ListChooseObjCtrl>(form, "listChooseObjCtrl_Blocks").Objs.Add(new ChoosenObj { Code = data.Block });
                    break;
                // No filter: the report runs on the dates alone.
                case null: break;
                // Any other name, as used for "Month", "Quarter" and "Year", selects that period's
                // radio button over the dates that Open set.
                default: Field<RadioButton>(form, "radioButton_" + filter).Checked = true; break;
            }
        }

        /// <summary>Xem; the grid report window it opens (closed again) and its rows.</summary>
        public static DataTable View(ReportFilterFrm form, out GridDataRpt grid)
        {
            // Counts the grid windows already open, so that after the click the new one is found
            // by skipping that many in the open-forms list.
            int before = Application.OpenForms.OfType<GridDataRpt>().Count();
            ((Button)Field<SimpleButton>(form, "simpleButton_View")).PerformClick();
            grid = Application.OpenForms.OfType<GridDataRpt>().Skip(before).FirstOrDefault();
            // Fails the test here if the click opened no grid window.
            Assert.NotNull(grid);
            // The grid window stays open; the caller must close it.
            return (DataTable)Field<GridControl>(grid, "gridControl1").DataSource;
        }

        /// <summary>The rows of the grid report on the tape between the two dates.</summary>
        public static DataRow[] GridRows(string report, string tape, DateTime from, DateTime to)
        {
            // The form is disposed at the end of the using block, after the grid window it opened
            // has been closed.
            using (ReportFilterFrm form = Open(report))
            {
                // Overrides the month dates that Open set. The by-day radio button stays selected,
                // so only these two dates bound the report.
                Field<DateEdit>(form, "dateEdit_FromDate").DateTime = from;
                Field<DateEdit>(form, "dateEdit_ToDate").DateTime = to;
                Tick(form, "Tape", "TapeCode", tape);
                GridDataRpt grid;
                DataRow[] rows = View(form, out grid).Rows.Cast<DataRow>().ToArray();
                grid.Close();
                return rows;
            }
        }

        [Fact]
        public void The_advertising_and_priority_summary_counts_priority_spots_and_keeps_spots_outside_a_block_period()
        {
            ReportData data = ReportData.Shared;
            DataRow[] rows = GridRows("BangTongKetQuangCaoVaViTriUT", data.Booking.Tape, ReportData.Month, ReportData.Month.GetLastDateOfMonth());
            // The expected positions A, A, B are the day-2 spot and the two day-9 spots; the
            // cancelled day-16 spot does not appear.
            Assert.Equal(new[] { "A", "A", "B" }, rows.Select(r => (string)r["Vị trí"]).OrderBy(p => p));
            // Only the B spot counts in the priority column: 1 for B and 0 for each A.
            Assert.All(rows, r => Assert.Equal((string)r["Vị trí"] == "B" ? 1 : 0, Convert.ToInt32(r["Spot ưu tiên"])));
            Assert.All(rows, r => Assert.Equal(0, Convert.ToInt32(r["Spot trả trước"])));

            // A separate day far outside the report month, with its own booking.
            DateTime day = new DateTime(2033, 3, 3);
            BookingData outside = new BookingData(day, day);
            // Removes the BlockNames rows of that booking's block. The spot booked next then lies
            // outside any named block period, yet the report must still list it once.
            TestDb.Exec("DELETE FROM BlockNames WHERE BlockID = (SELECT BlockID FROM SubBlock WHERE ID = @p0)", outside.CutID);
            // Price and priority start at 0 and are passed by ref; the amount output is not
            // checked.
            decimal price = 0, priority = 0, amount;
            new UCBookCtrl(outside.NewSchedule()).BookASpot(outside.Cut, day, SpotPos.PosA, "A", ref price, ref priority, out amount, 0, DateTimeUtil.FixedDate);
            Assert.Single(GridRows("BangTongKetQuangCaoVaViTriUT", outside.Tape, day, day));
        }

        /// <summary>
        /// Yields one theory case per report name, 21 in all.
        /// </summary>
        public static IEnumerable<object[]> GridReports()
        {
            return new[] { "BangGiaPS", "BangKeChiTietQCTH", "BangKeHD", "BangKeQC", "BangKeThucBook", "BangKeTraQuyenLoi", "BangKeVTUT",
                "BangTongKetQuangCaoVaViTriUT", "CPKT", "ChiTietDoanhThuGRP", "CusTape", "DoanhThuPS", "DoanhsoLichhuy", "FirstAiring",
                "NotAirTape", "NotBroadcastYet", "TKgiablock", "TLSD", "TLTongHop", "ThoiLuong", "TinhHinhTraQuyenLoi" }.Select(r => new object[] { r });
        }

        [Theory]
        [MemberData(nameof(GridReports))]
        public void A_grid_report_runs_with_no_filter_and_with_each_filter(string report)
        {
            ReportData data = ReportData.Shared;
            List<string> failures = new List<string>();
            // Twelve settings in all: no filter, eight code or list filters, and three periods. A
            // new form for each setting keeps filters from adding up.
            foreach (string filter in new[] { null, "Block", "Product", "Tape", "Contract", "ContractSection", "BookSchedule", "Customer", "BlockList", "Month", "Quarter", "Year" })
                using (ReportFilterFrm form = Open(report))
                {
                    Apply(form, filter, data);
                    // Catches each run's exception so the remaining filters still run; only the
                    // first line of the message is kept.
                    try
                    {
                        GridDataRpt grid;
                        DataTable rows = View(form, out grid);
                        grid.Close();
                        // The shared data is built to match every filter, so an empty result
                        // counts as a failure.
                        if (rows.Rows.Count == 0)
                            failures.Add((filter ?? "none") + ": no rows");
                    }
                    catch (Exception ex)
                    {
                        failures.Add((filter ?? "none") + ": " + ex.GetType().Name + " " + ex.Message.Split('\n')[0]);
                    }
                }
            // A single assertion reports every failing filter of this report at once.
            Assert.Empty(failures);
        }
    }
}
