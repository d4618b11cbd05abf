/*
 * Hosts a dual graph control under a ribbon and passes every ribbon command straight to that
 * control. The constructor builds the controls, applies the theme and the localized captions, and
 * then initializes the graph with the global settings, localizer, transmitters, a layout file and
 * a report definition path. After that it restores the docking layout and keeps the window caption
 * equal to the graph's text. On closing, the graph decides whether the close may go ahead. Only a
 * close that goes ahead saves the window position and the docking layout to the same file the
 * constructor read.
 */
using System;
using System.IO;
using System.Windows.Forms;

using C1.Win.C1Ribbon;

using TelsaVan;

namespace WinSD9
{
    /// <summary>
    /// The program's graph window: BrateTra's dual graph and data logger on the transmitters, with
    /// ribbon buttons for its graph files, Excel export, report and logger.
    /// </summary>
    public class GraphForm : ChildRibbonForm
    {
        #region Constants

        /// <summary>
        /// Localizer section that GetText passes with every key below. Each key equals the Name
        /// given to the control it labels in InitializeComponent.
        /// </summary>
        private const string HSecForm = "GraphForm";
        private const string HKeyrtabGraph = "rtabGraph";
        private const string HKeyrgrpFile = "rgrpFile";
        private const string HKeyrgrpLogger = "rgrpLogger";
        private const string HKeyrbutNew = "rbutNew";
        private const string HKeyrbutOpen = "rbutOpen";
        private const string HKeyrbutSave = "rbutSave";
        private const string HKeyrbutSaveAs = "rbutSaveAs";
        private const string HKeyrbutExport = "rbutExport";
        private const string HKeyrbutPrint = "rbutPrint";
        private const string HKeyrbutStart = "rbutStart";
        private const string HKeyrbutPause = "rbutPause";
        private const string HKeyrbutStop = "rbutStop";

        #endregion Constants

        /// <summary>
        /// The graph is initialized as BrivaNo's WSD9FormGraph does it: theme first, then the
        /// program's settings, localizer, transmitters, layout file and report definition, on an
        /// empty item list that the wizard or an opened file fills. A new graph shows, and saves,
        /// both charts.
        /// </summary>
        public GraphForm()
        {
            InitializeComponent();
            WinSD9Globals.Settings.SetWindowTheme(this);
            SetLanguage();

            // The layout path passed here is the same one RestoreDockingTabLayout reads below and
            // GraphForm_FormClosing writes. The report definition path is built under the folder
            // returned by GetMyDocumentsDirectory. The item list is created with this form as its
            // argument and set to dual graph mode.
            dgGraph.Initialize(WinSD9Globals.Settings, WinSD9Globals.Localizer, WinSD9Globals.Transmitters, LayoutFileName,
                               WinSD9Globals.Settings.UIVisualStyle,
                               Path.Combine(WinSD9Globals.GetMyDocumentsDirectory(), WinSD9Globals.WinSD9_GRAPHREPORTDEF_FILENAME),
                               new WSD9ItemList(this) { GraphMode = WSD9ItemList.GraphModeEnum.DualGraph });
            // Reads the docking arrangement from the file that the closing handler saves, so the
            // panel layout carries over between openings.
            dgGraph.RestoreDockingTabLayout(this, LayoutFileName);
            dgGraph.SetBlackAndWhiteChart();

            // The graph names the window after its file; a close it deferred for a running
            // logger comes back through OnClose.
            Text = dgGraph.Text;
            // The assignment above sets the caption once. This handler keeps it in step with every
            // later change of the graph's text.
            dgGraph.TextChanged += (sender, e) => Text = dgGraph.Text;
            // Close raises GraphForm_FormClosing again, so CanClose is asked once more before the
            // window really closes.
            dgGraph.OnClose += (sender, e) => Close();
        }

