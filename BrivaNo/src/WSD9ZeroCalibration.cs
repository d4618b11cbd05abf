// BrivaNo.cs

using System;
using System.Xml;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using TelsaVan;
using SolsaVio;
using WSD9AsyncCommEventArgs = TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs;


namespace BrivaNo
{
/// <summary>
/// Runs a zero calibration on the transmitter as a timer-driven state machine. PreSamping reads the
/// item list a set number of times, then WaitingForBatchStart writes the start item and confirms it
/// through a status bit. Executing polls status and progress until that bit clears, OverSampling
/// reads the items again, and a final meter zero read moves the run to Ready. Every transmitter
/// call is asynchronous and the next step runs in its completion callback, so State changes from
/// callbacks and timer ticks as well as from the public methods.
/// </summary>
[Serializable]
public class WSD9ZeroCalibration : IWSD9Measurement
{
	/// <summary>
	/// Reset runs first so every field has its default before the item references and sampling
	/// limits are set. Changed is cleared a few lines below, but the PreSamplingMax and
	/// OverSamplingMax setters set it again because 10 differs from their field default of 0.
	/// </summary>
	public WSD9ZeroCalibration (IWSD9Transmitter transmitter, WSD9ItemList items, WSD9Measurements parent)
	{
		Transmitter = transmitter;
		Items = items;
		Parent = parent;

		Reset();
		Index = -1;
		BuoyancyFactor = parent.BuoyancyFactor;

		Description = string.Empty;
		Title = string.Empty;
		PIDChanged = false;
		Changed = false;

		// References to "Measurement/Adjust/Zeroing" items on the instrument.
		itmTxmStatus = Transmitter.Items.GetItem (ITMID_STATUS);
		// Each item is looked up once by its numeric ID and kept, so later reads and writes reuse
		// the same objects and share their BaseValue and Dirty state.
		itmZeroProgress = Transmitter.Items.GetItem (ITMID_ZEROPROGRESS_COUNTER);
		itmMeterZero = Transmitter.Items.GetItem (ITMID_METERZERO);
		itmStartZeroCalibration = Transmitter.Items.GetItem (ITMID_START_ZERO);
		itmStopZeroCalibration = Transmitter.Items.GetItem (ITMID_STOP_ZERO);
		itmFlowRate = Transmitter.Items.GetItem (ITMID_FLOWRATE);
		itmMaximumFlowRate = Transmitter.Items.GetItem (ITMID_MAXFLOWRATE);
		itmZeroStartLimit = Transmitter.Items.GetItem (ITMID_ZEROSTARTLIMIT);
		itmAPPControl = Transmitter.Items.GetItem (ITMID_APPCONTROL);
		itmPIDSetpoint = Transmitter.Items.GetItem (ITMID_PIDSETPOINT);
		itmPIDEnable = Transmitter.Items.GetItem (ITMID_PIDENABLED);

		// Timer is used to fetch the amount of samples requested while calibration in progress.
		mTimer.Tick += new EventHandler(mTimer_Tick);
		// A Windows Forms timer raises Tick on the UI thread's message loop. The interval is one
		// sample time, and Start sets it again so a changed SampleTime applies to the next run.
		mTimer.Interval = (int)Items.SampleTime.TotalMilliseconds;
		// The timer stays stopped until Start, or until a start is confirmed in
		// onReadStatusComplete.
		mTimer.Stop();

		// Clipboard stuff
		DataFormat = DataFormats.GetFormat(GetType().FullName);

		// With the default of 10, pre-sampling makes 9 read rounds before the start command is
		// sent, and oversampling also makes 9 rounds before the meter zero read. Load may replace
		// both limits.
		PreSamplingMax = DefPreSampleMax;
		PreSamplingCounter = 0;
		OverSamplingMax = DefOverSampleMax;
		OverSamplingCounter = 0;
	}

	/// <summary>
	/// Begins a run at pre-sampling. Every Dirty flag is cleared first so the immediate
	/// HandleTimerTick call passes its all-read guard and the first round starts at once, not one
	/// interval later. The APP control check and the PID stop are only requested here, and their
	/// reads finish alongside the first sample round.
	/// </summary>
	public MeasurementStateEnum Start()
	{
		DateTime = DateTime.Now;
		StartedAt = DateTime;
		StoppeddAt = DateTime;

		PreSamplingCounter = 0;
		OverSamplingCounter = 0;
		State = MeasurementStateEnum.PreSamping;

		foreach (WSD9ItemListElement itm in Items)
		{
			itm.Item.Dirty = false;
		}

		EnableRemoteControlBatchAPP();
		StopPID();

		// Runs the first tick synchronously: PreSamplingCounter goes from 0 to 1 and the first
		// round of item reads is queued.
		HandleTimerTick();
		mTimer.Interval = (int)Items.SampleTime.TotalMilliseconds;
		mTimer.Start();
		return State;
	}

	/// <summary>
	/// Sends the start command once pre-sampling is done. The limit bookkeeping is cleared so a
	/// normal start never restores a limit. ForceStart skips this step, so a lowered limit survives
	/// until onReadStatusComplete writes the original back.
	/// </summary>
	private MeasurementStateEnum StartX()
	{
		// Start after pre-sample completed.
		ZeroStartLimitIgnored = false;
		ZeroStartLimitOriginal = 0;
		// Start calibration.
		itmStartZeroCalibration.BaseValue = 1;
		// The write result is checked in onStartZeroComplete, which then reads the status item to
		// confirm that calibration actually began.
		Transmitter.WriteTxm(itmStartZeroCalibration, onStartZeroComplete);
		return State;
	}

	/// <summary>
	/// Resends the start command after onReadZeroStartLimitComplete raised the zero start limit. It
	/// resets the time stamps but leaves State as it is, which is Error after the failed start, so
	/// the returned value does not show the retry. onReadStatusComplete sets Executing if the retry
	/// works.
	/// </summary>
	public MeasurementStateEnum ForceStart()
	{
		DateTime = DateTime.Now;
		StartedAt = DateTime;
		StoppeddAt = DateTime;

		// Start calibration.
		itmStartZeroCalibration.BaseValue = 1;
		Transmitter.WriteTxm(itmStartZeroCalibration, onStartZeroComplete);
		return State;
	}

	/// <summary>
	/// For Executing and the end states, StoppeddAt becomes now and Duration is measured from
	/// StartedAt; a run started at 10:00:00 and checked at 10:02:30 gives 150 seconds. The sampling
	/// states report zero. Idle and any state not listed, such as WaitingForBatchStart, keep the
	/// previous Duration.
	/// </summary>
	private TimeSpan CalculateDuration()
	{
		switch (State)
		{
			case MeasurementStateEnum.AbortedByUser:
			case MeasurementStateEnum.Error:
			case MeasurementStateEnum.Executing:
			case MeasurementStateEnum.Finished:
			case MeasurementStateEnum.Ready:
			{
				StoppeddAt = DateTime.Now;
				Duration = StoppeddAt - StartedAt;
				break;
			}
			case MeasurementStateEnum.Idle:
			{
				// States excluded from calculations.
				break;
			}
			case MeasurementStateEnum.OverSampling:
			case MeasurementStateEnum.PreSamping:
			{
				Duration = TimeSpan.Zero;
				break;
			}
		}
		return Duration;
	}

