/*
 * Tests SecurityManager against the test database: licence loading and the login-to-logout path
 * through the real windows, authentication, permission rights, admin checks, contract ownership,
 * price permission and audit rows. Each test makes its own users, resources and groups with fresh
 * codes through TestDb. It then sets the signed-in user through TestDb.SignIn or
 * TVAMSContext.User. That static user is shared, so each test sets it before the calls that read
 * it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TVAMS.Context;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.PresentationServices.Forms;
using TVAMS.Security;
using Xunit;

namespace TVAMS.Tests.Security
{
    public class SecurityManagerTests
    {
        [Fact]
        public void Start_and_sign_in_reaches_the_main_window_and_sign_out_returns()
        {
            // The data layer must be started before the licence calls and the login window touch
            // the database.
            TestDb.Start();
            Assert.True(SecurityManager.LoadLicense());
            Assert.True(SecurityManager.ValidateLicense());

            using (LoginFrm login = new LoginFrm())
            {
                // Showing the form creates its controls. Find with true also searches nested
                // containers.
                login.Show();
                login.Controls.Find("textBox_UserName", true)[0].Text = "Administrator";
                login.Controls.Find("textBox_Password", true)[0].Text = "Admin@123";
                ((Button)login.Controls.Find("button_Login", true)[0]).PerformClick();
                // The login window reports success through its DialogResult being OK.
                Assert.Equal(DialogResult.OK, login.DialogResult);
            }
            Assert.Equal("Administrator", TVAMSContext.GetCurrentUsername());

            using (MainFrm main = new MainFrm())
            {
                // The first top-level menu holds the sign-out item, which is found by its
                // displayed text.
                ToolStripMenuItem system = (ToolStripMenuItem)main.MainMenuStrip.Items[0];
                system.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Đăng xuất").PerformClick();
                Assert.True(main.LoggedOut);
            }
            // Signing out clears the context user, so the current user name comes back null.
            Assert.Null(TVAMSContext.GetCurrentUsername());
        }

        [Fact]
        public void Authenticate_refuses_a_wrong_password_an_unknown_user_and_a_user_out_of_date()
        {
            // With the defaults, the user is valid from yesterday to tomorrow. expired runs from
            // ten days ago to yesterday, and notYet from tomorrow to ten days on, so neither
            // covers today.
            AppUserDTO user = TestDb.NewUser();
            AppUserDTO expired = TestDb.NewUser(validFromDays: -10, validToDays: -1);
            AppUserDTO notYet = TestDb.NewUser(validFromDays: 1, validToDays: 10);

            Assert.False(SecurityManager.Authenticate(new Credential { Username = user.UserName, Password = "wrong" }));
            Assert.False(SecurityManager.Authenticate(new Credential { Username = TestDb.NewCode("nobody"), Password = TestDb.PASSWORD }));
            Assert.False(SecurityManager.Authenticate(new Credential { Username = expired.UserName, Password = TestDb.PASSWORD }));
            Assert.False(SecurityManager.Authenticate(new Credential { Username = notYet.UserName, Password = TestDb.PASSWORD }));
            // Only the right password, on an existing user valid today, passes.
            Assert.True(SecurityManager.Authenticate(new Credential { Username = user.UserName, Password = TestDb.PASSWORD }));
        }

        [Fact]
        public void GetPermission_gives_the_rights_of_the_rows_valid_today()
        {
            AppUserDTO user = TestDb.NewUser();
            Guid resource = TestDb.NewResource(TestDb.NewCode("RES"));
            // A user row with mask 1|4 = 5 and a group row with mask 2 are both valid today and
            // combine to 7. The 8|16 row ended yesterday.
            TestDb.Grant(user.ID, Guid.Empty, resource, 1 | 4);
            TestDb.Grant(Guid.Empty, TestDb.NewGroup(TestDb.NewCode("G"), user.ID), resource, 2);
            TestDb.Grant(user.ID, Guid.Empty, resource, 8 | 16, -10, -1);
            TestDb.SignIn(user);

            // GetPermission takes the resource code, not its ID, so the code is read back.
            TVAMS.Security.Permission rights = SecurityManager.GetPermission(TestDb.Query("SELECT Code FROM Resource WHERE ID = @p0", resource)[0][0]);

            Assert.True(rights.CanCreate);
            Assert.True(rights.CanRead);
            Assert.True(rights.CanUpdate);
            // Delete and reject stay false, so the lapsed row adds no rights.
            Assert.False(rights.CanDelete);
            Assert.False(rights.CanReject);
        }

        [Fact]
        public void GetPermission_gives_all_to_Administrator_and_nothing_without_a_user()
        {
            // The user name alone grants everything: there is no ID, no user row and no
            // "AnyResource" row.
            TestDb.SignIn(new AppUserDTO { UserName = "Administrator" });
            TVAMS.Security.Permission admin = SecurityManager.GetPermission("AnyResource");
            Assert.True(admin.CanCreate && admin.CanRead && admin.CanUpdate && admin.CanDelete && admin.CanReject);

            // With no signed-in user, every right is false.
            TVAMSContext.User = null;
            TVAMS.Security.Permission none = SecurityManager.GetPermission("AnyResource");
            Assert.False(none.CanCreate || none.CanRead || none.CanUpdate || none.CanDelete || none.CanReject);
        }

        [Fact]
        public void IsAdminAuthorizated_holds_for_Administrator_and_kind_2_only()
        {
            TestDb.SignIn(new AppUserDTO { UserName = "Administrator" });
            Assert.True(SecurityManager.IsAdminAuthorizated());
            // A user of kind 2 counts as admin even under a user name other than Administrator.
            TestDb.SignIn(TestDb.NewUser(kind: 2));
            Assert.True(SecurityManager.IsAdminAuthorizated());
            TestDb.SignIn(TestDb.NewUser(kind: 1));
            Assert.False(SecurityManager.IsAdminAuthorizated());
        }

        [Fact]
        public void Employee_lets_the_contract_s_own_employee_edit_it()
        {
            // A non-empty employee ID makes NewUser insert the matching Employee row.
            AppUserDTO user = TestDb.NewUser(employeeID: Guid.NewGuid());
            AppUserDTO other = TestDb.NewUser(employeeID: Guid.NewGuid());
            Guid customer = Guid.NewGuid(), contract = Guid.NewGuid();
            TestDb.Exec("INSERT INTO Customer (ID, Code, Name) VALUES (@p0, @p1, @p1)", customer, TestDb.NewCode("CUS"));
            TestDb.Exec("INSERT INTO Contract (ID, Code, CustomerID, EmployeeID) VALUES (@p0, @p1, @p2, @p3)", contract, TestDb.NewCode("C"), customer, user.EmployeeID);

            TestDb.SignIn(user);
            Assert.True(SecurityManager.Employee("Contract", contract));
            // A contract ID with no row in the database also gives true.
            Assert.True(SecurityManager.Employee("Contract", Guid.NewGuid()));
            TestDb.SignIn(other);
            // Another employee gets false for the contract that names the first employee.
            Assert.False(SecurityManager.Employee("Contract", contract));
        }

        [Fact]
        public void GetPricePermission_compares_the_sales_groups_of_the_user_and_the_owner()
        {
            // The code is fixed rather than fresh, so the resource is created only when absent.
            if (TestDb.Query("SELECT ID FROM Resource WHERE Code = 'DenyGetPrice'").Length == 0)
                TestDb.NewResource("DenyGetPrice");
            Guid denyGetPrice = Guid.Parse(TestDb.Query("SELECT ID FROM Resource WHERE Code = 'DenyGetPrice'")[0][0]);
            AppUserDTO user = TestDb.NewUser(), colleague = TestDb.NewUser(), stranger = TestDb.NewUser();
            // The signed-in user gets a mask-2 grant on DenyGetPrice.
            TestDb.Grant(user.ID, Guid.Empty, denyGetPrice, 2);
            // Group codes start with "SALES-". The user and colleague share one group and the
            // stranger is alone in another.
            TestDb.NewGroup(TestDb.NewCode("SALES-"), user.ID, colleague.ID);
            TestDb.NewGroup(TestDb.NewCode("SALES-"), stranger.ID);
            TestDb.SignIn(user);

            Assert.True(SecurityManager.GetPricePermission(colleague.ID));
            Assert.False(SecurityManager.GetPricePermission(stranger.ID));
        }

        [Fact]
        public void Audit_writes_the_user_resource_object_time_and_action()
        {
            AppUserDTO user = TestDb.NewUser();
            string resourceCode = TestDb.NewCode("RES");
            Guid resource = TestDb.NewResource(resourceCode);
            Guid obj = Guid.NewGuid();
            TestDb.SignIn(user);
            // One second of slack lets the stored time compare as not earlier than this point.
            DateTime before = DateTime.Now.AddSeconds(-1);

            Assert.True(SecurityManager.Audit(BusinessObjects.ObjectCommand.Create, resourceCode, obj, "created"));
            Assert.True(SecurityManager.Audit(BusinessObjects.ObjectCommand.Update, resourceCode, obj, "updated"));
            Assert.True(SecurityManager.Audit(BusinessObjects.ObjectCommand.Delete, resourceCode, obj, "deleted"));
            // An unknown resource code makes Audit return false and write no row, so the query
            // below finds exactly three rows.
            Assert.False(SecurityManager.Audit(BusinessObjects.ObjectCommand.Create, TestDb.NewCode("NORES"), obj, "x"));

            // Ordering by Action puts Create, Update and Delete in that order, and the loop
            // expects Action values 0, 1 and 2 for them.
            string[][] rows = TestDb.Query("SELECT UserID, ResourceID, AccessedObject, Description, Action, [Time] FROM Audit WHERE ObjectID = @p0 ORDER BY Action", obj);
            Assert.Equal(3, rows.Length);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(user.ID, Guid.Parse(rows[i][0]));
                Assert.Equal(resource, Guid.Parse(rows[i][1]));
                Assert.Equal(resourceCode, rows[i][2]);
                Assert.Equal(i.ToString(), rows[i][4]);
                Assert.True(DateTime.Parse(rows[i][5]) >= before);
            }
            Assert.Equal(new[] { "created", "updated", "deleted" }, rows.Select(r => r[3]).ToArray());
        }
    }
}
