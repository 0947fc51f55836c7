using DataAccessServices;

namespace TVAMS.Configurations
{
    public static class DatabaseConfiguration
    {
        /// <summary>
        /// Reads the database entry of the config file (Global.Config); throws when it holds no
        /// connection string.
        /// </summary>
        public static void LoadConfig()
        {
            DBAccess.LoadConfigInfoDB();
        }
    }
}
