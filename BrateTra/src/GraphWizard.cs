/*
 * Runs a three-page wizard that edits a cloned graph item list: the first page holds the item list
 * editor, the second an appearance grid (chart and axis, colour, unit, decimals) and the third the
 * data logger timing, autosave and X-axis unit settings. The constructors clone the list, install
 * the editor, load the localized texts and then copy the list into the controls. The Load handler
 * re-themes the form and shows the settings again. Moving forward from the first page recolours
 * the items and rebuilds the grid. Finish copies every control back into the clone and hides the
 * form with OK, so the caller reads ItemList and AxisXUnit afterwards. Cancel hides the form
 * without copying the controls back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Sizer;
using WSD9Wizard;
using TelsaVan;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;


namespace BrateTra
{
/// <summary>
/// The form is hidden, not closed, on both Finish and Cancel, so DialogResult, ItemList and
/// AxisXUnit can still be read once the wizard returns.
/// </summary>
public class GraphWizard : ChildRibbonForm
{
	/// <summary>
	/// Each HKey constant is a key passed, together with the form's Name, to
	/// Globals.Localizer.GetText to fetch one translated string.
	/// </summary>
	private const string HKeyformTitle = "formTitle";
	private const string HKeybutNext = "butNext";
	private const string HKeybutBack = "butBack";
	private const string HKeybutCancel = "butCancel";
	private const string HKeybutFinsh = "butFinsh";
	private const string HKeywizStepStartTitle = "wizStepStartTitle";
	private const string HKeywizStepStartSubTitle = "wizStepStartSubTitle";
	private const string HKeywizStepAppearanceTitle = "wizStepAppearanceTitle";
	private const string HKeywizStepApperanceSubTitle = "wizStepApperanceSubTitle";
	private const string HKeyfgItemsCol0 = "fgItemsCol0";
	private const string HKeyfgItemsCol1 = "fgItemsCol1";
	private const string HKeyfgItemsCol2 = "fgItemsCol2";
	private const string HKeyfgItemsCol3 = "fgItemsCol3";
	private const string HKeyfgItemsCol4 = "fgItemsCol4";
	private const string HKeyfgItemsCol5 = "fgItemsCol5";
	private const string HKeyfgItemsCol6 = "fgItemsCol6";
	private const string HKeyfgItemsCol7 = "fgItemsCol7";
	private const string HKeywizStepFinishTitle = "wizStepFinishTitle";
	private const string HKeywizStepFinishSubTitle = "wizStepFinishSubTitle";
	private const string HKeygrpTimer = "grpTimer";
	private const string HKeylblSampleTime = "lblSampleTime";
	private const string HKeylblSampleTimeUnit = "lblSampleTimeUnit";
	private const string HKeylblMode = "lblMode";
	private const string HKeylblStart = "lblStart";
	private const string HKeylblFinish = "lblFinish";
	private const string HKeylblInterval = "lblInterval";
	private const string HKeylblIntervalUnit = "lblIntervalUnit";
	private const string HKeygrpAutoSave = "grpAutoSave";
	private const string HKeylblFileName = "lblFileName";
	private const string HKeybutBrowseTTip = "butBrowseTTip";
	private const string HKeychkAppend = "chkAppend";
	private const string HKeychkAutoStart = "chkAutoStart";
	private const string HKeydlogMode0 = "dlogMode0";
	private const string HKeydlogMode1 = "dlogMode1";
	private const string HKeydlogMode2 = "dlogMode2";
	private const string HKeylblTimeUnits = "lblTimeUnits";
	private const string HKeyTimeUnit0 = "txtTimeUnit0";
	private const string HKeyTimeUnit1 = "txtTimeUnit1";
	private const string HKeyTimeUnit2 = "txtTimeUnit2";
	private const string HKeyTimeUnit3 = "txtTimeUnit3";

	/// <summary>
	/// Section for the save-dialog texts; it is used in place of this form's Name, so the filter
	/// and dialog title come from that section.
	/// </summary>
	private const string HSecGraph = "DualGraphForm";
	private const string HkeysavePFTitle = "savePFTitle";
	private const string HkeyfilterGraphFiles = "filterGraphFiles";

	/// <summary>
	/// Column positions in the appearance grid. Every SetData and GetData call uses these values as
	/// column indices, and ColumnCount, kept last, is the number of columns that InitAppearanceGrid
	/// creates.
	/// </summary>
	private enum fgItemsColNamesEnum
	{
		Graph1Y1 = 0
		, Graph1Y2
		, Graph2Y1
		, Graph2Y2
		, AxisName
		, AxisColor
		, Unit
		, Decimals
		, ColumnCount
	}


	/// <summary>
	/// Working copy made by Initialization; every edit goes here, and the ItemList property returns
	/// it, so the caller's own list is not written to.
	/// </summary>
	private WSD9ItemList mItemList;
	private int mRefreshTime;

	/// <summary>
	/// The transmitter set and the selected transmitter handed to the item list editor; with items
	/// they come from the first element, otherwise from the list default or the globals.
	/// </summary>
	private WSD9Transmitters mTransmitters;
	private IWSD9Transmitter mTransmitter;

	/// <summary>
	/// Optional chart; when given, the finish page shows a link that opens its property dialog.
	/// </summary>
	private C1.Win.C1Chart.C1Chart mGraph;

	/// <summary>
	/// Set to true when an appearance cell starts an edit or a new colour is picked in the colour
	/// dialog.
	/// </summary>
	private bool mAppearanceChanged;

    private System.ComponentModel.IContainer components;
    private WSD9Wizard.Wizard wizSettings;
    private WSD9Wizard.WizardPage wizStepStart;
    private WSD9Wizard.WizardHeader wizHeaderStart;
    private WSD9Wizard.WizardPage wizStepFinish;
    private TelsaVan.WSD9ItemListEditor itmListEditor;
    private WSD9Wizard.WizardHeader wizHeaderFinish;
    private C1.Win.C1InputPanel.InputLabel inputLabel1;
    private C1.Win.C1InputPanel.InputLabel inputLabel2;
    private System.Windows.Forms.GroupBox grpTimer;
    private System.Windows.Forms.ComboBox cmbMode;
    private System.Windows.Forms.Label lblMode;
    private System.Windows.Forms.Label lblSampleTimeUnit;
    private System.Windows.Forms.NumericUpDown nudSampleTime;
    private System.Windows.Forms.Label lblSampleTime;
    private System.Windows.Forms.DateTimePicker dtFinishTime;
    private System.Windows.Forms.DateTimePicker dtFinishDate;
    private System.Windows.Forms.Label lblFinish;
    private System.Windows.Forms.DateTimePicker dtStartTime;
    private System.Windows.Forms.DateTimePicker dtStartDate;
    private System.Windows.Forms.Label lblStart;
    private System.Windows.Forms.GroupBox grpAutoSave;
    private System.Windows.Forms.TextBox txtFileName;
    private System.Windows.Forms.Label lblFileName;
    private System.Windows.Forms.Label lblIntervalUnit;
    private System.Windows.Forms.NumericUpDown nudInterval;
    private System.Windows.Forms.Label lblInterval;
    private System.Windows.Forms.Button butBrowse;
    private System.Windows.Forms.CheckBox chkAutoStart;
    private System.Windows.Forms.CheckBox chkAppend;
    private System.Windows.Forms.ToolTip ttipbutBrowse;
    private System.Windows.Forms.LinkLabel lnkShowGraphProperties;
    private WizardPage wizStepAppearance;
    private WizardHeader wizHeaderAppearance;
    private C1.Win.C1FlexGrid.C1FlexGrid fgItems;
    private System.Windows.Forms.ComboBox cmbTimeUnits;
    private System.Windows.Forms.Label lblTimeUnits;

	/// <summary>
	/// Builds the wizard without a chart, which hides the graph properties link.
	/// </summary>
	public GraphWizard(WSD9ItemList ItemList, int RefreshTime)
	{
        InitializeComponent();
		mGraph = null;
		Initialization(ItemList, RefreshTime);
	}

	/// <summary>
	/// Builds the wizard for an existing chart; the link on the finish page then opens that chart's
	/// properties.
	/// </summary>
	public GraphWizard(WSD9ItemList ItemList, int RefreshTime, C1.Win.C1Chart.C1Chart graph)
	{
        InitializeComponent();
		mGraph = graph;
		Initialization(ItemList, RefreshTime);
	}

	/// <summary>
	/// The order matters: the list is cloned first, the editor is installed on the clone, and then
	/// SetLanguage fills the combo boxes before ShowSettings selects entries in them.
	/// </summary>
	private void Initialization(WSD9ItemList ItemList, int RefreshTime)
	{
		if (mAppearanceChanged == false)
		{
			mAppearanceChanged = false;
		}
		// Cloning means edits made in the wizard do not reach the caller's list unless the caller
		// takes ItemList back.
		mItemList = ItemList.Clone();
		mRefreshTime = RefreshTime;

		if (mItemList != null && mItemList.Count > 0)
		{
			// With items, the first element's transmitter and its Parent collection set the
			// editor's context, so the list is edited against that transmitter set.
			mTransmitter = mItemList[0].Transmitter;
			mTransmitters = mTransmitter.Parent;

			itmListEditor.Install(mTransmitters, mTransmitter, mItemList, Globals.Settings.AppFolderGraph);
		}
		else
		{
			// With an empty list, the transmitter is the list's DefaultTransmitter if set, else
			// the first global transmitter, else null; the editor gets no list at install time.
			mTransmitters = Globals.Transmitters;
			if (mItemList.DefaultTransmitter != null)
				mTransmitter = mItemList.DefaultTransmitter;
			else if (mTransmitters.Count > 0)
				mTransmitter = mTransmitters[0];
			else
				mTransmitter = null;

			itmListEditor.Install(mTransmitters, mTransmitter, null, Globals.Settings.AppFolderGraph);
		}
		// Passing this.Name makes the editor read its texts from this form's localizer section.
		itmListEditor.SetLanguage(Globals.Localizer.Languages.ActiveLanguageID, Globals.Localizer.FileName, this.Name, Globals.Settings.UIVisualStyle);

		if (mGraph != null)
		{
			lnkShowGraphProperties.Visible = true;
		}
		else
		{
			lnkShowGraphProperties.Visible = false;
		}
		// Given the clone again after Install, so the editor works on the same object that
		// SaveSettings later fills.
		itmListEditor.ItemList = mItemList;
		SetLanguage();
		ShowSettings();
	}

	private void GraphWizard_Load(object sender, EventArgs e)
	{
		ChangeTheme();
		// ChangeTheme refills the combo boxes, which drops their selections, and the caller sets
		// AxisXUnit after the constructor: the settings are shown again.
		ShowSettings();

	}

	/// <summary>
	/// Reloads every caption from the localizer. Both combo boxes are cleared and refilled, which
	/// drops their selections, so ShowSettings has to run afterwards. The order of the Add calls
	/// fixes the index-to-enum mapping used elsewhere.
	/// </summary>
	private void SetLanguage()
	{
		this.Text = Globals.Localizer.GetText(this.Name, HKeyformTitle);
		wizSettings.UIStringBack = Globals.Localizer.GetText(this.Name, HKeybutBack);
		wizSettings.UIStringNext = Globals.Localizer.GetText(this.Name, HKeybutNext);
		wizSettings.UIStringCancel = Globals.Localizer.GetText(this.Name, HKeybutCancel);
		wizSettings.UIStringFinish = Globals.Localizer.GetText(this.Name, HKeybutFinsh);

		wizHeaderStart.TitleText = Globals.Localizer.GetText(this.Name, HKeywizStepStartTitle);
		wizHeaderStart.DescriptionText = Globals.Localizer.GetText(this.Name, HKeywizStepStartSubTitle);

		wizHeaderAppearance.TitleText = Globals.Localizer.GetText(this.Name, HKeywizStepAppearanceTitle);
		wizHeaderAppearance.DescriptionText = Globals.Localizer.GetText(this.Name, HKeywizStepApperanceSubTitle);

		wizHeaderFinish.TitleText = Globals.Localizer.GetText(this.Name, HKeywizStepFinishTitle);
		wizHeaderFinish.DescriptionText = Globals.Localizer.GetText(this.Name, HKeywizStepFinishSubTitle);

		grpTimer.Text = Globals.Localizer.GetText(this.Name, HKeygrpTimer);
		lblSampleTime.Text = Globals.Localizer.GetText(this.Name, HKeylblSampleTime);
		lblSampleTimeUnit.Text = Globals.Localizer.GetText(this.Name, HKeylblSampleTimeUnit);
		lblMode.Text = Globals.Localizer.GetText(this.Name, HKeylblMode);
		lblStart.Text = Globals.Localizer.GetText(this.Name, HKeylblStart);
		lblFinish.Text = Globals.Localizer.GetText(this.Name, HKeylblFinish);
		lblInterval.Text = Globals.Localizer.GetText(this.Name, HKeylblInterval);
		lblIntervalUnit.Text = Globals.Localizer.GetText(this.Name, HKeylblIntervalUnit);

		grpAutoSave.Text = Globals.Localizer.GetText(this.Name, HKeygrpAutoSave);
		lblFileName.Text = Globals.Localizer.GetText(this.Name, HKeylblFileName);
		chkAppend.Text = Globals.Localizer.GetText(this.Name, HKeychkAppend);

		ttipbutBrowse.SetToolTip(butBrowse, Globals.Localizer.GetText(this.Name, HKeybutBrowseTTip));

		chkAutoStart.Text = Globals.Localizer.GetText(this.Name, HKeychkAutoStart);

		lblTimeUnits.Text = Globals.Localizer.GetText(Name, HKeylblTimeUnits);
		// Four entries, in AxisXUnitEnum order; ShowSettings and SaveSettings treat the index as
		// that enum value.
		cmbTimeUnits.Items.Clear();
		cmbTimeUnits.Items.Add(Globals.Localizer.GetText(Name, HKeyTimeUnit0));
		cmbTimeUnits.Items.Add(Globals.Localizer.GetText(Name, HKeyTimeUnit1));
		cmbTimeUnits.Items.Add(Globals.Localizer.GetText(Name, HKeyTimeUnit2));
		cmbTimeUnits.Items.Add(Globals.Localizer.GetText(Name, HKeyTimeUnit3));
		
		// Three entries, in DataLoggerModeEnum order; clearing raises cmbMode_SelectedIndexChanged
		// with index -1, and that handler ignores it.
		cmbMode.Items.Clear();
		cmbMode.Items.Add(Globals.Localizer.GetText(this.Name, HKeydlogMode0));
		cmbMode.Items.Add(Globals.Localizer.GetText(this.Name, HKeydlogMode1));
		cmbMode.Items.Add(Globals.Localizer.GetText(this.Name, HKeydlogMode2));
	}

	/// <summary>
	/// Copies the clone into every control of the finish and appearance pages. It runs in
	/// Initialization and again on Load, so it must tolerate being called twice.
	/// </summary>
	private void ShowSettings()
	{
		// The picker has one decimal place and a 0.1 s minimum, so a stored sample time below 0.1
		// s or with finer fractions does not fit it; the list keeps whole TimeSpans while the form
		// shows seconds.
		nudSampleTime.Value = (decimal)mItemList.SampleTime.TotalSeconds;
		// The combo box index is the enum value itself, so the item order added in SetLanguage
		// must match DataLoggerModeEnum; an out-of-range value throws here.
		cmbMode.SelectedIndex = (int)mItemList.Mode;
		// Depending on the mode, this can also write default start and finish times into the list.
		ShowControlTime(mItemList.Mode);

		txtFileName.Text = mItemList.FileName;
		chkAppend.Checked = mItemList.AppendSamples;
		chkAutoStart.Checked = mItemList.AutoStart;

		// Relies on SetLanguage having filled the four time-unit entries first, in the same order
		// as AxisXUnitEnum.
		cmbTimeUnits.SelectedIndex = (int)AxisXUnit;

		// The grid is rebuilt from scratch: InitAppearanceGrid resets the row count to the single
		// header row, so ShowAppearanceGrid can append without duplicating rows.
		InitAppearanceGrid(fgItems);
		ShowAppearanceGrid(mItemList, fgItems);
	}

	/// <summary>
	/// Fills and enables the start, finish and interval controls for one mode. For example, in
	/// FromStartToFinish at 10:00 with both times unset, start becomes 10:03 today and finish 10:00
	/// tomorrow, and both are stored back in the list.
	/// </summary>
	private void ShowControlTime(WSD9ItemList.DataLoggerModeEnum mode)
	{
		// A single reading of the clock, so the start and finish defaults in one call share the
		// same base moment.
		DateTime dt = DateTime.Now;
		switch (mode)
		{
			case WSD9ItemList.DataLoggerModeEnum.FromStartToFinish:
				// An OLE Automation date of -1 is used as the "not set" marker; only then is a
				// default start three minutes from now filled in.
				if (mItemList.StartAt.ToOADate() == -1)
				{
					mItemList.StartAt = dt.AddMinutes(3);
				}
				dtStartDate.Value = mItemList.StartAt.Date;
				dtStartDate.Enabled = true;
				// The date and time pickers are fed separately; SaveSettings joins the date part
				// of one with the time of day of the other.
				dtStartTime.Value = mItemList.StartAt;
				dtStartTime.Enabled = true;

				if (mItemList.FinishAt.ToOADate() == -1)
				{
					// Default finish, when unset, is 24 hours after now, which gives a one-day
					// period.
					mItemList.FinishAt = dt.AddHours(24);
				}
				dtFinishDate.Value = mItemList.FinishAt.Date;
				dtFinishDate.Enabled = true;
				dtFinishTime.Value = mItemList.FinishAt;
				dtFinishTime.Enabled = true;

				// NumericUpDown throws ArgumentOutOfRangeException for a value outside its range;
				// the designer sets this box to 1 through 100000000 seconds.
				nudInterval.Value = (decimal)mItemList.Interval.TotalSeconds;
				// In FromStartToFinish mode the interval is shown but not editable; SaveSettings still writes
				// the displayed value back.
				nudInterval.Enabled = false;
				break;

			case WSD9ItemList.DataLoggerModeEnum.FromStartForInterval:
				if (mItemList.StartAt.ToOADate() == -1)
				{
					mItemList.StartAt = dt.AddMinutes(3);
				}
				dtStartDate.Value = mItemList.StartAt.Date;
				dtStartDate.Enabled = true;
				dtStartTime.Value = mItemList.StartAt;
				dtStartTime.Enabled = true;

				// FromStartForInterval mode has no finish time, so the finish pickers just show the current
				// moment, disabled, and their values are never saved for this mode.
				dtFinishDate.Value = dt.Date;
				dtFinishDate.Enabled = false;
				// DateTime.Now is already local time, so the finish time picker shows the same
				// moment as the date picker's day.
				dtFinishTime.Value = dt.ToLocalTime();
				dtFinishTime.Enabled = false;

				nudInterval.Value = (decimal)mItemList.Interval.TotalSeconds;
				nudInterval.Enabled = true;
				break;

			case WSD9ItemList.DataLoggerModeEnum.FreeRun:
			default:
				// On demand, every timing control is disabled and shows only the current time;
				// SaveSettings leaves StartAt, FinishAt and Interval untouched for this mode.
				dtStartDate.Value = dt.Date;
				dtStartDate.Enabled = false;
				dtStartTime.Value = dt.ToLocalTime();
				dtStartTime.Enabled = false;
				dtFinishDate.Value = dt.Date;
				dtFinishDate.Enabled = false;
				dtFinishTime.Value = dt.ToLocalTime();
				dtFinishTime.Enabled = false;

				nudInterval.Value = (decimal)mItemList.Interval.TotalSeconds;
				nudInterval.Enabled = false;
				break;
		}
	}

	/// <summary>
	/// Copies every control back into the cloned list; it only runs when the wizard finishes, so
	/// cancelling leaves the clone unchanged by these controls.
	/// </summary>
	private void SaveSettings()
	{
		// Mono's NumericUpDown does not count the first key typed after it shows a value as an
		// edit, so Value would keep the number shown before: each box is given its typed text
		// again, which it then takes.
		foreach (NumericUpDown nud in new NumericUpDown[] { nudSampleTime, nudInterval })
		{
			string typed = nud.Text;
			nud.Text = "";
			nud.Text = typed;
		}
		// Seconds become a TimeSpan, e.g. 1.5 gives 00:00:01.5.
		mItemList.SampleTime = TimeSpan.FromSeconds((double)nudSampleTime.Value);
		// With no selection the mode already held in the list is kept.
		if (cmbMode.SelectedIndex > -1)
		{
			// The index maps to the enum through the item order that SetLanguage uses.
			mItemList.Mode = (WSD9ItemList.DataLoggerModeEnum)cmbMode.SelectedIndex;
		}
		// Only the fields used by the chosen mode are written; the others keep what the list
		// already held.
		switch (mItemList.Mode)
		{
			case WSD9ItemList.DataLoggerModeEnum.FromStartToFinish:
				// Date plus the picker's time of day in seconds, e.g. 5 March 00:00 plus 13:30:00
				// (48600 s) gives 5 March 13:30.
				mItemList.StartAt = dtStartDate.Value.Date.AddSeconds(dtStartTime.Value.TimeOfDay.TotalSeconds);
				// Built the same way as StartAt: the finish date at midnight plus the time of day
				// from the finish time picker.
				mItemList.FinishAt = dtFinishDate.Value.Date.AddSeconds(dtFinishTime.Value.TimeOfDay.TotalSeconds);
				mItemList.Interval = TimeSpan.FromSeconds((double)nudInterval.Value);
				break;

			case WSD9ItemList.DataLoggerModeEnum.FromStartForInterval:
				mItemList.StartAt = dtStartDate.Value.Date.AddSeconds(dtStartTime.Value.TimeOfDay.TotalSeconds);
				// In FromStartForInterval mode FinishAt is not written, so it keeps its earlier
				// value.
				mItemList.Interval = TimeSpan.FromSeconds((double)nudInterval.Value);
				break;

			case WSD9ItemList.DataLoggerModeEnum.FreeRun:
				break;
			default:
				break;
		}

		// An empty text box stores an empty file name.
		mItemList.FileName = txtFileName.Text;
		mItemList.AppendSamples = chkAppend.Checked;
		mItemList.AutoStart = chkAutoStart.Checked;

		// Appearance rows are written into the list elements before the list is flagged as
		// changed.
		SaveAppearanceChanges();
		// Read only after SaveAppearanceChanges; the index maps to AxisXUnitEnum through the order
		// set in SetLanguage.
		int unit = cmbTimeUnits.SelectedIndex;
		// Any selection outside the filled entries, including none (-1), falls back to seconds.
		if (unit >= 0 && unit < cmbTimeUnits.Items.Count)
			AxisXUnit = (GraphOptions.AxisXUnitEnum)unit;
		else
			AxisXUnit = GraphOptions.AxisXUnitEnum.Seconds;


		// Marked as changed whenever Finish is pressed, whether or not a value differs.
		mItemList.Changed = true;
	}

	/// <summary>
	/// Gets the list
	/// </summary>
	public WSD9ItemList ItemList
	{
		get
		{
			return mItemList;
		}
		set
		{
			mItemList = value;
		}
	}

	public int RefreshTime
	{
		get;
		set;
	}

	/// <summary>
	/// Forwards to the editor's Enabled, so false locks the first page's list editing but still
	/// lets the user step through the wizard.
	/// </summary>
	public bool AllowChangeItemList
	{
		get
		{
			return itmListEditor.Enabled;
		}
		set
		{
			itmListEditor.Enabled = value;
		}
	}

	/// <summary>
	/// Set by the caller to preselect the X-axis unit before the form loads; SaveSettings
	/// overwrites it from the combo box on Finish.
	/// </summary>
	public GraphOptions.AxisXUnitEnum AxisXUnit
	{
		get;
		set;
	}

	/// <summary>
	/// Builds the label shown in the axis-name column: transmitter index, item title and the unit
	/// of the item's first variable, e.g. "TXM3:Pressure[bar]".
	/// </summary>
	public string GetItemFullName(WSD9ItemListElement element)
	{
		// Assumes the item has at least one variable; an item with none throws here.
		string unit = element.Transmitter.GetUnit(element.Item, element.Item.Variables[0]).Title;
		// {0:d} prints the transmitter index as a plain integer.
		return string.Format("TXM{0:d}:{1}[{2}]", element.Transmitter.Index, element.Item.TitleForList, unit);
	}

	#region FlexGrid
	/// <summary>
	/// Defines the eight appearance columns: four check columns (two charts times two axes), a
	/// read-only name, a colour button, an editable unit and the decimals. It can run many times on
	/// the same grid.
	/// </summary>
	private void InitAppearanceGrid(C1.Win.C1FlexGrid.C1FlexGrid grid)
	{
		// Column indices used below must match fgItemsColNamesEnum, and ColumnCount sets how many
		// columns exist.
		grid.Cols.Count = (int)fgItemsColNamesEnum.ColumnCount;
		grid.Cols.Fixed = 0;
		grid.Rows.Fixed = 1;
		// Drops every data row, keeping only the header row, so a repeated call starts empty.
		grid.Rows.Count = grid.Rows.Fixed;

		int colIdx = 0;
		string strCaption = string.Empty;

		// Graph1-Y1
		grid.Cols[colIdx].DataType = typeof(bool);
		// The caption joins a chart text (Col0 or Col1) with an axis text (Col2 or Col3), e.g.
		// "chart 1-Y1".
		strCaption = string.Format("{0}-{1}"
			, Globals.Localizer.GetText(this.Name, HKeyfgItemsCol0)
			, Globals.Localizer.GetText(this.Name, HKeyfgItemsCol2));
		grid.Cols[colIdx].Caption = strCaption;
		grid.Cols[colIdx].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
		grid.Cols[colIdx].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
		grid.Cols[colIdx].AllowEditing = true;

		// Graph1-Y2
		colIdx = 1;
		grid.Cols[colIdx].DataType = typeof(bool);
		strCaption = string.Format("{0}-{1}"
			, Globals.Localizer.GetText(this.Name, HKeyfgItemsCol0)
			, Globals.Localizer.GetText(this.Name, HKeyfgItemsCol3));
		grid.Cols[colIdx].Caption = strCaption;
		grid.Cols[colIdx].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
		grid.Cols[colIdx].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
		grid.Cols[colIdx].AllowEditing = true;

		// Graph2-Y1
		colIdx = 2;
		strCaption = string.Format("{0}-{1}"
			, Globals.Localizer.GetText(this.Name, HKeyfgItemsCol1)
			, Globals.Localizer.GetText(this.Name, HKeyfgItemsCol2));
		grid.Cols[colIdx].DataType = typeof(bool);
		grid.Cols[colIdx].Caption = strCaption;
		grid.Cols[colIdx].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
		grid.Cols[colIdx].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
		grid.Cols[colIdx].AllowEditing = true;
		grid.Cols[colIdx].Visible = true;

		// Graph2-Y2
		colIdx = 3;
		grid.Cols[colIdx].DataType = typeof(bool);
		strCaption = string.Format("{0}-{1}"
			, Globals.Localizer.GetText(this.Name, HKeyfgItemsCol1)
			, Globals.Localizer.GetText(this.Name, HKeyfgItemsCol3));
		grid.Cols[colIdx].Caption = strCaption;
		grid.Cols[colIdx].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
		grid.Cols[colIdx].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
		grid.Cols[colIdx].AllowEditing = true;
		grid.Cols[colIdx].Visible = true;

		// Axis title
		colIdx = 4;
		grid.Cols[colIdx].DataType = typeof(string);
		grid.Cols[colIdx].Caption = Globals.Localizer.GetText(this.Name, HKeyfgItemsCol4);
		grid.Cols[colIdx].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
		grid.Cols[colIdx].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
		// The name is computed by GetItemFullName and is never written back, so it is read-only.
		grid.Cols[colIdx].AllowEditing = false;

		// Axis Color
		colIdx = 5;
		grid.Cols[colIdx].DataType = typeof(Color);
		grid.Cols[colIdx].Caption = Globals.Localizer.GetText(this.Name, HKeyfgItemsCol5);
		grid.Cols[colIdx].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
		grid.Cols[colIdx].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
		grid.Cols[colIdx].AllowEditing = true;
		// "..." makes the cell show an ellipsis button; a click raises CellButtonClick, which
		// opens the colour dialog.
		grid.Cols[colIdx].ComboList = "...";		// button dlg

		// Axis unit
		colIdx = 6;
		// Free text, but BeforeEdit replaces the combo list for each row; SaveAppearanceChanges
		// matches the entry against the unit titles.
		grid.Cols[colIdx].DataType = typeof(string);
		grid.Cols[colIdx].Caption = Globals.Localizer.GetText(this.Name, HKeyfgItemsCol6);
		grid.Cols[colIdx].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
		grid.Cols[colIdx].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
		grid.Cols[colIdx].AllowEditing = true;

		// Axis Decimals
		colIdx = 7;
		// Decimal places are held as int so SaveAppearanceChanges can cast the value back
		// directly.
		grid.Cols[colIdx].DataType = typeof(int);
		grid.Cols[colIdx].Caption = Globals.Localizer.GetText(this.Name, HKeyfgItemsCol7);
		grid.Cols[colIdx].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
		grid.Cols[colIdx].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
		grid.Cols[colIdx].AllowEditing = true;

		grid.ExtendLastCol = true;
		// Turns editing on for the grid as a whole; the designer creates the grid with editing
		// off.
		grid.AllowEditing = true;
	}

	/// <summary>
	/// Adds one row per list element; the element is kept in the row's UserData so
	/// SaveAppearanceChanges can write back to the same object.
	/// </summary>
	private void ShowAppearanceGrid(WSD9ItemList itemList, C1.Win.C1FlexGrid.C1FlexGrid grid)
	{
		foreach (var element in itemList)
		{
			// New rows are appended after the header row, since InitAppearanceGrid has just
			// removed every data row.
			C1.Win.C1FlexGrid.Row row = grid.Rows.Add();
			// Each chart gets a pair of check columns, at most one set: the list holds one axis or
			// hidden per chart.
			switch (element.VisibilityChart1)
			{
				case WSD9ItemListElement.VisibilityEnum.ShowOnY1:
					grid.SetData(row.Index, (int)fgItemsColNamesEnum.Graph1Y1, true);
					grid.SetData(row.Index, (int)fgItemsColNamesEnum.Graph1Y2, false);
					break;

				case WSD9ItemListElement.VisibilityEnum.ShowOnY2:
					grid.SetData(row.Index, (int)fgItemsColNamesEnum.Graph1Y1, false);
					grid.SetData(row.Index, (int)fgItemsColNamesEnum.Graph1Y2, true);
					break;

				case WSD9ItemListElement.VisibilityEnum.Hidden:
				default:
					grid.SetData(row.Index, (int)fgItemsColNamesEnum.Graph1Y1, false);
					grid.SetData(row.Index, (int)fgItemsColNamesEnum.Graph1Y2, false);
					break;
			}
			switch (element.VisibilityChart2)
			{
				case WSD9ItemListElement.VisibilityEnum.ShowOnY1:
					grid.SetData(row.Index, (int)fgItemsColNamesEnum.Graph2Y1, true);
					grid.SetData(row.Index, (int)fgItemsColNamesEnum.Graph2Y2, false);
					break;

				case WSD9ItemListElement.VisibilityEnum.ShowOnY2:
					grid.SetData(row.Index, (int)fgItemsColNamesEnum.Graph2Y1, false);
					grid.SetData(row.Index, (int)fgItemsColNamesEnum.Graph2Y2, true);
					break;

				case WSD9ItemListElement.VisibilityEnum.Hidden:
				default:
					grid.SetData(row.Index, (int)fgItemsColNamesEnum.Graph2Y1, false);
					grid.SetData(row.Index, (int)fgItemsColNamesEnum.Graph2Y2, false);
					break;
			}

			grid.SetData(row.Index, (int)fgItemsColNamesEnum.AxisName, GetItemFullName(element));
			// The colour cell carries both a swatch image and the Color value;
			// SaveAppearanceChanges reads back the value.
			grid.SetCellImage(row.Index, (int)fgItemsColNamesEnum.AxisColor, MakeBitmap(element.PenColor, 16, 16));
			grid.SetData(row.Index, (int)fgItemsColNamesEnum.AxisColor, element.PenColor);

			// Shows the title of the first variable's current unit; like GetItemFullName, this
			// expects at least one variable.
			grid.SetData(row.Index, (int)fgItemsColNamesEnum.Unit, element.Transmitter.GetUnit(element.Item, element.Item.Variables[0]).Title);
			grid.SetData(row.Index, (int)fgItemsColNamesEnum.Decimals, element.Item.Variables[0].Decimals);

			// A height of 20 pixels fits the 16 by 16 colour swatch.
			row.Height = 20;
			row.UserData = element;
		}
		// The first two check columns take their content width; the two chart-2 columns get 20 as
		// the second argument.
		grid.AutoSizeCol(0);
		grid.AutoSizeCol(1);
		grid.AutoSizeCol(2, 20);
		grid.AutoSizeCol(3, 20);
	}

	/// <summary>
	/// Draws a 10x10 black-framed swatch, inset 4 px, in a 16x16 image; the caller owns the
	/// returned bitmap.
	/// </summary>
	private System.Drawing.Image MakeBitmap(Color color, int width, int height)
	{
		Bitmap tempBmp = new Bitmap(width, height);

		Graphics graph = Graphics.FromImage(tempBmp);
		int left = 4;
		int top = 4;
		int cx = 10;
		int cy = 10;

		// An outline of width 10 starting at 4 covers pixels 4 to 14; the fill starts at 5 with
		// width 9, so it covers 5 to 13 inside the black border.
		graph.DrawRectangle(new Pen(Color.Black), left, top, cx, cy);
		graph.FillRectangle(new SolidBrush(color), left + 1, top + 1, cx - 1, cy - 1);
		// Only the Graphics object is released; the bitmap goes to the caller.
		graph.Dispose();


		return tempBmp;
	}

	/// <summary>
	/// Returns the titles of every unit of the first variable's dimension, joined by '|', for use
	/// as a FlexGrid combo list, e.g. "bar|mbar|psi". An empty string means no choices.
	/// </summary>
	private string GetUnits(WSD9ItemListElement element)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		// Returns no choices when the element or its transmitter data is missing, so the unit cell
		// then offers an empty combo list.
		if (element == null || element.Transmitter == null || element.Transmitter.Items == null)
			return string.Empty;

		WSD9Variable v1 = element.Item.Variables[0];
		// Looks up the dimension of the first variable in the transmitter's dimension table; a
		// missing dimension also yields an empty string.
		WSD9Dimension d = element.Transmitter.Dimensions.GetDimension(v1.Dimension);
		if (d != null && d.Units != null)
		{
			foreach (WSD9Unit u in d.Units)
			{
				// Only a unit with ID 0 is written without a leading separator; the code assumes
				// that unit comes first.
				if (u.UnitID == 0)
					sb.Append(u.Title);
				else
					sb.AppendFormat("|{0}", u.Title);
			}
		}
		return sb.ToString();
	}
	/// <summary>
	/// Writes the grid back into the list elements held in each row's UserData; the header row has
	/// no UserData and is skipped.
	/// </summary>
	private bool SaveAppearanceChanges()
	{
		// Walks every row, the header included; the UserData test below filters out rows without a
		// list element.
		foreach (C1.Win.C1FlexGrid.Row row in fgItems.Rows)
		{
			// The exact-type test means only rows added by ShowAppearanceGrid, which store a
			// WSD9ItemListElement, are written back.
			if (fgItems.Rows[row.Index].UserData != null && fgItems.Rows[row.Index].UserData.GetType() == typeof(WSD9ItemListElement))
			{
				WSD9ItemListElement itmelt = fgItems.Rows[row.Index].UserData as WSD9ItemListElement;
				// If both boxes of a chart are checked, Y1 wins.
				if ((bool)fgItems.GetData(row.Index, (int)fgItemsColNamesEnum.Graph1Y1))
				{
					itmelt.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
				}
				else if ((bool)fgItems.GetData(row.Index, (int)fgItemsColNamesEnum.Graph1Y2))
				{
					itmelt.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.ShowOnY2;
				}
				else
					itmelt.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.Hidden;

				if ((bool)fgItems.GetData(row.Index, (int)fgItemsColNamesEnum.Graph2Y1))
				{
					itmelt.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
				}
				else if ((bool)fgItems.GetData(row.Index, (int)fgItemsColNamesEnum.Graph2Y2))
				{
					itmelt.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.ShowOnY2;
				}
				else
					itmelt.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.Hidden;

				// The cast expects a Color in this cell; ShowAppearanceGrid and the colour dialog
				// only ever put Color values there.
				itmelt.PenColor = (Color)fgItems.GetData(row.Index, (int)fgItemsColNamesEnum.AxisColor);

				string units = GetUnits(itmelt);
				string unit_ = (string)fgItems.GetData(row.Index, (int)fgItemsColNamesEnum.Unit);

				// The unit index is the position of the first title that begins with the typed
				// text, ignoring case. No match leaves the unit unchanged; an empty entry matches
				// the first title.
				string[] strseps = units.Split(new char[] { '|' });
				// Worked example: with units "bar|mbar|psi" and the cell "PS", the titles are
				// tried in turn and "psi" matches at index 2, so the variable's Unit becomes 2;
				// "ba" would stop at "bar", index 0.
				int idx = 0;
				foreach (string s in strseps)
				{
					if (s.StartsWith(unit_.Trim(), StringComparison.CurrentCultureIgnoreCase))
					{
						itmelt.Item.Variables[0].Unit = idx;
						break;
					}
					idx++;
				}
				// Decimal places are taken only from -1 to 8; anything else leaves the old
				// setting.
				int newVal = (int)fgItems.GetData(row.Index, (int)fgItemsColNamesEnum.Decimals);
				if (newVal >= -1 && newVal <= 8)
				{
					itmelt.Item.Variables[0].Decimals = (int)fgItems.GetData(row.Index, (int)fgItemsColNamesEnum.Decimals);
				}
			}

		}
		// Always reports success; the caller in SaveSettings ignores the result.
		return true;
	}
	#endregion


	#region DirtyListItemChange
	/// <summary>
	/// Prepares a list freshly edited on the first page for the appearance grid. If nothing is
	/// visible, the first item goes on chart 1 Y1 and the second (or the first again when alone) on
	/// chart 2 Y1. Items sharing the first item's pen colour are then given colours from a
	/// ten-colour palette, wrapping round after the tenth.
	/// </summary>
	private bool SetDirtyListItems(WSD9ItemList itemList)
	{
		bool r = true;

		// Ten colours in a fixed order; the index restarts at the first colour after the tenth.
		List<Color> penColors = new List<Color>();
		penColors.Add(Color.Red);
		penColors.Add(Color.Green);
		penColors.Add(Color.Blue);
		penColors.Add(Color.Pink);
		penColors.Add(Color.Violet);

		penColors.Add(Color.Brown);
		penColors.Add(Color.Cyan);
		penColors.Add(Color.DarkRed);
		penColors.Add(Color.DarkGreen);
		penColors.Add(Color.DarkBlue);			

		// The check is on mItemList while the changes go to the list passed in; the only caller
		// passes mItemList.
		if (mItemList.IsAllHidden() == true && itemList.Count > 0)
		{
			itemList[0].VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
			if (itemList.Count > 1)
			{
				itemList[1].VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
			}
			else
			{
				itemList[0].VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
			}
		}
		// Worked example: colours [Black, Red, Black] give curColor Black, so item 0 turns Red,
		// item 1 is skipped and item 2 turns Green. An eleventh matching item finds i at 10,
		// resets it to 0 and gets Red again.
		Color curColor = Color.Black;
		int i = 0;
		if (mItemList.Count > 0)
		{
			// Only items whose colour equals the first item's colour are recoloured, and the first
			// item is always among them, so distinct colours already chosen are kept.
			curColor = mItemList[0].PenColor;
			foreach (var item in mItemList)
			{
				if (item.PenColor == curColor)
				{
					if (i < penColors.Count)
					{
						item.PenColor = penColors[i];
					}
					else
					{
						i = 0;
						item.PenColor = penColors[i];
					}
					i++;
				}
			}
		}
		return r;
	}
	#endregion

	#region Filename
	/// <summary>
	/// Lets the user pick an autosave file; returns the chosen path, or an empty string on cancel
	/// or error.
	/// </summary>
	private string GetGraphFileName()
	{
		SaveFileDialog dlg = new SaveFileDialog();
		string retValue = string.Empty;
		try
		{
			// Filter and title come from the HSecGraph section, not from this form's own section.
			dlg.Filter = Globals.Localizer.GetText(HSecGraph, HkeyfilterGraphFiles);
			dlg.FilterIndex = 0;
			dlg.Title = Globals.Localizer.GetText(HSecGraph, HkeysavePFTitle);

			// With a saved name the dialog opens on that file; otherwise it starts in the graph
			// folder of the application settings.
			if (ItemList.FileName != string.Empty)
			{
				dlg.FileName = System.IO.Path.GetFileName(ItemList.FileName);
				dlg.InitialDirectory = System.IO.Path.GetFullPath(ItemList.FileName);
			}
			else
			{
				dlg.InitialDirectory = Globals.Settings.AppFolderGraph;
			}

			// Only OK takes the name; every other dialog result gives an empty string.
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				retValue = dlg.FileName;
			}
			else
			{
				retValue = string.Empty;
			}
		}
		catch (Exception exc)
		{
			// Any error from the dialog is shown to the user and treated as a cancel, so the
			// caller gets an empty name.
			MessageBox.Show(exc.Message, Globals.Localizer.GetText(HSecGraph, HkeysavePFTitle), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			retValue = string.Empty;
		}
		// Reached on every path, since the catch does not rethrow.
		dlg.Dispose();
		return retValue;
	}
	#endregion

	// This method is to cope with a odd action of the flexgrid.
	// It cannot uncheck the checkbox in one row and at one col.
	// All, please use this method after checked checkbox.
	private bool HandleItemsCheckbox(C1.Win.C1FlexGrid.RowColEventArgs e)
	{
		bool r = false;
		// Header rows and out-of-range rows are ignored.
		if (e.Row >= fgItems.Rows.Fixed && e.Row < fgItems.Rows.Count)
		{
			// The states of all four boxes are read before any box is changed.
			C1.Win.C1FlexGrid.CheckEnum chkErrorCode1 = fgItems.GetCellCheck(e.Row, (int)fgItemsColNamesEnum.Graph1Y1);
			C1.Win.C1FlexGrid.CheckEnum chkErrorCode2 = fgItems.GetCellCheck(e.Row, (int)fgItemsColNamesEnum.Graph1Y2);

			C1.Win.C1FlexGrid.CheckEnum chkErrorCode3 = fgItems.GetCellCheck(e.Row, (int)fgItemsColNamesEnum.Graph2Y1);
			C1.Win.C1FlexGrid.CheckEnum chkErrorCode4 = fgItems.GetCellCheck(e.Row, (int)fgItemsColNamesEnum.Graph2Y2);
			if (e.Col == (int)fgItemsColNamesEnum.Graph1Y1)
			{
				r = true;
				if (chkErrorCode1 == C1.Win.C1FlexGrid.CheckEnum.Checked && chkErrorCode2 == C1.Win.C1FlexGrid.CheckEnum.Checked)
				{
					// Writing false through the indexer clears the partner box's value, which
					// SaveAppearanceChanges reads later.
					fgItems[e.Row, (int)fgItemsColNamesEnum.Graph1Y2] = false;
				}
			}
			else if (e.Col == (int)fgItemsColNamesEnum.Graph1Y2)
			{
				r = true;

				if (chkErrorCode2 == C1.Win.C1FlexGrid.CheckEnum.Checked && chkErrorCode1 == C1.Win.C1FlexGrid.CheckEnum.Checked)
				{
					fgItems[e.Row, (int)fgItemsColNamesEnum.Graph1Y1] = false;
				}
			}
			else if (e.Col == (int)fgItemsColNamesEnum.Graph2Y1)
			{
				r = true;
				if (chkErrorCode3 == C1.Win.C1FlexGrid.CheckEnum.Checked && chkErrorCode4 == C1.Win.C1FlexGrid.CheckEnum.Checked)
				{
					fgItems[e.Row, (int)fgItemsColNamesEnum.Graph2Y2] = false;
				}
			}
			else if (e.Col == (int)fgItemsColNamesEnum.Graph2Y2)
			{
				r = true;
				if (chkErrorCode4 == C1.Win.C1FlexGrid.CheckEnum.Checked && chkErrorCode3 == C1.Win.C1FlexGrid.CheckEnum.Checked)
				{
					fgItems[e.Row, (int)fgItemsColNamesEnum.Graph2Y1] = false;
				}
			}
		}
		return r;
	}

	#region Theme
	/// <summary>
	/// Applies the window theme, switches the thread culture and then reloads the texts, so the
	/// texts are loaded under the new culture.
	/// </summary>
	private void ChangeTheme()
	{
		Globals.Settings.SetWindowTheme(this);
		// The culture changes for the whole UI thread, not just this form, and the texts are
		// reloaded under it.
		Thread.CurrentThread.CurrentCulture = new CultureInfo(Globals.Settings.UICultureName);
		this.SetLanguage();
	}

	#endregion

	#region Events

	private void butOK_Click(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.OK;
	}

	/// <summary>
	/// Keeps the timing controls in step with the mode as soon as the user picks one, before
	/// Finish.
	/// </summary>
	private void cmbMode_SelectedIndexChanged(object sender, EventArgs e)
	{
		// SetLanguage clears the combo box, which raises this event with index -1; that case is
		// ignored.
		if (cmbMode.SelectedIndex > -1)
		{
			// The mode is written into the list at once, so ShowControlTime fills defaults for the
			// new mode.
			mItemList.Mode = (WSD9ItemList.DataLoggerModeEnum)cmbMode.SelectedIndex;
			ShowControlTime(mItemList.Mode);
		}
	}
	#endregion

	/// <summary>
	/// The controls are not copied back, and the caller's original list was never edited, since all
	/// edits went to the clone.
	/// </summary>
	private void wizSettings_WizardCancelled(object sender, CancelEventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Hide();
	}

	/// <summary>
	/// Settings are saved before the result is set; the form is hidden rather than closed so the
	/// caller can still read ItemList.
	/// </summary>
	private void wizSettings_WizardFinished(object sender, CancelEventArgs e)
	{
		SaveSettings();
		DialogResult = DialogResult.OK;
		Hide();
	}


	/// <summary>
	/// Page index 0 is the item list page, the first page added to Pages.
	/// </summary>
	private void wizSettings_WizardActivePageChanged(object sender, PageEventArgs e)
	{

		// Leaving page 0 forward rebuilds the appearance grid, since the item list may have
		// changed on the first page.
		switch (e.PageIndex)
		{
			case 0:												// List grid and enent
				if (e.Direction == WizardStepDirectionEnum.Next)
				{
					// The recolouring runs before the grid is rebuilt so the new colours show in
					// it. Each pass forward runs it again, and grid edits not yet saved are
					// dropped by the rebuild.
					SetDirtyListItems(mItemList);
					InitAppearanceGrid(fgItems);
					ShowAppearanceGrid(mItemList, fgItems);
				}
				break;
			default:
				break;
		}
	}





	/// <summary>
	/// The link is visible only when a chart was passed in, and the null check covers that case.
	/// </summary>
	private void lnkShowGraphPorperties_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		if (mGraph != null)
		{
			mGraph.ShowProperties();
		}
	}

	/// <summary>
	/// Runs before any cell enters edit mode; the flag below is set for every column, not just the
	/// unit column.
	/// </summary>
	private void fgItems_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
	{
		// The unit choices depend on the row's item, so the column's combo list is replaced just
		// before each unit cell is edited.
		if (e.Col == (int)fgItemsColNamesEnum.Unit)
		{
			var row = fgItems.Rows[e.Row];
			if (fgItems.Rows[row.Index].UserData != null && fgItems.Rows[row.Index].UserData.GetType() == typeof(WSD9ItemListElement))
			{
				WSD9ItemListElement itmelt = fgItems.Rows[row.Index].UserData as WSD9ItemListElement;
				// Builds the choices from this row's element, e.g. "bar|mbar|psi", so each row
				// offers the units of its own dimension.
				fgItems.Cols[(int)fgItemsColNamesEnum.Unit].ComboList = GetUnits(itmelt);
			}
		}
		mAppearanceChanged = true;
	}

	/// <summary>
	/// Only the colour column has a cell button (ComboList "..."), so this handler edits colours.
	/// </summary>
	private void fgItems_CellButtonClick(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
	{
		ColorDialog dlg = new ColorDialog();

		// Only an existing Color value preselects the dialog.
		if (fgItems[e.Row, e.Col].GetType() == typeof(Color))
		{
			dlg.Color = (Color)fgItems[e.Row, e.Col];
		}

		if (dlg.ShowDialog(this) == DialogResult.OK)
		{
			// Both the value and the swatch are updated; SaveAppearanceChanges reads the value,
			// and the image is only for display.
			fgItems[e.Row, e.Col] = dlg.Color;
			fgItems.SetCellImage(e.Row, e.Col, MakeBitmap(dlg.Color, 16, 16));
			mAppearanceChanged = true;
		}
	}

	private void fgItems_MouseClick(object sender, MouseEventArgs e)
	{
	}

	/// <summary>
	/// Forwards every check toggle so a chart never keeps both axis boxes checked.
	/// </summary>
	private void fgItems_CellChecked(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
	{
		HandleItemsCheckbox(e);
	}

	private void butBrowse_Click(object sender, EventArgs e)
	{
		// Cancelling the dialog clears the file name, because an empty string is returned then.
		txtFileName.Text = GetGraphFileName();
	}

























	
	#region  Forms Designner
	/// <summary>
	/// components owns the tooltip created in InitializeComponent, so disposing it releases the
	/// tooltip too.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

    /// <summary>
    /// Designer layout. Pages is filled Start, Appearance, Finish, which gives the page indices
    /// used by the page-change handler. In the decimal int arrays, the fourth int holds the scale
    /// in bits 16 to 23, so 65536 means one decimal place: the sample-time minimum is 0.1 and its
    /// default value of 15 means 1.5 seconds. The interval range is 1 to 100000000 seconds. The
    /// grid starts with editing off and five rows, and InitAppearanceGrid replaces both settings.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphWizard));
            this.wizSettings = new WSD9Wizard.Wizard();
            this.wizStepStart = new WSD9Wizard.WizardPage();
            this.itmListEditor = new TelsaVan.WSD9ItemListEditor();
            this.wizHeaderStart = new WSD9Wizard.WizardHeader();
            this.wizStepAppearance = new WSD9Wizard.WizardPage();
            this.fgItems = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.wizHeaderAppearance = new WSD9Wizard.WizardHeader();
            this.wizStepFinish = new WSD9Wizard.WizardPage();
            this.lnkShowGraphProperties = new System.Windows.Forms.LinkLabel();
            this.chkAutoStart = new System.Windows.Forms.CheckBox();
            this.grpAutoSave = new System.Windows.Forms.GroupBox();
            this.chkAppend = new System.Windows.Forms.CheckBox();
            this.butBrowse = new System.Windows.Forms.Button();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.lblFileName = new System.Windows.Forms.Label();
            this.grpTimer = new System.Windows.Forms.GroupBox();
            this.cmbTimeUnits = new System.Windows.Forms.ComboBox();
            this.lblTimeUnits = new System.Windows.Forms.Label();
            this.lblIntervalUnit = new System.Windows.Forms.Label();
            this.nudInterval = new System.Windows.Forms.NumericUpDown();
            this.lblInterval = new System.Windows.Forms.Label();
            this.dtFinishTime = new System.Windows.Forms.DateTimePicker();
            this.dtFinishDate = new System.Windows.Forms.DateTimePicker();
            this.lblFinish = new System.Windows.Forms.Label();
            this.dtStartTime = new System.Windows.Forms.DateTimePicker();
            this.dtStartDate = new System.Windows.Forms.DateTimePicker();
            this.lblStart = new System.Windows.Forms.Label();
            this.cmbMode = new System.Windows.Forms.ComboBox();
            this.lblMode = new System.Windows.Forms.Label();
            this.lblSampleTimeUnit = new System.Windows.Forms.Label();
            this.nudSampleTime = new System.Windows.Forms.NumericUpDown();
            this.lblSampleTime = new System.Windows.Forms.Label();
            this.wizHeaderFinish = new WSD9Wizard.WizardHeader();
            this.inputLabel1 = new C1.Win.C1InputPanel.InputLabel();
            this.inputLabel2 = new C1.Win.C1InputPanel.InputLabel();
            this.ttipbutBrowse = new System.Windows.Forms.ToolTip(this.components);
            this.wizSettings.SuspendLayout();
            this.wizStepStart.SuspendLayout();
            this.wizStepAppearance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgItems)).BeginInit();
            this.wizStepFinish.SuspendLayout();
            this.grpAutoSave.SuspendLayout();
            this.grpTimer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSampleTime)).BeginInit();
            this.SuspendLayout();
            // 
            // wizSettings
            // 
            this.wizSettings.Controls.Add(this.wizStepStart);
            this.wizSettings.Controls.Add(this.wizStepFinish);
            this.wizSettings.Controls.Add(this.wizStepAppearance);
            this.wizSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizSettings.Location = new System.Drawing.Point(0, 0);
            this.wizSettings.Name = "wizSettings";
            this.wizSettings.PageIndex = 0;
            this.wizSettings.Pages.AddRange(new WSD9Wizard.WizardPage[] {
            this.wizStepStart,
            this.wizStepAppearance,
            this.wizStepFinish});
            this.wizSettings.Size = new System.Drawing.Size(556, 480);
            this.wizSettings.TabIndex = 0;
            this.wizSettings.WizardFinished += new System.ComponentModel.CancelEventHandler(this.wizSettings_WizardFinished);
            this.wizSettings.WizardActivePageChanged += new WSD9Wizard.PageEventHandler(this.wizSettings_WizardActivePageChanged);
            this.wizSettings.WizardCancelled += new System.ComponentModel.CancelEventHandler(this.wizSettings_WizardCancelled);
            // 
            // wizStepStart
            // 
            this.wizStepStart.Controls.Add(this.itmListEditor);
            this.wizStepStart.Controls.Add(this.wizHeaderStart);
            this.wizStepStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizStepStart.FinishPage = false;
            this.wizStepStart.Location = new System.Drawing.Point(0, 0);
            this.wizStepStart.Name = "wizStepStart";
            this.wizStepStart.Size = new System.Drawing.Size(556, 432);
            this.wizStepStart.TabIndex = 2;
            // 
            // itmListEditor
            // 
            this.itmListEditor.AllowAddRecordTypeItem = true;
            this.itmListEditor.AllowChangeTransmitter = true;
            this.itmListEditor.ItemList = null;
            this.itmListEditor.Location = new System.Drawing.Point(12, 101);
            this.itmListEditor.Mode = TelsaVan.WSD9ItemListEditor.ModeEnum.EditItemList;
            this.itmListEditor.Name = "itmListEditor";
            this.itmListEditor.Size = new System.Drawing.Size(532, 328);
            this.itmListEditor.TabIndex = 1;
            // 
            // wizHeaderStart
            // 
            this.wizHeaderStart.DescriptionText = "Description";
            this.wizHeaderStart.Dock = System.Windows.Forms.DockStyle.Top;
            this.wizHeaderStart.Image = ((System.Drawing.Image)(resources.GetObject("wizHeaderStart.Image")));
            this.wizHeaderStart.Location = new System.Drawing.Point(0, 0);
            this.wizHeaderStart.Name = "wizHeaderStart";
            this.wizHeaderStart.Size = new System.Drawing.Size(556, 95);
            this.wizHeaderStart.SpaceImageAndText = 4;
            this.wizHeaderStart.TabIndex = 0;
            this.wizHeaderStart.TitleText = "Title";
            // 
            // wizStepAppearance
            // 
            this.wizStepAppearance.Controls.Add(this.fgItems);
            this.wizStepAppearance.Controls.Add(this.wizHeaderAppearance);
            this.wizStepAppearance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizStepAppearance.FinishPage = false;
            this.wizStepAppearance.Location = new System.Drawing.Point(0, 0);
            this.wizStepAppearance.Name = "wizStepAppearance";
            this.wizStepAppearance.Size = new System.Drawing.Size(556, 432);
            this.wizStepAppearance.TabIndex = 4;
            // 
            // fgItems
            // 
            this.fgItems.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgItems.AllowEditing = false;
            this.fgItems.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.fgItems.ColumnInfo = resources.GetString("fgItems.ColumnInfo");
            this.fgItems.ExtendLastCol = true;
            this.fgItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.fgItems.Location = new System.Drawing.Point(12, 110);
            this.fgItems.Name = "fgItems";
            this.fgItems.Rows.Count = 5;
            this.fgItems.Rows.DefaultSize = 19;
            this.fgItems.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.fgItems.Size = new System.Drawing.Size(532, 309);
            this.fgItems.StyleInfo = resources.GetString("fgItems.StyleInfo");
            this.fgItems.TabIndex = 3;
            this.fgItems.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
            this.fgItems.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgItems_BeforeEdit);
            this.fgItems.CellChecked += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgItems_CellChecked);
            this.fgItems.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgItems_CellButtonClick);
            this.fgItems.MouseClick += new System.Windows.Forms.MouseEventHandler(this.fgItems_MouseClick);
            // 
            // wizHeaderAppearance
            // 
            this.wizHeaderAppearance.DescriptionText = "Description";
            this.wizHeaderAppearance.Dock = System.Windows.Forms.DockStyle.Top;
            this.wizHeaderAppearance.Image = ((System.Drawing.Image)(resources.GetObject("wizHeaderAppearance.Image")));
            this.wizHeaderAppearance.Location = new System.Drawing.Point(0, 0);
            this.wizHeaderAppearance.Name = "wizHeaderAppearance";
            this.wizHeaderAppearance.Size = new System.Drawing.Size(556, 95);
            this.wizHeaderAppearance.SpaceImageAndText = 4;
            this.wizHeaderAppearance.TabIndex = 2;
            this.wizHeaderAppearance.TitleText = "Title";
            // 
            // wizStepFinish
            // 
            this.wizStepFinish.Controls.Add(this.lnkShowGraphProperties);
            this.wizStepFinish.Controls.Add(this.chkAutoStart);
            this.wizStepFinish.Controls.Add(this.grpAutoSave);
            this.wizStepFinish.Controls.Add(this.grpTimer);
            this.wizStepFinish.Controls.Add(this.wizHeaderFinish);
            this.wizStepFinish.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizStepFinish.FinishPage = true;
            this.wizStepFinish.Location = new System.Drawing.Point(0, 0);
            this.wizStepFinish.Name = "wizStepFinish";
            this.wizStepFinish.Size = new System.Drawing.Size(556, 432);
            this.wizStepFinish.TabIndex = 3;
            // 
            // lnkShowGraphProperties
            // 
            this.lnkShowGraphProperties.Location = new System.Drawing.Point(274, 412);
            this.lnkShowGraphProperties.Name = "lnkShowGraphProperties";
            this.lnkShowGraphProperties.Size = new System.Drawing.Size(270, 17);
            this.lnkShowGraphProperties.TabIndex = 12;
            this.lnkShowGraphProperties.TabStop = true;
            this.lnkShowGraphProperties.Text = "Show Poperties of Graph";
            this.lnkShowGraphProperties.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lnkShowGraphProperties.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkShowGraphPorperties_LinkClicked);
            // 
            // chkAutoStart
            // 
            this.chkAutoStart.AutoSize = true;
            this.chkAutoStart.Location = new System.Drawing.Point(12, 412);
            this.chkAutoStart.Name = "chkAutoStart";
            this.chkAutoStart.Size = new System.Drawing.Size(144, 17);
            this.chkAutoStart.TabIndex = 11;
            this.chkAutoStart.Text = "Start Data Logger on exit";
            this.chkAutoStart.UseVisualStyleBackColor = true;
            // 
            // grpAutoSave
            // 
            this.grpAutoSave.Controls.Add(this.chkAppend);
            this.grpAutoSave.Controls.Add(this.butBrowse);
            this.grpAutoSave.Controls.Add(this.txtFileName);
            this.grpAutoSave.Controls.Add(this.lblFileName);
            this.grpAutoSave.Location = new System.Drawing.Point(11, 307);
            this.grpAutoSave.Name = "grpAutoSave";
            this.grpAutoSave.Size = new System.Drawing.Size(532, 75);
            this.grpAutoSave.TabIndex = 3;
            this.grpAutoSave.TabStop = false;
            this.grpAutoSave.Text = "AutoSave Settings";
            // 
            // chkAppend
            // 
            this.chkAppend.AutoSize = true;
            this.chkAppend.Location = new System.Drawing.Point(144, 46);
            this.chkAppend.Name = "chkAppend";
            this.chkAppend.Size = new System.Drawing.Size(209, 17);
            this.chkAppend.TabIndex = 10;
            this.chkAppend.Text = "Append new samples if file name exists";
            this.chkAppend.UseVisualStyleBackColor = true;
            // 
            // butBrowse
            // 
            this.butBrowse.Location = new System.Drawing.Point(502, 19);
            this.butBrowse.Name = "butBrowse";
            this.butBrowse.Size = new System.Drawing.Size(24, 20);
            this.butBrowse.TabIndex = 9;
            this.butBrowse.Text = "...";
            this.butBrowse.UseVisualStyleBackColor = true;
            this.butBrowse.Click += new System.EventHandler(this.butBrowse_Click);
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(144, 19);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(352, 20);
            this.txtFileName.TabIndex = 1;
            // 
            // lblFileName
            // 
            this.lblFileName.Location = new System.Drawing.Point(7, 20);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(130, 20);
            this.lblFileName.TabIndex = 0;
            this.lblFileName.Text = "File Name:";
            this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpTimer
            // 
            this.grpTimer.Controls.Add(this.cmbTimeUnits);
            this.grpTimer.Controls.Add(this.lblTimeUnits);
            this.grpTimer.Controls.Add(this.lblIntervalUnit);
            this.grpTimer.Controls.Add(this.nudInterval);
            this.grpTimer.Controls.Add(this.lblInterval);
            this.grpTimer.Controls.Add(this.dtFinishTime);
            this.grpTimer.Controls.Add(this.dtFinishDate);
            this.grpTimer.Controls.Add(this.lblFinish);
            this.grpTimer.Controls.Add(this.dtStartTime);
            this.grpTimer.Controls.Add(this.dtStartDate);
            this.grpTimer.Controls.Add(this.lblStart);
            this.grpTimer.Controls.Add(this.cmbMode);
            this.grpTimer.Controls.Add(this.lblMode);
            this.grpTimer.Controls.Add(this.lblSampleTimeUnit);
            this.grpTimer.Controls.Add(this.nudSampleTime);
            this.grpTimer.Controls.Add(this.lblSampleTime);
            this.grpTimer.Location = new System.Drawing.Point(12, 112);
            this.grpTimer.Name = "grpTimer";
            this.grpTimer.Size = new System.Drawing.Size(531, 189);
            this.grpTimer.TabIndex = 2;
            this.grpTimer.TabStop = false;
            this.grpTimer.Text = "Data Logger Timer Settings";
            // 
            // cmbTimeUnits
            // 
            this.cmbTimeUnits.FormattingEnabled = true;
            this.cmbTimeUnits.Location = new System.Drawing.Point(264, 158);
            this.cmbTimeUnits.Name = "cmbTimeUnits";
            this.cmbTimeUnits.Size = new System.Drawing.Size(261, 21);
            this.cmbTimeUnits.TabIndex = 15;
            // 
            // lblTimeUnits
            // 
            this.lblTimeUnits.Location = new System.Drawing.Point(6, 158);
            this.lblTimeUnits.Name = "lblTimeUnits";
            this.lblTimeUnits.Size = new System.Drawing.Size(250, 20);
            this.lblTimeUnits.TabIndex = 14;
            this.lblTimeUnits.Text = "Time unit on X axis:";
            this.lblTimeUnits.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblIntervalUnit
            // 
            this.lblIntervalUnit.AutoSize = true;
            this.lblIntervalUnit.Location = new System.Drawing.Point(344, 136);
            this.lblIntervalUnit.Name = "lblIntervalUnit";
            this.lblIntervalUnit.Size = new System.Drawing.Size(49, 13);
            this.lblIntervalUnit.TabIndex = 13;
            this.lblIntervalUnit.Text = "Seconds";
            this.lblIntervalUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudInterval
            // 
            this.nudInterval.Location = new System.Drawing.Point(263, 132);
            this.nudInterval.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudInterval.Name = "nudInterval";
            this.nudInterval.Size = new System.Drawing.Size(75, 20);
            this.nudInterval.TabIndex = 12;
            this.nudInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblInterval
            // 
            this.lblInterval.Location = new System.Drawing.Point(7, 132);
            this.lblInterval.Name = "lblInterval";
            this.lblInterval.Size = new System.Drawing.Size(250, 20);
            this.lblInterval.TabIndex = 11;
            this.lblInterval.Text = "Sampling Time:";
            this.lblInterval.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dtFinishTime
            // 
            this.dtFinishTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtFinishTime.Location = new System.Drawing.Point(457, 107);
            this.dtFinishTime.Name = "dtFinishTime";
            this.dtFinishTime.ShowUpDown = true;
            this.dtFinishTime.Size = new System.Drawing.Size(68, 20);
            this.dtFinishTime.TabIndex = 10;
            // 
            // dtFinishDate
            // 
            this.dtFinishDate.Location = new System.Drawing.Point(264, 106);
            this.dtFinishDate.Name = "dtFinishDate";
            this.dtFinishDate.Size = new System.Drawing.Size(187, 20);
            this.dtFinishDate.TabIndex = 9;
            // 
            // lblFinish
            // 
            this.lblFinish.Location = new System.Drawing.Point(6, 106);
            this.lblFinish.Name = "lblFinish";
            this.lblFinish.Size = new System.Drawing.Size(250, 21);
            this.lblFinish.TabIndex = 8;
            this.lblFinish.Text = "Start at:";
            this.lblFinish.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dtStartTime
            // 
            this.dtStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtStartTime.Location = new System.Drawing.Point(457, 80);
            this.dtStartTime.Name = "dtStartTime";
            this.dtStartTime.ShowUpDown = true;
            this.dtStartTime.Size = new System.Drawing.Size(68, 20);
            this.dtStartTime.TabIndex = 7;
            // 
            // dtStartDate
            // 
            this.dtStartDate.Location = new System.Drawing.Point(264, 80);
            this.dtStartDate.Name = "dtStartDate";
            this.dtStartDate.Size = new System.Drawing.Size(187, 20);
            this.dtStartDate.TabIndex = 6;
            // 
            // lblStart
            // 
            this.lblStart.Location = new System.Drawing.Point(6, 80);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(250, 21);
            this.lblStart.TabIndex = 5;
            this.lblStart.Text = "Start at:";
            this.lblStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbMode
            // 
            this.cmbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMode.FormattingEnabled = true;
            this.cmbMode.Location = new System.Drawing.Point(264, 48);
            this.cmbMode.Name = "cmbMode";
            this.cmbMode.Size = new System.Drawing.Size(261, 21);
            this.cmbMode.TabIndex = 4;
            this.cmbMode.SelectedIndexChanged += new System.EventHandler(this.cmbMode_SelectedIndexChanged);
            // 
            // lblMode
            // 
            this.lblMode.Location = new System.Drawing.Point(7, 47);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(250, 21);
            this.lblMode.TabIndex = 3;
            this.lblMode.Text = "Mode:";
            this.lblMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSampleTimeUnit
            // 
            this.lblSampleTimeUnit.AutoSize = true;
            this.lblSampleTimeUnit.Location = new System.Drawing.Point(344, 24);
            this.lblSampleTimeUnit.Name = "lblSampleTimeUnit";
            this.lblSampleTimeUnit.Size = new System.Drawing.Size(49, 13);
            this.lblSampleTimeUnit.TabIndex = 2;
            this.lblSampleTimeUnit.Text = "Seconds";
            this.lblSampleTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudSampleTime
            // 
            this.nudSampleTime.DecimalPlaces = 1;
            this.nudSampleTime.Location = new System.Drawing.Point(263, 20);
            this.nudSampleTime.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudSampleTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudSampleTime.Name = "nudSampleTime";
            this.nudSampleTime.Size = new System.Drawing.Size(75, 20);
            this.nudSampleTime.TabIndex = 1;
            this.nudSampleTime.Value = new decimal(new int[] {
            15,
            0,
            0,
            65536});
            // 
            // lblSampleTime
            // 
            this.lblSampleTime.Location = new System.Drawing.Point(7, 20);
            this.lblSampleTime.Name = "lblSampleTime";
            this.lblSampleTime.Size = new System.Drawing.Size(250, 20);
            this.lblSampleTime.TabIndex = 0;
            this.lblSampleTime.Text = "Sampling Time:";
            this.lblSampleTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // wizHeaderFinish
            // 
            this.wizHeaderFinish.DescriptionText = "Description";
            this.wizHeaderFinish.Dock = System.Windows.Forms.DockStyle.Top;
            this.wizHeaderFinish.Image = ((System.Drawing.Image)(resources.GetObject("wizHeaderFinish.Image")));
            this.wizHeaderFinish.Location = new System.Drawing.Point(0, 0);
            this.wizHeaderFinish.Name = "wizHeaderFinish";
            this.wizHeaderFinish.Size = new System.Drawing.Size(556, 95);
            this.wizHeaderFinish.SpaceImageAndText = 4;
            this.wizHeaderFinish.TabIndex = 1;
            this.wizHeaderFinish.TitleText = "Title";
            // 
            // inputLabel1
            // 
            this.inputLabel1.ForeColor = System.Drawing.Color.Black;
            this.inputLabel1.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Near;
            this.inputLabel1.Name = "inputLabel1";
            this.inputLabel1.Text = "Sampling Mode:";
            this.inputLabel1.Width = 250;
            // 
            // inputLabel2
            // 
            this.inputLabel2.ForeColor = System.Drawing.Color.Black;
            this.inputLabel2.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Near;
            this.inputLabel2.Name = "inputLabel2";
            this.inputLabel2.Text = "Sampling Mode:";
            this.inputLabel2.Width = 250;
            // 
            // GraphWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(556, 480);
            this.Controls.Add(this.wizSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GraphWizard";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Graph Wizard";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.Load += new System.EventHandler(this.GraphWizard_Load);
            this.wizSettings.ResumeLayout(false);
            this.wizStepStart.ResumeLayout(false);
            this.wizStepAppearance.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fgItems)).EndInit();
            this.wizStepFinish.ResumeLayout(false);
            this.wizStepFinish.PerformLayout();
            this.grpAutoSave.ResumeLayout(false);
            this.grpAutoSave.PerformLayout();
            this.grpTimer.ResumeLayout(false);
            this.grpTimer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSampleTime)).EndInit();
            this.ResumeLayout(false);

	}
	#endregion
}
}
