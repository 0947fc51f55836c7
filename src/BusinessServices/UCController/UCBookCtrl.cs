using System;
using System.Collections.Generic;
using System.Data;
using DataAccessServices;
using DataTranslationServices;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.Configurations;
using TVAMS.DataTranslationServices.DT;

namespace TVAMS.BusinessServices.UCController
{
    /// <summary>
    /// Books the spots of one booking schedule (its tape) into the CUTs: the slot of a CUT on a
    /// date, the rate card's price, the day's limits, and the booking row.
    /// </summary>
    public class UCBookCtrl
    {
        private readonly Guid _bookSchedulerID;
        private readonly DBAccess _db = DBAccess.CreateInstance();

        public UCBookCtrl(Guid bookSchedulerID)
        {
            _bookSchedulerID = bookSchedulerID;
        }

        private DataRow QueryRow(string sql, Dictionary<string, object> parameters)
        {
            DataSet ds;
            _db.ExecuteQuery(sql, out ds, parameters);
            return ds.Tables[0].Rows.Count == 0 ? null : ds.Tables[0].Rows[0];
        }

        /// <summary>The slot of the CUT valid on the date for its weekday, with its CUT and block.</summary>
        private DataRow GetSlot(string cut, DateTime date)
        {
            return QueryRow("SELECT s.ID, s.PriceID, s.PriorityPolicyID, sb.ID AS SubBlockID, sb.[Order] AS CutOrder, sb.MaxDuration," +
                " b.MaxBookDuration, b.StartTime FROM Slot s JOIN SubBlock sb ON sb.ID = s.SubBlockID JOIN Block b ON b.ID = sb.BlockID" +
                " WHERE sb.Name = @Cut AND s.WeekDay = @WeekDay AND @Date BETWEEN s.StartDate AND s.EndDate",
                new Dictionary<string, object> { { "@Cut", cut }, { "@WeekDay", (short)date.DayOfWeek }, { "@Date", date.Date } });
        }

        /// <summary>The schedule's tape: ID, Duration, AddTypeID.</summary>
        private DataRow GetTape()
        {
            return QueryRow("SELECT t.ID, t.Duration, t.AddTypeID FROM BookScheduler bs JOIN Tape t ON t.ID = bs.TapeID WHERE bs.ID = @ID",
                new Dictionary<string, object> { { "@ID", _bookSchedulerID } });
        }

        public bool ExistSlot(string cut, DateTime date)
        {
            return GetSlot(cut, date) != null;
        }

        /// <summary>
        /// The rate card's price (of that PriceDetail.PriceType) of a spot of the schedule's tape in
        /// the CUT's slot on the date, and the surcharge of the position under the slot's priority
        /// policy; blockID is the CUT's order in its block, blockDuration the block's maximum.
        /// False when the CUT has no slot that day.
        /// </summary>
        public bool GetPriceOfSpot(string cut, DateTime date, char pos, out decimal price, out decimal priorityPrice,
            int priceType, out int blockID, out decimal blockDuration)
        {
            price = priorityPrice = blockDuration = 0;
            blockID = 0;
            DataRow slot = GetSlot(cut, date), tape = GetTape();
            if (slot == null || tape == null)
                return false;
            blockID = DBToVarConverter.ToInt32(slot["CutOrder"]);
            blockDuration = DBToVarConverter.ToDecimal(slot["MaxBookDuration"]);
            DataRow row = QueryRow("SELECT p.Price, dbo.prioritysurcharge(@PolicyID, @Pos, p.Price) AS PriorityPrice" +
                " FROM (SELECT dbo.ratecardprice(@PriceID, @AdTypeID, @Duration, @PriceType) AS Price) p",
                new Dictionary<string, object>
                {
                    { "@PriceID", slot["PriceID"] }, { "@AdTypeID", tape["AddTypeID"] }, { "@Duration", tape["Duration"] },
                    { "@PriceType", priceType }, { "@PolicyID", slot["PriorityPolicyID"] }, { "@Pos", pos.ToString() }
                });
            price = DBToVarConverter.ToDecimal(row["Price"]);
            priorityPrice = pos == 'A' ? 0 : DBToVarConverter.ToDecimal(row["PriorityPrice"]);
            return true;
        }

