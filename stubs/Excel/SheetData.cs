// Stand-in for Microsoft Office Excel interop (Microsoft.Office.Interop.Excel), which can't be had here:
// reads the workbook through ExcelDataReader instead of Excel. Internal: the cells of one sheet, read in
// full through ExcelDataReader's row loop and kept in memory.
using System;
using System.Collections.Generic;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    internal sealed class SheetData
    {
        private readonly List<object[]> _rows;

        private SheetData(List<object[]> rows)
        {
            _rows = rows;
        }

        /// <summary>Reads every row of the reader's current (first) sheet; row 1 of the sheet is index 0.</summary>
        internal static SheetData ReadCurrentSheet(IExcelDataReader reader)
        {
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                int count = reader.FieldCount;
                object[] row = new object[count];
                for (int i = 0; i < count; i++)
                    row[i] = Normalize(reader.GetValue(i));
                rows.Add(row);
            }
            return new SheetData(rows);
        }

        /// <summary>The value of the cell at 1-based row and column, or null when empty or beyond the data.</summary>
        internal object Get(int row, int column)
        {
            if (row < 1 || row > _rows.Count)
                return null;
            object[] cells = _rows[row - 1];
            if (column < 1 || column > cells.Length)
                return null;
            return cells[column - 1];
        }

        // Excel's COM Value gives text as string, every number as double and date-formatted numbers as
        // DateTime; ExcelDataReader's values are brought to the same types.
        private static object Normalize(object value)
        {
            if (value == null || value is DBNull)
                return null;
            if (value is string || value is double || value is DateTime || value is bool)
                return value;
            if (value is TimeSpan)
                return DateTime.FromOADate(((TimeSpan)value).TotalDays);
            if (value is int || value is long || value is short || value is byte || value is sbyte
                || value is uint || value is ulong || value is ushort || value is float || value is decimal)
                return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }
    }
}
