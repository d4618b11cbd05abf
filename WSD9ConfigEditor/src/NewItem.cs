/*
 * Modal dialog that collects the ID, name and basis of a new item in a transmitter's item list.
 * The constructor preselects a free ID and chooses between cloning the given parent item or
 * starting from a data type. The radio handlers switch which combo is enabled and regenerate the
 * default name until the user edits it. OK rejects an ID that is already used; otherwise it
 * records the cloned item ID or the data type and closes with DialogResult.OK. Cancel sets both
 * IDs to -1.
 */
using C1.Win.C1InputPanel;
using System;
using System.Windows.Forms;
using TelsaVan;
using SolsaVio;

namespace WSD9ConfigEditor
{
	public partial class NewItem : ChildRibbonForm
	{

		private const string HsecNewItem = "NewItem";
		private const string HkeyFormTitle = "formTitle";
		private const string HkeylblItemID = "lblItemID";
		private const string HkeygboxItemID = "gboxItemID";
		private const string HkeygboxBasedOn = "gboxBasedOn";
		private const string HkeyrbutClone = "rbutClone";
		private const string HkeyrbutDataType = "rbutDataType";
		private const string HkeybutOK = "butOK";
		private const string HkeybutCancel = "butCancel";
		private const string txtTypeName = "TypeName";
		private const string txtID = "ID";
		private const string txtTitleForList = "TitleForList";
		private const string txtItemID = "ItemID";
		private const string txtfloat = "float";
		private const string HkeyTxtCopyOfItemFormat = "TxtCopyOfItemFormat";
		private const string HkeyTxtItemFormat = "TxtItemFormat";
		private const string HkeyErrItemIdAlreadyUsedFormat = "ErrItemIdAlreadyUsedFormat";

		// Variables
		private SolsaVio.HtmlMessageBox mMsgBox = new SolsaVio.HtmlMessageBox();
		/// <summary>
		/// The transmitter supplies both the item list and the data types, so it must expose Items
		/// and DataTypes before the constructor runs.
		/// </summary>
		private IWSD9Transmitter mTxm;
		private WSD9Items mItems;
		private int mNewItemID;
		private int mBasedOnItemID;
		private WSD9DataType mDataType;
		private bool mNewItemName;

		public NewItem(IWSD9Transmitter transmitter, int newItemID, int parentItemID)
		{
			InitializeComponent();

			this.mTxm = transmitter;
			this.mItems = this.mTxm.Items;

			// A non-negative requested ID is used when free; otherwise GetFreeItemID picks one.
			// For example, if 5 is requested and already taken, a free ID is shown instead. A
			// negative request shows 0.
			if (newItemID >= 0)
			{
				if (this.mItems.GetItem(newItemID) == null)
				{
					this.nudItemID.Value = newItemID;
				}
				else
				{
					this.nudItemID.Value = this.mItems.GetFreeItemID();
				}
			}
			else
			{
				this.nudItemID.Value = 0;
			}

			this.cmbDataType.DataSource = transmitter.DataTypes;
			this.cmbDataType.DisplayMember = txtTypeName;
			this.cmbDataType.ValueMember = txtID;

			var item = this.mItems.GetItem(parentItemID);
			if (item != null)
			{
				// Checking the radio fires rbutClone_CheckedChanged before the combo is bound, so
				// that handler sees no selected item and leaves the name alone.
				this.rbutClone.Checked = true;
				this.cmbItems.DataSource = this.mItems;
				this.cmbItems.DisplayMember = txtTitleForList;
				this.cmbItems.ValueMember = txtItemID;
				this.cmbItems.SelectedItem = item;
				this.cmbItems.Enabled = true;
				// The clone's data type comes from its first variable and is locked, because the
				// cloned item determines it.
				this.cmbDataType.SelectedItem = transmitter.DataTypes.GetDataType(item.Variables[0].ItemDataType);
				this.cmbDataType.Enabled = false;
				this.txtItemName.Text = string.Format(this.GetText(HkeyTxtCopyOfItemFormat), item.TitleForList);
				this.mNewItemName = false;
			}
			else
			{
				this.rbutDataType.Checked = true;
				this.cmbDataType.SelectedItem = transmitter.DataTypes.GetDataType(txtfloat);
				this.cmbDataType.Enabled = true;
				this.cmbItems.Enabled = false;
				this.txtItemName.Text = string.Format(this.GetText(HkeyTxtItemFormat), newItemID.ToString());
			}
			// Setting txtItemName.Text above fires TextChanged, which sets mNewItemName to true.
			// Resetting it here keeps the generated name replaceable.
			this.mNewItemName = false;
			this.SetLanguage();
		}


		#region Events

		private void NewItem_Load(object sender, EventArgs e)
		{
			this.ChangeTheme();
		}

