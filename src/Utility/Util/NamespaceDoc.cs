namespace TVAMS.Utility.Util
{
    /// <summary>
    /// Holds the namespace TVAMS.Utility.Util, which UCImportBookCtrl imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
