namespace WinSD9.Misc
{
    partial class COMPortErrorForm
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

        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.picSWIcon = new System.Windows.Forms.PictureBox();
            this.grpOptions = new System.Windows.Forms.GroupBox();
            this.rdbutClose = new System.Windows.Forms.RadioButton();
            this.rdbutSimulation = new System.Windows.Forms.RadioButton();
            this.rdbutContinue = new System.Windows.Forms.RadioButton();
            this.butOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picSWIcon)).BeginInit();
            this.grpOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(47, 9);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(313, 70);
            this.lblInfo.TabIndex = 48;
            this.lblInfo.Text = "This computer does not contain any installed communication ports. The COM Ports are necessary to communicate with transmitters. \r\n\r\nWhat do you like to do?";
            // 
            // picSWIcon
            // 
            this.picSWIcon.Image = global::WinSD9.Properties.Resources.Warning32x32;
            this.picSWIcon.Location = new System.Drawing.Point(9, 9);
            this.picSWIcon.Name = "picSWIcon";
            this.picSWIcon.Size = new System.Drawing.Size(32, 32);
            this.picSWIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picSWIcon.TabIndex = 47;
            this.picSWIcon.TabStop = false;
            // 
            // grpOptions
            // 
            this.grpOptions.Controls.Add(this.rdbutClose);
            this.grpOptions.Controls.Add(this.rdbutSimulation);
            this.grpOptions.Controls.Add(this.rdbutContinue);
            this.grpOptions.Location = new System.Drawing.Point(12, 82);
            this.grpOptions.Name = "grpOptions";
            this.grpOptions.Size = new System.Drawing.Size(348, 91);
            this.grpOptions.TabIndex = 52;
            this.grpOptions.TabStop = false;
            this.grpOptions.Text = "Options";
            // 
            // rdbutClose
            // 
            this.rdbutClose.AutoSize = true;
            this.rdbutClose.Location = new System.Drawing.Point(27, 65);
            this.rdbutClose.Name = "rdbutClose";
            this.rdbutClose.Size = new System.Drawing.Size(177, 17);
            this.rdbutClose.TabIndex = 2;
            this.rdbutClose.Text = "Quit, I need to fix COM ports first";
            this.rdbutClose.UseVisualStyleBackColor = true;
            // 
            // rdbutSimulation
            // 
            this.rdbutSimulation.AutoSize = true;
            this.rdbutSimulation.Location = new System.Drawing.Point(27, 42);
            this.rdbutSimulation.Name = "rdbutSimulation";
            this.rdbutSimulation.Size = new System.Drawing.Size(259, 17);
            this.rdbutSimulation.TabIndex = 1;
            this.rdbutSimulation.Text = "Continue with enabled Communication Simulation.";
            this.rdbutSimulation.UseVisualStyleBackColor = true;
            // 
            // rdbutContinue
            // 
            this.rdbutContinue.AutoSize = true;
            this.rdbutContinue.Checked = true;
            this.rdbutContinue.Location = new System.Drawing.Point(27, 19);
            this.rdbutContinue.Name = "rdbutContinue";
            this.rdbutContinue.Size = new System.Drawing.Size(282, 17);
            this.rdbutContinue.TabIndex = 0;
            this.rdbutContinue.TabStop = true;
            this.rdbutContinue.Text = "Continue, I will connect transmitters or COM ports later.";
            this.rdbutContinue.UseVisualStyleBackColor = true;
            // 
            // butOK
            // 
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butOK.Location = new System.Drawing.Point(156, 179);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 53;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // COMPortErrorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(372, 209);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.grpOptions);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.picSWIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "COMPortErrorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "COMPortErrorForm";
            ((System.ComponentModel.ISupportInitialize)(this.picSWIcon)).EndInit();
            this.grpOptions.ResumeLayout(false);
            this.grpOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.PictureBox picSWIcon;
        private System.Windows.Forms.GroupBox grpOptions;
        private System.Windows.Forms.RadioButton rdbutContinue;
        private System.Windows.Forms.RadioButton rdbutSimulation;
        private System.Windows.Forms.RadioButton rdbutClose;
        private System.Windows.Forms.Button butOK;
    }
}
