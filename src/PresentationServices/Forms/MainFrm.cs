using System;
using System.Windows.Forms;
using TVAMS.Context;
using TVAMS.PresentationServices.Forms.OtherFrms;
using TVAMS.Security;

namespace TVAMS.PresentationServices.Forms
{
    /// <summary>
    /// The main window: a menu whose items open the screens of each job.
    /// </summary>
    public class MainFrm : Form
    {
        private MenuStrip menuStrip;

        public MainFrm()
        {
            Text = "TVAMS - " + TVAMSContext.GetCurrentUsername();
            Size = new System.Drawing.Size(1024, 700);
            WindowState = FormWindowState.Maximized;
            IsMdiContainer = true;
            menuStrip = new MenuStrip();
            ToolStripMenuItem system = new ToolStripMenuItem("Hệ thống");
            system.DropDownItems.Add("Cấu hình", null, delegate { new ConfigurationFrm { MdiParent = this }.Show(); });
            system.DropDownItems.Add("Đăng xuất", null, new EventHandler(menuItem_Logout_Click));
            system.DropDownItems.Add("Thoát", null, delegate { Close(); });
            menuStrip.Items.Add(system);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
        }

        /// <summary>True when the window closed through Đăng xuất, so the login window comes back.</summary>
        public bool LoggedOut { get; private set; }

        private void menuItem_Logout_Click(object sender, EventArgs e)
        {
            SecurityManager.Logout(TVAMSContext.GetCurrentUsername());
            TVAMSContext.User = null;
            LoggedOut = true;
            Close();
        }
    }
}
