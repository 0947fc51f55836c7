namespace TVAMS.Defs
{
    /// <summary>
    /// Holds the namespace TVAMS.Defs, which ReportFilterFrm.ViewAndPrint imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
