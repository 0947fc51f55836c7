/*
 * Manages the process-wide database connection through static state. StartDB reads the config file
 * path from Global.Config, decrypts the connection string, picks the provider by name and opens
 * the connection once. DARetrieve and DAQuery run statements through that provider. On
 * SqlException 10054 or 233 they restart the connection and retry once; other errors go to
 * ParseSQLError, which shows a dialog and then either loops back to retry or rethrows. Transaction
 * calls also go to the one shared provider, and _numTryToConnect is shared by ReStartDB and
 * ReConnectToServer and reset after each successful statement.
 */
using System;
using System.Data.SqlClient;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Data;

using DevExpress.XtraEditors;
using TVAMS.PresentationServices.Forms;
using Encryption;



namespace DataAccessServices
{
    public class DBAccess
    {

        /// <summary>
        /// Retry limit checked against _numTryToConnect in ReConnectToServer.
        /// </summary>
        private const int MAX_TRY = 10;

       

        public static string DataProviderName
        {
            get
            {
                return _dataProviderName;
            }
        }
        /// <summary>
        /// Makes StartDB and StopDB do nothing when called twice in a row.
        /// </summary>
        private static bool _flgStarted = false;
        private static DBAccess _dbAccess;
        /// <summary>
        /// Providers are matched by ProviderName in GetInstanceOfDataProvider, and the matching
        /// template creates the working instance.
        /// </summary>
        private static IList<DBProvider> _lstDataProviderTemplate = new List<DBProvider>();
        private static DBProvider _dataProvider;
        private static string _dbConfigFile;
        private static string _connectionString;
        private static string _dataProviderName;
        private static string _serverPath;
        private static string _server;
        private static string mirror;

        protected DBAccess()
        {
        }

        public static string ServerPath
        {
            get
            {
                // Takes the text after the first separator. For "Data Source=srv\inst;..." the
                // split gives words[1]="srv" and the result is \\srv. The value is computed once
                // and cached, and it depends on the server being the first key.
                if (_serverPath == null && _connectionString != null)
                {
                    string[] words = _connectionString.Split(new char[] { '=', ';', '\\' });
                    if (words.Length > 1)
                        _serverPath = @"\\" + words[1];
                }
                return _serverPath;
            }
        }
        /// <summary>
        /// Order matters: the config path must be set before LoadConfigInfoDB, and the provider
        /// must exist before it gets the connection string.
        /// </summary>
        public static void StartDB()
        {
            if (!_flgStarted)
            {
                _dbConfigFile = TVAMS.Global.Global.Config;

                LoadConfigInfoDB();

                GetInstanceOfDataProvider();

                string connStr = string.Format("{0}", _connectionString);
                _dataProvider.SetConnectionString(connStr);
                _dataProvider.OpenConnection();
                _flgStarted = true;
            }
        }
        

        /// <summary>
        /// Tries three times: open, then reopen, then a rebuilt string that swaps server and
        /// mirror. An exception from the last ReOpenConnection propagates to the caller.
        /// </summary>
        public static void ReStartDB()
        {
       
            try
            {
                _dataProvider.OpenConnection();
            }
            catch (Exception)
            {
                try
                {
                    _dataProvider.ReOpenConnection();
                }
                catch (Exception)
                {
                    // Last resort: rebuild the connection string from fixed positions in the old
                    // one. Parts 0, 1, 3, 4 and 5 must be server, catalog, user, password and
                    // mirror, otherwise the wrong values are swapped in. The mirror becomes the
                    // Data Source, and the old server the Failover Partner.
                    string[] parts = _connectionString.Split(';');
                    _server = GetValue(parts[0]);
                    string databaseName = GetValue(parts[1]);
                    string userName = GetValue(parts[3]);
                    string password = GetValue(parts[4]);
                    mirror = GetValue(parts[5]);
                    _connectionString = string.Format("Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};Password={3};Failover Partner={4}", mirror, databaseName, userName, password, _server);
                    _dataProvider.SetConnectionString(_connectionString);

                    _dataProvider.ReOpenConnection();
                }
            }
            // Counted on every call, even when the first open succeeds, so it shares the MAX_TRY
            // budget used by ReConnectToServer until the statement that follows completes.
            _numTryToConnect++;
            
        }

