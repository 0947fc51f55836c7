/*
 * Sign-in dialog that checks the typed name and password with SecurityManager.Authenticate. On
 * success it loads that user's record into TVAMSContext.User and closes with OK. Enter presses
 * Đăng nhập through AcceptButton, and Escape or Thoát closes with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TVAMS.BusinessServices.BusinessObjects;
using TVAMS.Context;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.Security;

namespace TVAMS.PresentationServices.Forms
{
    /// <summary>
    /// Sign-in window: closes with OK once SecurityManager accepts the user, who is then the
    /// context's user.
    /// </summary>
    public class LoginFrm : Form
    {
        private TextBox textBox_UserName;
        private TextBox textBox_Password;
        private Button button_Login;
        private Button button_Exit;

        public LoginFrm()
        {
            Text = "Đăng nhập";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(320, 130);

            Controls.Add(new Label { Text = "Tên đăng nhập", Location = new Point(12, 18), AutoSize = true });
            Controls.Add(new Label { Text = "Mật khẩu", Location = new Point(12, 50), AutoSize = true });
            textBox_UserName = new TextBox { Name = "textBox_UserName", Location = new Point(110, 15), Width = 195 };
            textBox_Password = new TextBox { Name = "textBox_Password", Location = new Point(110, 47), Width = 195, UseSystemPasswordChar = true };
            button_Login = new Button { Name = "button_Login", Text = "Đăng nhập", Location = new Point(110, 88), Width = 95 };
            // Setting DialogResult on the button closes the dialog with Cancel without needing a
            // Click handler.
            button_Exit = new Button { Name = "button_Exit", Text = "Thoát", Location = new Point(210, 88), Width = 95, DialogResult = DialogResult.Cancel };
            button_Login.Click += new EventHandler(button_Login_Click);
            Controls.AddRange(new Control[] { textBox_UserName, textBox_Password, button_Login, button_Exit });
            AcceptButton = button_Login;
            CancelButton = button_Exit;
        }

        private void button_Login_Click(object sender, EventArgs e)
        {
            // Only the name is trimmed. The password is kept exactly as typed, so leading or
            // trailing spaces count.
            Credential credential = new Credential { Username = textBox_UserName.Text.Trim(), Password = textBox_Password.Text };
            if (!SecurityManager.Authenticate(credential))
            {
                MessageBox.Show("Tên đăng nhập hoặc mật khẩu không đúng, hoặc tài khoản đã hết hạn sử dụng.",
                    "Đăng nhập", MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBox_Password.SelectAll();
                textBox_Password.Focus();
                return;
            }
            // The record is fetched by the same trimmed name that was authenticated. The cast
            // throws if GetUserByUserName returns something that is not an AppUserDTO.
            TVAMSContext.User = (AppUserDTO)AppUser.GetUserByUserName(credential.Username);
            DialogResult = DialogResult.OK;
        }
    }
}
