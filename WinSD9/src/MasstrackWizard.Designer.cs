using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using TelsaVan;
using WSD9Wizard;
using WinSD9.Misc;
namespace WinSD9
{
    partial class MasstrackWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Timer tmrMasstrack;
        private StatusStrip stsBar;
        private ToolStripStatusLabel lblStatusInfo;
        private Wizard wizMasstrack;
        private WizardPage wizPageMasstrack;
        private C1.Win.C1Sizer.C1Sizer sizerMasstrack;
        private System.Windows.Forms.ToolStrip tsMasstrack;
        private System.Windows.Forms.ToolStripButton butStart;
        private System.Windows.Forms.ToolStripButton butPause;
        private System.Windows.Forms.ToolStripButton butStop;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton butSave;
        private System.Windows.Forms.ToolStripButton butPrint;
        private System.Windows.Forms.ToolStripButton butPreview;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel lblSampleCount;
        private System.Windows.Forms.ToolStripTextBox txtSampleCount;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton butIncreaseDecimals;
        private System.Windows.Forms.ToolStripButton butDecreaseDecimals;
        private WizardHeader wizPageMasstrackHeader;

        private WizardPage wizPageStart;
        private C1.Win.C1Sizer.C1Sizer sizerStart;
        private GroupBox grpStart;

        private C1FlexGrid fgTransmitters;
        private Button butOpenMasstrack;
        private Button butExecuteNow;

