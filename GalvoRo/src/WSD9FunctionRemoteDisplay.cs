using System;
using System.Drawing;
using System.IO;
using C1.Win.C1Ribbon;
using TelsaVan;

namespace GalvoRo
{
    /// <summary>
    /// Ribbon plug-in that adds a "Remote display" group and button to the simulator's tab; each
    /// click opens a WSD9FormRemoteDisplay for the simulator. Localizer must be set before
    /// Initialize, because the group and button captions are read from it there.
    /// </summary>
    public class WSD9FunctionRemoteDisplay : IWSD9Function
    {
        #region Private Fields

        private string mDisplayName = "Remote Display";
        private string mGroupName = String.Empty;
        private DateTime mVersionDate = DateTime.Now;
        private string mVersion = "V1.0.0.0";
        private WSD9Settings mSettings;
        private WSD9Localizer mLocalizer;
        private RibbonTab mHostRibbonTab;
        private bool mChanged;
        private int mIndex;
        private IWSD9Transmitter mTransmitter;
        private object[] mParams;
        private Image mSmallImage;
        private Image mLargeImage;
        private bool mIsActive;
        private bool mIsPWProtected;
        private bool mIsRegistrationProtected;
        private string mTitle = String.Empty;
        private string mToolTipText = String.Empty;
        private string mDescription = String.Empty;

        #endregion

        #region Private Constants

        private const string WinSD9_CHARSET_FILENAME = "charset.xml";
        private const string HCtrlFuncGroupName = "rgrpRemoteDisplay";
        private const string HSecRemoteDisplay = "RemoteDisplay";
        private const string HKeyGroupName = "groupName";
        private const string HKeyFuncButtonName = "funcButtonName";
        private const string HKeyFuncButtonTTip = "funcButtonTTip";

        #endregion

        #region Constructor

        public WSD9FunctionRemoteDisplay()
        {
            mSmallImage = Properties.Resources.remoteDisplay16x16;
            mLargeImage = Properties.Resources.remoteDisplay32x32;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false and adds nothing when the ribbon tab or settings are missing.
        /// </summary>
        public bool Initialize(IWSD9Transmitter transmitter, RibbonTab hostRibbonTab, WSD9Settings settings)
        {
            if ((hostRibbonTab == null) || (settings == null))
            {
                return false;
            }

            Transmitter = transmitter;
            HostRibbonTab = hostRibbonTab;
            Settings = settings;

            RibbonGroup group = new RibbonGroup();
            group.Name = HCtrlFuncGroupName;
            group.Text = mLocalizer.GetText(HSecRemoteDisplay, HKeyGroupName);
            mHostRibbonTab.Groups.Add(group);

            RibbonButton ctrlButton = new RibbonButton();
            ctrlButton.LargeImage = this.LargeImage;
            ctrlButton.Text = mLocalizer.GetText(HSecRemoteDisplay, HKeyFuncButtonName);
            ctrlButton.ToolTip = mLocalizer.GetText(HSecRemoteDisplay, HKeyFuncButtonTTip);
            ctrlButton.Click += new EventHandler(OnFunctionButtonClick);
            group.Items.Add(ctrlButton);

            return true;
        }

        public void UpdateControls()
        {
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Shown modeless with the character set from the configuration folder, so every click
        /// opens another window and the ribbon stays usable.
        /// </summary>
        private void OnFunctionButtonClick(object sender, EventArgs e)
        {
            string charSetFile = Path.Combine(WSD9Utility.WinSD9_CONFIGDIR, WinSD9_CHARSET_FILENAME);
            WSD9FormRemoteDisplay form = new WSD9FormRemoteDisplay(Transmitter, Localizer, Settings, charSetFile);
            form.Show();
        }

        #endregion

        #region Properties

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
    }
}
