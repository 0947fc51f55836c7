namespace TVAMS.DataTranslationServices.FormDTO
{
    /// <summary>
    /// Holds the namespace TVAMS.DataTranslationServices.FormDTO, which DailySchOrd imports; nothing else is in it yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
