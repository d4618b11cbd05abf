/*
 * Runs automatic calibration as a state machine driven by a timer, stepping through the points of
 * the calibration plan. Start checks the plan, transmitter and scale, applies the recalibration
 * choice, selects the first point and starts a one-second timer whose ticks call
 * HandleStateMachineTimer. A Start phase moves to its busy phase and launches asynchronous
 * transmitter or scale work. That work's completion callback sets the matching Finished phase,
 * which the next tick turns into the following Start phase. After the last point the catch
 * container is emptied once more, then HandleFinishAutoCalibration returns everything to Idle.
 */
using System;

namespace BrivaNo
{
	public partial class WSD9FormAutoCalibrator : TelsaVan.ChildRibbonForm
	{
		/// <summary>
		/// Raises the display precision of the measurement grid column under the cursor by one
		/// step. Clicks on fixed header rows are ignored.
		/// </summary>
		private void IncrementDecimals()
		{
			if (fgMeasurements.Grid.Row >= fgMeasurements.Grid.Rows.Fixed)
				{
					// Converts the grid column to a position counted from the first data column.
					// When Groups is set, the grid shows one extra leading column, so the position
					// is shifted back by one. For example, with one fixed column, cursor column 6
					// and Groups set, the result is 6 - 1 - 1 = 4, which selects MeterZero.
					int colType = fgMeasurements.Grid.Col - fgMeasurements.Grid.Cols.Fixed;
					if (!String.IsNullOrEmpty(fgMeasurements.Groups))
					{
						colType--;
					}
					// Positions not listed here fall through without any change.
					switch (colType)
					{
						case 4:
							{
								// Cases 4 to 10 pass the transmitter item whose decimals define
								// the column's resolution, the column and the step direction to
								// ChangeDecimals. They then redraw the points so the new format
								// shows at once.
								ChangeDecimals(ITMID_DTZERO,WSD9FormAutoCalibrator.ColIDMeasurements.MeterZero,WSD9FormAutoCalibrator.ResolutionEnum.Incerement);
                                RefreshMeasurementPoints();
                                break;
							}
						case 5:
							{
								ChangeDecimals(ITMID_FLOWFACTOR,WSD9FormAutoCalibrator.ColIDMeasurements.FlowFactor,WSD9FormAutoCalibrator.ResolutionEnum.Incerement);
                                RefreshMeasurementPoints();
                                break;
							}
						case 6:
							{
								ChangeDecimals(ITMID_BATCH_SETPOINT,WSD9FormAutoCalibrator.ColIDMeasurements.SetPoint,WSD9FormAutoCalibrator.ResolutionEnum.Incerement);
                                RefreshMeasurementPoints();
                                break;
							}
						case 7:
							{
								ChangeDecimals(ITMID_FLOWRATE,WSD9FormAutoCalibrator.ColIDMeasurements.FlowRate,WSD9FormAutoCalibrator.ResolutionEnum.Incerement);
                                RefreshMeasurementPoints();
                                break;
							}
						case 8:
							{
								ChangeDecimals(ITMID_FLOWRATE_PERCENTAGE,WSD9FormAutoCalibrator.ColIDMeasurements.FlowRatePercentage,WSD9FormAutoCalibrator.ResolutionEnum.Incerement);
                                RefreshMeasurementPoints();
                                break;
							}
						case 9:
							{
								// Value and ReferenceValue are both tied to ITMID_BATCH_COUNTER,
								// so they share the batch counter's resolution.
								ChangeDecimals(ITMID_BATCH_COUNTER,WSD9FormAutoCalibrator.ColIDMeasurements.Value,WSD9FormAutoCalibrator.ResolutionEnum.Incerement);
                                RefreshMeasurementPoints();
                                break;
							}
						case 10:
							{
								ChangeDecimals(ITMID_BATCH_COUNTER,WSD9FormAutoCalibrator.ColIDMeasurements.ReferenceValue,WSD9FormAutoCalibrator.ResolutionEnum.Incerement);
                                RefreshMeasurementPoints();
                                break;
							}
						case 11:
							{
								// Error and duration decimals are kept on Measurements rather than
								// on a transmitter item. They are capped at 8, so a click at 8
								// only reapplies the same format.
								C1.Win.C1FlexGrid.Column erCol = fgMeasurements.Grid.Cols[ColIDMeasurements.ErrorValue.ToString()];
								if (Measurements.ErrorDecimals < 8)
								{
									Measurements.ErrorDecimals += 1;
								}
								erCol.Format = GetDecimalsFormat(Measurements.ErrorDecimals);
                                RefreshMeasurementPoints();
                                break;
							}
						case 16:
							{
								C1.Win.C1FlexGrid.Column erCol = fgMeasurements.Grid.Cols[ColIDMeasurements.Duration.ToString()];
								if (Measurements.DurationDecimals < 8)
								{
									Measurements.DurationDecimals += 1;
								}
								erCol.Format = GetDecimalsFormat(Measurements.DurationDecimals);
                                RefreshMeasurementPoints();
                                break;
							}
					}
				}
		}

