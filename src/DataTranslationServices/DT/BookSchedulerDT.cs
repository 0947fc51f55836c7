using System;
using System.Collections.Generic;
using DataAccessServices;

namespace TVAMS.DataTranslationServices.DT
{
    /// <summary>
    /// Data access for the [BookScheduler] table (booking schedules) and the priority spots booked
    /// on them. Rows: ID, Code, Name, Note, ChanelID, TapeID, ContractSectionID, ContractID,
    /// RegisterDate, ValidFrom, ValidTo, Status, SpotCount, UserID.
    /// </summary>
    public static class BookSchedulerDT
    {
        private const string COLUMNS = "ID, Code, Name, Note, ChanelID, TapeID, ContractSectionID, ContractID, RegisterDate, ValidFrom, ValidTo, Status, SpotCount, UserID";
        private static DBAccess _dBProvider = DBAccess.CreateInstance();

        public static bool GetBookSchedulerByCode(string code, out string[][] table)
        {
            return _dBProvider.DARetrieve("SELECT " + COLUMNS + " FROM BookScheduler WHERE Code = @Code", out table,
                new Dictionary<string, object> { { "@Code", code } });
        }

        /// <summary>values: one per column, in the order of the row.</summary>
        public static bool Insert(object[] values)
        {
            string[] columns = COLUMNS.Split(new[] { ", " }, StringSplitOptions.None);
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            for (int i = 0; i < columns.Length; i++)
                parameters.Add("@" + columns[i], values[i]);
            return _dBProvider.DAQuery("INSERT INTO BookScheduler (" + COLUMNS + ") VALUES (@" + string.Join(", @", columns) + ")", parameters);
        }

        /// <summary>One more spot booked on the schedule.</summary>
        public static bool AddSpot(Guid id)
        {
            return _dBProvider.DAQuery("UPDATE BookScheduler SET SpotCount = isnull(SpotCount, 0) + 1 WHERE ID = @ID",
                new Dictionary<string, object> { { "@ID", id } });
        }

        /// <summary>One row per booked priority spot (a position other than A) that is paid: column 0 the schedule's ID.</summary>
        public static bool getSpotUT(out string[][] table)
        {
            return _dBProvider.DARetrieve("SELECT BookScheudlerID FROM Spot WHERE Position <> 'A' AND Status IN (0, 1, 4) AND isnull(PriorityFree, 0) = 0", out table);
        }

        /// <summary>One row per booked priority spot given free: column 0 the schedule's ID.</summary>
        public static bool getSpotUTF(out string[][] table)
        {
            return _dBProvider.DARetrieve("SELECT BookScheudlerID FROM Spot WHERE Position <> 'A' AND Status IN (0, 1, 4) AND isnull(PriorityFree, 0) = 1", out table);
        }
    }
}
