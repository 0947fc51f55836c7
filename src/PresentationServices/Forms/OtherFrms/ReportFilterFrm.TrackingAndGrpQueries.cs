/*
 * Builds the SQL for several booking and GRP tracking reports from the filter values held on this
 * form, such as customer and block choices, contract, contract section, schedule, tape, product,
 * block time range, date range, CType and UserID. The three string properties only return finished
 * SQL text for a caller to run, while the two DataSet methods format their SQL the same way and
 * run it through DBAccess themselves. Each filter becomes an SQL fragment from GetCustomersPara or
 * Paramenterized and is dropped into a numbered placeholder, so the order of the format arguments
 * must match the placeholder numbers. Money columns pass through dbo.ToMoney with the user id and
 * contract section id.
 */
using System;
using TVAMS.UTIL;
using System.Windows.Forms;
using System.Data;
using DataAccessServices;
namespace TVAMS.PresentationServices.Forms.OtherFrms
{
    public partial class ReportFilterFrm : System.Windows.Forms.Form
    {
        /// <summary>
        /// SlOt đăng ký ưu tiên
        /// </summary>
        public string BangKeTheoDoiViTriUUTien
        {
            get
            {
                // Because SP_Position is a grouping column, each result row holds only 'A' spots
                // or only non-'A' spots, so the priority counts are per position. [Ưu tiên còn
                // lại] is the number of spots carrying a spot or book note minus the non-'A'
                // spots: for example, 5 noted spots of which 3 are non-'A' gives 2. The block join
                // is a LEFT JOIN limited to the block version valid on the booking date, so the
                // join alone keeps bookings with no matching block and leaves their block columns
                // null.
                string viewSql = @"SELECT 
                    c.Cus_Name AS [Khách hàng], 
                    c.C_Code AS [Hợp đồng], 
                    c.CS_Code as [Điều khoản],   
                    c.C_SignSource as [ĐV Ký], 
                    c.CT_Name as [Loại], 
                    YEAR(b.SP_BookDate) as [Năm], 
                    MONTH(b.SP_BookDate) as [Tháng], 
                    b.SP_BookDate AS [Ngày], 
                    dbo.myWeekDay(b.SP_BookDate) AS [Thứ], 
                    dbo.myQuater(b.SP_BookDate) AS [Quý], 
                    [dbo].[ToMoney]({12}, c.CS_ID, SUM(b.SP_GrossPriorityAmount), 1) as [Giá ưu tiên], 
                    SUM(case when b.SP_Position <> 'A' then 1 else 0 end) as [Spot ưu tiên], 
                    SUM(case when b.SP_Position <> 'A' then 1 else 0 end) + SUM(case when b.SP_Position = 'A' and b.SP_Pending = 1 then 1 else 0 end) as [Spot ưu tiên-all], 
                    --case when SUM(case when len(b.SP_Note) > 0 or len(b.BS_Note) > 0 then 1 else 0 end) = 0 then -1 else 1.0*SUM(case when b.SP_Position <> 'A' then 1 else 0 end) + SUM(case when b.SP_Position = 'A' and b.SP_Pending = 1 then 1 else 0 end)/SUM(case when len(b.SP_Note) > 0 or len(b.BS_Note) > 0 then 1 else 0 end) end as [Ưu tiên còn lại] ,
                    SUM(case when len(b.SP_Note) > 0 or len(b.BS_Note) > 0 then 1 else 0 end) - SUM(case when b.SP_Position <> 'A' then 1 else 0 end) as [Ưu tiên còn lại] ,
                    SUM(case when len(b.SP_Note) > 0 or len(b.BS_Note) > 0 then 1 else 0 end) as [Số spot ưu tiên yêu cầu],
                    bl.B_Name as [Block], 
                    bl.BG_Name as [Nhóm Block], 
                    bl.SB_Name as [CUT], 
                    t.p_Name as [Tên sản phẩm], 
                    b.SP_Position as [Vị trí], 
                    b.SP_Note as [Ghi chú spot], 
                    b.BS_Note as [Ghi chú book] ,
                    [dbo].[ToMoney]({12}, c.CS_ID, SUM(b.SP_Amount), 1) as [Đơn giá],
                    b.BS_Code as [Mã lịch],
                    t.T_Name as [Tên băng],
                    pd.Advertiser,
                    tp.[BrandName(BC)] as [BrandName(BC)]
                FROM    dbo.vwBooking b INNER JOIN 
                        dbo.vwContract c ON b.BS_ContractSectionID = c.CS_ID 
                        --INNER JOIN dbo.vwBlock bl ON b.S_SubBlockID = bl.SB_ID 
                        left join vwBlock bl on b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                        inner join vwTape t on t.T_ID = b.BS_TapeID 
                     	inner join Product pd on pd.ID = t.P_ID
                     	inner join Tape tp on t.T_ID = tp.ID
                WHERE b.SP_Status in (0, 1, 4) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11}
                GROUP BY c.C_SignSource, c.Cus_Name, c.C_ID, c.C_Code, c.CS_Code,  c.CT_Name, c.CS_ID,
                        YEAR(b.SP_BookDate), dbo.myQuater(b.SP_BookDate),MONTH(b.SP_BookDate), dbo.myWeekDay(b.SP_BookDate), b.SP_BookDate, bl.B_Name,bl.BG_Name, bl.SB_Name, t.T_Name, t.p_Name, b.BS_Code, b.SP_Position, b.BS_Note, b.SP_Note,pd.Advertiser,tp.[BrandName(BC)]  ";


                // The arguments are positional: {0} to {10} are the filter fragments joined by AND
                // in the WHERE clause, {11} is CType, and {12} is the UserID that dbo.ToMoney
                // receives. Reordering these lines changes which filter lands on which column.
                return string.Format(viewSql,
                     GetCustomersPara(ChooseType.Customer, "c.Cus_Code"),
                    Paramenterized("c.C_Code", "=", Contract),
                    Paramenterized("c.CS_Code", "=", ContractSection),
                    Paramenterized("b.BS_Code", "=", BookSchedule),
                    Paramenterized("t.T_Code", "=", Tape),
                    Paramenterized("t.P_Code", "=", Product),
                     Paramenterized("bl.B_StartTime", ">=", FromBlockTime),
                     Paramenterized("bl.B_EndTime", "<=", ToBlockTime),
                    Paramenterized("b.SP_BookDate", ">=", FromDate), Paramenterized("b.SP_BookDate", "<=", ToDate),
                    GetCustomersPara(ChooseType.Block, "bl.B_Code"),
                    CType,
                    UserID);

            }
        }
        public string BangKeTheoDoiThucBookQuaTungThoiKy
        {
            get
            {
                // Values are summed per contract section, month and block. The net value applies
                // the general discount and then the bonus discount to each spot amount: for
                // example, 1,000,000 with a 20% discount and a 10% bonus discount gives 1,000,000
                // × 80/100 × 90/100 = 720,000. Missing amounts and discounts count as 0 through
                // isnull. [Số spot 30s] adds each tape's 30-second ratio, so two spots at a ratio
                // of 0.5 count as 1.
                string viewSql = "SELECT c.Cus_Name AS [Khách hàng], c.C_Code AS [Hợp đồng], c.CT_Name as [Loại hợp đồng], C.C_Content as [Nội dung], c.CS_Code as [Điều khoản], "
                + " c.C_SignSource as [ĐV Ký], " +

                    " [dbo].[ToMoney](" + UserID + ", c.CS_ID,c.CS_Value, 0) as [Giá trị ĐK], [dbo].[ToMoney](" + UserID + ", c.CS_ID,c.CS_ExcludeValue, 0)  as [GT trao đổi], [dbo].[ToMoney](" + UserID + ", c.CS_ID,(c.CS_Value + c.CS_ExcludeValue), 0) as [Tổng giá trị],"
                + "YEAR(b.SP_BookDate) as [Năm], MONTH(b.SP_BookDate) as [Tháng], dbo.myQuater(b.SP_BookDate) AS [Quý], [dbo].[ToMoney]({12}, c.CS_ID, SUM(isnull(b.SP_Amount,0) * (100 - isnull(dbo.GetDiscount(c.CS_Discount, b.P_Discount),0))/100*(100 - c.CS_BonusDiscount)/100), 0) AS [Giá trị], "
                + " [dbo].[ToMoney]({12}, c.CS_ID, SUM(isnull(b.SP_GrossAmount,0) * (100 - isnull(dbo.GetDiscount(c.CS_Discount, b.P_Discount),0))/100*(100 - c.CS_BonusDiscount)/100), 0) as [Thành tiền], Count(*) AS [Số spot], "
                + " SUM(t.STD_Spot30Ratio) AS [Số spot 30s], bl.BN_Name as [Block], bl.BG_Name as [Nhóm Block] "
                + "FROM    dbo.vwBooking b INNER JOIN dbo.vwContract c ON b.BS_ContractSectionID = c.CS_ID "
                + "INNER JOIN dbo.vwBlock bl ON b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate "
                + "INNER JOIN  dbo.vwTape t ON b.BS_TapeID = t.T_ID	 "
                + "WHERE b.SP_Status in (0, 1, 4) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11}"
                + "GROUP BY c.C_SignSource, c.Cus_Name, c.C_Code, c.C_ID,c.CS_ID,  c.CS_Code,  c.CT_Name, c.CS_Value,c.CS_ExcludeValue, YEAR(b.SP_BookDate), dbo.myQuater(b.SP_BookDate),MONTH(b.SP_BookDate), bl.BN_Name,bl.BG_Name,c.C_Content ";


                // The placeholder order matches the first priority report: {0} to {10} are the
                // filters, {11} is CType and {12} is UserID. The UserID is also concatenated
                // directly into the contract value columns above.
                return string.Format(viewSql, GetCustomersPara(ChooseType.Customer, "c.Cus_Code"),
                    Paramenterized("c.C_Code", "=", Contract),
                    Paramenterized("c.CS_Code", "=", ContractSection),
                    Paramenterized("b.BS_Code", "=", BookSchedule),
                    Paramenterized("t.T_Code", "=", Tape),
                    Paramenterized("t.P_Code", "=", Product),
                     Paramenterized("bl.B_StartTime", ">=", FromBlockTime),
                     Paramenterized("bl.B_EndTime", "<=", ToBlockTime),
                    Paramenterized("b.SP_BookDate", ">=", FromDate), Paramenterized("b.SP_BookDate", "<=", ToDate),
                    GetCustomersPara(ChooseType.Block, "bl.B_Code"),
                    CType, UserID);

            }
        }
        /// <summary>
        /// Số dư đầu kỳ.
        /// </summary>
        public string BangKeTheoDoiTraQuyenLoi
        {
            // Builds the WHERE clause first, then a SELECT that splits each group's net booked
            // value at a cutoff date into an opening part and an in-period part.
            get
            {
                // The cutoff {0} is FromDate in the standard text form. When no start date is set
                // (DateTime.MinValue), DateTimeUtil.MinDate is used instead, so every booking
                // compares as on or after the cutoff.
                string minDate = DateTimeUtil.StandardizeDateTime(FromDate);
                if (FromDate == DateTime.MinValue)
                {
                    minDate = DateTimeUtil.MinDate.ToString();
                }

                string maxDate = "";
                if (ToDate == DateTime.MinValue)
                {
                    maxDate = DateTimeUtil.MinDate.ToString();
                }
                // This WHERE clause is formatted in a separate step and then concatenated into
                // viewSql. Its argument order differs from the other reports (product before tape,
                // and dates before block times), which is valid only because each fragment already
                // carries its own column name.
                string whereSql = string.Format(" WHERE b.SP_Status in (0, 1, 4) and {0} and {1} and {2} and {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11}",
                    GetCustomersPara(ChooseType.Customer, "c.Cus_Code"),
                    Paramenterized("c.C_Code", "=", Contract), Paramenterized("c.CS_Code", "=", ContractSection),
                    Paramenterized("b.BS_Code", "=", BookSchedule),
                    Paramenterized("t.P_Code", "=", Product),
                    Paramenterized("t.T_Code", "=", Tape),
                    Paramenterized("b.SP_BookDate", ">=", FromDate),
                    Paramenterized("b.SP_BookDate", "<=", ToDate),
                    Paramenterized("bl.B_StartTime", ">=", FromBlockTime),
                    Paramenterized("bl.B_EndTime", "<=", ToBlockTime),
                    GetCustomersPara(ChooseType.Block, "bl.B_Code"),
                    CType);
                // Contract values are divided by 1000 here, so a section value of 5,000,000 shows
                // as 5,000. The remaining-exchange and remaining-section columns subtract the
                // group's total net booked value (the same double-discount formula) from those
                // scaled values. Grouping is by individual booking date, so each row covers one
                // day of one contract section.
                string viewSql = "SELECT  "
     + " year(b.SP_BookDate) AS [Năm], month(b.SP_BookDate) AS [Tháng], b.SP_BookDate AS [Ngày], dbo.myWeekDay(b.SP_BookDate) AS [Thứ], dbo.myQuater(b.SP_BookDate) AS [Quý], "
     + " c.Cus_Name AS [Khách hàng], c.C_Code AS [Hợp đồng], c.CS_Code as [Điều khoản],  c.C_SignSource as [ĐV Ký], "
     + " c.CT_Name as [Loại], c.C_Content as [Nội dung], [dbo].[ToMoney](" + UserID + ", c.CS_ID, c.CS_Value/1000, 0) as [Giá trị điều khoản], [dbo].[ToMoney](" + UserID + ", c.CS_ID, c.CS_ExcludeValue/1000, 0) as [Giá trị trao đổi], "
     + "[dbo].[ToMoney](" + UserID + ", c.CS_ID, SUM(case when b.SP_BookDate < {0} THEN 1 ELSE 0 END * b.SP_Amount * (100 - dbo.GetDiscount(c.CS_Discount, b.P_Discount))/100*(100 - c.CS_BonusDiscount)/100), 0) " +
     "AS [Số đầu kỳ],  [dbo].[ToMoney](" + UserID + ", c.CS_ID, SUM(case when b.SP_BookDate >= {0} THEN 1 ELSE 0 END * b.SP_Amount * (100 - dbo.GetDiscount(c.CS_Discount, b.P_Discount))/100*(100 - c.CS_BonusDiscount)/100), 0) " +
     "AS [Thực book trong kỳ],  [dbo].[ToMoney](" + UserID + ", c.CS_ID, c.CS_ExcludeValue/1000 - SUM(b.SP_Amount * (100 - dbo.GetDiscount(c.CS_Discount, b.P_Discount))/100*(100 - c.CS_BonusDiscount)/100), 0) as [Còn lại trao đổi], "
     + "[dbo].[ToMoney](" + UserID + ", c.CS_ID, c.CS_Value/1000 - SUM(b.SP_Amount * (100 - dbo.GetDiscount(c.CS_Discount, b.P_Discount))/100*(100 - c.CS_BonusDiscount)/100), 0) as [Còn lại điều khoản] "
                          + "FROM dbo.vwBooking b INNER JOIN dbo.vwContract c ON b.BS_ContractSectionID = c.CS_ID INNER JOIN dbo.vwBlock bl ON b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate inner join vwTape t on b.BS_TapeID = t.T_ID  "
                            + whereSql
                         + "GROUP BY b.SP_BookDate, c.C_SignSource, c.Cus_Name, c.C_ID,c.CS_ID, c.C_Code, c.CS_Code, c.CT_Name, c.CS_ExcludeValue, c.C_Content, c.CS_Value ";
                // Only {0} occurs in viewSql, so the quoted minDate is what fixes the cutoff. It
                // is wrapped in single quotes so that SQL reads it as a date literal.
                return string.Format(viewSql, "'" + minDate + "'", GetCustomersPara(ChooseType.Customer, "c.Cus_Code"),
                   Paramenterized("c.C_Code", "=", Contract),
                    "'" + maxDate + "'");
            }
        }
        /// <summary>
        /// Runs the GRP report straight away and returns its DataSet. Rows come from the GRP table
        /// grouped per GRP record, month, tape and contract section, and are ordered by year,
        /// month, product name and tape.
        /// </summary>
        public DataSet GetBangKeGRP()
        {
            // GrossValue picks its base in this order: a nonzero PurchaseGRP, then the summed GPRP
            // if it does not exceed MaxGRP, and otherwise MaxGRP. A null PurchaseGRP fails the "<>
            // 0" test and falls through to the later branches. For example, CPRP 2,000, summed
            // GPRP 120, MaxGRP 100 and PurchaseGRP 0 gives 2,000 × 100 = 200,000. GrossGRP uses
            // the same branches without multiplying by CPRP. CountSpots counts spots with status
            // 0, 1 or 4 per section, tape and schedule month, and because it is an inner join, GRP
            // rows with no such spots drop out.
            string viewSql = @"
select cus.PrintedName as Cus_PrintedName, ct.Code as C_Code
, t.Name as T_Name, p.Name as P_Name
, YEAR(grp.BookMonth)as [Year], MONTH(grp.BookMonth) as [Month], t.Code as T_Code, t.Duration as T_Duration
, sum(grp.RequestGRP) as CS_RequestRating, sum(grp.GPRP) as GPRP, grp.CPRP, e.Name as Emp
, grp.MaxGRP as CS_MaxGRP
--,bs.Code
, CountSpots.SpotNum as Spots
,case when grp.PurchaseGRP <> 0 then 
    [dbo].[ToMoney](" + UserID + @", cs.ID, grp.PurchaseGRP*grp.CPRP , 0)
when sum(grp.GPRP) <= grp.MaxGRP then 
    [dbo].[ToMoney](" + UserID + @", cs.ID, grp.CPRP*sum(grp.GPRP), 0)
when grp.PurchaseGRP is null or grp.PurchaseGRP = 0 then 
    [dbo].[ToMoney](" + UserID + @", cs.ID, grp.CPRP*grp.MaxGRP, 0)
else 
    [dbo].[ToMoney](" + UserID + @", cs.ID, grp.PurchaseGRP*grp.CPRP, 0)
end as GrossValue
,case when grp.PurchaseGRP <> 0 then 
    [dbo].[ToMoney](" + UserID + @", cs.ID, grp.PurchaseGRP*grp.CPRP, 0)
when sum(grp.GPRP) <= grp.MaxGRP then 
    [dbo].[ToMoney](" + UserID + @", cs.ID, sum(grp.GPRP), 0)
when grp.PurchaseGRP is null or grp.PurchaseGRP = 0 then 
    [dbo].[ToMoney](" + UserID + @", cs.ID, grp.MaxGRP, 0)
else 
    [dbo].[ToMoney](" + UserID + @", cs.ID, grp.PurchaseGRP, 0)
end as GrossGRP
,[dbo].[ToMoney](" + UserID + @", cs.ID, cs.Discount + cs.BonusDiscount, 0) as Discount
--,dbo.calPriceSpot(sp.ID) as [Đơn giá(RateCard)]
--,dbo.calPriorityPriceSpot(sp.ID) as [Giá ƯT(RateCard)]
from GRP grp inner join Tape t on grp.TapeID = t.ID
inner join ContractSection cs on grp.ContractSectionID = cs.ID --and cs.CType = 0
inner join (select bs.ContractSectionID, bs.TapeID, YEAR(bs.ValidFrom) as [Year], MONTH(bs.ValidFrom) as [Month], count(sp.ID) as SpotNum from 
BookScheduler bs 
inner join Spot sp on sp.BookScheudlerID = bs.ID
where sp.Status in (0, 1, 4)
group by bs.ContractSectionID, bs.TapeID, YEAR(bs.ValidFrom), MONTH(bs.ValidFrom)
) CountSpots on CountSpots.ContractSectionID = cs.ID and CountSpots.TapeID = t.ID and CountSpots.[Year] = YEAR(grp.BookMonth) and CountSpots.[Month] = MONTH(grp.BookMonth)
inner join Contract ct on cs.ContractID = ct.ID
inner join Customer cus on ct.CustomerID = cus.ID
inner join Product p on t.ProductID = p.ID
inner join Employee e on e.ID = ct.EmployeeID
where {0} AND {1} AND {2} AND {3} and {4} and {5} and {6}
group by YEAR(grp.BookMonth), MONTH(grp.BookMonth), e.Name, cus.PrintedName, ct.Code, cs.Discount, cs.BonusDiscount, t.Code, t.Duration, t.Name, p.Name
, grp.ID, grp.CPRP, grp.MaxGRP, grp.PurchaseGRP, cs.id, CountSpots.SpotNum--, bs.Code--, cs.id,
order by YEAR(grp.BookMonth), MONTH(grp.BookMonth), p.Name, t.Name, t.Duration, t.Code--, sp.ID";


            // Seven fragments fill {0} to {6}. The date filters apply to grp.BookMonth, not to
            // spot dates, and this query takes no block, schedule or CType filter.
            string sql = string.Format(viewSql,
                GetCustomersPara(ChooseType.Customer, "cus.Code"),
                    Paramenterized("ct.Code", "=", Contract),
                    Paramenterized("cs.Code", "=", ContractSection),
                    Paramenterized("t.Code", "=", Tape),
                    Paramenterized("p.Code", "=", Product),
                    Paramenterized("grp.BookMonth", ">=", FromDate),
                    Paramenterized("grp.BookMonth", "<=", ToDate));
            // ExecuteQuery assigns ds through its out parameter, so the set returned is the one
            // the call produces, not the empty one created on the previous line.
            DBAccess dbAccess = DBAccess.CreateInstance();
            DataSet ds = new DataSet();
            dbAccess.ExecuteQuery(sql, out ds);
            return ds;
        }
        /// <summary>
        /// Runs the discount-tracking report for contract sections whose CS_CType is 1 and returns
        /// the resulting DataSet.
        /// </summary>
        public DataSet GetTheoDoiDiscountGRP()
        {
            // The inner query groups bookings per customer, contract section, month and tape,
            // joining the GRP row of the same section and month. For each group it computes GRP30
            // as the tape's 30-second ratio times GPRP. The outer query sums GRP30 × CPRP per
            // customer, section and month: for example, a ratio of 0.5, GPRP 40 and CPRP 1,000 add
            // 20,000 to [Value]. The inner join to the per-section BookScheduler total drops
            // sections that have no scheduler rows, and the block join is a LEFT JOIN so the join
            // itself keeps bookings without a block.
            string sqlQuery = @"select grp.Cus_PrintedName, grp.Cus_Address, grp.Cus_Phone, grp.Cus_Fax, grp.C_Code, grp.CS_Code, SUM(grp.GRP30*grp.CPRP) as [Value], grp.Year as [Year], grp.Month as [Month], grp.CS_Discount, grp.CS_BonusDiscount
from (
select  c.Cus_PrintedName, c.Cus_Address, c.Cus_Phone, c.Cus_Fax, c.CS_Code, c.C_Code, c.CS_Discount, c.CS_BonusDiscount, year(b.SP_BookDate)as [Year], 
	month(b.SP_BookDate) as [Month],t.T_Code, 
	t.T_Name, t.T_Duration, t.P_Name,g.GPRP as GPRP,
	count(*) as Spots, g.RequestGRP as CS_RequestRating, 
	g.MaxGRP as CS_MaxGRP, 
	case when g.GPRP < g.MaxGRP then g.GPRP else g.MaxGRP end as GrossGRP, 
		g.CPRP as CPRP,  (case when g.GPRP < g.MaxGRP then g.GPRP else g.MaxGRP end)*g.CPRP as GrossValue,t.STD_Spot30Ratio*g.GPRP as GRP30, e.Name as Emp 
    from vwContract c inner join vwBooking b on c.CS_ID = b.BS_ContractSectionID                               
		inner join vwTape t on b.BS_TapeID = t.T_ID inner join GRP g on g.ContractSectionID = c.CS_ID and YEAR(g.BookMonth) = YEAR(b.SP_BookDate) and MONTH(g.BookMonth) = MONTH(b.SP_BookDate)
		left join vwBlock bl on b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
		inner join Employee e on e.ID = c.C_EmployeeID inner join (             
		select contractsectionID, sum(gprp) as gprp from BookScheduler bsch group by contractsectionID) book on book.contractsectionID = c.CS_ID
					where --c.C_CType = 1 
                        c.CS_CType = 1 and b.SP_Status in (0, 1, 4)  AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10}
        group by c.Cus_PrintedName, c.Cus_Address, c.Cus_Phone, c.Cus_Fax, c.C_Code, c.CS_Code, c.CS_Discount, c.CS_BonusDiscount, year(b.SP_BookDate), month(b.SP_BookDate), e.Name, t.P_Name,t.T_Code, t.T_Name, t.T_Duration, t.STD_Spot30Ratio, g.GPRP, g.RequestGRP, g.MaxGRP, g.CPRP--, book.GPRP
                ) grp
                
group by grp.Cus_PrintedName, grp.Cus_Address, grp.Cus_Phone, grp.Cus_Fax, grp.Year, grp.Month, grp.C_Code, grp.CS_Code, grp.CS_Discount, grp.CS_BonusDiscount";
            // Eleven fragments fill {0} to {10} in the same order as the priority report's
            // filters. This query has no CType or UserID placeholder.
            string sql = string.Format(sqlQuery, GetCustomersPara(ChooseType.Customer, "c.Cus_Code"),
                    Paramenterized("c.C_Code", "=", Contract),
                    Paramenterized("c.CS_Code", "=", ContractSection),
                    Paramenterized("b.BS_Code", "=", BookSchedule),
                    Paramenterized("t.T_Code", "=", Tape),
                    Paramenterized("t.P_Code", "=", Product),
                     Paramenterized("bl.B_StartTime", ">=", FromBlockTime),
                     Paramenterized("bl.B_EndTime", "<=", ToBlockTime),
                    Paramenterized("b.SP_BookDate", ">=", FromDate),
                    Paramenterized("b.SP_BookDate", "<=", ToDate),
                    GetCustomersPara(ChooseType.Block, "bl.B_Code"));
            // As with the GRP report, the returned DataSet is whatever ExecuteQuery assigns to its
            // out parameter.
            DBAccess dbAccess = DBAccess.CreateInstance();
            DataSet ds = new DataSet();
            dbAccess.ExecuteQuery(sql, out ds);
            return ds;
        }

    }
}
