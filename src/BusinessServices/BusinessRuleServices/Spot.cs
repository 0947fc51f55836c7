using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataAccessServices;
using DataTranslationServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>Booked spots.</summary>
    public static class Spot
    {
        /// <summary>
        /// The spots booked into the slot, ordered by date.
        /// </summary>
        public static IList<SpotDTO> GetSpotBySlot(Guid slotID)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(
                "SELECT ID, SlotID, BookScheudlerID, BookDate FROM Spot WHERE SlotID = @SlotID ORDER BY BookDate",
                out ds, new Dictionary<string, object> { { "@SlotID", slotID } });
            return ds.Tables[0].Rows.Cast<DataRow>()
                .Select(row => new SpotDTO
                {
                    ID = (Guid)row["ID"],
                    SlotID = (Guid)row["SlotID"],
                    BookScheudlerID = (Guid)row["BookScheudlerID"],
                    BookDate = DBToVarConverter.ToDateTime(row["BookDate"])
                })
                .ToList();
        }

        /// <summary>
        /// The letter of a position: PosA gives 'A', PosB 'B' …; None gives ' '.
        /// </summary>
        public static char PostionToChar(SpotPos pos)
        {
            return pos == SpotPos.None ? ' ' : (char)('A' + (pos - SpotPos.PosA));
        }

        /// <summary>
        /// Writes the spot's slot and book date; false when there is no such spot. The slot
        /// controller passes false for the flag, which nothing here reads.
        /// </summary>
        public static bool UpdateByID(Guid id, SpotDTO spot, bool flag)
        {
            return DBAccess.CreateInstance().DAQuery("UPDATE Spot SET SlotID = @SlotID, BookDate = @BookDate WHERE ID = @ID",
                new Dictionary<string, object> { { "@ID", id }, { "@SlotID", spot.SlotID }, { "@BookDate", spot.BookDate } });
        }
    }
}
