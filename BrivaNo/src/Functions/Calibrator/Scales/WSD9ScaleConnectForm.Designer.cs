using C1.Win.C1InputPanel;
using C1.Win.C1Sizer;
namespace BrivaNo.Functions.Calibrator.Scales
{
    partial class WSD9ScaleConnectForm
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
            this.scaleEditorSizer = new C1.Win.C1Sizer.C1Sizer();
            this.ipanScaleEditor = new C1.Win.C1InputPanel.C1InputPanel();
            this.inputImage1 = new C1.Win.C1InputPanel.InputImage();
            this.lblScaleType = new C1.Win.C1InputPanel.InputLabel();
            this.lblComDisplay = new C1.Win.C1InputPanel.InputLabel();
            this.pbarConneting = new C1.Win.C1InputPanel.InputProgressBar();
            this.butAbort = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.scaleEditorSizer)).BeginInit();
            this.scaleEditorSizer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipanScaleEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butAbort)).BeginInit();
            this.SuspendLayout();
            // 
            // scaleEditorSizer
            // 
            this.scaleEditorSizer.Controls.Add(this.ipanScaleEditor);
            this.scaleEditorSizer.Controls.Add(this.butAbort);
            this.scaleEditorSizer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scaleEditorSizer.GridDefinition = "71.5384615384615:False:False;19.2307692307692:False:True;	\r\n" +
    "52.0231213872832:False:False;21.6763005780347:False:True;21.6763005780347:False" +
    ":True;";
            this.scaleEditorSizer.Location = new System.Drawing.Point(0, 0);
            this.scaleEditorSizer.Name = "scaleEditorSizer";
            this.scaleEditorSizer.Size = new System.Drawing.Size(333, 130);
            this.scaleEditorSizer.TabIndex = 1;
            this.scaleEditorSizer.Text = "c1Sizer1";
            // 
            // ipanScaleEditor
            // 
            base.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ipanScaleEditor.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanScaleEditor.CapturedElement = null;
            this.ipanScaleEditor.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanScaleEditor.Items.AddRange(new C1.Win.C1InputPanel.InputComponent[] {
            this.inputImage1,
            this.lblScaleType,
            this.lblComDisplay,
            this.pbarConneting});
            this.ipanScaleEditor.Location = new System.Drawing.Point(4, 4);
            this.ipanScaleEditor.Name = "ipanScaleEditor";
            this.ipanScaleEditor.Size = new System.Drawing.Size(325, 93);
            this.ipanScaleEditor.TabIndex = 14;
            this.ipanScaleEditor.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Office2010Blue;
            // 
            // inputImage1
            // 
            this.inputImage1.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inputImage1.Image = global::BrivaNo.Properties.Resources.Scale32x32;
            this.inputImage1.Name = "inputImage1";
            // 
            // lblScaleType
            // 
            this.lblScaleType.Break = C1.Win.C1InputPanel.BreakType.After;
            this.lblScaleType.Height = 32;
            this.lblScaleType.Name = "lblScaleType";
            this.lblScaleType.Text = "Scale type:";
            this.lblScaleType.Width = 273;
            // 
            // lblComDisplay
            // 
            this.lblComDisplay.Break = C1.Win.C1InputPanel.BreakType.After;
            this.lblComDisplay.Name = "lblComDisplay";
            this.lblComDisplay.Text = "Label";
            // 
            // pbarConneting
            // 
            this.pbarConneting.Name = "pbarConneting";
            this.pbarConneting.Width = 300;
            // 
            // butAbort
            // 
            this.butAbort.Location = new System.Drawing.Point(129, 111);
            this.butAbort.Name = "butAbort";
            this.butAbort.Size = new System.Drawing.Size(75, 25);
            this.butAbort.TabIndex = 13;
            this.butAbort.Text = "Abort";
            this.butAbort.UseVisualStyleBackColor = true;
            this.butAbort.Click += new System.EventHandler(this.butAbort_Click);
            // 
            // WSD9ScaleConnectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(333, 130);
            this.Controls.Add(this.scaleEditorSizer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WSD9ScaleConnectForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WSD9ScaleConnectForm";
            base.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Office2010Blue;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9ScaleConnectForm_FormClosing);
            this.Load += new System.EventHandler(this.WSD9ScaleConnectForm_Load);
            this.Shown += new System.EventHandler(this.WSD9ScaleConnectForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.scaleEditorSizer)).EndInit();
            this.scaleEditorSizer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ipanScaleEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butAbort)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private C1Sizer scaleEditorSizer;
        private C1.Win.C1Input.C1Button butAbort;
        private C1InputPanel ipanScaleEditor;
        private InputImage inputImage1;
        private InputLabel lblScaleType;
        private InputLabel lblComDisplay;
        private InputProgressBar pbarConneting;
    }
}
