/*
 * Builds the SQL for three booking-duration reports on the report filter form, all over vwBooking
 * joined to vwBlock, vwTape and vwContract and limited to SP_Status 0, 1 or 4. Each query has
 * twelve placeholders after that status test, and string.Format fills them from Paramenterized,
 * GetCustomersPara and CType using the form's current filter members. GetBangTheoDoiTLPS runs its
 * query at once and returns a DataSet with one row per block and calendar month. ThoiLuongTongHop
 * and the ThoiLuong getter only return SQL text, for the caller to run. None of the members keeps
 * state between calls.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DataAccessServices;
using TVAMS.BusinessLogicalServices.Presenters;

namespace TVAMS.PresentationServices.Forms.OtherFrms
{
    public partial class ReportFilterFrm : Form
    {

        /// <summary>
        /// Returns a month grid per block. For each day of the month there is a duration total
        /// divided by 60, a spot count and a percentage of the block's b_MaxBookDuration. The inner
        /// query makes one row per booking date and block, and the outer query sums those rows into
        /// one row per block per month. The query is built from three strings: the outer select,
        /// the inner select and the outer group-by. They only form valid SQL when joined in the
        /// order used below.
        /// </summary>
        public DataSet GetBangTheoDoiTLPS()
        {
            // Outer SELECT over the derived table TLPS. Each inner row has a single SpotDate, so
            // at most one of its 31 columns per family is non-zero. Summing the columns here
            // therefore gathers every day of a month into one row without mixing days. For
            // example, inner rows for the 5th and the 12th land in date5 and date12 of the same
            // output row. SpotDate is output as the month number, not a date.
            string outerSelect = string.Format(
                "select TLPS.Block as [Block], TLPS.BN_BroadcastTime as [BroadcastTime], TLPS.[MaxBlock] as [MaxBlock],"
                + @"
        month( TLPS.SpotDate) as SpotDate,
        year( TLPS.SpotDate) as [Year],
		SUM(TLPS.date1) as date1, 
        SUM(TLPS.date2) as date2, 
        SUM(TLPS.date3) as date3,
        SUM(TLPS.date4) as date4,
        SUM(TLPS.date5) as date5, 
        SUM(TLPS.date6) as date6, 
        SUM(TLPS.date7) as date7,
        SUM(TLPS.date8) as date8,
        SUM(TLPS.date9) as date9, 
        SUM(TLPS.date10) as date10, 
        SUM(TLPS.date11) as date11, 
        SUM(TLPS.date12) as date12, 
        SUM(TLPS.date13) as date13, 
        SUM(TLPS.date14) as date14,
        SUM(TLPS.date15) as date15, 
        SUM(TLPS.date16) as date16, 
        SUM(TLPS.date17) as date17, 
        SUM(TLPS.date18) as date18, 
        SUM(TLPS.date19) as date19, 
        SUM(TLPS.date20) as date20, 
        SUM(TLPS.date21) as date21, 
        SUM(TLPS.date22) as date22, 
        SUM(TLPS.date23) as date23, 
        SUM(TLPS.date24) as date24, 
        SUM(TLPS.date25) as date25, 
        SUM(TLPS.date26) as date26, 
        SUM(TLPS.date27) as date27, 
        SUM(TLPS.date28) as date28, 
        SUM(TLPS.date29) as date29, 
        SUM(TLPS.date30) as date30, 
        SUM(TLPS.date31) as date31,
        
        SUM(TLPS.sdate1) as sdate1, 
        SUM(TLPS.sdate2) as sdate2, 
        SUM(TLPS.sdate3) as sdate3,
        SUM(TLPS.sdate4) as sdate4,
        SUM(TLPS.sdate5) as sdate5, 
        SUM(TLPS.sdate6) as sdate6, 
        SUM(TLPS.sdate7) as sdate7,
        SUM(TLPS.sdate8) as sdate8,
        SUM(TLPS.sdate9) as sdate9, 
        SUM(TLPS.sdate10) as sdate10, 
        SUM(TLPS.sdate11) as sdate11, 
        SUM(TLPS.sdate12) as sdate12, 
        SUM(TLPS.sdate13) as sdate13, 
        SUM(TLPS.sdate14) as sdate14,
        SUM(TLPS.sdate15) as sdate15, 
        SUM(TLPS.sdate16) as sdate16, 
        SUM(TLPS.sdate17) as sdate17, 
        SUM(TLPS.sdate18) as sdate18, 
        SUM(TLPS.sdate19) as sdate19, 
        SUM(TLPS.sdate20) as sdate20, 
        SUM(TLPS.sdate21) as sdate21, 
        SUM(TLPS.sdate22) as sdate22, 
        SUM(TLPS.sdate23) as sdate23, 
        SUM(TLPS.sdate24) as sdate24, 
        SUM(TLPS.sdate25) as sdate25, 
        SUM(TLPS.sdate26) as sdate26, 
        SUM(TLPS.sdate27) as sdate27, 
        SUM(TLPS.sdate28) as sdate28, 
        SUM(TLPS.sdate29) as sdate29, 
        SUM(TLPS.sdate30) as sdate30, 
        SUM(TLPS.sdate31) as sdate31,
        
        SUM(TLPS.pdate1) as pdate1, 
        SUM(TLPS.pdate2) as pdate2, 
        SUM(TLPS.pdate3) as pdate3,
        SUM(TLPS.pdate4) as pdate4,
        SUM(TLPS.pdate5) as pdate5, 
        SUM(TLPS.pdate6) as pdate6, 
        SUM(TLPS.pdate7) as pdate7,
        SUM(TLPS.pdate8) as pdate8,
        SUM(TLPS.pdate9) as pdate9, 
        SUM(TLPS.pdate10) as pdate10, 
        SUM(TLPS.pdate11) as pdate11, 
        SUM(TLPS.pdate12) as pdate12, 
        SUM(TLPS.pdate13) as pdate13, 
        SUM(TLPS.pdate14) as pdate14,
        SUM(TLPS.pdate15) as pdate15, 
        SUM(TLPS.pdate16) as pdate16, 
        SUM(TLPS.pdate17) as pdate17, 
        SUM(TLPS.pdate18) as pdate18, 
        SUM(TLPS.pdate19) as pdate19, 
        SUM(TLPS.pdate20) as pdate20, 
        SUM(TLPS.pdate21) as pdate21, 
        SUM(TLPS.pdate22) as pdate22, 
        SUM(TLPS.pdate23) as pdate23, 
        SUM(TLPS.pdate24) as pdate24, 
        SUM(TLPS.pdate25) as pdate25, 
        SUM(TLPS.pdate26) as pdate26, 
        SUM(TLPS.pdate27) as pdate27, 
        SUM(TLPS.pdate28) as pdate28, 
        SUM(TLPS.pdate29) as pdate29, 
        SUM(TLPS.pdate30) as pdate30, 
        SUM(TLPS.pdate31) as pdate31
        ");

            // Inner query, grouped by booking date and block, so day(bk.SP_BookDate) is fixed
            // within a group and picks which CASE column gets the aggregate. The multiply by 1.0
            // keeps the division from truncating to an integer. Example: two spots with T_Duration
            // 30 and 15 on the 5th give date5 = 45/60 = 0.75 and sdate5 = 2. With
            // b_MaxBookDuration 180, pdate5 = 45/180*100 = 25. B_StartTime and B_EndTime are in
            // the GROUP BY, so block rows with the same code but different times stay separate
            // here and merge only in the outer query. The text ends with ") TLPS", which closes
            // the parenthesis added during concatenation.
            string innerSelect = string.Format(
            @"select 
        bl.B_Code as Block, bl.BN_BroadcastTime,
        case when day(bk.SP_BookDate) = 1 then 1.0*SUM(t.T_Duration)/60 else 0 end as date1, 
        case when day(bk.SP_BookDate) = 2 then 1.0*SUM(t.T_Duration)/60 else 0 end as date2, 
        case when day(bk.SP_BookDate) = 3 then 1.0*SUM(t.T_Duration)/60 else 0 end as date3,
        case when day(bk.SP_BookDate) = 4 then 1.0*SUM(t.T_Duration)/60 else 0 end as date4,
        case when day(bk.SP_BookDate) = 5 then 1.0*SUM(t.T_Duration)/60 else 0 end as date5, 
        case when day(bk.SP_BookDate) = 6 then 1.0*SUM(t.T_Duration)/60 else 0 end as date6, 
        case when day(bk.SP_BookDate) = 7 then 1.0*SUM(t.T_Duration)/60 else 0 end as date7, 
        case when day(bk.SP_BookDate) = 8 then 1.0*SUM(t.T_Duration)/60 else 0 end as date8,
        case when day(bk.SP_BookDate) = 9 then 1.0*SUM(t.T_Duration)/60 else 0 end as date9, 
        case when day(bk.SP_BookDate) = 10 then 1.0*SUM(t.T_Duration)/60 else 0 end as date10, 
        case when day(bk.SP_BookDate) = 11 then 1.0*SUM(t.T_Duration)/60 else 0 end as date11, 
        case when day(bk.SP_BookDate) = 12 then 1.0*SUM(t.T_Duration)/60 else 0 end as date12, 
        case when day(bk.SP_BookDate) = 13 then 1.0*SUM(t.T_Duration)/60 else 0 end as date13, 
        case when day(bk.SP_BookDate) = 14 then 1.0*SUM(t.T_Duration)/60 else 0 end as date14,
        case when day(bk.SP_BookDate) = 15 then 1.0*SUM(t.T_Duration)/60 else 0 end as date15, 
        case when day(bk.SP_BookDate) = 16 then 1.0*SUM(t.T_Duration)/60 else 0 end as date16, 
        case when day(bk.SP_BookDate) = 17 then 1.0*SUM(t.T_Duration)/60 else 0 end as date17, 
        case when day(bk.SP_BookDate) = 18 then 1.0*SUM(t.T_Duration)/60 else 0 end as date18, 
        case when day(bk.SP_BookDate) = 19 then 1.0*SUM(t.T_Duration)/60 else 0 end as date19, 
        case when day(bk.SP_BookDate) = 20 then 1.0*SUM(t.T_Duration)/60 else 0 end as date20, 
        case when day(bk.SP_BookDate) = 21 then 1.0*SUM(t.T_Duration)/60 else 0 end as date21, 
        case when day(bk.SP_BookDate) = 22 then 1.0*SUM(t.T_Duration)/60 else 0 end as date22, 
        case when day(bk.SP_BookDate) = 23 then 1.0*SUM(t.T_Duration)/60 else 0 end as date23, 
        case when day(bk.SP_BookDate) = 24 then 1.0*SUM(t.T_Duration)/60 else 0 end as date24, 
        case when day(bk.SP_BookDate) = 25 then 1.0*SUM(t.T_Duration)/60 else 0 end as date25, 
        case when day(bk.SP_BookDate) = 26 then 1.0*SUM(t.T_Duration)/60 else 0 end as date26, 
        case when day(bk.SP_BookDate) = 27 then 1.0*SUM(t.T_Duration)/60 else 0 end as date27, 
        case when day(bk.SP_BookDate) = 28 then 1.0*SUM(t.T_Duration)/60 else 0 end as date28, 
        case when day(bk.SP_BookDate) = 29 then 1.0*SUM(t.T_Duration)/60 else 0 end as date29, 
        case when day(bk.SP_BookDate) = 30 then 1.0*SUM(t.T_Duration)/60 else 0 end as date30, 
        case when day(bk.SP_BookDate) = 31 then 1.0*SUM(t.T_Duration)/60 else 0 end as date31, 
        
        case when day(bk.SP_BookDate) = 1 then count(bk.SP_ID) else 0 end as sdate1, 
        case when day(bk.SP_BookDate) = 2 then count(bk.SP_ID) else 0 end as sdate2, 
        case when day(bk.SP_BookDate) = 3 then count(bk.SP_ID) else 0 end as sdate3,
        case when day(bk.SP_BookDate) = 4 then count(bk.SP_ID) else 0 end as sdate4,
        case when day(bk.SP_BookDate) = 5 then count(bk.SP_ID) else 0 end as sdate5, 
        case when day(bk.SP_BookDate) = 6 then count(bk.SP_ID) else 0 end as sdate6, 
        case when day(bk.SP_BookDate) = 7 then count(bk.SP_ID) else 0 end as sdate7, 
        case when day(bk.SP_BookDate) = 8 then count(bk.SP_ID) else 0 end as sdate8,
        case when day(bk.SP_BookDate) = 9 then count(bk.SP_ID) else 0 end as sdate9, 
        case when day(bk.SP_BookDate) = 10 then count(bk.SP_ID) else 0 end as sdate10, 
        case when day(bk.SP_BookDate) = 11 then count(bk.SP_ID) else 0 end as sdate11, 
        case when day(bk.SP_BookDate) = 12 then count(bk.SP_ID) else 0 end as sdate12, 
        case when day(bk.SP_BookDate) = 13 then count(bk.SP_ID) else 0 end as sdate13, 
        case when day(bk.SP_BookDate) = 14 then count(bk.SP_ID) else 0 end as sdate14,
        case when day(bk.SP_BookDate) = 15 then count(bk.SP_ID) else 0 end as sdate15, 
        case when day(bk.SP_BookDate) = 16 then count(bk.SP_ID) else 0 end as sdate16, 
        case when day(bk.SP_BookDate) = 17 then count(bk.SP_ID) else 0 end as sdate17, 
        case when day(bk.SP_BookDate) = 18 then count(bk.SP_ID) else 0 end as sdate18, 
        case when day(bk.SP_BookDate) = 19 then count(bk.SP_ID) else 0 end as sdate19, 
        case when day(bk.SP_BookDate) = 20 then count(bk.SP_ID) else 0 end as sdate20, 
        case when day(bk.SP_BookDate) = 21 then count(bk.SP_ID) else 0 end as sdate21, 
        case when day(bk.SP_BookDate) = 22 then count(bk.SP_ID) else 0 end as sdate22, 
        case when day(bk.SP_BookDate) = 23 then count(bk.SP_ID) else 0 end as sdate23, 
        case when day(bk.SP_BookDate) = 24 then count(bk.SP_ID) else 0 end as sdate24, 
        case when day(bk.SP_BookDate) = 25 then count(bk.SP_ID) else 0 end as sdate25, 
        case when day(bk.SP_BookDate) = 26 then count(bk.SP_ID) else 0 end as sdate26, 
        case when day(bk.SP_BookDate) = 27 then count(bk.SP_ID) else 0 end as sdate27, 
        case when day(bk.SP_BookDate) = 28 then count(bk.SP_ID) else 0 end as sdate28, 
        case when day(bk.SP_BookDate) = 29 then count(bk.SP_ID) else 0 end as sdate29, 
        case when day(bk.SP_BookDate) = 30 then count(bk.SP_ID) else 0 end as sdate30, 
        case when day(bk.SP_BookDate) = 31 then count(bk.SP_ID) else 0 end as sdate31, 
        
        case when day(bk.SP_BookDate) = 1 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate1, 
        case when day(bk.SP_BookDate) = 2 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate2, 
        case when day(bk.SP_BookDate) = 3 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate3,
        case when day(bk.SP_BookDate) = 4 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate4,
        case when day(bk.SP_BookDate) = 5 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate5, 
        case when day(bk.SP_BookDate) = 6 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate6, 
        case when day(bk.SP_BookDate) = 7 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate7, 
        case when day(bk.SP_BookDate) = 8 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate8,
        case when day(bk.SP_BookDate) = 9 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate9, 
        case when day(bk.SP_BookDate) = 10 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate10, 
        case when day(bk.SP_BookDate) = 11 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate11, 
        case when day(bk.SP_BookDate) = 12 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate12, 
        case when day(bk.SP_BookDate) = 13 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate13, 
        case when day(bk.SP_BookDate) = 14 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate14,
        case when day(bk.SP_BookDate) = 15 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate15, 
        case when day(bk.SP_BookDate) = 16 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate16, 
        case when day(bk.SP_BookDate) = 17 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate17, 
        case when day(bk.SP_BookDate) = 18 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate18, 
        case when day(bk.SP_BookDate) = 19 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate19, 
        case when day(bk.SP_BookDate) = 20 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate20, 
        case when day(bk.SP_BookDate) = 21 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate21, 
        case when day(bk.SP_BookDate) = 22 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate22, 
        case when day(bk.SP_BookDate) = 23 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate23, 
        case when day(bk.SP_BookDate) = 24 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate24, 
        case when day(bk.SP_BookDate) = 25 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate25, 
        case when day(bk.SP_BookDate) = 26 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate26, 
        case when day(bk.SP_BookDate) = 27 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate27, 
        case when day(bk.SP_BookDate) = 28 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate28, 
        case when day(bk.SP_BookDate) = 29 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate29, 
        case when day(bk.SP_BookDate) = 30 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate30, 
        case when day(bk.SP_BookDate) = 31 then 1.0*SUM(t.T_Duration)/bl.b_MaxBookDuration*100 else 0 end as pdate31, 
        1.0*bl.b_MaxBookDuration/60 [MaxBlock],
        bk.SP_BookDate as SpotDate 
         from vwBooking bk left join vwBlock bl on bk.S_SubBlockID = bl.SB_ID and bk.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                            inner join vwTape t on bk.BS_TapeID = t.T_ID
                            inner join vwContract c on bk.BS_ContractSectionID = c.CS_ID
	 where bk.SP_Status in (0, 1, 4) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11} 
        group by bk.SP_BookDate, 
            bl.B_StartTime, bl.B_EndTime, bl.BN_BroadcastTime, bl.B_Code, bl.b_MaxBookDuration
            ) TLPS
            ",
            Paramenterized("c.C_Code", "=", Contract),
            Paramenterized("c.CS_Code", "=", ContractSection),
            Paramenterized("bk.BS_Code", "=", BookSchedule),
            Paramenterized("t.T_Code", "=", Tape),
            Paramenterized("t.P_Code", "=", Product),
            Paramenterized("bl.B_StartTime", ">=", FromBlockTime),
            Paramenterized("bl.B_EndTime", "<=", ToBlockTime),
            Paramenterized("bk.SP_BookDate", ">=", FromDate),
            Paramenterized("bk.SP_BookDate", "<=", ToDate),
            GetCustomersPara(ChooseType.Block, "bl.B_Code"),
            GetCustomersPara(ChooseType.Customer, "c.Cus_Code"),
            CType);

            // Outer grouping. A date range that crosses months gives one row per block per year
            // and month, so a column such as date31 always refers to the day inside that row's own
            // month. Rows are sorted by year, month and then BN_BroadcastTime. MaxBlock must stay
            // in this GROUP BY because it is selected without an aggregate.
            string groupBy = @"
group by year( TLPS.SpotDate), month( TLPS.SpotDate), TLPS.Block, TLPS.BN_BroadcastTime, TLPS.[MaxBlock]
order by year( TLPS.SpotDate), month( TLPS.SpotDate), TLPS.BN_BroadcastTime";

            // Puts the pieces together as outer select, " from (", inner select (ending in ")
            // TLPS"), then group/order by. That makes the inner query a derived table named TLPS.
            string query = String.Concat(outerSelect, " from (", innerSelect, groupBy);

            // DBAccess.CreateInstance supplies the data-access object that runs the finished text.
            DBAccess dbAccess = DBAccess.CreateInstance();
            DataSet ds = new DataSet();
            // The DataSet returned to the caller is whatever ExecuteQuery assigns to its out
            // parameter.
            dbAccess.ExecuteQuery(query, out ds);
            return ds;
        }

        /// <summary>
        /// Returns, without running it, a summary query with one row per block, sub-block, booking
        /// date, ad type, advertiser, brand and program description. The row holds the spot count,
        /// the SB_MaxDuration limit, the used duration, the remaining duration and the used share
        /// as a fraction, not a percentage. Example: limit 300 and tapes of 30, 30 and 60 give 3
        /// spots, 120 used, 180 remaining and 0.4 for the ratio.
        /// </summary>
        public string ThoiLuongTongHop()
        {
            // The Program join keeps a program linked to the block only when its weekday flag
            // matches S_WeekDay (0 maps to Su, 1 to Mo, through 6 to Sa) and the booking date
            // falls between its StartTime and EndTime. As a LEFT JOIN it keeps bookings with no
            // matching program, with a null description. Every matching program row joins on its
            // own, so each one takes part in the grouping. The inner joins to Product and Tape
            // drop bookings whose tape has no matching row there. pd.BrandName is grouped even
            // though it is not selected, so different brands give separate rows.
            string sql =
                @"
                select 
                bl.BN_Name as [Block],
                bl.B_Code as [Mã Block],
                bl.SB_Name as [Khung chương trình],
                pg.Description as [Mô tả],
                year(b.SP_BookDate) AS [Năm], 
                month(b.SP_BookDate) AS [Tháng], 
                b.SP_BookDate AS [Ngày], 
                dbo.myWeekDay(b.SP_BookDate) AS [Thứ],
                dbo.myQuater(b.SP_BookDate) AS [Quý]
                ,COUNT(b.SP_ID) as [Số spot]
                ,bl.SB_MaxDuration as [Thời lượng tối đa]
                ,SUM(t.T_Duration) as [Thời lượng sử dụng]
                ,bl.SB_MaxDuration - SUM(t.T_Duration) as [Thời lượng còn lại]
                ,SUM(1.0*t.T_Duration)/bl.SB_MaxDuration as [Tỷ lệ Book]
                ,t.AT_Name as [Hình thức quảng cáo]
                ,pd.Advertiser
                --,pd.BrandName
                ,tp.[BrandName(BC)] as [BrandName(BC)]
                from vwBooking b left join vwBlock bl on b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                inner join vwTape t on b.BS_TapeID = t.T_ID
                inner join vwContract c on b.BS_ContractSectionID = c.CS_ID
                inner join Product pd on pd.ID = t.P_ID
                inner join Tape tp on t.T_ID = tp.ID
                left join Program pg on pg.BlockID = bl.B_ID and 
								((b.S_WeekDay = 1 and pg.Mo = 1) or 
								(b.S_WeekDay = 2 and pg.Tu = 1) or 
								(b.S_WeekDay = 3 and pg.We = 1) or 
								(b.S_WeekDay = 4 and pg.Th = 1) or 
								(b.S_WeekDay = 5 and pg.Fr = 1) or 
								(b.S_WeekDay = 6 and pg.Sa = 1) or 
								(b.S_WeekDay = 0 and pg.Su = 1)) and b.SP_BookDate between pg.StartTime and pg.EndTime
                where b.SP_Status in (0, 1, 4) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11}
                group by bl.BN_Name, bl.B_Code, bl.SB_Name, b.SP_BookDate,bl.SB_MaxDuration, t.AT_Name,pd.Advertiser ,pd.BrandName, tp.[BrandName(BC)], pg.Description
                ";
            // The argument order differs from the other two queries: the customer filter fills {0}
            // and every later filter shifts up by one. The WHERE clause joins all twelve with AND,
            // so the order does not change the result. There must still be twelve arguments,
            // because a placeholder index with no matching argument makes string.Format throw a
            // FormatException.
            return string.Format(sql,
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
            CType);
        }

        /// <summary>
        /// Getter that returns a detailed spot listing query, without running it. The text is
        /// rebuilt from the form's filter values on every read.
        /// </summary>
        public string ThoiLuong
        {
            get
            {
                // Rows are grouped down to tape, position, notes and actual broadcast time, and
                // T_Duration is one of the grouping columns. That is why
                // count(b.SP_ID)*t.T_Duration gives the used duration: 3 spots of a 30-length tape
                // give 90. SP_Position is grouped too, so the priority-spot column is either 0
                // (position 'A' or null) or the whole spot count of the row. A null CS_CType falls
                // to the ELSE label. AdType is LEFT JOINed, so tapes without a type stay in with a
                // null name. The inner join to ProductCategory drops tapes with no category.
                // bl.SB_Order is grouped only so the final ORDER BY can use it.
                string sql =
                        @"select
                            bl.BN_BroadcastTime as [T/g PS],
                            year(b.SP_BookDate) AS [Năm], 
                            month(b.SP_BookDate) AS [Tháng], 
                            b.SP_BookDate AS [Ngày], 
                            dbo.myWeekDay(b.SP_BookDate) AS [Thứ], 
                            dbo.myQuater(b.SP_BookDate) AS [Quý], 
                            c.Cus_Name as [Khách hàng], bl.SB_Name as [CUT],
                            bl.SB_MaxDuration as [T/L tối đa], 
                            t.T_Duration as [T/L băng], COUNT(*) as [Số spot], 
                            count(b.SP_ID)*t.T_Duration as [T/L sử dụng],
                            sum(case when b.SP_Position <> 'A' then 1 else 0 end) as[Spot ưu tiên], 
                            sum(b.SpotFree) as[Spot free], 
                            b.SP_Position as [Vị trí],
                            b.BS_Code as [Lịch book], t.T_Code as [Mã băng],
                            t.T_Name as [Tên băng],
                            t.P_Name as [Sản phẩm],
                            pc.Name as [Nhóm sản phẩm],
                            bl.B_Code as [Mã Block],
                            bl.BN_Name as [Tên Block],
                            pg.Name as [Chương trình],
                            pg.Code as [Mã chương trình],
                            pg.Description as [Mô tả],
                            b.SP_Note as [Ghi chú spot],
                            b.BS_Note as [Ghi chú book],
                            c.CS_Code as [Điều khoản],
                            b.SP_BroadcastTime as [Thực phát],
                            AdType.Name as [Loại QC],--add by jdoe //them loai QC
                            pd.Advertiser,
                            --pd.BrandName,
                            tp.[BrandName(BC)] as [BrandName(BC)],
                            case when c.CS_CType = 0 then N'ĐK Spot' else N'ĐK GRP' end as [Loại điều khoản],
                            t.T_Campaign [Campaign]
                        from vwBooking b left join vwBlock bl on b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                            inner join vwTape t on b.BS_TapeID = t.T_ID
                            left join AdType on t.T_AddTypeID= AdType.ID --add by jdoe //them loai QC
                            inner join vwContract c on b.BS_ContractSectionID = c.CS_ID
                            inner join Tape tp on t.T_ID = tp.ID
                            inner join Product pd on pd.ID = t.P_ID
                            --left join Program pg on pg.BlockID = bl.B_ID and pg.StartTime <= b.SP_BookDate and pg.EndTime >= b.SP_BookDate
                            --left join Program pg on pg.ID = b.S_ProgramID
                            left join Program pg on pg.BlockID = bl.B_ID and 
								((b.S_WeekDay = 1 and pg.Mo = 1) or 
								(b.S_WeekDay = 2 and pg.Tu = 1) or 
								(b.S_WeekDay = 3 and pg.We = 1) or 
								(b.S_WeekDay = 4 and pg.Th = 1) or 
								(b.S_WeekDay = 5 and pg.Fr = 1) or 
								(b.S_WeekDay = 6 and pg.Sa = 1) or 
								(b.S_WeekDay = 0 and pg.Su = 1)) and b.SP_BookDate between pg.StartTime and pg.EndTime
                            inner join ProductCategory pc on pc.ID = t.P_ProductCategoryID
                        where b.SP_Status in (0, 1, 4) AND {0} AND {1} AND {2} AND {3} and {4} and {5} and {6} and {7} and {8} and {9} and {10} and {11}
                        group by c.CS_Code, b.SP_BookDate, bl.BN_BroadcastTime, bl.B_Code, bl.BN_Name,
                            bl.SB_Name,bl.SB_Order , pg.Name, pg.Code, pc.Name,
                            bl.SB_MaxDuration, c.Cus_Name, b.BS_Code, t.T_Code,
                            t.T_Name, t.T_Duration, t.P_Name, b.SP_Position, b.BS_Note, b.SP_Note, c.CS_CType, T_Campaign,AdType.Name,pd.Advertiser ,pd.BrandName, tp.[BrandName(BC)], pg.Description,b.SP_BroadcastTime
                        order by b.SP_BookDate, bl.BN_BroadcastTime,bl.SB_Order
                        ";
                // Fills the twelve placeholders in the same order as GetBangTheoDoiTLPS: contract,
                // section, book schedule, tape, product, block time bounds, date bounds, then the
                // block and customer filters from GetCustomersPara, with CType last as {11}. Each
                // filled value sits between ANDs, so it has to be a complete boolean expression.
                return string.Format(sql,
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
                GetCustomersPara(ChooseType.Customer, "c.Cus_Code"),
                CType);
            }
        }
    }
}
