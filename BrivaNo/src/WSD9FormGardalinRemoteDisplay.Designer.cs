namespace BrivaNo
{
    partial class WSD9FormGardalinRemoteDisplay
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
            if ( disposing && ( components != null ) )
            {
                components.Dispose ( );
            }
            base.Dispose ( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ttButtons = new System.Windows.Forms.ToolTip(this.components);
            this.tmrTimer = new System.Windows.Forms.Timer(this.components);
            this.toolBarInputPanel = new C1.Win.C1InputPanel.C1InputPanel();
            this.butStart = new C1.Win.C1InputPanel.InputButton();
            this.butPause = new C1.Win.C1InputPanel.InputButton();
            this.butStop = new C1.Win.C1InputPanel.InputButton();
            this.verticalSeparator1 = new C1.Win.C1InputPanel.InputSeparator();
            this.lblRefreshTime = new C1.Win.C1InputPanel.InputLabel();
            this.txtRefreshTime = new C1.Win.C1InputPanel.InputNumericBox();
            this.butRefresh = new C1.Win.C1InputPanel.InputButton();
            this.panRemoteDisplay = new System.Windows.Forms.Panel();
            this.lblLedRed = new System.Windows.Forms.PictureBox();
            this.lblLedGreen = new System.Windows.Forms.PictureBox();
            this.butDown = new System.Windows.Forms.Button();
            this.butUp = new System.Windows.Forms.Button();
            this.dmxDisplay = new WSD9DMXDisplay.DMXDisplayBase();
            this.butEnter = new System.Windows.Forms.Button();
            this.butMenu = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.toolBarInputPanel)).BeginInit();
            this.panRemoteDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblLedRed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLedGreen)).BeginInit();
            this.SuspendLayout();
            // 
            // ttButtons
            // 
            this.ttButtons.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ttButtons.ToolTipTitle = "Help about transmitter buttons";
            // 
            // tmrTimer
            // 
            this.tmrTimer.Interval = 1000;
            this.tmrTimer.Tick += new System.EventHandler(this.tmrTimer_Tick);
            // 
            // toolBarInputPanel
            // 
            this.toolBarInputPanel.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.toolBarInputPanel.CapturedElement = null;
            this.toolBarInputPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBarInputPanel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.toolBarInputPanel.Items.Add(this.butStart);
            this.toolBarInputPanel.Items.Add(this.butPause);
            this.toolBarInputPanel.Items.Add(this.butStop);
            this.toolBarInputPanel.Items.Add(this.verticalSeparator1);
            this.toolBarInputPanel.Items.Add(this.lblRefreshTime);
            this.toolBarInputPanel.Items.Add(this.txtRefreshTime);
            this.toolBarInputPanel.Items.Add(this.butRefresh);
            this.toolBarInputPanel.Location = new System.Drawing.Point(0, 0);
            this.toolBarInputPanel.Name = "toolBarInputPanel";
            this.toolBarInputPanel.Size = new System.Drawing.Size(507, 28);
            this.toolBarInputPanel.TabIndex = 22;
            // 
            // butStart
            // 
            this.butStart.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butStart.Image = global::BrivaNo.Properties.Resources.butStart;
            this.butStart.Name = "butStart";
            this.butStart.TabStop = false;
            this.butStart.Click += new System.EventHandler(this.butStart_Click);
            // 
            // butPause
            // 
            this.butPause.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butPause.Enabled = false;
            this.butPause.Image = global::BrivaNo.Properties.Resources.butPause;
            this.butPause.Name = "butPause";
            this.butPause.TabStop = false;
            this.butPause.Click += new System.EventHandler(this.butPause_Click);
            // 
            // butStop
            // 
            this.butStop.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butStop.Enabled = false;
            this.butStop.Image = global::BrivaNo.Properties.Resources.butStop;
            this.butStop.Name = "butStop";
            this.butStop.TabStop = false;
            this.butStop.Click += new System.EventHandler(this.butStop_Click);
            // 
            // verticalSeparator1
            // 
            this.verticalSeparator1.Break = C1.Win.C1InputPanel.BreakType.None;
            this.verticalSeparator1.ElementHeight = 16;
            this.verticalSeparator1.Height = 18;
            this.verticalSeparator1.Name = "verticalSeparator1";
            this.verticalSeparator1.Width = 1;
            // 
            // lblRefreshTime
            // 
            this.lblRefreshTime.Name = "lblRefreshTime";
            this.lblRefreshTime.Text = "Refresh [s]:";
            // 
            // txtRefreshTime
            // 
            this.txtRefreshTime.Break = C1.Win.C1InputPanel.BreakType.None;
            this.txtRefreshTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtRefreshTime.Name = "txtRefreshTime";
            this.txtRefreshTime.TabStop = false;
            this.txtRefreshTime.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtRefreshTime.Width = 43;
            this.txtRefreshTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRefreshTime_KeyPress);
            this.txtRefreshTime.LostFocus += new System.EventHandler(this.txtRefreshTime_LostFocus);
            // 
            // butRefresh
            // 
            this.butRefresh.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butRefresh.Image = global::BrivaNo.Properties.Resources.butRefresh;
            this.butRefresh.Name = "butRefresh";
            this.butRefresh.TabStop = false;
            this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);
            // 
            // panRemoteDisplay
            // 
            this.panRemoteDisplay.BackColor = System.Drawing.Color.Transparent;
            this.panRemoteDisplay.BackgroundImage = global::BrivaNo.Properties.Resources.GARDALINOverlay;
            this.panRemoteDisplay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panRemoteDisplay.Controls.Add(this.lblLedRed);
            this.panRemoteDisplay.Controls.Add(this.lblLedGreen);
            this.panRemoteDisplay.Controls.Add(this.butDown);
            this.panRemoteDisplay.Controls.Add(this.butUp);
            this.panRemoteDisplay.Controls.Add(this.dmxDisplay);
            this.panRemoteDisplay.Controls.Add(this.butEnter);
            this.panRemoteDisplay.Controls.Add(this.butMenu);
            this.panRemoteDisplay.Location = new System.Drawing.Point(3, 33);
            this.panRemoteDisplay.Margin = new System.Windows.Forms.Padding(0);
            this.panRemoteDisplay.Name = "panRemoteDisplay";
            this.panRemoteDisplay.Size = new System.Drawing.Size(500, 500);
            this.panRemoteDisplay.TabIndex = 21;
            // 
            // lblLedRed
            // 
            this.lblLedRed.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(232)))), ((int)(((byte)(234)))));
            this.lblLedRed.Image = global::BrivaNo.Properties.Resources.ledNormal;
            this.lblLedRed.Location = new System.Drawing.Point(252, 103);
            this.lblLedRed.Name = "lblLedRed";
            this.lblLedRed.Size = new System.Drawing.Size(16, 16);
            this.lblLedRed.TabIndex = 21;
            this.lblLedRed.TabStop = false;
            // 
            // lblLedGreen
            // 
            this.lblLedGreen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(232)))), ((int)(((byte)(234)))));
            this.lblLedGreen.Image = global::BrivaNo.Properties.Resources.ledNormal;
            this.lblLedGreen.Location = new System.Drawing.Point(230, 103);
            this.lblLedGreen.Name = "lblLedGreen";
            this.lblLedGreen.Size = new System.Drawing.Size(16, 16);
            this.lblLedGreen.TabIndex = 20;
            this.lblLedGreen.TabStop = false;
            // 
            // butDown
            // 
            this.butDown.FlatAppearance.BorderSize = 0;
            this.butDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.butDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.butDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butDown.Location = new System.Drawing.Point(291, 337);
            this.butDown.Name = "butDown";
            this.butDown.Size = new System.Drawing.Size(42, 49);
            this.butDown.TabIndex = 18;
            this.butDown.UseVisualStyleBackColor = true;
            this.butDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.butDown_MouseDown);
            this.butDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.butDown_MouseUp);
            // 
            // butUp
            // 
            this.butUp.FlatAppearance.BorderSize = 0;
            this.butUp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.butUp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.butUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butUp.Location = new System.Drawing.Point(165, 337);
            this.butUp.Name = "butUp";
            this.butUp.Size = new System.Drawing.Size(42, 49);
            this.butUp.TabIndex = 17;
            this.butUp.UseVisualStyleBackColor = true;
            this.butUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.butUp_MouseDown);
            this.butUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.butUp_MouseUp);
            // 
            // dmxDisplay
            // 
            this.dmxDisplay.CharacterCount = ((byte)(20));
            this.dmxDisplay.CursorPosition = ((byte)(255));
            this.dmxDisplay.DisplayColor = WSD9DMXDisplay.DMXDisplayBase.DisplayColorEnum.Blue;
            this.dmxDisplay.ErrorByte = ((byte)(0));
            this.dmxDisplay.FileName = null;
            this.dmxDisplay.Location = new System.Drawing.Point(137, 211);
            this.dmxDisplay.Name = "dmxDisplay";
            this.dmxDisplay.PixelInactiveColor = System.Drawing.Color.Empty;
            this.dmxDisplay.PixelsProCharX = 5;
            this.dmxDisplay.PixelsProCharY = 7;
            this.dmxDisplay.PixelsSize = 1;
            this.dmxDisplay.RowCount = ((byte)(4));
            this.dmxDisplay.RowIndex = ((byte)(3));
            this.dmxDisplay.Size = new System.Drawing.Size(226, 75);
            this.dmxDisplay.StatusByte = ((byte)(0));
            this.dmxDisplay.TabIndex = 0;
            this.dmxDisplay.TextAlign = WSD9DMXDisplay.DMXDisplayBase.TextAlignEnum.MiddleRight;
            // 
            // butEnter
            // 
            this.butEnter.FlatAppearance.BorderSize = 0;
            this.butEnter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.butEnter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.butEnter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butEnter.Location = new System.Drawing.Point(291, 112);
            this.butEnter.Name = "butEnter";
            this.butEnter.Size = new System.Drawing.Size(42, 49);
            this.butEnter.TabIndex = 19;
            this.butEnter.UseVisualStyleBackColor = true;
            this.butEnter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.butEnter_MouseDown);
            this.butEnter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.butEnter_MouseUp);
            // 
            // butMenu
            // 
            this.butMenu.FlatAppearance.BorderSize = 0;
            this.butMenu.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.butMenu.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.butMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butMenu.Location = new System.Drawing.Point(165, 112);
            this.butMenu.Name = "butMenu";
            this.butMenu.Size = new System.Drawing.Size(42, 49);
            this.butMenu.TabIndex = 16;
            this.butMenu.UseVisualStyleBackColor = true;
            this.butMenu.MouseDown += new System.Windows.Forms.MouseEventHandler(this.butMenu_MouseDown);
            this.butMenu.MouseUp += new System.Windows.Forms.MouseEventHandler(this.butMenu_MouseUp);
            // 
            // WSD9FormGardalinRemoteDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(507, 537);
            this.Controls.Add(this.panRemoteDisplay);
            this.Controls.Add(this.toolBarInputPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "WSD9FormGardalinRemoteDisplay";
            this.Text = "WSD9FormGardalinRemoteDisplay";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormGardalinRemoteDisplay_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormGardalinRemoteDisplay_FormClosed);
            this.Load += new System.EventHandler(this.WSD9FormGardalinRemoteDisplay_Load);
            ((System.ComponentModel.ISupportInitialize)(this.toolBarInputPanel)).EndInit();
            this.panRemoteDisplay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lblLedRed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLedGreen)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolTip ttButtons;
        private System.Windows.Forms.Timer tmrTimer;
        private C1.Win.C1InputPanel.C1InputPanel toolBarInputPanel;
        private C1.Win.C1InputPanel.InputButton butStart;
        private C1.Win.C1InputPanel.InputButton butPause;
        private C1.Win.C1InputPanel.InputButton butStop;
        private C1.Win.C1InputPanel.InputSeparator verticalSeparator1;
        private C1.Win.C1InputPanel.InputLabel lblRefreshTime;
        private C1.Win.C1InputPanel.InputNumericBox txtRefreshTime;
        private C1.Win.C1InputPanel.InputButton butRefresh;
        private System.Windows.Forms.Panel panRemoteDisplay;
        private System.Windows.Forms.Button butEnter;
        private System.Windows.Forms.Button butDown;
        private System.Windows.Forms.Button butUp;
        private System.Windows.Forms.Button butMenu;
        private WSD9DMXDisplay.DMXDisplayBase dmxDisplay;
        private System.Windows.Forms.PictureBox lblLedRed;
        private System.Windows.Forms.PictureBox lblLedGreen;
    }
}
