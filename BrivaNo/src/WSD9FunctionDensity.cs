/*
 * Adds a density calibration button to a host ribbon tab and opens the calibration window when the
 * button is pressed. Initialize takes the transmitter, ribbon tab and settings, then finds or
 * creates the shared calibration group. It builds the button with localized text, sets its enabled
 * state and adds it to that group. A click keeps one calibration form open: it creates and shows
 * the form if none is open, and otherwise brings the open one forward. The form's close event
 * clears the reference, and the property setters record edits by raising the Changed flag.
 */
using System;
using System.ComponentModel;
using C1.Win.C1Ribbon;
using TelsaVan;
using BrivaNo.Properties;

namespace BrivaNo
{
    // ---WSD9FunctionDensity ---------------------------------------------------
    // Density Calibrator ribbon function
    // -------------------------------------------------------------------------
    public class WSD9FunctionDensity : IWSD9Function
    {
        //------------------------------------------------------------------------
        // Private Definitions
        //------------------------------------------------------------------------

        // Main Form context
        private WSD9Utility.ShowModeEnum mShoMode = WSD9Utility.ShowModeEnum.Modeless;
        /// <summary>
        /// Display name reported through DisplayName; Initialize does not use it for the button
        /// text, which comes from the localizer instead.
        /// </summary>
        private string mDisplayName = "Density Calibrator";
        private WSD9Settings mSettings = null;
        private WSD9Localizer mLocalizer = null;
        private RibbonTab mHostRibbonTab = null;
        private string mGroupName = String.Empty;
        private string mLocalization = String.Empty;
        private bool mChanged = false;
        private int mIndex = 0;
        private IWSD9Transmitter mTransmitter = null;
        private DateTime mVersionDate = DateTime.Now;
        private string mVersion = "V1.0.0.0";
        private object[] mParams = null;
        private System.Drawing.Image mSmallImage = null;
        private System.Drawing.Image mLargeImage = null;
        private bool mIsActive = false;
        /// <summary>
        /// No setter assigns this field, so it stays true and UpdateControls always ties the
        /// button's enabled state to the password setting.
        /// </summary>
        private bool mIsPWProtected = true;
        private bool mIsRegistrationProtected = false;
        private string mTitle = String.Empty;
        private string mToolTipText = String.Empty;
        private string mDescription = String.Empty;

        // Density Calibrator button
        private const string HCtrlFuncGroupName = "rgrpCalibration";
        /// <summary>
        /// Section and key names passed to the localizer to look up the group caption, the button
        /// text and the tooltip.
        /// </summary>
        private const string HSecDensityCalibrator = "DensityCalibrator";
        private const string HKeyFormTitle = "formTitle";
        private const string HKeyGroupName = "groupName";
        private const string HKeyFuncButtonName = "funcButtonName";
        private const string HKeyFuncButtonTTip = "funcButtonTTip";


        //-------------------------------------------------------------------------
        // Public Constructors
        //------------------------------------------------------------------------

        public WSD9FunctionDensity()
        {
            // IWSD9Function specific Parameters
            mVersionDate = new DateTime(2012, 4, 11, 18, 00, 00);
            // The version string and image resources are fixed here, and the matching properties
            // only expose getters, so they cannot change after construction.
            mVersion = "V9.12.10411.1803";
            mSmallImage = Resources.DensitySmall;
            mLargeImage = Resources.DensityLarge;
        }
        //-------------------------------------------------------------------------
        // Public Methods
        //-------------------------------------------------------------------------

