// Stand-in for DevExpress.XtraGrid.Views.Grid (DevExpress WinForms, the vendor's library, not
// available here). GridView is a Component that drives its GridControl's DataGridView: one column
// per field of the data source, the options the program sets, a footer strip with the column
// summaries (Sum/Count), format conditions as highlighted rows, small dialogs to tick visible
// columns and to set a row filter, and its layout saved to / restored from a plain XML file.
// Grouping is not rebuilt: group summaries and the group footer mode are only kept and saved.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Data;
using DevExpress.StandIns;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>When group footers show (values as in DevExpress).</summary>
    public enum GroupFooterShowMode
    {
        /// <summary>
        /// Only VisibleAlways is named here, whereas DevExpress also has Hidden and
        /// VisibleIfExpanded; RestoreLayoutFromXml casts whatever number the file holds, so other
        /// modes come back as unnamed values.
        /// </summary>
        VisibleAlways = 2
    }

    public class GridView : BaseView, ISupportInitialize
    {
        private const string LayoutRoot = "GridViewLayout";
        private GridControl _grid;
        private bool _syncing;
        private Dictionary<GridColumn, string> _summaries;

        public GridView()
        {
            Columns = new GridColumnCollection();
            FormatConditions = new StyleFormatConditionCollection(this);
            GroupSummary = new List<GridGroupSummaryItem>();
            OptionsBehavior = new ViewOptionsBehavior(this);
            OptionsLayout = new ViewOptionsLayout();
            OptionsSelection = new ViewOptionsSelection(this);
            OptionsView = new ViewOptionsView(this);
        }

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return _grid; }
            set { if (value != null) value.MainView = this; }
        }

        public ViewOptionsBehavior OptionsBehavior { get; private set; }
        public ViewOptionsLayout OptionsLayout { get; private set; }
        public ViewOptionsSelection OptionsSelection { get; private set; }
        public ViewOptionsView OptionsView { get; private set; }

        public GroupFooterShowMode GroupFooterShowMode { get; set; }

        /// <summary>The index of the focused row in the data source, or -1 when there is none.</summary>
        public int FocusedRowHandle
        {
            get { return _grid == null ? -1 : _grid.Grid.Binding.Position; }
            set { if (_grid != null) _grid.Grid.Binding.Position = value; }
        }

        /// <summary>The focused row's object (a DataRowView for a table), or null.</summary>
        public object GetFocusedRow()
        {
            return FocusedRowHandle < 0 ? null : _grid.Grid.Binding.Current;
        }

        public List<GridGroupSummaryItem> GroupSummary { get; private set; }

        public GridColumnCollection Columns { get; private set; }

        public StyleFormatConditionCollection FormatConditions { get; private set; }

        /// <summary>
        /// These are empty here, so options set during designer initialization each call
        /// ApplyOptions at once. DevExpress views hold their updates until EndInit.
        /// </summary>
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        #region The grid control's DataGridView

        internal void Attach(GridControl grid)
        {
            if (_grid == grid) return;
            _grid = grid;
            BoundGrid g = grid.Grid;
            g.FormatOf = c => { GridColumn col = c.Tag as GridColumn; return col == null ? null : col.DisplayFormat; };
            // Only the expressions reach the grid, so nothing else a condition holds affects how
            // matching rows look. In DevExpress, each condition applies its own appearance.
            g.Conditions = () => FormatConditions.Cast<StyleFormatCondition>().Select(c => c.Expression);
            g.ColumnWidthChanged += (s, e) =>
            {
                GridColumn col = e.Column.Tag as GridColumn;
                if (!_syncing && col != null && _grid == grid) col.SetWidthFromGrid(e.Column.Width);
                grid.Footer.Invalidate();
            };
            g.ColumnDisplayIndexChanged += (s, e) =>
            {
                if (!_syncing && _grid == grid) ReadOrderFromGrid();
                grid.Footer.Invalidate();
            };
            g.Scroll += (s, e) => grid.Footer.Invalidate();
            g.Resize += (s, e) => grid.Footer.Invalidate();
            g.Binding.ListChanged += (s, e) => { _summaries = null; grid.Footer.Invalidate(); };
            grid.Footer.Paint += (s, e) => { if (_grid == grid) PaintFooter(e.Graphics); };
            grid.Footer.MouseUp += (s, e) => { if (_grid == grid && e.Button == MouseButtons.Right) ShowFooterMenu(e.X); };
            DataSourceChanged();
        }

        internal void Detach()
        {
            _grid = null;
        }

        /// <summary>Makes the columns again from the data source's fields, keeping the settings of
        /// columns whose field is still there.</summary>
        internal void DataSourceChanged()
        {
            if (_grid == null) return;
            List<PropertyDescriptor> fields = _grid.Grid.Fields().ToList();
            if (fields.Count > 0)
            {
                // Every field gets a column here, even when the program defined columns before
                // binding, and columns whose field is gone are dropped. DevExpress creates columns
                // on binding only when the view has none, so predefined columns there limit what
                // is shown.
                Dictionary<string, GridColumn> old = Columns.Cast<GridColumn>().ToDictionary(c => c.FieldName);
                List<GridColumn> columns = new List<GridColumn>();
                foreach (PropertyDescriptor p in fields)
                {
                    GridColumn c;
                    if (!old.TryGetValue(p.Name, out c))
                    {
                        c = new GridColumn(p.Name);
                        Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                        if (t == typeof(DateTime))
                        {
                            c.DisplayFormat.FormatType = FormatType.DateTime;
                            c.DisplayFormat.FormatString = "d";
                        }
                    }
                    c.DataType = p.PropertyType;
                    columns.Add(c);
                }
                Columns.Reset(columns, this);
                Renumber(columns.Where(c => c.VisibleValue).OrderBy(c => c.VisibleIndexValue).ToList());
            }
            RebuildGridColumns();
        }

        internal void DataChanged()
        {
            _summaries = null;
            Invalidate();
        }

        internal void Invalidate()
        {
            if (_grid == null) return;
            _grid.Grid.Invalidate();
            _grid.Footer.Invalidate();
        }

        private void RebuildGridColumns()
        {
            if (_grid == null) return;
            _syncing = true;
            try { _grid.Grid.Columns.Clear(); }
            finally { _syncing = false; }
            _summaries = null;
            ApplyOptions();
        }

        internal void ApplyOptions()
        {
            if (_grid == null) return;
            BoundGrid g = _grid.Grid;
            g.ReadOnly = !OptionsBehavior.Editable;
            g.MultiSelect = OptionsSelection.MultiSelect;
            g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            g.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.DisplayedCells : DataGridViewAutoSizeRowsMode.None;
            g.DefaultCellStyle.WrapMode = OptionsView.RowAutoHeight ? DataGridViewTriState.True : DataGridViewTriState.NotSet;
            _grid.Footer.Visible = OptionsView.ShowFooter;
            ApplyColumns();
        }

        /// <summary>Puts each column's caption, width, visibility and place on the DataGridView.
        /// The DataGridView's columns are made again in display order when the order changed
        /// (setting DisplayIndex one by one does not give the same order on Mono and .NET).</summary>
        internal void ApplyColumns()
        {
            if (_grid == null) return;
            BoundGrid g = _grid.Grid;
            List<GridColumn> order = Columns.Cast<GridColumn>()
                .OrderBy(c => c.VisibleValue ? 0 : 1).ThenBy(c => c.VisibleIndexValue).ToList();
            List<GridColumn> shown = g.Columns.Cast<DataGridViewColumn>()
                .OrderBy(d => d.DisplayIndex).ThenBy(d => d.Index).Select(d => d.Tag as GridColumn).ToList();
            _syncing = true;
            try
            {
                if (!order.SequenceEqual(shown))
                {
                    g.Columns.Clear();
                    foreach (GridColumn c in order)
                        g.AddColumn(c.FieldName, c.DataType, c.ToString(), c);
                }
                foreach (DataGridViewColumn d in g.Columns)
                {
                    GridColumn c = (GridColumn)d.Tag;
                    d.HeaderText = c.ToString();
                    d.Visible = c.VisibleValue;
                    if (!OptionsView.ColumnAutoWidth) d.Width = c.Width;
                }
            }
            finally
            {
                _syncing = false;
            }
            Invalidate();
        }

        /// <summary>Moves a column to a place among the visible columns; -1 hides it.</summary>
        internal void MoveColumn(GridColumn column, int index)
        {
            List<GridColumn> visible = Columns.Cast<GridColumn>()
                .Where(c => c.VisibleValue && c != column).OrderBy(c => c.VisibleIndexValue).ToList();
            column.VisibleValue = index >= 0;
            if (index >= 0) visible.Insert(Math.Min(index, visible.Count), column);
            Renumber(visible);
            ApplyColumns();
        }

        private void Renumber(List<GridColumn> visible)
        {
            foreach (GridColumn c in Columns)
                if (!c.VisibleValue) c.VisibleIndexValue = int.MaxValue;
            for (int i = 0; i < visible.Count; i++)
                visible[i].VisibleIndexValue = i;
        }

        private void ReadOrderFromGrid()
        {
            List<DataGridViewColumn> shown = _grid.Grid.VisibleColumns();
            for (int i = 0; i < shown.Count; i++)
                ((GridColumn)shown[i].Tag).VisibleIndexValue = i;
        }

        #endregion

        #region Footer summaries

        /// <summary>The footer text of a column, or null when it has no summary.</summary>
        internal string SummaryText(GridColumn column)
        {
            if (column == null || !column.SummaryItem.Type.HasValue || _grid == null) return null;
            if (_summaries == null) _summaries = new Dictionary<GridColumn, string>();
            string text;
            if (_summaries.TryGetValue(column, out text)) return text;
            GridColumn.ColumnSummaryItem item = column.SummaryItem;
            IList list = _grid.Grid.Binding.List;
            object value;
            // Any type other than Count is totalled as a sum here, so Min, Max and Average columns
            // show the sum; DevExpress computes each of these types on its own.
            if (item.Type.Value == SummaryItemType.Count)
            {
                value = list == null ? 0 : list.Count;
            }
            else
            {
                string field = string.IsNullOrEmpty(item.FieldName) ? column.FieldName : item.FieldName;
                PropertyDescriptor p = _grid.Grid.Binding.GetItemProperties(null).Find(field, false);
                decimal sum = 0;
                if (p != null && list != null)
                {
                    foreach (object row in list)
                    {
                        object v = p.GetValue(row);
                        if (v == null || v is DBNull || v is string || v is bool || v is DateTime || !(v is IConvertible)) continue;
                        try { sum += Convert.ToDecimal(v, CultureInfo.InvariantCulture); }
                        catch (Exception ex) when (ex is InvalidCastException || ex is OverflowException) { }
                    }
                }
                value = sum;
            }
            string format = string.IsNullOrEmpty(item.Format) ? "{0}" : item.Format;
            try { text = string.Format(CultureInfo.CurrentCulture, format, value); }
            catch (FormatException) { text = value.ToString(); }
            _summaries[column] = text;
            return text;
        }

        /// <summary>
        /// The footer's menu, as the vendor's grid has one: the total (Sum or Count) shown under
        /// the column at x.
        /// </summary>
        private void ShowFooterMenu(int x)
        {
            BoundGrid grid = _grid.Grid;
            int left = (grid.RowHeadersVisible ? grid.RowHeadersWidth : 0) - grid.HorizontalScrollingOffset;
            foreach (DataGridViewColumn d in grid.VisibleColumns())
            {
                GridColumn column = d.Tag as GridColumn;
                if (column != null && x >= left && x < left + d.Width)
                {
                    ContextMenuStrip menu = new ContextMenuStrip();
                    // Only Sum and Count are offered, whereas the DevExpress footer menu also
                    // lists Min, Max, Average and None. A total chosen here therefore cannot be
                    // taken off the footer through this menu.
                    foreach (SummaryItemType type in new[] { SummaryItemType.Sum, SummaryItemType.Count })
                    {
                        SummaryItemType chosen = type;
                        menu.Items.Add(type.ToString(), null, delegate
                        {
                            column.SummaryItem.Assign(new GridSummaryItem(chosen, column.FieldName, "{0}"));
                            _summaries = null;
                            _grid.Footer.Invalidate();
                        });
                    }
                    menu.Show(_grid.Footer, new Point(x, 0));
                    return;
                }
                left += d.Width;
            }
        }

        private void PaintFooter(Graphics g)
        {
            BoundGrid grid = _grid.Grid;
            int x = (grid.RowHeadersVisible ? grid.RowHeadersWidth : 0) - grid.HorizontalScrollingOffset;
            int height = _grid.Footer.ClientSize.Height;
            foreach (DataGridViewColumn d in grid.VisibleColumns())
            {
                Rectangle cell = new Rectangle(x, 0, d.Width, height);
                string text = SummaryText(d.Tag as GridColumn);
                if (text != null)
                    TextRenderer.DrawText(g, text, _grid.Footer.Font, Rectangle.Inflate(cell, -3, 0), _grid.Footer.ForeColor,
                        TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                x += d.Width;
                g.DrawLine(SystemPens.ControlDark, x - 1, 0, x - 1, height);
            }
        }

        #endregion

        #region Dialogs

        /// <summary>A dialog to tick the visible columns.</summary>
        public void ColumnsCustomization()
        {
            List<GridColumn> columns = Columns.Cast<GridColumn>().ToList();
            // DevExpress opens its Customization Form, from which hidden columns are dragged back
            // into the header. Here a checklist sets every column's Visible flag in one go, and a
            // null answer leaves all columns as they were.
            bool[] ticked = Dialogs.Checklist(_grid, "Chọn cột hiển thị",
                columns.Select(c => c.ToString()).ToList(), columns.Select(c => c.Visible).ToList());
            if (ticked == null) return;
            for (int i = 0; i < columns.Count; i++)
                columns[i].Visible = ticked[i];
        }

        /// <summary>A dialog that sets the row filter, starting at the given column.</summary>
        public void ShowFilterEditor(GridColumn column)
        {
            if (_grid == null) return;
            Dialogs.Filter(_grid, _grid.Grid.Binding,
                Columns.Cast<GridColumn>().Select(c => new KeyValuePair<string, string>(c.FieldName, c.ToString())),
                column == null ? null : column.FieldName);
        }

        #endregion

        #region Layout files

        /// <summary>Writes the options, columns (place, width, visibility, caption, format,
        /// summary), format conditions, group summaries and row filter.</summary>
        public void SaveLayoutToXml(string xmlFile)
        {
            // The result is this stub's own XML, not the DevExpress layout format.
            LayoutFile.Write(xmlFile, LayoutRoot, w =>
            {
                w.WriteStartElement("Options");
                LayoutFile.Attr(w, "Editable", OptionsBehavior.Editable);
                LayoutFile.Attr(w, "MultiSelect", OptionsSelection.MultiSelect);
                LayoutFile.Attr(w, "ColumnAutoWidth", OptionsView.ColumnAutoWidth);
                LayoutFile.Attr(w, "ShowAutoFilterRow", OptionsView.ShowAutoFilterRow);
                LayoutFile.Attr(w, "ShowFooter", OptionsView.ShowFooter);
                LayoutFile.Attr(w, "RowAutoHeight", OptionsView.RowAutoHeight);
                LayoutFile.Attr(w, "GroupFooterShowMode", (int)GroupFooterShowMode);
                w.WriteEndElement();
                foreach (GridColumn c in Columns)
                {
                    w.WriteStartElement("Column");
                    LayoutFile.Attr(w, "FieldName", c.FieldName);
                    LayoutFile.Attr(w, "Caption", c.Caption);
                    LayoutFile.Attr(w, "Visible", c.Visible);
                    LayoutFile.Attr(w, "VisibleIndex", c.VisibleIndex);
                    LayoutFile.Attr(w, "Width", c.Width);
                    LayoutFile.WriteFormat(w, "", c.DisplayFormat);
                    if (c.SummaryItem.Type.HasValue)
                    {
                        LayoutFile.Attr(w, "SummaryType", c.SummaryItem.Type.Value);
                        LayoutFile.Attr(w, "SummaryField", c.SummaryItem.FieldName);
                        LayoutFile.Attr(w, "SummaryFormat", c.SummaryItem.Format);
                    }
                    w.WriteEndElement();
                }
                foreach (StyleFormatCondition f in FormatConditions)
                {
                    w.WriteStartElement("FormatCondition");
                    LayoutFile.Attr(w, "Expression", f.Expression);
                    w.WriteEndElement();
                }
                foreach (GridGroupSummaryItem s in GroupSummary)
                {
                    w.WriteStartElement("GroupSummary");
                    LayoutFile.Attr(w, "FieldName", s.FieldName);
                    LayoutFile.Attr(w, "SummaryType", s.SummaryType);
                    w.WriteEndElement();
                }
                // The filter is kept as the BindingSource's filter string, which for a table
                // source uses DataView's RowFilter syntax. DevExpress's ActiveFilterString uses
                // its own criteria language instead.
                if (_grid != null && !string.IsNullOrEmpty(_grid.Grid.Binding.Filter))
                    w.WriteElementString("Filter", _grid.Grid.Binding.Filter);
            });
        }

        /// <summary>Reads a file written by SaveLayoutToXml; throws when it is missing or bad.
        /// Settings apply to the columns of the same field; with no data bound yet, the file's
        /// columns are made.</summary>
        public void RestoreLayoutFromXml(string xmlFile)
        {
            XmlElement root = LayoutFile.Read(xmlFile, LayoutRoot);
            // The whole file is read before anything is changed, so a file that does not parse
            // changes nothing.
            XmlElement options = LayoutFile.Children(root, "Options").FirstOrDefault();
            List<GridColumn> read = new List<GridColumn>();
            foreach (XmlElement e in LayoutFile.Children(root, "Column"))
            {
                GridColumn c = new GridColumn(LayoutFile.Str(e, "FieldName") ?? "");
                c.Caption = LayoutFile.Str(e, "Caption");
                c.VisibleValue = LayoutFile.Bool(e, "Visible", true);
                c.VisibleIndexValue = LayoutFile.Int(e, "VisibleIndex", int.MaxValue);
                c.Width = LayoutFile.Int(e, "Width", 100);
                LayoutFile.ReadFormat(e, "", c.DisplayFormat);
                if (e.HasAttribute("SummaryType"))
                {
                    c.SummaryItem.Type = LayoutFile.Enum(e, "SummaryType", SummaryItemType.Sum);
                    c.SummaryItem.FieldName = LayoutFile.Str(e, "SummaryField");
                    c.SummaryItem.Format = LayoutFile.Str(e, "SummaryFormat");
                }
                read.Add(c);
            }
            List<StyleFormatCondition> conditions = LayoutFile.Children(root, "FormatCondition")
                .Select(e => new StyleFormatCondition { Expression = LayoutFile.Str(e, "Expression") }).ToList();
            List<GridGroupSummaryItem> groupSummary = LayoutFile.Children(root, "GroupSummary")
                .Select(e => new GridGroupSummaryItem { FieldName = LayoutFile.Str(e, "FieldName"), SummaryType = LayoutFile.Enum(e, "SummaryType", SummaryItemType.Count) }).ToList();
            XmlElement filter = LayoutFile.Children(root, "Filter").FirstOrDefault();
            bool editable = true, multiSelect = false, autoWidth = true, autoFilter = false, footer = false, autoHeight = false;
            int footerMode = 0;
            if (options != null)
            {
                editable = LayoutFile.Bool(options, "Editable", true);
                multiSelect = LayoutFile.Bool(options, "MultiSelect", false);
                autoWidth = LayoutFile.Bool(options, "ColumnAutoWidth", true);
                autoFilter = LayoutFile.Bool(options, "ShowAutoFilterRow", false);
                footer = LayoutFile.Bool(options, "ShowFooter", false);
                autoHeight = LayoutFile.Bool(options, "RowAutoHeight", false);
                footerMode = LayoutFile.Int(options, "GroupFooterShowMode", 0);
            }

            OptionsBehavior.EditableValue = editable;
            OptionsSelection.MultiSelectValue = multiSelect;
            OptionsView.SetAll(autoWidth, autoFilter, footer, autoHeight);
            GroupFooterShowMode = (GroupFooterShowMode)footerMode;

            bool noData = Columns.Count == 0;
            foreach (GridColumn r in read)
            {
                GridColumn c = Columns.Find(r.FieldName);
                if (c == null)
                {
                    if (!noData) continue;
                    c = r;
                    Columns.AddColumn(c, this);
                }
                c.Caption = r.Caption;
                c.VisibleValue = r.VisibleValue;
                c.VisibleIndexValue = r.VisibleIndexValue;
                c.SetWidthFromGrid(r.Width);
                c.DisplayFormat.FormatType = r.DisplayFormat.FormatType;
                c.DisplayFormat.FormatString = r.DisplayFormat.FormatString;
                c.SummaryItem.Type = r.SummaryItem.Type;
                c.SummaryItem.FieldName = r.SummaryItem.FieldName;
                c.SummaryItem.Format = r.SummaryItem.Format;
            }
            Renumber(Columns.Cast<GridColumn>().Where(c => c.VisibleValue).OrderBy(c => c.VisibleIndexValue).ToList());
            FormatConditions.Clear();
            foreach (StyleFormatCondition f in conditions) FormatConditions.Add(f);
            GroupSummary.Clear();
            GroupSummary.AddRange(groupSummary);
            if (_grid != null) _grid.Grid.Binding.Filter = filter == null ? null : filter.InnerText;
            if (noData) RebuildGridColumns();
            _summaries = null;
            ApplyOptions();
        }

        #endregion

        #region Collections and options

        /// <summary>The view's columns, one per field of the data source.</summary>
        public class GridColumnCollection : CollectionBase
        {
            internal GridColumnCollection()
            {
            }

            public GridColumn this[int index]
            {
                get { return (GridColumn)List[index]; }
            }

            internal GridColumn Find(string fieldName)
            {
                return InnerList.Cast<GridColumn>().FirstOrDefault(c => c.FieldName == fieldName);
            }

            internal void AddColumn(GridColumn column, GridView view)
            {
                column.View = view;
                InnerList.Add(column);
            }

            internal void Reset(List<GridColumn> columns, GridView view)
            {
                InnerList.Clear();
                foreach (GridColumn c in columns) AddColumn(c, view);
            }
        }

        public class StyleFormatConditionCollection : CollectionBase
        {
            private readonly GridView _view;

            internal StyleFormatConditionCollection(GridView view)
            {
                _view = view;
            }

            public StyleFormatCondition this[int index]
            {
                get { return (StyleFormatCondition)List[index]; }
            }

            public int Add(StyleFormatCondition condition)
            {
                return List.Add(condition);
            }

            protected override void OnInsertComplete(int index, object value)
            {
                ((StyleFormatCondition)value).Changed = Changed;
                Changed();
            }

            protected override void OnRemoveComplete(int index, object value)
            {
                ((StyleFormatCondition)value).Changed = null;
                Changed();
            }

            protected override void OnClearComplete()
            {
                Changed();
            }

            private void Changed()
            {
                if (_view._grid != null) _view._grid.Grid.ConditionsChanged();
            }
        }

        public class ViewOptionsBehavior
        {
            private readonly GridView _view;
            internal bool EditableValue = true;

            internal ViewOptionsBehavior(GridView view) { _view = view; }

            public bool Editable
            {
                get { return EditableValue; }
                set { EditableValue = value; _view.ApplyOptions(); }
            }
        }

        public class ViewOptionsSelection
        {
            private readonly GridView _view;
            internal bool MultiSelectValue;

            internal ViewOptionsSelection(GridView view) { _view = view; }

            public bool MultiSelect
            {
                get { return MultiSelectValue; }
                set { MultiSelectValue = value; _view.ApplyOptions(); }
            }
        }

        public class ViewOptionsView
        {
            private readonly GridView _view;
            private bool _columnAutoWidth = true, _showAutoFilterRow, _showFooter, _rowAutoHeight;

            internal ViewOptionsView(GridView view) { _view = view; }

            public bool ColumnAutoWidth
            {
                get { return _columnAutoWidth; }
                set { _columnAutoWidth = value; _view.ApplyOptions(); }
            }

            /// <summary>Kept and saved; the stand-in has no auto-filter row (it has the filter dialog).</summary>
            public bool ShowAutoFilterRow
            {
                get { return _showAutoFilterRow; }
                set { _showAutoFilterRow = value; }
            }

            public bool ShowFooter
            {
                get { return _showFooter; }
                set { _showFooter = value; _view.ApplyOptions(); }
            }

            public bool RowAutoHeight
            {
                get { return _rowAutoHeight; }
                set { _rowAutoHeight = value; _view.ApplyOptions(); }
            }

            internal void SetAll(bool columnAutoWidth, bool showAutoFilterRow, bool showFooter, bool rowAutoHeight)
            {
                _columnAutoWidth = columnAutoWidth;
                _showAutoFilterRow = showAutoFilterRow;
                _showFooter = showFooter;
                _rowAutoHeight = rowAutoHeight;
            }
        }

        /// <summary>What a saved layout holds; kept only (the stand-in always saves everything).</summary>
        public class ViewOptionsLayout
        {
            internal ViewOptionsLayout()
            {
                Columns = new ColumnsOptions();
            }

            public ColumnsOptions Columns { get; private set; }
            public bool StoreAllOptions { get; set; }
            public bool StoreAppearance { get; set; }

            public class ColumnsOptions
            {
                internal ColumnsOptions()
                {
                }

                public bool StoreAllOptions { get; set; }
                public bool StoreAppearance { get; set; }
            }
        }

        #endregion
    }
}
