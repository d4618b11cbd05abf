/*
 * A plug-in function adds a button to a calibration group on a host ribbon tab and opens a
 * non-modal WSD9FormAutoCalibrator window from it. Localizer must be assigned before Initialize,
 * which reads the group and button texts through it. At most one form exists at a time: a click
 * creates and shows it or activates the open one, and the FormClosed handler clears the reference.
 * Most property setters also raise the Changed flag.
 */
using System.Linq;
using TelsaVan;
using C1.Win.C1Ribbon;
using System.Windows.Forms;
using BrivaNo.Properties;
using System.Drawing;
using System;

namespace BrivaNo
{
    public class WSD9FunctionAutoCalibrator : IWSD9Function
    {
        private IWSD9Transmitter mTransmitter;
        /// <summary>
        /// Initialize assigns several of the flag-setting properties, so this reads true after a
        /// successful Initialize until a caller resets Changed.
        /// </summary>
        private bool mChanged = false;

        private string mDisplayName = "Automatic Meter Calibrator";
        private string mGroupName = string.Empty;
        private int mIndex = 1;
        private DateTime mVersionDate = DateTime.Now;
        private string mVersion = "V1.0.0.0";

        private WSD9Localizer mLocalizer;
        private WSD9Settings mSettings;

        private C1.Win.C1Ribbon.RibbonTab mHostRibbonTab;
        private object[] mParams;

        private Image mSmallImage;
        private Image mLargeImage;

        /// <summary>
        /// These flags have no setters: the function reports itself inactive, password protected
        /// and not registration protected.
        /// </summary>
        private bool mIsActive = false;
        private bool mIsPWProtected = true;
        private bool mIsRegistrationProtected = false;

        private string mTitle = string.Empty;
        private string mToolTipText = string.Empty;
        private string mDescription = string.Empty;

        /// <summary>
        /// If the tab already has a group with this name, the button joins it instead of a second
        /// group being created.
        /// </summary>
        private const string HCtrlFuncGroupName = "rgrpCalibration";
        /// <summary>
        /// Localizer section holding the group, button and tooltip texts.
        /// </summary>
        private const string HSecAutoCalibrator = "WSD9FormAutoCalibrator";
        private const string HKeyFormTitle = "formTitle";
        private const string HKeyGroupName = "groupName";
        private const string HKeyFuncButtonName = "funcButtonName";
        private const string HKeyFuncButtonTTip = "funcButtonTTip";

        /// <summary>
        /// The open form, or null when none is open; the click and FormClosed handlers keep it in
        /// step.
        /// </summary>
        private WSD9FormAutoCalibrator AutoCalibratorForm;

        #region Form Loader

        /// <summary>
        /// Replaces the field defaults for version date, version string and both images with fixed
        /// values.
        /// </summary>
        public WSD9FunctionAutoCalibrator()
        {
            this.mVersionDate   = new DateTime(1017, 6, 16, 10, 45, 00);
            this.mVersion       = "9.17.10616.1045";
            this.mSmallImage    = Resources.funcAutoCalibrator16x16;
            this.mLargeImage    = Resources.funcAutoCalibrator32x32;
        }

        /// <summary>
        /// Returns false without changing anything when the tab or the settings are null; a null
        /// transmitter is accepted. Each call adds another button, so calling it twice puts two
        /// buttons in the group.
        /// </summary>
        public bool Initialize(IWSD9Transmitter transmitter, RibbonTab hostRibbonTab, WSD9Settings settings)
        {
            bool result = false;
            if (hostRibbonTab == null || settings == null) return result;

            this.Transmitter = transmitter;
            this.HostRibbonTab = hostRibbonTab;
            this.Settings = settings;

            RibbonGroup ribbonGroup = null;

            if (!mHostRibbonTab.Groups.Contains(HCtrlFuncGroupName))
            {
                ribbonGroup = new RibbonGroup();
                ribbonGroup.Name = HCtrlFuncGroupName;
                ribbonGroup.Text = mLocalizer.GetText(HSecAutoCalibrator, HKeyGroupName);
                mHostRibbonTab.Groups.Add(ribbonGroup);
            }
            else
            {
                ribbonGroup = mHostRibbonTab.Groups[HCtrlFuncGroupName];
            }

            this.FunctionButton = new RibbonButton();
            this.FunctionButton.LargeImage = this.LargeImage;
            this.FunctionButton.Text = mLocalizer.GetText(HSecAutoCalibrator, HKeyFuncButtonName);
            this.FunctionButton.ToolTip = mLocalizer.GetText(HSecAutoCalibrator, HKeyFuncButtonTTip);
            this.FunctionButton.Click += OnFunctionButtonClick;
            ribbonGroup.Items.Add(this.FunctionButton);

            // Applies the password rule at once, so the button starts in the right enabled state.
            this.UpdateControls();
        
            result = true;
            return result;
        }

