// Stand-in for Microsoft Office Excel interop (Microsoft.Office.Interop.Excel), which can't be had here:
// reads the workbook through ExcelDataReader instead of Excel. No Excel process is started, so there is
// nothing to make visible, and Quit() only closes the open workbooks.
using System;

namespace Microsoft.Office.Interop.Excel
{
    public class ApplicationClass
    {
        private readonly Workbooks _workbooks = new Workbooks();

        public ApplicationClass()
        {
        }

        public Workbooks Workbooks
        {
            get { return _workbooks; }
        }

        /// <summary>The most recently opened workbook that is still open, or null when none is.</summary>
        public Workbook ActiveWorkbook
        {
            get { return _workbooks.Active; }
        }

        /// <summary>Closes every workbook still open, as Excel does when it quits.</summary>
        public void Quit()
        {
            while (_workbooks.Active != null)
                _workbooks.Active.Close(false, Type.Missing, Type.Missing);
        }
    }
}
