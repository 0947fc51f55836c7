/*
 * Builds the SQL text for several block and contract reports as read-only properties of the report
 * filter form. Each getter reads the form's current filter values (dates, codes, block times,
 * UserID) when it is called, so the text reflects whatever the user has chosen at that moment. The
 * two slot-usage queries expand the chosen date range into one row per sub-block per day and
 * left-join bookings onto it. The revenue and listing queries start from booking and contract
 * views and narrow them with condition strings from Paramenterized and GetCustomersPara. Those
 * strings fill numbered placeholders through String.Format, so each argument array must keep the
 * placeholders' order, with UserID going to dbo.ToMoney.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DataAccessServices;
using BusinessObjects;
using Controls;
using Forms;

namespace TVAMS.PresentationServices.Forms.OtherFrms
{
    public partial class ReportFilterFrm : Form
    {
        /// <summary>
        /// Cau lenh truy van bao cao tinh hinh su dung TL
        /// </summary>
        public string TLSD
        {
            // Produces rows grouped by block time window, sub-block, calendar day and matched
            // slot, showing the sub-block's maximum duration and the summed tape duration booked
            // there. Days come from a generated calendar rather than from bookings, so days with
            // nothing booked still appear.
            get
            {
                // {0} is FromDate minus one day and {1} is ToDate plus one day, both passed
                // through DBVar.EscByVarType as DBDateTime values. The calendar adds number+1 days
                // to {0} while staying below {1}, so FromDate 1 March and ToDate 3 March yield 1,
                // 2 and 3 March. The day offsets come from master..spt_values rows of type 'P', so
                // the span is capped by how many such rows exist. The slot join compares WeekDay
                // with DATEPART(dw) minus one, which depends on the server's DATEFIRST setting.
                // When no slot matches, TL Max becomes 0 and the summed duration is NULL.
                return string.Format(@"
                    Select CONVERT(varchar(5), bn.StartTime, 14) + '-' + CONVERT(varchar(5), bn.EndTime, 14) [T/g PS]
            , sb.Name [CUT]
            , case when sl.ID is null then 0 else sb.MaxDuration end [TL Max]
            , sb.Date [Ngày]
            ,year(sb.Date) AS [Năm], 
                month(sb.Date) AS [Tháng], 
                dbo.myWeekDay(sb.Date) AS [Thứ],
                dbo.myQuater(sb.Date) AS [Quý]
            , SUM(t.Duration) [TL dùng] from (
                    select SubBlock.ID, SubBlock.BlockID, SubBlock.Name, SubBlock.MaxDuration, DateRange.[Date] from SubBlock, 
                    (SELECT DATEADD(DAY,number+1,{0}) [Date]
	                    FROM master..spt_values
	                    WHERE type = 'P'
	                    AND DATEADD(DAY,number+1,{0}) < {1}) DateRange
                    ) sb left join Slot sl on sl.SubBlockID = sb.ID  and sl.WeekDay = DATEPART(dw, sb.Date) - 1  and sl.StartDate <= sb.Date and sl.EndDate >= sb.Date
	                    left join Spot sp on sp.SlotID = sl.ID and sp.BookDate = sb.Date and sp.Status in (0, 1, 4)
	                    left join BookScheduler bs on sp.BookScheudlerID = bs.ID
	                    left join [Tape] t on bs.TapeID = t.ID
	                    left join Block bl on bl.ID = sb.BlockID
	                    left join BlockNames bn on bn.BlockID = sb.BlockID and bn.StartDate <= sb.Date and bn.EndDate >= sb.Date
	                    --left join vwBlock bl on bl.B_ID = sb.BlockID and sp.BookDate between bl.BN_StartDate and bl.BN_EndDate
                    group by bn.StartTime, bn.EndTime, sb.Name, sb.MaxDuration, sb.Date, sl.ID

                        ",
                        DBVar.EscByVarType(FromDate.AddDays(-1).ToString(), DBVar.Type.DBDateTime),
                        DBVar.EscByVarType(ToDate.AddDays(1).ToString(), DBVar.Type.DBDateTime));
            }
        }


        /// <summary>
        /// Thống kê giá block
        /// </summary>
        public string ThongKeGiaBlock
        {
            // Extends the slot-usage query with the price attached to each matched slot: price
            // name, slot validity dates, ad type code, per-cut maximum duration and unit amount.
            get
            {
                // Price, AdType_Price, AdType and PriceDetail are left-joined before grouping. One
                // sub-block day therefore splits into a row per ad type and price detail, and the
                // same booked duration repeats on each of those rows. The outer select keeps only
                // rows with a slot start date, so days where no slot matched are dropped. The date
                // placeholders work as in TLSD.
                return string.Format(@"
                    select *from  (Select CONVERT(varchar(5), bn.StartTime, 14) + '-' + CONVERT(varchar(5), bn.EndTime, 14) [T/g PS]
            , sb.Name [CUT]
            ,p.Name as [Price Name]--by jdoe
            --p.Description as [B_Description]--by jdoe
            ,sl.StartDate as [S_StartDate]--by jdoe
           ,sl.EndDate as [S_EndDate]--by jdoe
          ,AdType.Code as [Loại QC]--by jdoe
            ,PriceDetail.MaxDur as [T/L CUT],--by jdoe
            PriceDetail.Amount as [Đơn Giá]--by jdoe
            --AdType_Price.Code as [Mã]--by jdoe
            --, case when sl.ID is null then 0 else sb.MaxDuration end [TL Max]
            , sb.Date [Ngày]
            ,year(sb.Date) AS [Năm], 
                month(sb.Date) AS [Tháng], 
                dbo.myWeekDay(sb.Date) AS [Thứ],
                dbo.myQuater(sb.Date) AS [Quý]
            , SUM(t.Duration) [TL dùng] from (
                    select SubBlock.StartDate,SubBlock.EndDate,SubBlock.PriceID, --by jdoe
                       SubBlock.ID, SubBlock.BlockID, SubBlock.Name, SubBlock.MaxDuration, DateRange.[Date] from SubBlock,
                    (SELECT DATEADD(DAY,number+1,{0}) [Date]
	                    FROM master..spt_values
	                    WHERE type = 'P'
	                    AND DATEADD(DAY,number+1,{0}) < {1}) DateRange
                    ) sb left join Slot sl on sl.SubBlockID = sb.ID  and sl.WeekDay = DATEPART(dw, sb.Date) - 1  and sl.StartDate <= sb.Date and sl.EndDate >= sb.Date
	                    left join Spot sp on sp.SlotID = sl.ID and sp.BookDate = sb.Date and sp.Status in (0, 1, 4)
	                    left join BookScheduler bs on sp.BookScheudlerID = bs.ID
	                    left join [Tape] t on bs.TapeID = t.ID
	                    left join Block bl on bl.ID = sb.BlockID
                        left join Price p on p.ID=sl.PriceID --by jdoe
                        left join AdType_Price on p.ID=AdType_Price.PriceID --by jdoe
                        left join AdType on AdType_Price.AdTypeID=AdType.ID --by jdoe
                        left join PriceDetail on AdType_Price.ID=PriceDetail.AdType_PriceID --by jdoe
	                    left join BlockNames bn on bn.BlockID = sb.BlockID and bn.StartDate <= sb.Date and bn.EndDate >= sb.Date
	                    --left join vwBlock bl on bl.B_ID = sb.BlockID and sp.BookDate between bl.BN_StartDate and bl.BN_EndDate
                    group by bn.StartTime, bn.EndTime, sb.Name, sb.MaxDuration, sb.Date, sl.ID
                        ,sl.StartDate,sl.EndDate,p.Name,p.Description,AdType.Code,--AdType_Price.Code,
                        PriceDetail.Amount,PriceDetail.MaxDur --by jdoe
                        )as abcxyz where abcxyz.S_StartDate is not null
                        ",
                        DBVar.EscByVarType(FromDate.AddDays(-1).ToString(), DBVar.Type.DBDateTime),
                        DBVar.EscByVarType(ToDate.AddDays(1).ToString(), DBVar.Type.DBDateTime));
            }
        }
        /// <summary>
        /// Dynamic query to get statiscal counter of published spot by block and program
        /// Cau lenh truy van bao cao theo doanh thu phat song
        /// </summary>
        public string DoanhThuPhatSong
        {
            // Returns monthly revenue and distinct booked-spot counts per broadcast time, program
            // or block name, cut, contract and contract section. Results are limited by the form's
            // customer, contract, booking, product, tape, book-date, block-time and block filters.
            get
            {
                // Because month(SP_BookDate) is in the GROUP BY, each row covers one month, so
                // only one of the twelve month amounts and one of the *Book counts is non-zero.
                // Each spot contributes its gross minus its discount plus its priority gross minus
                // its priority discount. The total is then multiplied by 1000 and the bonus
                // discount is removed. If GetDiscount yields 20 on gross 10 and 50 on priority 2,
                // the spot gives 8 plus 1; 9 times 1000 is 9000, and a 10% bonus leaves 8100
                // before ToMoney. B_Status = 2 in WHERE drops rows with no matched block. The
                // printed name falls back to the block name when no program covers that weekday
                // and date.
                string qry = @"select bl.BN_BroadcastTime as BroadcastTime, 
                        case when pg.Name is null then bl.BN_Name else pg.Name end as [B_PrintedName], bl.BG_Code, bl.SB_Name,
                        case when month(bk.SP_BookDate) = 1 then [dbo].[ToMoney]({11}, c.CS_ID, sum((bk.SP_GrossAmount*1.0*(100 - dbo.GetDiscount(c.CS_Discount, bk.P_Discount))/100 + SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, bk.P_PriorityDiscount))/100)*1000*(100 - c.CS_BonusDiscount)/100), 0) else 0 end as Jan,
	                    case when month(bk.SP_BookDate) = 1 then count(distinct bk.SP_ID) else 0 end as JanBook,
                        case when month(bk.SP_BookDate) = 2 then [dbo].[ToMoney]({11}, c.CS_ID, sum((bk.SP_GrossAmount*1.0*(100 - dbo.GetDiscount(c.CS_Discount, bk.P_Discount))/100 + SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, bk.P_PriorityDiscount))/100)*1000*(100 - c.CS_BonusDiscount)/100), 0) else 0 end as Feb,
	                    case when month(bk.SP_BookDate) = 2 then count(distinct bk.SP_ID) else 0 end as FebBook,
                        case when month(bk.SP_BookDate) = 3 then [dbo].[ToMoney]({11}, c.CS_ID, sum((bk.SP_GrossAmount*1.0*(100 - dbo.GetDiscount(c.CS_Discount, bk.P_Discount))/100 + SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, bk.P_PriorityDiscount))/100)*1000*(100 - c.CS_BonusDiscount)/100), 0) else 0 end as Mar,
	                    case when month(bk.SP_BookDate) = 3 then count(distinct bk.SP_ID) else 0 end as MarBook,
                        case when month(bk.SP_BookDate) = 4 then [dbo].[ToMoney]({11}, c.CS_ID, sum((bk.SP_GrossAmount*1.0*(100 - dbo.GetDiscount(c.CS_Discount, bk.P_Discount))/100 + SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, bk.P_PriorityDiscount))/100)*1000*(100 - c.CS_BonusDiscount)/100), 0) else 0 end as Apr,
	                    case when month(bk.SP_BookDate) = 4 then count(distinct bk.SP_ID) else 0 end as AprBook,
                        case when month(bk.SP_BookDate) = 5 then [dbo].[ToMoney]({11}, c.CS_ID, sum((bk.SP_GrossAmount*1.0*(100 - dbo.GetDiscount(c.CS_Discount, bk.P_Discount))/100 + SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, bk.P_PriorityDiscount))/100)*1000*(100 - c.CS_BonusDiscount)/100), 0) else 0 end as May,
	                    case when month(bk.SP_BookDate) = 5 then count(distinct bk.SP_ID) else 0 end as MayBook,
                        case when month(bk.SP_BookDate) = 6 then [dbo].[ToMoney]({11}, c.CS_ID, sum((bk.SP_GrossAmount*1.0*(100 - dbo.GetDiscount(c.CS_Discount, bk.P_Discount))/100 + SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, bk.P_PriorityDiscount))/100)*1000*(100 - c.CS_BonusDiscount)/100), 0) else 0 end as Jun,
	                    case when month(bk.SP_BookDate) = 6 then count(distinct bk.SP_ID) else 0 end as JunBook,
                        case when month(bk.SP_BookDate) = 7 then [dbo].[ToMoney]({11}, c.CS_ID, sum((bk.SP_GrossAmount*1.0*(100 - dbo.GetDiscount(c.CS_Discount, bk.P_Discount))/100 + SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, bk.P_PriorityDiscount))/100)*1000*(100 - c.CS_BonusDiscount)/100), 0) else 0 end as Jul,
	                    case when month(bk.SP_BookDate) = 7 then count(distinct bk.SP_ID) else 0 end as JulBook,
                        case when month(bk.SP_BookDate) = 8 then [dbo].[ToMoney]({11}, c.CS_ID, sum((bk.SP_GrossAmount*1.0*(100 - dbo.GetDiscount(c.CS_Discount, bk.P_Discount))/100 + SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, bk.P_PriorityDiscount))/100)*1000*(100 - c.CS_BonusDiscount)/100), 0) else 0 end as Aug,
	                    case when month(bk.SP_BookDate) = 8 then count(distinct bk.SP_ID) else 0 end as AugBook,
                        case when month(bk.SP_BookDate) = 9 then [dbo].[ToMoney]({11}, c.CS_ID, sum((bk.SP_GrossAmount*1.0*(100 - dbo.GetDiscount(c.CS_Discount, bk.P_Discount))/100 + SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, bk.P_PriorityDiscount))/100)*1000*(100 - c.CS_BonusDiscount)/100), 0) else 0 end as Sep,
	                    case when month(bk.SP_BookDate) = 9 then count(distinct bk.SP_ID) else 0 end as SepBook,
                        case when month(bk.SP_BookDate) = 10 then [dbo].[ToMoney]({11}, c.CS_ID, sum((bk.SP_GrossAmount*1.0*(100 - dbo.GetDiscount(c.CS_Discount, bk.P_Discount))/100 + SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, bk.P_PriorityDiscount))/100)*1000*(100 - c.CS_BonusDiscount)/100), 0) else 0 end as Oct,
	                    case when month(bk.SP_BookDate) = 10 then count(distinct bk.SP_ID) else 0 end as OctBook,
                        case when month(bk.SP_BookDate) = 11 then [dbo].[ToMoney]({11}, c.CS_ID, sum((bk.SP_GrossAmount*1.0*(100 - dbo.GetDiscount(c.CS_Discount, bk.P_Discount))/100 + SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, bk.P_PriorityDiscount))/100)*1000*(100 - c.CS_BonusDiscount)/100), 0) else 0 end as Nov,
	                    case when month(bk.SP_BookDate) = 11 then count(distinct bk.SP_ID) else 0 end as NovBook,
                        case when month(bk.SP_BookDate) = 12 then [dbo].[ToMoney]({11}, c.CS_ID, sum((bk.SP_GrossAmount*1.0*(100 - dbo.GetDiscount(c.CS_Discount, bk.P_Discount))/100 + SP_GrossPriorityAmount*(100-dbo.GetDiscount(c.CS_PriorityDiscount, bk.P_PriorityDiscount))/100)*1000*(100 - c.CS_BonusDiscount)/100), 0) else 0 end as Dec,
	                    case when month(bk.SP_BookDate) = 12 then count(distinct bk.SP_ID) else 0 end as DecBook
                    from vwBooking bk inner join vwContract c on bk.BS_ContractSectionID = c.CS_ID
                        left join vwBlock bl on bk.S_SubBlockID = bl.SB_ID and bk.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                        inner join vwTape t on bk.BS_TapeID = t.T_ID 
                        --left join Program pg on pg.BlockID = bl.B_ID and pg.StartTime <= bk.SP_BookDate and pg.EndTime >= bk.SP_BookDate
                        --left join Program pg on pg.ID = bk.S_ProgramID
                        left join Program pg on pg.BlockID = bl.B_ID and 
									((bk.S_WeekDay = 1 and pg.Mo = 1) or 
									(bk.S_WeekDay = 2 and pg.Tu = 1) or 
									(bk.S_WeekDay = 3 and pg.We = 1) or 
									(bk.S_WeekDay = 4 and pg.Th = 1) or 
									(bk.S_WeekDay = 5 and pg.Fr = 1) or 
									(bk.S_WeekDay = 6 and pg.Sa = 1) or 
									(bk.S_WeekDay = 0 and pg.Su = 1)) 
                                    and bk.SP_BookDate between pg.StartTime and pg.EndTime
                    Where bk.SP_Status in (0, 1, 4) and bl.B_Status = 2 and {0} and {1} and {2} and {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} 
                    group by bl.BN_BroadcastTime, bl.BN_Name, pg.Name, bl.SB_Name,bl.BG_Code, month(bk.SP_BookDate), c.C_ID, c.CS_ID
                        order by bl.BN_Name, pg.Name";

                // Element i fills placeholder {i}. Element 0 is the customer choice, 1 to 5 the
                // contract, section, booking schedule, product and tape codes, 6 and 7 the
                // book-date bounds, 8 and 9 the block-time bounds, 10 the block choice and 11
                // UserID. Elements 0 to 10 sit between AND keywords, so each must be a complete
                // SQL condition.
                object[] tmpObj ={
					GetCustomersPara(ChooseType.Customer, "c.Cus_Code"),
					Paramenterized("c.C_Code", "=", Contract),
					Paramenterized("c.CS_Code", "=", ContractSection),
					Paramenterized("bk.BS_Code", "=", BookSchedule),
					Paramenterized("t.P_Code", "=", Product),
					Paramenterized("t.T_Code", "=", Tape),
					Paramenterized("bk.SP_BookDate", ">=", FromDate),
					Paramenterized("bk.SP_BookDate", "<=", ToDate),
					Paramenterized("bl.B_StartTime", ">=", FromBlockTime),
					Paramenterized("bl.B_EndTime", "<=", ToBlockTime),
					GetCustomersPara(ChooseType.Block, "bl.B_Code"),
					UserID};

                // The array binds to the params argument of String.Format, so its elements become
                // the format arguments one by one; any literal brace added to the query text would
                // have to be doubled.
                return String.Format(qry, tmpObj);
            }
        }

        /// <summary>
        /// Dynamic query to get statiscal counter of quotation spot by block and program
        /// Cau lenh truy van bao cao tinh hinh tra quyen loi quang cao
        /// </summary>
        private string TinhHinhTraQuyenLoiQuangCaoRpt
        {
            // Lists contract sections of the selected contract and customer with contract code,
            // type and content. Discount, Value and ExcludeValue pass through dbo.ToMoney with
            // UserID, while MaxBookValue is returned unconverted.
            get
            {
                // Built by concatenation rather than String.Format, so UserID is written directly
                // into each ToMoney call. The WHERE has only the contract code condition and the
                // customer condition, so FromDate, ToDate and the other filters do not affect this
                // report.
                return "SELECT Contract.Code as [Tên], \r\n" +
                                "[dbo].[ToMoney](" + UserID + ", ContractSection.ID,ContractSection.Discount, 0) as [Chiết khấu],\r\n" +
                                "[dbo].[ToMoney](" + UserID + ", ContractSection.ID,ContractSection.Value , 0) as [Giá trị điều khoản],\r\n" +
                                    "ContractType.Code as [Loại HĐ], Contract.Content as [Nội dung], \r\n" +
                                "[dbo].[ToMoney](" + UserID + ", ContractSection.ID,ContractSection.ExcludeValue , 0) as [Giá trị trao đổi], ContractSection.MaxBookValue as [Giá trị book tối đa] , ContractSection.Code as [Điều khoản]\r\n" +
                                @"FROM Customer 
                                    inner join Contract on Contract.CustomerID = Customer.ID 
                                    inner join ContractSection on ContractSection.ContractID = Contract.ID 
                                    inner join ContractType on Contract.ContractTypeID = ContractType.ID 
                                WHERE " +
                                Paramenterized("Contract.Code", "=", Contract) +
                                " AND " +
                                GetCustomersPara(ChooseType.Customer, "Customer.Code");
            }
        }

        /// <summary>
        /// Fills placeholder {11} of BangKeQuangCao; the returned condition is true for every row,
        /// so that placeholder filters nothing.
        /// </summary>
        private string CType
        {
            get
            {
                // The surrounding spaces matter: in BangKeQuangCao, {11} is followed directly by
                // GROUP BY, and the trailing space keeps the condition and the keyword apart.
                return " (1 = 1) ";
            }
        }

        /// <summary>
        /// Dynamic query to get statiscal counter of contract and contract section
        /// Cau lenh truy van bao cao theo bang ke hop dong
        /// </summary>
        public string BangKeHopDong
        {
            // Lists contract sections that have bookings, one row per section, with customer,
            // contract code, sign date, income policy label, money values, status, content, type
            // and validity dates. The date bounds filter on the contract's sign date, not on
            // booking dates.
            get
            {
                // Customer, Contract and ContractSection are comma-joined and linked in WHERE,
                // while vwBooking is inner-joined. A section with no booking is therefore absent,
                // and one with many bookings still collapses to one row through the GROUP BY on
                // cs.ID and the listed columns. No booking status is tested here. IncomePolicy
                // values other than 0, 1 and 2, and Status values other than 0 and 1, give NULL
                // labels.
                string qry = @"SELECT cus.PrintedName as [Tên Khách Hàng], c.Code AS [Mã Số Hợp Đồng], c.SignDate AS [Ngày Ký], CASE WHEN cs.IncomePolicy = 0 THEN N'Không tính doanh thu' WHEN cs.IncomePolicy = 1 THEN N'Tiền Book' WHEN cs.IncomePolicy = 2 THEN N'Giá trị thu của điều khoản' END AS [Tính Doanh Thu],
[dbo].[ToMoney]({11}, cs.ID, cs.Value, 0) AS [Giá Trị Điều Khoản],
[dbo].[ToMoney]({11}, cs.ID, cs.ExcludeValue, 0) AS [Giá trị Trao Đổi],
[dbo].[ToMoney]({11}, cs.ID, cs.Discount, 0) AS [Chiếc Khấu],
CASE WHEN c.Status = 0 THEN N'Đang Thực Hiện' WHEN c.Status = 1 THEN N'Kết Thúc' END AS [Tình Trạng],c.Content AS [Nội Dung]
                    ,ct.Name as [Loại hợp đồng], cus.Code as [Mã khách hàng], c.ValidFrom as [Ngày bắt đầu], c.ValidTo as [Ngày kết thúc]
                    ,cs.ValidFrom as [Ngày bắt đầu điều khoản], cs.ValidTo as [Ngày kết thúc điều khoản], cs.Code as [Điều khoản]
                 FROM Customer cus, Contract c, ContractSection cs inner join vwBooking bk on bk.BS_ContractSectionID = cs.ID inner join vwTape t on bk.BS_TapeID = t.T_ID left join vwBlock bl on bk.S_SubBlockID = bl.SB_ID  and bk.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                    inner join ContractType ct on cs.ContractTypeID = ct.ID
                    WHERE c.CustomerID = cus.ID AND cs.ContractID = c.ID AND {0} AND {1} AND {2} AND {3} AND {4} AND {5} AND {6} AND {7} AND {8} AND {9} AND {10}
                    group by cus.PrintedName, cus.Name, c.Code , c.SignDate, c.Code, cs.IncomePolicy, cs.Value, cs.ExcludeValue, cs.Discount, c.Status, c.Content, cs.Code 
                    ,ct.Name, cus.Code, c.ValidFrom, c.ValidTo
                    ,cs.ValidFrom, cs.ValidTo,cs.ID
                    ORDER BY c.Code, c.SignDate, cs.Code";

                // The placeholder order differs from DoanhThuPhatSong: tape comes before product,
                // block times are {6} and {7}, the sign-date bounds are {8} and {9}, {10} is the
                // block choice and {11} is UserID.
                object[] tmpObj ={
					GetCustomersPara(ChooseType.Customer, "cus.Code"),
					Paramenterized("c.Code", "=", Contract),
					Paramenterized("cs.Code", "=", ContractSection),
					Paramenterized("bk.BS_Code", "=", BookSchedule),
					Paramenterized("t.T_Code", "=", Tape),
					Paramenterized("t.P_Code", "=", Product),
					Paramenterized("bl.B_StartTime", ">=", FromBlockTime),
					Paramenterized("bl.B_EndTime", "<=", ToBlockTime),
					Paramenterized("c.SignDate", ">=", FromDate),
					Paramenterized("c.SignDate", "<=", ToDate),
					GetCustomersPara(ChooseType.Block, "bl.B_Code"), 
                    UserID};

                // The same argument {11} is reused in all three ToMoney calls, so one UserID
                // governs every money column.
                return String.Format(qry, tmpObj);
            }
        }

        /// <summary>
        /// Dynamic query to get statiscal counter of publish spot
        /// Cau lenh truy van bao cao theo bang ke quang cao
        /// </summary>
        public string BangKeQuangCao
        {
            // Lists booked spots in detail: customer, contract, section, booking schedule, date
            // parts, block, tape, product, program, position and order. Money totals and spot
            // counts come with each row, and only bookings with SP_Status 0, 1 or 4 are counted.
            get
            {
                // The comma join to StdDuration keeps a booking only when its tape duration falls
                // in a band where MinDur < duration <= MaxDur. SUM(std.Ratio) adds that band's
                // ratio per spot, so three spots in a band with ratio 1.5 count as 4.5. For the
                // amounts, two spots of gross 10 where GetDiscount yields 10 give 9 each; 18 times
                // 1000 is 18000, and a 10% bonus leaves 16200. A priority sum of 2 then adds 2000,
                // giving 18200 in the grand total column. Grouping by date, position and order
                // keeps such spots in separate rows. Tổng T/L multiplies duration by the row's
                // spot count, with a NULL duration counted as 0. Positions other than 'A' are
                // counted separately.
                string qry = @"SELECT c.CUS_Name AS [Khách hàng], c.C_Code AS [Hợp đồng], c.CS_Code AS [Điều khoản], year(b.SP_BookDate) AS [Năm], month(b.SP_BookDate) AS [Tháng], b.SP_BookDate AS [Ngày], dbo.myWeekDay(b.SP_BookDate) AS [Thứ], dbo.myQuater(b.SP_BookDate) AS [Quý], b.BS_Code AS [Mã lịch], bl.BN_Name AS [Block], bl.B_Code AS [Mã Block], bl.BN_BroadcastTime AS [Vệt giờ], t.T_Code AS [Mã băng], t.T_Name AS [Tên băng], t.T_Duration AS [Thời lượng], isnull(t.T_Duration, 0)*count(*) AS [Tổng T/L], c.CT_Name as [Loại], [dbo].[ToMoney]({12}, c.CS_ID, SUM(b.SP_Amount)*1000.0, 1) AS [Đơn giá], [dbo].[ToMoney]({12}, c.CS_ID, SUM(b.SP_GrossAmount * (100 - dbo.GetDiscount(c.CS_Discount, b.P_Discount))/100)*1000.0*(100 - c.CS_BonusDiscount)/100, 0) AS [Thành tiền], [dbo].[ToMoney]({12}, c.CS_ID, SUM(b.SP_GrossPriorityAmount)*1000.0, 1) AS [Giá ưu tiên], [dbo].[ToMoney]({12}, c.CS_ID, (SUM(b.SP_GrossAmount * (100 - dbo.GetDiscount(c.CS_Discount, b.P_Discount))/100)*1000.0*(100 - c.CS_BonusDiscount)/100) + (SUM(b.SP_GrossPriorityAmount)*1000.0), 0) AS [Tổng cộng], SUM(b.SP_IsPriority) AS [Spot ưu tiên], COUNT(*) AS[Số spot], sum(case when b.SP_Position <> 'A' then 1 else 0 end) AS [Số spot ƯT], SUM(std.Ratio) AS [Số spot 30s], t.P_Name AS [Sản phẩm], [dbo].[ToMoney]({12}, c.CS_ID, dbo.GetDiscount(c.CS_Discount, b.P_Discount), 0) AS [Chiết khấu], [dbo].[ToMoney]({12}, c.CS_ID, c.CS_BonusDiscount, 0) AS [Chiết khấu thưởng], bl.BG_Name AS [Nhóm Block], SUM(t.T_Duration) AS [T/L sử dụng], bl.SB_MaxDuration AS [T/L tối đa], pg.Name AS [Chương trình], b.SP_Position AS [Vị trí], b.SP_Ord AS [Thứ tự], bl.SB_Name as [CUT] FROM vwBooking b INNER JOIN vwContract c ON b.BS_ContractSectionID = c.CS_ID INNER JOIN vwTape t ON b.BS_TapeID = t.T_ID INNER JOIN vwBlock bl ON b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate left join Program pg on pg.BlockID = bl.B_ID and 
									((b.S_WeekDay = 1 and pg.Mo = 1) or 
									(b.S_WeekDay = 2 and pg.Tu = 1) or 
									(b.S_WeekDay = 3 and pg.We = 1) or 
									(b.S_WeekDay = 4 and pg.Th = 1) or 
									(b.S_WeekDay = 5 and pg.Fr = 1) or 
									(b.S_WeekDay = 6 and pg.Sa = 1) or 
									(b.S_WeekDay = 0 and pg.Su = 1)) 
                                    and b.SP_BookDate between pg.StartTime and pg.EndTime
                                INNER JOIN Chanel cn ON b.BS_ChanelID = cn.ID, StdDuration std WHERE std.MinDur < t.T_Duration AND t.T_Duration <= std.MaxDur and b.SP_Status in (0, 1, 4) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11}GROUP BY c.C_SignSource, c.CUS_Name, c.C_ID, c.C_Code, C.C_Content, C.CS_Code, C.CS_Discount, c.CS_BonusDiscount, b.P_Discount, c.CS_ID, t.T_Code, t.T_Name, t.T_Duration, t.P_Name, bl.BN_BroadcastTime, bl.B_Code, bl.BN_Name, bl.SB_Name, c.CT_Name, bl.B_Name, bl.BG_PrintedName, pg.Name, bl.BG_Name, bl.SB_Name, bl.SB_MaxDuration, cn.Name, year(b.SP_BookDate),month(b.SP_BookDate), day(b.SP_BookDate), b.SP_BookDate,b.BS_Code, dbo.myWeekDay(b.SP_BookDate), b.SP_Position, b.SP_Ord ";

                // Thirteen arguments fill {0} to {12}. They are: customer choice; contract,
                // section, booking schedule, tape and product codes; block-time bounds; book-date
                // bounds; block choice; CType; and UserID for ToMoney.
                object[] tmpObj ={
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
                    UserID};

                // The formatted text is the complete statement; it has no ORDER BY, so row order
                // is left to the server.
                return String.Format(qry, tmpObj);
            }
        }
    }
}
