/*
 * Builds and shows a print preview for the dual-graph window. A FlexReport definition, loaded from
 * the file named by Globals.GraphReportDefFileName, gets a one-row table of localized labels, file
 * details and chart images. A statistics subreport gets one row per series shown on a chart. The
 * constructor runs CreateReport and then opens the dialog modally. CreateReport loads the
 * definition first, because BuildReport and BuildStatisticsReport look up fields in the loaded
 * report. The statistics table is bound only when the subreport raises StartReport.
 */
using System;
using System.Security;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Timers;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Win32;
using SolsaVio;
using TelsaVan;
using WSD9Wizard;
using C1.Win.FlexReport;

namespace BrateTra
{
    public class GraphReport
    {
        private const string GRAPH_REPORT_FILENAME = "GraphReportDef.xml";
        /// <summary>
        /// Name of the report loaded from the definition file, also used as the name of the main
        /// DataTable.
        /// </summary>
        private const string GRAPH_REPORT_NAME = "mainReport";
        /// <summary>
        /// Name given to the DataTable that feeds the statistics subreport.
        /// </summary>
        private const string GRAPH_STATISTICS_NAME = "subStatistics";
        //id 
        private const string HSecGraph = "DualGraphForm";
        private const string HKeyErrLoadReportDef = "errLoadReportDef";
        private const string HkeyfrmstrTxmItemUnit = "HkeyfrmstrTxmItemUnit";
        //item
        private const string HKeyrepReportTitle = "repReportTitle";
        private const string flblReportTile = "flblReportTile";

        private const string HKeyflblCreatedAt = "flblCreatedAt";
        private const string flblCreatedAt = "flblCreatedAt";
        private const string fCreatedAt = "fCreatedAt";

        private const string HKeyflblFileName = "flblFileName";
        private const string flblFileName = "flblFileName";
        private const string fFileName = "fFileName";

        private const string HKeyflblGraphTitle = "flblGraphTitle";
        private const string flblGraphTitle = "flblGraphTitle";
        private const string fGraphTitle = "fGraphTitle";

        private const string HKeyflblGraphNote = "flblGraphNote";
        private const string flblGraphNote = "flblGraphNote";
        private const string fGraphNote = "fGraphNote";

        /// <summary>
        /// Report fields whose Picture receives the exported image of Graph1 and Graph2.
        /// </summary>
        private const string fpicGraph1 = "fpicGraph1";
        private const string fpicGraph2 = "fpicGraph2";

        /// <summary>
        /// Field in the main report whose Subreport shows the statistics rows.
        /// </summary>
        private const string fStatistics = "fStatistics";

        //statistics
        private const string HKeyflblAxisColor = "flblAxisColor";
        private const string flblAxisColor = "flblAxisColor";
        private const string fAxisColor = "fAxisColor";

        private const string HkeyflblAxisName = "flblAxisName";
        private const string flblAxisName = "flblAxisName";
        private const string fAxisName = "fAxisName";

        private const string HkeyflblUnit = "flblUnit";
        private const string flblUnit = "flblUnit";
        private const string fUnit = "fUnit";

        private const string HkeyflblAverage = "flblAverage";
        private const string flblAverage = "flblAverage";
        private const string fAverage = "fAverage";

        private const string HkeyflblRange = "flblRange";
        private const string flblRange = "flblRange";
        private const string fRange = "fRange";

        private const string HkeyflblMinimum = "flblMinimum";
        private const string flblMinimum = "flblMinimum";
        private const string fMinimum = "fMinimum";

        private const string HkeyflblMaximum = "flblMaximum";
        private const string flblMaximum = "flblMaximum";
        private const string fMaximum = "fMaximum";

        private const string HkeyflblStdev = "flblStdev";
        private const string flblStdev = "flblStdev";
        private const string fStdev = "fStdev";

        /// <summary>
        /// With a null host nothing is built or shown. Otherwise ShowDialog runs whether or not
        /// CreateReport succeeded, with the host's ParentForm as owner.
        /// </summary>
        public GraphReport(lsDualGraph hostForm, string dialogTitle)
        {
            HostForm = hostForm;
            DialogTitle = dialogTitle;
            if (HostForm != null)
            {
                CreateReport();
                ReportForm.ShowDialog(HostForm.ParentForm);
            }
        }

