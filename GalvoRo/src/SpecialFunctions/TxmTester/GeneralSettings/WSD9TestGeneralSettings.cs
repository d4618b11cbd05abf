using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.ComponentModel;

using C1.Win.C1InputPanel;

using TelsaVan;
using SolsaVio;

using GalvoRo.SpecialFunctions.TxmTester.SNGLib;
using GalvoRo.SpecialFunctions.TxmTester.TestRtd;

namespace GalvoRo.SpecialFunctions.TxmTester.GeneralSettings
{

    /// <summary>
    /// The general settings of the transmitter test.
    /// </summary>
    public partial class WSD9TestGeneralSettings : UserControl, IWSD9TransmitterTest
    {
		#region constants

        const string HSecApplication = "Application";
        const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        const string HSecForm = "WSD9TestGeneralSettings";

        const string HKeyighSimulator = "ighSimulator";
        const string HKeybutConnectSimulator = "butConnectSimulator";
        const string HKeybutConnectSimulatorTTip = "butConnectSimulatorTTip";
        const string HKeylblSimPassword = "lblSimPassword";
        const string HKeybutModifySimPw = "butModifySimPw";
        const string HKeybutModifySimPwTTip = "butModifySimPwTTip";
        const string HKeyighTransmitter = "ighTransmitter";
        const string HKeybutConnectTxmUnderTest = "butConnectTxmUnderTest";
        const string HKeybutConnectTxmUnderTestTTip = "butConnectTxmUnderTestTTip";
        const string HKeylblTxmPassword = "lblTxmPassword";
        const string HKeybutModifyTxmPw = "butModifyTxmPw";
        const string HKeybutModifyTxmPwTTip = "butModifyTxmPwTTip";
        const string HKeymsgConnected = "msgConnected";
        const string HKeymsgNotConnected = "msgNotConnected";
        const string HKeymsgPwSet = "msgPwSet";
        const string HKeymsgPwNotSet = "msgPwNotSet";

        const string HKeyighGeneralSettings = "ighGeneralSettings";
        const string HKeylblCalibrators = "lblCalibrators";
        const string HKeylblLaboratory = "lblLaboratory";
        const string HKeylblTxmSerialNumber = "lblTxmSerialNumber";
        const string HKeybutGenerateSerialNumber = "butGenerateSerialNumber";                       
        const string HKeybutGenerateSerialNumberTTip = "butGenerateSerialNumberTTip";                       
        const string HKeybutBackup = "butBackup";                       
        const string HKeybutBackupTTip = "butBackupTTip";                       
        const string HKeylblSimSerialNumber = "lblSimSerialNumber";
        const string HKeylblFileName = "lblFileName";
        const string HKeyTxtFileNameTTip = "txtFileNameTTip";
        const string HKeyighTransmitterType = "ighTransmitterType";
        const string HKeylblTxmType = "lblTxmType";
        const string txmTypeNEMA4 = "txmTypeNEMA4";
        const string txmTypeEXD = "txmTypeEXD";

        const string HKeyerrCalibratorsRequired = "errCalibratorsRequired";
        const string HKeyerrLaboratoryRequired = "errLaboratoryRequired";
        const string HKeyerrTxmSerialRequired = "errTxmSerialRequired";
        const string HKeyexportReportTitle = "exportReportTitle";
        const string HKeylblDateTime = "lblDateTime";

        const string HKeyighTestReportFolder = "ighTestReportFolder";
        const string HKeytxtTestReportPathTTip = "txtTestReportPathTTip";
        const string HKeybutTestReportPath = "butTestReportPath";
        const string HKeybutTestReportPathTTip = "butTestReportPathTTip";
        const string HKeyfolderBrowserDescription = "folderBrowserDescription";

        const string HKeymsgTxmSerialChanged = "msgTxmSerialChanged";

        const string HKeylblDialogTimeout = "lblDialogTimeout";
        const string HKeylblDialogTimeoutUnit = "lblDialogTimeoutUnit";
        const string HKeyinbDialogTimeoutTTip = "inbDialogTimeoutTTip";
        const string HKeychkStartScreen = "chkStartScreen";
        const string HKeychkStartScreenTTip = "chkStartScreenTTip";
        const string HKeychkEthernetCard = "chkEthernetCard";
        const string HKeychkEthernetCardTTip = "chkEthernetCardTTip";

        const int itmIDTxmSerialNumber = 5;
        const int itmIDTxmBackup = 277;
        const int itmIDTxmPwLevel = 140;
        const int itmIDTxmPwUser = 142;
        const int itmIDTxmSWVersion = 3;
        const int itmIDSimSerialNumber = 5;
        const int itmIDSimPwLevel = 140;
        const int itmIDSimPwUser = 142;
        const int itmIDSimSWVersion = 3;
        /// <summary>
        /// Element names used by SaveTest and LoadTest. Renaming one stops older test files from
        /// loading that value.
        /// </summary>
        public const string XKEY_Calibrators = "Calibrators";
        public const string XKEY_Laboratory = "Laboratory";
        public const string XKEY_CalibrationStartDate = "CalibrationStartDate";
        public const string XKEY_CalibrationEndDate = "CalibrationEndDate";
        public const string XKEY_TxmSerialNumber = "TxmSerialNumber";
        public const string XKEY_SimSerialNumber = "SimSerialNumber";
        public const string XKEY_TestedTransmitterType = "TestedTransmitterType";
        public const string XKEY_EthernetCard = "EthernetCard";

        /// <summary>
        /// These are compared with GetType().FullName, so namespace and class name must match
        /// exactly.
        /// </summary>
        const string defBrivaNoType = "BrivaNo.BrivaNo";
        const string defGalvoRoType = "GalvoRo.GalvoRo";
        
        #endregion

        const int DefaultRCTPassword = 1225;

        private bool txmDefaultPwWritten = false;

        #region Constructor

		/// <summary>
		/// The constructor.
		/// </summary>
        public WSD9TestGeneralSettings()
        {
            InitializeComponent();
        }

        #endregion

