/*
 * Adds a dashboard function to a ribbon tab in an MDI host application. Initialize adds a button
 * to a named ribbon group, reusing the group if the tab already has it, and enables the button
 * according to password state. Clicking the button loads the widget set once: from dashboard.xml
 * in the configuration folder, or as default widgets when that file is absent. It then opens one
 * dashboard form as an MDI child, or shows and activates the existing one. Closing that form
 * clears the form reference, but the loaded widgets stay cached for the next click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using C1.Win.C1Ribbon;
using TelsaVan;
using BrivaNo.Properties;
using System.IO;
using System.Windows.Forms;
using SolsaVio;
using BrivaNo;

namespace BrivaNo
{
	public class WSD9FunctionDashboard : IWSD9Function
	{
		private IWSD9Transmitter mTransmitter;
		/// <summary>
		/// Set by most interface property setters, including those Initialize uses; only the
		/// Changed setter can reset it.
		/// </summary>
		private bool mChanged;
		private WSD9Localizer mLocalizer;
		private WSD9Settings mSettings;
		private C1.Win.C1Ribbon.RibbonTab mHostRibbonTab;
		private object[] mParams;
		private Image mSmallImage;
		private Image mLargeImage;
		private bool mIsActive;
		private bool mIsRegistrationProtected;

		private string mDisplayName = "Dashboard";
		private string mGroupName = string.Empty;
		private int mIndex = 1;
		/// <summary>
		/// Placeholder values; the constructor overwrites both this and mVersion with fixed values.
		/// </summary>
		private DateTime mVersionDate = DateTime.Now;
		private string mVersion = "V1.0.0.0";
		/// <summary>
		/// Has no setter and nothing here changes it, so UpdateControls always ties the button's
		/// Enabled state to whether a password is set.
		/// </summary>
		private bool mIsPWProtected = true;
		private string mTitle = string.Empty;
		private string mToolTipText = string.Empty;
		private string mDescription = "Show value/state of inputs and outputs of a Massmeter.";

		public const string DashboardFileName = "dashboard.xml";

		/// <summary>
		/// Looked up by name in the host tab so that an existing group with this name is reused
		/// instead of being added twice.
		/// </summary>
		private const string HCtrlFuncGroupName = "rgrpGeneral";
		private const string HSecApplication = "Application";
		private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

		public const string HSecForm = "Dashboard";
		public const string HKeyFormTitle = "formTitle";
		public const string HKeyGroupName = "groupName";
		public const string HKeyFuncButtonName = "funcButtonName";
		public const string HKeyFuncButtonTTip = "funcButtonTTip";

		#region Constructor
		public WSD9FunctionDashboard()
		{
			mVersionDate = new DateTime(2010, 11, 3, 12, 0, 0);
			mVersion = "9.16.11025.1900";
			mSmallImage = Resources.Dashboard16x16;
			mLargeImage = Resources.Dashboard32x32;
		}
		#endregion

		#region Methods
		/// <summary>
		/// GetText shortcut.
		/// </summary>
		/// <param name="key">Name of text key.</param>
		/// <returns>Localized text.</returns>
		private string GetText(string key)
		{
			return Localizer.GetText(WSD9FunctionDashboard.HSecForm, key);
		}
		/// <summary>
		/// GetTextApp shortcut.
		/// </summary>
		/// <param name="key">Name of text key.</param>
		/// <returns>Localized text.</returns>
		private string GetTextApp(string key)
		{
			return (Localizer.GetText(WSD9FunctionDashboard.HSecApplication, key));
		}

		/// <summary>
		/// Returns false without changing any state when the tab or settings are null; a null
		/// transmitter is accepted. Localizer must already be assigned, because the group and
		/// button texts are read through mLocalizer with no null check. Each call adds one more
		/// button to the group.
		/// </summary>
		public bool Initialize(IWSD9Transmitter transmitter, C1.Win.C1Ribbon.RibbonTab hostRibbonTab, WSD9Settings settings)
		{
			bool success = false;

			if (hostRibbonTab == null || settings == null) return success;

			this.mTransmitter = transmitter;
			// Assigning through the properties rather than the fields also sets Changed.
			this.HostRibbonTab = hostRibbonTab;
			this.Settings = settings;

			RibbonGroup ribbonGroup = null;
			if (!this.mHostRibbonTab.Groups.Contains(WSD9FunctionDashboard.HCtrlFuncGroupName))
			{
				ribbonGroup = new RibbonGroup();
				ribbonGroup.Name = WSD9FunctionDashboard.HCtrlFuncGroupName;
				ribbonGroup.Text = mLocalizer.GetText(WSD9FunctionDashboard.HSecForm, WSD9FunctionDashboard.HKeyGroupName);
				this.mHostRibbonTab.Groups.Add(ribbonGroup);
			}
			else
			{
				ribbonGroup = this.mHostRibbonTab.Groups[WSD9FunctionDashboard.HCtrlFuncGroupName];
			}

			this.FunctionButton = new RibbonButton();
			this.FunctionButton.LargeImage = this.LargeImage;
			this.FunctionButton.Text = mLocalizer.GetText(WSD9FunctionDashboard.HSecForm, WSD9FunctionDashboard.HKeyFuncButtonName);
			this.FunctionButton.ToolTip = mLocalizer.GetText(WSD9FunctionDashboard.HSecForm, WSD9FunctionDashboard.HKeyFuncButtonTTip);
			this.FunctionButton.Click += new EventHandler(this.OnFunctionButtonClick);
			ribbonGroup.Items.Add(FunctionButton);

			// Runs only after the button exists, because UpdateControls skips its work while
			// FunctionButton is null.
			UpdateControls();
			success = true;

			return success;
		}

		/// <summary>
		/// Leaves Enabled untouched when the function is not password protected or before
		/// Initialize has created the button. Settings must be non-null once the button exists.
		/// </summary>
		public void UpdateControls()
		{
			if (IsPWProtected && FunctionButton != null)
			{
				FunctionButton.Enabled = (Settings.IsPasswordSet() == true);
			}
		}

		private void OnFunctionButtonClick(object sender, EventArgs e)
		{
			// Widgets are loaded only on the first click and are reused after the form is closed
			// and reopened.
			if (this.Widgets == null)
			{
				LoadWidgets();
			}

			if (this.DashboardForm == null)
			{
				DashboardForm = new WSD9DashboardForm(this, this.Widgets);

				// If the ribbon's parent is not a Form, the cast yields null and the dashboard
				// opens as a normal top-level window.
				Form parentForm = HostRibbonTab.Ribbon.Parent as Form;
				DashboardForm.MdiParent = parentForm;
				DashboardForm.FormClosed += DashboardForm_FormClosed;

				DashboardForm.Show();
			}
			else
			{
				// Setting Visible brings back a form that was hidden rather than closed.
				DashboardForm.Visible = true;
				DashboardForm.Activate();
			}
		}

		private void DashboardForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Clearing the reference makes the next button click build a new form.
			DashboardForm = null;
		}

		/// <summary>
		/// Replaces Widgets on every call. When the file exists, the result is whatever Load
		/// reports. Otherwise success means at least one default widget was created, so a count of
		/// 0 returns false.
		/// </summary>
		public bool LoadWidgets()
		{
			bool success = false;

			this.Widgets = new WSD9Widgets(this);

			Widgets.FileName = GetDashboardFileName();
			if (File.Exists(Widgets.FileName) == true)
			{
				success = Widgets.Load(Widgets.FileName);
			}
			else
			{
				success = Widgets.CreateDefaultWidgets() > 0;
			}

			return success;
		}

		string GetDashboardFileName()
		{
			return Path.Combine(Settings.AppFolderConfiguration, DashboardFileName);
		}

		/// <summary>
		/// Reports a failed load in an error message box that shows Widgets.Error.Message, owned by
		/// the host form. Widgets must already exist, because it is used without a check.
		/// </summary>
		bool LoadWidgets(string fileName)
		{
			bool success = false;

			if (Widgets.Load(fileName) == true)
			{
				success = true;
			}
			else
			{
				HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(WSD9FunctionDashboard.HKeybutMsgBoxButtonNames));
				Form parentForm = HostRibbonTab.Ribbon.Parent as Form;
				msgBox.Show(parentForm, Widgets.Error.Message, Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);
				success = false;
			}

			return success;
		}
		#endregion

		#region Interface IWSD9Function
		public C1.Win.C1Ribbon.RibbonTab HostRibbonTab
		{
			get { return this.mHostRibbonTab; }
			set { this.mHostRibbonTab = value; this.mChanged = true; }
		}

		public string DisplayName
		{
			get { return this.mDisplayName; }
			set { this.mDisplayName = value; this.mChanged = true; }
		}

		/// <summary>
		/// Taken from the runtime type, so a subclass reports its own name.
		/// </summary>
		public string TypeName
		{
			get { return this.GetType().Name; }
		}
		
		public string TypeNameFull
		{
			get { return this.GetType().FullName; }
		}

		public string GroupName
		{
			get { return mGroupName; }
			set { mGroupName = value; this.mChanged = true; }
		}

		public WSD9Localizer Localizer
		{
			get { return this.mLocalizer; }
			set { this.mLocalizer = value; this.mChanged = true; }
		}

		public WSD9Settings Settings
		{
			get { return this.mSettings; }
			set { this.mSettings = value; this.mChanged = true; }
		}

		public bool Changed
		{
			get { return this.mChanged; }
			set { this.mChanged = value; }
		}

		public int Index
		{
			get { return mIndex; }
			set { mIndex = value; this.mChanged = true; }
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
			get { return this.mParams; }
			set { this.mParams = value; this.mChanged = true; }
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

		public IWSD9Transmitter Transmitter
		{
			get { return mTransmitter; }
			set { mTransmitter = value; mChanged = true; }
		}
		#endregion

		#region Properties
		/// <summary>
		/// Created by Initialize; stays null until then, and UpdateControls relies on that.
		/// </summary>
		public RibbonButton FunctionButton
		{
			get;
			set;
		}
		public WSD9Widgets Widgets
		{
			get;
			private set;
		}
		public WSD9DashboardForm DashboardForm
		{
			get;
			private set;
		}
		#endregion
	}
}
