namespace Encryption
{
    /// <summary>
    /// The data layer's name for the program's cipher (DBAccess imports this namespace).
    /// </summary>
    public static class Crypto
    {
        public static string ActionDecrypt(string cipherText)
        {
            return TVAMS.Encryption.Crypto.ActionDecrypt(cipherText);
        }
    }
}
