/*
 * Turns one day's scheduled spot rows for a channel into DailySchedulerOrderModel view objects.
 * GetDailySchOrdsOfDate picks the popup or the normal query by ad style. It then fills columns 34
 * and 35 of every row with the number of priority and early-priority rows whose column 0 matches
 * that row's column 32, and hands the table to UnPackFromStringArray. UnPackFromStringArray reads
 * each row by fixed column index, formats the time columns as text and derives the priority
 * percentage. Both methods therefore rely on the same column layout, with at least 39 cells per
 * row.
 */
using System;
using System.Collections.Generic;

using DataTranslationServices;
using TVAMS.DataTranslationServices;
using TVAMS.DataTranslationServices.FormDTO;
using TVAMS.PresentationServices.ViewObjects;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.UTIL;

namespace TVAMS.BusinessServices.BusinessObjects
{
    class DailySchOrd
    {
        #region ### UnPackFromStringArray ###
        /// <summary>
        /// Chuyển <c>string[][]</c> thành danh sách các đối tượng ViewObjects
        /// </summary>
        public static IList<DailySchedulerOrderModel> UnPackFromStringArray(string[][] table)
        {
            // A null table yields an empty list, so callers can enumerate the result without a
            // null check.
            IList<DailySchedulerOrderModel> Models = new List<DailySchedulerOrderModel>();
            DailySchedulerOrderModel Model = null;
            if (table == null) return Models;
            for (int i = 0; i < table.Length; i++)
            {

                // One new model per row, filled by column position; a change in the row layout
                // must be matched here and in GetDailySchOrdsOfDate.
                Model = new DailySchedulerOrderModel();

                DateTime BeginTime = DBToVarConverter.ToDateTime(table[i][0]);
                DateTime EndTime = DBToVarConverter.ToDateTime(table[i][1]);

                // The custom format 0,0 pads each number to at least two digits, so a spot from
                // 7:05 to 7:30 becomes "07:05 - 07:30"; the date part is dropped.
                Model.Start_end_Time = string.Format("{0:0,0}:{1:0,0} - {2:0,0}:{3:0,0}",
                                        BeginTime.Hour, BeginTime.Minute,
                                        EndTime.Hour, EndTime.Minute);
                Model.ProductName = DBToVarConverter.ToString(table[i][2]);
                Model.Campaign = DBToVarConverter.ToString(table[i][3]);
                Model.AdStyle = DBToVarConverter.ToString(table[i][4]);
                Model.ProductCategory = DBToVarConverter.ToString(table[i][5]);
                Model.DaySession = DBToVarConverter.ToString(table[i][6]);
                Model.Block = DBToVarConverter.ToString(table[i][7]);
                Model.SubBlockCode = DBToVarConverter.ToString(table[i][8]);
                Model.ContractCode = DBToVarConverter.ToString(table[i][9]);
                Model.ContractSessionCode = DBToVarConverter.ToString(table[i][10]);
                Model.BookCode = DBToVarConverter.ToString(table[i][11]);
                Model.SpotID = DBToVarConverter.ToGuid(table[i][12]);
                Model.Pending = DBToVarConverter.ToBoolean(table[i][13]);
                Model.Pos = DBToVarConverter.ToAnsiStringFixedLength(table[i][14]);
                Model.IsBroadcasted = DBToVarConverter.ToBoolean(table[i][15]);
                Model.Description = DBToVarConverter.ToString(table[i][16]);

                DateTime Time = DBToVarConverter.ToDateTime(table[i][17]);
                // Same two-digit padding with seconds added, e.g. 9:04:05 becomes "09:04:05".
                Model.ScheduleTime = string.Format("{0:0,0}:{1:0,0}:{2:0,0}", Time.Hour, Time.Minute, Time.Second);
                DateTime BroadcastTime = DBToVarConverter.ToDateTime(table[i][18]);
                Model.BroadcastTime = string.Format("{0:0,0}:{1:0,0}:{2:0,0}",
                                                     BroadcastTime.Hour, BroadcastTime.Minute,
                                                     BroadcastTime.Second);
                Model.Duration = DBToVarConverter.ToInt32(table[i][19]);
                Model.Ord = DBToVarConverter.ToInt32(table[i][20]);
                Model.TapeCode = DBToVarConverter.ToString(table[i][21]);
                Model.BookNote = DBToVarConverter.ToString(table[i][22]);
                Model.PrintedName = DBToVarConverter.ToString(table[i][23]);

                Model.Amount = DBToVarConverter.ToDecimal(table[i][24]);
                Model.PriorityAmount = DBToVarConverter.ToDecimal(table[i][25]);
                Model.SlotID = DBToVarConverter.ToGuid(table[i][26]);
                Model.IntAdStyle = DBToVarConverter.ToInt32(table[i][27]);

                Model.TapeName = DBToVarConverter.ToString(table[i][28]);
                Model.Program = DBToVarConverter.ToString(table[i][29]);
                Model.Advertiser = DBToVarConverter.ToString(table[i][31]);
                Model.BookSchedulerID = DBToVarConverter.ToString(table[i][32]);

                Model.BrandName = DBToVarConverter.ToString(table[i][36]);
                // SpotCount comes from column 33 and is the divisor of the percentage computed
                // below.
                Model.SpotCount = DBToVarConverter.ToInt32(table[i][33]);
                Model.BrandName_BC = DBToVarConverter.ToString(table[i][37]);
                Model.TapeDescription = DBToVarConverter.ToString(table[i][38]);
                try
                {
                    // Columns 34 and 35 hold the counts written by GetDailySchOrdsOfDate.
                    Model.SpotUT = DBToVarConverter.ToInt32(table[i][34]);
                    Model.SpotUTF = DBToVarConverter.ToInt32(table[i][35]);
                    // Integer percentage of priority spots over SpotCount, truncated: SpotUT 2,
                    // SpotUTF 1 and SpotCount 6 give (3 * 100) / 6 = "50%", while 1 of 3 gives
                    // "33%". A SpotCount of 0 throws, and the empty catch then leaves the
                    // percentage unset while SpotUT and SpotUTF keep their values.
                    Model.Phantramspotuutien = Convert.ToString(((Model.SpotUT + Model.SpotUTF) * 100) / Model.SpotCount) + "%";
                }
                catch
                {
                }
                Models.Add(Model);
            }
            return Models;
        }
        #endregion

