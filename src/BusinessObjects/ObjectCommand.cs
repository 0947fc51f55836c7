namespace BusinessObjects
{
    /// <summary>
    /// What a business object did, as written to the audit trail.
    /// </summary>
    public enum ObjectCommand
    {
        Create,
        Update,
        Delete
    }
}
