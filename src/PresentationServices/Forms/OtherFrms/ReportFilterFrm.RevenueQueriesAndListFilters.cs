/*
 * Builds the SQL text for three revenue reports from the filter controls on this form. Each
 * property fills a fixed query template with String.Format. The single-value and range filters
 * become conditions through Paramenterized. The customer and block multi-select lists become
 * conditions through GetCustomersPara, and CType and UserID are appended after them. A filter that
 * is switched off comes back as (1 = 1), so the chain of ANDs in each WHERE clause stays valid.
 * The text is rebuilt on every read, so it always reflects what the controls hold at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraReports.UI;

using TVAMS.Security;
using TVAMS.Data;

using TVAMS.Utilities;
using TVAMS.PresentationServices.ReportController;
using TVAMS.PresentationServices.Forms.UserControls;
using System.Linq;

namespace TVAMS.PresentationServices.Forms.OtherFrms
{
    public partial class ReportFilterFrm : Form
    {
        /// <summary>
        /// Detailed revenue query. The long GROUP BY makes each distinct combination of contract,
        /// block, program, tape, booking date, position, prices and discounts its own row. So
        /// COUNT(b.SP_ID) is the number of spots sharing those values, and the money columns scale
        /// per-spot amounts by that count.
        /// </summary>
        public string DoanhThu
        {
            // Only bookings with status 0, 1 or 4 are kept. The joins to the tape's product
            // category, Tape and Product are inner, so a booking is dropped when any of those rows
            // is missing. Block and program are left-joined, so unmatched bookings still appear
            // with empty block and program columns. The program match maps S_WeekDay 0 to the Su
            // flag and 1 to 6 to Mo through Sa. It also requires the booking date to lie between
            // the program's StartTime and EndTime, and pg.Name is grouped, so a booking matching
            // two programs lands in two groups.
            get
            {
                // Placeholders {0} to {11} are AND-ed filter conditions in the same order as the
                // arguments below. {12} is UserID, passed first to every ToMoney call. Because the
                // text goes through String.Format, any literal brace added to this SQL must be
                // doubled. Example for the line-total column: gross amount 10, GetDiscount
                // returning 20, bonus discount 5 and 3 spots give (10 - 0.2*10)*1000*95/100*3 =
                // 22800 before ToMoney.
                string sql = @"select c.C_Code as [Hợp đồng], bl.BN_BroadcastTime as [Giờ phát sóng], [dbo].[ToMoney]({12}, c.CS_ID, b.SP_Amount*1000.0, 1) as [Đơn giá], bl.BN_Name as [Chương trình],
                            t.T_Name as [Tên băng], [dbo].[ToMoney]({12}, c.CS_ID,  dbo.resolvePolicy(0 , cs.PriorityPolicy) * b.SP_PriorityAmount*1000.0, 0) as [Giá ưu tiên], [dbo].[ToMoney]({12}, c.CS_ID, (b.SP_GrossAmount + b.SP_PriorityAmount)*1000.0, 0) as [Giá gross], 
                            [dbo].[ToMoney]({12}, c.CS_ID, (b.SP_GrossAmount + b.SP_PriorityAmount - (1.0*CS_Discount*b.SP_GrossAmount)/100)*1000, 0) as [Giá NET], [dbo].[ToMoney]({12}, c.CS_ID, dbo.GetDiscount(c.CS_Discount, b.P_Discount), 0) as [Discount]
                            , [dbo].[ToMoney]({12}, c.CS_ID, c.CS_BonusDiscount, 0) as [Discount thưởng],[dbo].[ToMoney]({12}, c.CS_ID, c.CS_BonusDiscounttt, 0) as [Discount thưởng(tt)], SUM(b.SpotFree) as [Spot free],
                            sum(case when b.SP_Position <> 'A' then 1 else 0 end) as [Spot ưu tiên], 
                            [dbo].[ToMoney]({12}, c.CS_ID, sum(case when b.SP_Position <> 'A' then 1 else 0 end)*(b.SP_GrossPriorityAmount*1000*(100-dbo.GetDiscount(c.CS_PriorityDiscount, b.P_PriorityDiscount))/100*(100 - c.CS_BonusDiscount)/100), 0) as [Thành tiền ưu tiên],
                            COUNT(b.SP_ID) as [Số spot], 
                            [dbo].[ToMoney]({12}, c.CS_ID, ((b.SP_GrossAmount + dbo.resolvePolicy(0 , cs.PriorityPolicy) * b.SP_PriorityAmount)*1000.0)*COUNT(b.SP_ID), 0) as [Tổng cộng Gross],
                            [dbo].[ToMoney]({12}, c.CS_ID, ((b.SP_GrossAmount - (1.0*dbo.GetDiscount(c.CS_Discount, b.P_Discount)*b.SP_GrossAmount)/100)*1000*(100 - c.CS_BonusDiscount)/100)*COUNT(b.SP_ID), 0) as [Thành tiền],
                            [dbo].[ToMoney]({12}, c.CS_ID, ((b.SP_GrossAmount + b.SP_GrossPriorityAmount - (1.0*dbo.GetDiscount(c.CS_Discount, b.P_Discount)*b.SP_GrossAmount)/100 - b.SP_GrossPriorityAmount*(dbo.GetDiscount(c.CS_PriorityDiscount, b.P_PriorityDiscount))/100)*1000)*COUNT(b.SP_ID)*(100 - c.CS_BonusDiscount)/100, 0) as [Tổng cộng],
                            [dbo].[ToMoney]({12}, c.CS_ID, (COUNT(b.SP_ID) - SUM(b.SpotFree))*(100-dbo.GetDiscount(c.CS_Discount, b.P_Discount))*SP_GrossAmount/100*1000.0 + SUM(b.SP_IsPriority)*b.SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, b.P_PriorityDiscount))/100*1000.0, 0) as [Tổng cộng Gross (Incl VAT)],
                            [dbo].[ToMoney]({12}, c.CS_ID, ((COUNT(b.SP_ID) - SUM(b.SpotFree))*(100-dbo.GetDiscount(c.CS_Discount, b.P_Discount))*SP_GrossAmount/100*1000.0 + SUM(b.SP_IsPriority)*b.SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, b.P_PriorityDiscount))/100*1000.0) - (((COUNT(b.SP_ID) - SUM(b.SpotFree))*(100-dbo.GetDiscount(c.CS_Discount, b.P_Discount))*SP_GrossAmount/100*1000.0 + SUM(b.SP_IsPriority)*b.SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, b.P_PriorityDiscount))/100*1000.0)*c.CS_BonusDiscount/100), 0) as [Tổng cộng/Total VAT],

							[dbo].[ToMoney]({12}, c.CS_ID, ((b.SP_GrossAmount + b.SP_GrossPriorityAmount - (1.0*dbo.GetDiscount(c.CS_Discount, b.P_Discount)*b.SP_GrossAmount)/100 - b.SP_GrossPriorityAmount*(dbo.GetDiscount(c.CS_PriorityDiscount, b.P_PriorityDiscount))/100)*1000)*COUNT(b.SP_ID)*(100 - case when c.CS_BonusDiscounttt IS NULL then 0 else c.CS_BonusDiscounttt end )/100, 0) as [Tổng cộng ERP],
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
                            pg.Code as [Mã chương trình],
                            pg.Description as [Mô tả],
                            t.AT_Name as [Hình thức quảng cáo],
                            b.SP_BroadcastTime as [Thực phát],
                            pd.Advertiser,
                            --pd.BrandName,
                            tp.[BrandName(BC)] as [BrandName(BC)],
                            t.T_Campaign as Campaign,
                            --cty.Name as [Loại điều khoản], 
                            case when cs.CType = 1 then 'GRP' else 'Spot' end as [Loại điều khoản]
                            from vwBooking b inner join vwContract c on b.BS_ContractSectionID = c.CS_ID
                            inner join vwTape t on b.BS_TapeID = t.T_ID
                            left join vwBlock bl on b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                            inner join ProductCategory pc on pc.ID = t.P_ProductCategoryID
                            inner join Tape tp on t.T_ID = tp.ID
                            left join Program pg on pg.BlockID = bl.B_ID and 
									((b.S_WeekDay = 1 and pg.Mo = 1) or 
									(b.S_WeekDay = 2 and pg.Tu = 1) or 
									(b.S_WeekDay = 3 and pg.We = 1) or 
									(b.S_WeekDay = 4 and pg.Th = 1) or 
									(b.S_WeekDay = 5 and pg.Fr = 1) or 
									(b.S_WeekDay = 6 and pg.Sa = 1) or 
									(b.S_WeekDay = 0 and pg.Su = 1)) and b.SP_BookDate between pg.StartTime and pg.EndTime
                            left join ContractSection cs on c.CS_ID = cs.ID
                            left join ContractType cty on cs.ContractTypeID = cty.ID
                            inner join Product pd on pd.ID = t.P_ID
                        where b.SP_Status in (0, 1, 4) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11}
                        group by c.CG_Code, c.C_Code, c.CS_Code, bl.BN_BroadcastTime, bl.SB_Name, bl.BN_Name, pg.Name, pg.Code, c.Cus_PrintedName, c.Cus_Code, c.Cus_Name, c.C_ID,
                            c.CS_Discount, c.CS_BonusDiscount,c.CS_BonusDiscounttt, c.CS_PriorityDiscount, b.P_Discount, b.P_PriorityDiscount, pc.Name, t.T_Name, t.T_Duration, t.P_Name, t.T_Code,
                            t.P_ProductCategoryID, b.BS_Code, b.SP_BookDate, b.SP_Position, b.SP_Amount, b.SP_PriorityAmount, b.SP_GrossPriorityAmount,
                            b.SP_GrossAmount, b.SP_Note, t.AT_Name, cty.Name, cs.CType, c.CS_ID,pd.Advertiser, t.T_Campaign, cs.PriorityPolicy ,pd.BrandName, tp.[BrandName(BC)],b.SP_IsPriority,b.SpotFree, pg.Description,b.SP_BroadcastTime
                        ";
                // The arguments must follow the placeholder numbers: customers, contract, section,
                // book schedule, tape, product, block start and end time, booking date range,
                // block list, CType, then UserID. CType is inserted verbatim as {11} between two
                // ANDs, so it must already be a complete boolean SQL expression.
                return String.Format(sql, GetCustomersPara(ChooseType.Customer, "c.Cus_Code"), Paramenterized("c.C_Code", "=", Contract),
                    Paramenterized("c.CS_Code", "=", ContractSection),
                    Paramenterized("b.BS_Code", "=", BookSchedule),
                    Paramenterized("t.T_Code", "=", Tape),
                    Paramenterized("t.P_Code", "=", Product),
                    Paramenterized("bl.B_StartTime", ">=", FromBlockTime),
                    Paramenterized("bl.B_EndTime", "<=", ToBlockTime),
                    Paramenterized("b.SP_BookDate", ">=", FromDate),
                    Paramenterized("b.SP_BookDate", "<=", ToDate),
                    GetCustomersPara(ChooseType.Block, "bl.B_Code"),
                    CType, UserID);
            }
        }
        /// <summary>
        /// Year-over-year query. Each current booking group gets the matching group from exactly
        /// one year earlier attached. The query then reports the change in line total and the
        /// percentage change, plus an amount computed from the product's CPKT and thue columns.
        /// </summary>
        public string CPKT
            {
            get
            {
                // Both bounds drop the time of day and move back one year to form the comparison
                // window. DateTime.AddYears turns a leap-day bound into the last day of February.
                DateTime date1 = FromDate.Date.AddYears(-1);
                DateTime date2 = ToDate.Date.AddYears(-1);
                // The t_old subquery uses the same filters as the outer query, except that its
                // date range is {13}..{14}, the shifted window, instead of {8}..{9}. It is
                // left-joined on contract code, tape code, sub-block name and a booking date
                // exactly one year earlier. A current row with no match, or with a null sub-block
                // name, therefore gets NULL as the old amount. The percentage column reports 100
                // in that case, and also when the old amount is 0, so no division by zero occurs.
                // Example: old 20000 and new 22800 give +2800 and 14 percent. Because t_old.[Thành
                // tiền] is selected without aggregation, it must stay in the outer GROUP BY.
                string sql = @"select c.C_Code as [Hợp đồng], t.T_Name as [Tên băng],
                            pd.Advertiser,
                            tp.[BrandName(BC)] as [BrandName(BC)],
                            t.T_Campaign as Campaign,
                            COUNT(b.SP_ID) as [Số spot], 
                            ((b.SP_GrossAmount - (1.0*dbo.GetDiscount(c.CS_Discount, b.P_Discount)*b.SP_GrossAmount)/100)*1000*(100 - c.CS_BonusDiscount)/100)*COUNT(b.SP_ID) as [Thành tiền],
                            ((b.SP_GrossAmount + b.SP_GrossPriorityAmount - (1.0*dbo.GetDiscount(c.CS_Discount, b.P_Discount)*b.SP_GrossAmount)/100 - b.SP_GrossPriorityAmount*(dbo.GetDiscount(c.CS_PriorityDiscount, b.P_PriorityDiscount))/100)*1000)*COUNT(b.SP_ID)*(100 - c.CS_BonusDiscount)/100 as [Tổng cộng],
                            (COUNT(b.SP_ID) - SUM(b.SpotFree))*(100-dbo.GetDiscount(c.CS_Discount, b.P_Discount))*SP_GrossAmount/100*1000.0 + SUM(b.SP_IsPriority)*b.SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, b.P_PriorityDiscount))/100*1000.0 as [Tổng cộng Gross (Incl VAT)],
                            year(b.SP_BookDate) AS [Năm], 
                            month(b.SP_BookDate) AS [Tháng], 
                            day(b.SP_BookDate) AS [Ngày], 
                            dbo.myWeekDay(b.SP_BookDate) AS [Thứ], 
                            dbo.myQuater(b.SP_BookDate) AS [Quý], 
                            bl.SB_Name as [CUT], t.T_Code [Mã băng],
                            pd.CPKT*((((b.SP_GrossAmount + b.SP_GrossPriorityAmount - (1.0*dbo.GetDiscount(c.CS_Discount, b.P_Discount)*b.SP_GrossAmount)/100 - b.SP_GrossPriorityAmount*(dbo.GetDiscount(c.CS_PriorityDiscount, b.P_PriorityDiscount))/100)*1000)*COUNT(b.SP_ID)*(100 - c.CS_BonusDiscount)/100)/1.1)/(1+pd.thue) as [Thành tiền CPKT],
							(((b.SP_GrossAmount - (1.0*dbo.GetDiscount(c.CS_Discount, b.P_Discount)*b.SP_GrossAmount)/100)*1000*(100 - c.CS_BonusDiscount)/100)*COUNT(b.SP_ID)) - t_old.[Thành tiền] as [Thành tiền tăng/giảm],
							Case when t_old.[Thành tiền] = 0 or t_old.[Thành tiền] is NULL then 100
							else ((((b.SP_GrossAmount - (1.0*dbo.GetDiscount(c.CS_Discount, b.P_Discount)*b.SP_GrossAmount)/100)*1000*(100 - c.CS_BonusDiscount)/100)*COUNT(b.SP_ID)) - t_old.[Thành tiền])/t_old.[Thành tiền]*100 END as [% Thành tiền tăng/giảm]
                            from vwBooking b inner join vwContract c on b.BS_ContractSectionID = c.CS_ID
                            inner join vwTape t on b.BS_TapeID = t.T_ID
                            left join vwBlock bl on b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                            inner join Tape tp on t.T_ID = tp.ID
                            left join ContractSection cs on c.CS_ID = cs.ID
                            left join ContractType cty on cs.ContractTypeID = cty.ID
                            inner join Product pd on pd.ID = t.P_ID
                            left join (
                                select c.C_Code,
                            ((b.SP_GrossAmount - (1.0*dbo.GetDiscount(c.CS_Discount, b.P_Discount)*b.SP_GrossAmount)/100)*1000*(100 - c.CS_BonusDiscount)/100)*COUNT(b.SP_ID) as [Thành tiền],
                            b.SP_BookDate, 
                            t.T_Code,bl.SB_Name
                            from vwBooking b inner join vwContract c on b.BS_ContractSectionID = c.CS_ID
                            inner join vwTape t on b.BS_TapeID = t.T_ID
                            left join vwBlock bl on b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                            inner join Tape tp on t.T_ID = tp.ID
                            left join ContractSection cs on c.CS_ID = cs.ID
                            left join ContractType cty on cs.ContractTypeID = cty.ID
                            inner join Product pd on pd.ID = t.P_ID
                        where b.SP_Status in (0, 1, 4) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {13} and {14} and {10} and {11}
                        group by c.C_Code, bl.SB_Name, c.CS_Discount, c.CS_BonusDiscount, c.CS_PriorityDiscount, b.P_Discount, b.P_PriorityDiscount, t.T_Name, t.T_Code, b.SP_BookDate, b.SP_GrossPriorityAmount, b.SP_GrossAmount, c.CS_ID,pd.Advertiser, t.T_Campaign, tp.[BrandName(BC)],b.SP_IsPriority,b.SpotFree,pd.CPKT,pd.Thue
                        ) as t_old on t_old.C_Code = c.C_Code and t_old.SP_BookDate = dateadd(year, -1, b.SP_BookDate) and t_old.T_Code = t.T_Code and t_old.SB_Name = bl.SB_Name
                        where b.SP_Status in (0, 1, 4) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11}
                        group by c.C_Code, bl.SB_Name, c.CS_Discount, c.CS_BonusDiscount, c.CS_PriorityDiscount, b.P_Discount, b.P_PriorityDiscount, t.T_Name, t.T_Code, b.SP_BookDate, b.SP_GrossPriorityAmount, b.SP_GrossAmount, c.CS_ID,pd.Advertiser, t.T_Campaign, tp.[BrandName(BC)],b.SP_IsPriority,b.SpotFree,pd.CPKT,pd.Thue,t_old.[Thành tiền]
                        ";
                // This is the same argument list as the other two reports, with the shifted date1
                // and date2 bounds appended as {13} and {14} for the t_old subquery. Positions {0}
                // to {12} must stay aligned with DoanhThu and BangKeChiTietQCTH.
                return String.Format(sql, GetCustomersPara(ChooseType.Customer, "c.Cus_Code"), Paramenterized("c.C_Code", "=", Contract),
                    Paramenterized("c.CS_Code", "=", ContractSection),
                    Paramenterized("b.BS_Code", "=", BookSchedule),
                    Paramenterized("t.T_Code", "=", Tape),
                    Paramenterized("t.P_Code", "=", Product),
                    Paramenterized("bl.B_StartTime", ">=", FromBlockTime),
                    Paramenterized("bl.B_EndTime", "<=", ToBlockTime),
                    Paramenterized("b.SP_BookDate", ">=", FromDate),
                    Paramenterized("b.SP_BookDate", "<=", ToDate),
                    GetCustomersPara(ChooseType.Block, "bl.B_Code"),
                    CType, UserID, Paramenterized("b.SP_BookDate", ">=", date1),Paramenterized("b.SP_BookDate", "<=", date2));
            }
        }
        /// <summary>
        /// Listing grouped by booking date, customer, contract and section, product, tape, block
        /// program name, and price and discount values. It joins only bookings, contracts, tapes
        /// and blocks. Unlike DoanhThu, it therefore does not drop bookings for missing product,
        /// category or Tape rows.
        /// </summary>
        public string BangKeChiTietQCTH
        {
            get
            {
                SecurityManager.GetPricePermission(Guid.Empty);
                // Per group, the total is COUNT * (100 - bonus) / 100 * (100 - discount) / 100 *
                // gross * 1000, plus the priority amount times COUNT(b.SP_IsPriority) times 1000.
                // Example: 4 spots, gross 5, discount 10, bonus 0, priority amount 2 and 4
                // non-null SP_IsPriority values give 4*0.9*5*1000 + 2*4*1000 = 26000. COUNT on a
                // column counts non-null values, not true ones.
                string sql = @"select
		                    year(b.SP_BookDate) AS [Năm], 
                            month(b.SP_BookDate) AS [Tháng], 
                            b.SP_BookDate AS [Ngày], 
                            dbo.myWeekDay(b.SP_BookDate) AS [Thứ], 
                            dbo.myQuater(b.SP_BookDate) AS [Quý], 
                            c.C_Code as [Mã hợp đồng], c.Cus_PrintedName as [Khách hàng],
                            t.P_Name as [Sản phẩm], bl.BN_Name as [Chương trình],
                            t.T_Code as [Mã băng],
                            t.T_Duration as [Thời lượng],
                            [dbo].[ToMoney]({12}, c.C_ID, b.SP_Amount*1000.0, 1) as [Đơn giá],
                            COUNT(b.SP_ID) as [Số kỳ] ,
                            [dbo].[ToMoney]({12}, c.CS_ID, dbo.GetDiscount(c.CS_Discount, b.P_Discount), 0) as [Chiết khấu],
                            [dbo].[ToMoney]({12}, c.CS_ID, c.CS_BonusDiscount, 0) as [Chiết khấu thưởng],
                            [dbo].[ToMoney]({12}, c.CS_ID, (100.0 - dbo.GetDiscount(c.CS_Discount, b.P_Discount))/100.0*b.SP_Amount*1000*(100 - c.CS_BonusDiscount)/100, 0) as [Đơn giá Offer],
                            [dbo].[ToMoney]({12}, c.CS_ID, COUNT(b.SP_ID)*(100.0 - dbo.GetDiscount(c.CS_Discount, b.P_Discount))/100.0*b.SP_GrossAmount*1000*(100 - c.CS_BonusDiscount)/100, 0) as [Thành tiền],
                            sum(case when b.SP_Position <> 'A' then 1 else 0 end) as [Số spot ƯT],
                            [dbo].[ToMoney]({12}, c.CS_ID, b.SP_PriorityAmount*1000.0, 0) as [Đơn giá ƯT],
                            [dbo].[ToMoney]({12}, c.CS_ID, b.SP_PriorityAmount * count(b.SP_IsPriority)*1000.0, 0) as [Thành tiền ƯT],
                            [dbo].[ToMoney]({12}, c.CS_ID, COUNT(b.SP_ID)*(100 - c.CS_BonusDiscount)/100*(100.0 - dbo.GetDiscount(c.CS_Discount, b.P_Discount))/100.0*b.SP_GrossAmount*1000 + b.SP_PriorityAmount * count(b.SP_IsPriority)*1000.0, 0) as [Tổng cộng],
                            c.CS_Code as [Điều khoản]
                            from vwBooking b inner join vwContract c on b.BS_ContractSectionID = c.CS_ID
                            inner join vwTape t on b.BS_TapeID = t.T_ID
                            left join vwBlock bl on b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                        where b.SP_Status in (0, 1, 4) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11}
                            group by b.SP_BookDate, c.Cus_PrintedName, c.C_ID, c.C_Code, c.CS_Discount, c.CS_BonusDiscount, b.P_Discount, t.P_Name, t.T_Code, t.T_Duration, bl.BN_Name,
                            b.SP_Amount, SP_GrossAmount, b.P_Discount, b.SP_IsPriority, b.SP_PriorityAmount,c.CS_Code,c.CS_ID
                        ";
                // Uses the same filter arguments and UserID order as DoanhThu. A change to the set
                // of filters has to be made in all three report properties together, or the
                // placeholders will no longer line up.
                return String.Format(sql, GetCustomersPara(ChooseType.Customer, "c.Cus_Code"), Paramenterized("c.C_Code", "=", Contract),
                    Paramenterized("c.CS_Code", "=", ContractSection),
                    Paramenterized("b.BS_Code", "=", BookSchedule),
                    Paramenterized("t.T_Code", "=", Tape),
                    Paramenterized("t.P_Code", "=", Product),
                    Paramenterized("bl.B_StartTime", ">=", FromBlockTime),
                    Paramenterized("bl.B_EndTime", "<=", ToBlockTime),
                    Paramenterized("b.SP_BookDate", ">=", FromDate),
                    Paramenterized("b.SP_BookDate", "<=", ToDate),
                    GetCustomersPara(ChooseType.Block, "bl.B_Code"),
                    CType, UserID);
            }
        }
        /// <summary>
        /// Turns the customer or block multi-select list into a SQL condition on the given column.
        /// It returns (1 = 1) when the matching check box is off, when the list is empty, or for
        /// any other ChooseType. Example: three codes A, B and C on c.Cus_Code give ( c.Cus_Code =
        /// 'A' or c.Cus_Code = 'B' or c.Cus_Code = 'C' ).
        /// </summary>
        private string GetCustomersPara(ChooseType type, String name)
        {
            // The enclosing parentheses keep the OR list from binding with the ANDs around it in
            // the caller's WHERE clause.
            String s = " (";
            // Starts empty, so a ChooseType not handled by the switch reaches the empty-list
            // return.
            IList<ChoosenObj> list = new List<ChoosenObj>();
            switch (type)
            {
                case ChooseType.Customer:
                    // An unchecked box disables the filter no matter what the list holds.
                    if (!checkEdit_Customer.Checked) { return "(1 = 1)"; }
                    list = listChooseObjCtrl_Customers.Objs;
                    break;
                case ChooseType.Block:
                    if (!checkEdit_BlockList.Checked) { return "(1 = 1)"; }
                    list = listChooseObjCtrl_Blocks.Objs;
                    break;
            }
            if (list.Count == 0)
            {
                return "(1 = 1)";
            }
            // A single code skips the OR loop but keeps the column = 'code' form inside
            // parentheses.
            if (list.Count == 1)
            {
                // The code is wrapped in single quotes after any quote inside it is doubled. A
                // null Code yields an empty literal '', because string concatenation treats null
                // as empty.
                return " (" + name + " = '" + EscapeSqlText(list[0].Code) + "') ";
            }
            else
            {
                // Every code except the last is followed by or. The last one is appended
                // separately so the list never ends with a dangling or.
                for (int i = 0; i < list.Count - 1; ++i)
                {
                    s += String.Format(" {0} = '{1}' or", name, EscapeSqlText(list[i].Code));
                }
                s += String.Format(" {0} = '{1}'", name, EscapeSqlText(list[list.Count - 1].Code));
                s += " ) ";
                return s;
            }
        }
        /// <summary>
        /// Doubles each single quote so the value stays inside its SQL string literal; AB'C becomes
        /// AB''C. A null value is returned as null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        public ReportName CurrentReport { get; set; }
    }
}