        /// <summary>
        /// Adds an ADOProvider template on each call. When no template name matches
        /// _dataProviderName, _dataProvider is not assigned.
        /// </summary>
        private static void GetInstanceOfDataProvider()
        {
            _lstDataProviderTemplate.Add(new ADODataProvider.ADOProvider());

            foreach (DBProvider dp in _lstDataProviderTemplate)
                if (_dataProviderName.Equals(dp.ProviderName))
                {
                    _dataProvider = dp.CreateInstance();
                }
        }




        /// <summary>
        /// Returns the text between the first and second '='. For example "User ID=sa" gives "sa"
        /// and "Password=a=b" gives "a"; a non-empty part with no '=' throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static string GetValue(string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                return "";
            }
            else
            {
                return word.Split('=')[1];
            }
        }
        /// <summary>
        /// Scans every element named "database". If there are several, the last one's attributes
        /// win. The reader is closed in the finally block even when parsing throws, and an empty or
        /// missing connection string then raises an exception.
        /// </summary>
        public static void LoadConfigInfoDB()
        {
            XmlTextReader reader = new XmlTextReader(_dbConfigFile);
            try
            {
                reader.WhitespaceHandling = WhitespaceHandling.None;

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                        if (reader.Name == "database")
                        {
                            _connectionString = Convert.ToString(reader.GetAttribute("connectionstring"));
                            _connectionString = Crypto.ActionDecrypt(_connectionString);
                            _dataProviderName = Convert.ToString(reader.GetAttribute("provider"));
                        }
                }
            }
            finally
            {
                reader.Close();
            }
            if (_connectionString == null || _connectionString.Length <= 0)
            {
                throw new Exception("Can not get the connection string");
            }
        }
        public static void StopDB()
        {
            if (_flgStarted)
            {
                _dataProvider.CloseConnection();
                _flgStarted = false;
            }
        }
        /// <summary>
        /// Lazily creates one shared instance; its query methods still use the static provider.
        /// </summary>
        public static DBAccess CreateInstance()
        {
            if (_dbAccess == null)
            {
                _dbAccess = new DBAccess();
            }
            return _dbAccess;
        }

        
        /// <summary>
        /// Loops while ParseSQLError returns true, that is, while the user picks Retry.
        /// ParseSQLError rethrows otherwise. For 10054 and 233 the retry runs inside the catch, so
        /// a second failure there leaves the method uncaught.
        /// </summary>
        public bool DARetrieve(string strQuery, out string[][] table, IDictionary<string, object> parameters = null)
        {
            bool result = false;
            bool flgCheck = false;
            do
            {
                try
                {
                    result = _dataProvider.DARetrieve(strQuery, out table, parameters);
                    flgCheck = true;
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // The out parameter must be assigned on this path because the loop can end
                    // here without the try having set it.
                    table = null;
                    if (ex.Number == 10054 || ex.Number == 233)
                    {
                        ReStartDB();
                        result = _dataProvider.DARetrieve(strQuery, out table, parameters);
                        flgCheck = true;
                    }
                    else
                        flgCheck = !ParseSQLError(ex);
                }
            }
            while (!flgCheck);
            // Success resets the shared retry counter used by ReStartDB and ReConnectToServer.
            _numTryToConnect = 0;
            return result;
        }

        private static int _numTryToConnect = 0;
        private static bool ReConnectToServer(Exception ex)
        {
            
            // Allows up to MAX_TRY + 1 tries, because the check is <=. Past that limit the
            // original exception is rethrown. Both other paths return false. The count starts
            // again once a statement completes.
            if (_numTryToConnect <= MAX_TRY)
            {
                // A reopen is attempted and counted only when ParseMsg returns non-null; otherwise
                // nothing changes and false is returned.
                F1MessageParser.F1MessageParser f1p = new F1MessageParser.F1MessageParser();
                if (f1p.ParseMsg(ex) != null)
                {
                    StartConnectThread();

                    _numTryToConnect++;
                    return false;
                }
            }
            else
            {
                throw ex;
            }
            return false;
        }

     

        /// <summary>
        /// Reopen the connection and close the reconnect form.
        /// </summary>
        private static void StartConnectThread()
        {

            // Errors from opening or closing the reconnect form are swallowed, so a failed reopen
            // only shows up when the caller's loop runs the statement again.
            try
            {
              _dataProvider.OpenConnection();
                TVAMS.PresentationServices.Forms.OtherFrms.ReConnect.CloseReconnect();
            }
            catch (Exception )
            {
                
            }
        }
        /// <summary>
        /// Same retry and error flow as DARetrieve, for statements that return no rows.
        /// </summary>
        public bool DAQuery(string strQuery, IDictionary<string, object> parameters = null)
        {
            bool result = false;
            bool flgCheck = false;
            do
            {
                try
                {
                    result = _dataProvider.DAQuery(strQuery, parameters);
                    flgCheck = true;
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    if (ex.Number == 10054 || ex.Number == 233)
                    {
                        ReStartDB();
                        result = _dataProvider.DAQuery(strQuery, parameters);
                        flgCheck = true;
                    }
                    else
                        flgCheck = !ParseSQLError(ex);
                }
            }
            while (!flgCheck);
            _numTryToConnect = 0;
            return result;
        }

        /// <summary>
        /// xử lý lỗi khi thực hiện câu lệnh truy ván
        /// </summary>
        /// <param name="ex">exception</param>
        /// <returns>trả trên dialog trả về giá trị</returns>
        private static bool ParseSQLError(System.Data.SqlClient.SqlException ex)
        {
            // số code lỗi
            int number = ex.Number;

            // Defaults to Cancel, so codes shown with an OK box (547, 2601, 2627) and any unlisted
            // code fall through to the rethrow.
            DialogResult dialog = DialogResult.Cancel;

            switch (number)
            {
                case -2:
                case 233: // không tìm thấy máy chủ
                    dialog = XtraMessageBox.Show("Không thể kết nối đến máy chủ. Bạn có muốn thử kết nối lại?", "Lỗi khi kết nối đến cơ sở dữ liệu", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                    break;

                case 229: // không đủ quyền thực hiện truy vấn
                    dialog = XtraMessageBox.Show("Không thể đăng nhập vào cơ sở dữ liệu. Bạn có muốn thử đăng nhập lại?", "Lỗi khi kết nối đến cơ sở dữ liệu", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                    break;

                case 1326: // không thể đăng nhập vào cơ sở dữ liệu
                case 18456:
                    dialog = XtraMessageBox.Show("Không thể đăng nhập vào cơ sở dữ liệu. Bạn có muốn thử đăng nhập lại?", "Lỗi khi kết nối đến cơ sở dữ liệu", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                    break;

                case 547: // xung đột khi xóa
                    XtraMessageBox.Show("Lỗi khi xóa trường dữ liệu có khóa ngoại. Bạn hãy xóa dòng dữ liệu là dữ liệu con của dòng dữ liệu này trước", "Lỗi khi thực hiện câu truy vấn", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;

                case 4060: // không tìm thấy cơ sở dữ liệu khi kết nối
                    dialog = XtraMessageBox.Show("Không tìm thấy cơ cở dữ liệu. Bạn có muốn thử kết nối lại?", "Lỗi khi kết nối đến cơ sở dữ liệu", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                    break;

                case 2601://trùng mã
                case 2627://trùng mã pk
                    XtraMessageBox.Show("Dữ liệu bị lập lại vào trường dữ liệu khóa duy nhất. Bạn hãy thử thoát chức năng hiện tại và thực hiện lại", "Lỗi khi thực hiện câu truy vấn", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }

            // xác nhận và hiển thị lỗi
            if (dialog == DialogResult.Retry)
            {
                // ReConnectToServer throws once the counter is past MAX_TRY; otherwise true makes
                // the caller's loop run the statement again.
                ReConnectToServer(ex);
                return true;
            }
            else
                throw ex;
        }
        /// <summary>
        /// All three transaction calls act on the single shared provider, so each BeginTrans must
        /// be paired with exactly one CommitTrans or RollbackTrans, as SplitSlots does on every
        /// path.
        /// </summary>
        public static void BeginTrans()
        {
            _dataProvider.BeginTrans();
        }

        public static void CommitTrans()
        {
            _dataProvider.CommitTrans();
        }

        public static void RollbackTrans()
        {
            _dataProvider.RollbackTrans();
        }

        /// <summary>
        /// Goes straight to the provider with no retry or dialog, so any exception reaches the
        /// caller unchanged.
        /// </summary>
        public void ExecuteQuery(string strSQL, out DataSet Result, IDictionary<string, object> parameters = null)
        {
           _dataProvider.ExcuteQuery(strSQL, out Result, parameters);
        }
    }
}
