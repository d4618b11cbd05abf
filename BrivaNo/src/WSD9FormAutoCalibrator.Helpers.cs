/*
 * Supporting members of the automatic calibrator form. They provide run-state properties shared
 * with the run steps, a timestamped log copied to a file beside the calibration, message dialogs,
 * a clamped progress bar, and status labels that show scale masses in the batch counter's unit.
 * Grid lookups map grid rows to measurement points through the one-based ID column. Copy and paste
 * keep a point as XML plus its type, so a fresh instance of the same class can be rebuilt.
 * ControlButtons enables ribbon commands from whether a run is executing, whether a point is
 * selected and whether a copy is held. Edit actions call it after each change, and the ribbon and
 * grid handlers route user actions to these members and to methods such as Start, Save and
 * OpenCalibration.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1FlexGrid;
using BrivaNo.Functions.Calibrator;
using BrivaNo.Functions.Calibrator.Scales;
using SolsaVio;
using TelsaVan;

namespace BrivaNo
{
    /// <summary>
    /// State, log, progress, grid lookup and ribbon handlers of the automatic calibrator that the
    /// other parts of this class call.
    /// </summary>
    public partial class WSD9FormAutoCalibrator : ChildRibbonForm
    {
        #region Run state

        /// <summary>
        /// Scale used by ReadScale and CheckScale. editScaleRButton_Click reads it again from the
        /// calibration's scales after the scale editor closes.
        /// </summary>
        private IWSD9Scale CurrentScale { get; set; }
        private IWSD9Measurement MeasurementPoint { get; set; }
        private Row MeasurementPointRow { get; set; }

        private System.Windows.Forms.Timer StateMachineTimer { get; set; }
        private System.Windows.Forms.Timer EmptyingTimer { get; set; }
        private System.Windows.Forms.Timer FinalEmptyingTimer { get; set; }
        private int EmptyingTickCounter { get; set; }
        private DateTime EmptyingStartedAt { get; set; }
        private DateTime FinalEmptyingStartedAt { get; set; }

        private bool FirstBatchPoint { get; set; }
        private int RepeatEmptyingCount { get; set; }
        private int RepeatStableMassCount { get; set; }
        private double StableMassOnScale { get; set; }

        /// <summary>
        /// The single open history window, or null. The FormClosed handler set in
        /// ShowScaleComHistory clears it, so the next request creates a new window.
        /// </summary>
        private WSD9FormScaleComHistory ScaleComHistoryForm { get; set; }
        /// <summary>
        /// The transmitter's parent collection, read again on every access.
        /// </summary>
        private WSD9Transmitters Transmitters { get { return Transmitter.Parent; } }

        /// <summary>
        /// Log file of the current run; CreateNewLog names it after the calibration and the start time.
        /// </summary>
        private string LogFileName { get; set; }

        /// <summary>
        /// Copied point, kept as its saved XML and its type until pasted.
        /// </summary>
        private XmlNode CopiedPointNode { get; set; }
        private Type CopiedPointType { get; set; }

        #endregion

        #region Log

        /// <summary>
        /// Prefixes each entry with the current time in TimeInMillisecondsFormat and ends it with a
        /// newline. It only changes the text box, so the file is updated only through
        /// AppendAndSaveLog or SaveLogFile.
        /// </summary>
        private void AppendLog(string text)
        {
            logTextBox.AppendText(string.Format("{0}: {1}{2}", DateTime.Now.ToString(TimeInMillisecondsFormat), text, Environment.NewLine));
        }

        private void AppendNewLine()
        {
            logTextBox.AppendText(Environment.NewLine);
        }

        /// <summary>
        /// Rewrites the whole log file after the entry is added, so the file matches the text box
        /// up to this entry. A failed write is ignored here.
        /// </summary>
        private void AppendAndSaveLog(string text)
        {
            AppendLog(text);
            SaveLogFile();
        }

        /// <summary>
        /// Clears the text box and picks a new file name, but writes nothing until the first save.
        /// </summary>
        private void CreateNewLog()
        {
            logTextBox.Clear();
            string folder = Path.GetDirectoryName(Measurements.FileName);
            if (string.IsNullOrEmpty(folder))
            {
                // An untitled calibration has no folder, so its log goes to the calibration
                // application folder.
                folder = Settings.AppFolderCalibration;
            }
            // The name is the calibration's base name plus the start time as yyyyMMdd_HHmmss. Logs
            // of runs started in different seconds therefore never overwrite each other.
            LogFileName = Path.Combine(folder, string.Format("{0}_{1:yyyyMMdd_HHmmss}.log", Path.GetFileNameWithoutExtension(Measurements.FileName), DateTime.Now));
        }

        /// <summary>
        /// Returns false before CreateNewLog has named a file, or when the write fails. Every
        /// exception is caught, so a write error never reaches the caller.
        /// </summary>
        private bool SaveLogFile()
        {
            if (string.IsNullOrEmpty(LogFileName))
            {
                return false;
            }
            try
            {
                File.WriteAllText(LogFileName, logTextBox.Text);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Dialogs, progress and status labels

        /// <summary>
        /// A message box is created for this one call and closed afterwards. The title is the form
        /// title with its "{0} - " part removed.
        /// </summary>
        private DialogResult ShowMessageDialog(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            DialogResult result = msgBox.Show(this, text, GetText(HKeyFormTitle).Replace("{0} - ", ""), buttons, icon);
            msgBox.Close();
            return result;
        }

        private DialogResult ShowErrorDialog(string text)
        {
            return ShowMessageDialog(text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Starts every new task from the minimum, so a bar left full by an earlier task does not
        /// show.
        /// </summary>
        private void ShowProgressBar(string text)
        {
            progressRProgressBar.Minimum = ProgressBarMinimum;
            progressRProgressBar.Maximum = ProgressBarMaximum;
            progressRProgressBar.Value = ProgressBarMinimum;
            progressRLabel.Text = text;
            progressRLabel.Visible = true;
            progressRProgressBar.Visible = true;
        }

        private void HideProgressBar()
        {
            progressRLabel.Visible = false;
            progressRProgressBar.Visible = false;
        }

        private void UpdateProgressBar(int value)
        {
            // The value is clamped into [ProgressBarMinimum, ProgressBarMaximum]. For example,
            // with a 0..100 range, 150 shows 100 and -5 shows 0.
            progressRProgressBar.Value = Math.Max(ProgressBarMinimum, Math.Min(ProgressBarMaximum, value));
            progressRProgressBar.Visible = true;
        }

        private void UpdateProgressBar(int value, string text)
        {
            UpdateProgressBar(value);
            progressRLabel.Text = text;
            progressRLabel.Visible = true;
        }

        /// <summary>
        /// Shows or hides the information labels of the status bar; the Update...Info methods show
        /// each label again when it gets a value.
        /// </summary>
        private void ControlStatusLabels(bool visible)
        {
            ZeroPhaseRLabel.Visible = visible;
            ZeroShiftRLabel.Visible = visible;
            CurrentOutRLabel.Visible = visible;
            TareMassRLabel.Visible = visible;
            MassRLabel.Visible = visible;
        }

        private void UpdateZeroPhaseInfo(IWSD9Transmitter transmitter, WSD9Item item)
        {
            // The localized text is a format string whose placeholder takes the item's formatted
            // value.
            ZeroPhaseRLabel.Text = string.Format(GetText(HKeyZeroPhaseRLabel), transmitter.GetItemValue(item));
            ZeroPhaseRLabel.ToolTip = GetText(HKeyZeroPhaseRLabelTTip);
            ZeroPhaseRLabel.Visible = true;
        }

        private void UpdateCurrentOutputInfo(IWSD9Transmitter transmitter, WSD9Item item)
        {
            CurrentOutRLabel.Text = string.Format(GetText(HKeyCurrentOutRLabel), transmitter.GetItemValue(item));
            CurrentOutRLabel.ToolTip = GetText(HKeyCurrentOutRLabelPidTTip);
            CurrentOutRLabel.Visible = true;
        }

        private void UpdateTareMassInfo(double mass)
        {
            // The mass goes through GetMassInBatchCounterUnit, so the tare is shown in the same
            // unit as the batch counter.
            TareMassRLabel.Text = string.Format(GetText(HKeyTareMassRLabel), GetMassInBatchCounterUnit(mass));
            TareMassRLabel.ToolTip = GetText(HKeyTareMassRLabelTTip);
            TareMassRLabel.Visible = true;
        }

        private void UpdateMeasuredMassInfo(double mass)
        {
            MassRLabel.Text = string.Format(GetText(HKeyMassRLabel), GetMassInBatchCounterUnit(mass));
            MassRLabel.ToolTip = GetText(HKeyMassRLabelTTip);
            MassRLabel.Visible = true;
        }

        /// <summary>
        /// A scale mass (kilograms, the base unit) as value and unit of the batch counter item.
        /// </summary>
        private string GetMassInBatchCounterUnit(double mass)
        {
            // The mass is written into a clone rather than into the item the transmitter holds.
            // The transmitter then formats that clone with the batch counter's unit and decimals.
            WSD9Item item = Transmitter.Items.GetItem(ITMID_BATCH_COUNTER).Clone();
            item.BaseValue = mass;
            return Transmitter.GetItemValue(item);
        }

        /// <summary>
        /// Enables the ribbon buttons for the run state and the selected point.
        /// </summary>
        private void ControlButtons()
        {
            // Every command except abort needs an idle run. Point commands also need a point under
            // the grid's cursor row.
            bool idle = Measurements.AutoCalState != AutoCalibrationStates.Executing;
            bool point = idle && GetCurrentMeasurementPoint() != null;

            newCalibrationRButton.Enabled = idle;
            newCalibrationFromFileRButton.Enabled = idle;
            openCalibrationRButton.Enabled = idle;
            saveCalibrationRButton.Enabled = idle;
            saveCalibrationAsRButton.Enabled = idle;
            exportToExcelRButton.Enabled = idle;
            printCalibrationRButton.Enabled = idle;
            editCalInfoRButton.Enabled = idle;
            editScaleRButton.Enabled = idle;
            // Starting also needs at least one point in the calibration.
            startCalibrationRButton.Enabled = idle && Measurements.Count > 0;
            // Abort is the only command enabled while a run is executing.
            aborCalibrationRButton.Enabled = !idle;
            newMeasPointRButton.Enabled = idle;
            editMeasPointRButton.Enabled = point;
            deleteMeasPointRButton.Enabled = point;
            copyMeasPointButton.Enabled = point;
            // Paste needs a point copied by CopyMeasurementPoint. The copy is kept until another
            // copy replaces it, so it can be pasted many times.
            pasteMeasPointRButton.Enabled = idle && CopiedPointNode != null;
            clearMeasPointRButton.Enabled = point;
            moveMeasPointUpRButton.Enabled = point;
            moveMeasPointDownRButton.Enabled = point;
            unitEditorRButton.Enabled = idle;
            sensorLinearizationManagerRButton.Enabled = idle;
        }

        #endregion

        #region Checks

        private bool IsTransmitterConnected(IWSD9Transmitter transmitter)
        {
            return transmitter != null && transmitter.Connected;
        }

        /// <summary>
        /// Writing the meter zero needs the fourth password level.
        /// </summary>
        private bool CheckPw4Set()
        {
            return Transmitter.PasswordLevel >= 4;
        }

        private bool CheckScale()
        {
            // A scale that is set but disabled counts the same as no scale.
            return CurrentScale != null && CurrentScale.Enabled;
        }

        private bool IsBatchCalibration(IWSD9Measurement point)
        {
            // Only these two point classes are batch points. Every other point type gives false.
            return point is WSD9BatchCalibration || point is WSD9BatchUntilFlow;
        }

        private bool IsZeroCalibration(IWSD9Measurement point)
        {
            return point is WSD9ZeroCalibration;
        }

        private bool IsSensorLinearizationEnabledInTransmitter(IWSD9Transmitter transmitter)
        {
            WSD9Item item = transmitter.Items.GetItem(ITMID_SENSORLIN_ENABLED);
            // The flag counts as set only when the item exists, has a value, and lsCInt of that
            // value's text is non-zero.
            return item != null && item.BaseValue != null && WSD9Utility.lsCInt(item.BaseValue.ToString()) != 0;
        }

        /// <summary>
        /// Asks whether to calibrate with the transmitter's sensor linearization: use it, or switch
        /// it off first (optionally also clearing its table). Closing the dialog without a choice
        /// cancels the start (false).
        /// </summary>
        private bool HandleSensorLinearizationInTransmitter(IWSD9Transmitter transmitter)
        {
            C1.Win.C1Win7Pack.C1TaskDialog dialog = new C1.Win.C1Win7Pack.C1TaskDialog();
            dialog.WindowTitle = GetText(HKeyappTaskDialogWindowTitle);
            dialog.MainInstruction = GetText(HKeyappTaskDialogMainInstruction);
            dialog.Content = GetText(HKeyappTaskDialogContent);
            dialog.CustomButtons.Add(new C1.Win.C1Win7Pack.C1TaskDialogButton(AppTaskDialogUseButtonName, GetText(HKeyappTaskDialogUseButtonText), GetText(HKeyappTaskDialogUseButtonNote)));
            dialog.CustomButtons.Add(new C1.Win.C1Win7Pack.C1TaskDialogButton(AppTaskDialogDisableButtonName, GetText(HKeyappTaskDialogDisableButtonText), GetText(HKeyappTaskDialogDisableButtonNote)));
            dialog.CustomButtons.Add(new C1.Win.C1Win7Pack.C1TaskDialogButton(AppTaskDialogDisableResetButtonName, GetText(HKeyappTaskDialogDisableResetButtonText), GetText(HKeyappTaskDialogDisableResetButtonNote)));
            dialog.Show(this);

            // Closing the dialog without a choice leaves SelectedButton null. That becomes an
            // empty name, which matches none of the three buttons.
            string chosen = dialog.SelectedButton == null ? string.Empty : dialog.SelectedButton.Name;
            if (chosen == AppTaskDialogUseButtonName)
            {
                return true;
            }
            // Anything other than the two disable choices cancels the start, and the cancel is
            // logged and saved.
            if (chosen != AppTaskDialogDisableButtonName && chosen != AppTaskDialogDisableResetButtonName)
            {
                AppendAndSaveLog(HKeyerrAbortedByUser);
                return false;
            }

            // Both disable choices write 0 to the enable flag asynchronously. The reply is checked
            // only in OnWriteSensorLinearizationComplete, so true is returned before the write is
            // confirmed.
            WSD9Item enabled = transmitter.Items.GetItem(ITMID_SENSORLIN_ENABLED);
            enabled.BaseValue = 0;
            transmitter.WriteTxm(enabled, OnWriteSensorLinearizationComplete);
            AppendLog(GetText(HKeyappTaskMsgDisable));
            if (chosen == AppTaskDialogDisableResetButtonName)
            {
                // The reset choice also writes 0 to the table item, but only when the transmitter
                // has that item.
                WSD9Item table = transmitter.Items.GetItem(ITMID_SENSORLIN_TABLE);
                if (table != null)
                {
                    table.BaseValue = 0;
                    transmitter.WriteTxm(table, OnWriteSensorLinearizationComplete);
                }
                AppendLog(GetText(HKeyappTaskMsgDisableReset));
            }
            return true;
        }

        private void OnWriteSensorLinearizationComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // A failed write only logs and saves a message. The start that already returned true
            // goes on.
            if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                AppendAndSaveLog(GetText(HKeyappTaskMsgNoReplay));
            }
        }

        /// <summary>
        /// Builds the sensor linearization table from the finished batch points of a calibration
        /// that has none stored; true when the calibration has a table.
        /// </summary>
        private bool HandleSensorLinarization(WSD9Measurements measurements)
        {
            // A stored table is kept. A table is built only when there is none and the calibration
            // holds measured data.
            if (measurements.LinearizationPoints == null && measurements.ContainsData)
            {
                CreateLinearizationPoints(measurements);
            }
            return measurements.LinearizationPoints != null;
        }

        /// <summary>
        /// The table build numbers its source points anew, so the points are indexed again after it.
        /// </summary>
        private void CreateLinearizationPoints(WSD9Measurements measurements)
        {
            measurements.LinearizationPoints = new WSD9LinearityPoints(measurements);
            measurements.ReIndex();
        }

        /// <summary>
        /// Asks to save a changed calibration; false when the user cancels or saving fails.
        /// </summary>
        private bool CanCloseCurrentCalibration()
        {
            if (!Measurements.Changed)
            {
                return true;
            }
            string text = string.Format(GetText(HKeydlgCalibrationChangedSave), Path.GetFileName(Measurements.FileName));
            switch (ShowMessageDialog(text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    // Yes on an untitled calibration goes straight to Save As. Otherwise Save is
                    // tried first, and Save As is offered if it fails. The result tells whether
                    // closing may go on.
                    return Measurements.Untitled ? SaveAs() : Save() || SaveAs();
                case DialogResult.No:
                    return true;
                // Cancel, or closing the dialog, keeps the current calibration open.
                default:
                    return false;
            }
        }

        #endregion

        #region Grid rows and points

        /// <summary>
        /// The data row at a grid row; fixed, group and out-of-range rows give null.
        /// </summary>
        private Row GetMeasurementPointRow(int rowIndex)
        {
            C1FlexGrid grid = fgMeasurements.Grid;
            if (rowIndex < grid.Rows.Fixed || rowIndex >= grid.Rows.Count)
            {
                return null;
            }
            Row row = grid.Rows[rowIndex];
            // Only rows bound to a DataRowView count as data rows.
            return row.DataSource is DataRowView ? row : null;
        }

        private DataRow GetMeasurementPointDataRow(int rowIndex)
        {
            Row row = GetMeasurementPointRow(rowIndex);
            return row == null ? null : ((DataRowView)row.DataSource).Row;
        }

        /// <summary>
        /// The point shown in a grid row, found by the one-based number in its ID column.
        /// </summary>
        private IWSD9Measurement GetMeasurementPoint(int rowIndex)
        {
            DataRow dataRow = GetMeasurementPointDataRow(rowIndex);
            // A data row with no ID is treated as having no point.
            if (dataRow == null || dataRow[ColIDMeasurements.ID.ToString()] == DBNull.Value)
            {
                return null;
            }
            // IDs are one-based and the index is zero-based, so ID 3 gives the point at index 2.
            return Measurements.GetMeasurementPoint((int)dataRow[ColIDMeasurements.ID.ToString()] - 1);
        }

        private IWSD9Measurement GetCurrentMeasurementPoint()
        {
            // A negative cursor row falls below the fixed rows and gives null, so no point is
            // selected.
            return GetMeasurementPoint(fgMeasurements.Grid.Row);
        }

        /// <summary>
        /// The grid row of a point; when the point is not shown, the current row (or the first).
        /// </summary>
        private Row FindMeasurementPoint(IWSD9Measurement point)
        {
            C1FlexGrid grid = fgMeasurements.Grid;
            if (point != null)
            {
                // Linear scan that compares each row's point with the given one by reference.
                for (int i = grid.Rows.Fixed; i < grid.Rows.Count; i++)
                {
                    if (GetMeasurementPoint(i) == point)
                    {
                        return grid.Rows[i];
                    }
                }
            }
            // Math.Max keeps a negative cursor row from indexing the grid. With no selection, row
            // 0 is returned, which can be a fixed row.
            return grid.Rows[Math.Max(grid.Row, 0)];
        }

        private bool MoveMeasurementPoint(MoveEnum direction)
        {
            IWSD9Measurement point = GetCurrentMeasurementPoint();
            if (point == null)
            {
                return false;
            }
            // The false argument is passed unchanged to MoveUp and MoveDown. The grid is refreshed
            // even when the move fails, for example when moving the first point up.
            bool moved = direction == MoveEnum.MoveUp ? Measurements.MoveUp(point.Index, false) : Measurements.MoveDown(point.Index, false);
            RefreshMeasurementPoints(point);
            ControlButtons();
            return moved;
        }

        private bool CopyMeasurementPoint()
        {
            IWSD9Measurement point = GetCurrentMeasurementPoint();
            if (point == null)
            {
                return false;
            }
            // The point is saved under a Point element of a new document. The copy is a snapshot
            // taken now, and later edits of the original do not change it.
            XmlDocument document = new XmlDocument();
            CopiedPointNode = document.AppendChild(document.CreateElement("Point"));
            // The type is kept so that paste can create an instance of the same point class.
            CopiedPointType = point.GetType();
            point.Save(CopiedPointNode);
            ControlButtons();
            return true;
        }

        /// <summary>
        /// Inserts the copied point, without its data, after the current point (or at the end).
        /// </summary>
        private bool PasteMeasurementPoint()
        {
            if (CopiedPointNode == null)
            {
                return false;
            }
            // The point class needs a constructor taking the transmitter, the item list and the
            // measurements in this order. Otherwise CreateInstance throws.
            IWSD9Measurement point = (IWSD9Measurement)Activator.CreateInstance(CopiedPointType, Transmitter, Measurements.ItemList, Measurements);
            point.Load(CopiedPointNode);
            // Reset runs after Load, so measured values in the copied XML are not carried into the
            // new point.
            point.Reset();
            IWSD9Measurement current = GetCurrentMeasurementPoint();
            // For example, with the current point at index 2 the copy goes in at 3. With no
            // current point it is appended at Count.
            int index = current == null ? Measurements.Count : current.Index + 1;
            Measurements.Insert(index, point, point.SetPoint);
            RefreshMeasurementPoints(point);
            ControlButtons();
            return true;
        }

        #endregion

        #region Scale

        /// <summary>
        /// Reads the scale once and shows the mass in the status bar.
        /// </summary>
        private bool ReadScale()
        {
            // Returns false at once when no enabled scale is set. True only means the command was
            // sent, and the mass arrives later in OnReadScaleComplete.
            if (!CheckScale())
            {
                return false;
            }
            return CurrentScale.SendCommand(ScaleCommandsEnum.ReadCommand, OnReadScaleComplete) == ScaleComStateEnum.Ok;
        }

        private void OnReadScaleComplete(object sender, ScaleAsyncCommEventAgs e)
        {
            // The reply can arrive after the form has closed, so a disposed form ignores it.
            if (IsDisposed)
            {
                return;
            }
            if (e.State == ScaleComStateEnum.Ok)
            {
                // A failed read leaves the mass label unchanged.
                UpdateMeasuredMassInfo(CurrentScale.Mass);
            }
        }

        private void ShowScaleComHistory()
        {
            if (ScaleComHistoryForm == null)
            {
                ScaleComHistoryForm = new WSD9FormScaleComHistory(Measurements.Scales.ComHistory, Localizer, Settings);
                ScaleComHistoryForm.FormClosed += (s, e) => ScaleComHistoryForm = null;
                ScaleComHistoryForm.Show(this);
            }
            else
            {
                // A second request brings the open history window to the front instead of opening
                // another.
                ScaleComHistoryForm.Activate();
            }
        }

        #endregion

        #region Recent documents and theme

        private void InitializeRecentDocumentList()
        {
            // The list fills the application menu's right pane and calls LoadRecentDocument when
            // an entry is picked. It is tagged with the automatic calibrator type.
            RecentDocumentList = new RecentDocumentList(rAppMenu.RightPaneItems, LoadRecentDocument, Settings.Document, Localizer);
            RecentDocumentList.CalibratorType = RecentDocumentList.CalibratorTypes.Automatic;
            RecentDocumentList.GetRecentDocuments();
        }

        /// <summary>
        /// Opens a document of the recent list; a file that is gone is reported and removed.
        /// </summary>
        private void LoadRecentDocument(string fileName)
        {
            // If the user cancels saving the current calibration, nothing is opened and the list
            // stays unchanged.
            if (!CanCloseCurrentCalibration())
            {
                return;
            }
            if (File.Exists(fileName))
            {
                OpenCalibration(fileName);
            }
            else
            {
                ShowErrorDialog(string.Format(GetText(HKeyerrFileNotFound), fileName));
                RecentDocumentList.Remove(fileName);
            }
            // The grid and title are refreshed in both cases, including when the file was missing.
            Show(Measurements, fgMeasurements.Grid, DataTable);
            Text = GetFormTitle();
        }

        private void Settings_OnThemeChanged(object sender, WSD9Settings.ThemeChangedEventArguments e)
        {
            ChangeTheme();
        }

        #endregion

        #region Ribbon handlers

        private void closeRButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void newCalibrationButton_Click(object sender, EventArgs e)
        {
            CreateNewCalibration();
        }

        private void newCalibrationBasedOnButton_Click(object sender, EventArgs e)
        {
            CreateNewCalibrationFromFile(true);
        }

        private void openCalibrationRButton_Click(object sender, EventArgs e)
        {
            OpenCalibration();
        }

        private void saveCalibrationRButton_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void saveCalibrationAsRButton_Click(object sender, EventArgs e)
        {
            SaveAs();
        }

        private void exportToExcelRButton_Click(object sender, EventArgs e)
        {
            Export();
        }

        private void printCalibrationRButton_Click(object sender, EventArgs e)
        {
            PrintReport();
        }

        private void editCalInfoRButton_Click(object sender, EventArgs e)
        {
            // The grid and title are refreshed only when ShowCalibrationProperties returns true.
            if (ShowCalibrationProperties(WSD9FormEditCalibration.EditCalibrationModeEnum.EdtExisting))
            {
                Show(Measurements, fgMeasurements.Grid, DataTable);
                Text = GetFormTitle();
            }
        }

        private void editScaleRButton_Click(object sender, EventArgs e)
        {
            WSD9ScaleEditorForm editor = new WSD9ScaleEditorForm(Measurements.Scales, Localizer, Settings, true);
            // The editor is modal, so the current scale is read again only after the user closes
            // it. This picks up a scale changed or chosen there.
            editor.ShowDialog(this);
            editor.Close();
            CurrentScale = Measurements.Scales.CurrentScale;
        }

        private void startCalibrationRButton_Click(object sender, EventArgs e)
        {
            Start();
        }

        private void aborCalibrationRButton_Click(object sender, EventArgs e)
        {
            AbortCalibration();
        }

        private void refreshRButton_Click(object sender, EventArgs e)
        {
            RefreshAllMeasurementPoints();
        }

        private void editMeasPointRButton_Click(object sender, EventArgs e)
        {
            EditMeasurementPoint();
        }

        private void newMeasPointRButton_Click(object sender, EventArgs e)
        {
            AddNewMeasurementPoint();
        }

        private void deleteMeasPointRButton_Click(object sender, EventArgs e)
        {
            DeleteNewMeasurementPoint();
        }

        private void copyMeasPointButton_Click(object sender, EventArgs e)
        {
            CopyMeasurementPoint();
        }

        private void pasteMeasPointRButton_Click(object sender, EventArgs e)
        {
            PasteMeasurementPoint();
        }

        private void clearMeasPointRButton_Click(object sender, EventArgs e)
        {
            ClearPointData();
        }

        private void moreDecimalsRButton_Click(object sender, EventArgs e)
        {
            IncrementDecimals();
        }

        private void lessDecimalsRButton_Click(object sender, EventArgs e)
        {
            DecrementDecimals();
        }

        private void editUnitRButton_Click(object sender, EventArgs e)
        {
            EditUnits(fgMeasurements.Grid.Col);
        }

        private void moveMeasPointUpRButton_Click(object sender, EventArgs e)
        {
            MoveMeasurementPoint(MoveEnum.MoveUp);
        }

        private void moveMeasPointDownRButton_Click(object sender, EventArgs e)
        {
            MoveMeasurementPoint(MoveEnum.MoveDown);
        }

        private void dataLoggerGraphRButton_Click(object sender, EventArgs e)
        {
            CreateGraph();
        }

        private void errorGraphRButton_Click(object sender, EventArgs e)
        {
            CreateErrorGraph(true);
        }

        private void flowGaugeRButton_Click(object sender, EventArgs e)
        {
            CreateFlowRateGouge();
        }

        /// <summary>
        /// Builds the sensor linearization table again from the current batch points; it is saved
        /// with the calibration.
        /// </summary>
        private void sensorLinearizationManagerRButton_Click(object sender, EventArgs e)
        {
            CreateLinearizationPoints(Measurements);
            Measurements.CalInfo.Changed = true;
        }

        private void autoSaveRToggleButton_Click(object sender, EventArgs e)
        {
            // Clicks while FormLoad is set are ignored, so only the user's own toggles reach
            // Measurements.AutoSave.
            if (!FormLoad)
            {
                Measurements.AutoSave = autoSaveRToggleButton.Pressed;
            }
        }

        private void scaleComHistoryRButton_Click(object sender, EventArgs e)
        {
            ShowScaleComHistory();
        }

        private void showLogFileRButton_Click(object sender, EventArgs e)
        {
            // A log file exists only after CreateNewLog has named it and a save has written it.
            if (string.IsNullOrEmpty(LogFileName) || !File.Exists(LogFileName))
            {
                ShowErrorDialog(string.Format(GetText(HKeyerrFileNotFound), LogFileName));
                return;
            }
            try
            {
                // Opens the log with the program the shell associates with the file. A failure is
                // shown in a dialog, not thrown.
                System.Diagnostics.Process.Start(LogFileName);
            }
            catch (Exception ex)
            {
                ShowErrorDialog(ex.Message);
            }
        }

        #endregion

        #region Grid handlers

        /// <summary>
        /// Only the set point, note and selection of an idle point are edited in the grid.
        /// </summary>
        private void fgMeasurements_Grid_BeforeEdit(object sender, RowColEventArgs e)
        {
            IWSD9Measurement point = GetMeasurementPoint(e.Row);
            string column = fgMeasurements.Grid.Cols[e.Col].Name;
            // Editing is refused on rows without a point and during a run. The set point column is
            // also locked for zero calibration points.
            if (point == null || Measurements.AutoCalState == AutoCalibrationStates.Executing ||
                (column == ColIDMeasurements.SetPoint.ToString() && IsZeroCalibration(point)))
            {
                e.Cancel = true;
            }
        }

        private void fgMeasurements_Grid_AfterEdit(object sender, RowColEventArgs e)
        {
            IWSD9Measurement point = GetMeasurementPoint(e.Row);
            DataRow dataRow = GetMeasurementPointDataRow(e.Row);
            if (point == null || dataRow == null)
            {
                return;
            }
            string column = fgMeasurements.Grid.Cols[e.Col].Name;
            object value = dataRow[column];
            // The grid shows the set point in the batch set point item's first unit. Inverting
            // value = base × Slope + Offset gives the base value. For example, slope 1000 and
            // offset 0 turn 2.5 into 0.0025.
            if (column == ColIDMeasurements.SetPoint.ToString() && value != DBNull.Value)
            {
                WSD9Item item = Transmitter.Items.GetItem(ITMID_BATCH_SETPOINT);
                WSD9Unit unit = Transmitter.GetUnit(item, item.Variables[0]);
                point.SetPoint = ((double)value - unit.Offset) / unit.Slope;
            }
            else if (column == ColIDMeasurements.Note.ToString())
            {
                // A cleared note becomes an empty string rather than DBNull.
                point.Note = value == DBNull.Value ? string.Empty : (string)value;
            }
            else if (column == ColIDMeasurements.Selected.ToString() && value != DBNull.Value)
            {
                point.Selected = (bool)value;
            }
            // Any edit marks the point changed and rewrites its row, even in a column that none of
            // the branches handles.
            point.Changed = true;
            UpdateMeasurementPoint(point, dataRow);
        }

        private void fgMeasurements_Grid_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete is ignored during a run. Otherwise it is marked handled, so the grid does not
            // process the key further.
            if (e.KeyCode == Keys.Delete && Measurements.AutoCalState != AutoCalibrationStates.Executing)
            {
                DeleteNewMeasurementPoint();
                e.Handled = true;
            }
        }

        /// <summary>
        /// A double click on a column header edits that column's unit, on a point edits the point.
        /// </summary>
        private void fgMeasurements_Grid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (Measurements.AutoCalState == AutoCalibrationStates.Executing)
            {
                return;
            }
            HitTestInfo hit = fgMeasurements.Grid.HitTest(e.Location);
            // A hit on a fixed row with a valid column is a header. Rows and columns below zero
            // lie outside the cells.
            if (hit.Row >= 0 && hit.Row < fgMeasurements.Grid.Rows.Fixed && hit.Column >= 0)
            {
                EditUnits(hit.Column);
            }
            else if (GetMeasurementPoint(hit.Row) != null)
            {
                EditMeasurementPoint();
            }
        }

        #endregion
    }
}
