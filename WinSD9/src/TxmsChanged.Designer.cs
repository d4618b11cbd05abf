namespace WinSD9
{
    partial class TxmsChanged
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TxmsChanged));
            this.sizerTransmitters = new C1.Win.C1Sizer.C1Sizer();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.TransmittersListBox = new System.Windows.Forms.CheckedListBox();
            this.CancelDialogButton = new C1.Win.C1Input.C1Button();
            this.NoDialogButton = new C1.Win.C1Input.C1Button();
            this.YesDialogButton = new C1.Win.C1Input.C1Button();
            this.QuestionLabel = new C1.Win.C1Input.C1Label();
            ((System.ComponentModel.ISupportInitialize)(this.sizerTransmitters)).BeginInit();
            this.sizerTransmitters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CancelDialogButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NoDialogButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YesDialogButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.QuestionLabel)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerTransmitters
            // 
            this.sizerTransmitters.Controls.Add(this.QuestionLabel);
            this.sizerTransmitters.Controls.Add(this.pictureBox1);
            this.sizerTransmitters.Controls.Add(this.TransmittersListBox);
            this.sizerTransmitters.Controls.Add(this.CancelDialogButton);
            this.sizerTransmitters.Controls.Add(this.NoDialogButton);
            this.sizerTransmitters.Controls.Add(this.YesDialogButton);
            this.sizerTransmitters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerTransmitters.GridDefinition = resources.GetString("sizerTransmitters.GridDefinition");
            this.sizerTransmitters.Location = new System.Drawing.Point(0, 0);
            this.sizerTransmitters.Name = "sizerTransmitters";
            this.sizerTransmitters.Size = new System.Drawing.Size(342, 323);
            this.sizerTransmitters.TabIndex = 0;
            this.sizerTransmitters.Text = "c1Sizer1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.ErrorImage = null;
            this.pictureBox1.Image = global::WinSD9.Properties.Resources.Question32x32;
            this.pictureBox1.Location = new System.Drawing.Point(4, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 50);
            this.pictureBox1.TabIndex = 16;
            this.pictureBox1.TabStop = false;
            // 
            // TransmittersListBox
            // 
            this.TransmittersListBox.CheckOnClick = true;
            this.TransmittersListBox.FormattingEnabled = true;
            this.TransmittersListBox.IntegralHeight = false;
            this.TransmittersListBox.Location = new System.Drawing.Point(4, 58);
            this.TransmittersListBox.Name = "TransmittersListBox";
            this.TransmittersListBox.Size = new System.Drawing.Size(334, 232);
            this.TransmittersListBox.TabIndex = 14;
            // 
            // CancelDialogButton
            // 
            this.CancelDialogButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelDialogButton.Location = new System.Drawing.Point(263, 294);
            this.CancelDialogButton.Name = "CancelDialogButton";
            this.CancelDialogButton.Size = new System.Drawing.Size(75, 25);
            this.CancelDialogButton.TabIndex = 13;
            this.CancelDialogButton.Text = "Cancel";
            this.CancelDialogButton.UseVisualStyleBackColor = true;
            this.CancelDialogButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // NoDialogButton
            // 
            this.NoDialogButton.Location = new System.Drawing.Point(184, 294);
            this.NoDialogButton.Name = "NoDialogButton";
            this.NoDialogButton.Size = new System.Drawing.Size(75, 25);
            this.NoDialogButton.TabIndex = 12;
            this.NoDialogButton.Text = "No";
            this.NoDialogButton.UseVisualStyleBackColor = true;
            this.NoDialogButton.Click += new System.EventHandler(this.NoButton_Click);
            // 
            // YesDialogButton
            // 
            this.YesDialogButton.Location = new System.Drawing.Point(105, 294);
            this.YesDialogButton.Name = "YesDialogButton";
            this.YesDialogButton.Size = new System.Drawing.Size(75, 25);
            this.YesDialogButton.TabIndex = 11;
            this.YesDialogButton.Text = "Yes";
            this.YesDialogButton.UseVisualStyleBackColor = true;
            this.YesDialogButton.Click += new System.EventHandler(this.YesButton_Click);
            // 
            // QuestionLabel
            // 
            this.QuestionLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.QuestionLabel.Location = new System.Drawing.Point(56, 4);
            this.QuestionLabel.Name = "QuestionLabel";
            this.QuestionLabel.Size = new System.Drawing.Size(282, 50);
            this.QuestionLabel.TabIndex = 17;
            this.QuestionLabel.Tag = null;
            this.QuestionLabel.Text = "c1Label1";
            this.QuestionLabel.TextDetached = true;
            // 
            // TxmsChanged
            // 
            this.AcceptButton = this.YesDialogButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(342, 323);
            this.Controls.Add(this.sizerTransmitters);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TxmsChanged";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TxmsChanges";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TxmsChanged_FormClosed);
            this.Load += new System.EventHandler(this.TxmsChanged_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxmsChanged_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.sizerTransmitters)).EndInit();
            this.sizerTransmitters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CancelDialogButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NoDialogButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YesDialogButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.QuestionLabel)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1Sizer.C1Sizer sizerTransmitters;
        private System.Windows.Forms.CheckedListBox TransmittersListBox;
        private C1.Win.C1Input.C1Button CancelDialogButton;
        private C1.Win.C1Input.C1Button NoDialogButton;
        private C1.Win.C1Input.C1Button YesDialogButton;
        private System.Windows.Forms.PictureBox pictureBox1;
        private C1.Win.C1Input.C1Label QuestionLabel;
    }
}
