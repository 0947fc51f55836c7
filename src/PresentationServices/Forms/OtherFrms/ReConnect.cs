using System.Windows.Forms;

namespace TVAMS.PresentationServices.Forms.OtherFrms
{
    /// <summary>
    /// The "reconnecting to the server" notice; closed once the connection is back.
    /// </summary>
    public class ReConnect : Form
    {
        private static ReConnect _current;

        public ReConnect()
        {
            Text = "Đang kết nối lại máy chủ...";
            _current = this;
        }

        public static void CloseReconnect()
        {
            if (_current != null && !_current.IsDisposed)
                _current.Close();
            _current = null;
        }
    }
}
