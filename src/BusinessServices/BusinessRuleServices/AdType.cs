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
    }
}
