using System;
using System.Drawing;
using C1.Win.C1Ribbon;
using TelsaVan;

namespace BrivaNo 
{
    /// <summary>
    /// Function-Klasse zum Öffnen des Localizer-Fensters
    /// </summary>
    public class WSD9FunctionLocalizer : IWSD9Function 
    {
        #region Constants

        /// <summary>
        /// Name given to the ribbon group this plug-in adds to the host tab.
        /// </summary>
        private const string HCtrlFuncGroupName = "rgrpLocalizer";
        /// <summary>
        /// Section looked up in the translation data for the group and button texts; the keys below
        /// are read from it.
        /// </summary>
        private const string HSecForm           = "WSD9FunctionLocalizer";
        private const string HKeyFormTitle      = "formTitle";
        private const string HKeyGroupName      = "groupName";
        private const string HKeyFuncButtonName = "funcButtonName";
        private const string HKeyFuncButtonTTip = "funcButtonTTip";
        #endregion

        #region Properties (IWSD9Function)

        /// <summary>
        /// Die Einstellungen
        /// </summary>
        public WSD9Settings Settings
        {
            get { return mSettings; }
            set 
            {
                mSettings = value;
                // Every settable property marks the plug-in as changed, even when the new value
                // equals the old one.
                mChanged  = true;
            }
        }
        private WSD9Settings mSettings;

        /// <summary>
        /// Die Übersetzungsdaten
        /// </summary>
        public WSD9Localizer Localizer
        {
            get { return mLocalizer; }
            set 
            {
                mLocalizer = value;
                mChanged   = true;
            }
        }
        private WSD9Localizer mLocalizer;

        /// <summary>
        /// Das RibbonTab- Steuerelement zu diesem Plugin.
        /// </summary>
        public RibbonTab HostRibbonTab
        {
            get { return mHostRibbonTab; }
            set 
            {
                mHostRibbonTab = value;
                mChanged       = true;
            }
        }
        private RibbonTab mHostRibbonTab;

        /// <summary>
        /// Das aktuelle Übersetzungsgebiet dieses Plugins
        /// </summary>
        public string Localization
        {
            get { return mLocalization; }
            set 
            {
                mLocalization   = value;
                mChanged = true;
            }
        }
        private string mLocalization = String.Empty;

        /// <summary>
        /// Der Gruppenname für die Gruppe, in der das Plugin eingebunden ist.
        /// </summary>
        public string GroupName
        {
            get { return mGroupName; }
            set 
            {
                mGroupName = value;
                mChanged  = true;
            }
        }
        private string mGroupName = String.Empty;

        /// <summary>
        /// Anzeigemodus
        /// </summary>
        public WSD9Utility.ShowModeEnum ShowMode
        {
            get { return mShowMode; }
            set 
            {
                mShowMode = value;
                mChanged  = true;
            }
        }
        private WSD9Utility.ShowModeEnum mShowMode = WSD9Utility.ShowModeEnum.Modeless;

        /// <summary>
        /// Anzeigename des Plugins
        /// </summary>
        public string DisplayName
        {
            get { return mDisplayName; }
            set 
            {
                mDisplayName = value;
                mChanged     = true;
            }
        }
        /// <summary>
        /// Default shown until the host assigns a display name.
        /// </summary>
        private string mDisplayName = "Localizer";

        /// <summary>
        /// Typ-Info über diese Klasse
        /// </summary>
        public string TypeName     { get { return GetType().Name; } }
        public string TypeNameFull { get { return GetType().FullName; } }


        /// <summary>
        /// Gibt an, ob das Plugin verändert wurde
        /// </summary>
        public bool Changed
        {
            get { return mChanged; }
            set { mChanged = value; }
        }
        protected bool mChanged;


        /// <summary>
        /// Der Index des Plugins im RibbonTab
        /// </summary>
        public int Index
        {
            get { return mIndex; }
            set 
            {
                mIndex   = value; 
                mChanged = true;
            }
        }
        private int mIndex;


        /// <summary>
        /// Der Transmitter
        /// </summary>
        public IWSD9Transmitter Transmitter
        {
            get { return mTransmitter; }
            set 
            {
                mTransmitter = value;
                mChanged    = true;
            }
        }
        private IWSD9Transmitter mTransmitter;


        /// <summary>
        /// Datum der Version
        /// </summary>
        public DateTime VersionDate { get { return mVersionDate; } }
        private DateTime mVersionDate = DateTime.Now;


        /// <summary>
        /// Die Version
        /// </summary>
        public string Version { get { return mVersion; } }
        private string mVersion = "V1.0.0.0";


        /// <summary>
        /// Die Parameter
        /// </summary>
        public object[] Params
        {
            get { return mParams; }
            set 
            {
                mParams = value;
                mChanged = true;
            }
        }
        private object [] mParams;


        /// <summary>
        /// Das kleine Bild des Buttons
        /// </summary>
        public Image SmallImage { get { return mSmallImage; } }
        private Image mSmallImage;


        /// <summary>
        /// Das große Bild des Buttons
        /// </summary>
        public Image LargeImage { get { return mLargeImage; } }
        private Image mLargeImage;


        /// <summary>
        /// Gibt an, ob die Functionsklasse gerade aktiv ist, also im Ribbon angezeigt wird.
        /// </summary>
        public bool IsActive { get { return mIsActive; } }
        private bool mIsActive = false;