        /// <summary>
        /// True, with the reason in msg, when one more spot of the tape on the date would pass the
        /// CUT's maximum duration, or the booking rules' most spots or longest total of a tape in a
        /// day.
        /// </summary>
        public bool IsOverBookTime(string cut, DateTime date, decimal price, decimal priorityPrice, ref string msg)
        {
            DataRow slot = GetSlot(cut, date), tape = GetTape();
            if (slot == null || tape == null)
                return false;
            int duration = DBToVarConverter.ToInt32(tape["Duration"]);
            DataRow booked = QueryRow("SELECT" +
                " (SELECT isnull(SUM(t.Duration), 0) FROM Spot sp JOIN Slot s ON s.ID = sp.SlotID JOIN BookScheduler bs ON bs.ID = sp.BookScheudlerID" +
                "  JOIN Tape t ON t.ID = bs.TapeID WHERE s.SubBlockID = @SubBlockID AND sp.BookDate = @Date AND sp.Status IN (0, 1, 4)) AS CutDuration," +
                " (SELECT COUNT(*) FROM Spot sp JOIN BookScheduler bs ON bs.ID = sp.BookScheudlerID" +
                "  WHERE bs.TapeID = @TapeID AND sp.BookDate = @Date AND sp.Status IN (0, 1, 4)) AS TapeSpots",
                new Dictionary<string, object> { { "@SubBlockID", slot["SubBlockID"] }, { "@Date", date.Date }, { "@TapeID", tape["ID"] } });
            int cutDuration = DBToVarConverter.ToInt32(booked["CutDuration"]), tapeSpots = DBToVarConverter.ToInt32(booked["TapeSpots"]);
            int maxDuration = DBToVarConverter.ToInt32(slot["MaxDuration"]);
            BookRules rules = BookRules.Settings;
            rules.Load();
            if (maxDuration > 0 && cutDuration + duration > maxDuration)
                msg = string.Format("CUT {0} ngày {1:dd/MM/yyyy} đã book {2} giây, thêm spot {3} giây sẽ vượt thời lượng tối đa {4} giây",
                    cut, date, cutDuration, duration, maxDuration);
            else if (rules.MaxSpotsOfATapeInADay > 0 && tapeSpots >= rules.MaxSpotsOfATapeInADay)
                msg = string.Format("Băng đã có {0} spot ngày {1:dd/MM/yyyy}, tối đa {2} spot trong 1 ngày", tapeSpots, date, rules.MaxSpotsOfATapeInADay);
            else if (rules.MaxTimeOfADay > 0 && (tapeSpots + 1) * duration > rules.MaxTimeOfADay)
                msg = string.Format("Tổng thời lượng của băng ngày {0:dd/MM/yyyy} sẽ vượt {1} giây", date, rules.MaxTimeOfADay);
            else
                return false;
            return true;
        }

        /// <summary>
        /// Books one spot of the schedule in the CUT's slot on the date at the position, after the
        /// spots already there, priced at price and priorityPrice (amount is their sum); its
        /// schedule time is the block's start on fixedDate. False when the CUT has no slot that day.
        /// </summary>
        public bool BookASpot(string cut, DateTime date, SpotPos pos, string cellText, ref decimal price, ref decimal priorityPrice,
            out decimal amount, int status, DateTime fixedDate)
        {
            amount = 0;
            DataRow slot = GetSlot(cut, date);
            if (slot == null)
                return false;
            DateTime start = DBToVarConverter.ToDateTime(slot["StartTime"]);
            bool booked = _db.DAQuery("INSERT INTO Spot (ID, SlotID, BookScheudlerID, BookDate, Status, Position, Ord, Note, ScheduleTime," +
                " Amount, PriorityAmount, GrossAmount, GrossPriorityAmount, IsPriority)" +
                " VALUES (@ID, @SlotID, @BookSchedulerID, @Date, @Status, @Position," +
                " (SELECT isnull(MAX(Ord), 0) + 1 FROM Spot WHERE SlotID = @SlotID AND BookDate = @Date), @Note, @ScheduleTime," +
                " @Price, @PriorityPrice, @Price, @PriorityPrice, @IsPriority)",
                new Dictionary<string, object>
                {
                    { "@ID", Guid.NewGuid() }, { "@SlotID", slot["ID"] }, { "@BookSchedulerID", _bookSchedulerID }, { "@Date", date.Date },
                    { "@Status", (short)status }, { "@Position", Spot.PostionToChar(pos).ToString() }, { "@Note", cellText },
                    { "@ScheduleTime", fixedDate.Date + start.TimeOfDay }, { "@Price", price }, { "@PriorityPrice", priorityPrice },
                    { "@IsPriority", pos == SpotPos.PosA ? 0 : 1 }
                });
            if (!booked)
                return false;
            BookSchedulerDT.AddSpot(_bookSchedulerID);
            amount = price + priorityPrice;
            return true;
        }
    }
}