		/// <summary>
		/// Prepares the first point and starts the state machine. It returns false, and starts no
		/// timer, as soon as any check fails or the user aborts. The checks run in a fixed order:
		/// plan, transmitter and PW4, scale, sensor linearization, recalibration dialog, then the
		/// grid row.
		/// </summary>
		bool Start()
		{
			bool result = false;

			string msg = string.Empty;

			// A new log is opened before any check, so even the reason for an early abort is
			// saved.
			CreateNewLog();

			if ((object) Measurements == null || Measurements.Count == 0)
			{
				msg = GetText(HKeyerrEmptyCalibrationPlan);
				ShowErrorDialog(msg);
				AppendAndSaveLog(msg);
				return result;
			}

			// Index is reset before the recalibration dialog so a fresh run begins at point 0
			// unless the dialog sets FromIndex.
			Measurements.Index = 0;
			if (IsTransmitterConnected(Transmitter)) // transmitter connected
			{
				if (!CheckPw4Set())
				{
					AppendAndSaveLog(LogErrPW4NotSet);
					return result;
				}
			}
			else
			{
				AppendAndSaveLog(LogNoTransmitterConnected);
				return result;
			}

			// The scale comes from the plan's own scale list and is cached in CurrentScale, which
			// every later phase handler and callback reads.
			CurrentScale = Measurements.Scales.CurrentScale;
			if (!CheckScale())
			{
				msg = GetText(HKeyerrScaleNotFound);
				ShowMessageDialog(msg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				AppendAndSaveLog(msg);
				return result;
			}

			if (IsSensorLinearizationEnabledInTransmitter(Transmitter))
			{
				if (C1.Win.C1Win7Pack.C1TaskDialog.IsPlatformSupported)
				{
					// When the task dialog is available, HandleSensorLinearizationInTransmitter
					// decides. A false result aborts the start.
					if (!HandleSensorLinearizationInTransmitter(Transmitter))
					{
						return result;
					}
				}
				else
				{
					// On platforms without the task dialog, the answer is shown but every choice
					// lets the start continue.
					switch (ShowMessageDialog("Sensor Linearization is enabled in this transmitter. Is this okay?",
						System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Warning))
					{
						case System.Windows.Forms.DialogResult.Cancel:
							break;
						case System.Windows.Forms.DialogResult.Yes:
							break;
					}
				}
			}

			// A plan that already holds results asks whether to redo all points or only a range.
			// Cancelling the dialog or choosing Cancel records Cancel in AutoCalMode and aborts.
			if (Measurements.ContainsData)
			{
				WSD9FormRecalibration frmRecal = new WSD9FormRecalibration(Measurements, Localizer, Settings);
				if (frmRecal.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel)
				{
					AppendAndSaveLog(HKeyerrAbortedByUser);
					Measurements.AutoCalMode = RecalibrationChoices.Cancel;
					return result;
				}
				switch (frmRecal.RecalibrationResult)
				{
					case RecalibrationChoices.Cancel:
						AppendAndSaveLog(HKeyerrAbortedByUser);
						Measurements.AutoCalMode = frmRecal.RecalibrationResult;
						return result;
					case RecalibrationChoices.FullRecalibration:
						Measurements.AutoCalMode = frmRecal.RecalibrationResult;
						Measurements.FromIndex = frmRecal.FromPoint;
						Measurements.ToIndex = frmRecal.ToPoint;
						Measurements.Index = Measurements.FromIndex;
						// Full recalibration clears all stored point data but still starts at the
						// chosen FromIndex. HandleGetNextMeasurementPoint then runs this mode up
						// to the last point.
						Measurements.ClearMeasurementPointData();
						RefreshAllMeasurementPoints();
						break;
					case RecalibrationChoices.RecalibrationBetweenPoints:
						Measurements.AutoCalMode = frmRecal.RecalibrationResult;
						Measurements.FromIndex = frmRecal.FromPoint;
						Measurements.ToIndex = frmRecal.ToPoint;
						Measurements.Index = Measurements.FromIndex;
						// Only points FromIndex through ToIndex are cleared. ToIndex later bounds
						// the run in HandleGetNextMeasurementPoint.
						Measurements.ClearMeasurementPointData(Measurements.FromIndex, Measurements.ToIndex);
						RefreshAllMeasurementPoints();
						break;
					default:
						break;
				}
			}

			// Rows below the fixed header map one-to-one to plan indices. With one fixed row,
			// index 2 selects grid row 3.
			fgMeasurements.Grid.Row = (fgMeasurements.Grid.Rows.Fixed + Measurements.Index);
			MeasurementPointRow = GetMeasurementPointRow(fgMeasurements.Grid.Row);
			MeasurementPoint = Measurements.Current;
			if ((object)MeasurementPoint == null || MeasurementPointRow == null)
			{
				return result;
			}

			// clear calibration data for this point
			MeasurementPoint.Samples.Clear();

			// Executing plus StartCheckingBatchSize is the entry state that the first timer tick
			// acts on.
			Measurements.AutoCalStateMachine = AutoCalibrationPhases.StartCheckingBatchSize;
			Measurements.AutoCalState = AutoCalibrationStates.Executing;
			// FirstBatchPoint is set here for the first point only.
			FirstBatchPoint = true;

			// The timer is created once and reused across runs, so the Tick handler is attached
			// only once and a tick never fires twice.
			if (StateMachineTimer == null)
			{
				StateMachineTimer = new System.Windows.Forms.Timer();
				StateMachineTimer.Tick += StateMachineTimer_Tick;
			}
			StateMachineTimer.Interval = 1000;
			StateMachineTimer.Start();
			// The current point's previous result is invalidated and its graph points cleared
			// before measuring. Changed marks it for redraw.
			MeasurementPoint.ValueValid = false;
			MeasurementPoint.Value = 0.0;
			if (GraphForm != null)
				GraphForm.ClearDataPoints(MeasurementPoint.Items);
			MeasurementPoint.Changed = true;

			// Each point gets two retries. One counter covers re-emptying after an unstable tare
			// reading, the other covers re-reading an unstable measured mass. Both are re-armed
			// for every following point.
			RepeatEmptyingCount = 2;
			RepeatStableMassCount = 2;

			ControlButtons();
			ControlStatusLabels(false);

			result = true;
			return result;
		}

		/// <summary>
		/// Asks whether to restart from the given point. The point is shown as its 1-based number
		/// with two digits plus its name, so index 0 shows as "01". Only Yes returns true.
		/// </summary>
		bool ContinueFromThisCalibrationPoint(IWSD9Measurement notCalibratedPoint)
		{
			bool result = false;
			string pointName = string.Format("{0:D2}, {1}", (notCalibratedPoint.Index + 1),
				GetMeasurementName(notCalibratedPoint));
			string msg = string.Format(GetText(HKeyerrRestartFromFirstNotCalibratedPoint), pointName);
			System.Windows.Forms.DialogResult dlgResult = ShowMessageDialog(msg, System.Windows.Forms.MessageBoxButtons.YesNo,
				System.Windows.Forms.MessageBoxIcon.Warning);
			switch (dlgResult)
			{
				case System.Windows.Forms.DialogResult.Yes:
					result = true;
					break;
				case System.Windows.Forms.DialogResult.No:
					result = false;
					break;
			}
			return result;
		}
		/// <summary>
		/// Asks whether a plan that already holds data should be continued. Yes returns true. No
		/// and Cancel both return false, so a caller cannot tell them apart.
		/// </summary>
		public bool ContinueCalibration(WSD9Measurements measurements)
		{
			string msg = string.Empty;
			bool result = false;

			msg = GetText(HKeyerrCalibrationPlanContainsData);
			System.Windows.Forms.DialogResult dlgResult = ShowMessageDialog(msg,
				System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Warning);

			switch (dlgResult)
			{
				case System.Windows.Forms.DialogResult.Yes:
					result = true;
					break;
				case System.Windows.Forms.DialogResult.No:
					result = false;
					break;
				case System.Windows.Forms.DialogResult.Cancel:
					result = false;
					break;
			}
			return result;
		}

		/// <summary>
		/// Called on each timer tick, it advances the state machine by at most one step. A Start
		/// phase switches to its busy phase before the work is launched, so the ticks that arrive
		/// while that work is pending find a busy phase and do nothing. Finished phases only move
		/// on to the next Start phase, so each transition takes at least one tick.
		/// </summary>
		void HandleStateMachineTimer()
		{
			switch (Measurements.AutoCalStateMachine)
			{
				case AutoCalibrationPhases.StartCheckingBatchSize:
					Measurements.AutoCalStateMachine = AutoCalibrationPhases.CheckingBatchSize;
					HandleCheckingBatchSize(MeasurementPoint, CurrentScale);
					break;
				case AutoCalibrationPhases.CheckingBatchSizeFinished:
					Measurements.AutoCalStateMachine = AutoCalibrationPhases.StartEmptyingCatchContainer;
					break;
				case AutoCalibrationPhases.StartEmptyingCatchContainer:
					Measurements.AutoCalStateMachine = AutoCalibrationPhases.EmptyingCatchContainer;
					HandleEmptyingCatchContainer(Transmitter, CurrentScale);
					break;
				case AutoCalibrationPhases.EmptyingCatchContainerFinished:
					Measurements.AutoCalStateMachine = AutoCalibrationPhases.StartReadingTareMass;
					break;
				case AutoCalibrationPhases.StartReadingTareMass:
					Measurements.AutoCalStateMachine = AutoCalibrationPhases.ReadingTareMass;
					HandleStartReadingTareMass(CurrentScale);
					break;
				case AutoCalibrationPhases.ReadingTareMassFinished:
					Measurements.AutoCalStateMachine = AutoCalibrationPhases.StartSendingTareCommand;
					break;
				case AutoCalibrationPhases.StartSendingTareCommand:
					Measurements.AutoCalStateMachine = AutoCalibrationPhases.SendingTareCommand;
					HandleStartSendingTareCommand(CurrentScale);
					break;
				case AutoCalibrationPhases.SendingTareCommandFinished:
					Measurements.AutoCalStateMachine = AutoCalibrationPhases.StartMeasurement;
					break;
				case AutoCalibrationPhases.StartMeasurement:
					Measurements.AutoCalStateMachine = AutoCalibrationPhases.Measuring;
					HandleStartMeasurement(MeasurementPoint);
					break;
				// From MeasuringFinished to GetNextMeasurementPoint, and in AutoCalFinished, the
				// phase is left for the called handler to change. Until it does, the handler runs
				// again on every tick.
				case AutoCalibrationPhases.MeasuringFinished:
					HandleMeasuringFinished(MeasurementPoint);
					break;
				case AutoCalibrationPhases.StartReadingStableMass:
					Measurements.AutoCalStateMachine = AutoCalibrationPhases.ReadingStableMass;
					HandleStartReadingStableMass(CurrentScale);
					break;
				case AutoCalibrationPhases.ReadingStableMassFinished:
					Measurements.AutoCalStateMachine = AutoCalibrationPhases.Calculating;
					break;
				case AutoCalibrationPhases.Calculating:
					HandleCalculating(MeasurementPoint);
					break;
				case AutoCalibrationPhases.Updating:
					HandleUpdating(MeasurementPoint);
					break;
				case AutoCalibrationPhases.GetNextMeasurementPoint:
					HandleGetNextMeasurementPoint(Measurements, MeasurementPoint);
					break;
				case AutoCalibrationPhases.StartFinalEmptyingCatchContainer:
					Measurements.AutoCalStateMachine = AutoCalibrationPhases.FinalEmptyingCatchContainer;
					HandleFinalEmptyingCatchContainer(Transmitter, CurrentScale);
					break;
				case AutoCalibrationPhases.FinalEmptingCatchContainerFinished:
					Measurements.AutoCalStateMachine = AutoCalibrationPhases.AutoCalFinished;
					break;
				case AutoCalibrationPhases.AutoCalFinished:
					HandleFinishAutoCalibration();
					break;
				// Idle and the busy phases wait for a completion callback to move the phase
				// forward.
				case AutoCalibrationPhases.Idle:
					break;
				case AutoCalibrationPhases.CheckingBatchSize:
					break;
				case AutoCalibrationPhases.EmptyingCatchContainer:
					break;
				case AutoCalibrationPhases.ReadingTareMass:
					break;
				case AutoCalibrationPhases.SendingTareCommand:
					break;
				case AutoCalibrationPhases.Measuring:
					break;
				case AutoCalibrationPhases.ReadingStableMass:
					break;
				case AutoCalibrationPhases.FinalEmptyingCatchContainer:
					break;
				default:
					// Any phase not handled above stops the calibration and logs the unknown
					// phase.
					StopAutoCalibration();
					AppendAndSaveLog(LogErrAutoCalibrationPhase);
					break;
			}
		}


		/// <summary>
		/// Starts the final emptying of the catch container after the last point. The work is a
		/// chain: read the digital outputs, write the emptying level, time the emptying with its
		/// own timer, write the opposite level back. Only the last write sets
		/// FinalEmptingCatchContainerFinished.
		/// </summary>
		bool HandleFinalEmptyingCatchContainer(TelsaVan.IWSD9Transmitter transmitter, Functions.Calibrator.Scales.IWSD9Scale scale)
		{
			bool result = false;
			if ((object)transmitter == null || (object)scale == null)
			{
				AppendAndSaveLog(LogScaleOrTransmitterNull);
				return result;
			}
			if (Measurements.AutoCalState != AutoCalibrationStates.Executing)
			{
				AppendAndSaveLog(LogAutoCalNotExecutingState);
				return result;
			}
			// With the scale disabled or automated emptying switched off, the phase jumps straight
			// to its Finished value, so the run still ends even though false is returned.
			if (!CurrentScale.Enabled)
			{
				AppendAndSaveLog(LogScaleDisabled);
				Measurements.AutoCalStateMachine = AutoCalibrationPhases.FinalEmptingCatchContainerFinished;
				return result;
			}

			if (!CurrentScale.EnableAutomatedEmptying)
			{
				AppendAndSaveLog(LogAutoCalDisabled);
				Measurements.AutoCalStateMachine = AutoCalibrationPhases.FinalEmptingCatchContainerFinished;
				return result;
			}

			if (FinalEmptyingTimer == null)
			{
				FinalEmptyingTimer = new System.Windows.Forms.Timer();
				FinalEmptyingTimer.Tick += FinalEmptyingTimer_Tick;
			}

			// The reused timer is stopped first so a tick left over from an earlier run cannot end
			// this emptying early.
			FinalEmptyingTimer.Stop();
			FinalEmptyingTimer.Interval = 1000;
			// start emptying
			EmptyingTickCounter = 0;
			{
				// get DigitalIO8Out
				TelsaVan.WSD9Item emptyingItem = transmitter.Items.GetItem(ITMID_DIGITALOUTPUTS);
				// The read is asynchronous. The returned value only tells whether the request was
				// issued, and the output write happens in the completion callback.
				result = transmitter.ReadTxm(emptyingItem,onReadFinalEmptyingDigitalOutputsComplete, false);
				AppendNewLine();
				AppendLog(LogEmptyingCatchContainer);
				AppendLog(LogReadTxmDigitalOut);
			}
			return result;
		}
		/// <summary>
		/// After a successful read of the digital outputs, builds the new output value from the
		/// value just read, the scale's emptying output and its emptying level, then writes it. A
		/// failed read is only logged, so the phase stays at FinalEmptyingCatchContainer.
		/// </summary>
		private void onReadFinalEmptyingDigitalOutputsComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
		{
			string logMsg = string.Empty;
			if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
			{
				if (CurrentScale != null)
				{
					TelsaVan.WSD9Item emptyingItem = e.Entry.Item;
					int io = TelsaVan.WSD9Utility.lsCInt(emptyingItem.BaseValue.ToString());
					logMsg = string.Format(LogReadDigitalOutputs, io);
					AppendLog(logMsg);
					emptyingItem.BaseValue = ModifyDigitalOuput(io, CurrentScale.EmptyingDigitalOut, CurrentScale.EmptyingLevel);
					e.Entry.Transmitter.WriteTxm(emptyingItem, onWriteFinalEmptyingDigitalOutputsComplete, false);
					// The value logged here is the one requested for writing, taken from the item
					// after BaseValue was changed.
					io = TelsaVan.WSD9Utility.lsCInt(emptyingItem.BaseValue.ToString());
					logMsg = string.Format(LogWriteDigitalOutputs, io);
					AppendLog(logMsg);
				}
			}
			else
			{
				AppendLog(LogErrNoReplyTxm);
			}
		}
		/// <summary>
		/// Emptying time is counted from the confirmed write, not from the request. A failed write
		/// leaves the timer stopped and the phase unchanged.
		/// </summary>
		private void onWriteFinalEmptyingDigitalOutputsComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
		{
			string logMsg = string.Empty;
			if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
			{
				FinalEmptyingTimer.Start();
				FinalEmptyingStartedAt = DateTime.Now;
				ShowProgressBar(GetText(HKeymsgEmptyingCatchContainer));
				AppendLog(LogEmptyingStarted);
			}
			else
			{
				AppendLog(LogErrNoReplyTxm);
			}
			return;
		}
		/// <summary>
		/// Once EmptyingTime seconds have passed since the write was confirmed, ends the emptying
		/// by driving the output to the opposite level. Until then it advances the progress bar.
		/// </summary>
		private void FinalEmptyingTimer_Tick(object sender, EventArgs e)
		{
			DateTime nowTime = DateTime.Now;
			TimeSpan elapsedTime = nowTime.Subtract(FinalEmptyingStartedAt);
			if (elapsedTime.TotalSeconds >= CurrentScale.EmptyingTime)
			{
				FinalEmptyingTimer.Stop();
				HideProgressBar();
				AppendLog("Emptying catch container complete.");
				// stop emptying
				TelsaVan.WSD9Item emptyingItem = Transmitter.Items.GetItem(ITMID_DIGITALOUTPUTS);
				int io = TelsaVan.WSD9Utility.lsCInt(emptyingItem.BaseValue.ToString());
				// The release level is the inverse of the emptying level: level 1 is released with
				// 0, and any other level with 1.
				if (CurrentScale.EmptyingLevel == 1)
				{
					emptyingItem.BaseValue = ModifyDigitalOuput(io, CurrentScale.EmptyingDigitalOut, 0);
				}
				else
				{
					emptyingItem.BaseValue = ModifyDigitalOuput(io, CurrentScale.EmptyingDigitalOut, 1);
				}
				Transmitter.WriteTxm(emptyingItem, onWriteFinalDigitalOutputBackComplete, false);
				io = TelsaVan.WSD9Utility.lsCInt(emptyingItem.BaseValue.ToString());
				string logMsg = string.Format(LogWriteDigitalOutputs, io);
				AppendLog(logMsg);
			}
			else
			{
				int value = 0;
				if (CurrentScale.EmptyingTime > 0)
				{
					// Progress is the share of ticks against the emptying time. For example, with
					// ProgressBarMaximum 100 and EmptyingTime 10, tick counter 5 shows 50. The
					// counter is incremented afterwards, so the first tick shows 0. A zero
					// emptying time keeps the bar at 0.
					value = (int) Math.Round(EmptyingTickCounter * ProgressBarMaximum / CurrentScale.EmptyingTime, 0);
				}
				EmptyingTickCounter ++;
				UpdateProgressBar(value);
			}
		}
		/// <summary>
		/// Only a confirmed write-back lets the state machine move on to AutoCalFinished. A failed
		/// write-back is only logged.
		/// </summary>
		private void onWriteFinalDigitalOutputBackComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
		{
			if (e.Result == TelsaVan.WSD9ComHistoryEntry.ComErrorEnum.Ok)
			{
				AppendLog("Emptying catch container complete.");
				Measurements.AutoCalStateMachine = AutoCalibrationPhases.FinalEmptingCatchContainerFinished;
			}
			else
			{
				AppendLog(LogErrNoReplyTxm);
			}
			return;
		}


		/// <summary>
		/// Ends a run. It resets both state values to Idle and stops the state machine timer so no
		/// further ticks act, then draws the error graph and logs the zero phase shift.
		/// </summary>
		void HandleFinishAutoCalibration()
		{
			Measurements.AutoCalState = AutoCalibrationStates.Idle;
			Measurements.AutoCalStateMachine = AutoCalibrationPhases.Idle;
			StateMachineTimer.Stop();
			ControlButtons();
			CreateErrorGraph(true);
			HideProgressBar();
			AppendNewLine();
			AppendLog(CalculateZeroPhaseShift());
			AppendNewLine();
			AppendAndSaveLog(LogAutoCalibrationFinished);
		}

		/// <summary>
		/// Asks the plan for the zero phase shift, where NaN means none could be determined. It
		/// returns the log text and updates the visible status label with the value or "---".
		/// </summary>
		public string CalculateZeroPhaseShift()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			double tZeroShift = Measurements.CalculateZeroPhaseShift();
			if (!double.IsNaN(tZeroShift))
			{
				// The shift is placed on a clone of the zero item so the transmitter can format it
				// with that item's value and unit.
				TelsaVan.WSD9Item shiftItem = Transmitter.Items.GetItem(ITMID_DTZERO).Clone();
				shiftItem.BaseValue = tZeroShift;
				string tauShiftValue = Transmitter.GetItemValue(shiftItem, 0, TelsaVan.WSD9Utility.ItemDisplayMode.ValueAndUnit);
				sb.AppendFormat(LogZeroPhaseShift, tauShiftValue);
				ZeroShiftRLabel.Text = string.Format(GetText(HKeyZeroPhaseRLabel), tauShiftValue);
			}
			else
			{
				sb.Append(LogNoZeroPhaseShift);
				ZeroShiftRLabel.Text = string.Format(GetText(HKeyZeroPhaseRLabel), "---");
			}
			ZeroShiftRLabel.ToolTip = GetText(HKeyZeroShiftRLabelTTip);
			ZeroShiftRLabel.Visible = true;
			return sb.ToString();
		}

