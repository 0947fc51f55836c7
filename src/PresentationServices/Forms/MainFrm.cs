/*
 * An MDI container whose menu builds a new child window on every click, so the same screen can be
 * open more than once. Reference lists open the generic ManageInfoFrm, each with a different
 * business controller. Schedules open BroadcastScheduleFrm in its daily or monthly shape, and
 * reports go through ReportFilterFrm. Book import runs on the UI thread after a file is chosen and
 * then shows its message text in a modal box. Đăng xuất signs the user off, clears the context
 * user and sets LoggedOut before closing, so a caller can tell a logout from Thoát.
 */
using System;
using System.Windows.Forms;
using TVAMS.BusinessServices.UCController;
using TVAMS.Context;
using TVAMS.PresentationServices.Forms.ListFrms;
using TVAMS.PresentationServices.Forms.OtherFrms;
using TVAMS.PresentationServices.Forms.Reports;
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
            // The title is set once here, so a user should be in the context before this window is
            // created.
            Text = "TVAMS - " + TVAMSContext.GetCurrentUsername();
            Size = new System.Drawing.Size(1024, 700);
            WindowState = FormWindowState.Maximized;
            IsMdiContainer = true;
            menuStrip = new MenuStrip();
            ToolStripMenuItem system = new ToolStripMenuItem("Hệ thống");
            system.DropDownItems.Add("Cấu hình", null, delegate { Open(new ConfigurationFrm()); });
            system.DropDownItems.Add("Nhật ký", null, delegate { Open(new AuditListFrm()); });
            system.DropDownItems.Add("Đăng xuất", null, new EventHandler(menuItem_Logout_Click));
            system.DropDownItems.Add("Thoát", null, delegate { Close(); });
            menuStrip.Items.Add(system);
            ToolStripMenuItem lists = new ToolStripMenuItem("Danh mục");
            lists.DropDownItems.Add("Loại hợp đồng", null, delegate { Open(new ManageInfoFrm(new UCManageContractTypeCtrl(), "Loại hợp đồng")); });
            lists.DropDownItems.Add("Buổi phát sóng", null, delegate { Open(new ManageInfoFrm(new UCManageDaySessionCtrl(), "Buổi phát sóng")); });
            lists.DropDownItems.Add("Khuyến mãi", null, delegate { Open(new ManageInfoFrm(new UCManagePromotionCtrl(), "Khuyến mãi")); });
            lists.DropDownItems.Add("Slot", null, delegate { Open(new ManageInfoFrm(new UCManageSlotCtrl(), "Slot")); });
            lists.DropDownItems.Add("Khách hàng", null, delegate { Open(new CustomerListFrm()); });
            lists.DropDownItems.Add("Quota", null, delegate { Open(new QuotaListFrm()); });
            menuStrip.Items.Add(lists);
            ToolStripMenuItem schedules = new ToolStripMenuItem("Lịch");
            schedules.DropDownItems.Add("Nhập lịch book từ Excel", null, new EventHandler(menuItem_ImportBook_Click));
            schedules.DropDownItems.Add("Lịch phát sóng ngày", null, delegate { Open(new BroadcastScheduleFrm(false)); });
            schedules.DropDownItems.Add("Lịch phát sóng tháng", null, delegate { Open(new BroadcastScheduleFrm(true)); });
            schedules.DropDownItems.Add("In lịch phát sóng", null, delegate { Open(new PrintScheduleFrm()); });
            menuStrip.Items.Add(schedules);
            ToolStripMenuItem reports = new ToolStripMenuItem("Báo biểu");
            // The advertising reports open without the permission check that the accounting
            // reports go through.
            reports.DropDownItems.Add("Báo biểu quảng cáo", null, delegate { ReportFilterFrm filter = new ReportFilterFrm { MdiParent = this }; filter.DisplayAdvertisingReports(); });
            reports.DropDownItems.Add("Báo biểu kế toán", null, new EventHandler(menuItem_FinanceReports_Click));
            menuStrip.Items.Add(reports);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
        }

        private void Open(Form form)
        {
            // Each child belongs to this window and closes with it.
            form.MdiParent = this;
            form.Show();
        }

        private void menuItem_ImportBook_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Excel (*.xls;*.xlsx)|*.xls;*.xlsx", Title = "Nhập lịch book từ Excel" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                string msg = "";
                // The return value is ignored. Whatever the import put into msg is shown, whether
                // it worked or not, and an empty msg shows an empty box.
                new UCImportBookCtrl().Import(dialog.FileName, ref msg);
                using (Form report = new Form { Text = "Nhập lịch book", ClientSize = new System.Drawing.Size(640, 420) })
                {
                    report.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = msg });
                    report.ShowDialog(this);
                }
            }
        }

        private void menuItem_FinanceReports_Click(object sender, EventArgs e)
        {
            ReportFilterFrm filter = new ReportFilterFrm { MdiParent = this };
            // The filter form is created first because it is the object asked for
            // FinancePermission. When permission is refused, it is disposed without ever being
            // shown.
            if (filter.FinancePermission)
                filter.DisplayFinaceReports();
            else
            {
                filter.Dispose();
                MessageBox.Show("Bạn không có quyền xem báo biểu kế toán.", "Báo biểu kế toán", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>True when the window closed through Đăng xuất, so the login window comes back.</summary>
        public bool LoggedOut { get; private set; }

        private void menuItem_Logout_Click(object sender, EventArgs e)
        {
            SecurityManager.Logout(TVAMSContext.GetCurrentUsername());
            TVAMSContext.User = null;
            // Set before Close so that code reading LoggedOut after the window closes sees true.
            // Closing through Thoát or the window frame leaves it false.
            LoggedOut = true;
            Close();
        }
    }
}
