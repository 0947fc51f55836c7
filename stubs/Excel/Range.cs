// Stand-in for Microsoft Office Excel interop (Microsoft.Office.Interop.Excel), which can't be had here:
// reads the workbook through ExcelDataReader instead of Excel. A Range is a rectangle of the sheet read
// into memory at Open; its values come back as Excel's COM interop gives them.
using System;

namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        // Above this many cells get_Value/Value2 refuse instead of allocating (e.g. Worksheet.Cells).
        private const long MaxCellsInArray = 16L * 1024 * 1024;

        private readonly SheetData _data;
        private readonly CellArea _area;

        internal Range(SheetData data, CellArea area)
        {
            _data = data;
            _area = area;
        }

        internal CellArea Area
        {
            get { return _area; }
        }

        /// <summary>The same cells.</summary>
        public Range Cells
        {
            get { return this; }
        }

        /// <summary>
        /// The one cell at RowIndex, ColumnIndex counted from this range's top-left cell (1, 1), as a
        /// Range. The indexes are numbers; ColumnIndex may also be column letters ("D"). Throws when
        /// the cell falls outside the sheet.
        /// </summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = CellArea.IndexArgument(RowIndex, "RowIndex", false);
                int col = CellArea.IndexArgument(ColumnIndex, "ColumnIndex", true);
                return new Range(_data, _area.CellAt(row, col));
            }
        }

        /// <summary>
        /// The cells as a 2-D object[,] with lower bounds (1, 1), even for one cell. Empty cells are
        /// null, text is string, numbers are double, dates are DateTime, booleans are bool.
        /// </summary>
        public object get_Value(object RangeValueDataType)
        {
            return ToArray(false);
        }

        /// <summary>
        /// One cell: its value, or null when empty. Several cells: an object[,] with lower bounds (1, 1).
        /// As in Excel, dates come back as OLE Automation doubles here.
        /// </summary>
        public object Value2
        {
            get
            {
                if (_area.RowCount == 1 && _area.ColumnCount == 1)
                    return ToValue2(_data.Get(_area.Top, _area.Left));
                return ToArray(true);
            }
        }

        private Array ToArray(bool value2)
        {
            if ((long)_area.RowCount * _area.ColumnCount > MaxCellsInArray)
                throw new NotSupportedException("The range " + _area + " is too large to read into an array.");
            Array values = Array.CreateInstance(typeof(object), new[] { _area.RowCount, _area.ColumnCount }, new[] { 1, 1 });
            for (int r = 1; r <= _area.RowCount; r++)
            {
                for (int c = 1; c <= _area.ColumnCount; c++)
                {
                    object v = _data.Get(_area.Top + r - 1, _area.Left + c - 1);
                    values.SetValue(value2 ? ToValue2(v) : v, r, c);
                }
            }
            return values;
        }

        private static object ToValue2(object v)
        {
            return v is DateTime ? (object)((DateTime)v).ToOADate() : v;
        }
    }
}
