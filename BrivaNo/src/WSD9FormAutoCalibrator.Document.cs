/*
 * Handles the calibration document side of the auto-calibrator form: creating a calibration blank
 * or from a template, exporting the measurement grid to a spreadsheet, printing a report, and
 * adding, editing, deleting or clearing measurement points. Most actions change the shared
 * Measurements object and then call Show with the grid and DataTable to rebuild the display,
 * restoring the selected grid row afterwards where needed. Graph, error-graph and gauge windows
 * are held in form fields, created on first use and reused later. Each window's FormClosed handler
 * unhooks itself and clears its field, so the next request builds a new window. Modal dialogs
 * gather user input, and only an OK result writes their values back.
 */
namespace BrivaNo
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using C1.Win.C1Chart;
    using C1.Win.C1FlexGrid;
    using TelsaVan;
    using SolsaVio;
    public partial class WSD9FormAutoCalibrator : TelsaVan.ChildRibbonForm
    {
        /// <summary>
        /// Save the fgMeasurements to an Excel file.
        /// </summary>
        /// <returns>
        /// True if successful, otherwise false.
        /// </returns>
        public bool Export()
        {
            // Stays false on cancel or on any exception; only a completed save and launch set it
            // true.
            bool success = false;
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            try
            {
                saveFileDialog.Filter = GetText(HKeyfilterCalibrationExportFiles);
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.Title = GetText(HKeyexportCalibrationTitle);

                string fullFileName = string.Empty;
                // With a known calibration file name, the dialog proposes the same folder and base
                // name with the spreadsheet extension, e.g. data\run1.cal becomes data\run1 with
                // the new extension; otherwise it starts in the application's graph folder.
                if (!string.IsNullOrEmpty(Measurements.FileName))
                {
                    fullFileName = ChangeFileExtension(
                        Measurements.FileName,
                        defCalibrationExcelExtension);
                    saveFileDialog.FileName = Path.GetFileName(fullFileName);
                    saveFileDialog.InitialDirectory = Path.GetDirectoryName(fullFileName);
                }
                else
                {
                    saveFileDialog.InitialDirectory = Settings.AppFolderGraph;
                }

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    fullFileName = saveFileDialog.FileName;
                    // IncludeFixedCells writes the grid's fixed header rows and columns as well,
                    // so the spreadsheet keeps its column titles.
                    fgMeasurements.Grid.SaveExcel(
                        fullFileName,
                        FileFlags.IncludeFixedCells);
                    // Opens the saved file with the program the system associates with its
                    // extension; an exception here lands in the catch and is reported like a save
                    // failure, returning false.
                    System.Diagnostics.Process.Start(fullFileName);
                    success = true;
                }
                else
                {
                    success = false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the dialog, the save or the launch are shown in a localized
                // message box rather than rethrown.
                HtmlMessageBox msgbox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                // The form title resource carries a '{0} - ' placeholder prefix; removing it
                // leaves the rest as the message box title.
                string title = GetText(HKeyFormTitle).Replace("{0} - ", "");
                msgbox.Show(this, ex.Message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                success = false;
            }

            // Reached on every path, because the catch does not rethrow.
            saveFileDialog.Dispose();
            return success;
        }

        /// <summary>
        /// Change filename extension of a path string.
        /// </summary>
        /// <param name="fullFileName">The fully qualified path string.</param>
        /// <param name="newExtension">New extension without prefix dot.</param>
        /// <returns>String of new fully qualified path and name.</returns>
        public static string ChangeFileExtension(string fullFileName, string newExtension)
        {
            // An empty result means either input was null or empty.
            string fullRename = string.Empty;
            if (string.IsNullOrEmpty(fullFileName)
                || string.IsNullOrEmpty(newExtension))
            {
                return fullRename;
            }

            string fileName = Path.GetFileName(fullFileName);
            string oldExtension = Path.GetExtension(fullFileName);
            // Strips the old extension from the bare file name, e.g. run1.cal with newExtension
            // xls gives run1, then run1.xls on the next line.
            fileName = fileName.Replace(oldExtension, string.Empty);
            fileName = string.Format("{0}.{1}", fileName, newExtension);
            // Rejoins the original directory so only the name part changes, e.g. data\run1.cal
            // becomes data\run1.xls.
            fullRename = Path.Combine(Path.GetDirectoryName(fullFileName), fileName);

            return fullRename;
        }

        /// <summary>
        /// Create a new, blank calibration and pop up the necessary newcalibration and editcalibration
        /// windows to complete required values.
        /// </summary>
        private bool CreateNewCalibration()
        {
            bool success = false;

            // Only close if the user wants to.
            if (!this.CanCloseCurrentCalibration())
            {
                return success;
            }

            // The previous calibration is discarded only after CanCloseCurrentCalibration agreed;
            // the fresh object is bound to the current transmitter and shares the form's localizer
            // and settings.
            Measurements = null;
            Measurements = new WSD9Measurements(Transmitter);
            Measurements.Localizer = Localizer;
            Measurements.Settings = Settings;
            // Gives the new calibration its untitled file name before any dialog shows it.
            GetUntitledFileName();

            // Define and create the ItemList.
            Measurements.ItemList = new WSD9ItemList(Measurements);
            AddItemToItemList(Measurements.ItemList, Transmitter, ITMID_PHASE_FILTERED, Color.Red);
            AddItemToItemList(Measurements.ItemList, Transmitter, ITMID_FLOWRATE_PERCENTAGE, Color.Green);
            AddItemToItemList(Measurements.ItemList, Transmitter, ITMID_FLOWRATE, Color.Blue);
            AddItemToItemList(Measurements.ItemList, Transmitter, ITMID_TUBE_FREQ, Color.Pink);
            AddItemToItemList(Measurements.ItemList, Transmitter, ITMID_TEMPERATURE, Color.Violet);
            AddItemToItemList(Measurements.ItemList, Transmitter, ITMID_DENSITY, Color.Brown);
            AddItemToItemList(Measurements.ItemList, Transmitter, ITMID_COILA_VOLTAGE, Color.Cyan);
            AddItemToItemList(Measurements.ItemList, Transmitter, ITMID_DRIVER_LEVEL, Color.DarkRed);
            AddItemToItemList(Measurements.ItemList, Transmitter, ITMID_COILB_VOLTAGE, Color.DarkBlue);

            // Two-step creation: the properties dialog in CreateNew mode comes first, and only on
            // OK does the new-calibration dialog open; both must be confirmed for a true result.
            if (ShowCalibrationProperties(
                WSD9FormEditCalibration.EditCalibrationModeEnum.CreateNew) == true)
            {
                Form newCalEditor = new WSD9FormNewCalibration(
                    Measurements, Transmitter, Localizer, Settings);
                if (newCalEditor.ShowDialog(this) == DialogResult.OK)
                {
                    this.Text = GetFormTitle();
                    this.Show(
                        Measurements,
                        this.fgMeasurements.Grid,
                        DataTable);
                    success = true;
                }
                // Closed after ShowDialog whether the user accepted or not.
                newCalEditor.Close();
            }
            else
            {
                // When the properties dialog is cancelled, the most recently used document is
                // reopened if there is one, so the form does not stay on the abandoned blank
                // calibration; with no recent documents the blank calibration is displayed
                // instead.
                if (this.RecentDocumentList != null && this.RecentDocumentList.Count > 0)
                {
                    this.RecentDocumentList.LoadDocument(RecentDocumentList[0].FullFileName);
                }
                else
                {
                    this.Show(
                    Measurements,
                    this.fgMeasurements.Grid,
                    DataTable);
                    this.Text = GetFormTitle();
                }
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Adds one curve for the given item ID and pen colour; returns false without adding when
        /// the list is null or the form's Transmitter has no item with that ID.
        /// </summary>
        private bool AddItemToItemList(WSD9ItemList itemList, IWSD9Transmitter transmitter, int itemID, Color color)
        {
            bool success = false;
            if (itemList == null)
            {
                return success;
            }

            // The element is linked to its owning list and reads its item from the form's
            // Transmitter property.
            WSD9ItemListElement listElement = new WSD9ItemListElement(itemList);
            listElement.Transmitter = Transmitter;
            listElement.Item = Transmitter.Items.GetItem(itemID);
            if (listElement.Item == null)
            {
                return success;
            }

            listElement.PenColor = color;
            itemList.AddItem(listElement);
            success = true;

            return success;
        }

        /// <summary>
        /// Create a new calibration using the fgMeasurements template that the user will set.
        /// </summary>
        private bool CreateNewCalibrationFromFile(bool showEditor = false)
        {
            bool success = false;
            // OpenCalibrationTemplate loads the template into Measurements; on failure nothing
            // else is changed here.
            success = this.OpenCalibrationTemplate();
            if (!success)
            {
                return success;
            }

            // The template keeps its setup, but its flow factor calibration points are removed and
            // the calibration time window restarts at the current time.
            Measurements.RemoveFlowFactorCalibrationPoints();
            Measurements.CalInfo.CalibrationStartDate = DateTime.Now;
            // The end time is a fixed 1.5 hours after the start, e.g. a start at 09:00 gives an
            // end at 10:30.
            Measurements.CalInfo.CalibrationEndDate = Measurements.CalInfo.CalibrationStartDate.AddHours(1.5);

            success = this.Show(Measurements, fgMeasurements.Grid, DataTable);
            this.Text = GetFormTitle();

            // The properties editor opens in edit mode only when asked, and its result does not
            // affect the returned value.
            if (showEditor)
            {
                ShowCalibrationProperties(
                WSD9FormEditCalibration.EditCalibrationModeEnum.EdtExisting);
            }


            return success;
        }

        /// <summary>
        /// Shows the edit-calibration dialog on the current Measurements in the given mode; true
        /// only when the user confirms with OK, and the dialog is closed either way.
        /// </summary>
        private bool ShowCalibrationProperties(WSD9FormEditCalibration.EditCalibrationModeEnum mode)
        {
            bool success = false;

            Form calEditor = new WSD9FormEditCalibration(
                Measurements, Transmitter, Localizer, Settings, mode);
            if (calEditor.ShowDialog(this) == DialogResult.OK)
            {
                success = true;
            }
            calEditor.Close();
            return success;
        }

        /// <summary>
        /// Print the current report to a PDF that the user saves to their
        /// computer and then brings up for them.
        /// </summary>
        /// <returns>
        /// True on success otherwise false.
        /// </returns>
        private bool PrintReport()
        {
            // The AppStarting cursor signals work in progress while the report is built; it is
            // reset to Default once the modal report closes.
            this.Cursor = Cursors.AppStarting;

            // The report caption is the localized title with the meter's product name inserted.
            string reportCaption = string.Format(GetText(HKeyreportDialogTitle), Measurements.MeterInfo.ProductName);

            // Create error graph, so it will be in the report.
            if (ErrorGraphForm != null)
            {
                // Any open error graph is closed and dropped, so CreateErrorGraph below builds a
                // fresh one from the current measurements.
                ErrorGraphForm.Close();
                ErrorGraphForm = null;
            }
            
            // With show set to false, the error graph form is built and filled but never
            // displayed; here it exists only to supply its chart.
            CreateErrorGraph(false);
            
            // The chart from the hidden form goes to the report together with the grid, so the
            // report shows the same table and error curve.
            C1Chart errorChart = ErrorGraphForm.ErrorChart;
            WSD9CalibrationReport report = new WSD9CalibrationReport(
                Measurements, this.fgMeasurements.Grid, errorChart, reportCaption, Settings, Localizer);

            // Reset variables.
            ErrorGraphForm = null;
            // Modal, so this method blocks until the user closes the report window.
            report.ReportForm.ShowDialog(this);

            this.Cursor = Cursors.Default;

            return true;
        }
        
        /// <summary>
        /// Create a graph with the curves specified by the user in the edit measurements dialog.
        /// </summary>
        private bool CreateGraph()
        {
            bool success = false;
            // An existing graph window is reused: its old curves are cleared first so the new
            // selection replaces them instead of adding to them.
            if (GraphForm != null)
            {
                GraphForm.ClearDataPoints(Measurements.ItemList);
            }

            // When every curve is hidden, a default set is made visible so a new graph starts with
            // curves shown.
            CreateDefaultVisibility(Measurements.ItemList);

            // Collect selected measurements indices.
            System.Collections.Generic.List<IWSD9Measurement> indices =
                new System.Collections.Generic.List<IWSD9Measurement>();
            // Only the grid rows the user selected contribute, in grid row order; rows that do not
            // map to a measurement point are skipped.
            foreach (Row fgRow in fgMeasurements.Grid.Rows)
            {
                if (fgRow.Selected)
                {
                    IWSD9Measurement point = GetMeasurementPoint(fgRow.Index);
                    if (point != null)
                    {
                        indices.Add(point);
                    }
                }
            }

            string formTitle = string.Empty;
            string formTitleFormat = string.Empty;
            string formTitleHelp = string.Empty;
            // With nothing selected, no window is created or changed.
            if (indices.Count == 0)
            {
                return success;
            }

            if (indices.Count == 1)
            {
                formTitleFormat = GetText(HKeyformGraphTitle);
                // Column read for the title text: 3 past the fixed columns, and one more when the
                // grid is grouped, e.g. with 1 fixed column it is column 4, or 5 with grouping.
                int idAttemptName = 3 + fgMeasurements.Grid.Cols.Fixed;
                if (!string.IsNullOrEmpty(fgMeasurements.Groups))
                {
                    idAttemptName++;
                }

                // The single-point title is the 1-based point number and that cell's text, read
                // from the grid's current row; e.g. a point with Index 2 gives '3, ' followed by
                // the cell text.
                formTitleHelp = string.Format(
                        "{0:D}, {1}",
                            indices[0].Index+1,
                            fgMeasurements.Grid.GetData(fgMeasurements.Grid.Row, idAttemptName).ToString());
            }
            else
            {
                formTitleFormat = GetText(HKeyformGraphTitleMulti);
                // The multi-point title lists 1-based numbers separated by commas, e.g. points
                // with Index 0, 2 and 5 give '1, 3, 6'.
                foreach (IWSD9Measurement point in indices)
                {
                    if (formTitleHelp.Length == 0)
                    {
                        formTitleHelp += string.Format(
                            "{0:D}",
                            point.Index+1);
                    }
                    else
                    {
                        formTitleHelp += string.Format(
                            ", {0:D}",
                            point.Index+1);
                    }
                }
            }

            formTitle = string.Format(formTitleFormat, formTitleHelp);
            // Layout files are found relative to the localizer's file: GraphReportDef.xml sits
            // beside it, and _calGraphLayout.xml sits in a Calibration folder next to the
            // localizer's folder.
            string layoutExternal = System.IO.Path.GetDirectoryName(Localizer.FileName);
            string graphReportDefFileName = Path.Combine(layoutExternal, "GraphReportDef.xml");
            string calGraphLayout = System.IO.Path.Combine(Path.Combine(Path.GetDirectoryName(layoutExternal), "Calibration"), "_calGraphLayout.xml");

            bool showForm = false;
            // A new window is created once and hooked to GraphForm_FormClosed; later calls only
            // retitle the existing one.
            if (GraphForm == null)
            {
                GraphForm = new WSD9FormGraph(
                     Settings,
                     Localizer,
                     Transmitters,
                     calGraphLayout,
                     Settings.UIVisualStyle,
                     graphReportDefFileName,
                     Measurements.ItemList,
                     formTitle);
                GraphForm.FormClosed += this.GraphForm_FormClosed;
                showForm = true;
            }
            else
            {
                GraphForm.Text = formTitle;
            }

            if (indices.Count > 0)
            {
                double singleSampleAxis = 0.0;
                double oldMeasurementStartTime = 0.0;
                int j = 0;

                // Collect number of samples.
                int numberOfSamples = 0;
                // The total sample count across all selected points sizes each curve's array,
                // giving every curve one point per sample.
                foreach (IWSD9Measurement point in indices)
                {
                    numberOfSamples += point.Samples.Count;
                }

                // One curve per item list entry; index i selects the curve, the matching value in
                // each sample's Values and the matching entry in each point's Items, so those
                // lists must follow the item list order.
                for (int i=0; i<Measurements.ItemList.Count; i++)
                {
                    PointF[] pts = new PointF[numberOfSamples];
                    j = 0;
                    // The time offset restarts for each curve, so all curves share the same X
                    // axis.
                    oldMeasurementStartTime = 0.0;
                    foreach (IWSD9Measurement point in indices)
                    {
                        if (point.Samples.Count > 0)
                        {
                            foreach (WSD9Sample sample in point.Samples)
                            {
                                // Selected measurements are laid end to end on one time axis, with
                                // each point's samples shifted by the summed last sample times of
                                // the earlier points. E.g. samples at 0, 1 and 2 s followed by 0
                                // and 1 s plot at 0, 1, 2, 2 and 3.
                                singleSampleAxis = oldMeasurementStartTime + sample.SampleTime.TotalSeconds;
                                pts[j].X = (float)singleSampleAxis;
                                // Raw sample values are converted into the item's display unit
                                // before plotting.
                                double yValue = Transmitter.ToUnit(sample.Values[i], point.Items[i].Item.ItemID, 0);
                                pts[j].Y = (float)yValue;
                                j++;
                            }
                            oldMeasurementStartTime += point.Samples[point.Samples.Count - 1].SampleTime.TotalSeconds;
                        }
                    }

                    GraphForm.AddDataPoints(i, pts);
                    pts = null;
                }
            }
            // Axis titles on both charts are rebuilt after the data changes.
            GraphForm.GraphControl.Graph1.CreateAxisTitles();
            GraphForm.GraphControl.Graph2.CreateAxisTitles();

            // A new window is shown owned by this form; an existing one is just brought to the
            // front.
            if (showForm)
            {
                GraphForm.Show(this);
            }
            else
            {
                GraphForm.Activate();
            }
            
            return success;
        }

        /// <summary>
        /// Create default visibility for item list.
        /// </summary>
        /// <param name="itemList">WSD9ItemList</param>
        private bool CreateDefaultVisibility(WSD9ItemList itemList)
        {
            bool success = false;
            // Existing choices win: defaults are assigned only when every element is currently
            // hidden.
            if (!itemList.IsAllHidden())
            {
                return success;
            }

            foreach (WSD9ItemListElement element in itemList)
            {
                // Fixed item IDs set the default layout: 65 on chart 1 axis Y1, 60 on chart 1 axis
                // Y2, 183 and 185 on chart 2 axis Y1, 184 on chart 2 axis Y2, and all others
                // hidden on both charts. Returns true if any element was made visible.
                switch (element.Item.ItemID)
                {
                    case 65:
                        element.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
                        element.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.Hidden;
                        success = true;
                        break;
                    case 60:
                        element.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.ShowOnY2;
                        element.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.Hidden;
                        success = true;
                        break;
                    case 183:
                    case 185:
                        element.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.Hidden;
                        element.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
                        success = true;
                        break;
                    case 184:
                        element.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.Hidden;
                        element.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.ShowOnY2;
                        success = true;
                        break;
                    default:
                        element.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.Hidden;
                        element.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.Hidden;
                        break;
                }
            }

            return success;
        }

        /// <summary>
        /// Show error graph using % errors vs flow rate () percentage.
        /// </summary>
        /// <returns>
        /// True if load was successful, otherwise false.
        /// </returns>
        private bool CreateErrorGraph(bool show = true)
        {
            bool success = false;
            this.Cursor = Cursors.AppStarting;

            // MeterInfo.FlowUnitsInErrorGraph chooses the X axis: flow rate in its current unit,
            // or flow rate percentage. That item's unit name goes into the titles.
            string selectedFlowRateUnit = string.Empty;
            if (Measurements.MeterInfo.FlowUnitsInErrorGraph)
            {
                selectedFlowRateUnit = Transmitter.Items.GetItem(ITMID_FLOWRATE).GetUnitName();
            }
            else
            {
                selectedFlowRateUnit = Transmitter.Items.GetItem(ITMID_FLOWRATE_PERCENTAGE).GetUnitName();
            }
            string errGraphTitle = string.Format(GetText(HKeyerrGraphTitle), selectedFlowRateUnit, Measurements.MeterInfo.ProductName);
            string errGraphXUnit = string.Format(GetText(HKeyerrGraphXAxisTitle), selectedFlowRateUnit);
            string errGraphYUnit = string.Format(GetText(HKeyerrGraphYAxisTitle), Measurements.MeterInfo.ProductName);
            
            bool showForm = false;
            // The form is created once and reused; CreateChart below rebuilds its chart either
            // way.
            if (ErrorGraphForm == null)
            {
                ErrorGraphForm = new WSD9FormErrorGraph(errGraphTitle, Settings, Localizer);
                ErrorGraphForm.FormClosed += this.ErrorGraphForm_FormClosed;
                showForm = true;
            }

            ErrorGraphForm.CreateChart(
                errGraphTitle,
                errGraphXUnit, 
                errGraphYUnit, 
                Measurements.MeterInfo);

            // Two passes: the first counts qualifying points to size the array, and the second
            // fills it. The filters in both loops must stay identical, or the fill would run past
            // the array or leave zero points at its end.
            int errorCount = 0;
            foreach (IWSD9Measurement point in Measurements)
            {
                // Only these three measurement types are plotted; comparing GetType for equality
                // does not match subclasses.
                if (point.GetType() == typeof(WSD9BatchCalibration) 
                    || point.GetType() == typeof(WSD9BatchUntilFlow)
                    || point.GetType() == typeof(WSD9MasterTurbineCalibration))
                {
                    if (point.ValueValid == true)
                    {
                        // A valid point counts when the calibration shows flow factor calibration
                        // points, or otherwise only when the point is not a flow factor
                        // calibration point.
                        if (point.Parent.ShowFFCalPoints)
                        {
                            errorCount++;
                        }
                        else if (!point.FlowFactorCalibration)
                        {
                            errorCount++;
                        }
                    }
                }
            }

            PointF[] pts = new PointF[errorCount];
            int i = 0;
            foreach(IWSD9Measurement point in Measurements)
            {
                if (point.GetType() == typeof(WSD9BatchCalibration) 
                    || point.GetType() == typeof(WSD9BatchUntilFlow)
                    || point.GetType() == typeof(WSD9MasterTurbineCalibration))
                {
                    if(point.ValueValid == true)
                    {
                        bool usePoint = false;
                        if (point.Parent.ShowFFCalPoints)
                        {
                            usePoint = true;
                        }
                        else if (!point.FlowFactorCalibration)
                        {
                            usePoint = true;
                        }
                        if (usePoint)
                        {
                            if (Measurements.MeterInfo.FlowUnitsInErrorGraph)
                            {
                                // The flow rate is converted from its raw value into the flow rate
                                // item's display unit.
                                float unitConvert = (float)Transmitter.ToUnit(point.FlowRate, ITMID_FLOWRATE, 0);
                                pts[i].X = unitConvert;
                            }
                            else
                            {
                                // Fractions are scaled to percent, e.g. a FlowRatePercentage of
                                // 0.5 plots at X = 50.
                                pts[i].X = 100f * (float)point.FlowRatePercentage;
                            }
                            // An ErrorValue of 0.0025 plots at Y = 0.25.
                            pts[i].Y = 100f * (float)point.ErrorValue;

                            i++;
                        }
                    }
                } 
            }
            
            ErrorGraphForm.AddDataPoints(0, pts);
            pts = null;

            // With show false, as PrintReport uses it, the form stays hidden; otherwise a new form
            // is shown and an existing one is activated.
            if (show)
            {
                if (showForm)
                {
                    ErrorGraphForm.Show();
                }
                else
                {
                    ErrorGraphForm.Activate();
                }
            }
            
            this.Cursor = Cursors.Default;
            return success;
        }
        /// <summary>
        /// Removes this handler from the closed form and clears the field, so the next
        /// CreateErrorGraph call builds a new form.
        /// </summary>
        private void ErrorGraphForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (ErrorGraphForm != null)
            {
                ErrorGraphForm.FormClosed -= this.ErrorGraphForm_FormClosed;
                ErrorGraphForm = null;
            }
        }



        /// <summary>
        /// Update the indicated measurement point graph.
        /// </summary>
        /// <param name="measurementPoint">The measurement point.</param>
        private bool UpdateGraph(IWSD9Measurement measurementPoint)
        {
            bool success = false;
            // Live updates apply only while a graph window is open.
            if (GraphForm == null || measurementPoint == null)
            {
                return success;
            }

            if (measurementPoint.Samples.Count > 0)
            {
                // Only the newest sample is plotted: one point per item, all at that sample's
                // time, passed with lastIndex to AppendDataPoints.
                int lastIndex = measurementPoint.Samples.Count - 1;
                PointF[] pts = new PointF[measurementPoint.Items.Count];
                for (int i=0; i<measurementPoint.Items.Count; i++)
                {
                    WSD9Sample sample = measurementPoint.Samples[lastIndex];
                    pts[i].X = (float)sample.SampleTime.TotalSeconds;
                    // Value i is paired with item i and converted into that item's display unit.
                    pts[i].Y = (float)Transmitter.ToUnit(sample.Values[i], measurementPoint.Items[i].Item.ItemID, 0);
                }
                
                success = GraphForm.AppendDataPoints(lastIndex, pts);
            }
            return success;
        }

        /// <summary>
        /// Before the window is dropped, its item list is copied back to the calibration so the
        /// graph's changes to it carry over to the next graph.
        /// </summary>
        private void GraphForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (GraphForm != null)
            {
                Measurements.ItemList = GraphForm.ItemList;
                GraphForm.FormClosed -= this.GraphForm_FormClosed;
                GraphForm = null;
            }
        }

        /// <summary>
        /// Create and show the flow rate gauge form.
        /// </summary>
        /// <returns>False if there is no transmitter, otherwise true.</returns>
        private bool CreateFlowRateGouge()
        {
            if (Transmitter == null)
            {
                return false;
            }
            
            // One gauge window at a time: it is created with internal updating and shown on the
            // first call, and reactivated on later calls.
            if (GaugeForm == null)
            {
                GaugeForm = new WSD9FormGauge(
                    Transmitter,
                    Settings,
                    Localizer,
                    /*refreshInterval*/1000,
                    WSD9FormGauge.UpdateModeEnum.InternalUpdating);
                GaugeForm.FormClosed += this.GaugeForm_FormClosed;
                GaugeForm.Show();
            }
            else
            {
                GaugeForm.Activate();
            }

            return true;
        }

        /// <summary>
        /// Clears the field so the next CreateFlowRateGouge call opens a new gauge.
        /// </summary>
        private void GaugeForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (GaugeForm != null)
            {
                GaugeForm.FormClosed -= this.GaugeForm_FormClosed;
                GaugeForm = null;
            }
        }


        

        /// <summary>
        /// Edit measurement point.
        /// </summary>
        /// <returns>True if the point was edited. Otherwise false.</returns>
        private bool EditMeasurementPoint()
        {
            bool success = false;
            // The current point is kept in the MeasurementPoint field so RefreshMeasurementPoints
            // can redraw it after editing.
            MeasurementPoint = GetCurrentMeasurementPoint();

            Row measpRow = GetMeasurementPointRow(fgMeasurements.Grid.Row);
            // Needs both a measurement point and its grid row; otherwise no dialog opens.
            if (MeasurementPoint == null || measpRow == null)
            {
                return success;
            }

            // Show form
            WSD9FormEditMeasurement form = new WSD9FormEditMeasurement(
                WSD9FormEditMeasurement.ModeEnum.Edit,
                Transmitter,
                Localizer,
                Settings,
                Measurements,
                MeasurementPoint,
                Measurements.BuoyancyFactor,
                Measurements.AddMode);
            // On OK the buoyancy factor chosen in the dialog becomes the calibration-wide value
            // and the edited point is redrawn; on cancel nothing is written back here.
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                Measurements.BuoyancyFactor = form.BuoyancyFactor;

                // Redraw grid.
                RefreshMeasurementPoints(MeasurementPoint);
            }

            // Grid focus and ControlButtons are restored after either dialog result.
            form.Close();
            form = null;
            this.fgMeasurements.Focus();
            this.ControlButtons();
            return success;
        }

        /// <summary>
        /// Add new measurement point.
        /// </summary>
        /// <returns>True if a new point was added. Otherwise false.</returns>
        private bool AddNewMeasurementPoint()
        {
            bool success = false;
            // Cleared first, so a cancelled dialog leaves no earlier point in the field.
            MeasurementPoint = null;

            // The currently selected point, which may be null, is passed to the dialog in AddNew
            // mode.
            IWSD9Measurement copyMeasurementPoint = GetCurrentMeasurementPoint();
            WSD9FormEditMeasurement form = new WSD9FormEditMeasurement(
                WSD9FormEditMeasurement.ModeEnum.AddNew,
                Transmitter,
                Localizer,
                Settings,
                Measurements,
                copyMeasurementPoint,
                Measurements.BuoyancyFactor,
                Measurements.AddMode);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // The buoyancy factor and add mode chosen in the dialog are kept for the next add,
                // then the grid is rebuilt to include the new point.
                Measurements.BuoyancyFactor = form.BuoyancyFactor;
                Measurements.AddMode = form.AddMode;
                this.Show(
                    Measurements,
                    fgMeasurements.Grid,
                    DataTable);

                // LastIndex is range-checked against the rebuilt list before use; when it is
                // valid, the grid moves to the new point's row.
                if (form.LastIndex > -1
                    && form.LastIndex < Measurements.Count)
                {
                    MeasurementPoint = Measurements[form.LastIndex];
                    Row newRow = FindMeasurementPoint(MeasurementPoint);
                    if (newRow != null)
                    {
                        fgMeasurements.Grid.Row = newRow.Index;
                        this.ControlButtons();
                    }
                }               
            }
            form.Close();
            form = null;
            return success;
        }

        
        /// <summary>
        /// Delete a measurement point.
        /// </summary>
        /// <returns>True if the point was deleted, otherwise false.</returns>
        private bool DeleteNewMeasurementPoint()
        {
            bool success = false;

            // The point and its row are both looked up from the grid's current row; if either is
            // missing, nothing is deleted.
            IWSD9Measurement point = GetMeasurementPoint(
                this.fgMeasurements.Grid.Row);
            Row measpRow = GetMeasurementPointRow(fgMeasurements.Grid.Row);
            if (point == null || measpRow == null)
            {
                return success;
            }

            HtmlMessageBox msgbox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            string msg = string.Format(
                GetText(HKeydlgDeleteMeasPointConfirm),
                string.Format("{0:D}, {1}", point.Index + 1, GetMeasurementName(point)));
            // Points in the Ready state get a different confirmation text; both texts include the
            // 1-based number and the point's name.
            if (point.State == MeasurementStateEnum.Ready)
            {
                msg = string.Format(
                GetText(HKeydlgDeleteMeasPointConfirmData),
                string.Format("{0:D}, {1}", point.Index + 1, GetMeasurementName(point)));
            }
                
            string title = GetText(HKeyFormTitle).Replace("{0} - ", "");
            // Only Yes deletes; No and Cancel both leave the calibration untouched.
            if (msgbox.Show(
                this,
                msg,
                title,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The row index is saved before Show rebuilds the grid.
                int lastRow = measpRow.Index;
                Measurements.RemoveAt(point.Index);
                Measurements.Changed = true;

                // The remaining points are reindexed, with the calibration already marked as
                // changed, before Show rebuilds the grid from the shortened list.
                Measurements.ReIndex();
                this.Show(Measurements, this.fgMeasurements.Grid, DataTable);

                // Keeps the same row position when it is still a data row; otherwise selects the
                // last row if any data rows remain. E.g. with one fixed row and 5 data rows,
                // deleting row 5 leaves Count at 5, so row 4 is selected.
                if (lastRow >= this.fgMeasurements.Grid.Rows.Fixed
                    && lastRow < this.fgMeasurements.Grid.Rows.Count)
                {
                    this.fgMeasurements.Grid.Row = lastRow;
                }
                else if (this.fgMeasurements.Grid.Rows.Count > this.fgMeasurements.Grid.Rows.Fixed)
                {
                    this.fgMeasurements.Grid.Row = this.fgMeasurements.Grid.Rows.Count - 1;
                }
                this.ControlButtons();
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Clear all collected data. The measurement is keep just reside un-measured.
        /// </summary>
        /// <returns>True if data was cleared, otherwise false.</returns>
        private bool ClearPointData()
        {
            bool success = false;
            IWSD9Measurement point = GetCurrentMeasurementPoint();
            Row measpRow = GetMeasurementPointRow(fgMeasurements.Grid.Row);
            if (point == null || measpRow == null)
            {
                return success;
            }

            HtmlMessageBox msgbox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            string msg = GetText(HKeydlgClearPointCalibrationDataQuestion);
                
            string title = GetText(HKeyFormTitle).Replace("{0} - ", "");
            if (msgbox.Show(
                this,
                msg,
                title,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Clear data and resize grid, since the calibration time is not present any more.
                point.Reset();
                // The current row is saved because Show rebuilds the grid; it is restored
                // afterwards.
                int lastRow = fgMeasurements.Grid.Row;

                this.Show(Measurements, fgMeasurements.Grid, DataTable);

                fgMeasurements.Grid.Row = lastRow;
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Edit units of various values in grid.
        /// </summary>
        /// <param name="columnID">Column ID clicked</param>
        private bool EditUnits(int columnID)
        {
            bool success = false;

            Column column = this.fgMeasurements.Grid.Cols[columnID];
            if (column == null)
            {
                return success;
            }

            TelsaVan.WSD9Item item = null;
            // Count serves as the no-match value and is replaced when the column name matches one
            // of the known columns.
            ColIDMeasurements id = ColIDMeasurements.Count;
            // Columns are identified by comparing their names with enum member names; Value and
            // ReferenceValue both edit the batch counter item.
            if (column.Name.Equals(ColIDMeasurements.MeterZero.ToString()))
            {
                item = Transmitter.Items.GetItem(ITMID_DTZERO);
                id = ColIDMeasurements.MeterZero;
            }
            else if (column.Name.Equals(ColIDMeasurements.FlowFactor.ToString()))
            {
                item = Transmitter.Items.GetItem(ITMID_FLOWFACTOR);
                id = ColIDMeasurements.FlowFactor;
            }
            else if (column.Name.Equals(ColIDMeasurements.SetPoint.ToString()))
            {
                item = Transmitter.Items.GetItem(ITMID_BATCH_SETPOINT);
                id = ColIDMeasurements.SetPoint;
            }
            else if (column.Name.Equals(ColIDMeasurements.FlowRate.ToString()))
            {
                item = Transmitter.Items.GetItem(ITMID_FLOWRATE);
                id = ColIDMeasurements.FlowRate;
            }
            else if (column.Name.Equals(ColIDMeasurements.FlowRatePercentage.ToString()))
            {
                item = Transmitter.Items.GetItem(ITMID_FLOWRATE_PERCENTAGE);
                id = ColIDMeasurements.FlowRatePercentage;
            }
            else if (column.Name.Equals(ColIDMeasurements.Value.ToString()))
            {
                item = Transmitter.Items.GetItem(ITMID_BATCH_COUNTER);
                id = ColIDMeasurements.Value;
            }
            else if (column.Name.Equals(ColIDMeasurements.ReferenceValue.ToString()))
            {
                item = Transmitter.Items.GetItem(ITMID_BATCH_COUNTER);
                id = ColIDMeasurements.ReferenceValue;
            }

            // Columns without a matching item leave item null and end here without a dialog.
            if (item == null)
            {
                return success;
            }

            Form editUnitsDialog
                = new WSD9FormEditUnits(
                    Localizer,
                    Settings,
                    Transmitter,
                    item);
            if (editUnitsDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Reapplies decimals and units to the clicked column for the edited item.
                ChangeDecimalsAndUnits(item.ItemID, id);

                // Batch counter and batch setpoint are kept on one unit: the unit just picked is
                // copied to the batch items, and the Value and ReferenceValue columns are
                // reformatted.
                int unit = item.Variables[0].Unit;
                int itemID = item.ItemID;
                if (itemID == ITMID_BATCH_COUNTER)
                {
                    item = Transmitter.Items.GetItem(ITMID_BATCH_SETPOINT);
                    item.Variables[0].Unit = unit;
                    id = ColIDMeasurements.Value;
                    ChangeDecimalsAndUnits(item.ItemID, id);

                    item = Transmitter.Items.GetItem(ITMID_BATCH_COUNTER);
                    item.Variables[0].Unit = unit;
                    id = ColIDMeasurements.ReferenceValue;
                    ChangeDecimalsAndUnits(item.ItemID, id);
                }
                else if (itemID == ITMID_BATCH_SETPOINT)
                {
                    item = Transmitter.Items.GetItem(ITMID_BATCH_COUNTER);
                    item.Variables[0].Unit = unit;
                    id = ColIDMeasurements.Value;
                    ChangeDecimalsAndUnits(item.ItemID, id);

                    item = Transmitter.Items.GetItem(ITMID_BATCH_COUNTER);
                    item.Variables[0].Unit = unit;
                    id = ColIDMeasurements.ReferenceValue;
                    ChangeDecimalsAndUnits(item.ItemID, id);
                }
                // All points are refreshed so every row shows its values in the new units.
                RefreshAllMeasurementPoints();
            }

            editUnitsDialog.Close();
            return success;
        }
    }
}