		/// <summary>
		/// Starts a stability-checked mass reading of the filled catch container. Progress updates
		/// arrive through OnGetMassUpdate, and the final result arrives in
		/// CurrentScale_OnStableMeasuredMassReadComplete.
		/// </summary>
		bool HandleStartReadingStableMass(Functions.Calibrator.Scales.IWSD9Scale currentScale)
		{
			bool result = false;
			if (CurrentScale == null)
				return result;

			AppendLog(LogReadingStableTareMass);
			ShowProgressBar(string.Format(GetText(HKeymsgReadingScaleProgress), 0));

			// event handler for reading data from scale
			CurrentScale.OnGetMassUpdate += CurrentScale_OnGetStableMeasuredMassUpdate;

			// read mass from scale
			result = CurrentScale.GetMass(CurrentScale_OnStableMeasuredMassReadComplete);
			return result;
		}

		/// <summary>
		/// Both handlers are removed first, so the next reading, including a retry, starts with
		/// exactly one subscription of each.
		/// </summary>
		void CurrentScale_OnStableMeasuredMassReadComplete(object sender, ScaleGetMassEventAgs e)
		{
			if (this.IsDisposed)
				return;
			string logMsg = string.Empty;
			CurrentScale.OnGetMassUpdate -= CurrentScale_OnGetStableMeasuredMassUpdate;
			CurrentScale.OnGetMassComplete -= CurrentScale_OnStableMeasuredMassReadComplete;
			switch (e.State)
			{
				case ScaleComStateEnum.Ok:
					// Idle and Executing results change nothing, which leaves the phase at
					// ReadingStableMass.
					switch (e.StabiltyResults.State)
					{
						case ScaleStabilityStateEnum.Idle:
							break;
						case ScaleStabilityStateEnum.Executing:
							break;
						case ScaleStabilityStateEnum.Ok:
							// A stable value is kept in StableMassOnScale for the Calculating
							// phase and releases the state machine with ReadingStableMassFinished.
							StableMassOnScale = e.StabiltyResults.Value;
							logMsg = string.Format(LogMeasuredMassStable, GetMassInBatchCounterUnit(StableMassOnScale));
							AppendLog(logMsg);
							UpdateMeasuredMassInfo(StableMassOnScale);
							Measurements.AutoCalStateMachine = AutoCalibrationPhases.ReadingStableMassFinished;
							break;
						case ScaleStabilityStateEnum.OkButNotStable:
							// An unstable result triggers another reading, up to
							// RepeatStableMassCount more times. With the count set to 2, at most
							// three readings are made before the calibration stops.
							if (RepeatStableMassCount > 0)
							{
								RepeatStableMassCount--;
								AppendLog(LogRestartReadingMass);
								Measurements.AutoCalStateMachine = AutoCalibrationPhases.StartReadingStableMass;
							}
							else
							{
								StopAutoCalibration();
								AppendLog(LogLogAutoCalibrationFinishedErrorMassReading);
							}
							break;
					}
					break;
				default:
					// A communication failure is only logged, and the phase stays at
					// ReadingStableMass.
					AppendLog(LogErrNoReplyScale);
					break;
			}
		}

