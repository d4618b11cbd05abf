/*
 * Builds and fills the table view of a calibration's measurement points, and sets the form's
 * localized ribbon captions. CreateDataTable makes one typed column for each ColIDMeasurements
 * member, in enum order. Show clears the table and asks UpdateMeasurementPoint to fill a new row
 * for each point. It adds only the rows that filled without error, binds the grid, and lists any
 * skipped points in one warning box. UpdateMeasurementPoint decides, from the point's state and
 * type, which cells get converted values and which stay DBNull, and it can write averaged flow
 * values back to the point. GetFormTitle and GetUntitledFileName share the UntitledCount counter
 * and Measurements.FileName to name unsaved calibrations.
 */
namespace BrivaNo
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using C1.Win.C1FlexGrid;
    using BrateTra;
    using TelsaVan;
    using SolsaVio;
    using WSD9Wizard;

    /// <summary>
    /// WSD9FormAutoCalibrator
    /// </summary>
    public partial class WSD9FormAutoCalibrator : ChildRibbonForm
    {
        #region Inner types

        /// <summary>
        /// The member names are also the DataTable column names, through ToString. Members up to
        /// Note are declared in the same order CreateDataTable adds its columns, so each member's
        /// integer value equals its column index (MeterZero is 4). Count is not a column; its
        /// value, 18, equals the number of columns.
        /// </summary>
        private enum ColIDMeasurements
        {
            ID,
            State,
            DateTime,
            Type,
            MeterZero,
            FlowFactor,
            SetPoint,
            FlowRate,
            FlowRatePercentage,
            Value,
            ReferenceValue,
            ErrorValue,
            ErrorIcon,
            Phase,
            PhaseCorrection,
            Selected,
            Duration,
            Note,
            /// <summary>
            /// Count is last, so its value equals the number of members before it, which is the
            /// column count.
            /// </summary>
            Count
        }

        #endregion Inner Types

        #region Member Functions

        /// <summary>
        /// Set the language of the texts for the GUI.
        /// </summary>
        private void SetLanguage()
        {
            // The window caption comes from GetFormTitle rather than a fixed key, so it shows the
            // current file name. On a form whose Measurements is null, this call also advances
            // UntitledCount.
            this.Text = this.GetFormTitle();
            // Ribbon
            this.rAppMenu.Text = this.GetText(HKeyrAppMenu);
            // Each ribbon control reads its caption and tooltip from the form's section of the
            // Localizer, using a key constant named after the control.
            this.newCalibrationRButton.Text = this.GetText(HKeynewCalibrationRButton);
            this.newCalibrationRButton.ToolTip = this.GetText(HKeynewCalibrationRButtonTtip);
            this.newCalibrationFromFileRButton.Text = this.GetText(HKeynewCalibrationFromFileRButton);
            this.newCalibrationFromFileRButton.ToolTip = this.GetText(HKeynewCalibrationFromFileRButtonTtip);
            this.openCalibrationRButton.Text = this.GetText(HKeyopenCalibrationRButton);
            this.openCalibrationRButton.ToolTip = this.GetText(HKeyopenCalibrationRButtonTtip);
            this.saveCalibrationRButton.Text = this.GetText(HKeysaveCalibrationRButton);
            this.saveCalibrationRButton.ToolTip = this.GetText(HKeysaveCalibrationRButtonTtip);
            this.saveCalibrationAsRButton.Text = this.GetText(HKeysaveCalibrationAsRButton);
            this.saveCalibrationAsRButton.ToolTip = this.GetText(HKeysaveCalibrationAsRButtonTtip);
            this.exportToExcelRButton.Text = this.GetText(HKeyexportToExcelRButton);
            this.exportToExcelRButton.ToolTip = this.GetText(HKeyexportToExcelRButtonTtip);
            this.printCalibrationRButton.Text = this.GetText(HKeyprintCalibrationRButton);
            this.printCalibrationRButton.ToolTip = this.GetText(HKeyprintCalibrationRButtonTtip);
            this.editCalInfoRButton.Text = this.GetText(HKeyeditCalInfoRButton);
            this.editCalInfoRButton.ToolTip = this.GetText(HKeyeditCalInfoRButtonTtip);
            this.editScaleRButton.Text = this.GetText(HKeyeditScaleRButton);
            this.editScaleRButton.ToolTip = this.GetText(HKeyeditScaleRButtonTtip);
            // The close button gets a caption only; no tooltip key is read for it.
            this.closeRButton.Text = this.GetText(HKeyCloseRButton);
            // Home
            this.homeRTab.Text = this.GetText(HKeyhomeRTab);
            // Group captions are set together with their buttons, so one call refreshes the whole
            // ribbon. ChangeTheme relies on that after a culture change.
            this.calibrationControlRGroup.Text = this.GetText(HKeycalibrationControlRGroup);
            this.startCalibrationRButton.Text = this.GetText(HKeystartCalibrationRButton);
            this.startCalibrationRButton.ToolTip = this.GetText(HKeystartCalibrationRButtonTtip);
            this.aborCalibrationRButton.Text = this.GetText(HKeyaborCalibrationRButton);
            this.aborCalibrationRButton.ToolTip = this.GetText(HKeyaborCalibrationRButtonTtip);
            this.measurementPointsRGroup.Text = this.GetText(HKeymeasurementPointsRGroup);
            this.refreshRButton.Text = this.GetText(HKeyrefreshRButton);
            this.refreshRButton.ToolTip = this.GetText(HKeyrefreshRButtonTtip);
            this.editMeasPointRButton.Text = this.GetText(HKeyeditMeasPointRButton);
            this.editMeasPointRButton.ToolTip = this.GetText(HKeyeditMeasPointRButtonTtip);
            this.newMeasPointRButton.Text = this.GetText(HKeynewMeasPointRButton);
            this.newMeasPointRButton.ToolTip = this.GetText(HKeynewMeasPointRButtonTtip);
            this.deleteMeasPointRButton.Text = this.GetText(HKeydeleteMeasPointRButton);
            this.deleteMeasPointRButton.ToolTip = this.GetText(HKeydeleteMeasPointRButtonTtip);
            this.copyMeasPointButton.Text = this.GetText(HKeycopyMeasPointButton);
            this.copyMeasPointButton.ToolTip = this.GetText(HKeycopyMeasPointButtonTTip);
            this.pasteMeasPointRButton.Text = this.GetText(HKeypasteMeasPointRButton);
            this.pasteMeasPointRButton.ToolTip = this.GetText(HKeypasteMeasPointRButtonTTip);
            this.clearMeasPointRButton.Text = this.GetText(HKeyclearMeasPointRButton);
            this.clearMeasPointRButton.ToolTip = this.GetText(HKeyclearMeasPointRButtonTTip);
            this.moreDecimalsRButton.Text = this.GetText(HKeymoreDecimalsRButton);
            this.moreDecimalsRButton.ToolTip = this.GetText(HKeymoreDecimalsRButtonTTip);
            this.lessDecimalsRButton.Text = this.GetText(HKeylessDecimalsRButton);
            this.lessDecimalsRButton.ToolTip = this.GetText(HKeylessDecimalsRButtonTTip);
            this.unitEditorRButton.Text = this.GetText(HKeyunitEditorRButton);
            this.unitEditorRButton.ToolTip = this.GetText(HKeyunitEditorRButtonTTip);
            this.moveMeasPointUpRButton.Text = this.GetText(HKeymoveMeasPointUpRButton);
            this.moveMeasPointUpRButton.ToolTip = this.GetText(HKeymoveMeasPointUpRButtonTTip);
            this.moveMeasPointDownRButton.Text = this.GetText(HKeymoveMeasPointDownRButton);
            this.moveMeasPointDownRButton.ToolTip = this.GetText(HKeymoveMeasPointDownRButtonTTip);
            this.miscellaneousRGroup.Text = this.GetText(HKeymiscellaneousRGroup);
            this.dataLoggerGraphRButton.Text = this.GetText(HKeydataLoggerGraphRButton);
            this.dataLoggerGraphRButton.ToolTip = this.GetText(HKeydataLoggerGraphRButtonTTip);
            this.errorGraphRButton.Text = this.GetText(HKeyerrorGraphRButton);
            this.errorGraphRButton.ToolTip = this.GetText(HKeyerrorGraphRButtonTTip);
            this.flowGaugeRButton.Text = this.GetText(HKeyflowGaugeRButton);
            this.flowGaugeRButton.ToolTip = this.GetText(HKeyflowGaugeRButtonTTip);
            this.specialFunctionsRGroup.Text = this.GetText(HKeyspecialFunctionsRGroup);
            this.sensorLinearizationManagerRButton.Text = this.GetText(HKeysensorLinearizationManagerRButton);
            this.sensorLinearizationManagerRButton.ToolTip = this.GetText(HKeysensorLinearizationManagerRButtonTTip);
            this.autoSaveRToggleButton.Text = this.GetText(HKeyautoSaveRToggleButton);
            this.autoSaveRToggleButton.ToolTip = this.GetText(HKeyautoSaveRToggleButtonTTip);
            this.showLogFileRButton.Text = this.GetText(HKeyshowLogFileRButton);
            this.showLogFileRButton.ToolTip = this.GetText(HKeyshowLogFileRButtonTTip);
            this.scaleComHistoryRButton.Text = this.GetText(HKeyscaleComHistoryRButton);
            this.scaleComHistoryRButton.ToolTip = this.GetText(HKeyscaleComHistoryRButtonTTip);
        }

        /// <summary>
        /// Obtener el título de la ventana
        /// </summary>
        private string GetFormTitle()
        {
            // A stored file name is used first. Otherwise a new untitled name is generated, and it
            // is also stored into Measurements when one is assigned.
            string title = string.Empty;
            if (this.Measurements != null && !string.IsNullOrEmpty(this.Measurements.FileName))
            {
                title = this.Measurements.FileName;
            }
            else
            {
                title = this.GetUntitledFileName();
            }

            // The HKeyFormTitle text holds a {0} placeholder for the name. Path.GetFileName drops
            // the folder part, so a stored full path shows only its last segment, such as Run1
            // plus its extension.
            return string.Format(this.GetText(HKeyFormTitle), Path.GetFileName(title));
        }

        /// <summary>
        /// Obtener el nombre del paquete a partir del contador de paquetes abiertos
        /// </summary>
        private string GetUntitledFileName()
        {
            // The counter goes up on every call. When a measurements object is assigned, the
            // generated name is written back to Measurements.FileName, so later calls to
            // GetFormTitle take the first branch and keep the same number.
            this.UntitledCount++;
            // Without a width, the D format adds no padding: with a count of 3, the name is the
            // localized untitled text, then 3, a dot and the default calibration extension.
            string fileName = string.Format("{0}{1:D}.{2}", this.GetText(HKeytxtUntitledCal), this.UntitledCount, defCalibrationFileExtension);
            // The name returned and stored is a full path under the calibration folder from
            // Settings, while GetFormTitle shows only its file-name part.
            string fullName = Path.Combine(this.Settings.AppFolderCalibration, fileName);
            if (this.Measurements != null)
            {
                this.Measurements.FileName = fullName;
            }
            return fullName;
        }

        /// <summary>
        /// Carga los textos específicos de este formulario en el idioma seleccionado
        /// </summary>
        private string GetText(string key)
        {
            // Form texts are read from the HSecForm section. GetTextApp reads shared texts from
            // HSecApplication, so a key must go through the method that matches its section.
            return this.Localizer.GetText(HSecForm, key);
        }

        /// <summary>
        /// Carga los textos de la aplicación en el idioma seleccionado
        /// </summary>
        private string GetTextApp(string key)
        {
            return this.Localizer.GetText(HSecApplication, key);
        }

        /// <summary>
        /// Change color theme in all controls
        /// </summary>
        private void ChangeTheme()
        {
            // The theme is applied first. Then the current thread's culture is replaced with the
            // one named in Settings, which changes number and date formatting done later on this
            // thread only. Finally SetLanguage rewrites every caption.
            this.Settings.SetWindowTheme(this);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(this.Settings.UICultureName);
            this.SetLanguage();
        }

        /// <summary>
        /// Visualiza los puntos de medida dentro del control "grid"
        /// </summary>
        public bool Show(WSD9Measurements measurements, C1.Win.C1FlexGrid.C1FlexGrid grid, DataTable dataTable)
        {
            // Returns false, leaving the grid and table untouched, when any argument is null. Past
            // that check it always returns true, even when some points could not be shown.
            bool result = false;
            if (measurements == null || grid == null || dataTable == null)
            {
                return result;
            }

            // BeginUpdate suspends grid redraws during the rebuild. It is paired with the
            // EndUpdate call below.
            grid.BeginUpdate();
            // Clearing first makes the table hold exactly the current measurements, with no rows
            // left from an earlier call.
            dataTable.Rows.Clear();
            StringBuilder errorMessage = new StringBuilder();

            foreach (IWSD9Measurement measPoint in measurements)
            {
                // NewRow returns a row with the table's schema that is not yet in the table. A row
                // that fails to fill is dropped simply by never adding it.
                DataRow dataRow = dataTable.NewRow();
                if (this.UpdateMeasurementPoint(measPoint, dataRow))
                {
                    dataTable.Rows.Add(dataRow);
                }
                else
                {
                    // The first failure starts the message with no separator. Later ones are
                    // prefixed by a literal {BR}, because the doubled braces stop AppendFormat
                    // from treating it as a placeholder.
                    if (errorMessage.Length == 0)
                    {
                        errorMessage.AppendFormat("{0}", this.GetText(HKeyerrShowMeasPoint), measPoint.Index + 1); 
                    }
                    else
                    {
                        errorMessage.AppendFormat("{{BR}}{0}", this.GetText(HKeyerrShowMeasPoint), measPoint.Index + 1);
                    }
                }
                dataRow = null; // for garbage collector
            }

            // Binding happens after every row is added, so SetGridFormat and AutoSizeCols work on
            // the final contents.
            grid.DataSource = this.DataTable;
            this.SetGridFormat(grid);
            grid.AutoSizeCols();
            grid.ExtendLastCol = true; // Fill all space in grid
            grid.Focus();

            grid.EndUpdate();
            
            // ControlButtons and ControlStatusLabels run after EndUpdate, once the grid holds the
            // new rows.
            this.ControlButtons();   
            this.ControlStatusLabels(false);

            if (errorMessage.Length > 0)
            {
                HtmlMessageBox messageBox = new HtmlMessageBox(this.GetTextApp(HKeybutMsgBoxButtonNames));
                // The warning title reuses the form title text with its "{0} - " prefix removed,
                // so no file name appears in it.
                string title = this.GetText(HKeyFormTitle).Replace("{0} - ", "");
                messageBox.Show(this, errorMessage.ToString(), title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Show on the HtmlMessageBox blocks until the user answers; Close then releases
                // the box.
                messageBox.Close();
            }

            result = true;
            return result;
        }

        /// <summary>
        /// Actualizar la fila del punto de medida
        /// </summary>
        private bool UpdateMeasurementPoint(IWSD9Measurement measPoint, DataRow dataRow, bool showAverage = false)
        {
            // Fills every cell of dataRow from one point. It returns false for a null argument, or
            // when any step throws after the exception text has been shown; Show then leaves that
            // row out.
            bool result = false;
            if (measPoint == null || dataRow == null)
            {
                return result;
            }

            try
            {
                // Variables and constants.
                double value = 0.0d;
                // The type check is exact, so only WSD9ZeroCalibration itself counts as a zero
                // calibration, not a derived type. Zero calibrations leave most numeric cells
                // empty.
                bool isZeroCal = (measPoint.GetType() == typeof(WSD9ZeroCalibration));
                bool isIdle = (measPoint.State == MeasurementStateEnum.Idle);
                // --
                dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.ID.ToString()] = measPoint.Index + 1;
                string stateStr = string.Empty;
                Image icon = null;
                // The state chooses the icon for the State column. Idle, and any state not listed,
                // both fall through to the new-document icon.
                switch (measPoint.State)
                {
                    case MeasurementStateEnum.Executing:
                        stateStr = this.GetText(HKeymeasStsExecuting);
                        icon = global::BrivaNo.Properties.Resources.butStart;
                        break;
                    case MeasurementStateEnum.Suspended:
                        stateStr = this.GetText(HKeymeasStsSuspended);
                        icon = global::BrivaNo.Properties.Resources.butPause;
                        break;
                    case MeasurementStateEnum.Finished:
                        stateStr = this.GetText(HKeymeasStsFinished);
                        icon = global::BrivaNo.Properties.Resources.butStop;
                        break;
                    case MeasurementStateEnum.Ready:
                        stateStr = this.GetText(HKeymeasStsReady);
                        icon = global::BrivaNo.Properties.Resources.butStop;
                        break;
                    case MeasurementStateEnum.Error:
                        stateStr = this.GetText(HKeymeasStsError);
                        icon = global::BrivaNo.Properties.Resources.butWarning;
                        break;
                    case MeasurementStateEnum.AbortedByUser:
                        stateStr = this.GetText(HKeymeasStsAbortedByUser);
                        icon = global::BrivaNo.Properties.Resources.Delete;
                        break;
                    case MeasurementStateEnum.Idle:
                    default:
                        stateStr = this.GetText(HKeymeasStsIdle);
                        icon = global::BrivaNo.Properties.Resources.newDoc;
                        break;
                }
                dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.State.ToString()] = icon;
                // The date is written only when its OLE Automation value is above -1; otherwise
                // the cell keeps DBNull.
                if (measPoint.DateTime.ToOADate() > -1d)
                {
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.DateTime.ToString()] = measPoint.DateTime;
                }
                // A point's own Title takes precedence over the generic name derived from its
                // type.
                if (string.IsNullOrEmpty(measPoint.Title))
                {
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.Type.ToString()] = this.GetMeasurementName(measPoint);
                }
                else
                {
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.Type.ToString()] = measPoint.Title;
                }
                // dataRow[4] addresses the MeterZero column by position. Idle points, and a zero
                // calibration that is still executing, show an empty meter zero. All other points,
                // including finished zero calibrations, show the converted value.
                if (isIdle)
                {
                    dataRow[4] = DBNull.Value;
                }
                // Update the correct value of tha Zero Calibration depending if the state is executing.
                else if (isZeroCal && measPoint.State == MeasurementStateEnum.Executing)
                {
                    dataRow[4] = DBNull.Value;
                }
                else
                {
                    value = this.Transmitter.ToUnit(measPoint.MeterZero, ITMID_DTZERO, 0);
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.MeterZero.ToString()] = value;
                }
                // Flow factor is hidden for idle points and zero calibrations.
                if (isIdle || isZeroCal)
                {
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.FlowFactor.ToString()] = DBNull.Value;
                }
                else
                {
                    value = this.Transmitter.ToUnit(measPoint.FlowFactor, ITMID_FLOWFACTOR, 0);
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.FlowFactor.ToString()] = value;
                }
                // Only zero calibrations hide the set point; idle points still show theirs.
                if (isZeroCal)
                {
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.SetPoint.ToString()] = DBNull.Value;
                }
                else
                {
                    value = this.Transmitter.ToUnit(measPoint.SetPoint, ITMID_BATCH_SETPOINT, 0);  
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.SetPoint.ToString()] = value;
                }
                if (isIdle || isZeroCal)
                {
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.FlowRate.ToString()] = DBNull.Value;
                }
                else
                {
                    // With showAverage, the flow rate is recomputed as Value divided by duration
                    // in seconds and stored on the point, which is marked Changed. For example,
                    // 120 over 60 s gives 2. A duration of zero or less keeps the stored rate and
                    // avoids dividing by zero.
                    if (showAverage)
                    {
                        double sec = measPoint.Duration.TotalSeconds;
                        if (sec > 0)
                        {
                            measPoint.FlowRate = measPoint.Value / sec;
                            measPoint.Changed = true;
                        }
                    }

                    value = measPoint.FlowRate;
                    // The displayed rate is the point's FlowRate after any averaging, converted
                    // with the flow rate item's unit.
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.FlowRate.ToString()] = this.Transmitter.ToUnit(value, ITMID_FLOWRATE, 0);
                }
                if (isIdle || isZeroCal)
                {
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.FlowRatePercentage.ToString()] = DBNull.Value;
                }
                else
                {
                    // Percentage is FlowRate divided by the meter's MaxFlowRate: a rate of 2 with
                    // a maximum of 8 gives 0.25, stored as a fraction. It must run after the flow
                    // rate block, because it uses the rate just recomputed there. It is skipped
                    // when the maximum is not above zero.
                    if (showAverage)
                    {
                        this.Measurements.ItemList.GetElement(ITMID_FLOWRATE_PERCENTAGE, measPoint.Transmitter);
                        if (measPoint.Parent.MeterInfo.MaxFlowRate.Value > 0)
                        {
                            measPoint.FlowRatePercentage = measPoint.FlowRate / measPoint.Parent.MeterInfo.MaxFlowRate.Value;
                            measPoint.Changed = true;
                        }
                    }
                    value = measPoint.FlowRatePercentage;
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.FlowRatePercentage.ToString()] = this.Transmitter.ToUnit(value, ITMID_FLOWRATE_PERCENTAGE, 0);
                }
                if (isIdle || isZeroCal)
                {
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.Value.ToString()] = DBNull.Value;
                }
                else
                {
                    value = this.Transmitter.ToUnit(measPoint.Value, ITMID_BATCH_COUNTER, 0);
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.Value.ToString()] = value;
                }
                // The reference value is the point's value corrected with the calibration's
                // BuoyancyFactor. It is left empty unless the value is valid.
                if (!measPoint.ValueValid || isIdle || isZeroCal)
                {
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.ReferenceValue.ToString()] = DBNull.Value;
                }
                else
                {
                    value = this.Transmitter.ToUnit(measPoint.GetCorrectedValue(this.Measurements.BuoyancyFactor), ITMID_BATCH_COUNTER, 0);
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.ReferenceValue.ToString()] = value;
                }
                // Rows without a valid value, idle rows and zero calibration rows get no error
                // value and the NotQualified icon.
                if (!measPoint.ValueValid || isIdle || isZeroCal)
                {
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.ErrorValue.ToString()] = DBNull.Value;
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.ErrorIcon.ToString()] = global::BrivaNo.Properties.Resources.NotQualified;
                }
                else
                {
                    value = measPoint.ErrorValue * 100; // The Windows Sensor uses % (Percents)
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.ErrorValue.ToString()] = value;

                    // The limit is read for the point's flow rate and compared with the raw
                    // ErrorValue, not the percentage shown. It must therefore be on the same
                    // scale: an ErrorValue of 0.0025 shows as 0.25 and passes against a limit of
                    // 0.003.
                    double limit = this.Measurements.MeterInfo.GetErrorLimit(measPoint.FlowRate);
                    // The absolute value makes negative and positive errors count equally. An
                    // error exactly at the limit still gets the ok icon.
                    if (Math.Abs(measPoint.ErrorValue) > limit)
                    {
                        dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.ErrorIcon.ToString()] = global::BrivaNo.Properties.Resources.error;
                    }
                    else
                    {
                        dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.ErrorIcon.ToString()] = global::BrivaNo.Properties.Resources.ok;
                    }
                }
                // Duration is shown in seconds as a double, so 1 min 30 s gives 90. Only idle
                // points hide it; zero calibrations keep theirs.
                if (isIdle)
                {
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.Duration.ToString()] = DBNull.Value;
                }
                else
                {
                    value = measPoint.Duration.TotalSeconds;
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.Duration.ToString()] = value;
                }
                // The note is copied for every state and type.
                dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.Note.ToString()] = measPoint.Note; 
                if (!measPoint.ValueValid || isIdle || isZeroCal)
                {
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.Phase.ToString()] = DBNull.Value;
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.PhaseCorrection.ToString()] = DBNull.Value;
                    // Zero calibration rows always show Selected as false, whatever flag the point
                    // holds. Other rows without a valid value keep the point's flag.
                    if (isZeroCal)
                    {
                        dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.Selected.ToString()] = false;
                    }
                    else
                    {
                        dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.Selected.ToString()] = measPoint.Selected;
                    }
                }
                else
                {
                    double phase = 0.0d;
                    // Phase is FlowRate divided by FlowFactor, so 2 over 0.5 gives 4. A flow
                    // factor of zero leaves phase at 0 instead of dividing.
                    if (measPoint.FlowFactor != 0)
                    {
                        phase = measPoint.FlowRate / (measPoint.FlowFactor);
                    }
                    value = this.Transmitter.ToUnit(phase, ITMID_PHASE_FILTERED, 0);
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.Phase.ToString()] = value;
                    // The correction uses the unscaled error: an ErrorValue of 0.0025 gives
                    // 0.9975.
                    value = (1.0d - measPoint.ErrorValue);
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.PhaseCorrection.ToString()] = value;
                    dataRow[WSD9FormAutoCalibrator.ColIDMeasurements.Selected.ToString()] = measPoint.Selected;
                }
                result = true;
            }
            catch (Exception ex)
            {
                // The exception text is shown with the application's product name as caption. Show
                // then leaves the row out and adds an entry to its summary warning.
                MessageBox.Show(ex.Message, Application.ProductName);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Obtener el nombre del punto de medida
        /// </summary>
        private string GetMeasurementName(IWSD9Measurement measurementPoint)
        {
            // Each check compares exact runtime types, so a derived type matches none of them and
            // keeps the "?" name.
            bool isZeroCal = measurementPoint.GetType() == typeof(WSD9ZeroCalibration);
            bool isBatchCal = measurementPoint.GetType() == typeof(WSD9BatchCalibration);
            bool isBatchUntilFlowCal = measurementPoint.GetType() == typeof(WSD9BatchUntilFlow);
            bool isMasterTurbineCalibration = measurementPoint.GetType() == typeof(WSD9MasterTurbineCalibration);
            string name = "?";

            // The first matching type wins and picks the localized name from the form section.
            if (isZeroCal) name = this.GetText(HKeympNameZeroCal);
            else if (isBatchCal) name = this.GetText(HKeympNameBatch);
            else if (isBatchUntilFlowCal) name = this.GetText(HKeympNameBatchUntilFlow);
            else if (isMasterTurbineCalibration) name = this.GetText(HKeympNameMasterTurbineCalibration);

            return name;
        }

        /// <summary>
        /// Crear datatable temporal de valores visualizados en el control grid
        /// </summary>
        private DataTable CreateDataTable()
        {
            // Adds one column per ColIDMeasurements member except Count, named and ordered as the
            // enum, so the string indexers and the positional dataRow[4] in UpdateMeasurementPoint
            // both resolve. Typed columns still accept DBNull, which is how empty cells are
            // stored.
            DataTable dataTable = new DataTable();
            // A new DataColumn is created for each column, because a DataColumn can belong to only
            // one table and adding the same instance twice throws.
            DataColumn col = new DataColumn();
            
            col.DataType = typeof(int);
            col.ColumnName = ColIDMeasurements.ID.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            // Image columns hold the resource bitmaps chosen for state and error icons.
            col.DataType = typeof(Image);
            col.ColumnName = ColIDMeasurements.State.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(DateTime);
            col.ColumnName = ColIDMeasurements.DateTime.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(string);
            col.ColumnName = ColIDMeasurements.Type.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(double);
            col.ColumnName = ColIDMeasurements.MeterZero.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(double);
            col.ColumnName = ColIDMeasurements.FlowFactor.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(double);
            col.ColumnName = ColIDMeasurements.SetPoint.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(double);
            col.ColumnName = ColIDMeasurements.FlowRate.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(double);
            col.ColumnName = ColIDMeasurements.FlowRatePercentage.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(double);
            col.ColumnName = ColIDMeasurements.Value.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(double);
            col.ColumnName = ColIDMeasurements.ReferenceValue.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(double);
            col.ColumnName = ColIDMeasurements.ErrorValue.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(Image);
            col.ColumnName = ColIDMeasurements.ErrorIcon.ToString();
            dataTable.Columns.Add(col);
            
            col = new DataColumn();
            col.DataType = typeof(double);
            col.ColumnName = ColIDMeasurements.Phase.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(double);
            col.ColumnName = ColIDMeasurements.PhaseCorrection.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            // Selected is typed bool; UpdateMeasurementPoint always writes true or false here,
            // never DBNull.
            col.DataType = typeof(bool);
            col.ColumnName = ColIDMeasurements.Selected.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(double);
            col.ColumnName = ColIDMeasurements.Duration.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(string);
            col.ColumnName = ColIDMeasurements.Note.ToString();
            dataTable.Columns.Add(col);

            // The table is returned empty and unbound; Show fills it and binds the grid.
            return dataTable;
        }
        #endregion
	}
}
