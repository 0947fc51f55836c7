/*
 * Builds the DataSets behind the broadcast schedule and advertising reports by composing SQL text
 * and running it through DBAccess. Each public method formats its filters into a query, creates
 * its own DBAccess instance and returns whatever ExecuteQuery fills. The two Paramenterized
 * overloads and GetBetweenDateStd produce WHERE fragments that turn into "(1 = 1)" or an empty
 * string when no filter value is given, so the surrounding query still parses. GetLichphatngay
 * first shows TVCTypesChoosenFrm and reads its Styles and NotApproved afterwards, then may number
 * rows into duration groups. GetTongketQC is the only method here that passes its values as query
 * parameters; the others embed them in the SQL text.
 */
using System;
using DataAccessServices;
using System.Data;
using TVAMS.UTIL;
using System.Collections.Generic;
using TVAMS.PresentationServices.Forms.OtherFrms;
using TVAMS.PresentationServices.ViewObjects;
using System.Windows.Forms;

namespace TVAMS.PresentationServices.Forms.Reports
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing is shared between calls apart from what
    /// TVCTypesChoosenFrm exposes.
    /// </summary>
    class PrintReports
    {               
        /// <summary>
        /// Returns the spots booked on one day, filtered by ad kind (a kind of -1 disables that
        /// filter) and by the ad styles picked in TVCTypesChoosenFrm. The dialog is displayed first
        /// and its Styles list is read right after Display returns, so whatever selection the form
        /// holds at that point drives both the SQL and the grouping pass below.
        /// </summary>
        public static DataSet GetLichphatngay(DateTime date, int kind)
        {
            TVCTypesChoosenFrm.Display(TVCDisplay.DailySchedule);
            IList<string> styles = TVCTypesChoosenFrm.Styles;
            // Joins the chosen styles into one OR group, e.g. Styles ["5", "8"] gives
            // "(AdType.style = 5 OR AdType.style = 8)"; the values go in unquoted, so each entry
            // is expected to be numeric text.
            string thucthi = "(";
            for (int k = 0; k < styles.Count; k++)
            {
                thucthi += string.Format("AdType.style = {0}",styles[k]);
                if (k+1 < styles.Count)
                {
                   thucthi += " OR ";
                }
                else
                {
                    // The closing parenthesis is added only after the last style, which is why the
                    // OR is skipped there.
                    thucthi += ")";
                }
            }
            string sApproved = "";

            // Selects the post-processing mode; only choice 2 changes the rows, 0, 1 and 3 leave
            // them as queried. The checks run in order and later ones overwrite earlier ones:
            // ["5", "8"] skips the first block (both tests fail) and ends as 2, ["5"] or ["8"]
            // gives 2, ["7"] gives 3, ["0", "5"] gives 1.
            int choice = 0;
            if (TVCTypesChoosenFrm.Styles.Count > 1)
            {
                if (TVCTypesChoosenFrm.Styles[0] != "5" 
                    || TVCTypesChoosenFrm.Styles[1] != "8" )
                {
                    choice = 1;
                }
            }
            if (TVCTypesChoosenFrm.Styles.Count == 1 && TVCTypesChoosenFrm.Styles[0] == "5")
            {
                choice = 2;
            }
            if (TVCTypesChoosenFrm.Styles.Count == 1 && TVCTypesChoosenFrm.Styles[0] == "8")
            {
                choice = 2;
            }
            if (TVCTypesChoosenFrm.Styles.Count == 2 && TVCTypesChoosenFrm.Styles[0] == "5" && TVCTypesChoosenFrm.Styles[1] == "8")
            {
                choice = 2;
            }
            if (TVCTypesChoosenFrm.Styles.Count == 1 && TVCTypesChoosenFrm.Styles[0] == "7")
            {
                choice = 3;
            }

            // When NotApproved is set, only tapes with status 4 are kept; otherwise sApproved
            // stays empty and adds nothing to the WHERE clause.
            if (TVCTypesChoosenFrm.NotApproved)
            {
                sApproved = " AND (t.Status = 4)";
            }
            // The date is matched with DATEDIFF in days, so any time part of either value is
            // ignored. The kind is passed twice so that -1 makes the kind test always true, styles
            // 1, 2 and 3 are always excluded, and spots must have status 0, 1 or 4. A spot joins a
            // block name only when its BookDate falls inside that name's StartDate to EndDate
            // range. The style columns keep a tape's duration only for their own style (0, 7, 4,
            // 5) and zero it otherwise; TapeDurationExcludeGAT zeroes style 4. The groups column
            // starts at 0 for the pass below. The trailing {5} argument lands only inside an SQL
            // comment.
            string sql = string.Format( @"SELECT  CONVERT(varchar(5), bn.StartTime, 14) + '-' + CONVERT(varchar(5), bn.EndTime, 14) AS [Time],
			sb.PrintedName as SubBlockName,
			bn.Name as [BlockName] 
			,sb.PrintedName,
            sb.Name AS [SubBlockCode],
			--, case when t.Name like N'GẠT%' then '0' else sp.Position end as [Position],
			t.Name AS TapeName, t.Code AS TapeCode, t.Duration AS TapeDuration, dp.Name as DayPeriodName,
            (CASE WHEN AdType.Style = 4 THEN 0 ELSE 1 END)*t.Duration AS TapeDurationExcludeGAT,
            (CASE WHEN AdType.Style = 0 THEN 1 ELSE 0 END)*t.Duration AS QuangCao,
            --(CASE WHEN AdType.Code LIKE N'%Trailer%' THEN 1 ELSE 0 END)*t.Duration AS Trailer,
            (CASE WHEN AdType.Style = 7 THEN 1 ELSE 0 END)*t.Duration AS Trailer,
            --(CASE WHEN AdType.Code LIKE N'%Gat%' THEN 1 ELSE 0 END)*t.Duration AS Gat,
            (CASE WHEN AdType.Style = 4 THEN 1 ELSE 0 END)*t.Duration AS Gat,
            --(CASE WHEN AdType.Code LIKE N'%TuGioiThieu%' THEN 1 ELSE 0 END)*t.Duration AS TuGioiThieu,
            (CASE WHEN AdType.Style = 5 THEN 1 ELSE 0 END)*t.Duration AS TuGioiThieu,
			--sp.Ord  AS ChannelName,
			--dp.StartTime,
            0 as groups,
			dbo.BookScheduler.Code as BookCode ,
			dp.StartTime As DayPeriodOrder, 
            --CASE WHEN AdType.Style = 4 THEN '0' else sp.Position end as [OrgPos],
            sp.Position as [OrgPos],
            dp.StartTime As DayPeriodOrder, 
            --CASE WHEN AdType.Style = 4 THEN '0' else '1' end as [OrgPos1],
            '1' as [OrgPos1],
			sp.Note as [Note],
			bn.Name as [BlockN],
			case when sb.[Order] = 10 or sb.[Order] = 0 or sb.[Order] = 9 then 0 else  sb.[Order] end as [OrdSubBlock],
            sp.Ord as [SpotOrd],
			sb.[Order] as BlockOrder,
			b.Code	as [BlockTime], sp.Position as SpotPosition, case when sp.Position <> 'A' then sp.Position else '0' end as SpotPosition1
	FROM    DaySession dp INNER JOIN 
			Block b ON dp.ID = b.DaySessionID INNER JOIN
            BlockNames bn on b.ID = bn.BlockID INNER JOIN 
			BlockGroup bg ON b.BlockGroupID = bg.ID INNER JOIN
			SubBlock sb ON  b.ID = sb.BlockID INNER JOIN
			Slot ON Slot.SubBlockID = sb.ID INNER JOIN
			Spot sp ON sp.SlotID = Slot.ID and sp.BookDate between bn.StartDate and bn.EndDate INNER JOIN
			dbo.BookScheduler ON BookScheduler.ID = sp.BookScheudlerID  INNER JOIN
			[Tape] t ON BookScheduler.TapeID = t.ID INNER JOIN
			Chanel c ON BookScheduler.ChanelID = c.ID INNER JOIN
			dbo.AdType ON t.AddTypeID = dbo.AdType.ID 			
    WHERE DATEDIFF(d, sp.BookDate, {0}) = 0
        AND sp.Status IN ( 0, 1, 4 ) AND (AdType.Kind = {1} OR {2} = -1) AND AdType.Style not in (1, 2, 3) AND {3} {4}

   -- WHERE AdType.kind = 1 AND
	--	sp.BookDate = {5}
	--	AND sb.Status = 2
	--	and sp.IsStatus in (0,1,4)
	--	and (t.isPopup = 0 or t.isPopup is null)
	ORDER BY    bn.StartTime, [Time], bn.Name, sb.[Order], sp.Ord
		",
                      string.Format("'{0}'", DateTimeUtil.StandardizeDateTime(date)), kind, kind, thucthi, sApproved, date.Day);
            // A fresh DBAccess is created per call and ExecuteQuery hands back the filled DataSet
            // through its out parameter, replacing the empty one created above.
            DBAccess db = DBAccess.CreateInstance();
            DataSet ds = new DataSet();
            db.ExecuteQuery(sql, out ds);
            // Running state for the grouping pass: the current Time value, the group number within
            // it and the seconds summed so far in that group.
            int groups = 0;
            int sum = 0;
            string time = "";
            // Splits each Time slot's rows into consecutive groups whose TapeDuration total stays
            // at or below 300. It relies on the ORDER BY keeping rows of one Time adjacent.
            // Example within one slot with durations 120, 150, 60: row one opens group 0 with 120,
            // row two makes 270 and stays in group 0, row three would make 330 so it opens group 1
            // with 60. A single tape over 300 still forms its own group.
            if (choice == 2)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // A new Time value restarts numbering at group 0 and seeds the sum with this
                    // row's duration.
                    if (time != ds.Tables[0].Rows[i]["Time"].ToString())
                    {
                        groups = 0;
                        time = ds.Tables[0].Rows[i]["Time"].ToString();
                        // A null TapeDuration gives empty text here, and int.Parse then throws.
                        sum = int.Parse(ds.Tables[0].Rows[i]["TapeDuration"].ToString());
                        ds.Tables[0].Rows[i]["groups"] = groups.ToString();
                    }
                    else if (sum + int.Parse(ds.Tables[0].Rows[i]["TapeDuration"].ToString()) > 300)
                    {
                        groups++;
                        sum = int.Parse(ds.Tables[0].Rows[i]["TapeDuration"].ToString());
                        ds.Tables[0].Rows[i]["groups"] = groups.ToString();
                    }
                    else
                    {
                        // Still within 300, so the row joins the current group and its duration is
                        // added.
                        sum += int.Parse(ds.Tables[0].Rows[i]["TapeDuration"].ToString());
                        ds.Tables[0].Rows[i]["groups"] = groups.ToString();
                    }
                }
            }
            // The groups column is filled only when choice is 2; for every other choice it keeps
            // the 0 from the query.
            return ds;
        }

        /// <summary>
        /// Lists spots with status 1 on the given date in sub-blocks with status 2. The date test
        /// uses Paramenterized, i.e. equality on sp.BookDate rather than the day-level DATEDIFF
        /// used by GetLichphatngay. BlockNames is a left join, so spots whose date has no matching
        /// block name still appear with null name and time columns. The Note column shows "Sau: "
        /// plus the code of the tape at the previous Ord in the same slot and date (among spots
        /// with status 0, 1 or 4), or an empty string if there is none.
        /// </summary>
        public static DataSet GetBoSungLichPhatSong(DateTime date)
        {
            string sql = string.Format( @"SELECT  sb.PrintedName,
			sp.BookDate as NgayPS,
			CONVERT(varchar(5), bn.StartTime, 14) + '-' + CONVERT(varchar(5), bn.EndTime, 14) AS SP_BroadcastTime,
			bn.Name as BlockName, 
			sp.Ord  AS ViTri,
            sp.Position as SP_Position, 
			t.Duration AS T_Duration,
			t.name as T_Name,
			t.Code AS T_Code,
			bs.Note as GhiChu,
            sp.BookDate as Date
            ,sp.BookDate as SP_BookDate
            ,case when dsch.Code is null then '' else 'Sau: ' + dsch.Code end as [Note]
            , sb.Name as [CUT]
            , sp.Ord as [SpotOrd],
            bs.ID--,at.Name
	FROM    DaySession dp INNER JOIN 
			Block b ON dp.ID = b.DaySessionID INNER JOIN
			BlockGroup bg ON b.BlockGroupID = bg.ID INNER JOIN
			SubBlock sb ON  b.ID = sb.BlockID INNER JOIN
			Slot ON Slot.SubBlockID = sb.ID INNER JOIN
			Spot sp ON sp.SlotID = Slot.ID INNER JOIN
			BookScheduler bs ON bs.ID = sp.BookScheudlerID  INNER JOIN
			[Tape] t ON bs.TapeID = t.ID
            left join BlockNames bn on bn.BlockID = b.ID and sp.BookDate between bn.StartDate and bn.EndDate
        left join 
            (select dtp.Code, dsp.BookDate, dsp.SlotID, dsp.Ord
            from Spot dsp inner join BookScheduler dbs on dsp.BookScheudlerID = dbs.ID
            inner join Tape dtp on dbs.TapeID = dtp.ID
            where dsp.Status in (0, 1, 4)) 
            dsch on sp.SlotID = dsch.SlotID and sp.Ord - 1 = dsch.Ord and sp.BookDate = dsch.BookDate
	WHERE sp.Status = 1 and {0} /* Spot huy */ AND sb.Status = 2 /* SubBlock có in lịch */ --AND sp.Date = @Day 
	ORDER BY bn.StartTime, sb.[Order], sb.PrintedName,sp.Ord",Paramenterized("sp.BookDate"," = ", date));
            // Same execution pattern as the other report methods: new DBAccess, query, return the
            // filled DataSet.
            DBAccess db = DBAccess.CreateInstance();
            DataSet ds = new DataSet();
            db.ExecuteQuery(sql, out ds);
            return ds;
        }

        /// <summary>
        /// Same shape as GetBoSungLichPhatSong but keeps spots with status 2, again with the
        /// previous-spot Note and the left-joined block names. The three X flags map sp.Status 1, 2
        /// and 3; because the WHERE keeps only status 2, isHuy is "X" on every row and the other
        /// two are blank.
        /// </summary>
        public static DataSet GetPhieuHuyLichPhatSong(DateTime date)
        {
            string query = string.Format(@"SELECT  sb.PrintedName,
			sp.BookDate as NgayPS,
			CONVERT(varchar(5), bn.StartTime, 14) + '-' + CONVERT(varchar(5), bn.EndTime, 14) AS thoigian,	
			bn.Name as TenChuongTrinh, 
            sp.BookDate as SP_BookDate,
			sb.[Order]  AS Cut,
			sb.Name  AS ViTri,
			sp.Position as VTUT,
			t.Duration AS TL,
			t.name as TenBang,
			t.Code AS MaBang,
			bs.Code as MaLich,
			bs.Note AS Ghichu,
            sp.Ord as [SpotOrd],
			case when sp.Status = 1 then 'X' else ' ' end as isbosung,
			case when sp.Status = 2 then 'X' else ' ' end as isHuy,
			case when sp.Status = 3 then 'X' else ' ' end as isDieuChinh,
            case when dsch.Code is null then '' else 'Sau: ' + dsch.Code end as [Note]
	FROM    DaySession dp INNER JOIN 
			Block b ON dp.ID = b.DaySessionID INNER JOIN
			BlockGroup bg ON b.BlockGroupID = bg.ID INNER JOIN
			SubBlock sb ON  b.ID = sb.BlockID INNER JOIN
			Slot ON Slot.SubBlockID = sb.ID INNER JOIN
			Spot sp ON sp.SlotID = Slot.ID INNER JOIN
			BookScheduler bs ON bs.ID = sp.BookScheudlerID  INNER JOIN
			[Tape] t ON bs.TapeID = t.ID
            left join BlockNames bn on bn.BlockID = b.ID and sp.BookDate between bn.StartDate and bn.EndDate
        left join 
            (select dtp.Code, dsp.BookDate, dsp.SlotID, dsp.Ord
            from Spot dsp inner join BookScheduler dbs on dsp.BookScheudlerID = dbs.ID
            inner join Tape dtp on dbs.TapeID = dtp.ID
            where dsp.Status in (0, 1, 4)) /*0, 1, 4*/
            dsch on sp.SlotID = dsch.SlotID and sp.Ord - 1 = dsch.Ord and sp.BookDate = dsch.BookDate
	WHERE sp.Status = 2 and {0} /* Spot huy */ AND sb.Status = 2 /* SubBlock có in lịch */ --AND sp.Date = @Day 
	ORDER BY bn.StartTime, thoigian, sb.[Order], sb.PrintedName,sp.Ord",Paramenterized("sp.BookDate"," = ", date));
            // Runs the cancelled-spot query with a new DBAccess and returns its DataSet.
            DBAccess db = DBAccess.CreateInstance();
            DataSet ds = new DataSet();
            db.ExecuteQuery(query, out ds);
            return ds;
        }

        /// <summary>
        /// Builds "field op value" with the value passed through ObjectModel.GetCodeFrom and then
        /// escaped by DBVar.EscByVarType as a string type. A null or empty value returns "(1 = 1)",
        /// so a caller can always AND the result into a WHERE clause and an empty filter simply
        /// matches everything.
        /// </summary>
        private static string Paramenterized(string field, string op, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "(1 = 1)";
            }

            return string.Format("{0} {1} {2}", field, op,
                            DBVar.EscByVarType(ViewObjects.ObjectModel.GetCodeFrom(value), DBVar.Type.DBString));
        }
        /// <summary>
        /// Date overload: dates earlier than DateTimeUtil.MinDate yield "(1 = 1)" and so apply no
        /// filter; other dates are standardized and wrapped in single quotes.
        /// </summary>
        private static string Paramenterized(string field, string op, DateTime value)
        {
            if (value < DateTimeUtil.MinDate)
            {
                return "(1 = 1)";
            }
            
            return string.Format("{0} {1} '{2}'", field, op, DateTimeUtil.StandardizeDateTime(value));
        }

        /// <summary>
        /// Returns a same-day DATEDIFF test on sp.BookDate that ends with " AND ", so the caller
        /// must append another condition after it. DateTime.MinValue returns an empty string,
        /// letting the next condition start the WHERE clause directly and leaving the date
        /// unfiltered.
        /// </summary>
        public static string GetBetweenDateStd(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                return "";
            }
            
            return "DATEDIFF(d, sp.BookDate, " + string.Format("'{0}'", DateTimeUtil.StandardizeDateTime(date)) + ") = 0" +" AND ";
        }
        
        /// <summary>
        /// Returns the day's schedule like GetLichphatngay but without the style dialog or
        /// grouping, adding an optional book code filter. An empty bookCode drops the book filter
        /// and DateTime.MinValue drops the date filter, so both together cover every date and book.
        /// </summary>
        public static DataSet GetLichphatngay2(DateTime date, int kind, string bookCode)
        {
            // choice is fixed at 1, so the switch always builds the single query below.
            int choice = 1;
            string query = "";

            switch (choice)
            {
                case 1:
                    // Tapes whose name starts with "GẠT" report Position "0"; all others report
                    // sp.Position. VNDay comes from dbo.myWeekDay on the book date, and kind is
                    // concatenated directly with the same -1 convention as GetLichphatngay.
                    query = @"SELECT  CONVERT(VARCHAR(5), bn.StartTime, 14) + '-'
        + CONVERT(VARCHAR(5), bn.EndTime, 14) AS [Time] ,
        sb.PrintedName AS SubBlockName ,
        bn.Name AS [BlockName] ,
        sb.PrintedName ,
        sb.Name AS [SubBlockCode],
        CASE WHEN t.Name LIKE N'GẠT%' THEN '0'
             ELSE sp.Position
        END AS [Position] ,
        t.Name AS TapeName ,
        t.Code AS TapeCode ,
        t.Duration AS TapeDuration ,
        dp.Name AS DayPeriodName ,
        sp.Ord AS SportOrd ,
        dp.StartTime ,
        sp.BookScheudlerID ,
        Bs.Code AS BookCode ,
        dp.StartTime AS DayPeriodOrder ,
        sp.Position AS [OrgPos] ,
        sp.Note AS [Note] ,
        bn.Name AS [BlockN] ,
        CASE WHEN sb.[Order] = 10
                  OR sb.[Order] = 0
                  OR sb.[Order] = 9 THEN 0
             ELSE sb.[Order]
        END AS [OrdSubBlock] ,
        sb.[Order] AS BlockOrder ,
        b.Code AS [BlockTime] ,
        sp.Position AS SpotPosition ,
        CASE WHEN sp.Position <> 'A' THEN sp.Position
             ELSE '0'
        END AS SpotPosition1,
        sp.BookDate as Date, 
        dbo.myWeekDay(sp.BookDate) as VNDay
       -- SELECT *
FROM    dbo.DaySession dp
        INNER JOIN dbo.Block b ON dp.ID = b.DaySessionID
        LEFT JOIN BlockNames bn on b.ID = bn.BlockID
        INNER JOIN BlockGroup bg ON b.BlockGroupID = bg.ID
        INNER JOIN SubBlock sb ON b.ID = sb.BlockID
        INNER JOIN Slot ON Slot.SubBlockID = sb.ID
        INNER JOIN Spot sp ON sp.SlotID = Slot.ID and sp.BookDate between bn.StartDate and bn.EndDate 
        INNER JOIN dbo.BookScheduler bs ON bs.ID = sp.BookScheudlerID
        INNER JOIN [Tape] t ON bs.TapeID = t.ID
        INNER JOIN AdType on t.AddTypeID = AdType.ID
        INNER JOIN Chanel c ON bs.ChanelID = c.ID
    WHERE " + GetBetweenDateStd(date) + @"
    sp.Status IN ( 0, 1, 4 ) AND (AdType.Kind = " + kind + " OR " + kind + @" = -1) AND " + Paramenterized("bs.Code", "=", bookCode) +
                @"
--WHERE   sp.Date = @Day
--        AND book.ChannelID = @ChannelID
--        AND sb.Status = 2
--        AND sp.IsStatus IN ( 0, 1, 4 )
--        AND ( t.isPopup = 0
--              OR t.isPopup IS NULL
--            )
--        AND ( t.Code NOT LIKE '%DID%'
--              AND t.Code NOT LIKE '%GXT%'
--            )
ORDER BY dp.StartTime ,
        bn.StartTime ,
        bn.Name ,
        sb.[Order] , sp.Ord,
        sp.Position, sp.BookDate, dbo.myWeekDay(sp.BookDate)";
                    break;
            }

            // A query is always set at this point because choice is 1; the DataSet from
            // ExecuteQuery is returned unchanged.
            DBAccess db = DBAccess.CreateInstance();
            DataSet ds = new DataSet();
            db.ExecuteQuery(query, out ds);
            return ds;
        }

        /// <summary>
        /// Totals spots per tape between from and to, both ends included by BETWEEN, counting only
        /// status 0, 1 or 4. Duration is the tape duration times the spot count, with a null
        /// duration counted as 0; e.g. a 30-second tape with 12 spots gives Duration 360 and
        /// SpotCount 12.
        /// </summary>
        public static DataSet GetTongketQC(DateTime from, DateTime to)
        {
            string query = @"SELECT  t.T_Code AS [TapeCode], 
			isnull(t.T_Duration,0)* Count(*) AS [Duration], 
			Count(*) AS [SpotCount], 
			SUM(b.SP_IsPriority) AS [PrioritySpot], 
			SUM(t.STD_Spot30Ratio) AS [Spot30RatioCount],
			t.T_Name AS [ProductName]
			--b.SpotPosition As [SpotPosition],
			--@FromDate As [Month]
	FROM    dbo.vwBooking b INNER JOIN
			dbo.vwTape t ON b.BS_TapeID = t.T_ID 
	WHERE  b.SP_BookDate BETWEEN @FromDate AND @ToDate and b.SP_Status in (0,1,4)
	GROUP BY t.T_Name, t.T_Code, t.T_Duration";
            DBAccess db = DBAccess.CreateInstance();
            DataSet ds = new DataSet();
            // The two dates go in as @FromDate and @ToDate through the parameter dictionary
            // instead of being written into the SQL text.
            db.ExecuteQuery(query, out ds, new Dictionary<string, object> { { "@FromDate", from }, { "@ToDate", to } });            
            return ds;
        }

        /// <summary>
        /// Returns booking rows from the views with no WHERE clause, so every booking is included,
        /// ordered by spot book date. NetAmount is gross times (100 - discount) / 100, e.g.
        /// 1,000,000 at 20 gives 800,000. SpotPosition shows "A!" when the position is "A" and
        /// SP_Policty is 64, otherwise the stored position. The GROUP BY has no aggregates, so it
        /// only merges rows identical in every grouped column.
        /// </summary>
        public static DataSet GetLichPhatSongThang()
        {
            string query = string.Format(@"SELECT  c.C_Code  ,
        c.Cus_Name ,
        ch.Name AS ChannelName , --ch.Name AS ChannelName, 
        t.T_Name ,
        t.T_Code ,
        t.T_Duration ,
        t.P_ID  --+ ProductName as 'ProductID'
        ,
        bk.BS_ID ,
        bk.BS_Code ,
        '[' + bl.SB_Name + ']' + bl.B_Name AS SubBlockName ,--bl.SubBlockName as SubBlockName, 
        bl.BN_BroadcastTime as BroadcastTime,
        bk.SP_IsPriority ,
        bk.SP_GrossAmount AS GrossAmount ,
        bk.SP_GrossPriorityAmount ,
        CASE WHEN bk.SP_Position = 'A'
                  AND bk.SP_Policty = 64 THEN 'A!'
             ELSE bk.SP_Position
        END AS SpotPosition ,
        bk.SP_GrossAmount * ( 100 - c.CS_Discount ) / 100 AS NetAmount ,
        bk.SP_GrossPriorityAmount AS NetPriority ,
        bl.SB_ID ,
        c.CS_Discount ,
        bk.SpotFree ,
        bk.PriorityFree ,
        bk.SP_BookDate , --bk.SpotDate
        --u.Name AS UserName ,
        bk.BS_ValidFrom AS BookDate ,
        bk.SP_Policty ,
        t.P_Name ,
        bl.B_Name AS BlockName ,
        bl.SB_Name AS SubBlockName1 --bl.SubBlockName as SubBlockName1
        ,
        c.Cus_Code ,
        bl.SB_Order AS BlockOrd ,
        CASE WHEN bk.SP_Position <> 'A' THEN 1
             ELSE 0
        END AS SpotPosition1 ,
        bk.BS_Note
FROM    dbo.vwBooking bk
        INNER JOIN dbo.vwBlock bl ON bk.S_SubBlockID = bl.SB_ID
        INNER JOIN dbo.vwTape t ON bk.BS_TapeID = t.T_ID
        INNER JOIN dbo.vwContract c ON bk.BS_ContractSectionID = c.CS_ID
        INNER JOIN dbo.Chanel ch ON bk.BS_ChanelID = ch.ID -- LEFT JOIN
			--dbo.User_Group u ON bk.CreatorID = u.UserID
GROUP BY c.C_Code ,
        c.Cus_Name ,
        t.P_Name ,
        t.T_Name ,
        t.T_Code ,
        t.T_Duration ,
        t.P_ID ,
        bk.BS_ID , --bk.BookID
        bk.BS_Code , --bk.BookCode
        bl.SB_Name ,
        ch.Name ,
        bl.BN_BroadcastTime ,
        bk.SP_IsPriority ,
        bk.SP_GrossAmount ,    --bk.GrossAmount
        bk.SP_GrossPriorityAmount ,  --bk.GrossPriority
        bk.SP_Position ,
        bk.SP_Amount * ( 100 - c.CS_Discount ) / 100 ,  --bk.GrossSpotValue
        --bk.GrossPriority ,								  --bk.GrossPriority					
        bl.SB_ID ,
        c.CS_Discount ,
        bk.SpotFree ,
        bk.PriorityFree ,
        bk.SP_BookDate , --bk.SpotDate
        --u.Name ,
        bk.BS_ValidFrom ,
        bk.SP_Policty ,
        t.T_Name ,
        bl.B_Name ,
        bk.BS_Code , --bk.CusCode
        c.Cus_Code ,
        bl.SB_Order ,
        bl.SB_PrintedName ,
        bk.BS_Note --bk.Description
ORDER BY bk.SP_BookDate
		--WHERE 	--( bk.isBroadcast = @isBroadcast ) AND
		--	(@customerCode = '' or bk.CusCode like '%' + @customerCode + '%') AND
		--	( c.ContractID = @contractID or @contractID < 1) AND
		--	bk.IsStatus	in (0,1,4) and
		--	(@sectionID <= 0 OR bk.SectionID = @sectionID) AND
		--	((@printWhat <> 0 OR bk.BookID = @bookID) or @BookID < 1) AND
		--	(@printWhat <> 1 OR month(bk.SpotDate) = month(@fromDate) AND year(bk.SpotDate) = year(@fromDate)) AND
		--	((@printWhat <> 2 OR t.ProductID = @productID) or @productID < 1) AND
		--	((@printWhat <> 3 OR t.TapeID = @tapeID) or @TapeID < 1) AND
		--	(@dateFilterOption <> 0x10 OR month(bk.SpotDate) = month(@fromDate) AND year(bk.SpotDate) = year(@fromDate) )AND
		--	(@dateFilterOption <> 0x20 OR month(bk.BookDate) = month(@fromDate) and year(@fromDate) = year(bk.BookDate))
			");
            // Executes the monthly list query with a new DBAccess and returns the result.
            DBAccess db = DBAccess.CreateInstance();
            DataSet ds = new DataSet();
            db.ExecuteQuery(query, out ds);
            return ds;
        }

        /// <summary>
        /// Like GetLichPhatSongThang but adds SpotCount, the number of view rows in each group.
        /// Because bk.S_ID is one of the grouping columns, counts are taken per S_ID value together
        /// with all the other listed columns. There is again no WHERE clause, and rows are ordered
        /// by sub-block name, then book date.
        /// </summary>
        public static DataSet GetLichPhatSongThang2()
        {
            string query = string.Format(@"SELECT  
COUNT(*) AS [SpotCount] ,
c.C_Code ,
        c.Cus_Name ,
        ch.Name AS ChannelName ,
        t.T_Name ,
        t.T_Code ,
        t.T_Duration ,
        t.P_ID ,
        bk.BS_ID ,
        bk.BS_Code ,
        '[' + bl.SB_Name + ']' + bl.B_Name AS SubBlockName ,
        bl.BN_BroadcastTime as BroadcastTime,
        bk.SP_IsPriority ,
        bk.SP_GrossAmount AS GrossAmount ,
        bk.SP_GrossPriorityAmount ,
        bk.SP_Position ,
        bk.SP_GrossAmount * ( 100 - c.CS_Discount ) / 100 AS NetAmount ,
        bk.SP_GrossPriorityAmount AS NetPriority ,
        bl.SB_ID ,
        c.CS_Discount ,
        bk.SpotFree ,
        bk.PriorityFree ,
        bk.SP_BookDate ,
        --u.Name AS UserName ,
        bk.BS_ValidFrom AS BookDate ,
        bk.SP_Policty ,
        bl.P_Name ,
        bl.B_Name AS BlockName ,
        bl.SB_Name AS SubBlockName1 ,
        c.Cus_Code ,
        bl.SB_Order AS BlockOrd ,
        CASE WHEN bk.SP_Position <> 'A' THEN 1
             ELSE 0
        END AS SpotPosition1 ,
        bk.S_ID
        --COUNT(*) AS [SpotCount]
FROM    dbo.vwBooking bk
        INNER JOIN dbo.vwBlock bl ON bk.S_SubBlockID = bl.SB_ID
        INNER JOIN dbo.vwTape t ON bk.BS_TapeID = t.T_ID
        INNER JOIN dbo.vwContract c ON bk.BS_ContractSectionID = c.CS_ID
        INNER JOIN dbo.Chanel ch ON bk.BS_ChanelID = ch.ID
        --LEFT JOIN dbo.Users u ON bk.CreatorID = u.UserID
	Group by c.C_Code, c.Cus_Name,  bl.P_Name , t.T_Name, t.T_Code, t.T_Duration, t.T_ID, t.P_ID,
		    bk.BS_ID, bk.BS_Code, bl.SB_Name ,ch.Name,
			bl.BN_BroadcastTime, bk.SP_IsPriority, bk.SP_GrossAmount , bk.SP_GrossPriorityAmount, 
			bk.SP_Position, bk.SP_GrossAmount * (100 - c.CS_Discount)/100 ,
			bk.SP_GrossPriorityAmount , bl.SB_ID, c.CS_Discount, bk.SpotFree, bk.PriorityFree,
			bk.SP_BookDate, bk.BS_ValidFrom , bk.SP_Policty,bl.P_Name,bk.S_ID,
			bl.B_Name, c.Cus_Code ,c.Cus_Name,bl.SB_Order,bl.B_PrintedName
ORDER BY bl.SB_Name ,
        bk.SP_BookDate
	
	--WHERE 	--( bk.isBroadcast = @isBroadcast ) AND					
	--		--( month(bk.SpotDate) = month(@fromDate) AND year(bk.SpotDate) = year(@fromDate) )		
	--		--AND 
	--		(@customerID = '' or bk.CusCode like '%' + @customerID + '%')
	--		and bk.Isstatus in (0,1,4)");
            // Executes the grouped query with a new DBAccess and returns the filled DataSet.
            DBAccess db = DBAccess.CreateInstance();
            DataSet ds = new DataSet();
            db.ExecuteQuery(query, out ds);
            return ds;
        }
    }
}
