// Stand-in for DevExpress.XtraReports.UI (DevExpress WinForms, the vendor's library, not available
// here): XtraReport, the base of the program's report classes. Instead of laying out bands, its
// preview is a modal window showing the bound table under the report's name (its class name).
using System.ComponentModel;
using DevExpress.StandIns;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : Component
    {
        public object DataSource { get; set; }

        /// <summary>Shows the bound table in a modal window titled with the report's class name.</summary>
        public void ShowPreview()
        {
            using (var window = Previews.TableWindow(GetType().Name, DataSource))
                window.ShowDialog();
        }
    }
}
