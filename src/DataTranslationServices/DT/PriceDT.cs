/*
 * Builds SQL text for the [Price] table by concatenation and sends it through one shared DBAccess
 * instance. Every value goes through EcsField, which picks the escaping rule from the bracketed
 * column name. The column lookup, insert, update, delete and both searches therefore share its
 * column list. Each method hands back the provider's success flag, except the filter search, which
 * only fills the out table.
 */
using System;
using System.Collections.Generic;
using DataAccessServices;
using DataTranslationServices;

namespace TVAMS.DataTranslationServices.DT
{
    public class PriceDT
    {
        #region SQL Queries
        private const string TABLE_NAME = "[Price]";

        //columns
        private const string ID = "[ID]";
        private const string CODE = "[Code]";
        private const string NAME = "[Name]";
        private const string STATUS = "[Status]";
        private const string DESCRIPTION = "[Description]";

        /// <summary>
        /// Matching is exact and case-sensitive on the bracketed name, so "[code]" or "Code" falls
        /// through to null. Search treats that null as an unknown column and drops the filter. Only
        /// [Description] is given the nullable option.
        /// </summary>
        public static string EcsField(string field, string value)
        {
            switch (field)
            {
                case ID: return DBVar.EscByVarType(value, DBVar.Type.DBGuid);
                case CODE: return DBVar.EscByVarType(value, DBVar.Type.DBString);
                case NAME: return DBVar.EscByVarType(value, DBVar.Type.DBString);
                case STATUS: return DBVar.EscByVarType(value, DBVar.Type.DBInt16);
                case DESCRIPTION: return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.Able);
            }
            return null;
        }

        /// <summary>
        /// Retrieve data from [Price] by column
        /// </summary>
        /// <param name="col"></param>
        /// <param name="value"></param>
        /// <param name="table"></param>
        /// <returns></returns>
        public static bool GetPricesByCol(PriceColumns col, string value, out string[][] table)
        {
            string sql = " SELECT  *  FROM " + TABLE_NAME;
            // With All no WHERE clause is added, so value is ignored and every row is returned.
            if (col != PriceColumns.All )
            {
                // The enum name serves as both the column text and the EcsField key, so it must
                // equal one of the bracketed constants for the value to be escaped by its type.
                string colName = DTUtil.GetEnumName(typeof(PriceColumns), col);
                sql += " WHERE " + colName + " = " + EcsField(colName, value);
            }
            return _dBProvider.DARetrieve(sql, out table);
        }
        
        /// <summary>
        /// Insert a record
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool Insert(string[] data)
        {
            // Values are positional: data[0] ID, [1] Code, [2] Name, [3] Status, [4] Description,
            // so data needs at least five entries.
            string sql = " INSERT  INTO " + TABLE_NAME + "(";
            // field list to be inserted:
            sql += string.Format("{0}, {1}, {2}, {3}, {4}", ID, CODE, NAME, STATUS, DESCRIPTION);
            // value list to be inserted:
            sql += ") VALUES (" + string.Format("{0}, {1}, {2}, {3}, {4}", EcsField(ID, data[0]), EcsField(CODE, data[1]), EcsField(NAME, data[2]), EcsField(STATUS, data[3]), EcsField(DESCRIPTION, data[4]));
            sql += ")";
            return _dBProvider.DAQuery(sql);
        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="iD"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool UpdateByID(string iD, string[] data)
        {
            // The key comes from iD and data[0] is never read, yet data must still reach index 4
            // or the call throws before any SQL is built.
            string sql = " UPDATE " + TABLE_NAME + " SET "+string.Format("{0} = {1} , {2} = {3} , {4} = {5} , {6} = {7}",
                CODE, EcsField(CODE, data[1]), NAME, EcsField(NAME, data[2]), STATUS, EcsField(STATUS, data[3]), DESCRIPTION, EcsField(DESCRIPTION, data[4]))
                + " WHERE " + ID + " = " + EcsField(ID, iD);
           return _dBProvider.DAQuery(sql);
        }

        /// <summary>
        /// Delete a row
        /// </summary>
        /// <param name="iD"></param>
        /// <returns></returns>
        public static bool DeleteByID(string iD)
        {
            string sql = " DELETE  FROM " + TABLE_NAME + " WHERE " + ID + " = " + EcsField(ID, iD);
            return _dBProvider.DAQuery(sql);
        }

        /// <summary>
        /// Search by multi-col, combine with 'and'
        /// only add filter if it's not empty
        /// </summary>
        public static void Search(IList<TVAMS.PresentationServices.Forms.SearchFilter> filters, out string[][] table)
        {
            string sql = " SELECT  *  FROM " + TABLE_NAME;
            string strWhere = "";
            if (filters.Count > 0)
            {
                for (int i = 0; i < filters.Count; i++)
                {
                    // A filter adds a term only when its value is non-empty, its Name maps to a
                    // known column and its Code passes IsComparison.
                    if (!string.IsNullOrEmpty(filters[i].DefaultValue))
                    {
                        string column = string.Format("[{0}]", filters[i].Name);
                        string value = EcsField(column, filters[i].DefaultValue);
                        if (value == null || !IsComparison(filters[i].Code))
                            continue;
                        // Example: Name "Code", Code "=", DefaultValue "A1" appends "[Code]=" plus
                        // the escaped A1, then " AND ".
                        strWhere += column + filters[i].Code + value;
                        strWhere += " AND ";
                    }
                }
            }
            if (!string.IsNullOrEmpty(strWhere))
            {
                // Dropping the last four characters removes "AND " from the final " AND ", leaving
                // one trailing space.
                sql += " WHERE " + strWhere.Substring(0, strWhere.Length - 4);
            }
            _dBProvider.DARetrieve(sql, out table);
        }

        private static bool IsComparison(string op)
        {
            if (op == null) return false;
            // Trimming and upper-casing let " like " pass, but Search puts the untrimmed Code into
            // the SQL.
            switch (op.Trim().ToUpperInvariant())
            {
                case "=": case "<>": case "!=": case "<": case ">": case "<=": case ">=": case "LIKE": case "NOT LIKE":
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Search on NAME, CODE columns
        /// </summary>
        public static bool Search(string txt, out string[][] table)
        {
            string sql = " SELECT  *  FROM " + TABLE_NAME;
            // The percent sign is added before escaping, giving a prefix match on Name or Code:
            // "AB" finds values starting with AB.
            txt = DBVar.EscByVarType(txt + '%', DBVar.Type.DBString);            
            sql += " WHERE " + string.Format(" {0} like {1} ", NAME, txt) +
                    string.Format(" OR {0} like {1} ", CODE, txt);
            return _dBProvider.DARetrieve(sql, out table);
        }
        /// <summary>
        /// Created once when the type initializes and used by every method here.
        /// </summary>
        private static DBAccess _dBProvider = DBAccess.CreateInstance();
        #endregion
    }
}