        /// <summary>
        /// IsPWProtected is fixed to true here, so the button is enabled only while Settings
        /// reports a password is set; before Initialize, FunctionButton is null and nothing
        /// changes.
        /// </summary>
        public void UpdateControls()
        {
            if (this.IsPWProtected)
            {
                if (this.FunctionButton != null) this.FunctionButton.Enabled = this.Settings.IsPasswordSet();
            }
        }
        
        #endregion

        private void OnFunctionButtonClick(object sender, EventArgs e)
        {
            // The form is created on the first click; later clicks bring the existing window
            // forward instead of opening another.
            if (AutoCalibratorForm == null)
            {
                AutoCalibratorForm = new WSD9FormAutoCalibrator(this.Transmitter, this.Localizer, this.Settings, string.Empty);
                AutoCalibratorForm.FormClosed += AutoCalibratorForm_FormClosed;
                AutoCalibratorForm.Show();
            }
            else
            {
                AutoCalibratorForm.Activate();
            }
        }

        private void AutoCalibratorForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Detaching the handler and dropping the reference lets the closed form be released
            // and makes the next click build a new one.
            AutoCalibratorForm.FormClosed -= AutoCalibratorForm_FormClosed;
            AutoCalibratorForm = null;
        }

        #region Interface IWSD9Function

        public RibbonTab HostRibbonTab
        {
            get
            {
                return this.mHostRibbonTab;
            }
            set
            {
                this.mHostRibbonTab = value;
                this.mChanged = true;
            }
        }

        public string DisplayName
        {
            get
            {
                return this.mDisplayName;
            }
            set
            {
                this.mDisplayName = value;
                this.mChanged = true;
            }
        }

        /// <summary>
        /// Uses the runtime type, so a subclass reports its own name.
        /// </summary>
        public string TypeName
        {
            get { return GetType().Name; }
        }

        public string TypeNameFull
        {
            get { return GetType().FullName; }
        }

        public string GroupName
        {
            get
            {
                return this.mGroupName;
            }
            set
            {
                this.mGroupName = value;
                this.mChanged = true;
            }
        }

        public WSD9Localizer Localizer
        {
            get { return this.mLocalizer; }
            set
            {
                this.mLocalizer = value;
                this.mChanged = true;
            }
        }

        public WSD9Settings Settings
        {
            get { return this.mSettings; }
            set
            {
                this.mSettings = value;
                this.mChanged = true;
            }
        }

        /// <summary>
        /// Unlike the other setters, this one assigns the flag directly, which lets a caller clear
        /// it.
        /// </summary>
        public bool Changed
        {
            get { return this.mChanged; }
            set { this.mChanged = value; }
        }

        public int Index
        {
            get { return this.mIndex; }
            set
            {
                this.mIndex = value;
                this.mChanged = true;
            }
        }

        public DateTime VersionDate
        {
            get { return this.mVersionDate; }
        }

        public string Version
        {
            get { return this.mVersion; }
        }

        public object[] Params
        {
            get { return mParams; }
            set
            {
                mParams = value;
                this.mChanged = true;
            }
        }

        public Image SmallImage
        {
            get { return this.mSmallImage; }
        }

        public Image LargeImage
        {
            get { return this.mLargeImage; }
        }

        public bool IsActive
        {
            get { return this.mIsActive; }
        }

        public bool IsPWProtected
        {
            get { return this.mIsPWProtected; }
        }

        public bool IsRegistrationProtected
        {
            get { return this.mIsRegistrationProtected; }
        }

        public string Title
        {
            get
            {
                return this.mTitle;
            }
            set
            {
                this.mTitle = value;
                this.mChanged = true;
            }
        }

        public string ToolTipText
        {
            get
            {
                return this.mToolTipText;
            }
            set
            {
                this.mToolTipText = value;
                this.mChanged = true;
            }
        }

        public string Description
        {
            get
            {
                return this.mDescription;
            }
            set
            {
                this.mDescription = value;
                this.mChanged = true;
            }
        }

        public IWSD9Transmitter Transmitter
        {
            get { return mTransmitter; }
            set
            {
                mTransmitter = value;
                this.mChanged = true;
            }
        }

        /// <summary>
        /// Created by Initialize and null until then, which UpdateControls checks for.
        /// </summary>
        public RibbonButton FunctionButton { get; set; }

        #endregion

    }
}
