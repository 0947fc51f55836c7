namespace TVAMS.BusinessLogicalServices.Presenters
{
    /// <summary>
    /// Holds the namespace TVAMS.BusinessLogicalServices.Presenters, which ReportFilterFrm.DurationQueries imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
