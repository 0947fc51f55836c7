// Stand-in for Microsoft Office Excel interop (Microsoft.Office.Interop.Excel), which can't be had here:
// the workbook is read through ExcelDataReader instead of Excel. XlPlatform carries Excel's real values.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlPlatform
    {
        xlMacintosh = 1,
        xlWindows = 2,
        xlMSDOS = 3
    }
}
