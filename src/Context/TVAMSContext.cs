/*
 * Holds the signed-in user for the whole process and gives its name and the local clock's date and
 * time.
 */
using System;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.Context
{
    /// <summary>
    /// Session state: the user signed in to this process.
    /// </summary>
    public static class TVAMSContext
    {
        public static AppUserDTO User { get; set; }

        public static string GetCurrentUsername()
        {
            // Gives null instead of throwing while no user has been set.
            return User == null ? null : User.UserName;
        }

        public static DateTime GetToday()
        {
            // Local date with the time part at midnight.
            return DateTime.Today;
        }

        public static DateTime GetNow()
        {
            return DateTime.Now;
        }
    }
}
