// Stand-in for Microsoft Office Excel interop (Microsoft.Office.Interop.Excel), which can't be had here:
// reads the workbook through ExcelDataReader instead of Excel. Internal: a rectangle of cells and the
// parsing of A1-style addresses.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Holds a rectangle of sheet cells as inclusive 1-based bounds, builds it from A1 text, a
    /// Range or index arguments, and turns it back into A1 text.
    /// </summary>
    internal struct CellArea
    {
        internal const int MaxRow = 1048576;
        internal const int MaxColumn = 16384; // XFD

        internal static readonly CellArea WholeSheet = new CellArea(1, 1, MaxRow, MaxColumn);

        internal readonly int Top;
        internal readonly int Left;
        internal readonly int Bottom;
        internal readonly int Right;

        private CellArea(int top, int left, int bottom, int right)
        {
            Top = top;
            Left = left;
            Bottom = bottom;
            Right = right;
        }

        internal int RowCount { get { return Bottom - Top + 1; } }
        internal int ColumnCount { get { return Right - Left + 1; } }

        internal static bool IsMissing(object argument)
        {
            return argument == null || argument is Missing || argument == Type.Missing;
        }

        /// <summary>The smallest rectangle holding both areas, as Excel's Range(Cell1, Cell2) gives.</summary>
        internal CellArea Span(CellArea other)
        {
            return new CellArea(Math.Min(Top, other.Top), Math.Min(Left, other.Left),
                Math.Max(Bottom, other.Bottom), Math.Max(Right, other.Right));
        }

        /// <summary>The one cell at (row, column) counted from this area's top-left cell as (1, 1).</summary>
        internal CellArea CellAt(int row, int column)
        {
            long r = (long)Top + row - 1;
            long c = (long)Left + column - 1;
            // A cell outside the sheet throws ArgumentOutOfRangeException here, whereas Excel
            // interop reports such a failure as a COMException.
            if (r < 1 || r > MaxRow || c < 1 || c > MaxColumn)
                throw new ArgumentOutOfRangeException("RowIndex, ColumnIndex",
                    string.Format(CultureInfo.InvariantCulture, "Cell ({0}, {1}) relative to {2} is outside the sheet.", row, column, this));
            return new CellArea((int)r, (int)c, (int)r, (int)c);
        }

        internal static CellArea FromArgument(object argument, string parameterName)
        {
            Range range = argument as Range;
            if (range != null)
                return range.Area;
            string text = argument as string;
            if (text == null)
                throw new ArgumentException("Expected an A1-style address or a Range, got " +
                    (IsMissing(argument) ? "nothing" : argument.GetType().Name) + ".", parameterName);
            return Parse(text, parameterName);
        }

        /// <summary>Parses "A1", "$A$1" or "A1:B2" (letters in either case). Throws ArgumentException otherwise.</summary>
        internal static CellArea Parse(string address, string parameterName)
        {
            string[] parts = address.Split(':');
            if (parts.Length == 1)
            {
                int row, col;
                ParseCell(parts[0], address, parameterName, out row, out col);
                return new CellArea(row, col, row, col);
            }
            if (parts.Length == 2)
            {
                int r1, c1, r2, c2;
                ParseCell(parts[0], address, parameterName, out r1, out c1);
                ParseCell(parts[1], address, parameterName, out r2, out c2);
                return new CellArea(Math.Min(r1, r2), Math.Min(c1, c2), Math.Max(r1, r2), Math.Max(c1, c2));
            }
            // Whole-column or whole-row addresses such as "A:A" or "1:1", names and R1C1 text end
            // up as ArgumentException here or in ParseCell. Excel accepts those forms and reports
            // a bad address as a COMException.
            throw BadAddress(address, parameterName);
        }

        private static void ParseCell(string cell, string address, string parameterName, out int row, out int col)
        {
            int i = 0;
            if (i < cell.Length && cell[i] == '$') i++;
            int letterStart = i;
            long c = 0;
            while (i < cell.Length && IsAsciiLetter(cell[i]))
            {
                c = c * 26 + (char.ToUpperInvariant(cell[i]) - 'A' + 1);
                if (c > MaxColumn) throw BadAddress(address, parameterName);
                i++;
            }
            if (i == letterStart) throw BadAddress(address, parameterName);
            if (i < cell.Length && cell[i] == '$') i++;
            int digitStart = i;
            long r = 0;
            while (i < cell.Length && cell[i] >= '0' && cell[i] <= '9')
            {
                r = r * 10 + (cell[i] - '0');
                if (r > MaxRow) throw BadAddress(address, parameterName);
                i++;
            }
            if (i == digitStart || i != cell.Length || r < 1) throw BadAddress(address, parameterName);
            row = (int)r;
            col = (int)c;
        }

        /// <summary>A row or column index argument: a whole number, or for a column also its letters.</summary>
        internal static int IndexArgument(object argument, string parameterName, bool lettersAllowed)
        {
            if (IsMissing(argument))
                throw new ArgumentException("An index is required.", parameterName);
            string text = argument as string;
            if (text != null)
            {
                int number;
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    return number;
                if (lettersAllowed)
                {
                    int row, col;
                    ParseCell(text + "1", text, parameterName, out row, out col);
                    return col;
                }
                throw new ArgumentException("Not a number: \"" + text + "\".", parameterName);
            }
            double d = Convert.ToDouble(argument, CultureInfo.InvariantCulture);
            if (d != Math.Floor(d) || d < int.MinValue || d > int.MaxValue)
                throw new ArgumentException("Not a whole number: " + d.ToString(CultureInfo.InvariantCulture) + ".", parameterName);
            return (int)d;
        }

        private static bool IsAsciiLetter(char ch)
        {
            return (ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z');
        }

        private static ArgumentException BadAddress(string address, string parameterName)
        {
            return new ArgumentException("Not a valid A1-style cell address: \"" + address + "\".", parameterName);
        }

        internal static string ColumnLetters(int column)
        {
            StringBuilder sb = new StringBuilder();
            while (column > 0)
            {
                int rem = (column - 1) % 26;
                sb.Insert(0, (char)('A' + rem));
                column = (column - 1) / 26;
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            string first = ColumnLetters(Left) + Top.ToString(CultureInfo.InvariantCulture);
            if (RowCount == 1 && ColumnCount == 1)
                return first;
            return first + ":" + ColumnLetters(Right) + Bottom.ToString(CultureInfo.InvariantCulture);
        }
    }
}
