/*
 * Maps the Configuration table, a Guid ID plus Code, Description and Value, to SQL statements run
 * through one static DBAccess. EcsField escapes each value by column type, and the lookup, insert,
 * update, delete and filter-search methods all build their text around it.
 */
using System;
using DataAccessServices;
using DataTranslationServices;
using TVAMS.DataTranslationServices;
using TVAMS.PresentationServices.Forms;
using System.Collections;
using System.Collections.Generic;

namespace TVAMS.DataTranslationServices.DT
{
    public class ConfigurationDT
    {
        #region	"AddDeclare"
		private const string TABLE_NAME		= "[Configuration]";
		private const string ID		= "[ID]"; //Guid
		private const string CODE		= "[Code]"; //string
		private const string DESCRIPTION		= "[Description]"; //string
		private const string VALUE		= "[Value]"; //string
        #endregion
        #region "Constructor"
        private static DBAccess _dBProvider = DBAccess.CreateInstance();
        #endregion

        #region "Methods"
        /// <summary>
        /// ID is escaped as a Guid and Code, Description and Value as strings, all with
        /// DBVar.DBNull.NotAble; any other name gives null.
        /// </summary>
        public static string EcsField(string field, string value)
        {
            switch (field)
			{
				case ID:
					return DBVar.EscByVarType(value, DBVar.Type.DBGuid, DBVar.DBNull.NotAble);
				case CODE:
					return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
				case DESCRIPTION:
					return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
				case VALUE:
					return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
			}
            return null;
        }
        public static bool GetConfigurationsByCol(ConfigurationColumns col, string value, out string[][] table)
        {
            string qrG = " SELECT " + " *" + " FROM " + TABLE_NAME;

			// Without All, the row filter is a single equality on the column named by the enum
			// member.
			if (col != ConfigurationColumns.All)
			{
				string colName = DTUtil.GetEnumName(typeof(ConfigurationColumns), col);
                qrG = qrG + " WHERE " + colName + " = " + EcsField(colName, value);
			}
            return _dBProvider.DARetrieve(qrG, out table);
        }
        public static bool Insert(string[] data)
        {
            // data[0] through data[3] hold ID, Code, Description and Value; UpdateByID reuses the
            // same array shape.
            string qrP = " INSERT " + " INTO " + TABLE_NAME + "(" + 
				string.Format("{0}, {1}, {2}, {3}", ID, CODE, DESCRIPTION, VALUE) + 
				") VALUES (" + 
				string.Format("{0}, {1}, {2}, {3}", 
					EcsField(ID, data[0]), EcsField(CODE, data[1]), EcsField(DESCRIPTION, data[2]), EcsField(VALUE, data[3]))  + ")";
            return _dBProvider.DAQuery(qrP);
        }

        public static bool UpdateByID(String iD, string[] data)
        {
            // Only Code, Description and Value are rewritten, from data[1] to data[3]. The target
            // row is selected by iD, so data[0] is not read.
            string qrP = " UPDATE " + TABLE_NAME + 
                    " SET " + string.Format("[Code] = {0} , [Description] = {1} , [Value] = {2}", 
							EcsField(CODE, data[1]) , EcsField(DESCRIPTION, data[2]) , EcsField(VALUE, data[3])) +
							" WHERE " + ID + " = " + EcsField(ID, iD);
            return _dBProvider.DAQuery(qrP);
        }
        public static bool DeleteByID(String iD)
        {
            // Deletes rows whose ID equals iD; the return value is DAQuery's own result.
            string qrD = " DELETE " +
                        " FROM " + TABLE_NAME +
                        " WHERE " + ID + " = " + EcsField(ID, iD);
            return _dBProvider.DAQuery(qrD);
        }
		public static void Search(IList<SearchFilter> filters, out string[][] table)
        {
            string qry = " SELECT " + " *" +
                        " FROM " + TABLE_NAME;

            string andCond = "";
            // Filters with a null or empty DefaultValue are skipped, so an empty list or all-blank
            // filters leave the query without a WHERE clause.
            if (filters.Count > 0)
            {
                for (int i = 0; i < filters.Count; i++)
                {
                    if  (!string.IsNullOrEmpty(filters[i].DefaultValue))
                    {
                        andCond += filters[i].Name + filters[i].Code + EcsField(string.Format("[{0}]", filters[i].Name), filters[i].DefaultValue);
                        andCond += " AND ";
                    }
                }
            }
            // The last filter's trailing "AND " is cut off here, leaving a trailing space that SQL
            // ignores.
            if (!string.IsNullOrEmpty(andCond))
                qry = qry + " WHERE " + andCond.Substring(0, (andCond.Length - 4));

            _dBProvider.DARetrieve(qry, out table);
        }
        #endregion
    }
}
