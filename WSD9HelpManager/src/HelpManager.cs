/*
 * Resolves a culture-specific help file beside the executable and opens it through Windows Forms
 * Help, at the index, the contents, the search pane, or a topic chosen per form. Each show method
 * gets its path from GetAbsoluteHelpFileName and then checks the file itself. If the file is
 * missing it returns false without opening anything, and otherwise it returns true after calling
 * Help.ShowHelp. ExecutablePath, HelpFolderName, HelpBaseFileName and Settings must be set before
 * any show call.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using TelsaVan;

namespace WSD9HelpManager
{
    public class HelpManager
    {
        public bool ShowIndex()
        {
            bool done = false;

            string fileName = this.GetAbsoluteHelpFileName();
            if ( File.Exists( fileName ) == true )
            {
                // A new Form is created here only to act as the owner control that Help.ShowHelp
                // requires.
                Control control = new Form();

                Help.ShowHelp( control, fileName, HelpNavigator.Index );
                done = true;
            }

            return done;
        }

        public bool ShowTableOfContents()
        {
            bool done = false;

            string fileName = this.GetAbsoluteHelpFileName();
            if ( File.Exists( fileName ) == true )
            {
                Control control = new Form();

                Help.ShowHelp( control, fileName, HelpNavigator.TableOfContents );
                done = true;
            }

            return done;
        }

        public bool ShowSearch()
        {
            bool done = false;

            string fileName = this.GetAbsoluteHelpFileName();
            if ( File.Exists( fileName ) == true )
            {
                Control control = new Form();

                // The Find navigator with an empty parameter opens the search pane.
                Help.ShowHelp( control, fileName, HelpNavigator.Find, String.Empty );
                done = true;
            }

            return done;
        }

        public string HelpNodeName { get; set; }
        public string HelpBaseFileName { get; set; }
        public string HelpFolderName { get; set; }
        public string ExecutablePath { get; set; }

        public WSD9Settings Settings { get; set; }
        public WSD9Localizer Localizer { get; set; }

        public bool ShowHelp( Form form )
        {
            bool done = false;

            // A null form returns false before any path is resolved.
            if ( form == null )
            {
                return done;
            }

            string fileName = this.GetAbsoluteHelpFileName();
            if ( File.Exists( fileName ) == true )
            {
                // The topic comes from Localizer, keyed by the form's Name and HelpNodeName, so
                // Localizer must be set.
                string helpTopic = Localizer.GetHelpTopic( form.Name, this.HelpNodeName );

                Help.ShowHelp( form, fileName, helpTopic );
                done = true;
            }

            return done;
        }

        public bool ShowHelp( Form form, KeyEventArgs e )
        {
            // Only a bare F1 press counts. With Alt, Shift or Ctrl held, the method returns false
            // without opening help. The && operators short-circuit, so help opens only when the
            // key test passes first. Shown help marks the key handled, so no other KeyPreview
            // handler (the main window's for an MDI child) shows its own topic as well.
            return
                (
                (e.KeyCode == Keys.F1) &&
                (e.Alt == false && e.Shift == false && e.Control == false) &&
                (this.ShowHelp( form ) == true) &&
                (e.Handled = true)
                );
        }

        public string GetAbsoluteHelpDirectoryName()
        {
            // GetDirectoryName drops the file name, so C:\App\app.exe with HelpFolderName "Help"
            // gives C:\App\Help.
            return Path.Combine( Path.GetDirectoryName( this.ExecutablePath ), this.HelpFolderName );
        }

        public string GetAbsoluteHelpFileName()
        {
            string fileName = String.Empty;

            // With UICultureName "de-DE" and HelpBaseFileName "app.chm", this gives
            // C:\App\Help\de-DE\app.chm.
            fileName = Path.Combine( Path.Combine( this.GetAbsoluteHelpDirectoryName(), this.Settings.UICultureName ), this.HelpBaseFileName );

            // A missing culture file, or an exception from the check, falls back to the en-US
            // path. That fallback is not checked here, so callers return false if it is missing
            // too.
            try
            {
                if ( File.Exists( fileName ) == false )
                {
                    fileName = this.GetDefaulteHelpFileName();
                }
            }
            catch
            {
                fileName = this.GetDefaulteHelpFileName();
            }

            return fileName;
        }

        public string GetDefaulteHelpFileName()
        {
            return Path.Combine( Path.Combine( this.GetAbsoluteHelpDirectoryName(), "en-US" ), this.HelpBaseFileName );
        }
    }
}
