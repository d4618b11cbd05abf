namespace GalvoRo.SpecialFunctions.TxmTester
{
    partial class WSD9BackupDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9BackupDialog));
            this.miscSizer = new C1.Win.C1Sizer.C1Sizer();
            this.butRestore = new SolsaVio.WSD9MultiLineButton();
            this.butBackup = new SolsaVio.WSD9MultiLineButton();
            this.lblInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.butCancel = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.miscSizer)).BeginInit();
            this.miscSizer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            this.SuspendLayout();
            // 
            // miscSizer
            // 
            this.miscSizer.Controls.Add(this.butRestore);
            this.miscSizer.Controls.Add(this.butBackup);
            this.miscSizer.Controls.Add(this.lblInfo);
            this.miscSizer.Controls.Add(this.pictureBox1);
            this.miscSizer.Controls.Add(this.butCancel);
            this.miscSizer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.miscSizer.Gradient.BackColor2 = System.Drawing.Color.Gainsboro;
            blend1.Factors = new float[] {
        0F,
        0.32F,
        0.67F,
        1F,
        0.59F,
        0.27F,
        0F};
            blend1.Positions = new float[] {
        0F,
        0.17F,
        0.33F,
        0.5F,
        0.67F,
        0.83F,
        1F};
            this.miscSizer.Gradient.Blend = blend1;
            this.miscSizer.Gradient.Center = new System.Drawing.Point(3, 5);
            this.miscSizer.Gradient.Mode = C1.Win.C1Sizer.GradientMode.Radial;
            this.miscSizer.GridDefinition = resources.GetString("miscSizer.GridDefinition");
            this.miscSizer.Location = new System.Drawing.Point(0, 0);
            this.miscSizer.Name = "miscSizer";
            this.miscSizer.Size = new System.Drawing.Size(410, 218);
            this.miscSizer.TabIndex = 3;
            this.miscSizer.Text = "c1Sizer1";
            // 
            // butRestore
            // 
            this.butRestore.BackColor = System.Drawing.Color.Transparent;
            this.butRestore.BaseColor = System.Drawing.Color.Transparent;
            this.butRestore.ButtonColor = System.Drawing.Color.Transparent;
            this.butRestore.ButtonStyle = SolsaVio.WSD9MultiLineButton.Style.Flat;
            this.butRestore.ButtonText = "Restores original constants";
            this.butRestore.DescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.butRestore.DescriptionText = "Desc";
            this.butRestore.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.butRestore.Image = global::GalvoRo.Properties.Resources.flashRestore;
            this.butRestore.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.butRestore.ImageSize = new System.Drawing.Size(48, 48);
            this.butRestore.ImageTextSpace = 12;
            this.butRestore.Location = new System.Drawing.Point(58, 122);
            this.butRestore.Name = "butRestore";
            this.butRestore.Size = new System.Drawing.Size(348, 60);
            this.butRestore.TabIndex = 7;
            this.butRestore.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.butRestore.Click += new System.EventHandler(this.butRestore_Click);
            // 
            // butBackup
            // 
            this.butBackup.BackColor = System.Drawing.Color.Transparent;
            this.butBackup.BaseColor = System.Drawing.Color.Transparent;
            this.butBackup.ButtonColor = System.Drawing.Color.Transparent;
            this.butBackup.ButtonStyle = SolsaVio.WSD9MultiLineButton.Style.Flat;
            this.butBackup.ButtonText = "Backup new constants";
            this.butBackup.DescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.butBackup.DescriptionText = "Desc";
            this.butBackup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.butBackup.Image = global::GalvoRo.Properties.Resources.flashBackup;
            this.butBackup.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.butBackup.ImageSize = new System.Drawing.Size(48, 48);
            this.butBackup.ImageTextSpace = 12;
            this.butBackup.Location = new System.Drawing.Point(58, 58);
            this.butBackup.Name = "butBackup";
            this.butBackup.Size = new System.Drawing.Size(348, 60);
            this.butBackup.TabIndex = 6;
            this.butBackup.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.butBackup.Click += new System.EventHandler(this.butBackup_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(58, 4);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(348, 50);
            this.lblInfo.TabIndex = 5;
            this.lblInfo.Text = "Your new constants are not saved yet into the Transmitter's flash memory. Use Backup new Constants to save them.";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GalvoRo.Properties.Resources.Warning_48x48;
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(4, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(50, 50);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(331, 186);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 3;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // WSD9BackupDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(410, 218);
            this.Controls.Add(this.miscSizer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "WSD9BackupDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WSD9BackupDialog";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            ((System.ComponentModel.ISupportInitialize)(this.miscSizer)).EndInit();
            this.miscSizer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1Sizer.C1Sizer miscSizer;
        private C1.Win.C1Input.C1Button butCancel;
        private SolsaVio.WSD9MultiLineButton butRestore;
        private SolsaVio.WSD9MultiLineButton butBackup;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
