/*
 * Holds the left, centre and right signature blocks, each with a title and a name, as six strings
 * stored under configuration keys. Load reads each key into a backing field, the Sign and Name
 * properties expose the fields with grid display attributes, and Save writes them back under the
 * same keys. Settings returns one shared instance that starts with the backing fields unset, so
 * Load or the setters must fill them before Save.
 */
using TVAMS.BusinessServices.BusinessRuleServices;
using System.ComponentModel;
using System.Drawing.Design;


namespace TVAMS.Configurations
{
    internal class ConfigChuKyCNFS : Config
    {
       

        /// <summary>
        /// Returned by the Name property.
        /// </summary>
        public string name = "Cấu hình Chữ Ký CNFS";
        /// <summary>
        /// Configuration keys. Each value equals its field name, and Load and Save use the same
        /// field, so changing one changes which stored entry is both read and written.
        /// </summary>
        public string SignatureLCNFS = "SignatureLCNFS";
        public string NameSignatureLCNFS = "NameSignatureLCNFS";
        public string SignatureCCNFS = "SignatureCCNFS";
        public string NameSignatureCCNFS = "NameSignatureCCNFS";
        public string SignatureRCNFS = "SignatureRCNFS";
        public string NameSignatureRCNFS = "NameSignatureRCNFS";

      
        /// <summary>
        /// Null until Load or the matching setter assigns them.
        /// </summary>
        private string _SignatureLCNFS;
        private string _NameSignatureLCNFS;
        private string _SignatureCCNFS;
        private string _NameSignatureCCNFS;
        private string _SignatureRCNFS;
        private string _NameSignatureRCNFS;

        public string Name
        {
            get {
                return this.name;
            }
        }
        /// <summary>
        /// Fills each backing field from the key of the same suffix, for example SignatureLCNFS
        /// into _SignatureLCNFS.
        /// </summary>
        public void Load()
        {
            _SignatureLCNFS = Configuration.GetValue(SignatureLCNFS, "");
            _NameSignatureLCNFS = Configuration.GetValue(NameSignatureLCNFS, "");
            _SignatureCCNFS = Configuration.GetValue(SignatureCCNFS, "");
            _NameSignatureCCNFS = Configuration.GetValue(NameSignatureCCNFS, "");
            _SignatureRCNFS = Configuration.GetValue(SignatureRCNFS, "");
            _NameSignatureRCNFS = Configuration.GetValue(NameSignatureRCNFS, "");
        }

        /// <summary>
        /// Calls ToString on each field, so a field that is still null throws
        /// NullReferenceException and the entries after it are not saved.
        /// </summary>
        public void Save()
        {
            Configuration.Save(SignatureLCNFS, "", _SignatureLCNFS.ToString());
            Configuration.Save(NameSignatureLCNFS, "", _NameSignatureLCNFS.ToString());
            Configuration.Save(SignatureCCNFS, "", _SignatureCCNFS.ToString());
            Configuration.Save(NameSignatureCCNFS, "", _NameSignatureCCNFS.ToString());
            Configuration.Save(SignatureRCNFS, "", _SignatureRCNFS.ToString());
            Configuration.Save(NameSignatureRCNFS, "", _NameSignatureRCNFS.ToString());
        }

        /// <summary>
        /// CHỨC VỤ BÊN TRÁI
        /// </summary>
        [DisplayName("Chức vụ")]
        [Category("Chữ ký bên trái")]
        [Description("Chức vụ")]
        public string Sign1
        {
            get
            {
                // Backed by the left-title key SignatureLCNFS. The other five properties follow
                // the same L, C and R pattern, so edits made through them are persisted by Save.
                return _SignatureLCNFS;
            }
            set
            {
                _SignatureLCNFS = value;
            }
        }
        /// <summary>
        /// TÊN BÊN TRÁI
        /// </summary>
        [DisplayName("Tên")]
        [Category("Chữ ký bên trái")]
        [Description("Tên")]
        public string Name1
        {
            get
            {
                return _NameSignatureLCNFS;
            }
            set
            {
                _NameSignatureLCNFS = value;
            }
        }
        /// <summary>
        /// CHỨC VỤ BÊN GIỮA
        /// </summary>
       
        [Category("Chữ ký ở giữa")]
        [DisplayName("Chức vụ")]
        [Description("Chức vụ")]
        public string Sign2
        {
            get
            {
                return _SignatureCCNFS;
            }
            set
            {
                _SignatureCCNFS = value;
            }
        }
        /// <summary>
        /// TÊN BÊN GIỮA
        /// </summary>
         [Category("Chữ ký ở giữa")]
        [DisplayName("Tên")]
        [Description("Tên")]
        public string Name2
        {
            get
            {
                return _NameSignatureCCNFS;
            }
            set
            {
                _NameSignatureCCNFS = value;
            }
        }
        /// <summary>
        /// CHỨC VỤ BÊN PHẢI
        /// </summary>
        [DisplayName("Chức vụ")]
        [Category("Chữ ký bên phải")]
        [Description("Chức vụ")]
        public string Sign3
        {
            get
            {
                return _SignatureRCNFS;
            }
            set
            {
                _SignatureRCNFS = value;
            }
        }
        /// <summary>
        /// TÊN BÊN PHẢI
        /// </summary>
         [DisplayName("Tên")]
        [Category("Chữ ký bên phải")]
        [Description("Tên")]
        public string Name3
        {
            get
            {
                return _NameSignatureRCNFS;
            }
            set
            {
                _NameSignatureRCNFS = value;
            }
        }

        #region Singleton

        /// <summary>
        /// Created when the type is first used, with nothing loaded, so callers run Settings.Load
        /// before reading values.
        /// </summary>
        private static ConfigChuKyCNFS _settings = new ConfigChuKyCNFS();
        public static ConfigChuKyCNFS Settings
        {
            get { return ConfigChuKyCNFS._settings; }
        }

        #endregion
    }
}
