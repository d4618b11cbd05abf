namespace BrateTra
{
    partial class lsAxisScale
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panInput = new C1.Win.C1InputPanel.C1InputPanel();
            this.ghXAxis = new C1.Win.C1InputPanel.InputGroupHeader();
            this.chkXAutoScale = new C1.Win.C1InputPanel.InputCheckBox();
            this.chkXZeroBased = new C1.Win.C1InputPanel.InputCheckBox();
            this.lblXZoom = new C1.Win.C1InputPanel.InputLabel();
            this.cmbXZoom = new C1.Win.C1InputPanel.InputComboBox();
            this.lblXMaximum = new C1.Win.C1InputPanel.InputLabel();
            this.txtXMaximum = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblXMinimum = new C1.Win.C1InputPanel.InputLabel();
            this.txtXMinimum = new C1.Win.C1InputPanel.InputNumericBox();
            this.ghY1Axis = new C1.Win.C1InputPanel.InputGroupHeader();
            this.chkY1AutoScale = new C1.Win.C1InputPanel.InputCheckBox();
            this.chkY1ZeroBased = new C1.Win.C1InputPanel.InputCheckBox();
            this.lblY1Zoom = new C1.Win.C1InputPanel.InputLabel();
            this.cmbY1Zoom = new C1.Win.C1InputPanel.InputComboBox();
            this.lblY1Maximum = new C1.Win.C1InputPanel.InputLabel();
            this.txtY1Maximum = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblY1Minimum = new C1.Win.C1InputPanel.InputLabel();
            this.txtY1Minimum = new C1.Win.C1InputPanel.InputNumericBox();
            this.ghY2Axis = new C1.Win.C1InputPanel.InputGroupHeader();
            this.chkY2AutoScale = new C1.Win.C1InputPanel.InputCheckBox();
            this.chkY2ZeroBased = new C1.Win.C1InputPanel.InputCheckBox();
            this.lblY2Zoom = new C1.Win.C1InputPanel.InputLabel();
            this.cmbY2Zoom = new C1.Win.C1InputPanel.InputComboBox();
            this.lblY2Maximum = new C1.Win.C1InputPanel.InputLabel();
            this.txtY2Maximum = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblY2Minimum = new C1.Win.C1InputPanel.InputLabel();
            this.txtY2Minimum = new C1.Win.C1InputPanel.InputNumericBox();
            ((System.ComponentModel.ISupportInitialize)(this.panInput)).BeginInit();
            this.SuspendLayout();
            // 
            // panInput
            // 
            this.panInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panInput.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.panInput.Items.Add(this.ghXAxis);
            this.panInput.Items.Add(this.chkXAutoScale);
            this.panInput.Items.Add(this.chkXZeroBased);
            this.panInput.Items.Add(this.lblXZoom);
            this.panInput.Items.Add(this.cmbXZoom);
            this.panInput.Items.Add(this.lblXMaximum);
            this.panInput.Items.Add(this.txtXMaximum);
            this.panInput.Items.Add(this.lblXMinimum);
            this.panInput.Items.Add(this.txtXMinimum);
            this.panInput.Items.Add(this.ghY1Axis);
            this.panInput.Items.Add(this.chkY1AutoScale);
            this.panInput.Items.Add(this.chkY1ZeroBased);
            this.panInput.Items.Add(this.lblY1Zoom);
            this.panInput.Items.Add(this.cmbY1Zoom);
            this.panInput.Items.Add(this.lblY1Maximum);
            this.panInput.Items.Add(this.txtY1Maximum);
            this.panInput.Items.Add(this.lblY1Minimum);
            this.panInput.Items.Add(this.txtY1Minimum);
            this.panInput.Items.Add(this.ghY2Axis);
            this.panInput.Items.Add(this.chkY2AutoScale);
            this.panInput.Items.Add(this.chkY2ZeroBased);
            this.panInput.Items.Add(this.lblY2Zoom);
            this.panInput.Items.Add(this.cmbY2Zoom);
            this.panInput.Items.Add(this.lblY2Maximum);
            this.panInput.Items.Add(this.txtY2Maximum);
            this.panInput.Items.Add(this.lblY2Minimum);
            this.panInput.Items.Add(this.txtY2Minimum);
            this.panInput.Location = new System.Drawing.Point(2, 2);
            this.panInput.Name = "panInput";
            this.panInput.Size = new System.Drawing.Size(196, 442);
            this.panInput.TabIndex = 1;
            this.panInput.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Office2007Black;
            // 
            // ghXAxis
            // 
            this.ghXAxis.Collapsible = true;
            this.ghXAxis.Name = "ghXAxis";
            this.ghXAxis.Text = "X Axis";
            // 
            // chkXAutoScale
            // 
            this.chkXAutoScale.Name = "chkXAutoScale";
            this.chkXAutoScale.Text = "Auto Scale";
            this.chkXAutoScale.Width = 180;
            this.chkXAutoScale.CheckedChanged += new System.EventHandler(this.chkXAutoScale_CheckedChanged);
            // 
            // chkXZeroBased
            // 
            this.chkXZeroBased.Name = "chkXZeroBased";
            this.chkXZeroBased.Text = "Zero based axis";
            this.chkXZeroBased.Width = 180;
            this.chkXZeroBased.CheckedChanged += new System.EventHandler(this.chkXZeroBased_CheckedChanged);
            // 
            // lblXZoom
            // 
            this.lblXZoom.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblXZoom.Name = "lblXZoom";
            this.lblXZoom.Text = "Zoom:";
            this.lblXZoom.Width = 80;
            // 
            // cmbXZoom
            // 
            this.cmbXZoom.DropDownStyle = C1.Win.C1InputPanel.InputComboBoxStyle.DropDownList;
            this.cmbXZoom.Name = "cmbXZoom";
            this.cmbXZoom.Width = 90;
            this.cmbXZoom.SelectedIndexChanged += new System.EventHandler(this.cmbXZoom_SelectedIndexChanged);
            // 
            // lblXMaximum
            // 
            this.lblXMaximum.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblXMaximum.Name = "lblXMaximum";
            this.lblXMaximum.Text = "Maximum:";
            this.lblXMaximum.Width = 80;
            // 
            // txtXMaximum
            // 
            this.txtXMaximum.Name = "txtXMaximum";
            this.txtXMaximum.Width = 90;
            this.txtXMaximum.SpinButtonClick += new C1.Win.C1InputPanel.SpinButtonClickEventHandler(this.txtXMaximum_SpinButtonClick);
            this.txtXMaximum.Validating += new System.ComponentModel.CancelEventHandler(this.txtXMaximum_Validating);
            // 
            // lblXMinimum
            // 
            this.lblXMinimum.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblXMinimum.Name = "lblXMinimum";
            this.lblXMinimum.Text = "Minimum:";
            this.lblXMinimum.Width = 80;
            // 
            // txtXMinimum
            // 
            this.txtXMinimum.Name = "txtXMinimum";
            this.txtXMinimum.Width = 90;
            this.txtXMinimum.SpinButtonClick += new C1.Win.C1InputPanel.SpinButtonClickEventHandler(this.txtXMinimum_SpinButtonClick);
            this.txtXMinimum.Validating += new System.ComponentModel.CancelEventHandler(this.txtXMinimum_Validating);
            // 
            // ghY1Axis
            // 
            this.ghY1Axis.Collapsible = true;
            this.ghY1Axis.Name = "ghY1Axis";
            this.ghY1Axis.Text = "Y1 Axis";
            // 
            // chkY1AutoScale
            // 
            this.chkY1AutoScale.Name = "chkY1AutoScale";
            this.chkY1AutoScale.Text = "Auto Scale";
            this.chkY1AutoScale.Width = 180;
            this.chkY1AutoScale.CheckedChanged += new System.EventHandler(this.chkY1AutoScale_CheckedChanged);
            // 
            // chkY1ZeroBased
            // 
            this.chkY1ZeroBased.Name = "chkY1ZeroBased";
            this.chkY1ZeroBased.Text = "Zero based axis";
            this.chkY1ZeroBased.Width = 180;
            this.chkY1ZeroBased.CheckedChanged += new System.EventHandler(this.chkY1ZeroBased_CheckedChanged);
            // 
            // lblY1Zoom
            // 
            this.lblY1Zoom.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblY1Zoom.Name = "lblY1Zoom";
            this.lblY1Zoom.Text = "Zoom:";
            this.lblY1Zoom.Width = 80;
            // 
            // cmbY1Zoom
            // 
            this.cmbY1Zoom.DropDownStyle = C1.Win.C1InputPanel.InputComboBoxStyle.DropDownList;
            this.cmbY1Zoom.Name = "cmbY1Zoom";
            this.cmbY1Zoom.Width = 90;
            this.cmbY1Zoom.SelectedIndexChanged += new System.EventHandler(this.cmbY1Zoom_SelectedIndexChanged);
            // 
            // lblY1Maximum
            // 
            this.lblY1Maximum.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblY1Maximum.Name = "lblY1Maximum";
            this.lblY1Maximum.Text = "Maximum:";
            this.lblY1Maximum.Width = 80;
            // 
            // txtY1Maximum
            // 
            this.txtY1Maximum.Name = "txtY1Maximum";
            this.txtY1Maximum.Width = 90;
            this.txtY1Maximum.SpinButtonClick += new C1.Win.C1InputPanel.SpinButtonClickEventHandler(this.txtY1Maximum_SpinButtonClick);
            this.txtY1Maximum.Validating += new System.ComponentModel.CancelEventHandler(this.txtY1Maximum_Validating);
            // 
            // lblY1Minimum
            // 
            this.lblY1Minimum.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblY1Minimum.Name = "lblY1Minimum";
            this.lblY1Minimum.Text = "Minimum:";
            this.lblY1Minimum.Width = 80;
            // 
            // txtY1Minimum
            // 
            this.txtY1Minimum.Name = "txtY1Minimum";
            this.txtY1Minimum.Width = 90;
            this.txtY1Minimum.SpinButtonClick += new C1.Win.C1InputPanel.SpinButtonClickEventHandler(this.txtY1Minimum_SpinButtonClick);
            this.txtY1Minimum.Validating += new System.ComponentModel.CancelEventHandler(this.txtY1Minimum_Validating);
            // 
            // ghY2Axis
            // 
            this.ghY2Axis.Collapsible = true;
            this.ghY2Axis.Name = "ghY2Axis";
            this.ghY2Axis.Text = "Y2 Axis";
            // 
            // chkY2AutoScale
            // 
            this.chkY2AutoScale.Name = "chkY2AutoScale";
            this.chkY2AutoScale.Text = "Auto Scale";
            this.chkY2AutoScale.Width = 180;
            this.chkY2AutoScale.CheckedChanged += new System.EventHandler(this.chkY2AutoScale_CheckedChanged);
            // 
            // chkY2ZeroBased
            // 
            this.chkY2ZeroBased.Name = "chkY2ZeroBased";
            this.chkY2ZeroBased.Text = "Zero based axis";
            this.chkY2ZeroBased.Width = 180;
            this.chkY2ZeroBased.CheckedChanged += new System.EventHandler(this.chkY2ZeroBased_CheckedChanged);
            // 
            // lblY2Zoom
            // 
            this.lblY2Zoom.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblY2Zoom.Name = "lblY2Zoom";
            this.lblY2Zoom.Text = "Zoom:";
            this.lblY2Zoom.Width = 80;
            // 
            // cmbY2Zoom
            // 
            this.cmbY2Zoom.DropDownStyle = C1.Win.C1InputPanel.InputComboBoxStyle.DropDownList;
            this.cmbY2Zoom.Name = "cmbY2Zoom";
            this.cmbY2Zoom.Width = 90;
            this.cmbY2Zoom.SelectedIndexChanged += new System.EventHandler(this.cmbY2Zoom_SelectedIndexChanged);
            // 
            // lblY2Maximum
            // 
            this.lblY2Maximum.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblY2Maximum.Name = "lblY2Maximum";
            this.lblY2Maximum.Text = "Maximum:";
            this.lblY2Maximum.Width = 80;
            // 
            // txtY2Maximum
            // 
            this.txtY2Maximum.Name = "txtY2Maximum";
            this.txtY2Maximum.Width = 90;
            this.txtY2Maximum.SpinButtonClick += new C1.Win.C1InputPanel.SpinButtonClickEventHandler(this.txtY2Maximum_SpinButtonClick);
            this.txtY2Maximum.Validating += new System.ComponentModel.CancelEventHandler(this.txtY2Maximum_Validating);
            // 
            // lblY2Minimum
            // 
            this.lblY2Minimum.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblY2Minimum.Name = "lblY2Minimum";
            this.lblY2Minimum.Text = "Minimum:";
            this.lblY2Minimum.Width = 80;
            // 
            // txtY2Minimum
            // 
            this.txtY2Minimum.Name = "txtY2Minimum";
            this.txtY2Minimum.Width = 90;
            this.txtY2Minimum.SpinButtonClick += new C1.Win.C1InputPanel.SpinButtonClickEventHandler(this.txtY2Minimum_SpinButtonClick);
            this.txtY2Minimum.Validating += new System.ComponentModel.CancelEventHandler(this.txtY2Minimum_Validating);
            // 
            // lsAxisScale
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panInput);
            this.Name = "lsAxisScale";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(200, 446);
            ((System.ComponentModel.ISupportInitialize)(this.panInput)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1InputPanel.C1InputPanel panInput;
        private C1.Win.C1InputPanel.InputGroupHeader ghXAxis;
        private C1.Win.C1InputPanel.InputCheckBox chkXAutoScale;
        private C1.Win.C1InputPanel.InputCheckBox chkXZeroBased;
        private C1.Win.C1InputPanel.InputComboBox cmbXZoom;
        private C1.Win.C1InputPanel.InputLabel lblXMaximum;
        private C1.Win.C1InputPanel.InputNumericBox txtXMaximum;
        private C1.Win.C1InputPanel.InputLabel lblXZoom;
        private C1.Win.C1InputPanel.InputLabel lblXMinimum;
        private C1.Win.C1InputPanel.InputNumericBox txtXMinimum;
        private C1.Win.C1InputPanel.InputGroupHeader ghY1Axis;
        private C1.Win.C1InputPanel.InputCheckBox chkY1AutoScale;
        private C1.Win.C1InputPanel.InputCheckBox chkY1ZeroBased;
        private C1.Win.C1InputPanel.InputLabel lblY1Zoom;
        private C1.Win.C1InputPanel.InputComboBox cmbY1Zoom;
        private C1.Win.C1InputPanel.InputLabel lblY1Maximum;
        private C1.Win.C1InputPanel.InputNumericBox txtY1Maximum;
        private C1.Win.C1InputPanel.InputLabel lblY1Minimum;
        private C1.Win.C1InputPanel.InputNumericBox txtY1Minimum;
        private C1.Win.C1InputPanel.InputGroupHeader ghY2Axis;
        private C1.Win.C1InputPanel.InputCheckBox chkY2AutoScale;
        private C1.Win.C1InputPanel.InputCheckBox chkY2ZeroBased;
        private C1.Win.C1InputPanel.InputLabel lblY2Zoom;
        private C1.Win.C1InputPanel.InputComboBox cmbY2Zoom;
        private C1.Win.C1InputPanel.InputLabel lblY2Maximum;
        private C1.Win.C1InputPanel.InputNumericBox txtY2Maximum;
        private C1.Win.C1InputPanel.InputLabel lblY2Minimum;
        private C1.Win.C1InputPanel.InputNumericBox txtY2Minimum;
    }
}