        private bool CreateReport()
        {
            bool ret = false;
            if (ReportForm == null)
            {
                // The form is created only once, so a second call reuses it and just reloads the
                // definition into it.
                ReportForm = new ReportForm();
            }
            ReportForm.Text = this.DialogTitle;
            string path = Globals.GraphReportDefFileName;
            //report template does not exist
            if (!File.Exists(path)) return ret;

            try
            {
                // Must run before the tables are built, since BuildReport reads the picture and
                // subreport fields from this loaded definition.
                this.ReportForm.ReportControl.Load(path, GRAPH_REPORT_NAME);
                ReportDataTable = CreateDataTable();
                StatisticsDataTable = CreateStatisticsDataTable();
                BuildReport(ReportDataTable);
                // The recordset is assigned after BuildReport has added its single row.
                Report.DataSource.Recordset = ReportDataTable;
                PrintPreviewControl.DocumentSource = Report;
                PrintPreviewControl.Focus();
                ret = true;
            }
            catch
            {
                // Any exception from loading or building ends here. A localized error box opens
                // over the host, and the method returns false.
                new HtmlMessageBox(GetTextApp("butMsgBoxButtonNames")) { VisualStyle = Globals.Settings.UIVisualStyle }
                    .Show(HostForm, GetText(HKeyErrLoadReportDef), this.DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return ret;
        }

        /// <summary>
        /// The column names reuse the field-name constants. The flbl columns hold localized
        /// captions, the f columns hold values, and the two Image columns hold the chart pictures.
        /// </summary>
        private DataTable CreateDataTable()
        {
            DataTable dt = new DataTable(GRAPH_REPORT_NAME);
            DataColumn dc;
            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = flblReportTile; dt.Columns.Add(dc);

            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = flblCreatedAt; dt.Columns.Add(dc);
            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = fCreatedAt; dt.Columns.Add(dc);

            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = flblFileName; dt.Columns.Add(dc);
            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = fFileName; dt.Columns.Add(dc);

            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = flblGraphTitle; dt.Columns.Add(dc);
            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = fGraphTitle; dt.Columns.Add(dc);

            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = flblGraphNote; dt.Columns.Add(dc);
            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = fGraphNote; dt.Columns.Add(dc);

            dc = new DataColumn(); dc.DataType = typeof(Image); dc.ColumnName = fpicGraph1; dt.Columns.Add(dc);
            dc = new DataColumn(); dc.DataType = typeof(Image); dc.ColumnName = fpicGraph2; dt.Columns.Add(dc);

            return dt;
        }

        /// <summary>
        /// Fills one row with labels and file details. It exports chart images with temporary print
        /// colors, rebuilds the statistics table, and adds the row to dt last.
        /// </summary>
        private bool BuildReport(DataTable dt)
        {
            bool ret = false;
            if (dt == null) return ret;
            //
            DataRow row = dt.NewRow();
            row[flblReportTile] = GetText(HKeyrepReportTitle);

            row[flblCreatedAt] = GetText(flblCreatedAt);
            // This is the data file's last write time, or empty when the file does not exist.
            row[fCreatedAt] = GetDlogFileCreatedAt();

            row[flblFileName] = GetText(flblFileName);
            row[fFileName] = HostForm.ItemList.FileName;

            row[flblGraphTitle] = GetText(flblGraphTitle);
            row[fGraphTitle] = HostForm.ItemList.Title;

            row[flblGraphNote] = GetText(flblGraphNote);
            row[fGraphNote] = HostForm.ItemList.Note;

            //
            C1.Win.C1Chart.C1Chart chart1 = HostForm.Graph1.Chart;
            C1.Win.C1Chart.C1Chart chart2 = HostForm.Graph2.Chart;
            //store
            Color chartBackColor = chart1.ChartArea.Style.BackColor;
            Color axisColor = chart1.ChartArea.AxisX.ForeColor;
            Color gridColor = chart1.ChartArea.AxisX.GridMajor.Color;
            //change chart colors such that back is transparent, axis in black, and grid in white smoke
            SetChartColors(chart1, Color.Transparent, Color.Black, Color.WhiteSmoke);
            SetChartColors(chart2, Color.Transparent, Color.Black, Color.WhiteSmoke);
            //
            C1.Win.FlexReport.Field fieldGraph1 = this.ReportForm.ReportControl.Fields[fpicGraph1] as C1.Win.FlexReport.Field;
            C1.Win.FlexReport.Field fieldGraph2 = this.ReportForm.ReportControl.Fields[fpicGraph2] as C1.Win.FlexReport.Field;
            //default resolution per graph 960 x 480
            int imgWidth = 960;
            int imgHeight = 480;
            //
            if (HostForm.GraphMode == WSD9ItemList.GraphModeEnum.SingleGraph)
            {
                fieldGraph2.Visible = false;
                // In single mode the second field is hidden, and the first field's height doubles
                // (for example 3 becomes 6) to fill its space.
                fieldGraph1.Height = fieldGraph1.Height + fieldGraph1.Height;
                fieldGraph1.Picture = chart1.GetImage(ImageFormat.Emf, new Size(imgWidth, imgHeight));
                fieldGraph1.Text = string.Empty; //remove the text e.g. PictureBox... text from the display
            }
            else
            {
                fieldGraph1.Picture = chart1.GetImage(ImageFormat.Emf, new Size(imgWidth, imgHeight));
                fieldGraph1.Text = string.Empty; //remove the text e.g. PictureBox... text from the display
                //
                fieldGraph2.Picture = chart2.GetImage(ImageFormat.Emf, new Size(imgWidth, imgHeight));
                fieldGraph2.Text = string.Empty; //remove the text e.g. PictureBox... text from the display
            }
            //restore chart colors
            SetChartColors(chart1, chartBackColor, axisColor, gridColor);
            SetChartColors(chart2, chartBackColor, axisColor, gridColor);
            HostForm.SynchronizeXAxes();
            //
            StatisticsDataTable = CreateStatisticsDataTable();
            BuildStatisticsReport(StatisticsDataTable);
            //
            dt.Rows.Add(row);
            ret = true;
            return ret;
        }

        private DataTable CreateStatisticsDataTable()
        {
            DataTable dt = new DataTable(GRAPH_STATISTICS_NAME);
            DataColumn dc;
            // The color swatch is stored as bytes from ConfigManager.ImageToArray. The statistic
            // columns are strings so that "-" can stand in for a number.
            dc = new DataColumn(); dc.DataType = typeof(byte[]); dc.ColumnName = fAxisColor; dt.Columns.Add(dc);
            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = fAxisName; dt.Columns.Add(dc);
            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = fUnit; dt.Columns.Add(dc);
            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = fAverage; dt.Columns.Add(dc);
            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = fRange; dt.Columns.Add(dc);
            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = fMinimum; dt.Columns.Add(dc);
            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = fMaximum; dt.Columns.Add(dc);
            dc = new DataColumn(); dc.DataType = typeof(string); dc.ColumnName = fStdev; dt.Columns.Add(dc);

            return dt;
        }

        /// <summary>
        /// Returns false, leaving dt empty, as soon as the item list, the fStatistics field or its
        /// subreport is missing. Otherwise it hooks StartReport, sets the localized captions and
        /// adds a row for each included item in item-list order.
        /// </summary>
        private bool BuildStatisticsReport(DataTable dt)
        {
            bool ret = false;
            if (dt == null) return ret;
            WSD9ItemList itemList = HostForm.ItemList;
            if (itemList == null) return ret;
            C1.Win.FlexReport.Field objField = this.ReportForm.ReportControl.Fields[fStatistics] as C1.Win.FlexReport.Field;
            if (objField == null) return ret;
            C1FlexReport fReport = objField.Subreport;
            if (fReport == null) return ret;
            this.PrintItemListIndex = 0;
            // Each call adds another subscription to StartReport.
            fReport.StartReport += new EventHandler(StatReport_StartReport);
            //
            ((Field)fReport.Fields[flblAxisName]).Text = GetText(flblAxisName);
            ((Field)fReport.Fields[flblUnit]).Text = GetText(flblUnit);
            ((Field)fReport.Fields[flblAverage]).Text = GetText(flblAverage);
            ((Field)fReport.Fields[flblMinimum]).Text = GetText(flblMinimum);
            ((Field)fReport.Fields[flblMaximum]).Text = GetText(flblMaximum);
            ((Field)fReport.Fields[flblRange]).Text = GetText(flblRange);
            ((Field)fReport.Fields[flblStdev]).Text = GetText(flblStdev);

            foreach (WSD9ItemListElement itemListElement in itemList)
            {
                // Both visibility states ShowOnY1 and ShowOnY2 count as shown.
                bool check = itemListElement.VisibilityChart1 == WSD9ItemListElement.VisibilityEnum.ShowOnY1 || itemListElement.VisibilityChart1 == WSD9ItemListElement.VisibilityEnum.ShowOnY2;
                if (this.HostForm.GraphMode == WSD9ItemList.GraphModeEnum.DualGraph)
                {
                    bool v2 = itemListElement.VisibilityChart2 == WSD9ItemListElement.VisibilityEnum.ShowOnY1 || itemListElement.VisibilityChart2 == WSD9ItemListElement.VisibilityEnum.ShowOnY2;
                    // In dual mode an item also counts if it is shown on chart 2.
                    check = check | v2;
                }

                if (check)
                {
                    DataRow row = dt.NewRow();
                    row[fAxisColor] = ConfigManager.ImageToArray(MakeBitmap(itemListElement.PenColor, 16, 16));
                    row[fAxisName] = GetItemFullName(itemListElement);
                    row[fUnit] = GetItemUnitName(itemListElement);
                    //
                    C1.Win.C1Chart.C1Chart chart = this.HostForm.Graph1.Chart;
                    C1.Win.C1Chart.StatisticalData sd = chart.ChartGroups[0].ChartData.SeriesList[itemListElement.Index].PointData.Statistics;
                    C1.Win.C1Chart.ChartDataSeries cds = chart.ChartGroups[0].ChartData.SeriesList[itemListElement.Index];
                    // For example, StatDecimals 2 gives "F2", which prints 3.14159 as "3.14".
                    string fmt = string.Format("F{0}", this.HostForm.Graph1.StatDecimals);
                    //sample number smaller than equal to 3
                    if (sd.N <= 3)
                    {
                        row[fAverage] = "-";
                        row[fRange] = "-";
                        row[fMinimum] = "-";
                        row[fMaximum] = "-";
                        row[fStdev] = "-";
                    }
                    else
                    {
                        row[fAverage] = sd.Mean.ToString(fmt);
                        // Range comes from the series' MinY and MaxY. For example, 1.5 and 4.0
                        // give 2.50 with F2. Mean and standard deviation come from the statistics
                        // object.
                        double range = cds.MaxY - cds.MinY;
                        row[fRange] = range.ToString(fmt);
                        row[fMinimum] = cds.MinY.ToString(fmt);
                        row[fMaximum] = cds.MaxY.ToString(fmt);
                        row[fStdev] = sd.StdDev.ToString(fmt);
                    }
                    dt.Rows.Add(row);                    
                }
            }
            ret = true;
            return ret;
        }

        /// <summary>
        /// Draws a black-outlined square at offset 4 with side 10, then fills its inside, from 5 to
        /// 13, with the pen color. Width and height only size the bitmap, so values under 15 cut
        /// the square off.
        /// </summary>
        private Image MakeBitmap(Color color, int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);
            //
            int left = 4;
            int top = 4;
            int rW = 10;
            int rH = 10;
            //
            g.DrawRectangle(new Pen(Color.Black), left, top, rW, rH);
            g.FillRectangle(new SolidBrush(color), left + 1, top + 1, rW - 1, rH - 1);
            g.Dispose();
            return bitmap;
        }

        public string GetItemFullName(WSD9ItemListElement element)
        {
            string ret = string.Empty;
            if (element != null)
            {
                // Index is shown one-based. For example, a transmitter titled T at index 0 gives
                // "T(1): " followed by the item's TitleForList. A null element gives an empty
                // string.
                string transmStr = string.Format("{0}({1:D})", element.Transmitter.Title, element.Transmitter.Index + 1);
                ret = string.Format("{0}: {1}", transmStr, element.Item.TitleForList);
            }
            return ret;
        }

        public string GetItemUnitName(WSD9ItemListElement element)
        {
            if (element == null) return string.Empty;
            // The unit is the one the transmitter reports for the item's first variable.
            return element.Transmitter.GetUnit(element.Item, element.Item.Variables[0]).Title;
        }

        /// <summary>
        /// Applies the axis color to the X and Y axes and the grid color to their major and minor
        /// grids; Y2 keeps its colors. Between Repaint false and true it sets all three axes to
        /// automatic scaling.
        /// </summary>
        private void SetChartColors(C1.Win.C1Chart.C1Chart chart, Color backColor, Color axisColor, Color gridColor)
        {
            chart.ChartArea.Style.BackColor = backColor;
            chart.ChartArea.AxisX.ForeColor = axisColor;
            chart.ChartArea.AxisY.ForeColor = axisColor;
            chart.ChartArea.AxisX.GridMajor.Color = gridColor;
            chart.ChartArea.AxisX.GridMinor.Color = gridColor;
            chart.ChartArea.AxisY.GridMajor.Color = gridColor;
            chart.ChartArea.AxisY.GridMinor.Color = gridColor;
            chart.Repaint = false;
            chart.ChartArea.AxisX.AutoMin = true;
            chart.ChartArea.AxisX.AutoMax = true;
            chart.ChartArea.AxisY.AutoMin = true;
            chart.ChartArea.AxisY.AutoMax = true;
            chart.ChartArea.AxisY2.AutoMin = true;
            chart.ChartArea.AxisY2.AutoMax = true;
            chart.Repaint = true;
        }

        private string GetDlogFileCreatedAt()
        {
            string ret = string.Empty;
            if (!File.Exists(HostForm.ItemList.FileName)) return ret;
            //
            DateTime dt = File.GetLastWriteTime(HostForm.ItemList.FileName);
            // Formatted with the active UI language's culture, so the date order and separators
            // follow that language.
            CultureInfo culture = new CultureInfo(Globals.Localizer.Languages.ActiveLanguageID);
            ret = dt.ToString(culture);
            return ret;
        }

        private string GetText(string HKey)
        {
            return Globals.Localizer.GetText(HSecGraph, HKey);
        }

        private string GetTextApp(string HKey)
        {
            // Same lookup as GetText, but in the Application section.
            return Globals.Localizer.GetText("Application", HKey);
        }

        public lsDualGraph HostForm { get; set; }
        public string DialogTitle { get; set; }
        public ReportForm ReportForm { get; set; }
        public DataTable ReportDataTable { get; set; }
        public DataTable StatisticsDataTable { get; set; }
        private int PrintItemListIndex { get; set; }
        public C1.Win.FlexReport.C1FlexReport Report
        {
            // Null until the constructor has created ReportForm.
            get { return ReportForm == null ? null : this.ReportForm.ReportControl; }
        }
        public C1.Win.FlexViewer.C1FlexViewer PrintPreviewControl
        {
            get { return ReportForm == null ? null : this.ReportForm.PrintPreviewControl; }
        }

        /// <summary>
        /// Runs when the subreport starts rendering and binds the StatisticsDataTable current at
        /// that moment. The field is looked up again because the handler receives only the sender.
        /// </summary>
        private void StatReport_StartReport(object sender, EventArgs e)
        {
            C1.Win.FlexReport.Field objField = this.ReportForm.ReportControl.Fields[fStatistics] as C1.Win.FlexReport.Field;
            if (objField == null) return;
            C1FlexReport fReport = objField.Subreport;
            if (fReport == null) return;
            //
            fReport.DataSource.Recordset = StatisticsDataTable;
        }

    }
}
