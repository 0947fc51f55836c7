/*
 * Builds SQL text for the BlockGroup table and runs it through one shared DBAccess instance. Every
 * value placed into a statement first goes through EcsField, which picks a DBVar escaping type by
 * bracketed column name, so callers pass raw strings. Insert and UpdateByID take one string array
 * in column order (ID, Name, Code, PrintedName, Status, Description). The lookup and search
 * methods return rows as a jagged string array through an out parameter.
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
    public class BlockGroupDT
    {
        #region	"AddDeclare"
		private const string TABLE_NAME		= "[BlockGroup]";
		private const string ID		= "[ID]"; //Guid
		private const string NAME		= "[Name]"; //string
		private const string CODE		= "[Code]"; //string
		private const string PRINTEDNAME		= "[PrintedName]"; //string
		private const string STATUS		= "[Status]"; //Int16
		private const string DESCRIPTION		= "[Description]"; //string
        #endregion
        #region "Constructor"
        private static DBAccess _dBProvider = DBAccess.CreateInstance();
        #endregion

        #region "Methods"
        /// <summary>
        /// Matches the exact bracketed constant, such as "[Status]", and escapes the value for that
        /// column's type. Any other name gives null, which C# concatenation turns into empty text.
        /// </summary>
        public static string EcsField(string field, string value)
        {
            switch (field)
			{
				case ID:
					return DBVar.EscByVarType(value, DBVar.Type.DBGuid, DBVar.DBNull.NotAble);
				case NAME:
					return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
				case CODE:
					return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
				case PRINTEDNAME:
					return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
				case STATUS:
					return DBVar.EscByVarType(value, DBVar.Type.DBInt16, DBVar.DBNull.NotAble);
				case DESCRIPTION:
					return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
			}
            return null;
        }
        public static bool GetBlockGroupsByCol(BlockGroupColumns col, string value, out string[][] table)
        {
            string qrG = " SELECT " + " *" + " FROM " + TABLE_NAME;

			// With All, no WHERE clause is added and every row comes back. Otherwise the name from
			// GetEnumName is also the EcsField key, so it must equal a bracketed constant for the
			// value to be escaped.
			if (col != BlockGroupColumns.All)
			{
				string colName = DTUtil.GetEnumName(typeof(BlockGroupColumns), col);
                qrG = qrG + " WHERE " + colName + " = " + EcsField(colName, value);
			}
            return _dBProvider.DARetrieve(qrG, out table);
        }
        public static bool Insert(string[] data)
        {
			// data[0] to data[5] map to ID, Name, Code, PrintedName, Status and Description; an
			// array shorter than six throws IndexOutOfRangeException while the text is built.
			string qrP = " INSERT " + " INTO " + TABLE_NAME + "(" + 
				string.Format("{0}, {1}, {2}, {3}, {4}, {5}", ID, NAME, CODE, PRINTEDNAME, STATUS, DESCRIPTION) + 
				") VALUES (" + 
				string.Format("{0}, {1}, {2}, {3}, {4}, {5}", 
					EcsField(ID, data[0]), EcsField(NAME, data[1]), EcsField(CODE, data[2]), EcsField(PRINTEDNAME, data[3]), EcsField(STATUS, data[4]), EcsField(DESCRIPTION, data[5]))  + ")";
            return _dBProvider.DAQuery(qrP);
        }

        public static bool UpdateByID(String iD, string[] data)
        {
            // data[0] is skipped: the row is chosen by iD, and the other five entries follow the
            // Insert layout.
            string qrP = " UPDATE " + TABLE_NAME + 
                    " SET " + string.Format("[Name] = {0} , [Code] = {1} , [PrintedName] = {2} , [Status] = {3} , [Description] = {4}", 
							EcsField(NAME, data[1]) , EcsField(CODE, data[2]) , EcsField(PRINTEDNAME, data[3]) , EcsField(STATUS, data[4]) , EcsField(DESCRIPTION, data[5])) +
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
                        // Each filter becomes Name, then Code as the operator, then the escaped
                        // DefaultValue. For example, Name "Code", Code " = " and value "A1" give
                        // "Code = <escaped A1> AND ". EcsField gets Name wrapped in brackets to
                        // find the column type.
                        andCond += filters[i].Name + filters[i].Code + EcsField(string.Format("[{0}]", filters[i].Name), filters[i].DefaultValue);
                        andCond += " AND ";
                    }
                }
            }
            // Cutting four characters drops the trailing "AND " and leaves one space. Filters with
            // empty values add nothing, so an all-blank list returns the whole table.
            if (!string.IsNullOrEmpty(andCond))
                qry = qry + " WHERE " + andCond.Substring(0, (andCond.Length - 4));

            _dBProvider.DARetrieve(qry, out table);
        }
        public static bool Search(string txt, out string[][] table)
        {
            string qry = " SELECT " + " *" +
                         " FROM " + TABLE_NAME;

            // The % is appended before escaping, which gives a prefix match: "BG" finds rows whose
            // Name or Code starts with BG.
            txt = DBVar.EscByVarType(txt + '%', DBVar.Type.DBString);
            qry = qry +
                  " WHERE " + string.Format(" {0} like {1} ", NAME, txt) +
                  string.Format(" OR {0} like {1} ", CODE, txt);

            return _dBProvider.DARetrieve(qry, out table);
        }

        #endregion
    }
}
