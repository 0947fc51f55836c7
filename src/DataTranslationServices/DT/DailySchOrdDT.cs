/*
 * Produces schedule reports of booked spots for one channel by running fixed SQL templates over
 * the booking, contract, tape and block views through a shared DBAccess. GetDailySch and
 * GetDailySchPopupType both delegate to GetDailySchedule, which differs only in how the tape style
 * is filtered, and return rows as a jagged string array. GetMonthSch runs a similar query over a
 * date range with fewer columns and returns a DataSet instead. Each template is filled with
 * string.Format after the channel, dates and style are escaped by DBVar.
 */
using System;
using System.Data;
using DataAccessServices;
using TVAMS.DataTranslationServices;
using TVAMS.PresentationServices.Forms;

namespace TVAMS.DataTranslationServices.DT
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to its assembly.
    /// </summary>
    class DailySchOrdDT
    {
        #region "AddDeclare"
        private const string TABLE_NAME = "[DaySession]";
        #endregion
        #region "Constructor"
        private static DBAccess _dBProvider = DBAccess.CreateInstance();
        #endregion

        #region "Methods"
        public static bool GetDailySch(string chanel, string date, out string[][] table)
        {
            // Passing null as style selects the default filter, which excludes styles 1, 2 and 3.
            return GetDailySchedule(chanel, date, out table, null);
        }
        public static bool GetDailySchPopupType(string chanel, string date, string style, out string[][] table)
        {
            // style is escaped as DBVar.Type.DBInt, so it must hold integer text; only rows whose
            // tape AT_Style equals it are kept.
            return GetDailySchedule(chanel, date, out table, style);
        }
        private static bool GetDailySchedule(string chanel, string date, out string[][] table, string style)
        {
            string strST;
            // strST becomes the right-hand part of "t.AT_Style {2}". For style "2" it is " = "
            // followed by the escaped 2; for null it is "not in (1, 2, 3)".
            if (style != null)
                strST = string.Format(" = {0}", DBVar.EscByVarType(style, DBVar.Type.DBInt));
            else strST = "not in (1, 2, 3)";
            // {0}, {1} and {2} are the channel code, book date and style condition, and any
            // literal brace added here must be doubled or string.Format throws FormatException.
            // Only blocks with B_Status 2 and spots with SP_Status 0, 1 or 4 are returned. A spot
            // joins its block only when its book date lies within BN_StartDate to BN_EndDate. The
            // Program left join keeps spots with no program, leaving pg.Name null, and pairs
            // S_WeekDay 0 with Su and 1 to 6 with Mo to Sa. [Time] keeps the first five characters
            // of CONVERT style 14, so a block from 07:30 to 07:45 shows as 07:30-07:45.
            string qrG = @"
                select bl.BN_StartTime, bl.BN_EndTime, pr.Name, t.T_Campaign, 
            t.AT_Name, pc.Name, ds.Code as [DaySession], bl.B_Code as [Block], bl.SB_Name as [SubBlock], c.C_Code as [Contract], 
	                c.CS_Code as [Section],
	                b.BS_Code as [Book], b.SP_ID as [SpotID], 
	                b.SP_Pending as [Pending], b.SP_Position as [Position], 
	                b.SP_IsBroadcast as [IsBroadcast], b.SP_Note as [SpotNote], b.SP_ScheduleTime as [ScheduleTime],
	                b.SP_BroadcastTime as [BroadcastTime], t.T_Duration as [Duration], b.SP_Ord as [SpotOrd], 
	                t.T_Code as [TapeCode], b.BS_Note as [BookNote], bl.BN_Name, 
                    b.SP_GrossAmount, b.SP_GrossPriorityAmount, b.S_ID,
                    t.AT_Style, t.T_Name, pg.Name, CONVERT(varchar(5), bl.BN_StartTime, 14) + '-' + CONVERT(varchar(5), bl.BN_EndTime, 14) AS [Time],
                    pr.Advertiser
                    , b.BS_ID as BookSchedulerID
                    , bs.SpotCount as SpotCount
                    ,(select COUNT(*) as SpotUuTien from JobCode  ) as SpotUuTien --mục địch tạo ra column
                    ,(select COUNT(*) as SpotUuTienFree from JobCode ) as SpotUuTienFree /*mục địch tạo ra column*/ 
                    ,pr.BrandName as BrandName 
                    ,tp.[BrandName(BC)] as [BrandName(BC)]
                      ,tp.Description as [TapeDescription]
                from vwBooking b inner join vwContract c 
                on b.BS_ContractSectionID = c.CS_ID inner join vwTape t on b.BS_TapeID = t.T_ID
                inner join vwBlock bl on b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                inner join DaySession ds on bl.B_DaySessionID = ds.ID
                inner join Chanel ch on b.BS_ChanelID = ch.ID
                inner join Product pr on t.P_ID = pr.ID 
                inner join ProductCategory pc on pr.ProductCategoryID = pc.ID
                inner join BookScheduler bs on b.BS_ID = bs.ID
                inner join Tape tp on t.T_ID = tp.ID
                left join Program pg on pg.BlockID = bl.b_ID and 
									((b.S_WeekDay = 1 and pg.Mo = 1) or 
									(b.S_WeekDay = 2 and pg.Tu = 1) or 
									(b.S_WeekDay = 3 and pg.We = 1) or 
									(b.S_WeekDay = 4 and pg.Th = 1) or 
									(b.S_WeekDay = 5 and pg.Fr = 1) or 
									(b.S_WeekDay = 6 and pg.Sa = 1) or 
									(b.S_WeekDay = 0 and pg.Su = 1)) and b.SP_BookDate between pg.StartTime and pg.EndTime
                where bl.B_Status = 2 and b.SP_Status in (0, 1, 4) and ch.Code = {0} and b.SP_BookDate = {1} and t.AT_Style {2}
                --where bl.B_Status = 2 and ch.Code = {0} and b.SP_BookDate = {1} and t.AT_Style = {2}
                order by bl.BN_StartTime, [Time], bl.BN_Name, bl.SB_Order, bl.SB_Name, b.SP_Ord";
            // The commented-out where line inside the template also holds the placeholders and
            // gets filled too, but as an SQL comment it has no effect.
            qrG = string.Format(qrG, DBVar.EscByVarType(chanel, DBVar.Type.DBString),
                DBVar.EscByVarType(date, DBVar.Type.DBDateTime), strST);

            // Rows arrive ordered by block start time, time range, block name, sub-block order and
            // name, then spot ordinal.
            return _dBProvider.DARetrieve(qrG, out table);
        }
        public static System.Data.DataSet GetMonthSch(string chanel, string StartDate, string EndDate)
        {
            // Unlike the daily template, this one filters b.SP_BookDate between {1} and {2} with
            // both ends inclusive, and excludes only styles 1 and 2. It also sorts by book date
            // first and does not join BookScheduler or Tape.
            string qrG = @"
                select /*bl.BN_StartTime, bl.BN_EndTime, pr.Name,*/ t.T_Campaign as Campaign, 
            t.AT_Name as [Loại QC], /*pc.Name, ds.Code as [DaySession], bl.B_Code as [Block],*/ bl.SB_Name as [AdCode], /*c.C_Code as [Contract], 
	                c.CS_Code as [Section],*/
                    b.SP_BookDate as [BookDate],pr.Name,
	                b.BS_Code as [Book], --b.SP_ID as [SpotID], 
	                b.SP_Pending as [Pending], b.SP_Position as [Position], 
	                b.SP_IsBroadcast as [IsBroadcast], b.SP_Note as [SpotNote], /*b.SP_ScheduleTime as [ScheduleTime],
	                b.SP_BroadcastTime as [BroadcastTime],*/ t.T_Duration as [Duration], b.SP_Ord as [SpotOrd], 
	                t.T_Code as [TapeCode], b.BS_Note as [BookNote]/*, bl.BN_Name, 
                    b.SP_GrossAmount, b.SP_GrossPriorityAmount, b.S_ID,
                    t.AT_Style, t.T_Name, pg.Name*/, CONVERT(varchar(5), bl.BN_StartTime, 14) + '-' + CONVERT(varchar(5), bl.BN_EndTime, 14) AS [Start Time]
                    ,pr.Name as [Chương trình]
                from vwBooking b inner join vwContract c 
                on b.BS_ContractSectionID = c.CS_ID inner join vwTape t on b.BS_TapeID = t.T_ID
                inner join vwBlock bl on b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate
                inner join DaySession ds on bl.B_DaySessionID = ds.ID
                inner join Chanel ch on b.BS_ChanelID = ch.ID
                inner join Product pr on t.P_ID = pr.ID inner join ProductCategory pc on pr.ProductCategoryID = pc.ID
                left join Program pg on pg.BlockID = bl.b_ID and 
									((b.S_WeekDay = 1 and pg.Mo = 1) or 
									(b.S_WeekDay = 2 and pg.Tu = 1) or 
									(b.S_WeekDay = 3 and pg.We = 1) or 
									(b.S_WeekDay = 4 and pg.Th = 1) or 
									(b.S_WeekDay = 5 and pg.Fr = 1) or 
									(b.S_WeekDay = 6 and pg.Sa = 1) or 
									(b.S_WeekDay = 0 and pg.Su = 1)) and b.SP_BookDate between pg.StartTime and pg.EndTime
                where bl.B_Status = 2 and b.SP_Status in (0, 1, 4) and ch.Code = {0} and b.SP_BookDate between {1} and {2}  AND t.AT_Style not in (1, 2) 
               
                order by  b.SP_BookDate, bl.BN_StartTime, bl.BN_Name, bl.SB_Order, bl.SB_Name, b.SP_Ord";





            // StartDate and EndDate are escaped as DBDateTime in that order, matching {1} and {2}.
            qrG = string.Format(qrG, DBVar.EscByVarType(chanel, DBVar.Type.DBString),
                DBVar.EscByVarType(StartDate, DBVar.Type.DBDateTime), DBVar.EscByVarType(EndDate, DBVar.Type.DBDateTime));
            System.Data.DataSet ds;
            _dBProvider.ExecuteQuery(qrG, out ds);
            return ds;
        }
        #endregion
    }
}
