/*
 * Holds five flags, for create, read, update, delete and reject, which only the public constructor
 * sets. The protected parameterless constructor leaves them all false for subclasses, and the
 * private setters allow changes only from inside the class.
 */
namespace TVAMS.Security
{
    /// <summary>
    /// The rights a user holds on a resource.
    /// </summary>
    public class Permission
    {
        protected Permission() { }

        public Permission(bool create, bool read, bool update, bool delete, bool reject)
        {
            CanCreate = create;
            CanRead = read;
            CanUpdate = update;
            CanDelete = delete;
            CanReject = reject;
        }

        public bool CanCreate { get; private set; }
        public bool CanRead { get; private set; }
        public bool CanUpdate { get; private set; }
        public bool CanDelete { get; private set; }
        public bool CanReject { get; private set; }
    }
}
