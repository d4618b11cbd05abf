using System;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using TelsaVan;

namespace GalvoRo
{
	/// <summary>
	/// Password dialog can be triggered by the read-write-actions of the transmitter interface, if
	/// the password security level on a transmitter is higher than zero.
	/// 
	/// This dialog
	///    * Handles language localization
	///    * Alters the transmitter password using IWSD9Transmitter.WriteTxm
	/// 
	/// </summary>
	public partial class PasswordDialog : TelsaVan.ChildRibbonForm
	{
		#region Private data

		// member data
		private WSD9Item mItem;
		private TelsaVan.IWSD9Transmitter mTransmitter;
		private TelsaVan.WSD9Utility.AccessDeniedEnum mMode;
		private bool mClearPW;
		private WSD9Localizer mLocalizer;
		private WSD9Settings mSettings;

		const string HSecPasswordDialog = "PasswordDialog";
		const string HKeyFormTitle = "formTitle";
		const string HKeyReadAccessDenied = "readAccessDenied";
		const string HKeyWriteAccessDenied = "writeAccessDenied";
		const string HKeyClearPwRead = "clearPwRead";
		const string HKeyClearPwWrite = "clearPwWrite";
		const string HKeyButOK = "butOK";
		const string HKeyButCancel = "butCancel";

		#endregion
		//=====================================================================================
		#region Properties

		public bool ClearPasswordState
		{
			get { return mClearPW; }
		}

		public char PasswordChar { get; set; }

		#endregion
		//=====================================================================================
		#region Construction, destruction and initialization

		/// <summary>
		/// Form constructor that receives the transmitter and the item that caused the access denial.
		/// </summary>
		/// <param name="transmitter">The transmitter.</param>
		/// <param name="item">The item that was being read or written.</param>
		/// <param name="mode">The kind of access that was denied.</param>
		/// <param name="clearPWState">The initial clear password state.</param>
		/// <param name="localizer">The localizer for the dialog texts.</param>
		/// <param name="settings">The settings used for theming.</param>
		public PasswordDialog(TelsaVan.IWSD9Transmitter transmitter, TelsaVan.WSD9Item item, TelsaVan.WSD9Utility.AccessDeniedEnum mode, ref bool clearPWState, 
			WSD9Localizer localizer, WSD9Settings settings)
		{
			InitializeComponent();

			this.mTransmitter = transmitter;
			this.mItem = item;
			this.mMode = mode;
			// Only the value is copied; the ref argument is not written back, and callers read the
			// result through ClearPasswordState.
			this.mClearPW = clearPWState;
			this.mLocalizer = localizer;
			this.mSettings = settings;
			this.PasswordChar = '*';
			this.txtPW.PasswordChar = this.PasswordChar;

			ChangeTheme();

			RefreshForm();
		}

		#endregion
		//=====================================================================================
		#region Private methods

		private bool RefreshForm()
		{
			bool result = false;

			// Without a transmitter and item the dialog keeps its designer texts. The method
			// returns false on every path.
			if (mTransmitter == null || mItem == null) 
			{ return result; }

			this.Text = mLocalizer.GetText(HSecPasswordDialog, HKeyFormTitle);
			butCancel.Text = mLocalizer.GetText(HSecPasswordDialog, HKeyButCancel);
			butOK.Text = mLocalizer.GetText(HSecPasswordDialog, HKeyButOK);

			chkClearPW.Checked = mClearPW;
			// The check box is always collapsed here, so its checked state stays as passed in and
			// ModifyPassword copies that value back unchanged.
			chkClearPW.Visibility = Visibility.Collapsed;

			if (mMode == WSD9Utility.AccessDeniedEnum.ReadAccessDenied)
			{
				chkClearPW.Text = mLocalizer.GetText(HSecPasswordDialog, HKeyClearPwRead);
				lblInfo.Text = mLocalizer.GetText(HSecPasswordDialog, HKeyReadAccessDenied);
			}
			else
			{
				lblInfo.Text = mLocalizer.GetText(HSecPasswordDialog, HKeyWriteAccessDenied);
				chkClearPW.Text = mLocalizer.GetText(HSecPasswordDialog, HKeyClearPwWrite);
			}

			return result;
		}