	/// <summary>
	/// On success the status item is read to check whether calibration really began. Otherwise the
	/// run ends in Error.
	/// </summary>
	void onStartZeroComplete (object sender, WSD9AsyncCommEventArgs e)
	{
		if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
		{
			Transmitter.ReadTxm(itmTxmStatus, onReadStatusComplete);
		}
		else
		{
			RaiseStartError(e);
		}
	}


	/// <summary>
	/// The start counts only when the read succeeds, BaseValue is not null and bit MASK_ZEROCAL is
	/// set. A status of 0x03 passes because 0x03 &amp; 0x02 = 0x02, while 0x01 fails. Any other
	/// outcome stops the timer, sets Error and begins the zero flow diagnosis chain.
	/// </summary>
	void onReadStatusComplete (object sender, WSD9AsyncCommEventArgs e)
	{
		bool isError = true;
		if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
		{
			if (e.Entry.Item.BaseValue != null)
			{
                if ((WSD9Utility.lsCInt(e.Entry.Item.BaseValue.ToString()) & MASK_ZEROCAL) == MASK_ZEROCAL)
				{
					isError = false;
					State = MeasurementStateEnum.Executing;
					// After a normal start the timer is already running. Starting it here also
					// covers ForceStart, which runs after the error path stopped the timer.
					mTimer.Start();

					// Set only when a forced start had to raise a limit that was below 1. The
					// original value is written back once the start is confirmed, and the result
					// of that write is not acted on.
					if (ZeroStartLimitIgnored)
					{
						// Set the original value, i.e. restore the limit.
						itmZeroStartLimit.BaseValue = ZeroStartLimitOriginal;
						ZeroStartLimitIgnored = false;
						ZeroStartLimitOriginal = 0;
						Transmitter.WriteTxm(itmZeroStartLimit, OnZeroStartLimitRestored, false);
					}

					// Report that we have just started.
					if (OnStarted != null)
					{
						OnStarted(this, new EventArgs());
					}
				}
			}
		}

		if (isError)
		{
			mTimer.Stop();
			CalculateDuration();
			State = MeasurementStateEnum.Error;

			// Unable to start zero calibration.
			HandleZeroFlowError();
		}
	}
	
	/// <summary>
	/// Completion of the limit restore; its result is not checked.
	/// </summary>
	private void OnZeroStartLimitRestored (object sender, WSD9AsyncCommEventArgs e)
	{
		// No actions taken.
	}

	/// <summary>
	/// Runs one step of the state machine per tick. The tick is skipped while any item in Items
	/// still has Dirty set, so a new round is never queued on top of reads that are still pending.
	/// ReadPIDCurrent runs only on ticks that pass this guard.
	/// </summary>
	private void HandleTimerTick()
	{
		if (!IsAllItemsRead())
		{
			return;
		}

		switch (State)
		{
			// Counts rounds after calibration has finished. With OverSamplingMax 10, counter
			// values 1 to 9 each queue a read round, and the tenth tick stops the timer, marks
			// Finished and reads the meter zero result.
			case MeasurementStateEnum.OverSampling:
			{
				OverSamplingCounter++;
				if (OverSamplingCounter < OverSamplingMax)
				{
					foreach (WSD9ItemListElement itm in Items)
					{
						itm.Item.Dirty = true;
						Transmitter.ReadTxm(itm.Item, onItemListComplete);
					}
				}
				else
				{
					mTimer.Stop();
					State = MeasurementStateEnum.Finished;
					itmMeterZero.Dirty = true;
					Transmitter.ReadTxm(itmMeterZero, onReadMeterZeroComplete);
				}
				break;
			}

			// Uses the same counting as OverSampling. WaitingForBatchStart is set before StartX so
			// that later ticks fall into the waiting case instead of counting again.
			case MeasurementStateEnum.PreSamping:
			{
				PreSamplingCounter++;
				if (PreSamplingCounter < PreSamplingMax)
				{
					foreach (WSD9ItemListElement itm in Items)
					{
						itm.Item.Dirty = true;
						Transmitter.ReadTxm(itm.Item, onItemListComplete);
					}
				}
				else
				{
					State = MeasurementStateEnum.WaitingForBatchStart;
					StartX();
				}
				break;
			}

			// The timer keeps running after StartX, so this event is raised on every tick until
			// the status read confirms the start and sets Executing, or until an error stops the
			// timer.
			case MeasurementStateEnum.WaitingForBatchStart:
			{
				// Report that we are waiting for remote start of batch.
				if (OnWaitingForRemoteStart != null)
                {
					OnWaitingForRemoteStart(this, new EventArgs());
				}
				break;
			}

			// Used while Executing and for any other state the timer is running in. Each tick
			// reads the status item, whose bit check in onTxmStatusComplete moves the run to
			// OverSampling, then the progress counter and every item in the list.
			default:
			{
				itmTxmStatus.Dirty = true;
				Transmitter.ReadTxm(itmTxmStatus, onTxmStatusComplete);

				// The progress item gets its own Dirty flag because IsAllItemsRead checks only
				// Items. onItemListComplete waits for both before it reports.
				itmZeroProgress.Dirty = true;
				Transmitter.ReadTxm(itmZeroProgress, onItemListComplete);

				foreach (WSD9ItemListElement itm in Items)
				{
					itm.Item.Dirty = true;
					Transmitter.ReadTxm(itm.Item, onItemListComplete);
				}
				break;
			}
		}

		ReadPIDCurrent();
	}

	/// <summary>
	/// Polls for the end of calibration. Once bit MASK_ZEROCAL reads as 0, for example in a status
	/// of 0x01, the next tick starts oversampling; while the bit is set nothing changes. A failed
	/// read ends the run with Error.
	/// </summary>
	void onTxmStatusComplete (object sender, WSD9AsyncCommEventArgs e)
	{
		if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
		{
			if ((WSD9Utility.lsCInt(e.Entry.Item.BaseValue.ToString()) & MASK_ZEROCAL) == 0)
			{
				State = MeasurementStateEnum.OverSampling;
			}
		}
		else
		{
			mTimer.Stop();
			CalculateDuration();
			State = MeasurementStateEnum.Error;
			if (OnStartError != null)
			{
				OnStartError(this, e);
			}
		}
	}

	/// <summary>
	/// Final step. MeterZero is parsed from the item's BaseValue and the run becomes Ready. The
	/// duration is then taken under Ready, NewData is set and OnFinished follows.
	/// </summary>
	void onReadMeterZeroComplete (object sender, WSD9AsyncCommEventArgs e)
	{
		if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
		{
			MeterZero = WSD9Utility.lsCDbl(itmMeterZero.BaseValue.ToString());
			State = MeasurementStateEnum.Ready;
			mTimer.Stop();
			CalculateDuration();
			NewData = true;
			if (OnFinished != null)
			{
				OnFinished(this, new EventArgs());
			}
		}
		else
		{
			mTimer.Stop();
			CalculateDuration();
			State = MeasurementStateEnum.Error;
			if (OnStartError != null)
			{
				OnStartError(this, e);
			}
		}
	}