        /// <summary>
        /// Gibt an, ob die Functionsklasse durch Passwort geschützt ist. Read-only
        /// </summary>
        public bool IsPWProtected { get { return mIsPWProtected; } }
        /// <summary>
        /// Always true here, so UpdateControls always ties the button state to the password
        /// setting.
        /// </summary>
        private bool mIsPWProtected = true;

        /// <summary>
        /// Gibt an, ob die Functionsklasse durch Registrierung geschützt ist. Read-only
        /// </summary>
        public bool IsRegistrationProtected { get { return mIsRegistrationProtected; } }
        private bool mIsRegistrationProtected = false;


        /// <summary>
        /// Kann NULL sein
        /// </summary>
        public string Title
        {
            get { return mTitle; }
            set 
            {
                mTitle = value;
                mChanged = true;
            }
        }
        private string mTitle = String.Empty;

        /// <summary>
        /// Kann NULL sein
        /// </summary>
        public string ToolTipText
        {
            get { return mToolTipText; }
            set 
            {
                mToolTipText = value;
                mChanged = true;
            }
        }
        private string mToolTipText = String.Empty;

        /// <summary>
        /// Kann NULL sein
        /// </summary>
        public string Description
        {
            get { return mDescription; }
            set 
            {
                mDescription = value;
                mChanged = true;
            }
        }
        private string mDescription = String.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Das Localizer-Fenster
        /// </summary>
        public WSD9FormLocalizer LocalizerForm { get; private set; }


        /// <summary>
        /// Der Button zum Öffnen des Plugins im Ribbon von WSD9
        /// </summary>
        public RibbonButton FunctionButton { get; set; }
        #endregion


        /// <summary>
        /// Konstruktor
        /// </summary>
        public WSD9FunctionLocalizer()
        {
            // Fixed build stamp; it replaces the DateTime.Now default given in the field
            // initializer.
            mVersionDate  = new DateTime(2016, 5, 10, 18, 15, 00);
            mVersion      = "9.16.10510.1815";
            mSmallImage   = Properties.Resources.LocalizerSmall;
            mLargeImage   = Properties.Resources.LocalizerLarge;
        }


        /// <summary>
        /// Initialisieren
        /// </summary>
        public bool Initialize(IWSD9Transmitter transmitter, RibbonTab hostRibbonTab, WSD9Settings settings)
        {
            bool retValue = false;

            // Without a tab or settings nothing is added and false is returned; a null transmitter
            // is accepted and stored as it is.
            if (hostRibbonTab == null || settings == null)
            {
                return retValue;
            }

            this.Transmitter   = transmitter;
            this.HostRibbonTab = hostRibbonTab;
            this.Settings      = settings;

            // Localizer is not a parameter, so it must be assigned before this call or the GetText
            // calls below throw.
            RibbonGroup group = null;

            group = new RibbonGroup();
            group.Name  = HCtrlFuncGroupName;
            group.Text  = mLocalizer.GetText(HSecForm, HKeyGroupName);

            // The group is added to the tab before the button exists and gets its button at the
            // end; calling this twice adds a second group with the same name.
            mHostRibbonTab.Groups.Add(group);

            FunctionButton = new RibbonButton();
            FunctionButton.LargeImage  = this.LargeImage;
            FunctionButton.Text        = mLocalizer.GetText(HSecForm, HKeyFuncButtonName);
            FunctionButton.ToolTip     = mLocalizer.GetText(HSecForm, HKeyFuncButtonTTip);

            // The click handler is attached once here, and the form it opens is created only on
            // the first click.
            FunctionButton.Click += new EventHandler(OnFunctionButtonClick);

            // Runs while Settings is already set, so the password check can enable or disable the
            // button before it becomes visible in the group.
            this.UpdateControls();

            group.Items.Add(FunctionButton);

            retValue = true;

            return retValue;
        }
         

        /// <summary>
        /// Update the controls 
        /// </summary>
        public void UpdateControls()
        {
            // The button is enabled only while a password is set; the host needs to call this
            // again after the password changes, since nothing here does it.
            if (mIsPWProtected)
            {
                if (FunctionButton != null)
                {
                    this.FunctionButton.Enabled = this.Settings.IsPasswordSet();
                }
            }
        }


        /// <summary>
        /// Öffnen des Plugins.
        /// </summary>
        private void OnFunctionButtonClick(object sender, EventArgs e)
        {
            // Only one localizer window exists at a time; a second click brings the open window to
            // the front instead of creating another.
            if (LocalizerForm != null)
            {
                LocalizerForm.Activate();
                return;
            }

            LocalizerForm = new WSD9FormLocalizer(this.Transmitter, this.Localizer, this.Settings);
            // The close handler clears LocalizerForm so the next click builds a new window rather
            // than activating a disposed one.
            LocalizerForm.FormClosed += new System.Windows.Forms.FormClosedEventHandler(LocalizerForm_FormClosed);
            LocalizerForm.Show();
        }


        private void LocalizerForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // The handler is detached before the reference is dropped so the plug-in no longer
            // holds a link to the closed form.
            LocalizerForm.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(this.LocalizerForm_FormClosed);
            LocalizerForm = null;
        }
    }
}
