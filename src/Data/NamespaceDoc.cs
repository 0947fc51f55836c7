namespace TVAMS.Data
{
    /// <summary>
    /// Holds the namespace TVAMS.Data, which ReportFilterFrm.RevenueQueriesAndListFilters imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