        public bool Initialize(IWSD9Transmitter transmitter, RibbonTab hostRibbonTab, WSD9Settings settings)
        {
            // Stays false when the host tab or settings are missing; in that case nothing is
            // assigned or added to the ribbon.
            bool rval = false;

            // The transmitter may be null here; only the tab and settings are required.
            if (hostRibbonTab == null || settings == null) return rval;

            // Initialize
            this.Transmitter = transmitter;
            // Assigning through the properties also sets Changed to true, so a successful
            // Initialize always leaves the function marked as changed.
            this.HostRibbonTab = hostRibbonTab;
            this.Settings = settings;

            RibbonGroup group = null;

            // Create "Calibration" Group
            if (!mHostRibbonTab.Groups.Contains(HCtrlFuncGroupName))
            {
                // The group is named with the shared calibration group name, so a later function
                // that looks up the same name finds and reuses it instead of creating a second
                // group.
                group = new RibbonGroup();
                group.Name = HCtrlFuncGroupName;
                // mLocalizer is not set by Initialize, so Localizer must be assigned before this
                // call; the group caption, button text and tooltip are all read through it.
                group.Text = mLocalizer.GetText(HSecDensityCalibrator, HKeyGroupName);
                mHostRibbonTab.Groups.Add(group);
            }
            else
            {
                // Another function created the group earlier, so this button is appended to that
                // existing group.
                group = mHostRibbonTab.Groups[HCtrlFuncGroupName];
            }

            // Only the large image is given to the button; SmallImage is exposed through its
            // property but not used here.
            FunctionButton = new RibbonButton();
            FunctionButton.LargeImage = LargeImage;
            FunctionButton.Text = mLocalizer.GetText(HSecDensityCalibrator, HKeyFuncButtonName);
            FunctionButton.ToolTip = mLocalizer.GetText(HSecDensityCalibrator, HKeyFuncButtonTTip);
            // The handler is bound before the button reaches the group, so the first click after
            // Initialize already opens the form.
            FunctionButton.Click += OnFunctionButtonClick;

            // Runs before the button is added so it appears in the correct enabled state; it reads
            // Settings, which was assigned above.
            UpdateControls();

            group.Items.Add(FunctionButton);
            rval = true;

            return rval;
        }
        


        //--------------------------------------------------------------------
        // Update Functions
        //--------------------------------------------------------------------

        public void UpdateControls()
        {
            // Lock functioin of Password protected
            if (this.IsPWProtected)
            {
                // The null check lets UpdateControls be called before Initialize has created the
                // button without failing.
                if (FunctionButton != null)
                    FunctionButton.Enabled = Settings.IsPasswordSet();
            }
        }


        //---------------------------------------------------------------------
        // Density Calibrator Operations
        //---------------------------------------------------------------------
        private void OnFunctionButtonClick(object sender, EventArgs e)
        {
            // The form reference doubles as the open/closed state: null means no window exists,
            // and any other value means one is showing.
            if (DensityCalibrationForm == null)
            {
                DensityCalibrationForm = new WSD9FormDensity(Transmitter, Localizer, Settings);
                DensityCalibrationForm.FormClosed += new System.Windows.Forms.FormClosedEventHandler(DensityCalibrationForm_FormClosed);
                // Show opens the window modeless, so the ribbon stays usable while calibrating;
                // the ShowMode value is not consulted here.
                DensityCalibrationForm.Show();
            }
            else
                DensityCalibrationForm.Activate();
        }

        void DensityCalibrationForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Clearing the reference lets the next click create a fresh form rather than activate
            // a closed one.
            DensityCalibrationForm = null;
        }

        //------------------------------------------------------------
        // Public Properties
        //------------------------------------------------------------

        public WSD9Utility.ShowModeEnum ShowMode
        {
            get { return mShoMode; }
            // Each setter below follows the same rule: storing a value also sets the Changed flag,
            // even when the new value equals the old one.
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
            // Built from the runtime type, so a subclass reports its own name rather than this
            // class's.
            get { return this.GetType().Name; }
        }

        public string TypeNameFull
        {
            get { return (this.GetType().FullName); }
        }

        public bool Changed
        {
            get { return mChanged; }
            // Unlike the other setters, this one stores the value directly, which lets callers
            // clear the flag after saving.
            set { mChanged = value; }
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

        public System.Drawing.Image SmallImage
        {
            get { return mSmallImage; }
        }

        public System.Drawing.Image LargeImage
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
        
        // Density Calibrator Form
        WSD9FormDensity DensityCalibrationForm { get; set; }
        
        // Button to start Density Calibration
        public RibbonButton FunctionButton { get; set; }
    }
}
