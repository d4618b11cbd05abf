/*
 * Drives the per-point steps of an automatic calibration as a phase machine kept in
 * Measurements.AutoCalStateMachine, next to the overall state in Measurements.AutoCalState. The
 * Handle… methods do the work of one phase and mostly set the next phase themselves, while
 * callbacks from the measurement point, the scale and asynchronous transmitter reads and writes
 * move the phase on when they complete. A finished measurement goes to scale reading, straight to
 * Calculating, or through a volume dialog to Calculating, then to Updating and
 * GetNextMeasurementPoint. Batch points compare the accumulated mass with the scale's stop limit
 * and may empty the catch container by switching a transmitter digital output for a timed period.
 * Stop and abort reset phases and timers, and the file methods open, save and save-as calibration
 * files.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using BrivaNo.Functions.Calibrator;
using BrivaNo.Functions.Calibrator.Scales;
using BrateTra;
using TelsaVan;
using static TelsaVan.WSD9AsyncCom;
using SolsaVio;
using WSD9Wizard;

namespace BrivaNo
{
    public partial class WSD9FormAutoCalibrator : global::TelsaVan.ChildRibbonForm
    {

        #region state machine

        /// <summary>
        /// Refreshes the grid row, the error graph if it is open and, with AutoSave on, the file
        /// for the finished point, then always moves to GetNextMeasurementPoint, even when
        /// measurementPoint is null. The row refreshed is the one at MeasurementPointRow.Index and
        /// uses the form's MeasurementPoint, not the argument.
        /// </summary>
        private bool HandleUpdating(IWSD9Measurement measurementPoint)
        {
            bool result = false;
            if (measurementPoint != null)
            {
                result = true;
                DataRow mpRow = GetMeasurementPointDataRow((this.MeasurementPointRow.Index));
                // The true flag here, unlike the false passed during progress updates, marks this
                // as the final update of the row.
                UpdateMeasurementPoint(MeasurementPoint, mpRow, true);
                this.fgMeasurements.Grid.AutoSizeCols();
                if(ErrorGraphForm != null)
                    CreateErrorGraph(true);
                if (Measurements.AutoSave == true)
                    result = Save();
                AppendLog(LogUpdateComplete);
                result = false;
            }

            Measurements.AutoCalStateMachine = AutoCalibrationPhases.GetNextMeasurementPoint;
            return result;
        }

        /// <summary>
        /// Only batch points are changed here: their reference value becomes the stable mass read
        /// from the scale and the error is recalculated. Other points keep the reference set
        /// earlier, for example by the volume dialog, and the phase moves to Updating in every
        /// case.
        /// </summary>
        private bool HandleCalculating(IWSD9Measurement measurementPoint)
        {
            bool result = false;
            if ((measurementPoint != null) && IsBatchCalibration(measurementPoint))
            {
                measurementPoint.ReferenceValue = StableMassOnScale;
                MeasurementPoint.CalculateError();
                MeasurementPoint.ValueValid = true;
                AppendLog(LogCalculationsComplete);
                result = true;
            }
            Measurements.AutoCalStateMachine = AutoCalibrationPhases.Updating;
            return result;
        }

        /// <summary>
        /// Converts a scale reading into mass with the buoyancy correction and the parent's scale
        /// factor. The argument is only checked for null; the factor comes from the form's
        /// MeasurementPoint. Example: 10 on the scale with buoyancy 0.001 gives 10.01 at factor 1
        /// and 20.02 at factor 2.
        /// </summary>
        private double CalculateMass(double massOnScale, IWSD9Measurement measurementPoint)
        {
            double result = 0;
            if (measurementPoint == null)
                return result;
            double scaleFactor = this.MeasurementPoint.Parent.ScaleFactor;
            double buoyancyFactor = Measurements.BuoyancyFactor;
            if (scaleFactor != 1)
                result = massOnScale * scaleFactor * (1 + buoyancyFactor);
            else
                result = massOnScale * (1 + buoyancyFactor);
            return result;
        }

        #region start measrement

        /// <summary>
        /// Starts the measurement of one point and returns false on every path. Nothing happens
        /// unless the auto calibration is Executing; after that, progress arrives through the eight
        /// handlers attached here.
        /// </summary>
        private bool HandleStartMeasurement(IWSD9Measurement measurementPoint)
        {
            bool result = false;
            if (Measurements.AutoCalState != AutoCalibrationStates.Executing)
                return result;
            string s = string.Format(LogMeasurementPointStarted, (measurementPoint.Index + 1), GetMeasurementName(measurementPoint));
            AppendNewLine();
            AppendLog(s);
            // The handlers are attached before Start so that events raised while starting reach
            // this form. RemoveMeasurementPointEventHandlers detaches exactly this set, so an
            // event added here must be added there as well, or its handler stays attached.
            measurementPoint.OnStarted += new OnStartedEventHandler(measPoint_OnStarted);
            measurementPoint.OnStartError += new OnStartErrorEventHandler(measPoint_OnStartError);
            measurementPoint.OnFinished += new OnFinishedEventHandler(measPoint_OnFinished);
            measurementPoint.OnUpdated += new OnUpdatedEventHandler(measPoint_OnUpdated);
            measurementPoint.OnAbortedByUser += new OnAbortedByUserEventHandler(measPoint_OnAbortedByUser);
            measurementPoint.OnZeroFlowError += new OnZeroFlowErrorHandler(measPoint_OnZeroFlowError);
            measurementPoint.OnWaitingForRemoteStart += new OnWaitingForRemoteStartHandler(measPoint_OnWaitingForRemoteStart);
            measurementPoint.OnPIDCurrentUpdated += new OnPIDCurrentUpdatedEventHandler(measPoint_OnPIDCurrentUpdated);
            measurementPoint.Start();
            // Old samples, value and validity are reset after Start, and the graph is cleared for
            // the point's items, so the grid and graph show only data from this run.
            measurementPoint.Samples.Clear();
            measurementPoint.ValueValid = false;
            measurementPoint.Value = 0;
            if (this.GraphForm != null)
                GraphForm.ClearDataPoints(measurementPoint.Items);
            measurementPoint.Changed = true;
            ControlButtons();
            return result;
        }

        /// <summary>
        /// Detaches the eight handlers attached in HandleStartMeasurement. A new delegate for the
        /// same method and target removes the earlier subscription, so building fresh delegates
        /// here is enough. It is called on finish, start error, user abort and stop.
        /// </summary>
        private void RemoveMeasurementPointEventHandlers(IWSD9Measurement measPoint)
        {
            measPoint.OnStarted -= new OnStartedEventHandler(measPoint_OnStarted);
            measPoint.OnStartError -= new OnStartErrorEventHandler(measPoint_OnStartError);
            measPoint.OnFinished -= new OnFinishedEventHandler(measPoint_OnFinished);
            measPoint.OnUpdated -= new OnUpdatedEventHandler(measPoint_OnUpdated);
            measPoint.OnPIDCurrentUpdated -= new OnPIDCurrentUpdatedEventHandler(measPoint_OnPIDCurrentUpdated);
            measPoint.OnAbortedByUser -= new OnAbortedByUserEventHandler(measPoint_OnAbortedByUser);
            measPoint.OnZeroFlowError -= new OnZeroFlowErrorHandler(measPoint_OnZeroFlowError);
            measPoint.OnWaitingForRemoteStart -= new OnWaitingForRemoteStartHandler(measPoint_OnWaitingForRemoteStart);
        }

        /// <summary>
        /// Shows the PID current item under its grandparent object, which is passed as the first
        /// argument of UpdateCurrentOutputInfo.
        /// </summary>
        void measPoint_OnPIDCurrentUpdated(object sender, WSD9Item itmPIDCurrent)
        {
            UpdateCurrentOutputInfo(itmPIDCurrent.Parent.Parent, itmPIDCurrent);
        }

        void measPoint_OnWaitingForRemoteStart(object sender, EventArgs e)
        {
            ShowProgressBar(GetText(HKeymsgWaitingForRemoteStart));
        }

        /// <summary>
        /// Asks the user whether to force a zero calibration when the flow is not low enough to
        /// start one. The message shows the measured flow and the start limit, which is
        /// ZeroStartLimit times MaximumFlowRate; for example, 0.02 and 50 give 1 in the flow item's
        /// base units. Only Yes sets ForceZeroCalibration; No and Cancel both clear it.
        /// </summary>
        void measPoint_OnZeroFlowError(object sender, ZeroCalEventArgs e)
        {
            if (this.IsDisposed)
                return;
            // get max measuremet value (speed)
            string sMeasured = e.Transmitter.GetItemValue(e.FlowRate);
            // get max empty pipe detect flow
            WSD9Item item = e.FlowRate.Clone();
            // The limit is put into an item cloned from the flow rate so that GetItemValue formats
            // it in the same way as the measured flow.
            item.BaseValue = WSD9Utility.lsCDbl(e.ZeroStartLimit.BaseValue.ToString()) * WSD9Utility.lsCDbl(e.MaximumFlowRate.BaseValue.ToString());
            string sStartLimit = e.Transmitter.GetItemValue(item);
            // format error message
            string text = string.Format(GetText(HKeyerrZeroFlowError), sMeasured, sStartLimit);
            // show message box
            DialogResult result = ShowMessageDialog(text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
            // decide
            if (result == System.Windows.Forms.DialogResult.Yes)
                e.ForceZeroCalibration = true;
            else
                e.ForceZeroCalibration = false;
        }

        /// <summary>
        /// Progress callback during sampling: it turns Value over Maximum into a percentage for the
        /// bar, refreshes the point's grid row and graph, and reads the scale on every update.
        /// </summary>
        void measPoint_OnUpdated(object sender, MeasurementEventArgs e)
        {
            if (this.IsDisposed)
                return;
            int percentage = (int)(100 * (e.Value / e.Maximum));
            // Update info text to show current info
            string info = string.Empty;
            info = GetProgressBarUpdateInfo(percentage);
            UpdateProgressBar(percentage, info);
            DataRow mpRow = GetMeasurementPointDataRow((this.MeasurementPointRow.Index));
            UpdateMeasurementPoint(MeasurementPoint, mpRow, false);
            this.fgMeasurements.Grid.AutoSizeCols();
            UpdateGraph(MeasurementPoint);
            ReadScale();
        }

        /// <summary>
        /// Only records the phase change; the work of the finished point is done later in
        /// HandleMeasuringFinished when that phase is handled.
        /// </summary>
        void measPoint_OnFinished(object sender, EventArgs e)
        {
            if (this.IsDisposed)
                return;
            Measurements.AutoCalStateMachine = AutoCalibrationPhases.MeasuringFinished;
        }

        /// <summary>
        /// A failed start puts the auto calibration into the Error state and detaches the handlers
        /// before the message is shown, so the point sends no further events to this form.
        /// </summary>
        void measPoint_OnStartError(object sender, WSD9AsyncCommEventArgs e)
        {
            this.HideProgressBar();
            Measurements.AutoCalState = AutoCalibrationStates.Error;
            ControlButtons();
            RemoveMeasurementPointEventHandlers(MeasurementPoint);
            ShowMessageDialog(GetText(HKeyerrCouldNotStart),MessageBoxButtons.OK,MessageBoxIcon.Stop);
        }

        /// <summary>
        /// The bar starts at 1 with a 0 percent text; later values come from measPoint_OnUpdated.
        /// </summary>
        void measPoint_OnStarted(object sender, EventArgs e)
        {
            if (this.IsDisposed)
                return;
            ShowProgressBar(string.Format(GetText(HKeymsgProgress), "0"));
            UpdateProgressBar(1);
            DataRow mpRow = GetMeasurementPointDataRow((this.MeasurementPointRow.Index));
            UpdateMeasurementPoint(MeasurementPoint, mpRow, false);
            this.fgMeasurements.Grid.AutoSizeCols();
        }

        /// <summary>
        /// When the user aborts the measurement, the state becomes AbortedByUser, the handlers are
        /// detached and the grid row keeps whatever was measured up to then. The caption is the
        /// form title with its "{0} - " prefix removed.
        /// </summary>
        void measPoint_OnAbortedByUser(object sender, EventArgs e)
        {
            if (this.IsDisposed)
                return;
            this.HideProgressBar();
            Measurements.AutoCalState = AutoCalibrationStates.AbortedByUser;
            ControlButtons();
            RemoveMeasurementPointEventHandlers(MeasurementPoint);
            DataRow mpRow = GetMeasurementPointDataRow((this.MeasurementPointRow.Index));
            UpdateMeasurementPoint(MeasurementPoint, mpRow, false);
            this.fgMeasurements.Grid.AutoSizeCols();

            SolsaVio.HtmlMessageBox msgBox = new SolsaVio.HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            string text = GetText(HKeyerrAbortedByUser);
            string caption = GetText(HKeyFormTitle).Replace("{0} - ", "");
            msgBox.Show(this, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion Measuring

        #region Read Scale

        /// <summary>
        /// Starts an asynchronous mass reading on CurrentScale and returns false on every path. The
        /// update handler is attached before GetMass, so the first progress callback is not missed;
        /// when the reading ends, the completion handler detaches it again.
        /// </summary>
        private bool ReadMeasurementResults(IWSD9Measurement measurementPoint)
        {
            bool result = false;
            if ((measurementPoint == null) || (CurrentScale == null))
                return result;
            CurrentScale.OnGetMassUpdate += new OnGetMassUpdateEventHandler(CurrentScale_OnGetMassUpdate);
            CurrentScale.GetMass(new OnGetMassCompleteEventHandler(CurrentScale_OnGetMassComplete));
            return result;
        }

        /// <summary>
        /// Completion of the mass reading: this handler only detaches the progress subscriptions
        /// from the scale and leaves the phase as it is.
        /// </summary>
        void CurrentScale_OnGetMassComplete(object sender, ScaleGetMassEventAgs e)
        {
            if (this.IsDisposed)
                return;
            string s = string.Empty ;
            CurrentScale.OnGetMassUpdate -= new OnGetMassUpdateEventHandler(CurrentScale_OnGetMassUpdate);
            CurrentScale.OnGetMassUpdate -= new OnGetMassUpdateEventHandler(CurrentScale_OnGetMassComplete);
        }

        void CurrentScale_OnGetMassUpdate(object sender, ScaleGetMassEventAgs e)
        {
            if (this.IsDisposed)
                return;
            // The text shows the fraction of samples taken so far, and the bar value is the
            // integer percentage of ProgressBarMaximum. Example: 3 samples of RepeatMax 10 with a
            // maximum of 100 gives 0.3 in the text and 30 on the bar.
            string s = string.Format(GetText(HKeymsgReadingScaleProgress), ((double)e.StabiltyResults.Statistics.StatisticsY.Samples.Count / CurrentScale.RepeatMax).ToString());
            int percentage = (e.StabiltyResults.Statistics.StatisticsY.Samples.Count * ProgressBarMaximum) / (int)CurrentScale.RepeatMax;
            UpdateProgressBar(percentage, s);
            s = string.Format("Read mass = {0} {1}",e.StabiltyResults.Value.ToString(),CurrentScale.GetMassUnitName());
            AppendLog(s);
        }

        #endregion Read Scale

        /// <summary>
        /// Picks the progress text by the state of the form's MeasurementPoint: pre-sampling and
        /// over-sampling have their own texts, and every other state, including states not listed,
        /// uses the general progress text.
        /// </summary>
        private string GetProgressBarUpdateInfo(int value)
        {

            string result;
            switch (MeasurementPoint.State)
            {
                case MeasurementStateEnum.PreSamping:
                    result =string.Format(GetText(HKeymsgProgressPreSampling), value.ToString("F0"));
                    break;
                case MeasurementStateEnum.OverSampling:
                    result = string.Format(GetText(HKeymsgProgressOverSampling), value.ToString("F0"));
                    break;
                case MeasurementStateEnum.Idle:
                case MeasurementStateEnum.WaitingForBatchStart:
                case MeasurementStateEnum.Suspended:
                case MeasurementStateEnum.Finished:
                case MeasurementStateEnum.Error:
                case MeasurementStateEnum.AbortedByUser:
                default:
                    result =string.Format(GetText(HKeymsgProgress), value.ToString("F0"));
                    break;
            }
            return result;
        }
        #region show volume input dialog

        /// <summary>
        /// Lets the user enter volume and density for a point that is neither batch nor zero
        /// calibration, and takes the resulting mass as the reference value. A mass above zero
        /// recalculates the error, marks the value valid and writes volume and density into the
        /// note; a mass of zero or less marks it invalid. Cancel leaves the point unchanged and
        /// returns false.
        /// </summary>
        private bool ShowVolumeInputDialog(IWSD9Measurement measurementPoint)
        {
            bool result = false;
            WSD9FormVolumeDialog dlg = new WSD9FormVolumeDialog(this.Transmitter, measurementPoint, Localizer, Settings);

            // if user presses ok, update measurement point
            if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                measurementPoint.ReferenceValue = WSD9Utility.lsCDbl(dlg.Mass.BaseValue);
                if (measurementPoint.ReferenceValue > 0)
                {
                    // recalculate error since we have a new refrence value
                    this.MeasurementPoint.CalculateError();
                    measurementPoint.ValueValid = true;
                    // set note
                    measurementPoint.Note = string.Format(GetText(HKeymsgVolumeNote), Transmitter.ToUnit(dlg.Volume, 0), dlg.Volume.GetUnitName(), Transmitter.ToUnit(dlg.Density, 0), dlg.Density.GetUnitName());
                    result = true;
                }
                else
                    measurementPoint.ValueValid = false;
            }
            dlg.Close();
            return result;
        }
        #endregion


        /// <summary>
        /// Detaches the point's handlers and chooses the follow-up phase: batch points go to
        /// reading the stable mass, zero calibration points go straight to Calculating, and all
        /// others first show the volume dialog. The dialog result is not checked, so Calculating
        /// follows either way. It returns false only when measurementPoint is null, after hiding
        /// the progress bar.
        /// </summary>
        private bool HandleMeasuringFinished(IWSD9Measurement measurementPoint)
        {
            this.HideProgressBar();
            if (measurementPoint == null)
                return false;
            // remove eventhandlers for measurement point
            RemoveMeasurementPointEventHandlers(measurementPoint);
            string s = string.Format(LogMeasurementPointFinished, measurementPoint.Index + 1, GetMeasurementName(measurementPoint));
            AppendLog(s);

            if (IsBatchCalibration(measurementPoint))
            {
                Measurements.AutoCalStateMachine = AutoCalibrationPhases.StartReadingStableMass;
            }
            else if (IsZeroCalibration(measurementPoint))
                Measurements.AutoCalStateMachine = AutoCalibrationPhases.Calculating;
            else
            {
                ShowVolumeInputDialog(measurementPoint);
                Measurements.AutoCalStateMachine = AutoCalibrationPhases.Calculating;
            }
            return true;
        }

        #endregion state machine

        #region empty cathc container


        #region Send digital output

        /// <summary>
        /// First step of emptying the catch container: it reads the transmitter's digital outputs,
        /// and the callbacks then set the emptying bit, time the emptying and restore the bit. A
        /// disabled scale or disabled automated emptying skips straight to
        /// EmptyingCatchContainerFinished. Null arguments or a state other than Executing only log
        /// and leave the phase as it is.
        /// </summary>
        private bool HandleEmptyingCatchContainer(IWSD9Transmitter transmitter, IWSD9Scale scale)
        {
            bool result = false;

            if ((transmitter == null) || (scale == null))
            {
                AppendAndSaveLog(LogScaleOrTransmitterNull);
                return result;
            }
            if (Measurements.AutoCalState != AutoCalibrationStates.Executing)
            {
                AppendAndSaveLog(LogAutoCalNotExecutingState);
                return result;
            }
            if (!CurrentScale.Enabled)
            {
                AppendAndSaveLog(LogScaleDisabled);
                Measurements.AutoCalStateMachine = AutoCalibrationPhases.EmptyingCatchContainerFinished;
                return result;
            }
            if (!CurrentScale.EnableAutomatedEmptying)
            {
                AppendAndSaveLog(LogAutoCalDisabled);
                Measurements.AutoCalStateMachine = AutoCalibrationPhases.EmptyingCatchContainerFinished;
                return result;
            }
            // prapare timer
            if (EmptyingTimer == null)
            {
                EmptyingTimer = new System.Windows.Forms.Timer();
                EmptyingTimer.Tick += new EventHandler(EmptyingTimer_Tick);
            }
            EmptyingTimer.Stop();
            EmptyingTimer.Interval = 1000;
            this.EmptyingTickCounter = 0;
            AppendNewLine();
            AppendLog(LogEmptyingCatchContainer);
            // read digital outputs
            WSD9Item itmDigitalOutput = transmitter.Items.GetItem(ITMID_DIGITALOUTPUTS);
            // Returns the result of the asynchronous read request, not the read value; the value
            // arrives in onReadDigitalOutputsComplete.
            result = transmitter.ReadTxm(itmDigitalOutput, new WSD9AsyncCom.OnCompleteEventHandler(onReadDigitalOutputsComplete), false);
            AppendLog(LogReadTxmDigitalOut);
            return result;
        }

        /// <summary>
        /// Sets the configured emptying output to the configured level in the value just read,
        /// keeping the other bits, and writes it back. On a failed reply only a log line is
        /// written, so the phase stays as it is.
        /// </summary>
        void onReadDigitalOutputsComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            string s = string.Empty;
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (CurrentScale != null)
                {
                    WSD9Item item = e.Entry.Item;
                    int digitalOutputs = WSD9Utility.lsCInt(item.BaseValue.ToString());
                    s = string.Format(LogReadDigitalOutputs, digitalOutputs);
                    AppendLog(s);
                    item.BaseValue = ModifyDigitalOuput(digitalOutputs, CurrentScale.EmptyingDigitalOut, CurrentScale.EmptyingLevel);
                    e.Entry.Transmitter.WriteTxm(item, new WSD9AsyncCom.OnCompleteEventHandler(onWriteDigitalOutputsComplete), false);
                    digitalOutputs = WSD9Utility.lsCInt(item.BaseValue.ToString());
                    s = string.Format(LogWriteDigitalOutputs, digitalOutputs);
                    AppendLog(s);
                }
            }
            else
                AppendLog(LogErrNoReplyTxm);
        }

        /// <summary>
        /// After the output is written, the timer starts and the start time is taken;
        /// EmptyingTimer_Tick measures elapsed time from EmptyingStartedAt, not from the tick
        /// count. A failed write only logs, so emptying never starts and the phase does not change.
        /// </summary>
        void onWriteDigitalOutputsComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            string s = string.Empty;
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // start emptying timer
                this.EmptyingTimer.Start();
                this.EmptyingStartedAt = DateTime.Now;
                ShowProgressBar(GetText(HKeymsgEmptyingCatchContainer));
                AppendLog(LogEmptyingStarted);
            }
            else
                AppendLog(LogErrNoReplyTxm);
        }

        /// <summary>
        /// Each second, checks whether EmptyingTime seconds have passed since the output was set.
        /// When they have, the timer stops and the output is written back to the opposite of
        /// EmptyingLevel; the phase advances only once that write is confirmed.
        /// </summary>
        void EmptyingTimer_Tick(object sender, EventArgs e)
        {
            TimeSpan ts;
            DateTime dtNow = DateTime.Now;
            ts = dtNow.Subtract(this.EmptyingStartedAt);
            if (ts.TotalSeconds >= CurrentScale.EmptyingTime)
            {
                EmptyingTimer.Stop();
                this.HideProgressBar();
                AppendLog("Emptying catch container complete.");
                #region write received digital output back
                // send back original digital values
                WSD9Item itmDigitalOuput = Transmitter.Items.GetItem(ITMID_DIGITALOUTPUTS);
                int digitalOutput = WSD9Utility.lsCInt(itmDigitalOuput.BaseValue.ToString());
                // A level of 1 during emptying is returned to 0, and any other emptying level is
                // returned to 1.
                if (CurrentScale.EmptyingLevel == 1)
                    itmDigitalOuput.BaseValue = ModifyDigitalOuput(digitalOutput, CurrentScale.EmptyingDigitalOut, 0x0);
                else
                    itmDigitalOuput.BaseValue = ModifyDigitalOuput(digitalOutput, CurrentScale.EmptyingDigitalOut, 0x1);
                Transmitter.WriteTxm(itmDigitalOuput, new WSD9AsyncCom.OnCompleteEventHandler(onWriteDigitalOutputBackComplete), false);
                digitalOutput = WSD9Utility.lsCInt(itmDigitalOuput.BaseValue.ToString());
                string s = string.Format(LogWriteDigitalOutputs, digitalOutput);
                AppendLog(s);
                #endregion
            }
            else
            {
                int value = 0;
                // The bar value is the share of the emptying time already passed, scaled to
                // ProgressBarMaximum. Example: with a maximum of 100 and an EmptyingTime of 20,
                // the fifth tick shows 25. A zero EmptyingTime leaves the bar at 0 and avoids the
                // division.
                if (CurrentScale.EmptyingTime > 0)
                    value = (int)Math.Round(EmptyingTickCounter * ProgressBarMaximum / CurrentScale.EmptyingTime, 0);
                else
                    value = 0;
                this.EmptyingTickCounter++;
                UpdateProgressBar(value);

            }
        }

        /// <summary>
        /// Confirms the restored output and moves on to EmptyingCatchContainerFinished; without an
        /// Ok reply only the error is logged and the phase stays as it is.
        /// </summary>
        void onWriteDigitalOutputBackComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                AppendLog("Emptying catch container complete.");
                Measurements.AutoCalStateMachine = AutoCalibrationPhases.EmptyingCatchContainerFinished;
            }
            else
                AppendLog(LogErrNoReplyTxm);
        }

        /// <summary>
        /// Sets or clears one bit of the digital output byte: output 1 is 0x8, output 2 is 0x4,
        /// output 4 is 0x1 and any other number uses 0x2. Level 1 sets the bit, level 0 clears it
        /// with a mask that keeps the other low bits, and any other level leaves the value
        /// unchanged. Example: 0x05 with output 1 and level 1 gives 0x0D.
        /// </summary>
        private byte ModifyDigitalOuput(int origianalValue, int digitalOutput, int level)
        {
            int result = origianalValue;
            switch (digitalOutput)
            {
                case 1:
                    if (level == 1)
                        result = result | 0x8;
                    else
                        if (level == 0)
                            result = result & 0xF7;
                    break;
                case 2:
                    if (level == 1)
                        result = result | 0x4;
                    else
                        if (level == 0)
                            result = result & 0xFB;
                    break;
                default:
                    if (level == 1)
                        result = result | 0x2;
                    else
                        if (level == 0)
                            result = result & 0xFD;
                    break;
                case 4:
                    if (level == 1)
                        result = result | 0x1;
                    else
                        if (level == 0)
                            result = result & 0xFE;
                    break;
            }
            return WSD9Utility.lsCByte(result.ToString());
        }

        #endregion Digital output



        #endregion


        #region BatchCalibration
        /// <summary>
        /// Decides before each batch point whether the catch container can take another batch.
        /// Non-batch points go straight to StartMeasurement. The first batch point skips the mass
        /// check and only averages the zero phase; later points add the last measured mass to the
        /// tare mass and compare it with the stop limit.
        /// </summary>
        private bool HandleCheckingBatchSize(IWSD9Measurement measurementPoint, IWSD9Scale currentScale)
        {
            bool result = false;
            if ((measurementPoint == null) || (currentScale == null))
                return result;
            // if not batch calibration, go to start measuring phase and return immediatly
            if (IsBatchCalibration(measurementPoint) != true)
            {
                result = true;
                Measurements.AutoCalStateMachine = AutoCalibrationPhases.StartMeasurement;
                return result;
            }
            // check first batch point
            if (FirstBatchPoint)
            {
                // The flag is cleared so this branch runs once. The phase is set before the zero
                // phase is averaged, because that averaging can abort the calibration, and an
                // abort that succeeds resets the phase to Idle.
                FirstBatchPoint = false;
                Measurements.AutoCalStateMachine = AutoCalibrationPhases.CheckingBatchSizeFinished;
                HandleAverageZeroPhase(MeasurementPoint, Transmitter);
                result = true;
                return result;
            }
            //CurrentScale.Taramass hat ein Wert nach dem der Mass gemessen.
            //Deswegen wird zu Taramass der aktull gemessenes Mass auddiert
            CurrentScale.TareMass += CurrentScale.Mass;
            #region log output function call
            string s = string.Format(LogGrossMass, GetMassInBatchCounterUnit(CurrentScale.TareMass));
            AppendLog(s);
            #endregion log output function call
            // update tare mass on form
            UpdateTareMassInfo(CurrentScale.TareMass);
            // check stop limit
            double dbtotalMassAndSetpoint = CurrentScale.TareMass;
            double dbStopLimit = CurrentScale.Maximum * CurrentScale.StopLimit;
            // The next batch must fit below the stop limit, which is the scale maximum times
            // StopLimit. Example: a maximum of 60 and a StopLimit of 0.9 give 54; a tare mass of
            // 45 plus a set point of 10 reaches 55, so the container is emptied first instead of
            // taring.
            if (dbtotalMassAndSetpoint + measurementPoint.SetPoint >= dbStopLimit)
                Measurements.AutoCalStateMachine = AutoCalibrationPhases.StartEmptyingCatchContainer;
            else
                Measurements.AutoCalStateMachine = AutoCalibrationPhases.StartSendingTareCommand;
            result = true;
            return result;
        }


        #endregion

        #region Average zero phase
        /// <summary>
        /// Averages the meter zero statistics of the points before this one and writes the average
        /// to the transmitter's zero item, provided the range of the samples is within
        /// DefaultZeroPhaseRange. A wider range is logged in the zero item's units and aborts the
        /// calibration. No samples means nothing is done, and the method returns false on every
        /// path.
        /// </summary>
        private bool HandleAverageZeroPhase(IWSD9Measurement measurementPoint, IWSD9Transmitter transmitter)
        {
            bool result = false;
            if ((measurementPoint == null) || (transmitter == null))
                return result;

            // calculate statistics of new meter zero measurements
            WSD9Statistics stat = Measurements.GetAverageZeroPhaseStatistics(0, measurementPoint.Index - 1);
            // if there are new data write average to transmitter
            if (stat.Samples.Count > 0)
            {
                // if range is small enough
                if (Math.Abs(stat.Range) <= DefaultZeroPhaseRange)
                {
                    WSD9Item itmDTZERO = Transmitter.Items.GetItem(ITMID_DTZERO);
                    if (itmDTZERO != null)
                    {
                        itmDTZERO.BaseValue = stat.Average;
                        transmitter.WriteTxm(itmDTZERO, new WSD9AsyncCom.OnCompleteEventHandler(OnWriteMeterZeroComplete));
                    }
                }
                else
                {
                    string unitName = Transmitter.Items.GetItem(ITMID_DTZERO).GetUnitName();
                    double value = Transmitter.ToUnit(stat.Range, ITMID_DTZERO, 0);
                    double limit = Transmitter.ToUnit(DefaultZeroPhaseRange, ITMID_DTZERO, 0);
                    // log error message
                    string message = string.Format(LogErrTooBigZeroCalibrationRange, Math.Abs(value), unitName, limit, unitName);
                    AppendLog(message);
                    AbortCalibration();
                }
            }
            return result;
        }

        /// <summary>
        /// After the zero is written, the new-data flags of the points that were averaged are
        /// cleared, and the value read back from the entry is logged in its display unit and shown
        /// on the form.
        /// </summary>
        private void OnWriteMeterZeroComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // measrement points new data flags
                Measurements.RemoveMeasurementPointsNewDataFlag(0, MeasurementPoint.Index - 1);
                // log output
                double value = e.Entry.Transmitter.ToUnit(e.Entry.Item, 0);
                string s = e.Entry.Item.GetUnitName();
                string message = string.Format(LogAverageMeterZeroDownloaded, value, s);
                AppendLog(message);
                UpdateZeroPhaseInfo(e.Entry.Transmitter, e.Entry.Item);
            }
            else
                AppendLog(LogErrNoReplyTxm);
        }

        #endregion

        #region State machine methods
        void StateMachineTimer_Tick(object sender, EventArgs e)
        {
            this.HandleStateMachineTimer();
        }

        /// <summary>
        /// Ends the auto calibration in every case: both state fields go to Idle, the point's
        /// handlers are detached, the emptying timers are stopped and released, so
        /// HandleEmptyingCatchContainer builds a new one next time, and the log file is saved.
        /// </summary>
        private void StopAutoCalibration()
        {
            Measurements.AutoCalState = AutoCalibrationStates.Idle;
            Measurements.AutoCalStateMachine = AutoCalibrationPhases.Idle;
            RemoveMeasurementPointEventHandlers(MeasurementPoint);
            if (EmptyingTimer != null)
            {
                EmptyingTimer.Stop();
                EmptyingTimer.Tick -= new EventHandler(EmptyingTimer_Tick);
                EmptyingTimer = null;
            }
            if (FinalEmptyingTimer != null)
            {
                FinalEmptyingTimer.Stop();
                FinalEmptyingTimer.Tick -= new EventHandler(EmptyingTimer_Tick);
                FinalEmptyingTimer = null;
            }
            if (StateMachineTimer != null)
                StateMachineTimer.Stop();
            HideProgressBar();
            ControlButtons();
            SaveLogFile();
        }

        /// <summary>
        /// Differs from StopAutoCalibration in that the states are reset and the handlers detached
        /// only when stopping the point reports AbortedByUser; the timers, progress bar and buttons
        /// are reset either way. The return value tells whether the point itself was stopped.
        /// </summary>
        private bool AbortCalibration()
        {
            bool result = false;
            // stop measuring, remove event handlers
            if ((MeasurementPoint != null) && (MeasurementPoint.Stop() == MeasurementStateEnum.AbortedByUser))
            {
                result = true;
                Measurements.AutoCalState = AutoCalibrationStates.Idle;
                Measurements.AutoCalStateMachine = AutoCalibrationPhases.Idle;
                RemoveMeasurementPointEventHandlers(MeasurementPoint);
            }
            if (EmptyingTimer != null)
            {
                EmptyingTimer.Stop();
                EmptyingTimer.Tick -= new EventHandler(EmptyingTimer_Tick);
                EmptyingTimer = null;
            }
            if (FinalEmptyingTimer != null)
            {
                FinalEmptyingTimer.Stop();
                FinalEmptyingTimer.Tick -= new EventHandler(EmptyingTimer_Tick);
                FinalEmptyingTimer = null;
            }
            if (StateMachineTimer != null)
                StateMachineTimer.Stop();
            HideProgressBar();
            ControlButtons();
            AppendAndSaveLog(GetText(HKeymeasStsAbortedByUser));
            return result;
        }

        #endregion State machine methods

        #region file handlings

        #region open calibration file
        /// <summary>
        /// Opens a calibration only if the file exists and Measurements.Load succeeds; the folder,
        /// the auto-save button and the recent list are then updated. The result is that of the
        /// sensor linearization, so a file that loads can still return false.
        /// </summary>
        public bool OpenCalibration(string fullFileName)
        {
            bool result = false;
            if (File.Exists(fullFileName))
            {
                Measurements.FileName = fullFileName;
                if (Measurements.Load(Measurements.FileName))
                {
                    Settings.AppFolderCalibration = Path.GetDirectoryName(Measurements.FileName);
                    this.FormLoad = true;
                    this.autoSaveRToggleButton.Pressed = (Measurements.AutoSave == true);
                    this.FormLoad = false;
                    this.RecentDocumentList.Update(Measurements.FileName, Measurements.CalInfo.Title.Trim(), Measurements.CalInfo.Note.Trim());
                    // try linearize sensor
                    result = HandleSensorLinarization(Measurements);
                }
            }
            return result;
        }

        /// <summary>
        /// Shows the open dialog after the current calibration may be closed, starting in the
        /// current file's folder or the saved calibration folder. Cancel clears the file name, and
        /// the grid and title are refreshed after either choice.
        /// </summary>
        public bool OpenCalibration()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            bool result = false;
            if (this.CanCloseCurrentCalibration() == false)
                return result;
            ofd.Filter = Localizer.GetText(HSecForm, HKeyfilterCalibrationFiles);
            ofd.Title = Localizer.GetText(HSecForm, HKeyopenCalibrationTitle);
            if (string.IsNullOrEmpty(Measurements.FileName))
                ofd.InitialDirectory = Settings.AppFolderCalibration;
            else
                ofd.InitialDirectory = Path.GetDirectoryName(Measurements.FileName);
            if (ofd.ShowDialog() == DialogResult.OK)
                result = OpenCalibration(ofd.FileName);
            else
            {
                Measurements.FileName = string.Empty;
                result = false;
            }
            ofd.Dispose();
            Show(Measurements, this.fgMeasurements.Grid, DataTable);
            this.Text = GetFormTitle();
            return result;
        }

        /// <summary>
        /// Loads a template like a calibration, then removes its measurement data and gives it an
        /// untitled name, so saving does not overwrite the template. It returns true whenever a
        /// file was picked, whatever the load returned.
        /// </summary>
        public bool OpenCalibrationTemplate()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            bool result = false;
            if (this.CanCloseCurrentCalibration() == false)
                return result;
            ofd.Filter = Localizer.GetText(HSecForm, HKeyfilterCalibrationTemplateFiles);
            ofd.Title = Localizer.GetText(HSecForm, HKeyopenCalibrationTemplateTitle);
            if (string.IsNullOrEmpty(Measurements.FileName))
                ofd.InitialDirectory = Settings.AppFolderCalibration;
            else
                ofd.InitialDirectory = Path.GetDirectoryName(Measurements.FileName);
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                result = OpenCalibration(ofd.FileName);

                Measurements.ClearMeasurementPointData();
                Measurements.FileName = GetUntitledFileName();
                result = true;
            }
            else
            {
                Measurements.FileName = string.Empty;
                result = false;
            }
            return result;
        }

        #endregion Open Calibration

        #region Save
        /// <summary>
        /// Asks for a file name, starting from the current one, and saves; only a successful save
        /// updates the calibration folder and the recent list. An exception is shown with the form
        /// title, without its "{0} - " prefix, and gives false. The title is refreshed afterwards
        /// in every case.
        /// </summary>
        public bool SaveAs()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            bool result = false;

            try
            {

                dlg.Filter = Localizer.GetText(HSecForm, HKeyfilterCalibrationFiles);
                dlg.Title = Localizer.GetText(HSecForm, HKeysaveCalibrationTitle);
                if (string.IsNullOrEmpty(Measurements.FileName) == false)
                {
                    dlg.FileName = Path.GetFileName(Measurements.FileName);
                    dlg.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(Measurements.FileName));
                }
                else
                    dlg.InitialDirectory = Settings.AppFolderCalibration;



                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Measurements.FileName = dlg.FileName;
                    // save
                    if (Measurements.Save(Measurements.FileName))
                    {
                        Settings.AppFolderCalibration = Path.GetDirectoryName(Measurements.FileName);
                        RecentDocumentList.Update(Measurements.FileName, Measurements.CalInfo.Title.Trim(), Measurements.CalInfo.Note.Trim());
                        result = true;
                    }
                }
                else
                    result = false;
            }
            catch (Exception ex)
            {
                string caption = GetText(HKeyFormTitle).Replace("{0} - ", "");
                System.Windows.Forms.MessageBox.Show(ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                result = false;
            }
            dlg.Dispose();
            this.Text = GetFormTitle();
            return result;
        }

        /// <summary>
        /// Saves under the current file name and falls back to SaveAs when there is none, so an
        /// untitled calibration always asks for a name. Errors are shown in a message box and
        /// return false.
        /// </summary>
        public bool Save()
        {
            bool result = false;
            try
            {
                if (!string.IsNullOrEmpty(Measurements.FileName))
                {
                    if (Measurements.Save(Measurements.FileName))
                    {
                        Settings.AppFolderCalibration = Path.GetDirectoryName(Measurements.FileName);
                        RecentDocumentList.Update(Measurements.FileName, Measurements.CalInfo.Title.Trim(), Measurements.CalInfo.Note.Trim());
                        result = true;
                    }
                }
                else
                    result = SaveAs();
            }
            catch (Exception ex)
            {
                string caption = GetText(HKeyFormTitle).Replace("{0} - ", "");
                System.Windows.Forms.MessageBox.Show(ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                result = false;
            }
            this.Text = GetFormTitle();
            return result;
        }

        #endregion Save

        #endregion file handlings

    }
}
