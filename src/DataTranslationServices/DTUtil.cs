using System;

namespace DataTranslationServices
{
    public static class DTUtil
    {
        /// <summary>
        /// The column an enum member names, bracketed as the DT classes' field constants are:
        /// ContractTypeColumns.Code gives "[Code]".
        /// </summary>
        public static string GetEnumName(Type enumType, object value)
        {
            return "[" + Enum.GetName(enumType, value) + "]";
        }
    }
}
