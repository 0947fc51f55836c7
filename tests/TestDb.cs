/*
 * Opens the data layer once through its static constructor, pointed at the test configuration file
 * beside the test binaries. Exec and Query pass positional @p0, @p1, … values to DBAccess. The
 * New… helpers and Grant insert rows with fresh GUIDs and codes, and SignIn replaces the static
 * context user. An assembly attribute turns off parallel test runs, since every test shares that
 * user and the database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DataAccessServices;
using TVAMS.Context;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.Encryption;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TVAMS.Tests
{
    /// <summary>
    /// Starts the program's data layer on the tests' database (Global.Test.Config) and makes the
    /// rows a test needs, each with new IDs and codes.
    /// </summary>
    static class TestDb
    {
        /// <summary>
        /// NewUser stores only this password's hash; tests authenticate with the plain text.
        /// </summary>
        public const string PASSWORD = "pw-123";

        static TestDb()
        {
            // The config path has to be set before StartDB reads it.
            TVAMS.Global.Global.Config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Global.Test.Config");
            DBAccess.StartDB();
        }

        /// <summary>
        /// Empty on purpose: any call runs the static constructor first, which opens the database.
        /// </summary>
        public static void Start() { }

        /// <summary>The values as @p0, @p1, ….</summary>
        private static Dictionary<string, object> Params(object[] values)
        {
            Start();
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // The array index becomes the name; for example Exec(sql, id, code) binds @p0 = id and
            // @p1 = code.
            for (int i = 0; i < values.Length; i++)
                parameters.Add("@p" + i, values[i]);
            return parameters;
        }

        public static void Exec(string sql, params object[] values)
        {
            // Each call uses a new DBAccess instance.
            DBAccess.CreateInstance().DAQuery(sql, Params(values));
        }

        public static string[][] Query(string sql, params object[] values)
        {
            string[][] table;
            DBAccess.CreateInstance().DARetrieve(sql, out table, Params(values));
            return table;
        }

        public static string NewCode(string prefix)
        {
            // Appends the first 10 hex digits of a dashless GUID; for example "RES" gives a
            // 13-character code.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static AppUserDTO NewUser(short kind = 0, int validFromDays = -1, int validToDays = 1, Guid employeeID = default(Guid))
        {
            AppUserDTO user = new AppUserDTO
            {
                ID = Guid.NewGuid(),
                UserName = NewCode("user"),
                Password = Encrypter.Hash(PASSWORD),
                Kind = kind,
                EmployeeID = employeeID,
                ValidFromDate = DateTime.Today.AddDays(validFromDays),
                ValidToDate = DateTime.Today.AddDays(validToDays)
            };
            // The Employee row is created only for a real ID, so the user's EmployeeID points at
            // an existing employee.
            if (employeeID != Guid.Empty)
                Exec("INSERT INTO Employee (ID, Code, Name) VALUES (@p0, @p1, @p1)", employeeID, NewCode("E"));
            // An empty employeeID is stored as NULL rather than as the empty GUID.
            Exec("INSERT INTO AppUser (ID, UserName, Password, Kind, EmployeeID, ValidFromDate, ValidToDate) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                user.ID, user.UserName, user.Password, kind, employeeID == Guid.Empty ? (object)DBNull.Value : employeeID,
                user.ValidFromDate, user.ValidToDate);
            return user;
        }

        public static Guid NewResource(string code)
        {
            Guid id = Guid.NewGuid();
            Exec("INSERT INTO Resource (ID, Code, Name) VALUES (@p0, @p1, @p1)", id, code);
            return id;
        }

        public static Guid NewGroup(string code, params Guid[] userIDs)
        {
            Guid id = Guid.NewGuid();
            Exec("INSERT INTO [Group] (ID, Code, Name) VALUES (@p0, @p1, @p1)", id, code);
            // Adds one UserGroup row per user; with no users the group is empty.
            foreach (Guid userID in userIDs)
                Exec("INSERT INTO UserGroup (ID, UserID, GroupID) VALUES (@p0, @p1, @p2)", Guid.NewGuid(), userID, id);
            return id;
        }

        /// <summary>A permission row for a user (or, with a group ID, for a group) valid from..to days from today.</summary>
        public static void Grant(Guid userID, Guid groupID, Guid resourceID, int mask, int fromDays = -1, int toDays = 1)
        {
            // Empty user or group IDs go in as NULL, so a row belongs to the user or to the group.
            // The validity runs from fromDays to toDays relative to today.
            Exec("INSERT INTO Permission (ID, UserID, GroupID, ResourceID, PermissionType, ValidFrom, ValidTo) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                Guid.NewGuid(), userID == Guid.Empty ? (object)DBNull.Value : userID, groupID == Guid.Empty ? (object)DBNull.Value : groupID,
                resourceID, mask, DateTime.Today.AddDays(fromDays), DateTime.Today.AddDays(toDays));
        }

        /// <summary>Makes the user the one signed in.</summary>
        public static void SignIn(AppUserDTO user)
        {
            Start();
            // Writes nothing to the database, so the user need not exist there (the Administrator
            // sign-ins rely on this).
            TVAMSContext.User = user;
        }
    }
}
