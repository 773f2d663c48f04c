// Stand-in for Crystal Reports, which can't be had here: a report document that holds the data
// set it is given, and a viewer control that shows that data, one tab and grid per table. Only
// the members the report manager uses are here; nothing of the report layout is rendered.
using System.Data;
using System.Windows.Forms;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument
    {
        public DataSet DataSource { get; private set; }

        public void SetDataSource(DataSet dataSet)
        {
            DataSource = dataSet;
        }
    }
}

namespace CrystalDecisions.Windows.Forms
{
    public enum ToolPanelViewType { None, GroupTree, ParameterPanel }

    public class CrystalReportViewer : UserControl
    {
        private readonly TabControl _tables = new TabControl { Dock = DockStyle.Fill };
        private object _reportSource;

        public CrystalReportViewer()
        {
            Controls.Add(_tables);
        }

        public int ActiveViewIndex { get; set; }
        public string SelectionFormula { get; set; }
        public string ViewTimeSelectionFormula { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool ShowGroupTreeButton { get; set; }
        public bool ShowParameterPanelButton { get; set; }
        public bool ShowRefreshButton { get; set; }
        public ToolPanelViewType ToolPanelView { get; set; }

        /// <summary>The report shown; its data set's tables are listed, each in a grid.</summary>
        public object ReportSource
        {
            get { return _reportSource; }
            set
            {
                _reportSource = value;
                _tables.TabPages.Clear();
                var report = value as CrystalReports.Engine.ReportDocument;
                if (report == null || report.DataSource == null)
                    return;
                foreach (DataTable table in report.DataSource.Tables)
                {
                    var page = new TabPage(table.TableName);
                    page.Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = table, ReadOnly = true, AllowUserToAddRows = false });
                    _tables.TabPages.Add(page);
                }
            }
        }

        public void Zoom(int zoomLevel)
        {
        }
    }
}
