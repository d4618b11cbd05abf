/*
 * Adds a home-screen button to a host ribbon tab and opens the home-screen form when the connected
 * transmitter supports it. Initialize stores the transmitter, tab and settings, then finds or
 * creates a named ribbon group and adds a button wired to OnFunctionButtonClick. A click reads
 * item 301 from the transmitter asynchronously. The completion callback shows a not-supported
 * message when the value read is zero; otherwise it queues ShowShomeScreen on the ribbon's thread.
 * ShowShomeScreen keeps one form instance, and the form's FormClosed handler clears it so the next
 * show builds a new one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


using TelsaVan;
using SolsaVio;


using C1.Win.C1FlexGrid;
using C1.Win.C1Sizer;
using C1.Win.C1Chart;
using C1.Win.C1Command;
using C1.Win.C1Ribbon;
using C1.Win.C1Input;
using C1.Win.FlexViewer;
using C1.Win.FlexReport;


namespace BrivaNo
{
    /// <summary>
    /// The caller must assign Localizer before Initialize, because Initialize reads ribbon texts
    /// through mLocalizer and does not set it.
    /// </summary>
    public class WSD9FunctionHomeScreen : IWSD9Function
    {
        #region Version

        private const string AssemblyVersion = "9.18.10430.1145";

        #endregion Version

        #region Members

        string mDisplayName = "HomeScreen";
        string mGroupName = string.Empty;
        string mLocalization = string.Empty;
        DateTime mVersionDate = DateTime.Now;
        string mVersion = "V1.0.0.0";
        bool mIsPWProtected = true;

        WSD9Settings mSettings;
        WSD9Localizer mLocalizer;
        RibbonTab mHostRibbonTab;

        /// <summary>
        /// Set to true by every interface property setter except Changed itself. It is cleared only
        /// through the Changed setter.
        /// </summary>
        bool mChanged;
        int mIndex;
        IWSD9Transmitter mTransmitter;
        object[] mParams;

        Image mSmallImage;
        Image mLargeImage;

        string mTitle = string.Empty;
        string mToolTipText = string.Empty;
        string mDescription = string.Empty;

        bool mIsActive;
        bool mIsRegistrationProtected = false;
        #endregion Members

        #region Constructors

        /// <summary>
        /// Overwrites the field initializers for the version date and version, and loads both
        /// button images from the project resources.
        /// </summary>
        public WSD9FunctionHomeScreen()
        {
            //  Date and version
            mVersionDate = new DateTime(2016, 5, 10, 18, 15, 0);
            mVersion = AssemblyVersion;

            //  Images

            mSmallImage = Properties.Resources.HomeSmall;
            mLargeImage = Properties.Resources.HomeLarge;
        }

        #endregion Constructors

        #region HomeScreen

        #region Constants

        #region Localization

        /// <summary>
        /// If the tab already holds a group with this name, Initialize adds its button to that
        /// group instead of creating a second one.
        /// </summary>
        private const string HCtrlFuncGroupName = "rgrpGeneral";
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
        private const string HSecHomeScreen = "WSD9FunctionHomeScreen";
        private const string HKeyFormTitle = "formTitle";
        private const string HKeyGroupName = "groupName"; 
        private const string HKeyFuncButtonName = "funcButtonName";
        private const string HKeyFuncButtonTTip = "funcButtonTTip";
        private const string HKeyErrNotSupportedTxm = "ErrNotSupportedTxm";

        #endregion Localization

        /// <summary>
        /// Id of the transmitter item read on each click; the read callback treats a value of 0 as
        /// not supported.
        /// </summary>
        private const int ItemIdTxmType = 301;

        #endregion Constants

        /// <summary>
        /// Looks up keys in this function's own localization section; GetTextApp uses the shared
        /// application section.
        /// </summary>
        private string GetText(string key) { return Localizer.GetText(HSecHomeScreen, key); }
        private string GetTextApp(string key) { return Localizer.GetText(HSecApplication, key); }

        /// <summary>
        /// Returns false and stores nothing when the tab or settings are null. A null transmitter
        /// is accepted, and clicks then do nothing visible. Each successful call adds one more
        /// button.
        /// </summary>
        public bool Initialize(IWSD9Transmitter transmitter, RibbonTab hostRibbonTab, WSD9Settings settings)
        {
            bool rcCode = false;

            if (hostRibbonTab == null || settings == null)
                return rcCode;

            Transmitter = transmitter;

            HostRibbonTab = hostRibbonTab;

            Settings = settings;



            RibbonGroup group = null;

            // Reuses the existing group when present, so repeated calls or other functions using
            // the same name share one group.
            if (!mHostRibbonTab.Groups.Contains(HCtrlFuncGroupName))
            {
                group = new RibbonGroup();

                group.Name = HCtrlFuncGroupName;

                group.Text = mLocalizer.GetText(HSecHomeScreen, HKeyGroupName);

                mHostRibbonTab.Groups.Add(group);
            }
            else
            {
                group = mHostRibbonTab.Groups[HCtrlFuncGroupName];
            }

            RibbonButton rbFunc = new RibbonButton();

            rbFunc.LargeImage = LargeImage;
            rbFunc.Text = mLocalizer.GetText(HSecHomeScreen, HKeyFuncButtonName);
            rbFunc.ToolTip = mLocalizer.GetText(HSecHomeScreen, HKeyFuncButtonTTip);

            // Nothing here unsubscribes this handler, so the button stays live for as long as the
            // group holds it.
            rbFunc.Click += OnFunctionButtonClick;

            group.Items.Add(rbFunc);
            rbFunc = null;


            rcCode = true;

            return rcCode;
        }

        private void OnFunctionButtonClick(object sender, EventArgs e)
        {
            // Set before the null check, so TransmitterType becomes RCTN even when no transmitter
            // is attached.
            TransmitterType = TransmitterTypes.RCTN; 
            if (mTransmitter == null)
                return;
            // A null result means the transmitter does not expose item 301, and the user is told
            // at once without any read.
            TransmitterTypeItem = mTransmitter.Items.GetItem(ItemIdTxmType);
            if (TransmitterTypeItem == null)
            {
                ShowNotSupported();
                return;
            }
            // The value is reset to 0 and the item is flagged dirty before the read, and the
            // callback takes 0 as not supported.
            TransmitterTypeItem.BaseValue = 0;
            TransmitterTypeItem.Dirty = true;
            // Returns without waiting; onReadTransmitterTypeComplete runs when the read finishes.
            mTransmitter.ReadTxm(TransmitterTypeItem, onReadTransmitterTypeComplete);
        }

        private void onReadTransmitterTypeComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Any result other than Ok ends here silently: no message and no form.
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // For example, a BaseValue of 0 shows the not-supported box, and 5 queues the
                // form.
                if (WSD9Utility.lsCInt(e.Entry.Item.BaseValue) == 0)
                {
                    ShowNotSupported();
                    return;
                }
                // Shown once this read's callback has returned: the form's Shown waits for reads,
                // and the com server does not tick again inside its own callback under Mono.
                mHostRibbonTab.Ribbon.BeginInvoke(new Func<bool>(ShowShomeScreen));
            }
        }

        public void UpdateControls()
        {
        }

        /// <summary>
        /// Returns false without showing anything if the transmitter, localizer or settings are
        /// null. Otherwise it returns true, whether it created the form or only activated it.
        /// </summary>
        public bool ShowShomeScreen()
        {
            bool rcCode = false;

            if (Transmitter == null || Localizer == null || Settings == null )
                return rcCode;

            rcCode = true;

            if (HomeScreenForm == null)
            {
                HomeScreenForm = new WSD9HomeScreenForm(Transmitter, Localizer, Settings);

                //  catch the closing event
                HomeScreenForm.FormClosed += HomeScreenForm_FormClosed;

                // Show is modeless, so control returns to the caller right away while the form
                // stays open.
                HomeScreenForm.Show();
            }
            else
            {
                //  bring to the front
                HomeScreenForm.Activate();
            }

            return rcCode;

        }

        /// <summary>
        /// Unhooking and nulling the reference lets the next ShowShomeScreen call create a fresh
        /// form instead of activating a closed one.
        /// </summary>
        private void HomeScreenForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            HomeScreenForm.FormClosed -= HomeScreenForm_FormClosed;
            HomeScreenForm = null;
        }

        /// <summary>
        /// Reads Transmitter.TitleForList, so it is only called after the transmitter has been
        /// checked for null.
        /// </summary>
        void ShowNotSupported()
        {
            // The button captions come from the application section, and the message and title
            // come from this function's own section.
            HtmlMessageBox MessageBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
            // Fills the transmitter's list title into the localized not-supported template.
            string errorMessage = string.Format(GetText(HKeyErrNotSupportedTxm),
                Transmitter.TitleForList);
            // Close runs after Show returns, once the user has dismissed the box.
            MessageBox.Show(null, errorMessage, GetText(HKeyFormTitle), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            MessageBox.Close();
        }

        #endregion HomeScreen

        #region Properties

        #region Interface Properties

        /// <summary>
        /// All settable interface properties below follow the same pattern: they store the value
        /// and set mChanged.
        /// </summary>
        public WSD9Localizer Localizer
        {
            get
            {
                return mLocalizer;
            }
            set
            {
                mLocalizer = value;
                mChanged = true;
            }
        }
        public WSD9Settings Settings
        {
            get
            {
                return mSettings;
            }
            set
            {
                mSettings = value;
                mChanged = true;
            }
        }
        public RibbonTab HostRibbonTab
        {
            get
            {
                return mHostRibbonTab;
            }
            set
            {
                mHostRibbonTab = value;
                mChanged = true;
            }
        }
        public string Localization
        {
            get
            {
                return mLocalization;
            }
            set
            {
                mLocalization = value;
                mChanged = true;
            }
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
        public string DisplayName
        {
            get
            {
                return mDisplayName;
            }
            set
            {
                mDisplayName = value;
                mChanged = true;
            }
        }
        /// <summary>
        /// Uses the runtime type, so a derived class reports its own name instead of this class's
        /// name.
        /// </summary>
        public string TypeName
        {
            get { return this.GetType().Name; }
        }
        public string TypeNameFull
        {
            get { return this.GetType().FullName; }
        }
        /// <summary>
        /// The setter writes mChanged directly, so it can both set and clear the flag.
        /// </summary>
        public bool Changed
        {
            get
            {
                return mChanged;
            }
            set
            {
                mChanged = value;
            }
        }
        public int Index
        {
            get
            {
                return mIndex;
            }
            set
            {
                mIndex = value;
                mChanged = true;
            }
        }
        public IWSD9Transmitter Transmitter
        {
            get
            {
                return mTransmitter;
            }
            set
            {
                mTransmitter = value;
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
            get
            {
                return mParams;
            }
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
            get
            {
                return mTitle;
            }
            set
            {
                mTitle = value;
                mChanged = true;
            }
        }
        public string ToolTipText
        {
            get
            {
                return mToolTipText;
            }
            set
            {
                mToolTipText = value;
                mChanged = true;
            }
        }
        public string Description
        {
            get
            {
                return mDescription;
            }
            set
            {
                mDescription = value;
                mChanged = true;
            }
        }

        #endregion Interface Properties

        /// <summary>
        /// Holds the item fetched on the last click, or null when the transmitter lacked item 301.
        /// </summary>
        public WSD9Item TransmitterTypeItem { get; private set; }


        /// <summary>
        /// Assigned RCTN at the start of each click.
        /// </summary>
        public TransmitterTypes TransmitterType { get; private set; }

        /// <summary>
        /// The open form, or null before the first show and after each close.
        /// </summary>
        public WSD9HomeScreenForm HomeScreenForm { get; private set; }

        #endregion Properties
    }

}
