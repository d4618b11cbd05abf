namespace BrivaNo
{
    partial class WSD9DashboardForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dashboardSizer = new C1.Win.C1Sizer.C1Sizer();
            this.widgetsFlexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.toolbarInputPanel = new C1.Win.C1InputPanel.C1InputPanel();
            this.selectAllButton = new C1.Win.C1InputPanel.InputButton();
            this.clearAllInputButton = new C1.Win.C1InputPanel.InputButton();
            this.inputSeparator1 = new C1.Win.C1InputPanel.InputSeparator();
            this.startButton = new C1.Win.C1InputPanel.InputButton();
            this.pauseButton = new C1.Win.C1InputPanel.InputButton();
            this.stopButton = new C1.Win.C1InputPanel.InputButton();
            this.inputSeparator2 = new C1.Win.C1InputPanel.InputSeparator();
            this.refreshTimeLabel = new C1.Win.C1InputPanel.InputLabel();
            this.refreshTimeNumericBox = new C1.Win.C1InputPanel.InputNumericBox();
            this.refreshButton = new C1.Win.C1InputPanel.InputButton();
            this.cancelButton = new C1.Win.C1Input.C1Button();
            this.okButton = new C1.Win.C1Input.C1Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.dashboardTimer = new System.Windows.Forms.Timer(this.components);
            this.closeAllButton = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.dashboardSizer)).BeginInit();
            this.dashboardSizer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.widgetsFlexGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarInputPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cancelButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.okButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.closeAllButton)).BeginInit();
            this.SuspendLayout();
            // 
            // dashboardSizer
            // 
            this.dashboardSizer.Controls.Add(this.closeAllButton);
            this.dashboardSizer.Controls.Add(this.widgetsFlexGrid);
            this.dashboardSizer.Controls.Add(this.toolbarInputPanel);
            this.dashboardSizer.Controls.Add(this.cancelButton);
            this.dashboardSizer.Controls.Add(this.okButton);
            this.dashboardSizer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dashboardSizer.GridDefinition = "11.8143459915612:False:True;68.7763713080169:False:False;12.6582278481013:False:True;\t24.0384615384615:False:True;21.474358974359:False:False;24.0384615384615:False:True;24.0384615384615:False:True;";
            this.dashboardSizer.Location = new System.Drawing.Point(0, 0);
            this.dashboardSizer.Name = "dashboardSizer";
            this.dashboardSizer.Size = new System.Drawing.Size(312, 237);
            this.dashboardSizer.TabIndex = 0;
            this.dashboardSizer.Text = "c1Sizer1";
            // 
            // widgetsFlexGrid
            // 
            this.widgetsFlexGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.widgetsFlexGrid.ColumnInfo = "2,0,0,0,0,95,Columns:1{AllowSorting:False;AllowDragging:False;}\t";
            this.widgetsFlexGrid.ExtendLastCol = true;
            this.widgetsFlexGrid.Location = new System.Drawing.Point(4, 36);
            this.widgetsFlexGrid.Name = "widgetsFlexGrid";
            this.widgetsFlexGrid.Rows.DefaultSize = 19;
            this.widgetsFlexGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.widgetsFlexGrid.Size = new System.Drawing.Size(304, 163);
            this.widgetsFlexGrid.TabIndex = 4;
            // 
            // toolbarInputPanel
            // 
            this.toolbarInputPanel.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.toolbarInputPanel.CapturedElement = null;
            this.toolbarInputPanel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.toolbarInputPanel.Items.Add(this.selectAllButton);
            this.toolbarInputPanel.Items.Add(this.clearAllInputButton);
            this.toolbarInputPanel.Items.Add(this.inputSeparator1);
            this.toolbarInputPanel.Items.Add(this.startButton);
            this.toolbarInputPanel.Items.Add(this.pauseButton);
            this.toolbarInputPanel.Items.Add(this.stopButton);
            this.toolbarInputPanel.Items.Add(this.inputSeparator2);
            this.toolbarInputPanel.Items.Add(this.refreshTimeLabel);
            this.toolbarInputPanel.Items.Add(this.refreshTimeNumericBox);
            this.toolbarInputPanel.Items.Add(this.refreshButton);
            this.toolbarInputPanel.Location = new System.Drawing.Point(4, 4);
            this.toolbarInputPanel.Name = "toolbarInputPanel";
            this.toolbarInputPanel.Size = new System.Drawing.Size(304, 28);
            this.toolbarInputPanel.TabIndex = 2;
            // 
            // selectAllButton
            // 
            this.selectAllButton.Break = C1.Win.C1InputPanel.BreakType.None;
            this.selectAllButton.Image = global::BrivaNo.Properties.Resources.chkChecked;
            this.selectAllButton.Name = "selectAllButton";
            this.selectAllButton.TabStop = false;
            this.selectAllButton.ToolTipText = "Select all";
            this.selectAllButton.Click += new System.EventHandler(this.selectAllButton_Click);
            // 
            // clearAllInputButton
            // 
            this.clearAllInputButton.Break = C1.Win.C1InputPanel.BreakType.None;
            this.clearAllInputButton.Image = global::BrivaNo.Properties.Resources.chkUnChecked;
            this.clearAllInputButton.Name = "clearAllInputButton";
            this.clearAllInputButton.TabStop = false;
            this.clearAllInputButton.ToolTipText = "Select none";
            this.clearAllInputButton.Click += new System.EventHandler(this.clearAllInputButton_Click);
            // 
            // inputSeparator1
            // 
            this.inputSeparator1.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inputSeparator1.ElementHeight = 16;
            this.inputSeparator1.Height = 18;
            this.inputSeparator1.Name = "inputSeparator1";
            this.inputSeparator1.Width = 1;
            // 
            // startButton
            // 
            this.startButton.Break = C1.Win.C1InputPanel.BreakType.None;
            this.startButton.Image = global::BrivaNo.Properties.Resources.butStart;
            this.startButton.Name = "startButton";
            this.startButton.TabStop = false;
            this.startButton.ToolTipText = "Start automatic update";
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // pauseButton
            // 
            this.pauseButton.Break = C1.Win.C1InputPanel.BreakType.None;
            this.pauseButton.Enabled = false;
            this.pauseButton.Image = global::BrivaNo.Properties.Resources.butPause;
            this.pauseButton.Name = "pauseButton";
            this.pauseButton.TabStop = false;
            this.pauseButton.ToolTipText = "Pause update";
            this.pauseButton.Click += new System.EventHandler(this.pauseButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.Break = C1.Win.C1InputPanel.BreakType.None;
            this.stopButton.Enabled = false;
            this.stopButton.Image = global::BrivaNo.Properties.Resources.butStop;
            this.stopButton.Name = "stopButton";
            this.stopButton.TabStop = false;
            this.stopButton.ToolTipText = "Stop updating";
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // inputSeparator2
            // 
            this.inputSeparator2.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inputSeparator2.ElementHeight = 16;
            this.inputSeparator2.Height = 18;
            this.inputSeparator2.Name = "inputSeparator2";
            this.inputSeparator2.Width = 1;
            // 
            // refreshTimeLabel
            // 
            this.refreshTimeLabel.Name = "refreshTimeLabel";
            this.refreshTimeLabel.Text = "Refresh [s]:";
            // 
            // refreshTimeNumericBox
            // 
            this.refreshTimeNumericBox.Break = C1.Win.C1InputPanel.BreakType.None;
            this.refreshTimeNumericBox.Name = "refreshTimeNumericBox";
            this.refreshTimeNumericBox.Width = 43;
            this.refreshTimeNumericBox.ValueChanged += new System.EventHandler(this.refreshTimeNumericBox_ValueChanged);
            // 
            // refreshButton
            // 
            this.refreshButton.Break = C1.Win.C1InputPanel.BreakType.None;
            this.refreshButton.Image = global::BrivaNo.Properties.Resources.butRefresh;
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.TabStop = false;
            this.refreshButton.ToolTipText = "Refresh all widgets";
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(233, 203);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 30);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Close";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(154, 203);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 30);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "Show selected";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // dashboardTimer
            // 
            this.dashboardTimer.Interval = 1000;
            this.dashboardTimer.Tick += new System.EventHandler(this.dashboardTimer_Tick);
            // 
            // closeAllButton
            // 
            this.closeAllButton.Location = new System.Drawing.Point(4, 203);
            this.closeAllButton.Name = "closeAllButton";
            this.closeAllButton.Size = new System.Drawing.Size(75, 30);
            this.closeAllButton.TabIndex = 5;
            this.closeAllButton.Text = "Close All";
            this.closeAllButton.UseVisualStyleBackColor = true;
            this.closeAllButton.Click += new System.EventHandler(this.closeAllButton_Click);
            // 
            // WSD9DashboardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(312, 237);
            this.Controls.Add(this.dashboardSizer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(320, 270);
            this.Name = HSecForm;
            this.Text = "RCT Console widgets";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9DashboardForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9DashboardForm_FormClosed);
            this.Load += new System.EventHandler(this.WSD9DashboardForm_Load);
            this.Shown += new System.EventHandler(this.WSD9DashboardForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dashboardSizer)).EndInit();
            this.dashboardSizer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.widgetsFlexGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarInputPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cancelButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.okButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.closeAllButton)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1Sizer.C1Sizer dashboardSizer;
        private C1.Win.C1Input.C1Button cancelButton;
        private C1.Win.C1Input.C1Button okButton;
        private C1.Win.C1InputPanel.C1InputPanel toolbarInputPanel;
        private C1.Win.C1InputPanel.InputButton selectAllButton;
        private C1.Win.C1InputPanel.InputButton clearAllInputButton;
        private C1.Win.C1FlexGrid.C1FlexGrid widgetsFlexGrid;
        private C1.Win.C1InputPanel.InputSeparator inputSeparator1;
        private C1.Win.C1InputPanel.InputButton startButton;
        private C1.Win.C1InputPanel.InputButton pauseButton;
        private C1.Win.C1InputPanel.InputButton stopButton;
        private C1.Win.C1InputPanel.InputSeparator inputSeparator2;
        private C1.Win.C1InputPanel.InputLabel refreshTimeLabel;
        private C1.Win.C1InputPanel.InputNumericBox refreshTimeNumericBox;
        private C1.Win.C1InputPanel.InputButton refreshButton;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer dashboardTimer;
        private C1.Win.C1Input.C1Button closeAllButton;
    }
}
