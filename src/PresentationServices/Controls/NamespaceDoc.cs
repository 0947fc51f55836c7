namespace TVAMS.PresentationServices.Controls
{
    /// <summary>
    /// Holds the namespace TVAMS.PresentationServices.Controls, which UCImportBookCtrl imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
