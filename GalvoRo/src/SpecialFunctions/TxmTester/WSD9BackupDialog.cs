/*
 * A modal choice dialog that asks whether to back up new constants, restore the original ones or
 * do nothing, and reports the choice through BackupResult alongside DialogResult. The constructor
 * builds the controls, starts BackupResult at DoNothing, then applies the window theme and loads
 * localized texts through ChangeTheme and SetLanguage. Each button handler records its choice and
 * then sets DialogResult, which ends ShowDialog so the caller can read BackupResult.
 */
using System;
using System.Windows.Forms;
using SolsaVio;
using TelsaVan;

namespace GalvoRo.SpecialFunctions.TxmTester
{
    public partial class WSD9BackupDialog : ChildRibbonForm
    {
        /// <summary>
        /// Backup and Restore come paired with DialogResult.OK, and DoNothing with Cancel.
        /// </summary>
        public enum BackupDialogEnum
        {
            DoNothing = 0,
            Backup = 1,
            Restore = 2,
        }
        #region Constants
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        private const string HSecForm = "WSD9BackupDialog";
        private const string HKeyfromTitle = "fromTitle";
        private const string HKeylblInfo = "lblInfo";
        private const string HKeybutBackupButtonText = "butBackupButtonText";
        private const string HKeybutBackupDescriptionText = "butBackupDescriptionText";
        private const string HKeybutRestoreButtonText = "butRestoreButtonText";
        private const string HKeybutRestoreDescriptionText = "butRestoreDescriptionText";
        private const string HKeybutCancel = "butCancel";

        #endregion
        #region Availability

        public WSD9BackupDialog(WSD9Localizer localizer)
        {
            InitializeComponent();

            // Must be assigned before ChangeTheme, because SetLanguage reads every text through
            // Localizer.
            Localizer = localizer;
            // Stays DoNothing if the dialog is closed without pressing a button, such as by the
            // window's close box.
            BackupResult = BackupDialogEnum.DoNothing;
            ChangeTheme();
        }

        public void SetLanguage()
        {
            // Each visible string replaces the designer's English default with the text for its
            // key in this form's own section.
            this.Text = GetText(HKeyfromTitle);
            lblInfo.Text = GetText(HKeylblInfo);
            butBackup.ButtonText = GetText(HKeybutBackupButtonText);
            butBackup.DescriptionText = GetText(HKeybutBackupDescriptionText);
            butRestore.ButtonText = GetText(HKeybutRestoreButtonText);
            butRestore.DescriptionText = GetText(HKeybutRestoreDescriptionText);
            butCancel.Text = GetText(HKeybutCancel);
        }

        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }

        private void ChangeTheme()
        {
            ConfigManager.SetWindowTheme(this);
            SetLanguage();
        }

        #endregion
        #region Properties

        public WSD9Localizer Localizer { get; set; }
        public BackupDialogEnum BackupResult { get; set; }

        #endregion
        #region Form Events

        private void butBackup_Click(object sender, EventArgs e)
        {
            BackupResult = BackupDialogEnum.Backup;
            // Setting DialogResult on a modal form closes it, and ShowDialog returns OK.
            DialogResult = DialogResult.OK;
        }

        private void butRestore_Click(object sender, EventArgs e)
        {
            BackupResult = BackupDialogEnum.Restore;
            DialogResult = DialogResult.OK;
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            BackupResult = BackupDialogEnum.DoNothing;
            DialogResult = DialogResult.Cancel;
        }
        #endregion

    }
}
