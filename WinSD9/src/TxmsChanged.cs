/*
 * Asks whether changed transmitters should be saved, listing each one in a checked list where
 * every row starts checked. The constructor fills the list and picks singular or plural wording
 * for the question. On Load, the theme, culture and captions are applied and the window position
 * is restored. Yes rebuilds Transmitters from the checked rows and returns DialogResult.Yes. No
 * and Cancel return their own results and leave Transmitters as the empty list from the
 * constructor, so the caller should check DialogResult before reading Transmitters.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using TelsaVan;
using WSD9Wizard;

#endregion


namespace WinSD9
{
    public partial class TxmsChanged : ChildRibbonForm
    {
        #region Constants

        const string HSecForm = "TxmsChanged";
        const string HkeyFormTitle = "FormTitle";
        const string HkeySaveQuestion = "SaveQuestion";
        const string HkeySaveQuestionMore = "SaveQuestionMore";
        const string HkeySaveQuestionTip = "SaveQuestionTip";

        public const string HKeyHelpMain = "HelpMain";

        #endregion

        #region Constructors

        public TxmsChanged(List<IWSD9Transmitter> transmitters)
        {
            InitializeComponent();

            // Starts empty so that a No or Cancel answer yields an empty list rather than null.
            Transmitters = new List<IWSD9Transmitter>();

            ShowTransmitters(transmitters);
        }

        #endregion




        #region Event_Handlers

        void TxmsChanged_Load(object sender, EventArgs e)
        {
            ChangeTheme();

            WinSD9Globals.Settings.LoadWindowPosition(this);
        }

        void TxmsChanged_FormClosed(object sender, FormClosedEventArgs e)
        {
            WinSD9Globals.Settings.SaveWindowPosition(this);
        }

        #endregion

        #region Language

        void SetLanguage()
        {
            Text = GetText(HkeyFormTitle);
            YesDialogButton.Text = GetTextApp("butYes");
            NoDialogButton.Text = GetTextApp("butNo");
            CancelDialogButton.Text = GetTextApp("butCancel");
            YesDialogButton.Focus();
        }

        void ChangeTheme()
        {
            WinSD9Globals.Settings.SetWindowTheme(this);//apply C1 theme
            Thread.CurrentThread.CurrentCulture = new CultureInfo(WinSD9Globals.Settings.UICultureName);
            SetLanguage();
        }

        string GetText(string key)
        {
            return WinSD9Globals.Localizer.GetText(HSecForm, key);
        }

        string GetTextApp(string key)
        {
            return WinSD9Globals.Localizer.GetText("Application", key);
        }

        string GetText(string section, string key)
        {
            return WinSD9Globals.Localizer.GetText(section, key);
        }

        #endregion

        #region Members

        public List<TelsaVan.IWSD9Transmitter> Transmitters { get; set; } // References to transmitters that are to be saved

        #endregion

        #region Methods

        void ShowTransmitters(List<IWSD9Transmitter> transmitters)
        {
            foreach(IWSD9Transmitter Tx in transmitters)
            {
                // Each row reads as the title followed by the type name in parentheses.
                // YesButton_Click later turns this text back into a transmitter index, so changing
                // the format can change which transmitter is saved.
                string txItem = string.Format("{0} ({1})", Tx.TitleForList, Tx.GetType().Name);

                TransmittersListBox.Items.Add(txItem, true);
            }

            if (TransmittersListBox.Items.Count > 0)
            {
                TransmittersListBox.SelectedIndex = 0;
            }

            // One row gets the SaveQuestion text and two or more get SaveQuestionMore. An empty
            // list also falls to SaveQuestion and leaves no row selected.
            if (TransmittersListBox.Items.Count > 1)
            {
                QuestionLabel.Text = string.Format("{0}", GetText(HkeySaveQuestionMore));
            }
            else
            {
                QuestionLabel.Text = string.Format("{0}", GetText(HkeySaveQuestion));
            }
        }

        #endregion
        #region Event Handlers

        void YesButton_Click(object sender, EventArgs e)
        {
            // Rebuilt on each Yes click. With no rows checked, the result is still Yes with an
            // empty list.
            Transmitters = new List<IWSD9Transmitter>();

            foreach (object obj in TransmittersListBox.Items )
            {
                int index = TransmittersListBox.Items.IndexOf(obj);

                if( TransmittersListBox.GetItemChecked(index) )
                {
                    // WSD9Utility.lsCGetNumberInt turns the row text back into a number, and one
                    // is subtracted to give a zero-based index, so a result of 3 picks transmitter
                    // index 2. The lookup goes to WinSD9Globals.Transmitters, not to the list
                    // passed to the constructor.
                    int txNum = WSD9Utility.lsCGetNumberInt(obj.ToString()) - 1;

                    // add a tranmitter that is checked in the list box

                    Transmitters.Add(WinSD9Globals.Transmitters.GetTransmitter(txNum));
                }
            }

            this.DialogResult = DialogResult.Yes;
        }

        void NoButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
        }

        void CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        void TxmsChanged_KeyDown(object sender, KeyEventArgs e)
        {
            WinSD9Globals.HelpManager.ShowHelp(this, e);
        }

        #endregion
    }
}
