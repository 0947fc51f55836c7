using System;
using System.Collections.Generic;
using DataAccessServices;
using DataTranslationServices;
using TVAMS.PresentationServices.Forms;

namespace TVAMS.DataTranslationServices.DT
{
    /// <summary>
    /// Data access for the [Promotion] table. Each row is passed as a string array laid out as
    /// ID, Code, Name, Discount, PriorityDiscount, StartDate, EndDate, Description; every value goes to
    /// the SQL as an @parameter.
    /// </summary>
    public class PromotionDT
    {
        #region "AddDeclare"
        private const string TABLE_NAME = "[Promotion]";
        private const string ID                 = "[ID]"; //Guid
        private const string CODE               = "[Code]"; //string
        private const string NAME               = "[Name]"; //string
        private const string DISCOUNT           = "[Discount]"; //decimal
        private const string PRIORITYDISCOUNT   = "[PriorityDiscount]"; //decimal
        private const string STARTDATE          = "[StartDate]"; //DateTime
        private const string ENDDATE            = "[EndDate]"; //DateTime
        private const string DESCRIPTION        = "[Description]"; //string
        private static readonly string[] FIELDS = { ID, CODE, NAME, DISCOUNT, PRIORITYDISCOUNT, STARTDATE, ENDDATE, DESCRIPTION };
        #endregion
        #region "Constructor"
        private static DBAccess _dBProvider = DBAccess.CreateInstance();
        #endregion

        #region "Methods"
        /// <summary>
        /// The typed parameter value of a field (the bracketed constant, such as "[Code]"), or null
        /// for any other name. Discount, PriorityDiscount, StartDate, EndDate, Description may be null (an
        /// empty value).
        /// </summary>
        public static object ParamField(string field, string value)
        {
            switch (field)
            {
                case ID:
                    return DBVar.ToParam(value, DBVar.Type.DBGuid, DBVar.DBNull.NotAble);
                case CODE:
                    return DBVar.ToParam(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
                case NAME:
                    return DBVar.ToParam(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
                case DISCOUNT:
                    return DBVar.ToParam(value, DBVar.Type.DBDecimal, DBVar.DBNull.Able);
                case PRIORITYDISCOUNT:
                    return DBVar.ToParam(value, DBVar.Type.DBDecimal, DBVar.DBNull.Able);
                case STARTDATE:
                    return DBVar.ToParam(value, DBVar.Type.DBDateTime, DBVar.DBNull.Able);
                case ENDDATE:
                    return DBVar.ToParam(value, DBVar.Type.DBDateTime, DBVar.DBNull.Able);
                case DESCRIPTION:
                    return DBVar.ToParam(value, DBVar.Type.DBString, DBVar.DBNull.Able);
            }
            return null;
        }

        /// <summary>
        /// With col == All, every row is returned and value is ignored.
        /// </summary>
        public static bool GetPromotionsByCol(PromotionColumns col, string value, out string[][] table)
        {
            string qrG = " SELECT * FROM " + TABLE_NAME;
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            if (col != PromotionColumns.All)
            {
                string colName = DTUtil.GetEnumName(typeof(PromotionColumns), col);
                qrG = qrG + " WHERE " + colName + " = @Value";
                parameters.Add("@Value", ParamField(colName, value));
            }
            return _dBProvider.DARetrieve(qrG, out table, parameters);
        }

        /// <summary>
        /// data[0] becomes the new row's ID.
        /// </summary>
        public static bool Insert(string[] data)
        {
            return _dBProvider.DAQuery(DTUtil.InsertSql(TABLE_NAME, FIELDS), DTUtil.RowParams(FIELDS, data, ParamField));
        }

        /// <summary>
        /// data[0] is skipped; the row is found by iD and the other columns are written.
        /// </summary>
        public static bool UpdateByID(string iD, string[] data)
        {
            Dictionary<string, object> parameters = DTUtil.RowParams(FIELDS, data, ParamField);
            parameters[DTUtil.ParamName(ID)] = ParamField(ID, iD);
            return _dBProvider.DAQuery(DTUtil.UpdateSql(TABLE_NAME, FIELDS), parameters);
        }

        public static bool DeleteByID(string iD)
        {
            return _dBProvider.DAQuery(" DELETE FROM " + TABLE_NAME + " WHERE " + ID + " = @ID",
                new Dictionary<string, object> { { "@ID", ParamField(ID, iD) } });
        }

        /// <summary>
        /// Rows equal to every filter with a value (Name is the column, without brackets); filters
        /// with an empty value or an unknown column are skipped.
        /// </summary>
        public static void Search(IList<SearchFilter> filters, out string[][] table)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            string qry = " SELECT * FROM " + TABLE_NAME + DTUtil.FilterWhere(filters, FIELDS, ParamField, parameters);
            _dBProvider.DARetrieve(qry, out table, parameters);
        }

        /// <summary>
        /// Prefix match on Code or Name, case-insensitive, ordered by Code: txt "ab" matches "ABC".
        /// </summary>
        public static bool Search(string txt, out string[][] table)
        {
            string qry = " SELECT * FROM " + TABLE_NAME +
                         " WHERE " + CODE + " LIKE @Txt OR " + NAME + " LIKE @Txt ORDER BY " + CODE;
            return _dBProvider.DARetrieve(qry, out table, new Dictionary<string, object> { { "@Txt", txt + "%" } });
        }

        #endregion
    }
}
