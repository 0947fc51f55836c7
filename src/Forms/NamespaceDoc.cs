namespace Forms
{
    /// <summary>
    /// Holds the namespace Forms, which ReportFilterFrm.BlockAndContractQueries imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