	/// <summary>
	/// Called once for each item read in a round. Only the completion that finds the progress item
	/// and every list item clean records a sample and reports progress, so each round gives one
	/// sample rather than one per item. A failed read stops the run with Error.
	/// </summary>
	void onItemListComplete (object sender, WSD9AsyncCommEventArgs e)
	{
		if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
		{
			if (!itmZeroProgress.Dirty & IsAllItemsRead())
			{
				if (OnUpdated != null)
				{
					TimeSpan sampleSpan = DateTime.Now - StartedAt;
					// A sample is stored only when OnUpdated has a subscriber. It holds the time
					// since StartedAt, the current item values and State.
					Samples.Add(sampleSpan, Items, State);
					CalculateDuration();

					double progressValue = 0;
					double progressMaximum = 0;
					// While sampling, progress is the counter over its limit. While executing, it
					// is the instrument's progress value over a fixed 10, so a progress item of 4
					// reports 4 of 10.
					switch (State)
					{
						case MeasurementStateEnum.PreSamping:
						{
							progressMaximum = PreSamplingMax;
							progressValue = PreSamplingCounter;
							break;
						}
						case MeasurementStateEnum.OverSampling:
						{
							progressMaximum = OverSamplingMax;
							progressValue = OverSamplingCounter;
							break;
						}
						default:
						{
							progressValue = WSD9Utility.lsCDbl(itmZeroProgress.BaseValue.ToString());
							progressMaximum = 10;
							break;
						}
					}

					MeasurementEventArgs args = new MeasurementEventArgs(progressValue, progressMaximum, Items);
					OnUpdated(OnUpdated, args);
				}
			}
		}
		else
		{
			mTimer.Stop();
			State = MeasurementStateEnum.Error;
			CalculateDuration();
			if (OnStartError != null)
			{
				OnStartError(this, e);
			}
		}
	}

	/// <summary>
	/// Returns true when no item in Items has Dirty set; an empty list counts as all read.
	/// </summary>
	bool IsAllItemsRead()
	{
		bool allIsRead = true;
		foreach (WSD9ItemListElement itm in Items)
		{
			if (itm.Item.Dirty)
			{
				allIsRead = false;
				break;
			}
		}
		return allIsRead;
	}

	/// <summary>
	/// Reads the current output chosen by CurrentOutputId, but only when PIDEnable is set;
	/// otherwise the cached item is dropped and false is returned. The case values 123, 124 and 230
	/// equal ITMID_CURSETUP_1 to 3 and map to ITMID_CURRENTOUT_1 to 3, so CurrentOutputId 124 reads
	/// item 121. The item is looked up again only when the mapped ID differs from the cached one.
	/// </summary>
	bool ReadPIDCurrent()
	{
		bool result = false;

		if (!PIDEnable)
		{
			itmPIDCurrent = null;
			return result;
		}

		int itmId = -1;
		switch (CurrentOutputId)
		{
			case 123:
			{
				itmId = ITMID_CURRENTOUT_1;
				break;
			}
			case 124:
			{
				itmId = ITMID_CURRENTOUT_2;
				break;
			}
			case 230:
			{
				itmId = ITMID_CURRENTOUT_3;
				break;
			}
			default:
			{
				itmId = -1;
				break;
			}
		}

		if (itmPIDCurrent == null)
		{
			itmPIDCurrent = Transmitter.Items.GetItem (itmId);
		}
		else
		{
			if (itmPIDCurrent.ItemID != itmId)
			{
				itmPIDCurrent = Transmitter.Items.GetItem (itmId);
			}
		}
		result = Transmitter.ReadTxm(itmPIDCurrent, onReadPIDCurrentComplete);
		return result;
	}

	/// <summary>
	/// Passes the read item to subscribers without checking e.Result.
	/// </summary>
	void onReadPIDCurrentComplete (object sender, WSD9AsyncCommEventArgs e)
	{
		if (OnPIDCurrentUpdated != null)
		{
			OnPIDCurrentUpdated(this, e.Entry.Item);
		}
	}

	/// <summary>
	/// Starts a chain of three reads: flow rate, then maximum flow rate, then zero start limit.
	/// Each read is started from the previous completion, so they run in that order, and any failed
	/// read ends in RaiseStartError. State is already Error when this runs.
	/// </summary>
	bool HandleZeroFlowError()
	{
		bool result = Transmitter.ReadTxm(itmFlowRate, onReadFlowRateComplete);
		return result;
	}

	void onReadFlowRateComplete (object sender, WSD9AsyncCommEventArgs e)
	{
		if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
		{
			Transmitter.ReadTxm(itmMaximumFlowRate, onReadMaxFlowRateComplete);
		}
		else
		{
			RaiseStartError(e);
		}
	}

	void onReadMaxFlowRateComplete (object sender, WSD9AsyncCommEventArgs e)
	{
		if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
		{
			Transmitter.ReadTxm(itmZeroStartLimit, onReadZeroStartLimitComplete);
		}
		else
		{
			RaiseStartError(e);
		}
	}

	/// <summary>
	/// Last link of the chain. Subscribers to OnZeroFlowError receive the three items and may set
	/// ForceZeroCalibration. A forced start is tried only when the limit read is below 1: a limit
	/// of 0.5 is kept in ZeroStartLimitOriginal, 1.0 is written and ForceStart follows. A limit of
	/// 2 or a null value raises a start error instead. With no subscriber no further event is
	/// raised and State stays Error.
	/// </summary>
	void onReadZeroStartLimitComplete (object sender, WSD9AsyncCommEventArgs e)
	{
		if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
		{
			// Send event before attempting to correct problem.
			if (OnZeroFlowError != null)
			{
				ZeroCalEventArgs args = new ZeroCalEventArgs(Transmitter, itmFlowRate, itmZeroStartLimit, itmMaximumFlowRate);
				OnZeroFlowError(this, args);
				if (args.ForceZeroCalibration)
				{
					ZeroStartLimitIgnored = false;
					if (itmZeroStartLimit.BaseValue != null)
					{
						ZeroStartLimitOriginal = WSD9Utility.lsCDbl(itmZeroStartLimit.BaseValue.ToString());
						if (ZeroStartLimitOriginal < 1)
						{
							ZeroStartLimitIgnored = true;
						}
					}

					// Start calibration even if below limit.
					if (ZeroStartLimitIgnored)
					{
						itmZeroStartLimit.BaseValue = 1.0;
						Transmitter.WriteTxm(itmZeroStartLimit, onWriteZeroStartLimitComplete, false);
					}
					else
					{
						RaiseStartError(e);
					}
				}
				else
				{
					// Handling aborted.
					RaiseStartError(e);
				}
			}
		}
		else
		{
			RaiseStartError(e);
		}
	}

	/// <summary>
	/// Only a successful write of the raised limit leads to ForceStart.
	/// </summary>
	private void onWriteZeroStartLimitComplete (object sender, WSD9AsyncCommEventArgs e)
	{
		if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
		{
			ForceStart();
		}
		else
		{
			RaiseStartError(e);
		}
	}

	/// <summary>
	/// Does nothing but return the current State.
	/// </summary>
	public MeasurementStateEnum Pause()
	{
		return State;
	}

