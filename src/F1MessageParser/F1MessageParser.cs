using System;
using System.Data.SqlClient;

namespace F1MessageParser
{
    /// <summary>
    /// Tells a lost connection from other database errors.
    /// </summary>
    public class F1MessageParser
    {
        /// <summary>
        /// The message of a connection error (server not found or not answering, connection
        /// reset), else null.
        /// </summary>
        public string ParseMsg(Exception ex)
        {
            SqlException sqlEx = ex as SqlException;
            if (sqlEx == null)
                return null;
            switch (sqlEx.Number)
            {
                case -2:
                case 233:
                case 10054:
                    return sqlEx.Message;
            }
            return null;
        }
    }
}
