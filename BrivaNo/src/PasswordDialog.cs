/*
 * Asks for a password after a transmitter reports that read or write access was denied. The
 * constructor stores the transmitter, item, mode, clear-password flag, localizer and settings,
 * applies the window theme, then fills in the localized texts. On OK the typed value is written
 * into the transmitter item named by PWLevelItem_1 through an asynchronous WriteTxm. Its
 * completion callback closes the dialog through Finish with OK or Cancel. The eye button shows the
 * password in plain text only while it is pressed.
 */
#region Using directives

using System;

using System.Windows.Forms;

using C1.Win.C1Input;

using TelsaVan;
#endregion
namespace BrivaNo
{
    public partial class PasswordDialog : ChildRibbonForm
    {
        #region Private variables

        /// <summary>
        /// Section and keys passed to mLocalizer.GetText; every text in this dialog is read from
        /// the one section.
        /// </summary>
        private const string HSecPasswordDialog = "PasswordDialog";
        private const string HKeyFormTitle = "formTitle";
        private const string HKeyReadAccessDenied =  "readAccessDenied";
        private const string HKeyWriteAccessDenied = "writeAccessDenied";
        private const string HKeyClearPwRead = "clearPwRead";
        private const string HKeyClearPwWrite = "clearPwWrite";
        private const string HKeyButOK = "butOK";
        private const string HKeyButCancel = "butCancel";

        private WSD9Item mItem;
        private IWSD9Transmitter mTransmitter;
        private WSD9Utility.AccessDeniedEnum mMode;
        private bool mClearPW;

        private WSD9Localizer mLocalizer;
        private WSD9Settings mSettings;

        #endregion

        #region Construction
        /// <summary>
        /// Initializes the basic component and sets class fields.
        /// </summary>
        public PasswordDialog(IWSD9Transmitter transmitter, WSD9Item item, WSD9Utility.AccessDeniedEnum mode, ref bool clearPWState, WSD9Localizer localizer, WSD9Settings settings)
        {
            InitializeComponent();
            mTransmitter = transmitter;
            mItem = item;
            mMode = mode;
            // Only the incoming value is copied; after the dialog the caller reads the state from
            // ClearPasswordState.
            mClearPW = clearPWState;
            mLocalizer = localizer;
            mSettings = settings;
            // Must be set before RefreshForm, which copies it into txtPW, and the eye-button
            // handlers restore txtPW to this value.
            this.PasswordChar = '*';
            ChangeTheme();
            RefreshForm();
            
        }
        #endregion
        #region Refreshing of the form

        /// <summary>
        /// Sets the texts 
        /// </summary>
        /// <returns>always false</returns>
        private bool RefreshForm()
        {
            // set error state for error
            bool result = false;

            // With no transmitter or item the form keeps its designer texts such as "Label" and
            // "Check Box", and false is returned as on every other path.
            if ((mTransmitter == null) || (mItem == null))
            {
                return result;
            }

            this.Text = mLocalizer.GetText(HSecPasswordDialog, HKeyFormTitle);
            butCancel.Text = mLocalizer.GetText(HSecPasswordDialog, HKeyButCancel);
            butOK.Text = mLocalizer.GetText(HSecPasswordDialog, HKeyButOK);
            chkClearPW.Checked = mClearPW;
            // The checkbox is collapsed, so the user cannot change it and ModifyPassword copies
            // back the same value it was given here.
            chkClearPW.Visibility = C1.Win.C1InputPanel.Visibility.Collapsed;
            txtPW.PasswordChar = this.PasswordChar;

            // decide if write or read access was denied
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
        /// Changes the theme of the surface and all controls
        /// </summary>
        /// <remarks>Otherwise the child window would have the
        /// default grey colors even if the theme was changed.</remarks>
        private void ChangeTheme()
        {

            mSettings.SetWindowTheme(this);

        }
        #endregion

        #region Modifying of password

        /// <summary>
        /// Creates a Password and download it to transmitter
        /// </summary>
        /// <returns></returns>
        private bool ModifyPassword()
        {
            bool success = false;

            // The initial 142 is replaced by the PWLevelItem_1 ID before it is used.
            int itemID = 142;
            WSD9Item item = null;

            itemID = mTransmitter.PWLevelItem_1.ItemID;

            item = mTransmitter.Items.GetItem(itemID);

            if (item == null) return success;

            // The typed text is converted by WSD9Utility.lsCInt and stored in the item's first
            // variable, so the item needs at least one variable.
            item.Variables[0].Value = WSD9Utility.lsCInt(txtPW.Text);

            // A false return makes butOK_Click cancel at once; otherwise the dialog stays open
            // until OnModifyPasswordComplete calls Finish.
            success = mTransmitter.WriteTxm(item, OnModifyPasswordComplete);
            mClearPW = chkClearPW.Checked;
            return success;
        }

        /// <summary>
        /// Handles the WSD9 async communication event called when writing was finished.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnModifyPasswordComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Any result other than Ok closes the dialog with Cancel.
            if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                Finish(false);
                return;
            }
            Finish(true);

        }


        #endregion

        #region Clear Password

        /// <summary>
        /// Clears the password.
        /// </summary>
        /// <returns></returns>
        private bool ClearPassword()
        {
            // The base value of PWLevelItem_1 itself is set to 0, and that same item is then
            // written.
            mTransmitter.PWLevelItem_1.BaseValue = 0;

            return mTransmitter.WriteTxm(mTransmitter.PWLevelItem_1, OnClearPasswordComplete);
        }

        /// <summary>
        /// Handles the WSD9 event called when clearing the password was done.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClearPasswordComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            
            if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                Finish(false);
                return;
            }

            // Reached only on success; the item carried in the completed entry is handed to the
            // transmitter.
            mTransmitter.UpdatePassword(e.Entry.Item);

            Finish(true);
        }

        #endregion

        /// <summary>
        /// Diese Funktion beendet den Dialog
        /// </summary>
        /// <param name="success"></param>
        /// <returns></returns>
        public bool Finish(bool success)
        {
            // Setting DialogResult on a modal form closes it: true gives OK and false gives
            // Cancel, and the flag is returned unchanged.
            if (success)
                DialogResult = DialogResult.OK;
            else
                DialogResult = DialogResult.Cancel;

            return success;
        }


        #region Eventhandlers

        private void butOK_Click(object sender, EventArgs e)
        {
            // butOK has no DialogResult of its own, so without this line a write that could not be
            // started would leave the dialog open.
            if (!ModifyPassword())
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void butPasswordVisible_MouseDown(object sender, MouseEventArgs e)
        {
            // '\0' disables masking, so the text is shown in plain form while the button is held
            // down.
            txtPW.PasswordChar = '\0';
        }

        private void butPasswordVisible_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the button restores the mask, so the text is not left visible when the mouse
            // is released elsewhere.
            txtPW.PasswordChar = PasswordChar;
        }

        private void butPasswordVisible_MouseUp(object sender, MouseEventArgs e)
        {
            txtPW.PasswordChar = PasswordChar;

        }
        #endregion

        #region properties

        /// <summary>
        /// Holds the constructor value until ModifyPassword copies the checkbox state into it.
        /// </summary>
        public bool ClearPasswordState
        {
            get { return mClearPW; }
        }

        public char PasswordChar { get; set; }
        #endregion

    }
}