        #region Local method
        /// <summary>
        /// Occurs before the form is displayed for the first time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WSD9TestCheckTransmitters_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Sets the current UI language.
        /// </summary>
        public void SetLanguage()
        {
            ighSimulator.Text = GetText(HKeyighSimulator);
            butConnectSimulator.Text = GetText(HKeybutConnectSimulator);
            butConnectSimulator.ToolTipText = GetText(HKeybutConnectSimulatorTTip);
            imgSimulatorState.ToolTipText = GetText(HKeymsgNotConnected);
            lblSimPassword.Text = GetText(HKeylblSimPassword);
            butModifySimPw.Text = GetText(HKeybutModifySimPw);
            butModifySimPw.ToolTipText = GetText(HKeybutModifySimPwTTip);
            imgSimPwState.ToolTipText = GetText(HKeymsgPwNotSet);

            ighTransmitter.Text = GetText(HKeyighTransmitter);
            butConnectTxmUnderTest.Text = GetText(HKeybutConnectSimulator);
            butConnectTxmUnderTest.ToolTipText = GetText(HKeybutConnectTxmUnderTestTTip);
            imgTxmUnderTestState.ToolTipText = GetText(HKeymsgNotConnected);
            lblTxmPassword.Text = GetText(HKeylblTxmPassword);
            butModifyTxmPw.Text = GetText(HKeybutModifyTxmPw);
            butModifyTxmPw.ToolTipText = GetText(HKeybutModifyTxmPwTTip);
            imgTxmPwState.ToolTipText = GetText(HKeymsgPwNotSet);
            
            ighGeneralSettings.Text = GetText(HKeyighGeneralSettings);
            lblCalibrators.Text = GetText(HKeylblCalibrators);
            lblLaboratory.Text = GetText(HKeylblLaboratory);
            lblTxmSerialNumber.Text = GetText(HKeylblTxmSerialNumber);
            butGenerateSerialNumber.Text = GetText(HKeybutGenerateSerialNumber);
            butGenerateSerialNumber.ToolTipText = GetText(HKeybutGenerateSerialNumberTTip);
            lblSimSerialNumber.Text = GetText(HKeylblSimSerialNumber);
            lblFileName.Text = GetText(HKeylblFileName);
            txtFileName.ToolTipText = GetText(HKeyTxtFileNameTTip);

            lblDialogTimeout.Text = GetText(HKeylblDialogTimeout);
            inbDialogTimeout.ToolTipText = GetText(HKeyinbDialogTimeoutTTip);
            lblDialogTimeoutUnit.Text = GetText(HKeylblDialogTimeoutUnit);
            chkStartScreen.Text = GetText(HKeychkStartScreen);
            chkStartScreen.ToolTipText = GetText(HKeychkStartScreenTTip);


            ighTransmitterType.Text = GetText(HKeyighTransmitterType);
            lblTxmType.Text = GetText(HKeylblTxmType);

            ighTestReportFolder.Text = GetText(HKeyighTestReportFolder);
            txtTestReportPath.ToolTipText = GetText(HKeytxtTestReportPathTTip);
            butTestReportPath.Text = GetText(HKeybutTestReportPath);
            butTestReportPath.ToolTipText = GetText(HKeybutTestReportPathTTip);

            chkEthernetCard.Text = GetText(HKeychkEthernetCard);
            chkEthernetCard.ToolTipText = GetText(HKeychkEthernetCardTTip);
       }
        /// <summary>
        /// Get the language resource string.
        /// </summary>
        /// <param name="key">the id of the language resource item</param>
        /// <returns>the string containing the text of the given resource string</returns>
        private string GetText(string key)
        {
            return TransmitterTests.Localizer.GetText(HSecForm, key);
        }
        /// <summary>
        /// Get the language text in the "Application" section.
        /// </summary>
        /// <param name="key">the id of the language resource item</param>
        /// <returns>the string containing the text of the given resource string</returns>
        private string GetTextApp(string key)
        {
            return TransmitterTests.Localizer.GetText(HSecApplication, key);
        }
        /// <summary>
        /// Changes the skin and the language of the UI
        /// </summary>            
        private void ChangeTheme()
        {
            TransmitterTests.Settings.SetWindowTheme(this);
            // The culture set here also changes number and date formatting on this thread,
            // including the date numbers written by SaveTest.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(TransmitterTests.Settings.UICultureName);
            SetLanguage();
        }
        /// <summary>
        /// Initialize the form class
        /// </summary>
        public void InitializeTest()
        {
            // FormLoading stays true for the whole initialization. Filling cmbTxmUnderTest through
            // DataSource and SelectedItem raises SelectedIndexChanged, and without this guard that
            // handler would start Connect on the transmitter.
            FormLoading = true;

            ChangeTheme();

            // Each combo lists only devices whose full type name matches exactly. Derived types
            // are not listed.
            CreateTransmitterList(cmbSimulators, defGalvoRoType, TransmitterTests.Simulator);
            CreateTransmitterList(cmbTxmUnderTest, defBrivaNoType, TransmitterTests.Transmitter);
            TransmitterTests.TxmSerialNumber = TransmitterTests.Transmitter.Items.GetItem(itmIDTxmSerialNumber);
            TransmitterTests.SimSerialNumber = TransmitterTests.Simulator.Items.GetItem(itmIDSimSerialNumber);
            TransmitterTests.Calibrators = Properties.Settings.Default.WSD9TransmitterTestsCalibrators;
            TransmitterTests.Laboratory = Properties.Settings.Default.WSD9TransmitterTestsLaboratory;

            TxmPasswordLevel = TransmitterTests.Transmitter.Items.GetItem(itmIDTxmPwLevel);
            TxmPasswordUser = TransmitterTests.Transmitter.Items.GetItem(itmIDTxmPwUser);
            TxmSWVersion = TransmitterTests.Transmitter.Items.GetItem(itmIDTxmSWVersion);

            SimPasswordLevel = TransmitterTests.Simulator.Items.GetItem(itmIDSimPwLevel);
            SimPasswordUser = TransmitterTests.Simulator.Items.GetItem(itmIDSimPwUser);
            SimSWVersion = TransmitterTests.Simulator.Items.GetItem(itmIDSimSWVersion);

            // Every initialization starts with RCTN, before the combo is built from it.
            TransmitterTests.TestedTransmitterType = TestedTxmTypeEnum.RCTN;

            CreateTestedTxmTypeCombo();

            FormLoading = false;
        }

