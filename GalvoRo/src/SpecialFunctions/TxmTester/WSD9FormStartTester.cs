/*
 * Start dialog where the user picks a task, either a new test, opening a test, opening a recent
 * file, printing a report or closing. Each handler records the choice in Task, sets
 * TransmitterTests.FullFileName (a path, or empty when no file is chosen yet) and ends the dialog
 * by setting DialogResult. The recent-file grid rows carry a WSD9RecentDocument in UserData, which
 * GetCurrentDocument reads back for the double-click and print paths. The caller must assign
 * TransmitterTests before the form loads, because Load reaches GetText, which reads
 * TransmitterTests.Localizer.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using TelsaVan;
using SolsaVio;
using GalvoRo.SpecialFunctions.TxmTester.Controls;

namespace GalvoRo.SpecialFunctions.TxmTester
{
    public partial class WSD9FormStartTester : ChildRibbonForm
    {
        /// <summary>
        /// Only Localizer and Settings are set here; TransmitterTests stays null until the caller
        /// assigns it.
        /// </summary>
        public WSD9FormStartTester(WSD9Localizer localizer, WSD9Settings settings)
        {
            InitializeComponent();
            Localizer = localizer;
            Settings = settings;
        }

        /// <summary>
        /// The saved window position is restored first, then the theme, culture and captions are
        /// applied.
        /// </summary>
        private void WSD9FormStartTester_Load(object sender, EventArgs e)
        {
            Settings.LoadWindowPosition(this);
            ChangeTheme();
        }

        /// <summary>
        /// Saving on FormClosed stores the position whichever button or path closed the form.
        /// </summary>
        private void WSD9FormStartTester_FormClosed(object sender, FormClosedEventArgs e)
        {
            Settings.SaveWindowPosition(this);
        }

        private void WSD9FormStartTester_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        void SetLanguage()
        {
            Text = GetText(HKeyformTitle);
            lblTasks.Text = GetText(HKeylblTasks);
            butNewProject.ButtonText = GetText(HKeybutNewProject);
            butNewProject.DescriptionText = GetText(HKeybutNewProjectDesc);
            butOpen.ButtonText = GetText(HKeybutOpen);
            butOpen.DescriptionText = GetText(HKeybutOpenDesc);
            butPrintReport.ButtonText = GetText(HKeybutPrintReport);
            butPrintReport.DescriptionText = GetText(HKeybutPrintReportDesc);
            butClose.Text = GetText(HKeybutClose);
        }

        /// <summary>
        /// Lookups use the localizer held by TransmitterTests, not the Localizer property, under
        /// this form's own section.
        /// </summary>
        string GetText(string key)
        {
            return TransmitterTests.Localizer.GetText(HSecForm, key);
        }

        string GetTextApp(string key)
        {
            return TransmitterTests.Localizer.GetText(HSecApplication, key);
        }

        /// <summary>
        /// The thread culture is switched before SetLanguage, so the captions are fetched under the
        /// configured culture.
        /// </summary>
        void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.UICultureName);
            SetLanguage();
        }

        /// <summary>
        /// Returns null when no row is selected (Row is -1), the index is past the last row, or the
        /// row's UserData is not a WSD9RecentDocument.
        /// </summary>
        public WSD9RecentDocument GetCurrentDocument()
        {
            WSD9RecentDocument wsFile = null;
            if (fgRecentFiles.Row >= 0 && fgRecentFiles.Row < fgRecentFiles.Rows.Count)
            {
                var row = fgRecentFiles.Rows[fgRecentFiles.Row];
                if (row != null && row.UserData != null)
                {
                    wsFile = row.UserData as WSD9RecentDocument;
                }
            }

            return wsFile;
        }

        const string HSecApplication = @"Application";
        const string HKeybutMsgBoxButtonNames = @"butMsgBoxButtonNames";

        const string HSecForm = @"WSD9FormStartTester";
        const string HKeyformTitle = @"formTitle";
        const string HKeylblTasks = @"lblTasks";
        const string HKeybutNewProject = @"butNewProject";
        const string HKeybutNewProjectDesc = @"butNewProjectDesc";
        const string HKeybutOpen = @"butOpen";
        const string HKeybutOpenDesc = @"butOpenDesc";
        const string HKeybutPrintReport = @"butPrintReport";
        const string HKeybutPrintReportDesc = @"butPrintReportDesc";
        const string HKeylblRecentFiles = @"lblRecentFiles";
        const string HKeybutClose = @"butClose";
        const string HKeymsgRecentDocumentError = @"msgRecentDocumentError";

        public WSD9Settings Settings { get; set; }
        public WSD9Localizer Localizer { get; set; }
        public WSD9TransmitterTests TransmitterTests { get; set; }
        public C1FlexGrid Grid
        {
            get { return fgRecentFiles; }
        }

        /// <summary>
        /// The caller reads this from Task after the dialog closes to decide what to do next.
        /// </summary>
        public enum TaskEnum
        {
            NoTaks = 0,
            OpenRecentDocument = 1,
            OpenDocument = 2,
            CreateNewDocument = 3,
            PrintDocument = 4
        }

        public TaskEnum Task { get; set; }
        public WSD9RecentDocument RecentDocument { get; set; }

        /// <summary>
        /// Column 1 is painted by hand. The cell text is split on CRLF or '|', and empty pieces are
        /// dropped. The first piece is drawn bold and the rest regular, each one a fixed line
        /// height lower. For example, "Test A\r\nC:\\t.txm" becomes "Test A" in bold at top and the
        /// path one line below.
        /// </summary>
        private void fgRecentFiles_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Col == 1)
            {
                e.DrawCell(DrawCellFlags.Border);
                e.DrawCell(DrawCellFlags.Background);

                // An empty cell keeps only the border and background drawn above.
                if (String.IsNullOrEmpty(e.Text))
                {
                    return;
                }

                var g = e.Graphics;
                var texts = e.Text.Replace("\r\n", "|").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                var left = e.Bounds.Left + 2;
                var top = e.Bounds.Top + 2;

                var fontRegular = new Font(fgRecentFiles.Font, FontStyle.Regular);
                var fontBold = new Font(fgRecentFiles.Font, FontStyle.Bold);

                StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap);

                SizeF size = new SizeF();
                if (texts.Length > 0)
                    size = g.MeasureString(texts[0], fontBold);

                if (texts.Length > 1)
                {
                    g.MeasureString(texts[1], fontRegular);
                }

                // Every line moves down by the height of the bold first line, so the regular lines
                // use the same spacing.
                var height = (int) size.Height;
                Rectangle rectangle;

                var i = 0;
                Brush textBrush;
                // The selected row uses the highlight text colour so that it stays readable on the
                // selection background.
                if (e.Row == fgRecentFiles.Row)
                {
                    textBrush = new SolidBrush(SystemColors.HighlightText);
                }
                else
                {
                    textBrush = new SolidBrush(fgRecentFiles.ForeColor);
                }

                foreach (var text in texts)
                {
                    if (i == 0)
                    {
                        rectangle = new Rectangle(left, top, e.Bounds.Width, e.Bounds.Height);
                        e.Graphics.DrawString(text, fontBold, textBrush, rectangle, stringFormat);
                    }
                    else
                    {
                        rectangle = new Rectangle(left, top, e.Bounds.Width, e.Bounds.Height);
                        e.Graphics.DrawString(text, fontRegular, textBrush, rectangle, stringFormat);
                    }

                    i++;
                    top += height;
                }
            }
        }

        /// <summary>
        /// The entry is first removed from both the list and the grid. If the file still exists, it
        /// is put back at index 0 and the list is saved, which moves it to the top, and the dialog
        /// closes with OK. If the file is missing, it stays removed, no save happens here, an error
        /// naming its title is shown, and the dialog stays open.
        /// </summary>
        private void fgRecentFiles_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            RecentDocument = GetCurrentDocument();
            if (RecentDocument != null)
            {
                TransmitterTests.RecentDocuments.Remove(RecentDocument);
                TransmitterTests.RecentDocuments.RemoveDocumentFromGrid(RecentDocument);
                if (File.Exists(RecentDocument.FullFilePath))
                {
                    TransmitterTests.RecentDocuments.Insert(0, RecentDocument);
                    TransmitterTests.RecentDocuments.InsertDocumentToGrid(RecentDocument);
                    TransmitterTests.RecentDocuments.Save();
                    TransmitterTests.FullFileName = RecentDocument.FullFilePath;
                    Task = TaskEnum.OpenRecentDocument;
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    HtmlMessageBox msgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                    string text = string.Format(GetText(HKeymsgRecentDocumentError), RecentDocument.Title);
                    string title = Text;
                    msgBox.Show(this, text, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// FullFileName is cleared because no file exists yet for a new test.
        /// </summary>
        private void butNewProject_Click(object sender, EventArgs e)
        {
            TransmitterTests.FullFileName = String.Empty;
            Task = TaskEnum.CreateNewDocument;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The path is left empty so that the caller picks the file after the dialog closes.
        /// </summary>
        private void butOpen_Click(object sender, EventArgs e)
        {
            TransmitterTests.FullFileName = String.Empty;
            Task = TaskEnum.OpenDocument;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Printing acts on the selected recent document. With no valid selection, nothing changes
        /// and the dialog stays open.
        /// </summary>
        private void butPrintReport_Click(object sender, EventArgs e)
        {
            RecentDocument = GetCurrentDocument();
            if (RecentDocument != null)
            {
                TransmitterTests.FullFileName = RecentDocument.FullFilePath;
                Task = TaskEnum.PrintDocument;
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// The dialog closes with Cancel and NoTaks, and FullFileName is cleared so that no earlier
        /// path is passed on.
        /// </summary>
        private void butClose_Click(object sender, EventArgs e)
        {
            TransmitterTests.FullFileName = String.Empty;
            Task = TaskEnum.NoTaks;
            DialogResult = DialogResult.Cancel;
        }
    }
}