        private WizardHeader wizPageStartHeader;
        private ToolStripProgressBar pgbMasstrack;
        private C1FlexGrid fgMasstrack;
        private ToolTip ttipMisc;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MasstrackWizard));
            this.stsBar = new System.Windows.Forms.StatusStrip();
            this.lblStatusInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.pgbMasstrack = new System.Windows.Forms.ToolStripProgressBar();
            this.tmrMasstrack = new System.Windows.Forms.Timer(this.components);
            this.wizMasstrack = new WSD9Wizard.Wizard();
            this.wizPageMasstrack = new WSD9Wizard.WizardPage();
            this.sizerMasstrack = new C1.Win.C1Sizer.C1Sizer();
            this.fgMasstrack = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tsMasstrack = new System.Windows.Forms.ToolStrip();
            this.butStart = new System.Windows.Forms.ToolStripButton();
            this.butPause = new System.Windows.Forms.ToolStripButton();
            this.butStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.butSave = new System.Windows.Forms.ToolStripButton();
            this.butPrint = new System.Windows.Forms.ToolStripButton();
            this.butPreview = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.lblSampleCount = new System.Windows.Forms.ToolStripLabel();
            this.txtSampleCount = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.butIncreaseDecimals = new System.Windows.Forms.ToolStripButton();
            this.butDecreaseDecimals = new System.Windows.Forms.ToolStripButton();
            this.wizPageMasstrackHeader = new WSD9Wizard.WizardHeader();
            this.wizPageStart = new WSD9Wizard.WizardPage();
            this.sizerStart = new C1.Win.C1Sizer.C1Sizer();
            this.grpStart = new System.Windows.Forms.GroupBox();
            this.fgTransmitters = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.butOpenMasstrack = new System.Windows.Forms.Button();
            this.butExecuteNow = new System.Windows.Forms.Button();
            this.wizPageStartHeader = new WSD9Wizard.WizardHeader();
            this.ttipMisc = new System.Windows.Forms.ToolTip(this.components);
            this.stsBar.SuspendLayout();
            this.wizMasstrack.SuspendLayout();
            this.wizPageMasstrack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMasstrack)).BeginInit();
            this.sizerMasstrack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgMasstrack)).BeginInit();
            this.tsMasstrack.SuspendLayout();
            this.wizPageStart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sizerStart)).BeginInit();
            this.sizerStart.SuspendLayout();
            this.grpStart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgTransmitters)).BeginInit();
            this.SuspendLayout();
            // 
            // stsBar
            // 
            this.stsBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatusInfo,
            this.pgbMasstrack});
            this.stsBar.Location = new System.Drawing.Point(0, 458);
            this.stsBar.Name = "stsBar";
            this.stsBar.Size = new System.Drawing.Size(556, 22);
            this.stsBar.TabIndex = 8;
            this.stsBar.Text = "statusStrip1";
            // 
            // lblStatusInfo
            // 
            this.lblStatusInfo.Name = "lblStatusInfo";
            this.lblStatusInfo.Size = new System.Drawing.Size(0, 17);
            this.lblStatusInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pgbMasstrack
            // 
            this.pgbMasstrack.Name = "pgbMasstrack";
            this.pgbMasstrack.Size = new System.Drawing.Size(200, 16);
            // 
            // tmrMasstrack
            // 
            this.tmrMasstrack.Tick += new System.EventHandler(this.tmrMasstrack_Tick);
            // 
            // wizMasstrack
            // 
            this.wizMasstrack.Controls.Add(this.wizPageStart);
            this.wizMasstrack.Controls.Add(this.wizPageMasstrack);
            this.wizMasstrack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizMasstrack.Location = new System.Drawing.Point(0, 0);
            this.wizMasstrack.Name = "wizMasstrack";
            this.wizMasstrack.PageIndex = 0;
            this.wizMasstrack.Pages.AddRange(new WSD9Wizard.WizardPage[] {
            this.wizPageStart,
            this.wizPageMasstrack});
            this.wizMasstrack.Size = new System.Drawing.Size(556, 458);
            this.wizMasstrack.TabIndex = 9;
            this.wizMasstrack.WizardFinished += new System.ComponentModel.CancelEventHandler(this.wizMasstrack_WizardFinished);
            this.wizMasstrack.WizardActivePageChanged += new WSD9Wizard.PageEventHandler(this.wizMasstrack_WizardActivePageChanged);
            this.wizMasstrack.WizardCancelled += new System.ComponentModel.CancelEventHandler(this.wizMasstrack_WizardCancelled);
            // 
            // wizPageMasstrack
            // 
            this.wizPageMasstrack.Controls.Add(this.sizerMasstrack);
            this.wizPageMasstrack.Controls.Add(this.tsMasstrack);
            this.wizPageMasstrack.Controls.Add(this.wizPageMasstrackHeader);
            this.wizPageMasstrack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizPageMasstrack.FinishPage = true;
            this.wizPageMasstrack.Location = new System.Drawing.Point(0, 0);
            this.wizPageMasstrack.Name = "wizPageMasstrack";
            this.wizPageMasstrack.Size = new System.Drawing.Size(556, 410);
            this.wizPageMasstrack.TabIndex = 6;
            // 
            // sizerMasstrack
            // 
            this.sizerMasstrack.Controls.Add(this.fgMasstrack);
            this.sizerMasstrack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerMasstrack.GridDefinition = "47.5862068965517:False:False;47.5862068965517:False:False;\t96.4028776978417:False" +
                ":False;";
            this.sizerMasstrack.Location = new System.Drawing.Point(0, 120);
            this.sizerMasstrack.Name = "sizerMasstrack";
            this.sizerMasstrack.Padding = new System.Windows.Forms.Padding(10, 0, 10, 10);
            this.sizerMasstrack.Size = new System.Drawing.Size(556, 290);
            this.sizerMasstrack.TabIndex = 24;
            this.sizerMasstrack.Text = "c1Sizer2";
            // 
            // fgMasstrack
            // 
            this.fgMasstrack.ColumnInfo = "2,0,0,0,0,85,Columns:1{Style:\"DataType:System.String;TextAlign:LeftCenter;\";}\t";
            this.fgMasstrack.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.fgMasstrack.DropMode = C1.Win.C1FlexGrid.DropModeEnum.Manual;
            this.fgMasstrack.ExtendLastCol = true;
            this.fgMasstrack.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.fgMasstrack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.fgMasstrack.Location = new System.Drawing.Point(10, 0);
            this.fgMasstrack.Name = "fgMasstrack";
            this.fgMasstrack.Rows.Count = 1;
            this.fgMasstrack.Rows.DefaultSize = 19;
            this.fgMasstrack.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.fgMasstrack.Size = new System.Drawing.Size(536, 280);
            this.fgMasstrack.StyleInfo = resources.GetString("fgMasstrack.StyleInfo");
            this.fgMasstrack.TabIndex = 23;
            this.fgMasstrack.Tree.Column = 0;
            this.fgMasstrack.Tree.Indent = 16;
            this.fgMasstrack.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.SimpleLeaf;
            this.fgMasstrack.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
            this.fgMasstrack.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.fgMasstrack_OwnerDrawCell);
            // 
            // tsMasstrack
            // 
            this.tsMasstrack.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butStart,
            this.butPause,
            this.butStop,
            this.toolStripSeparator3,
            this.butSave,
            this.butPrint,
            this.butPreview,
            this.toolStripSeparator1,
            this.lblSampleCount,
            this.txtSampleCount,
            this.toolStripSeparator2,
            this.butIncreaseDecimals,
            this.butDecreaseDecimals});
            this.tsMasstrack.Location = new System.Drawing.Point(0, 95);
            this.tsMasstrack.Name = "tsMasstrack";
            this.tsMasstrack.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.tsMasstrack.Size = new System.Drawing.Size(556, 25);
            this.tsMasstrack.TabIndex = 0;
            this.tsMasstrack.Text = "toolStrip1";
            // 
            // butStart
            // 
            this.butStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butStart.Image = global::WinSD9.Properties.Resources.DataContainer_MoveNextHS;
            this.butStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butStart.Name = "butStart";
            this.butStart.Size = new System.Drawing.Size(23, 22);
            this.butStart.Click += new System.EventHandler(this.butStart_Click);
            // 
            // butPause
            // 
            this.butPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butPause.Enabled = false;
            this.butPause.Image = global::WinSD9.Properties.Resources.PauseHS;
            this.butPause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butPause.Name = "butPause";
            this.butPause.Size = new System.Drawing.Size(23, 22);
            this.butPause.Click += new System.EventHandler(this.butPause_Click);
            // 
            // butStop
            // 
            this.butStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butStop.Enabled = false;
            this.butStop.Image = global::WinSD9.Properties.Resources.StopHS;
            this.butStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butStop.Name = "butStop";
            this.butStop.Size = new System.Drawing.Size(23, 22);
            this.butStop.Click += new System.EventHandler(this.butStop_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // butSave
            // 
            this.butSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butSave.Enabled = false;
            this.butSave.Image = ((System.Drawing.Image)(resources.GetObject("butSave.Image")));
            this.butSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butSave.Name = "butSave";
            this.butSave.Size = new System.Drawing.Size(23, 22);
            this.butSave.Text = "&Save";
            this.butSave.Click += new System.EventHandler(this.butSave_Click);
            // 
            // butPrint
            // 
            this.butPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butPrint.Enabled = false;
            this.butPrint.Image = ((System.Drawing.Image)(resources.GetObject("butPrint.Image")));
            this.butPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butPrint.Name = "butPrint";
            this.butPrint.Size = new System.Drawing.Size(23, 22);
            this.butPrint.Visible = false;
            this.butPrint.Click += new System.EventHandler(this.butPrint_Click);
            // 
            // butPreview
            // 
            this.butPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butPreview.Image = ((System.Drawing.Image)(resources.GetObject("butPreview.Image")));
            this.butPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butPreview.Name = "butPreview";
            this.butPreview.Size = new System.Drawing.Size(23, 22);
            this.butPreview.Text = "toolStripButton1";
            this.butPreview.Click += new System.EventHandler(this.butPreview_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // lblSampleCount
            // 
            this.lblSampleCount.Name = "lblSampleCount";
            this.lblSampleCount.Size = new System.Drawing.Size(83, 22);
            this.lblSampleCount.Text = "Sample count:";
            // 
            // txtSampleCount
            // 
            this.txtSampleCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSampleCount.Name = "txtSampleCount";
            this.txtSampleCount.Size = new System.Drawing.Size(30, 25);
            this.txtSampleCount.TextChanged += new System.EventHandler(this.txtSampleCount_TextChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // butIncreaseDecimals
            // 
            this.butIncreaseDecimals.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butIncreaseDecimals.Image = ((System.Drawing.Image)(resources.GetObject("butIncreaseDecimals.Image")));
            this.butIncreaseDecimals.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butIncreaseDecimals.Name = "butIncreaseDecimals";
            this.butIncreaseDecimals.Size = new System.Drawing.Size(23, 22);
            this.butIncreaseDecimals.Text = "toolStripButton1";
            this.butIncreaseDecimals.Click += new System.EventHandler(this.butIncreaseDecimals_Click);
            // 
            // butDecreaseDecimals
            // 
            this.butDecreaseDecimals.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butDecreaseDecimals.Image = ((System.Drawing.Image)(resources.GetObject("butDecreaseDecimals.Image")));
            this.butDecreaseDecimals.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butDecreaseDecimals.Name = "butDecreaseDecimals";
            this.butDecreaseDecimals.Size = new System.Drawing.Size(23, 22);
            this.butDecreaseDecimals.Text = "toolStripButton1";
            this.butDecreaseDecimals.Click += new System.EventHandler(this.butDecreaseDecimals_Click);
            // 
            // wizPageMasstrackHeader
            // 
            this.wizPageMasstrackHeader.DescriptionText = "Description";
            this.wizPageMasstrackHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.wizPageMasstrackHeader.Image = ((System.Drawing.Image)(resources.GetObject("wizPageMasstrackHeader.Image")));
            this.wizPageMasstrackHeader.Location = new System.Drawing.Point(0, 0);
            this.wizPageMasstrackHeader.Name = "wizPageMasstrackHeader";
            this.wizPageMasstrackHeader.Size = new System.Drawing.Size(556, 95);
            this.wizPageMasstrackHeader.SpaceImageAndText = 4;
            this.wizPageMasstrackHeader.TabIndex = 8;
            this.wizPageMasstrackHeader.TitleText = "Execute Masstrack";
            // 
            // wizPageStart
            // 
            this.wizPageStart.Controls.Add(this.sizerStart);
            this.wizPageStart.Controls.Add(this.wizPageStartHeader);
            this.wizPageStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizPageStart.FinishPage = false;
            this.wizPageStart.Location = new System.Drawing.Point(0, 0);
            this.wizPageStart.Name = "wizPageStart";
            this.wizPageStart.Size = new System.Drawing.Size(556, 410);
            this.wizPageStart.TabIndex = 2;
            // 
            // sizerStart
            // 
            this.sizerStart.Controls.Add(this.grpStart);
            this.sizerStart.Controls.Add(this.butOpenMasstrack);
            this.sizerStart.Controls.Add(this.butExecuteNow);
            this.sizerStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerStart.GridDefinition = "19.047619047619:False:True;19.047619047619:False:True;53.015873015873:False:False" +
                ";\t63.3093525179856:False:False;32.3741007194245:False:True;";
            this.sizerStart.Location = new System.Drawing.Point(0, 95);
            this.sizerStart.Name = "sizerStart";
            this.sizerStart.Padding = new System.Windows.Forms.Padding(10);
            this.sizerStart.Size = new System.Drawing.Size(556, 315);
            this.sizerStart.TabIndex = 8;
            this.sizerStart.Text = "c1Sizer1";
            // 
            // grpStart
            // 
            this.grpStart.Controls.Add(this.fgTransmitters);
            this.grpStart.Location = new System.Drawing.Point(10, 10);
            this.grpStart.Name = "grpStart";
            this.grpStart.Padding = new System.Windows.Forms.Padding(10);
            this.grpStart.Size = new System.Drawing.Size(352, 295);
            this.grpStart.TabIndex = 7;
            this.grpStart.TabStop = false;
            this.grpStart.Text = "Available transmitters";
            // 
            // fgTransmitters
            // 
            this.fgTransmitters.ColumnInfo = "2,1,0,0,0,85,Columns:";
            this.fgTransmitters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fgTransmitters.ExtendLastCol = true;
            this.fgTransmitters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.fgTransmitters.Location = new System.Drawing.Point(10, 23);
            this.fgTransmitters.Name = "fgTransmitters";
            this.fgTransmitters.Rows.Count = 1;
            this.fgTransmitters.Rows.DefaultSize = 19;
            this.fgTransmitters.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.fgTransmitters.Size = new System.Drawing.Size(332, 262);
            this.fgTransmitters.StyleInfo = resources.GetString("fgTransmitters.StyleInfo");
            this.fgTransmitters.TabIndex = 0;
            this.fgTransmitters.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
            this.fgTransmitters.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgTransmitters_AfterEdit);
            // 
            // butOpenMasstrack
            // 
            this.butOpenMasstrack.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.butOpenMasstrack.Image = global::WinSD9.Properties.Resources.Open32x32;
            this.butOpenMasstrack.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butOpenMasstrack.Location = new System.Drawing.Point(366, 74);
            this.butOpenMasstrack.Name = "butOpenMasstrack";
            this.butOpenMasstrack.Size = new System.Drawing.Size(180, 60);
            this.butOpenMasstrack.TabIndex = 6;
            this.butOpenMasstrack.Text = "Open Masstrack File";
            this.butOpenMasstrack.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.butOpenMasstrack.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.butOpenMasstrack.UseVisualStyleBackColor = true;
            this.butOpenMasstrack.Click += new System.EventHandler(this.butOpenMasstrack_Click);
            // 
            // butExecuteNow
            // 
            this.butExecuteNow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.butExecuteNow.Image = global::WinSD9.Properties.Resources.largeStart;
            this.butExecuteNow.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butExecuteNow.Location = new System.Drawing.Point(366, 10);
            this.butExecuteNow.Name = "butExecuteNow";
            this.butExecuteNow.Size = new System.Drawing.Size(180, 60);
            this.butExecuteNow.TabIndex = 5;
            this.butExecuteNow.Text = "Stat Masstrack Now";
            this.butExecuteNow.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.butExecuteNow.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.butExecuteNow.UseVisualStyleBackColor = true;
            this.butExecuteNow.Click += new System.EventHandler(this.butExecuteNow_Click);
            // 
            // wizPageStartHeader
            // 
            this.wizPageStartHeader.DescriptionText = "Description";
            this.wizPageStartHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.wizPageStartHeader.Image = ((System.Drawing.Image)(resources.GetObject("wizPageStartHeader.Image")));
            this.wizPageStartHeader.Location = new System.Drawing.Point(0, 0);
            this.wizPageStartHeader.Name = "wizPageStartHeader";
            this.wizPageStartHeader.Size = new System.Drawing.Size(556, 95);
            this.wizPageStartHeader.SpaceImageAndText = 4;
            this.wizPageStartHeader.TabIndex = 4;
            this.wizPageStartHeader.TitleText = "Welcome to Masstrack Wizard";
            // 
            // MasstrackWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(556, 480);
            this.Controls.Add(this.wizMasstrack);
            this.Controls.Add(this.stsBar);
            this.KeyPreview = true;
            this.Name = "MasstrackWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MasstrackWizard";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Office2007Blue;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MasstrackWizard_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MasstrackWizard_FormClosed);
            this.Load += new System.EventHandler(this.MasstrackWizard_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MasstrackWizard_KeyDown);
            this.stsBar.ResumeLayout(false);
            this.stsBar.PerformLayout();
            this.wizMasstrack.ResumeLayout(false);
            this.wizPageMasstrack.ResumeLayout(false);
            this.wizPageMasstrack.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMasstrack)).EndInit();
            this.sizerMasstrack.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fgMasstrack)).EndInit();
            this.tsMasstrack.ResumeLayout(false);
            this.tsMasstrack.PerformLayout();
            this.wizPageStart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sizerStart)).EndInit();
            this.sizerStart.ResumeLayout(false);
            this.grpStart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fgTransmitters)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Windows Form Designer generated code
    }

}
