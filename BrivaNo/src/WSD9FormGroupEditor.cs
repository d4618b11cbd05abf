/*
 * Shows a dialog where the user picks or types a group name for a set of measurements. On load it
 * applies the window theme and culture, localizes the captions, then fills the combo with the
 * distinct group names found in Measurements and preselects the one equal to GroupName. OK copies
 * the chosen name into GroupName and closes with an OK result, so the caller reads GroupName
 * afterwards. GroupName must be set before the form loads, because Show calls Equals on it.
 */
using System;
using System.Windows.Forms;
using TelsaVan;

namespace BrivaNo
{
	public partial class WSD9FormGroupEditor : ChildRibbonForm
	{
		#region Const

		private const string HSecForm = "WSD9FormGroupEditor";
		private const string HKeyFormTitle = "formTitle";
		private const string HKeylblInfo = "lblInfo";

		private const string HKeybutOK = "butOK";
		private const string HKeybutCancel = "butCancel";

		private const string HSEC_CALIBRATOR = "Calibrator";
		private const string HKEY_GroupNameNotGrouped = "GroupNameNotGrouped";

		private const string HSecApplication = "Application";
		private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

		#endregion

		#region Constructor

		public WSD9FormGroupEditor(
			WSD9Localizer localizer,
			WSD9Settings settings,
			WSD9Measurements measurements)
		{
			InitializeComponent();
			this.Localizer = localizer;
			this.Settings = settings;
			this.Measurements = measurements;
		}

		private void WSD9FormGroupEditor_Load(object sender, EventArgs e)
		{
			// Theme and culture come first so that the combo filled next is compared under the
			// chosen culture.
			this.ChangeTheme();

			this.Show(this.Measurements);
		}

		#endregion

		#region Private Methods

		private void SetLanguage()
		{
			this.Text = this.GetText(HKeyFormTitle);
			this.lblInfo.Text = this.GetText(HKeylblInfo);

			this.butOK.Text = this.GetText(HKeybutOK);
			this.butCancel.Text = this.GetText(HKeybutCancel);
		}

		private string GetText(string section, string key)
		{
			return Localizer.GetText(section, key);
		}

		private string GetText(string key)
		{
			return Localizer.GetText(HSecForm, key);
		}

		private void ChangeTheme()
		{
			Settings.SetWindowTheme(this);

			// This sets CurrentCulture, not CurrentUICulture, so it decides the
			// CurrentCultureIgnoreCase comparisons in Show.
			System.Threading.Thread.CurrentThread.CurrentCulture = new
				System.Globalization.CultureInfo(Settings.UICultureName);

			this.SetLanguage();
		}

		private void Show(WSD9Measurements Measurements)
		{
			this.cmbGroupName.SelectedIndex = -1;
			this.cmbGroupName.Items.Clear();

			C1.Win.C1InputPanel.InputOption io = null;

			bool Exist = false;

			foreach (IWSD9Measurement m in Measurements)
			{
				// This writes back into the measurement itself, so a blank group name stays
				// replaced by the localized "not grouped" text after the dialog closes.
				if (string.IsNullOrEmpty(m.GroupName))
					m.GroupName = this.GetText(HSEC_CALIBRATOR, HKEY_GroupNameNotGrouped);

				Exist = false;

				// Duplicates are matched ignoring case, and the first spelling is kept: "Line A"
				// followed by "line a" gives one entry, "Line A".
				foreach (C1.Win.C1InputPanel.InputOption item in this.cmbGroupName.Items)
				{
					if (m.GroupName.Equals(item.Text, System.StringComparison.CurrentCultureIgnoreCase))
					{
						Exist = true;
						break;
					}
				}
				
				if (Exist == false)
				{
					io = new C1.Win.C1InputPanel.InputOption();

					io.Text = m.GroupName;

					this.cmbGroupName.Items.Add(io);

					io = null;
				}
			}

			// If no entry matches GroupName, the selection stays at -1 from the reset above.
			foreach (C1.Win.C1InputPanel.InputOption item in this.cmbGroupName.Items)
			{
				if (this.GroupName.Equals(item.Text, System.StringComparison.CurrentCultureIgnoreCase))
				{
					this.cmbGroupName.SelectedItem = item;

					break;
				}
			}
		}

		private bool Save()
		{
			bool saved = false;

			// A selected item takes priority over typed text. If both are empty, GroupName is left
			// unchanged and the method returns false.
			C1.Win.C1InputPanel.InputOption io = this.cmbGroupName.SelectedItem as C1.Win.C1InputPanel.InputOption;

			if (io != null)
			{
				if (string.IsNullOrEmpty(io.Text) == false)
				{
					this.GroupName = io.Text;

					saved = true;
				}				
			}
			else
			{				
				if (string.IsNullOrEmpty(this.cmbGroupName.Text) == false)
				{
					this.GroupName = this.cmbGroupName.Text;

					saved = true;
				}
			}

			return saved;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the localizer.
		/// </summary>
		/// <value>The localizer.</value>
		public WSD9Localizer Localizer { get; set; }

		/// <summary>
		/// Gets or sets the settings.
		/// </summary>
		/// <value>The settings.</value>
		public WSD9Settings Settings { get; set; }

		public WSD9Measurements Measurements { get; set; }

		public string GroupName { get; set; }

		#endregion
                        
		private void butOK_Click(object sender, EventArgs e)
		{
			this.Save();

			this.DialogResult = DialogResult.OK;
		}

	}
}
