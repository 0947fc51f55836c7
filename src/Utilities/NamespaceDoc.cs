namespace TVAMS.Utilities
{
    /// <summary>
    /// Holds the namespace TVAMS.Utilities, which ReportFilterFrm.6 imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
