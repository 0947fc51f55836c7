/*
 * Shows one report's DataTable in three tabbed views (grid, pivot grid and chart) and keeps a
 * separate layout file for each view, per report, under Global.Global.RefPath\Layouts. An Execute
 * overload takes a filter form and a DataSet. It builds the three layout paths from the report ID,
 * collects a header from the filter values that are set, binds the first table to all three
 * controls, restores any saved layouts and shows the form non-modally. Button handlers act on the
 * selected tab: index 0 is the grid, 1 the pivot grid and any other index the chart. On closing,
 * Savelayout writes all three layouts back unless Reset layout was pressed in this session, and
 * Reload reruns the report query and rebinds the views.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

using TVAMS.Global;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraGrid.Views.Grid;
using System.IO;
using DataAccessServices;
using TVAMS.PresentationServices.ReportController;

namespace TVAMS.PresentationServices.Forms.Reports
{
    /// <summary>
    /// Báo biểu dang grid/pivotgrid
    /// </summary>
    public partial class GridDataRpt : Form
    {
        /// <summary>
        /// These hold only the base folder until Execute appends the report-specific file name.
        /// Each view has its own file, so resetting one tab deletes only that tab's file.
        /// </summary>
        private string _gridLayoutPath = Global.Global.RefPath;
        private string _pivotLayoutPath = Global.Global.RefPath;
        private string _chartLayoutPath = Global.Global.RefPath;

        /// <summary>
        /// Set by Execute. Reload reads its Query and ID, so Execute must run before Reload is
        /// clicked.
        /// </summary>
        private ReportName _report;
        private OtherFrms.ReportFilterFrm _filters;
        private string _title;
        /// <summary>
        /// Holds one '\n'-prefixed line per filter value that is set. The print header draws it
        /// under the title.
        /// </summary>
        private string _header = "";
        private string _footer = "";
        /// <summary>
        /// headerLink_CreateDetailArea uses this to make the header box 10 units taller per filter
        /// value.
        /// </summary>
        private int counter = 0;//số lượng tham số chọn
        /// <summary>
        /// The table bound by Execute. Series added later from the toolbar are pointed at this
        /// table.
        /// </summary>
        DataTable _tb = new DataTable();
        /// <summary>
        /// Used only by Reload, to rerun the report's query.
        /// </summary>
        DBAccess _dBProvider = DBAccess.CreateInstance();
        /// <summary>
        /// The side panel starts collapsed. The group summary counts rows under FieldName "Count",
        /// and group footers are kept visible, so every group shows its row count.
        /// </summary>
        public GridDataRpt()
        {
            InitializeComponent();
            splitContainer1.Panel2Collapsed = true;
            gridView1.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
            GridGroupSummaryItem sum = new GridGroupSummaryItem();
            sum.FieldName = "Count";
            sum.SummaryType = DevExpress.Data.SummaryItemType.Count;
            gridView1.GroupSummary.Add(sum);

        }


        #region Phương thức thực thi đối tượng
        /// <summary>
        /// Needs ds to hold at least one table, because ds.Tables[0] is read without a check.
        /// Errors from restoring layouts are caught here. The user can then delete all three saved
        /// layout files, so the next opening starts from defaults. Whatever was restored before the
        /// error stays on screen.
        /// </summary>
        public void Execute(OtherFrms.ReportFilterFrm frm, DataSet ds)
        {
            // Example: for report ID Rpt1 the paths are RefPath + \Layouts\Rpt1_Layout.xml,
            // \Layouts\Rpt1_PV.layout and \Layouts\Rpt1_Chart.layout.
            _gridLayoutPath = Global.Global.RefPath + string.Format("\\Layouts\\{0}_Layout.xml", frm.CurrentReport.ID);
            _pivotLayoutPath = Global.Global.RefPath + string.Format("\\Layouts\\{0}_PV.layout", frm.CurrentReport.ID);
            _chartLayoutPath = Global.Global.RefPath + string.Format("\\Layouts\\{0}_Chart.layout", frm.CurrentReport.ID);
            _filters = frm;
            _report = frm.CurrentReport;
            _title = _report.Name;
            this.Text = _title;
            // counter is reset so the printed header height reflects only the filter values
            // counted in this call.
            counter = 0;
            if (!string.IsNullOrEmpty(frm.Contract))
            {
                _header += string.Format("\nHợp đồng: {0}", frm.Contract);
                counter++;
            }
            if (!string.IsNullOrEmpty(frm.ContractSection))
            {
                _header += string.Format("\nĐiều khoản: {0}", frm.ContractSection);
                counter++;
            }
            if (!string.IsNullOrEmpty(frm.BookSchedule))
            {
                _header += string.Format("\nLịch Book: {0}", frm.BookSchedule);
                counter++;
            }
            if (!string.IsNullOrEmpty(frm.Product))
            {
                _header += string.Format("\nSản phẩm: {0}", frm.Product);
                counter++;
            }
            if (!string.IsNullOrEmpty(frm.Tape))
            {
                _header += string.Format("\nBăng hình: {0}", frm.Tape);
                counter++;
            }
            // DateTime.MinValue means the date was not set, so no line is added for it.
            if (frm.FromDate != DateTime.MinValue)
            {
                _header += string.Format("\nBRILAVIA |Từ ngày {0:d} ", frm.FromDate);
                counter++;
            }
            // This text has no leading '\n', so when both dates are set the end date goes on the
            // same line as the start date.
            if (frm.ToDate != DateTime.MinValue)
            {
                _header += string.Format("đến ngày {0:d}", frm.ToDate);
                counter++;
            }
            if (!string.IsNullOrEmpty(frm.FromBlock))
            {
                _header += string.Format("\nTừ vệt giờ: {0}", frm.FromBlock);
                counter++;
            }
            if (!string.IsNullOrEmpty(frm.ToBlock))
            {
                _header += string.Format("\nĐến vệt giờ: {0}", frm.ToBlock);
                counter++;
            }
            //data
            _tb = ds.Tables[0];
            // All three views are bound to the same DataTable instance.
            gridControl1.DataSource = _tb;
            pivotGridControl1.DataSource = _tb;
            chartControl1.DataSource = _tb;

            try
            {
                // A saved pivot layout brings its own field setup. Without one, RetrieveFields
                // creates a field for each column of the table.
                if (File.Exists(_pivotLayoutPath))
                {
                    pivotGridControl1.RestoreLayoutFromXml(_pivotLayoutPath, OptionsLayoutBase.FullLayout);
                }
                else
                {
                    pivotGridControl1.RetrieveFields();
                }
                //Biểu đồ
                if (File.Exists(_chartLayoutPath))
                {
                    // After the chart layout loads, PopuplateDataToSeries points every series at
                    // _tb. With no saved chart file, no series exist until the user adds one.
                    chartControl1.LoadFromFile(_chartLayoutPath);
                    PopuplateDataToSeries(_tb);
                }

                //Grid
                if (File.Exists(_gridLayoutPath))
                {
                    // With no saved grid layout, the only default change is turning the footer on.
                    gridView1.RestoreLayoutFromXml(_gridLayoutPath);
                }
                else
                {
                    gridView1.OptionsView.ShowFooter = true;
                }
            }
            catch (Exception)
            {
                // OK deletes all three layout files, not only the one that failed. File.Delete on
                // a missing file does not throw, so the inner catch only sees errors such as
                // access failures.
                if (XtraMessageBox.Show("Không thể phục hồi layout đã được lưu trước đó, bạn có muốn phục hồi lại layout mặc định", "Lỗi khi phục hồi layout", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand)
                                                    == DialogResult.OK)
                {
                    try
                    {
                        File.Delete(_pivotLayoutPath);
                        File.Delete(_gridLayoutPath);
                        File.Delete(_chartLayoutPath);
                    }
                    catch (Exception)
                    {
                        XtraMessageBox.Show("Không thể phục hồi layout mặc định", "Lỗi khi phục hồi layout mặc đinh", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            //gán định dạng thời gian  cho grid
            for (int i = 0; i < gridView1.Columns.Count; i++)
            {
                // This runs after layout restore. Every column already marked DateTime gets
                // DateTimeUtil.VietnameseFormatString, replacing any format string a saved layout
                // had given it.
                if (gridView1.Columns[i].DisplayFormat.FormatType == FormatType.DateTime)
                {
                    gridView1.Columns[i].DisplayFormat.FormatString = TVAMS.UTIL.DateTimeUtil.VietnameseFormatString;
                }
            }
            for (int i = 0; i < pivotGridControl1.Fields.Count; i++)
            {
                // Pivot fields holding DateTime values are shown as short dates ("d").
                if (pivotGridControl1.Fields[i].DataType == typeof(DateTime))
                {
                    pivotGridControl1.Fields[i].ValueFormat.FormatType = FormatType.DateTime;
                    pivotGridControl1.Fields[i].ValueFormat.FormatString = "d";
                }
            }

            for (int i = 0; i < pivotGridControl1.Fields.Count; i++)
            {
                // The length check keeps Substring from throwing on an empty header. A header
                // starting with '%' makes the field's cells numeric with " %" appended, e.g. 12.5
                // is shown as "12.5 %".
                if (pivotGridControl1.Fields[i].HeaderDisplayText.Length >= 1)
                {
                    string khuon = pivotGridControl1.Fields[i].HeaderDisplayText.Substring(0, 1);
                    if (khuon == "%")
                    {
                        pivotGridControl1.Fields[i].CellFormat.FormatType = FormatType.Numeric;
                        pivotGridControl1.Fields[i].CellFormat.FormatString = "{0} %";
                    }
                }

            }
            // Clearing the flag lets closing save the layouts again.
            _resetLayout = false;
            // Puts the header on one status-bar line, e.g. "\nHợp đồng: A\nSản phẩm: B" becomes
            // "|Hợp đồng: A|Sản phẩm: B".
            toolStripStatusLabel_Title.Text = _header.Replace('\n', '|');
            gridView1.OptionsView.RowAutoHeight = true;
            Show();
        }

        /// <summary>
        /// Refreshes the chart, then binds each series to tb in order. An exception ends the loop
        /// without a message, and series after the failing one stay unbound.
        /// </summary>
        private void PopuplateDataToSeries(DataTable tb)
        {
            //series
            try
            {
                chartControl1.RefreshData();
                chartControl1.Refresh();
                for (int i = 0; i < chartControl1.Series.Count; i++)
                {
                    chartControl1.Series[i].DataSource = tb;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Set by Reset layout. While it is true, Savelayout writes nothing, so the deleted file is
        /// not written again on close.
        /// </summary>
        private bool _resetLayout = false;
        /// <summary>
        /// Set to 0 by Column customize and to 1 by Row format.
        /// </summary>
        private int _propertyStyle;

        /// <summary>
        /// Called from FormClosing. It writes the grid, then the pivot, then the chart layout to
        /// the per-report paths. A failure stops the remaining writes and shows no message.
        /// </summary>
        private void Savelayout()
        {
            if (!_resetLayout)
            {
                try
                {
                    gridView1.SaveLayoutToXml(_gridLayoutPath);
                    pivotGridControl1.SaveLayoutToXml(_pivotLayoutPath);
                    chartControl1.SaveToFile(_chartLayoutPath);
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// Executes the specified frm.
        /// </summary>
        /// <param name="frm">The frm.</param>
        /// <param name="ds">The ds.</param>
        public void Execute(OtherFrms.AdminReportFrm frm, DataSet ds)
        {
            // A null or table-less ds returns before anything is set, and the form is not shown.
            // Unlike the other overload, layout restore here has no try/catch, so a bad layout
            // file throws to the caller. This overload does not update counter or the status bar.
            if (ds == null || ds.Tables.Count <= 0) return;

            //path
            _gridLayoutPath = Global.Global.RefPath + string.Format("\\Layouts\\{0}_Layout.xml", frm.CurrentReport.ID);
            _pivotLayoutPath = Global.Global.RefPath + string.Format("\\Layouts\\{0}_PV.layout", frm.CurrentReport.ID);
            _chartLayoutPath = Global.Global.RefPath + string.Format("\\Layouts\\{0}_Chart.layout", frm.CurrentReport.ID);

            _report = frm.CurrentReport;
            _title = _report.Name;
            this.Text = _title;
            if (!string.IsNullOrEmpty(frm.Customer))
            {
                // This assigns rather than appends, so a customer value replaces any text already
                // in _header.
                _header = string.Format("\nKhách hàng: {0}", frm.Customer);
            }
            if (!string.IsNullOrEmpty(frm.Contract))
            {
                _header += string.Format("\nHợp đồng: {0}", frm.Contract);
            }
            if (!string.IsNullOrEmpty(frm.ContractSection))
            {
                _header += string.Format("\nĐiều khoản: {0}", frm.ContractSection);
            }
            if (!string.IsNullOrEmpty(frm.BookSchedule))
            {
                _header += string.Format("\nLịch Book: {0}", frm.BookSchedule);
            }
            if (frm.FromDate != DateTime.MinValue)
            {
                _header += string.Format("\nTừ ngày {0:d} ", frm.FromDate);

            }
            if (frm.ToDate != DateTime.MinValue)
            {
                _header += string.Format("đến ngày {0:d}", frm.ToDate);
            }
            if (!string.IsNullOrEmpty(frm.FromBlock))
            {
                _header += string.Format("\nBlock: {0}", frm.FromBlock);
            }
            //data
            _tb = ds.Tables[0];
            gridControl1.DataSource = _tb;
            pivotGridControl1.DataSource = _tb;
            chartControl1.DataSource = _tb;
            //Pivot
            if (File.Exists(_pivotLayoutPath))
            {
                pivotGridControl1.RestoreLayoutFromXml(_pivotLayoutPath, OptionsLayoutBase.FullLayout);
            }
            else
            {
                //Nếu chưa có layout 
                pivotGridControl1.RetrieveFields();
            }

            //Grid
            if (File.Exists(_gridLayoutPath))
            {
                gridView1.RestoreLayoutFromXml(_gridLayoutPath);
            }
            else
            {
                //Nếu chưa có layout 
                gridView1.OptionsView.ShowFooter = true;
            }

            //Biểu đồ
            if (File.Exists(_chartLayoutPath))
            {
                // Binds the series the same way as PopuplateDataToSeries, but errors are not
                // caught here.
                chartControl1.LoadFromFile(_chartLayoutPath);
                //series
                chartControl1.RefreshData();
                chartControl1.Refresh();
                for (int i = 0; i < chartControl1.Series.Count; i++)
                {
                    chartControl1.Series[i].DataSource = _tb;
                }
            }
            _resetLayout = false;
            gridView1.OptionsView.RowAutoHeight = true;
            Show();
        }
        #endregion

        #region Sự kiện điều khiển

        /// <summary>
        /// Opens a landscape print preview made of three links in order: a header link drawing the
        /// title and filters, the control on the selected tab, and a footer link. Index 0 prints
        /// the grid, 1 the pivot grid and any other index the chart.
        /// </summary>
        private void simpleButton_Print_Click(object sender, EventArgs e)
        {

            CompositeLink compositeLink = new CompositeLink(new PrintingSystem());
            PrintableComponentLink pcl = new PrintableComponentLink();
            if (xtraTabControl_Grid.SelectedTabPageIndex == 0)
            {
                pcl.Component = gridControl1;

            }
            else if (xtraTabControl_Grid.SelectedTabPageIndex == 1)
            {
                pcl.Component = pivotGridControl1;

            }
            else
                pcl.Component = chartControl1;

            pcl.Landscape = true;

            // The header link has no content of its own. Its detail header area is drawn once,
            // before the control's output, by headerLink_CreateDetailArea.
            Link headerLink = new Link();
            headerLink.CreateDetailHeaderArea += headerLink_CreateDetailArea;

            Link footerLink = new Link();
            footerLink.CreateDetailFooterArea += footerLink_CreateDetailArea;

            // Add the links to the composite link.
            compositeLink.Links.Add(headerLink);
            compositeLink.Links.Add(pcl);
            compositeLink.Links.Add(footerLink);
            compositeLink.Landscape = true;
            size = compositeLink.CustomPaperSize;
            compositeLink.ShowPreviewDialog();
        }

        private void footerLink_CreateDetailArea(object sender, CreateAreaEventArgs e)
        {

        }

        Size size;
        /// <summary>
        /// Draws the title in 18pt bold in an 870 × 60 box at the top. It then draws _header in
        /// 14pt bold from y = 30, in a box 100 + 10 × counter high; for example, three counted
        /// filter values give 130.
        /// </summary>
        private void headerLink_CreateDetailArea(object sender, CreateAreaEventArgs e)
        {
            TextBrick brick1 = new TextBrick(BorderSide.None, 0f, Color.White, Color.White, Color.Black);
            brick1.Text = _title;
            brick1.HorzAlignment = HorzAlignment.Center;
            brick1.Rect = new RectangleF(0, 0, 870, 60);
            brick1.Font = new Font("Arial", 18, FontStyle.Bold);
            e.Graph.DrawBrick(brick1);
            TextBrick brick2 = new TextBrick(BorderSide.None, 0f, Color.White, Color.White, Color.Black);
            brick2.Text = _header;
            brick2.HorzAlignment = HorzAlignment.Center;
            brick2.Rect = new RectangleF(0, 30, 870, 100 + counter * 10);
            brick2.Font = new Font("Arial", 14, FontStyle.Bold);
            e.Graph.DrawBrick(brick2);
        }

        /// <summary>
        /// The grid tab opens the grid's column chooser. Every other tab, the chart included, opens
        /// the pivot field list.
        /// </summary>
        private void simpleButton_ChooseColumns_Click(object sender, EventArgs e)
        {
            if (xtraTabControl_Grid.SelectedTabPageIndex == 0)
            {
                gridView1.ColumnsCustomization();
                return;
            }
            pivotGridControl1.FieldsCustomization();
        }

        /// <summary>
        /// Turns the footer on and gives every grid column a Sum summary formatted as "{0}".
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            gridView1.OptionsView.ShowFooter = true;
            for (int i = 0; i < gridView1.Columns.Count; i++)
            {
                gridView1.Columns[i].SummaryItem.Assign(new GridSummaryItem(DevExpress.Data.SummaryItemType.Sum, gridView1.Columns[i].FieldName, "{0}"));
            }
        }

        /// <summary>
        /// Writes only the selected tab's layout, to a file the user picks. The per-report file
        /// read on reopen is not touched. Grid and pivot layouts are written as XML even under the
        /// .layout extension.
        /// </summary>
        private void simpleButton_SaveLayout_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Layout files (*.layout)|*.layout";
            dlg.DefaultExt = "layout";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                if (xtraTabControl_Grid.SelectedTabPageIndex == 0)
                {
                    gridView1.SaveLayoutToXml(dlg.FileName);
                    return;
                }
                if (xtraTabControl_Grid.SelectedTabPageIndex == 1)
                {
                    pivotGridControl1.SaveLayoutToXml(dlg.FileName);
                    return;
                }
                chartControl1.SaveToFile(dlg.FileName);
            }
        }

        /// <summary>
        /// Loads a user-chosen layout into the selected tab and shows a message if the load throws.
        /// Unless Reset layout is pressed, closing then saves this layout as the report's own.
        /// </summary>
        private void simpleButton_RestoreLayout_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Layout files (*.layout)|*.layout";
            dlg.DefaultExt = "layout";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (xtraTabControl_Grid.SelectedTabPageIndex == 0)
                    {
                        gridView1.RestoreLayoutFromXml(dlg.FileName);
                    }
                    else if (xtraTabControl_Grid.SelectedTabPageIndex == 1)
                    {
                        pivotGridControl1.RestoreLayoutFromXml(dlg.FileName, OptionsLayoutBase.FullLayout);
                    }
                    else
                    {
                        chartControl1.LoadFromFile(dlg.FileName);
                    }
                }
                catch (Exception)
                {
                    XtraMessageBox.Show("Không thể phục hồi layout theo file layout đã được chọn, bạn hãy thử chọn 1 layout khác", "Lỗi khi phục hồi layout", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Hides the condition toolbar, because this panel edits columns, fields or series rather
        /// than format conditions.
        /// </summary>
        private void simpleButton_ColCustomize_Click(object sender, EventArgs e)
        {
            toolStrip1.Visible = false;
            _propertyStyle = 0;
            ShowFieldCustomize();
        }

        /// <summary>
        /// Binds comboBox_Field to the selected tab's columns, pivot fields or chart series, and
        /// shows the selected entry in the property grid. The panel is toggled, so calling this
        /// while the panel is open collapses it after rebinding.
        /// </summary>
        private void ShowFieldCustomize()
        {
            if (xtraTabControl_Grid.SelectedTabPageIndex == 0)
            {
                comboBox_Field.DataSource = gridView1.Columns;
            }
            else if (xtraTabControl_Grid.SelectedTabPageIndex == 1)
            {
                comboBox_Field.DataSource = pivotGridControl1.Fields;
            }
            else
            {
                comboBox_Field.DataSource = chartControl1.Series;
            }
            comboBox_Field.DisplayMember = "FieldName";
            propertyGrid_ColProperties.SelectedObject = comboBox_Field.SelectedItem;
            splitContainer1.Panel2Collapsed = !splitContainer1.Panel2Collapsed;
        }

        /// <summary>
        /// Index 2 is the chart tab. There the chart option button replaces the row format, column
        /// customize and filter buttons. A tab change while the side panel is open rebinds the
        /// panel through ShowFieldCustomize, which toggles it.
        /// </summary>
        private void xtraTabControl_Grid_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {

            simpleButton_ChartOption.Visible = xtraTabControl_Grid.SelectedTabPageIndex == 2;
            simpleButton_RowFormat.Visible = xtraTabControl_Grid.SelectedTabPageIndex != 2;
            simpleButton_ColCustomize.Visible = xtraTabControl_Grid.SelectedTabPageIndex != 2;
            simpleButton_Filter.Visible = xtraTabControl_Grid.SelectedTabPageIndex != 2;
            if (!splitContainer1.Panel2Collapsed)
            { ShowFieldCustomize(); }
        }

        private void simpleButton_ExitProperties_Click(object sender, EventArgs e)
        {
            splitContainer1.Panel2Collapsed = true;
        }

        /// <summary>
        /// Delete stays disabled until an entry is selected. The property grid edits the selected
        /// column, field, condition or series object directly, so changes take effect on the live
        /// view.
        /// </summary>
        private void comboBox_Field_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            toolStripButton_DeleteCondition.Enabled = comboBox_Field.SelectedIndex >= 0;
            propertyGrid_ColProperties.SelectedObject = comboBox_Field.SelectedItem;
        }

        /// <summary>
        /// Deletes only the selected tab's per-report file, then sets _resetLayout so closing skips
        /// Savelayout for all three views. The view on screen stays as it is; defaults appear only
        /// after the form is reopened.
        /// </summary>
        private void simpleButton_ResetLayout_Click(object sender, EventArgs e)
        {
            if (XtraMessageBox.Show("Bạn có chắc là mình muốn reset lại layout mặc định", "Reset layout", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            if (xtraTabControl_Grid.SelectedTabPageIndex == 0)
            {
                if (File.Exists(_gridLayoutPath))
                {
                    File.Delete(_gridLayoutPath);
                }
            }
            else if (xtraTabControl_Grid.SelectedTabPageIndex == 1)
            {
                if (File.Exists(_pivotLayoutPath))
                {
                    File.Delete(_pivotLayoutPath);
                }
            }
            else
            {
                if (File.Exists(_chartLayoutPath))
                {
                    File.Delete(_chartLayoutPath);
                }
            }
            _resetLayout = true;
            XtraMessageBox.Show("Bạn hãy thoát báo biểu để cập nhật lại layout", "Cập nhật layout", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void simpleButton_Exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void GridDataRpt_FormClosing(object sender, FormClosingEventArgs e)
        {
            Savelayout();
        }

        /// <summary>
        /// On the grid, the filter editor opens on the first column, and nothing happens if there
        /// are no columns. Any other tab toggles the pivot prefilter; the button is hidden on the
        /// chart tab.
        /// </summary>
        private void simpleButton_Filter_Click(object sender, EventArgs e)
        {
            if (xtraTabControl_Grid.SelectedTabPageIndex == 0)
            {
                if (gridView1.Columns.Count > 0)
                {
                    gridView1.ShowFilterEditor(gridView1.Columns[0]);
                }
            }
            else
            {
                pivotGridControl1.Prefilter.ChangePrefilterVisible();
            }
        }

        /// <summary>
        /// Shows the add and delete toolbar, lists the selected tab's format conditions (or series
        /// on the chart tab), and toggles the side panel.
        /// </summary>
        private void simpleButton_RowFormat_Click(object sender, EventArgs e)
        {
            toolStrip1.Visible = true;
            _propertyStyle = 1;
            BindConditionsToComboBox();
            splitContainer1.Panel2Collapsed = !splitContainer1.Panel2Collapsed;
        }
        /// <summary>
        /// Adds an empty format condition on the grid or pivot tab, or a new series bound to _tb on
        /// the chart tab. It then rebinds the list, which selects the new last entry for editing.
        /// </summary>
        private void toolStripButton_AddCondition_Click(object sender, EventArgs e)
        {
            if (xtraTabControl_Grid.SelectedTabPageIndex == 0)
            {
                gridView1.FormatConditions.Add(new StyleFormatCondition());
            }
            else if (xtraTabControl_Grid.SelectedTabPageIndex == 1)
            {
                pivotGridControl1.FormatConditions.Add(new PivotGridStyleFormatCondition());
            }
            else
            {
                chartControl1.Series.Add(new DevExpress.XtraCharts.Series());
                if (chartControl1.Series.Count > 0)
                {
                    chartControl1.Series[chartControl1.Series.Count - 1].DataSource = _tb;
                }
            }
            BindConditionsToComboBox();
        }
        /// <summary>
        /// DataSource is cleared first so the combo box rebinds to the changed collection.
        /// Selecting index Count − 1 picks the newest entry; with an empty collection that is -1
        /// and nothing is selected.
        /// </summary>
        private void BindConditionsToComboBox()
        {
            comboBox_Field.DataSource = null;
            if (xtraTabControl_Grid.SelectedTabPageIndex == 0)
            {
                comboBox_Field.DataSource = gridView1.FormatConditions;
            }
            else if (xtraTabControl_Grid.SelectedTabPageIndex == 1)
            {
                comboBox_Field.DataSource = pivotGridControl1.FormatConditions;
            }
            else
            {
                comboBox_Field.DataSource = chartControl1.Series;
                comboBox_Field.DisplayMember = "LegendText";
                propertyGrid_ColProperties.SelectedObject = comboBox_Field.SelectedItem;
                comboBox_Field.SelectedIndex = comboBox_Field.Items.Count - 1;
                return;
            }
            comboBox_Field.SelectedIndex = comboBox_Field.Items.Count - 1;
            comboBox_Field.DisplayMember = "Expression";
        }

        /// <summary>
        /// The combo box is bound to the same collection, so its SelectedIndex is the position to
        /// remove. Delete is only enabled while that index is 0 or more.
        /// </summary>
        private void toolStripButton_DeleteCondition_Click(object sender, EventArgs e)
        {
            if (xtraTabControl_Grid.SelectedTabPageIndex == 0)
            {
                gridView1.FormatConditions.RemoveAt(comboBox_Field.SelectedIndex);
            }
            else if (xtraTabControl_Grid.SelectedTabPageIndex == 1)
            {
                pivotGridControl1.FormatConditions.RemoveAt(comboBox_Field.SelectedIndex);
            }
            else
            {
                chartControl1.Series.RemoveAt(comboBox_Field.SelectedIndex);
            }
            BindConditionsToComboBox();
        }

        private void GridDataRpt_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Lists the chart series by LegendText, toggles the side panel and selects the last
        /// series.
        /// </summary>
        private void simpleButton_ChartOption_Click(object sender, EventArgs e)
        {
            comboBox_Field.DataSource = null;
            comboBox_Field.DataSource = chartControl1.Series;
            comboBox_Field.DisplayMember = "LegendText";
            propertyGrid_ColProperties.SelectedObject = comboBox_Field.SelectedItem;
            splitContainer1.Panel2Collapsed = !splitContainer1.Panel2Collapsed;
            comboBox_Field.SelectedIndex = comboBox_Field.Items.Count - 1;

        }

        private void xtraTabControl_Grid_TabIndexChanged(object sender, EventArgs e)
        {
        }

        #endregion ##

        /// <summary>
        /// Reruns _report.Query and rebinds all three views to the new first table, keeping the
        /// current layouts. When ReportFilterFrm.maintDataSet is set and baocaodt is checked, the
        /// data first pass through MainSetDataset. For report ID "ThoiLuong", CreateRemainingDur is
        /// applied before binding.
        /// </summary>
        private void simpleButton_Reload_Click(object sender, EventArgs e)
        {
            DataSet ds = new DataSet();
            _dBProvider.ExecuteQuery(_report.Query, out ds);
            if (OtherFrms.ReportFilterFrm.maintDataSet != null && OtherFrms.ReportFilterFrm.baocaodt.Checked)//them cho BC da tieu
            {
                OtherFrms.ReportFilterFrm currentReportFilter = new OtherFrms.ReportFilterFrm();
                currentReportFilter.MainDatasetTemp = ds;
                ds = currentReportFilter.MainSetDataset(_dBProvider, ds);
            }
            // If the query gives no tables, nothing is rebound and the views keep the previous
            // data.
            if (ds == null || ds.Tables.Count <= 0) return;
            if (_report.ID == "ThoiLuong")//tinh thoi luong con lai
                OtherFrms.ReportFilterFrm.CreateRemainingDur(ds);
            DataTable dt = ds.Tables[0];
            gridControl1.DataSource = dt;
            gridControl1.RefreshDataSource();
            pivotGridControl1.DataSource = dt;
            pivotGridControl1.RefreshData();
            // Chart binding errors are swallowed. Series after a failing one keep their previous
            // data source.
            try
            {
                chartControl1.DataSource = dt;
                chartControl1.RefreshData();
                for (int i = 0; i < chartControl1.Series.Count; i++)
                {
                    chartControl1.Series[i].DataSource = dt;
                }
            }
            catch (Exception)
            {
            }
           
        }
    }
}
