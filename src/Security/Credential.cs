/*
 * Holds a user name and password as plain, unchecked strings.
 */
namespace TVAMS.Security
{
    public class Credential
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