        /// <summary>
        /// Start the test controlls instance
        /// </summary>
        public TestStateEnum Start()
        {
            // These reads run asynchronously. Start returns Idle right away, and the controls are
            // updated as each read completes.
            CheckPasswords();
            CheckConnected();
            UpdateForm();
            TestState = TestStateEnum.Idle;

            // Setting the value raises ValueChanged, which finds the same value and does not write
            // it again. The designer caps the box at 86400 s, that is 24 h.
            inbDialogTimeout.Value = TransmitterTests.Settings.TxmTesterDialogTimeout;
            chkStartScreen.Checked = TransmitterTests.Settings.TxmTesterStartScreen;
            
            return TestState;
        }
        /// <summary>
        /// Do nothing...
        /// </summary>
        public TestStateEnum StartTest()
        {
            return TestState;
        }
        /// <summary>
        /// Aborts the instance
        /// </summary>
        public TestStateEnum Abort()
        {
            TestState = TestStateEnum.AbortedByUser;
            return TestState;
        }
        /// <summary>
        /// Creates the transmitter type combo
        /// </summary>
        private void CreateTestedTxmTypeCombo()
        {
            // Clearing first keeps repeated InitializeTest calls from adding the options twice.
            cmbTxmType.Items.Clear();

            InputOption item = new InputOption();
            item.Tag = TestedTxmTypeEnum.RCTN;
            item.Text = GetText( txmTypeNEMA4);
            cmbTxmType.Items.Add(item);
            item = null;

            item = new InputOption();
            item.Tag = TestedTxmTypeEnum.GARDALIN;
            item.Text = GetText(txmTypeEXD);
            cmbTxmType.Items.Add(item); 

            // The options are added in enum order so that the combo index and
            // (int)TestedTxmTypeEnum agree: RCTN is 0 and GARDALIN is 1. UpdateForm and
            // cmbTxmType_ChangeCommitted depend on this.
            cmbTxmType.SelectedIndex = (int)TransmitterTests.TestedTransmitterType; 
        }
        /// <summary>
        /// Updates the connected image
        /// </summary>
        /// <param name="transmitter"></param>
        /// <param name="image"></param>
        /// <param name="button"></param>
        private void UpdateConnectedStatus(IWSD9Transmitter transmitter, InputImage image, InputButton button)
        {
            if ((transmitter != null) && (transmitter.Connected == true))
            {
                image.Image = Properties.Resources.ok;
                image.ToolTipText = GetText(HKeymsgConnected);
                button.Enabled = false;
            }
            else
            {
                image.Image = Properties.Resources.error;
                image.ToolTipText = GetText(HKeymsgNotConnected);
                button.Enabled = true;
            }
        }
        /// <summary>
        /// Fills the combo with mass met simulator 
        /// </summary>
        /// <param name="comboBox"></param>
        /// <param name="txmTypeName"></param>
        /// <param name="transmitter"></param>
        private bool CreateTransmitterList(InputComboBox comboBox, string txmTypeName, IWSD9Transmitter transmitter)
        {
            bool retValue = false;

            comboBox.Items.Clear();

            List<IWSD9Transmitter> txmMassMeters = GetListOfTransmitters(TransmitterTests.Transmitters, txmTypeName);
            // TitleForList and Index are property names that are looked up on the listed
            // transmitter objects.
            comboBox.DataSource = txmMassMeters;
            comboBox.DisplayMember = "TitleForList";
            comboBox.ValueMember = "Index";
            // Returns true only when the list is not empty and a device was given.
            if ((txmMassMeters.Count > 0) && (transmitter != null))
            {
                comboBox.SelectedItem = transmitter;
                retValue = true;
            }

            return retValue;
        }
        private List<IWSD9Transmitter> GetListOfTransmitters(WSD9Transmitters transmitters, string txmTypeName)
        {
            // collect all transmitters with a given type
            var list = from txm in transmitters
                       where txm.GetType().FullName.Equals(txmTypeName)
                       select txm;
            return list.ToList<IWSD9Transmitter>();
        }
        /// <summary>
        /// Enables or disables all buttons
        /// </summary>
        /// <param name="enable"></param>
        private void ButtonManager(bool enable)
        {
            cmbSimulators.Enabled = enable;
            // With enable true, the connect and modify buttons are left as they are.
            // UpdateConnectedStatus and the password-level handlers decide whether they are
            // enabled.
            if (enable == false) // disable all buttons only if false
            {
                butConnectSimulator.Enabled = enable;
                butConnectTxmUnderTest.Enabled = enable;
                butModifySimPw.Enabled = enable;
                butModifyTxmPw.Enabled = enable;
            }
            cmbTxmUnderTest.Enabled = enable;
            txtSimPassword.Enabled = enable;
            txtTxmPassword.Enabled = enable;
        }
        /// <summary>
        /// Checks whether the value of a given textbox is empty or not an shows the error in the textbox if it is empty.
        /// </summary>
        /// <param name="textBox">the textbox to be checked</param>
        /// <param name="hkeyError">the error string for this textbox</param>        
        /// <param name="e">the CancelEventArgs class instance. If equals to null then the method ignores canceling.</param>
        /// <returns>true if values are OK otherwise false</returns>        
        private bool ValidateTextbox(InputTextBox textBox, string hkeyError, CancelEventArgs e = null)
        {
            bool retValue = false;

            // While the form is loading, this returns false and leaves ErrorText and e.Cancel
            // untouched.
            if (FormLoading == true) return retValue;
            
            if (string.IsNullOrEmpty(textBox.Text))
            {
                textBox.ErrorText = GetText(hkeyError);
                if(e != null) e.Cancel = true;
            }
            else
            {
                textBox.ErrorText = string.Empty;
                if (e != null) e.Cancel = false;
                retValue = true;
            }
            return retValue;
        }
        private bool CanWeContinue()
        {
            // True enables the menu and toolbar. Outside NewTest it is always true. In NewTest
            // every missing requirement sets it to false.
            bool cantContinue = true;

            if (TransmitterTests.TestMode == TestModeEnum.NewTest)
            {
                if (TransmitterTests.Transmitter.Connected == false) cantContinue = false;
                if (TransmitterTests.Simulator.Connected == false) cantContinue = false;
                if (string.IsNullOrEmpty(TransmitterTests.Calibrators) == true) cantContinue = false;
                if (string.IsNullOrEmpty(TransmitterTests.Laboratory) == true) cantContinue = false;
                if (string.IsNullOrEmpty(TransmitterTests.FileName) == true) cantContinue = false;
                if (ArePasswordsSet() == false) cantContinue = false;
            }
            TesterForm.HandleMenu(0, cantContinue, true);
            TesterForm.HandleToolBar(cantContinue);
            return cantContinue;
        }
        private void CheckPasswords()
        {
            TxmPasswordLevel.Dirty = true;
            TransmitterTests.Transmitter.ReadTxm(TxmPasswordLevel, new WSD9AsyncCom.OnCompleteEventHandler(onReadTxmPasswordLevelComplete));
        }
        private void CheckConnected()
        {
            TxmSWVersion.Dirty = true;
            TransmitterTests.Transmitter.ReadTxm(TxmSWVersion, new WSD9AsyncCom.OnCompleteEventHandler(onReadTxmSWVersionComplete));
        }
        public bool ArePasswordsSet()
        {
            bool retValue = false;

            int txmLevel = WSD9Utility.lsCInt(TxmPasswordLevel.BaseValue);
            int simLevel = WSD9Utility.lsCInt(SimPasswordLevel.BaseValue);

            // Both devices must report password level 8. Any other value, including what lsCInt
            // returns for a missing value, counts as not set.
            if ((txmLevel == 8) && (simLevel == 8)) retValue = true;
            return retValue;
        }
        private void Connect(IWSD9Transmitter transmitter, InputImage statusImgae, InputButton button)
        {
            ButtonManager(false);

            // Connected is set before the scan starts, so the status icon already shows ok and the
            // connect button is disabled while AutoConnect runs. OnAutoConnectComplete later sets
            // the icon from the real Connected state.
            transmitter.Connected = true;
            UpdateConnectedStatus(transmitter, statusImgae, button);

            panTransmitters.Refresh();

            AutoConnecting = true;
            // These handlers are added on every Connect and removed in OnAutoConnectComplete.
            // Removing them with a new delegate works because delegates compare equal by target
            // and method.
            transmitter.OnAutoConnectStarted += new OnAutoConnectStartedEventHandler(OnAutoConnectStarted);
            transmitter.OnAutoConnecting += new OnAutoConnectingEventHandler(OnAutoConnecting);

            // The port list is created lazily and set back to null when the scan completes, so
            // each Connect scans a freshly built WSD9ComPorts.
            if (CommPorts == null) CommPorts = new WSD9ComPorts(false);

            transmitter.AutoConnect(CommPorts, OnAutoConnectComplete);
        }
        private void OnAutoConnecting(object Sender, WSD9AutoConnectEventArgs args)
        {
            // Steps at or above Maximum are ignored so Value never reaches past the bar's range.
            // With StepMax 10, step 9 is shown and step 10 is skipped.
            if (args.Step < pgbAutoConnect.Maximum) pgbAutoConnect.Value = args.Step;
            lblInfo.Text = args.ComSettings;
            panTransmitters.Refresh();
        }
        private void OnAutoConnectStarted(object Sender, WSD9AutoConnectEventArgs args)
        {
            lblInfo.Visibility = Visibility.Visible;
            lblInfo.Text = args.ComSettings;
            pgbAutoConnect.Maximum = args.StepMax;
            // The bar starts at 1, not 0, when a scan begins.
            pgbAutoConnect.Value = 1;
            pgbAutoConnect.Visibility = Visibility.Visible;
            panTransmitters.Refresh();
        }
        private void OnAutoConnectComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Order matters here. The progress UI is hidden and the handlers are removed before
            // the buttons come back. Then the password check and the status icons run, so they
            // reflect the scan's final result.
            lblInfo.Visibility = Visibility.Hidden;
            pgbAutoConnect.Visibility = Visibility.Hidden;
            panTransmitters.Refresh();
            e.Entry.Transmitter.OnAutoConnecting -= new OnAutoConnectingEventHandler(OnAutoConnecting);
            e.Entry.Transmitter.OnAutoConnectStarted -= new OnAutoConnectStartedEventHandler(OnAutoConnectStarted);

