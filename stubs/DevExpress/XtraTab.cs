// Stand-in for DevExpress.XtraTab (DevExpress WinForms, the vendor's library, not available here):
// the WinForms TabControl and TabPage with the DevExpress names for the selected page and its
// change event.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class TabPageChangedEventArgs : EventArgs
    {
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class XtraTabPage : TabPage
    {
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        // A page chosen before it was added (the designer does that) is selected once it is added.
        private XtraTabPage _pending;

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set
            {
                if (value != null && !TabPages.Contains(value))
                    _pending = value;
                else
                    SelectedTab = value;
            }
        }

        public int SelectedTabPageIndex
        {
            get { return SelectedIndex; }
        }

        public event TabPageChangedEventHandler SelectedPageChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            TabPageChangedEventHandler handler = SelectedPageChanged;
            if (handler != null) handler(this, new TabPageChangedEventArgs());
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (_pending != null && e.Control == _pending)
            {
                _pending = null;
                SelectedTab = (TabPage)e.Control;
            }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
