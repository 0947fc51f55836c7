// Stand-in for DevExpress.XtraPivotGrid (DevExpress WinForms, the vendor's library, not available
// here). The vendor's pivot engine is not rebuilt: PivotGridControl shows the bound table in a
// DataGridView, one column per field in Fields (with the fields' formats), highlights rows matching
// its format conditions, lets the user tick fields and set a row filter (the prefilter), and saves
// those settings to / restores them from a plain XML file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.StandIns;
using DevExpress.Utils;

namespace DevExpress.XtraPivotGrid
{
    /// <summary>A row format: rows matching Expression (a DataColumn expression) are highlighted.</summary>
    public class PivotGridStyleFormatCondition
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

    /// <summary>A field (a column of the bound table) shown by the pivot stand-in.</summary>
    public class PivotGridField
    {
        internal PivotGridControl Owner;

        internal PivotGridField(string fieldName)
        {
            FieldName = fieldName;
            DataType = typeof(object);
            ValueFormat = new FormatInfo();
            CellFormat = new FormatInfo();
            ValueFormat.Changed = Changed;
            CellFormat.Changed = Changed;
        }

        public string FieldName { get; private set; }

        public Type DataType { get; internal set; }

        public FormatInfo ValueFormat { get; private set; }

        public FormatInfo CellFormat { get; private set; }

        public string HeaderDisplayText
        {
            // This stub always returns the field name; the vendor's field shows its Caption when
            // one is set.
            get { return FieldName; }
        }

        /// <summary>The format the cells are shown with: CellFormat when set, else ValueFormat.</summary>
        internal FormatInfo ShownFormat
        {
            get { return CellFormat.FormatType != FormatType.None ? CellFormat : ValueFormat; }
        }

        private void Changed()
        {
            if (Owner != null) Owner.Grid.Invalidate();
        }

        public override string ToString()
        {
            return FieldName;
        }
    }

    public class PivotGridControl : UserControl, ISupportInitialize, IPrintTable
    {
        private const string LayoutRoot = "PivotGridLayout";
        internal readonly BoundGrid Grid = new BoundGrid();
        private object _dataSource;

        public PivotGridControl()
        {
            Grid.Dock = DockStyle.Fill;
            Grid.FormatOf = c => { PivotGridField f = c.Tag as PivotGridField; return f == null ? null : f.ShownFormat; };
            Grid.Conditions = () => FormatConditions.Cast<PivotGridStyleFormatCondition>().Select(c => c.Expression);
            Controls.Add(Grid);
            Fields = new PivotGridFieldCollection(this);
            FormatConditions = new PivotGridFormatConditionCollection(this);
            OptionsLayout = new PivotGridOptionsLayout();
            OptionsPrint = new PivotGridOptionsPrint();
            Prefilter = new PivotGridPrefilter(this);
        }

        public PivotGridOptionsLayout OptionsLayout { get; private set; }

        public PivotGridOptionsPrint OptionsPrint { get; private set; }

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

        public PivotGridFieldCollection Fields { get; private set; }

        public PivotGridFormatConditionCollection FormatConditions { get; private set; }

        public PivotGridPrefilter Prefilter { get; private set; }

        /// <summary>Makes one field for each column of the bound table.</summary>
        public void RetrieveFields()
        {
            Fields.Clear();
            foreach (PropertyDescriptor p in Grid.Fields())
                Fields.AddField(new PivotGridField(p.Name));
            RebuildColumns();
        }

        /// <summary>Reads the data source again.</summary>
        public void RefreshData()
        {
            Grid.Binding.ResetBindings(false);
            RebuildColumns();
        }

        /// <summary>A dialog to tick which columns of the table are fields.</summary>
        public void FieldsCustomization()
        {
            List<string> names = Grid.Fields().Select(p => p.Name).ToList();
            foreach (PivotGridField f in Fields)
                if (!names.Contains(f.FieldName)) names.Add(f.FieldName);
            bool[] ticked = Dialogs.Checklist(this, "Chọn trường", names, names.Select(n => Fields.Find(n) != null).ToList());
            if (ticked == null) return;
            for (int i = 0; i < names.Count; i++)
            {
                PivotGridField f = Fields.Find(names[i]);
                if (ticked[i] && f == null) Fields.AddField(new PivotGridField(names[i]));
                if (!ticked[i] && f != null) Fields.Remove(f);
            }
            RebuildColumns();
        }

        private void RebuildColumns()
        {
            Grid.Columns.Clear();
            foreach (PivotGridField f in Fields)
            {
                f.DataType = Grid.FieldType(f.FieldName);
                Grid.AddColumn(f.FieldName, f.DataType, f.HeaderDisplayText, f);
            }
        }

        /// <summary>
        /// Both methods are empty in this stub; the vendor's control batches its updates between
        /// BeginInit and EndInit.
        /// </summary>
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        DataTable IPrintTable.GetPrintTable()
        {
            return Grid.Snapshot();
        }

