// Stand-in for Microsoft Office Excel interop (Microsoft.Office.Interop.Excel), which can't be had here:
// reads the workbook through ExcelDataReader instead of Excel. Only the first sheet is kept, and it is
// the active sheet.
namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        private readonly Workbooks _owner;
        private readonly Worksheet _firstSheet;

        internal Workbook(Workbooks owner, SheetData firstSheet)
        {
            _owner = owner;
            _firstSheet = new Worksheet(firstSheet);
        }

        /// <summary>The first sheet of the workbook, as a Worksheet.</summary>
        public object ActiveSheet
        {
            get { return _firstSheet; }
        }

        /// <summary>
        /// Removes the workbook from the application's open workbooks. The file was opened read-only
        /// and is already closed, so the arguments are ignored and nothing is saved.
        /// </summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            _owner.Remove(this);
        }
    }
}
