/*
 * Runs a wizard for density calibration. The start page gathers calibration details and meter
 * data, which are read from or written back to the transmitter through asynchronous calls whose
 * callbacks fill the input fields. The calibration page runs an air sample run and a water sample
 * run, shows their statistics in a grid, and computes the density coefficients once both runs are
 * finished. All state lives in DensityCalibrations: the file name, the Changed flag, the duration,
 * the samples and the coefficients. Creating a new calibration replaces that object.
 * CurrentCalibration is the run whose events the form is handling. Handlers are attached when a
 * run starts and detached when it finishes, fails or is aborted. If the user closes the form
 * during a run, the run is stopped first, and the CloseMe flag lets the end-of-run handler finish
 * the close.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

using TelsaVan;
using WSD9Wizard;
using SolsaVio;

using C1.Win.C1Ribbon;
using C1.Win.C1InputPanel;
using C1.Win.C1FlexGrid;


namespace BrivaNo
{
  public partial class WSD9FormDensity : ChildRibbonForm
  {
    /// <summary>
    /// Tells HandleFractionals whether to show one decimal more or one decimal fewer for the
    /// selected variable.
    /// </summary>
    enum DecimalsEnum { Increase, Decrease };

    const int DefSamplingTimeOut = 1000;
    
    /// <summary>
    /// Extension that GetNewFileName appends to every default calibration file name.
    /// </summary>
    const string DefDensityCalExtension = "denx";  
    /// <summary>
    /// Extension that ExportToExcel gives the proposed export file name.
    /// </summary>
    const string DefExcelExtension = "xls";    

    // language section names
    const string HSecApplication = "Application";
    /// <summary>
    /// Looked up in the Application section through GetTextApp, and passed to every HtmlMessageBox
    /// as its button captions.
    /// </summary>
    const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
    /// <summary>
    /// Section that GetText reads for all form texts. The HKey constants below are keys in this
    /// section, except the button-names key above.
    /// </summary>
    const string HSecForm = "DensityCalibrator";
    const string HKeyFormTitle = "formTitle";
    const string HKeybutNext = "butNext";
    const string HKeybutBack = "butBack";
    const string HKeybutCancel = "butCancel";
    const string HKeybutFinish = "butFinish";
    const string HKeywizHeadStartTitle = "wizHeadStartTitle";
    const string HKeywizHeadStartDescription = "wizHeadStartDescription";
    const string HKeyighCalInfoDetails = "ighCalInfoDetails";
    const string HKeylblTitle = "lblTitle";
    const string HKeylblLaboratory = "lblLaboratory";
    const string HKeylblCalibratedAt = "lblCalibratedAt";
    const string HKeylblCalibrators = "lblCalibrators";
    const string HKeyighMeterData = "ighMeterData";
    const string HKeylblSensorSerial = "lblSensorSerial";
    const string HKeylblTxmSerial = "lblTxmSerial";
    const string HKeylblAccountNumber = "lblAccountNumber";
    const string HKeylblSensorMaterial = "lblSensorMaterial";
    const string HKeylblDensityDW = "lblDensityDW";
    const string HKeylblDensityKT = "lblDensityKT";
    const string HKeycalModeAirAndWater = "calModeAirAndWater";
    const string HKeycalModeTowMaterial = "calModeTowMaterial";
    const string HKeywizHeadCalTitle = "wizHeadCalTitle";
    const string HKeywizHeadACalDescription = "wizHeadCalDescription";
    const string HKeybutNewCalibrationTTip = "butNewCalibrationTTip";
    const string HKeybutOpenTTip = "butOpenTTip";
    const string HKeybutSave = "butSave";
    const string HKeybutSaveAs = "butSaveAs";
    const string HKeybutExport = "butExport";
    const string HKeybutPrint = "butPrint";
    const string HKeybutStartAir = "butStartAir";
    const string HKeybutStartAirTTip = "butStartAirTTip";
    const string HKeybutStartWater = "butStartWater";
    const string HKeybutStartWaterTTip = "butStartWaterTTip";
    const string HKeybutAbort = "butAbort";
    const string HKeybutRefresh = "butRefresh";
    const string HKeybutMoreDecimalsTTip = "butMoreDecimalsTTip";
    const string HKeybutLessDecimalsTTip = "butLessDecimalsTTip";
   
    const string HKeylblDuration = "lblDuration";
    const string HKeytxtDurationTTip = "txtDurationTTip";
    const string HKeylblDurationUnit = "lblDurationUnit";
    /// <summary>
    /// Format text with two placeholders: {0} is the localized air or water mode name, {1} is the
    /// progress percentage.
    /// </summary>
    const string HKeylblProgressInfo = "lblProgressInfo";
    const string HKeycolGroupAir = "colGroupAir";
    const string HKeycolGroupWater = "colGroupWater";
    const string HKeycolVariableName = "colVariableName";
    const string HKeycolUnit = "colUnit";
    const string HKeycolAverage = "colAverage";
    const string HKeycolRange = "colRange";
    const string HKeycolStdDeviation = "colStdDeviation";
    const string HKeyighCalculatedResults = "ighCalculatedResults";
    const string HKeylblDensityA = "lblDensityA";
    const string HKeylblDensityB = "lblDensityB";
    const string HKeybutDownload = "butDownload";
    const string HKeybutDownloadTTip = "butDownloadTTip";
    const string HKeyighCheckDensity = "ighCheckDensity";
    const string HKeylblDensity = "lblDensity";
    const string HKeybutReadDensity = "butReadDensity";
    const string HKeybutReadDensityTTip = "butReadDensityTTip";
    const string HKeysaveCalibrationTitle = "saveCalibrationTitle";
    const string HKeyopenCalibrationTitle = "openCalibrationTitle";
    const string HKeyfilterCalibrationFiles = "filterCalibrationFiles";
    const string HKeyexportCalibrationTitle = "exportCalibrationTitle";
    const string HKeyfilterCalibrationExportFiles = "filterCalibrationExportFiles";
    /// <summary>
    /// Format text whose {0} receives the name part of the current calibration file.
    /// </summary>
    const string HKeydlgCalibrationChangedSave = "dlgCalibrationChangedSave";
    const string HKeyerrCouldNotStart = "errCouldNotStart";
    const string HKeyerrAbortedByUser = "errAbortedByUser";
    const string HKeyerrCalculationError = "errCalculationError";
    const string HKeyerrCouldNotExportHistory = "errCouldNotExportHistory";
    const string HKeyerrCouldNotFindExcel = "errCouldNotFindExcel";
    const string HKeymsgDensCoeffCalculated = "msgDensCoeffCalculated";
    /// <summary>
    /// Format text whose {0} receives the localized air or water mode name of the run that would be
    /// overwritten.
    /// </summary>
    const string HKeymsgOverwirteCalData = "msgOverwirteCalData";
    /// <summary>
    /// Prefix of generated file names, both for connected names (with serial and time) and for
    /// numbered untitled names.
    /// </summary>
    const string HKeyconstFileNameDensity = "constFileNameDensity";
    const string HKeyconstFileNameUntitled = "constFileNameUntitled";

    /// <summary>
    /// Builds the form for one transmitter, localizer and settings object. All three are used
    /// everywhere afterwards, so none may be null.
    /// </summary>
    public WSD9FormDensity(IWSD9Transmitter txm, WSD9Localizer localizer, WSD9Settings settings)
    {
      // Creates every control field, so it must run before any line below touches a control.
      InitializeComponent();
      txtDuration.TextBox.MinimumSize = new Size(30, 0);   // the designer width, which Mono leaves at 1 px

      Transmitter = txm;
      Localizer = localizer;
      Settings = settings;
      // No close is pending at start. The flag is only set by FormClosing while a run is
      // executing.
      CloseMe = false;

      // Created before ChangeTheme, because SetLanguage reads DensityCalibrations.FileName for the
      // title and ItemList to build the results grid.
      DensityCalibrations = new WSD9DensityCalibrations(Transmitter);
      
      // Applies the window theme, the culture and the localized texts, and lays out the results
      // grid.
      ChangeTheme();
      return;
    }

    #region properties

    public IWSD9Transmitter Transmitter { get; set; }
    public WSD9Localizer Localizer { get; set; }
    public WSD9Settings Settings {  get; set; }
    /// <summary>
    /// Holds the calibration document: meter info, calibration info, both runs, duration, file name
    /// and Changed flag. CreateNewCalibration replaces it.
    /// </summary>
    public WSD9DensityCalibrations DensityCalibrations { get; set; }
    /// <summary>
    /// The run that event handlers, progress display and Abort act on. It is null until a run is
    /// started or a file is opened, because neither the constructor nor CreateNewCalibration sets
    /// it.
    /// </summary>
    public WSD9DensityCalibration CurrentCalibration { get; set; }
    /// <summary>
    /// True while a close request is waiting for a running calibration to stop. The OnStartError,
    /// OnAbortedByUser and OnFinished handlers reset it and call Close again.
    /// </summary>
    public bool CloseMe { get; set; }

    #endregion

    #region form events

    /// <summary>
    /// Restores the window position that FormClosed saved earlier.
    /// </summary>
    private void WSD9FormDensity_Load(object sender, EventArgs e)
    {
      Settings.LoadWindowPosition(this);
      return;
    }


    /// <summary>
    /// Builds a fresh calibration without asking to save, because nothing exists to save yet.
    /// </summary>
    private void WSD9FormDensity_Shown(object sender, EventArgs e)
    {
      // this part of showing has to be placed after form is shown
      CreateNewCalibration(false);
      // CreateNewCalibration marks the new calibration as changed. Resetting the flag here keeps
      // SaveIfChanged from prompting when an untouched window is closed.
      DensityCalibrations.Changed = false;
      return;
    }

    /// <summary>
    /// Blocks closing while a run is executing. The run is told to stop, and the close is repeated
    /// by whichever end handler fires, because CloseMe is set.
    /// </summary>
    private void WSD9FormDensity_FormClosing(object sender, FormClosingEventArgs e)
    {
      CloseMe = DensityCalibrations.IsCalibrationRunning();

      // CloseMe doubles as the "run was executing" answer, so the end handlers know whether to
      // close afterwards.
      if (CloseMe)
      {
        e.Cancel = true;          // avoid direct closing while calibration is running
        CurrentCalibration.Stop();   // stop calibration
      }
      else
      {
        // If the user cancels the save prompt, or the chosen save fails, the form stays open.
        if (!SaveIfChanged())       // ask user for save before closing
          e.Cancel = true;
      }

      return;
    }

    /// <summary>
    /// Saved on every close, so the next Load can restore the position.
    /// </summary>
    private void WSD9FormDensity_FormClosed(object sender, FormClosedEventArgs e)
    {
      Settings.SaveWindowPosition(this);
      return;
    }

    #region Calibration events

    /// <summary>
    /// Shows the bar at its minimum of 1 percent. It then blanks this run's three statistic columns
    /// so values from an earlier run of the same medium are not shown.
    /// </summary>
    private void CurrentCalibration_OnStarted(object sender, EventArgs e)
    {
      UpdateProgress(0, DensityCalibrations.Duration);
      ClearStatistics(CurrentCalibration);
      ButtonHandler(CurrentCalibration);
      return;
    }

    /// <summary>
    /// The run could not start. The user is told, progress is hidden and the handlers are detached,
    /// so the next start attaches them once only. The buttons are then re-enabled for the run's new
    /// state.
    /// </summary>
    private void CurrentCalibration_OnStartError(object sender, EventArgs e)
    {
      HtmlMessageBox dialog = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
      string msg = GetText(HKeyerrCouldNotStart);

      dialog.Show(this, msg, GetText(HKeyFormTitle), MessageBoxButtons.OK, MessageBoxIcon.Error);

      UpdateProgress(0, 0, true);
      RemoveHandlers(CurrentCalibration);
      ButtonHandler(CurrentCalibration);

      // A close that was requested during the run is carried out now, with CloseMe cleared first
      // so FormClosing does not defer it again.
      if (CloseMe)
      {
        CloseMe = false;
        Close();
      }
      return;
    }

    /// <summary>
    /// Called for each update. Progress is the run's e.Value out of e.Maximum, and statistics are
    /// recomputed from all samples gathered so far.
    /// </summary>
    private void CurrentCalibration_OnUpdated(object sender, MeasurementEventArgs e)
    {
      UpdateProgress(e.Value, e.Maximum);
      UpdateStatistics(CurrentCalibration);
      ButtonHandler(CurrentCalibration);
      return;
    }

    /// <summary>
    /// The run was stopped by Abort or by closing the form. The same cleanup as a start error
    /// follows, then any pending close.
    /// </summary>
    private void CurrentCalibration_OnAbortedByUser(object sender, EventArgs e)
    {
      HtmlMessageBox dialog = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
      string msg = GetText(HKeyerrAbortedByUser);

      dialog.Show(this, msg, GetText(HKeyFormTitle), MessageBoxButtons.OK, MessageBoxIcon.Error);

      UpdateProgress(0, 0, true);
      RemoveHandlers(CurrentCalibration);
      ButtonHandler(CurrentCalibration);

      if (CloseMe)
      {
        CloseMe =  false;
        Close();
      }
      return;
    }

    /// <summary>
    /// Handlers are detached before the final statistics and the coefficient step.
    /// CalculateCoefficients acts only when both the air run and the water run are finished, so
    /// finishing the first run only shows statistics.
    /// </summary>
    private void CurrentCalibration_OnFinished(object sender, EventArgs e)
    {
      UpdateProgress(0, 0, true);
      RemoveHandlers(CurrentCalibration);
      UpdateStatistics(CurrentCalibration);
      ButtonHandler(CurrentCalibration);

      CalculateCoefficients();

      if (CloseMe)
      {
        CloseMe = false;
        Close();
      }
      return;
    }

    #endregion

    private void butStartAir_Click(object sender, EventArgs e)
    {
      StartAirCalibarion();
      return;
    }

    private void butStartWater_Click(object sender, EventArgs e)
    {
      StartWaterCalibarion();
      return;
    }

    private void butAbort_Click(object sender, EventArgs e)
    {
      AbortCalibration();
      return;
    }

    private void butSaveAs_Click(object sender, EventArgs e)
    {
      SaveAs();
      return;
    }

    private void butSave_Click(object sender, EventArgs e)
    {
      Save();
      return;
    }

    private void butOpen_Click(object sender, EventArgs e)
    {
      OpenCalibration();
      return;
    }

    private void butOpenStart_Click(object sender, EventArgs e)
    {
      OpenCalibration();
      return;
    }

    private void butNewCalibration_Click(object sender, EventArgs e)
    {
      CreateNewCalibration(true);
      return;
    }

    private void butRefresh_Click(object sender, EventArgs e)
    {
      RefreshTransmitterItems();
      return;
    }

    private void butLessDecimals_Click(object sender, EventArgs e)
    {
      HandleFractionals(DecimalsEnum.Decrease);
      return;
    }

    private void butMoreDecimals_Click(object sender, EventArgs e)
    {
      HandleFractionals(DecimalsEnum.Increase);
      return;
    }

    private void butExport_Click(object sender, EventArgs e)
    {
      ExportToExcel();
      return;
    }

    private void butDownload_Click(object sender, EventArgs e)
    {
      WriteDensityCoefficientsToTransmitter();
      return;
    }

    private void butReadDensity_Click(object sender, EventArgs e)
    {
      RefreshDensity();
      return;
    }

    /// <summary>
    /// Both the wizard's cancel and finish end in Close, which runs the FormClosing checks for a
    /// running calibration and unsaved changes.
    /// </summary>
    private void wizDensityCal_WizardCancelled(object sender, CancelEventArgs e)
    {
      Close();
      return;
    }

    private void wizDensityCal_WizardFinished(object sender, CancelEventArgs e)
    {
      Close();
      return;
    }

    /// <summary>
    /// Maps the click to a grid cell. SetEditMode prepares a unit drop-down for the unit column,
    /// and editing starts only when it returns true.
    /// </summary>
    private void fgResults_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      HitTestInfo hti = fgResults.HitTest(new Point(e.X, e.Y));
      if (SetEditMode(hti.Row, hti.Column))
        fgResults.StartEditing(hti.Row, hti.Column);

      return;
    }

    /// <summary>
    /// Applies the unit chosen in the cell editor, if it names a different unit of the same
    /// dimension.
    /// </summary>
    private void fgResults_LeaveEdit(object sender, RowColEventArgs e)
    {
      SaveUnit(e.Row, e.Col);
      return;
    }

    /// <summary>
    /// An empty serial rereads the transmitter's value to refill the box. Any other text is cut to
    /// the item's Length and written. Example: with Length 8, "ABCDEFGHIJ" becomes "ABCDEFGH". Read
    /// and write share a callback that shows the transmitter's resulting value.
    /// </summary>
    private void txtSensorSerial_Validating(object sender, CancelEventArgs e)
    {
      string sn = txtSensorSerial.Text.Trim();
      WSD9Item item = DensityCalibrations.MeterInfo.SensorSerialNumber;

      if (string.IsNullOrEmpty(sn))
      {
        // The read callback also refreshes a default file name, which includes the sensor serial.
        Transmitter.ReadTxm(item, onReadSensorSerialComplete, true);
      }
      else
      {
        // the serial can only have max. a given number of chars
        int maxLength = item.Length;
        if (sn.Length > maxLength)
          sn = sn.Substring(0, maxLength);

        item.BaseValue = sn;
        Transmitter.WriteTxm(item, onReadSensorSerialComplete, true);
      }

      return;
    }

    /// <summary>
    /// Same pattern as the sensor serial: empty text rereads, other text is truncated to the item's
    /// Length and written.
    /// </summary>
    private void txtTxmSerial_Validating(object sender, CancelEventArgs e)
    {
      string sn = txtTxmSerial.Text.Trim();
      WSD9Item item = DensityCalibrations.MeterInfo.TransmitterSerialNumber;

      if (string.IsNullOrEmpty(sn))
      {
        Transmitter.ReadTxm(item, onReadTxmSerialComplete, true);
      }
      else
      {
        // the serial can only have max. a given number of chars
        int maxLength = item.Length;
        if (sn.Length > maxLength)
          sn = sn.Substring(0, maxLength);

        item.BaseValue = sn;
        Transmitter.WriteTxm(item, onReadTxmSerialComplete, true);
      }

      return;
    }

    /// <summary>
    /// Unlike the serials, empty text neither reads nor writes, so the box stays empty until the
    /// next refresh.
    /// </summary>
    private void txtAccountNumber_Validating(object sender, CancelEventArgs e)
    {
      string nr = txtAccountNumber.Text.Trim();
      if (!string.IsNullOrEmpty(nr))
      {
        WSD9Item item = DensityCalibrations.MeterInfo.AccountNumber;
        // the serial can only have max. a given number of chars
        int maxLength = item.Length;
        if (nr.Length > maxLength)
          nr = nr.Substring(0, maxLength);

        item.BaseValue = nr;
        Transmitter.WriteTxm(item, onReadAccountNumberComplete, true);
      }        

      return;
    }

    /// <summary>
    /// SelectedIndex is -1 when nothing is selected, and then the transmitter value is read back.
    /// Otherwise the index itself is written, which relies on the combo holding the list elements
    /// in list order, as InitializeMaterialList adds them.
    /// </summary>
    private void cmbSensorMaterial_Validating(object sender, CancelEventArgs e)
    {
      int nr = cmbSensorMaterial.SelectedIndex;
      WSD9Item item = DensityCalibrations.MeterInfo.SensorMaterial;

      if (nr < 0)
      {
        Transmitter.ReadTxm(item, onReadSensorMaterialComplete, true);
      }
      else
      {
        item.BaseValue = nr;
        Transmitter.WriteTxm(item, onReadSensorMaterialComplete, true);
      }

      return;
    }

    /// <summary>
    /// An empty box rereads the transmitter. A value is converted from decimal to double and
    /// written, and the callback then shows what the transmitter holds.
    /// </summary>
    private void inbDensityDW_Validating(object sender, CancelEventArgs e)
    {
      WSD9Item item = DensityCalibrations.MeterInfo.DensityDW;

      if (inbDensityDW.ValueIsNull)
      {
        Transmitter.ReadTxm(item, onReadDensityDWComplete, true);        
      }
      else
      {
        double value = (double)inbDensityDW.Value;
        item.BaseValue = value;
        Transmitter.WriteTxm(item, onReadDensityDWComplete, true);
      }

      return;
    }

    /// <summary>
    /// Same as the DW box, but the callback passes no unit label, so no unit text is updated for
    /// KT.
    /// </summary>
    private void inbDensityKT_Validating(object sender, CancelEventArgs e)
    {
      WSD9Item item = DensityCalibrations.MeterInfo.DensityKT;

      if (inbDensityKT.ValueIsNull)
      {
        Transmitter.ReadTxm(item, onReadDensityKTComplete, true);        
      }
      else
      {
        double value = (double)inbDensityKT.Value;
        item.BaseValue = value;
        Transmitter.WriteTxm(item, onReadDensityKTComplete, true);
      }

      return;
    }

    #endregion

    #region transmitter

    #region read items from transmitter

    /// <summary>
    /// Order: title, start page texts, grid headers, calibration page texts. InitializeResults also
    /// clears the grid content, so any statistics shown before must be redrawn afterwards.
    /// </summary>
    private void SetLanguage()
    {
      ShowFormTitle();
      SetLanguageStepStart();
      InitializeResults(fgResults);
      SetLanguageStepCalibration();
      return;
    }

    private void SetLanguageStepStart()
    {
      wizHeadStart.TitleText = GetText(HKeywizHeadStartTitle);
      wizHeadStart.DescriptionText = GetText(HKeywizHeadStartDescription);
      // Captions of the wizard's own navigation buttons.
      wizDensityCal.UIStringBack = GetText(HKeybutBack);
      wizDensityCal.UIStringCancel = GetText(HKeybutCancel);
      wizDensityCal.UIStringFinish = GetText(HKeybutFinish);
      wizDensityCal.UIStringNext = GetText(HKeybutNext);

      ighCalInfoDetails.Text = GetText(HKeyighCalInfoDetails);
      butOpenStart.ToolTipText = GetText(HKeybutOpenTTip);
      lblTitle.Text = GetText(HKeylblTitle);
      lblCalibrators.Text = GetText(HKeylblCalibrators);
      lblLaboratory.Text = GetText(HKeylblLaboratory);
      lblCalibratedAt.Text = GetText(HKeylblCalibratedAt);

      ighMeterData.Text = GetText(HKeyighMeterData);
      lblSensorSerial.Text = GetText(HKeylblSensorSerial);
      lblTxmSerial.Text = GetText(HKeylblTxmSerial);
      lblAccountNumber.Text = GetText(HKeylblAccountNumber);
      lblSensorMaterial.Text = GetText(HKeylblSensorMaterial);
      lblDensityDW.Text = GetText(HKeylblDensityDW);
      lblDensityKT.Text = GetText(HKeylblDensityKT);

      return;
    }

    private void SetLanguageStepCalibration()
    {
      wizHeadAirCal.TitleText = GetText(HKeywizHeadCalTitle);
      wizHeadAirCal.DescriptionText = GetText(HKeywizHeadACalDescription);

      butNewCalibration.ToolTipText = GetText(HKeybutNewCalibrationTTip);
      butOpen.ToolTipText = GetText(HKeybutOpenTTip);
      butSave.ToolTipText = GetText(HKeybutSave);
      butSaveAs.ToolTipText = GetText(HKeybutSaveAs);
      butExport.ToolTipText = GetText(HKeybutExport);
      butPrint.ToolTipText = GetText(HKeybutPrint);
      // The print button is hidden every time texts are applied, whatever the designer setting.
      butPrint.Visible = false;

      butStartAir.Text = GetText(HKeybutStartAir);
      butStartAir.ToolTipText = GetText(HKeybutStartAirTTip);      
      butStartWater.Text = GetText(HKeybutStartWater);
      butStartWater.ToolTipText = GetText(HKeybutStartWaterTTip);      
      butAbort.ToolTipText = GetText(HKeybutAbort);
      butRefresh.ToolTipText = GetText(HKeybutRefresh);
      txtDuration.ToolTipText = GetText(HKeytxtDurationTTip);
      // The unit label shares the duration box's tooltip text.
      lblDurationUnit.ToolTipText = GetText(HKeytxtDurationTTip);

      butMoreDecimals.ToolTipText = GetText(HKeybutMoreDecimalsTTip);
      butLessDecimals.ToolTipText = GetText(HKeybutLessDecimalsTTip);

      ighCalculatedResults.Text = GetText(HKeyighCalculatedResults);
      lblDensityA.Text = GetText(HKeylblDensityA);
      lblDensityB.Text = GetText(HKeylblDensityB);
      butDownload.Text = GetText(HKeybutDownload);
      butDownload.ToolTipText = GetText(HKeybutDownloadTTip);

      ighCheckDensity.Text = GetText(HKeyighCheckDensity);
      lblDensity.Text = GetText(HKeylblDensity);
      butReadDensity.Text = GetText(HKeybutReadDensity);
      butReadDensity.ToolTipText = GetText(HKeybutReadDensityTTip);

      return;
    }

    /// <summary>
    /// Form texts come from the form section; GetTextApp below reads the application section.
    /// </summary>
    private string GetText(string key)
    {
      return Localizer.GetText(HSecForm, key);
    }

    private string GetTextApp(string key)
    {
      return Localizer.GetText(HSecApplication, key);
    }

    /// <summary>
    /// The thread culture is set before any text or number is produced. It decides the formatting
    /// in ShowDuration, ConvertToUnit and the exported date.
    /// </summary>
    private void ChangeTheme()
    {
      Settings.SetWindowTheme(this);
      Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.UICultureName);
      SetLanguage();
      return;
    }

    /// <summary>
    /// Shows only the name part of the file. Example: a FileName of "C:\cal\D_1.denx" gives
    /// "D_1.denx - " followed by the localized form title.
    /// </summary>
    private void ShowFormTitle()
    {
      // update form title
      if (string.IsNullOrEmpty(DensityCalibrations.FileName))
      {
        Text = GetText(HKeyFormTitle);
      }
      else
      {
        string file = Path.GetFileName(DensityCalibrations.FileName);
        Text = string.Format("{0} - {1}", file, GetText(HKeyFormTitle));
      }

      return;
    }

    /// <summary>
    /// Connected: prefix_serial_yyyyMMdd-HHmmss.denx, built from the current time. Not connected:
    /// the prefix followed by the incremented untitled counter, so a counter of 2 gives
    /// prefix3.denx. The result never has a directory part, which is how SaveAs and the serial
    /// callback tell a default name from a saved one.
    /// </summary>
    private string GetNewFileName()
    {
      StringBuilder builder = new StringBuilder();

      if (Transmitter.Connected)
      {
        builder.AppendFormat("{0}_", GetText(HKeyconstFileNameDensity));

        // append transmitter serial
        string serial = "xxxxxxxx";
        // Keeps the placeholder when the serial has not been read yet.
        if (DensityCalibrations.MeterInfo.SensorSerialNumber.BaseValue != null)
        {
          serial = DensityCalibrations.MeterInfo.SensorSerialNumber.BaseValue.ToString().Trim();
        }
        builder.AppendFormat("{0}_", serial);

        // append date and time yyyyMMdd-hhMMss
        DateTime cdate = DateTime.Now;
        // The fields are zero-padded to fixed widths. Hour is 0 to 23, so 9:05:07 becomes
        // "090507".
        builder.AppendFormat("{0:D4}", cdate.Year);
        builder.AppendFormat("{0:D2}", cdate.Month);
        builder.AppendFormat("{0:D2}-", cdate.Day);

        builder.AppendFormat("{0:D2}", cdate.Hour);
        builder.AppendFormat("{0:D2}", cdate.Minute);
        builder.AppendFormat("{0:D2}", cdate.Second);
      }
      else
      {
        builder.Append(GetText(HKeyconstFileNameDensity));
        // The pre-increment changes the shared counter, so each unconnected call yields a new
        // number.
        builder.Append((++DensityCalibrations.UntitledCounter).ToString());
      }

      // add file extension
      builder.AppendFormat(".{0}", DefDensityCalExtension);

      return builder.ToString();
    }

    #endregion

    #region wizard pages

    #region page start

    /// <summary>
    /// Fills the start page from CalInfo, then starts asynchronous reads of the meter fields. Each
    /// callback writes its own control when the transmitter answers.
    /// </summary>
    private void ShowStepStart()
    {
      WSD9DensityCalInfo calInfo = DensityCalibrations.CalInfo;

      txtTitle.Text = calInfo.Title.Trim();
      txtCalibrators.Text = calInfo.Calibrators.Trim();
      txtLaboratory.Text = calInfo.Laboratory.Trim();
      
      // A start date whose OLE date is at most 1 counts as never set. It is replaced by now, with
      // the end one hour later.
      if (DensityCalibrations.CalInfo.CalibrationStartDate.ToOADate() <= 1)
      {
        DensityCalibrations.CalInfo.CalibrationStartDate = DateTime.Now;
        DensityCalibrations.CalInfo.CalibrationEndDate = DensityCalibrations.CalInfo.CalibrationStartDate.AddHours(1);
      }

      // The date and time pickers are split here and recombined as date plus time of day in
      // SaveCalInfo.
      idpCalibrationDate.Value = DensityCalibrations.CalInfo.CalibrationStartDate.Date;
      itpCalibrationTime.Value = DensityCalibrations.CalInfo.CalibrationStartDate.TimeOfDay;

      WSD9DensityMeterInfo meterInfo = DensityCalibrations.MeterInfo;
      Transmitter.ReadTxm(meterInfo.SensorSerialNumber, onReadSensorSerialComplete);
      Transmitter.ReadTxm(meterInfo.TransmitterSerialNumber, onReadTxmSerialComplete);
      Transmitter.ReadTxm(meterInfo.AccountNumber, onReadAccountNumberComplete);
      
      // sensor material list
      InitializeMaterialList(meterInfo);

      // initaliozie nubmber input fields to maximum range
      inbDensityDW.Minimum = decimal.MinValue;
      // The range is widened to the full decimal range before the reads, so a transmitter value is
      // not limited by the box's range.
      inbDensityDW.Maximum = decimal.MaxValue;
      inbDensityKT.Minimum = decimal.MinValue;
      inbDensityKT.Maximum = decimal.MaxValue;      

      Transmitter.ReadTxm(meterInfo.SensorMaterial, onReadSensorMaterialComplete);
      Transmitter.ReadTxm(meterInfo.DensityDW, onReadDensityDWComplete);
      Transmitter.ReadTxm(meterInfo.DensityKT, onReadDensityKTComplete);

      return;
    }

    #region initialize

    /// <summary>
    /// Reads the list name from the item's first variable. An empty name leaves the combo as it
    /// was. Otherwise the combo is rebuilt with one option per list element, in list order, each
    /// tagged with its element.
    /// </summary>
    private void InitializeMaterialList(WSD9DensityMeterInfo meterInfo)
    {
      string nameOfList = meterInfo.SensorMaterial.Variables[0].List;
      if (!string.IsNullOrEmpty(nameOfList))
      {
        cmbSensorMaterial.Items.Clear();
        foreach (WSD9ListElement element in Transmitter.Lists.GetList(nameOfList).ListElements)
        {          
          InputOption io = new InputOption(element.Title);
          io.Tag = element;
          cmbSensorMaterial.Items.Add(io);
          io = null;
        }
      }

      return;
    }
    #endregion

    #region read/write transmitter

    /// <summary>
    /// No unit label is passed, so only the value and its format are updated.
    /// </summary>
    private void onReadDensityKTComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      ShowItemValue(inbDensityKT, null, e.Entry.Item, e.Result);
      return;
    }

    private void onReadDensityDWComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      ShowItemValue(inbDensityDW, lblDensityDWUnit, e.Entry.Item, e.Result);      
      return;
    }

    /// <summary>
    /// The value is parsed as an integer index and applied only when it addresses an existing combo
    /// item. Otherwise the current selection stays.
    /// </summary>
    private void onReadSensorMaterialComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      if (e.Entry.Item.BaseValue != null)
      {
        int temp = WSD9Utility.lsCInt(e.Entry.Item.BaseValue.ToString());
        if ((temp >= 0) && (temp < cmbSensorMaterial.Items.Count))
        {
          cmbSensorMaterial.SelectedIndex = temp;
        }
      }

      return;
    }

    private void onReadAccountNumberComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      // Shows the transmitter's text form of the item, for reads and for the write done in the
      // Validating handler alike.
      txtAccountNumber.Text = Transmitter.GetItemValue(e.Entry.Item);
      return;
    }

    private void onReadTxmSerialComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      txtTxmSerial.Text = Transmitter.GetItemValue(e.Entry.Item);
      return;
    }    

    private void onReadSensorSerialComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      txtSensorSerial.Text = Transmitter.GetItemValue(e.Entry.Item);

      // While the calibration has no file that was opened or saved, a new sensor serial leads to a
      // new default file name, because GetNewFileName includes the serial.
      if (string.IsNullOrEmpty(DensityCalibrations.FileName) ||
          string.IsNullOrEmpty(Path.GetDirectoryName(DensityCalibrations.FileName)))
        DensityCalibrations.FileName = GetNewFileName();
      // Refreshed every time, because FileName may just have changed.
      ShowFormTitle();

      return;
    }

    #endregion

    #endregion

    #region page start

    /// <summary>
    /// Columns: 0 is the fixed column, 1 is the variable name, 2 is the unit, 3 to 5 hold air
    /// average, range and standard deviation, and 6 to 8 hold the same for water. There are two
    /// header rows plus one row per item in ItemList, except the item with ID 70, which is left
    /// out. Example: 6 items including ID 70 give 2 + 5 = 7 rows.
    /// </summary>
    private void InitializeResults(C1FlexGrid grid)
    {
      // clear 
      grid.Clear(ClearFlags.Content);
      
      // 9 colums with 1 fixed (variable name, air mean, air range, air std deviation, water mean, water range, water std deviation)
      grid.Cols.Count = 9;
      grid.Cols.Fixed = 1;

      // The row count must match the loop below, which skips ID 70. Otherwise the grid would have
      // an empty last row or run out of rows.
      if (DensityCalibrations.ItemList.GetElement(70, Transmitter) == null)
        grid.Rows.Count = 2 + DensityCalibrations.ItemList.Count;
      else
        grid.Rows.Count = 2 + DensityCalibrations.ItemList.Count - 1;

      grid.Rows.Fixed = 2;

      // allow wordwrap
      grid.Styles.Normal.WordWrap = true;

      // allow merging
      grid.AllowMerging = AllowMergingEnum.Spill;

      // Merge air group header
      CellRange cellRangeAir = grid.GetCellRange(0, 3, 0, 5);
      // Row 0 spills the group caption across its three columns, because merging is enabled for
      // that row below.
      cellRangeAir.Data = GetText(HKeycolGroupAir);
      cellRangeAir.StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;

      // Merge water group header
      CellRange cellRangeWater = grid.GetCellRange(0, 6, 0, 8);
      cellRangeWater.Data = GetText(HKeycolGroupWater);
      cellRangeWater.StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;

      // allow spill
      grid.Rows[0].AllowMerging = true;
      
      // do not allow sorting
      grid.AllowSorting = AllowSortingEnum.None;

      // name fixed column
      grid[1, 1] = GetText(HKeycolVariableName);
      grid.Cols[0].AllowEditing = false;

      // name second fixed column
      grid[1, 2] = GetText(HKeycolUnit);
      grid.Cols[1].AllowEditing = false;

      // name first column
      grid[1, 3] = GetText(HKeycolAverage);
      grid.Cols[2].AllowEditing = false;

      // name second column
      grid[1, 4] = GetText(HKeycolRange);
      grid.Cols[4].AllowEditing = false;

      // name third column
      grid[1, 5] = GetText(HKeycolStdDeviation);
      grid.Cols[5].AllowEditing = false;

      // name first column
      grid[1, 6] = GetText(HKeycolAverage);
      grid.Cols[6].AllowEditing = false;

      // name second column
      grid[1, 7] = GetText(HKeycolRange);
      grid.Cols[7].AllowEditing = false;

      // name third column
      grid[1, 8] = GetText(HKeycolStdDeviation);
      grid.Cols[8].AllowEditing = false;

      // rows of fixed column
      int row = grid.Rows.Fixed;

      // Rows are filled in ItemList order. UpdateStatistics walks the same order with the same
      // skip, and that keeps each statistic on its variable's row.
      foreach (WSD9ItemListElement listElement in DensityCalibrations.ItemList)
      {
        if (listElement.Item.ItemID != 70)
        {
          grid[row, 1] = listElement.Item.Title;
          grid[row, 2] = listElement.Item.GetUnitName();
          // The list element stored on the row is what SetEditMode, SaveUnit and HandleFractionals
          // read to find the item behind a row.
          fgResults.Rows[row].UserData = listElement;
          row++;
        }
      }

      grid.Cols[1].TextAlign = TextAlignEnum.RightCenter;
      grid.Cols[2].TextAlign = TextAlignEnum.CenterCenter;

      // Widths are fitted after every header and name is in place.
      grid.AutoSizeCols();

      return;
    }

    #endregion

    #region page calibration

    /// <summary>
    /// Shows the duration, the labels and the units, then starts reads of Density, DensityA and
    /// DensityB. Their callbacks fill the boxes and their unit labels.
    /// </summary>
    private void ShowStepCalibration()
    {
      // duration
      ShowDuration();

      // labels are language dependant
      ighCalculatedResults.Text = GetText(HKeyighCalculatedResults);
      lblDensityA.Text = GetText(HKeylblDensityA);
      lblDensityB.Text = GetText(HKeylblDensityB);
      lblDensity.Text = GetText(HKeylblDensity);

      lblDensityUnit.Text = DensityCalibrations.MeterInfo.Density.GetUnitName();
      lblDensityAUnit.Text = DensityCalibrations.MeterInfo.DensityA.GetUnitName();
      lblDensityBUnit.Text = DensityCalibrations.MeterInfo.DensityB.GetUnitName();

      WSD9DensityMeterInfo meterInfo = DensityCalibrations.MeterInfo;

      // Each range is widened before its read, as on the start page, so the transmitter's value is
      // not limited by the box range.
      inbDensity.Minimum = decimal.MinValue;
      inbDensity.Maximum = decimal.MaxValue;
      Transmitter.ReadTxm(meterInfo.Density, onReadDensityComplete);

      inbDensityA.Minimum = decimal.MinValue;
      inbDensityA.Maximum = decimal.MaxValue;
      Transmitter.ReadTxm(meterInfo.DensityA, onReadDensityAComplete);

      inbDensityB.Minimum = decimal.MinValue;
      inbDensityB.Maximum = decimal.MaxValue;
      Transmitter.ReadTxm(meterInfo.DensityB, onReadDensityBComplete);

      return;
    }

    #region read/write transmitter

    /// <summary>
    /// Shared by every density refresh: unit changes, decimal changes, the refresh button and the
    /// write of B.
    /// </summary>
    private void onReadDensityComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      ShowItemValue(inbDensity, lblDensityUnit, e.Entry.Item, e.Result);
      return;
    }

    private void onReadDensityAComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      ShowItemValue(inbDensityA, lblDensityAUnit, e.Entry.Item, e.Result);
      return;
    }

    private void onReadDensityBComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      ShowItemValue(inbDensityB, lblDensityBUnit, e.Entry.Item, e.Result);
      return;
    }
    #endregion

    /// <summary>
    /// Returns true only when the air run reports Executing after Start. It returns false when no
    /// air run exists or the user declines to overwrite. Handlers are attached before Start so
    /// every event of the run reaches the form, and the end handlers detach them.
    /// </summary>
    private bool StartAirCalibarion()
    {
      bool result = false;

      CurrentCalibration = DensityCalibrations.CalibrationAir;
      if (CurrentCalibration == null)
        return result;

      if (CanCalibrationStarted(CurrentCalibration) != DialogResult.Yes)
        return result;

      // Takes over an edited duration text before the run starts. The return value is not needed
      // here.
      GetDuration();

      AddHandlers(CurrentCalibration);
      
      // Old samples are dropped and the run is marked changed, so its data counts as unsaved even
      // before a sample arrives.
      CurrentCalibration.Samples.Clear();
      CurrentCalibration.Changed = true;
      result = CurrentCalibration.Start() == MeasurementStateEnum.Executing;
      ButtonHandler(CurrentCalibration);

      return result;
    }

    /// <summary>
    /// Same sequence as the air start, using the water run, whose statistics fill columns 6 to 8.
    /// </summary>
    private bool StartWaterCalibarion()
    {
      bool result = false;

      CurrentCalibration = DensityCalibrations.CalibrationWater;
      if (CurrentCalibration == null)
        return result;

      if (CanCalibrationStarted(CurrentCalibration) != DialogResult.Yes)
        return result;

      GetDuration();

      AddHandlers(CurrentCalibration);

      CurrentCalibration.Samples.Clear();
      CurrentCalibration.Changed = true;
      result = CurrentCalibration.Start() == MeasurementStateEnum.Executing;
      ButtonHandler(CurrentCalibration);

      return result;
    }

    /// <summary>
    /// Any state other than Idle means the run already holds data or is active, so the user must
    /// confirm overwriting. Only Yes lets a start go ahead. No, Cancel and closing the box all
    /// return something other than Yes.
    /// </summary>
    private DialogResult CanCalibrationStarted(WSD9DensityCalibration calibration)
    {
      if (calibration.State != MeasurementStateEnum.Idle)
      {
        // The mode name reuses the grid's group header texts for air and water.
        string mode = GetText(HKeycolGroupAir);
        if (calibration.Media == WSD9DensityCalibrations.CalibrationMediaEnum.Water)
          mode = GetText(HKeycolGroupWater);

        HtmlMessageBox dialog = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
        string msg = string.Format(GetText(HKeymsgOverwirteCalData), mode);
        string caption = GetText(HKeyFormTitle);
        return dialog.Show(this, msg, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
      }
      else
        return DialogResult.Yes;
    }

    /// <summary>
    /// Takes A and B from the boxes as float and writes A first, then B. Neither write asks for a
    /// read-back. Each completion then shows the transmitter's value, and B's completion also
    /// rereads the density.
    /// </summary>
    private void WriteDensityCoefficientsToTransmitter()
    {
      WSD9DensityMeterInfo meterInfo = DensityCalibrations.MeterInfo;

      meterInfo.DensityA.BaseValue = (float)inbDensityA.Value;
      meterInfo.DensityB.BaseValue = (float)inbDensityB.Value;

      Transmitter.WriteTxm(meterInfo.DensityA, onWriteDenstyAComplete, false);
      Transmitter.WriteTxm(meterInfo.DensityB, onWriteDenstyBComplete, false);
      return;
    }

    private void onWriteDenstyAComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      // Shows the value the transmitter now reports, which may be rounded compared with the typed
      // value.
      inbDensityA.Value = (decimal)WSD9Utility.lsCDbl(Transmitter.GetItemValue(e.Entry.Item));
      return;
    }

    private void onWriteDenstyBComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      inbDensityB.Value = (decimal)WSD9Utility.lsCDbl(Transmitter.GetItemValue(e.Entry.Item));
      // Rereads the density once the last coefficient is written, so the check field reflects the
      // new A and B.
      RefreshDensity();

      return;
    }

    private void RefreshDensity()
    {
      // read density
      WSD9DensityMeterInfo meterInfo = DensityCalibrations.MeterInfo;
      // Asynchronous: inbDensity and its unit label change only when onReadDensityComplete runs.
      Transmitter.ReadTxm(meterInfo.Density, onReadDensityComplete);
    }

    #region calibration duration and samples

    /// <summary>
    /// Returns true only when a new duration was stored. The text's absolute value is used, so
    /// "-45" gives 45. A result of 0 restores the shown text to the current duration. A value equal
    /// to the current one changes nothing and does not mark the calibration changed.
    /// </summary>
    private bool GetDuration()
    {
      bool result = false;

      // get duration
      double duration = Math.Abs(WSD9Utility.lsCDbl(txtDuration.Text.Trim()));

      if (duration == 0.0)      // invalid number -> show old
      {
        ShowDuration();
        return result;
      }
      else if (duration == DensityCalibrations.Duration)   // duration identical
      {
        return result;
      }

      // calbiration duration
      DensityCalibrations.Duration = duration;
      // A different duration counts as an unsaved change.
      DensityCalibrations.Changed = true;
      ShowDuration();
      result = true;

      return result;
    }

    /// <summary>
    /// Builds a format whose precision is DurationDecimals. With 1 the mask is "{0:F01}", and 30
    /// shows as "30.0". With 0 the mask is "{0:F00}", and it shows "30".
    /// </summary>
    private void ShowDuration()
    {
      string mask = string.Format("{0}{1}{2}", "{0:F0", DensityCalibrations.DurationDecimals, "}");
      txtDuration.Text = string.Format(mask, DensityCalibrations.Duration);
    }

    #endregion

    #region general methods

    /// <summary>
    /// Returns "?" when the transmitter, item, first variable or unit is missing. A positive
    /// decimals value rounds the converted number to that many places, capped at 8, and formats it
    /// with the current culture. Example: 3 turns 0.0123456 into "0.012". Zero or the default -1
    /// keeps the transmitter's own formatted text.
    /// </summary>
    private string ConvertToUnit(double value, IWSD9Transmitter transmitter, WSD9Item item, int decimals = -1)
    {
      string result = "?";

      if ((transmitter == null) || (item == null))
        return result;

      WSD9Variable variable = item.Variables[0];
      if (variable == null)
        return result;

      // The display unit comes from the transmitter, so unit changes made in SaveUnit show up in
      // the next conversion.
      WSD9Unit unit = transmitter.GetUnit(item, variable);
      if (unit == null)
        return result;

      if (decimals > 0)
      {
        if (decimals > 8)
          decimals = 8;

        result = Math.Round(WSD9Utility.lsCDbl(transmitter.ToUnit(value, variable, unit, true)), decimals).ToString();
      }
      else
      {
        result = transmitter.ToUnit(value, variable, unit, false);
      }

      return result;
    }

    /// <summary>
    /// On a successful transfer, the box format follows the item's decimals, so 4 gives "F4" and a
    /// negative count gives the default format. The value is parsed from the transmitter's text. On
    /// any error the box is set to empty instead. The unit label, when given, is updated in both
    /// cases.
    /// </summary>
    private void ShowItemValue(InputNumericBox inbBox, InputLabel unitLabel, WSD9Item item, WSD9ComHistoryEntry.ComErrorEnum result)
    {
      if (result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
      {
        if (item.Variables[0].Decimals < 0)
          inbBox.Format = string.Empty;
        else
          inbBox.Format = string.Format("F{0:D}", item.Variables[0].Decimals);

        inbBox.Value = (decimal)WSD9Utility.lsCDbl(Transmitter.GetItemValue(item));
      }
      else
      {
        inbBox.ValueIsNull = true;
      }

      if (unitLabel != null)
        unitLabel.Text = item.GetUnitName();

      return;
    }

    #endregion

    #endregion

    #region page stop

    /// <summary>
    /// Acts only when both runs are finished. On success the alpha and beta results fill the A and
    /// B boxes, and a message tells the user they are not yet on the transmitter until written. On
    /// failure an error message is shown.
    /// </summary>
    private bool CalculateCoefficients()
    {
      bool result = false;

      if ((DensityCalibrations.CalibrationAir.State == MeasurementStateEnum.Finished) &&
          (DensityCalibrations.CalibrationWater.State == MeasurementStateEnum.Finished))
      {        
        if (DensityCalibrations.CalculateCoefficients())
        {
          inbDensityA.Value = (decimal)DensityCalibrations.DensityAlpha;
          inbDensityB.Value = (decimal)DensityCalibrations.DensityBeta;

          HtmlMessageBox dialog = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
          string msg = GetText(HKeymsgDensCoeffCalculated);
          dialog.Show(this, msg, GetText(HKeyFormTitle), MessageBoxButtons.OK, MessageBoxIcon.Information);

          return result;
        }
        else
        {
          HtmlMessageBox dialog = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
          string msg = GetText(HKeyerrCalculationError);
          dialog.Show(this, msg, GetText(HKeyFormTitle), MessageBoxButtons.OK, MessageBoxIcon.Error);          
        }
      }

      return result;
    }

    #endregion

    #endregion

    #region file

    #region calibration save, save as, open

    /// <summary>
    /// Asks for a location and saves. Before saving, SaveCalInfo copies the page fields into
    /// CalInfo. The chosen name is kept even when Save returns false. A successful save also
    /// remembers the folder in the settings. Exceptions are shown to the user and give false. The
    /// title is refreshed on every path.
    /// </summary>
    private bool SaveAs()
    {
      SaveFileDialog saveFileDialog = new SaveFileDialog();
      bool result = false;

      try
      {
        saveFileDialog.Filter = Localizer.GetText(HSecForm, HKeyfilterCalibrationFiles);
        saveFileDialog.Title = Localizer.GetText(HSecForm, HKeysaveCalibrationTitle);

        // A name with a directory came from an earlier open or save. A default name from
        // GetNewFileName has none, so the remembered calibration folder is offered instead.
        if (!string.IsNullOrEmpty(DensityCalibrations.FileName) &&
            (!string.IsNullOrEmpty(Path.GetDirectoryName(DensityCalibrations.FileName))))
        {
          saveFileDialog.InitialDirectory = Path.GetFullPath(DensityCalibrations.FileName);
        }
        else
        {
          saveFileDialog.InitialDirectory = Settings.AppFolderCalibration;
        }
        // Offers the name part, so a default name appears ready to accept.
        saveFileDialog.FileName = Path.GetFileName(DensityCalibrations.FileName);

        if (saveFileDialog.ShowDialog() == DialogResult.OK)
        {
          SaveCalInfo();
          DensityCalibrations.FileName = saveFileDialog.FileName;
          if (DensityCalibrations.Save(DensityCalibrations.FileName))
          {
            Settings.AppFolderCalibration = Path.GetDirectoryName(DensityCalibrations.FileName);
            result = true;
          }
        }
        else
        {
          result = false;
        }
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, GetText(HKeyFormTitle), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        result = false;
      }

      saveFileDialog.Dispose();

      ShowFormTitle();
      return result;
    }

    /// <summary>
    /// Stamps the end date, then saves to the current name without a dialog. Only an empty name
    /// falls back to SaveAs. A default name without a directory counts as a name here.
    /// </summary>
    private bool Save()
    {
      bool result = false;

      try
      {
        DensityCalibrations.CalInfo.CalibrationEndDate = DateTime.Now;

        if (!string.IsNullOrEmpty(DensityCalibrations.FileName))
        {
          SaveCalInfo();
          if (DensityCalibrations.Save(DensityCalibrations.FileName))
          {
            // The folder is remembered only after a successful save.
            Settings.AppFolderCalibration = Path.GetDirectoryName(DensityCalibrations.FileName);
            result = true;
          }
        }
        else
        {
          result = SaveAs();
        }
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, GetText(HKeyFormTitle), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        result = false;
      }

      ShowFormTitle();
      return result;
    }

    /// <summary>
    /// Unsaved work is handled first, and a Cancel there aborts the open. After a successful load
    /// the file name, folder, fields and title are updated. If the user cancels the dialog,
    /// FileName is cleared, so the next serial read assigns a new default name.
    /// </summary>
    public bool OpenCalibration()
    {
      OpenFileDialog openFileDialog = new OpenFileDialog();      
      bool result = false;

      if (!SaveIfChanged())
      {
        return result;
      }

      openFileDialog.Filter = Localizer.GetText(HSecForm, HKeyfilterCalibrationFiles);
      openFileDialog.Title = Localizer.GetText(HSecForm, HKeyopenCalibrationTitle);
      
      // initial directory for last opend file or standard directory
      if (string.IsNullOrEmpty(DensityCalibrations.FileName))
      {
        openFileDialog.InitialDirectory = Settings.AppFolderCalibration;
      }
      else
      {
        openFileDialog.InitialDirectory = Path.GetDirectoryName(DensityCalibrations.FileName);
      }

      if (openFileDialog.ShowDialog() == DialogResult.OK)
      {
        // Only a successful load changes the shown data. A failed load leaves the fields and
        // FileName as they were.
        if (DensityCalibrations.Load(openFileDialog.FileName))
        {
          DensityCalibrations.FileName = openFileDialog.FileName;
          Settings.AppFolderCalibration = Path.GetDirectoryName(DensityCalibrations.FileName);
          ShowOpenedFile();
          ShowFormTitle();

          result = true;
        }
      }
      else
      {
        DensityCalibrations.FileName = string.Empty;
        result = false;
      }

      openFileDialog.Dispose();

      return result;
    }

    /// <summary>
    /// Returns true when the caller may go on and discard the current state. The user is asked only
    /// when the calibration is marked changed or SaveCalInfo finds edited fields. SaveCalInfo also
    /// copies those edits into CalInfo as a side effect. Yes always goes through SaveAs and returns
    /// its result. No returns true. Cancel and any other answer return false.
    /// </summary>
    private bool SaveIfChanged()
    {
      bool result = false;

      if ((DensityCalibrations != null) && ((DensityCalibrations.Changed) || (SaveCalInfo())))
      {
        HtmlMessageBox dialog = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
        // Only the name part of the file appears in the question.
        string msg = string.Format(GetText(HKeydlgCalibrationChangedSave), Path.GetFileName(DensityCalibrations.FileName));
        string caption = GetText(HKeyFormTitle);

        switch (dialog.Show(this, msg, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
        {
          case DialogResult.Yes:
            result = SaveAs();
            break;

          case DialogResult.No:
            result = true;
            break;

          case DialogResult.Cancel:
          default:
            result = false;
            break;
        }
      }
      else
        result = true;

      return result;
    }

    /// <summary>
    /// Fills every field from the loaded document, without asking the transmitter. Only the values
    /// held in the loaded items are used. The material list is rebuilt before an index is selected.
    /// </summary>
    private void ShowOpenedFile()
    {
      WSD9DensityMeterInfo meterInfo = DensityCalibrations.MeterInfo;
      WSD9DensityCalInfo calInfo = DensityCalibrations.CalInfo;
      WSD9Item item = null;

      // calInfo
      txtTitle.Text = calInfo.Title.Trim();
      txtCalibrators.Text = calInfo.Calibrators.Trim();
      txtLaboratory.Text = calInfo.Laboratory.Trim();
      idpCalibrationDate.Value = calInfo.CalibrationStartDate.Date;
      itpCalibrationTime.Value = calInfo.CalibrationStartDate.TimeOfDay;

      // meter info
      item = meterInfo.SensorSerialNumber;
      if (item.BaseValue != null)
      {
        txtSensorSerial.Text = item.BaseValue.ToString();
      }

      item = meterInfo.TransmitterSerialNumber;
      if (item.BaseValue != null)
      {
        txtTxmSerial.Text = item.BaseValue.ToString();
      }

      item = meterInfo.AccountNumber;
      if (item.BaseValue != null)
      {
        txtAccountNumber.Text = item.BaseValue.ToString();
      }

      // The list must exist before SelectedIndex is set, or the range check below would reject the
      // loaded index.
      InitializeMaterialList(DensityCalibrations.MeterInfo);
      item = meterInfo.SensorMaterial;
      if (item.BaseValue != null)
      {
        int nr = WSD9Utility.lsCInt(item.BaseValue.ToString());
        if ((nr >= 0) && (nr < cmbSensorMaterial.Items.Count))
        {
          cmbSensorMaterial.SelectedIndex = nr;
        }
      }

      item = meterInfo.DensityDW;
      inbDensityDW.Value = (decimal)WSD9Utility.lsCDbl(Transmitter.GetItemValue(item));
      lblDensityDWUnit.Text = item.GetUnitName();

      item = meterInfo.DensityKT;
      inbDensityKT.Value = (decimal)WSD9Utility.lsCDbl(Transmitter.GetItemValue(item));

      // results
      CurrentCalibration = DensityCalibrations.CalibrationAir;
      // Both media are drawn, air into columns 3 to 5 and water into columns 6 to 8.
      UpdateStatistics(DensityCalibrations.CalibrationAir);
      UpdateStatistics(DensityCalibrations.CalibrationWater);

      item = meterInfo.Density;
      inbDensity.Value = (decimal)WSD9Utility.lsCDbl(Transmitter.GetItemValue(item));

      item = meterInfo.DensityA;
      inbDensityA.Value = (decimal)WSD9Utility.lsCDbl(Transmitter.GetItemValue(item));

      item = meterInfo.DensityB;
      inbDensityB.Value = (decimal)WSD9Utility.lsCDbl(Transmitter.GetItemValue(item));

      return;
    }

    #endregion
    
    #endregion

    #region calibration samples

    // Create new calibration 
    private bool CreateNewCalibration(bool checkForChanged)
    {
      // Returns false only when the save prompt is cancelled or the save fails; the current
      // calibration then stays. Otherwise a new document replaces it. ChangeTheme rebuilds the
      // grid and texts for the new document, and both pages reread the transmitter. The result is
      // marked changed, and the Shown handler undoes that for the first creation.
      bool result = false;

      if (checkForChanged)
      {
        result = SaveIfChanged();
      }
      else
      {
        result = true;
      }      

      // reinitialize
      if (result)
      {
        DensityCalibrations = new WSD9DensityCalibrations(Transmitter);
        ChangeTheme();
        ShowStepStart();

        ShowStepCalibration();

        DensityCalibrations.Changed = true;
        result = true;
      }

      return result;
    }

    #region calibration samples

    // bounding calibration events
    private void AddHandlers(WSD9DensityCalibration calibration)
    {
      // Each start adds these once, and every end path removes them. A second AddHandlers without
      // a removal in between would make every event run twice.
      calibration.OnStarted += CurrentCalibration_OnStarted;
      calibration.OnStartError += CurrentCalibration_OnStartError;
      calibration.OnUpdated += CurrentCalibration_OnUpdated;
      calibration.OnFinished += CurrentCalibration_OnFinished;
      calibration.OnAbortedByUser += CurrentCalibration_OnAbortedByUser;
    }

    /// <summary>
    /// Called from the start-error, abort and finish handlers, so a finished run raises no more
    /// events into the form.
    /// </summary>
    private void RemoveHandlers(WSD9DensityCalibration calibration)
    {
      calibration.OnStarted -= CurrentCalibration_OnStarted;
      calibration.OnStartError -= CurrentCalibration_OnStartError;
      calibration.OnUpdated -= CurrentCalibration_OnUpdated;
      calibration.OnFinished -= CurrentCalibration_OnFinished;
      calibration.OnAbortedByUser -= CurrentCalibration_OnAbortedByUser;
    }

    #endregion

    #region progress

    // update calibration run progress
    private void UpdateProgress(double currentValue, double maximum, bool hide = false)
    {
      // Hiding clears the bar, its label and the taskbar indicator. Otherwise the percentage is
      // 100 times currentValue over maximum, truncated, capped at the bar maximum and raised to at
      // least 1. Example: 12 of 30 gives 40. 0 gives 0, shown as 1. 35 of 30 gives 116, capped at
      // 100. The label is filled with the mode name and the percentage.
      if (hide)
      {
        pgbCalibration.Visible = false;
        lblProgressInfo.Visible = false;

        if (Settings.MainTaskbarButton != null)
          Settings.MainTaskbarButton.ProgressIndicator.Hide();
      }
      else
      {
        // Relies on a positive maximum from the run or from DensityCalibrations.Duration.
        int value = (int)(100 * (currentValue / maximum));
        if (value > pgbCalibration.Maximum)
          value = pgbCalibration.Maximum;

        pgbCalibration.Visible = true;
        value = Math.Max(value, 1);
        pgbCalibration.Value = value;
        pgbCalibration.Visible = true;

        if (Settings.MainTaskbarButton != null)
        {
          Settings.MainTaskbarButton.ProgressIndicator.Value = value;
          Settings.MainTaskbarButton.ProgressIndicator.Show();
        }

        string mode = GetText(HKeycolGroupAir);
        // Uses CurrentCalibration, so this branch is only reached from the run event handlers,
        // after a start has set it.
        if (CurrentCalibration.Media == WSD9DensityCalibrations.CalibrationMediaEnum.Water)
          mode = GetText(HKeycolGroupWater);

        lblProgressInfo.Text = string.Format(GetText(HKeylblProgressInfo), mode, value.ToString());
        lblProgressInfo.Visible = true;
      }

      return;
    }

    /// <summary>
    /// Only asks the current run to stop. The form is updated later by the run's OnAbortedByUser
    /// event.
    /// </summary>
    private void AbortCalibration()
    {
      CurrentCalibration.Stop();
      return;
    }

    #endregion

    #region statistics

    /// <summary>
    /// Writes average, range and standard deviation of every grid item into the three columns of
    /// the run's medium. The first column is Cols.Fixed + 2, which is 3 for air and 6 for water.
    /// Items are walked in ItemList order and ID 70 is skipped, as in InitializeResults, so row N
    /// matches the Nth shown item. Returns true if at least one row was written.
    /// </summary>
    private bool UpdateStatistics(WSD9DensityCalibration calibration)
    {
      bool result = false;

      int row = fgResults.Rows.Fixed;
      int idx = fgResults.Cols.Fixed + 1 + 1;
      if (calibration.Media == WSD9DensityCalibrations.CalibrationMediaEnum.Water)
      {
        idx = idx + 3;
      }

      foreach (WSD9ItemListElement listElement in DensityCalibrations.ItemList)
      {
        if (listElement.Item.ItemID != 70)
        {
          // Statistics are looked up by the element's own index within the samples, not by grid
          // row.
          WSD9Statistics stat = calibration.Samples.GetStatistics(listElement.Index);
          WSD9Item item = listElement.Item;
          
          fgResults[row, idx + 0] = ConvertToUnit(stat.Average, listElement.Transmitter, item);
          fgResults[row, idx + 1] = ConvertToUnit(stat.Range, listElement.Transmitter, item);
          // The standard deviation is rounded to 3 places. Average and range keep the
          // transmitter's formatting.
          fgResults[row, idx + 2] = ConvertToUnit(stat.StdDev, listElement.Transmitter, item, 3);

          row++;
          result = true;
        }
      }

      return result;
    }

    /// <summary>
    /// Blanks only the three columns of this run's medium, across every data row. For water that is
    /// columns 6 to 8 from the first data row to the last row.
    /// </summary>
    private void ClearStatistics(WSD9DensityCalibration calibration)
    {
      int firstRow = fgResults.Rows.Fixed;
      int lastRow = fgResults.Rows.Count - 1;
      int firstCol = fgResults.Cols.Fixed + 1 + 1;
      if (calibration.Media == WSD9DensityCalibrations.CalibrationMediaEnum.Water)
      {
        firstCol = firstCol + 3;
      }
      int lastCol = firstCol + (3 - 1);

      CellRange cellRange = fgResults.GetCellRange(firstRow, firstCol, lastRow, lastCol);
      cellRange.Data = string.Empty;

      return;
    }

    #endregion

    #region button enabled

    /// <summary>
    /// The three flags are set alike in every case. Every control below is therefore enabled
    /// exactly when the run is not executing, and Abort exactly when it is.
    /// </summary>
    private void ButtonHandler(WSD9DensityCalibration calibration)
    {
      bool startAirEnabled = false;
      bool startWaterEnabled = false;
      bool readDensEnabled = false;

      switch (calibration.State)
      {
        case MeasurementStateEnum.Executing:
          startAirEnabled = false;
          startWaterEnabled = false;
          readDensEnabled = false;
          break;

        case MeasurementStateEnum.Idle:
        case MeasurementStateEnum.WaitingForBatchStart:
        case MeasurementStateEnum.Suspended:
        case MeasurementStateEnum.Finished:
        case MeasurementStateEnum.Ready:
        case MeasurementStateEnum.Error:
        case MeasurementStateEnum.AbortedByUser:
        default:
          startAirEnabled = true;
          startWaterEnabled = true;
          readDensEnabled = true;
          break;
      }

      butAbort.Enabled = !startAirEnabled;

      butStartAir.Enabled = startWaterEnabled;
      butStartWater.Enabled = readDensEnabled;      
      butDownload.Enabled = startAirEnabled;
      butReadDensity.Enabled = startAirEnabled;
      butNewCalibration.Enabled = startAirEnabled;
      butOpen.Enabled = startAirEnabled;
      butOpenStart.Enabled = startAirEnabled;
      butSave.Enabled = startAirEnabled;
      butSaveAs.Enabled = startAirEnabled;
      butExport.Enabled = startAirEnabled;
      butPrint.Enabled = startAirEnabled;
      butRefresh.Enabled = startAirEnabled;
      txtDuration.Enabled = startAirEnabled;

      inbDensity.Enabled = startAirEnabled;
      inbDensityA.Enabled = startAirEnabled;
      inbDensityB.Enabled = startAirEnabled;
    }
    #endregion

    #endregion

    #region set items

    // refresh transmitter items and redraw them
    private void RefreshTransmitterItems()
    {
      // Rereads all meter fields and the current density. Each value appears when its callback
      // runs.
      WSD9DensityMeterInfo meterInfo = DensityCalibrations.MeterInfo;
      Transmitter.ReadTxm(meterInfo.SensorSerialNumber, onReadSensorSerialComplete);
      Transmitter.ReadTxm(meterInfo.TransmitterSerialNumber, onReadTxmSerialComplete);
      Transmitter.ReadTxm(meterInfo.AccountNumber, onReadAccountNumberComplete);

      Transmitter.ReadTxm(meterInfo.SensorMaterial, onReadSensorMaterialComplete);
      Transmitter.ReadTxm(meterInfo.DensityDW, onReadDensityDWComplete);
      Transmitter.ReadTxm(meterInfo.DensityKT, onReadDensityKTComplete);

      // refresh density a and b only if not in calibration mode
      if ((DensityCalibrations.CalibrationAir.State != MeasurementStateEnum.Finished) &&
          (DensityCalibrations.CalibrationWater.State != MeasurementStateEnum.Finished))
      {
        Transmitter.ReadTxm(meterInfo.DensityA, onReadDensityAComplete);
        Transmitter.ReadTxm(meterInfo.DensityB, onReadDensityBComplete);
      }

      Transmitter.ReadTxm(meterInfo.Density, onReadDensityComplete);

      return;
    }

    #endregion

    #region calibration save

    #region Inbox

    /// <summary>
    /// Copies trimmed titles, names and the combined date into CalInfo wherever they differ. It
    /// returns true if anything was copied, so one call both applies and detects edits.
    /// </summary>
    private bool SaveCalInfo()
    {
      bool result = false;

      if (!DensityCalibrations.CalInfo.Title.Equals(txtTitle.Text.Trim()))
      {
        DensityCalibrations.CalInfo.Title = txtTitle.Text.Trim();
        result = true;
      }

      if (!DensityCalibrations.CalInfo.Calibrators.Equals(txtCalibrators.Text.Trim()))
      {
        DensityCalibrations.CalInfo.Calibrators = txtCalibrators.Text.Trim();
        result = true;
      }

      if (!DensityCalibrations.CalInfo.Laboratory.Equals(txtLaboratory.Text.Trim()))
      {
        DensityCalibrations.CalInfo.Laboratory = txtLaboratory.Text.Trim();
        result = true;
      }

      // The picker's date at midnight plus the time picker's span gives the full start time.
      // Example: a date plus 14:30 gives 14:30 on that day.
      DateTime cdt = idpCalibrationDate.Value.Add(itpCalibrationTime.Value);
      if (DensityCalibrations.CalInfo.CalibrationStartDate != cdt)
      {
        DensityCalibrations.CalInfo.CalibrationStartDate = cdt;
        result = true;
      }

      return result;
    }
    #endregion

    #endregion

    #region export

    #region excel

    /// <summary>
    /// Only the unit column (2) of data rows can be edited. The combo text lists every unit of the
    /// variable's dimension: the unit with ID 0 is added without a separator, and every other unit
    /// with a leading "|". Example: units with IDs 0, 1, 2 titled T0, T1, T2 give "T0|T1|T2". A
    /// missing dimension, a dimension ID of 0 or an empty list returns false, so no edit starts.
    /// </summary>
    private bool SetEditMode(int row, int col)
    {
      bool result = false;

      // unit
      if ((row >= (fgResults.Rows.Fixed)) && (row < fgResults.Rows.Count) &&
          (col == 2) && (col < fgResults.Cols.Count))
      {
        object temp = fgResults.Rows[row].UserData;
        if ((temp != null) && (temp.GetType().GetInterface("WSD9ItemListElement") == null))
        {
          fgResults.Cols[col].ComboList = string.Empty;
          WSD9ItemListElement listItem = temp as WSD9ItemListElement;

          WSD9Item item = listItem.Item;
          IWSD9Transmitter transmitter = listItem.Transmitter;
          WSD9Variable variable = item.Variables[0];
          WSD9Dimension dim = transmitter.Dimensions.GetDimension(variable.Dimension);
          if ((dim != null) && (dim.DimensionID > 0))
          {
            string combo = string.Empty;
            foreach (WSD9Unit unit in dim.Units)
            {
              if (unit.UnitID == 0)
              {
                combo += unit.Title;
              }
              else
              {
                combo += string.Format("|{0}", unit.Title);
              }
            }

            if (!string.IsNullOrEmpty(combo))
            {
              fgResults.Cols[2].ComboList = combo;
              result = true;
            }
            else
            {
              fgResults.Cols[2].ComboList = string.Empty;
              result = false;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Compares the editor text with each unit title of the variable's dimension, ignoring case
    /// under the current culture. A match with a different unit ID changes the variable's unit. The
    /// density is then reread, finished runs are redrawn in the new unit, and the document is
    /// marked changed.
    /// </summary>
    private bool SaveUnit(int row, int col)
    {
      bool result = false;

      // unit
      if ((row >= (fgResults.Rows.Fixed)) && (row < fgResults.Rows.Count) &&
          (col == 2) && (col < fgResults.Cols.Count))
      {
        object temp = fgResults.Rows[row].UserData;
        if ((temp != null) && (temp.GetType().GetInterface("WSD9ItemListElement") == null))
        {
          WSD9ItemListElement listItem = temp as WSD9ItemListElement;

          WSD9Item item = listItem.Item;
          IWSD9Transmitter transmitter = listItem.Transmitter;
          WSD9Variable variable = item.Variables[0];

          WSD9Dimension dim = transmitter.Dimensions.GetDimension(variable.Dimension);
          if ((dim != null) && (dim.DimensionID > 0))
          {
            foreach (WSD9Unit unit in dim.Units)
            {
              // get new unit
              if (unit.Title.Equals(fgResults.Editor.Text, StringComparison.CurrentCultureIgnoreCase) && (variable.Unit != unit.UnitID))
              {
                variable.Unit = unit.UnitID;
                // The density readout is refreshed, so the check field follows the new unit too.
                Transmitter.ReadTxm(DensityCalibrations.MeterInfo.Density, onReadDensityComplete);
                if (DensityCalibrations.CalibrationAir.State == MeasurementStateEnum.Finished)
                  UpdateStatistics(DensityCalibrations.CalibrationAir);
                if (DensityCalibrations.CalibrationWater.State == MeasurementStateEnum.Finished)
                  UpdateStatistics(DensityCalibrations.CalibrationWater);
                DensityCalibrations.Changed = true;
              }
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Acts on the grid's current cell, which must be a data row in column 3 or later. Decimals
    /// stay within 0 to 8, so increasing 8 stays 8 and decreasing 0 stays 0. Displays are then
    /// refreshed as after a unit change, and the document is marked changed.
    /// </summary>
    private bool HandleFractionals(DecimalsEnum direction)
    {
      bool result = false;

      int row = fgResults.Row;
      int col = fgResults.Col;

      // only variables
      if ((row >= fgResults.Rows.Fixed) && (row < fgResults.Rows.Count) &&
          (col >= 3) && (col < fgResults.Cols.Count))
      {
        object temp = fgResults.Rows[row].UserData;
        if ((temp != null) && (temp.GetType().GetInterface("WSD9ItemListElement") == null))
        {
          fgResults.Cols[col].ComboList = string.Empty;
          WSD9ItemListElement listItem = temp as WSD9ItemListElement;
          WSD9Item item = listItem.Item;
          WSD9Variable variable = item.Variables[0];

          if (direction == DecimalsEnum.Increase)
          {
            variable.Decimals += 1;
            if (variable.Decimals > 8)
              variable.Decimals = 8;
          }
          else
          {
            variable.Decimals -= 1;
            if (variable.Decimals <= 0)
              variable.Decimals = 0;
          }

          // The displays are reread and redrawn so the new decimal count shows at once.
          Transmitter.ReadTxm(DensityCalibrations.MeterInfo.Density, onReadDensityComplete);
          if (DensityCalibrations.CalibrationAir.State == MeasurementStateEnum.Finished)
            UpdateStatistics(DensityCalibrations.CalibrationAir);
          if (DensityCalibrations.CalibrationWater.State == MeasurementStateEnum.Finished)
            UpdateStatistics(DensityCalibrations.CalibrationWater);

          DensityCalibrations.Changed = true;

          result = true;
        }
      }

      return result;
    }

    /// <summary>
    /// Proposes the calibration file's name with the xls extension, with no directory part.
    /// Example: "C:\cal\D_1.denx" gives "D_1.xls". An empty answer from the dialog means cancel.
    /// Otherwise the grid is rebuilt in export layout and saved, including fixed cells, then the
    /// file is opened through the shell. Whatever the outcome, the screen layout is rebuilt
    /// afterwards and both runs' statistics are redrawn.
    /// </summary>
    public bool ExportToExcel()
    {
      bool result = false;

      DensityCalibrations.ExcelFileName = string.Format("{0}.{1}", Path.GetFileNameWithoutExtension(DensityCalibrations.FileName), DefExcelExtension);
      DensityCalibrations.ExcelFileName = ShowExportDialog(DensityCalibrations.ExcelFileName);
      if (DensityCalibrations.ExcelFileName != string.Empty)
      {
        try
        {
          InitializeResultsExcel(fgResults);

          // save excel file
          string caption = GetText(HKeyFormTitle);
          fgResults.SaveExcel(DensityCalibrations.ExcelFileName, caption, FileFlags.IncludeFixedCells);
          result = true;
        }
        catch (Exception e)
        {
          HtmlMessageBox dialog = new HtmlMessageBox();
          dialog.VisualStyle = this.VisualStyle;
          string msg = string.Format(GetText(HKeyerrCouldNotExportHistory), e.Message, Path.GetFileName(DensityCalibrations.ExcelFileName));
          dialog.Show(this, msg, GetText(HKeyFormTitle), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        if (result)
        {
          //open excel
          try
          {
            // Opens the file with the program registered for its type; a failure only shows a
            // message.
            Process.Start(DensityCalibrations.ExcelFileName);
          }
          catch
          {
            HtmlMessageBox dialog = new HtmlMessageBox();
            dialog.VisualStyle = this.VisualStyle;
            string msg = string.Format(GetText(HKeyerrCouldNotFindExcel));
            dialog.Show(this, msg, GetText(HKeyFormTitle), MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
        }

        // The export layout replaced the grid content and row data, so the screen layout has to be
        // rebuilt even after a failed export.
        InitializeResults(fgResults);
        UpdateStatistics(DensityCalibrations.CalibrationAir);
        UpdateStatistics(DensityCalibrations.CalibrationWater);
      }
      
      return result;
    }

    /// <summary>
    /// Returns the chosen full path, or an empty string if the user cancels. When a name is given,
    /// its directory part becomes the initial directory; the export folder from the settings is
    /// used only when no name is given. Replacing an existing file needs the user's confirmation.
    /// </summary>
    public string ShowExportDialog(string defaultFileName)
    {
      SaveFileDialog saveFileDialog = new SaveFileDialog();
      string result = string.Empty;      

      saveFileDialog.Filter = Localizer.GetText(HKeyfilterCalibrationExportFiles);

      saveFileDialog.FilterIndex = 0;
      saveFileDialog.RestoreDirectory = false;
      saveFileDialog.Title = Localizer.GetText(HKeyexportCalibrationTitle);

      if (string.IsNullOrEmpty(defaultFileName))
      {
        saveFileDialog.InitialDirectory = Settings.AppFolderExport;
      }
      else
      {
        saveFileDialog.FileName = Path.GetFileName(defaultFileName);
        saveFileDialog.InitialDirectory = Path.GetDirectoryName(defaultFileName);
      }

      saveFileDialog.OverwritePrompt = true;

      if (saveFileDialog.ShowDialog() == DialogResult.OK)
      {
        result = saveFileDialog.FileName;
      }

      saveFileDialog = null;
      return result;
    }

    /// <summary>
    /// Export layout: two header rows, ten detail rows (title through density KT), one row per grid
    /// item except ID 70, then rows for A and B. The row count of 15 plus the item count leaves one
    /// row after these.
    /// </summary>
    private void InitializeResultsExcel(C1FlexGrid grid)
    {
      grid.Clear(ClearFlags.Content);

      // 9 colums with 1 fixed (variable name, air mean, air range, air std deviation, water mean, water range, water std deviation)
      grid.Cols.Count = 9;
      grid.Cols.Fixed = 1;

      int nItem = DensityCalibrations.ItemList.Count;
      if (DensityCalibrations.ItemList.GetElement(70, Transmitter) != null)
        nItem--;
      
      grid.Rows.Count = 15 + nItem;
      grid.Rows.Fixed = 2;

      // allow wordwrap
      grid.Styles.Normal.WordWrap = true;

      // allow merging
      grid.AllowMerging = AllowMergingEnum.Spill;

      // Merge air group header
      CellRange cellRangeAir = grid.GetCellRange(0, 3, 0, 5);
      cellRangeAir.Data = GetText(HKeycolGroupAir);
      cellRangeAir.StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;

      // Merge water group header
      CellRange cellRangeWater = grid.GetCellRange(0, 6, 0, 8);
      cellRangeWater.Data = GetText(HKeycolGroupWater);
      cellRangeWater.StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;

      // allow spill
      grid.Rows[0].AllowMerging = true;
      // do not allow sorting
      grid.AllowSorting = AllowSortingEnum.None;

      // name fixed column
      grid[1, 1] = GetText(HKeycolVariableName);
      grid.Cols[0].AllowEditing = false;

      // name second fixed column
      grid[1, 2] = GetText(HKeycolUnit);
      grid.Cols[1].AllowEditing = false;

      // name first column
      grid[1, 3] = GetText(HKeycolAverage);
      grid.Cols[2].AllowEditing = false;

      // name second column
      grid[1, 4] = GetText(HKeycolRange);
      grid.Cols[4].AllowEditing = false;

      // name third column
      grid[1, 5] = GetText(HKeycolStdDeviation);
      grid.Cols[5].AllowEditing = false;

      // name first column
      grid[1, 6] = GetText(HKeycolAverage);
      grid.Cols[6].AllowEditing = false;

      // name second column
      grid[1, 7] = GetText(HKeycolRange);
      grid.Cols[7].AllowEditing = false;

      // name third column
      grid[1, 8] = GetText(HKeycolStdDeviation);
      grid.Cols[8].AllowEditing = false;

      // rows of fixed column
      int row = grid.Rows.Fixed;

      // name disciplin
      grid[row, 1] = GetText(HKeylblTitle);
      grid[row, 2] = txtTitle.Text.Trim();
      row++;

      grid[row, 1] = GetText(HKeylblCalibrators);
      grid[row, 2] = txtCalibrators.Text.Trim();
      row++;

      grid[row, 1] = GetText(HKeylblLaboratory);
      grid[row, 2] = txtLaboratory.Text.Trim();
      row++;

      grid[row, 1] = GetText(HKeylblCalibratedAt);
      DateTime cdt = idpCalibrationDate.Value.Add(itpCalibrationTime.Value);
      grid[row, 2] = cdt.ToString();
      row++;

      grid[row, 1] = GetText(HKeylblSensorSerial);
      grid[row, 2] = txtSensorSerial.Text.Trim();
      row++;

      grid[row, 1] = GetText(HKeylblTxmSerial);
      grid[row, 2] = txtTxmSerial.Text.Trim();
      row++;

      grid[row, 1] = GetText(HKeylblAccountNumber);
      grid[row, 2] = txtAccountNumber.Text.Trim();
      row++;

      grid[row, 1] = GetText(HKeylblSensorMaterial);
      grid[row, 2] = cmbSensorMaterial.Text.Trim();
      row++;

      grid[row, 1] = GetText(HKeylblDensityDW);
      grid[row, 2] = inbDensityDW.Value;
      row++;

      grid[row, 1] = GetText(HKeylblDensityKT);
      grid[row, 2] = inbDensityKT.Value;
      row++;

      foreach (WSD9ItemListElement listElement in DensityCalibrations.ItemList)
      {
        if (listElement.Item.ItemID != 70)
        {
          grid[row, 1] = listElement.Item.Title;
          grid[row, 2] = listElement.Item.GetUnitName();
          fgResults.Rows[row].UserData = listElement;
          row++;
        }
      }

      // update
      int rowIndex = row - nItem;
      UpdateStatisticsExcel(DensityCalibrations.CalibrationAir, rowIndex);
      UpdateStatisticsExcel(DensityCalibrations.CalibrationWater, rowIndex);

      grid[row, 1] = GetText(HKeylblDensityA);
      grid[row, 2] = inbDensityA.Value;
      row++;

      grid[row, 1] = GetText(HKeylblDensityB);
      grid[row, 2] = inbDensityB.Value;
      row++;

      grid.Cols[1].TextAlign = TextAlignEnum.RightCenter;
      grid.Cols[2].TextAlign = TextAlignEnum.CenterCenter;

      grid.AutoSizeCols();

      return;
    }

    /// <summary>
    /// Same layout rule as UpdateStatistics, using columns 3 to 5 for air and 6 to 8 for water, but
    /// starting at rowIndex instead of the first data row. The grid order and the skip of ID 70
    /// must match InitializeResultsExcel so values land beside their names.
    /// </summary>
    private bool UpdateStatisticsExcel(WSD9DensityCalibration calibration, int rowIndex)
    {
      bool result = false;

      int idx = fgResults.Cols.Fixed + 1 + 1;
      if (calibration.Media == WSD9DensityCalibrations.CalibrationMediaEnum.Water)
      {
        idx = idx + 3;
      }

      foreach (WSD9ItemListElement listElement in DensityCalibrations.ItemList)
      {
        if (listElement.Item.ItemID != 70)
        {
          WSD9Statistics stat = calibration.Samples.GetStatistics(listElement.Index);
          WSD9Item item = listElement.Item;

          fgResults[rowIndex, idx + 0] = ConvertToUnit(stat.Average, listElement.Transmitter, item);
          fgResults[rowIndex, idx + 1] = ConvertToUnit(stat.Range, listElement.Transmitter, item);
          fgResults[rowIndex, idx + 2] = ConvertToUnit(stat.StdDev, listElement.Transmitter, item, 3);

          rowIndex++;
        }
      }

      return result;
    }

    #endregion

    #endregion

    #endregion
  }
}
