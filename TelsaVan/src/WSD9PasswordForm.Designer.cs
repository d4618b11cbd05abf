namespace TelsaVan
{
    partial class WSD9PasswordForm
    {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Disposes resources used by the control.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Component Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.ipanPW = new C1.Win.C1InputPanel.C1InputPanel();
            this.imageKeys = new C1.Win.C1InputPanel.InputImage();
            this.lblInfo = new C1.Win.C1InputPanel.InputLabel();
            this.lblPassword = new C1.Win.C1InputPanel.InputLabel();
            this.txtPassword = new C1.Win.C1InputPanel.InputTextBox();
            this.butPasswordVisible = new C1.Win.C1InputPanel.InputButton();
            this.ModifyButton = new C1.Win.C1InputPanel.InputButton();
            this.lblNewPassword = new C1.Win.C1InputPanel.InputLabel();
            this.txtNewPassword = new C1.Win.C1InputPanel.InputTextBox();
            this.lblConfirmPassword = new C1.Win.C1InputPanel.InputLabel();
            this.txtConfirmPassword = new C1.Win.C1InputPanel.InputTextBox();
            this.miscSizer = new C1.Win.C1Sizer.C1Sizer();
            this.clearPasswordLinkLabel = new System.Windows.Forms.LinkLabel();
            this.CloseButton = new C1.Win.C1Input.C1Button();
            this.OkButton = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.ipanPW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.miscSizer)).BeginInit();
            this.miscSizer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CloseButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkButton)).BeginInit();
            this.SuspendLayout();
            // 
            // ipanPW
            // 
            this.ipanPW.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanPW.CapturedElement = null;
            this.ipanPW.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanPW.Items.AddRange(new C1.Win.C1InputPanel.InputComponent[] {
            this.imageKeys,
            this.lblInfo,
            this.lblPassword,
            this.txtPassword,
            this.butPasswordVisible,
            this.ModifyButton,
            this.lblNewPassword,
            this.txtNewPassword,
            this.lblConfirmPassword,
            this.txtConfirmPassword});
            this.ipanPW.Location = new System.Drawing.Point(4, 4);
            this.ipanPW.Name = "ipanPW";
            this.ipanPW.Size = new System.Drawing.Size(464, 142);
            this.ipanPW.TabIndex = 0;
            // 
            // imageKeys
            // 
            this.imageKeys.Break = C1.Win.C1InputPanel.BreakType.None;
            this.imageKeys.Height = 48;
            this.imageKeys.Image = global::TelsaVan.Properties.Resources.base_key_32;
            this.imageKeys.ImageAlign = C1.Win.C1InputPanel.InputImageAlignment.MiddleCenter;
            this.imageKeys.ImageScaling = C1.Win.C1InputPanel.InputImageScaling.OriginalSize;
            this.imageKeys.Name = "imageKeys";
            this.imageKeys.Width = 48;
            // 
            // lblInfo
            // 
            this.lblInfo.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblInfo.Height = 43;
            this.lblInfo.Name = WSD9PasswordForm.HKeylblInfo;
            this.lblInfo.Text = "Please enter the password for Special Functions of Transmitters.";
            this.lblInfo.Width = 329;
            // 
            // lblPassword
            // 
            this.lblPassword.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblPassword.Name = WSD9PasswordForm.HKeylblPassword;
            this.lblPassword.Text = "Password:";
            this.lblPassword.Width = 150;
            // 
            // txtPassword
            // 
            this.txtPassword.Break = C1.Win.C1InputPanel.BreakType.None;
            this.txtPassword.MaxLength = 32;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Width = 150;
            // 
            // butPasswordVisible
            // 
            this.butPasswordVisible.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butPasswordVisible.CheckOnClick = true;
            this.butPasswordVisible.Image = global::TelsaVan.Properties.Resources.eye;
            this.butPasswordVisible.Name = "butPasswordVisible";
            this.butPasswordVisible.TabStop = false;
            this.butPasswordVisible.Click += new System.EventHandler(this.butPasswordVisible_Click);
            // 
            // ModifyButton
            // 
            this.ModifyButton.Name = WSD9PasswordForm.HKeyModifyButton;
            this.ModifyButton.TabStop = false;
            this.ModifyButton.Text = "Modify";
            this.ModifyButton.Click += new System.EventHandler(this.ModifyButton_Click);
            // 
            // lblNewPassword
            // 
            this.lblNewPassword.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblNewPassword.Name = WSD9PasswordForm.HKeylblNewPassword;
            this.lblNewPassword.Text = "New password:";
            this.lblNewPassword.Width = 150;
            // 
            // txtNewPassword
            // 
            this.txtNewPassword.MaxLength = 32;
            this.txtNewPassword.Name = "txtNewPassword";
            this.txtNewPassword.PasswordChar = '*';
            this.txtNewPassword.Width = 150;
            // 
            // lblConfirmPassword
            // 
            this.lblConfirmPassword.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblConfirmPassword.Name = WSD9PasswordForm.HKeylblConfirmPassword;
            this.lblConfirmPassword.Text = "Confirm Password:";
            this.lblConfirmPassword.Width = 150;
            // 
            // txtConfirmPassword
            // 
            this.txtConfirmPassword.MaxLength = 32;
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.txtConfirmPassword.PasswordChar = '*';
            this.txtConfirmPassword.Width = 150;
            // 
            // miscSizer
            // 
            this.miscSizer.Controls.Add(this.clearPasswordLinkLabel);
            this.miscSizer.Controls.Add(this.CloseButton);
            this.miscSizer.Controls.Add(this.OkButton);
            this.miscSizer.Controls.Add(this.ipanPW);
            this.miscSizer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.miscSizer.GridDefinition = "79.3296089385475:False:False;13.9664804469274:False:True;\t15.8898305084746:False:T" +
                "rue;48.0932203389831:False:False;15.8898305084746:False:True;15.8898305084746:Fa" +
                "lse:True;";
            this.miscSizer.Location = new System.Drawing.Point(0, 0);
            this.miscSizer.Name = "miscSizer";
            this.miscSizer.Size = new System.Drawing.Size(472, 179);
            this.miscSizer.TabIndex = 1;
            this.miscSizer.Text = "c1Sizer1";
            // 
            // clearPasswordLinkLabel
            // 
            this.clearPasswordLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.clearPasswordLinkLabel.Location = new System.Drawing.Point(4, 150);
            this.clearPasswordLinkLabel.Name = WSD9PasswordForm.HKeyclearPasswordLinkLabel;
            this.clearPasswordLinkLabel.Size = new System.Drawing.Size(306, 25);
            this.clearPasswordLinkLabel.TabIndex = 4;
            this.clearPasswordLinkLabel.TabStop = true;
            this.clearPasswordLinkLabel.Text = "Remove password";
            this.clearPasswordLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.clearPasswordLinkLabel.VisitedLinkColor = System.Drawing.Color.Blue;
            this.clearPasswordLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.clearPasswordLinkLabel_LinkClicked);
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(393, 150);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 25);
            this.CloseButton.TabIndex = 3;
            this.CloseButton.Text = "Cancel";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(314, 150);
            this.OkButton.Name = WSD9PasswordForm.HKeyOkButton;
            this.OkButton.Size = new System.Drawing.Size(75, 25);
            this.OkButton.TabIndex = 2;
            this.OkButton.Text = "OK";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // WSD9PasswordForm
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(472, 179);
            this.Controls.Add(this.miscSizer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = WSD9PasswordForm.HSecForm;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SYRIVIO Console Password";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            ((System.ComponentModel.ISupportInitialize)(this.ipanPW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.miscSizer)).EndInit();
            this.miscSizer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CloseButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkButton)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private C1.Win.C1InputPanel.C1InputPanel ipanPW;
        private C1.Win.C1InputPanel.InputImage imageKeys;
        private C1.Win.C1InputPanel.InputLabel lblInfo;
        private C1.Win.C1InputPanel.InputLabel lblPassword;
        private C1.Win.C1InputPanel.InputTextBox txtPassword;
        private C1.Win.C1InputPanel.InputLabel lblNewPassword;
        private C1.Win.C1InputPanel.InputTextBox txtNewPassword;
        private C1.Win.C1InputPanel.InputLabel lblConfirmPassword;
        private C1.Win.C1InputPanel.InputTextBox txtConfirmPassword;
        private C1.Win.C1Sizer.C1Sizer miscSizer;
        private C1.Win.C1Input.C1Button CloseButton;
        private C1.Win.C1Input.C1Button OkButton;
        private C1.Win.C1InputPanel.InputButton ModifyButton;
        private C1.Win.C1InputPanel.InputButton butPasswordVisible;
        private System.Windows.Forms.LinkLabel clearPasswordLinkLabel;
    }
}
