/*
 * Adds a meter-calibration function to a host ribbon: Initialize puts a button into a shared
 * ribbon group on the given tab, and clicking that button opens a single calibrator window.
 * Settings, localizer, transmitter and host tab are kept in fields exposed as properties, and
 * their setters mark the object as changed. The localizer must be set before Initialize, because
 * the group and button captions are read from it. UpdateControls enables the button only while
 * Settings reports a password set. The open form is tracked in CalibratorForm and cleared when it
 * closes, so the next click builds a new one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1Command;

using C1.Win.C1Ribbon;
using TelsaVan;

namespace BrivaNo
{
    public class WSD9FunctionCalibrator : IWSD9Function 
    {
        #region data members

        // data members
        private string mDisplayName        = "Meter Calibrator";
        private string mGroupName          = string.Empty;
        /// <summary>
        /// Handed to each new WSD9FormCalibrator on button click; Initialize stores it even when it
        /// is null.
        /// </summary>
        private IWSD9Transmitter mTransmitter;
        private int mIndex                 = 1;
        /// <summary>
        /// These field initializers for version date and version are overwritten in the
        /// constructor.
        /// </summary>
        private DateTime mVersionDate      = DateTime.Now;
        private string mVersion            = "V1.0.0.0";
        private bool mChanged              = false;
        private WSD9Localizer mLocalizer   = null;
        private WSD9Settings mSettings     = null;
        private RibbonTab mHostRibbonTab   = null;
        private object[] mParams           = null;
        private Image mSmallImage          = null;
        private Image mLargeImage          = null;
        /// <summary>
        /// No member assigns this, so IsActive always reports false.
        /// </summary>
        private bool mIsActive             = false;
        /// <summary>
        /// Set to true and never changed, so whenever FunctionButton exists, UpdateControls sets
        /// its Enabled state from Settings.IsPasswordSet().
        /// </summary>
        private bool mIsPWProtected        = true;
        private bool mIsRegistrationProtected = false;
        private string mTitle              = string.Empty;
        private string mToolTipText        = string.Empty;
        private string mDescription        = string.Empty;

        // owned controls
        public RibbonButton FunctionButton { get; set; }
        /// <summary>
        /// Not null only while the form opened from the button is alive; the click and FormClosed
        /// handlers keep that rule.
        /// </summary>
        public WSD9FormCalibrator CalibratorForm { get; private set; }

        /// <summary>
        /// The group is looked up on the host tab by this name, so functions using the same name
        /// share one group.
        /// </summary>
        const string HCtrlFuncGroupName = "rgrpCalibration";

        // localization stuff
        const string HSecCalibrator = "Calibrator";

        const string HKeyFormTitle      = "formTitle";
        const string HKeyGroupName      = "groupName";
        const string HKeyFuncButtonName = "funcButtonName";
        const string HKeyFuncButtonTTip = "funcButtonTTip";

        #endregion

        /// <summary> The Constructor to initializing all members (e.g. version date, version number, icons, size)
        /// </summary>
        public WSD9FunctionCalibrator()
        {
        // Version must corresponding to outer version number in BrivaNo_Setup_Project.
            this.mVersionDate = new DateTime(2010, 11, 3, 12, 0, 0);
            this.mVersion     = "9.10.11103.1200";

        // initialize the icons
            this.mSmallImage  = Properties.Resources.funcCalibrator16x16;
            this.mLargeImage  = Properties.Resources.funcCalibrator32x32;
        }

        /// <summary> Initializing the calibrator object and adding its function button to the host ribbon tab.
        /// </summary>
        /// <param name="transmitter">The transmitter used by the calibrator</param>
        /// <param name="hostRibbonTab">The ribbon tab that receives the calibration group</param>
        /// <param name="settings">The application settings</param>
        /// <returns>true if the function button has been added</returns>
        public bool Initialize(IWSD9Transmitter transmitter, RibbonTab hostRibbonTab, WSD9Settings settings)
        {
            // Returns false without changing any state when the tab or the settings are null;
            // otherwise every step runs and the result is true.
            bool ret = false;

            if (hostRibbonTab == null || settings == null)
            {
                return ret;
            }

            // Assigning through the properties sets Changed to true.
            this.Transmitter   = transmitter;
            this.HostRibbonTab = hostRibbonTab;
            this.Settings      = settings;

            // add user control ribbon group
            RibbonGroup mCtrlFuncGroup = null;
            
            // A group already named rgrpCalibration on the tab is reused; otherwise a new group is
            // created, captioned from the localizer and added.
            if (! this.mHostRibbonTab.Groups.Contains(HCtrlFuncGroupName))
            {
                mCtrlFuncGroup = new RibbonGroup();
                mCtrlFuncGroup.Name = HCtrlFuncGroupName;
                mCtrlFuncGroup.Text = mLocalizer.GetText(HSecCalibrator, HKeyGroupName);
                this.mHostRibbonTab.Groups.Add(mCtrlFuncGroup);
            }
            else
            {
                mCtrlFuncGroup = this.mHostRibbonTab.Groups[HCtrlFuncGroupName];
            }

            // user controls
            // button for function 1
                this.FunctionButton = new RibbonButton();
                // Each call creates a new button, adds it to the group and overwrites
                // FunctionButton, so two calls leave two buttons in the group.
                this.FunctionButton.LargeImage = this.LargeImage;
                this.FunctionButton.Text       = mLocalizer.GetText(HSecCalibrator, HKeyFuncButtonName);
                this.FunctionButton.ToolTip    = mLocalizer.GetText(HSecCalibrator, HKeyFuncButtonTTip);
                this.FunctionButton.Click     += OnFunctionButtonClick;
                mCtrlFuncGroup.Items.Add(this.FunctionButton);

            // UpdateControls relies on FunctionButton and Settings, both of which are assigned
            // above by this point.
            UpdateControls();

            ret = true;
            return ret;
        }
        
        /// <summary> Update control enabled state
        /// </summary>
        public void UpdateControls()
        {
            // all members must be initialized before this can be used
            if (this.IsPWProtected && this.FunctionButton != null)
            {
                // The enabled state changes only when UpdateControls is called; nothing here
                // reacts to later password changes by itself.
                this.FunctionButton.Enabled = Settings.IsPasswordSet();
            }
        }

        /// <summary> The click event for functionButton
        /// </summary>
        private void OnFunctionButtonClick(object sender, EventArgs e)
        {
            // Example: the first click creates the form and shows it modeless; a second click
            // while it is open only activates it; after it closes, the FormClosed handler clears
            // CalibratorForm, so the next click creates a new form.
            if (CalibratorForm == null)
            {
                CalibratorForm = new WSD9FormCalibrator(Transmitter, Localizer, Settings, string.Empty);
                // cross refering
                CalibratorForm.FormClosed += AutoCalibratorForm_FormClosed;
                CalibratorForm.Show();
            }
            else
            {
                CalibratorForm.Activate();
            }
        }

        /// <summary> The FormClosed event
        /// </summary>
        private void AutoCalibratorForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // cross refering
            CalibratorForm.FormClosed -= AutoCalibratorForm_FormClosed;
            // Unsubscribing and clearing the reference lets the next click build a fresh form
            // instead of activating a closed one.
            CalibratorForm = null;
        }

        #region attribute property accessors and mutators

        /// <summary>
        /// Every settable property below sets mChanged to true on any assignment, even one that
        /// keeps the same value; only the Changed setter can clear it.
        /// </summary>
        public RibbonTab HostRibbonTab
        {
            get { return mHostRibbonTab; }
            set 
            { 
                mHostRibbonTab = value; 
                mChanged = true; 
            }
        }

        public string DisplayName
        {
            get { return mDisplayName; }
            set 
            { 
                mDisplayName = value; 
                mChanged = true; 
            }
        }

        public string TypeName
        {
            // GetType returns the runtime type, so a derived class reports its own name.
            get { return GetType().Name; }
        }

        public string TypeNameFull
        {
            get { return GetType().FullName; }
        }

        public string GroupName
        {
            get { return mGroupName; }
            set 
            { 
                mGroupName = value;
                mChanged = true; 
            }
        }

        public WSD9Localizer Localizer
        {
            get { return mLocalizer; }
            set 
            { 
                mLocalizer = value;
                mChanged = true; 
            }
        }

        public WSD9Settings Settings
        {
            get { return mSettings; }
            set 
            { 
                mSettings = value;
                mChanged = true; 
            }
        }

        public bool Changed
        {
            get { return mChanged; }
            set { mChanged = value; }
        }

        public int Index
        {
            get { return mIndex; }
            set 
            {
                mIndex = value; 
                mChanged = true; 
            }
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
            set 
            { 
                mParams = value; 
                mChanged = true; 
            }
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
            set 
            { 
                mTitle = value; 
                mChanged = true; 
            }
        }

        public string ToolTipText
        {
            get { return mToolTipText; }
            set 
            { 
                mToolTipText = value; 
                mChanged = true; 
            }
        }

        public string Description
        {
            get { return mDescription; }
            set 
            { 
                mDescription = value; 
                mChanged = true; 
            }
        }

        public IWSD9Transmitter Transmitter
        {
            get { return mTransmitter; }
            set 
            { 
                mTransmitter = value; 
                mChanged = true; 
            }
        }

        #endregion attribute property accessors and mutators

    } // eof public class WSD9FunctionCalibrator
} // eof namespace BrivaNo
