// Stand-in for Microsoft Office Excel interop (Microsoft.Office.Interop.Excel), which can't be had here:
// reads the workbook through ExcelDataReader instead of Excel. Open reads the whole first sheet into
// memory and closes the file at once; nothing is ever written back.
using System;
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks
    {
        private readonly List<Workbook> _open = new List<Workbook>();

        internal Workbooks()
        {
        }

        internal Workbook Active
        {
            get { return _open.Count == 0 ? null : _open[_open.Count - 1]; }
        }

        /// <summary>
        /// Opens the file read-only (.xls or .xlsx, whatever ExcelReaderFactory.CreateReader recognises)
        /// and makes it the active workbook. Only Filename and a non-empty string Password are used; the
        /// other arguments are accepted as Excel takes them and ignored. Throws when the file is missing,
        /// locked, encrypted with another password, not a workbook, or has no worksheet.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format,
            object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin,
            object Delimiter, object Editable, object Notify, object Converter, object AddToMru,
            object Local, object CorruptLoad)
        {
            if (string.IsNullOrEmpty(Filename))
                throw new ArgumentException("No file name was given.", "Filename");

            string fullPath = Path.GetFullPath(Filename);
            ExcelReaderConfiguration config = new ExcelReaderConfiguration();
            string password = Password as string;
            if (!string.IsNullOrEmpty(password))
                config.Password = password;

            SheetData firstSheet;
            using (FileStream stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream, config))
            {
                // A workbook always has a sheet; none found means the parts that list the sheets are
                // missing or broken (xl/workbook.xml lists no sheet), which Excel refuses to open.
                if (reader.ResultsCount < 1)
                    throw new InvalidDataException("No worksheet was found in \"" + fullPath + "\".");
                firstSheet = SheetData.ReadCurrentSheet(reader);
            }

            Workbook book = new Workbook(this, firstSheet);
            _open.Add(book);
            return book;
        }

        internal void Remove(Workbook book)
        {
            _open.Remove(book);
        }
    }
}
