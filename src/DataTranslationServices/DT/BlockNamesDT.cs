/*
 * Reads and writes the BlockNames table by composing SQL strings that a single static DBAccess
 * runs. EcsField maps each bracketed column to a DBVar type: BlockID is escaped as a Guid, and all
 * four date and time columns as DBDateTime. Every other method routes its values through EcsField.
 * Insert and UpdateByID share one eight-entry array layout, and the by-column lookup and the
 * filter search return rows in a jagged string array.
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
    public class BlockNamesDT
    {
        #region	"AddDeclare"
		private const string TABLE_NAME		= "[BlockNames]";
		private const string ID		= "[ID]"; //Guid
		private const string NAME		= "[Name]"; //string
		private const string DESCRIPTION		= "[Description]"; //string
		private const string BLOCKID		= "[BlockID]"; //Guid
		private const string STARTDATE		= "[StartDate]"; //DateTime
		private const string ENDDATE		= "[EndDate]"; //DateTime
		private const string STARTTIME		= "[StartTime]"; //DateTime
		private const string ENDTIME		= "[EndTime]"; //DateTime
        #endregion
        #region "Constructor"
        private static DBAccess _dBProvider = DBAccess.CreateInstance();
        #endregion

        #region "Methods"
        /// <summary>
        /// The switch keys include brackets, so callers must pass "[StartDate]", not "StartDate";
        /// unknown names fall through to null.
        /// </summary>
        public static string EcsField(string field, string value)
        {
            switch (field)
			{
				case ID:
					return DBVar.EscByVarType(value, DBVar.Type.DBGuid, DBVar.DBNull.NotAble);
				case NAME:
					return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
				case DESCRIPTION:
					return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
				case BLOCKID:
					return DBVar.EscByVarType(value, DBVar.Type.DBGuid, DBVar.DBNull.NotAble);
				case STARTDATE:
					return DBVar.EscByVarType(value, DBVar.Type.DBDateTime, DBVar.DBNull.NotAble);
				case ENDDATE:
					return DBVar.EscByVarType(value, DBVar.Type.DBDateTime, DBVar.DBNull.NotAble);
				case STARTTIME:
					return DBVar.EscByVarType(value, DBVar.Type.DBDateTime, DBVar.DBNull.NotAble);
				case ENDTIME:
					return DBVar.EscByVarType(value, DBVar.Type.DBDateTime, DBVar.DBNull.NotAble);
			}
            return null;
        }
        public static bool GetBlockNamessByCol(BlockNamesColumns col, string value, out string[][] table)
        {
            string qrG = " SELECT " + " *" + " FROM " + TABLE_NAME;

			// All skips the WHERE clause. Any other member is turned into a column name and
			// compared with the escaped value by equality.
			if (col != BlockNamesColumns.All)
			{
				string colName = DTUtil.GetEnumName(typeof(BlockNamesColumns), col);
                qrG = qrG + " WHERE " + colName + " = " + EcsField(colName, value);
			}
            return _dBProvider.DARetrieve(qrG, out table);
        }
        public static bool Insert(string[] data)
        {
            // Array layout: 0 ID, 1 Name, 2 Description, 3 BlockID, 4 StartDate, 5 EndDate, 6
            // StartTime, 7 EndTime. Fewer than eight entries throws before any SQL runs.
            string qrP = " INSERT " + " INTO " + TABLE_NAME + "(" + 
				string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}", ID, NAME, DESCRIPTION, BLOCKID, STARTDATE, ENDDATE, STARTTIME, ENDTIME) + 
				") VALUES (" + 
				string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}", 
					EcsField(ID, data[0]), EcsField(NAME, data[1]), EcsField(DESCRIPTION, data[2]), EcsField(BLOCKID, data[3]), EcsField(STARTDATE, data[4]), EcsField(ENDDATE, data[5]), EcsField(STARTTIME, data[6]), EcsField(ENDTIME, data[7]))  + ")";
            return _dBProvider.DAQuery(qrP);
        }

        public static bool UpdateByID(String iD, string[] data)
        {
            // Uses entries 1 to 7 of the Insert layout. Entry 0 is ignored because the key comes
            // from iD, so the ID column itself is never changed.
            string qrP = " UPDATE " + TABLE_NAME + 
                    " SET " + string.Format("[Name] = {0} , [Description] = {1} , [BlockID] = {2} , [StartDate] = {3} , [EndDate] = {4} , [StartTime] = {5} , [EndTime] = {6}", 
							EcsField(NAME, data[1]) , EcsField(DESCRIPTION, data[2]) , EcsField(BLOCKID, data[3]) , EcsField(STARTDATE, data[4]) , EcsField(ENDDATE, data[5]) , EcsField(STARTTIME, data[6]) , EcsField(ENDTIME, data[7])) +
							" WHERE " + ID + " = " + EcsField(ID, iD);
            return _dBProvider.DAQuery(qrP);
        }
        public static bool DeleteByID(String iD)
        {
            string qrD = " DELETE " +
                        " FROM " + TABLE_NAME +
                        " WHERE " + ID + " = " + EcsField(ID, iD);
            return _dBProvider.DAQuery(qrD);
        }
		/// <summary>
		/// Returns nothing itself; the only output is table, filled by DARetrieve.
		/// </summary>
		public static void Search(IList<SearchFilter> filters, out string[][] table)
        {
            string qry = " SELECT " + " *" +
                        " FROM " + TABLE_NAME;

            string andCond = "";
            if (filters.Count > 0)
            {
                for (int i = 0; i < filters.Count; i++)
                {
                    if  (!string.IsNullOrEmpty(filters[i].DefaultValue))
                    {
                        // A filter whose Name is not a BlockNames column gets a null escaped
                        // value, which concatenates as empty text after the operator.
                        andCond += filters[i].Name + filters[i].Code + EcsField(string.Format("[{0}]", filters[i].Name), filters[i].DefaultValue);
                        andCond += " AND ";
                    }
                }
            }
            // Each kept filter ends with " AND " (five characters), and cutting four removes "AND"
            // and its trailing space. For example, "a AND b AND " becomes "a AND b " before it is
            // appended after WHERE.
            if (!string.IsNullOrEmpty(andCond))
                qry = qry + " WHERE " + andCond.Substring(0, (andCond.Length - 4));

            _dBProvider.DARetrieve(qry, out table);
        }
        public static bool Search(string txt, out string[][] table)
        {
            table = null;
            return false;
        }
        #endregion
    }
}
