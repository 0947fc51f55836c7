using System;
using System.Windows.Forms;
using TVAMS.PresentationServices.ReportController;

namespace TVAMS.PresentationServices.Forms.OtherFrms
{
    /// <summary>
    /// The administrator's report form: the report it runs and the filter chosen, which
    /// GridDataRpt.Execute lists in the report's header.
    /// </summary>
    public class AdminReportFrm : Form
    {
        public ReportName CurrentReport { get; set; }
        public string Customer { get; set; }
        public string Contract { get; set; }
        public string ContractSection { get; set; }
        public string BookSchedule { get; set; }
        public string FromBlock { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
    }
}
