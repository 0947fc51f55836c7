/*
 * Sets up the advertising report screen and supplies SQL text for several reports.
 * DisplayAdvertisingReports sets the title and passes each report radio button to DisplayReports.
 * It adds one button only when the user may read a given permission, and then shows the form. Each
 * report property is a verbatim query template whose numbered placeholders string.Format fills
 * with conditions built by Paramenterized and GetCustomersPara from the form's filter values, such
 * as the date range. The column aliases in each template name the result columns.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;
using DevExpress.XtraPivotGrid;
using TVAMS.Security;
using DevExpress.XtraReports.UI;

namespace TVAMS.PresentationServices.Forms.OtherFrms
{
    public partial class ReportFilterFrm : Form
    {

        #region properties
        /// <summary>
        /// Static, so one value is shared by every instance of the form, and a change made through
        /// any of them is seen by all.
        /// </summary>
        public static string kenh = "sctv1";

        /// <summary>
        /// Created once at type initialization and shared by every instance of the form.
        /// </summary>
        public static System.Windows.Forms.RadioButton baocaodt = new System.Windows.Forms.RadioButton();

        #endregion
   

        public static System.Data.DataSet maintDataSet = null;

        /// <summary>
        /// Passed to GetCustomersPara together with a column. The queries pair Customer with
        /// customer code columns and Block with bl.B_Code.
        /// </summary>
        private enum ChooseType
        {
            Customer = 0,
            Block = 1
        }

        /// <summary>
        /// Each DisplayReports call receives one report radio button, and Show comes last, after
        /// the full set has been passed in.
        /// </summary>
        public void DisplayAdvertisingReports()
        {
            this.Title = "Báo biểu quảng cáo";

            this.Text = this.Title;
            DisplayReports(this.radioButton_BangGiaPS);
            DisplayReports(this.radioButton_NotBroadcastYet);
            DisplayReports(this.radioButton_BangKeChiTietQCTH);
            DisplayReports(this.radioButton_BangKeHD);
            DisplayReports(this.radioButton_BangKeGRP);
            DisplayReports(this.radioButton_BangKeQC);
            DisplayReports(this.radioButton_BangKeVTUT);
            DisplayReports(this.radioButton_BangKeThucBook);
            DisplayReports(this.radioButton_BangTongKetQuangCaoVaViTriUT);
            DisplayReports(this.radioButton_ChiTietDoanhThuGRP);
            DisplayReports(this.radioButton_CusTape);
            DisplayReports(this.radioButton_DoanhThuPS);
            DisplayReports(this.radioButton_TinhHinhTraQuyenLoi);
            DisplayReports(this.radioButton_ThoiLuong);
            DisplayReports(this.radioButton_TLTongHop);
            DisplayReports(this.radioButton_FirstAiring);
            DisplayReports(this.radioButton_NotAirTape);
            DisplayReports(this.radioButton_TLSD);
            DisplayReports(this.radioButton_TKgiablock);
            DisplayReports(this.radioButton_PhieuDangKy);
            // The CPKT report button is passed only when the current user's Thue_CPKT_Product
            // permission allows reading; otherwise it is left out.
            if (SecurityManager.GetPermission("Thue_CPKT_Product").CanRead)
                DisplayReports(this.radioButton_CPKT);
            this.Show();
        }

        private void simpleButton_Exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region reports

        public string CusTape
        {
            get
            {
                // Every booked tape is joined to its contract section, contract, customer and
                // product. GROUP BY collapses repeated bookings to one row per customer, section,
                // tape and product. The month and year columns sit after SQL line comments, so
                // they are neither selected nor grouped.
                string query =
                            @"select cus.Name as [Tên khách hàng], cus.Code as [Mã khách hàng], cus.PrintedName as[Khách hàng], 
                            t.Code as [Mã băng], t.Name as [Tên băng], t.Duration as [Thời lượng], 
                            pr.Code as [Mã sản phẩm], pr.Name as [Tên sản phẩm]--, MONTH(bs.ValidFrom) as [Tháng book], YEAR(bs.ValidFrom) as [Năm]
                            ,cs.Code as [Điều khoản]
                            from BookScheduler bs inner join Tape t on bs.TapeID = t.ID
                            inner join ContractSection cs on bs.ContractSectionID = cs.ID
                            inner join Contract ct on cs.ContractID = ct.ID
                            inner join Customer cus on ct.CustomerID = cus.ID
                            inner join Product pr on t.ProductID = pr.ID
                            where {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7}
                            group by cus.Name,cs.Code, cus.Code, cus.PrintedName, t.Code, t.Name, t.Duration, pr.Code, pr.Name--, MONTH(bs.ValidFrom), YEAR(bs.ValidFrom)
                        ";

                // Fills {0} to {7} in order: the customer filter on cus.Code, then equality tests
                // on contract, section, booking, tape and product codes, then ValidFrom bounded by
                // FromDate and ToDate. Each argument stands where the template expects a condition
                // joined by AND.
                return string.Format(query, GetCustomersPara(ChooseType.Customer, "cus.Code"), Paramenterized("ct.Code", "=", this.Contract),
                    Paramenterized("cs.Code", "=", this.ContractSection), Paramenterized("bs.Code", "=", this.BookSchedule), Paramenterized("t.Code", "=", this.Tape),
                    Paramenterized("pr.Code", "=", this.Product), Paramenterized("bs.ValidFrom", ">=", this.FromDate), Paramenterized("bs.ValidFrom", "<=", this.ToDate));
            }
        }
		public string FirstAiring
        {
            get
            {
                // Returns spots with status 0, 1 or 4 in the date range only when the same tape
                // has no such spot on an earlier date, so each row is a tape's first airing. The
                // NOT EXISTS check ignores the range. For example, a tape booked on the 3rd and
                // the 10th, with FromDate the 5th, shows nothing, because the 10th has the 3rd
                // before it. Spots that share the earliest date all appear, since the test is
                // strictly earlier.
                string query =
                            @"select 
                    year(sp.BookDate) AS [Năm], 
                    month(sp.BookDate) AS [Tháng], 
                    sp.BookDate AS [Ngày], 
                    dbo.myWeekDay(sp.BookDate) AS [Thứ]
                    ,t.Name [Tên băng], t.Code [Mã băng], sp.BookDate [Ngày phát]
	                , sb.Name [Mã giờ], bn.Name [Block], CONVERT(varchar(5), bn.StartTime, 14) + '-' + CONVERT(varchar(5), bn.EndTime, 14) as [Thời gian PS]
                    , cus.Code [Mã khách], cus.Name [Tên khách], c.Code as [Hợp đồng], cs.Code as [Điều khoản]
                from Tape t inner join BookScheduler bs on bs.TapeID = t.ID
	                inner join Spot sp on sp.BookScheudlerID = bs.ID
                    inner join Contract c on bs.ContractID = c.ID
                    inner join ContractSection cs on bs.ContractSectionID = cs.ID
                    inner join Customer cus on c.CustomerID = cus.ID
	                inner join Slot sl on sl.ID = sp.SlotID
		                inner join SubBlock sb on sb.ID = sl.SubBlockID
			                inner join Block bl on bl.ID = sb.BlockID
				                inner join BlockNames bn on bl.ID = bn.BlockID and bn.StartDate <= sp.BookDate and bn.EndDate >= sp.BookDate
                where 
	                sp.Status in (0, 1, 4) and {0} and {1} and 
	                not exists 
		                (select t1.ID from Tape t1 inner join BookScheduler bs1 on bs1.TapeID = t1.ID
								                inner join Spot sp1 on sp1.BookScheudlerID = bs1.ID
					            where sp1.Status in (0, 1, 4) and sp1.BookDate < sp.BookDate and t1.ID = t.ID)
	                order by [Thời gian PS]
                        ";
                // Only {0} and {1} appear in this template, so only the date bounds on sp.BookDate
                // are supplied.
                return string.Format(query, Paramenterized("sp.BookDate", ">=", this.FromDate), Paramenterized("sp.BookDate", "<=", this.ToDate));
            }
        }

        public string NotAiredTape
        {
            get
            {
                // Lists tapes with no spot of status 0, 1 or 4 booked in the date range, including
                // tapes never booked at all. Left joins keep tapes that lack an ad type or
                // product. The CASE labels status 0 to 3, and any other value yields NULL.
                string query =
                @"select 
        t.Name as [Tên], t.Code as [Mã], t.Duration as [Thời lượng], t.Campaign as [Chiến dịch], 
        case when t.Status = 1 then N'Mặc định'
            when t.Status = 0 then N'Không sử dụng'
            when t.Status = 2 then N'Băng hỏng'
            when t.Status = 3 then N'Đã trả khách' end as [Trạng thái],
        t.ModifiedTime as [Ngày cập nhật],
        t.ValidFrom as [Hiệu lực từ],
        t.ValidTo as [Hiệu lực đến],
        at.Name as [Loại quảng cáo],
        p.Name as [Sản phẩm]
        from [tape] t
        left join dbo.AdType at on t.AddTypeID = at.ID
        left join dbo.Product p on t.ProductID = p.ID 

where   t.ID not in 
			(select t1.ID from Tape t1 inner join BookScheduler bs1 on bs1.TapeID = t1.ID
								inner join Spot sp on sp.BookScheudlerID = bs1.ID
					where sp.Status in (0, 1, 4) and {0} and {1})
                        ";
                // The date bounds apply inside the subquery, so a tape aired only outside the
                // range still counts as not aired.
                return string.Format(query, Paramenterized("sp.BookDate", ">=", this.FromDate), Paramenterized("sp.BookDate", "<=", this.ToDate));
            }
        }

        /// <summary>
        /// Revenue query over spots whose status is 2 or 3. It is grouped so each row holds one
        /// combination of contract, block, program, tape, date, position and per-spot prices, with
        /// SUM and COUNT aggregating the spots inside it.
        /// </summary>
        public string DoanhSoLichHuy
        {
            get
            {
                // Every amount is scaled by 1000 and passed through dbo.ToMoney with {12} and the
                // contract ID. The 1.0 factors make the discount division decimal rather than
                // integer. Example for the net price: gross 10, priority 2 and discount 20 give 10
                // + 2 - (1.0*20*10)/100 = 10, so 10000 goes to ToMoney. The totals then multiply
                // by the spot count and by (100 - CS_BonusDiscount)/100. The sums over SP_Position
                // count spots whose position is not 'A'. The program join matches S_WeekDay 0 to
                // Su and 1 to 6 to Mo through Sa.
                string query =
                            @"select c.C_Code as [Hợp đồng], bl.BN_BroadcastTime as [Giờ phát sóng], [dbo].[ToMoney]({12}, c.C_ID, b.SP_Amount*1000.0, 1) as [Đơn giá], bl.BN_Name as [Chương trình],
                            t.T_Name as [Tên băng], [dbo].[ToMoney]({12}, c.C_ID, b.SP_PriorityAmount*1000.0, 1) as [Giá ưu tiên], [dbo].[ToMoney]({12}, c.C_ID, (b.SP_GrossAmount + b.SP_PriorityAmount)*1000.0, 1) as [Giá gross], 
                            [dbo].[ToMoney]({12}, c.C_ID, (b.SP_GrossAmount + b.SP_PriorityAmount - (1.0*dbo.GetDiscount(c.CS_Discount, b.P_Discount)*b.SP_GrossAmount)/100)*1000, 0) as [Giá NET], [dbo].[ToMoney]({12}, c.C_ID, dbo.GetDiscount(c.CS_Discount, b.P_Discount), 0) as [Discount]
                            , [dbo].[ToMoney]({12}, c.C_ID, c.CS_BonusDiscount, 0) as [Discount thưởng], SUM(b.SpotFree) as [Spot free],
                            sum(case when b.SP_Position <> 'A' then 1 else 0 end) as [Spot ưu tiên], 
                            sum(case when b.SP_Position <> 'A' then 1 else 0 end)*[dbo].[ToMoney]({12}, c.C_ID, b.SP_GrossPriorityAmount*1000*(100-dbo.GetDiscount(c.CS_PriorityDiscount, b.P_PriorityDiscount))/100*(100 - c.CS_BonusDiscount)/100, 1) as [Thành tiền ưu tiên],
                            COUNT(b.SP_ID) as [Số spot], 
                            [dbo].[ToMoney]({12}, c.C_ID, (b.SP_GrossAmount + b.SP_PriorityAmount)*1000.0, 1)*COUNT(b.SP_ID) as [Tổng cộng Gross],
                            [dbo].[ToMoney]({12}, c.C_ID, (b.SP_GrossAmount - (1.0*dbo.GetDiscount(c.CS_Discount, b.P_Discount)*b.SP_GrossAmount)/100)*1000*(100 - c.CS_BonusDiscount)/100, 1)*COUNT(b.SP_ID) as [Thành tiền],
                            [dbo].[ToMoney]({12}, c.C_ID, (b.SP_GrossAmount + b.SP_GrossPriorityAmount - (1.0*dbo.GetDiscount(c.CS_Discount, b.P_Discount)*b.SP_GrossAmount)/100 - b.SP_GrossPriorityAmount*(dbo.GetDiscount(c.CS_PriorityDiscount, b.P_PriorityDiscount))/100)*1000, 0)*COUNT(b.SP_ID)*(100 - c.CS_BonusDiscount)/100 as [Tổng cộng],
--((b.SP_GrossAmount + b.SP_GrossPriorityAmount - (1.0*dbo.GetDiscount(c.CS_Discount, b.P_Discount)*b.SP_GrossAmount)/100 - b.SP_GrossPriorityAmount*(dbo.GetDiscount(c.CS_PriorityDiscount, b.P_PriorityDiscount))/100)*1000)*COUNT(b.SP_ID)*(100 - c.CS_BonusDiscount)/100 as [Tổng cộng],
                            year(b.SP_BookDate) AS [Năm], 
                            month(b.SP_BookDate) AS [Tháng], 
                            b.SP_BookDate AS [Ngày], 
                            dbo.myWeekDay(b.SP_BookDate) AS [Thứ], 
                            dbo.myQuater(b.SP_BookDate) AS [Quý], 
                            pc.Name as [Nhóm sản phẩm],
                            bl.SB_Name as [CUT], b.SP_Note as [Ghi chú], b.BS_Code as [Lịch book], t.T_Code [Mã băng],
                            t.T_Duration as [Thời lượng], t.P_Name as [Tên sản phẩm], c.Cus_PrintedName as [Khách hàng], c.Cus_Name as [Tên khách hàng], c.Cus_Code as [Mã khách hàng],
                            c.CG_Code as [Khách hàng cha], c.CS_Code as [Điều khoản],
                            pg.Name as [Chương trình],
                            t.AT_Name as [Hình thức quảng cáo]
                        from vwBooking b inner join vwContract c on b.BS_ContractSectionID = c.CS_ID
                            inner join vwTape t on b.BS_TapeID = t.T_ID
                            left join vwBlock bl on b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                            inner join ProductCategory pc on pc.ID = t.P_ProductCategoryID
                            left join Program pg on pg.BlockID = bl.B_ID and 
								(
									(b.S_WeekDay = 1 and pg.Mo = 1) or 
									(b.S_WeekDay = 2 and pg.Tu = 1) or 
									(b.S_WeekDay = 3 and pg.We = 1) or 
									(b.S_WeekDay = 4 and pg.Th = 1) or 
									(b.S_WeekDay = 5 and pg.Fr = 1) or 
									(b.S_WeekDay = 6 and pg.Sa = 1) or 
									(b.S_WeekDay = 0 and pg.Su = 1)
								) and b.SP_BookDate between pg.StartTime and pg.EndTime
                        where b.SP_Status in (2, 3) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11}
                        group by c.CG_Code, c.C_Code, c.CS_Code, bl.BN_BroadcastTime, bl.SB_Name, bl.BN_Name, pg.Name, c.Cus_PrintedName, c.Cus_Code, c.Cus_Name, c.C_ID,
                            c.CS_Discount, c.CS_BonusDiscount, c.CS_PriorityDiscount, b.P_Discount, b.P_PriorityDiscount, pc.Name, t.T_Name, t.T_Duration, t.P_Name, t.T_Code,
                            t.P_ProductCategoryID, b.BS_Code, b.SP_BookDate, b.SP_Position, b.SP_Amount, b.SP_PriorityAmount, b.SP_GrossPriorityAmount,
                            b.SP_GrossAmount, b.SP_Note, t.AT_Name
                        ";

                // Arguments fill {0} to {12} in order. {6} and {7} bound the block's start and end
                // times, and {10} applies the block list through GetCustomersPara. {11} is CType,
                // inserted as given into the WHERE clause, and {12} is UserID, which appears only
                // inside the ToMoney calls.
                return string.Format(query, GetCustomersPara(ChooseType.Customer, "c.Cus_Code"), Paramenterized("c.C_Code", "=", this.Contract),
                    Paramenterized("c.CS_Code", "=", this.ContractSection), Paramenterized("b.BS_Code", "=", this.BookSchedule), Paramenterized("t.T_Code", "=", this.Tape),
                    Paramenterized("t.P_Code", "=", this.Product), Paramenterized("bl.B_StartTime", ">=", this.FromBlockTime), Paramenterized("bl.B_EndTime", "<=", this.ToBlockTime),
                    Paramenterized("b.SP_BookDate", ">=", this.FromDate), Paramenterized("b.SP_BookDate", "<=", this.ToDate),
                    GetCustomersPara(ChooseType.Block, "bl.B_Code"), this.CType, this.UserID);
            }
        }
        #endregion
    }
}
