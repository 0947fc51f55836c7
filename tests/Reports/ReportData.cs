/*
 * Builds, once per test run, the booking, contract, section, schedule and spots that the report
 * tests query, then reads back the block, product and schedule codes the report filters need. It
 * first starts the test database, then fills in the contract and section that the booking created.
 * It books spots on three days of the month and edits them afterwards with UPDATE statements. The
 * blanket broadcast update has to run before the two per-day exceptions, so that the exceptions
 * are not overwritten.
 */
using System;
using TVAMS.Tests.Booking;
using TVAMS.Tests.BusinessServices;
using TVAMS.UTIL;

namespace TVAMS.Tests.Reports
{
    /// <summary>
    /// Rows every report reads, made once: a booking of May 2031 with spots on three days (one at
    /// a priority position, one not broadcast, one cancelled), a contract type, an employee, a GRP row, a standard
    /// duration and a tape never booked; the section's BookPolicy 2 with a value of 9,000,000 and a 10% bonus discount.
    /// </summary>
    public class ReportData
    {
        /// <summary>
        /// First day of the report month; the report tests set their from-dates to it and their
        /// to-dates to its last day.
        /// </summary>
        public static readonly DateTime Month = new DateTime(2031, 5, 1);
        /// <summary>
        /// Filled on the first read of Shared and kept for the rest of the run; there is no
        /// locking, and TestDb's assembly attribute runs tests one at a time.
        /// </summary>
        private static ReportData _shared;

        public readonly BookingData Booking;
        public readonly string Block, Product, BookScheduler, CustomerCode;

        public static ReportData Shared
        {
            get { return _shared ?? (_shared = new ReportData()); }
        }

        private ReportData()
        {
            // Forces TestDb's static constructor to run, so the data layer points at the test
            // database before any row is written.
            TestDb.Start();
            Booking = new BookingData(Month, Month.GetLastDateOfMonth());
            CustomerCode = Booking.Customer;
            Guid employee = Rows.Insert("INSERT INTO Employee (ID, Code, Name) VALUES (@p0, @p1, 'Nhân viên')", TestDb.NewCode("NV"));
            Guid contractType = Rows.Insert("INSERT INTO ContractType (ID, Code, Name, ContractSectionID) VALUES (@p0, @p1, 'Loại', @p2)", TestDb.NewCode("LHD"), Guid.Empty);
            // The parameters are out of order in the SQL: @p3/@p4 give a validity from one month
            // before to two months after the report month, and @p5 signs the contract on the
            // month's second day.
            TestDb.Exec("UPDATE Contract SET ContractTypeID = @p1, EmployeeID = @p2, SignDate = @p5, ValidFrom = @p3, ValidTo = @p4, Status = 0, Content = 'Hợp đồng' WHERE ID = @p0",
                Booking.ContractID, contractType, employee, Month.AddMonths(-1), Month.AddMonths(2), Month.AddDays(1));
            // The section uses the same validity window as the contract, so the report month lies
            // inside both.
            TestDb.Exec("UPDATE ContractSection SET ContractTypeID = @p1, EmployeeID = @p2, ValidFrom = @p3, ValidTo = @p4, Value = 9000000, BookPolicy = 2, BonusDiscount = 10," +
                " CType = 1, IncomePolicy = 0, PriorityPolicy = 1, Description = 'Điều khoản' WHERE ID = @p0",
                Booking.SectionID, contractType, employee, Month.AddMonths(-1), Month.AddMonths(2));
            Rows.Insert("INSERT INTO GRP (ID, TapeID, ContractSectionID, BookMonth, RequestGRP, GPRP, CPRP, MaxGRP, PurchaseGRP) VALUES (@p0, @p1, @p2, @p3, 10, 2, 300000, 12, 0)",
                Booking.TapeID, Booking.SectionID, Month);
            Rows.Insert("INSERT INTO StdDuration (ID, Code, Name, MinDur, MaxDur, Ratio) VALUES (@p0, @p1, @p1, 15, 30, 1)", TestDb.NewCode("STD"));
            // Each side of the comma join is narrowed to one ID, so the result has one row holding
            // the block code and the product code. If either row were missing, codes[0] would
            // throw.
            string[][] codes = TestDb.Query("SELECT b.Code, p.Code FROM SubBlock sb JOIN Block b ON b.ID = sb.BlockID, Tape t JOIN Product p ON p.ID = t.ProductID WHERE sb.ID = @p0 AND t.ID = @p1",
                Booking.CutID, Booking.TapeID);
            Block = codes[0][0];
            Product = codes[0][1];

            Guid schedule = Booking.NewSchedule();
            BookScheduler = TestDb.Query("SELECT Code FROM BookScheduler WHERE ID = @p0", schedule)[0][0];
            TestDb.Exec("UPDATE BookScheduler SET ValidFrom = @p1, ValidTo = @p2, Note = 'Ghi chú', RegisterDate = @p1 WHERE ID = @p0", schedule, Month, Month.GetLastDateOfMonth());
            // Month is day 1, so AddDays(day - 1) lands on days 2, 9 and 16; day 9 gets positions
            // A and B and the others only A, for four spots in all.
            foreach (int day in new[] { 2, 9, 16 })
                foreach (char pos in day == 9 ? "AB" : "A")
                    Booking.Book(schedule, Month.AddDays(day - 1), pos);
            // Marks every spot of the schedule as broadcast at its scheduled time with Priority 1.
            // The two updates below then override single days, so their order matters.
            TestDb.Exec("UPDATE Spot SET BroadcastTime = ScheduleTime, IsBroadcast = 1, SpotFree = 0, PriorityFree = 0, Priority = 1, Policty = 0 WHERE BookScheudlerID = @p0", schedule);
            // AddDays(15) is day 16: that spot is set to status 2 and not broadcast.
            TestDb.Exec("UPDATE Spot SET Status = 2, IsBroadcast = 0 WHERE BookScheudlerID = @p0 AND BookDate = @p1", schedule, Month.AddDays(15));
            // AddDays(1) is day 2: that spot stays booked but is marked not broadcast, which
            // leaves only the two day-9 spots broadcast.
            TestDb.Exec("UPDATE Spot SET IsBroadcast = 0 WHERE BookScheudlerID = @p0 AND BookDate = @p1", schedule, Month.AddDays(1));
            TestDb.Exec("UPDATE Block SET MaxBookDuration = 600 WHERE Code = @p0", Block);
            TestDb.Exec("UPDATE SubBlock SET MaxDuration = 180, Status = 2 WHERE ID = @p0", Booking.CutID);
            // The block group is inserted inline, and Rows.Insert's returned ID becomes @p1 of the
            // block update.
            TestDb.Exec("UPDATE Block SET BlockGroupID = @p1 WHERE Code = @p0", Block,
                Rows.Insert("INSERT INTO BlockGroup (ID, Name, Code) VALUES (@p0, @p1, @p1)", TestDb.NewCode("BG")));
            // INSERT…SELECT copies ProductID from the booked tape, so the new 15-second tape has
            // the same product but no spots.
            TestDb.Exec("INSERT INTO Tape (ID, Code, Name, Duration, ProductID, Status) SELECT @p0, @p1, @p1, 15, ProductID, 1 FROM Tape WHERE ID = @p2",
                Guid.NewGuid(), TestDb.NewCode("BH"), Booking.TapeID);
        }
    }
}
