/*
 * Reads and writes the [ProductCategory] table through SQL assembled from strings and run by a
 * single shared DBAccess instance. EcsField is the one place that ties each bracketed column to a
 * database type. The column lookup, insert, update, delete and both searches can therefore only
 * handle the four columns it knows. Writes return DAQuery's flag; the filter search returns
 * nothing and exposes only the out table.
 */
using System;
using System.Collections.Generic;
using DataAccessServices;
using DataTranslationServices;

namespace TVAMS.DataTranslationServices.DT
{
    public class ProductCategoryDT
    {
        #region SQL Queries
        private const string TABLE_NAME = "[ProductCategory]";

        //columns
        private const string ID = "[ID]";
        private const string CODE = "[Code]";
        private const string NAME = "[Name]";
        private const string DESCIPTION = "[Desciption]";

        /// <summary>
        /// Returns the escaped literal for a known column and null for anything else, including the
        /// same name without brackets. All four columns use non-nullable types, with no DBNull
        /// option passed for [Desciption].
        /// </summary>
        public static string EcsField(string field, string value)
        {
            switch (field)
            {
                case ID: return DBVar.EscByVarType(value, DBVar.Type.DBGuid);
                case CODE: return DBVar.EscByVarType(value, DBVar.Type.DBString);
                case NAME: return DBVar.EscByVarType(value, DBVar.Type.DBString);
                case DESCIPTION: return DBVar.EscByVarType(value, DBVar.Type.DBString);
            }
            return null;
        }

        /// <summary>
        /// Retrieve data from [ProductCategory] by column
        /// </summary>
        /// <param name="col"></param>
        /// <param name="value"></param>
        /// <param name="table"></param>
        /// <returns></returns>
        public static bool GetProductCategorysByCol(ProductCategoryColumns col, string value, out string[][] table)
        {
            string sql = " SELECT  *  FROM " + TABLE_NAME;
            if (col != ProductCategoryColumns.All )
            {
                // Because the enum name is fed straight to EcsField, it has to carry brackets and
                // match a constant such as "[Code]" to be escaped as the right type.
                string colName = DTUtil.GetEnumName(typeof(ProductCategoryColumns), col);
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
            // The data array is read by position, data[0] to data[3] for ID, Code, Name and
            // Desciption, so it needs four entries.
            string sql = " INSERT  INTO " + TABLE_NAME + "(";
            // field list to be inserted:
            sql += string.Format("{0}, {1}, {2}, {3}", ID, CODE, NAME, DESCIPTION);
            // value list to be inserted:
            sql += ") VALUES (" + string.Format("{0}, {1}, {2}, {3}", EcsField(ID, data[0]), EcsField(CODE, data[1]), EcsField(NAME, data[2]), EcsField(DESCIPTION, data[3]));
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
            // Only Code, Name and Desciption are set. The row is chosen by iD, and data[0] is
            // skipped, though indexes 1 to 3 must exist.
            string sql = " UPDATE " + TABLE_NAME + " SET "+string.Format("{0} = {1} , {2} = {3} , {4} = {5}",
                CODE, EcsField(CODE, data[1]), NAME, EcsField(NAME, data[2]), DESCIPTION, EcsField(DESCIPTION, data[3]))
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
                    if (!string.IsNullOrEmpty(filters[i].DefaultValue))
                    {
                        // Name is wrapped in brackets here, so filter names are given bare, such
                        // as "Name", and become "[Name]".
                        string column = string.Format("[{0}]", filters[i].Name);
                        string value = EcsField(column, filters[i].DefaultValue);
                        // Unknown columns give a null value, and unlisted operators fail
                        // IsComparison. Either case skips the filter rather than failing the
                        // query.
                        if (value == null || !IsComparison(filters[i].Code))
                            continue;
                        strWhere += column + filters[i].Code + value;
                        strWhere += " AND ";
                    }
                }
            }
            if (!string.IsNullOrEmpty(strWhere))
            {
                // The loop always leaves a trailing " AND ", and removing four characters strips
                // "AND ". With two filters the clause reads "[Code]=x AND [Name]=y ", with x and y
                // escaped.
                sql += " WHERE " + strWhere.Substring(0, strWhere.Length - 4);
            }
            _dBProvider.DARetrieve(sql, out table);
        }

        /// <summary>
        /// Checks the operator against the listed set after Trim and ToUpperInvariant; null returns
        /// false before Trim is reached.
        /// </summary>
        private static bool IsComparison(string op)
        {
            if (op == null) return false;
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
            // Appending '%' before escaping makes each LIKE a starts-with test, applied to both
            // Name and Code and joined by OR.
            txt = DBVar.EscByVarType(txt + '%', DBVar.Type.DBString);            
            sql += " WHERE " + string.Format(" {0} like {1} ", NAME, txt) +
                    string.Format(" OR {0} like {1} ", CODE, txt);
            return _dBProvider.DARetrieve(sql, out table);
        }
        /// <summary>
        /// Initialized with the type and shared by all the static methods.
        /// </summary>
        private static DBAccess _dBProvider = DBAccess.CreateInstance();
        #endregion
    }
}
