// Stand-in for DevExpress.XtraEditors.Repository (DevExpress WinForms, the vendor's library, not
// available here): the editors' Properties bags. They hold the settings the designers set and pass
// them to their WinForms-based editor (a check box's caption, a combo box's items, a date editor's
// formats); editor buttons are only kept.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>CheckEdit.Properties: Caption is the check box's text.</summary>
    public class RepositoryItemCheckEdit : ISupportInitialize
    {
        private string _caption;
        internal Action<string> CaptionChanged;

        internal RepositoryItemCheckEdit()
        {
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; CaptionChanged?.Invoke(value); }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>ComboBoxEdit.Properties: Items are the combo box's own items.</summary>
    public class RepositoryItemComboBox : ISupportInitialize
    {
        internal RepositoryItemComboBox(ComboBox.ObjectCollection items)
        {
            Buttons = new List<EditorButton>();
            Items = items;
        }

        public List<EditorButton> Buttons { get; private set; }

        public ComboBox.ObjectCollection Items { get; private set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>
    /// DateEdit.Properties: DisplayFormat is how the date is shown; EditFormat and Mask.EditMask
    /// are also tried when typed text is read back.
    /// </summary>
    public class RepositoryItemDateEdit : ISupportInitialize
    {
        internal Action Changed;

        internal RepositoryItemDateEdit()
        {
            Buttons = new List<EditorButton>();
            DisplayFormat = new FormatInfo();
            EditFormat = new FormatInfo();
            DisplayFormat.Changed = () => Changed?.Invoke();
            Mask = new MaskSettings();
            VistaTimeProperties = new VistaTimeSettings();
        }

        public List<EditorButton> Buttons { get; private set; }

        public FormatInfo DisplayFormat { get; private set; }

        public FormatInfo EditFormat { get; private set; }

        public MaskSettings Mask { get; private set; }

        public VistaTimeSettings VistaTimeProperties { get; private set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        public class MaskSettings
        {
            internal MaskSettings()
            {
            }

            public string EditMask { get; set; }
        }

        /// <summary>The time part's settings; only its buttons are kept.</summary>
        public class VistaTimeSettings : ISupportInitialize
        {
            internal VistaTimeSettings()
            {
                Buttons = new List<EditorButton>();
            }

            public List<EditorButton> Buttons { get; private set; }

            void ISupportInitialize.BeginInit() { }
            void ISupportInitialize.EndInit() { }
        }
    }
}