	/// <summary>
	/// Restores the defaults, including the PID and pump settings, and creates a new Samples
	/// collection. The alternate current IDs 126, 127 and 231 are the same defaults that Load uses
	/// when those attributes are missing. Changed ends up set because it is assigned first and
	/// several setters below set it too.
	/// </summary>
	public void Reset()
	{
		Changed = true;
		DateTime = DateTime.FromOADate(-1);
		Duration = TimeSpan.Zero;
		ErrorText = string.Empty;
		ErrorValue = 0;
		FlowFactor = 0;
		FlowRate = 0;
		FlowRatePercentage = 0;
		MeterZero = 0;
		Note = string.Empty;
		ReferenceValue = 0;
		State = MeasurementStateEnum.Idle;
		UpdateState = UpdateStateEnum.Idle;
		Value = 0;
		ValueValid = false;

		PIDEnable = false;
		PIDSetpoint = 0;
		PIDSetpoint = 0;
		EnableConstantPumpCurrent = false;
		CurrentOutputId = -1;
		ConstantPumpCurrent1 = 0;
		EnableAltCurrentId1 = 126;
		EnableConstantPumpCurrent1 = false;
		ConstantPumpCurrent2 = 0;
		EnableAltCurrentId2 = 127;
		EnableConstantPumpCurrent2 = false;
		ConstantPumpCurrent3 = 0;
		EnableAltCurrentId3 = 231;
		EnableConstantPumpCurrent3 = false;

		Samples = new WSD9Samples(this);
	}

	/// <summary>
	/// Unlike Reset, this clears only the run results and keeps configuration such as PID, pump
	/// current, flow values and sampling limits. The existing Samples object is emptied rather than
	/// replaced, and one is created only if none exists.
	/// </summary>
	public void Clear()
	{
		Changed = true;
		DateTime = DateTime.Now;
		Duration = TimeSpan.Zero;
		ErrorText = string.Empty;
		ErrorValue = 0;
		Note = string.Empty;
		State = MeasurementStateEnum.Idle;
		UpdateState = UpdateStateEnum.Idle;
		Value = 0;
		ValueValid = false;
		NewData = false;

		if (Samples == null)
		{
			Samples = new WSD9Samples(this);
		}
		else
		{
			Samples.Clear();
		}
	}

	/// <summary>
	/// Shared failure path. Stopping the timer first prevents further ticks from queuing reads. The
	/// duration is taken before State becomes Error, so it is measured under the state the run was
	/// in.
	/// </summary>
	private void RaiseStartError(WSD9AsyncCommEventArgs e)
	{
		mTimer.Stop();
		CalculateDuration();
		State = MeasurementStateEnum.Error;
		if (OnStartError != null)
		{
			OnStartError(this, e);
		}
	}

	/// <summary>
	/// Stops polling and shows the abort dialog modally, which blocks until it closes. StartedAt is
	/// reset to now before the dialog, so a duration computed afterwards in Executing covers only
	/// the time the dialog was open. OK leads to AbortedByUser; any other result reports Error with
	/// the dialog's communication result.
	/// </summary>
	public MeasurementStateEnum Stop()
	{
		mTimer.Stop();
		DateTime = DateTime.Now;
		StartedAt = DateTime;
		StoppeddAt = DateTime;

		WSD9FormAbortCal form = new WSD9FormAbortCal (
			Parent.Localizer,
			Parent.Settings,
			Transmitter,
			true,
			null,
			null,
			null);
		if (form.ShowDialog() == DialogResult.OK)
		{
			mTimer.Stop();
			CalculateDuration();
			State = MeasurementStateEnum.AbortedByUser;
			if (OnAbortedByUser != null)
			{
				OnAbortedByUser(this, new EventArgs());
			}
		}
		else
		{
			mTimer.Stop();
			CalculateDuration();
			State = MeasurementStateEnum.Error;
			if (OnStartError != null)
			{
				OnStartError(this, form.ComEventArguments);
			}
		}

		form.Close();
		return State;
	}

	/// <summary>
	/// Performs no update and always returns false.
	/// </summary>
	public bool UpdateItems()
	{
		return false;
	}

