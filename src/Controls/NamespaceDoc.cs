namespace Controls
{
    /// <summary>
    /// Holds the namespace Controls, which ReportFilterFrm.BlockAndContractQueries imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
