/*
 * Turns the filter choices on the report form into typed values and builds SQL query text for
 * several booking and pricing reports from them. The code-based filter properties return the
 * picker's code only while its check box is ticked. The date properties turn the chosen
 * granularity (day, month, quarter or year) into a from/to range. The two Paramenterized overloads
 * turn each value into a condition, or into (1 = 1) when no value is set, so each query can join
 * its conditions with AND whatever is selected. Query properties are rebuilt on every read, so
 * they follow the current control state and repeat the block and user lookups each time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataAccessServices;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.PresentationServices.Forms.ListFrms;
using TVAMS.PresentationServices.ReportController;
using TVAMS.Security;
using TVAMS.UTIL;
using TVAMS.Context;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.BusinessServices.BusinessObjects;
using TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.PresentationServices.Forms.OtherFrms
{
    /// <summary>
    /// Form to collect filter for report
    /// </summary>
    public partial class ReportFilterFrm : Form
    {
        /// <summary>
        /// Looks up the signed-in user by the current username and returns that user's ID escaped
        /// as a database GUID literal. BangTongKetQuangCaoVaViTriUT passes it as the first argument
        /// of dbo.ToMoney, and each read repeats the lookup.
        /// </summary>
        public string UserID
        {
            get
            {
                string username = TVAMSContext.GetCurrentUsername();
                AppUserDTO appuser = (AppUserDTO)AppUser.GetUserByUserName(username);
                return DBVar.EscByVarType(appuser.ID.ToString(), DBVar.Type.DBGuid);
            }
        }

        /// <summary>
        /// Check permission on finance records
        /// </summary>
        public bool FinancePermission
        {
            get { return SecurityManager.GetPermission("FinaceRecordsOfReports").CanRead; }
        }

        /// <summary>
        /// Filter by date
        /// </summary>
        public DateTime FromDate
        {
            // Maps the selected granularity to the start of the range: the day itself, the first
            // day of the From month, the start of the chosen quarter in the From year, or January
            // 1 of the From year. With no option selected it returns DateTime.MinValue, and
            // Paramenterized turns dates earlier than DateTimeUtil.MinDate into no condition.
            get
            {
                if (radioButton_Date.Checked)
                    return dateEdit_FromDate.DateTime;
                if (radioButton_Month.Checked)
                    return DateTimeUtil.GetFirstDateOfMonth(dateEdit_FromMonth.DateTime);
                // int.Parse throws a FormatException if the quarter box text is not a whole
                // number. Only the Year part of the From year picker is used.
                if (radioButton_Quarter.Checked)
                    return
                        DateTimeUtil.GetStartDateQuy(int.Parse(comboBoxEdit_FromQuarter.Text),
                        dateEdit_FromYear.DateTime.Year);
                if (radioButton_Year.Checked)
                    return new DateTime(dateEdit_FromYear.DateTime.Year, 1, 1);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Filter by date
        /// </summary>
        public DateTime ToDate
        {
            // Works like FromDate for the end of the range: the day itself, the last day of the To
            // month, the end of the chosen quarter, or December 31 of the To year. From and To
            // come from separate controls, so a To earlier than From is accepted and the date
            // conditions then match nothing.
            get
            {
                if (radioButton_Date.Checked)
                    return dateEdit_ToDate.DateTime;
                if (radioButton_Month.Checked)
                    return DateTimeUtil.GetLastDateOfMonth(dateEdit_ToMonth.DateTime);
                if (radioButton_Quarter.Checked)
                    return DateTimeUtil.GetEndDateQuy(int.Parse(comboBoxEdit_ToQuarter.Text),
                        dateEdit_ToYear.DateTime.Year);
                if (radioButton_Year.Checked)
                    return new DateTime(dateEdit_ToYear.DateTime.Year, 12, 31);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Filter by month
        /// </summary>
        public DateTime FromMonth
        {
            // Returns the raw month picker value, while FromDate normalizes it to the first day of
            // that month.
            get { return dateEdit_FromMonth.DateTime; }
        }

        /// <summary>
        /// Filter by month
        /// </summary>
        public DateTime ToMonth
        {
            get { return dateEdit_ToMonth.DateTime; }
        }

        /// <summary>
        /// Filter by year
        /// </summary>
        public DateTime FromYear
        {
            // Returns the raw year picker values; FromDate and ToDate use only their Year part in
            // quarter and year mode.
            get { return dateEdit_FromYear.DateTime; }
        }

        /// <summary>
        /// Filter by year
        /// </summary>
        public DateTime ToYear
        {
            get { return dateEdit_ToYear.DateTime; }
        }

        /// <summary>
        /// Filter by block
        /// </summary>
        public string FromBlock
        {
            // Null while block filtering is off; the block-time properties then return
            // DateTime.MinValue instead of calling the block lookup.
            get { return checkEdit_Block.Checked ? buttonEditUserCtrl_BlockCodeFrom.Code : null; }
        }

        /// <summary>
        /// Filter by block
        /// </summary>
        public DateTime FromBlockTime
        {
            // With block filtering on, looks up the From block code and returns the block's
            // StartTime. The queries use it as the lower bound on bl.B_StartTime.
            get
            {
                if (checkEdit_Block.Checked)
                {
                    var blockDto = BusinessServices.BusinessRuleServices.Block.GetBlockByCode(FromBlock);
                    return blockDto.StartTime;
                }
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Filter by block
        /// </summary>
        public string ToBlock
        {
            get { return checkEdit_Block.Checked ? buttonEditUserCtrl_BlockCodeTo.Code : null; }
        }

        /// <summary>
        /// Filter by block
        /// </summary>
        public DateTime ToBlockTime
        {
            // With block filtering on, looks up the To block code and returns the block's EndTime,
            // which the queries use as the upper bound on bl.B_EndTime.
            get
            {
                if (checkEdit_Block.Checked)
                {
                    var blockDto = BusinessServices.BusinessRuleServices.Block.GetBlockByCode(ToBlock);
                    return blockDto.EndTime;
                }
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Filter by product
        /// </summary>
        public string Product
        {
            // Each code filter returns the picker's Code only while its check box is ticked and
            // null otherwise, which the string overload of Paramenterized turns into (1 = 1).
            get { return checkEdit_Product.Checked ? buttonEditUserCtrl_ProductCode.Code : null; }
        }

        /// <summary>
        /// Filter by tape
        /// </summary>
        public string Tape
        {
            get { return checkEdit_Tape.Checked ? buttonEditUserCtrl_TapeCode.Code : null; }
        }

        /// <summary>
        /// Filter by contract
        /// </summary>
        public string Contract
        {
            get { return checkEdit_Contract.Checked ? buttonEditUserCtrl_Contract.Code : null; }
        }

        /// <summary>
        /// Filter by contract section
        /// </summary>
        public string ContractSection
        {
            get { return checkEdit_ContractSection.Checked ? buttonEditUserCtrl_ContractSection.Code : null; }
        }

        /// <summary>
        /// Filter by booking schedule
        /// </summary>
        public string BookSchedule
        {
            get { return checkEdit_BookSchedule.Checked ? buttonEditUserCtrl_BookSchedule.Code : null; }
        }

        /// <summary>
        /// List of report
        /// </summary>
        private IList<ReportName> _reports = new List<ReportName>();

        private Point _nextReportLocation = new Point(17, 19);

        /// <summary>
        /// Khỏi tạo form
        /// </summary>
        public ReportFilterFrm()
        {
            // InitializeComponent has to run first so that the controls used below exist.
            InitializeComponent();

            // Registers seven reports as pairs: the ID string identifies the report and Name holds
            // its Vietnamese title.
            _reports.Add(new ReportName { ID = "TinhHinhTraQuyenLoiQuangCaoRpt", Name = "Tình hình trả quyền lợi quảng cáo" });
            _reports.Add(new ReportName { ID = "BangKeHopDong", Name = "Bảng kê hợp đồng" });
            _reports.Add(new ReportName { ID = "BangKeTheoDoiViTriUUTien", Name = "Bảng theo dõi vị trí ưu tiên" });
            _reports.Add(new ReportName { ID = "BangKeTheoDoiThucBookQuaTungThoiKy", Name = "Bảng kê theo dõi thực Book qua từng thời kỳ" });
            _reports.Add(new ReportName { ID = "BangKeTheoDoiTraQuyenLoi", Name = "Bảng kê theo dõi trả quyền lợi" });
            _reports.Add(new ReportName { ID = "BangKeQuangCao", Name = "Bảng kê quảng cáo" });
            _reports.Add(new ReportName { ID = "Rating", Name = "Rating" });



            // Gives each picker its own list form for choosing codes; the two block pickers get
            // separate BlockListFrm instances.
            buttonEditUserCtrl_BlockCodeFrom.ListFrm = new BlockListFrm();
            buttonEditUserCtrl_BlockCodeTo.ListFrm = new BlockListFrm();
            buttonEditUserCtrl_ProductCode.ListFrm = new ProductListFrm();
            buttonEditUserCtrl_TapeCode.ListFrm = new TapeListFrm2();
            buttonEditUserCtrl_Contract.ListFrm = new ContractListFrm();
            buttonEditUserCtrl_ContractSection.ListFrm = new ContractSectionListFrm();
            buttonEditUserCtrl_BookSchedule.ListFrm = new BookSchedulerListFrm();

            // Clicking the section picker warns when no contract has been entered. Each change to
            // the contract text re-scopes the section picker through SetSectionParent.
            buttonEditUserCtrl_ContractSection.buttonEdit1.ButtonClick += buttonEdit1_ButtonClick;
            buttonEditUserCtrl_Contract.buttonEdit1.TextChanged += buttonEdit1_TextChanged;

            simpleButton_Up.Enabled = false;
            simpleButton_Down.Enabled = false;

            // Starts with all filter check boxes unticked, so the code and block properties return
            // null or MinValue until the user ticks a filter.
            checkEdit_Block.Checked = false;
            checkEdit_BookSchedule.Checked = false;
            checkEdit_Contract.Checked = false;
            checkEdit_ContractSection.Checked = false;
            checkEdit_Customer.Checked = false;
            checkEdit_Product.Checked = false;
            checkEdit_Tape.Checked = false;
            checkEdit_Customer.Checked = false;
            checkEdit_BlockList.Checked = false;

        }

        /// <summary>
        /// TextChanged fires on every edit of the contract text, including partial typing, so a
        /// contract lookup runs on each change.
        /// </summary>
        void buttonEdit1_TextChanged(object sender, EventArgs e)
        {
            SetSectionParent();
        }

        /// <summary>
        /// set phan parent cai phan vua thay doi
        /// </summary>
        private void SetSectionParent()
        {
            // Takes the contract code from the picker's display text and looks it up. When no
            // contract matches or its ID is Guid.Empty, ParentID keeps its previous value, so the
            // section picker stays scoped to the last contract that resolved.
            ContractDTO DTO = BusinessServices.BusinessRuleServices.Contract.GetContractByCode(ObjectModel.GetCodeFrom(buttonEditUserCtrl_Contract.EditButtonText));
            if (DTO != null)
            {
                Guid contractID = DTO.ID;
                if (contractID != Guid.Empty)
                {
                    buttonEditUserCtrl_ContractSection.ParentID = contractID;
                }
            }
        }

        /// <summary>
        /// Bat loi hop dong
        /// </summary>
        private void buttonEdit1_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Only shows the warning; the handler does not change or cancel the button press
            // carried in e.
            if (string.IsNullOrEmpty(buttonEditUserCtrl_Contract.buttonEdit1.Text))
                XtraMessageBox.Show("Bạn chưa chọn hợp đồng, phải chọn hợp đồng trước khi chọn điều khoản",
                    "Chọn hợp đồng", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Paramenterize
        /// </summary>
        private static string Paramenterized(string field, string op, string value)
        {
            // A null or empty value gives (1 = 1), a condition that is always true and keeps the
            // AND chain valid. Otherwise the code part of the value is extracted, escaped as a
            // string literal and joined, so field c.C_Code with op = gives c.C_Code = followed by
            // the escaped code.
            return string.IsNullOrEmpty(value)
                ? "(1 = 1)"
                : string.Format("{0} {1} {2}", field, op, DBVar.EscByVarType(ObjectModel.GetCodeFrom(value), DBVar.Type.DBString));
        }

        /// <summary>
        /// Paramenterize
        /// </summary>
        private static string Paramenterized(string field, string op, DateTime value)
        {
            // Dates earlier than DateTimeUtil.MinDate become (1 = 1). Other dates are standardized
            // and wrapped in single quotes, so bk.SP_BookDate with >= gives bk.SP_BookDate >=
            // followed by the quoted value.
            return (value < DateTimeUtil.MinDate)
                ? "(1 = 1)"
                : string.Format("{0} {1} '{2}'", field, op, DateTimeUtil.StandardizeDateTime(value));
        }

        /// <summary>
        /// Phiếu đăng ký QC
        /// </summary>
        public string PhieuDangKyQC
        {
            // Builds a per-spot registration sheet from bookings with status 0, 1 or 4. Rows are
            // grouped by product, tape, duration, schedule, position and book date, and narrowed
            // by the customer, contract, section, schedule, product, tape, date-range and
            // block-time conditions.
            get
            {
                // Book keeps the part of BS_Code after the first colon; with no colon charindex
                // returns 0 and the whole code is kept. Columns date1 to date31 spread positions
                // by day of month: a booking on the 15th puts its position in date15 and null in
                // the other thirty. Priority is 1 for any position other than A. Because vwBlock
                // is left joined, an active block-time condition drops bookings with no matching
                // block, since comparisons with NULL are not true.
                return
                    string.Format(@"select Substring(bk.BS_Code, charindex(':', bk.BS_Code) + 1, len(bk.BS_Code)) as Book, 
                            t.P_Name as Product, t.T_Code as TapeCode, t.T_Duration as TapeDur, 
                            bk.SP_Position as Pos, bk.SP_BookDate as BookDate, 
                            case when bk.SP_Position != 'A' then 1 else 0 end as Priority, 
                            case when day(bk.SP_BookDate) = 1 then bk.SP_Position else null end as date1,
                            case when day(bk.SP_BookDate) = 2 then bk.SP_Position else null end as date2,
                            case when day(bk.SP_BookDate) = 3 then bk.SP_Position else null end as date3,
                            case when day(bk.SP_BookDate) = 4 then bk.SP_Position else null end as date4,
                            case when day(bk.SP_BookDate) = 5 then bk.SP_Position else null end as date5,
                            case when day(bk.SP_BookDate) = 6 then bk.SP_Position else null end as date6,
                            case when day(bk.SP_BookDate) = 7 then bk.SP_Position else null end as date7,
                            case when day(bk.SP_BookDate) = 8 then bk.SP_Position else null end as date8,
                            case when day(bk.SP_BookDate) = 9 then bk.SP_Position else null end as date9,
                            case when day(bk.SP_BookDate) = 10 then bk.SP_Position else null end as date10,
                            case when day(bk.SP_BookDate) = 11 then bk.SP_Position else null end as date11,
                            case when day(bk.SP_BookDate) = 12 then bk.SP_Position else null end as date12,
                            case when day(bk.SP_BookDate) = 13 then bk.SP_Position else null end as date13,
                            case when day(bk.SP_BookDate) = 14 then bk.SP_Position else null end as date14,
                            case when day(bk.SP_BookDate) = 15 then bk.SP_Position else null end as date15,
                            case when day(bk.SP_BookDate) = 16 then bk.SP_Position else null end as date16,
                            case when day(bk.SP_BookDate) = 17 then bk.SP_Position else null end as date17,
                            case when day(bk.SP_BookDate) = 18 then bk.SP_Position else null end as date18,
                            case when day(bk.SP_BookDate) = 19 then bk.SP_Position else null end as date19,
                            case when day(bk.SP_BookDate) = 20 then bk.SP_Position else null end as date20,
                            case when day(bk.SP_BookDate) = 21 then bk.SP_Position else null end as date21,
                            case when day(bk.SP_BookDate) = 22 then bk.SP_Position else null end as date22,
                            case when day(bk.SP_BookDate) = 23 then bk.SP_Position else null end as date23,
                            case when day(bk.SP_BookDate) = 24 then bk.SP_Position else null end as date24,
                            case when day(bk.SP_BookDate) = 25 then bk.SP_Position else null end as date25,
                            case when day(bk.SP_BookDate) = 26 then bk.SP_Position else null end as date26,
                            case when day(bk.SP_BookDate) = 27 then bk.SP_Position else null end as date27,
                            case when day(bk.SP_BookDate) = 28 then bk.SP_Position else null end as date28,
                            case when day(bk.SP_BookDate) = 29 then bk.SP_Position else null end as date29,
                            case when day(bk.SP_BookDate) = 30 then bk.SP_Position else null end as date30,
                            case when day(bk.SP_BookDate) = 31 then bk.SP_Position else null end as date31
                            from vwBooking bk inner join vwContract c   
                             on bk.BS_ContractSectionID = c.CS_ID   
                             left join vwBlock bl on bl.SB_ID = bk.S_SubBlockID  and bk.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                             inner join vwTape t on bk.BS_TapeID = t.T_ID   
                        Where bk.SP_Status in (0, 1, 4) and {0} and {1} and {2} and {3} and {4} and {5} and {6} and {7} and {8} and {9}" +
                         "group by t.P_Name, t.T_Code, t.T_Duration, bk.BS_Code, bk.SP_Position, bk.SP_BookDate " +
                         "order by t.P_Name, t.T_Code, t.T_Duration, bk.BS_Code , bk.SP_Position, bk.SP_BookDate",
                    GetCustomersPara(ChooseType.Customer, "c.Cus_Code"),
                    Paramenterized("c.C_Code", "=", Contract),
                        Paramenterized("c.CS_Code", "=", ContractSection),
                        Paramenterized("bk.BS_Code", "=", BookSchedule),
                        Paramenterized("t.P_Code", "=", Product),
                        Paramenterized("t.T_Code", "=", Tape),
                        Paramenterized("bk.SP_BookDate", ">=", FromDate),
                        Paramenterized("bk.SP_BookDate", "<=", ToDate),
                        Paramenterized("bl.B_StartTime", ">=", FromBlockTime),
                        Paramenterized("bl.B_EndTime", "<=", ToBlockTime)
                        );
            }
        }

        /// <summary>
        /// Bảng kê spot không phát
        /// </summary>
        public string BangKeSpotKhongPhat
        {
            // Lists spots not yet broadcast (SP_IsBroadcast = 0) with status 0, 1 or 4. Each
            // booking is joined to its contract, its tape and the block whose date range covers
            // the book date, ordered by customer, contract, section, schedule, block and date.
            get
            {
                // Placeholders 0 to 9 take the same customer, code, block-time and date conditions
                // as the other booking reports. Placeholder 10 is the block-list condition from
                // GetCustomersPara and 11 is CType; both sit between ANDs, so each argument has to
                // be a complete boolean expression.
                return string.Format(@"select c.Cus_PrintedName as [Khách hàng], c.C_Code as [Hợp đồng], c.CS_Code as [Điều khoản],
                    b.BS_Code as [Lịch book],  bl.BN_Name as [Chương trình],
                    bl.SB_Name as [CUT], 
                    year(b.SP_BookDate) AS [Năm], 
                    month(b.SP_BookDate) AS [Tháng], 
                    b.SP_BookDate AS [Ngày], 
                    dbo.myWeekDay(b.SP_BookDate) AS [Thứ], 
                    dbo.myQuater(b.SP_BookDate) AS [Quý], 
                    b.SP_Position as [Vị trí], b.SP_Amount as [Giá], b.SP_Priority as [Ưu tiên]
                    from vwBooking b left join vwBlock bl on b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                    inner join vwContract c on b.BS_ContractSectionID = c.CS_ID
                    inner join vwTape t on b.BS_TapeID = t.T_ID
                    where b.SP_IsBroadcast = 0 and b.SP_Status in (0, 1, 4) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11}
                    order by c.Cus_PrintedName, c.C_Code, c.CS_Code, BS_Code, bl.BN_Name, bl.SB_Name, b.SP_BookDate
                        ",
                        GetCustomersPara(ChooseType.Customer, "c.Cus_Code"),
                        Paramenterized("c.C_Code", "=", Contract),
                        Paramenterized("c.CS_Code", "=", ContractSection),
                        Paramenterized("b.BS_Code", "=", BookSchedule),
                        Paramenterized("t.T_Code", "=", Tape),
                        Paramenterized("t.P_Code", "=", Product),
                        Paramenterized("bl.B_StartTime", ">=", FromBlockTime),
                        Paramenterized("bl.B_EndTime", "<=", ToBlockTime),
                        Paramenterized("b.SP_BookDate", ">=", FromDate),
                        Paramenterized("b.SP_BookDate", "<=", ToDate),
                    GetCustomersPara(ChooseType.Block, "bl.B_Code"),
                    CType
                        );
            }
        }



        /// <summary>
        /// Bảng kê quảng cáo và vị trí ưu tiên
        /// </summary>
        public string BangTongKetQuangCaoVaViTriUT
        {
            // Summarises bookings with status 0, 1 or 4 whether or not they were broadcast. Rows
            // are grouped per customer, contract, section, schedule, book date, position, tape and
            // block, with spot counts and money values for each group.
            get
            {
                // UserID fills placeholder 12 and is the first argument of every dbo.ToMoney call;
                // Thành tiền passes the sum of the gross and gross priority amounts. Spot ưu tiên
                // and Spot trả trước count rows whose flag is 1, and Số spot 30s adds up each
                // spot's STD_Spot30Ratio. The commented-out where line also receives the filled-in
                // fragments, but SQL ignores it, so only the active where line filters.
                return string.Format(@"select c.Cus_PrintedName as [Khách hàng], c.C_Code as [Mã HĐ],
                    c.C_Content as [Nội dung], 
                    --c.CT_Name as [Loại HĐ],
                    c.CS_Code as [Mã ĐK], 
                    --c.C_SignSource as [Đơn vị ký], ch.Name as [Kênh],
                    --blockTaiTro.PrintedName as [Block tài trợ], 
                    dbo.myWeekDay(b.SP_BookDate) as [Thứ],
                    DAY(b.SP_BookDate) as [Ngày], MONTH(b.SP_BookDate) as [Tháng],
                    YEAR(b.SP_BookDate) as [Năm], b.BS_Code as [Mã book],
                    dbo.myQuater(b.SP_BookDate) AS [Quý], 
                    t.T_Duration as [Thời lượng], 
                    --SUM(t.T_Duration) as [Tổng T/L],
                    [dbo].[ToMoney]({12}, c.CS_ID, b.SP_GrossAmount, 0) as [Giá trị],
                    [dbo].[ToMoney]({12}, c.CS_ID, b.SP_GrossPriorityAmount, 0) as [Giá trị ưu tiên],
                    [dbo].[ToMoney]({12}, c.CS_ID, b.SP_GrossAmount + b.SP_GrossPriorityAmount, 0) as [Thành tiền],
                     SUM(case when b.SP_IsPriority = 1 then 1 else 0 end) as [Spot ưu tiên], SUM(case when b.IsRepaird = 1 then 1 else 0 end) as [Spot trả trước],
                    COUNT(b.SP_ID) as [Số spot], SUM(t.STD_Spot30Ratio) as [Số spot 30s],
                    b.SP_Position as [Vị trí], t.P_Name as [Sản phẩm],
                    t.T_Code as [Mã băng], ds.Name as [Buổi],  bl.BN_Name as [Block],
                    bl.SB_Name as [Block phụ]
                from vwBooking b inner join vwContract c on b.BS_ContractSectionID = c.CS_ID
                inner join vwTape t on b.BS_TapeID = t.T_ID
                left join vwBlock bl on b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                inner join Chanel ch on b.BS_ChanelID = ch.ID
                left join DaySession ds on bl.B_DaySessionID = ds.ID
                left join Block blockTaiTro on c.C_BlockID = blockTaiTro.ID
                    --where b.SP_IsBroadcast = 0 and b.SP_Status in (0, 1, 4) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11}
                    where b.SP_Status in (0, 1, 4) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11}
                    group by
                c.Cus_PrintedName , c.C_Code, c.C_ID,
                c.C_Content, c.CT_Name ,
                c.CS_Code, c.C_SignSource, ch.Name,
                c.C_BlockID, dbo.myWeekDay(b.SP_BookDate),
                t.T_Duration, 
                t.T_Code, ds.Name,  bl.BN_Name,
                bl.SB_Name, blockTaiTro.PrintedName,
                b.SP_BookDate, b.BS_Code,
                b.SP_GrossAmount , b.SP_GrossPriorityAmount ,
                b.SP_Position, t.P_Name , c.CS_ID
                        ",
                        GetCustomersPara(ChooseType.Customer, "c.Cus_Code"),
                        Paramenterized("c.C_Code", "=", Contract),
                        Paramenterized("c.CS_Code", "=", ContractSection),
                        Paramenterized("b.BS_Code", "=", BookSchedule),
                        Paramenterized("t.T_Code", "=", Tape),
                        Paramenterized("t.P_Code", "=", Product),
                        Paramenterized("bl.B_StartTime", ">=", FromBlockTime),
                        Paramenterized("bl.B_EndTime", "<=", ToBlockTime),
                        Paramenterized("b.SP_BookDate", ">=", FromDate),
                        Paramenterized("b.SP_BookDate", "<=", ToDate),
                    GetCustomersPara(ChooseType.Block, "bl.B_Code"),
                    CType,
                    UserID

                        );
            }
        }


        /// <summary>
        /// Bảng giá phát sóng
        /// </summary>
        public string BangGiaPS
        {
            // Lists rate-card entries by joining prices with their ad-type details, slots,
            // sub-blocks and blocks. Each row is one distinct time range, position, weekday, price
            // code, unit, amount and validity period.
            get { 
                // Times are cut to the first five characters of CONVERT style 14, so 19:45:30
                // shows as 19:45. Position gets the first label when Order is 0, the middle label
                // for 1 to 9 and the last label otherwise, including negative values. The three
                // filter fragments land on a line SQL treats as a comment, so rows are not
                // narrowed by date or block, though FromDate and ToDate are still evaluated while
                // the string is built.
                return string.Format(@"select CONVERT(varchar(5), sb.StartTime, 14) + '-' + CONVERT(varchar(5), sb.EndTime, 14) as [Thời gian],
                            sb.Name as [Mã giờ quảng cáo], case when sb.[Order] = 0 then N'Trước' when sb.[Order] > 0 and sb.[Order] < 10 then N'Giữa' else N'Sau' end as [Vị trí],
                            dbo.[mySmallIntWeekDay](sl.WeekDay) as [Thứ], bl.PrintedName as [Nội dung],
                            p.Code as [Bảng giá], pd.Unit as [Đơn giá], pd.Amount as [Giá trị],
                            case when pd.PriceType = 0 then N'Bằng đơn giá' else N'Qui tắc tam xuất' end as [Cách tính],
                            sl.StartDate as [Áp dùng từ],  sl.EndDate as [Áp dụng đến]
                        from Price p inner join AdType_Price ap on p.ID = ap.PriceID
                            inner join PriceDetail pd on pd.AdType_PriceID = ap.ID
                            inner join Slot sl on sl.PriceID = p.ID
                            inner join SubBlock sb on sl.SubBlockID = sb.ID
                            inner join Block bl on sb.BlockID = bl.ID
                        --where {0} and {1} and {2}
                        group by sb.StartTime, sb.EndTime, sb.[Order], sb.Name, bl.PrintedName, p.Code, pd.Unit, pd.Amount, pd.PriceType, sl.WeekDay, sl.StartDate, sl.EndDate
                        order by sb.StartTime, sb.EndTime, sb.[Order], sb.Name, bl.PrintedName, pd.Unit, pd.Amount, pd.PriceType, sl.WeekDay
                        ",
                        Paramenterized("sl.StartDate", ">=", FromDate),
                        Paramenterized("sl.EndDate", "<=", ToDate),
                        GetCustomersPara(ChooseType.Block, "bl.Code"));
            }
        }


        /// <summary>
        /// Băng kê chi tiết doanh thu GRP
        /// </summary>
        public string ChiTietDoanhThuGRP
        {
            // Details GRP revenue for bookings with status 0, 1 or 4 whose contract section has
            // CS_CType 1. For each spot it compares the gross amount with the rate-card prices
            // from dbo.calPriceSpot and dbo.calPriorityPriceSpot.
            get
            {
                // The Program join takes programmes of the booked block whose day flag matches
                // S_WeekDay (0 for Su, 1 to 6 for Mo to Sa) and whose period covers the book date.
                // b.SP_ID is in the group by, so the sums and counts cover the joined rows of a
                // single spot. Chênh lệch is gross minus both rate-card prices: gross 80 against
                // 100 and 0 gives -20. Tỷ lệ is (1 - gross / rate-card total) * 100. It is 0 when
                // both are zero, and nullif gives NULL when only the rate-card total is zero.
                return string.Format(@"select c.C_Code as [Hợp đồng], bl.BN_BroadcastTime as [Giờ phát sóng], 
	b.SP_GPRP as [GPRP],
	SUM(b.SP_GrossAmount) as [Giá trị],
	bl.BN_Name as [Block],
    pg.Name as [Chương trình],
    pg.Description as [Mô tả],
    t.T_Name as [Tên băng], 
    COUNT(b.SP_ID) as [Số spot], 
    year(b.SP_BookDate) AS [Năm], 
    month(b.SP_BookDate) AS [Tháng], 
    b.SP_BookDate AS [Ngày], 
    dbo.myWeekDay(b.SP_BookDate) AS [Thứ], 
    dbo.myQuater(b.SP_BookDate) AS [Quý], 
    pc.Name as [Nhóm sản phẩm],
    bl.SB_Name as [CUT], b.SP_Note as [Ghi chú], b.BS_Code as [Lịch book], t.T_Code [Mã băng],
    t.T_Duration as [Thời lượng], t.P_Name as [Tên sản phẩm], c.Cus_PrintedName as [Khách hàng],
    c.CG_Code as [Khách hàng cha], c.CS_Code as [Điều khoản]
    ,dbo.calPriceSpot(b.SP_ID) as [Đơn giá(RateCard)]
    ,dbo.calPriorityPriceSpot(b.SP_ID) as [Giá ƯT(RateCard)]
    , SUM(b.SP_GrossAmount) - SUM(dbo.calPriceSpot(b.SP_ID)) - SUM(dbo.calPriorityPriceSpot(b.SP_ID)) as [Chênh lệch]
    , case when SUM(b.SP_GrossAmount) = 0 and (SUM(dbo.calPriceSpot(b.SP_ID)) + SUM(dbo.calPriorityPriceSpot(b.SP_ID))) = 0 then 0 else
        (1 - SUM(b.SP_GrossAmount)/nullif((SUM(dbo.calPriceSpot(b.SP_ID)) + SUM(dbo.calPriorityPriceSpot(b.SP_ID))),0))*100 end as [Tỷ lệ]
    from vwBooking b 
    --inner join vwContract c on b.BS_ContractSectionID = c.CS_ID and c.C_CType = 1
    inner join vwContract c on b.BS_ContractSectionID = c.CS_ID and c.CS_CType = 1
    inner join vwTape t on b.BS_TapeID = t.T_ID
    left join vwBlock bl on b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
    inner join ProductCategory pc on pc.ID = t.P_ProductCategoryID
left join Program pg on pg.BlockID = bl.B_ID and 
									((b.S_WeekDay = 1 and pg.Mo = 1) or 
									(b.S_WeekDay = 2 and pg.Tu = 1) or 
									(b.S_WeekDay = 3 and pg.We = 1) or 
									(b.S_WeekDay = 4 and pg.Th = 1) or 
									(b.S_WeekDay = 5 and pg.Fr = 1) or 
									(b.S_WeekDay = 6 and pg.Sa = 1) or 
									(b.S_WeekDay = 0 and pg.Su = 1)) and b.SP_BookDate between pg.StartTime and pg.EndTime
where b.SP_Status in (0, 1, 4) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11}
group by c.CG_Code, c.C_Code, bl.BN_BroadcastTime, bl.SB_Name, bl.BN_Name, pg.Name, c.Cus_PrintedName, c.C_ID,
    c.CS_Discount, c.CS_PriorityDiscount, b.P_Discount, b.P_PriorityDiscount, pc.Name, t.T_Name, t.T_Duration, t.P_Name, t.T_Code,
    t.P_ProductCategoryID, b.BS_Code, b.SP_BookDate, b.SP_Position, b.SP_Amount, b.SP_PriorityAmount, b.SP_GPRP,
    b.SP_GrossAmount, b.SP_Note, c.CS_Code, b.SP_ID, pg.Description
                        ",
                        GetCustomersPara(ChooseType.Customer, "c.Cus_Code"),
                        Paramenterized("c.C_Code", "=", Contract),
                        Paramenterized("c.CS_Code", "=", ContractSection),
                        Paramenterized("b.BS_Code", "=", BookSchedule),
                        Paramenterized("t.T_Code", "=", Tape),
                        Paramenterized("t.P_Code", "=", Product),
                        Paramenterized("bl.B_StartTime", ">=", FromBlockTime),
                        Paramenterized("bl.B_EndTime", "<=", ToBlockTime),
                        Paramenterized("b.SP_BookDate", ">=", FromDate),
                        Paramenterized("b.SP_BookDate", "<=", ToDate),
                    GetCustomersPara(ChooseType.Block, "bl.B_Code"),
                    CType
                        );
            }
        }
    }
}
