namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    /// <summary>
    /// Base of the data transfer objects handed between the layers.
    /// </summary>
    public class ObjectDTO
    {
    }
}