        /// <summary>
        /// Lấy danh sách DailySchOrders theo kênh và ngày
        /// </summary>
        public static IList<DailySchedulerOrderModel> GetDailySchOrdsOfDate(string chanel, DateTime date, int adStyle)
        {
            string[][] table = null;
            // Popup ad styles use a query that also takes the ad style; other styles fetch the
            // channel's whole schedule for the date, and adStyle plays no further part.
            if (AdType.IsPopupType(adStyle))
            {
                DataTranslationServices.DT.DailySchOrdDT.GetDailySchPopupType(chanel, date.ToString(), adStyle.ToString(), out table);
            }
            else
            {
                DataTranslationServices.DT.DailySchOrdDT.GetDailySch(chanel, date.ToString(), out table);
            }
            string[][] priorityRows;
            string[][] earlyPriorityRows;
            // Each returned row carries in column 0 the value that is compared with column 32 of
            // the schedule rows.
            DataTranslationServices.DT.BookSchedulerDT.getSpotUT(out priorityRows);
            DataTranslationServices.DT.BookSchedulerDT.getSpotUTF(out earlyPriorityRows);
            if (table != null)
            {
                for (int i = 0; i < table.Length; i++)
                {
                    int utCount = 0;
                    int utfCount = 0;
                    // Both counters are first written as "0", so a row with no matching priority
                    // rows still parses to 0 in UnPackFromStringArray.
                    table[i][34] = utCount.ToString();
                    table[i][35] = utfCount.ToString();
                    // Linear scan for each schedule row: every priority row whose column 0 equals
                    // this row's column 32 adds one, e.g. three matches leave "3" in column 34.
                    for (int k = 0; k < priorityRows.Length; k++)
                    {
                        if (table[i][32].ToString() == priorityRows[k][0].ToString())
                        {
                            utCount += 1;
                            table[i][34] = utCount.ToString();//số lượng sport ưu tiên phân bổ cho 1 booking.
                        }
                    }
                    for (int k = 0; k < earlyPriorityRows.Length; k++)
                    {
                        if (table[i][32].ToString() == earlyPriorityRows[k][0].ToString())
                        {
                            utfCount += 1;
                            table[i][35] = utfCount.ToString();//số lượng sport về trước ưu tiên phân bổ cho 1 booking.
                        }
                    }
                }
            }
            // A null table from the data layer is passed on as it is, and UnPackFromStringArray
            // turns it into an empty list.
            return UnPackFromStringArray(table);
        }
    }
}
