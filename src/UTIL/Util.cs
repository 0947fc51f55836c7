namespace TVAMS.UTIL
{
    public static class Util
    {
        /// <summary>A code as it is stored: trimmed and upper-cased; null gives "".</summary>
        public static string StandardString(string text)
        {
            return text == null ? "" : text.Trim().ToUpperInvariant();
        }
    }
}
