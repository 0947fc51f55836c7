namespace BusinessObjects
{
    /// <summary>
    /// Base of the business objects that business rules check.
    /// </summary>
    public abstract class BusinessObject
    {
    }
}
