/*
 * Stores the two text values edited as CompanyName and ShortName as configuration entries and
 * exposes them for editing in a property grid. Load reads both keys with an empty-string default,
 * and Save writes them back. The static Settings instance serves as the shared copy.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using TVAMS.BusinessServices.BusinessRuleServices;
using System.Windows.Forms;


namespace TVAMS.Configurations
{
    class ConfigTenCongTy : Config
    {

        #region config properties
        public string name = "Cấu hình tên công ty";

        /// <summary>
        /// Key names are ordinary instance fields rather than constants, so changing them on an
        /// instance changes which configuration entries Load and Save use.
        /// </summary>
        public string TENCONGTY1 = "TENCONGTY1";

        public string TENCONGTYVT1 = "TENCONGTYVT1";     
   
        #region instance name

        public string Name
        {
            get
            {
                return name;
            }
        }
        #endregion

        #region methods

        public void Load()
        {
            this._TENCONGTY1 = BusinessServices.BusinessRuleServices.Configuration.GetValue(TENCONGTY1, "");
            this._TENCONGTYVT1 = BusinessServices.BusinessRuleServices.Configuration.GetValue(TENCONGTYVT1, "");
        }

        public void Save()
        {
            // Calling ToString on a null value throws NullReferenceException, so Save needs both
            // properties to be non-null, as they are after Load.
            BusinessServices.BusinessRuleServices.Configuration.Save(TENCONGTY1, "", this._TENCONGTY1.ToString());
            BusinessServices.BusinessRuleServices.Configuration.Save(TENCONGTYVT1, "", this._TENCONGTYVT1.ToString());
        }

        #endregion methods

        #region property grid controls
        /// <summary>
        /// Instance fields, unlike the static ones in BookRules, so each ConfigTenCongTy object
        /// keeps its own values.
        /// </summary>
        private string _TENCONGTY1;
        [Category("Tên công ty")]
        [DisplayName("Tên")]
        [Description("Tên")]
        public string CompanyName
        {
            get { return _TENCONGTY1; }
            set { _TENCONGTY1 = value; }
        }

       

        private string _TENCONGTYVT1;
        [DisplayName("Tên viết tắt")]
        [Category("Tên công ty")]
        [Description("Tên viết tắt")]

        public string ShortName
        {
            get { return _TENCONGTYVT1; }
            set { _TENCONGTYVT1 = value; }
        }
        #endregion 

        #endregion config properties

        #region settings

        private static ConfigTenCongTy _settings = new ConfigTenCongTy();
        public static ConfigTenCongTy Settings { get { return _settings; } }
        #endregion settings
    }
}
