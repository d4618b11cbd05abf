namespace GalvoRo.SpecialFunctions.TxmTester {
    partial class WSD9FormTxmTester {
        private const string HSecApplication = "Application";
        private const string HSecForm = "WSD9FormTxmTester";

        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
        private const string HKeyFormTitle = "formTitle";
        private const string HKeyformTitleNoFile = "formTitleNoFile";

        private const string HKeytxtUntitledTests = "txtUntitledTests";

        private const string HKeydlgCalibrationChangedSave = "dlgCalibrationChangedSave";
        private const string HKeysaveTxmTesterTitle = "saveTxmTesterTitle";
        private const string HKeyopenTxmTesterTitle = "openTxmTesterTitle";
        private const string HKeyfilterTxmTesterFiles = "filterTxmTesterFiles";

        private const string HKeybutNewProjectTTip = "butNewProjectTTip";
        private const string HKeybutOpenProjectTTip = "butOpenProjectTTip";
        private const string HKeybutSaveProjectTTip = "butSaveProjectTTip";
        private const string HKeybutSaveProjectAsTTip = "butSaveProjectAsTTip";
        private const string HKeybutExportToExcelTTip = "butExportToExcelTTip";
        private const string HKeybutPrintReportTTip = "butPrintReportTTip";

        private const string HKeybutAutoTestTTip = "butAutoTestTTip";
        private const string HKeybutAbortAutoTestTTip = "butAbortAutoTestTTip";

        private const string HKeyexportTestTitle = "exportTestTitle";
        private const string HKeyfilterTestExportFiles = "filterTestExportFiles";
        private const string HKeyexportReportSheetName = "exportReportSheetName";
        private const string HKeyerrCouldNotExportHistory = "errCouldNotExportHistory";
        private const string HKeyerrCouldNotFindExcel = "errCouldNotFindExcel";
        private const string HKeymsgCanNotCloseNow = "msgCanNotCloseNow";

        private const string HKeyPassedTestCount = "txtPassedTestCount";
        private const string HKeyFailedTestCount = "txtFailedTestCount";
        private const string HKeyNotTestedYetCount = "txtNotTestedYetCount";
        private const string HKeyOveralQualificationTTip = "txtOveralQualificationTTip";

        /// <summary>
        ///  0 Test label (in IMC it is optional, may be null)
        /// </summary>
        public const int labelColumn = 0;

        /// <summary>
        /// 1 Test data (it can be measured data, fixed data, etc..)
        /// </summary>
        public const int dataColumn = 1;

        /// <summary>
        /// 2 Data unit (v.g.: V, μA, Hz, etc.)
        /// </summary>
        public const int unitColumn = 2;

        // IMC Analog Input Test Column Indexes

        public const int runColumn       = 0;
        public const int beforeTestColumn = 1;
        public const int afterTestColumn  = 2;
        public const int phaseShiftColumn = 3;

        /// <summary>
        /// IMC Phase Check Test Column indexes
        /// </summary>
        public const int simulatorColumn       = 1;
        public const int transmitterColumn     = 2;
        public const int phaseErrorColumn      = 3;
        public const int phaseNoteColumn       = 4;

        // IMC Temperature Sensor Test Column Indexes
        
        public const int tempResistorColumn     =  0;
        public const int tempMeasuredColumn     =  1;
        public const int tempReferenceColumn    =  2;
        public const int tempVerificationColumn =  3;
        public const int tempErrorColumn        =  4;
        public const int tempNoteColumn         =  5;
        
        // IMC Drive Software adjust Test Column Indexes

        public const int driveLabelColumn =  0;
        public const int driveValueColumn = 1;
        public const int driveUnitColumn  = 2;
        public const int driveNoteColumn  = 3;

        // IMC Current Input Test Column Indexes

        public const int currentRunColumn       = 0;
        public const int currentReferenceColumn = 1;
        public const int currentMeasuredColumn  = 2;
        public const int currentErrorColumn     = 3;
        public const int currentNoteColumn      = 4;

        // IMC AnalogIn Test Column Indexes

        public const int anaInRunColumn       = 0;
        public const int anaInReferenceColumn = 1;
        public const int anaInMeasuredColumn  = 2;
        public const int anaInErrorColumn     = 3;
        public const int anaInNoteColumn      = 4;

        // IMC FrequencyOut Test Column Indexes

        public const int freqOutRunColumn       = 0;
        public const int freqOutReferenceColumn = 1;
        public const int freqOutMeasuredColumn  = 2;
        public const int freqOutErrorColumn     = 3;
        public const int freqOutNoteColumn      = 4;

        // IMC Dig IO Test Column Indexes
        public const int digIOLabelColumn         = 0;
        public const int digIOTest1Column         = 1;
        public const int digIOTest2Column         = 2;
        public const int digIOTest3Column         = 3;
        public const int digIOTest4Column         = 4;
        public const int digIOQualificationColumn = 5;

        private const string defTxmTestsFileExtension = "tstx";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9FormTxmTester));
            this.sizerTxmTester = new C1.Win.C1Sizer.C1Sizer();
            this.lblQualification = new C1.Win.C1Input.C1Label();
            this.ipanButtons = new C1.Win.C1InputPanel.C1InputPanel();
            this.butNewProject = new C1.Win.C1InputPanel.InputButton();
            this.butOpenProject = new C1.Win.C1InputPanel.InputButton();
            this.butSaveProject = new C1.Win.C1InputPanel.InputButton();
            this.butSaveProjectAs = new C1.Win.C1InputPanel.InputButton();
            this.butExportToExcel = new C1.Win.C1InputPanel.InputButton();
            this.inputLabel1 = new C1.Win.C1InputPanel.InputLabel();
            this.butAutoTest = new C1.Win.C1InputPanel.InputButton();
            this.butAbortAutoTest = new C1.Win.C1InputPanel.InputButton();
            this.lblTestTitle = new C1.Win.C1Input.C1Label();
            this.panTest = new System.Windows.Forms.Panel();
            this.tbarMenu = new C1.Win.C1Command.C1TopicBar();
            this.imgListTestIcons = new System.Windows.Forms.ImageList(this.components);
            this.ttipGeneral = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.sizerTxmTester)).BeginInit();
            this.sizerTxmTester.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblQualification)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ipanButtons)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTestTitle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerTxmTester
            // 
            this.sizerTxmTester.Controls.Add(this.lblQualification);
            this.sizerTxmTester.Controls.Add(this.ipanButtons);
            this.sizerTxmTester.Controls.Add(this.lblTestTitle);
            this.sizerTxmTester.Controls.Add(this.panTest);
            this.sizerTxmTester.Controls.Add(this.tbarMenu);
            this.sizerTxmTester.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerTxmTester.GridDefinition = "5.63380281690141:False:True;86.1167002012072:False:False;5.03018108651911:False:T" +
                "rue;\t36.6336633663366:True:True;61.6690240452617:False:False;";
            this.sizerTxmTester.Location = new System.Drawing.Point(0, 0);
            this.sizerTxmTester.Name = "sizerTxmTester";
            this.sizerTxmTester.Size = new System.Drawing.Size(707, 497);
            this.sizerTxmTester.TabIndex = 0;
            this.sizerTxmTester.Text = "c1Sizer1";
            // 
            // lblQualification
            // 
            this.lblQualification.BackColor = System.Drawing.Color.Transparent;
            this.lblQualification.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblQualification.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblQualification.ForeColor = System.Drawing.Color.Black;
            this.lblQualification.Image = global::GalvoRo.Properties.Resources.ok;
            this.lblQualification.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblQualification.Location = new System.Drawing.Point(4, 468);
            this.lblQualification.Name = "lblQualification";
            this.lblQualification.Size = new System.Drawing.Size(259, 25);
            this.lblQualification.TabIndex = 7;
            this.lblQualification.Tag = null;
            this.lblQualification.Text = "Pass";
            this.lblQualification.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblQualification.TextDetached = true;
            this.lblQualification.VisualStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.lblQualification.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // ipanButtons
            // 
            this.ipanButtons.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanButtons.CapturedElement = null;
            this.ipanButtons.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanButtons.Items.AddRange(new C1.Win.C1InputPanel.InputComponent[] {
            this.butNewProject,
            this.butOpenProject,
            this.butSaveProject,
            this.butSaveProjectAs,
            this.butExportToExcel,
            this.inputLabel1,
            this.butAutoTest,
            this.butAbortAutoTest});
            this.ipanButtons.Location = new System.Drawing.Point(4, 4);
            this.ipanButtons.Name = "ipanButtons";
            this.ipanButtons.Size = new System.Drawing.Size(259, 28);
            this.ipanButtons.TabIndex = 5;
            this.ipanButtons.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Default;
            // 
            // butNewProject
            // 
            this.butNewProject.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butNewProject.Image = global::GalvoRo.Properties.Resources.new_document;
            this.butNewProject.Name = "butNewProject";
            this.butNewProject.TabStop = false;
            this.butNewProject.ToolTipText = "New test";
            this.butNewProject.Click += new System.EventHandler(this.butNewProject_Click);
            // 
            // butOpenProject
            // 
            this.butOpenProject.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butOpenProject.Image = global::GalvoRo.Properties.Resources.openHS;
            this.butOpenProject.Name = "butOpenProject";
            this.butOpenProject.TabStop = false;
            this.butOpenProject.ToolTipText = "Open test";
            this.butOpenProject.Click += new System.EventHandler(this.butOpenProject_Click);
            // 
            // butSaveProject
            // 
            this.butSaveProject.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butSaveProject.Image = global::GalvoRo.Properties.Resources.save;
            this.butSaveProject.Name = "butSaveProject";
            this.butSaveProject.TabStop = false;
            this.butSaveProject.ToolTipText = "Save test";
            this.butSaveProject.Click += new System.EventHandler(this.butSaveProject_Click);
            // 
            // butSaveProjectAs
            // 
            this.butSaveProjectAs.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butSaveProjectAs.Image = global::GalvoRo.Properties.Resources.saveas;
            this.butSaveProjectAs.Name = "butSaveProjectAs";
            this.butSaveProjectAs.TabStop = false;
            this.butSaveProjectAs.ToolTipText = "Save test as";
            this.butSaveProjectAs.Click += new System.EventHandler(this.butSaveProjectAs_Click);
            // 
            // butExportToExcel
            // 
            this.butExportToExcel.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butExportToExcel.Image = global::GalvoRo.Properties.Resources.Excel;
            this.butExportToExcel.Name = "butExportToExcel";
            this.butExportToExcel.TabStop = false;
            this.butExportToExcel.ToolTipText = "Print report";
            this.butExportToExcel.Click += new System.EventHandler(this.butExportToExcel_Click);
            // 
            // inputLabel1
            // 
            this.inputLabel1.Name = "inputLabel1";
            this.inputLabel1.Width = 4;
            // 
            // butAutoTest
            // 
            this.butAutoTest.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butAutoTest.Image = global::GalvoRo.Properties.Resources.butStart;
            this.butAutoTest.Name = "butAutoTest";
            this.butAutoTest.TabStop = false;
            this.butAutoTest.Click += new System.EventHandler(this.butAutoTest_Click);
            // 
            // butAbortAutoTest
            // 
            this.butAbortAutoTest.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butAbortAutoTest.Enabled = false;
            this.butAbortAutoTest.Image = global::GalvoRo.Properties.Resources.error;
            this.butAbortAutoTest.Name = "butAbortAutoTest";
            this.butAbortAutoTest.TabStop = false;
            this.butAbortAutoTest.Click += new System.EventHandler(this.butAbortAutoTest_Click);
            // 
            // lblTestTitle
            // 
            this.lblTestTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.lblTestTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTestTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblTestTitle.ForeColor = System.Drawing.Color.Black;
            this.lblTestTitle.Location = new System.Drawing.Point(267, 4);
            this.lblTestTitle.Name = "lblTestTitle";
            this.lblTestTitle.Size = new System.Drawing.Size(436, 28);
            this.lblTestTitle.TabIndex = 3;
            this.lblTestTitle.Tag = null;
            this.lblTestTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTestTitle.TextDetached = true;
            this.lblTestTitle.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // panTest
            // 
            this.panTest.Location = new System.Drawing.Point(267, 36);
            this.panTest.Name = "panTest";
            this.panTest.Size = new System.Drawing.Size(436, 457);
            this.panTest.TabIndex = 1;
            // 
            // tbarMenu
            // 
            this.tbarMenu.Animation = C1.Win.C1Command.C1AnimationEnum.Folder;
            this.tbarMenu.AutoScrollMinSize = new System.Drawing.Size(0, 10);
            this.tbarMenu.ImageList = this.imgListTestIcons;
            this.tbarMenu.LinkClick += new C1.Win.C1Command.C1TopicBarClickEventHandler(this.tbarMenu_LinkClick);
            this.tbarMenu.Location = new System.Drawing.Point(4, 36);
            this.tbarMenu.Name = "tbarMenu";
            this.tbarMenu.Padding = new System.Windows.Forms.Padding(5);
            this.tbarMenu.PagePadding = new System.Windows.Forms.Padding(3);
            this.tbarMenu.Size = new System.Drawing.Size(259, 428);
            this.tbarMenu.TabIndex = 6;
            this.tbarMenu.VisualStyle = C1.Win.C1Command.VisualStyle.Custom;
            this.tbarMenu.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2007Blue;
            // 
            // imgListTestIcons
            // 
            this.imgListTestIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListTestIcons.ImageStream")));
            this.imgListTestIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListTestIcons.Images.SetKeyName(0, "PropertiesHS.png");
            this.imgListTestIcons.Images.SetKeyName(1, "propertyDisabled.png");
            this.imgListTestIcons.Images.SetKeyName(2, "ok.png");
            this.imgListTestIcons.Images.SetKeyName(3, "error.png");
            // 
            // WSD9FormTxmTester
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(707, 497);
            this.Controls.Add(this.sizerTxmTester);
            this.Name = HSecForm;
            this.Text = "WSD9FormTxmTester";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Office2007Blue;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormTxmTester_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormTxmTester_FormClosed);
            this.Load += new System.EventHandler(this.WSD9FormTxmTester_Load);
            this.Shown += new System.EventHandler(this.WSD9FormTxmTester_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.sizerTxmTester)).EndInit();
            this.sizerTxmTester.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lblQualification)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ipanButtons)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTestTitle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbarMenu)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Declaration Area

        public WSD9TransmitterTests TransmitterTests { get; set; }
        public C1.Win.C1Command.C1TopicBar MenuBar
        {
            get { return tbarMenu; }
        }

        public System.Exception Error { get; set; }

        private C1.Win.C1Sizer.C1Sizer sizerTxmTester;
        private C1.Win.C1Command.C1TopicBar tbarMenu;
        private System.Windows.Forms.ImageList imgListTestIcons;
        private System.Windows.Forms.Panel panTest;
        private C1.Win.C1Input.C1Label lblTestTitle;
        private C1.Win.C1InputPanel.C1InputPanel ipanButtons;
        private C1.Win.C1InputPanel.InputButton butNewProject;
        private C1.Win.C1InputPanel.InputButton butOpenProject;
        private C1.Win.C1InputPanel.InputButton butSaveProject;
        private C1.Win.C1InputPanel.InputButton butSaveProjectAs;
        private C1.Win.C1InputPanel.InputButton butAutoTest;
        private C1.Win.C1InputPanel.InputButton butExportToExcel;
        private C1.Win.C1InputPanel.InputLabel inputLabel1;
        private C1.Win.C1InputPanel.InputButton butAbortAutoTest;
        private C1.Win.C1Input.C1Label lblQualification;
        private C1.C1Excel.C1XLBook ExcelBook { get; set; }
        public int ExcelRowIndex { get; set; }

        private System.Windows.Forms.ToolTip ttipGeneral;

        public C1.C1Excel.XLStyle StyleReportTitle { get; set; }
        public C1.C1Excel.XLStyle StyleLabelRight { get; set; }
        public C1.C1Excel.XLStyle StyleDateTime { get; set; }
        public C1.C1Excel.XLStyle StyleTestNameTitle { get; set; }

        public C1.C1Excel.XLStyle StyleSubTestTitle { get; set; }

        public C1.C1Excel.XLStyle StyleTestColumnTitle { get; set; }
        public C1.C1Excel.XLStyle StyleTestColumnTitleWrap { get; set; }

        public C1.C1Excel.XLStyle StylePassed { get; set; }
        public C1.C1Excel.XLStyle StyleFailed { get; set; }

        public C1.C1Excel.XLStyle StyleNotQualified { get; set; }
        public C1.C1Excel.XLStyle StyleDoNotQualify { get; set; }

        public C1.C1Excel.XLStyle StyleDigitalIOTestCell { get; set; }
        #endregion
    }
}
