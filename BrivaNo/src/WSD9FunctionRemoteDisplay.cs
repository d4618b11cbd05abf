/*
 * Adds a Remote Display function to a host ribbon tab and opens one of two remote display windows
 * for a transmitter. Initialize creates a ribbon group holding one large button, and Localizer
 * must be set before it because the group and button texts are read from it. Each click looks up
 * the transmitter-type item and reads it asynchronously. The completion callback then opens the
 * GARDALIN form for a non-zero value and the RCTN form otherwise. A missing item or a failed read
 * also leads to the RCTN form. Most property setters mark the object as changed.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using TelsaVan;
using SolsaVio;
using C1.Win.C1Ribbon;
using C1.Win.C1Command;
using C1.Win.C1Input;
using C1.Win.C1Gauge;
using C1.Win.C1Chart;
using C1.Win.C1Sizer;
using C1.Win.C1FlexGrid;
using C1.Win.C1Win7Pack;

namespace BrivaNo
{
	public class WSD9FunctionRemoteDisplay : IWSD9Function
	{
		#region Data Fields

		private TelsaVan.WSD9Settings mSettings = null;
		private TelsaVan.WSD9Localizer mLocalizer = null;
		private C1.Win.C1Ribbon.RibbonTab mHostRibbonTab = null;
		private WSD9Utility.ShowModeEnum mShoMode = WSD9Utility.ShowModeEnum.Modeless;
		/// <summary>
		/// Set to true by every writable property except Changed itself, and cleared only when a
		/// caller assigns false through Changed.
		/// </summary>
		private bool mChanged = false;
		private int mIndex = 0;
		private IWSD9Transmitter mTransmitter = null;
		private object[] mParams = null;
		private string mDisplayName = "Remote Display";
		private string mGroupName = string.Empty;
		private string mLocalization = string.Empty;
		private Image mSmallImage = null;
		private Image mLargeImage = null;
		private DateTime mVersionDate = DateTime.Now;
		private string mVersion = "V1.0.0.0";
		/// <summary>
		/// These three flags are assigned only here, so IsActive, IsPWProtected and
		/// IsRegistrationProtected always report false.
		/// </summary>
		private bool mIsActive = false;
		private bool mIsPWProtected = false;
		private bool mIsRegistrationProtected = false;
		private string mTitle = string.Empty;
		private string mToolTipText = string.Empty;
		private string mDescription = string.Empty;
		/// <summary>
		/// Combined with WinSD9_CONFIGDIR in both Show methods, and the resulting path is handed to
		/// whichever form is opened.
		/// </summary>
		private const string WinSD9_CHARSET_FILENAME = "charset.xml";
		private const string HCtrlFuncGroupName = "rgrpGeneral";
		/// <summary>
		/// Section of the localizer from which the keys below read the group name and the button
		/// text and tooltip.
		/// </summary>
		private const string HSecRemoteDisplay = "RemoteDisplay";
		private const string HKeyFormTitle = "formTitle";
		private const string HKeyGroupName = "groupName";
		private const string HKeyFuncButtonName = "funcButtonName";
		private const string HKeyFuncButtonTTip = "funcButtonTTip";

		// Items
		private const int ItemIdTxmType = 301;
	
		#endregion

		/// <summary>
		/// Replaces the field defaults with fixed version values and loads both icons from
		/// resources. Only LargeImage is placed on the ribbon button.
		/// </summary>
		public WSD9FunctionRemoteDisplay()
		{
			//Set version info.
			mVersionDate = new DateTime(2012, 8, 17, 12, 0, 0);
			mVersion = "9.13.10817.1133";

			//Get images.
			mSmallImage = Properties.Resources.BadgerRemoteDisplay16x16;
			mLargeImage = Properties.Resources.BadgerRemoteDisplay32x32;
		}

		#region IWSD9Function members

		/// <summary>
		/// Returns false without storing anything or touching the ribbon when hostRibbonTab or
		/// settings is null. Otherwise it stores the three arguments, adds one group with one
		/// button to the tab, and returns true. Calling it again adds another group and button.
		/// </summary>
		public bool Initialize(IWSD9Transmitter transmitter, RibbonTab hostRibbonTab, WSD9Settings settings)
		{
			bool fRetVal = false;

            if ((null == hostRibbonTab) || (null == settings))
            {
                return fRetVal;
            }

			// Assigning through the properties also sets Changed to true.
			Transmitter = transmitter;
            HostRibbonTab = hostRibbonTab;
            Settings = settings;

            RibbonGroup group = null;

            // Group
            group = new RibbonGroup();
            group.Name = HCtrlFuncGroupName;
            group.Text = mLocalizer.GetText(HSecRemoteDisplay, HKeyGroupName);
            mHostRibbonTab.Groups.Add(group);

            RibbonButton ctrlButton = new RibbonButton();
            ctrlButton.LargeImage = this.LargeImage;
            ctrlButton.Text = mLocalizer.GetText(HSecRemoteDisplay, HKeyFuncButtonName);
            ctrlButton.ToolTip = mLocalizer.GetText(HSecRemoteDisplay, HKeyFuncButtonTTip);
            // This handler is the only entry point into the remote display windows.
            ctrlButton.Click += new EventHandler(this.OnFunctionButtonClick);
            group.Items.Add(ctrlButton);
            ctrlButton = null;

			fRetVal = true;

			return fRetVal;
		}

		public void UpdateControls()
		{
        }

		#endregion

		#region Event Handlers (Controls)

		/// <summary>
		/// TransmitterType is set to RCTN on every click. When the transmitter has no item with the
		/// type id, the RCTN form opens at once. Otherwise the item's BaseValue is set to 0 and
		/// Dirty to true, and the read is started. The form is then chosen in
		/// onReadTransmitterTypeComplete, not here.
		/// </summary>
		private void OnFunctionButtonClick(object sender, EventArgs e)
		{
			TransmitterType= TransmitterTypes.RCTN;
				//Get item for transmitter type.
            TransmitterTypeItem = mTransmitter.Items.GetItem(ItemIdTxmType);
            if(null==TransmitterTypeItem)
            {
                //There is no GARDALIN transmitter. Show RCTN screen.
                ShowRtcnRemoteDisplay();
                return;
            }

            //Read value.
            TransmitterTypeItem.BaseValue = 0;
            TransmitterTypeItem.Dirty = true;
            mTransmitter.ReadTxm(TransmitterTypeItem, new WSD9AsyncCom.OnCompleteEventHandler(onReadTransmitterTypeComplete));
		}

        /// <summary>
        /// Any result other than Ok skips the value check and falls through to the RCTN form.
        /// </summary>
        private void onReadTransmitterTypeComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // A value of 0 selects the RCTN window and any non-zero value selects the GARDALIN window.
            // For example, a read value of 1 opens GARDALIN.
            if(e.Result==WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {//Show form.
                if(0==WSD9Utility.lsCInt(e.Entry.Item.BaseValue))
                {
                    ShowRtcnRemoteDisplay();
                }
                else
                {
                    ShowRtcxRemoteDisplay();
                }
                return;
            }//Show form.

            ShowRtcnRemoteDisplay();
        }

        /// <summary>
        /// Uses Show rather than ShowDialog, so the click returns at once and each call opens a
        /// separate modeless window.
        /// </summary>
        private void ShowRtcnRemoteDisplay()
        {
            string asFilePath=Path.Combine(WSD9Utility.WinSD9_CONFIGDIR, WinSD9_CHARSET_FILENAME);

            WSD9FormRctnRemoteDisplay formRctnRemoteDisplay = 
                new WSD9FormRctnRemoteDisplay(Transmitter, 
                                                        this.Localizer, 
                                                        this.Settings,
                                                        asFilePath);
            formRctnRemoteDisplay.Show();
        }

        /// <summary>
        /// Same as ShowRtcnRemoteDisplay except for the form type. Both forms get the same
        /// transmitter, localizer, settings and charset path.
        /// </summary>
        private void ShowRtcxRemoteDisplay()
        {
            string asFilePath=Path.Combine(WSD9Utility.WinSD9_CONFIGDIR, WinSD9_CHARSET_FILENAME);

            WSD9FormGardalinRemoteDisplay formGardalinRemoteDisplay = 
                new WSD9FormGardalinRemoteDisplay(Transmitter, 
                                                        this.Localizer, 
                                                        this.Settings,
                                                        asFilePath);
            formGardalinRemoteDisplay.Show();
        }

		#endregion Event Handlers (Controls)

		#region Properties

		/// <summary>
		/// The new value is not compared with the old one, so this and the other setters mark the
		/// object changed even when the same value is assigned again.
		/// </summary>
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
		/// <summary>
		/// Reads the runtime type, so a derived class reports its own name, not
		/// WSD9FunctionRemoteDisplay.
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
		/// This is the only setter that assigns the value as given, so it is the way to reset the
		/// flag to false.
		/// </summary>
		public bool Changed
		{
			get { return mChanged; }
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
        /// <summary>
        /// Refreshed on every click with the result of GetItem. It is null when the transmitter has
        /// no item with the type id.
        /// </summary>
        public WSD9Item TransmitterTypeItem
        {
            get;
            private set;
        }
        public TransmitterTypes TransmitterType
        {
            get;
            private set;
        }
		#endregion
	}

}

#pragma warning restore 1591