		void CurrentScale_OnGetStableMeasuredMassUpdate(object sender, ScaleGetMassEventAgs e)
		{
			if (this.IsDisposed)
				return;
			// Progress is the number of samples collected against RepeatMax. For example, with
			// ProgressBarMaximum 100 and RepeatMax 10, 3 samples give position 30. The integer
			// product is computed before the division.
			string motorMsg = string.Format(GetText(HKeymsgReadingScaleProgress), (double) e.StabiltyResults.Statistics.StatisticsY.Samples.Count / CurrentScale.RepeatMax);
			int position = e.StabiltyResults.Statistics.StatisticsY.Samples.Count * ProgressBarMaximum / CurrentScale.RepeatMax;
			UpdateProgressBar(position, motorMsg);
			string logMsg = string.Format(LogReadMeasuredMass, GetMassInBatchCounterUnit(CurrentScale.Mass));
			AppendLog(logMsg);
			UpdateMeasuredMassInfo(CurrentScale.Mass);
		}

		/// <summary>
		/// Tares the scale, then reads it back to confirm. Only a successful read-back moves the
		/// phase to SendingTareCommandFinished.
		/// </summary>
		void HandleStartSendingTareCommand(Functions.Calibrator.Scales.IWSD9Scale currentScale)
		{
			ShowProgressBar(GetText(HKeymsgTaringScale));

			// The read command is sent from the tare callback, so it always follows the tare.
			CurrentScale.SendCommand(ScaleCommandsEnum.TareCommand, OnSendTareCommandComplete);
			AppendLog(LogSendTareScaleCommand);
		}

