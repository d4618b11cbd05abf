/*
 * Fills an About dialog with localized text, assembly details and the list of available
 * transmitters when it is built. The constructor reads label and column texts from the localizer
 * as section/key pairs. It then adds one grid row per transmitter type with that type's assembly
 * version. Clicking the web-site label opens the localized link through Process.Start, and a
 * localized warning is shown if that throws. Because the designer sets KeyPreview, every key
 * pressed on the form goes to the help manager first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

using System.Text;
using System.Linq;

using TelsaVan;
using C1.Win.C1InputPanel;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using C1.Win.C1Ribbon;
using SolsaVio;

namespace WinSD9
{
    public partial class About : ChildRibbonForm
    {
        #region Constant declarations
        /// <summary>
        /// Each key is passed with a section constant to Localizer.GetText(section, key) to fetch
        /// localized text.
        /// </summary>
        public const string HKeyHelpMain = "HelpMain";
        public const string HKeymsgCouldNotStartBrowser = "msgCouldNotStartBrowser";
        // Help keys for the form
        public const string HSecAbout = "About";
        public const string HkeyAbout = "About";
        public const string HkeyVersion = "Version";
        public const string HkeyInstalledTxms = "InstalledTxms";
        public const string HkeycolNameTxm = "colNameTxm";
        public const string HkeycolNameVersion = "colNameVersion";

        public const string HkeyafsWebSiteName = "syrinexWebSiteName";
        public const string HkeyafsWebSiteLink = "syrinexWebSiteLink";
        public const string HkeyfmdWebSiteName = "fmdWebSiteName";
        public const string HkeyfmdWebSiteLink = "fmdWebSiteLink";
        public const string HkeyrfiWebSiteName = "rfiWebSiteName";
        public const string HkeyrfiWebSiteLink = "rfiWebSiteLink";
        public const string HSecApplication = "Application";
        public const string HkeyClose = "butClose";

        #endregion Local Constant Declarations


        public About()
        {
            InitializeComponent();
            ChangeTheme();

            StringBuilder sb = new StringBuilder();

            Text = String.Format(WinSD9Globals.Localizer.GetText(HSecAbout, HkeyAbout), WinSD9Globals.AssemblyTitle);
            // This replaces the localized title set just above, so the caption is the assembly
            // title followed by a fixed suffix.
            Text = String.Format("{0} - {1}", WinSD9Globals.AssemblyTitle, "Development Version");
            sb.AppendLine();
            string s = WinSD9Globals.Localizer.GetText(HSecAbout, HkeyVersion);
            // The localized Version text is used as a format string, and its {0} placeholder
            // receives AssemblyVersion.
            sb.AppendFormat(s, WinSD9Globals.AssemblyVersion);
            sb.AppendLine();
            sb.Append(WinSD9Globals.AssemblyCopyright);
            sb.AppendLine();
            lblInfo.Text = sb.ToString();

            // Setting Length to zero empties the builder, so it can be reused for the description
            // label.
            sb.Length = 0;
            sb.Append(WinSD9Globals.AssemblyDescription);
            sb.AppendLine();
            sb.Append(WinSD9Globals.VersionDate);
            sb.AppendLine();
            lblDescription.Text = sb.ToString();

            OKButton.Text = WinSD9Globals.Localizer.GetText(HSecApplication, HkeyClose);
            lblTransmitters.Text = WinSD9Globals.Localizer.GetText(HSecAbout, HkeyInstalledTxms);
            fgTransmitters.Cols[1].Caption = WinSD9Globals.Localizer.GetText(HSecAbout, HkeycolNameTxm);
            // Column 1 holds the transmitter type name and column 2 its version; column 0 keeps
            // the row number written in the loop below.
            fgTransmitters.Cols[2].Caption = WinSD9Globals.Localizer.GetText(HSecAbout, HkeycolNameVersion);

            // The grid starts with one header row, so the first added row has index 1; with two
            // transmitters, column 0 shows 1 and 2.
            foreach (KeyValuePair<string, System.Type> kvp
                         in WinSD9Globals.Transmitters.AvailableTransmitters)
            {
                Row rw = fgTransmitters.Rows.Add();
                fgTransmitters.SetData(rw.Index, 0, rw.Index);
                fgTransmitters.SetData(rw.Index, 1, kvp.Value.Name);
                fgTransmitters.SetData(rw.Index, 2, String.Format("V{0}",
                              kvp.Value.Assembly.GetName().Version.ToString()));
            }

            // Columns are sized only after all rows are added, so each width fits the longest name
            // or version.
            fgTransmitters.AutoSizeCols();

            picSWIcon.Image = WinSD9.Properties.Resources.RCTBadgerLogo;
            lnkWebSite.Text = WinSD9Globals.Localizer.GetText(HSecAbout, HkeyrfiWebSiteName);
        }

        #region Local Procedures
        private void ChangeTheme()
        {
            WinSD9Globals.Settings.SetWindowTheme(this);
        }

        void ShowWebSite()
        {
            try
            {
                // The link is a localized string, so a malformed or empty value makes
                // Process.Start throw and falls through to the warning box.
                System.Diagnostics.Process.Start(WinSD9Globals.Localizer.GetText(HSecAbout, HkeyrfiWebSiteLink));
            }
            catch
            {

                HtmlMessageBox hmb = new HtmlMessageBox(
                    WinSD9Globals.Localizer.GetText(HSecApplication, "butMsgBoxButtonNames"));
                string strMessage = WinSD9Globals.Localizer.GetText(HSecAbout, HKeymsgCouldNotStartBrowser);
                hmb.VisualStyle = VisualStyle;
                hmb.Show(this, strMessage, WinSD9Globals.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                hmb.Close();
            }
        }
        #endregion Local Procedures

        #region Events Handler
        private void lnkWebSite_MouseEnter(object sender, EventArgs e)
        {
            // A new Font is built from the current one with Underline style; MouseLeave rebuilds
            // it as Regular.
            lnkWebSite.Font = new System.Drawing.Font(lnkWebSite.Font, System.Drawing.FontStyle.Underline);
        }

        private void lnkWebSite_MouseLeave(object sender, EventArgs e)
        {
            lnkWebSite.Font = new System.Drawing.Font(lnkWebSite.Font, System.Drawing.FontStyle.Regular);
        }

        private void lnkWebSite_Click(object sender, EventArgs e)
        {
            ShowWebSite();
        }

        private void About_KeyDown(object sender, KeyEventArgs e)
        {
            WinSD9Globals.HelpManager.ShowHelp(this, e);
        }
        #endregion Events Hadler
    }
}
