namespace TVAMS.Log
{
    /// <summary>
    /// Holds the namespace TVAMS.Log, which UCManageContractTypeCtrl imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
