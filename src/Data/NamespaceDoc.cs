namespace TVAMS.Data
{
    /// <summary>
    /// Holds the namespace TVAMS.Data, which ReportFilterFrm.6 imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
