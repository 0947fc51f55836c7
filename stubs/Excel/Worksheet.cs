// Stand-in for Microsoft Office Excel interop (Microsoft.Office.Interop.Excel), which can't be had here:
// reads the workbook through ExcelDataReader instead of Excel. The sheet's cells were read into memory
// when the workbook was opened.
namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        private readonly SheetData _data;

        internal Worksheet(SheetData data)
        {
            _data = data;
        }

        /// <summary>
        /// The rectangle spanning Cell1 and Cell2. Each may be an A1-style address ("L5", "$L$5", or
        /// "L5:AI5" for Cell1 alone) or a Range; Cell2 may be Type.Missing. Throws ArgumentException on
        /// an address that is not a cell or a cell rectangle.
        /// </summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            CellArea area = CellArea.FromArgument(Cell1, "Cell1");
            if (!CellArea.IsMissing(Cell2))
                area = area.Span(CellArea.FromArgument(Cell2, "Cell2"));
            return new Range(_data, area);
        }

        /// <summary>Every cell of the sheet; index it with Cells[row, column].</summary>
        public Range Cells
        {
            get { return new Range(_data, CellArea.WholeSheet); }
        }
    }
}