            ButtonManager(true);

            // Tests are initialized only when the scanned device is the mass meter or the
            // simulator type. Any other type skips InitializeTests.
            if (e.Entry.Transmitter.GetType().FullName == defBrivaNoType)
            {
                TransmitterTests.InitializeTests(this);
            }
            else if (e.Entry.Transmitter.GetType().FullName == defGalvoRoType)
            {
                TransmitterTests.InitializeTests(this);
            }
            CheckPasswords();
            UpdateConnectedStatus(TransmitterTests.Transmitter, imgTxmUnderTestState, butConnectTxmUnderTest);
            UpdateConnectedStatus(TransmitterTests.Simulator, imgSimulatorState, butConnectSimulator);
            UpdateForm();

            CommPorts = null;
        }

        /// <summary>
        /// Updates the form with new values
        /// </summary>
        private bool UpdateForm()
        {
            bool canWeProceed = false;

            // In NewTest the serial numbers are read from the devices and the text boxes are
            // filled in the completion handlers. In ViewTest the values stored with the loaded
            // test are shown and the file name cannot be edited. Any other mode takes the ViewTest
            // branch.
            switch (TransmitterTests.TestMode)
            {
                case TestModeEnum.NewTest:
                    canWeProceed = true;
                    break;
                case TestModeEnum.ViewTest:
                    canWeProceed = false;
                    break;
            }
            if (canWeProceed == true)
            {
                TransmitterTests.Transmitter.ReadTxm(TransmitterTests.TxmSerialNumber, new WSD9AsyncCom.OnCompleteEventHandler(onTxmSerialNumbeComplete));
                TransmitterTests.Simulator.ReadTxm(TransmitterTests.SimSerialNumber, new WSD9AsyncCom.OnCompleteEventHandler(onSimSerialNumbeComplete));

                txtCalibrators.Text = TransmitterTests.Calibrators;
                // The Validating handlers are called directly so the error marks, the saved user
                // settings and the menu state follow the values just put in the boxes.
                txtTCalibrators_Validating(txtCalibrators, new CancelEventArgs(false));
                txtLaboratory.Text = TransmitterTests.Laboratory;
                txtLaboratory_Validating(txtLaboratory, new CancelEventArgs(false));
                txtFileName.Text = TransmitterTests.FileName;

                txtTestReportPath.Text = TransmitterTests.Settings.AppFolderTxmTester;
            }
            else
            {
                // In ViewTest these show values loaded from the test file, not values read from
                // the devices.
                ShowItemValue(TransmitterTests.TxmSerialNumber, txtTxmSerialNumber);
                ShowItemValue(TransmitterTests.SimSerialNumber, txtSimSerialNumber);

                txtCalibrators.Text = TransmitterTests.Calibrators;
                txtLaboratory.Text = TransmitterTests.Laboratory;
                txtFileName.Text = TransmitterTests.FileName;
                txtFileName.Enabled = false;

                txtTestReportPath.Text = TransmitterTests.Settings.AppFolderTxmTester;
            }
            // FormLoading is raised while the type combo and the Ethernet checkbox are set from
            // the test data. Otherwise chkEthernetCard_CheckedChanged would set Changed just
            // because the form was refilled.
            FormLoading = true;
            cmbTxmType.SelectedIndex = (int)TransmitterTests.TestedTransmitterType;
            chkEthernetCard.Checked = TransmitterTests.EthernetCard;
            FormLoading = false;

            return CanWeContinue();
        }
        /// <summary>
        /// Get the result of an asynchron command. If successfull it shows the corresponding values 
        /// of that command.
        /// </summary>
        /// <param name="e">the event arguments defining the executing command</param>
        /// <param name="textBox">the textbox that displays the associated data</param>
        /// <returns>True if the command was successfull</returns>
        private bool ShowItemValue(WSD9AsyncCom.WSD9AsyncCommEventArgs e, InputTextBox textBox)
        {
            bool retValue = false;

            WSD9Item item = e.Entry.Item;
            IWSD9Transmitter wSD9Transmitter = e.Entry.Transmitter;
            if ((e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) &&
                (wSD9Transmitter != null) && (item != null)
                )
            {
                if (item.BaseValue != null) textBox.Text = item.BaseValue.ToString();                    
                textBox.Text = e.Entry.Item.BaseValue.ToString();
                textBox.Enabled = true;

                retValue = true;
            }
            else
            {
                // A "?" in a disabled box marks a value that could not be read.
                textBox.Text = "?";
                textBox.Enabled = false;
            }
            return retValue;
        }
        /// <summary>
        /// Shows the item value as a string in an InputTextBox
        /// </summary>
        /// <param name="item">the item to be shown</param>
        /// <param name="textBox">the textbox that displays the associated data</param>
        /// <returns>True if the command was successfull</returns>
        private bool ShowItemValue(WSD9Item item, InputTextBox textBox)
        {
            bool retValue = false;

            if ((item.Parent.Parent != null) && (item != null))
            {
                if (item.BaseValue != null) textBox.Text = item.BaseValue.ToString();
                textBox.Enabled = true;

                retValue = true;
            }
            else
            {
                // A "?" in a disabled box marks a value that could not be shown.
                textBox.Text = "?";
                textBox.Enabled = false;
            }
            return retValue;
        }
        private bool ManageTxmSerialNumberChange(CancelEventArgs e = null)
        {
            bool retValue = false;

            // Validating and Validated both run this method for one edit. When the user declines a
            // new serial number, the text box is put back and this flag is set, so the next call
            // clears the flag and returns instead of asking a second time. After a Yes, BaseValue
            // already equals the text, so the second call finds no difference and does not ask
            // either.
            if (TxmSerialRestored == true)
            {
                TxmSerialRestored = false;
                return retValue;
            }
            
            if (ValidateTextbox(txtTxmSerialNumber, HKeyerrTxmSerialRequired, e) == true)
            {
                string tmpStr = txtTxmSerialNumber.Text.Trim();
                // The serial number is trimmed first and then cut to 12 characters, and the box
                // shows the cut value. For example, "  SN-0001234567890 " trims to 16 characters
                // and becomes "SN-000123456".
                if (tmpStr.Length > 12)
                {
                    tmpStr = tmpStr.Substring(0, 12);
                    txtTxmSerialNumber.Text = tmpStr;
                }

              // if text changed the write new serial number and warn the user.
                if ((TransmitterTests.TxmSerialNumber.BaseValue != null) && (TransmitterTests.TxmSerialNumber.BaseValue.ToString().Trim().Equals(tmpStr) == false))
                {
                    HtmlMessageBox dlg = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                    string strMsg = string.Format(GetText(HKeymsgTxmSerialChanged), tmpStr);
                    string strCaption = TestName;
                    // The caption is the test name. The message text includes the new serial
                    // number.
                    DialogResult result = dlg.Show(this, strMsg, strCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    // Only Yes writes the new number to the transmitter. No and Cancel both put
                    // back the current device value.
                    if (result == DialogResult.Yes)
                    {

                        TransmitterTests.TxmSerialNumber.BaseValue = tmpStr;
                        TransmitterTests.Transmitter.WriteTxm(TransmitterTests.TxmSerialNumber, new WSD9AsyncCom.OnCompleteEventHandler(onWriteTxmSerialComplete));
                        // Marks that a device constant was written during this test.
                        TxmConstantsChanged = true;
                        retValue = true;
                    }
                    else
                    {
                        TxmSerialRestored = true;
                        txtTxmSerialNumber.Text = TransmitterTests.TxmSerialNumber.BaseValue.ToString();
                        retValue = false;
                    }
                }
            }

            return retValue;
        }

        #endregion local method

        #region IXmlExchange=Members

        /// <summary>
        /// Saves the test related data to XML
        /// </summary>
        /// <param name="testNode">the test node to store data within the XML tree</param>
        /// <returns>true if OK otherwise false</returns>
        public bool SaveTest(XmlNode testNode)
        {
            // Without a node nothing is written and true is returned.
            bool retValue = true;

            if (testNode == null) return retValue; // no parent to copy data...

            try
            {
                string tmpValue = string.Empty;
                retValue = true;
                Error = null;
                
                // Trim and BaseValue.ToString require non-null values. An exception here stops
                // writing the remaining nodes and is kept in Error.
                WSD9Xml.CreateNode(testNode, XKEY_Calibrators, TransmitterTests.Calibrators.Trim());
                WSD9Xml.CreateNode(testNode, XKEY_Laboratory, TransmitterTests.Laboratory.Trim());
                // Dates are stored as OLE Automation date numbers, for example 1.5 for noon on 31
                // Dec 1899. An empty element means no date, and LoadTest turns it back into null.
                // The number is formatted with the thread culture that ChangeTheme sets.
                if (TransmitterTests.CalibrationStartDate.HasValue == true)
                    WSD9Xml.CreateNode(testNode, XKEY_CalibrationStartDate, TransmitterTests.CalibrationStartDate.Value.ToOADate().ToString());
                else
                    WSD9Xml.CreateNode(testNode, XKEY_CalibrationStartDate, string.Empty);
                if (TransmitterTests.CalibrationEndDate.HasValue == true)
                    WSD9Xml.CreateNode(testNode, XKEY_CalibrationEndDate, TransmitterTests.CalibrationEndDate.Value.ToOADate().ToString());
                else
                    WSD9Xml.CreateNode(testNode, XKEY_CalibrationEndDate, string.Empty);
                WSD9Xml.CreateNode(testNode, XKEY_TxmSerialNumber, TransmitterTests.TxmSerialNumber.BaseValue.ToString());
                WSD9Xml.CreateNode(testNode, XKEY_SimSerialNumber, TransmitterTests.SimSerialNumber.BaseValue.ToString());
                // The enum name is stored, and LoadTest parses it back ignoring case.
                WSD9Xml.CreateNode(testNode, XKEY_TestedTransmitterType, TransmitterTests.TestedTransmitterType.ToString());
                
                // The dialog timeout and start-screen flag go into the application settings, not
                // into the test XML.
                TransmitterTests.Settings.TxmTesterDialogTimeout = (int)inbDialogTimeout.Value;
                TransmitterTests.Settings.TxmTesterStartScreen = chkStartScreen.Checked;

                WSD9Xml.CreateNode(testNode, XKEY_EthernetCard, TransmitterTests.EthernetCard.ToString());

                retValue = true;
            }
            catch (Exception ex)
            {
                Error = ex;
                retValue = false;
            }
            retValue = (Error == null);
            return retValue;
        }

        /// <summary>
        /// Load test related data from XML
        /// </summary>
        /// <param name="testNode">the test node within the XML tree</param>
        /// <returns>true if OK otherwise false</returns>
        public bool LoadTest(XmlNode testNode)
        {
            bool retValue = false;

            // Unlike SaveTest, a missing node makes loading return false.
            if (testNode == null) return retValue; // no parent to copy data...

            try
            {
                string tmpValue = string.Empty;
                retValue = true;
                Error = null;

                tmpValue = WSD9Xml.GetNodeValue(testNode, XKEY_Calibrators);
                TransmitterTests.Calibrators = tmpValue;

                tmpValue = WSD9Xml.GetNodeValue(testNode, XKEY_Laboratory);
                TransmitterTests.Laboratory = tmpValue;

                // load Calibration start date
                tmpValue = WSD9Xml.GetNodeValue(testNode, XKEY_CalibrationStartDate);
                if (string.IsNullOrEmpty(tmpValue) == false)
                    TransmitterTests.CalibrationStartDate = DateTime.FromOADate(WSD9Utility.lsCDbl(tmpValue));
                else TransmitterTests.CalibrationStartDate = null;

                // load Calibration end date
                tmpValue = WSD9Xml.GetNodeValue(testNode, XKEY_CalibrationEndDate);
                if (string.IsNullOrEmpty(tmpValue) == false)
                    TransmitterTests.CalibrationEndDate = DateTime.FromOADate(WSD9Utility.lsCDbl(tmpValue));
                else TransmitterTests.CalibrationEndDate = null;

                tmpValue = WSD9Xml.GetNodeValue(testNode, XKEY_TxmSerialNumber);
                TransmitterTests.TxmSerialNumber.BaseValue = tmpValue;

                tmpValue = WSD9Xml.GetNodeValue(testNode, XKEY_SimSerialNumber);
                TransmitterTests.SimSerialNumber.BaseValue = tmpValue;

                tmpValue = WSD9Xml.GetNodeValue(testNode, XKEY_TestedTransmitterType);
                TestedTxmTypeEnum txmType = TestedTxmTypeEnum.RCTN;
                try
                {
                    // Enum.Parse throws on a missing, empty or unknown name. Files without this
                    // element therefore load as RCTN.
                    txmType = (TestedTxmTypeEnum)Enum.Parse(typeof(TestedTxmTypeEnum), tmpValue, true);
                }
                catch { txmType = TestedTxmTypeEnum.RCTN; } // default for old dat files
                TransmitterTests.TestedTransmitterType = txmType;

                tmpValue = WSD9Xml.GetNodeValue(testNode, XKEY_EthernetCard);
                // A missing or blank element means no Ethernet card.
                if (string.IsNullOrWhiteSpace(tmpValue) == true) TransmitterTests.EthernetCard = false;
                else  TransmitterTests.EthernetCard = WSD9Utility.lsCBool(tmpValue);

                retValue = true;
            }
            catch (Exception ex)
            {
                Error = ex;
                retValue = false;
            }
            return retValue;
        }
        #endregion IXmlExchange-Members

        #region IWSD9TransmitterTest-Members


        /// <summary>
        /// Shows the test data
        /// </summary>
        /// <returns>true if OK otherwise false</returns>
        public bool ShowTestData()
        {
            bool retValue = true;

            UpdateForm();

            inbDialogTimeout.Value = TransmitterTests.Settings.TxmTesterDialogTimeout;
            chkStartScreen.Checked = TransmitterTests.Settings.TxmTesterStartScreen;         
            return retValue;
        }
        /// <summary>
        /// Creates an Excel sheet for the test
        /// </summary>
        /// <param name="excelSheet">the excel sheet that will contain test data</param>
        /// <returns>true if OK otherwise false</returns>
        public bool CreateExelReport(C1.C1Excel.XLSheet excelSheet)
        {
            string tmpValue = string.Empty;

            // The header.
            C1.C1Excel.XLCellRange cellRange = new C1.C1Excel.XLCellRange(excelSheet, TesterForm.ExcelRowIndex, TesterForm.ExcelRowIndex, 0, 5);
            excelSheet.MergedCells.Add(cellRange);
            C1.C1Excel.XLCell cell = excelSheet[TesterForm.ExcelRowIndex, 0];
            cell.Value = GetText(HKeyexportReportTitle);
            cell.Style = TesterForm.StyleReportTitle;
            TesterForm.ExcelRowIndex++;

            // The DateTime.
            cell = excelSheet[TesterForm.ExcelRowIndex, 0];
            cell.Value = GetText(HKeylblDateTime); ;
            cell.Style = TesterForm.StyleLabelRight;
            cell = excelSheet[TesterForm.ExcelRowIndex, 1];
            // CalibrationStartDate must have a value before the report is made. Nullable.Value
            // throws InvalidOperationException otherwise.
            cell.Value = TransmitterTests.CalibrationStartDate.Value;
            cell.Style = TesterForm.StyleDateTime;
            TesterForm.ExcelRowIndex++;

            // Laboratory
            cell = excelSheet[TesterForm.ExcelRowIndex, 0];
            cell.Value =  GetText(HKeylblLaboratory); ;
            cell.Style = TesterForm.StyleLabelRight;
            cell = excelSheet[TesterForm.ExcelRowIndex, 1];
            cell.Value = TransmitterTests.Laboratory;
            TesterForm.ExcelRowIndex++;

            // Technician name
            cell = excelSheet[TesterForm.ExcelRowIndex, 0];
            cell.Value = GetText(HKeylblCalibrators); ;
            cell.Style = TesterForm.StyleLabelRight;
            cell = excelSheet[TesterForm.ExcelRowIndex, 1];
            cell.Value = TransmitterTests.Calibrators;
            TesterForm.ExcelRowIndex++;

            // Simulator serial number
            cell = excelSheet[TesterForm.ExcelRowIndex, 0];
            cell.Value = GetText(HKeylblSimSerialNumber); ;
            cell.Style = TesterForm.StyleLabelRight;
            cell = excelSheet[TesterForm.ExcelRowIndex, 1];
            cell.Value = TransmitterTests.SimSerialNumber.BaseValue;
            TesterForm.ExcelRowIndex++;

            // Transmitter serial number
            cell = excelSheet[TesterForm.ExcelRowIndex, 0];
            cell.Value = GetText(HKeylblTxmSerialNumber); ;
            cell.Style = TesterForm.StyleLabelRight;
            cell = excelSheet[TesterForm.ExcelRowIndex, 1];
            cell.Value = TransmitterTests.TxmSerialNumber.BaseValue;
            return true;
        }

        #endregion IWSD9TransmitterTest-Members

        #region events

        /// <summary>
        /// Occurs when the test is finished.
        /// </summary>
        public event OnTestFinishedEventHandler OnTestFinished;

        /// <summary>
        /// Occurs when the test is aborted by the user.
        /// </summary>
        public event OnTestAbortedEventHandler OnTestAborted;

        /// <summary>
        /// Occurs when the test aborted by an communication.
        /// </summary>
        public event OnTestComErrorEventHandler OnTestComError;

        /// <summary>
        /// Let the test controller finished
        /// </summary>
        public void DoNotCallThis()
        {
            // Raises each subscribed event once, in the order com error, aborted, finished.
            if (OnTestComError != null) OnTestComError(this, new WSD9TransmitterTestEventArgs(this));
            if (OnTestAborted != null) OnTestAborted(this, new WSD9TransmitterTestEventArgs(this));
            if (OnTestFinished != null) OnTestFinished(this, new WSD9TransmitterTestEventArgs(this));
        }

        #endregion events
        #region user controlls events

        /// <summary>
        /// Displays the FolderBrowse dialog
        /// </summary>
        /// <returns>True if a folder was selected, ohterwhise false.</returns>
        private bool ShowFolderBrowser()
        {
            bool retValue = false;

            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.ShowNewFolderButton = true;
            dlg.Description = GetText(HKeyfolderBrowserDescription);
            // The dialog opens at the current report folder. Only OK changes the setting and the
            // path box.
            dlg.SelectedPath = TransmitterTests.Settings.AppFolderTxmTester;
            DialogResult result = dlg.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                TransmitterTests.Settings.AppFolderTxmTester = dlg.SelectedPath;
                txtTestReportPath.Text = TransmitterTests.Settings.AppFolderTxmTester;
                retValue = true;
            }
            return retValue;
        }

