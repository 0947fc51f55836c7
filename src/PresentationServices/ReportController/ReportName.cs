namespace TVAMS.PresentationServices.ReportController
{
    /// <summary>
    /// A report of the grid viewer: ID is its key (also the name of its saved layouts), Name its
    /// title, Query the SQL that made its rows.
    /// </summary>
    public class ReportName
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Query { get; set; }
    }
}
