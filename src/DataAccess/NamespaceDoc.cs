namespace TVAMS.DataAccess
{
    /// <summary>
    /// Holds the namespace TVAMS.DataAccess, which UCManageContractTypeCtrl imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