		private void butOK_Click(object sender, EventArgs e)
		{
			this.mNewItemID = (int)this.nudItemID.Value;
			string NewItemIdMessage = string.Empty;
			bool Ok = true;											
			// The ID is checked again because the user can edit nudItemID. On a collision a
			// message is shown, the dialog stays open, and neither mBasedOnItemID nor mDataType is
			// updated.
			if (this.mItems.GetItem(mNewItemID) != null)
            {
				Ok = false;
				NewItemIdMessage = string.Format(GetText( HkeyErrItemIdAlreadyUsedFormat), this.mNewItemID);
				this.mMsgBox.Show(this, NewItemIdMessage, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}			
			else if (this.rbutClone.Checked)
			{
				// Only one of mBasedOnItemID and mDataType is set; IsBasedOnExistingItem tells
				// which one applies.
				this.mBasedOnItemID = Convert.ToInt32(this.cmbItems.SelectedValue);
			}			
			else
			{
				this.mDataType = this.mTxm.DataTypes.GetDataType((Convert.ToInt32(this.cmbDataType.SelectedValue)));
			}

			if(Ok)
            {
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void butCancel_Click(object sender, EventArgs e)
		{
			// After Cancel, NewItemID and BasedOnItemID read -1 and DataType is the float type.
			this.mBasedOnItemID = -1;
			this.mNewItemID = -1;
			this.mDataType = this.mTxm.DataTypes.GetDataType(txtfloat);
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void rbutClone_CheckedChanged(object sender, EventArgs e)
		{
			this.cmbItems.Enabled = this.rbutClone.Checked;
			this.cmbDataType.Enabled = !this.rbutClone.Checked;

			// The name is regenerated only while the user hasn't typed one. Setting Text fires
			// TextChanged, so the flag is cleared again afterwards.
			if (!this.mNewItemName)
			{
				if (this.cmbItems.SelectedItem != null)
				{
					this.txtItemName.Text = string.Format(this.GetText(HkeyTxtCopyOfItemFormat), ((WSD9Item)this.cmbItems.SelectedItem).TitleForList);
				}
				this.mNewItemName = false;
			}
		}
		private void rbutDataType_CheckedChanged(object sender, EventArgs e)
		{
			this.cmbItems.Enabled = !this.rbutDataType.Checked;
			this.cmbDataType.Enabled = this.rbutDataType.Checked;

			if (!this.mNewItemName)
			{
				// The default name uses the ID currently in nudItemID.
				this.txtItemName.Text = string.Format(this.GetText(HkeyTxtItemFormat), ((int)this.nudItemID.Value).ToString());
				this.mNewItemName = false;
			}
		}

		private void txtItemName_TextChanged(object sender, EventArgs e)
		{
			// Programmatic text changes also set this flag, which is why each code path that
			// assigns the name clears it afterwards.
			mNewItemName = true;
		}

		#endregion

		#region Properties

		public int NewItemID
		{
			get { return this.mNewItemID; }
			set { this.mNewItemID = value; }
		}

		public int BasedOnItemID
		{
			get { return this.mBasedOnItemID; }
			set { this.mBasedOnItemID = value; }
		}

		public WSD9DataType DataType
		{
			get { return this.mDataType; }
			set { this.mDataType = value; }
		}

		public string NewItemName
		{
			get { return this.txtItemName.Text; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Returns true exactly when the clone radio button is checked.
		/// </summary>
		public bool IsBasedOnExistingItem()
		{
			if (this.rbutClone.Checked)
			{
				return true;
			}
			return false;
		}
		#endregion
		#region Language translation

		private void SetLanguage()
		{
			this.Text = this.GetText(HkeyFormTitle);
			this.lblItemID.Text = this.GetText(HkeylblItemID);
			this.itemIdGroupHeader.Text = GetText(HkeygboxItemID);
			this.basedOnGroupHeader.Text = this.GetText(HkeygboxBasedOn);
			this.rbutClone.Text = this.GetText(HkeyrbutClone);
			this.rbutDataType.Text = this.GetText(HkeyrbutDataType);
			this.butOK.Text = this.GetText(HkeybutOK);
			this.butCancel.Text = this.GetText(HkeybutCancel);
		}

		public string GetText(string key)
		{
			// Looks up each text in the NewItem section of the global localizer.
			return WSDGlobals.gLocalizer.GetText(HsecNewItem, key);
		}

		public string GetText(string key, string defaultText)
		{
			return WSDGlobals.gLocalizer.GetText(HsecNewItem, key);
		}

		#endregion

		#region Theme business


		/// <summary>
		/// Runs from Load, after the constructor has already called SetLanguage. It sets the thread
		/// culture from the settings and then applies the texts again.
		/// </summary>
		private void ChangeTheme()
		{
			WSDGlobals.gSettings.SetWindowTheme(this);

			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(WSDGlobals.gSettings.UICultureName);
			this.SetLanguage();
		}

		#endregion
	}
}
