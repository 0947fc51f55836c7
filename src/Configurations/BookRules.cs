/*
 * Holds booking-rule settings shown in a property grid and persists them as string key/value pairs
 * through the business-rule Configuration class. Load reads each key, parses it into an int or
 * bool, and falls back to a default when nothing is stored. Save writes every value back as text
 * under the same key constants. All backing fields are static, so the Settings instance and any
 * other BookRules object share one set of values. Properties show the type defaults until Load
 * runs.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using TVAMS.BusinessServices.BusinessRuleServices;

namespace TVAMS.Configurations
{
    [DefaultProperty("Book rules")]
    class BookRules : Config
    {
        #region config properties

        /// <summary>
        /// Key names in the configuration store; Load and Save must use the same constant for a
        /// value to round-trip.
        /// </summary>
        public const string MAXSPOTSOFATAPEINADAY = "MaxSpotsOfATapeInADay";
        public const string RANGE1 = "RANGE1";
        public const string RANGE2 = "RANGE2";
        public const string NEXTSPOT1 = "NEXTSPOT1";
        public const string NEXTSPOT2 = "NEXTSPOT2";
        public const string MAXTIMEOFADAY = "MaxTimeOfADay";
        public const string SHOWDAILYSCHEDULE = "SHOWDAILYSCHEDULE";
        public const string MAXGATINCUT="MAXGATINCUT";
        
        
        #region instance name

        public string Name
        {
            get
            {
                return "Booking Rules";
            }
        }
        #endregion

        #region methods
        public BookRules() { }

        public void Load()
        {
            // int.Parse throws FormatException or OverflowException if a stored value is not a
            // valid Int32, so one bad entry stops Load and leaves the following fields at their
            // previous values.
            _maxSpotsOfATapeInADay = int.Parse(BusinessServices.BusinessRuleServices.Configuration.GetValue(MAXSPOTSOFATAPEINADAY, "0"));
            _range1 = int.Parse(BusinessServices.BusinessRuleServices.Configuration.GetValue(RANGE1, "0"));
            _range2 = int.Parse(BusinessServices.BusinessRuleServices.Configuration.GetValue(RANGE2, "0"));
            _nextSpot1 = int.Parse(BusinessServices.BusinessRuleServices.Configuration.GetValue(NEXTSPOT1, "0"));
            _nextSpot2 = int.Parse(BusinessServices.BusinessRuleServices.Configuration.GetValue(NEXTSPOT2, "0"));
            // Unlike the other counters, which default to 0, this key defaults to 3420 and
            // MAXGATINCUT defaults to 1 when missing.
            _maxTimeOfADay = int.Parse(BusinessServices.BusinessRuleServices.Configuration.GetValue(MAXTIMEOFADAY, "3420"));
            // bool.Parse accepts True or False in any letter case, which matches the text that
            // bool.ToString writes in Save.
            _showDailySchedule = bool.Parse(BusinessServices.BusinessRuleServices.Configuration.GetValue(SHOWDAILYSCHEDULE, "false"));
            _maxGATInCUT = int.Parse(BusinessServices.BusinessRuleServices.Configuration.GetValue(MAXGATINCUT, "1"));
        }

        public void Save()
        {
            // Only this key is saved with a description text; every other key passes an empty
            // string.
            BusinessServices.BusinessRuleServices.Configuration.Save(MAXSPOTSOFATAPEINADAY, "Max spots of a tape in a day", _maxSpotsOfATapeInADay.ToString());
            BusinessServices.BusinessRuleServices.Configuration.Save(RANGE1, "", _range1.ToString());
            BusinessServices.BusinessRuleServices.Configuration.Save(RANGE2, "", _range2.ToString());
            BusinessServices.BusinessRuleServices.Configuration.Save(NEXTSPOT1, "", _nextSpot1.ToString());
            BusinessServices.BusinessRuleServices.Configuration.Save(NEXTSPOT2, "", _nextSpot2.ToString());
            BusinessServices.BusinessRuleServices.Configuration.Save(MAXTIMEOFADAY, "", _maxTimeOfADay.ToString());
            BusinessServices.BusinessRuleServices.Configuration.Save(SHOWDAILYSCHEDULE, "", _showDailySchedule.ToString());
            BusinessServices.BusinessRuleServices.Configuration.Save(MAXGATINCUT, "",_maxGATInCUT.ToString());
        }

        #endregion methods

        #region property grid controls
        /// <summary>
        /// Static backing field: the value belongs to the type, so setting it through any BookRules
        /// instance changes it for all of them.
        /// </summary>
        private static int _maxSpotsOfATapeInADay = 0;

        /// <summary>
        /// DisplayName, Description and Category set the label, help text and group the property
        /// grid shows; storage uses only the key constants.
        /// </summary>
        [DisplayName("Số spot tối đa trong 1 ngày của 1 mã băng")]
        [Description("Max spots of a tape in a day")]
        [Category("Booking rules")]
        public int MaxSpotsOfATapeInADay
        {
            get { return _maxSpotsOfATapeInADay; }
            set { _maxSpotsOfATapeInADay = value; }
        }

        private static int _range1;

        [Description("Range 1")]
        [DisplayName("Book liên tiếp trong các ngày 1")]
        [Category("Book a tape in a range of days 1")]
        public int Range1
        {
            get { return _range1; }
            set { _range1 = value; }
        }

        private static int _nextSpot1 = 0;

        [DisplayName("Số ngày tiếp theo được để được phép book tiếp 1")]
        [Description("Next spots 1")]
        [Category("Book a tape in a range of days 1")]
        public int NextSpot1
        {
            get { return _nextSpot1; }
            set { _nextSpot1 = value; }
        }

        private static int _range2;

        [Description("Range 2")]
        [DisplayName("Book liên tiếp trong các ngày q")]
        [Category("Book a tape in a range of days 2")]
        public int Range2
        {
            get { return _range2; }
            set { _range2 = value; }
        }

        private static int _nextSpot2;

        [DisplayName("Số ngày tiếp theo được để được phép book tiếp 2")]
        [Description("Next spots 2")]
        [Category("Book a tape in a range of days 2")]
        public int NextSpot2
        {
            get { return _nextSpot2; }
            set { _nextSpot2 = value; }
        }
        
        private static int _maxTimeOfADay;

        [Description("Max time of a day (s)")]
        [DisplayName("Tổng thời lượng tối đa trong 1 ngày")]
        [Category("Booking rules")]
        public int MaxTimeOfADay
        {
            get { return _maxTimeOfADay; }
            set { _maxTimeOfADay = value; }
        }

        private static bool _showDailySchedule;
        [DisplayName("Hiển thị lịch ngày khi book spot ưu tiên")]
        [Description("Open daily schedule form when book a priority spot")]
        [Category("Booking spots")]

        public bool ShowDailySchedule
        {
            get { return _showDailySchedule; }
            set { _showDailySchedule = value; }
        }

        #endregion 

        #endregion config properties

        #region settings

        /// <summary>
        /// Created once at type initialization through the empty constructor, so it holds nothing
        /// of its own and reads and writes the shared static fields.
        /// </summary>
        private static BookRules _settings = new BookRules();
        public static BookRules Settings { get { return _settings; } }
        #endregion settings

        /// <summary>
        /// Declared outside the config-properties region, but loaded and saved with the other
        /// settings under the MAXGATINCUT key.
        /// </summary>
        private static int _maxGATInCUT;
        [DisplayName("Số gạt tối đa trong 1 CUT")]
        [Category("Booking spots")]
        [Description("Số gạt tối đa trong 1 CUT")]
        public int MaxGATINCUT
        {
            get { return _maxGATInCUT; }
            set { _maxGATInCUT = value; }
        }
    }
}