		void OnSendTareCommandComplete(object sender, ScaleAsyncCommEventAgs e)
		{
			if (this.IsDisposed)
				return;
			AppendLog(LogScaleTared);

			// check if tare mass is in scale

			CurrentScale.SendCommand(ScaleCommandsEnum.ReadCommand, OnVerifyMassCommandComplete);
			string logMsg = string.Format(LogVerifyTaredMass);
			AppendLog(logMsg);
		}

		/// <summary>
		/// A failed read-back is not logged and leaves the phase at SendingTareCommand.
		/// </summary>
		void OnVerifyMassCommandComplete(object sender, ScaleAsyncCommEventAgs e)
		{
			if (this.IsDisposed)
				return;
			if (e.State == ScaleComStateEnum.Ok)
			{
				string logMsg = string.Format(LogTaredScale, GetMassInBatchCounterUnit(CurrentScale.Mass));
				AppendLog(logMsg);
				Measurements.AutoCalStateMachine = AutoCalibrationPhases.SendingTareCommandFinished;
			}
		}

		/// <summary>
		/// Starts a stability-checked reading of the empty catch container. The result decides
		/// between moving on to taring and emptying again.
		/// </summary>
		bool HandleStartReadingTareMass(Functions.Calibrator.Scales.IWSD9Scale currentScale)
		{
			bool result = false;
			if (CurrentScale == null)
				return result;

			AppendLog(LogReadingStableTareMass);
			ShowProgressBar(string.Format(GetText(HKeymsgReadingScaleProgress), 0));

			// event handler for reading data from scale
			CurrentScale.OnGetMassUpdate += CurrentScale_OnGetStableTareMassUpdate;

			// read mass from scale
			result = CurrentScale.GetMass(CurrentScale_OnStableTareMassReadComplete);

			return result;
		}

