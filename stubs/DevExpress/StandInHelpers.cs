// Internal helpers of the DevExpress WinForms stand-ins (the vendor's library is not available here).
// Instead of the vendor's grid, pivot and chart engines, the stand-ins show their data in the
// read-only DataGridView below, open the small dialogs below, and keep their layouts in plain XML
// files. Everything in this file is internal, so no DevExpress namespace gains a public type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;

namespace DevExpress.StandIns
{
    /// <summary>A control whose data the print preview can show as a table.</summary>
    internal interface IPrintTable
    {
        DataTable GetPrintTable();
    }

    /// <summary>
    /// A DataGridView over a BindingSource. A DataTable source is shown through a DataView of its
    /// own, so filters and sorting stay local to one control. Columns are made by the owner.
    /// </summary>
    internal class BoundGrid : DataGridView
    {
        internal readonly BindingSource Binding = new BindingSource();
        /// <summary>The display format of a column, or null.</summary>
        internal Func<DataGridViewColumn, FormatInfo> FormatOf;
        /// <summary>The row-filter expressions whose matching rows are highlighted.</summary>
        internal Func<IEnumerable<string>> Conditions;
        private HashSet<DataRow> _highlighted;

        internal BoundGrid()
        {
            AutoGenerateColumns = false;
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = true;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            BackgroundColor = SystemColors.Window;
            DataError += (s, e) => e.ThrowException = false;
            Binding.ListChanged += (s, e) => _highlighted = null;
            DataSource = Binding;
        }

        internal void SetSource(object source)
        {
            DataTable table = source as DataTable;
            Binding.DataSource = null;  // a list refilled in place may now end before the old position
            Binding.DataSource = table != null ? new DataView(table) : source;
            _highlighted = null;
        }

        /// <summary>The bindable fields of the source (relations to child lists are left out).</summary>
        internal IEnumerable<PropertyDescriptor> Fields()
        {
            foreach (PropertyDescriptor p in Binding.GetItemProperties(null))
            {
                if (!typeof(IList).IsAssignableFrom(p.PropertyType))
                    yield return p;
            }
        }

        internal Type FieldType(string name)
        {
            PropertyDescriptor p = Fields().FirstOrDefault(f => f.Name == name);
            return p == null ? typeof(object) : p.PropertyType;
        }

        internal DataGridViewColumn AddColumn(string field, Type type, string header, object tag)
        {
            DataGridViewColumn c = type == typeof(bool) || type == typeof(bool?)
                ? (DataGridViewColumn)new DataGridViewCheckBoxColumn()
                : new DataGridViewTextBoxColumn();
            c.Name = field;
            c.DataPropertyName = field;
            c.HeaderText = header;
            c.SortMode = DataGridViewColumnSortMode.Automatic;
            c.Tag = tag;
            Columns.Add(c);
            return c;
        }

        internal List<DataGridViewColumn> VisibleColumns()
        {
            return Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
        }

        internal void ConditionsChanged()
        {
            _highlighted = null;
            Invalidate();
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (e.ColumnIndex < 0 || e.RowIndex < 0) return;
            DataGridViewColumn column = Columns[e.ColumnIndex];
            if (FormatOf != null && !(column is DataGridViewCheckBoxColumn))
            {
                string text = Format(e.Value, FormatOf(column));
                if (text != null)
                {
                    e.Value = text;
                    e.FormattingApplied = true;
                }
            }
            if (IsHighlighted(e.RowIndex))
                e.CellStyle.BackColor = Color.LightYellow;
        }