		/// <summary>
		/// Handles writing of the password item to transmitter.
		/// </summary>
        private bool ModifyPassword()
        {
			bool result = false;

			// The initial 142 is always overwritten by the next line; the ID actually used is
			// taken from the transmitter's PWLevelItem_1.
			int id = 142;
			WSD9Item pwItem = null;

			id = mTransmitter.PWLevelItem_1.ItemID;
			pwItem = mTransmitter.Items.GetItem(id);

			if(pwItem == null)
			{ return result; }

			// The entered text is converted with lsCInt before being stored as the item's first
			// variable.
			pwItem.Variables[0].Value = WSD9Utility.lsCInt(txtPW.Text);
			// WriteTxm only starts the write; the dialog result is set later in
			// OnModifyPasswordComplete. A false return makes butOK_Click cancel the dialog at
			// once.
			result = mTransmitter.WriteTxm(pwItem, this.OnModifyPasswordComplete);
			mClearPW = chkClearPW.Checked;

			return result;
        }

		/// <summary>
		/// Closes the dialog after the password write operation.
		/// </summary>
		/// <param name="response">The response entry containing original transmitter com and response data.</param>
		private void OnModifyPasswordComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs response)
		{
			if (response.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
			{ Finish(true); }
			else
			{ Finish(false); }
		}

		/// <summary>
		/// Handles clearing of transmitter password.
		/// </summary>
		/// <returns>Returns TRUE on success, FALSE on failure.</returns>
		private bool ClearPassword()
		{
			bool result = false;

			// Setting the level item's base value to 0 before writing it drops the password
			// security level, so reads and writes are no longer refused.
			mTransmitter.PWLevelItem_1.BaseValue = 0;
			result = mTransmitter.WriteTxm(mTransmitter.PWLevelItem_1, this.OnClearPasswordComplete);

			return result;
		}

		/// <summary>
		/// Handles updating transmitter items after writing transmitter password.
		/// </summary>
		/// <param name="response">The response entry containing original transmitter com and response data.</param>
		private void OnClearPasswordComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs response)
		{
			if(response.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
			{
				// The stored password is updated only after the transmitter confirms the write; on
				// any error the dialog is cancelled without touching it.
				mTransmitter.UpdatePassword(response.Entry.Item);
				Finish(true);
			}
			else
			{ Finish(false); }
		}

		/// <summary>
		/// Setting DialogResult closes the modal dialog; success maps to OK and every failure maps
		/// to Cancel.
		/// </summary>
		public bool Finish(bool success)
		{
			if (success)
			{ this.DialogResult = System.Windows.Forms.DialogResult.OK; }
			else
			{ this.DialogResult = System.Windows.Forms.DialogResult.Cancel; }

			return success;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{ components.Dispose(); }
			base.Dispose(disposing);
		}

		private void ChangeTheme()
		{
			this.mSettings.SetWindowTheme(this);
		}

		#endregion
		//=====================================================================================
		#region Event handling

		private void butOK_Click(object sender, EventArgs e)
		{
			// When ModifyPassword succeeds the dialog stays open, because butOK has no
			// DialogResult of its own, and it closes only when the write completes.
			if(!this.ModifyPassword())
			{ this.DialogResult = System.Windows.Forms.DialogResult.Cancel; }
		}

		private void butCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		private void butPasswordVisible_MouseDown(object sender, MouseEventArgs e)
		{
			// A null character turns masking off while the reveal button is held down.
			txtPW.PasswordChar = '\0';
		}

		/// <summary>
		/// Leaving the button also restores masking, so the entry does not stay visible when the
		/// mouse is released outside the button.
		/// </summary>
		private void butPasswordVisible_MouseLeave(object sender, EventArgs e)
		{
			txtPW.PasswordChar = this.PasswordChar;
		}

		private void butPasswordVisible_MouseUp(object sender, MouseEventArgs e)
		{
			txtPW.PasswordChar = this.PasswordChar;
		}

		#endregion
	}
}
