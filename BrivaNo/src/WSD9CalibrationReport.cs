/*
 * Builds a printable calibration report in a FlexReport viewer form. The constructor stores the
 * measurements, chart, grid, settings and localizer, then calls CreateReport. CreateReport loads a
 * report definition file from the configuration folder, creates the header and results data
 * tables, and calls BuildReport. BuildReport writes localized captions straight into report
 * fields, puts header, meter and transmitter values into one data row, and renders the error chart
 * into a picture field. It then calls BuildResultsReport, which fills the results subreport with
 * one row for each measurement in the Finished, Ready or Error state; the subreport's column
 * captions come from the calibrator grid's header rows. Finally the tables are bound as recordsets
 * and the report becomes the preview's document source.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using C1.Win.FlexReport;
using Cc = C1.Win.FlexReport.Printing;

using SolsaVio;
using TelsaVan;
using C1.Win.C1Document;

namespace BrivaNo
   {
   /// <summary>
   /// Class for calibration report data
   /// </summary>
   public class WSD9CalibrationReport
      {
      #region Const

      /// <summary>
      /// Localizer section for texts shared across the application, such as the message box button
      /// names.
      /// </summary>
      private const string HSecApplication = "Application";
      private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

      // WSD9CalibrationReport messages
      private const string HSecForm = "WSD9CalibrationReport";
      /// <summary>
      /// Localizer keys for the two load errors; the not-found text is a format string that
      /// receives the definition file path as {0}.
      /// </summary>
      private const string HKeyerrLoadReportDef = "errLoadReportDef";
      private const string HKeyerrReportDefFileNotFound = "errReportDefFileNotFound";

      /// <summary>
      /// Localizer section that holds the measurement type names read by GetMeasurementName.
      /// </summary>
      private const string HSecFormCalibrator = "Calibrator";

      /// <summary>
      /// Name of the report inside the definition file; it is passed to Load together with the file
      /// path.
      /// </summary>
      private const string CALIBRATION_REPORT_NAME = "mainReport";
      /// <summary>
      /// Name given to the results DataTable that feeds the subreport.
      /// </summary>
      private const string CALIBRATION_RESULTS_NAME = "subResults";
      
      /// <summary>
      /// File name only; CreateReport combines it with Settings.AppFolderConfiguration to get the
      /// full path.
      /// </summary>
      private const string CALIBRATION_REPORT_FILENAME = "calibrationReportDef.flxr";

      // Header
      private const string HKeyrepReportTitle = "repReportTitle";
      /// <summary>
      /// Naming pattern for the constants below: HKey... is a localizer key, flbl... is a caption
      /// field in the report, and f... is both a data column name and a value field name. Renaming
      /// a field in the definition file needs the same change here.
      /// </summary>
      private const string flblReportTile = "flblReportTile";
      private const string HKeyflblCalibrationTitle = "flblCalibrationTitle";
      private const string flblCalibrationTitle = "flblCalibrationTitle";
      private const string fCalibrationTitle = "fCalibrationTitle";
      private const string HKeyflblLaboratory = "flblLaboratory";
      private const string flblLaboratory = "flblLaboratory";
      private const string fLaboratory = "fLaboratory";
      private const string HKeyflblCalibrators = "flblCalibrators";
      private const string flblCalibrators = "flblCalibrators";
      private const string fCalibrators = "fCalibrators";
      private const string HKeyflblCalibrationStartDate = "flblCalibrationStartDate";
      private const string flblCalibrationStartDate = "flblCalibrationStartDate";
      private const string fCalibrationStartDate = "fCalibrationStartDate";
      private const string HKeyflblCalibrationEndDate = "flblCalibrationEndDate";
      private const string flblCalibrationEndDate = "flblCalibrationEndDate";
      private const string fCalibrationEndDate = "fCalibrationEndDate";
      private const string HKeyflblFileName = "flblFileName";
      private const string flblFileName = "flblFileName";
      private const string fFileName = "fFileName";
      private const string HKeyflblCalibrationNote = "flblCalibrationNote";
      private const string flblCalibrationNote = "flblCalibrationNote";
      private const string fCalibrationNote = "fCalibrationNote";

      // External meter section
      private const string HKeyflblMeter = "flblMeter";
      /// <summary>
      /// Section caption only; the meter section has a caption field with no data column of its
      /// own.
      /// </summary>
      private const string flblMeter = "flblMeter";
      private const string HKeyflblProductName = "flblProductName";
      private const string flblProductName = "flblProductName";
      private const string fProductName = "fProductName";
      private const string HKeyflblProductCode = "flblProductCode";
      private const string flblProductCode = "flblProductCode";
      private const string fProductCode = "fProductCode";
      private const string HKeyflblSerialNumber = "flblSerialNumber";
      private const string flblSerialNumber = "flblSerialNumber";
      private const string fSerialNumber = "fSerialNumber";
      private const string HKeyflblVendor = "flblVendor";
      private const string flblVendor = "flblVendor";
      private const string fVendor = "fVendor";
      private const string HKeyflblMinFlowRate = "flblMinFlowRate";
      private const string flblMinFlowRate = "flblMinFlowRate";
      private const string fMinFlowRate = "fMinFlowRate";
      private const string HKeyflblMaxFlowRate = "flblMaxFlowRate";
      private const string flblMaxFlowRate = "flblMaxFlowRate";
      private const string fMaxFlowRate = "fMaxFlowRate";
      private const string HKeyflblFlowFactor = "flblFlowFactor";
      private const string flblFlowFactor = "flblFlowFactor";
      private const string fFlowFactor = "fFlowFactor";
      private const string HKeyflblMeterFactor = "flblMeterFactor";
      private const string flblMeterFactor = "flblMeterFactor";
      private const string fMeterFactor = "fMeterFactor";
      private const string HKeyflblErrorLimit = "flblErrorLimit";
      private const string flblErrorLimit = "flblErrorLimit";
      private const string fErrorLimit = "fErrorLimit";
      private const string HKeyflblDiameter = "flblDiameter";
      private const string flblDiameter = "flblDiameter";
      private const string fDiameter = "fDiameter";
      private const string HKeyflblPressureLimit = "flblPressureLimit";
      private const string flblPressureLimit = "flblPressureLimit";
      private const string fPressureLimit = "fPressureLimit";

      // Transmitter section
      private const string HKeyflblTransmitter = "flblTransmitter";
      /// <summary>
      /// Section caption for the transmitter block. Its values are read from MeterInfo, not from
      /// the Transmitter property.
      /// </summary>
      private const string flblTransmitter = "flblTransmitter";
      private const string HKeyflblTxmProductName = "flblTxmProductName";
      private const string flblTxmProductName = "flblTxmProductName";
      private const string fTxmProductName = "fTxmProductName";
      private const string HKeyflblTxmProductCode = "flblTxmProductCode";
      private const string flblTxmProductCode = "flblTxmProductCode";
      private const string fTxmProductCode = "fTxmProductCode";
      private const string HKeyflblTxmSerialNumber = "flblTxmSerialNumber";
      private const string flblTxmSerialNumber = "flblTxmSerialNumber";
      private const string fTxmSerialNumber = "fTxmSerialNumber";
      private const string HKeyflblTxmVendor = "flblTxmVendor";
      private const string flblTxmVendor = "flblTxmVendor";
      private const string fTxmVendor = "fTxmVendor";

      // Error graph
      private const string fpicGraph = "fpicGraph";

      // Results - subreport
      private const string fResults = "fResults";
      /// <summary>
      /// Caption text for the results subreport headers comes from the grid columns, not from these
      /// keys, except for the date column.
      /// </summary>
      private const string HKeyflblIndex = "flblIndex";
      private const string flblIndex = "flblIndex";
      private const string fIndex = "fIndex";
      private const string HKeyflblMPDateTime = "flblMPDateTime";
      private const string flblMPDateTime = "flblMPDateTime";
      private const string fMPDateTime = "fMPDateTime";
      private const string HKeyflblTypeName = "flblTypeName";
      private const string flblTypeName = "flblTypeName";
      private const string fTypeName = "fTypeName";
      private const string HKeyflblZero = "flblZero";
      private const string flblZero = "flblZero";
      private const string fZero = "fZero";
      private const string HKeyflblMPFlowFactor = "flblMPFlowFactor";
      private const string flblMPFlowFactor = "flblMPFlowFactor";
      private const string fMPFlowFactor = "fMPFlowFactor";
      private const string HKeyflblSetPoint = "flblSetPoint";
      private const string flblSetPoint = "flblSetPoint";
      private const string fSetPoint = "fSetPoint";
      private const string HKeyflblFlowRate = "flblFlowRate";
      private const string flblFlowRate = "flblFlowRate";
      private const string fFlowRate = "fFlowRate";
      private const string HKeyflblFlowRatePercentage = "flblFlowRatePercentage";
      private const string flblFlowRatePercentage = "flblFlowRatePercentage";
      private const string fFlowRatePercentage = "fFlowRatePercentage";
      private const string HKeyflblMeasuredValue = "flblMeasuredValue";
      private const string flblMeasuredValue = "flblMeasuredValue";
      private const string fMeasuredValue = "fMeasuredValue";
      private const string HKeyflblReferenceValue = "flblReferenceValue";
      private const string flblReferenceValue = "flblReferenceValue";
      private const string fReferenceValue = "fReferenceValue";
      private const string HKeyfIconError = "fIconError";
      private const string flblIconError = "flblIndex";
      private const string fIconError = "fIconError";
      private const string HKeyflblError = "flblError";
      private const string flblError = "flblError";
      private const string fError = "fError";
      private const string HKeyflblDuration = "flblDuration";
      private const string flblDuration = "flblDuration";
      private const string fDuration = "fDuration";
      private const string HKeyflblNote = "flblNote";
      private const string flblNote = "flblNote";
      private const string fNote = "fNote";
      /// <summary>
      /// Data column that holds the measurement state icon as a byte array.
      /// </summary>
      private const string fIcon = "fIcon";
      #endregion
      /// <summary>
      /// Construtor CalibrationReport
      /// </summary>
      /// <param name="measurements"></param>
      /// <param name="grid"></param>
      /// <param name="errorChart"></param>
      /// <param name="dialogTitle"></param>
      /// <param name="settings"></param>
      /// <param name="localizer"></param>
      public WSD9CalibrationReport(WSD9Measurements measurements, C1FlexGrid grid,  C1Chart errorChart, string dialogTitle, WSD9Settings settings, WSD9Localizer localizer)
         {

         // Measurements must not be null, because Transmitter is read from it on the next line.
         Measurements = measurements;
         // Transmitter has to be set before CreateReport runs, because GetValue converts every
         // results value through it.
         Transmitter = Measurements.Transmitter;
         ErrorChart = errorChart;
         DialogTitle = dialogTitle;
         Localizer = localizer;
         Settings = settings;

         Grid = grid;

         // The whole report is built inside the constructor, so the report and preview are ready
         // as soon as the object exists.
         CreateReport();

         }

      #region Private methods
      /// <summary>
      /// Looks up a text in this report's own localizer section.
      /// </summary>
      private string GetText(string key)
         {
         return Localizer.GetText(HSecForm, key);
         }
      /// <summary>
      /// Looks up a text in any section; GetMeasurementName uses it with the calibrator section.
      /// </summary>
      private string GetText(string section, string key)
         {
         return Localizer.GetText(section, key);
         }

      /// <summary>
      /// Looks up a text in the application-wide section.
      /// </summary>
      private string GetTextApp(string key)
         {
         return Localizer.GetText(HSecApplication, key);
         }
      #endregion



      /// <summary>
      /// Sestavi report z nactene definice a zobrazi report
      /// Udela Preview Docsource z reportForm
      /// </summary>
      /// <returns></returns>
      private bool CreateReport()
         {
         bool bRet = false;

         // An existing form is reused; a new one is created only when none has been assigned.
         if (ReportForm == null)
            ReportForm = new WSD9FormReport();

         ReportForm.Settings = Settings;
         ReportForm.Text = DialogTitle;
         // The definition file is expected in the configuration folder taken from Settings.
         string sReportDefinitionFile = Path.Combine(Settings.AppFolderConfiguration, CALIBRATION_REPORT_FILENAME);

         // If the file is missing, a message box owned by the report form shows the formatted path
         // and the method returns before it tries to load anything.
         if (!File.Exists(sReportDefinitionFile))
            {
            
            HtmlMessageBox oMessageBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            string smessageText = string.Format(GetText(HKeyerrReportDefFileNotFound), sReportDefinitionFile);
            oMessageBox.Show(ReportForm, smessageText, DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            bRet = false;
            return bRet;
            }

         try
            {
            // Any exception while loading the named report ends in the load-error message, and no
            // tables are built.
            ReportForm.ReportControl.Load(sReportDefinitionFile, CALIBRATION_REPORT_NAME);
            }
         catch
            {
            HtmlMessageBox oMessageBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            oMessageBox.VisualStyle = Settings.UIVisualStyle;
            oMessageBox.Show(GetText(HKeyerrLoadReportDef), DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            bRet = false;
            return bRet;
            }

         // Both tables are created before BuildReport, which fills the header row and sets the
         // captions.
         ReportDataTable = CreateDataTable();
         ResultsDataTable = CreateResultsDataTable();

         bool bres = BuildReport(ReportDataTable);
         // The header recordset is assigned only after BuildReport has added its single row.
         ReportForm.ReportControl.DataSource.Recordset = ReportDataTable;
       
         // The preview shows the report through the Report property, which returns the form's
         // report control.
         ReportForm.PrintPreviewControl.DocumentSource = Report;

         return bRet;
         }

      /// <summary>
      /// vytvor prazdnou datovou tabulku pro report
      /// </summary>
      /// <returns>datova tabulka</returns>
      private DataTable CreateDataTable()
         {
         // Creates one string column for each header, meter and transmitter value, plus an Image
         // column for the chart. BuildReport fills these columns by the same names.
         var dt = new DataTable();
         DataColumn oDataColumn = null;

         // Header
         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = flblReportTile;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fCalibrationTitle;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fLaboratory;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fCalibrators;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fCalibrationStartDate;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fCalibrationEndDate;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fFileName;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fCalibrationNote;
         dt.Columns.Add(oDataColumn);

         // External meter - mereno
         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fProductName;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fProductCode;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fSerialNumber;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fVendor;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fMinFlowRate;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fMaxFlowRate;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fFlowFactor;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fMeterFactor;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fErrorLimit;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fDiameter;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fPressureLimit;
         dt.Columns.Add(oDataColumn);

         // Transmitter
         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fTxmProductName;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fTxmProductCode;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fTxmSerialNumber;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fTxmVendor;
         dt.Columns.Add(oDataColumn);

         // Chart
         oDataColumn = new DataColumn();
         // The only non-string column in the header table.
         oDataColumn.DataType = typeof(Image);
         oDataColumn.ColumnName = fpicGraph;
         dt.Columns.Add(oDataColumn);

         return dt;
         }

      /// <summary>
      /// Napln datove tabulky daty, podle parametru
      /// </summary>
      /// <param name="dt"></param>
      /// <returns></returns>
      private bool BuildReport(DataTable dt)
         {
  
         // Fills the report's single header row and sets every caption. It returns false without
         // adding a row if the table or the report control is null.
         bool bRet = false;
       
         // this step describes how to add row into a data table
         if (dt == null)
            return bRet;

         // The row is filled throughout the method and added only at the end, so an early return
         // leaves the table empty.
         DataRow dr = dt.NewRow();

         // Captions are written straight to the field Text of the loaded report, while values go
         // into the data row.
         C1FlexReport oReport = ReportForm.ReportControl;

         if (oReport == null)
            return bRet;

         // Get culture info for date and time formatting
         CultureInfo oCulture = new CultureInfo(Settings.UICultureName);

         // Header
         // Report title
         ((Field)oReport.Fields[flblReportTile]).Text = GetText(HKeyrepReportTitle);

         ((Field)oReport.Fields[flblCalibrationTitle]).Text = GetText(HKeyflblCalibrationTitle);
         dr[fCalibrationTitle] = Measurements.CalInfo.Title;
         ((Field)oReport.Fields[flblLaboratory]).Text = GetText(HKeyflblLaboratory);
         dr[fLaboratory] = Measurements.CalInfo.Laboratory;
         ((Field)oReport.Fields[flblCalibrators]).Text = GetText(HKeyflblCalibrators);
         dr[fCalibrators] = Measurements.CalInfo.Calibrators;
         ((Field)oReport.Fields[flblCalibrationStartDate]).Text = GetText(HKeyflblCalibrationStartDate);
         // Combines the culture's short date pattern with a fixed 24-hour time. For a pattern of
         // d.M.yyyy the result is "d.M.yyyy HH:mm:ss", so the time format does not change with the
         // culture.
         string sDateFormat = string.Format("{0} {1}", oCulture.DateTimeFormat.ShortDatePattern, "HH:mm:ss");
         dr[fCalibrationStartDate] = Measurements.CalInfo.CalibrationStartDate.ToString(sDateFormat);
         ((Field)oReport.Fields[flblCalibrationEndDate]).Text = GetText(HKeyflblCalibrationEndDate);
         dr[fCalibrationEndDate] = Measurements.CalInfo.CalibrationEndDate.ToString(sDateFormat);
         ((Field)oReport.Fields[flblFileName]).Text = GetText(HKeyflblFileName);
         dr[fFileName] = Measurements.FileName;
         ((Field)oReport.Fields[flblCalibrationNote]).Text = GetText(HKeyflblCalibrationNote);
         dr[fCalibrationNote] = Measurements.CalInfo.Note;

         // Meter
         ((Field)oReport.Fields[flblMeter]).Text = GetText(HKeyflblMeter);
         ((Field)oReport.Fields[flblProductName]).Text = GetText(HKeyflblProductName);
         dr[fProductName] = Measurements.MeterInfo.ProductName;
         ((Field)oReport.Fields[flblProductCode]).Text = GetText(HKeyflblProductCode);
         dr[fProductCode] = Measurements.MeterInfo.ProductCode;
         ((Field)oReport.Fields[flblSerialNumber]).Text = GetText(HKeyflblSerialNumber);
         dr[fSerialNumber] = Measurements.MeterInfo.SerialNumber;
         ((Field)oReport.Fields[flblVendor]).Text = GetText(HKeyflblVendor);
         dr[fVendor] = Measurements.MeterInfo.Vendor;
         ((Field)oReport.Fields[flblMinFlowRate]).Text = GetText(HKeyflblMinFlowRate);
         // GetFormattedValue is called with true, so the unit name is appended after the number.
         dr[fMinFlowRate] = this.GetFormattedValue(Measurements.MeterInfo.MinFlowRate, true);
         ((Field)oReport.Fields[flblMaxFlowRate]).Text = GetText(HKeyflblMaxFlowRate);
         dr[fMaxFlowRate] = this.GetFormattedValue(Measurements.MeterInfo.MaxFlowRate, true);
         ((Field)oReport.Fields[flblFlowFactor]).Text = GetText(HKeyflblFlowFactor);
         // The printed flow factor is the clone built from GetRealFlowFactor, not
         // MeterInfo.FlowFactor as stored.
         WSD9FPValue flowFactor = Measurements.MeterInfo.FlowFactor.Clone(Measurements.GetRealFlowFactor());
         dr[fFlowFactor] = GetFormattedValue(flowFactor, true);
         ((Field)oReport.Fields[flblMeterFactor]).Text = GetText(HKeyflblMeterFactor);
         dr[fMeterFactor] = GetFormattedValue(Measurements.MeterInfo.MeterFactor, true);
         ((Field)oReport.Fields[flblErrorLimit]).Text = GetText(HKeyflblErrorLimit);
         dr[fErrorLimit] = GetFormattedValue(Measurements.MeterInfo.ErrorLimit, true);
         ((Field)oReport.Fields[flblDiameter]).Text = GetText(HKeyflblDiameter);
         dr[fDiameter] = GetFormattedValue(Measurements.MeterInfo.Diameter, true);
         ((Field)oReport.Fields[flblPressureLimit]).Text = GetText(HKeyflblPressureLimit);
         dr[fPressureLimit] = GetFormattedValue(Measurements.MeterInfo.PressureLimit, true);

         // Transmitter
         ((Field)oReport.Fields[flblTransmitter]).Text = GetText(HKeyflblTransmitter);
         ((Field)oReport.Fields[flblTxmProductName]).Text = GetText(HKeyflblTxmProductName);
         // Transmitter details are taken from the meter info record, not from the Transmitter
         // property.
         dr[fTxmProductName] = Measurements.MeterInfo.TxmProductName;
         ((Field)oReport.Fields[flblTxmProductCode]).Text = GetText(HKeyflblTxmProductCode);
         dr[fTxmProductCode] = Measurements.MeterInfo.TxmProductCode;
         ((Field)oReport.Fields[flblTxmSerialNumber]).Text = GetText(HKeyflblTxmSerialNumber);
         dr[fTxmSerialNumber] = Measurements.MeterInfo.TxmSerialNumber;
         ((Field)oReport.Fields[flblTxmVendor]).Text = GetText(HKeyflblTxmVendor);
         dr[fTxmVendor] = Measurements.MeterInfo.TxmVendor;

         // Error chart picture
         if (ErrorChart != null)
            {
            // Ulozit puvodni barvy grafu
            Color backColor = ErrorChart.ChartArea.Style.BackColor;
            // The current colors are saved so they can be put back after the chart has been
            // rendered for printing.
            Color axisColor = ErrorChart.ChartArea.AxisX.ForeColor;
            Color gridColor = ErrorChart.ChartArea.AxisX.GridMajor.Color;

            // Zmenit barvy grafu pro tisk
            SetChartColors(ErrorChart, Color.Transparent, Color.Black, Color.WhiteSmoke);

            // Dokresli graf do zadane velikosti
            Field oField = (Field)ReportForm.ReportControl.Fields[fpicGraph] as Field;
            // Fixed render size in pixels, independent of the chart's on-screen size.
            int chartWidth = 960;
            int chartHeight = 640;
            // EMF output keeps the chart as vector graphics in the report.
            oField.Picture = ErrorChart.GetImage(ImageFormat.Emf, new Size(chartWidth, chartHeight));
            // The text is cleared so the field shows only the picture.
            oField.Text = string.Empty;

            // Restartuj puvodni barvy grafu
            SetChartColors(ErrorChart, backColor, axisColor, gridColor);
            }

         // Results subreport
         ResultsDataTable = CreateResultsDataTable();
         BuildResultsReport(ResultsDataTable);

         // The header row is added only after every field has been set.
         dt.Rows.Add(dr);
         bRet = true;
         return bRet;
         }



      /// <summary>
      /// vytvor prazdnou datovou tabulku pro report
      /// </summary>
      /// <returns>datova tabulka</returns>
      private DataTable CreateResultsDataTable()
         {

         // Creates the results table. It has an int index, byte-array columns for the state and
         // error icons, and strings for all formatted values.
         DataTable dt = new DataTable(CALIBRATION_RESULTS_NAME);
         DataColumn oDataColumn = null;

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(int);
         oDataColumn.ColumnName = fIndex;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fMPDateTime;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fTypeName;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         // Byte array rather than Image, because icons are stored through
         // ConfigManager.ImageToArray.
         oDataColumn.DataType = typeof(Byte[]);
         oDataColumn.ColumnName = fIcon;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fZero;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fMPFlowFactor;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fSetPoint;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fFlowRate;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fFlowRatePercentage;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fMeasuredValue;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fReferenceValue;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(Byte[]);
         oDataColumn.ColumnName = fIconError;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fError;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fDuration;
         dt.Columns.Add(oDataColumn);

         oDataColumn = new DataColumn();
         oDataColumn.DataType = typeof(string);
         oDataColumn.ColumnName = fNote;
         dt.Columns.Add(oDataColumn);


         return dt;
         }

      /// <summary>
      /// Napln datove tabulky daty, podle parametru
      /// </summary>
      /// <param name="dt"></param>
      /// <returns></returns>
      private bool BuildResultsReport(DataTable dt)
         {
         // Fills the results table, one row for each printable measurement, and binds it to the
         // subreport. It returns false if the table, the fResults field or its subreport is
         // missing.
         bool bRet = false;

         //the method describes how to add rows in a data table
         if (dt == null)
            {
            return bRet;
            }

         Field oField = (Field)ReportForm.ReportControl.Fields[fResults];
         
         if (oField == null)
            {
            return bRet;
            }
         // The subreport is reached through the fResults field of the main report.
         C1FlexReport oSubReport = oField.Subreport;
         if (oSubReport == null)
            {
            return bRet;
            }

         DataRow dr = null;

         // Get culture info for date and time formatting
         CultureInfo oCulture = new CultureInfo(Settings.UICultureName);

         // The StartReport handler binds ResultsDataTable again each time the subreport starts
         // rendering.
         oSubReport.StartReport += new EventHandler(ResultsSubReport_StartReport);

         // Captions
         // Headers
         ((Field)oSubReport.Fields[flblIndex]).Text = GetColumnTitle(Grid, WSD9FormCalibrator.ColIDfgBatches.ID);
         ((Field)oSubReport.Fields[flblMPDateTime]).Text = GetText(HKeyflblMPDateTime);
         ((Field)oSubReport.Fields[flblTypeName]).Text = GetColumnTitle(Grid, WSD9FormCalibrator.ColIDfgBatches.Type);
         ((Field)oSubReport.Fields[flblZero]).Text = GetColumnTitle(Grid, WSD9FormCalibrator.ColIDfgBatches.MeterZero);
         ((Field)oSubReport.Fields[flblMPFlowFactor]).Text = GetColumnTitle(Grid, WSD9FormCalibrator.ColIDfgBatches.FlowFactor);
         ((Field)oSubReport.Fields[flblSetPoint]).Text = GetColumnTitle(Grid, WSD9FormCalibrator.ColIDfgBatches.SetPoint);
         ((Field)oSubReport.Fields[flblFlowRate]).Text = GetColumnTitle(Grid, WSD9FormCalibrator.ColIDfgBatches.FlowRate);
         ((Field)oSubReport.Fields[flblFlowRatePercentage]).Text = GetColumnTitle(Grid, WSD9FormCalibrator.ColIDfgBatches.FlowRatePercentage);
         ((Field)oSubReport.Fields[flblMeasuredValue]).Text = GetColumnTitle(Grid, WSD9FormCalibrator.ColIDfgBatches.Value);
         ((Field)oSubReport.Fields[flblReferenceValue]).Text = GetColumnTitle(Grid, WSD9FormCalibrator.ColIDfgBatches.ReferenceValue);
         ((Field)oSubReport.Fields[flblError]).Text = GetColumnTitle(Grid, WSD9FormCalibrator.ColIDfgBatches.ErrorValue);
         ((Field)oSubReport.Fields[flblDuration]).Text = GetColumnTitle(Grid, WSD9FormCalibrator.ColIDfgBatches.Duration);

         Image imIcon = null;
         bool bUsed = false;

         // The icon is picked from the state before the filter below, so only Finished, Ready and
         // Error rows reach the table. Finished and Ready share the stop icon, and Error gets the
         // warning icon.
         foreach (IWSD9Measurement mp in Measurements)
            {
            bUsed = false;
            switch (mp.State)
               {
               case MeasurementStateEnum.Executing: //Executing
                  imIcon = Properties.Resources.butStart;
                  break;
               case MeasurementStateEnum.Suspended: //Suspended
                  imIcon = Properties.Resources.butPause;
                  break;
               case MeasurementStateEnum.Finished: //Finished
                  imIcon = Properties.Resources.butStop;
                  bUsed = true;
                  break;
               case MeasurementStateEnum.Ready: //Ready
                  imIcon = Properties.Resources.butStop;
                  bUsed = true;
                  break;
               case MeasurementStateEnum.Error: //Error
                  imIcon = Properties.Resources.butWarning;
                  bUsed = true;
                  break;
               case MeasurementStateEnum.AbortedByUser: //Abort
                  imIcon = Properties.Resources.Delete;
                  break;
               case MeasurementStateEnum.Idle://Idle
               default:
                  imIcon = Properties.Resources.newDoc;
                  break;
               }

            // pouzivat jen pripravene a provedene body
            if (bUsed == false)
               continue;//foreach (IWSD9Measurement mp in Measurements)

            // A new row is created only for measurements that pass the state filter.
            dr = dt.NewRow();

            dr[fIcon] = ConfigManager.ImageToArray(imIcon);

            // The type checks use exact type equality, so a subclass of these measurement types
            // does not match.
            bool isZeroCalibration = mp.GetType() == typeof(WSD9ZeroCalibration);
            bool isBatch =
                mp.GetType() == typeof(WSD9BatchCalibration) ||
                mp.GetType() == typeof(WSD9MasterTurbineCalibration);
            bool isStop = mp.State == MeasurementStateEnum.Idle;
            bool isBatchUntilFlow = mp.GetType() == typeof(WSD9BatchUntilFlow);

            // Only printed data
            dr[fIndex] = mp.Index + 1;
            string sDateFormat = string.Format("{0} {1}", oCulture.DateTimeFormat.ShortDatePattern, "HH:mm:ss");
            // Every row shows the calibration start date from CalInfo, not a time of its own.
            dr[fMPDateTime] = Measurements.CalInfo.CalibrationStartDate.ToString(sDateFormat);

            // An empty title falls back to the localized name of the measurement type.
            if (string.IsNullOrEmpty(mp.Title))
               {
               dr[fTypeName] = GetMeasurementName(mp);
               }

            else
               {
               dr[fTypeName] = mp.Title;
               }
               
            if (isStop)
               {
               dr[fZero] = null;
               }
            else
               {
               // The numbers passed to GetValue are transmitter item IDs. Each value is converted
               // and rounded according to that item's settings.
               dr[fZero] = GetValue(mp.MeterZero, 20);
               }
            
            // Zero calibrations have no flow factor, flow rate, percentage or measured value, so
            // those cells stay empty.
            if (isStop || isZeroCalibration)
               {
               dr[fMPFlowFactor] = null;
               }
            else
               {
               dr[fMPFlowFactor] = GetValue(mp.FlowFactor, 46);
               }
            
            if (isZeroCalibration)
               {
               dr[fSetPoint] = null;
               }
            else
               {
               dr[fSetPoint] = GetValue(mp.SetPoint, 93);
               }
            
            if (isStop || isZeroCalibration)
               {
               dr[fFlowRate] = null;
               }
            else
               {
               dr[fFlowRate] = GetValue(mp.FlowRate, 59);
               }
            
            if (isStop || isZeroCalibration)
               {
               dr[fFlowRatePercentage] = null;
               }
            else
               {
               dr[fFlowRatePercentage] = GetValue(mp.FlowRatePercentage, 58);
               }
            
            if (isStop || isZeroCalibration)
               {
               dr[fMeasuredValue] = null;
               }
            else
               {
               dr[fMeasuredValue] = GetValue(mp.Value, 90);
               }
            
            // The reference value is printed only when the measurement reports a valid value. It
            // is corrected with the measurements' buoyancy factor.
            if (!mp.ValueValid || isStop || isZeroCalibration)
               {
               dr[fReferenceValue] = null;
               }
            else
               {
               dr[fReferenceValue] = GetValue(mp.GetCorrectedValue(Measurements.BuoyancyFactor), 90);
               }
            
            if (!mp.ValueValid || isStop || isZeroCalibration)
               {
               dr[fError] = null;
               dr[fIconError] = null;
               }
            else
               {
               // ErrorValue is multiplied by 100 and shown with three decimals; 0.00123 becomes
               // "0.123". The ToString call uses the current culture's decimal separator.
               dr[fError] = (100.0 * mp.ErrorValue).ToString("F03");
               // Ziska (+- error limit)
               double errorLimit = Measurements.MeterInfo.GetErrorLimit(mp.FlowRate);
               if (Math.Abs(mp.ErrorValue) > errorLimit)
                  {
                  dr[fIconError] = ConfigManager.ImageToArray(Properties.Resources.error);
                  }
               else
                  {
                  dr[fIconError] = ConfigManager.ImageToArray(Properties.Resources.ok);
                  }
               }
            
            if (isStop)
               {
               dr[fDuration] = null;
               }
            else
               {
               // Duration in seconds with one decimal; 83.27 s is printed as "83.3".
               dr[fDuration] = mp.Duration.TotalSeconds.ToString("F01");
               }
            
            if (string.IsNullOrEmpty(mp.Note))
               {
               dr[fNote] = null;
               }
            else
               {
               // The note is prefixed with the localized calibration-note caption and a space.
               string noteText = string.Format("{0} {1}", GetText(HKeyflblCalibrationNote), mp.Note);

               dr[fNote] = noteText;
               }

            dt.Rows.Add(dr);
            }


         // ResultsDataTable must be the table filled above for the subreport to show these rows.
         oSubReport.DataSource.Recordset = ResultsDataTable;
         bRet = true;
         return bRet;
         }


      /// <summary>
      /// Maps the exact measurement type to a localized name from the calibrator section; any other
      /// type returns "?".
      /// </summary>
      private string GetMeasurementName(IWSD9Measurement measurementPoint)
         {

         bool isZeroCalibration = measurementPoint.GetType() == typeof(WSD9ZeroCalibration);
         bool isBatch = measurementPoint.GetType() == typeof(WSD9BatchCalibration);
         bool isBatchUntilFlow = measurementPoint.GetType() == typeof(WSD9BatchUntilFlow);
         bool isTurbine = measurementPoint.GetType() == typeof(WSD9MasterTurbineCalibration);

         string measurementName = "?";

         if (isZeroCalibration)
            measurementName = GetText(HSecFormCalibrator, "mpNameZeroCal");

         else if (isBatch)
            measurementName = GetText(HSecFormCalibrator, "mpNameBatch");

         else if (isBatchUntilFlow)
            measurementName = GetText(HSecFormCalibrator, "mpNameBatchUntilFlow");

         else if (isTurbine)
            measurementName = GetText(HSecFormCalibrator, "mpNameMasterTurbineCalibration");

         return measurementName;
         }

      /// <summary>
      /// Builds a caption from the grid column whose name is the enum value's name. It returns an
      /// empty string if the grid is null or has no such column.
      /// </summary>
      private string GetColumnTitle(C1.Win.C1FlexGrid.C1FlexGrid grid, WSD9FormCalibrator.ColIDfgBatches columnID)
         {
         string sRet = string.Empty;
         if (grid == null) return sRet;
         if (!grid.Cols.Contains(columnID.ToString())) return sRet;
         // Row 0 holds the column title.
         string s = (string)grid.GetData(0, columnID.ToString());
         // A second header row holds the unit; without one, row 1 is already a data row.
         string s2 = grid.Rows.Fixed > 1 ? (string)grid.GetData(1, columnID.ToString()) : null;
         if (string.IsNullOrEmpty(s2))
            {
            sRet = s;
            }
         else
            {
            // Title and unit go on two lines, e.g. "Flow rate" and "l/min" give "Flow
            // rate\r\n[l/min]".
            sRet = string.Format("{0}\r\n[{1}]", s, s2);
            }
         return sRet;
         }

      /// <summary>
      /// Converts a base value through the transmitter item with the given ID and formats it. It
      /// returns an empty string if the transmitter has no such item.
      /// </summary>
      private string GetValue(double baseValue, int itemID)
         {
         string sRet = string.Empty;

         WSD9Item item = Transmitter.Items.GetItem(itemID);
         if (item != null)
            {
            double dblValue = Transmitter.ToUnit(baseValue, itemID, 0);

            // The decimal count comes from the item's first variable.
            int iDecimals = item.Variables[0].Decimals;
            string sFormat = string.Empty;

            // Zero or negative decimals use general formatting.
            if (iDecimals <= 0)
               sFormat = "{0:G}";

            else
               {
               // Decimals above 8 are capped, so an item with 10 decimals formats as F8. With 3
               // decimals, 12.34567 becomes "12.346".
               if (iDecimals > 8)
                  iDecimals = 8;
               sFormat = "{0:" + string.Format("F{0}", iDecimals.ToString()) + "}";
               }

            sRet = string.Format(sFormat, dblValue);
            }

         return sRet;
         }


      /// <summary>
      /// Returns the text of a grid cell, found by row index and enum column name. It returns an
      /// empty string for a null grid, a missing column or a null cell.
      /// </summary>
      private string GetCellText(C1.Win.C1FlexGrid.C1FlexGrid grid, int rowID, WSD9FormCalibrator.ColIDfgBatches columnID)
         {
         string sRet = string.Empty;

         if (grid == null) return sRet;
         if (!grid.Cols.Contains(columnID.ToString())) return sRet;

         Object oData = grid.GetData(rowID, columnID.ToString());
         if (oData != null) sRet = oData.ToString();

         return sRet;
         }

      /// <summary>
      /// Returns the cell content as an Image. It returns null for a null grid, a missing column or
      /// a cell that holds no Image.
      /// </summary>
      private Image GetCellPicture(C1.Win.C1FlexGrid.C1FlexGrid grid, int rowID, WSD9FormCalibrator.ColIDfgBatches columnID)
         {
         Image img = null;

         if (grid == null) return img;
         if (!grid.Cols.Contains(columnID.ToString())) return img;

         Object oData = grid.GetData(rowID, columnID.ToString());
         img = oData as Image;

         return img;
         }

      private void statReport_PrintSection(object sender, ReportEventArgs e)
         {

         SectionTypeEnum section = e.Section;

         switch (section)
            {
            default:
            break;
            }

         }

      /// <summary>
      /// Draws a 10x10 black square at (4,4) with an inner colored fill on a bitmap of the caller's
      /// size; an 18x18 bitmap leaves a 4-pixel margin. The caller owns the returned bitmap.
      /// </summary>
      private Image MakeBitmap(Color color, int width, int height)
         {

         Bitmap bmp = new Bitmap(width, height);
         Graphics graphics = Graphics.FromImage(bmp);

         int X = 4;
         int Y = 4;
         int W = 10;
         int H = 10;

         graphics.DrawRectangle(new Pen(Color.Black), X, Y, W, H);
         // The fill starts one pixel in, so the color sits inside the black outline.
         graphics.FillRectangle(new SolidBrush(color), X + 1, Y + 1, W - 1, H - 1);

         graphics.Dispose();

         return bmp;
         }

      /// <summary>
      /// Formats an element as "TransmitterTitle(n): ItemTitle", with n shown one-based; a
      /// transmitter index of 0 prints as (1). A null element gives an empty string.
      /// </summary>
      public string GetItemFullName(WSD9ItemListElement element)
         {
         string sRet = string.Empty;

         if (element != null)
            {
            string s = string.Format("{0}({1:D})", element.Transmitter.Title, element.Transmitter.Index + 1);
            sRet = string.Format("{0}: {1}", s, element.Item.TitleForList);
            }

         return sRet;
         }

      /// <summary>
      /// Returns the unit title of the element item's first variable, or an empty string for null.
      /// </summary>
      public string GetItemUnitName(WSD9ItemListElement element)
         {
         if (element == null) return string.Empty;
         return element.Transmitter.GetUnit(element.Item, element.Item.Variables[0]).Title;
         }



      /// <summary>
      /// WST-1186
      /// </summary>
      /// <param name="chart"></param>
      /// <param name="backColor"></param>
      /// <param name="axisColor"></param>
      /// <param name="gridColor"></param>
      private void SetChartColors(C1Chart chart, Color backColor, Color axisColor, Color gridColor)
         {
         // The axis color is applied to both axes, and the grid color to the major and minor grid
         // lines of both axes.
         chart.ChartArea.Style.BackColor = backColor;
         chart.ChartArea.AxisX.ForeColor = axisColor;
         chart.ChartArea.AxisY.ForeColor = axisColor;
         chart.ChartArea.AxisX.GridMajor.Color = gridColor;
         chart.ChartArea.AxisX.GridMinor.Color = gridColor;
         chart.ChartArea.AxisY.GridMajor.Color = gridColor;
         chart.ChartArea.AxisY.GridMinor.Color = gridColor;
         }

      private string GetDlogFileCreatedAt()
         {
         return string.Empty;
         }

      /// <summary>
      /// Converts the value to its unit and formats it with its own decimal count, capped at 8.
      /// When unitName is true, the unit name is appended after a space.
      /// </summary>
      private string GetFormattedValue(WSD9FPValue value, bool unitName = false)
         {
         string sResult = string.Empty;

         string sFormat = string.Empty;
         int iDecimals = value.Decimals;
         if (iDecimals == 0)
            {
            sFormat = "";
            }
         else
            {
            if (iDecimals > 8)
               iDecimals = 8;
            sFormat = "{0:" + string.Format("F{0}", iDecimals.ToString()) + "}";
            }

         if (unitName)
            {
            sResult = string.Format("{0} {1}", string.Format(sFormat, value.ToUnit()), value.GetUnitName());
            }
         else
            {
            sResult = string.Format(sFormat, value.ToUnit());
            }
         return sResult;
         }

      /// <summary>
      /// Builds a custom numeric format string with the given number of zeros after the point,
      /// capped at 8; 3 gives "0.000".
      /// </summary>
      private string GetDecimalsFormat(int decimals)
         {
         string sFormat = string.Empty;
         if (decimals == 0)
            {
            sFormat = "0#";
            }
         else
            {
            if (decimals > 8)
               decimals = 8;
            sFormat = "0." + new string('0', decimals);
            }
         return sFormat;
         }

      /// <summary>
      /// Calibrator grid whose header rows supply the subreport column captions; a null grid leaves
      /// those captions empty.
      /// </summary>
      public C1.Win.C1FlexGrid.C1FlexGrid Grid
         { get; set; }

      /// <summary>
      /// Localization object
      /// </summary>
      public WSD9Localizer Localizer
         { get; set; }

      /// <summary>
      /// Global variables represenation in the app
      /// </summary>
      public WSD9Settings Settings
         { get; set; }

      /// <summary>
      /// Measurements of the calibration
      /// </summary>
      public WSD9Measurements Measurements
         { get; set; }

      /// <summary>
      /// Selected transmitter
      /// </summary>
      public IWSD9Transmitter Transmitter
         { get; set; }

      /// <summary>
      /// Chart with error graph
      /// </summary>
      public C1Chart ErrorChart
         { get; set; }

      /// <summary>
      /// Window title of the report form
      /// </summary>
      public string DialogTitle
         { get; set; }

      /// <summary>
      /// Form for viewing, printing, and exporting the calibration report.
      /// </summary>
      public WSD9FormReport ReportForm
         { get; set; }

      /// <summary>
      /// C1FlexReport of the calibration report.
      /// </summary>
      public C1.Win.FlexReport.C1FlexReport Report
         {
         // Returns null when no form exists, which is why ReportForm must be set before this is
         // used as a document source.
         get { if (ReportForm != null) return ReportForm.ReportControl; else return null; }
         }

      /// <summary>
      /// C1FlexViewer for viewing, printing, and exporting the calibration report.
      /// </summary>
      public C1.Win.FlexViewer.C1FlexViewer PrintPreviewControl
         {
         get { if (ReportForm != null) return ReportForm.PrintPreviewControl; else return null; }
         }

      /// <summary>
      /// Single-row table bound to the main report.
      /// </summary>
      public DataTable ReportDataTable
         { get; set; }

      /// <summary>
      /// Table bound to the results subreport, both when it is built and again in the StartReport
      /// handler.
      /// </summary>
      public DataTable ResultsDataTable
         { get; set; }

      private int PrintIndex { get; set; }

      /// <summary>
      /// Runs when the subreport starts rendering. It finds the subreport through the main report's
      /// fResults field and assigns ResultsDataTable as its recordset again, or returns quietly if
      /// the field or subreport is missing.
      /// </summary>
      private void ResultsSubReport_StartReport(object sender, EventArgs e)
         {
         Field oField = Report.Fields[fResults] as Field;
         if (oField == null)
            {
            return;
            }
         C1FlexReport oSubReport = oField.Subreport;
         if (oSubReport == null)
            {
            return;
            }
         oSubReport.DataSource.Recordset = ResultsDataTable;
         }
      }
   }
