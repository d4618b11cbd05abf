/*
 * Edits a WSD9Measurements record (calibration details, calibrated meter data and error-graph
 * options) and keeps a set of flow and density constants in step with a connected transmitter. In
 * CreateNew mode the constructor starts an asynchronous read chain: sensor size, flow maximum,
 * flow factor, meter factor, density alpha, density beta, then transmitter serial. Each callback
 * stores its value in MeterInfo, and the chain ends in ShowCalibration, which fills the three tab
 * pages; in EdtExisting mode ShowCalibration runs at once. Save copies the controls back, asks
 * about each changed constant, writes the accepted ones asynchronously, and closes the dialog only
 * after every write has reported. Choosing a new sensor size writes it, then re-reads the
 * dependent constants into the boxes, while FormLoad stays raised whenever code fills controls so
 * their change handlers do nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using C1.Win.C1Command;
using TelsaVan;
using ComErrorEnum = TelsaVan.WSD9ComHistoryEntry.ComErrorEnum;
using SolsaVio;
using BrivaNo.Functions.SensorSizeTable;
using BrivaNo.Properties;

namespace BrivaNo
{
    /// <summary>
    /// Calibration and calibrated device information editor.
    /// </summary>
    public partial class WSD9FormEditCalibration : ChildRibbonForm
    {
        #region enum EditCalibrationModeEnum *******************************************************
        /// <summary>
        /// Type of content in <see cref="WSD9FormEditCalibration"/>.
        /// </summary>
        public enum EditCalibrationModeEnum
        {
            /// <summary>
            /// Calibration editor has new data for save as new calibration info.
            /// </summary>
            CreateNew = 0,
            /// <summary>
            /// Calibration editor contains inforamtion about calibration already saved in DB.
            /// </summary>
            EdtExisting = 1
        }
        #endregion enum EditCalibrationModeEnum

        #region Constant ***************************************************************************
        // Localizable strings
        private const string HSecApplication 	    = "Application";
        /// <summary>
        /// Key in the application section for the button captions passed to every HtmlMessageBox
        /// this form creates.
        /// </summary>
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
        /// <summary>
        /// Section under which GetText looks up all form-specific texts; every HKey constant below
        /// belongs to it.
        /// </summary>
        private const string HSecForm               = "WSD9FormEditCalibration";
        /// <summary>
        /// Window title in EdtExisting mode; it is also the caption of the confirmation and error
        /// dialogs in both modes.
        /// </summary>
        private const string HKeyformTitle          = "formTitle";
        /// <summary>
        /// Window title used in CreateNew mode.
        /// </summary>
        private const string HKeyformNewTitle       = "formNewTitle";

        // page Calbiration information
        private const string HKeypageCalInfo                = "pageCalInfo";
        private const string HKeygrpCalInfoDetails					= "grpCalInfoDetails";
        private const string HKeylblTile                    = "lblTile";
        private const string HKeylblCalibrators             = "lblCalibrators";
        private const string HKeylblLaboratory              = "lblLaboratory";
        private const string HKeylblAccountNumber           = "lblAccountNumber";
        private const string HKeylblWorkNumber              = "lblWorkNumber";
        private const string HKeylblCalibrationStartDate    = "lblCalibrationStartDate";
        private const string HKeylblCalibrationEndDate      = "lblCalibrationEndDate";
        /// <summary>
        /// Used for the note group header grpCalInfoNote, not for a label control.
        /// </summary>
        private const string HKeylblCalInfoNote				= "lblCalInfoNote";

        // page Calibrated device information
        private const string HKeypageMeterInfo              = "pageMeterInfo";
        private const string HKeygrpMeterInfoDetails 				= "grpMeterInfoDetails";
		private const string HKeylblProductName             = "lblProductName";
        private const string HKeylblProductCode             = "lblProductCode";
        private const string HKeylblSerialNumber            = "lblSerialNumber";
        private const string HKeylblVendor                  = "lblVendor";
        private const string HKeygrpMeterInfo               = "grpMeterInfo";
        private const string HKeychkMeterInfo				= "chkMeterInfo";
        /// <summary>
        /// Tooltip key for the write-protect check box; the other TTip keys follow the same pattern
        /// for their controls.
        /// </summary>
        private const string HKeychkMeterInfoTTip			= "chkMeterInfoTTip";
        private const string HKeylblSensorSize					= "lblSensorSize";
        private const string HKeylblMinFlowRate					= "lblMinFlowRate";
        private const string HKeylblMaxFlowRate					= "lblMaxFlowRate";
        private const string HKeylblFlowFactor					= "lblFlowFactor";
        private const string HKeylblMeterFactor					= "lblMeterFactor";
        private const string HKeylblDensityA					= "lblDensityA";
        private const string HKeylblDensityB					= "lblDensityB";
        private const string HKeybutUploadConstants				= "butUploadConstants";
        private const string HKeybutUploadConstantsTTip			= "butUploadConstantsTTip";
        private const string HKeybutSensorSizeEditorTTip		= "butSensorSizeEditorTTip";
        private const string HKeylblDiameter						= "lblDiameter";
        private const string HKeylblPressureLimit					= "lblPressureLimit";
        private const string HKeygrpTxmInfoDetails 				= "grpTxmInfoDetails";
        private const string HKeylblTxmProductName             = "lblTxmProductName";
        private const string HKeylblTxmProductCode             = "lblTxmProductCode";
        private const string HKeylblTxmSerialNumber            = "lblTxmSerialNumber";
        private const string HKeylblTxmVendor                  = "lblTxmVendor";
        private const string HKeygrpMeterInfoNote			= "grpMeterInfoNote";

        // Page Meter error graph
        private const string HKeypageErrorGraph             = "pageErrorGraph";
        private const string HKeygrpErrorGraph              = "grpErrorGraph";
        private const string HKeylblErrorLimit              = "lblErrorLimit";
        private const string HKeylblZeroStabilityError      = "lblZeroStabilityError";
        private const string HKeylblZeroStabilityErrorNote	= "lblZeroStabilityErrorNote";
        private const string HKeyighErrorGraph              = "ighErrorGraph";
        private const string HKeychkFlowUnitsInErrorGraph = "chkFlowUnitsInErrorGraph";
        private const string HKeychkFlowUnitsInErrorGraphTTip = "chkFlowUnitsInErrorGraphTTip";
        private const string HKeychkShowFFCalPoints = "chkShowFFCalPoints";
        private const string HKeychkShowFFCalPointsTTip = "chkShowFFCalPointsTTip";
        private const string HKeyighCalibrationReport       = "ighCalibrationReport";
        private const string HKeychkShowFinishedPoints     = "chkShowFinishedPoints";
        private const string HKeychkShowFinishedPointsTTip = "chkShowFinishedPointsTTip";

        private const string HKeybutOK                      = "butOK";
        private const string HKeybutCancel                  = "butCancel";
        private const string HKeydlgDownloadQuestion        = "dlgDownloadQuestion";
        /// <summary>
        /// Text shown by onDownloadComplete when writes of the flow constants fail.
        /// </summary>
        private const string HKeydlgNoAnswer                = "dlgNoAnswer";
        /// <summary>
        /// Format string; {0} receives the sensor size title currently shown in cmbSensorSize.
        /// </summary>
        private const string HKeydlgConfirmChangeSensorSize = "dlgConfirmChangeSensorSize";
        /// <summary>
        /// Format string; {0} receives the TitleForList of the transmitter item whose value was
        /// changed.
        /// </summary>
        private const string HKeydlgValueChangedModifyTxm   = "dlgValueChangedModifyTxm";
        /// <summary>
        /// Appended after each item's title in the write report built by
        /// onWriteChangedItemConplete; msgWasNotUpdated is used when the write result is not Ok.
        /// </summary>
        private const string HKeymsgWasUpdated              = "msgWasUpdated";
        private const string HKeymsgWasNotUpdated           = "msgWasNotUpdated";

        // Transmitter Device IDs
        public const int ITMID_FLOW_FACTOR = 46;    // Flow factor z_mslinflf
        /// <summary>
        /// Parameter ids passed to Transmitter.Items.GetItem in the constructor; the handles
        /// obtained are kept in the itm properties at the end of the class.
        /// </summary>
        public const int ITMID_FLOW_MAX = 47;		// Flow max.    z_mslingmaf
        public const int ITMID_METER_FACTOR = 50;   // Meter factor
        /// <summary>
        /// Still fetched. Save sets it to 0, and DownloadConstants writes it along with the three
        /// flow constants.
        /// </summary>
        public const int ITMID_DTZERO = 20;         // KfzA, no longer supported
        private const int ITMID_SENSOR_SIZE = 16;   // Sensor size.
        private const int ITMID_TXM_SERIAL = 5;     // Transmitter serial number.

        /// <summary>
        /// Density constants are read in both read chains and written only from Save, after the
        /// user confirms.
        /// </summary>
        private const int ITMID_TXM_DESNITYALPHA = 72;
        private const int ITMID_TXM_DESNITYBETA = 73;

        #endregion Constant

        #region Construction ***********************************************************************
        /// <summary>
        /// Controls are created first, then the dependencies are stored; every later method reaches
        /// them through the properties. transmitter may be null, in which case no item handles are
        /// fetched and they stay null.
        /// </summary>
        public WSD9FormEditCalibration( WSD9Measurements measurements, IWSD9Transmitter transmitter, WSD9Localizer localizer,
										WSD9Settings settings, EditCalibrationModeEnum mode)
        {
            InitializeComponent();
            Measurements = measurements;
            Transmitter = transmitter;
            Localizer = localizer;
            Settings = settings;
            Mode = mode;

            // Item handles are shared by the read, update and write paths; each callback reads
            // BaseValue from the same handle it asked the transmitter to fill.
            if (null != transmitter)
            {
                itmDTzero = Transmitter.Items.GetItem(ITMID_DTZERO);
                itmMassFlowMaximum = Transmitter.Items.GetItem(ITMID_FLOW_MAX);
                itmFlowFactor = Transmitter.Items.GetItem(ITMID_FLOW_FACTOR);
                itmMeterFactor = Transmitter.Items.GetItem(ITMID_METER_FACTOR);
                itmSensorSize = Transmitter.Items.GetItem(ITMID_SENSOR_SIZE);
                itmTxmSerialNumber = Transmitter.Items.GetItem(ITMID_TXM_SERIAL);
                itmDensityAlpha = Transmitter.Items.GetItem(ITMID_TXM_DESNITYALPHA);
                itmDensityBeta = Transmitter.Items.GetItem(ITMID_TXM_DESNITYBETA);
            }

            // New calibration: the current constants are pulled from the transmitter, and the
            // controls are filled only when that read chain reaches ShowCalibration.
            if (EditCalibrationModeEnum.CreateNew == Mode)
            {
                ShowCurrentFlowConstants();
                // Defaults remembered by the previous Save through Properties.Settings;
                // ShowCalibration copies them into the text boxes.
                Measurements.CalInfo.Laboratory = Properties.Settings.Default.Laboratory;
                Measurements.CalInfo.Calibrators = Properties.Settings.Default.Calibrators;
                // Unchecked leaves the meter-constant controls enabled, so the freshly read values
                // can be adjusted.
                chkMeterInfo.Checked = false;
                ControlMeterInfoModification(false);
            }
            else
            {
                // A stored size of -1 means none was saved. BaseValue is set because
                // CreateSensorSizeCombo picks the combo row from itmSensorSize.BaseValue, so a
                // stored 3 selects the fourth row.
                if (-1 == Measurements.MeterInfo.SensorSize)
                {
                    // No sensor size stored, first size is selected.
                    itmSensorSize.BaseValue = 0;
                }
                else
                {
                    itmSensorSize.BaseValue = Measurements.MeterInfo.SensorSize;
                }
                // Existing record: shown at once from the stored values, with the meter constants
                // locked behind the write-protect box.
                ShowCalibration();
                chkMeterInfo.Checked = true;
                ControlMeterInfoModification(true);
            }
        }
        #endregion Construction

        #region Form Event Handlers ****************************************************************
        private void WSD9FormEditCalibration_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Persists the Laboratory and Calibrators defaults that Save put into Properties.Settings,
        /// whether the dialog closed with OK or Cancel.
        /// </summary>
        private void WSD9FormEditCalibration_FormClosed(object sender, FormClosedEventArgs e)
        {
            Properties.Settings.Default.Save();
        }

        private void WSD9FormEditCalibration_FormClosing(object sender, FormClosingEventArgs e)
		{
		}
		#endregion Form Event Handlers

        #region Control Event Handlers *************************************************************
        /// <summary>
        /// Ignored while code fills the combo; otherwise the chosen row goes to ModifySensorSize,
        /// which asks for confirmation before writing to the transmitter.
        /// </summary>
        private void cmbSensorSize_ChangeCommitted(object sender, EventArgs e)
        {
            if (FormLoad)
            {
                return;
            }
            ModifySensorSize(cmbSensorSize.SelectedIndex);
        }

        /// <summary>
        /// Re-reads all constants from the transmitter and refills every page through
        /// ShowCalibration, which replaces any unsaved edits in the controls.
        /// </summary>
        private void butUploadConstants_Click(object sender, EventArgs e)
        {
            ShowCurrentFlowConstants();
        }

        /// <summary>
        /// Checked disables the meter-constant controls, unchecked enables them; changes made by
        /// code during loading are skipped through FormLoad.
        /// </summary>
        private void chkMeterInfo_CheckedChanged(object sender, EventArgs e)
        {
            if (FormLoad)
            {
                return;
            }
            // The sender is the write-protect check box itself, so its Checked state is the new
            // protection state.
            ControlMeterInfoModification(((InputCheckBox)sender).Checked);
        }

        private void butSensorSizeEditor_Click(object sender, EventArgs e)
        {
            EditSensorSizes();
        }

        /// <summary>
        /// Save returns false both when data is missing and when transmitter writes were started.
        /// In the second case onWriteChangedItemConplete sets DialogResult later, once every write
        /// has reported.
        /// </summary>
        private void butOK_Click(object sender, EventArgs e)
        {
            if (Save())
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        #endregion Control Event Handlers

		#region Localization ***********************************************************************
		/// <summary>
		/// Loads localized strings from DB.
		/// </summary>
		private void SetLanguage()
        {
            // The window title depends on Mode.
            if (EditCalibrationModeEnum.EdtExisting == Mode)
			{
				this.Text = GetText(HKeyformTitle);
			}
			else // EditCalibrationModeEnum.CreateNew == Mode
			{
				this.Text = GetText(HKeyformNewTitle);
			}

			// Texts override the designer captions; each key is looked up in the HSecForm section.
			butOK.Text = GetText(HKeybutOK);
			butCancel.Text = GetText(HKeybutCancel);

            // The calibration information page: group header and field labels.
            pageCalInfo.Text = GetText(HKeypageCalInfo);
            this.grpCalInfoDetails.Text = GetText(HKeygrpCalInfoDetails);
            this.lblAccountNumber.Text = GetText(HKeylblAccountNumber);
            this.lblCalibrationEndDate.Text = GetText(HKeylblCalibrationEndDate);
            this.lblCalibrationStartDate.Text = GetText(HKeylblCalibrationStartDate);
            this.lblCalibrators.Text = GetText(HKeylblCalibrators);
    		// The note header takes its text from the lblCalInfoNote key.
    		this.grpCalInfoNote.Text = GetText(HKeylblCalInfoNote);
            this.lblLaboratory.Text = GetText(HKeylblLaboratory);
            this.lblTile.Text = GetText(HKeylblTile);
            this.lblWorkNumber.Text = GetText(HKeylblWorkNumber);

            // The meter page: product details, then meter constants, transmitter details and the
            // note header.
            pageMeterInfo.Text = GetText(HKeypageMeterInfo);
            this.grpMeterInfoDetails.Text = GetText(HKeygrpMeterInfoDetails);
            this.lblProductCode.Text = GetText(HKeylblProductCode);
            this.lblProductName.Text = GetText(HKeylblProductName);
            this.lblSerialNumber.Text = GetText(HKeylblSerialNumber);
            this.lblVendor.Text = GetText(HKeylblVendor);

            pageMeterInfo.Text = GetText(HKeypageMeterInfo);
            this.grpMeterInfo.Text = GetText(HKeygrpMeterInfo);
            this.chkMeterInfo.Text = GetText(HKeychkMeterInfo);
            this.chkMeterInfo.ToolTipText = GetText(HKeychkMeterInfoTTip);
            this.lblSensorSize.Text = GetText(HKeylblSensorSize);
            this.lblMinFlowRate.Text = GetText(HKeylblMinFlowRate);
            this.lblMaxFlowRate.Text = GetText(HKeylblMaxFlowRate);
            this.lblFlowFactor.Text = GetText(HKeylblFlowFactor);
            this.lblMeterFactor.Text = GetText(HKeylblMeterFactor);
            this.lblDensityA.Text = GetText(HKeylblDensityA);
            this.lblDensityB.Text = GetText(HKeylblDensityB);
            this.butUploadConstants.Text = GetText(HKeybutUploadConstants);
            this.butUploadConstants.ToolTipText = GetText(HKeybutUploadConstantsTTip);
            // The caption is cleared so the button shows only its designer image; the tooltip
            // carries the text.
            this.butSensorSizeEditor.Text = string.Empty;
            this.butSensorSizeEditor.ToolTipText = GetText(HKeybutSensorSizeEditorTTip);
            this.lblDiameter.Text = GetText(HKeylblDiameter);
            this.lblPressureLimit.Text = GetText(HKeylblPressureLimit);

            this.grpTxmInfoDetails.Text = GetText(HKeygrpTxmInfoDetails);
            this.lblTxmProductCode.Text = GetText(HKeylblTxmProductCode);
            this.lblTxmProductName.Text = GetText(HKeylblTxmProductName);
            this.lblTxmSerialNumber.Text = GetText(HKeylblTxmSerialNumber);
            this.lblTxmVendor.Text = GetText(HKeylblTxmVendor);

            this.grpMeterInfoNote.Text = GetText(HKeygrpMeterInfoNote);

            // The error graph page: error limits, then the graph and report options.
            pageErrorGraph.Text = GetText(HKeypageErrorGraph);
            this.grpErrorGraph.Text = GetText(HKeygrpErrorGraph);
            this.lblErrorLimit.Text = GetText(HKeylblErrorLimit);
            this.lblZeroStabilityError.Text = GetText(HKeylblZeroStabilityError);
            this.lblZeroStabilityErrorNote.Text = GetText(HKeylblZeroStabilityErrorNote);

            this.ighCalibrationReport.Text = GetText(HKeyighCalibrationReport);
            this.chkFlowUnitsInErrorGraph.Text = GetText(HKeychkFlowUnitsInErrorGraph);
            this.chkFlowUnitsInErrorGraph.ToolTipText = GetText(HKeychkFlowUnitsInErrorGraphTTip);
            this.chkShowFFCalPoints.Text = GetText(HKeychkShowFFCalPoints);
            this.chkShowFFCalPoints.ToolTipText = GetText(HKeychkShowFFCalPointsTTip);
            this.ighCalibrationReport.Text = GetText(HKeyighCalibrationReport);
            this.chkShowFinishedPoints.Text = GetText(HKeychkShowFinishedPoints);
            this.chkShowFinishedPoints.ToolTipText = GetText(HKeychkShowFinishedPointsTTip);
        }

		/// <summary>
		/// Get string for key with default section (HSecForm).
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		private string GetText(string key)
        {
            // Every form text comes from the HSecForm section of the localizer.
            return Localizer.GetText(HSecForm, key);
        }

        /// <summary>
        /// Get string for key and application section (HSecApplication).
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetTextApp(string key)
        {
			// Application-wide texts, such as the message-box button names.
			return Localizer.GetText(HSecApplication, key);
        }

        /// <summary>
        /// Applies settings from <see cref="Settings" /> to controls.
        /// </summary>
        private void ChangeTheme()
        {
            // Applies the window theme, then switches the thread's CurrentCulture to
            // Settings.UICultureName before setting texts, so date and number formatting in the
            // controls follows the chosen culture.
            Settings.SetWindowTheme(this);
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Settings.UICultureName);
            SetLanguage();
        }
        #endregion Localization

        #region Show Data  ***************************************************************************
        /// <summary>
        /// Fills every control from Measurements.CalInfo and MeterInfo. It is the end point of the
        /// constructor path, of each step of the transmitter read chain that fails, and of the
        /// serial-number step. It leaves the controls untouched when Measurements or either info
        /// object is null.
        /// </summary>
        private bool ShowCalibration()
        {
            bool result = false;

            if (null == Measurements)
            {
                return result;
            }

            var calInfo = Measurements.CalInfo;
            var meterInfo = Measurements.MeterInfo;

            if (null == calInfo || null == meterInfo)
            {
                return result;
            }

            // ChangeTheme reapplies the culture and localized texts on each call, before values
            // are formatted into the controls.
            ChangeTheme();
            // Raised before filling, so chkMeterInfo_CheckedChanged and
            // cmbSensorSize_ChangeCommitted ignore these changes made by code; it is reset at the
            // end of this method.
            FormLoad = true;

            //
            // Calibration_informations
            //
            txtTitle.Text = calInfo.Title;
            txtCalibrators.Text = calInfo.Calibrators;
            txtLaboratory.Text = calInfo.Laboratory;
            txtAccountNumber.Text = calInfo.AccountNumber;
            txtWorkNumber.Text = calInfo.WorkNumber;

            // A start date whose OLE Automation value is -1 or less counts as unset and is
            // replaced by the current time.
            DateTime value = DateTime.Now;
            if (calInfo.CalibrationStartDate.ToOADate() > -1)
            {
                value = calInfo.CalibrationStartDate;
            }
            // Date and time go into separate pickers; Save recombines them as the date plus the
            // time of day.
            dtCalibrationStartDate.Value = value.Date;
            tmCalibrationStartDate.Value = value.TimeOfDay;
            tmCalibrationStartDate.Format = "HH:mm";

            // An unset end date defaults to three hours after now: a form opened at 09:00 with
            // both dates unset shows 09:00 as start and 12:00 as end.
            value = DateTime.Now.AddHours(3);
            if (calInfo.CalibrationEndDate.ToOADate() > -1)
            {
                value = calInfo.CalibrationEndDate;
            }
            dtCalibrationEndDate.Value = value.Date;
            tmCalibrationEndDate.Value = value.TimeOfDay;
            tmCalibrationEndDate.Format = "HH:mm";

            // Calibration note, followed by the product fields of the calibrated meter.
            txtCalInfoNote.Text = calInfo.Note;

            //
            // Meter_informations
            //
            txtProductName.Text = meterInfo.ProductName;
            txtProductCode.Text = meterInfo.ProductCode;
            txtSerialNumber.Text = meterInfo.SerialNumber;
            txtVendor.Text = meterInfo.Vendor;

            // Size, Flow
            CreateSensorSizeCombo(cmbSensorSize, itmSensorSize);

            // The range limits are widened before Value is assigned, so any stored number is
            // accepted. The box shows the value converted by ToUnit into its stored unit,
            // formatted with that value's Decimals; every numeric field below repeats this
            // pattern.
            inbMinFlowRate.Minimum = decimal.MinValue;
            inbMinFlowRate.Maximum = decimal.MaxValue;
            inbMinFlowRate.Value = (decimal)meterInfo.MinFlowRate.ToUnit();
            inbMinFlowRate.Format = GetDecimalsFormat(meterInfo.MinFlowRate.Decimals);
            // The combo lists the value's unit set and selects the entry whose position equals the
            // value's Unit.
            CreateUnitCombo(cmbMinFlowRate, meterInfo.MinFlowRate);
            
            inbMaxFlowRate.Minimum = decimal.MinValue;
            inbMaxFlowRate.Maximum = decimal.MaxValue;
            inbMaxFlowRate.Value = (decimal)meterInfo.MaxFlowRate.ToUnit();
            inbMaxFlowRate.Format = GetDecimalsFormat(meterInfo.MaxFlowRate.Decimals);
            CreateUnitCombo(cmbMaxFlowRate, meterInfo.MaxFlowRate);
            
            inbFlowFactor.Minimum = decimal.MinValue;
            inbFlowFactor.Maximum = decimal.MaxValue;
            inbFlowFactor.Value = (decimal)meterInfo.FlowFactor.ToUnit();
            inbFlowFactor.Format = GetDecimalsFormat(meterInfo.FlowFactor.Decimals);
            CreateUnitCombo(cmbFlowFactor, meterInfo.FlowFactor);
            
            inbMeterFactor.Minimum = decimal.MinValue;
            inbMeterFactor.Maximum = decimal.MaxValue;
            inbMeterFactor.Value = (decimal)meterInfo.MeterFactor.ToUnit();
            inbMeterFactor.Format = GetDecimalsFormat(meterInfo.MeterFactor.Decimals);
            CreateUnitCombo(cmbMeterFactor, meterInfo.MeterFactor);
            
            inbDensityA.Minimum = decimal.MinValue;
            inbDensityA.Maximum = decimal.MaxValue;
            inbDensityA.Value = (decimal)meterInfo.DensityAlpha.ToUnit();
            inbDensityA.Format = GetDecimalsFormat(meterInfo.DensityAlpha.Decimals);
            CreateUnitCombo(cmbDensityA, meterInfo.DensityAlpha);
            
            inbDensityB.Minimum = decimal.MinValue;
            inbDensityB.Maximum = decimal.MaxValue;
            inbDensityB.Value = (decimal)meterInfo.DensityBeta.ToUnit();
            inbDensityB.Format = GetDecimalsFormat(meterInfo.DensityBeta.Decimals);
            CreateUnitCombo(cmbDensityB, meterInfo.DensityBeta);
            
            inbDiameter.Minimum = decimal.MinValue;
            inbDiameter.Maximum = decimal.MaxValue;
            inbDiameter.Value = (decimal)meterInfo.Diameter.ToUnit();
            inbDiameter.Format = GetDecimalsFormat(meterInfo.Diameter.Decimals);
            CreateUnitCombo(cmbDiameter, meterInfo.Diameter);
            
            inbPressureLimit.Minimum = decimal.MinValue;
            inbPressureLimit.Maximum = decimal.MaxValue;
            inbPressureLimit.Value = (decimal)meterInfo.PressureLimit.ToUnit();
            inbPressureLimit.Format = GetDecimalsFormat(meterInfo.PressureLimit.Decimals);
            CreateUnitCombo(cmbPressureLimit, meterInfo.PressureLimit);

            // Transmitter identification is shown as stored; the serial number may have just been
            // read by the read chain.
            txtTxmProductName.Text = meterInfo.TxmProductName;
            txtTxmProductCode.Text = meterInfo.TxmProductCode;
            txtTxmSerialNumber.Text = meterInfo.TxmSerialNumber;
            txtTxmVendor.Text = meterInfo.TxmVendor;

            txtMeterInfoNote.Text = meterInfo.Note;

            //
            // Meter_error_graph
            //
            inbErrorLimit.Minimum = decimal.MinValue;
            inbErrorLimit.Maximum = decimal.MaxValue;
            // The error limits use the same numeric-box and unit-combo pattern as the meter
            // constants.
            inbErrorLimit.Value = (decimal)meterInfo.ErrorLimit.ToUnit();
            inbErrorLimit.Format = GetDecimalsFormat(meterInfo.ErrorLimit.Decimals);
            CreateUnitCombo(cmbErrorLimit, meterInfo.ErrorLimit);

            inbZeroStabilityError.Minimum = decimal.MinValue;
            inbZeroStabilityError.Maximum = decimal.MaxValue;
            inbZeroStabilityError.Value = (decimal)meterInfo.ZeroStabilityErrorLimit.ToUnit();
            inbZeroStabilityError.Format = GetDecimalsFormat(meterInfo.ZeroStabilityErrorLimit.Decimals);
            CreateUnitCombo(cmbZeroStabilityError, meterInfo.ZeroStabilityErrorLimit);

            // Two of the graph options belong to Measurements itself, the third to MeterInfo.
            chkShowFFCalPoints.Checked = Measurements.ShowFFCalPoints;
            chkShowFinishedPoints.Checked = Measurements.ShowFinishedPoints;
            chkFlowUnitsInErrorGraph.Checked = meterInfo.FlowUnitsInErrorGraph;

            // From here on, user changes trigger the change handlers again.
            FormLoad = false;
            return result;
        }

        /// <summary>
        /// Creates list of sensor sizes, select index of row
        /// which contains value equal to <see cref="WSD9Item.BaseValue"/>
        /// of parameter <paramref name="sensorSize" />.
        /// </summary>
        /// <param name="combo">
        /// Combo box for sensor size list.
        /// </param>
        /// <param name="sensorSize">
        /// Sensor size device.
        /// </param>
        /// <returns>
        /// Returns true when successful.
        /// </returns>
        private bool CreateSensorSizeCombo(C1.Win.C1InputPanel.InputComboBox combo, WSD9Item sensorSize)
        {
            // Returns false without touching the combo when the combo, the item, its Variables or
            // the Transmitter is missing, or when the list or its elements are missing.
            bool result = false;
            if (null == combo
                || null == sensorSize
                || null == sensorSize.Variables
                || null == Transmitter)
            {
                return result;
            }

            // The selectable sizes come from the transmitter list referenced by the item's first
            // variable.
            WSD9List list = Transmitter.Lists.GetList(sensorSize.Variables [0].List);
            if (null == list || null == list.ListElements)
            {
                return result;
            }

            // BaseValue is converted to an int index. Negative values or values above the element
            // count are reset to 0, and the later check against Items.Count leaves the selection
            // empty for any index outside the list.
            int index = WSD9Utility.lsCInt(sensorSize.BaseValue);
            if (index < 0
                || index > list.ListElements.Count)
            {
                index = 0;
            }
            
            // Selection, items and DataSource are cleared before rebinding, so a repeated call
            // replaces the earlier binding. Rows show Title and carry ListID, and the row position
            // doubles as the stored sensor size.
            combo.SelectedIndex = -1;
            combo.Items.Clear();
            combo.DataSource = null;
            combo.DataSource = list.ListElements;
            combo.DisplayMember = "Title";
            combo.ValueMember = "ListID";

			if (-1 < index && index < combo.Items.Count)
			{
				combo.SelectedIndex = index;
			}

            result = true;
            return result;
		}

        /// <summary>
        /// Binds the unit set of value to the combo and selects a unit by position. Unit is used
        /// directly as the row index, so Unit 2 selects the third row. Returns false when combo,
        /// value or its units are null.
        /// </summary>
        private bool CreateUnitCombo(C1.Win.C1InputPanel.InputComboBox combo, WSD9FPValue value)
        {
            bool result = false;

            if (null == combo || null == value)
            {
                return result;
            }

            WSD9Units units = value.GetUnits();
            if (null == units)
            {
                return result;
            }

            int index = value.Unit;
            combo.SelectedIndex = -1;
            combo.Items.Clear();
            combo.DataSource = null;
            combo.DataSource = units;
            combo.DisplayMember = "Title";
            combo.ValueMember = "UnitID";

            // An index outside the bound list leaves the combo without selection; SaveFPValue then
            // skips this value.
            if (-1 < index && index < combo.Items.Count)
            {
                combo.SelectedIndex = index;
            }

            result = true;
            return result;
        }
		#endregion Show Data

		#region Save Data **************************************************************************
		/// <summary>
		/// Saves data from all pages into Measurements object.
		///
		/// Saved data are compared with data stored in the transmitter.
		/// When necessary modification found, user is asked for decision.
		/// </summary>
		public bool Save()
        { 
            bool result = false;
            
            if (null == Measurements)
            {
                return result;
            }

            var calInfo = Measurements.CalInfo;
            var meterInfo = Measurements.MeterInfo;

            // Nothing is written when either part of the record is missing, and Save returns
            // false.
            if (null == calInfo || null == meterInfo)
            {
                return result;
            }
            //
            // Calibration information
            // 
            calInfo.Title = txtTitle.Text.Trim();
            // Texts are trimmed before being stored.
            calInfo.Calibrators = txtCalibrators.Text.Trim();
            calInfo.Laboratory = txtLaboratory.Text.Trim();
            // Laboratory and Calibrators are remembered as defaults for the next new calibration;
            // FormClosed writes them to disk.
            Properties.Settings.Default.Laboratory = calInfo.Laboratory;
            Properties.Settings.Default.Calibrators = calInfo.Calibrators;
            calInfo.AccountNumber = txtAccountNumber.Text.Trim();
            calInfo.WorkNumber = txtWorkNumber.Text.Trim();
            // The date part of the date picker plus the time of day from the time picker: a picked
            // day with 14:30 gives that day at 14:30.
            calInfo.CalibrationStartDate = dtCalibrationStartDate.Value.Date.Add(tmCalibrationStartDate.Value);
            calInfo.CalibrationEndDate = dtCalibrationEndDate.Value.Date.Add(tmCalibrationEndDate.Value);
            calInfo.Note = txtCalInfoNote.Text.Trim();

            //
            // Meter information
            //
            meterInfo.ProductName = txtProductName.Text.Trim();
            // Product details of the calibrated meter are taken as typed, trimmed.
            meterInfo.ProductCode = txtProductCode.Text.Trim();
            meterInfo.SerialNumber = txtSerialNumber.Text.Trim();
            meterInfo.Vendor = txtVendor.Text.Trim();

            result = true;
            // ignoreNextTime carries the user's ignore choice across the constant checks below;
            // allow carries the last answer so it can be reused once asking stops.
            bool ignoreNextTime = false;
            bool allow = false;

            // Report and list are recreated on every Save, so a repeated OK starts a fresh set of
            // writes.
            ChangedItemReport = null;
            ChangedItemReport = new StringBuilder();
            ChangedItems = null;
            ChangedItems = new List<WSD9Item>();
            // The sensor size is stored as the combo's row index. It was already written to the
            // transmitter when it was chosen, so it is not offered for download here.
            if (cmbSensorSize.SelectedIndex != meterInfo.SensorSize)
            {
                meterInfo.SensorSize = cmbSensorSize.SelectedIndex;
            }
            // Minimum flow, diameter, pressure limit and the error limits are only stored in
            // MeterInfo. The five constants tested with if may also be written to the transmitter.
            SaveFPValue(inbMinFlowRate, cmbMinFlowRate, meterInfo.MinFlowRate);
            // SaveFPValue returns true only when the stored value changed, so an unchanged
            // constant raises no question.
            if (SaveFPValue(inbMaxFlowRate, cmbMaxFlowRate, meterInfo.MaxFlowRate))
            {
                // The same allow variable is passed in and reassigned for each constant; after the
                // user stops being asked, it keeps the last answer.
                allow = AllowDownloadItem(meterInfo.MaxFlowRate, itmMassFlowMaximum, ref ignoreNextTime, allow);
                AddToChangedItem(allow, itmMassFlowMaximum);
            }
            if (SaveFPValue(inbFlowFactor, cmbFlowFactor, meterInfo.FlowFactor))
            {
                allow = AllowDownloadItem(meterInfo.FlowFactor, itmFlowFactor, ref ignoreNextTime, allow);
                AddToChangedItem(allow, itmFlowFactor);
            }
            if (SaveFPValue(inbMeterFactor, cmbMeterFactor, meterInfo.MeterFactor))
            {
                allow = AllowDownloadItem(meterInfo.MeterFactor, itmMeterFactor, ref ignoreNextTime, allow);
                AddToChangedItem(allow, itmMeterFactor);
            }
            // The density constants follow the same question-and-queue sequence as the flow
            // constants.
            if (SaveFPValue(inbDensityA, cmbDensityA, meterInfo.DensityAlpha))
            {
                allow = AllowDownloadItem(meterInfo.DensityAlpha, itmDensityAlpha, ref ignoreNextTime, allow);
                AddToChangedItem(allow, itmDensityAlpha);
            }
            if (SaveFPValue(inbDensityB, cmbDensityB, meterInfo.DensityBeta))
            {
                allow = AllowDownloadItem(meterInfo.DensityBeta, itmDensityBeta, ref ignoreNextTime, allow);
                AddToChangedItem(allow, itmDensityBeta);
            }
           
            // These values are stored for the record only; no transmitter item is involved.
            SaveFPValue(inbDiameter, cmbDiameter, meterInfo.Diameter);
            SaveFPValue(inbPressureLimit, cmbPressureLimit, meterInfo.PressureLimit);

            meterInfo.TxmProductName = txtTxmProductName.Text.Trim();
            meterInfo.TxmProductCode = txtTxmProductCode.Text.Trim();
            meterInfo.TxmSerialNumber = txtTxmSerialNumber.Text.Trim();
            meterInfo.TxmVendor = txtTxmVendor.Text.Trim();

            meterInfo.Note = txtMeterInfoNote.Text.Trim();

            // The error limits are stored in MeterInfo in the same way.
            SaveFPValue(inbErrorLimit, cmbErrorLimit, meterInfo.ErrorLimit);
            SaveFPValue(inbZeroStabilityError, cmbZeroStabilityError, meterInfo.ZeroStabilityErrorLimit);

            // The graph and report options are copied as checked.
            meterInfo.FlowUnitsInErrorGraph = chkFlowUnitsInErrorGraph.Checked;

            Measurements.ShowFFCalPoints = chkShowFFCalPoints.Checked;
            Measurements.ShowFinishedPoints = chkShowFinishedPoints.Checked;

            // Both parts are flagged as changed on every Save, edited or not.
            calInfo.Changed = true;
            meterInfo.Changed = true;

            // The handles mirror the saved MeterInfo values and units, so a later
            // DownloadConstants writes these numbers.
            itmDTzero.BaseValue = 0.0; // KzfA, 0%  (feature no longer supported)
            itmMassFlowMaximum.BaseValue = meterInfo.MaxFlowRate.Value;
            itmMassFlowMaximum.Dirty = false; // Do not download this device
            itmMassFlowMaximum.Variables[0].Unit = meterInfo.MaxFlowRate.Unit;
            itmFlowFactor.BaseValue = meterInfo.FlowFactor.Value;
            itmFlowFactor.Dirty = false; // Do not download this device
            itmFlowFactor.Variables[0].Unit = meterInfo.FlowFactor.Unit;
            itmMeterFactor.BaseValue = meterInfo.MeterFactor.Value;
            itmMeterFactor.Dirty = false; // Do not download this device
            itmMeterFactor.Variables[0].Unit = meterInfo.MeterFactor.Unit;

            // When writes are pending, Save returns false, so butOK_Click leaves the dialog open;
            // onWriteChangedItemConplete closes it once every item has reported. Each write gets
            // the same callback.
            if (0 < ChangedItems.Count)
            {
                foreach (WSD9Item item in ChangedItems)
                {
                    Transmitter.WriteTxm(item, onWriteChangedItemConplete);
                }
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Tag false marks the item as pending. The completion callback sets it to true and casts
        /// Tag to bool, so every listed item must carry a bool.
        /// </summary>
        private void AddToChangedItem(bool allow, WSD9Item item)
        {
            if (allow)
            {
                item.Tag = false;
                ChangedItems.Add(item);
            }
        }

        /// <summary>
        /// Runs once per write started by Save, whether it succeeded or failed. It appends one
        /// sentence per item: the first without a separator, later ones after &lt;br /&gt;, so two
        /// items give "A updated.&lt;br /&gt;B not updated." for the HTML message box.
        /// </summary>
        private void onWriteChangedItemConplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            string text = string.Empty;
            if (ComErrorEnum.Ok == e.Result)
            {
                text = GetText(HKeymsgWasUpdated);
            }
            else
            {
                text = GetText(HKeymsgWasNotUpdated);
            }

            if (0 == ChangedItemReport.Length)
            {
                ChangedItemReport.AppendFormat(
                    "{0} {1}.",
                    e.Entry.Item.TitleForList,
                    text);
            }
            else
            {
                ChangedItemReport.AppendFormat(
                    "<br />{0} {1}.",
                    e.Entry.Item.TitleForList,
                    text);
            }

            // Marks this item as done; the loop then checks whether any listed item is still
            // pending.
            e.Entry.Item.Tag = true;
            bool allDone = true;
            foreach (WSD9Item item in ChangedItems)
            {
                if (false == (bool)item.Tag)
                {
                    allDone = false;
                    break;
                }
            }

            // After the last report, the summary is shown and DialogResult OK closes the form,
            // also when some writes failed.
            if (allDone)
            {
				// The box is shown modally and closed right after the user confirms it.
				HtmlMessageBox form = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                form.Show(
                    this, 
                    ChangedItemReport.ToString(),
                    Text,
					MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                form.Close();

                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Asks user for allow to download modified value into transmitter
        /// </summary>
        /// <param name="value">
        /// FP value modified by user.
        /// </param>
        /// <param name="item">
        /// Destination device for value.
        /// </param>
        /// <param name="ignoreNextTime">
        /// When true, question is just left out, result is value of <paramref name="allow" />.
        /// </param>
        /// <param name="allow">
        /// Result of question.
        /// </param>
        /// <returns></returns>
        private bool AllowDownloadItem(WSD9FPValue value, WSD9Item item, ref bool ignoreNextTime, bool allow)
        {
            // Asks only while ignoreNextTime is false. Once the user ticks the box's ignore
            // option, the answer given then is returned unchanged by every later call within the
            // same Save.
            if (false == ignoreNextTime)
            {
				HtmlMessageBox form = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                // The question names the item by its TitleForList.
                string sDlg = string.Format(GetText(HKeydlgValueChangedModifyTxm), item.TitleForList);
                DialogResult dlgRes = form.Show(
                    this, sDlg, GetText(HKeyformTitle), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1, string.Empty, true);
                if (DialogResult.Yes == dlgRes)
                {
					// The item gets the value as stored in MeterInfo, which SaveFPValue has
					// already converted to base units.
					item.BaseValue = value.Value;
					allow = true;
                }
                else
                {
                    // No and Cancel both mean the value stays only in the record.
                    allow = false;
                }
                // Read from the box after Show returns; it is passed back by ref so Save's next
                // call sees it.
                ignoreNextTime = form.IgnoreNextTime;
                form.Close();
            }
            return allow;
        }

        /// <summary>
        /// Modifies decimal place of <see cref="WSD9FPValue.Value" />
        /// of <paramref name="destValue" />. Intendent use cases is:
        /// to change units of existing value, or to set new value but
        /// keep the unit of <paramref name="destValue"/>
        /// </summary>
        /// <param name="iNumBox">
        /// Input numeric box which contains new value which will be saved.
        /// </param>
        /// <param name="units">
        /// Input combo box which contains units for new value.
        /// </param>
        /// <param name="destValue">
        /// FP value which will be modified.
        /// </param>
        /// <returns> true when changes <paramref name="destValue"/>, false when same value was in <paramref name="destValue"/></returns>
        private bool SaveFPValue(InputNumericBox iNumBox, InputComboBox units, WSD9FPValue destValue)
        {
            bool result = false;

            if (null == iNumBox || null == units || null == destValue)
            {
                return result;
            }
            
            // The numeric box holds the value in the displayed unit. The combo's row index is
            // taken as the unit id, matching how CreateUnitCombo selected it.
            double value = (double)iNumBox.Value;
            int unit = units.SelectedIndex;

            // With no unit selected, nothing is saved and false is returned.
            if (unit < 0)
            {
                return false;
            }

            // A clone takes the new unit and converts the typed number to base units, leaving
            // destValue untouched until the comparison.
            var tempValue = destValue.Clone(0) as WSD9FPValue;
            tempValue.Unit = unit;
            tempValue.ToBaseUnit(value);
            // Compared as float, so differences below single precision do not count as a change:
            // 1.0000000001 and 1.0 are equal here.
            if ((float)tempValue.Value != (float)destValue.Value)
            {
                destValue.Unit = unit;
                destValue.Value = tempValue.Value;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Builds a .NET custom numeric format with at least `decimals` and at most eight fraction
        /// digits. 3 gives "############0.000#####", 10 is capped to 8 and gives
        /// "############0.00000000", and 0 gives an empty string, which leaves the box's default
        /// format.
        /// </summary>
        private string GetDecimalsFormat(int decimals)
        {
            string format = string.Empty;
            if (0 == decimals)
            {
                format = "";
            }
            else
            {
                if (8 < decimals)
                {
                    decimals = 8;
                }
                format = "############0." + new string('0', decimals);
                if (decimals < 8)
                {
                    format = format + new string('#', 8 - decimals);
                }
            }
            return format;
        }
        #endregion Save

        #region Calibrated device info editor - Show and Save Data *********************************

        /// <summary>
        /// Enables or disables the sensor-size, constant, diameter and pressure-limit controls
        /// together with the upload and editor buttons. Product, transmitter, note and error-graph
        /// fields are not affected.
        /// </summary>
        private void ControlMeterInfoModification(bool writeProtected)
        {
            this.lblSensorSize.Enabled = !writeProtected;
			this.cmbSensorSize.Enabled = !writeProtected;
			this.butSensorSizeEditor.Enabled = !writeProtected;
			this.lblMinFlowRate.Enabled = !writeProtected;
			this.inbMinFlowRate.Enabled = !writeProtected;
			this.cmbMinFlowRate.Enabled = !writeProtected;
			this.lblMaxFlowRate.Enabled = !writeProtected;
			this.inbMaxFlowRate.Enabled = !writeProtected;
			this.cmbMaxFlowRate.Enabled = !writeProtected;
			this.lblFlowFactor.Enabled = !writeProtected;
			this.inbFlowFactor.Enabled = !writeProtected;
			this.cmbFlowFactor.Enabled = !writeProtected;
			this.lblMeterFactor.Enabled = !writeProtected;
			this.inbMeterFactor.Enabled = !writeProtected;
			this.cmbMeterFactor.Enabled = !writeProtected;
			this.lblDensityA.Enabled = !writeProtected;
			this.inbDensityA.Enabled = !writeProtected;
			this.cmbDensityA.Enabled = !writeProtected;
			this.lblDensityB.Enabled = !writeProtected;
			this.inbDensityB.Enabled = !writeProtected;
			this.cmbDensityB.Enabled = !writeProtected;
			this.lblDiameter.Enabled = !writeProtected;
			this.inbDiameter.Enabled = !writeProtected;
			this.cmbDiameter.Enabled = !writeProtected;
			this.lblPressureLimit.Enabled = !writeProtected;
			this.inbPressureLimit.Enabled = !writeProtected;
			this.cmbPressureLimit.Enabled = !writeProtected;
			this.butUploadConstants.Enabled = !writeProtected;
        }

        /// <summary>
        /// Downloads the current flow constants into the transmitter:
        /// zero offset, flow maximum, flow factor and meter factor.
        /// User must set them before call this method.
        /// </summary>
        /// <param name="meterInfo"> Calibrated meter information. </param>
        public void DownloadConstants(WSD9MeterInfo meterInfo)
        {
            if (null == meterInfo)
            {
                DialogResult = DialogResult.Cancel;
            }

            // Each of the four items is marked Dirty with its Tag cleared to null, then written
            // with onDownloadComplete as the shared callback; the writes are queued one after
            // another without waiting.
            itmDTzero.Dirty = true;
            itmDTzero.Tag = null;
            Transmitter.WriteTxm(itmDTzero, onDownloadComplete);

            itmMassFlowMaximum.Dirty = true;
            itmMassFlowMaximum.Tag = null;
            Transmitter.WriteTxm(itmMassFlowMaximum, onDownloadComplete);

            itmFlowFactor.Dirty = true;
            itmFlowFactor.Tag = null;
            Transmitter.WriteTxm(itmFlowFactor, onDownloadComplete);

            itmMeterFactor.Dirty = true;
            itmMeterFactor.Tag = null;
            Transmitter.WriteTxm(itmMeterFactor, onDownloadComplete);
        }

        /// <summary>
        /// Called once per write from DownloadConstants. On success it sets OK only when all four
        /// items report Dirty false.
        /// </summary>
        private void onDownloadComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (ComErrorEnum.Ok == e.Result)
            {
                if (false == itmDTzero.Dirty && false == itmFlowFactor.Dirty && false == itmMassFlowMaximum.Dirty && false == itmMeterFactor.Dirty)
                {
                    DialogResult = DialogResult.OK;
                }
                return;
            }
            else
            {
                // On failure, the entry's items get Tag -1. Since DownloadConstants resets the
                // four Tags to null, the error box and Cancel appear only when all four handles
                // carry a non-null Tag.
                e.Entry.ItemUser.Tag = -1;
                e.Entry.Item.Tag = -1;

                HtmlMessageBox form = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                if (null != itmDTzero.Tag && null != itmFlowFactor.Tag && null != itmMassFlowMaximum.Tag && null != itmMeterFactor.Tag)
                {
                    string sDlg = GetText(HKeydlgNoAnswer);
                    form.Show(this, sDlg, GetText(HKeyformTitle), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DialogResult = DialogResult.Cancel;
                }
            }
        }

        /// <summary>
        /// Show the current flow constants. The constants are loaded
        /// in transmitter.
        /// </summary>
        /// <returns></returns>
        private bool ShowCurrentFlowConstants()
        {
            // FormLoad stays raised during the asynchronous chain and is reset by ShowCalibration
            // at its end. The return value is ReadTxm's result for the first request only.
            FormLoad = true;
            return Transmitter.ReadTxm(itmSensorSize, onReadSensorSizeComplete);
        }

        /// <summary>
        /// Callback when sensor size from sensor is ready to display.
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"> Event parameters </param>
        private void onReadSensorSizeComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Each read step stores its value in MeterInfo and starts the next read. Any failure
            // ends the chain in ShowCalibration with what was gathered so far.
            if (ComErrorEnum.Ok == e.Result)
            {
                // The size read from the transmitter replaces the stored one, so the combo selects
                // it when ShowCalibration rebuilds it.
                Measurements.MeterInfo.SensorSize = WSD9Utility.lsCInt(itmSensorSize.BaseValue);
                Transmitter.ReadTxm(itmMassFlowMaximum, onReadFlowMaximumComplete);
            }
            else
            {
                ShowCalibration();
            }
        }

        /// <summary>
        /// Callback when max flow from sensor is ready to display.
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"> Event parameters </param>
        private void onReadFlowMaximumComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (ComErrorEnum.Ok == e.Result)
            {
                Measurements.MeterInfo.MaxFlowRate.Value = WSD9Utility.lsCDbl(itmMassFlowMaximum.BaseValue);
                // Minimum flow is derived, not read: 10% of the maximum, so a maximum of 200 gives
                // 20 in the same base units.
                Measurements.MeterInfo.MinFlowRate.Value = Measurements.MeterInfo.MaxFlowRate.Value * 0.1;
                Transmitter.ReadTxm(itmFlowFactor, onReadFlowFactorComplete);
            }
            else
            {
                ShowCalibration();
            }
        }

        /// <summary>
        /// Callback when flow constant from sensor is ready to display.
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"> Event parameters </param>
        private void onReadFlowFactorComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (ComErrorEnum.Ok == e.Result)
            {
                // Flow factor is stored, then meter factor is requested.
                Measurements.MeterInfo.FlowFactor.Value = WSD9Utility.lsCDbl(itmFlowFactor.BaseValue);
                Transmitter.ReadTxm(itmMeterFactor, onReadMeterFactorComplete);
            }
            else
            {
                ShowCalibration();
            }
        }

        /// <summary>
        /// Callback when meter factor from sensor is ready to display.
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"></param>
        private void onReadMeterFactorComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (ComErrorEnum.Ok == e.Result)
            {
                // Meter factor is stored, then density alpha is requested.
                Measurements.MeterInfo.MeterFactor.Value = WSD9Utility.lsCDbl(itmMeterFactor.BaseValue);
                Transmitter.ReadTxm(itmDensityAlpha, onReadTxmDensitAlphaComplete);
            }
            else
            {
                ShowCalibration();
            }
        }

        /// <summary>
        /// Callback when density constant alpha from sensor is ready to display.
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"></param>
        private void onReadTxmDensitAlphaComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (ComErrorEnum.Ok == e.Result)
            {
                // Density alpha is stored, then density beta is requested.
                Measurements.MeterInfo.DensityAlpha.Value = WSD9Utility.lsCDbl(itmDensityAlpha.BaseValue);
                Transmitter.ReadTxm(itmDensityBeta, onReadTxmDensitBetaComplete);
            }
            else
            {
                ShowCalibration();
            }
        }

        /// <summary>
        /// Callback when density constant beta from sensor is ready to display.
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"></param>
        private void onReadTxmDensitBetaComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (ComErrorEnum.Ok == e.Result)
            {
                // Density beta is stored, then the transmitter serial number is requested.
                Measurements.MeterInfo.DensityBeta.Value = WSD9Utility.lsCDbl(itmDensityBeta.BaseValue);
                Transmitter.ReadTxm(itmTxmSerialNumber, onReadTxmSerialNumberComplete);
            }
            else
            {
                ShowCalibration();
            }
        }

        /// <summary>
        /// Callback when transmitter serial is ready to display.
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"></param>
        private void onReadTxmSerialNumberComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Last step. It runs ShowCalibration whatever e.Result is, using the BaseValue the
            // serial item holds at that moment.
            Measurements.MeterInfo.TxmSerialNumber = itmTxmSerialNumber.BaseValue.ToString();
            ShowCalibration();
        }

        /// <summary>
        /// Asks before changing the size. Any answer but Yes restores the combo to the stored index
        /// with FormLoad raised, so the reversal is not handled as a new choice.
        /// </summary>
        private bool ModifySensorSize(int sensorSizeIndex)
        {
            bool result = false;
            if (sensorSizeIndex < 0)
            {
                return result;
            }

			HtmlMessageBox form = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            string sDlg = string.Format(GetText(HKeydlgConfirmChangeSensorSize),  cmbSensorSize.Text);
            DialogResult dlgRes = form.Show(this, sDlg, GetText(HKeyformTitle), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
            if (DialogResult.Yes != dlgRes)
            {
                FormLoad = true;
                cmbSensorSize.SelectedIndex = Measurements.MeterInfo.SensorSize;
                FormLoad = false;
                return result;
            }

            // On Yes, the new index goes to MeterInfo and to the transmitter; the write's reply
            // starts the update chain that reloads the dependent constants into the boxes.
            Measurements.MeterInfo.SensorSize = sensorSizeIndex;
            // Only one which needs to be modified, others follow as related.
            itmSensorSize.BaseValue = sensorSizeIndex;
            Transmitter.WriteTxm(itmSensorSize, onWirteSensorSizeComplete);
            // The matching entry of the local sensor table, looked up by the combo text, supplies
            // default error limits. Only the numbers are set; the unit combos stay as they are.
            var sensor = Measurements.SensorSizes.GetSensor(cmbSensorSize.Text, true);
            if (null != sensor)
            {
                // Because of the number of decimal places.
                inbErrorLimit.Value = (decimal)sensor.Error.ToUnit();
                inbZeroStabilityError.Value = (decimal)sensor.ZeroStabilityError.ToUnit();
            }
            result = true;
            return result;
        }

        /// <summary>
        /// Update from transmitter before next device ins initialized.
        /// All defices whith variables connenceted to sensr size must be updated.
        /// </summary>
        /// <param name="sender"> Unused </param>
        /// <param name="e"> Unused </param>
        private void onWirteSensorSizeComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Starts a re-read whatever the write result, in this order: maximum flow, flow
            // factor, meter factor, density alpha, density beta.
            Transmitter.ReadTxm(itmMassFlowMaximum, onUpdateFlowMaximumComplete);
        }

        /// <summary>
        /// Unlike the initial read chain, these steps update both MeterInfo and the numeric boxes
        /// directly, and stop without a message at the first failed read.
        /// </summary>
        private void onUpdateFlowMaximumComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (ComErrorEnum.Ok == e.Result)
            {
                Measurements.MeterInfo.MaxFlowRate.Value = WSD9Utility.lsCDbl(itmMassFlowMaximum.BaseValue);
                // Same 10% rule as in the initial read; both flow boxes are refreshed.
                Measurements.MeterInfo.MinFlowRate.Value = Measurements.MeterInfo.MaxFlowRate.Value * 0.1;
                inbMinFlowRate.Value = (decimal)Measurements.MeterInfo.MinFlowRate.ToUnit();
                inbMaxFlowRate.Value = (decimal)Measurements.MeterInfo.MaxFlowRate.ToUnit();
                Transmitter.ReadTxm(itmFlowFactor, onUpdateFlowFactorComplete);
            }
        }
        private void onUpdateFlowFactorComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (ComErrorEnum.Ok == e.Result)
            {
                Measurements.MeterInfo.FlowFactor.Value = WSD9Utility.lsCDbl(itmFlowFactor.BaseValue);
                inbFlowFactor.Value = (decimal)Measurements.MeterInfo.FlowFactor.ToUnit();
                Transmitter.ReadTxm(itmMeterFactor, onUpdateMeterFactorComplete);
            }
        }

        private void onUpdateMeterFactorComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (ComErrorEnum.Ok == e.Result)
            {
                Measurements.MeterInfo.MeterFactor.Value = WSD9Utility.lsCDbl(itmMeterFactor.BaseValue);
                inbMeterFactor.Value = (decimal)Measurements.MeterInfo.MeterFactor.ToUnit();
                Transmitter.ReadTxm(itmDensityAlpha, onUpdateDensityAlphaComplete);
            }
        }

        private void onUpdateDensityAlphaComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (ComErrorEnum.Ok == e.Result)
            {
                Measurements.MeterInfo.DensityAlpha.Value = WSD9Utility.lsCDbl(itmDensityAlpha.BaseValue);
                inbDensityA.Value = (decimal)Measurements.MeterInfo.DensityAlpha.ToUnit();
                Transmitter.ReadTxm(itmDensityBeta, onUpdateDensityBetaComplete);
            }
        }

        private void onUpdateDensityBetaComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (ComErrorEnum.Ok == e.Result)
            {
                Measurements.MeterInfo.DensityBeta.Value = WSD9Utility.lsCDbl(itmDensityBeta.BaseValue);
                inbDensityB.Value = (decimal)Measurements.MeterInfo.DensityBeta.ToUnit();
            }
        }
        /// <summary>
        /// Creates new <see cref="SensorSizeEditorForm" /> for <see cref="WSD9Measurements.SensorSizes" />.
        /// When user clicks to OK, edited data are stored in <see cref="WSD9Measurements.SensorSizes" />,
        /// otherwise the backup is restored.
        /// </summary>
        /// <returns></returns>
        private bool EditSensorSizes()
        {
            bool result = false;

            // A snapshot is taken before the editor works on the shared SensorSizes object, so
            // Cancel can roll its changes back.
            Measurements.SensorSizes.Backup();

            Form form = new SensorSizeEditorForm(Measurements.SensorSizes, Localizer, Settings);
            if (DialogResult.OK == form.ShowDialog(this))
            {
                // OK writes the edited table to its own file; the sensor-size combo, which is
                // bound to the transmitter list, is not rebuilt here.
                Measurements.SensorSizes.Save(Measurements.SensorSizes.FileName);
            }
            else
            {
                Measurements.SensorSizes.Restore();
            }
            form.Close();
            return result;
        }
        #endregion
        #region Properties *************************************************************************
        /// <summary>
        /// The record being edited; Save and the transmitter callbacks both write into its CalInfo
        /// and MeterInfo.
        /// </summary>
        public WSD9Measurements Measurements { get; set; }

        /// <summary>
        /// Transmitter configuration access.
        /// </summary>
        public IWSD9Transmitter Transmitter { get; set; }
        
        /// <summary>
        /// Stops unexpected event visualization on control initialization.
        /// </summary>
        public bool FormLoad { get; set; }

        /// <summary>
        /// User interface loclization.
        /// </summary>
        public WSD9Localizer Localizer { get; set; }

        /// <summary>
        /// User software configuration.
        /// </summary>
        public WSD9Settings Settings { get; set; }

        /// <summary>
        /// Set at construction; it selects the startup path and the window title.
        /// </summary>
        public EditCalibrationModeEnum Mode { get; set; }

        /// <summary>
        /// Builds comment about which iteme were changed.
        /// </summary>
        private StringBuilder ChangedItemReport { get; set; }

        /// <summary>
        /// List which contains changed items for download.
        /// </summary>
        private List<WSD9Item> ChangedItems { get; set; }

        /// <summary>
        /// Handles to the transmitter items fetched by id in the constructor, or null when no
        /// transmitter was given. Their BaseValue fields are where ReadTxm and WriteTxm exchange
        /// values with MeterInfo.
        /// </summary>
        private WSD9Item itmDTzero { get; set; }
        private WSD9Item itmMassFlowMaximum { get; set; }
        private WSD9Item itmFlowFactor { get; set; }
        private WSD9Item itmMeterFactor { get; set; }
        private WSD9Item itmSensorSize { get; set; }
        private WSD9Item itmTxmSerialNumber { get; set; }

        private WSD9Item itmDensityAlpha { get; set; }
        private WSD9Item itmDensityBeta { get; set; }

        #endregion Properties
    }
}
