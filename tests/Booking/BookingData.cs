/*
 * Seeds one set of linked rows for booking tests and builds booking workbooks from them. The
 * constructor inserts the rows in foreign-key order, and each insert's returned Guid links the
 * later rows. It keeps the codes and IDs that tests need in public fields. NewSchedule and Book
 * then work on those rows through UCBookCtrl. Workbook writes a small .xlsx whose cells carry the
 * same codes, so an import finds the seeded section, channel, tape and CUT. A test can change a
 * code field or MonthCell before calling Workbook to make the sheet name something that does not
 * exist.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Text;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.BusinessServices.UCController;
using TVAMS.Tests.BusinessServices;
using TVAMS.UTIL;

namespace TVAMS.Tests.Booking
{
    /// <summary>
    /// What a booking needs, made afresh: a customer's contract section, a 30-second tape of a
    /// product, a channel, and one CUT of a printed block with a slot for every weekday between
    /// from and to, priced 1,000,000 a spot with a 20% surcharge at position B.
    /// </summary>
    public class BookingData
    {
        /// <summary>
        /// These codes go into the rows and, for Section, Chanel, Tape and Cut, into the workbook
        /// cells. Changing one after construction alters only what Workbook and Book use, not the
        /// rows already inserted.
        /// </summary>
        public string Customer = TestDb.NewCode("KH"), Contract = TestDb.NewCode("HD"), Section = TestDb.NewCode("DK"),
            Tape = TestDb.NewCode("BH"), Chanel = TestDb.NewCode("K"), Cut = TestDb.NewCode("CUT");
        /// <summary>
        /// Set by the constructor from the returned IDs. CutID is the SubBlock row that all seven
        /// slots hang on.
        /// </summary>
        public Guid SectionID, ContractID, TapeID, ChanelID, CutID;
        /// <summary>The text of the month cell T2 when set, instead of the month as "MM/yyyy".</summary>
        public string MonthCell;

        /// <summary>
        /// The block name and the seven slots all run from `from` to `to` as given. cutMaxDuration
        /// becomes the SubBlock's MaxDuration, so with the 30-second tape a limit of 60 fits
        /// exactly two spots.
        /// </summary>
        public BookingData(DateTime from, DateTime to, int cutMaxDuration = 0)
        {
            // Each insert fills @p1 onwards from its arguments, with @p0 as the row ID. The
            // returned Guid is passed to later inserts, so this order must follow the foreign
            // keys: customer, contract, section; category, product, tape.
            Guid customer = Rows.Insert("INSERT INTO Customer (ID, Code, Name, PrintedName) VALUES (@p0, @p1, @p1, @p1)", Customer);
            ContractID = Rows.Insert("INSERT INTO Contract (ID, Code, CustomerID) VALUES (@p0, @p1, @p2)", Contract, customer);
            SectionID = Rows.Insert("INSERT INTO ContractSection (ID, Code, ContractID, Discount, PriorityDiscount, BonusDiscount) VALUES (@p0, @p1, @p2, 0, 0, 0)", Section, ContractID);
            ChanelID = Rows.Insert("INSERT INTO Chanel (ID, Code, Name) VALUES (@p0, @p1, @p1)", Chanel);
            Guid category = Rows.Insert("INSERT INTO ProductCategory (ID, Code, Name) VALUES (@p0, @p1, @p1)", TestDb.NewCode("NH"));
            Guid product = Rows.Insert("INSERT INTO Product (ID, Code, Name, ProductCategoryID, BrandName) VALUES (@p0, @p1, @p1, @p2, @p1)", TestDb.NewCode("SP"), category);
            Guid adType = Rows.Insert("INSERT INTO AdType (ID, Code, Name, Style) VALUES (@p0, @p1, @p1, 0)", TestDb.NewCode("AT"));
            // A duration of 30 seconds lies inside the price detail's 0–60 range below, so this
            // tape is priced at 1,000,000.
            TapeID = Rows.Insert("INSERT INTO Tape (ID, Code, Name, Duration, AddTypeID, ProductID) VALUES (@p0, @p1, @p1, 30, @p2, @p3)", Tape, adType, product);
            Guid session = Rows.Insert("INSERT INTO DaySession (ID, Code, Name) VALUES (@p0, @p1, @p1)", TestDb.NewCode("DS"));
            // The block and its name both span 19:00–19:10 on a dummy date, which the daily order
            // view shows as "19:00 - 19:10".
            Guid block = Rows.Insert("INSERT INTO Block (ID, Code, Name, Status, DaySessionID, StartTime, EndTime) VALUES (@p0, @p1, @p1, 2, @p2, '1900-01-01T19:00:00', '1900-01-01T19:10:00')",
                TestDb.NewCode("B"), session);
            Rows.Insert("INSERT INTO BlockNames (ID, Name, BlockID, StartDate, EndDate, StartTime, EndTime) VALUES (@p0, @p1, @p2, @p3, @p4, '1900-01-01T19:00:00', '1900-01-01T19:10:00')",
                TestDb.NewCode("BN"), block, from, to);
            CutID = Rows.Insert("INSERT INTO SubBlock (ID, BlockID, Code, Name, [Order], MaxDuration) VALUES (@p0, @p1, @p2, @p2, 1, @p3)", block, Cut, cutMaxDuration);
            Guid price = Rows.Insert("INSERT INTO Price (ID, Code, Name) VALUES (@p0, @p1, @p1)", TestDb.NewCode("BG"));
            Guid adTypePrice = Rows.Insert("INSERT INTO AdType_Price (ID, Name, Code, AdTypeID, PriceID) VALUES (@p0, @p1, @p1, @p2, @p3)", TestDb.NewCode("AP"), adType, price);
            // There is one price line for any length from 0 to 60 seconds, at 1,000,000 a spot.
            Rows.Insert("INSERT INTO PriceDetail (ID, AdType_PriceID, PriceType, Unit, MinDur, MaxDur, Amount) VALUES (@p0, @p1, 0, 0, 0, 60, 1000000)", adTypePrice);
            Guid policy = Rows.Insert("INSERT INTO PriorityPolicy (ID, Code, Name) VALUES (@p0, @p1, @p1)", TestDb.NewCode("UT"));
            // Only position B has a detail: 20 percent of a 1,000,000 spot gives a priority amount
            // of 200,000, and A gets 0.
            Rows.Insert("INSERT INTO PriorityPolicyDetail (ID, PriorityPolicyID, SpotPos, AddedPercent) VALUES (@p0, @p1, 'B', 20)", policy);
            // WeekDay runs 0 to 6, matching (short)DayOfWeek with Sunday as 0. Any day between
            // from and to therefore finds exactly one slot of the CUT, carrying the price and the
            // policy.
            for (short weekDay = 0; weekDay < 7; weekDay++)
                Rows.Insert("INSERT INTO Slot (ID, SubBlockID, WeekDay, StartDate, EndDate, PriceID, PriorityPolicyID) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    CutID, weekDay, from, to, price, policy);
        }

        /// <summary>A booking schedule of the tape on the channel; its SpotCount as given.</summary>
        public Guid NewSchedule(int spotCount = 0)
        {
            // The returned ID is what UCBookCtrl takes to book spots for this channel, tape and
            // section.
            return Rows.Insert("INSERT INTO BookScheduler (ID, Code, ChanelID, TapeID, ContractSectionID, ContractID, SpotCount) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                TestDb.NewCode("BS"), ChanelID, TapeID, SectionID, ContractID, spotCount);
        }

        /// <summary>Books a spot of the schedule in the CUT on the day at the position (A–E), at the rate card's price.</summary>
        public void Book(Guid schedule, DateTime day, char pos)
        {
            // The spot is priced first, then booked at that price and priority. The letter becomes
            // a SpotPos by its offset from 'A', so 'B' gives PosA + 1.
            UCBookCtrl ctrl = new UCBookCtrl(schedule);
            decimal price, priority, amount; int order; decimal duration;
            ctrl.GetPriceOfSpot(Cut, day, pos, out price, out priority, 0, out order, out duration);
            ctrl.BookASpot(Cut, day, SpotPos.PosA + (pos - 'A'), pos.ToString(), ref price, ref priority, out amount, 0, DateTimeUtil.FixedDate);
        }

        /// <summary>
        /// A booking sheet laid out as UCImportBookCtrl reads it: T2 the month "MM/yyyy", L5 the
        /// brand, AF5 the channel, Z4 the section, X7 the tape, and from row 12 one row per CUT
        /// (column D) with its day cells from column H.
        /// </summary>
        public string Workbook(DateTime month, string brand, params string[][] cutAndDays)
        {
            // Only sheetData is written, with every text as an inline string, so the package needs
            // no shared-string part.
            StringBuilder sheet = new StringBuilder("<worksheet xmlns=\"" + MAIN + "\"><sheetData>");
            // MonthCell wins when set, so a test can feed a month the import cannot read.
            // Otherwise month 3 of a year becomes "03/" plus the four-digit year, in the invariant
            // culture so the thread's culture cannot change it.
            sheet.Append("<row r=\"2\">" + Cell("T2", MonthCell ?? month.ToString("MM/yyyy", CultureInfo.InvariantCulture)) + "</row>");
            sheet.Append("<row r=\"4\">" + Cell("M4", "x") + Cell("Z4", Section) + "</row>");
            sheet.Append("<row r=\"5\">" + Cell("L5", brand) + Cell("AF5", Chanel) + "</row>");
            sheet.Append("<row r=\"7\">" + Cell("X7", Tape) + "</row>");
            // Each array is one row: element 0 is the CUT code in column D, and element n is the
            // text for day n of the month. Array i lands on row 12 + i.
            for (int i = 0; i < cutAndDays.Length; i++)
            {
                sheet.Append("<row r=\"" + (12 + i) + "\">" + Cell("D" + (12 + i), cutAndDays[i][0]));
                // Day n goes to column 7 + n, so day 1 is H. Null or empty texts get no cell at
                // all.
                for (int day = 1; day < cutAndDays[i].Length; day++)
                    if (!string.IsNullOrEmpty(cutAndDays[i][day]))
                        sheet.Append(Cell(Column(7 + day) + (12 + i), cutAndDays[i][day]));
                sheet.Append("</row>");
            }
            sheet.Append("</sheetData></worksheet>");

            // A new file in the temp folder, named from a fresh code. The caller gets the path,
            // and nothing here deletes the file.
            string path = Path.Combine(Path.GetTempPath(), TestDb.NewCode("book") + ".xlsx");
            // Disposing the archive at the end of this using writes the zip's central directory,
            // so the file can be read only after the block exits.
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // The workbook names one sheet whose relationship rId1 points, through the rels
                // part, at worksheets/sheet1.xml.
                Put(zip, "xl/workbook.xml", "<workbook xmlns=\"" + MAIN + "\" xmlns:r=\"" + REL + "\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Put(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + REL + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                Put(zip, "xl/worksheets/sheet1.xml", sheet.ToString());
            }
            return path;
        }

        private const string MAIN = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private const string REL = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        private static string Cell(string address, string text)
        {
            // Escape replaces XML special characters such as < and &, so any code or brand text
            // stays well-formed inside the t element.
            return "<c r=\"" + address + "\" t=\"inlineStr\"><is><t>" + SecurityElement.Escape(text) + "</t></is></c>";
        }

        private static string Column(int number)
        {
            // Turns a 1-based column number into one or two letters. 8 gives H, and 38 (the column
            // of day 31) gives 'A' + 0 then 'A' + 37 % 26 = 'L', which is AL.
            return number <= 26 ? ((char)('A' + number - 1)).ToString() : ((char)('A' + (number - 1) / 26 - 1)).ToString() + (char)('A' + (number - 1) % 26);
        }

        private static void Put(ZipArchive zip, string name, string xml)
        {
            // The writer uses UTF-8 without a byte order mark. Disposing it closes the entry
            // stream, which Create mode needs before the next CreateEntry.
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                writer.Write(xml);
        }
    }
}