        /// <summary>The text of a value under a format, or null when the format does not apply.</summary>
        internal static string Format(object value, FormatInfo format)
        {
            if (format == null || format.FormatType == FormatType.None || string.IsNullOrEmpty(format.FormatString)
                || value == null || value is DBNull)
                return null;
            try
            {
                if (format.FormatString.Contains("{"))
                    return string.Format(format.FormatString, value);
                IFormattable f = value as IFormattable;
                return f == null ? null : f.ToString(format.FormatString, CultureInfo.CurrentCulture);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private bool IsHighlighted(int rowIndex)
        {
            if (Conditions == null) return false;
            DataRowView row = Rows[rowIndex].DataBoundItem as DataRowView;
            if (row == null) return false;
            if (_highlighted == null)
            {
                _highlighted = new HashSet<DataRow>();
                foreach (string expression in Conditions())
                {
                    if (string.IsNullOrWhiteSpace(expression)) continue;
                    try
                    {
                        foreach (DataRow r in row.Row.Table.Select(expression))
                            _highlighted.Add(r);
                    }
                    catch (DataException)
                    {
                        // An expression that does not parse or evaluate highlights nothing.
                    }
                }
            }
            return _highlighted.Contains(row.Row);
        }

        /// <summary>The shown rows and columns as text, in display order, for the previews.</summary>
        internal DataTable Snapshot()
        {
            DataTable t = new DataTable();
            List<DataGridViewColumn> columns = VisibleColumns();
            foreach (DataGridViewColumn c in columns)
            {
                string name = c.HeaderText;
                while (t.Columns.Contains(name)) name += " ";
                t.Columns.Add(name);
            }
            foreach (DataGridViewRow r in Rows)
            {
                if (r.IsNewRow) continue;
                object[] values = new object[columns.Count];
                for (int i = 0; i < columns.Count; i++)
                    values[i] = Convert.ToString(r.Cells[columns[i].Index].FormattedValue, CultureInfo.CurrentCulture);
                t.Rows.Add(values);
            }
            return t;
        }
    }

    /// <summary>The small modal dialogs: tick a list, and set a row filter.</summary>
    internal static class Dialogs
    {
        internal static Form NewDialog(string title, int width, int height, Control body, out Button ok)
        {
            Form f = new Form
            {
                Text = title,
                ClientSize = new Size(width, height),
                StartPosition = FormStartPosition.CenterParent,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false
            };
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            Button cancel = new Button { Text = "Hủy", DialogResult = DialogResult.Cancel };
            ok = new Button { Text = "Đồng ý", DialogResult = DialogResult.OK };
            bar.Controls.Add(cancel);
            bar.Controls.Add(ok);
            body.Dock = DockStyle.Fill;
            f.Controls.Add(body);
            f.Controls.Add(bar);
            body.BringToFront();
            f.AcceptButton = ok;
            f.CancelButton = cancel;
            return f;
        }

        internal static DialogResult ShowModal(Form dialog, Control owner)
        {
            Form parent = owner == null ? null : owner.FindForm();
            return parent != null && parent.Visible ? dialog.ShowDialog(parent) : dialog.ShowDialog();
        }

        /// <summary>Lets the user tick items; returns the new states, or null when cancelled.</summary>
        internal static bool[] Checklist(Control owner, string title, IList<string> items, IList<bool> states)
        {
            CheckedListBox list = new CheckedListBox { CheckOnClick = true, IntegralHeight = false };
            for (int i = 0; i < items.Count; i++)
                list.Items.Add(items[i], states[i]);
            Button ok;
            using (Form f = NewDialog(title, 300, 380, list, out ok))
            {
                if (ShowModal(f, owner) != DialogResult.OK) return null;
                bool[] result = new bool[items.Count];
                for (int i = 0; i < items.Count; i++)
                    result[i] = list.GetItemChecked(i);
                return result;
            }
        }

        private sealed class FieldItem
        {
            internal string Name;
            internal string Caption;
            internal Type Type;
            public override string ToString() { return Caption; }
        }

        /// <summary>
        /// Lets the user edit the row filter of a BindingSource over a DataView: pick a field, an
        /// operator and a value to add a condition, or edit the expression itself.
        /// </summary>
        internal static void Filter(Control owner, BindingSource binding, IEnumerable<KeyValuePair<string, string>> fields, string startField)
        {
            // Only a DataView source can be filtered here, and the dialog offers just seven
            // operators. The DevExpress grid filters any bound list, and its filter editor has
            // more operators, such as Between and Is null.
            if (!(binding.List is DataView))
            {
                MessageBox.Show("Chỉ lọc được dữ liệu dạng bảng.", "Lọc dữ liệu");
                return;
            }
            PropertyDescriptorCollection props = binding.GetItemProperties(null);
            ComboBox field = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 170 };
            foreach (KeyValuePair<string, string> p in fields)
            {
                PropertyDescriptor d = props.Find(p.Key, false);
                field.Items.Add(new FieldItem { Name = p.Key, Caption = p.Value, Type = d == null ? typeof(string) : d.PropertyType });
                if (p.Key == startField) field.SelectedIndex = field.Items.Count - 1;
            }
            if (field.SelectedIndex < 0 && field.Items.Count > 0) field.SelectedIndex = 0;
            ComboBox op = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 70 };
            op.Items.AddRange(new object[] { "=", "<>", "<", "<=", ">", ">=", "chứa" });
            op.SelectedIndex = 0;
            TextBox value = new TextBox { Width = 150 };
            Button add = new Button { Text = "Thêm", AutoSize = true };
            Button clear = new Button { Text = "Bỏ lọc", AutoSize = true };
            FlowLayoutPanel row = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32, WrapContents = false };
            row.Controls.AddRange(new Control[] { field, op, value, add, clear });
            TextBox expression = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Text = binding.Filter ?? "" };
            Panel body = new Panel();
            body.Controls.Add(expression);
            body.Controls.Add(row);
            add.Click += (s, e) =>
            {
                FieldItem item = field.SelectedItem as FieldItem;
                if (item == null) return;
                string condition = Condition(item.Name, item.Type, (string)op.SelectedItem, value.Text);
                string current = expression.Text.Trim();
                expression.Text = current.Length == 0 ? condition : "(" + current + ") AND " + condition;
            };
            clear.Click += (s, e) => expression.Text = "";
            Button ok;
            using (Form f = NewDialog("Lọc dữ liệu", 560, 220, body, out ok))
            {
                ok.DialogResult = DialogResult.None;
                ok.Click += (s, e) =>
                {
                    string old = binding.Filter;
                    string text = expression.Text.Trim();
                    try
                    {
                        binding.Filter = text.Length == 0 ? null : text;
                        f.DialogResult = DialogResult.OK;
                    }
                    catch (Exception ex) when (ex is DataException || ex is ArgumentException)
                    {
                        try { binding.Filter = old; } catch (Exception) { }
                        MessageBox.Show("Biểu thức lọc không hợp lệ: " + ex.Message, "Lọc dữ liệu");
                    }
                };
                ShowModal(f, owner);
            }
        }

        private static string Condition(string name, Type type, string op, string text)
        {
            string column = "[" + name.Replace("]", "\\]") + "]";
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (op == "chứa")
            {
                string pattern = text.Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]");
                if (type != typeof(string)) column = "Convert(" + column + ", 'System.String')";
                return column + " LIKE '%" + pattern + "%'";
            }
            return column + " " + op + " " + Literal(text, type);
        }

        private static string Literal(string text, Type type)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(DateTime))
            {
                DateTime d;
                if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
                    return "#" + d.ToString("MM/dd/yyyy HH:mm:ss", inv) + "#";
            }
            else if (type == typeof(bool))
            {
                bool b;
                if (bool.TryParse(text, out b)) return b ? "true" : "false";
            }
            else if (type.IsPrimitive || type == typeof(decimal))
            {
                decimal n;
                if (decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out n))
                    return n.ToString(inv);
            }
            return "'" + text.Replace("'", "''") + "'";
        }
    }

    /// <summary>The preview windows: a title and a read-only table.</summary>
    internal static class Previews
    {
        internal static DataGridView ReadOnlyTable(object source)
        {
            DataGridView grid = new DataGridView
            {
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                BackgroundColor = SystemColors.Window
            };
            grid.DataError += (s, e) => e.ThrowException = false;
            // Sized once shown, when the rows are there.
            grid.HandleCreated += (s, e) => grid.BeginInvoke((Action)(() => grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells)));
            DataTable table = source as DataTable;
            grid.DataSource = table != null ? new DataView(table) : source;
            return grid;
        }

        internal static Form TableWindow(string title, object source)
        {
            Form f = new Form { Text = title, ClientSize = new Size(900, 600), StartPosition = FormStartPosition.CenterScreen };
            Label heading = new Label
            {
                Text = title,
                Dock = DockStyle.Top,
                Height = 44,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold)
            };
            DataGridView grid = ReadOnlyTable(source);
            grid.Dock = DockStyle.Fill;
            f.Controls.Add(grid);
            f.Controls.Add(heading);
            grid.BringToFront();
            return f;
        }
    }

    /// <summary>Writing and reading the layout files (plain XML).</summary>
    internal static class LayoutFile
    {
        internal static void Write(string path, string root, Action<XmlWriter> body)
        {
            using (FileStream stream = File.Create(path))
            using (XmlWriter w = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true }))
            {
                w.WriteStartElement(root);
                body(w);
                w.WriteEndElement();
            }
        }

        /// <summary>Throws when the file is missing, is not XML, or is not a layout of this kind.</summary>
        internal static XmlElement Read(string path, string root)
        {
            XmlDocument doc = new XmlDocument();
            using (FileStream stream = File.OpenRead(path))
                doc.Load(stream);
            if (doc.DocumentElement == null || doc.DocumentElement.Name != root)
                throw new FormatException("'" + path + "' is not a " + root + " file.");
            return doc.DocumentElement;
        }

        internal static IEnumerable<XmlElement> Children(XmlElement e, string name)
        {
            return e.ChildNodes.OfType<XmlElement>().Where(c => c.Name == name);
        }

        internal static void Attr(XmlWriter w, string name, object value)
        {
            if (value == null) return;
            if (value is bool) w.WriteAttributeString(name, XmlConvert.ToString((bool)value));
            else if (value is int) w.WriteAttributeString(name, XmlConvert.ToString((int)value));
            else w.WriteAttributeString(name, value.ToString());
        }

        internal static string Str(XmlElement e, string name)
        {
            return e.HasAttribute(name) ? e.GetAttribute(name) : null;
        }

        internal static bool Bool(XmlElement e, string name, bool otherwise)
        {
            return e.HasAttribute(name) ? XmlConvert.ToBoolean(e.GetAttribute(name)) : otherwise;
        }

        internal static int Int(XmlElement e, string name, int otherwise)
        {
            return e.HasAttribute(name) ? XmlConvert.ToInt32(e.GetAttribute(name)) : otherwise;
        }

        internal static T Enum<T>(XmlElement e, string name, T otherwise) where T : struct
        {
            return e.HasAttribute(name) ? (T)System.Enum.Parse(typeof(T), e.GetAttribute(name)) : otherwise;
        }

        internal static void WriteFormat(XmlWriter w, string prefix, FormatInfo f)
        {
            Attr(w, prefix + "FormatType", f.FormatType);
            Attr(w, prefix + "FormatString", f.FormatString);
        }

        internal static void ReadFormat(XmlElement e, string prefix, FormatInfo f)
        {
            f.FormatType = Enum(e, prefix + "FormatType", FormatType.None);
            f.FormatString = Str(e, prefix + "FormatString") ?? "";
        }
    }
}
