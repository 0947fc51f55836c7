using System;
using System.Drawing;
using System.Windows.Forms;
using TVAMS.Security;

namespace TVAMS.PresentationServices.Forms.OtherFrms
{
    /// <summary>
    /// Shows the licence the program holds (SecurityManager.GetLicense).
    /// </summary>
    public class ManageLicenseFrm : Form
    {
        public ManageLicenseFrm()
        {
            string maxTime = "", currentTime = "", licenseType = "", user = "";
            bool valid = SecurityManager.GetLicense(ref maxTime, ref currentTime, ref licenseType, ref user);
            Text = "Bản quyền";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(340, 150);
            Controls.Add(new Label
            {
                Location = new Point(12, 12),
                Size = new Size(316, 90),
                Text = string.Format("Loại bản quyền: {0}\nNgười dùng: {1}\nThời hạn: {2}\nHợp lệ: {3}",
                    licenseType, user, maxTime, valid ? "Có" : "Không")
            });
            Button ok = new Button { Text = "Đóng", Location = new Point(250, 112), DialogResult = DialogResult.OK };
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