        /// <summary>
        /// Exposes the hosted graph so other code can drive it directly.
        /// </summary>
        public BrateTra.lsDualGraph GraphControl
        {
            get { return dgGraph; }
        }

        /// <summary>
        /// Built again on each access from AppFolderGraph, so a changed graph folder setting
        /// applies to the next restore or save of the layout.
        /// </summary>
        private static string LayoutFileName
        {
            get { return Path.Combine(WinSD9Globals.Settings.AppFolderGraph, WinSD9Globals.WinSD9_GRAPHLAYOUT_FILENAME); }
        }

        #region Form events

        /// <summary>
        /// Pairs with SaveWindowPosition in GraphForm_FormClosing, which saves the position only
        /// when a close goes ahead.
        /// </summary>
        private void GraphForm_Load(object sender, EventArgs e)
        {
            WinSD9Globals.Settings.LoadWindowPosition(this);
        }

        /// <summary>
        /// CanClose asks to save a changed graph; it holds the window open when the user cancels,
        /// or until a running logger has stopped.
        /// </summary>
        private void GraphForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A true result cancels the close and returns early. Window position and layout are
            // therefore saved only when the form actually closes.
            if (dgGraph.CanClose())
            {
                e.Cancel = true;
                return;
            }
            WinSD9Globals.Settings.SaveWindowPosition(this);
            dgGraph.SaveDockingTabLayout(this, LayoutFileName);
        }

        #endregion Form events

        #region Ribbon event handlers

        /// <summary>
        /// The ribbon handlers keep no state of their own. Each one forwards to the graph control,
        /// which owns the file and logger state.
        /// </summary>
        private void rbutNew_Click(object sender, EventArgs e) { dgGraph.ShowGrapWizard(); }
        private void rbutOpen_Click(object sender, EventArgs e) { dgGraph.OpenGraph(); }
        private void rbutSave_Click(object sender, EventArgs e) { dgGraph.SaveGraph(); }
        private void rbutSaveAs_Click(object sender, EventArgs e) { dgGraph.SaveGraphAs(); }
        private void rbutExport_Click(object sender, EventArgs e) { dgGraph.ExportGraph(); }
        private void rbutPrint_Click(object sender, EventArgs e) { dgGraph.PrintGraph(); }
        private void rbutStart_Click(object sender, EventArgs e) { dgGraph.LoggerStart(); }
        private void rbutPause_Click(object sender, EventArgs e) { dgGraph.LoggerPause(); }
        private void rbutStop_Click(object sender, EventArgs e) { dgGraph.LoggerStop(); }

        #endregion Ribbon event handlers

        /// <summary>
        /// Fills ribbon captions from the localizer. It runs from the constructor after
        /// InitializeComponent, because the controls must exist first.
        /// </summary>
        private void SetLanguage()
        {
            rtabGraph.Text = GetText(HKeyrtabGraph);
            rgrpFile.Text = GetText(HKeyrgrpFile);
            rgrpLogger.Text = GetText(HKeyrgrpLogger);
            rbutNew.Text = GetText(HKeyrbutNew);
            rbutOpen.Text = GetText(HKeyrbutOpen);
            rbutSave.Text = GetText(HKeyrbutSave);
            rbutSaveAs.Text = GetText(HKeyrbutSaveAs);
            rbutExport.Text = GetText(HKeyrbutExport);
            rbutPrint.Text = GetText(HKeyrbutPrint);
            rbutStart.Text = GetText(HKeyrbutStart);
            rbutPause.Text = GetText(HKeyrbutPause);
            rbutStop.Text = GetText(HKeyrbutStop);
        }

        /// <summary>
        /// Every lookup uses the single HSecForm section.
        /// </summary>
        private string GetText(string key)
        {
            return WinSD9Globals.Localizer.GetText(HSecForm, key);
        }

        #region Designer

