// Stand-in for DevExpress.XtraGrid, .Columns and .Views.Base (DevExpress WinForms, the vendor's
// library, not available here): GridControl is a UserControl hosting a DataGridView that shows its
// DataSource (a DataTable or a list) through its MainView, a GridView (in XtraGrid.GridView.cs),
// plus a footer strip for the column summaries. Levels, navigator and view collection are only
// kept.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.StandIns;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl, ISupportInitialize, IPrintTable
    {
        internal readonly BoundGrid Grid = new BoundGrid();
        internal readonly Panel Footer = new Panel();
        private object _dataSource;
        private BaseView _mainView;

        public GridControl()
        {
            Grid.Dock = DockStyle.Fill;
            Footer.Dock = DockStyle.Bottom;
            Footer.Height = 24;
            Footer.BorderStyle = BorderStyle.FixedSingle;
            Footer.Visible = false;
            Controls.Add(Grid);
            Controls.Add(Footer);
            Grid.BringToFront();
            EmbeddedNavigator = new NavigatorSettings();
            LevelTree = new GridLevelNode();
            ViewCollection = new List<BaseView>();
        }

        /// <summary>The navigator bar's settings; the stand-in has no navigator bar.</summary>
        public NavigatorSettings EmbeddedNavigator { get; private set; }

        /// <summary>The level tree; kept, the stand-in shows only the main level.</summary>
        public GridLevelNode LevelTree { get; private set; }

        public List<BaseView> ViewCollection { get; private set; }

        public BaseView MainView
        {
            get { return _mainView; }
            set
            {
                if (_mainView == value) return;
                GridView old = _mainView as GridView;
                if (old != null) old.Detach();
                _mainView = value;
                GridView view = value as GridView;
                if (view != null) view.Attach(this);
            }
        }

        /// <summary>A DataTable or a list; the main view makes one column per field.</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                Grid.SetSource(value);
                if (_mainView == null) MainView = new GridView();
                if (View != null) View.DataSourceChanged();
            }
        }

        /// <summary>Reads the data source again.</summary>
        public void RefreshDataSource()
        {
            Grid.Binding.ResetBindings(false);
            if (View != null) View.DataChanged();
        }

        internal GridView View
        {
            get { return _mainView as GridView; }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        DataTable IPrintTable.GetPrintTable()
        {
            DataTable table = Grid.Snapshot();
            if (View != null && View.OptionsView.ShowFooter)
            {
                object[] footer = new object[table.Columns.Count];
                bool any = false;
                List<DataGridViewColumn> columns = Grid.VisibleColumns();
                for (int i = 0; i < columns.Count; i++)
                {
                    string text = View.SummaryText(columns[i].Tag as GridColumn);
                    footer[i] = text ?? "";
                    any |= text != null;
                }
                if (any) table.Rows.Add(footer);
            }
            return table;
        }

        public class NavigatorSettings
        {
            internal NavigatorSettings()
            {
            }

            public Padding Margin { get; set; }
        }
    }

    /// <summary>A level of the grid's level tree; the stand-in only keeps it.</summary>
    public class GridLevelNode
    {
        public GridLevelNode()
        {
            Nodes = new List<GridLevelNode>();
        }

        public string RelationName { get; set; }

        public List<GridLevelNode> Nodes { get; private set; }
    }

    /// <summary>A column summary to copy into GridColumn.SummaryItem.</summary>
    public class GridSummaryItem
    {
        public GridSummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat)
        {
            SummaryType = summaryType;
            FieldName = fieldName;
            DisplayFormat = displayFormat;
        }

        internal SummaryItemType SummaryType { get; private set; }
        internal string FieldName { get; private set; }
        internal string DisplayFormat { get; private set; }
    }

    /// <summary>A group summary; kept and saved with the layout (the stand-in does not group rows).</summary>
    public class GridGroupSummaryItem
    {
        public string FieldName { get; set; }

        public SummaryItemType SummaryType { get; set; }
    }

    /// <summary>A row format: rows matching Expression (a DataColumn expression) are highlighted.</summary>
    public class StyleFormatCondition
    {
        private string _expression = "";
        internal Action Changed;

        public string Expression
        {
            get { return _expression; }
            set { _expression = value ?? ""; Changed?.Invoke(); }
        }

        public override string ToString()
        {
            return _expression;
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>A column of a GridView, made for each field of the data source.</summary>
    public class GridColumn
    {
        internal GridView View;
        internal Type DataType = typeof(object);
        internal bool VisibleValue = true;
        internal int VisibleIndexValue = int.MaxValue;
        private string _caption;
        private int _width = 100;

        internal GridColumn(string fieldName)
        {
            FieldName = fieldName;
            _caption = fieldName;
            DisplayFormat = new FormatInfo();
            DisplayFormat.Changed = () => { if (View != null) View.Invalidate(); };
            SummaryItem = new ColumnSummaryItem(this);
        }

        public string FieldName { get; private set; }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; if (View != null) View.ApplyColumns(); }
        }

        public FormatInfo DisplayFormat { get; private set; }

        public ColumnSummaryItem SummaryItem { get; private set; }

        public bool Visible
        {
            get { return VisibleValue; }
            set
            {
                if (value == VisibleValue) return;
                if (View != null) View.MoveColumn(this, value ? int.MaxValue : -1);
                else VisibleValue = value;
            }
        }

        /// <summary>The place among the visible columns, or -1 when hidden.</summary>
        public int VisibleIndex
        {
            get { return VisibleValue ? VisibleIndexValue : -1; }
            set
            {
                if (View != null) View.MoveColumn(this, value);
                else { VisibleValue = value >= 0; VisibleIndexValue = value; }
            }
        }

        public int Width
        {
            get { return _width; }
            set { _width = Math.Max(2, value); if (View != null) View.ApplyColumns(); }
        }

        internal void SetWidthFromGrid(int width)
        {
            _width = width;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(_caption) ? FieldName : _caption;
        }

        /// <summary>The summary shown under the column in the footer (set by Assign).</summary>
        public class ColumnSummaryItem
        {
            private readonly GridColumn _column;

            internal ColumnSummaryItem(GridColumn column)
            {
                _column = column;
            }

            internal SummaryItemType? Type;
            internal string FieldName;
            internal string Format;

            public void Assign(GridSummaryItem item)
            {
                Type = item.SummaryType;
                FieldName = item.FieldName;
                Format = item.DisplayFormat;
                if (_column.View != null) _column.View.DataChanged();
            }

            public override string ToString()
            {
                return Type.HasValue ? Type.Value.ToString() : "";
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>The base of the grid's views; GridView is the only one.</summary>
    public abstract class BaseView : Component
    {
    }
}