        /// <summary>Writes the fields with their formats, the format conditions and the prefilter.</summary>
        public void SaveLayoutToXml(string xmlFile)
        {
            LayoutFile.Write(xmlFile, LayoutRoot, w =>
            {
                foreach (PivotGridField f in Fields)
                {
                    w.WriteStartElement("Field");
                    LayoutFile.Attr(w, "FieldName", f.FieldName);
                    LayoutFile.WriteFormat(w, "Value", f.ValueFormat);
                    LayoutFile.WriteFormat(w, "Cell", f.CellFormat);
                    w.WriteEndElement();
                }
                foreach (PivotGridStyleFormatCondition c in FormatConditions)
                {
                    w.WriteStartElement("FormatCondition");
                    LayoutFile.Attr(w, "Expression", c.Expression);
                    w.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(Grid.Binding.Filter))
                    w.WriteElementString("Prefilter", Grid.Binding.Filter);
            });
        }

        /// <summary>Reads a file written by SaveLayoutToXml; throws when it is missing or bad.</summary>
        public void RestoreLayoutFromXml(string xmlFile, OptionsLayoutBase options)
        {
            // The options argument is ignored, so every saved setting is restored; the vendor's
            // control restores only what those options select.
            XmlElement root = LayoutFile.Read(xmlFile, LayoutRoot);
            List<PivotGridField> fields = new List<PivotGridField>();
            foreach (XmlElement e in LayoutFile.Children(root, "Field"))
            {
                PivotGridField f = new PivotGridField(LayoutFile.Str(e, "FieldName") ?? "");
                LayoutFile.ReadFormat(e, "Value", f.ValueFormat);
                LayoutFile.ReadFormat(e, "Cell", f.CellFormat);
                fields.Add(f);
            }
            List<PivotGridStyleFormatCondition> conditions = LayoutFile.Children(root, "FormatCondition")
                .Select(e => new PivotGridStyleFormatCondition { Expression = LayoutFile.Str(e, "Expression") }).ToList();
            XmlElement prefilter = LayoutFile.Children(root, "Prefilter").FirstOrDefault();

            Fields.Clear();
            foreach (PivotGridField f in fields) Fields.AddField(f);
            FormatConditions.Clear();
            foreach (PivotGridStyleFormatCondition c in conditions) FormatConditions.Add(c);
            Grid.Binding.Filter = prefilter == null ? null : prefilter.InnerText;
            RebuildColumns();
        }

        public class PivotGridFieldCollection : CollectionBase
        {
            private readonly PivotGridControl _owner;

            internal PivotGridFieldCollection(PivotGridControl owner)
            {
                _owner = owner;
            }

            public PivotGridField this[int index]
            {
                get { return (PivotGridField)List[index]; }
            }

            internal void AddField(PivotGridField field)
            {
                field.Owner = _owner;
                InnerList.Add(field);
            }

            internal void Remove(PivotGridField field)
            {
                InnerList.Remove(field);
            }

            internal PivotGridField Find(string fieldName)
            {
                return InnerList.Cast<PivotGridField>().FirstOrDefault(f => f.FieldName == fieldName);
            }
        }

        public class PivotGridFormatConditionCollection : CollectionBase
        {
            private readonly PivotGridControl _owner;

            internal PivotGridFormatConditionCollection(PivotGridControl owner)
            {
                _owner = owner;
            }

            public PivotGridStyleFormatCondition this[int index]
            {
                get { return (PivotGridStyleFormatCondition)List[index]; }
            }

            public int Add(PivotGridStyleFormatCondition condition)
            {
                return List.Add(condition);
            }

            protected override void OnInsertComplete(int index, object value)
            {
                ((PivotGridStyleFormatCondition)value).Changed = _owner.Grid.ConditionsChanged;
                _owner.Grid.ConditionsChanged();
            }

            protected override void OnRemoveComplete(int index, object value)
            {
                ((PivotGridStyleFormatCondition)value).Changed = null;
                _owner.Grid.ConditionsChanged();
            }

            protected override void OnClearComplete()
            {
                _owner.Grid.ConditionsChanged();
            }
        }

        /// <summary>The prefilter: a row filter on the bound table, set in a dialog.</summary>
        public class PivotGridPrefilter
        {
            private readonly PivotGridControl _owner;

            internal PivotGridPrefilter(PivotGridControl owner)
            {
                _owner = owner;
            }

            public void ChangePrefilterVisible()
            {
                Dialogs.Filter(_owner, _owner.Grid.Binding,
                    _owner.Grid.Fields().Select(p => new KeyValuePair<string, string>(p.Name, p.Name)), null);
            }
        }

        /// <summary>What a saved layout holds; kept only (the stand-in always saves everything).</summary>
        public class PivotGridOptionsLayout
        {
            internal PivotGridOptionsLayout()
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

        /// <summary>Which headers a printout shows; kept only.</summary>
        public class PivotGridOptionsPrint
        {
            internal PivotGridOptionsPrint()
            {
            }

            public DefaultBoolean PrintColumnHeaders { get; set; }
            public DefaultBoolean PrintDataHeaders { get; set; }
            public DefaultBoolean PrintFilterHeaders { get; set; }
        }
    }
}
