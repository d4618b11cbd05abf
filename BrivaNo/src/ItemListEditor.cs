/*
 * Hosts the item list editor control in a dialog with OK and Cancel buttons. The constructor hands
 * the control the transmitters, the selected transmitter, the item list and the calibration
 * folder, and passes on the active language and visual style. Settings and Localizer drive the
 * window theme, the localized texts and the window position, which is restored on Load and written
 * back on FormClosed. OK and Cancel only set DialogResult, and ItemList exposes the list given to
 * the constructor.
 */
#pragma warning disable 1591

using System;
using System.Windows.Forms;

namespace BrivaNo
{
    public partial class ItemListEditor : TelsaVan.ChildRibbonForm
    {
        #region Constructor

        /// <summary>
        /// Order matters here. InitializeComponent must run first because ChangeTheme writes the
        /// button texts. Settings and Localizer must be assigned before ChangeTheme, which reads
        /// both. ItemList is assigned before Install, which receives it through the property.
        /// </summary>
        public ItemListEditor(TelsaVan.WSD9ItemList itemList, TelsaVan.WSD9Transmitters transmitters, TelsaVan.IWSD9Transmitter transmitter, TelsaVan.WSD9Settings settings, TelsaVan.WSD9Localizer localizer)
            : base()
        {
            InitializeComponent();
 
            this.Settings = settings;
            this.Localizer = localizer;
            this.ChangeTheme();

            this.ItemList = itemList;
            this.itmListEditor.Install(transmitters, transmitter, this.ItemList, this.Settings.AppFolderCalibration);
            this.itmListEditor.SetLanguage(this.Localizer.Languages.ActiveLanguageID, this.Localizer.FileName, HSecForm, Settings.UIVisualStyle);
        }

        /// <summary>
        /// Load and FormClosed are paired, so the position saved when the dialog closes is applied
        /// again the next time it loads.
        /// </summary>
        private void ItemListEditor_Load(object sender, EventArgs e)
        {
            this.Settings.LoadWindowPosition(this);
        }

        private void ItemListEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Settings.SaveWindowPosition(this);
        }

        #endregion Constructor

        #region Properties

        public TelsaVan.WSD9ItemList ItemList
        {
            get;
            set;
        }
        public TelsaVan.WSD9Localizer Localizer
        {
            get;
            set;
        }
        public TelsaVan.WSD9Settings Settings
        {
            get;
            set;
        }

        #endregion Properties

        #region Internal helper methods

        /// <summary>
        /// Replaces the designer texts of the title and both buttons with values looked up under
        /// the form section HSecForm.
        /// </summary>
        private void SetLanguage()
        {
            this.Text = GetText(HKeyfromTitle);
            this.butOK.Text = GetText(HKeybutOK);
            this.butCancel.Text = GetText(HKeybutCancel);
        }
        private string GetText(string key)
        {
            return this.Localizer.GetText(HSecForm, key);
        }
        private string GetTextApp(string key)
        {
            return this.Localizer.GetText(HSecApplication, key);
        }
        /// <summary>
        /// Applies the theme from Settings first and then the localized texts, so both Settings and
        /// Localizer must already be set.
        /// </summary>
        private void ChangeTheme()
        {
            this.Settings.SetWindowTheme(this);
            this.SetLanguage();
        }

        #endregion Internal helper methods

        #region Event Handler - Controls

        /// <summary>
        /// Setting DialogResult on a modal form closes it, so both buttons end a ShowDialog call
        /// with the matching result. Enter also reaches this handler because the designer makes
        /// butOK the AcceptButton.
        /// </summary>
        private void butOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        private void butCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        private void ItemListEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1
                && e.Alt == false
                && e.Shift == false)
            {
                if (e.Control == false)
                {
                }
            }
        }

        #endregion Event Handler - Controls

        #region Constants

        /// <summary>
        /// Form section of the localization ini file.
        /// </summary>
        private const string HSecForm = "ItemListEditor";
        /// <summary>
        /// Form title.
        /// </summary>
        private const string HKeyfromTitle = "fromTitle";
        /// <summary>
        /// Application section of the localization ini file.
        /// </summary>
        private const string HSecApplication = "Application";

        /// <summary>
        /// OK
        /// </summary>
        private const string HKeybutOK = "butOK";
        /// <summary>
        /// Cancel
        /// </summary>
        private const string HKeybutCancel = "butCancel";

        /// <summary>
        /// Display the HelpSection "Main";
        /// </summary>
        public const string HKeyHelpMain = "HelpMain";

        #endregion Constants

    }
}

#pragma warning restore 1591
