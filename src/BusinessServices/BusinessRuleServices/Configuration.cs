using System;
using TVAMS.DataTranslationServices;
using TVAMS.DataTranslationServices.DT;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>
    /// Settings kept as rows of the Configuration table (Code = key).
    /// </summary>
    public static class Configuration
    {
        /// <summary>The stored value of the key, or defaultValue when the key has no row.</summary>
        public static string GetValue(string key, string defaultValue)
        {
            string[][] table;
            if (ConfigurationDT.GetConfigurationsByCol(ConfigurationColumns.Code, key, out table))
                return table[0][3];
            return defaultValue;
        }

        /// <summary>Writes the key's row: an update when it exists, else an insert.</summary>
        public static bool Save(string key, string description, string value)
        {
            string[][] table;
            if (ConfigurationDT.GetConfigurationsByCol(ConfigurationColumns.Code, key, out table))
                return ConfigurationDT.UpdateByID(table[0][0], new string[] { table[0][0], key, description, value });
            return ConfigurationDT.Insert(new string[] { Guid.NewGuid().ToString(), key, description, value });
        }
    }
}
