// Stand-in for the DevExpress.XtraEditors editors (DevExpress WinForms, the vendor's library, not
// available here): each editor is a WinForms control (Label, Button, CheckBox, ComboBox) carrying
// the DevExpress members the program uses. DateEdit is a text box with a drop-down MonthCalendar
// that can hold no date; ButtonEdit is a text box with a "..." button. XtraMessageBox is in
// XtraMessageBox.cs.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>Where a SimpleButton draws its image (values as in DevExpress).</summary>
    public enum ImageLocation
    {
        TopCenter = 1,
        TopLeft = 2
    }

    /// <summary>A Label; Appearance.Font is used when Appearance.Options.UseFont is set.</summary>
    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject();
            Appearance.Changed = () =>
            {
                if (Appearance.Options.UseFont && Appearance.Font != null) Font = Appearance.Font;
            };
        }

        public AppearanceObject Appearance { get; private set; }
    }

    /// <summary>A Button that draws its image before its text, or where ImageLocation says.</summary>
    public class SimpleButton : Button
    {
        private ImageLocation _imageLocation;

        public SimpleButton()
        {
            TextImageRelation = TextImageRelation.ImageBeforeText;
            UseVisualStyleBackColor = true;
        }

        public ImageLocation ImageLocation
        {
            get { return _imageLocation; }
            set
            {
                _imageLocation = value;
                if (value == ImageLocation.TopCenter)
                {
                    ImageAlign = ContentAlignment.TopCenter;
                    TextImageRelation = TextImageRelation.ImageAboveText;
                }
                else if (value == ImageLocation.TopLeft)
                {
                    ImageAlign = ContentAlignment.TopLeft;
                    TextImageRelation = TextImageRelation.Overlay;
                }
            }
        }
    }

    /// <summary>A CheckBox; Properties.Caption is its text and EditValue is its checked state.</summary>
    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit();
            Properties.CaptionChanged = caption => Text = caption;
        }

        public RepositoryItemCheckEdit Properties { get; private set; }

        public object EditValue
        {
            get { return Checked; }
            set { Checked = value is bool && (bool)value; }
        }
    }

    /// <summary>A ComboBox that also takes free text; Properties.Items are its items.</summary>
    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDown;
            Properties = new RepositoryItemComboBox(Items);
        }

        public RepositoryItemComboBox Properties { get; private set; }
    }

    /// <summary>
    /// A date editor that may hold no date (EditValue null, DateTime then DateTime.MinValue): a
    /// text box showing the date in Properties.DisplayFormat, and a button that drops down a
    /// MonthCalendar. Typed text is read when the box loses focus or on Enter.
    /// </summary>
    public class DateEdit : UserControl
    {
        private readonly TextBox _box = new TextBox();
        private readonly Button _drop = new Button();
        private System.DateTime? _value;

        public DateEdit()
        {
            Properties = new RepositoryItemDateEdit();
            Properties.Changed = ShowValue;
            _drop.Paint += (s, e) => DrawArrow(e.Graphics, _drop.ClientRectangle);
            _drop.Dock = DockStyle.Right;
            _drop.Width = 20;
            _drop.TabStop = false;
            _drop.Click += (s, e) => DropCalendar();
            _box.Dock = DockStyle.Fill;
            _box.Leave += (s, e) => ReadText();
            _box.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) ReadText();
                else if (e.KeyCode == Keys.Escape) ShowValue();
                else if (e.KeyCode == Keys.Down && e.Alt) DropCalendar();
            };
            Controls.Add(_box);
            Controls.Add(_drop);
            _box.BringToFront();
            Size = new Size(100, 20);
        }

        public RepositoryItemDateEdit Properties { get; private set; }

        /// <summary>The date, or null when there is none.</summary>
        public object EditValue
        {
            get { return _value.HasValue ? (object)_value.Value : null; }
            set
            {
                _value = value is System.DateTime ? (System.DateTime)value : (System.DateTime?)null;
                ShowValue();
            }
        }

        /// <summary>The date, or DateTime.MinValue when there is none.</summary>
        public System.DateTime DateTime
        {
            get { return _value ?? System.DateTime.MinValue; }
            set { EditValue = value; }
        }

        private string DisplayFormatString
        {
            get
            {
                string f = Properties.DisplayFormat.FormatString;
                return string.IsNullOrEmpty(f) ? "d" : f;
            }
        }

        private void ShowValue()
        {
            _box.Text = _value.HasValue ? _value.Value.ToString(DisplayFormatString, CultureInfo.CurrentCulture) : "";
        }

        private void ReadText()
        {
            string text = _box.Text.Trim();
            if (text.Length == 0)
            {
                _value = null;
            }
            else
            {
                string[] formats = new[] { Properties.EditFormat.FormatString, Properties.Mask.EditMask, DisplayFormatString }
                    .Where(f => !string.IsNullOrEmpty(f)).ToArray();
                System.DateTime parsed;
                if (System.DateTime.TryParseExact(text, formats, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out parsed)
                    || System.DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out parsed))
                    _value = parsed;
            }
            ShowValue();
        }

        internal static void DrawArrow(Graphics g, Rectangle r)
        {
            int x = r.Left + r.Width / 2, y = r.Top + r.Height / 2;
            g.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) });
        }

        private void DropCalendar()
        {
            ReadText();
            MonthCalendar calendar = new MonthCalendar { MaxSelectionCount = 1, Font = Font };
            if (_value.HasValue && _value.Value >= calendar.MinDate && _value.Value <= calendar.MaxDate)
                calendar.SetDate(_value.Value);
            // A borderless window under the editor; it closes when it loses focus or on Escape.
            Form drop = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.Manual,
                KeyPreview = true,
                Font = Font,
                Location = PointToScreen(new Point(0, Height)),
                ClientSize = calendar.Size
            };
            drop.Controls.Add(calendar);
            calendar.DateSelected += (s, e) =>
            {
                _value = e.Start.Date;
                ShowValue();
                drop.Close();
            };
            drop.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape) drop.Close();
                else if (e.KeyCode == Keys.Enter) { _value = calendar.SelectionStart.Date; ShowValue(); drop.Close(); }
            };
            drop.Deactivate += (s, e) => drop.Close();
            drop.FormClosed += (s, e) => drop.Dispose();
            drop.Show(FindForm());
            calendar.Focus();
        }
    }

    /// <summary>A text box with a "..." button that raises ButtonClick.</summary>
    public class ButtonEdit : UserControl
    {
        private readonly TextBox _box = new TextBox();
        private readonly Button _button = new Button();

        public ButtonEdit()
        {
            _button.Text = "...";
            _button.Dock = DockStyle.Right;
            _button.Width = 24;
            _button.TabStop = false;
            _button.Click += (s, e) =>
            {
                ButtonPressedEventHandler handler = ButtonClick;
                if (handler != null) handler(this, new ButtonPressedEventArgs());
            };
            _box.Dock = DockStyle.Fill;
            _box.TextChanged += (s, e) => OnTextChanged(e);
            Controls.Add(_box);
            Controls.Add(_button);
            _box.BringToFront();
            Size = new Size(100, 20);
        }

        public override string Text
        {
            get { return _box.Text; }
            set { _box.Text = value; }
        }

        public event ButtonPressedEventHandler ButtonClick;
    }
}
