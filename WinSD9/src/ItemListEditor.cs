/*
 * Hosts the WSD9ItemListEditor control in a modal OK/Cancel dialog for editing one item list. The
 * constructor builds the controls and applies the theme, culture and localized captions. It then
 * gives the embedded editor the transmitters, the chosen transmitter and the list, and that
 * control does the editing. The window position is restored on load and saved on close. OK and
 * Cancel only set DialogResult, which the caller reads.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;


using TelsaVan;
using WSD9Wizard;

namespace WinSD9
{
    public partial class ItemListEditor : ChildRibbonForm
    {
        #region Constants

        /// <summary>
        /// This is the Localizer section for this form's own strings. It is also passed to the
        /// embedded editor, so the editor's captions come from the same section.
        /// </summary>
        const string HSecForm = "ItemListEditor";

        const string HKeyfromTitle = "fromTitle";

        const string HSecApplication = "Application";

        public const string HKeyHelpMain = "HelpMain";

        #endregion
        #region Constructor

        public ItemListEditor(WSD9ItemList itemList, WSD9Transmitters transmitters, IWSD9Transmitter transmitter)
        {
            // ChangeTheme must run after InitializeComponent, because SetLanguage writes to butOK
            // and butCancel, which are created there.
            InitializeComponent();
            ChangeTheme(); //WSD9 Theme

            ItemList = itemList;

            // Init the editor

            itmListEditor.Install(transmitters, transmitter, ItemList, WinSD9Globals.Settings.AppFolderTxmBrowser);

            itmListEditor.SetLanguage(WinSD9Globals.Localizer.Languages.ActiveLanguageID, WinSD9Globals.GetLocalizerFileFullPath(), HSecForm,
                WinSD9Globals.Settings.UIVisualStyle); //Controls Resources

        }

        #endregion
        #region Events

        void ItemListEditor_Load(object sender, EventArgs e)
        {
            WinSD9Globals.Settings.LoadWindowPosition(this);
        }

        void ItemListEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            WinSD9Globals.Settings.SaveWindowPosition(this);
        }

        /// <summary>
        /// The designer sets KeyPreview, so keys pressed inside the embedded editor also reach the
        /// help manager.
        /// </summary>
        void ItemListEditor_KeyDown(object sender, KeyEventArgs e)
        {
            WinSD9Globals.HelpManager.ShowHelp(this, e);
        }

        #endregion
        
        #region Language

        void SetLanguage()
        {
            Text = GetText(HKeyfromTitle);
            butOK.Text = GetTextApp("butOK");
            butCancel.Text = GetTextApp("butCancel");
        }

        string GetText(string key)
        {
            return WinSD9Globals.Localizer.GetText(HSecForm, key);
        }

        string GetTextApp(string key)
        {
            return WinSD9Globals.Localizer.GetText(HSecApplication, key);
        }

        private void ChangeTheme()
        {
            WinSD9Globals.Settings.SetWindowTheme(this);//apply C1 theme
            // The culture is set on the whole UI thread, so it stays in effect for other forms
            // after this dialog closes.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(WinSD9Globals.Settings.UICultureName);
            SetLanguage();
        }

        #endregion 

        #region Propoerties

        WSD9ItemList ItemList { get; set; }

        #endregion

        #region Event Handlers

        void butOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;         
        }        

        void butCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        #endregion
    }
}
