/*
 * Offers three ways to proceed and exposes the user's pick through Mode. The constructor builds
 * the controls, presets Mode to Close, then replaces each caption with localized text looked up
 * under the form's Name. Pressing OK maps the checked radio button to Mode and sets DialogResult
 * to OK.
 */
using System;
using System.Windows.Forms;

using TelsaVan;



namespace WinSD9.Misc
{
    public partial class COMPortErrorForm : ChildRibbonForm
    {
        private const string HKeyformTitle = "formTitle";
        private const string HKeylblInfo = "lblInfo";
        private const string HKeygrpOptions = "grpOptions";
        private const string HKeyrdbutContinue = "rdbutContinue";
        private const string HKeyrdbutSimulation = "rdbutSimulation";
        private const string HKeyrdbutClose = "rdbutClose";



        public enum ModeEnum { Continue, ContinueWithSimulation, Close };


        public COMPortErrorForm()
        {
            InitializeComponent();
            // Result kept if the dialog is dismissed without OK, such as by the title-bar close
            // box, even though Continue is preselected.
            Mode = COMPortErrorForm.ModeEnum.Close;

            // Must follow InitializeComponent, which creates the controls whose text is
            // overwritten here.
            SetLanguage();
        }


        private void SetLanguage()
        {
            Text = GetText(HKeyformTitle);          //Title
            lblInfo.Text = GetText(HKeylblInfo);
            grpOptions.Text = GetText(HKeygrpOptions);
            rdbutContinue.Text = GetText(HKeyrdbutContinue);
            rdbutSimulation.Text = GetText(HKeyrdbutSimulation);
            rdbutClose.Text = GetText(HKeyrdbutClose);
            // The OK caption comes from the shared Application section, not this form's section.
            butOK.Text = GetTextApp("butOK");
        }

        private String GetText(string section, string key)
        {
            return WinSD9Globals.Localizer.GetText(section, key);
        }


        private String GetText(string key)
        {
            return WinSD9Globals.Localizer.GetText(this.Name, key);
        }

        private String GetTextApp(string key)
        {
            return WinSD9Globals.Localizer.GetText("Application", key);
        }

        //---------------
        // Handle OK
        private void HandleOKPressed()
        {
            // If neither of the first two buttons is checked, Close is chosen.
            if (rdbutContinue.Checked)
                Mode = ModeEnum.Continue;
            else
            {
                if (rdbutSimulation.Checked)
                    Mode = ModeEnum.ContinueWithSimulation;
                else
                    Mode = ModeEnum.Close;
            }

            // For a dialog shown with ShowDialog, this closes it and hands OK to the caller, which
            // then reads Mode.
            DialogResult = DialogResult.OK;
        }

        public ModeEnum Mode { get; private set; }

        private void butOK_Click(object sender, EventArgs e)
        {
            HandleOKPressed();
        }
    }
}