		void CurrentScale_OnStableTareMassReadComplete(object sender, ScaleGetMassEventAgs e)
		{
			if (this.IsDisposed)
				return;
			// Both handlers are removed before the result is evaluated, so a re-run of emptying
			// and tare reading subscribes afresh.
			CurrentScale.OnGetMassUpdate -= CurrentScale_OnGetStableTareMassUpdate;
			CurrentScale.OnGetMassComplete -= CurrentScale_OnStableTareMassReadComplete;
			string logMsg = string.Empty;
			switch (e.State)
			{
				case ScaleComStateEnum.Ok:
					switch (e.StabiltyResults.State)
					{
						case ScaleStabilityStateEnum.Idle:
							break;
						case ScaleStabilityStateEnum.Executing:
							break;
						case ScaleStabilityStateEnum.Ok:
							// On a stable reading the stored TareMass is set to 0.0 and shown,
							// while the log records the stable value that was measured.
							CurrentScale.TareMass = 0.0;
							logMsg = string.Format(LogTareMasStable, GetMassInBatchCounterUnit(e.StabiltyResults.Value));
							UpdateTareMassInfo(CurrentScale.TareMass);
							AppendLog(logMsg);
							Measurements.AutoCalStateMachine = AutoCalibrationPhases.ReadingTareMassFinished;
							break;
						case ScaleStabilityStateEnum.OkButNotStable:
							// An unstable empty-container reading sends the machine back to
							// StartEmptyingCatchContainer, at most RepeatEmptyingCount more times.
							// After that the calibration stops.
							if (RepeatEmptyingCount > 0)
							{
								RepeatEmptyingCount--;
								AppendLog(LogRestartEmptying);
								Measurements.AutoCalStateMachine = AutoCalibrationPhases.StartEmptyingCatchContainer;
							}
							else
							{
								StopAutoCalibration();
								AppendLog(LogAutoCalibrationFinishedErrorEmptying);
							}
							break;
					}
					break;
				default:
					AppendLog(LogErrNoReplyScale);
					break;
			}
		}

