// Stand-in for DevExpress.XtraCharts (DevExpress WinForms, the vendor's library, not available
// here). The vendor's chart engine is not rebuilt: ChartControl lists its series above a
// DataGridView of the bound table, keeps the series and template settings the program sets, and
// saves them to / loads them from a plain XML file.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.StandIns;

namespace DevExpress.XtraCharts
{
    /// <summary>Sort order (values as in DevExpress).</summary>
    public enum SortingMode
    {
        /// <summary>
        /// Only Ascending is named here, while DevExpress's SortingMode also has None and
        /// Descending; LoadFromFile still casts any other stored number to SortingMode, which gives
        /// an unnamed value.
        /// </summary>
        Ascending = 1
    }

    /// <summary>A chart series: its legend text and the data it is bound to.</summary>
    public class Series
    {
        private string _legendText = "";
        internal Action Changed;

        [Browsable(false)]
        public object DataSource { get; set; }

        public string LegendText
        {
            get { return _legendText; }
            set { _legendText = value ?? ""; Changed?.Invoke(); }
        }

        public override string ToString()
        {
            return _legendText.Length > 0 ? _legendText : "Series";
        }
    }

    public class Pie3DSeriesLabel : ISupportInitialize
    {
        public bool LineVisible { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class Pie3DSeriesView : ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class ChartControl : UserControl, ISupportInitialize, IPrintTable
    {
        private const string LayoutRoot = "ChartLayout";
        internal readonly BoundGrid Grid = new BoundGrid();
        private readonly Label _seriesLine = new Label();
        private object _dataSource;

        public ChartControl()
        {
            _seriesLine.Dock = DockStyle.Top;
            _seriesLine.Height = 22;
            _seriesLine.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            Grid.Dock = DockStyle.Fill;
            Controls.Add(Grid);
            Controls.Add(_seriesLine);
            Grid.BringToFront();
            Series = new SeriesCollection(this);
            SeriesTemplate = new SeriesTemplateSettings();
            ShowSeries();
        }

        /// <summary>The table adapter the designer names; kept only.</summary>
        public object DataAdapter { get; set; }

        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                Grid.SetSource(value);
                RebuildColumns();
            }
        }

        public SeriesCollection Series { get; private set; }

        public DevExpress.XtraCharts.Series[] SeriesSerializable
        {
            get { return Series.Cast<DevExpress.XtraCharts.Series>().ToArray(); }
            set
            {
                Series.Clear();
                if (value != null)
                    foreach (DevExpress.XtraCharts.Series s in value) Series.Add(s);
            }
        }

        public SortingMode SeriesSorting { get; set; }

        public SeriesTemplateSettings SeriesTemplate { get; private set; }

        /// <summary>Reads the data source again.</summary>
        public void RefreshData()
        {
            Grid.Binding.ResetBindings(false);
            RebuildColumns();
        }

        private void RebuildColumns()
        {
            Grid.Columns.Clear();
            Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            foreach (PropertyDescriptor p in Grid.Fields())
                Grid.AddColumn(p.Name, p.PropertyType, p.Name, null);
        }

        private void ShowSeries()
        {
            _seriesLine.Text = "Biểu đồ — chuỗi: " + (Series.Count == 0
                ? "(chưa có)"
                : string.Join(", ", Series.Cast<DevExpress.XtraCharts.Series>().Select(s => s.ToString())));
        }

        /// <summary>
        /// These are empty here, so each setting the designer makes between BeginInit and EndInit
        /// takes effect at once. The DevExpress chart holds its update until EndInit.
        /// </summary>
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        DataTable IPrintTable.GetPrintTable()
        {
            return Grid.Snapshot();
        }

        /// <summary>Writes the series (legend texts), the sorting and the template settings.</summary>
        public void SaveToFile(string path)
        {
            // Only the few values below go into this stub's own XML, whereas DevExpress's
            // SaveToFile writes the whole chart layout.
            LayoutFile.Write(path, LayoutRoot, w =>
            {
                LayoutFile.Attr(w, "SeriesSorting", (int)SeriesSorting);
                LayoutFile.Attr(w, "PointsSorting", (int)SeriesTemplate.SeriesPointsSorting);
                if (SeriesTemplate.Label != null) LayoutFile.Attr(w, "LabelLineVisible", SeriesTemplate.Label.LineVisible);
                // Only whether a view is set gets saved, because this stub's Pie3DSeriesView holds
                // no settings; the DevExpress view carries the pie's appearance. LoadFromFile then
                // makes a new, empty view.
                LayoutFile.Attr(w, "Pie3DView", SeriesTemplate.View != null);
                foreach (DevExpress.XtraCharts.Series s in Series)
                {
                    w.WriteStartElement("Series");
                    LayoutFile.Attr(w, "LegendText", s.LegendText);
                    w.WriteEndElement();
                }
            });
        }

        /// <summary>Reads a file written by SaveToFile, replacing the series (they then have no
        /// data source); throws when the file is missing or bad.</summary>
        public void LoadFromFile(string path)
        {
            XmlElement root = LayoutFile.Read(path, LayoutRoot);
            int sorting = LayoutFile.Int(root, "SeriesSorting", 0);
            int pointsSorting = LayoutFile.Int(root, "PointsSorting", 0);
            bool hasLabel = root.HasAttribute("LabelLineVisible");
            bool lineVisible = LayoutFile.Bool(root, "LabelLineVisible", false);
            bool pieView = LayoutFile.Bool(root, "Pie3DView", false);
            DevExpress.XtraCharts.Series[] series = LayoutFile.Children(root, "Series")
                .Select(e => new DevExpress.XtraCharts.Series { LegendText = LayoutFile.Str(e, "LegendText") }).ToArray();

            SeriesSorting = (SortingMode)sorting;
            SeriesTemplate.SeriesPointsSorting = (SortingMode)pointsSorting;
            SeriesTemplate.Label = hasLabel ? new Pie3DSeriesLabel { LineVisible = lineVisible } : null;
            SeriesTemplate.View = pieView ? new Pie3DSeriesView() : null;
            SeriesSerializable = series;
        }

        public class SeriesCollection : CollectionBase
        {
            private readonly ChartControl _owner;

            internal SeriesCollection(ChartControl owner)
            {
                _owner = owner;
            }

            public DevExpress.XtraCharts.Series this[int index]
            {
                get { return (DevExpress.XtraCharts.Series)List[index]; }
            }

            public int Add(DevExpress.XtraCharts.Series series)
            {
                return List.Add(series);
            }

            protected override void OnInsertComplete(int index, object value)
            {
                ((DevExpress.XtraCharts.Series)value).Changed = _owner.ShowSeries;
                _owner.ShowSeries();
            }

            protected override void OnRemoveComplete(int index, object value)
            {
                ((DevExpress.XtraCharts.Series)value).Changed = null;
                _owner.ShowSeries();
            }

            protected override void OnClear()
            {
                foreach (DevExpress.XtraCharts.Series s in InnerList) s.Changed = null;
            }

            protected override void OnClearComplete()
            {
                _owner.ShowSeries();
            }
        }

        /// <summary>The settings new series start from; kept and saved.</summary>
        public class SeriesTemplateSettings
        {
            internal SeriesTemplateSettings()
            {
            }

            public Pie3DSeriesLabel Label { get; set; }
            public SortingMode SeriesPointsSorting { get; set; }
            public Pie3DSeriesView View { get; set; }
        }
    }
}
