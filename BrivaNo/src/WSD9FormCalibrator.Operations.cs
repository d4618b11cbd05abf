/*
 * Runs a manual meter calibration form in which the user builds a list of calibration points,
 * measures them one at a time and enters a reference for each finished point. The points live in
 * Measurements, and every file, edit and run step ends by rebuilding the grid through Show or
 * RefreshMeasurementPoints and by re-evaluating the ribbon through ControlButtons.
 * MeasurementPoint is the single flag for a running measurement. StartMeasurement sets it and
 * attaches the point's event handlers, and EndMeasurement detaches them and clears it, so every
 * run path must finish in EndMeasurement. Finished zero and flow points feed statistics whose
 * averages can be written back to the transmitter, and the valid flow points feed the error graph
 * and the printed report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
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
    /// State, file handling, measurement run and ribbon handlers of the meter calibrator: the user
    /// starts one point at a time and enters the reference of each finished point.
    /// </summary>
    public partial class WSD9FormCalibrator : ChildRibbonForm
    {
        #region Properties

        /// <summary>
        /// Source of items, units and value formatting for every column, dialog and graph here, and
        /// the target of zero and flow factor writes.
        /// </summary>
        public IWSD9Transmitter Transmitter { get; set; }
        public WSD9Localizer Localizer { get; set; }
        public WSD9Settings Settings { get; set; }
        /// <summary>
        /// Replaced as a whole by CreateNewCalibration, so code that keeps a reference to an older
        /// instance no longer sees the calibration on screen.
        /// </summary>
        public WSD9Measurements Measurements { get; set; }
        /// <summary>
        /// Passed to Show together with the grid whenever the grid is rebuilt from Measurements.
        /// </summary>
        public DataTable DataTable { get; set; }
        /// <summary>
        /// True only while OpenCalibration sets the auto save button from the file, so
        /// chkAutoSave_CheckedChanged does not take that change for a user action.
        /// </summary>
        public bool FormLoad { get; set; }
        public RecentDocumentList RecentDocumentList { get; set; }

        /// <summary>
        /// Only ever incremented, so each untitled calibration of a session gets a new number even
        /// after earlier ones were saved under other names.
        /// </summary>
        private int UntitledCount { get; set; }
        /// <summary>
        /// The child windows below exist at most once each; their FormClosed handlers set the
        /// property back to null so the next request builds a new window.
        /// </summary>
        private WSD9FormGraph GraphForm { get; set; }
        private WSD9FormErrorGraph ErrorGraphForm { get; set; }
        private WSD9FormGauge GaugeForm { get; set; }
        private WSD9FormScaleComHistory ScaleComHistoryForm { get; set; }

        /// <summary>
        /// Node texts of the group rows that were expanded before the grid was rebuilt.
        /// </summary>
        private List<string> ExpandedRows { get; set; }

        /// <summary>
        /// The point being measured; null while no measurement runs.
        /// </summary>
        private IWSD9Measurement MeasurementPoint { get; set; }

        /// <summary>
        /// XML of the last copied point, held in its own XmlDocument; together with CopiedPointType
        /// it is all PasteMeasurementPoint needs to rebuild the point.
        /// </summary>
        private XmlNode CopiedPointNode { get; set; }
        private Type CopiedPointType { get; set; }

        #endregion

        #region Helpers

        /// <summary>
        /// Builds the next untitled name and also stores it as the calibration's file name, so
        /// callers need not assign the result.
        /// </summary>
        private string GetUntitledFileName()
        {
            UntitledCount++;
            // On the third call, for example, the name is the localized untitled text, then "3", a
            // dot and the calibration extension, placed in the calibration folder.
            string fileName = string.Format("{0}{1:D}.{2}", GetText(HKeytxtUntitledCal), UntitledCount, defCalibrationFileExtension);
            Measurements.FileName = Path.Combine(Settings.AppFolderCalibration, fileName);
            return Measurements.FileName;
        }

        /// <summary>
        /// Every message of the form goes through this HTML message box, which gets the localized
        /// button names.
        /// </summary>
        private DialogResult ShowMessageDialog(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            DialogResult result = msgBox.Show(this, text, caption, buttons, icon);
            // The box is closed right after Show returns, so each message uses a new instance.
            msgBox.Close();
            return result;
        }

        private DialogResult ShowMessageDialog(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Takes the form title format without its "{0} - " prefix as caption, so a title
            // format "{0} - X" gives the caption "X".
            return ShowMessageDialog(text, GetText(HKeyFormTitle).Replace("{0} - ", ""), buttons, icon);
        }

        /// <summary>
        /// Batch and batch-until-flow points are the ones whose reference is weighed, which is why
        /// they get a tare before the run and the scale dialog after it.
        /// </summary>
        private static bool IsBatchCalibration(IWSD9Measurement point)
        {
            return point is WSD9BatchCalibration || point is WSD9BatchUntilFlow;
        }

        /// <summary>
        /// Points that have a flow and a reference: batch, batch-until-flow and master turbine.
        /// </summary>
        private static bool IsFlowCalibration(IWSD9Measurement point)
        {
            return IsBatchCalibration(point) || point is WSD9MasterTurbineCalibration;
        }

        /// <summary>
        /// The transmitter item behind a value column, or 0 for other columns.
        /// </summary>
        private static int GetColumnItemID(string columnName)
        {
            // Columns are matched by the name of their enum value, so a column renamed in the grid
            // no longer maps to its item.
            if (columnName == ColIDfgBatches.MeterZero.ToString()) return ITMID_DTZERO;
            if (columnName == ColIDfgBatches.FlowFactor.ToString()) return ITMID_FLOWFACTOR;
            if (columnName == ColIDfgBatches.SetPoint.ToString()) return ITMID_BATCH_SETPOINT;
            if (columnName == ColIDfgBatches.FlowRate.ToString()) return ITMID_FLOWRATE;
            if (columnName == ColIDfgBatches.FlowRatePercentage.ToString()) return ITMID_FLOWRATE_PERCENTAGE;
            // The measured value and the reference share the batch counter item, so they always
            // show the same unit and decimals.
            if (columnName == ColIDfgBatches.Value.ToString() || columnName == ColIDfgBatches.ReferenceValue.ToString()) return ITMID_BATCH_COUNTER;
            return 0;
        }

        /// <summary>
        /// The point's type name and one-based number, e.g. "03, Batch".
        /// </summary>
        private string GetPointName(IWSD9Measurement point)
        {
            // A point at Index 2 of type Batch is shown as "03, Batch"; D2 pads to two digits, and
            // from 100 on all digits are shown.
            return string.Format("{0:D2}, {1}", point.Index + 1, GetMeasurementName(point));
        }

        /// <summary>
        /// Selected points (or the current one) that match the filter.
        /// </summary>
        private List<IWSD9Measurement> GetSelectedMeasurementPoints(Predicate<IWSD9Measurement> filter)
        {
            // Rows are walked in display order, so the list follows the grid order and not the
            // order inside Measurements.
            List<IWSD9Measurement> points = new List<IWSD9Measurement>();
            foreach (Row row in fgMeasurements.Grid.Rows)
            {
                IWSD9Measurement point = GetMeasurementPoint(row.Index);
                // The current row counts even when it is not selected; group rows give null and
                // are skipped, and Contains stops a point from entering twice.
                if ((row.Selected || row.Index == fgMeasurements.Grid.Row) && point != null && filter(point) && !points.Contains(point))
                {
                    points.Add(point);
                }
            }
            return points;
        }

        #endregion

        #region Grid rows and points

        private Row GetMeasurementPointRow(int rowIndex)
        {
            C1FlexGrid grid = fgMeasurements.Grid;
            // Fixed header rows and indexes past the end give null, so callers may pass a hit test
            // row of -1 or the current row without checking it.
            if (rowIndex < grid.Rows.Fixed || rowIndex >= grid.Rows.Count)
            {
                return null;
            }
            Row row = grid.Rows[rowIndex];
            // Only rows bound to a DataRowView are point rows; group rows made by grouping are not
            // bound and give null.
            return row.DataSource is DataRowView ? row : null;
        }

        private DataRow GetMeasurementPointDataRow(int rowIndex)
        {
            Row row = GetMeasurementPointRow(rowIndex);
            // Gives the underlying DataRow, which is what UpdateMeasurementPoint and the edit
            // handlers write to.
            return row == null ? null : ((DataRowView)row.DataSource).Row;
        }

        /// <summary>
        /// The point shown in a grid row, found by the one-based number in its ID column; group
        /// rows give null.
        /// </summary>
        private IWSD9Measurement GetMeasurementPoint(int rowIndex)
        {
            DataRow dataRow = GetMeasurementPointDataRow(rowIndex);
            // A row with an empty ID cell is treated like a group row.
            if (dataRow == null || dataRow[ColIDfgBatches.ID.ToString()] == DBNull.Value)
            {
                return null;
            }
            // The ID column is one-based and Measurements is zero-based: an ID of 3 selects the
            // point at index 2.
            return Measurements.GetMeasurementPoint((int)dataRow[ColIDfgBatches.ID.ToString()] - 1);
        }

        private IWSD9Measurement GetCurrentMeasurementPoint()
        {
            // Null when the current row is a header or group row; the enabled state of most point
            // buttons in ControlButtons rests on this.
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
                // Linear scan comparing point references, run on every progress update, so its
                // cost grows with the number of rows.
                for (int i = grid.Rows.Fixed; i < grid.Rows.Count; i++)
                {
                    if (GetMeasurementPoint(i) == point)
                    {
                        return grid.Rows[i];
                    }
                }
            }
            // When the point is not found, the current row is returned, or row 0 when no row is
            // current; row 0 may be a fixed row, which gives no data row.
            return grid.Rows[Math.Max(grid.Row, 0)];
        }

        /// <summary>
        /// Groups the grid by the given column, or by the calibration's GroupedBy when empty.
        /// </summary>
        private void GroupMeasurementPoints(string groupBy)
        {
            // An ungrouped calibration always clears the grid groups, whatever column was passed.
            if (!Measurements.IsGrouped)
            {
                UnGroupMeasuremntPoints();
                return;
            }
            // An empty argument falls back to the grouping stored with the calibration.
            fgMeasurements.Groups = string.IsNullOrEmpty(groupBy) ? Measurements.GroupedBy : groupBy;
        }

        private void UnGroupMeasuremntPoints()
        {
            fgMeasurements.Groups = string.Empty;
        }

        private bool ChangeDecimalsAndUnits(int itemID, ColIDfgBatches column)
        {
            // Returns false and changes nothing when the transmitter has no such item or the grid
            // has no such column.
            WSD9Item item = Transmitter.Items.GetItem(itemID);
            Column col = fgMeasurements.Grid.Cols[column.ToString()];
            if (item == null || col == null)
            {
                return false;
            }
            string title;
            switch (column)
            {
                case ColIDfgBatches.MeterZero: title = GetText(HKeycolNameZero); break;
                case ColIDfgBatches.FlowFactor: title = GetText(HKeycolNameFlowFactor); break;
                case ColIDfgBatches.SetPoint: title = GetText(HKeycolNameSetPoint); break;
                case ColIDfgBatches.FlowRate: title = GetText(HKeycolNameFlowRate); break;
                case ColIDfgBatches.FlowRatePercentage: title = GetText(HKeycolNameFlowRatePerc); break;
                case ColIDfgBatches.Value: title = GetText(HKeycolNameBactchCounter); break;
                case ColIDfgBatches.ReferenceValue: title = GetText(HKeycolNameMeasured); break;
                default: title = col.Caption; break;
            }
            // Column decimals always follow the first variable of the item, so a change of the
            // item's decimals shows only after the captions are set again.
            col.Format = GetDecimalsFormat(item.Variables[0].Decimals);
            string unit = item.GetUnitName();
            // A unit that already has brackets, e.g. "[x100] [mL]", is shown as it is.
            col.Caption = unit.Contains("[") && unit.Contains("]") ? string.Format("{0}\r\n{1}", title, unit) : string.Format("{0}\r\n[{1}]", title, unit);
            return true;
        }

        /// <summary>
        /// One decimal more or less for the current column (0 to 8), for its item or for the
        /// calibration's error and duration decimals.
        /// </summary>
        private void ChangeDecimals(int step)
        {
            // Nothing happens while the current row is a header row or no column is current.
            if (fgMeasurements.Grid.Row < fgMeasurements.Grid.Rows.Fixed || fgMeasurements.Grid.Col < 0)
            {
                return;
            }
            Column col = fgMeasurements.Grid.Cols[fgMeasurements.Grid.Col];
            int itemID = GetColumnItemID(col.Name);
            // Value columns change the decimals of the transmitter item, which all point rows
            // share, so every row is refreshed rather than just the column format.
            if (itemID != 0)
            {
                WSD9Variable variable = Transmitter.Items.GetItem(itemID).Variables[0];
                // The result is kept between 0 and DEFVAL_MAXDECIMALS: with 0 decimals and a step
                // of -1, Math.Max gives 0 again.
                variable.Decimals = Math.Max(0, Math.Min(DEFVAL_MAXDECIMALS, variable.Decimals + step));
                RefreshAllMeasurementPoints();
            }
            else if (col.Name == ColIDfgBatches.ErrorValue.ToString())
            {
                // Error and duration decimals belong to the calibration, not to an item, so only
                // the column format needs to change.
                Measurements.ErrorDecimals = Math.Max(0, Math.Min(DEFVAL_MAXDECIMALS, Measurements.ErrorDecimals + step));
                col.Format = GetDecimalsFormat(Measurements.ErrorDecimals);
            }
            else if (col.Name == ColIDfgBatches.Duration.ToString())
            {
                Measurements.DurationDecimals = Math.Max(0, Math.Min(DEFVAL_MAXDECIMALS, Measurements.DurationDecimals + step));
                col.Format = GetDecimalsFormat(Measurements.DurationDecimals);
            }
        }

        /// <summary>
        /// Unit editor for the item of a value column; the batch counter and set point share one
        /// unit.
        /// </summary>
        private bool EditUnits(int columnIndex)
        {
            // A column index out of range, as from a hit test outside the columns, returns false
            // without a dialog.
            if (columnIndex < 0 || columnIndex >= fgMeasurements.Grid.Cols.Count)
            {
                return false;
            }
            int itemID = GetColumnItemID(fgMeasurements.Grid.Cols[columnIndex].Name);
            if (itemID == 0)
            {
                return false;
            }
            WSD9Item item = Transmitter.Items.GetItem(itemID);
            WSD9FormEditUnits dialog = new WSD9FormEditUnits(Localizer, Settings, Transmitter, item);
            // The dialog edits the item it was given; the result is read before the dialog is
            // closed.
            bool result = dialog.ShowDialog(this) == DialogResult.OK;
            dialog.Close();
            if (result)
            {
                // After a change of the counter unit the set point gets the same unit and the
                // other way round, so set points and measured batches always compare in one unit.
                if (itemID == ITMID_BATCH_COUNTER || itemID == ITMID_BATCH_SETPOINT)
                {
                    int other = itemID == ITMID_BATCH_COUNTER ? ITMID_BATCH_SETPOINT : ITMID_BATCH_COUNTER;
                    // Only the first variable's unit is copied; its decimals stay as they were.
                    Transmitter.Items.GetItem(other).Variables[0].Unit = item.Variables[0].Unit;
                }
                RefreshAllMeasurementPoints();
            }
            return result;
        }

        private bool MoveMeasurementPoint(MoveEnum direction)
        {
            // Group and header rows give no point and nothing moves.
            IWSD9Measurement point = GetCurrentMeasurementPoint();
            if (point == null)
            {
                return false;
            }
            // Grouped points move only within their group.
            bool moved = direction == MoveEnum.MoveUp ? Measurements.MoveUp(point.Index, Measurements.IsGrouped) : Measurements.MoveDown(point.Index, Measurements.IsGrouped);
            // Rebuilding the grid with the moved point selects its new row, so repeated clicks
            // keep moving the same point.
            RefreshMeasurementPoints(point);
            ControlButtons();
            return moved;
        }

        #endregion

        #region Buttons and status bar

        private void ControlButtons()
        {
            // No run is active; file, point and setup buttons need this.
            bool idle = MeasurementPoint == null;
            // Point buttons also need the current row to hold a point, so they are off on group
            // and header rows.
            bool point = idle && GetCurrentMeasurementPoint() != null;

            rbutNew.Enabled = idle;
            rbutNewFromFile.Enabled = idle;
            rbutClearCalibration.Enabled = idle;
            rbutOpen.Enabled = idle;
            rbutSave.Enabled = idle;
            rbutSaveAs.Enabled = idle;
            rbutExport.Enabled = idle;
            rbutPrint.Enabled = idle;
            rbutCalProperties.Enabled = idle;
            rbutScaleProperties.Enabled = idle;
            rbutStart.Enabled = point;
            rbutAbort.Enabled = !idle;
            rbutEdit.Enabled = point;
            rbutAdd.Enabled = idle;
            rbutDelete.Enabled = point;
            rbutCopy.Enabled = point;
            // Paste stays off until a point has been copied in this form.
            rbutPaste.Enabled = idle && CopiedPointNode != null;
            rbutClearPointData.Enabled = point;
            rbutMakeGroup.Enabled = point;
            // Show and hide groups switch each other, so only one of them is enabled at a time.
            rbutShowGroups.Enabled = idle && !Measurements.IsGrouped;
            rbutHideGroups.Enabled = idle && Measurements.IsGrouped;
            // Expand and collapse do not depend on a run; they stay usable while a point is
            // measured.
            rbutExpandAll.Enabled = Measurements.IsGrouped;
            rbutCollapseAll.Enabled = Measurements.IsGrouped;
            rbutMoveUp.Enabled = point;
            rbutMoveDown.Enabled = point;
            rbutFuncZeroCal.Enabled = idle;
            rbutFuncFFCal.Enabled = idle;
        }

        /// <summary>
        /// Shows the scale controls when the current scale is enabled; the weight box shows the
        /// last mass read or the scale error.
        /// </summary>
        private void ControlScaleDisplay(bool massRead, bool scaleError)
        {
            // No scale list or no current scale is treated like a disabled scale: the scale
            // controls are hidden.
            IWSD9Scale scale = Measurements.Scales == null ? null : Measurements.Scales.CurrentScale;
            bool enabled = scale != null && scale.Enabled;
            txtScaleWeight.Visible = enabled;
            butReadScale.Visible = enabled;
            butScaleComHistory.Visible = enabled;
            if (!enabled)
            {
                return;
            }
            if (scaleError)
            {
                txtScaleWeight.Text = GetText(HKeylblScaleError);
            }
            else if (massRead)
            {
                // The scale mass is written into a clone of the batch counter item, so it is
                // formatted with the counter's unit and decimals.
                WSD9Item item = Transmitter.Items.GetItem(ITMID_BATCH_COUNTER).Clone();
                item.BaseValue = scale.Mass;
                txtScaleWeight.Text = string.Format(GetText(HKeylblScaleText), Transmitter.GetItemValue(item));
            }
            else
            {
                txtScaleWeight.Text = string.Empty;
            }
        }

        private void ShowProgress(int value, int maximum, string text)
        {
            // Minimum is set first and Maximum is at least 1, so a maximum of 0 from a progress
            // event still gives a valid range.
            pbarProgress.Minimum = 0;
            pbarProgress.Maximum = Math.Max(1, maximum);
            // The value is clamped into the range, because ProgressBar throws when Value is
            // outside Minimum to Maximum; 150 of 100 shows 100, and -5 shows 0.
            pbarProgress.Value = Math.Max(0, Math.Min(pbarProgress.Maximum, value));
            pbarProgress.Visible = true;
            lblProgress.Text = text;
            lblProgress.Visible = true;
        }

        private void HideProgress()
        {
            pbarProgress.Visible = false;
            lblProgress.Visible = false;
        }

        #endregion

        #region Scale

        private bool ReadScale()
        {
            // Measurements.Scales is used without a null check here, while ControlScaleDisplay
            // does check it.
            IWSD9Scale scale = Measurements.Scales.CurrentScale;
            if (scale == null || !scale.Enabled)
            {
                ControlScaleDisplay(false, false);
                return false;
            }
            // Returns true when the read command was sent; the mass arrives later in
            // OnReadScaleComplete.
            return scale.SendCommand(ScaleCommandsEnum.ReadCommand, OnReadScaleComplete) == ScaleComStateEnum.Ok;
        }

        private void OnReadScaleComplete(object sender, ScaleAsyncCommEventAgs e)
        {
            // The reply may come after the form is closed, when its controls can no longer be
            // used.
            if (IsDisposed)
            {
                return;
            }
            // An Ok reply shows the mass, any other state shows the scale error text.
            ControlScaleDisplay(e.State == ScaleComStateEnum.Ok, e.State != ScaleComStateEnum.Ok);
        }

        /// <summary>
        /// Warns when the mass on the scale has reached its stop limit, so the catch container
        /// must be emptied before the next batch.
        /// </summary>
        private bool CheckScaleOverflow()
        {
            IWSD9Scale scale = Measurements.Scales.CurrentScale;
            // The limit is Maximum times StopLimit: with a maximum of 30 and a stop limit of 0.9,
            // a mass of 27 or more gives the warning and 26.9 does not.
            if (scale == null || !scale.Enabled || scale.Mass < scale.Maximum * scale.StopLimit)
            {
                return false;
            }
            ShowMessageDialog(GetText(HKeymsgScaleOverflow), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return true;
        }

        private void ShowScaleComHistory()
        {
            // Opens the window once; later calls bring the open one to front.
            if (ScaleComHistoryForm == null)
            {
                ScaleComHistoryForm = new WSD9FormScaleComHistory(Measurements.Scales.ComHistory, Localizer, Settings);
                // Clearing the property on close is what lets the next call build a new window.
                ScaleComHistoryForm.FormClosed += (s, e) => ScaleComHistoryForm = null;
                ScaleComHistoryForm.Show(this);
            }
            else
            {
                ScaleComHistoryForm.Activate();
            }
        }

        #endregion

        #region Files

        private void InitializeRecentDocumentList()
        {
            // LoadRecentDocument is handed over as the callback that opens a picked entry.
            RecentDocumentList = new RecentDocumentList(rAppMenu.RightPaneItems, LoadRecentDocument, Settings.Document, Localizer);
            RecentDocumentList.CalibratorType = RecentDocumentList.CalibratorTypes.Manual;
            RecentDocumentList.GetRecentDocuments();
        }

        private void LoadRecentDocument(string fileName)
        {
            // A changed calibration must first be saved or dropped; Cancel leaves everything as it
            // was.
            if (!CanCloseCurrentCalibration())
            {
                return;
            }
            // A file that no longer exists is reported and removed from the list, so the entry
            // does not come back.
            if (File.Exists(fileName))
            {
                OpenCalibration(fileName);
            }
            else
            {
                ShowMessageDialog(string.Format(GetText(HKeyerrFileNotFound), fileName), MessageBoxButtons.OK, MessageBoxIcon.Error);
                RecentDocumentList.Remove(fileName);
            }
            // The grid and title are rebuilt even when the file was missing or failed to load.
            Show(Measurements, fgMeasurements.Grid, DataTable);
            Text = GetFormTitle();
        }

        /// <summary>
        /// Asks to save a changed calibration; false when the user cancels or saving fails.
        /// </summary>
        private bool CanCloseCurrentCalibration()
        {
            // An unchanged calibration may always be closed, without a question.
            if (!Measurements.Changed)
            {
                return true;
            }
            string text = string.Format(GetText(HKeydlgCalibrationChangedSave), Path.GetFileName(Measurements.FileName));
            switch (ShowMessageDialog(text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    // An untitled calibration goes straight to Save As; a titled one offers Save
                    // As only when the plain save fails. Cancel in that dialog returns false, so
                    // the close stops.
                    return Measurements.Untitled ? SaveAs() : Save() || SaveAs();
                case DialogResult.No:
                    return true;
                default:
                    return false;
            }
        }

        private bool OpenCalibration(string fileName)
        {
            // The file name is set before loading, so after a failed load the calibration's name
            // is the path that failed.
            Measurements.FileName = fileName;
            if (!Measurements.Load(fileName))
            {
                return false;
            }
            Settings.AppFolderCalibration = Path.GetDirectoryName(fileName);
            // FormLoad is raised around setting the button, so chkAutoSave_CheckedChanged ignores
            // this change and does not write it back into Measurements.
            FormLoad = true;
            chkAutoSave.Pressed = Measurements.AutoSave;
            FormLoad = false;
            // The recent list gets the title and note without surrounding spaces, and the opened
            // file's entry is refreshed.
            RecentDocumentList.Update(fileName, Measurements.CalInfo.Title.Trim(), Measurements.CalInfo.Note.Trim());
            return true;
        }

        /// <summary>
        /// Open dialog; with a template the points are loaded without data under a new name.
        /// </summary>
        private bool OpenCalibration(bool template)
        {
            // The current calibration is settled before the dialog, so cancelling the dialog
            // afterwards still keeps the current calibration.
            if (!CanCloseCurrentCalibration())
            {
                return false;
            }
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = GetText(template ? HKeyfilterCalibrationTemplateFiles : HKeyfilterCalibrationFiles);
            dialog.Title = GetText(template ? HKeyopenCalibrationTemplateTitle : HKeyopenCalibrationTitle);
            dialog.InitialDirectory = Settings.AppFolderCalibration;
            // Only a chosen file that also loads gives true; the second OpenCalibration runs only
            // after OK.
            bool result = dialog.ShowDialog(this) == DialogResult.OK && OpenCalibration(dialog.FileName);
            dialog.Dispose();
            if (result && template)
            {
                // A template keeps its point setup but loses all measured data and every flow
                // factor calibration point.
                Measurements.ClearMeasurementPointData();
                Measurements.RemoveFlowFactorCalibrationPoints();
                Measurements.CalInfo.CalibrationStartDate = DateTime.Now;
                // The new calibration starts now and is planned to end an hour and a half later,
                // for example from 10:00 to 11:30.
                Measurements.CalInfo.CalibrationEndDate = DateTime.Now.AddHours(1.5);
                // A new untitled name and the Untitled flag make the next save ask for a file
                // name, so the template file is not overwritten.
                GetUntitledFileName();
                Measurements.Untitled = true;
            }
            // The grid is rebuilt in every case, also after cancel, so it always matches
            // Measurements.
            Show(Measurements, fgMeasurements.Grid, DataTable);
            Text = GetFormTitle();
            if (result && template)
            {
                // For a template the properties dialog opens right away, after the grid shows the
                // loaded points.
                ShowCalibrationProperties(WSD9FormEditCalibration.EditCalibrationModeEnum.EdtExisting);
            }
            return result;
        }

        public bool Save()
        {
            // An empty or untitled name goes to SaveAs, which clears Untitled before calling back
            // here, so the second call takes the save path below.
            if (string.IsNullOrEmpty(Measurements.FileName) || Measurements.Untitled)
            {
                return SaveAs();
            }
            bool result = false;
            try
            {
                // Save errors are caught and shown, and the method then returns false, which lets
                // CanCloseCurrentCalibration offer Save As.
                result = Measurements.Save(Measurements.FileName);
                if (result)
                {
                    Settings.AppFolderCalibration = Path.GetDirectoryName(Measurements.FileName);
                    RecentDocumentList.Update(Measurements.FileName, Measurements.CalInfo.Title.Trim(), Measurements.CalInfo.Note.Trim());
                }
            }
            catch (Exception ex)
            {
                // The exception text is shown as it is, inside the HTML message box.
                ShowMessageDialog(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The title is refreshed whether or not the save worked.
            Text = GetFormTitle();
            return result;
        }

        public bool SaveAs()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = GetText(HKeyfilterCalibrationFiles);
            dialog.Title = GetText(HKeysaveCalibrationTitle);
            dialog.FileName = Path.GetFileName(Measurements.FileName);
            dialog.InitialDirectory = Settings.AppFolderCalibration;
            bool result = false;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // Name and flag are set before saving and keep those values when the save then
                // fails.
                Measurements.FileName = dialog.FileName;
                Measurements.Untitled = false;
                // Save now sees a named, titled calibration and writes the file directly.
                result = Save();
            }
            dialog.Dispose();
            return result;
        }

        /// <summary>
        /// The grid, fixed rows included, as an Excel file, which is then opened.
        /// </summary>
        private bool Export()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = GetText(HKeyfilterCalibrationExportFiles);
            dialog.Title = GetText(HKeyexportCalibrationTitle);
            // The proposed name is the calibration's name with the Excel extension: "Meter1.cal"
            // becomes "Meter1" with that extension.
            dialog.FileName = Path.GetFileNameWithoutExtension(Measurements.FileName) + "." + defCalibrationExcelExtension;
            dialog.InitialDirectory = Path.GetDirectoryName(Measurements.FileName);
            bool result = false;
            try
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // FileFlags.IncludeFixedCells writes the header rows too, so the sheet keeps
                    // the column captions with their units.
                    fgMeasurements.Grid.SaveExcel(dialog.FileName, FileFlags.IncludeFixedCells);
                    result = true;
                    // The export counts as done before the file is opened; an error from opening
                    // it is still caught and shown, while the result stays true.
                    System.Diagnostics.Process.Start(dialog.FileName);
                }
            }
            catch (Exception ex)
            {
                ShowMessageDialog(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            dialog.Dispose();
            return result;
        }

        /// <summary>
        /// A new calibration: properties, then the points of the new calibration editor.
        /// </summary>
        private bool CreateNewCalibration()
        {
            if (!CanCloseCurrentCalibration())
            {
                return false;
            }
            // The new calibration replaces the old one before the properties dialog, so after a
            // cancel the grid shows the new empty calibration.
            Measurements = new WSD9Measurements(Transmitter);
            Measurements.Localizer = Localizer;
            Measurements.Settings = Settings;
            GetUntitledFileName();
            // Items logged by default in a new calibration; the order here is the order of the
            // graph curves and of each sample's values.
            foreach (int itemID in new int[] { ITMID_PHASE_FILTERED, ITMID_FLOWRATE_PERCENTAGE, ITMID_FLOWRATE, ITMID_TUBE_FREQ, ITMID_TEMPERATURE, ITMID_DENSITY, ITMID_COILA_VOLTAGE, ITMID_DRIVER_LEVEL, ITMID_COILB_VOLTAGE })
            {
                WSD9ItemListElement element = new WSD9ItemListElement(Measurements.ItemList);
                element.Transmitter = Transmitter;
                element.Item = Transmitter.Items.GetItem(itemID);
                // An item the transmitter does not have is skipped, so the list may hold fewer
                // entries on other transmitters.
                if (element.Item != null)
                {
                    Measurements.ItemList.AddItem(element);
                }
            }
            bool result = false;
            // The point editor opens only after the properties were confirmed.
            if (ShowCalibrationProperties(WSD9FormEditCalibration.EditCalibrationModeEnum.CreateNew))
            {
                Form editor = new WSD9FormNewCalibration(Measurements, Transmitter, Localizer, Settings);
                result = editor.ShowDialog(this) == DialogResult.OK;
                editor.Close();
            }
            // Rebuilt in every case, so the grid matches the calibration that now exists even
            // after a cancel.
            Show(Measurements, fgMeasurements.Grid, DataTable);
            Text = GetFormTitle();
            return result;
        }

        private bool ShowCalibrationProperties(WSD9FormEditCalibration.EditCalibrationModeEnum mode)
        {
            Form editor = new WSD9FormEditCalibration(Measurements, Transmitter, Localizer, Settings, mode);
            bool result = editor.ShowDialog(this) == DialogResult.OK;
            editor.Close();
            return result;
        }

        private bool PrintReport()
        {
            // The busy cursor covers building the graph and the report, and goes back to normal
            // before the report dialog opens.
            Cursor = Cursors.AppStarting;
            // An open error graph is closed so the report gets a chart built from the current
            // points.
            if (ErrorGraphForm != null)
            {
                ErrorGraphForm.Close();
                ErrorGraphForm = null;
            }
            // The error graph is built without being shown, only for the report.
            CreateErrorGraph(false);
            string caption = string.Format(GetText(HKeyrepDialogTitle), Measurements.MeterInfo.ProductName);
            // The report takes the chart of the hidden error graph form; after that the form
            // reference is dropped, so the next error graph request builds a new form.
            WSD9CalibrationReport report = new WSD9CalibrationReport(Measurements, fgMeasurements.Grid, ErrorGraphForm.ErrorChart, caption, Settings, Localizer);
            ErrorGraphForm = null;
            Cursor = Cursors.Default;
            report.ReportForm.ShowDialog(this);
            return true;
        }

        #endregion

        #region Points

        private bool EditMeasurementPoint()
        {
            // The dialog edits the point of the current row; group and header rows do nothing.
            IWSD9Measurement point = GetCurrentMeasurementPoint();
            if (point == null)
            {
                return false;
            }
            WSD9FormEditMeasurement form = new WSD9FormEditMeasurement(WSD9FormEditMeasurement.ModeEnum.Edit, Transmitter, Localizer, Settings,
                Measurements, point, Measurements.BuoyancyFactor, Measurements.AddMode);
            bool result = form.ShowDialog(this) == DialogResult.OK;
            if (result)
            {
                // The buoyancy factor is kept per calibration, so the next dialog opens with the
                // value last confirmed.
                Measurements.BuoyancyFactor = form.BuoyancyFactor;
                RefreshMeasurementPoints(point);
            }
            form.Close();
            ControlButtons();
            return result;
        }

        private bool AddNewMeasurementPoint()
        {
            WSD9FormEditMeasurement form = new WSD9FormEditMeasurement(WSD9FormEditMeasurement.ModeEnum.AddNew, Transmitter, Localizer, Settings,
                Measurements, GetCurrentMeasurementPoint(), Measurements.BuoyancyFactor, Measurements.AddMode);
            bool result = form.ShowDialog(this) == DialogResult.OK;
            if (result)
            {
                Measurements.BuoyancyFactor = form.BuoyancyFactor;
                Measurements.AddMode = form.AddMode;
                // LastIndex outside the points, such as -1, gives null, and the refresh then keeps
                // the current row.
                RefreshMeasurementPoints(form.LastIndex >= 0 && form.LastIndex < Measurements.Count ? Measurements[form.LastIndex] : null);
            }
            form.Close();
            ControlButtons();
            return result;
        }

        private bool DeleteMeasurementPoint()
        {
            IWSD9Measurement point = GetCurrentMeasurementPoint();
            if (point == null)
            {
                return false;
            }
            // A point that already holds data gets a stronger warning; only Yes deletes, No and
            // Cancel both keep the point.
            string key = point.State == MeasurementStateEnum.Ready ? HKeydlgDeleteMeasPointConfirmData : HKeydlgDeleteMeasPointConfirm;
            if (ShowMessageDialog(string.Format(GetText(key), GetPointName(point)), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }
            int row = fgMeasurements.Grid.Row;
            // ReIndex after RemoveAt keeps the indexes, and so the one-based IDs in the grid,
            // without gaps.
            Measurements.RemoveAt(point.Index);
            Measurements.ReIndex();
            Measurements.Changed = true;
            Show(Measurements, fgMeasurements.Grid, DataTable);
            // The row index before the delete is kept but limited to the last row: deleting at row
            // 10 with 10 rows left selects row 9.
            fgMeasurements.Grid.Row = Math.Min(row, fgMeasurements.Grid.Rows.Count - 1);
            ControlButtons();
            return true;
        }

        private bool ClearPointData()
        {
            IWSD9Measurement point = GetCurrentMeasurementPoint();
            if (point == null || ShowMessageDialog(GetText(HKeydlgClearPointCalibrationDataQuestion), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }
            // Reset removes the measured data while keeping the point's setup.
            point.Reset();
            RefreshMeasurementPoints(point);
            return true;
        }

        private bool CopyMeasurementPoint()
        {
            IWSD9Measurement point = GetCurrentMeasurementPoint();
            if (point == null)
            {
                return false;
            }
            // Each copy gets its own XmlDocument, so a later copy does not change the node held
            // before.
            XmlDocument document = new XmlDocument();
            CopiedPointNode = document.AppendChild(document.CreateElement("Point"));
            CopiedPointType = point.GetType();
            // The point writes its setup and data into the node; PasteMeasurementPoint later
            // resets the data.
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
            // The copied type must have a constructor that takes the transmitter, item list and
            // calibration, otherwise Activator throws.
            IWSD9Measurement point = (IWSD9Measurement)Activator.CreateInstance(CopiedPointType, Transmitter, Measurements.ItemList, Measurements);
            point.Load(CopiedPointNode);
            // Reset after Load makes the new point start without the copied data.
            point.Reset();
            IWSD9Measurement current = GetCurrentMeasurementPoint();
            // Without a current point, for example on a group row, the copy is added at the end;
            // the set point is passed along with the insert.
            Measurements.Insert(current == null ? Measurements.Count : current.Index + 1, point, point.SetPoint);
            RefreshMeasurementPoints(point);
            ControlButtons();
            return true;
        }

        private bool EditGroup()
        {
            IWSD9Measurement current = GetCurrentMeasurementPoint();
            WSD9FormGroupEditor editor = new WSD9FormGroupEditor(Localizer, Settings, Measurements);
            // The dialog starts with the current point's group, or empty for a group row or a
            // point without one.
            editor.GroupName = current == null || current.GroupName == null ? string.Empty : current.GroupName;
            bool result = editor.ShowDialog(this) == DialogResult.OK;
            editor.Close();
            if (result)
            {
                // All selected points, the current one included, get the same group name.
                foreach (IWSD9Measurement point in GetSelectedMeasurementPoints(p => true))
                {
                    point.GroupName = editor.GroupName;
                    point.Changed = true;
                }
                RefreshMeasurementPoints(current);
            }
            return result;
        }

        #endregion

        #region Measurement

        /// <summary>
        /// Starts the current point; a measured point is only measured again when the user agrees,
        /// and a batch point on an enabled scale is tared first.
        /// </summary>
        private bool StartMeasurement()
        {
            IWSD9Measurement point = GetCurrentMeasurementPoint();
            // Refused on group and header rows, and while another point is running.
            if (point == null || MeasurementPoint != null)
            {
                return false;
            }
            // A measured point is measured again only after Yes, which will replace its data.
            if (point.State == MeasurementStateEnum.Ready &&
                ShowMessageDialog(string.Format(GetText(HKeyerrPointAlreadyMeasured), GetPointName(point)), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }
            IWSD9Scale scale = Measurements.Scales.CurrentScale;
            // Only batch points on an enabled scale need a tare; cancelling the tare cancels the
            // start.
            if (IsBatchCalibration(point) && scale != null && scale.Enabled)
            {
                WSD9ScaleTareForm tare = new WSD9ScaleTareForm(scale, Localizer, Settings);
                DialogResult tared = tare.ShowDialog(this);
                tare.Close();
                if (tared != DialogResult.OK)
                {
                    return false;
                }
            }

            // MeasurementPoint is set and the handlers are attached before Start, so every event
            // of the run reaches this form and ControlButtons already sees a run.
            MeasurementPoint = point;
            point.OnStarted += measPoint_OnStarted;
            point.OnStartError += measPoint_OnStartError;
            point.OnFinished += measPoint_OnFinished;
            point.OnUpdated += measPoint_OnUpdated;
            point.OnAbortedByUser += measPoint_OnAbortedByUser;
            point.OnZeroFlowError += measPoint_OnZeroFlowError;
            point.OnWaitingForRemoteStart += measPoint_OnWaitingForRemoteStart;
            point.OnPIDCurrentUpdated += measPoint_OnPIDCurrentUpdated;
            // Old samples and the valid flag are cleared so progress, graph and error show only
            // the new run.
            point.Samples.Clear();
            point.ValueValid = false;
            if (GraphForm != null)
            {
                GraphForm.ClearDataPoints(point.Items);
            }
            // Buttons switch to the run state before Start; every end path, through
            // EndMeasurement, switches them back.
            ControlButtons();
            point.Start();
            return true;
        }

        /// <summary>
        /// Detaches the point's handlers and ends the run.
        /// </summary>
        private void EndMeasurement()
        {
            // Calling it without a run does nothing, so it may be called from more than one end
            // handler.
            IWSD9Measurement point = MeasurementPoint;
            if (point == null)
            {
                return;
            }
            // The detach list must match the attach list in StartMeasurement, since a handler left
            // attached would run twice in the point's next run.
            point.OnStarted -= measPoint_OnStarted;
            point.OnStartError -= measPoint_OnStartError;
            point.OnFinished -= measPoint_OnFinished;
            point.OnUpdated -= measPoint_OnUpdated;
            point.OnAbortedByUser -= measPoint_OnAbortedByUser;
            point.OnZeroFlowError -= measPoint_OnZeroFlowError;
            point.OnWaitingForRemoteStart -= measPoint_OnWaitingForRemoteStart;
            point.OnPIDCurrentUpdated -= measPoint_OnPIDCurrentUpdated;
            // Cleared before the refresh and ControlButtons below, so both already see the form as
            // idle.
            MeasurementPoint = null;
            HideProgress();
            RefreshMeasurementPoints(point);
            ControlButtons();
        }

        private void measPoint_OnStarted(object sender, EventArgs e)
        {
            if (IsDisposed) return;
            // Progress starts at 0 of 100 until the first update brings the real maximum.
            ShowProgress(0, 100, string.Format(GetText(HKeylblProgress), 0, 100));
            RefreshMeasurementPoints(MeasurementPoint);
        }

        private void measPoint_OnUpdated(object sender, MeasurementEventArgs e)
        {
            if (IsDisposed || MeasurementPoint == null) return;
            // The label text depends on the point's state: pre-sampling, over-sampling or the
            // normal run.
            string key = MeasurementPoint.State == MeasurementStateEnum.PreSamping ? HKeylblProgressPreSampling
                : MeasurementPoint.State == MeasurementStateEnum.OverSampling ? HKeylblProgressOverSampling : HKeylblProgress;
            // The bar takes the values cut to whole numbers and the label rounds them: 37.6 of 120
            // puts the bar at 37 and the label at 38 of 120.
            ShowProgress((int)e.Value, (int)e.Maximum, string.Format(GetText(key), e.Value.ToString("F0"), e.Maximum.ToString("F0")));
            Row row = FindMeasurementPoint(MeasurementPoint);
            UpdateMeasurementPoint(MeasurementPoint, GetMeasurementPointDataRow(row.Index), false);
            if (GraphForm != null && MeasurementPoint.Samples.Count > 0)
            {
                int last = MeasurementPoint.Samples.Count - 1;
                // One graph point per logged item, all at the time of the newest sample; values
                // are turned from base values into the item's display unit.
                PointF[] pts = new PointF[MeasurementPoint.Items.Count];
                for (int i = 0; i < pts.Length; i++)
                {
                    pts[i].X = (float)MeasurementPoint.Samples[last].SampleTime.TotalSeconds;
                    pts[i].Y = (float)Transmitter.ToUnit(MeasurementPoint.Samples[last].Values[i], MeasurementPoint.Items[i].Item.ItemID, 0);
                }
                GraphForm.AppendDataPoints(last, pts);
            }
        }

        /// <summary>
        /// The reference of a finished point: the weighed mass of a batch, the volume and density
        /// of a master turbine point; a zero calibration has none.
        /// </summary>
        private void measPoint_OnFinished(object sender, EventArgs e)
        {
            if (IsDisposed) return;
            // The point is kept locally because EndMeasurement below clears MeasurementPoint.
            IWSD9Measurement point = MeasurementPoint;
            HideProgress();
            // Batch points get the weighed reference; the scale dialog starts with the point's
            // measured value and the counter unit.
            if (IsBatchCalibration(point))
            {
                string unit = Transmitter.Items.GetItem(ITMID_BATCH_COUNTER).GetUnitName();
                WSD9FormScaleDialog dialog = new WSD9FormScaleDialog(Transmitter, Localizer, Settings, point, Measurements.BuoyancyFactor, point.Value, unit);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Measurements.BuoyancyFactor = dialog.BuoyancyFactor;
                    // The value entered is multiplied by the calibration's scale factor: an entry
                    // of 2.0 with a factor of 0.5 stores a reference of 1.0.
                    point.ReferenceValue = dialog.ValueEntered * Measurements.ScaleFactor;
                    point.CalculateError();
                    point.ValueValid = true;
                }
                dialog.Close();
            }
            else if (IsFlowCalibration(point))
            {
                WSD9FormVolumeDialog dialog = new WSD9FormVolumeDialog(Transmitter, point, Localizer, Settings);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The reference is the mass base value of the dialog, read back through its
                    // text.
                    point.ReferenceValue = WSD9Utility.lsCDbl(dialog.Mass.BaseValue.ToString());
                    point.CalculateError();
                    // A reference of zero or less leaves the point without a valid value, which
                    // keeps it out of flow factor statistics and the error graph.
                    point.ValueValid = point.ReferenceValue > 0;
                    point.Note = string.Format(GetText(HKeymsgVolumeNote), Transmitter.ToUnit(dialog.Volume, 0), dialog.Volume.GetUnitName(), Transmitter.ToUnit(dialog.Density, 0), dialog.Density.GetUnitName());
                }
                dialog.Close();
            }
            // Every finished point marks the calibration changed, also a zero point or a cancelled
            // reference dialog.
            point.Changed = true;
            // The run ends only after the reference dialogs, so the buttons stay in run state
            // while the user enters the reference.
            EndMeasurement();
            if (ErrorGraphForm != null)
            {
                CreateErrorGraph(true);
            }
            // With auto save a titled calibration is saved after each point; an untitled one opens
            // the Save As dialog.
            if (Measurements.AutoSave)
            {
                Save();
            }
        }

        private void measPoint_OnAbortedByUser(object sender, EventArgs e)
        {
            if (IsDisposed) return;
            // The run state is undone before the message, so the form is usable again as soon as
            // it is closed.
            EndMeasurement();
            ShowMessageDialog(GetText(HKeyerrAbortedByUser), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void measPoint_OnStartError(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (IsDisposed) return;
            // Same order as an abort: the run state is cleared before the user sees the message.
            EndMeasurement();
            ShowMessageDialog(GetText(HKeyerrCouldNotStart), MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        /// <summary>
        /// The flow is above the zero calibration's start limit: the user decides whether to
        /// calibrate the zero anyway.
        /// </summary>
        private void measPoint_OnZeroFlowError(object sender, ZeroCalEventArgs e)
        {
            if (IsDisposed) return;
            WSD9Item limit = e.FlowRate.Clone();
            // The limit is the start limit fraction times the maximum flow rate: a start limit of
            // 0.02 and a maximum of 100 give 2, formatted like the flow rate through a clone.
            limit.BaseValue = WSD9Utility.lsCDbl(e.ZeroStartLimit.BaseValue.ToString()) * WSD9Utility.lsCDbl(e.MaximumFlowRate.BaseValue.ToString());
            string text = string.Format(GetText(HKeyerrZeroFlowError), e.Transmitter.GetItemValue(e.FlowRate), e.Transmitter.GetItemValue(limit));
            // Only Yes forces the zero calibration; No and Cancel both leave it off.
            e.ForceZeroCalibration = ShowMessageDialog(text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation) == DialogResult.Yes;
        }

        private void measPoint_OnWaitingForRemoteStart(object sender, EventArgs e)
        {
            if (IsDisposed) return;
            // Only the label is shown; the progress bar keeps its last state until the next
            // update.
            lblProgress.Text = GetText(HKeylblWaitingForRemoteStart);
            lblProgress.Visible = true;
        }

        private void measPoint_OnPIDCurrentUpdated(object sender, WSD9Item itmPIDCurrent)
        {
            if (IsDisposed) return;
            // The PID current label stays visible after the run; only its text changes with each
            // update.
            rlblPIDCurrent.Text = Transmitter.GetItemValue(itmPIDCurrent);
            rlblPIDCurrent.Visible = true;
        }

        #endregion

        #region Zero and flow factor calibration

        /// <summary>
        /// Statistics of the selected, finished zero calibrations; on request their average is
        /// written to the transmitter as the meter zero.
        /// </summary>
        private bool ShowZeroCalibrationDialog()
        {
            // Only finished zero calibration points among the selected ones, or the current one,
            // are used.
            List<IWSD9Measurement> points = GetSelectedMeasurementPoints(p => p is WSD9ZeroCalibration && p.State == MeasurementStateEnum.Ready);
            if (points.Count == 0)
            {
                ShowMessageDialog(GetText(HKeyerrNoZeroCalSelected), GetText(HKeyZeroCalDialogTitle), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            WSD9Statistics stat = new WSD9Statistics();
            // Each point adds its measured meter zero; the average of these is what can be
            // written.
            points.ForEach(p => stat.Add(p.MeterZero));
            stat.Finish();
            string text = FormatStatistics(stat, ITMID_DTZERO, HKeymsgZeroCalStatistics, HKeymsgStatCount, HKeymsgStatAverage, HKeymsgStatRange, HKeymsgStatStdDev)
                + "<br /><br />" + GetText(HKeymsgDoYouWantToDownload);
            if (ShowMessageDialog(text, GetText(HKeyZeroCalDialogTitle), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }
            // The write also needs the password level that WriteCalibrationItem checks; the answer
            // of the transmitter arrives later.
            return WriteCalibrationItem(ITMID_DTZERO, stat.Average, HKeyZeroCalDialogTitle);
        }

        /// <summary>
        /// Statistics of the flow factors corrected by the error of the selected flow points; on
        /// request their average is written to the transmitter as its flow factor.
        /// </summary>
        private bool ShowFlowFactorCalibration()
        {
            // Only flow points with a valid reference count, so batches without an entered
            // reference are left out.
            List<IWSD9Measurement> points = GetSelectedMeasurementPoints(p => IsFlowCalibration(p) && p.ValueValid);
            if (points.Count == 0)
            {
                ShowMessageDialog(GetText(HKeyerrNoBatchSelected), GetText(HKeyFFCalDialogTitle), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            WSD9Statistics stat = new WSD9Statistics();
            // Each point gives its flow factor corrected by its error as a fraction: a factor of
            // 1.000 with an error of 0.002 gives 0.998.
            points.ForEach(p => stat.Add(p.FlowFactor * (1.0 - p.ErrorValue)));
            stat.Finish();
            string text = FormatStatistics(stat, ITMID_FLOWFACTOR, HKeymsgFFCalStatistics, HKeymsgFFStatCount, HKeymsgFFStatAverage, HKeymsgFFStatRange, HKeymsgFFStatStdDev)
                + "<br />" + string.Format(GetText(HKeymsgFFStatOldFF), Transmitter.GetItemValue(Transmitter.Items.GetItem(ITMID_FLOWFACTOR)))
                + "<br /><br />" + GetText(HKeymsgFFDoYouWantToDownload);
            if (ShowMessageDialog(text, GetText(HKeyFFCalDialogTitle), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }
            return WriteCalibrationItem(ITMID_FLOWFACTOR, stat.Average, HKeyFFCalDialogTitle);
        }

        private string FormatStatistics(WSD9Statistics stat, int itemID, string keyTitle, string keyCount, string keyAverage, string keyRange, string keyStdDev)
        {
            // The clone carries the item's unit and decimals, so every statistic is formatted like
            // the item it will be written to.
            WSD9Item item = Transmitter.Items.GetItem(itemID).Clone();
            // The lambda overwrites the clone's base value on each call and formats it, so one
            // clone serves all values.
            Func<double, string> format = value => { item.BaseValue = value; return Transmitter.GetItemValue(item); };
            StringBuilder sb = new StringBuilder(GetText(keyTitle));
            sb.Append("<br />").AppendFormat(GetText(keyCount), stat.Samples.Count);
            sb.Append("<br />").AppendFormat(GetText(keyAverage), format(stat.Average));
            sb.Append("<br />").AppendFormat(GetText(keyRange), format(stat.Range));
            // A standard deviation is shown only with three or more samples; with two the text for
            // no standard deviation is shown.
            sb.Append("<br />").Append(stat.Samples.Count >= 3 ? string.Format(GetText(keyStdDev), format(stat.StdDev)) : GetText(HKeymsgNoStdDev));
            return sb.ToString();
        }

        /// <summary>
        /// Writes the meter zero or the flow factor; this needs the fourth password level.
        /// </summary>
        private bool WriteCalibrationItem(int itemID, double value, string keyTitle)
        {
            // Below level 4 a warning is shown and nothing is written.
            if (Transmitter.PasswordLevel < 4)
            {
                ShowMessageDialog(GetText(HKeymsgPW4Level), GetText(keyTitle), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            WSD9Item item = Transmitter.Items.GetItem(itemID);
            // The value goes into the transmitter's own item before the write, so the item shows
            // it also when the write then fails.
            item.BaseValue = value;
            // The write is asynchronous; true means it was handed over, the answer comes in
            // OnWriteCalibrationItemComplete.
            return Transmitter.WriteTxm(item, OnWriteCalibrationItemComplete);
        }

        private void OnWriteCalibrationItemComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (IsDisposed) return;
            // Any item other than the meter zero is treated as the flow factor write.
            bool zero = e.Entry.Item.ItemID == ITMID_DTZERO;
            string title = GetText(zero ? HKeyZeroCalDialogTitle : HKeyFFCalDialogTitle);
            // Only an Ok result reports the new value; every other result gives the no-reply
            // message.
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                ShowMessageDialog(string.Format(GetText(zero ? HKeymsgZeroModified : HKeymsgFFModified), e.Entry.Transmitter.GetItemValue(e.Entry.Item)), title, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                ShowMessageDialog(GetText(zero ? HKeymsgZeroNoReply : HKeymsgFFNoReply), title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Graphs

        /// <summary>
        /// Graph of the logged items of the selected points, one after the other on the time axis.
        /// </summary>
        private bool CreateGraph()
        {
            List<IWSD9Measurement> points = GetSelectedMeasurementPoints(p => true);
            if (points.Count == 0)
            {
                return false;
            }
            // Numbers are one-based like the grid IDs: points 1, 4 and 6 give the title list "2,
            // 5, 7".
            List<string> numbers = points.ConvertAll(p => (p.Index + 1).ToString());
            string title = points.Count == 1 ? string.Format(GetText(HKeyformGraphTitle), GetPointName(points[0]))
                : string.Format(GetText(HKeyformGraphTitleMulti), string.Join(", ", numbers.ToArray()));
            // An open graph is reused with a new title and emptied curves; only a new one is
            // shown.
            bool show = GraphForm == null;
            if (show)
            {
                // The layout file lies in a "Calibration" folder beside the localizer's folder,
                // the report definition inside the localizer's folder.
                string layoutFolder = Path.GetDirectoryName(Localizer.FileName);
                GraphForm = new WSD9FormGraph(Settings, Localizer, Transmitter.Parent,
                    Path.Combine(Path.Combine(Path.GetDirectoryName(layoutFolder), "Calibration"), "_calGraphLayout.xml"),
                    Settings.UIVisualStyle, Path.Combine(layoutFolder, "GraphReportDef.xml"), Measurements.ItemList, title);
                // On close the graph's item list is stored back, so changes made in the graph are
                // used for the next points.
                GraphForm.FormClosed += (s, e) => { Measurements.ItemList = GraphForm.ItemList; GraphForm = null; };
            }
            else
            {
                GraphForm.Text = title;
                GraphForm.ClearDataPoints(Measurements.ItemList);
            }
            for (int i = 0; i < Measurements.ItemList.Count; i++)
            {
                List<PointF> pts = new List<PointF>();
                // Points are put one after another: if point A's last sample is at 30 s, a sample
                // of point B at 5 s is drawn at 35 s.
                double offset = 0.0;
                foreach (IWSD9Measurement point in points)
                {
                    foreach (WSD9Sample sample in point.Samples)
                    {
                        // The item index i is used for the calibration's item list, the point's
                        // items and each sample's values, so all three must list items in the same
                        // order.
                        pts.Add(new PointF((float)(offset + sample.SampleTime.TotalSeconds), (float)Transmitter.ToUnit(sample.Values[i], point.Items[i].Item.ItemID, 0)));
                    }
                    if (point.Samples.Count > 0)
                    {
                        // A point without samples adds no time, so the next point starts where the
                        // previous one with samples ended.
                        offset += point.Samples[point.Samples.Count - 1].SampleTime.TotalSeconds;
                    }
                }
                GraphForm.AddDataPoints(i, pts.ToArray());
            }
            if (show)
            {
                GraphForm.Show(this);
            }
            else
            {
                GraphForm.Activate();
            }
            return true;
        }

        /// <summary>
        /// Error (%) of the valid flow points against the flow rate, in flow units or in percent
        /// as the meter info says.
        /// </summary>
        private bool CreateErrorGraph(bool show)
        {
            // The meter info decides whether the x axis shows the flow rate in its unit or as
            // percentage of the maximum.
            bool flowUnits = Measurements.MeterInfo.FlowUnitsInErrorGraph;
            string unit = Transmitter.Items.GetItem(flowUnits ? ITMID_FLOWRATE : ITMID_FLOWRATE_PERCENTAGE).GetUnitName();
            string title = string.Format(GetText(HKeyerrGraphTitle), unit, Measurements.MeterInfo.ProductName);
            bool newForm = ErrorGraphForm == null;
            if (newForm)
            {
                ErrorGraphForm = new WSD9FormErrorGraph(string.Format(GetText(HKeyerrGraphFormTitle), Measurements.MeterInfo.ProductName), Settings, Localizer);
                ErrorGraphForm.FormClosed += (s, e) => ErrorGraphForm = null;
            }
            // The chart is created again on every call, so an open graph is redrawn from the
            // current points.
            ErrorGraphForm.CreateChart(title, string.Format(GetText(HKeyerrGraphXAxisTitle), unit), string.Format(GetText(HKeyerrGraphYAxisTitle), Measurements.MeterInfo.ProductName), Measurements.MeterInfo);
            List<PointF> pts = new List<PointF>();
            foreach (IWSD9Measurement point in Measurements)
            {
                // Flow factor calibration points are left out unless the calibration asks to show
                // them.
                if (IsFlowCalibration(point) && point.ValueValid && (Measurements.ShowFFCalPoints || !point.FlowFactorCalibration))
                {
                    // Fractions become percent: a flow rate percentage of 0.5 is drawn at 50, and
                    // an error of 0.0015 at 0.15.
                    float x = flowUnits ? (float)Transmitter.ToUnit(point.FlowRate, ITMID_FLOWRATE, 0) : 100f * (float)point.FlowRatePercentage;
                    pts.Add(new PointF(x, 100f * (float)point.ErrorValue));
                }
            }
            ErrorGraphForm.AddDataPoints(0, pts.ToArray());
            // With show false the form is built but stays hidden; PrintReport uses this.
            if (show)
            {
                if (newForm)
                {
                    ErrorGraphForm.Show(this);
                }
                else
                {
                    ErrorGraphForm.Activate();
                }
            }
            return true;
        }

        /// <summary>
        /// The flow rate gauge, by which the user sets the flow before a point.
        /// </summary>
        private void ShowFlowRateGauge()
        {
            if (GaugeForm == null)
            {
                // One gauge at a time; it updates itself and is shown without owner, unlike the
                // other child windows.
                GaugeForm = new WSD9FormGauge(Transmitter, Settings, Localizer, 1000, WSD9FormGauge.UpdateModeEnum.InternalUpdating);
                GaugeForm.FormClosed += (s, e) => GaugeForm = null;
                GaugeForm.Show();
            }
            else
            {
                GaugeForm.Activate();
            }
        }

        #endregion

        #region Ribbon handlers

        /// <summary>
        /// The ribbon handlers ignore the results; every method reports its own problems in message
        /// boxes.
        /// </summary>
        private void butClose_Click(object sender, EventArgs e) { Close(); }
        private void butNew_Click(object sender, EventArgs e) { CreateNewCalibration(); }
        private void rbutNewFromFile_Click(object sender, EventArgs e) { OpenCalibration(true); }
        private void butOpen_Click(object sender, EventArgs e) { OpenCalibration(false); }
        private void butSave_Click(object sender, EventArgs e) { Save(); }
        private void butSaveAs_Click(object sender, EventArgs e) { SaveAs(); }
        private void butExport_Click(object sender, EventArgs e) { Export(); }
        private void butPrint_Click(object sender, EventArgs e) { PrintReport(); }
        private void butStart_Click(object sender, EventArgs e) { StartMeasurement(); }
        private void butRefresh_Click(object sender, EventArgs e) { RefreshAllMeasurementPoints(); }
        private void butEdit_Click(object sender, EventArgs e) { EditMeasurementPoint(); }
        private void butAdd_Click(object sender, EventArgs e) { AddNewMeasurementPoint(); }
        private void butDelete_Click(object sender, EventArgs e) { DeleteMeasurementPoint(); }
        private void butCopy_Click(object sender, EventArgs e) { CopyMeasurementPoint(); }
        private void butPaste_Click(object sender, EventArgs e) { PasteMeasurementPoint(); }
        private void rbutClearPointData_Click(object sender, EventArgs e) { ClearPointData(); }
        private void butGroup_Click(object sender, EventArgs e) { EditGroup(); }
        private void butMoreDecimals_Click(object sender, EventArgs e) { ChangeDecimals(1); }
        private void butLessDecimals_Click(object sender, EventArgs e) { ChangeDecimals(-1); }
        private void rbutUnits_Click(object sender, EventArgs e) { EditUnits(fgMeasurements.Grid.Col); }
        private void butMoveUp_Click(object sender, EventArgs e) { MoveMeasurementPoint(MoveEnum.MoveUp); }
        private void butMoveDown_Click(object sender, EventArgs e) { MoveMeasurementPoint(MoveEnum.MoveDown); }
        private void butGraph_Click(object sender, EventArgs e) { CreateGraph(); }
        private void butErrorGraph_Click(object sender, EventArgs e) { CreateErrorGraph(true); }
        private void butSetFlowRate_Click(object sender, EventArgs e) { ShowFlowRateGauge(); }

        private void butStop_Click(object sender, EventArgs e)
        {
            if (MeasurementPoint != null)
            {
                // Only the running point is asked to stop; the form's run state changes in the
                // point's event handlers.
                MeasurementPoint.Stop();
            }
        }

        private void rbutClearCalibration_Click(object sender, EventArgs e)
        {
            if (ShowMessageDialog(GetText(HKeydlgClearCalibrationQuestion), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Removes the data of all points after Yes, keeping the points themselves.
                Measurements.ClearMeasurementPointData();
                Show(Measurements, fgMeasurements.Grid, DataTable);
            }
        }

        private void butProperties_Click(object sender, EventArgs e)
        {
            // Grid and title are rebuilt only when the properties were confirmed.
            if (ShowCalibrationProperties(WSD9FormEditCalibration.EditCalibrationModeEnum.EdtExisting))
            {
                Show(Measurements, fgMeasurements.Grid, DataTable);
                Text = GetFormTitle();
            }
        }

        private void rbutScaleProperties_Click(object sender, EventArgs e)
        {
            WSD9ScaleEditorForm editor = new WSD9ScaleEditorForm(Measurements.Scales, Localizer, Settings);
            editor.ShowDialog(this);
            editor.Close();
            // The scale may have been turned on or off, so the scale controls are shown or hidden
            // again and the weight box is cleared.
            ControlScaleDisplay(false, false);
        }

        private void chkAutoSave_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored while OpenCalibration sets the button from the file.
            if (!FormLoad)
            {
                Measurements.AutoSave = chkAutoSave.Pressed;
            }
        }

        #endregion

        #region Grid handlers

        private void fgMeasurements_BeforeSort(object sender, SortColEventArgs e)
        {
            // The point order is the calibration order.
            e.Cancel = true;
        }

        /// <summary>
        /// Only the set point and note of a point are edited in the grid, and not during a run.
        /// </summary>
        private void fgMeasurements_BeforeEdit(object sender, RowColEventArgs e)
        {
            IWSD9Measurement point = GetMeasurementPoint(e.Row);
            string column = fgMeasurements.Grid.Cols[e.Col].Name;
            // Edits are refused on group rows, during a run, and for the set point of a zero
            // calibration.
            if (point == null || MeasurementPoint != null || (column == ColIDfgBatches.SetPoint.ToString() && point is WSD9ZeroCalibration))
            {
                e.Cancel = true;
            }
        }

        private void fgMeasurements_AfterEdit(object sender, RowColEventArgs e)
        {
            IWSD9Measurement point = GetMeasurementPoint(e.Row);
            DataRow dataRow = GetMeasurementPointDataRow(e.Row);
            if (point == null)
            {
                return;
            }
            string column = fgMeasurements.Grid.Cols[e.Col].Name;
            object value = dataRow[column];
            // The set point is typed in the display unit and stored as base value: with a slope of
            // 1000 and offset 0, an entry of 2.5 stores 0.0025.
            if (column == ColIDfgBatches.SetPoint.ToString() && value != DBNull.Value)
            {
                WSD9Item item = Transmitter.Items.GetItem(ITMID_BATCH_SETPOINT);
                WSD9Unit unit = Transmitter.GetUnit(item, item.Variables[0]);
                point.SetPoint = ((double)value - unit.Offset) / unit.Slope;
            }
            else if (column == ColIDfgBatches.Note.ToString())
            {
                // An emptied note cell gives an empty note rather than null.
                point.Note = value == DBNull.Value ? string.Empty : (string)value;
            }
            // Any edit marks the point changed and rewrites its row, so the cell shows the value
            // as the point now holds it.
            point.Changed = true;
            UpdateMeasurementPoint(point, dataRow, false);
        }

        private void fgMeasurements_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the current point after confirmation, but not during a run.
            if (e.KeyCode == Keys.Delete && MeasurementPoint == null)
            {
                DeleteMeasurementPoint();
                e.Handled = true;
            }
        }

        private void fgMeasurements_MouseClick(object sender, MouseEventArgs e)
        {
            // A click may change the current row, which decides which point buttons are enabled.
            ControlButtons();
        }

        /// <summary>
        /// A double click on a column header edits that column's unit, on a point edits the point.
        /// </summary>
        private void fgMeasurements_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (MeasurementPoint != null)
            {
                return;
            }
            HitTestInfo hit = fgMeasurements.Grid.HitTest(e.Location);
            // A hit in a fixed row with a valid column edits that column's unit; EditUnits does
            // nothing for columns without an item.
            if (hit.Row >= 0 && hit.Row < fgMeasurements.Grid.Rows.Fixed && hit.Column >= 0)
            {
                EditUnits(hit.Column);
            }
            else if (GetMeasurementPoint(hit.Row) != null)
            {
                // The edit dialog takes the current point, which a double click on a point row has
                // made current.
                EditMeasurementPoint();
            }
        }

        #endregion
    }
}