	/// <summary>
	/// Reads the measurement from the attributes of pointNode. Core attributes that are missing or
	/// empty leave the current value unchanged, while the pump and current output extensions fall
	/// back to fixed defaults. It returns true only when a Samples child exists. Without one it
	/// returns false right after reading the attributes, and on an exception it returns false with
	/// the message in ErrorText.
	/// </summary>
	public bool Load (XmlNode pointNode)
	{
		bool retcode = false;
		if (pointNode == null)
		{
			return retcode;
		}

		try
		{
			string str = WSD9Xml.GetAttributeValue(pointNode, "ID");
			if (!string.IsNullOrEmpty(str))
			{
				Index = WSD9Utility.lsCInt(str);
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "DateTime");
			if (!string.IsNullOrEmpty(str))
			{
				// DateTime is stored as an OLE Automation date number, matching ToOADate in Save.
				DateTime = DateTime.FromOADate(WSD9Utility.lsCDbl(str));
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "Description");
			if (!string.IsNullOrEmpty(str))
			{
				Description = str;
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "Duration");
			if (!string.IsNullOrEmpty(str))
			{
				// Duration is stored in seconds, so 150 becomes two and a half minutes.
				Duration = TimeSpan.FromSeconds(WSD9Utility.lsCDbl(str));
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "ErrorText");
			if (!string.IsNullOrEmpty(str))
			{
				ErrorText = str;
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "ErrorValue");
			if (!string.IsNullOrEmpty(str))
			{
				ErrorValue = WSD9Utility.lsCDbl(str);
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "FlowFactor");
			if (!string.IsNullOrEmpty(str))
			{
				FlowFactor = WSD9Utility.lsCDbl(str);
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "FlowRate");
			if (!string.IsNullOrEmpty(str))
			{
				FlowRate = WSD9Utility.lsCDbl(str);
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "FlowRatePercentage");
			if (!string.IsNullOrEmpty(str))
			{
				FlowRatePercentage = WSD9Utility.lsCDbl(str);
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "MeterZero");
			if (!string.IsNullOrEmpty(str))
			{
				MeterZero = WSD9Utility.lsCDbl(str);
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "Note");
			if (!string.IsNullOrEmpty(str))
			{
				Note = str;
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "PIDEnable");
			if (!string.IsNullOrEmpty(str))
			{
				PIDEnable = WSD9Utility.lsCBool(str);
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "PIDSetpoint");
			if (!string.IsNullOrEmpty(str))
			{
				PIDSetpoint = WSD9Utility.lsCDbl(str);
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "ReferenceValue");
			if (!string.IsNullOrEmpty(str))
			{
				ReferenceValue = WSD9Utility.lsCDbl(str);
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "SetPoint");
			if (!string.IsNullOrEmpty(str))
			{
				SetPoint = WSD9Utility.lsCDbl(str);
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "State");
			if (!string.IsNullOrEmpty(str))
			{
				// The stored integer is cast straight to the enum, matching the int that Save
				// writes.
				State = (MeasurementStateEnum)WSD9Utility.lsCInt(str);
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "Title");
			if (!string.IsNullOrEmpty(str))
			{
				Title = str;
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "UpdateState");
			if (!string.IsNullOrEmpty(str))
			{
				UpdateState = (UpdateStateEnum)WSD9Utility.lsCInt(str);
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "Value");
			if (!string.IsNullOrEmpty(str))
			{
				Value = WSD9Utility.lsCDbl(str);
			}

			str = WSD9Xml.GetAttributeValue(pointNode, "ValueValid");
			if (!string.IsNullOrEmpty(str))
			{
				ValueValid = WSD9Utility.lsCBool(str);
			}

			// Extensions:
			GroupName = WSD9Xml.GetAttributeValue(pointNode, "GroupName");
			// Unlike the other attributes, FlowFactorCalibration is read with a supplied default
			// of "false".
			FlowFactorCalibration = WSD9Utility.lsCBool(WSD9Xml.GetAttributeValue(pointNode, "FlowFactorCalibration", "false"));
			str = WSD9Xml.GetAttributeValue(pointNode, "RemoteBatchControl");
			if (!string.IsNullOrEmpty(str))
			{
				RemoteBatchControl = WSD9Utility.lsCBool(str);
			}
			str = WSD9Xml.GetAttributeValue(pointNode, "PreSamplingMax");
			if (!string.IsNullOrEmpty(str))
			{
				PreSamplingMax = WSD9Utility.lsCInt(str);
			}
			str = WSD9Xml.GetAttributeValue(pointNode, "OverSamplingMax");
			if (!string.IsNullOrEmpty(str))
			{
				OverSamplingMax = WSD9Utility.lsCInt(str);
			}
			// This flag must be read before the pump slots because the older format branch below
			// copies it into EnableConstantPumpCurrent1.
			str = WSD9Xml.GetAttributeValue(pointNode, "EnableConstPumpCurrent");
			if (!string.IsNullOrEmpty(str))
			{
				EnableConstantPumpCurrent = WSD9Utility.lsCBool(str);
			}
			else
			{
				EnableConstantPumpCurrent = false;
			}
			str = WSD9Xml.GetAttributeValue(pointNode, "CurrentOutputId");
			if (!string.IsNullOrEmpty(str))
			{
				CurrentOutputId = WSD9Utility.lsCInt(str);
			}
			else
			{
				CurrentOutputId = -1;
			}
			// A non-empty ConstPumpCurrent marks the older single-pump format. It fills slot 1
			// only, enabling it from EnableConstantPumpCurrent, and resets slots 2 and 3 to 0,
			// disabled, with IDs 127 and 231. Without it the three slots are read one by one with
			// the same defaults. Save writes only the newer names, so a node saved again is read
			// by the first branch.
			str = WSD9Xml.GetAttributeValue(pointNode, "ConstPumpCurrent");
			if (string.IsNullOrEmpty(str))
			{
				ConstantPumpCurrent1 = 0;
				str = WSD9Xml.GetAttributeValue(pointNode, "ConstantPumpCurrent1");
				if (!string.IsNullOrEmpty(str))
				{
					ConstantPumpCurrent1 = WSD9Utility.lsCDbl(str);
				}
				EnableConstantPumpCurrent1 = false;
				str = WSD9Xml.GetAttributeValue(pointNode, "EnableConstantPumpCurrent1");
				if (!string.IsNullOrEmpty(str))
				{
					EnableConstantPumpCurrent1 = WSD9Utility.lsCBool(str);
				}
				EnableAltCurrentId1 = 126;
				str = WSD9Xml.GetAttributeValue(pointNode, "EnableAltCurrentId1");
				if (!string.IsNullOrEmpty(str))
				{
					EnableAltCurrentId1 = WSD9Utility.lsCInt(str);
				}
				ConstantPumpCurrent2 = 0;
				str = WSD9Xml.GetAttributeValue(pointNode, "ConstantPumpCurrent2");
				if (!string.IsNullOrEmpty(str))
				{
					ConstantPumpCurrent2 = WSD9Utility.lsCDbl(str);
				}
				EnableConstantPumpCurrent2 = false;
				str = WSD9Xml.GetAttributeValue(pointNode, "EnableConstantPumpCurrent2");
				if (!string.IsNullOrEmpty(str))
				{
					EnableConstantPumpCurrent2 = WSD9Utility.lsCBool(str);
				}
				EnableAltCurrentId2 = 127;
				str = WSD9Xml.GetAttributeValue(pointNode, "EnableAltCurrentId2");
				if (!string.IsNullOrEmpty(str))
				{
					EnableAltCurrentId2 = WSD9Utility.lsCInt(str);
				}
				ConstantPumpCurrent3 = 0;
				str = WSD9Xml.GetAttributeValue(pointNode, "ConstantPumpCurrent3");
				if (!string.IsNullOrEmpty(str))
				{
					ConstantPumpCurrent3 = WSD9Utility.lsCDbl(str);
				}
				EnableConstantPumpCurrent3 = false;
				str = WSD9Xml.GetAttributeValue(pointNode, "EnableConstantPumpCurrent3");
				if (!string.IsNullOrEmpty(str))
				{
					EnableConstantPumpCurrent3 = WSD9Utility.lsCBool(str);
				}
				EnableAltCurrentId3 = 231;
				str = WSD9Xml.GetAttributeValue(pointNode, "EnableAltCurrentId3");
				if (!string.IsNullOrEmpty(str))
				{
					EnableAltCurrentId3 = WSD9Utility.lsCInt(str);
				}
			}
			else
			{
				ConstantPumpCurrent1 = WSD9Utility.lsCDbl(str);
				EnableAltCurrentId1 = 126;

				// Special for deprecated format.
				EnableConstantPumpCurrent1 = EnableConstantPumpCurrent;
				ConstantPumpCurrent2 = 0;
				EnableAltCurrentId2 = 127;
				EnableConstantPumpCurrent2 = false;
				ConstantPumpCurrent3 = 0;
				EnableAltCurrentId3 = 231;
				EnableConstantPumpCurrent3 = false;
			}

			// Samples is emptied before loading so entries from an earlier load or run do not mix
			// in.
			NewData = false;
			Samples.Clear();
			XmlNode samplesNode = WSD9Xml.GetNode(pointNode, "Samples");
			if (samplesNode != null)
			{
				// retcode is set to true below whatever Samples.Load returns. CheckErrorChanged
				// recomputes ErrorValue from the loaded Value and ReferenceValue.
				retcode = Samples.Load(samplesNode);
				Changed = CheckErrorChanged();
				retcode = true;
			}
			else
			{
				return retcode;
			}
		}
		catch (Exception e)
		{
			retcode = false;
			ErrorText = e.Message;
		}

		// Reached after success or an exception. The loaded values went through change-tracking
		// setters, so Changed is cleared here, after them.
		Changed = false;
		return retcode;
	}

