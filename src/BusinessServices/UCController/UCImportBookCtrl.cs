/*
 * Imports a monthly booking sheet from an Excel workbook into a new book schedule and books its
 * spots. Import opens the workbook read-only and reads brand, channel, month, contract-section
 * code and tape code from fixed header cells. It resolves these through contract section,
 * contract, customer, tape and channel lookups, and refuses to go on if a schedule with the
 * derived code already exists. It then saves the schedule and walks the rows from row 12 down,
 * booking one spot per position letter in each day cell through a UCBookCtrl built with the new
 * schedule's ID. Per-spot results accumulate in a StringBuilder that becomes msg, and a finally
 * block closes the workbook and quits Excel once the workbook has opened.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Data;
using System.Globalization;
using System.Threading;
using Microsoft.Office.Interop.Excel;
using DataTranslationServices;
using DevExpress.XtraEditors;

using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.PresentationServices.ViewObjects;
using TVAMS.DataTranslationServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.PresentationServices.Forms;
using TVAMS.Utility.Util;
using TVAMS.BusinessServices.BusinessObjects;
using TVAMS.Context;
using TVAMS.UTIL;
using TVAMS.SystemUtil;
using TVAMS.PresentationServices.Controls;

namespace TVAMS.BusinessServices.UCController
{
    class UCImportBookCtrl
    {
        /// <summary>
        /// Book thông tin spot từ file excel
        /// </summary>
        /// <param name="filePath">Đường dẫn file excel</param>
        /// <param name="msg">thông tin lỗi</param>
        internal bool Import(string filePath, ref string msg)
        {
            // An empty path is rejected before Excel is started, with the reason in msg.
            if (string.IsNullOrEmpty(filePath))
            {
                msg = "Không tìm thấy file chứa lịch book, vui lòng kiểm tra lại đường dẫn";
                return false;
            }
            msg = "";
            // Excel is started here, so every later exit has to reach xls.Quit: the open-failure
            // branch calls it itself, and all other paths leave it to the finally block.
            ApplicationClass xls = new ApplicationClass();
            Microsoft.Office.Interop.Excel.Workbook wBook = null;
            bool ok = true;
            try
            {
                // The thread culture is set to en-US before opening; the sheet's month further down
                // is read day first ("01/MM/yyyy") whatever the culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // The third argument opens the workbook read-only.
                wBook = xls.Workbooks.Open(filePath, 0, true, 5, "", "", true,
                             Microsoft.Office.Interop.Excel.XlPlatform.xlWindows, "\t",
                              false, false, 0, true, 1, 0);
            }
            catch (Exception ex)
            {
                ok = false;
                // An open failure is shown in a message box rather than put into msg, so the
                // caller gets false with msg still empty.
                MessageBox.Show("Không mở được file: " + ex.ToString());
                xls.Quit();
                return false;
            }
            Microsoft.Office.Interop.Excel.Worksheet wSheet = null;
            try
            {
                // If ActiveSheet cannot be read, wSheet stays null and the first range read below
                // throws into the outer catch, which sets ok to false.
                wSheet = (Microsoft.Office.Interop.Excel.Worksheet)wBook.ActiveSheet;
            }
            catch (Exception)
            {
            }
            if (ok)
            {
                try
                {
                    int dayOfMonth = 0;

                    string cutName = "";
                    string dayCell = "";
                    // Row 5 from L to AI comes back as a 1-based array: position (1,1) is L5, the
                    // brand, and (1,21) is AF5, the channel code.
                    Microsoft.Office.Interop.Excel.Range range = wSheet.get_Range("L5", "AI5");
                    Array values = (Array)range.Cells.get_Value(Type.Missing);
                    string brandName = Convert.ToString(values.GetValue(1, 1));
                    string channelCode = Convert.ToString(values.GetValue(1, 21));

                    Microsoft.Office.Interop.Excel.Range monthRange = wSheet.get_Range("T2", "Z2");
                    Array monthValues = (Array)monthRange.Cells.get_Value(Type.Missing);
                    // T2 holds the broadcast month; the discarded Convert.ToDateTime throws on
                    // text it cannot parse, and that exception lands in the outer catch.
                    string broadcastMonth = Convert.ToString(monthValues.GetValue(1, 1));
                    Convert.ToDateTime(broadcastMonth);

                    // These fixed positions expect two month digits, a separator and four year
                    // digits, e.g. a value laid out as 07/YYYY gives month "07" and the four year
                    // digits.
                    string month = broadcastMonth.Substring(0, 2);
                    string year = broadcastMonth.Substring(3, 4);

                    int month_count = 0;
                    string daysOfMonth = null;
                    string monthAndYear = null;
                    string formatDayAndMonth = null;
                    DateTime fromDate, toDate;

                    fromDate = DateTime.Today;
                    toDate = DateTime.Today;
                    // On a bad month a message box appears and the import stops before anything
                    // is saved.
                    try
                    {
                        // check kiểu ngày tháng
                        DateTime day = new DateTime(int.Parse(year), int.Parse(month), 1);

                        DateTime.Parse(day.ToString(), CultureInfo.CurrentCulture);

                        monthAndYear = broadcastMonth;
                        formatDayAndMonth = "01/" + monthAndYear;
                        // The exact pattern needs both month digits, so a single-digit month fails
                        // here and stops the import.
                        DateTime dateTime = DateTime.ParseExact(formatDayAndMonth, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        formatDayAndMonth = string.Format("{0:dd/MM/yyyy}", dateTime);
                        // The number of days in the month (28 to 31) sets both the column range
                        // read for each spot row and the bound of the day loop.
                        month_count = DateTime.DaysInMonth(day.Year, day.Month);

                        daysOfMonth = month_count.ToString() + "/" + monthAndYear;
                        daysOfMonth = string.Format("{0:dd/MM/yyyy}", daysOfMonth);

                        fromDate = dateTime;
                        // The schedule is valid from the first day of the broadcast month, with
                        // its end taken from GetLastDateOfMonth.
                        toDate = fromDate.GetLastDateOfMonth();

                    }
                    catch (Exception e)
                    {
                        msg = "Vui lòng định dạng tháng phát sóng trong file template theo định dạng sau: MM/yyyy";
                        MessageBox.Show(msg);
                        return false;
                    }

                    // Row 4 from M to AG: position (1,14) is Z4, the contract-section code.
                    Microsoft.Office.Interop.Excel.Range sectionRange = wSheet.get_Range("M4", "AG4");
                    Array sectionValues = (Array)sectionRange.Cells.get_Value(Type.Missing);
                    string broadCastDate = Convert.ToString(sectionValues.GetValue(1, 1)).ToUpper();

                    // Vì có sự thay đổi cột dữ liệu trong template import,
                    // Nên hệ thống sẽ tự động xác định bản tin nào thuộc contract rule 
                    string contract_Code = Convert.ToString(sectionValues.GetValue(1, 14)).ToUpper();

                    // X7 holds the tape code; only the first cell of the range is used.
                    Microsoft.Office.Interop.Excel.Range tapeRange = wSheet.get_Range("X7", "AA7");
                    Array tapeValues = (Array)tapeRange.Cells.get_Value(Type.Missing);
                    string tapeName = Convert.ToString(tapeValues.GetValue(1, 1)).ToUpper();


                    // The lookups form a chain, each using the previous result. The first one that
                    // comes back null returns false with its reason in msg before anything is
                    // saved, and these returns still pass through the finally block.
                    ContractSectionDTO cSectionDTO = ContractSection.GetContractSectionByCode(contract_Code);
                    if (cSectionDTO == null)
                    {
                        msg = string.Format("Không tìm thấy điều khoản [{0}] trong hệ thống, vui lòng kiểm tra lại dữ liệu import phần Contract Rule", contract_Code);
                        return false;
                    }
                    ContractDTO contractDTO = Contract.GetContractByID(cSectionDTO.ContractID);
                    if (contractDTO == null)
                    {
                        msg = string.Format("Điều khoản [{0}] không thuộc bất cứ hợp đồng nào trong hệ thống", contract_Code);
                        return false;
                    }
                    CustomerDTO cusdto = Customer.GetCustomerByContractCode(contractDTO.Code);
                    if (cusdto == null)
                    {
                        msg = string.Format("Hợp đồng [{0}] không thuộc bất cứ khách hàng nào trong hệ thống", contractDTO.Code);
                        return false;
                    }
                    TapeDTO tapeDTO = Tape.GetTapeByCode(tapeName);
                    if (tapeDTO == null)
                    {
                        msg = string.Format("Không tìm thấy băng hình [{0}] trong hệ thống, vui lòng kiểm tra lại dữ liệu import phần Tape Code", tapeName);
                        return false;
                    }
                    ChanelDTO cnl = Chanel.GetChanelByCode(channelCode);
                    if (cnl == null)
                    {
                        msg = string.Format("Không tìm thấy kênh phát sóng [{0}] trong hệ thống, vui lòng kiểm tra lại dữ liệu import phần kênh", channelCode);
                        return false;
                    }
                    // The code derived from the customer code and the brand name is looked up so
                    // that an existing schedule is not duplicated; the user has to delete the old
                    // one before importing again.
                    string schedule_code = BookScheduler.GetCode(cusdto.Code, brandName);

                    BookSchedulerDTO sDTO = BookScheduler.GetBookSchedulerByCode(schedule_code);
                    if (sDTO != null)
                    {
                        msg = string.Format("Lịch book [{0}] đã tồn tại trong hệ thống, để book lại bạn vui lòng xóa lịch đang có hiện tại trong hệ thống ra", schedule_code);
                        return false;
                    }
                    AppUserDTO appUserDTO = (AppUserDTO)AppUser.GetUserByUserName(TVAMSContext.GetCurrentUsername());
                    if (appUserDTO == null)
                    {
                        msg = string.Format("Người dùng [{0}] không tồn tại trong hệ thống", TVAMSContext.GetCurrentUsername());
                        return false;
                    }
                    // The new schedule gets a fresh ID, uses its code as its name, starts with
                    // zero spots and belongs to the current user.
                    sDTO = new BookSchedulerDTO();
                    sDTO.ID = Guid.NewGuid();
                    sDTO.ChanelID = cnl.ID;
                    sDTO.TapeID = tapeDTO.ID;
                    sDTO.ContractSectionID = cSectionDTO.ID;
                    sDTO.ContractID = contractDTO.ID;
                    sDTO.Code = schedule_code;  // update theo dung code
                    sDTO.RegisterDate = TVAMSContext.GetToday();
                    sDTO.ValidFrom = fromDate;
                    sDTO.ValidToDate = toDate;
                    sDTO.Name = schedule_code;
                    sDTO.Status = ScheduleStatus.All;
                    sDTO.Note = "";
                    sDTO.SpotCount = 0;
                    sDTO.UserID = appUserDTO.ID;
                    BookScheduler scheduler = new BookScheduler(sDTO);
                    // If the save fails, every validation error is joined into msg without
                    // separators and no spot is booked.
                    if (!scheduler.Save())
                    {
                        for (int i = 0; i < scheduler.ValidationErrors.Count; i++)
                        {
                            msg += scheduler.ValidationErrors[i];
                        }
                        return false;
                    }
                    // msg is still empty at this point, so the report starts with the success line
                    // for the schedule.
                    StringBuilder sBuilder = new StringBuilder(msg);
                    sBuilder.AppendLine(string.Format("Đã thêm thành công lịch book [{0}]", sDTO.Code));
                    //------------------------- Bắt đầu IMPORT BOOK ---------------------------
                    string startColumn = "";
                    string endColumn = "";

                    // Day d of the month sits at array position d + 7 (column H for day 1), so
                    // each row range ends at the last day's column: 28 days end at AI (35), 29 at
                    // AJ, 30 at AK and 31 at AL (38).
                    if (month_count == 28)
                    {
                        startColumn = "A";
                        endColumn = "AI";
                    }
                    if (month_count == 29)
                    {
                        startColumn = "A";
                        endColumn = "AJ";
                    }
                    if (month_count == 30)
                    {
                        startColumn = "A";
                        endColumn = "AK";
                    }
                    if (month_count == 31)
                    {
                        startColumn = "A";
                        endColumn = "AL";
                    }

                    // khoi tao ctrl de book 1 spot bang code
                    UCBookCtrl ctrl = new UCBookCtrl(sDTO.ID);


                    // BEGIN - FOR EACH SPOT - BEGIN
                    int spots = 0, broken_spots = 0;
                    // Spot rows start at row 12, and the loop stops at the first row whose column
                    // D is empty, so a blank cut cell ends the walk even when rows follow it.
                    for (int i = 12;
                            (((Microsoft.Office.Interop.Excel.Range)wSheet.Cells[i, 4]).Value2 != null);
                            i++)
                    {
                        Microsoft.Office.Interop.Excel.Range spotRowRange = wSheet.get_Range(startColumn + i.ToString(), endColumn + i.ToString());
                        Array spotRowValues = (Array)spotRowRange.Cells.get_Value(Type.Missing);
                        // Column D holds the cut name, upper-cased and matched against sub-blocks.
                        // An unknown cut still walks every day, and each of its letters is
                        // reported as broken.
                        cutName = Convert.ToString(spotRowValues.GetValue(1, 4)).ToUpper();
                        dayCell = Convert.ToString(spotRowValues.GetValue(1, 7));

                        bool allowToBook = SubBlock.GetSubBlockByName(cutName) != null;

                        // BEGIN: NGÀY - BEGIN Ngày
                        for (dayOfMonth = 1; dayOfMonth < (month_count + 1); dayOfMonth++)
                        {
                            // Array position d + 7 is the cell for day d; upper-casing lets
                            // lowercase letters count as positions.
                            dayCell = Convert.ToString(spotRowValues.GetValue(1, dayOfMonth + 7)).ToUpper();
                            DateTime dt = new DateTime(fromDate.Year, fromDate.Month, dayOfMonth);
                            // BEGIN:SPOT - BEGIN Spot
                            decimal hour = 0M, min = 0M;
                            if (!string.IsNullOrEmpty(dayCell))
                            {
                                // A cell with several letters books several spots on that day, one
                                // per letter, e.g. "AB" tries position A and then B.
                                foreach (char c_spotPos in dayCell)
                                {
                                    // The letter is the position: A for a normal spot, B to E for
                                    // priority positions; any other character books nothing.
                                    SpotPos spotPos = c_spotPos >= 'A' && c_spotPos <= 'E' ? SpotPos.PosA + (c_spotPos - 'A') : SpotPos.None;
                                    decimal amount;
                                    if (c_spotPos != 'A' && string.IsNullOrEmpty(dayCell))
                                    {
                                        dayCell = c_spotPos.ToString();
                                    }
                                    // A booking is tried only for a letter A to E on a day the cut
                                    // has a slot; every other case falls to the error branch
                                    // below.
                                    if (spotPos != SpotPos.None && ctrl.ExistSlot(cutName, dt))
                                    {
                                        int blockID = 0; decimal blockDuration = 0;
                                        // Fills in the spot's hour and minute for this cut, date
                                        // and letter; these values feed the booking-time check and
                                        // BookASpot.
                                        ctrl.GetPriceOfSpot(cutName, dt, c_spotPos, out hour, out min, 0, out blockID, out blockDuration);
                                        // cont starts from whether the cut exists; a past date
                                        // forces it to false, and an exceeded book time replaces
                                        // it with the user's Yes or No answer.
                                        bool cont = allowToBook;

                                        // check available time
                                        if (dt < TVAMSContext.GetToday())
                                        {
                                            cont = false;
                                            msg = string.Format("Thời gian book của spot nhỏ hơn thời gian hiện tại");
                                        }
                                        else
                                            if (ctrl.IsOverBookTime(cutName, dt, hour, min, ref msg))
                                            {
                                                // This prompt can appear once per spot, so one sheet
                                                // may raise many dialogs during a single import.
                                                cont = XtraMessageBox.Show(msg, "Cho phép book book tiếp?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                                            }
                                        // A failed BookASpot is reported and counted as an error.
                                        if (cont)
                                        {
                                            // BEGIN: SPOTID - BEGIN Spot
                                            if (ctrl.BookASpot(cutName, dt, spotPos, dayCell, ref hour, ref min,
                                                        out amount, 0, DateTimeUtil.FixedDate))
                                            {
                                                // Only successful bookings raise spots; every other
                                                // outcome in this loop raises broken_spots.
                                                sBuilder.AppendLine(string.Format("\r\nspot [CUT: {0}, ngày: {1:dd/MM/yyyy}, vị trí: {2}: --> Nhập thành công.", cutName, dt, Spot.PostionToChar(spotPos)));
                                                spots++;
                                            }
                                            else
                                            {
                                                sBuilder.AppendLine(string.Format("\r\nspot [CUT: {0}, ngày: {1:dd/MM/yyyy}, vị trí: {2}]: Lỗi: không book được spot.", cutName, dt, Spot.PostionToChar(spotPos)));
                                                broken_spots++;
                                            }
                                            // END: SPOTID-END Spot
                                        }
                                        else
                                        {
                                            // Here msg holds the reason set by the date check or
                                            // the book-time check.
                                            sBuilder.AppendLine(string.Format("\r\nspot [CUT: {0}, ngày: {1:dd/MM/yyyy}, vị trí: {2}]: Lỗi: {3}.", cutName, dt, Spot.PostionToChar(spotPos), msg));
                                            broken_spots++;
                                        }

                                    }
                                    else
                                    {

                                        // An unknown cut is reported first; otherwise the cut
                                        // exists, but it either has no slot on dt or the letter
                                        // was outside A to E.
                                        if (!allowToBook)
                                        {
                                            msg = string.Format("không tồn tại CUT: {0}", cutName);
                                        }
                                        else
                                        {
                                            msg = string.Format("CUT: {0} không cho phép book vào ngày {1:dd/MM/yyyy}", cutName, dt);
                                        }
                                        sBuilder.AppendLine(msg);

                                        sBuilder.AppendLine(string.Format("\r\nspot [CUT: {0}, ngày: {1:dd/MM/yyyy}, vị trí: {2}]: Lỗi: {3}.", cutName, dt, Spot.PostionToChar(spotPos), msg));
                                        broken_spots++; // Số spot bị lỗi hoặc do không tồn tại CUT hoặc do book lỗi trùng lặp vị trí
                                    }

                                }
                            }
                            // END: SPOT-END Spot
                        }
                        // END: DAY - END NGÀY
                    }
                    // END - FOR EACH SPOT - END

                    sBuilder.AppendLine(string.Format("--- Tổng kết: nhập được {0} thành công, bị lỗi {1}", spots, broken_spots));
                    // The per-spot report replaces whatever msg held. ok stays true even when some
                    // spots broke, so callers learn about partial failure only from the counts in
                    // msg.
                    msg = sBuilder.ToString();

                }
                catch (Exception ex)
                {
                    ok = false;
                    // Exceptions from reading the sheet or from booking replace msg, which
                    // discards the per-spot report gathered so far.
                    msg = "Lỗi khi nhập lịch book: " + ex.Message;
                }
                finally
                {
                    // The workbook is closed and Excel quit however the import ends, early returns
                    // included.
                    xls.ActiveWorkbook.Close(Type.Missing, Type.Missing, Type.Missing);
                    xls.Quit();
                }
            }
            // This is the only place that returns true, reached after the spot rows were walked
            // without an exception.
            return ok;
        }
    }
}
