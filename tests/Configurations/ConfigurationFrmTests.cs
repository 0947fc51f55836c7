/*
 * Drives ConfigurationFrm only through controls found by name. Open selects a config in the combo
 * box, and Property reaches a setting on the PropertyGrid's selected object through
 * TypeDescriptor. The tests set a value, click Save, reopen the form and compare, then check the
 * text stored in the Configuration table under the setting's code.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TVAMS.PresentationServices.Forms.OtherFrms;
using Xunit;

namespace TVAMS.Tests.Configurations
{
    public class ConfigurationFrmTests
    {
        /// <summary>
        /// Starts the test database before building the form, then shows it and selects the config
        /// whose Name matches; First throws if there is none.
        /// </summary>
        private static ConfigurationFrm Open(string configName)
        {
            TestDb.Start();
            ConfigurationFrm form = new ConfigurationFrm();
            form.Show();
            ComboBox configs = (ComboBox)form.Controls.Find("comboBox_Config", true)[0];
            configs.SelectedItem = configs.Items.Cast<object>().First(c => ((TVAMS.Configurations.Config)c).Name == configName);
            return form;
        }

        /// <summary>
        /// Returns the descriptor together with the grid's current selected object, so callers get
        /// or set the value on the very object that the grid edits.
        /// </summary>
        private static PropertyDescriptor Property(ConfigurationFrm form, string name, out object settings)
        {
            settings = ((PropertyGrid)form.Controls.Find("propertyGrid_Config", true)[0]).SelectedObject;
            return TypeDescriptor.GetProperties(settings)[name];
        }

        /// <summary>
        /// Each row gives the config name, the property name, the Configuration code it is stored
        /// under (which can differ from the property, as with Name2), and the value.
        /// </summary>
        [Theory]
        [InlineData("Booking Rules", "MaxSpotsOfATapeInADay", "MaxSpotsOfATapeInADay", 5)]
        [InlineData("Cấu hình Chữ Ký CNFS", "Name2", "NameSignatureCCNFS", "Nguyễn Văn A")]
        [InlineData("Cấu hình tên công ty", "CompanyName", "TENCONGTY1", "Công ty Truyền hình")]
        public void A_setting_saved_in_the_window_shows_again_when_it_reopens(string configName, string property, string key, object value)
        {
            object settings;
            // Removing the row first means Save has to write it, so the final checks cannot pass
            // on an older stored value.
            TestDb.Exec("DELETE FROM Configuration WHERE Code = @p0", key);
            using (ConfigurationFrm form = Open(configName))
            {
                Property(form, property, out settings).SetValue(settings, value);
                ((Button)form.Controls.Find("button_Save", true)[0]).PerformClick();
                // The value is changed after saving and not saved again; the reopened form must
                // show the saved value, not this one.
                Property(form, property, out settings).SetValue(settings, value is int ? (object)0 : "");  // not saved
            }
            using (ConfigurationFrm form = Open(configName))
                Assert.Equal(value, Property(form, property, out settings).GetValue(settings));
            // The value is stored as text, for example 5 as "5".
            Assert.Equal(value.ToString(), TestDb.Query("SELECT Value FROM Configuration WHERE Code = @p0", key)[0][0]);
        }

        [Fact]
        public void Booking_rules_without_rows_show_their_defaults()
        {
            object settings;
            // Without its row, MaxTimeOfADay still shows 3420, so the value comes from the
            // settings object and not from the table.
            TestDb.Exec("DELETE FROM Configuration WHERE Code = 'MaxTimeOfADay'");
            using (ConfigurationFrm form = Open("Booking Rules"))
                Assert.Equal(3420, Property(form, "MaxTimeOfADay", out settings).GetValue(settings));
        }
    }
}
