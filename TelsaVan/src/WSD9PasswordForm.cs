/*
 * Presents a password dialog that either checks the entered password or, after Modify is pressed,
 * changes it to a new one typed twice. The constructor applies theme, culture and localized texts,
 * then lays out the controls for the current state through ShowPassword. Mode decides whether the
 * OK button runs CheckUserPassword or ModifyUserPassword. Both report their outcome only through
 * DialogResult or the error texts on the boxes. RetryCount persists across OK presses and counts
 * down wrong entries until the form cancels itself.
 */
namespace TelsaVan
{
    using System;
    using System.Windows.Forms;

    using C1.Win.C1InputPanel;
    using C1.Win.C1Ribbon;

    using TelsaVan.Properties;

    public partial class WSD9PasswordForm : ChildRibbonForm
    {
        #region Constants

        /// <summary>
        /// Number of wrong passwords allowed before the form cancels; see the countdown in
        /// CheckUserPassword.
        /// </summary>
        private const int defRetryCount = 3;

        /// <summary>
        /// HSecForm is the localization section and also the form's Name in the designer, and
        /// several key constants below double as control Names there, so renaming one changes both.
        /// </summary>
        public const string HSecForm = "WSD9PasswordForm";
        public const string HKeyFormTitle = "FormTitle";
        public const string HKeylblInfo = "lblInfo";
        public const string HKeylblPassword = "lblPassword";
        public const string HKeylblNewPassword = "lblNewPassword";
        public const string HKeylblConfirmPassword = "lblConfirmPassword";
        public const string HKeyModifyButton = "ModifyButton";
        public const string HKeyOkButton = "OkButton";
        public const string HKeyCancelButton = "CancelButton";
        public const string HKeyMsgWrongPassword = "MsgWrongPassword";
        public const string HKeyMsgDifferentPassword = "MsgDifferentPassword";
        public const string HKeyMsgEmptyPassword = "MsgEmptyPassword";
        public const string HKeyModifyButtonTTip = "ModifyButtonTTip";
        public const string HKeybutPasswordVisibleTTip = "butPasswordVisibleTTip";
        public const string HKeyclearPasswordLinkLabel = "clearPasswordLinkLabel";
        #endregion

        #region Constructors

        public WSD9PasswordForm(WSD9Settings settings, WSD9Localizer localizer)
        {
            // Controls must exist before anything below touches them. Settings and Localizer must
            // be assigned before ChangeTheme, which reads Settings directly and Localizer through
            // SetLanguage.
            InitializeComponent();

            Settings = settings;
            Localizer = localizer;

            RetryCount = defRetryCount;
            // This character is restored to the three boxes when the eye button is released; the
            // designer starts them with the same '*'.
            PasswordChar = '*';

            // Mode must be set before ShowPassword, which chooses its layout from it.
            Mode = ModeEnum.EnterPassord;

            VisualStyle = Settings.UIVisualStyle;
            ChangeTheme();

            ShowPassword();
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Only ModifyButton_Click switches to ModifyPassword, and nothing in the form switches
        /// back.
        /// </summary>
        private enum ModeEnum
        {
            EnterPassord,
            ModifyPassword,
        }

        private void SetLanguage()
        {
            Text = GetText(HKeyFormTitle);

            lblInfo.Text = GetText(HKeylblInfo);
            lblPassword.Text = GetText(HKeylblPassword);
            lblNewPassword.Text = GetText(HKeylblNewPassword);
            lblConfirmPassword.Text = GetText(HKeylblConfirmPassword);
            OkButton.Text = GetText(HKeyOkButton);
            CloseButton.Text = GetText(HKeyCancelButton);
            ModifyButton.Text = GetText(HKeyModifyButton);
            ModifyButton.ToolTipText = GetText(HKeyModifyButtonTTip);
            butPasswordVisible.ToolTipText = GetText(HKeybutPasswordVisibleTTip);
            clearPasswordLinkLabel.Text = GetText(HKeyclearPasswordLinkLabel);
        }

        private string GetText(string section, string key)
        {
            return Localizer.GetText(section, key);
        }

        /// <summary>
        /// Looks a key up in the HSecForm section; for example, GetText(HKeyOkButton) asks the
        /// localizer for section WSD9PasswordForm, key OkButton.
        /// </summary>
        private string GetText(string key)
        {
            return GetText(WSD9PasswordForm.HSecForm, key);
        }
        
        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Settings.UICultureName);

            SetLanguage();
        }

        /// <summary>
        /// Lays out three states. With a password set in EnterPassord mode, the current box and
        /// Modify are shown. With a password set in ModifyPassword mode, the new and confirm boxes
        /// are shown and Modify is hidden. With no password, only the password box appears, with no
        /// Modify and no Remove link. Every state empties the new and confirm boxes.
        /// </summary>
        private void ShowPassword()
        {
            if (Settings.IsPasswordSet())
            {
                // txtPassword stays visible and keeps its text here, because ModifyUserPassword
                // passes it as the current password.
                if (Mode == ModeEnum.ModifyPassword)
                {
                    txtConfirmPassword.Text = string.Empty;
                    txtConfirmPassword.Visibility = Visibility.Visible;
                    lblConfirmPassword.Visibility = Visibility.Visible;
                    txtNewPassword.Text = string.Empty;
                    txtNewPassword.Visibility = Visibility.Visible;
                    lblNewPassword.Visibility = Visibility.Visible;

                    ModifyButton.Visibility = Visibility.Hidden;
                    txtNewPassword.Focus();
                }
                else
                {
                    txtConfirmPassword.Text = string.Empty;
                    txtConfirmPassword.Visibility = Visibility.Hidden;
                    lblConfirmPassword.Visibility = Visibility.Hidden;
                    txtNewPassword.Text = string.Empty;
                    txtNewPassword.Visibility = Visibility.Hidden;
                    lblNewPassword.Visibility = Visibility.Hidden;

                    ModifyButton.Visibility = Visibility.Visible;

                    txtPassword.Focus();
                }
                clearPasswordLinkLabel.Visible = true;
            }
            else
            {
                // With no password stored, the main box is emptied too, unlike the other two
                // states.
                txtPassword.Text = String.Empty;
                txtPassword.Focus();

                txtConfirmPassword.Text = string.Empty;
                txtConfirmPassword.Visibility = Visibility.Hidden;
                lblConfirmPassword.Visibility = Visibility.Hidden;
                txtNewPassword.Text = string.Empty;
                txtNewPassword.Visibility = Visibility.Hidden;
                lblNewPassword.Visibility = Visibility.Hidden;

                ModifyButton.Visibility = Visibility.Hidden;

                clearPasswordLinkLabel.Visible = false;
            }
        }

