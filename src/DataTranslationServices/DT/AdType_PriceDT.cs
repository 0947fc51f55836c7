/*
 * Builds SQL text for the AdType_Price table and runs it through a shared DBAccess instance.
 * EcsField formats each column's value by its type before the value is concatenated into a query.
 * The select, insert, update and delete methods all rely on EcsField. Each method returns the
 * provider's success flag, and selected rows come back as string arrays through the out parameter.
 */
using System;

using DataAccessServices;

namespace TVAMS.DataTranslationServices.DT
{
    public class AdType_PriceDT
    {
        /// <summary>
        /// One static provider instance serves every method of this class.
        /// </summary>
        private static DBAccess _dBProvider = DBAccess.CreateInstance();
        //cac hang static
        private const string TABLE_NAME = "[AdType_Price]";
        private const string ID = "[ID]";
        private const string NAME = "[Name]";
        private const string CODE = "[Code]";
        private const string ADTYPEID = "[AdTypeID]";
        private const string PRICEID = "[PriceID]";
        private const string DESCRIPTION = "[Description]";

        //ham xu ly du lieu vao DB, chi cac gia tri cua field (tu kieu boolean tro di) duoi dang string duoc nhap vao, 
        //gia tri tra ve la dang string da duoc xu ly cho phu hop voi DB (them dau nhay neu la kieu string,bit,datetime..)
        public static string EcsField(string field, string value)
        {
            // Matches on the bracketed column constants; any other name returns null, which string
            // concatenation turns into an empty string.
            switch (field)
            {
                //kieu GUID
                case ID: return DBVar.EscByVarType(value, DBVar.Type.DBGuid, DBVar.DBNull.NotAble);                    
                case NAME: return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
                case CODE: return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
                case ADTYPEID: return DBVar.EscByVarType(value, DBVar.Type.DBGuid, DBVar.DBNull.NotAble);
                case PRICEID: return DBVar.EscByVarType(value, DBVar.Type.DBGuid, DBVar.DBNull.NotAble);
                case DESCRIPTION: return DBVar.EscByVarType(value, DBVar.Type.DBString, DBVar.DBNull.NotAble);
                default: return null;
            }
        }

        //ham tim db ve
        public static bool GetAdType_PricesByCol(AdType_PriceColumns col, string value, out  string[][] table)
        {
            string query = @" SELECT  *  FROM " + TABLE_NAME;
            // With All, no WHERE clause is added and every row of the table is selected.
            if (col != AdType_PriceColumns.All)
            {
                // The enum name is used both as the column text in the WHERE clause and as the key
                // for EcsField, so it must equal a bracketed constant such as [Code] for the value
                // to be formatted.
                string column = global::DataTranslationServices.DTUtil.GetEnumName(typeof(AdType_PriceColumns), col);
                query += @" WHERE " + column + " = " + EcsField(column, value);
            }            
            return _dBProvider.DARetrieve(query, out table);
        }

        //ham them moi database
        public static bool Insert(string[] data)
        {
            // data must hold at least six entries in column order: ID, Name, Code, AdTypeID,
            // PriceID, Description; a shorter array throws IndexOutOfRangeException.
            string query = @" INSERT  INTO " + TABLE_NAME + @"(" +
                           String.Format(@"{0}, {1}, {2}, {3}, {4}, {5}", ID, NAME, CODE, ADTYPEID, PRICEID, DESCRIPTION) +
                           @") VALUES (" +
			               String.Format(@"{0}, {1}, {2}, {3}, {4}, {5}", EcsField( ID, data[0]), EcsField(NAME, data[1]), EcsField(CODE, data[2]), EcsField(ADTYPEID, data[3]), EcsField(PRICEID, data[4]), EcsField(DESCRIPTION, data[5])) +
			               @")";

            return _dBProvider.DAQuery(query);
        }

        //ham update database
        public static bool UpdateByID(string iD, string[] data)
        {
            // data[0] is not read here; the row is located by the separate iD argument, and only
            // entries 1 to 5 are written.
            string query = @" UPDATE " + TABLE_NAME + @" SET " +
						   String.Format(@"{0} = {1} , {2} = {3} , {4} = {5} , {6} = {7} , {8} = {9}", NAME, EcsField(NAME,data[1]), CODE, EcsField(CODE, data[2]), ADTYPEID, EcsField(ADTYPEID, data[3]), PRICEID, EcsField(PRICEID, data[4]), DESCRIPTION, EcsField(DESCRIPTION, data[5])) +
                           @" WHERE " + ID + " = " + EcsField(ID, iD);

            return _dBProvider.DAQuery(query);
        }

        //ham delete database
        public static bool DeleteByID(string iD)
        {
            string query = @" DELETE  FROM " + TABLE_NAME + @" WHERE " + ID + " = " + EcsField(ID, iD);

            return _dBProvider.DAQuery(query);
        }
        
    }   
}
