/*
 * Adds a memory-dump feature to a host ribbon tab and routes ribbon clicks to one memory viewer
 * form. Initialize stores the transmitter, tab and settings, reuses or creates a named ribbon
 * group, and fills it with a large start button and two toolbars of small icon buttons. Click
 * handlers either create or activate the viewer through CreateNewMemoryViewer or OpenMemoryViewer,
 * both gated by CheckProtocol, or pass the command to the viewer when one is held. The
 * frmMemoryViewer property is the shared state: it is set when a form is created and cleared by
 * the form's FormClosed handler. Localizer must be assigned before Initialize, because every
 * caption and tooltip is read from it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using TelsaVan;
using SolsaVio;
using C1.Win.C1Ribbon;

namespace BrivaNo
{
    /// <summary>
    /// Plug-in function that adds a memory-dump ribbon group with a start button and two toolbars,
    /// and opens a single memory viewer form when the active protocol is WSD9ProtocolSyrinexMassmeter.
    /// </summary>
    public class WSD9FunctionMemoryDump : IWSD9Function
    {
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
        /// <summary>
        /// Name used as the lookup key in the tab's Groups collection: if a group with this name
        /// already exists, Initialize adds its controls to that group instead of creating one.
        /// </summary>
        private const string HCtrlFuncGroupName = "rgrpMemoryDump";
        private const string HSecMemoryDump = "WSD9FormMemoryDump"; // section in localisation files
        private const string HKeyFormTitle = "formTitle";
        private const string HKeyGroupName = "groupName";
        private const string HKeyFuncButtonName = "funcButtonName";
        private const string HKeyFuncButtonTTip = "funcButtonTTip";
        /// <summary>
        /// The button keys below are passed to CreateSmallButton as tooltip keys with an empty text
        /// key, so the toolbar buttons show only icons and the localized text appears as their
        /// tooltip.
        /// </summary>
        private const string HKeybutOpen = "butOpen";
        private const string HKeybutSave = "butSave";
        private const string HKeybutNew = "butNew";
        private const string HKeybutRefresh = "butRefresh";
        private const string HKeybutAbort = "butAbort";
        private const string HKeybutExport = "butExport";
        private const string HKeybutShowGraph = "butShowGraph";
        private const string HKeyerrNotSupportedProtocol = "errNotSupportedProtocol";

        private WSD9Utility.ShowModeEnum mShoMode;
        private WSD9Settings mSettings;
        private WSD9Localizer mLocalizer;
        private RibbonTab mHostRibbonTab;
        private string mDisplayName = "MFC Memory Dump";
        private string mGroupName = String.Empty;
        private string mLocalization = String.Empty;
        /// <summary>
        /// Set to true by every setter except Changed's own, so only the Changed setter can clear
        /// it.
        /// </summary>
        private bool mChanged;
        private int mIndex;
        private IWSD9Transmitter mTransmitter;
        private DateTime mVersionDate = DateTime.Now;
        private string mVersion = "V1.0.0.0";
        private object[] mParams;
        private System.Drawing.Image mSmallImage;
        private System.Drawing.Image mLargeImage;
        private bool mIsPWProtected = true; // always password protected
        private bool mIsActive;
        private bool mIsRegistrationProtected;
        private string mTitle = String.Empty;
        private string mToolTipText = String.Empty;
        private string mDescription = String.Empty;

        /// <summary>
        /// Overwrites the version fields' initial values with fixed ones and loads the two images
        /// that Initialize later puts on the start button.
        /// </summary>
        public WSD9FunctionMemoryDump()
        {
            mVersionDate = new DateTime(2011, 05, 17, 12, 00, 0);
            mVersion = "9.11.10517.1601";
            mSmallImage = global::BrivaNo.Properties.Resources.dataLoggerSmall;
            mLargeImage = global::BrivaNo.Properties.Resources.dataLoggerLarge;
        }

        /// <summary>
        /// Returns false and stores nothing when the tab or settings are null; otherwise returns
        /// true. A null transmitter is stored as is. Each call adds a new start button and two new
        /// toolbars to the group.
        /// </summary>
        public bool Initialize(IWSD9Transmitter transmitter, RibbonTab hostRibbonTab, WSD9Settings settings)
        {
            Boolean rc = false;

            if (hostRibbonTab == null || settings == null)
            {
                return rc;
            }
            // These property setters also mark the function as Changed.
            Transmitter = transmitter;
            HostRibbonTab = hostRibbonTab;
            Settings = settings;

            // create a function ribbon group if it does not yet exist in the ribbon
            if (!mHostRibbonTab.Groups.Contains(HCtrlFuncGroupName))
            {
                // Only a newly created group gets the localized caption; a reused group keeps its
                // existing text.
                RibbonGroup = new RibbonGroup();
                RibbonGroup.Name = HCtrlFuncGroupName;
                RibbonGroup.Text = mLocalizer.GetText(HSecMemoryDump, HKeyGroupName);
                mHostRibbonTab.Groups.Add(RibbonGroup);
            }
            else
            {
                RibbonGroup = mHostRibbonTab.Groups[HCtrlFuncGroupName];
            }

            // create all controls
            StartButton = new RibbonButton();
            StartButton.LargeImage = LargeImage;
            StartButton.SmallImage = SmallImage;
            StartButton.Text = mLocalizer.GetText(HSecMemoryDump, HKeyFuncButtonName);
            StartButton.ToolTip = mLocalizer.GetText(HSecMemoryDump, HKeyFuncButtonTTip);
            // Opens or activates the viewer with loadRecent set to true.
            StartButton.Click += OnFunctionButtonClick;
            RibbonGroup.Items.Add(StartButton);

            // group the items* in a toolbar
            FileToolBar = new RibbonToolBar();

            // Only Open here and New below start enabled; Save, Graph, Export, Abort and Refresh
            // are created disabled.
            OpenButton = CreateSmallButton(global::BrivaNo.Properties.Resources.openHS, String.Empty, HKeybutOpen, true);
            OpenButton.Click += OpenButton_Click;
            FileToolBar.Items.Add(OpenButton);

            SaveButton = CreateSmallButton(global::BrivaNo.Properties.Resources.saveHS, String.Empty, HKeybutSave, false);
            SaveButton.Click += SaveButton_Click;
            FileToolBar.Items.Add(SaveButton);

            GraphButton = CreateSmallButton(global::BrivaNo.Properties.Resources.graphSingle, String.Empty, HKeybutShowGraph, false);
            GraphButton.Click += GraphButton_Click;
            FileToolBar.Items.Add(GraphButton);

            ExcelButton = CreateSmallButton(global::BrivaNo.Properties.Resources.Excel, String.Empty, HKeybutExport, false);
            ExcelButton.Click += ExcelButton_Click;
            FileToolBar.Items.Add(ExcelButton);

            RibbonGroup.Items.Add(FileToolBar);

            // group the items* in a toolbar
            ControlToolBar = new RibbonToolBar();

            NewButton = CreateSmallButton(global::BrivaNo.Properties.Resources.butStart, String.Empty, HKeybutNew, true);
            NewButton.Click += NewButton_Click;
            ControlToolBar.Items.Add(NewButton);

            AbortButton = CreateSmallButton(global::BrivaNo.Properties.Resources.error, String.Empty, HKeybutAbort, false);
            AbortButton.Click += AbortButton_Click;
            ControlToolBar.Items.Add(AbortButton);

            RefreshButton = CreateSmallButton(global::BrivaNo.Properties.Resources.RefreshDocViewHS, String.Empty, HKeybutRefresh, false);
            RefreshButton.Click += RefreshButton_Click;
            ControlToolBar.Items.Add(RefreshButton);

            RibbonGroup.Items.Add(ControlToolBar);

            // Runs last, so the password rule is applied to the group after all of its controls
            // have been added.
            UpdateControls();
            rc = true;

            return rc;
        }

        /// <summary>
        /// Because IsPWProtected is always true, the whole group is enabled exactly when
        /// Settings.IsPasswordSet() returns true. Before Initialize has set RibbonGroup, this does
        /// nothing.
        /// </summary>
        public void UpdateControls()
        {
            if (IsPWProtected && RibbonGroup != null)
            {
                this.RibbonGroup.Enabled = Settings.IsPasswordSet();
            }
        }

        /// <summary>
        /// An empty or null key gives an empty string and skips the localizer lookup. For example,
        /// (openHS, "", "butOpen", true) gives a button with no text, a tooltip read from section
        /// "WSD9FormMemoryDump" key "butOpen", and Enabled true. If enabled is omitted, it defaults
        /// to false.
        /// </summary>
        private RibbonButton CreateSmallButton(System.Drawing.Image smallImage, string hkeyText, string hkeyToolTipText, bool enabled = false)
        {
            RibbonButton button = new RibbonButton();
            button.SmallImage = smallImage;
            if (String.IsNullOrEmpty(hkeyText))
            { 
                button.Text = string.Empty;
            }
            else
            {
                button.Text = mLocalizer.GetText(HSecMemoryDump, hkeyText);
            }

            if (String.IsNullOrEmpty(hkeyToolTipText))
            {
                button.ToolTip = string.Empty;
            }
            else
            {
                button.ToolTip = mLocalizer.GetText(HSecMemoryDump, hkeyToolTipText);
            }
            button.Enabled = enabled;
            return button;
        }

        /// <summary>
        /// The protocol check runs first. On failure the user has already seen the warning and no
        /// form is created. If a viewer already exists, it is only activated, and loadRecent is not
        /// used.
        /// </summary>
        private void CreateNewMemoryViewer(bool loadRecent = true)
        {
            if (!CheckProtocol(Transmitter))
            {
                return;
            }
            if (frmMemoryViewer == null)
            {
                frmMemoryViewer = new WSD9FormMemoryDump(this, loadRecent, false);
                // The viewer becomes an MDI child only when the ribbon's parent is a Form;
                // otherwise it is shown as a separate window.
                Form parent = this.HostRibbonTab.Ribbon.Parent as Form;
                if (parent != null)
                {
                    frmMemoryViewer.MdiParent = parent;
                }
                // This subscription is what clears frmMemoryViewer when the form closes, so a
                // later click can create a new form.
                frmMemoryViewer.FormClosed += new FormClosedEventHandler(frmMemoryViewer_FormClosed);
                frmMemoryViewer.Show();
            }
            else
            {
                frmMemoryViewer.Activate();
            }
        }

        /// <summary>
        /// Returns false without any message when no protocol is active, and shows a warning when
        /// the active protocol is of another type. It reads the active protocol through the
        /// Transmitter property.
        /// </summary>
        private bool CheckProtocol(IWSD9Transmitter transmitter)
        {
            bool rc = false;

            if (Transmitter.Protocols.Active == null)
            {
                return rc;
            }

            // Requires the exact type; a subclass of WSD9ProtocolSyrinexMassmeter is rejected as well.
            if (Transmitter.Protocols.Active.GetType() != typeof(WSD9ProtocolSyrinexMassmeter))
            {
                // The message box takes its button captions from the "Application" section and
                // uses the visual style from the current settings.
                HtmlMessageBox msgbox = new HtmlMessageBox(Localizer.GetText(HSecApplication, HKeybutMsgBoxButtonNames));
                msgbox.VisualStyle = Settings.UIVisualStyle;
                string text = Localizer.GetText(HSecMemoryDump, HKeyerrNotSupportedProtocol);
                string caption = Localizer.GetText(HSecMemoryDump, HKeyFormTitle);
                msgbox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                rc = false;

            }
            else
            {
                rc = true;
            }
            return rc;
        }

        /// <summary>
        /// Works like CreateNewMemoryViewer with loadRecent set to false, but then calls Open on
        /// the viewer, whether the form was just created or already existed.
        /// </summary>
        private void OpenMemoryViewer()
        {
            if (!CheckProtocol(Transmitter))
            {
                return;
            }

            // only one form open at a time
            if (frmMemoryViewer == null)
            {
                frmMemoryViewer = new WSD9FormMemoryDump(this, false, false);
                Form parent = this.HostRibbonTab.Ribbon.Parent as Form;
                if (parent != null)
                {
                    frmMemoryViewer.MdiParent = parent;
                }
                frmMemoryViewer.FormClosed += new FormClosedEventHandler(frmMemoryViewer_FormClosed);
                frmMemoryViewer.Show();
            }
            else
            {
                frmMemoryViewer.Activate();
            }
            frmMemoryViewer.Open();
        }

        // Accessible objects
        #region Properties
        public WSD9Utility.ShowModeEnum ShowMode
        {
            // Like most setters in this region, ShowMode's setter also sets Changed to true.
            get
            {
                return mShoMode;
            }
            set
            {
                mShoMode = value;
                mChanged = true;
            }
        }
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
            get
            {
                return mGroupName;
            }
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
        /// Uses the runtime type, so a derived class reports its own name rather than this one.
        /// </summary>
        public string TypeName
        {
            get
            {
                return this.GetType().Name;
            }
        }

        public string TypeNameFull
        {
            get
            {
                return this.GetType().FullName;
            }
        }

        /// <summary>
        /// This is the only setter that does not force Changed to true, so it is how the flag gets
        /// reset.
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

        /// <summary>
        /// Read-only; the value is fixed in the constructor.
        /// </summary>
        public DateTime VersionDate
        {
            get
            {
                return mVersionDate;
            }
        }

        public String Version
        {
            get
            {
                return mVersion;
            }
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

        public System.Drawing.Image SmallImage
        {
            get
            {
                return mSmallImage;
            }
        }

        public System.Drawing.Image LargeImage
        {
            get
            {
                return mLargeImage;
            }
        }


        public bool IsActive
        {
            get
            {
                return mIsActive;
            }
        }

        /// <summary>
        /// Always true, because the backing field is initialized to true and never assigned again.
        /// </summary>
        public bool IsPWProtected
        {
            get
            {
                return mIsPWProtected;
            }
        }

        public bool IsRegistrationProtected
        {
            get
            {
                return mIsRegistrationProtected;
            }
        }


        /// <summary>
        /// Holds the viewer while it is open. Null means no form is held. The button handlers check
        /// this before forwarding a command.
        /// </summary>
        public WSD9FormMemoryDump frmMemoryViewer { get; set; }

        #region Ribbon controls
        /// <summary>
        /// This may be a group that Initialize found by name in the tab rather than one it created.
        /// </summary>
        public RibbonGroup RibbonGroup { get; set; }

        public RibbonButton StartButton { get; set; }

        public RibbonToolBar FileToolBar { get; set; }

        public RibbonButton OpenButton { get; set; }

        public RibbonButton SaveButton { get; set; }

        public RibbonButton ExcelButton { get; set; }

        public RibbonButton GraphButton { get; set; }

        public RibbonToolBar ControlToolBar { get; set; }

        public RibbonButton NewButton { get; set; }

        public RibbonButton AbortButton { get; set; }

        public RibbonButton RefreshButton { get; set; }
        #endregion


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
        #endregion

        // Events Function 
        #region Events
        private void OnFunctionButtonClick(object sender, EventArgs e)
        {
            // Passes loadRecent true explicitly; NewButton_Click relies on the same value through
            // the default parameter.
            CreateNewMemoryViewer(true);
        }

        private void frmMemoryViewer_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A form shown with Show is disposed when it closes, so the reference is dropped so
            // that later clicks do not call into the closed form.
            frmMemoryViewer = null;
        }

        /// <summary>
        /// Creates a viewer when none is held, then starts it. If the protocol check fails,
        /// frmMemoryViewer stays null and Start is skipped.
        /// </summary>
        private void NewButton_Click(System.Object sender, System.EventArgs e)
        {
            if (frmMemoryViewer == null)
            {
                CreateNewMemoryViewer();
            }

            if (frmMemoryViewer != null)
            {
                frmMemoryViewer.Start();
            }
        }

        /// <summary>
        /// Does nothing when no viewer is open; the Abort, Excel, Graph and Save handlers follow
        /// the same rule.
        /// </summary>
        private void RefreshButton_Click(System.Object sender, System.EventArgs e)
        {
            if (frmMemoryViewer != null)
            {
                frmMemoryViewer.ReadData();
            }
        }

        private void AbortButton_Click(System.Object sender, System.EventArgs e)
        {
            if (frmMemoryViewer != null)
            {
                frmMemoryViewer.AbortDataLogger();
            }
        }

        private void ExcelButton_Click(System.Object sender, System.EventArgs e)
        {
            if (frmMemoryViewer != null)
            {
                frmMemoryViewer.ExportToExcel();
            }
        }

        private void GraphButton_Click(System.Object sender, System.EventArgs e)
        {
            // Shows the busy cursor on the ribbon's parent while the graph is built, and restores
            // the default cursor afterwards.
            HostRibbonTab.Ribbon.Parent.Cursor = Cursors.AppStarting;
            if (frmMemoryViewer != null)
            {
                frmMemoryViewer.ShowGraph(false);
            }
            HostRibbonTab.Ribbon.Parent.Cursor = Cursors.Default;
        }

        private void OpenButton_Click(System.Object sender, System.EventArgs e)
        {
            // Uses the same busy cursor around opening, which can include the protocol warning and
            // creating the form.
            HostRibbonTab.Ribbon.Parent.Cursor = Cursors.AppStarting;
            OpenMemoryViewer();
            HostRibbonTab.Ribbon.Parent.Cursor = Cursors.Default;
        }

        private void SaveButton_Click(System.Object sender, System.EventArgs e)
        {
            if (frmMemoryViewer != null)
            {
                frmMemoryViewer.Save();
            }
        }
        #endregion
    }
}
