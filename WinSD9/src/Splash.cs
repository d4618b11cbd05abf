using System;
using System.Windows.Forms;

namespace WinSD9
{
    /// <summary>
    /// The start-up window shown while the program loads its settings, localization and
    /// transmitters. It is built before the localizer exists, so it shows the assembly's title and
    /// version; the start-up fills LoadInfo once the localizer is loaded, and the main window
    /// closes the splash when it is shown.
    /// </summary>
    public partial class Splash : Form
    {
        public Splash()
        {
            InitializeComponent();

            Icon = WinSD9Globals.GetApplicationIcon();
            lblTitle.Text = WinSD9Globals.AssemblyTitle;
            lblVersion.Text = string.Format("V{0}", WinSD9Globals.AssemblyVersion);
            lblCopyright.Text = WinSD9Globals.AssemblyCopyright;
        }

        /// <summary>
        /// Start-up refreshes the splash while it keeps the UI thread busy. Under Mono the window
        /// and its controls are drawn only from their window events (map, expose), so these are
        /// handled here as well.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            Application.DoEvents();
        }
    }
}
