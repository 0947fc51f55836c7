// Stand-in for DevExpress.XtraReports.UI (DevExpress WinForms, the vendor's library, not available
// here): XtraReport, the base of the program's report classes. Instead of laying out bands, its
// preview is a modal window showing the bound table under the report's title (DisplayName, or
// its class name).
using System.ComponentModel;
using DevExpress.StandIns;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : Component
    {
        public object DataSource { get; set; }

        /// <summary>The report's title.</summary>
        public string DisplayName { get; set; }

        /// <summary>Shows the bound table in a modal window under the report's title.</summary>
        public void ShowPreview()
        {
            using (var window = Previews.TableWindow(string.IsNullOrEmpty(DisplayName) ? GetType().Name : DisplayName, DataSource))
                window.ShowDialog();
        }
    }
}
