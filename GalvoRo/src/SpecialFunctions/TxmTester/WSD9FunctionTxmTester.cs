/*
 * Adds a transmitter-tester entry to a host ribbon and opens the tester window when its button is
 * clicked. Initialize stores the transmitter, ribbon tab and settings, then adds a ribbon group
 * with one button whose text and tooltip come from the localizer. A click builds a tester form and
 * a start form that share one WSD9TransmitterTests object. Depending on
 * Settings.TxmTesterStartScreen, the user then picks a task on the start form, or the most recent
 * document or a new test is opened directly. Only one tester window exists at a time: it is kept
 * in TesterForm until it closes, and further clicks just activate it. Localizer must be set before
 * Initialize, because the group and button texts are read from it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1Ribbon;
using C1.Win.C1FlexGrid;
using C1.Win.C1Command;
using TelsaVan;
using SolsaVio;

namespace GalvoRo.SpecialFunctions.TxmTester
{
    public class WSD9FunctionTxmTester : IWSD9Function
    {
        #region Private Fields

        private TelsaVan.WSD9Utility.ShowModeEnum mShoMode = TelsaVan.WSD9Utility.ShowModeEnum.ChildForm;
        private string mDisplayName = "Transmitter Tester";
        private string mGroupName = String.Empty;
        private string mLocalization = String.Empty;
        private DateTime mVersionDate = DateTime.Now;
        private string mVersion = "V1.0.0.0";
        private WSD9Settings mSettings;
        private WSD9Localizer mLocalizer;
        private RibbonTab mHostRibbonTab;
        /// <summary>
        /// Every property setter sets this to true, including Changed's own setter whatever value
        /// it is given, and nothing in this class clears it.
        /// </summary>
        private bool mChanged;
        private int mIndex;
        private IWSD9Transmitter mTransmitter;
        private object[] mParams;
        private Image mSmallImage;
        private Image mLargeImage;
        private bool mIsActive;
        private bool mIsRegistrationProtected;
        /// <summary>
        /// Because this is true, UpdateControls enables the ribbon button only while Settings
        /// reports a password as set.
        /// </summary>
        private bool mIsPWProtected = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Replaces the field-initializer defaults for version date and version with fixed values,
        /// and loads both button images from the embedded resources.
        /// </summary>
        public WSD9FunctionTxmTester()
        {
            mVersionDate = new DateTime(2012, 7, 3, 17, 0, 4);
            mVersion = "9.12.10703.1714";
            mSmallImage = Properties.Resources.txmTesterSmallImage;
            mLargeImage = Properties.Resources.txmTesterLargeImage;
        }

        #endregion


        #region Private Constants

        /// <summary>
        /// Localizer section for application-wide texts, read through GetTextApp.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";


        /// <summary>
        /// Localizer section for message-box texts, read through GetText.
        /// </summary>
        private const string HSecForm = "WSD9TransmitterTests";
        private const string HKeymsgMessageBoxTitle = "msgMessageBoxTitle";
        private const string HKeymsgTxmTestFileNotFound = "msgTxmTestFileNotFound";
        

        /// <summary>
        /// Control name given to the ribbon group that Initialize creates.
        /// </summary>
        private const string HCtrlFuncGroupName = "rgrpTxmTester";
        /// <summary>
        /// Localizer section holding the ribbon group name, button caption and tooltip.
        /// </summary>
        private const string HSecTxmTester = "WSD9FormTxmTester";
        private const string HKeyFormTitle = "formTitle";
        private const string HKeyGroupName = "groupName";
        private const string HKeyFuncButtonName = "funcButtonName";
        private const string HKeyFuncButtonTTip = "funcButtonTTip";
        private const string HKeyerrTestTxmNotInstalled = "errTestTxmNotInstalled";

        #endregion

        #region Properties
        /// <summary>
        /// Non-null while a tester window is open or being set up; the click handler uses it to
        /// keep a single instance.
        /// </summary>
        private WSD9FormTxmTester TesterForm { get; set; }
        private WSD9FormStartTester StartForm { get; set; }
        public RibbonButton FunctionButton { get; set; }

        public WSD9Utility.ShowModeEnum ShowMode
        {
            get { return mShoMode; }
            set { mShoMode = value; mChanged = true; }
        }
        public WSD9Localizer Localizer
        {
            get { return mLocalizer; }
            set { mLocalizer = value; mChanged = true; }
        }
        public WSD9Settings Settings
        {
            get { return mSettings; }
            set { mSettings = value; mChanged = true; }
        }
        public RibbonTab HostRibbonTab
        {
            get { return mHostRibbonTab; }
            set { mHostRibbonTab = value; mChanged = true; }
        }
        public string Localization
        {
            get { return mLocalization; }
            set { mLocalization = value; mChanged = true; }
        }
        public string GroupName
        {
            get { return mGroupName; }
            set { mGroupName = value; mChanged = true; }
        }
        public string DisplayName
        {
            get { return mDisplayName; }
            set { mDisplayName = value; mChanged = true; }
        }
        public string TypeName
        {
            // Taken from the runtime type, so a subclass reports its own name.
            get { return this.GetType().Name; }
        }
        public string TypeNameFull
        {
            get { return this.GetType().FullName; }
        }
        public bool Changed
        {
            get { return mChanged; }
            set { mChanged = true; }
        }
        public int Index
        {
            get { return mIndex; }
            set { mIndex = value; mChanged = true; }
        }
        public IWSD9Transmitter Transmitter
        {
            get { return mTransmitter; }
            set { mTransmitter = value; mChanged = true; }
        }
        public DateTime VersionDate
        {
            get { return mVersionDate; }
        }
        public string Version
        {
            get { return mVersion; }
        }
        public object[] Params
        {
            get { return mParams; }
            set { mParams = value; mChanged = true; }
        }
        public Image SmallImage
        {
            get { return mSmallImage; }
        }
        public Image LargeImage
        {
            get { return mLargeImage; }
        }
        public bool IsActive
        {
            get { return mIsActive; }
        }
        public bool IsPWProtected
        {
            get { return mIsPWProtected; }
        }
        public bool IsRegistrationProtected
        {
            get { return mIsRegistrationProtected; }
        }
        public string Title
        {
            get { return mTitle; }
            set { mTitle = value; mChanged = true; }
        }

        private string mTitle = String.Empty;
        private string mToolTipText = String.Empty;
        private string mDescription = String.Empty;

        public string ToolTipText
        {
            get { return mToolTipText; }
            set { mToolTipText = value; mChanged = true; }
        }
        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; mChanged = true; }
        }



        #endregion

        #region Public Methods

        

        /// <summary>
        /// Returns false and changes nothing if hostRibbonTab or settings is null; transmitter may
        /// be null and is stored as given. Each successful call adds a new group, so two calls add
        /// two groups and two buttons to the tab.
        /// </summary>
        public bool Initialize(IWSD9Transmitter transmitter, RibbonTab hostRibbonTab, WSD9Settings settings)
        {
            bool retval = false;

            if ((hostRibbonTab == null) || (settings == null))
            {
                return retval;
            }

            // Assigning through the properties also sets mChanged.
            Transmitter = transmitter;

            HostRibbonTab = hostRibbonTab;
            Settings = settings;

            // Create function group control ...
            RibbonGroup grpFunctionGroup = null;
            grpFunctionGroup = new RibbonGroup();
            grpFunctionGroup.Name = HCtrlFuncGroupName;
            // Throws if Localizer has not been assigned before Initialize.
            grpFunctionGroup.Text = mLocalizer.GetText(HSecTxmTester, HKeyGroupName);
            mHostRibbonTab.Groups.Add(grpFunctionGroup);


            FunctionButton = new RibbonButton();
            FunctionButton.LargeImage = this.LargeImage;
            FunctionButton.Text = mLocalizer.GetText(HSecTxmTester, HKeyFuncButtonName);
            FunctionButton.ToolTip = mLocalizer.GetText(HSecTxmTester, HKeyFuncButtonTTip);
            FunctionButton.Click += new EventHandler(OnFunctionButtonClick);
            grpFunctionGroup.Items.Add(FunctionButton);

            // Runs after the button exists, so its enabled state matches the current password
            // state from the start.
            UpdateControls();

            retval = true;

            return retval;
        }

        /// <summary>
        /// Does nothing before Initialize, while FunctionButton is still null.
        /// </summary>
        public void UpdateControls()
        {
            if (IsPWProtected && (FunctionButton != null))
            {
                FunctionButton.Enabled = Settings.IsPasswordSet();
            }
        }


        private void OnFunctionButtonClick(object sender, EventArgs e)
        {
            if (TesterForm == null)
            {
                TesterForm = new WSD9FormTxmTester();
                StartForm = new WSD9FormStartTester(Localizer, Settings);
                // One tests object is shared by both forms and uses the start form's grid, so a
                // file chosen on the start form, stored in FullFileName, is the one the tester
                // form later loads.
                WSD9TransmitterTests wtt = new WSD9TransmitterTests(TesterForm, StartForm.Grid, this.Transmitter, Localizer, Settings, String.Empty);
                TesterForm.TransmitterTests = wtt;
                StartForm.TransmitterTests = wtt;

                // Loaded before either branch, because the branch without a start screen reads
                // RecentDocuments[0].
                TesterForm.TransmitterTests.RecentDocuments.Load(Settings.Document);
                bool showMainFrm = false;

                if (Settings.TxmTesterStartScreen)
                {
                    // Any result other than OK leaves showMainFrm false, so TesterForm is reset to
                    // null below and the next click starts over.
                    if (StartForm.ShowDialog() == DialogResult.OK)
                    {
                        switch (StartForm.Task)
                        {
                            case WSD9FormStartTester.TaskEnum.NoTaks:
                                showMainFrm = false;
                                break;
                            case WSD9FormStartTester.TaskEnum.OpenRecentDocument:
                                TesterForm.TransmitterTests.TestMode = TestModeEnum.ViewTest;
                                // If the file cannot be loaded, an error box in localized text is
                                // shown over the tester form, and the tester form itself is not
                                // shown.
                                if (TesterForm.TransmitterTests.Load(StartForm.TransmitterTests.FullFileName) == false)
                                {
                                    // The message box gets its button names from the Application
                                    // section.
                                    HtmlMessageBox hmb = new HtmlMessageBox(this.GetTextApp(HKeybutMsgBoxButtonNames));
                                    string msgCaption = this.GetText(HKeymsgMessageBoxTitle);
                                    hmb.Show(TesterForm, this.GetText(HKeymsgTxmTestFileNotFound), msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                                    showMainFrm = false;
                                }
                                else
                                {
                                    showMainFrm = true;
                                }
                                break;
                            case WSD9FormStartTester.TaskEnum.OpenDocument:
                                TesterForm.TransmitterTests.TestMode = TestModeEnum.ViewTest;
                                TesterForm.OpenProject();
                                showMainFrm = true;
                                break;
                            case WSD9FormStartTester.TaskEnum.CreateNewDocument:
                                TesterForm.TransmitterTests.TestMode = TestModeEnum.NewTest;
                                TesterForm.TransmitterTests.CreateTests();
                                showMainFrm = true;
                                break;
                            case WSD9FormStartTester.TaskEnum.PrintDocument:
                                MessageBox.Show("Print Transmitter Test Report");
                                showMainFrm = false;
                                break;
                            default:
                                showMainFrm = false;
                                break;
                        }
                    }
                    // Runs after the dialog whatever the user chose; the StartForm reference is
                    // kept until the tester form closes.
                    StartForm.Close();
                }
                else
                {
                    // Without a start screen the window is always shown. It views the most recent
                    // document, or falls back to a new test. For example, with zero recent
                    // documents it goes straight to NewTest and CreateTests; with some, it loads
                    // entry 0 and falls back to a new test only if that load returns false.
                    showMainFrm = true;
                    TesterForm.TransmitterTests.TestMode = TestModeEnum.ViewTest;

                    if (TesterForm.TransmitterTests.RecentDocuments.Count == 0)
                    {
                        TesterForm.TransmitterTests.TestMode = TestModeEnum.NewTest;
                        TesterForm.TransmitterTests.CreateTests();
                    }
                    else
                    {
                        // Written through StartForm, but this is the same shared object that
                        // TesterForm.TransmitterTests holds.
                        StartForm.TransmitterTests.FullFileName = TesterForm.TransmitterTests.RecentDocuments[0].FullFilePath;
                        if (TesterForm.TransmitterTests.Load(StartForm.TransmitterTests.FullFileName) == false)
                        {
                            TesterForm.TransmitterTests.TestMode = TestModeEnum.NewTest;
                            TesterForm.TransmitterTests.CreateTests();
                        }
                    }

                }

                if (showMainFrm)
                {
                    // Subscribed only when the form is shown, so closing it clears the references
                    // and the next click rebuilds both forms.
                    TesterForm.FormClosed += new FormClosedEventHandler(TesterForm_FormClosed);
                    TesterForm.Show();
                }
                else
                {
                    // Drops the unused form so that the next click builds a fresh one.
                    TesterForm = null;
                }
            }
            else
            {
                // A tester window is already open: it is brought to the front instead of a second
                // one being created.
                TesterForm.Activate();
            }
        }



        /// <summary>
        /// Clearing both lets the next button click create new forms and a new tests object.
        /// </summary>
        private void TesterForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            TesterForm = null;
            StartForm = null;
        }
        #endregion
        /// <summary>
        /// Reads a key from the WSD9TransmitterTests section.
        /// </summary>
        string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }
        /// <summary>
        /// Reads a key from the Application section.
        /// </summary>
        string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }
    }
}
