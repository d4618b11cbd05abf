/*
 * Exercises the SolsaVio dialogs and the help lookup through their public members. A message box
 * is answered by a click that is queued before it opens. A three-page wizard is driven by button
 * clicks and direct calls while its events are logged. The help manager resolves a help file from
 * a culture read from a settings file in a temporary folder. Each test builds its own controls and
 * folder, so nothing is shared between tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SolsaVio;
using TelsaVan;
using WSD9HelpManager;
using WSD9Wizard;
using Xunit;

namespace RCTConsole.Tests
{
    public class SolsaVioTests
    {
        [Fact]
        public void HtmlMessageBoxReturnsTheButtonPressed()
        {
            // The click is queued before Show is called, because Show returns only with the
            // pressed button's result.
            Ui.WhenOpen<HtmlMessageBox>(box => Ui.Click(box, "No"));
            var result = new HtmlMessageBox().Show("Save <b>changes</b>?", "RCT Console", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            Assert.Equal(DialogResult.No, result);
        }

        [Fact]
        public void WizardStepsNextBackAndFinishWithItsEvents()
        {
            var wizard = new Wizard();
            var pages = new[] { new WizardPage(), new WizardPage(), new WizardPage { FinishPage = true } };
            wizard.Controls.AddRange(pages);
            wizard.Pages.AddRange(pages);
            wizard.PageIndex = 0;
            var steps = new List<string>();
            bool cancelBack = true, finished = false;
            // Each step logs the index of the page being left and the direction, so the first Next
            // logs "0 Next". Back is cancelled while cancelBack is true, which keeps the wizard on
            // page 1.
            wizard.WizardActivePageChanged += (s, e) => { steps.Add(e.PageIndex + " " + e.Direction); e.Cancel = e.Direction == WizardStepDirectionEnum.Back && cancelBack; };
            wizard.WizardFinished += (s, e) => finished = true;
            using (var form = new Form())
            {
                form.Controls.Add(wizard);
                form.Show();
                Ui.Pump();
                Ui.Click(wizard, "Next >");
                Assert.Equal(1, wizard.PageIndex);
                Ui.Click(wizard, "< Back");
                // The cancelled Back still logs "1 Back", so the expected list has that entry
                // twice.
                Assert.Equal(1, wizard.PageIndex);
                cancelBack = false;
                Ui.Click(wizard, "< Back");
                Assert.Equal(0, wizard.PageIndex);
                wizard.StepNext();
                wizard.StepNext();
                Assert.Equal(2, wizard.PageIndex);
                Assert.False(finished);
                // Finish on the FinishPage raises WizardFinished but logs no page change, so the
                // expected list stops at five steps.
                Ui.Click(wizard, "Finish");
                Assert.True(finished);
                Assert.Equal(new[] { "0 Next", "1 Back", "1 Back", "0 Next", "1 Next" }, steps);
            }
        }

        [Fact]
        public void HelpManagerFindsTheCultureFileElseEnglish()
        {
            using (var dir = new TestFolder())
            {
                foreach (var culture in new[] { "de-DE", "en-US" })
                {
                    Directory.CreateDirectory(Path.Combine(dir.Path, "Help", culture));
                    dir.File(Path.Combine("Help", culture, "help.chm"), "");
                }
                var help = new HelpManager
                {
                    Settings = new WSD9Settings(dir.File("winsd9.xml", "<Settings><Globalization UICultureName=\"de-DE\"/></Settings>")),
                    ExecutablePath = Path.Combine(dir.Path, "WinSD9.exe"),
                    HelpFolderName = "Help",
                    HelpBaseFileName = "help.chm",
                };
                Assert.Equal(Path.Combine(dir.Path, "Help", "de-DE", "help.chm"), help.GetAbsoluteHelpFileName());
                // No fr-FR folder exists, so the lookup falls back to the en-US file.
                help.Settings.UICultureName = "fr-FR";
                Assert.Equal(Path.Combine(dir.Path, "Help", "en-US", "help.chm"), help.GetAbsoluteHelpFileName());
            }
        }
    }
}
