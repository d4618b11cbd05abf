namespace WSD9UpdateLib
{
    partial class WSD9RegistrationDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9RegistrationDialog));
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.butRegister = new C1.Win.C1Input.C1Button();
            this.ipanMisc = new C1.Win.C1InputPanel.C1InputPanel();
            this.ighUserData = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblFirstName = new C1.Win.C1InputPanel.InputLabel();
            this.txtFirstName = new C1.Win.C1InputPanel.InputTextBox();
            this.lblLastName = new C1.Win.C1InputPanel.InputLabel();
            this.txtLastName = new C1.Win.C1InputPanel.InputTextBox();
            this.lblEmail = new C1.Win.C1InputPanel.InputLabel();
            this.txtEmail = new C1.Win.C1InputPanel.InputTextBox();
            this.lblCompany = new C1.Win.C1InputPanel.InputLabel();
            this.txtCompany = new C1.Win.C1InputPanel.InputTextBox();
            this.lblHwInfo = new C1.Win.C1InputPanel.InputLabel();
            this.txtHwInfo = new C1.Win.C1InputPanel.InputTextBox();
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.whInfo = new WSD9Wizard.WizardHeader();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butRegister)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ipanMisc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).BeginInit();
            this.sizerMisc.SuspendLayout();
            this.SuspendLayout();
            // 
            // butCancel
            // 
            this.butCancel.CausesValidation = false;
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(356, 234);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 13;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // butRegister
            // 
            this.butRegister.Location = new System.Drawing.Point(277, 234);
            this.butRegister.Name = "butRegister";
            this.butRegister.Size = new System.Drawing.Size(75, 25);
            this.butRegister.TabIndex = 12;
            this.butRegister.Text = "Register";
            this.butRegister.UseVisualStyleBackColor = true;
            this.butRegister.Click += new System.EventHandler(this.butRegister_Click);
            // 
            // ipanMisc
            // 
            this.ipanMisc.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanMisc.CapturedElement = null;
            this.ipanMisc.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanMisc.Items.Add(this.ighUserData);
            this.ipanMisc.Items.Add(this.lblFirstName);
            this.ipanMisc.Items.Add(this.txtFirstName);
            this.ipanMisc.Items.Add(this.lblLastName);
            this.ipanMisc.Items.Add(this.txtLastName);
            this.ipanMisc.Items.Add(this.lblEmail);
            this.ipanMisc.Items.Add(this.txtEmail);
            this.ipanMisc.Items.Add(this.lblCompany);
            this.ipanMisc.Items.Add(this.txtCompany);
            this.ipanMisc.Items.Add(this.lblHwInfo);
            this.ipanMisc.Items.Add(this.txtHwInfo);
            this.ipanMisc.Location = new System.Drawing.Point(4, 72);
            this.ipanMisc.Name = "ipanMisc";
            this.ipanMisc.Size = new System.Drawing.Size(427, 158);
            this.ipanMisc.TabIndex = 15;
            this.ipanMisc.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // ighUserData
            // 
            this.ighUserData.Collapsible = true;
            this.ighUserData.Name = "ighUserData";
            this.ighUserData.Text = "User data";
            // 
            // lblFirstName
            // 
            this.lblFirstName.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblFirstName.Name = "lblFirstName";
            this.lblFirstName.Text = "First Name:";
            this.lblFirstName.Width = 150;
            // 
            // txtFirstName
            // 
            this.txtFirstName.Name = "txtFirstName";
            this.txtFirstName.Width = 200;
            this.txtFirstName.Validating += new System.ComponentModel.CancelEventHandler(this.txtFirstName_Validating);
            // 
            // lblLastName
            // 
            this.lblLastName.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblLastName.Name = "lblLastName";
            this.lblLastName.Text = "Last Name:";
            this.lblLastName.Width = 150;
            // 
            // txtLastName
            // 
            this.txtLastName.Name = "txtLastName";
            this.txtLastName.Width = 200;
            this.txtLastName.Validating += new System.ComponentModel.CancelEventHandler(this.txtLastName_Validating);
            // 
            // lblEmail
            // 
            this.lblEmail.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Text = "E-mal:";
            this.lblEmail.Width = 150;
            // 
            // txtEmail
            // 
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Width = 200;
            this.txtEmail.Validating += new System.ComponentModel.CancelEventHandler(this.txtEmail_Validating);
            // 
            // lblCompany
            // 
            this.lblCompany.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Text = "Company";
            this.lblCompany.Width = 150;
            // 
            // txtCompany
            // 
            this.txtCompany.Name = "txtCompany";
            this.txtCompany.Width = 200;
            this.txtCompany.Validating += new System.ComponentModel.CancelEventHandler(this.txtCompany_Validating);
            // 
            // lblHwInfo
            // 
            this.lblHwInfo.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblHwInfo.Name = "lblHwInfo";
            this.lblHwInfo.Text = "PC Info:";
            this.lblHwInfo.Width = 150;
            // 
            // txtHwInfo
            // 
            this.txtHwInfo.Name = "txtHwInfo";
            this.txtHwInfo.Width = 200;
            // 
            // sizerMisc
            // 
            this.sizerMisc.Controls.Add(this.butCancel);
            this.sizerMisc.Controls.Add(this.ipanMisc);
            this.sizerMisc.Controls.Add(this.butRegister);
            this.sizerMisc.Controls.Add(this.whInfo);
            this.sizerMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerMisc.GridDefinition = "24.3346007604563:False:True;60.0760456273764:False:False;9.50570342205323:False:True;\t61.8390804597701:False:False;17.2413793103448:False:True;17.2413793103448:False:True;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(435, 263);
            this.sizerMisc.TabIndex = 16;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // whInfo
            // 
            this.whInfo.DescriptionText = "Description";
            this.whInfo.Image = ((System.Drawing.Image)(resources.GetObject("whInfo.Image")));
            this.whInfo.Location = new System.Drawing.Point(4, 4);
            this.whInfo.Name = "whInfo";
            this.whInfo.Size = new System.Drawing.Size(427, 64);
            this.whInfo.SpaceImageAndText = 4;
            this.whInfo.TabIndex = 14;
            this.whInfo.TitleText = "Title";
            // 
            // WSD9RegistrationDialog
            // 
            this.AcceptButton = this.butRegister;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(435, 263);
            this.Controls.Add(this.sizerMisc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WSD9RegistrationDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Registration";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butRegister)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ipanMisc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1Input.C1Button butRegister;
        private WSD9Wizard.WizardHeader whInfo;
        private C1.Win.C1InputPanel.C1InputPanel ipanMisc;
        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private C1.Win.C1InputPanel.InputLabel lblFirstName;
        private C1.Win.C1InputPanel.InputTextBox txtFirstName;
        private C1.Win.C1InputPanel.InputLabel lblLastName;
        private C1.Win.C1InputPanel.InputTextBox txtLastName;
        private C1.Win.C1InputPanel.InputLabel lblEmail;
        private C1.Win.C1InputPanel.InputTextBox txtEmail;
        private C1.Win.C1InputPanel.InputLabel lblCompany;
        private C1.Win.C1InputPanel.InputTextBox txtCompany;
        private C1.Win.C1InputPanel.InputGroupHeader ighUserData;
        private C1.Win.C1InputPanel.InputLabel lblHwInfo;
        private C1.Win.C1InputPanel.InputTextBox txtHwInfo;
    }
}
