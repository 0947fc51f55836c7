namespace TVAMS.PresentationServices.Forms
{
    /// <summary>
    /// One condition of a search: the column (Name, without brackets), the operator (Code, such
    /// as "=" or "LIKE") and the value (DefaultValue); an empty value leaves it out.
    /// </summary>
    public class SearchFilter
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public string DefaultValue { get; set; }
    }
}
