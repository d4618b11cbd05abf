/*
 * Shows a registration form for first name, last name, e-mail and company, plus a read-only
 * hardware string from WSD9SystemInfo. The fields are prefilled from saved settings, and empty
 * values fall back to the Windows registered owner and organization. Every visible text is looked
 * up through the localizer by section and key. Each required box is checked when it loses focus
 * and again on Register. SaveUser copies the trimmed values into the public properties and sets
 * DialogResult to OK only when all four boxes are filled.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using TelsaVan;
using SolsaVio;

namespace WSD9UpdateLib
{
    public partial class WSD9RegistrationDialog : ChildRibbonForm
    {
        #region Constants

        /// <summary>
        /// Section and key names passed to Localizer.GetText. HSec values pick the section and HKey
        /// values the entry within it, so they must match the entries the localizer holds.
        /// </summary>
        public const string HSecApplication = "Application";
        public const string HKeyButMsgBoxButtonNames = "butMsgBoxButtonNames";

        public const string HSecForm = "Registration";
        public const string HKeyTitle = "FormTitle";
        public const string HKeyHeaderTitle = "HeaderTitle";
        public const string HKeyHeaderDescription = "HeaderDescription";
        public const string HKeyFirstNameLabel = "FirstNameLabel";
        public const string HKeyLastNameLabel = "LastNameLabel";
        public const string HKeyCompanyNameLabel = "CompanyNameLabel";
        public const string HKeyEmailLabel = "EmailLabel";
        public const string HKeyHWInfoLabel = "HWInfoLabel";
        public const string HKeyCancelButtonText = "CancelButtonText";
        public const string HKeyRegisterButtonText = "RegisterButtonText";

        public const string HKeyFirstNameRequired = "FirstNameRequired";
        public const string HKeyLastNameRequired = "LastNameRequired";
        public const string HKeyCompanyNameRequired = "CompanyNameRequired";
        public const string HKeyEmailAddressRequired = "EmailAddressRequired";
        public const string HKeyHwInfoRequired = "HwInfoRequired";

        public const string HKeyUserDataHeader = "UserDataHeader";
        #endregion

        #region Constructors

        /// <summary>
        /// Order matters here. Localizer must be set before ChangeTheme, whose SetLanguage call
        /// reads every text through it. Setttings must be set before ShowUserDetails, which reads
        /// the saved user from it.
        /// </summary>
        public WSD9RegistrationDialog(WSD9Localizer localizer, WSD9Settings settings, VisualStyle visualStyle)
        {
            InitializeComponent();
            Localizer = localizer;
            Setttings = settings;
            VisualStyle = visualStyle;
            ChangeTheme();
            ShowUserDetails();
        }

        public void SetLanguage()
        {
            this.Text = GetText(HKeyTitle);
            whInfo.DescriptionText = GetText(HKeyHeaderDescription);
            whInfo.TitleText = GetText(HKeyHeaderTitle);
            ighUserData.Text = GetText(HKeyUserDataHeader);
            lblFirstName.Text = GetText(HKeyFirstNameLabel);
            lblLastName.Text = GetText(HKeyLastNameLabel);
            lblCompany.Text = GetText(HKeyCompanyNameLabel);
            lblEmail.Text = GetText(HKeyEmailLabel);
            lblHwInfo.Text = GetText(HKeyHWInfoLabel);
            butCancel.Text = GetText(HKeyCancelButtonText);
            butRegister.Text = GetText(HKeyRegisterButtonText);
        }

        private void ChangeTheme()
        {
            ConfigManager.SetWindowTheme(this);
            SetLanguage();
        }

        #endregion

        #region Public properties

        public WSD9Localizer Localizer { get; private set; }
        public WSD9Settings Setttings { get; private set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Company { get; set; }
        public string EmailAddress { get; set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Looks up key in the Registration section. The overloads below do the same for the
        /// Application section or for any section given.
        /// </summary>
        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }

        private string GetText(string section, string key)
        {
            return Localizer.GetText(section, key);
        }

        /// <summary>
        /// Saved settings win, and only empty values fall back to the registry.
        /// WSD9SystemInfo.Initialize queries the hardware only on its first call in the process.
        /// </summary>
        public void ShowUserDetails()
        {
            string firstName = Setttings.RegisteredUserFirstName;
            string lastName = Setttings.RegisteredUserLastName;
            string company = Setttings.RegisteredUserCompanyName;
            string email = Setttings.RegisteredUserEmail;

            WSD9SystemInfo.Initialize();
            string hwInfo = WSD9SystemInfo.MotherboardInfo;

            WSD9Registry reg = new WSD9Registry();

            // Load from registery
            if (string.IsNullOrEmpty(company))
            {
                company = reg.WindowsRegisteredOrganization;
            }

            string registeredOwner = string.Empty;
            // If either name is missing, both names are rebuilt from the registered owner, so a
            // saved first name is replaced when only the last name is missing. An empty owner
            // leaves the saved values as they were.
            if (string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(lastName))
            {
                registeredOwner = reg.WindowsRegisteredOwner;
                if (!string.IsNullOrEmpty(registeredOwner))
                {
                    // The owner is split on spaces with empty entries dropped, so "Alpha Beta
                    // Gamma" gives three entries and the third is ignored. Under UI culture hu-HU
                    // the first word is the last name (lastName Alpha, firstName Beta); any other
                    // culture name, including plain "hu", gives firstName Alpha, lastName Beta.
                    string[] names = registeredOwner.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (names.Length >= 2)
                    {
                        if (Thread.CurrentThread.CurrentUICulture.Name == "hu-HU")
                        {
                            lastName = names[0];
                            firstName = names[1];
                        }
                        else
                        {
                            firstName = names[0];
                            lastName = names[1];
                        }
                    }
                    else if (names.Length == 1)
                    {
                        // A single word such as "Alpha" becomes the last name; an owner made only
                        // of spaces reaches the branch below and clears both names.
                        lastName = names[0];
                        firstName = string.Empty;
                    }
                    else
                    {
                        lastName = string.Empty;
                        firstName = string.Empty;
                    }
                }
            }

            // Each box is validated right after it is filled, so missing values show their error
            // text as soon as the form opens.
            txtCompany.Text = company;
            ValidateTextBox(txtCompany, HKeyCompanyNameRequired);

            txtEmail.Text = email;
            ValidateTextBox(txtEmail, HKeyEmailAddressRequired);

            txtFirstName.Text = firstName;
            ValidateTextBox(txtFirstName, HKeyFirstNameRequired);

            txtLastName.Text = lastName;
            ValidateTextBox(txtLastName, HKeyLastNameRequired);

            txtHwInfo.Text = hwInfo;
            txtHwInfo.ReadOnly = true;
        }

        /// <summary>
        /// Only null or empty text fails, so text made only of spaces counts as filled. errorText
        /// is a localizer key, not the message itself.
        /// </summary>
        private bool ValidateTextBox(C1.Win.C1InputPanel.InputTextBox textBox, string errorText)
        {
            bool isValid = false;
            if (string.IsNullOrEmpty(textBox.Text))
            {
                textBox.ErrorText = GetText(errorText);
                isValid = false;
            }
            else
            {
                textBox.ErrorText = string.Empty;
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// The &amp;&amp; chain stops at the first empty box, so only that box gets its error text
        /// refreshed. For example, with both names empty only the first-name box is marked.
        /// Trimming happens after validation.
        /// </summary>
        private bool SaveUser()
        {
            bool isValid = ValidateTextBox(txtFirstName, HKeyFirstNameRequired)
                && ValidateTextBox(txtLastName, HKeyLastNameRequired)
                && ValidateTextBox(txtEmail, HKeyEmailAddressRequired)
                && ValidateTextBox(txtCompany, HKeyCompanyNameRequired);

            if (isValid)
            {
                FirstName = txtFirstName.Text.Trim();
                LastName = txtLastName.Text.Trim();
                Company = txtCompany.Text.Trim();
                EmailAddress = txtEmail.Text.Trim();

                // Setting DialogResult on a form shown with ShowDialog closes it; on failure the
                // dialog stays open.
                this.DialogResult = DialogResult.OK;
            }
            return isValid;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Setting e.Cancel keeps focus in an empty box. The designer turns CausesValidation off
        /// for the Cancel button, so it can still close the dialog.
        /// </summary>
        private void txtFirstName_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = !ValidateTextBox(txtFirstName, HKeyFirstNameRequired);
        }
        private void txtLastName_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = !ValidateTextBox(txtLastName, HKeyLastNameRequired);
        }
        private void txtEmail_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = !ValidateTextBox(txtEmail, HKeyEmailAddressRequired);
        }
        private void txtCompany_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = !ValidateTextBox(txtCompany, HKeyCompanyNameRequired);
        }

        /// <summary>
        /// Register is also the form's AcceptButton, so Enter runs the same check; the outcome
        /// reaches the caller through DialogResult.
        /// </summary>
        private void butRegister_Click(object sender, EventArgs e)
        {
            SaveUser();
        }
        #endregion

    }
}
