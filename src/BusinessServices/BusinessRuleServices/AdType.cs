using System.Collections.Generic;
using DataAccessServices;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>Ad types (loại quảng cáo), by their Style.</summary>
    public static class AdType
    {
        /// <summary>
        /// Styles 1, 2 and 3 are the popup types: the daily order lists them apart, one style at a
        /// time, and leaves them out of the ordinary list.
        /// </summary>
        public static bool IsPopupType(int adStyle)
        {
            return adStyle >= 1 && adStyle <= 3;
        }

        /// <summary>The styles in use, each with the name of one of its ad types: rows (Style, Name).</summary>
        public static string[][] GetStyles()
        {
            string[][] rows;
            DBAccess.CreateInstance().DARetrieve("SELECT Style, MIN(Name) FROM AdType GROUP BY Style ORDER BY Style", out rows);
            return rows;
        }
    }
}