	/// <summary>
	/// Writes every field as an attribute, first removing any already on pointNode so that none
	/// from an earlier save remain, and adds a Samples child only when there are samples. It
	/// returns true whenever no exception is thrown and any needed Samples node could be created.
	/// On an exception ErrorText receives the message.
	/// </summary>
	public bool Save(XmlNode pointNode)
	{
		bool retcode = false;
		if (pointNode == null)
		{
			return retcode;
		}

		try
		{
			pointNode.Attributes.RemoveAll();

			WSD9Xml.CreateAttribute (pointNode, "ID", Index.ToString());
			WSD9Xml.CreateAttribute (pointNode, "Type", typeof(WSD9ZeroCalibration).FullName);
			// DateTime and Duration are stored as an OLE Automation date and as seconds so that
			// Load can rebuild them with FromOADate and FromSeconds.
			WSD9Xml.CreateAttribute (pointNode, "DateTime", DateTime.ToOADate().ToString());
			WSD9Xml.CreateAttribute (pointNode, "Description", Description);
			WSD9Xml.CreateAttribute (pointNode, "Duration", Duration.TotalSeconds.ToString());
			WSD9Xml.CreateAttribute (pointNode, "ErrorText", ErrorText);
			WSD9Xml.CreateAttribute (pointNode, "ErrorValue", ErrorValue.ToString());
			WSD9Xml.CreateAttribute (pointNode, "FlowFactor", FlowFactor.ToString());
			WSD9Xml.CreateAttribute (pointNode, "FlowRate", FlowRate.ToString());
			WSD9Xml.CreateAttribute (pointNode, "FlowRatePercentage", FlowRatePercentage.ToString());
			WSD9Xml.CreateAttribute (pointNode, "MeterZero", MeterZero.ToString());
			WSD9Xml.CreateAttribute (pointNode, "Note", Note);
			// Core booleans are written through lsCBoolToInt, while the extension flags below use
			// bool.ToString. Load parses both forms with lsCBool.
			WSD9Xml.CreateAttribute (pointNode, "PIDEnable", WSD9Utility.lsCBoolToInt(PIDEnable).ToString());
			WSD9Xml.CreateAttribute (pointNode, "PIDSetpoint", PIDSetpoint.ToString());
			WSD9Xml.CreateAttribute (pointNode, "ReferenceValue", ReferenceValue.ToString());
			WSD9Xml.CreateAttribute (pointNode, "SetPoint", SetPoint.ToString());
			WSD9Xml.CreateAttribute (pointNode, "State", ((int)State).ToString());
			WSD9Xml.CreateAttribute (pointNode, "Title", Title);
			WSD9Xml.CreateAttribute (pointNode, "UpdateState", ((int)UpdateState).ToString());
			WSD9Xml.CreateAttribute (pointNode, "Value", Value.ToString());
			WSD9Xml.CreateAttribute (pointNode, "ValueValid", WSD9Utility.lsCBoolToInt(ValueValid).ToString());

			// Extensions:
			WSD9Xml.CreateAttribute (pointNode, "GroupName", GroupName);
			WSD9Xml.CreateAttribute (pointNode, "FlowFactorCalibration", FlowFactorCalibration.ToString());
			WSD9Xml.CreateAttribute (pointNode, "RemoteBatchControl", RemoteBatchControl.ToString());
			WSD9Xml.CreateAttribute (pointNode, "PreSamplingMax", PreSamplingMax.ToString());
			WSD9Xml.CreateAttribute (pointNode, "OverSamplingMax", OverSamplingMax.ToString());
			WSD9Xml.CreateAttribute (pointNode, "EnableConstPumpCurrent", EnableConstantPumpCurrent.ToString());
			WSD9Xml.CreateAttribute (pointNode, "CurrentOutputId", CurrentOutputId.ToString());
			WSD9Xml.CreateAttribute (pointNode, "ConstantPumpCurrent1", ConstantPumpCurrent1.ToString());
			WSD9Xml.CreateAttribute (pointNode, "EnableConstantPumpCurrent1", EnableConstantPumpCurrent1.ToString());
			WSD9Xml.CreateAttribute (pointNode, "EnableAltCurrentId1", EnableAltCurrentId1.ToString());
			WSD9Xml.CreateAttribute (pointNode, "ConstantPumpCurrent2", ConstantPumpCurrent2.ToString());
			WSD9Xml.CreateAttribute (pointNode, "EnableConstantPumpCurrent2", EnableConstantPumpCurrent2.ToString());
			WSD9Xml.CreateAttribute (pointNode, "EnableAltCurrentId2", EnableAltCurrentId2.ToString());
			WSD9Xml.CreateAttribute (pointNode, "ConstantPumpCurrent3", ConstantPumpCurrent3.ToString());
			WSD9Xml.CreateAttribute (pointNode, "EnableConstantPumpCurrent3", EnableConstantPumpCurrent3.ToString());
			WSD9Xml.CreateAttribute (pointNode, "EnableAltCurrentId3", EnableAltCurrentId3.ToString());

			if (Samples.Count > 0)
			{
				XmlNode samplesNode = WSD9Xml.CreateNode(pointNode, "Samples");
				if (samplesNode != null)
				{
					retcode = Samples.Save(samplesNode);
				}
				else
				{
					return retcode;
				}
			}
			else
			{
				retcode = true;
			}

			Changed = false;
			retcode = true;
		}
		catch (Exception e)
		{
			retcode = false;
			ErrorText = e.Message;
		}
		return retcode;
	}

	/// <summary>
	/// Applies the caller's buoyancy factor to ReferenceValue: 100 with a factor of 0.0012 gives
	/// 100.12, and a factor of 0 returns ReferenceValue unchanged.
	/// </summary>
	public double GetCorrectedValue(double buoyancyFactor)
	{
		double result = ReferenceValue;
		if (buoyancyFactor != 0)
		{
			result = ReferenceValue * (1.0 + buoyancyFactor);
		}
		return result;
	}

	public double CalculateError()
	{
		ErrorValue = GetErrorValue();
		return ErrorValue;
	}

	/// <summary>
	/// Relative error of Value against the reference corrected with Parent.BuoyancyFactor, read at
	/// call time. With ReferenceValue 100, factor 0.0012 and Value 100.5, s is 100.12 and the error
	/// is 0.38 / 100.12, about 0.0038. A corrected reference of zero gives 0 instead of a division
	/// by zero.
	/// </summary>
	private double GetErrorValue()
	{
		double err = 0.0;
		double s = (1.0 + Parent.BuoyancyFactor) * ReferenceValue;
		if (s != 0.0)
		{
			err = (Value - s) / s;
		}
		return err;
	}

	/// <summary>
	/// Recomputes the error and stores it only when it differs exactly from ErrorValue. The result
	/// tells the caller whether it changed, and Load assigns it to Changed.
	/// </summary>
	public bool CheckErrorChanged()
	{
		bool isChanged = false;
		double err = GetErrorValue();
		if (err != ErrorValue)
		{
			ErrorValue = err;
			isChanged = true;
		}
		return isChanged;
	}

	/// <summary>
	/// Only reads the enable item here; the disabling writes happen in the completion, and only
	/// when PID is found enabled.
	/// </summary>
	public void StopPID()
	{
		Transmitter.ReadTxm(itmPIDEnable, onReadPIDEnableComplete);
	}

	/// <summary>
	/// Ignores e.Result and uses the item's BaseValue directly. Any value above 0 counts as
	/// enabled, and then the enable is written as 0 and the setpoint as 0.0. Both writes are queued
	/// back to back and their results are not checked.
	/// </summary>
	void onReadPIDEnableComplete (object sender, WSD9AsyncCommEventArgs e)
	{
		if (itmPIDEnable.BaseValue != null)
		{
			if (WSD9Utility.lsCByte(itmPIDEnable.BaseValue.ToString()) > 0)
			{
				itmPIDEnable.BaseValue = 0;
				itmPIDSetpoint.BaseValue = 0.0;
				Transmitter.WriteTxm(itmPIDEnable, onWritePIDComplete);
				Transmitter.WriteTxm(itmPIDSetpoint, onWritePIDComplete);
			}
		}
	}

	void onWritePIDComplete (object sender, WSD9AsyncCommEventArgs e)
	{
	}

