namespace TVAMS.Utilities
{
    /// <summary>
    /// Holds the namespace TVAMS.Utilities, which ReportFilterFrm.RevenueQueriesAndListFilters imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
