/*
 * Opens the database, and shows an error box and quits if that throws, then returns when the
 * licence check fails. Each pass of the loop shows the login dialog and runs the main window. The
 * loop repeats only while the closed window's LoggedOut is true, and a cancelled login ends it;
 * after that the database is stopped.
 */
using System;
using System.Windows.Forms;
using DataAccessServices;
using TVAMS.PresentationServices.Forms;
using TVAMS.Security;

namespace TVAMS
{
    static class Program
    {
        /// <summary>
        /// Config and database, then the licence, then the login window and the main window;
        /// after Đăng xuất the login window comes back.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, or WinForms throws InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                DBAccess.StartDB();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Không kết nối được cơ sở dữ liệu: " + ex.Message, "TVAMS", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            SecurityManager.LoadLicense();
            if (!SecurityManager.ValidateLicense())
                return;
            bool loggedOut = true;
            while (loggedOut)
            {
                using (LoginFrm login = new LoginFrm())
                    if (login.ShowDialog() != DialogResult.OK)
                        break;
                MainFrm main = new MainFrm();
                Application.Run(main);
                loggedOut = main.LoggedOut;
            }
            DBAccess.StopDB();
        }
    }
}
