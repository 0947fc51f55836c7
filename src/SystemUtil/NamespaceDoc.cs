namespace TVAMS.SystemUtil
{
    /// <summary>
    /// Holds the namespace TVAMS.SystemUtil, which UCImportBookCtrl imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