		/// <summary>
		/// Same progress formula as the measured-mass update. Here the live mass is shown in the
		/// tare field.
		/// </summary>
		void CurrentScale_OnGetStableTareMassUpdate(object sender, ScaleGetMassEventAgs e)
		{
			if (this.IsDisposed)
				return;
			string motorMsg = string.Format(GetText(HKeymsgReadingScaleProgress), (double)e.StabiltyResults.Statistics.StatisticsY.Samples.Count / CurrentScale.RepeatMax);
			int position = e.StabiltyResults.Statistics.StatisticsY.Samples.Count * ProgressBarMaximum / CurrentScale.RepeatMax;
			UpdateProgressBar(position, motorMsg);
			string logMsg = string.Format(LogReadTareMass, GetMassInBatchCounterUnit(CurrentScale.Mass));
			UpdateTareMassInfo(CurrentScale.Mass);
			AppendLog(logMsg);
		}

		/// <summary>
		/// Moves to the next plan point, or to the final emptying once the last point in scope is
		/// done. Outside the Executing state it only logs an error and leaves the phase unchanged.
		/// </summary>
		bool HandleGetNextMeasurementPoint(WSD9Measurements measurements, IWSD9Measurement measurementPoint)
		{
			bool result = false;
			if ((object)measurements == null || (object) measurementPoint == null)
			{
				measurements.AutoCalStateMachine = AutoCalibrationPhases.AutoCalFinished;
				return result;
			}
			result = true;

			// get max point index
			int maxPointIdx = measurements.Count - 1;
			// The last point is the end of the plan, except in RecalibrationBetweenPoints, where
			// it is ToIndex. For example, with ToIndex 2, finishing point 2 raises Index to 3,
			// which exceeds 2, so final emptying starts.
			if (measurements.AutoCalState == AutoCalibrationStates.Executing)
			{
				switch (measurements.AutoCalMode)
				{
					case RecalibrationChoices.Cancel:
						maxPointIdx = measurements.Count - 1;
						break;
					case RecalibrationChoices.FullRecalibration:
						maxPointIdx = measurements.Count - 1;
						break;
					case RecalibrationChoices.RecalibrationBetweenPoints:
						maxPointIdx = measurements.ToIndex;
						break;
					default:
						break;
				}
				measurements.Index++;
				if (measurements.Index <= maxPointIdx)
				{
					// The grid row and cached point follow the new index the same way as in Start.
					// If either cannot be resolved, the run is ended with an error.
					fgMeasurements.Grid.Row = (fgMeasurements.Grid.Rows.Fixed + measurements.Index);
					MeasurementPointRow = GetMeasurementPointRow(fgMeasurements.Grid.Row);
					MeasurementPoint = measurements.Current;
					if ((object)MeasurementPoint == null || MeasurementPointRow == null)
					{
						measurements.AutoCalStateMachine = AutoCalibrationPhases.AutoCalFinished;
						AppendAndSaveLog(LogAutoCalibrationFinishedError);
						result = false;
						return result;
					}

					// The retry counters are re-armed so each point gets its own two retries.
					RepeatEmptyingCount = 2;
					RepeatStableMassCount = 2;
					measurements.AutoCalStateMachine = AutoCalibrationPhases.StartCheckingBatchSize;
					return result;
				}
				else
				{
					measurements.AutoCalStateMachine = AutoCalibrationPhases.StartFinalEmptyingCatchContainer;
				}
			}
			else
			{
				AppendAndSaveLog(LogAutoCalibrationFinishedError);
				result = false;
				return result;
			}
			return result;
		}

	}
}