	/// <summary>
	/// Skipped when the constructor did not find the APP control item; otherwise the adjustment
	/// happens in the read completion.
	/// </summary>
	private void EnableRemoteControlBatchAPP()
	{
		if (itmAPPControl != null)
		{
			Transmitter.ReadTxm(itmAPPControl, onReadAppControlComplete);
		}
	}

	/// <summary>
	/// For the batch start this needs zero-calibration variable 5 set to 0 and batch variable 6 set
	/// to 1. The item is written only when one of the two is wrong. It is also skipped when the
	/// item has no variables 5 and 6, or when either value is null.
	/// </summary>
	void onReadAppControlComplete (object sender, WSD9AsyncCommEventArgs e)
	{
		if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
		{
			if (itmAPPControl != null)
			{
				if (itmAPPControl.Variables.Count > 6)
				{
					WSD9Variable zeroCalVar = itmAPPControl.Variables[5];
					WSD9Variable batchCalVar = itmAPPControl.Variables[6];
					bool dirty = false;
					if (zeroCalVar.Value != null && batchCalVar.Value != null)
					{
						// The casts unbox Value, which works only when it holds a boxed byte.
						if (((byte)zeroCalVar.Value == 1) || ((byte)batchCalVar.Value == 0))
						{
							zeroCalVar.Value = (byte)0;
							batchCalVar.Value = (byte)1;
							dirty = true;
						}
					}

					if (dirty)
					{
						Transmitter.WriteTxm(itmAPPControl, onWriteAppControlComplete);
					}
				}
			}
		}
	}

	void onWriteAppControlComplete (object sender, WSD9AsyncCommEventArgs e)
	{
		// No actions.
	}

	#region Published fields:
	/// <summary>
	/// Supplies Localizer and Settings for the abort dialog, and the buoyancy factor used by
	/// GetErrorValue.
	/// </summary>
	public WSD9Measurements Parent { get; set; }
	/// <summary>
	/// Backing fields for the change-tracking properties below. Each of those setters sets Changed
	/// only when the new value differs.
	/// </summary>
	private string _groupName = null;
	private double _setPoint = 0;
	private bool _flowFactorCalibration = false;
	private bool _remoteBatchControl = false;
	private double _buoyancyFactor = 0;
	private bool _pIDEnable = false;
	private double _pIDSetpoint = 0;
	private int _preSamplingMax = 0;
	private int _overSamplingMax = 0;
	private bool _enableConstantPumpCurrent = false;
	private int _currentOutputId = 0;
	private double _constantPumpCurrent1 = 0;
	private bool _enableConstantPumpCurrent1 = false;
	private int _enableAltCurrentId1 = 0;
	private double _constantPumpCurrent2 = 0;
	private bool _enableConstantPumpCurrent2 = false;
	private int _enableAltCurrentId2 = 0;
	private double _constantPumpCurrent3 = 0;
	private bool _enableConstantPumpCurrent3 = false;
	private int _enableAltCurrentId3 = 0;
	private bool _selected = false;
	/// <summary>
	/// Set by most configuration setters, Reset and Clear, and cleared by Save and at the end of
	/// Load.
	/// </summary>
	public bool Changed { get; set; }
	public bool PIDChanged { get; set; }
	public int Index { get; set; }
	public DateTime DateTime { get; set; }
	public string ErrorText { get; set; }
	public string TypeDisplayName { get { return this.GetType().Name; } }
	public string TypeName { get { return this.GetType().FullName; } }
	public string Title { get; set; }
	public string Description { get; set; }
	public string Note { get; set; }
	public Image Icon { get; set; }
	public MeasurementStateEnum State { get; set; }
	public DateTime StartedAt { get; set; }
	/// <summary>
	/// Set together with StartedAt when a run begins, and moved to now by CalculateDuration.
	/// </summary>
	public DateTime StoppeddAt { get; set; }
	public DataFormats.Format DataFormat { get; set; }
	/// <summary>
	/// A blank name (null, empty or whitespace) is never replaced by another blank one, so loading
	/// a missing GroupName over a null name leaves it null and leaves Changed untouched. Once a
	/// name is set, any different value replaces it, blank included.
	/// </summary>
	public string GroupName
	{
		get
		{
			return _groupName;
		}
		set
		{
			if (string.IsNullOrWhiteSpace(_groupName))
			{
				if (!string.IsNullOrWhiteSpace(value))
				{
					_groupName = value;
					Changed = true;
				}
			}
			else
			{
				if (_groupName != value)
				{
					_groupName = value;
					Changed = true;
				}
			}
		}
	}
	public bool FlowFactorCalibration
	{
		get
		{
			return _flowFactorCalibration;
		}
		set
		{
			if (_flowFactorCalibration != value)
			{
				_flowFactorCalibration = value;
				Changed = true;
			}
		}
	}
	public bool RemoteBatchControl
	{
		get
		{
			return _remoteBatchControl;
		}
		set
		{
			if (_remoteBatchControl != value)
			{
				_remoteBatchControl = value;
				Changed = true;
			}
		}
	}
	public bool Selected
	{
		get
		{
			return _selected;
		}
		set
		{
			if (_selected != value)
			{
				_selected = value;
				Changed = true;
			}
		}
	}
	/// <summary>
	/// Set when a run reaches Ready, and cleared by Clear and Load.
	/// </summary>
	public bool NewData { get; set; }
	/// <summary>
	/// Calibration result, parsed from the meter zero item in onReadMeterZeroComplete.
	/// </summary>
	public double MeterZero { get; set; }
	public double SetPoint
	{
		get
		{
			return _setPoint;
		}
		set
		{
			if (_setPoint != value)
			{
				_setPoint = value;
				Changed = true;
			}
		}
	}
	public double FlowFactor { get; set; }
	public double FlowRate { get; set; }
	public double FlowRatePercentage { get; set; }
	public double Value { get; set; }
	public double ReferenceValue { get; set; }
	public double ErrorValue { get; set; }
	public TimeSpan Duration { get; set; }
	/// <summary>
	/// Copied from the parent when constructed.
	/// </summary>
	public double BuoyancyFactor
	{
		get
		{
			return _buoyancyFactor;
		}
		set
		{
			if (_buoyancyFactor != value)
			{
				_buoyancyFactor = value;
				Changed = true;
			}
		}
	}
	public bool ValueValid { get; set; }
	public WSD9Item itmAPPControl { get; set; }
	public IWSD9Transmitter Transmitter { get; set; }
	public WSD9ItemList Items { get; set; }
	public UpdateStateEnum UpdateState { get; set; }
	public WSD9Item itmTxmStatus { get; set; }
	public WSD9Item itmZeroProgress { get; set; }
	public WSD9Item itmMeterZero { get; set; }
	public WSD9Item itmStartZeroCalibration { get; set; }
	public WSD9Item itmStopZeroCalibration { get; set; }
	public WSD9Samples Samples { get; set; }
	public WSD9Item itmFlowRate { get; set; }
	public WSD9Item itmZeroStartLimit { get; set; }
	public WSD9Item itmMaximumFlowRate { get; set; }
	/// <summary>
	/// Limit value read before a forced start, written back by onReadStatusComplete when
	/// ZeroStartLimitIgnored is set. Both are cleared after the restore and in StartX.
	/// </summary>
	public double ZeroStartLimitOriginal { get; set; }
	public bool ZeroStartLimitIgnored { get; set; }
	public double PIDSetpoint
	{
		get
		{
			return _pIDSetpoint;
		}
		set
		{
			if (_pIDSetpoint != value)
			{
				_pIDSetpoint = value;
				Changed = true;
			}
		}
	}
	public bool PIDEnable
	{
		get
		{
			return _pIDEnable;
		}
		set
		{
			if (_pIDEnable != value)
			{
				_pIDEnable = value;
				Changed = true;
			}
		}
	}
	/// <summary>
	/// Cached output item for ReadPIDCurrent, cleared whenever PIDEnable is false.
	/// </summary>
	public WSD9Item itmPIDCurrent { get; set; }
	public WSD9Item itmPIDSetpoint { get; set; }
	public WSD9Item itmPIDEnable { get; set; }
	/// <summary>
	/// Selects the output read by ReadPIDCurrent. It is -1 after Reset and when Load finds no
	/// attribute, and any value outside the three known IDs maps to item ID -1.
	/// </summary>
	public int CurrentOutputId
	{
		get
		{
			return _currentOutputId;
		}
		set
		{
			if (_currentOutputId != value)
			{
				_currentOutputId = value;
				Changed = true;
			}
		}
	}
	public int PreSamplingMax
	{
		get
		{
			return _preSamplingMax;
		}
		set
		{
			if (_preSamplingMax != value)
			{
				_preSamplingMax = value;
				Changed = true;
			}
		}
	}
	/// <summary>
	/// Zeroed by Start and raised once per passing tick in PreSamping; it is not saved.
	/// </summary>
	public int PreSamplingCounter { get; set; }
	public int OverSamplingMax
	{
		get
		{
			return _overSamplingMax;
		}
		set
		{
			if (_overSamplingMax != value)
			{
				_overSamplingMax = value;
				Changed = true;
			}
		}
	}
	/// <summary>
	/// Zeroed by Start and raised once per passing tick in OverSampling; it is not saved.
	/// </summary>
	public int OverSamplingCounter { get; set; }
	public bool EnableConstantPumpCurrent
	{
		get
		{
			return _enableConstantPumpCurrent;
		}
		set
		{
			if (_enableConstantPumpCurrent != value)
			{
				_enableConstantPumpCurrent = value;
				Changed = true;
			}
		}
	}
	public double ConstantPumpCurrent1
	{
		get
		{
			return _constantPumpCurrent1;
		}
		set
		{
			if (_constantPumpCurrent1 != value)
			{
				_constantPumpCurrent1 = value;
				Changed = true;
			}
		}
	}
	public bool EnableConstantPumpCurrent1
	{
		get
		{
			return _enableConstantPumpCurrent1;
		}
		set
		{
			if (_enableConstantPumpCurrent1 != value)
			{
				_enableConstantPumpCurrent1 = value;
				Changed = true;
			}
		}
	}
	public int EnableAltCurrentId1
	{
		get
		{
			return _enableAltCurrentId1;
		}
		set
		{
			if (_enableAltCurrentId1 != value)
			{
				_enableAltCurrentId1 = value;
				Changed = true;
			}
		}
	}
	public double ConstantPumpCurrent2
	{
		get
		{
			return _constantPumpCurrent2;
		}
		set
		{
			if (_constantPumpCurrent2 != value)
			{
				_constantPumpCurrent2 = value;
				Changed = true;
			}
		}
	}
	public bool EnableConstantPumpCurrent2
	{
		get
		{
			return _enableConstantPumpCurrent2;
		}
		set
		{
			if (_enableConstantPumpCurrent2 != value)
			{
				_enableConstantPumpCurrent2 = value;
				Changed = true;
			}
		}
	}
	public int EnableAltCurrentId2
	{
		get
		{
			return _enableAltCurrentId2;
		}
		set
		{
			if (_enableAltCurrentId2 != value)
			{
				_enableAltCurrentId2 = value;
				Changed = true;
			}
		}
	}
	public double ConstantPumpCurrent3
	{
		get
		{
			return _constantPumpCurrent3;
		}
		set
		{
			if (_constantPumpCurrent3 != value)
			{
				_constantPumpCurrent3 = value;
				Changed = true;
			}
		}
	}
	public bool EnableConstantPumpCurrent3
	{
		get
		{
			return _enableConstantPumpCurrent3;
		}
		set
		{
			if (_enableConstantPumpCurrent3 != value)
			{
				_enableConstantPumpCurrent3 = value;
				Changed = true;
			}
		}
	}
	public int EnableAltCurrentId3
	{
		get
		{
			return _enableAltCurrentId3;
		}
		set
		{
			if (_enableAltCurrentId3 != value)
			{
				_enableAltCurrentId3 = value;
				Changed = true;
			}
		}
	}
	#endregion

