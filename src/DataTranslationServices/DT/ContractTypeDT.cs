/*
 * Turns ContractType records into SQL for a shared static DBAccess. It covers keyed lookup,
 * insert, update by ID, delete by ID, filtered search and a prefix search on Name or Code. All
 * values pass through EcsField, which escapes them by the column's type, and ContractSectionID is
 * escaped as a Guid like the key. Callers supply rows as string arrays ordered ID, Code, Name,
 * ContractSectionID, Description, and read results as a jagged string array.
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
    public class ContractTypeDT
    {
        #region	"AddDeclare"
		private const string TABLE_NAME		= "[ContractType]";
		private const string ID		= "[ID]"; //Guid
		private const string CODE		= "[Code]"; //string
		private const string NAME		= "[Name]"; //string
		private const string CONTRACTSECTIONID		= "[ContractSectionID]"; //Guid
		private const string DESCRIPTION		= "[Description]"; //string
        #endregion
        #region "Constructor"
        private static DBAccess _dBProvider = DBAccess.CreateInstance();
        #endregion

        #region "Methods"
        /// <summary>
        /// Description is the only column passed DBVar.DBNull.Able; every other column here uses
        /// NotAble.
        /// </summary>
        public static string EcsField(string field, string value)
        {
            switch (field)
			{
				case ID:
					return DBVar.EscByVarType(value, DBVar.Type.DBGuid, DBVar.DBNull.NotAble);
				case CODE:
					return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
				case NAME:
					return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
				case CONTRACTSECTIONID:
					return DBVar.EscByVarType(value, DBVar.Type.DBGuid, DBVar.DBNull.NotAble);
				case DESCRIPTION:
					return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.Able);
			}
            return null;
        }
        public static bool GetContractTypesByCol(ContractTypeColumns col, string value, out string[][] table)
        {
            string qrG = " SELECT " + " *" + " FROM " + TABLE_NAME;

			// The column name from DTUtil.GetEnumName doubles as the EcsField key, so it must
			// match a bracketed constant to be escaped.
			if (col != ContractTypeColumns.All)
			{
				string colName = DTUtil.GetEnumName(typeof(ContractTypeColumns), col);
                qrG = qrG + " WHERE " + colName + " = " + EcsField(colName, value);
			}
            return _dBProvider.DARetrieve(qrG, out table);
        }
        public static bool Insert(string[] data)
        {
			// Five entries are read, data[0] to data[4]; a shorter array throws
			// IndexOutOfRangeException.
			string qrP = " INSERT " + " INTO " + TABLE_NAME + "(" + 
				string.Format("{0}, {1}, {2}, {3}, {4}", ID, CODE, NAME, CONTRACTSECTIONID, DESCRIPTION) + 
				") VALUES (" + 
				string.Format("{0}, {1}, {2}, {3}, {4}", 
					EcsField(ID, data[0]), EcsField(CODE, data[1]), EcsField(NAME, data[2]), EcsField(CONTRACTSECTIONID, data[3]), EcsField(DESCRIPTION, data[4]))  + ")";
            return _dBProvider.DAQuery(qrP);
        }

        public static bool UpdateByID(String iD, string[] data)
        {
            // data[0] is not read; the row is located by iD, and only the four non-key columns are
            // set.
            string qrP = " UPDATE " + TABLE_NAME + 
                    " SET " + string.Format("[Code] = {0} , [Name] = {1} , [ContractSectionID] = {2} , [Description] = {3}", 
							EcsField(CODE, data[1]) , EcsField(NAME, data[2]) , EcsField(CONTRACTSECTIONID, data[3]) , EcsField(DESCRIPTION, data[4])) +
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
            // Conditions are joined with AND in list order, so a row must satisfy every filter
            // that has a value.
            if (filters.Count > 0)
            {
                for (int i = 0; i < filters.Count; i++)
                {
                    if  (!string.IsNullOrEmpty(filters[i].DefaultValue))
                    {
                        // Name goes into the SQL as given and is also wrapped in brackets to pick
                        // the EcsField type. Code supplies the comparison text between Name and
                        // the value.
                        andCond += filters[i].Name + filters[i].Code + EcsField(string.Format("[{0}]", filters[i].Name), filters[i].DefaultValue);
                        andCond += " AND ";
                    }
                }
            }
            if (!string.IsNullOrEmpty(andCond))
                qry = qry + " WHERE " + andCond.Substring(0, (andCond.Length - 4));

            _dBProvider.DARetrieve(qry, out table);
        }
        public static bool Search(string txt, out string[][] table)
        {
            string qry = " SELECT " + " *" +
                         " FROM " + TABLE_NAME;

            // Adding % before escaping turns txt into a prefix pattern, so "HD" matches rows whose
            // Name or Code begins with HD.
            txt = DBVar.EscByVarType(txt + '%', DBVar.Type.DBString);
            qry = qry +
                  " WHERE " + string.Format(" {0} like {1} ", NAME, txt) +
                  string.Format(" OR {0} like {1} ", CODE, txt);

            return _dBProvider.DARetrieve(qry, out table);
        }

        #endregion
    }
}
