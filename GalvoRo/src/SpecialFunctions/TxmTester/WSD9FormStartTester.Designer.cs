using GalvoRo.Properties;
using GalvoRo.SpecialFunctions.TxmTester.Controls;

namespace GalvoRo.SpecialFunctions.TxmTester
{
    partial class WSD9FormStartTester
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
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
            System.Drawing.Drawing2D.Blend blend1 = new System.Drawing.Drawing2D.Blend();
            System.Drawing.Drawing2D.Blend blend2 = new System.Drawing.Drawing2D.Blend();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9FormStartTester));
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.sizerTasks = new C1.Win.C1Sizer.C1Sizer();
            this.lblTasks = new C1.Win.C1Input.C1Label();
            this.panTasks = new System.Windows.Forms.Panel();
            this.butPrintReport = new SolsaVio.WSD9MultiLineButton();
            this.butOpen = new SolsaVio.WSD9MultiLineButton();
            this.butNewProject = new SolsaVio.WSD9MultiLineButton();
            this.butClose = new C1.Win.C1Input.C1Button();
            this.sizerRecentFiles = new C1.Win.C1Sizer.C1Sizer();
            this.fgRecentFiles = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.lblRecentFiles = new C1.Win.C1Input.C1Label();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).BeginInit();
            this.sizerMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sizerTasks)).BeginInit();
            this.sizerTasks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblTasks)).BeginInit();
            this.panTasks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.butClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sizerRecentFiles)).BeginInit();
            this.sizerRecentFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgRecentFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblRecentFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerMisc
            // 
            this.sizerMisc.BackColor = System.Drawing.Color.Gainsboro;
            this.sizerMisc.Controls.Add(this.sizerTasks);
            this.sizerMisc.Controls.Add(this.butClose);
            this.sizerMisc.Controls.Add(this.sizerRecentFiles);
            this.sizerMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerMisc.Gradient.BackColor2 = System.Drawing.Color.White;
            blend1.Factors = new float[] {
        0F,
        0.23F,
        0.56F,
        0.83F,
        0.63F,
        0.33F,
        0F};
            blend1.Positions = new float[] {
        0F,
        0.17F,
        0.33F,
        0.5F,
        0.67F,
        0.83F,
        1F};
            this.sizerMisc.Gradient.Blend = blend1;
            this.sizerMisc.Gradient.Center = new System.Drawing.Point(0, 0);
            this.sizerMisc.Gradient.Mode = C1.Win.C1Sizer.GradientMode.GaussianCenter;
            this.sizerMisc.GridDefinition = "90.2631578947368:False:False;6.57894736842105:False:True;\t40.5194805194805:" +
    "False:True;47.6623376623377:False:False;9.74025974025974:False:True;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(770, 380);
            this.sizerMisc.TabIndex = 1;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // sizerTasks
            // 
            this.sizerTasks.Border.Color = System.Drawing.Color.DarkGray;
            this.sizerTasks.Border.Corners = new C1.Win.C1Sizer.Corners(6, 6, 6, 6);
            this.sizerTasks.Border.Thickness = new System.Windows.Forms.Padding(3);
            this.sizerTasks.Controls.Add(this.lblTasks);
            this.sizerTasks.Controls.Add(this.panTasks);
            this.sizerTasks.GridDefinition = "7.28862973760933:False:True;87.4635568513119:False:False;\t95.512820512820" +
    "5:False:False;";
            this.sizerTasks.Location = new System.Drawing.Point(4, 4);
            this.sizerTasks.Name = "sizerTasks";
            this.sizerTasks.Size = new System.Drawing.Size(312, 343);
            this.sizerTasks.TabIndex = 5;
            this.sizerTasks.Text = "c1Sizer1";
            // 
            // lblTasks
            // 
            this.lblTasks.BackColor = System.Drawing.Color.Transparent;
            this.lblTasks.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblTasks.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblTasks.ForeColor = System.Drawing.Color.Black;
            this.lblTasks.Location = new System.Drawing.Point(7, 7);
            this.lblTasks.Name = "lblTasks";
            this.lblTasks.Size = new System.Drawing.Size(298, 25);
            this.lblTasks.TabIndex = 6;
            this.lblTasks.Tag = null;
            this.lblTasks.Text = "Tasks";
            this.lblTasks.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTasks.TextDetached = true;
            // 
            // panTasks
            // 
            this.panTasks.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panTasks.Controls.Add(this.butPrintReport);
            this.panTasks.Controls.Add(this.butOpen);
            this.panTasks.Controls.Add(this.butNewProject);
            this.panTasks.Location = new System.Drawing.Point(7, 36);
            this.panTasks.Name = "panTasks";
            this.panTasks.Padding = new System.Windows.Forms.Padding(10);
            this.panTasks.Size = new System.Drawing.Size(298, 300);
            this.panTasks.TabIndex = 5;
            // 
            // butPrintReport
            // 
            this.butPrintReport.BackColor = System.Drawing.Color.Transparent;
            this.butPrintReport.BaseColor = System.Drawing.Color.Transparent;
            this.butPrintReport.ButtonColor = System.Drawing.Color.Transparent;
            this.butPrintReport.ButtonStyle = SolsaVio.WSD9MultiLineButton.Style.General;
            this.butPrintReport.ButtonText = "Print Report";
            this.butPrintReport.DescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.butPrintReport.DescriptionText = "Prints a Transmitter Tester report";
            this.butPrintReport.Enabled = false;
            this.butPrintReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.butPrintReport.Image = global::GalvoRo.Properties.Resources.PrintView;
            this.butPrintReport.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.butPrintReport.ImageSize = new System.Drawing.Size(32, 32);
            this.butPrintReport.ImageTextSpace = 0;
            this.butPrintReport.Location = new System.Drawing.Point(12, 115);
            this.butPrintReport.Name = "butPrintReport";
            this.butPrintReport.Size = new System.Drawing.Size(279, 45);
            this.butPrintReport.TabIndex = 6;
            this.butPrintReport.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.butPrintReport.Visible = false;
            this.butPrintReport.Click += new System.EventHandler(this.butPrintReport_Click);
            // 
            // butOpen
            // 
            this.butOpen.BackColor = System.Drawing.Color.Transparent;
            this.butOpen.BaseColor = System.Drawing.Color.Transparent;
            this.butOpen.ButtonColor = System.Drawing.Color.Transparent;
            this.butOpen.ButtonStyle = SolsaVio.WSD9MultiLineButton.Style.General;
            this.butOpen.ButtonText = "Open Test";
            this.butOpen.DescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.butOpen.DescriptionText = "Opens an existing Transmitter Tester project";
            this.butOpen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.butOpen.Image = global::GalvoRo.Properties.Resources.Folder;
            this.butOpen.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.butOpen.ImageSize = new System.Drawing.Size(32, 32);
            this.butOpen.ImageTextSpace = 0;
            this.butOpen.Location = new System.Drawing.Point(13, 64);
            this.butOpen.Name = "butOpen";
            this.butOpen.Size = new System.Drawing.Size(278, 45);
            this.butOpen.TabIndex = 5;
            this.butOpen.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.butOpen.Click += new System.EventHandler(this.butOpen_Click);
            // 
            // butNewProject
            // 
            this.butNewProject.BackColor = System.Drawing.Color.Transparent;
            this.butNewProject.BaseColor = System.Drawing.Color.Transparent;
            this.butNewProject.ButtonColor = System.Drawing.Color.Transparent;
            this.butNewProject.ButtonStyle = SolsaVio.WSD9MultiLineButton.Style.General;
            this.butNewProject.ButtonText = "New Test";
            this.butNewProject.DescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.butNewProject.DescriptionText = "Creates a new Transmitter Tester project";
            this.butNewProject.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.butNewProject.Image = global::GalvoRo.Properties.Resources.NewContentPage;
            this.butNewProject.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.butNewProject.ImageSize = new System.Drawing.Size(32, 32);
            this.butNewProject.ImageTextSpace = 0;
            this.butNewProject.Location = new System.Drawing.Point(13, 13);
            this.butNewProject.Name = "butNewProject";
            this.butNewProject.Size = new System.Drawing.Size(278, 45);
            this.butNewProject.TabIndex = 4;
            this.butNewProject.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.butNewProject.Click += new System.EventHandler(this.butNewProject_Click);
            // 
            // butClose
            // 
            this.butClose.Location = new System.Drawing.Point(691, 351);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(75, 25);
            this.butClose.TabIndex = 3;
            this.butClose.Text = "Close";
            this.butClose.UseVisualStyleBackColor = true;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // sizerRecentFiles
            // 
            this.sizerRecentFiles.BackColor = System.Drawing.Color.White;
            this.sizerRecentFiles.Border.Color = System.Drawing.Color.DarkGray;
            this.sizerRecentFiles.Border.Corners = new C1.Win.C1Sizer.Corners(6, 6, 6, 6);
            this.sizerRecentFiles.Border.Thickness = new System.Windows.Forms.Padding(3);
            this.sizerRecentFiles.Controls.Add(this.fgRecentFiles);
            this.sizerRecentFiles.Controls.Add(this.lblRecentFiles);
            this.sizerRecentFiles.Gradient.BackColor2 = System.Drawing.Color.Gainsboro;
            blend2.Factors = new float[] {
        1F,
        0.4345982F,
        0.1888756F,
        0.082085F,
        0.03567399F,
        0.01550385F,
        0.006737947F};
            blend2.Positions = new float[] {
        0F,
        0.1666667F,
        0.3333333F,
        0.5F,
        0.6666667F,
        0.8333333F,
        1F};
            this.sizerRecentFiles.Gradient.Blend = blend2;
            this.sizerRecentFiles.Gradient.Mode = C1.Win.C1Sizer.GradientMode.ForwardDiagonal;
            this.sizerRecentFiles.GridDefinition = "7.28862973760933:False:True;87.4635568513119:False:False;\t96.8609865470852:" +
    "False:False;";
            this.sizerRecentFiles.Location = new System.Drawing.Point(320, 4);
            this.sizerRecentFiles.Name = "sizerRecentFiles";
            this.sizerRecentFiles.Size = new System.Drawing.Size(446, 343);
            this.sizerRecentFiles.TabIndex = 1;
            this.sizerRecentFiles.Text = "c1Sizer1";
            // 
            // fgRecentFiles
            // 
            this.fgRecentFiles.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgRecentFiles.AllowEditing = false;
            this.fgRecentFiles.CellButtonImage = global::GalvoRo.Properties.Resources.DeleteRecentDoc;
            this.fgRecentFiles.ColumnInfo = resources.GetString("fgRecentFiles.ColumnInfo");
            this.fgRecentFiles.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.fgRecentFiles.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.fgRecentFiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.fgRecentFiles.Location = new System.Drawing.Point(7, 36);
            this.fgRecentFiles.Name = "fgRecentFiles";
            this.fgRecentFiles.Rows.Count = 10;
            this.fgRecentFiles.Rows.DefaultSize = 19;
            this.fgRecentFiles.Rows.Fixed = 0;
            this.fgRecentFiles.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.fgRecentFiles.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.fgRecentFiles.Size = new System.Drawing.Size(432, 300);
            this.fgRecentFiles.StyleInfo = resources.GetString("fgRecentFiles.StyleInfo");
            this.fgRecentFiles.TabIndex = 2;
            this.fgRecentFiles.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.fgRecentFiles_OwnerDrawCell);
            this.fgRecentFiles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.fgRecentFiles_MouseDoubleClick);
            // 
            // lblRecentFiles
            // 
            this.lblRecentFiles.BackColor = System.Drawing.Color.Transparent;
            this.lblRecentFiles.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblRecentFiles.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblRecentFiles.ForeColor = System.Drawing.Color.Black;
            this.lblRecentFiles.Location = new System.Drawing.Point(7, 7);
            this.lblRecentFiles.Name = "lblRecentFiles";
            this.lblRecentFiles.Size = new System.Drawing.Size(432, 25);
            this.lblRecentFiles.TabIndex = 1;
            this.lblRecentFiles.Tag = null;
            this.lblRecentFiles.Text = "Recent Files";
            this.lblRecentFiles.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRecentFiles.TextDetached = true;
            // 
            // WSD9FormStartTester
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(770, 380);
            this.Controls.Add(this.sizerMisc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "WSD9FormStartTester";
            this.Text = "Task Selector - Transmitter Tester ";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormStartTester_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormStartTester_FormClosed);
            this.Load += new System.EventHandler(this.WSD9FormStartTester_Load);
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sizerTasks)).EndInit();
            this.sizerTasks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lblTasks)).EndInit();
            this.panTasks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.butClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sizerRecentFiles)).EndInit();
            this.sizerRecentFiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fgRecentFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblRecentFiles)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private C1.Win.C1Sizer.C1Sizer sizerRecentFiles;
        private C1.Win.C1Input.C1Button butClose;
        private C1.Win.C1Input.C1Label lblRecentFiles;
        private C1.Win.C1FlexGrid.C1FlexGrid fgRecentFiles;
        private C1.Win.C1Sizer.C1Sizer sizerTasks;
        private System.Windows.Forms.Panel panTasks;
        private SolsaVio.WSD9MultiLineButton butPrintReport;
        private SolsaVio.WSD9MultiLineButton butOpen;
        private SolsaVio.WSD9MultiLineButton butNewProject;
        private C1.Win.C1Input.C1Label lblTasks;
    }
}