        private C1Ribbon ribbon;
        private RibbonTab rtabGraph;
        private RibbonGroup rgrpFile;
        private RibbonGroup rgrpLogger;
        private RibbonButton rbutNew;
        private RibbonButton rbutOpen;
        private RibbonButton rbutSave;
        private RibbonButton rbutSaveAs;
        private RibbonButton rbutExport;
        private RibbonButton rbutPrint;
        private RibbonButton rbutStart;
        private RibbonButton rbutPause;
        private RibbonButton rbutStop;
        private BrateTra.lsDualGraph dgGraph;

        /// <summary>
        /// Builds a ribbon button with a large image and attaches its click handler before the
        /// button is placed in any group.
        /// </summary>
        private RibbonButton CreateButton(string name, System.Drawing.Image image, EventHandler click)
        {
            RibbonButton button = new RibbonButton();
            button.Name = name;
            button.LargeImage = image;
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Builds one tab holding a file group and a logger group. The graph fills the client area.
        /// It is added before the ribbon, so under WinForms docking order the ribbon takes its edge
        /// first and the filled control gets the rest. BeginInit and EndInit bracket the ribbon
        /// setup, and layout is suspended until the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.ribbon = new C1Ribbon();
            this.rtabGraph = new RibbonTab();
            this.rgrpFile = new RibbonGroup();
            this.rgrpLogger = new RibbonGroup();
            this.rbutNew = CreateButton("rbutNew", global::WinSD9.Properties.Resources.newDoc, this.rbutNew_Click);
            this.rbutOpen = CreateButton("rbutOpen", global::WinSD9.Properties.Resources.Open32x32, this.rbutOpen_Click);
            this.rbutSave = CreateButton("rbutSave", global::WinSD9.Properties.Resources.save, this.rbutSave_Click);
            this.rbutSaveAs = CreateButton("rbutSaveAs", global::WinSD9.Properties.Resources.save, this.rbutSaveAs_Click);
            this.rbutExport = CreateButton("rbutExport", global::WinSD9.Properties.Resources.Excel, this.rbutExport_Click);
            this.rbutPrint = CreateButton("rbutPrint", global::WinSD9.Properties.Resources.itemView, this.rbutPrint_Click);
            this.rbutStart = CreateButton("rbutStart", global::WinSD9.Properties.Resources.largeStart, this.rbutStart_Click);
            this.rbutPause = CreateButton("rbutPause", global::WinSD9.Properties.Resources.PauseHS, this.rbutPause_Click);
            this.rbutStop = CreateButton("rbutStop", global::WinSD9.Properties.Resources.StopHS, this.rbutStop_Click);
            this.dgGraph = new BrateTra.lsDualGraph();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.Name = "ribbon";
            this.ribbon.Tabs.Add(this.rtabGraph);
            this.rtabGraph.Name = "rtabGraph";
            this.rtabGraph.Groups.Add(this.rgrpFile);
            this.rtabGraph.Groups.Add(this.rgrpLogger);
            this.rgrpFile.Name = "rgrpFile";
            this.rgrpFile.Items.Add(this.rbutNew);
            this.rgrpFile.Items.Add(this.rbutOpen);
            this.rgrpFile.Items.Add(this.rbutSave);
            this.rgrpFile.Items.Add(this.rbutSaveAs);
            this.rgrpFile.Items.Add(this.rbutExport);
            this.rgrpFile.Items.Add(this.rbutPrint);
            this.rgrpLogger.Name = "rgrpLogger";
            this.rgrpLogger.Items.Add(this.rbutStart);
            this.rgrpLogger.Items.Add(this.rbutPause);
            this.rgrpLogger.Items.Add(this.rbutStop);
            // 
            // dgGraph
            // 
            this.dgGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgGraph.Name = "dgGraph";
            // 
            // GraphForm
            // 
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.dgGraph);
            this.Controls.Add(this.ribbon);
            this.Name = "GraphForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GraphForm_FormClosing);
            this.Load += new System.EventHandler(this.GraphForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Designer
    }
}