	#region Published events:
	/// <summary>
	/// Raised from timer ticks and transmitter completions. OnStartError also covers failures after
	/// the start, such as failed reads during polling, oversampling or the meter zero read.
	/// </summary>
	public event OnStartErrorEventHandler OnStartError;
	public event OnStartedEventHandler OnStarted;
	public event OnFinishedEventHandler OnFinished;
	public event OnUpdatedEventHandler OnUpdated;
	public event OnPIDCurrentUpdatedEventHandler OnPIDCurrentUpdated;
	public event OnAbortedByUserEventHandler OnAbortedByUser;
	public event OnZeroFlowErrorHandler OnZeroFlowError;
	public event OnWaitingForRemoteStartHandler OnWaitingForRemoteStart;
	#endregion

	private System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer();
	private const int ITMID_STATUS = 11;
    /// <summary>
    /// Bit in the status item that must be set for a start to count and whose clearing ends the
    /// Executing phase.
    /// </summary>
    private const int MASK_ZEROCAL = 0x02;
	private const int MASK_BATCH = 0x0010;
	private const int ITMID_METERZERO = 20;
	private const int ITMID_START_ZERO = 21;
	private const int ITMID_STOP_ZERO = 22;
	private const int ITMID_ZEROPROGRESS_COUNTER = 28;
	private const int ITMID_ZEROSTARTLIMIT = 29;
	private const int ITMID_MAXFLOWRATE = 47;
	private const int ITMID_FLOWRATE = 59;
	private const int ITMID_FLOWRATE_PERCENTAGE = 58;
	private const int ITMID_PWLEVEL = 140;
	private const int ITMID_PIDSETPOINT = 151;
	private const int ITMID_PIDENABLED = 150;
	private const int ITMID_APPCONTROL = 299;
	/// <summary>
	/// Values of CurrentOutputId that ReadPIDCurrent recognises; the switch there uses the same
	/// numbers as literals.
	/// </summary>
	private const int ITMID_CURSETUP_1 = 123;
	private const int ITMID_CURSETUP_2 = 124;
	private const int ITMID_CURSETUP_3 = 230;
	private const int ITMID_CURRENTOUT_1 = 120;
	private const int ITMID_CURRENTOUT_2 = 121;
	private const int ITMID_CURRENTOUT_3 = 229;
	/// <summary>
	/// Used only by the constructor; Load may override both limits.
	/// </summary>
	private const int DefPreSampleMax = 10;
	private const int DefOverSampleMax = 10;

	/// <summary>
	/// All tick work goes through HandleTimerTick, which Start also calls directly for the first
	/// round.
	/// </summary>
	private void mTimer_Tick(object sender, EventArgs e)
	{
		HandleTimerTick();
	}
}
}
