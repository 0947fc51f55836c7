namespace TVAMS.ExceptionHandling
{
    /// <summary>
    /// Holds the namespace TVAMS.ExceptionHandling, which UCManageContractTypeCtrl imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