        /// <summary>
        /// Returns true only when Settings accepts the trimmed text. The caller ignores the result
        /// and relies on DialogResult, which closes the form when it is shown as a dialog.
        /// </summary>
        private bool CheckUserPassword()
        {
            bool bPwValid = false;

            // A blank or whitespace-only entry is passed on as an empty string and cancels at
            // once, without using up a retry.
            if (string.IsNullOrEmpty(txtPassword.Text.Trim()))
            {
                Settings.CheckPassword(string.Empty);
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                bPwValid = false;
                return bPwValid;
            }

            if (Settings.CheckPassword(txtPassword.Text.Trim()))
            {
                bPwValid = true;
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                // With the default of 3, the first wrong entry leaves 2 and shows the error text,
                // and the second leaves 1. The third reaches 0, which cancels and closes the form.
                RetryCount--;
                if (RetryCount > 0)
                {
                    txtPassword.ErrorText = GetText(HKeyMsgWrongPassword);
                }
                else
                {
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.Close();
                }
            }

            return bPwValid;
        }

        /// <summary>
        /// Both new boxes must be non-blank and equal after trimming, so " abc" and "abc " match.
        /// DialogResult becomes OK only when ChangeReferencePassword returns true for the trimmed
        /// current and new texts.
        /// </summary>
        private bool ModifyUserPassword()
        {
            bool bPwModdified = false;
            // Will set new password

            if (string.IsNullOrEmpty(txtNewPassword.Text.Trim()) || string.IsNullOrEmpty(txtConfirmPassword.Text.Trim()))
            {
                txtNewPassword.ErrorText = GetText(HKeyMsgEmptyPassword);
                txtConfirmPassword.ErrorText = GetText(HKeyMsgEmptyPassword);
                return bPwModdified;
            }
            // Earlier error texts are cleared before comparing, so only this attempt's messages
            // remain.
            txtNewPassword.ErrorText = string.Empty;
            txtConfirmPassword.ErrorText = string.Empty;
            if (txtNewPassword.Text.Trim().Equals(txtConfirmPassword.Text.Trim(), StringComparison.CurrentCulture))
            {
                if (Settings.ChangeReferencePassword(txtPassword.Text.Trim(), txtNewPassword.Text.Trim()))
                {
                    bPwModdified = true;
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    // A change refused by Settings shows the same message as a mismatch.
                    txtNewPassword.ErrorText = GetText(HKeyMsgDifferentPassword);
                    txtConfirmPassword.ErrorText = GetText(HKeyMsgDifferentPassword);
                }
            }
            else
            {
                txtNewPassword.ErrorText = GetText(HKeyMsgDifferentPassword);
                txtConfirmPassword.ErrorText = GetText(HKeyMsgDifferentPassword);
            }

            return bPwModdified;
        }

        /// <summary>
        /// Makes the same empty-string check as a blank entry in CheckUserPassword, then cancels
        /// the dialog.
        /// </summary>
        private void ClearPassword()
        {
            Settings.CheckPassword(String.Empty);
            DialogResult = System.Windows.Forms.DialogResult.Cancel;            
        }
        
        #endregion

        #region Properties

        public WSD9Localizer Localizer { get; set; }

        public WSD9Settings Settings { get; set; }

        /// <summary>
        /// Public, so a caller may change it after construction. With 1 or less, the first wrong
        /// entry cancels, since the test after decrementing is RetryCount &gt; 0.
        /// </summary>
        public int RetryCount { get; set; }

        public char PasswordChar { get; set; }

        private ModeEnum Mode { get; set; }

        #endregion

        #region Event Handlers

        private void ModifyButton_Click(object sender, EventArgs e)
        {
            Mode = ModeEnum.ModifyPassword;
            ShowPassword();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (Mode == ModeEnum.EnterPassord)
            {
                CheckUserPassword();
            }
            else
            {
                ModifyUserPassword();
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {

        }

        private void butPasswordVisible_Click(object sender, EventArgs e)
        {
            // Pressed follows the toggle that CheckOnClick enables in the designer. '\0' makes the
            // boxes show plain text, and releasing the button restores the PasswordChar property.
            if (butPasswordVisible.Pressed)
            {
                txtPassword.PasswordChar = '\0';
                txtConfirmPassword.PasswordChar = '\0';
                txtNewPassword.PasswordChar = '\0';
            }
            else
            {
                txtPassword.PasswordChar = this.PasswordChar;
                txtConfirmPassword.PasswordChar = this.PasswordChar;
                txtNewPassword.PasswordChar = this.PasswordChar;
            }
        }

        private void clearPasswordLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ClearPassword();
        }


        #endregion
    }
}