        /// <summary>
        /// Shows the gereate form to create a new serial number
        /// </summary>
        /// <returns>true if OK otherwise false</returns>
        private bool GenerateNewTxmSerialNumber()
        {
            bool retValue = false;
            // The serial number project is loaded from the configuration folder. It is saved only
            // when the generated number was accepted and written to the transmitter.
            SNGProject sng = new SNGProject(SNGGlobal.GetFileName(TransmitterTests.Settings.AppFolderConfiguration));
            SNGGeneratorForm dlg = new SNGGeneratorForm(TransmitterTests.Settings, TransmitterTests.Localizer, sng, txtCalibrators.Text.Trim(), txtLaboratory.Text.Trim());
            DialogResult result = dlg.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                SNGSerialNumber newSN = dlg.NewSerialNumber;
                if (newSN != null)
                {
                    txtTxmSerialNumber.Text = newSN.Value;
                    if (ManageTxmSerialNumberChange() == true)
                        retValue = sng.Save();
                    // Location and person from the generated number overwrite the text boxes after
                    // the serial number has been handled.
                    if (newSN.Location != null)
                        txtLaboratory.Text = newSN.Location.Value;
                    if (newSN.Person != null)
                        txtCalibrators.Text = newSN.Person.Value;
                }
            }
            dlg.Close();
            return retValue;
        }

        #endregion user controlls events

        #region events

        /// <summary>
        /// Occurs when the simulator connect button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butConnectSimulator_Click(object sender, EventArgs e)
        {
            if (FormLoading == true) return;

            Connect(TransmitterTests.Simulator, imgSimulatorState,  butConnectSimulator);
        }
        /// <summary>
        /// Occurs when the simulator selection or selection is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbSimulators_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (FormLoading == true) return;
        }
        /// <summary>
        /// Occurs when the connect button of the transmitter is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butConnectTxmUnderTest_Click(object sender, EventArgs e)
        {
            if (FormLoading == true) return;

            Connect(TransmitterTests.Transmitter, imgTxmUnderTestState,   butConnectTxmUnderTest);
        }
        /// <summary>
        /// Occurs the transmitter selection is changed.
        /// </summary>
        /// <param name="sender">cmbTxmUnderTest.SelectedIndexChanged()</param>
        /// <param name="e"></param>
        private void cmbTxmUnderTest_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (FormLoading == true) return;

            if (cmbTxmUnderTest.SelectedItem != null)
            {
                TransmitterTests.Transmitter = cmbTxmUnderTest.SelectedItem as IWSD9Transmitter;
                Connect(TransmitterTests.Transmitter, imgTxmUnderTestState,  butConnectTxmUnderTest);
            }
        }
        /// <summary>
        /// Occurs the calibrators textbox has changed or the focus is cancelled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtTCalibrators_Validating(object sender, CancelEventArgs e)
        {
            // The trimmed text is stored even when it is empty, before validation. Cancel then
            // keeps the focus in the box while it is empty.
            TransmitterTests.Calibrators = txtCalibrators.Text.Trim();
            Properties.Settings.Default.WSD9TransmitterTestsCalibrators = TransmitterTests.Calibrators;
            ValidateTextbox(txtCalibrators, HKeyerrCalibratorsRequired, e);
            CanWeContinue();
        }
        /// <summary>
        /// Occurs the calibrators textbox has changed or the focus is lost.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCalibrators_Validated(object sender, EventArgs e)
        {
            // Repeats the store after focus has left. A null CancelEventArgs means nothing can be
            // cancelled here.
            TransmitterTests.Calibrators = txtCalibrators.Text.Trim();
            Properties.Settings.Default.WSD9TransmitterTestsCalibrators = TransmitterTests.Calibrators;
            ValidateTextbox(txtCalibrators, HKeyerrCalibratorsRequired, null);
            CanWeContinue();
        }
        /// <summary>
        /// Occurs the laboratory textbox has changed or the focus is cancelled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtLaboratory_Validating(object sender, CancelEventArgs e)
        {
            TransmitterTests.Laboratory = txtLaboratory.Text.Trim();
            Properties.Settings.Default.WSD9TransmitterTestsLaboratory = TransmitterTests.Laboratory;
            ValidateTextbox(txtLaboratory, HKeyerrLaboratoryRequired, e);
            CanWeContinue();
        }
        /// <summary>
        /// Occurs the laboratory textbox has changed or the focus is lost.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtLaboratory_Validated(object sender, EventArgs e)
        {
            TransmitterTests.Laboratory = txtLaboratory.Text.Trim();
            Properties.Settings.Default.WSD9TransmitterTestsLaboratory = TransmitterTests.Laboratory;
            ValidateTextbox(txtLaboratory, HKeyerrLaboratoryRequired, null);
            CanWeContinue();
        }
        /// <summary>
        /// Occurs when the transmitter serial number textbox has been changed and the focus is lost
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtTxmSerialNumber_Validated(object sender, EventArgs e)
        {
            ManageTxmSerialNumberChange();
        }

        private void txtTxmSerialNumber_Validating(object sender, CancelEventArgs e)
        {
            ManageTxmSerialNumberChange(e);
        }
        /// <summary>
        /// Occurs when the type combo changes its index
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbTxmType_ChangeCommitted(object sender, EventArgs e)
        {
            if (FormLoading == true) return;

            // Only indexes 0 and 1 are taken. -1, meaning no selection, is ignored.
            if ((cmbTxmType.SelectedIndex >= 0) && (cmbTxmType.SelectedIndex < 2))
            {
                // restrict exception
                if (((int)TransmitterTests.TestedTransmitterType) != cmbTxmType.SelectedIndex)
                {
                    TransmitterTests.TestedTransmitterType = (TestedTxmTypeEnum)cmbTxmType.SelectedIndex;
                    Changed = true;

                    // Get the RTD2 Test instance whitch directly changes the RCT_RTD2_TEST_MODE command.
                    IWSD9TransmitterTest cntr = TransmitterTests.GetTest(typeof(WSD9TestRtdSetup));
                    if (cntr != null)
                    {
                        ((WSD9TestRtdSetup)cntr).ControlRtd2Test();
                    }
                }
            }
        }
        /// <summary>
        /// Occurs when the EthernetCard checkbox is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkEthernetCard_CheckedChanged(object sender, EventArgs e)
        {
            if (FormLoading == true) return;

            TransmitterTests.EthernetCard = chkEthernetCard.Checked;

            Changed = true;
        }

        #endregion events

        #region properties

        /// <summary>
        /// Gets or sets a value which is true when anything changed.
        /// </summary>
        public bool Changed { get; set; }
        /// <summary>
        /// Gets or sets the type of the test which belongs to this instance.
        /// </summary>
        public TestTypeEnum TestType { get; set; }
        /// <summary>
        /// Gets or sets the name of the test.
        /// </summary>
        public string TestName { get; set; }
        /// <summary>
        /// Gets or sets the display name of the test.
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// Gets or sets the tool tip of the test.
        /// </summary>
        public string TestToolTip { get; set; }
        /// <summary>
        /// Gets or sets the tree image index of the test.
        /// </summary>
        public int TestImageIndex { get; set; }
        /// <summary>
        /// Gets or sets the instance of the TestForm which manages the test.
        /// </summary>
        public WSD9FormTxmTester TesterForm { get; set; }
        /// <summary>
        /// Gets the transmitter tests containig the current test data.
        /// </summary>
        public WSD9TransmitterTests TransmitterTests { get { if (TesterForm != null) return TesterForm.TransmitterTests; else return null; } }
        /// <summary>
        /// Gets or sets the state of the test.
        /// </summary>
        public TestStateEnum TestState { get; set; }
        /// <summary>
        /// Gets or sets the qualification for this test.
        /// </summary>
        [Browsable(false)]
        public TestQualifyingEnum Qualification { get; set; }
        /// <summary>
        /// Tells the XmlWrite method, that any constants would changed.
        /// </summary>
        public bool TxmConstantsChanged { get; set; }
        /// <summary>
        /// True while code fills the controls. Event handlers check it and then do nothing.
        /// </summary>
        public bool FormLoading { get; set; }
        /// <summary>
        /// Gets or sets the comports used for the control test
        /// </summary>
        public WSD9ComPorts CommPorts { get; set; }
        /// <summary>
        /// Enables or disables comports scanning
        /// </summary>
        public bool AutoConnecting { get; set; }
        /// <summary>
        /// Gets or sets a value indicating when a prematurely aborting is requested
        /// </summary>
        public bool AbortAutoConnecting { get; set; }
        /// <summary>
        /// Error object holding an exception if an error has occured on last operation
        /// </summary>
        public Exception Error { get; set; }
        /// <summary>
        /// Indicates that the actual TxmSerialNumber is restored
        /// </summary>
        public bool TxmSerialRestored { get; set; }
        /// <summary>
        /// Gets or sets the reference of the transmitter password level item
        /// </summary>
        public WSD9Item TxmPasswordLevel { get; set; }
        /// <summary>
        /// Gets or sets the reference of the transmitter user level item
        /// </summary>
        public WSD9Item TxmPasswordUser { get; set; }
        /// <summary>
        /// Gets or sets the reference of the transmitter software version  item
        /// </summary>
        public WSD9Item TxmSWVersion { get; set; }
        /// <summary>
        /// Gets or sets the reference of the simulator password level item
        /// </summary>
        public WSD9Item SimPasswordLevel { get; set; }
        /// <summary>
        /// Gets or sets the reference of the simulator user level item
        /// </summary>
        public WSD9Item SimPasswordUser { get; set; }
        /// <summary>
        /// Gets or sets the reference of the simulator software version  item
        /// </summary>
        public WSD9Item SimSWVersion { get; set; }

        #endregion properties

        private void butModifySimPw_Click(object sender, EventArgs e)
        {
            // The write's completion handler runs CheckPasswords, which reads both levels again
            // and refreshes the icons and buttons.
            SimPasswordUser.BaseValue = WSD9Utility.lsCInt(txtSimPassword.Text.Trim());
            TransmitterTests.Simulator.WriteTxm(SimPasswordUser, onWriteSimPasswordUserComplete);
        }
        private void butModifyTxmPw_Click(object sender, EventArgs e)
        {
            TxmPasswordUser.BaseValue = WSD9Utility.lsCInt(txtTxmPassword.Text.Trim());
            TransmitterTests.Transmitter.WriteTxm(TxmPasswordUser, onWriteTxmPasswordUserComplete);
        }
        private void txtTxmPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // Key value 13 is Enter. It acts like the Modify button.
            if (e.KeyValue == 13) butModifyTxmPw_Click(this, new EventArgs());
        }
        private void txtSimPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == 13) butModifySimPw_Click(this, new EventArgs());
        }
        private void butTestReportPath_Click(object sender, EventArgs e)
        {
            ShowFolderBrowser();
        }
        private void butGenerateSerialNumber_Click(object sender, EventArgs e)
        {
            GenerateNewTxmSerialNumber();
        }

        #region event handlers for asynchronous communications

        private void onSimSerialNumbeComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            ShowItemValue(e, txtSimSerialNumber);
        }
        private void onTxmSerialNumbeComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (ShowItemValue(e, txtTxmSerialNumber) == true)
            {
                if (TransmitterTests.CalibrationStartDate.HasValue == true)
                {
                    // The file name is rebuilt from the start date and the serial number only when
                    // a start date is known. The form title is then refreshed to match.
                    TransmitterTests.FullFileName = TransmitterTests.CreateNewFileName(
                        TransmitterTests.CalibrationStartDate.Value, TransmitterTests.TxmSerialNumber.BaseValue.ToString());
                    txtFileName.Text = TransmitterTests.FileName;
                    TesterForm.GetFormTitle();
                }
            }
        }
        private void onWriteTxmSerialComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            ShowItemValue(e, txtTxmSerialNumber);
            if (TransmitterTests.CalibrationStartDate.HasValue == true)
            {
                TransmitterTests.FullFileName = TransmitterTests.CreateNewFileName(
                    TransmitterTests.CalibrationStartDate.Value, TransmitterTests.TxmSerialNumber.BaseValue.ToString());
                txtFileName.Text = TransmitterTests.FileName;
                TesterForm.GetFormTitle();
            }
        }
        private void onReadTxmPasswordLevelComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // A failed read is treated like a level that is not set: the box is cleared, made
            // editable, and the modify button is enabled.
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (WSD9Utility.lsCInt(e.Entry.Item.BaseValue) == 8)
                {
                    // At level 8 the box becomes read-only and its text is kept.
                    txtTxmPassword.ReadOnly = true;

                    imgTxmPwState.Image = Properties.Resources.ok;
                    butModifyTxmPw.Enabled = false;
                    txmDefaultPwWritten = false;
                }
                else
                {
                    txtTxmPassword.Text = string.Empty;
                    txtTxmPassword.ReadOnly = false;

                    imgTxmPwState.Image = Properties.Resources.error;
                    butModifyTxmPw.Enabled = true;

                    // When the transmitter level is not 8, DefaultRCTPassword is written once to the
                    // user password item. The write's completion handler calls CheckPasswords, so
                    // the level is read again afterwards.
                    if (txmDefaultPwWritten == false)
                    {
                        txmDefaultPwWritten = true;
                        TxmPasswordUser.BaseValue = DefaultRCTPassword;
                        TransmitterTests.Transmitter.WriteTxm(TxmPasswordUser, new WSD9AsyncCom.OnCompleteEventHandler(onWriteTxmPasswordUserComplete));
                    }
                    else txmDefaultPwWritten = false;
                }
            }
            else
            {
                txtTxmPassword.Text = string.Empty;
                txtTxmPassword.ReadOnly = false;

                imgTxmPwState.Image = Properties.Resources.error;
                butModifyTxmPw.Enabled = true;
            }
            // The simulator level is read after the transmitter level has finished, whatever the
            // result. That keeps the reads one after another, and CanWeContinue runs at the end of
            // the chain when both levels are fresh.
            SimPasswordLevel.Dirty = true;
            TransmitterTests.Simulator.ReadTxm(SimPasswordLevel, new WSD9AsyncCom.OnCompleteEventHandler(onReadSimPasswordLevelComplete));            
        }
        private void onReadSimPasswordLevelComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            int localStr = WSD9Utility.lsCInt(e.Entry.Item.BaseValue);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (WSD9Utility.lsCInt(e.Entry.Item.BaseValue)  == 8)
                {
                    txtSimPassword.ReadOnly = true;

                    imgSimPwState.Image = Properties.Resources.ok;
                    butModifySimPw.Enabled = false;
                }
                else
                {
                    txtSimPassword.Text = string.Empty;
                    txtSimPassword.ReadOnly = false;

                    imgSimPwState.Image = Properties.Resources.error;
                    butModifySimPw.Enabled = true;
                }
            }
            else
            {
                txtSimPassword.Text = string.Empty;
                txtSimPassword.ReadOnly = false;

                imgSimPwState.Image = Properties.Resources.error;
                butModifySimPw.Enabled = true;
            }
            CanWeContinue();
        }
        private void onWriteSimPasswordUserComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            CheckPasswords();
        }
        private void onWriteTxmPasswordUserComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            CheckPasswords();
        }
        private void onReadTxmSWVersionComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                SimSWVersion.Dirty = true;
                // The simulator version is read only after the transmitter read succeeded. On
                // failure the simulator icon is not refreshed here.
                TransmitterTests.Simulator.ReadTxm(SimSWVersion, new WSD9AsyncCom.OnCompleteEventHandler(onReadSimWVersionComplete));
            }
            // The icon follows the Connected state of the transmitter named in the event, not the
            // one selected in the combo.
            UpdateConnectedStatus(e.Entry.Transmitter, imgTxmUnderTestState, butConnectTxmUnderTest);        
        }
        private void onReadSimWVersionComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            UpdateConnectedStatus(e.Entry.Transmitter, imgSimulatorState, butConnectSimulator);
        }

        #endregion



        #region Chk Start Screen and Timeout properties change

        private void inbDialogTimeout_ValueChanged(object sender, EventArgs e)
        {
            if (TransmitterTests.Settings.TxmTesterDialogTimeout != (int)inbDialogTimeout.Value)
            {
                TransmitterTests.Settings.TxmTesterDialogTimeout = (int)inbDialogTimeout.Value;
                // do not set Dirty to TransmitterTests. Registry needs to be saved manually !!
            }
        }
        private void chkStartScreen_CheckedChanged(object sender, EventArgs e)
        {
            if (TransmitterTests.Settings.TxmTesterStartScreen != chkStartScreen.Checked)
            {
                TransmitterTests.Settings.TxmTesterStartScreen = chkStartScreen.Checked;
                // do not set Dirty to TransmitterTests. Registry needs to be saved manually !!
            }
        }
        #endregion

    }
}
