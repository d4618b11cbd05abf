/*
 * Edits an item's access value in a modal dialog. The constructor copies the item's Access into
 * mAccess, and ShowAccess unpacks it into the radio buttons and check boxes. On Load, the dialog
 * applies the theme and localized texts, and on OK, SaveAccess packs the controls back into
 * mAccess before closing. The packed layout puts the read level times 8 in bits 3–5 and the write
 * level 1–4 in bits 0–2, with 64 for the update option and 128 for the mask option. The shown code
 * never writes the result back to the item; callers read it from Access.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using TelsaVan;

namespace WSD9ConfigEditor
{
	public partial class AccessEditor : ChildRibbonForm
	{
		private WSD9Item mItem = null;
		/// <summary>
		/// Packed access value; only SaveAccess rebuilds it, on OK, so Cancel leaves the
		/// constructor's copy in place.
		/// </summary>
		private int mAccess = 0;

		#region LangConsts

		/// <summary>
		/// Localizer section that all the key constants below are looked up in by GetText.
		/// </summary>
		private const string HsecAccessEditor = "AccessEditor";

		private const string HkeyFormTitle = "FormTitle";

		private const string HkeygrpRead = "grpRead";
		private const string HkeyrbutReadAlways = "rbutReadAlways";
		private const string HkeyrbutReadPW1 = "rbutReadPW1";
		private const string HkeyrbutReadPW2 = "rbutReadPW2";
		private const string HkeyrbutReadPW3 = "rbutReadPW3";
		private const string HkeyrbutReadPW4 = "rbutReadPW4";

		private const string HkeygrpWrite = "grpWrite";
		private const string HkeyrbutWriteAlways = "rbutWriteAlways";
		private const string HkeyrbutWritePW1 = "rbutWritePW1";
		private const string HkeyrbutWritePW2 = "rbutWritePW2";
		private const string HkeyrbutWritePW3 = "rbutWritePW3";
		private const string HkeyrbutWritePW4 = "rbutWritePW4";

		private const string HkeygrpOptions = "grpOptions";
		private const string HkeychkUpdate = "chkUpdate";
		private const string HkeychkShowMask = "chkShowMask";

		private const string HkeybutOK = "butOK";
		private const string HkeybutCancel = "butCancel";
		#endregion

		public AccessEditor(WSD9Item item)
		{
			InitializeComponent();
			mItem = item;
			mAccess = mItem.Access;
			ShowAccess(mItem.Access);

		}

		private void AccessEditor_Load(object sender, EventArgs e)
		{
			ChangeTheme();
		}

		private void butOK_Click(object sender, EventArgs e)
		{
			SaveAccess();
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		private void butCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Starts from zero so no bits of the previous value survive. For example, read PW2 (16)
		/// plus write PW3 (+3) plus show mask (+128) gives 147.
		/// </summary>
		private void SaveAccess()
		{
			mAccess = 0;
			if (rbutReadAlways.Checked)
				mAccess = 0;
			else if (rbutReadPW1.Checked)
				mAccess = 8;
			else if (rbutReadPW2.Checked)
				mAccess = 16;
			else if (rbutReadPW3.Checked)
				mAccess = 24;
			else if (rbutReadPW4.Checked)
				mAccess = 32;

			if (rbutWriteAlways.Checked)
			{ }
			else if (rbutWritePW1.Checked)
				mAccess += 1;
			else if (rbutWritePW2.Checked)
				mAccess += 2;
			else if (rbutWritePW3.Checked)
				mAccess += 3;
			else if (rbutWritePW4.Checked)
				mAccess += 4;

			if (chkUpdate.Checked)
				mAccess += 64;
			if (chkShowMask.Checked)
				mAccess += 128;
		}

		private void ShowAccess(int access)
		{
			Error = null;
			try
			{
				// Mask 56 isolates bits 3–5. For example, 147 & 56 = 16, and shifting right by 3
				// gives level 2, so PW2 is selected; levels 5–7 fall to the default, Always.
				int tRead = access & 56;
				if (tRead > 0)
					tRead >>= 3;
				switch(tRead)
				{
					case 1:
						rbutReadPW1.Checked = true;
						break;
					case 2:
						rbutReadPW2.Checked = true;
						break;
					case 3:
						rbutReadPW3.Checked = true;
						break;
					case 4:
						rbutReadPW4.Checked = true;
						break;
					default:
						rbutReadAlways.Checked = true;
						break;
				}

				// For 147, 147 & 7 = 3 selects write PW3; the level bits are read independently of
				// the flag bits tested below.
				int tWrite = access & 7;
				switch (tWrite)
				{
					case 1:
						rbutWritePW1.Checked = true;
						break;
					case 2:
						rbutWritePW2.Checked = true;
						break;
					case 3:
						rbutWritePW3.Checked = true;
						break;
					case 4:
						rbutWritePW4.Checked = true;
						break;
					default:
						rbutWriteAlways.Checked = true;
						break;
				}

				chkUpdate.Checked = ((access & 64) == 64);
				chkShowMask.Checked = ((access & 128) == 128);

			}
			catch (Exception lEx)
			{
				// Keeps the exception for the caller through Error and puts the controls into
				// fixed fallback states.
				Error = lEx;
				rbutReadAlways.Checked = true;
				rbutReadPW4.Checked = true;
				chkUpdate.Checked = false;
				chkShowMask.Checked = false;
			}
		}

		/// <summary>
		/// Replaces the designer captions with localized texts; it runs on Load through
		/// ChangeTheme, after the constructor has already set the checked states.
		/// </summary>
		private void SetLanguage()
		{
			// Set the Title
			Text = GetText(HkeyFormTitle);

			// Set the Group
			ighReadPasswords.Text = GetText(HkeygrpRead);
			rbutReadAlways.Text = GetText(HkeyrbutReadAlways);
			rbutReadPW1.Text = GetText(HkeyrbutReadPW1);
			rbutReadPW2.Text = GetText(HkeyrbutReadPW2);
			rbutReadPW3.Text = GetText(HkeyrbutReadPW3);
			rbutReadPW4.Text = GetText(HkeyrbutReadPW4);

			ighWritePasswords.Text = GetText(HkeygrpWrite);
			rbutWriteAlways.Text = GetText(HkeyrbutWriteAlways);
			rbutWritePW1.Text = GetText(HkeyrbutWritePW1);
			rbutWritePW2.Text = GetText(HkeyrbutWritePW2);
			rbutWritePW3.Text = GetText(HkeyrbutWritePW3);
			rbutWritePW4.Text = GetText(HkeyrbutWritePW4);

			panOptions.Text = GetText(HkeygrpOptions);
			chkUpdate.Text = GetText(HkeychkUpdate);
			chkShowMask.Text = GetText(HkeychkShowMask);

			butOK.Text = GetText(HkeybutOK);
			butCancel.Text = GetText(HkeybutCancel);

		}

		public string GetText(string key)
		{
			return (WSDGlobals.gLocalizer.GetText(HsecAccessEditor, key));
		}

		public string GetText(string key, string defaultText)
		{
			return (WSDGlobals.gLocalizer.GetText(HsecAccessEditor, key));
		}

		/// <summary>
		/// Sets new dialog instance look according to WSD9ConfigEditor.
		/// </summary>
		private void ChangeTheme()
		{
			WSDGlobals.gSettings.SetWindowTheme(this);

			// Sets the culture of the whole current UI thread, not just this dialog, before the
			// texts are applied.
			Thread.CurrentThread.CurrentCulture = new CultureInfo(WSDGlobals.gSettings.UICultureName);

			SetLanguage();
		}

		/// <summary>
		/// Holds the packed value built by SaveAccess; read it after the dialog closes with OK.
		/// </summary>
		public int Access
		{
			get { return mAccess; }
			set { mAccess = value; }
		}

		/// <summary>
		/// Null unless ShowAccess failed while unpacking the item's value in the constructor.
		/// </summary>
		public Exception Error { get; private set; }

	}
}
