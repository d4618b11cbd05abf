namespace BrivaNo
{
    partial class WSD9FormAbortCal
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
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.c1InputPanel1 = new C1.Win.C1InputPanel.C1InputPanel();
            this.picAbort = new C1.Win.C1InputPanel.InputImage();
            this.lblInfo = new C1.Win.C1InputPanel.InputLabel();
            this.pbarState = new C1.Win.C1InputPanel.InputProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).BeginInit();
            this.sizerMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1InputPanel1)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerMisc
            // 
            this.sizerMisc.Controls.Add(this.c1InputPanel1);
            this.sizerMisc.Controls.Add(this.butCancel);
            this.sizerMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerMisc.GridDefinition = "70.1612903225806:False:False;20.1612903225806:False:True;\t36.5497076023392:False:False;21.9298245614035:False:False;36.8421052631579:False:False;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(342, 124);
            this.sizerMisc.TabIndex = 2;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(133, 95);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 2;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // c1InputPanel1
            // 
            this.c1InputPanel1.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.c1InputPanel1.CapturedElement = null;
            this.c1InputPanel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.c1InputPanel1.Items.Add(this.picAbort);
            this.c1InputPanel1.Items.Add(this.lblInfo);
            this.c1InputPanel1.Items.Add(this.pbarState);
            this.c1InputPanel1.Location = new System.Drawing.Point(4, 4);
            this.c1InputPanel1.Name = "c1InputPanel1";
            this.c1InputPanel1.Size = new System.Drawing.Size(334, 87);
            this.c1InputPanel1.TabIndex = 3;
            // 
            // picAbort
            // 
            this.picAbort.Break = C1.Win.C1InputPanel.BreakType.None;
            this.picAbort.Height = 52;
            this.picAbort.Image = Properties.Resources.Warning_48x48;
            this.picAbort.ImageScaling = C1.Win.C1InputPanel.InputImageScaling.Clip;
            this.picAbort.Name = "picAbort";
            this.picAbort.Width = 52;
            // 
            // lblInfo
            // 
            this.lblInfo.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblInfo.Height = 52;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Text = "Aborting execution of measurement point. Please wait...";
            this.lblInfo.Width = 257;
            // 
            // pbarState
            // 
            this.pbarState.Name = "pbarState";
            this.pbarState.Width = 317;
            // 
            // WSD9FormAbortCal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(342, 124);
            this.Controls.Add(this.sizerMisc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "WSD9FormAbortCal";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WSD9FormAbortCal";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormAbortCal_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormAbortCal_FormClosed);
            this.Load += new System.EventHandler(this.WSD9FormAbortCal_Load);
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1InputPanel1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private C1.Win.C1InputPanel.C1InputPanel c1InputPanel1;
        private C1.Win.C1InputPanel.InputImage picAbort;
        private C1.Win.C1InputPanel.InputLabel lblInfo;
        private C1.Win.C1InputPanel.InputProgressBar pbarState;
        private C1.Win.C1Input.C1Button butCancel;
    }
}
