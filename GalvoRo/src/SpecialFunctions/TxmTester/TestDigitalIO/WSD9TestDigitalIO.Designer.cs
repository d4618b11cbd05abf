namespace GalvoRo.SpecialFunctions.TxmTester.TestDigitalIO
{
    partial class WSD9TestDigitalIO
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.pbarProgress = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new C1.Win.C1Input.C1Label();
            this.fgResults = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panButtons = new C1.Win.C1InputPanel.C1InputPanel();
            this.butStart = new C1.Win.C1InputPanel.InputButton();
            this.butAbort = new C1.Win.C1InputPanel.InputButton();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).BeginInit();
            this.sizerMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panButtons)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerMisc
            // 
            this.sizerMisc.Controls.Add(this.pbarProgress);
            this.sizerMisc.Controls.Add(this.lblProgress);
            this.sizerMisc.Controls.Add(this.fgResults);
            this.sizerMisc.Controls.Add(this.panButtons);
            this.sizerMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerMisc.GridDefinition = "7.9136690647482:False:True;85.6115107913669:False:False;3.59712230215827:False:True;\t48.7951807228916:False:False;48.7951807228916:False:False;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(498, 556);
            this.sizerMisc.TabIndex = 4;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // pbarProgress
            // 
            this.pbarProgress.Location = new System.Drawing.Point(251, 532);
            this.pbarProgress.Name = "pbarProgress";
            this.pbarProgress.Size = new System.Drawing.Size(243, 20);
            this.pbarProgress.TabIndex = 3;
            // 
            // lblProgress
            // 
            this.lblProgress.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblProgress.Location = new System.Drawing.Point(4, 532);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(243, 20);
            this.lblProgress.TabIndex = 2;
            this.lblProgress.Tag = null;
            this.lblProgress.Text = "Progress info:";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblProgress.TextDetached = true;
            // 
            // fgResults
            // 
            this.fgResults.AutoClipboard = true;
            this.fgResults.ColumnInfo = "5,1,0,0,0,95,Columns:2{AllowSorting:False;AllowDragging:False;AllowEditing:False;}\t";
            this.fgResults.ExtendLastCol = true;
            this.fgResults.Location = new System.Drawing.Point(4, 52);
            this.fgResults.Name = "fgResults";
            this.fgResults.Rows.Count = 2;
            this.fgResults.Rows.DefaultSize = 19;
            this.fgResults.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.fgResults.Size = new System.Drawing.Size(490, 476);
            this.fgResults.TabIndex = 1;
            // 
            // panButtons
            // 
            this.panButtons.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.panButtons.CapturedElement = null;
            this.panButtons.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.panButtons.Items.Add(this.butStart);
            this.panButtons.Items.Add(this.butAbort);
            this.panButtons.Location = new System.Drawing.Point(4, 4);
            this.panButtons.Margin = new System.Windows.Forms.Padding(0);
            this.panButtons.Name = "panButtons";
            this.panButtons.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.panButtons.Size = new System.Drawing.Size(490, 44);
            this.panButtons.TabIndex = 0;
            this.panButtons.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // butStart
            // 
            this.butStart.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butStart.Image = global::GalvoRo.Properties.Resources.clockstart;
            this.butStart.Name = "butStart";
            this.butStart.Click += new System.EventHandler(this.butStart_Click);
            // 
            // butAbort
            // 
            this.butAbort.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butAbort.Image = global::GalvoRo.Properties.Resources.Error_32x32;
            this.butAbort.Name = "butAbort";
            this.butAbort.Click += new System.EventHandler(this.butAbort_Click);
            // 
            // WSD9TestDigitalIO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sizerMisc);
            this.Name = "WSD9TestDigitalIO";
            this.Size = new System.Drawing.Size(498, 556);
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lblProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panButtons)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private System.Windows.Forms.ProgressBar pbarProgress;
        private C1.Win.C1Input.C1Label lblProgress;
        private C1.Win.C1FlexGrid.C1FlexGrid fgResults;
        private C1.Win.C1InputPanel.C1InputPanel panButtons;
        private C1.Win.C1InputPanel.InputButton butStart;
        private C1.Win.C1InputPanel.InputButton butAbort;
    }
}
