using System;
using System.Linq;

namespace TVAMS.Tests.BusinessServices
{
    /// <summary>
    /// The rows the manage-screen objects refer to, inserted with the fewest columns the schema
    /// asks for; each returns the new row's ID.
    /// </summary>
    static class Rows
    {
        /// <summary>Runs sql with a new ID as @p0 and the values as @p1, @p2, ….</summary>
        public static Guid Insert(string sql, params object[] values)
        {
            Guid id = Guid.NewGuid();
            TestDb.Exec(sql, new object[] { id }.Concat(values).ToArray());
            return id;
        }

        public static Guid NewSection(Guid? contractTypeID = null, Guid? customerID = null)
        {
            Guid customer = customerID ?? Insert("INSERT INTO Customer (ID, Code) VALUES (@p0, @p1)", TestDb.NewCode("KH"));
            Guid contract = Insert("INSERT INTO Contract (ID, Code, CustomerID) VALUES (@p0, @p1, @p2)", TestDb.NewCode("HD"), customer);
            return Insert("INSERT INTO ContractSection (ID, Code, ContractID, ContractTypeID) VALUES (@p0, @p1, @p2, @p3)",
                TestDb.NewCode("DK"), contract, contractTypeID);
        }

        public static Guid NewBlock(Guid? daySessionID = null)
        {
            return Insert("INSERT INTO Block (ID, Code, Name, DaySessionID) VALUES (@p0, @p1, @p1, @p2)", TestDb.NewCode("B"), daySessionID);
        }

        public static Guid NewSubBlock(Guid blockID, int order)
        {
            return Insert("INSERT INTO SubBlock (ID, BlockID, Code, Name, [Order]) VALUES (@p0, @p1, @p2, @p2, @p3)",
                blockID, TestDb.NewCode("CUT"), order);
        }

        public static Guid NewSlot(Guid subBlockID, DateTime from, DateTime to, Guid priceID, Guid policyID, Guid programID)
        {
            return Insert("INSERT INTO Slot (ID, SubBlockID, WeekDay, StartDate, EndDate, PriceID, PriorityPolicyID, ProgramID)" +
                " VALUES (@p0, @p1, 1, @p2, @p3, @p4, @p5, @p6)", subBlockID, from, to, priceID, policyID, programID);
        }

        /// <summary>A spot booked into the slot on that date, on a schedule of its own.</summary>
        public static Guid NewSpot(Guid slotID, DateTime bookDate)
        {
            Guid scheduler = Insert("INSERT INTO BookScheduler (ID, Code) VALUES (@p0, @p1)", TestDb.NewCode("BS"));
            return Insert("INSERT INTO Spot (ID, SlotID, BookScheudlerID, BookDate) VALUES (@p0, @p1, @p2, @p3)", slotID, scheduler, bookDate);
        }
    }
}
