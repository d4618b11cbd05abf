namespace GalvoRo
{
  partial class WSD9FormRemoteDisplay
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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9FormRemoteDisplay));
      this.tmrTimer = new System.Windows.Forms.Timer(this.components);
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.butStart = new System.Windows.Forms.ToolStripButton();
      this.butPause = new System.Windows.Forms.ToolStripButton();
      this.butStop = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.lblRefreshTime = new System.Windows.Forms.ToolStripLabel();
      this.txtRefreshTime = new System.Windows.Forms.ToolStripTextBox();
      this.butRefresh = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.lblLedGreen = new System.Windows.Forms.ToolStripLabel();
      this.lblLedRed = new System.Windows.Forms.ToolStripLabel();
      this.ttButtons = new System.Windows.Forms.ToolTip(this.components);
      this.c1Sizer1 = new C1.Win.C1Sizer.C1Sizer();
      this.butDownSquare = new System.Windows.Forms.Button();
      this.butUpSquare = new System.Windows.Forms.Button();
      this.dmxDisplay = new WSD9DMXDisplay.DMXDisplayBase();
      this.butUpDownCircle = new System.Windows.Forms.Button();
      this.butUpDown = new System.Windows.Forms.Button();
      this.butDownCircle = new System.Windows.Forms.Button();
      this.butUpCircle = new System.Windows.Forms.Button();
      this.butSquare = new System.Windows.Forms.Button();
      this.butCircle = new System.Windows.Forms.Button();
      this.butDown = new System.Windows.Forms.Button();
      this.butUp = new System.Windows.Forms.Button();
      this.toolStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.c1Sizer1)).BeginInit();
      this.c1Sizer1.SuspendLayout();
      this.SuspendLayout();
      // 
      // tmrTimer
      // 
      this.tmrTimer.Interval = 1000;
      this.tmrTimer.Tick += new System.EventHandler(this.tmrTimer_Tick);
      // 
      // toolStrip1
      // 
      this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butStart,
            this.butPause,
            this.butStop,
            this.toolStripSeparator1,
            this.lblRefreshTime,
            this.txtRefreshTime,
            this.butRefresh,
            this.toolStripSeparator2,
            this.lblLedGreen,
            this.lblLedRed});
      this.toolStrip1.Location = new System.Drawing.Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(364, 25);
      this.toolStrip1.TabIndex = 11;
      this.toolStrip1.Text = "toolStrip1";
      // 
      // butStart
      // 
      this.butStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butStart.Image = global::GalvoRo.Properties.Resources.butStart;
      this.butStart.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butStart.Name = "butStart";
      this.butStart.Size = new System.Drawing.Size(23, 22);
      this.butStart.Click += new System.EventHandler(this.butStart_Click);
      // 
      // butPause
      // 
      this.butPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butPause.Enabled = false;
      this.butPause.Image = global::GalvoRo.Properties.Resources.butPause;
      this.butPause.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butPause.Name = "butPause";
      this.butPause.Size = new System.Drawing.Size(23, 22);
      this.butPause.Click += new System.EventHandler(this.butPause_Click);
      // 
      // butStop
      // 
      this.butStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butStop.Enabled = false;
      this.butStop.Image = global::GalvoRo.Properties.Resources.butStop;
      this.butStop.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butStop.Name = "butStop";
      this.butStop.Size = new System.Drawing.Size(23, 22);
      this.butStop.Click += new System.EventHandler(this.butStop_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // lblRefreshTime
      // 
      this.lblRefreshTime.Name = "lblRefreshTime";
      this.lblRefreshTime.Size = new System.Drawing.Size(62, 22);
      this.lblRefreshTime.Text = "Refresh (s)";
      // 
      // txtRefreshTime
      // 
      this.txtRefreshTime.Name = "txtRefreshTime";
      this.txtRefreshTime.Size = new System.Drawing.Size(30, 25);
      this.txtRefreshTime.Leave += new System.EventHandler(this.txtRefreshTime_Leave);
      this.txtRefreshTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRefreshTime_KeyPress);
      // 
      // butRefresh
      // 
      this.butRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butRefresh.Image = global::GalvoRo.Properties.Resources.butRefresh;
      this.butRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butRefresh.Name = "butRefresh";
      this.butRefresh.Size = new System.Drawing.Size(23, 22);
      this.butRefresh.Text = "toolStripButton4";
      this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // lblLedGreen
      // 
      this.lblLedGreen.Image = global::GalvoRo.Properties.Resources.ledNormal;
      this.lblLedGreen.Name = "lblLedGreen";
      this.lblLedGreen.Size = new System.Drawing.Size(86, 22);
      this.lblLedGreen.Text = "Status LEDs:";
      this.lblLedGreen.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
      // 
      // lblLedRed
      // 
      this.lblLedRed.Image = global::GalvoRo.Properties.Resources.ledNormal;
      this.lblLedRed.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lblLedRed.Name = "lblLedRed";
      this.lblLedRed.Size = new System.Drawing.Size(26, 22);
      this.lblLedRed.Text = " ";
      this.lblLedRed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lblLedRed.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
      // 
      // ttButtons
      // 
      this.ttButtons.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
      this.ttButtons.ToolTipTitle = "Help about transmitter buttons";
      // 
      // c1Sizer1
      // 
      this.c1Sizer1.Controls.Add(this.butDownSquare);
      this.c1Sizer1.Controls.Add(this.butUpSquare);
      this.c1Sizer1.Controls.Add(this.dmxDisplay);
      this.c1Sizer1.Controls.Add(this.butUpDownCircle);
      this.c1Sizer1.Controls.Add(this.butUpDown);
      this.c1Sizer1.Controls.Add(this.butDownCircle);
      this.c1Sizer1.Controls.Add(this.butUpCircle);
      this.c1Sizer1.Controls.Add(this.butSquare);
      this.c1Sizer1.Controls.Add(this.butCircle);
      this.c1Sizer1.Controls.Add(this.butDown);
      this.c1Sizer1.Controls.Add(this.butUp);
      this.c1Sizer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.c1Sizer1.GridDefinition = resources.GetString("c1Sizer1.GridDefinition");
      this.c1Sizer1.Location = new System.Drawing.Point(0, 25);
      this.c1Sizer1.Name = "c1Sizer1";
      this.c1Sizer1.Size = new System.Drawing.Size(364, 299);
      this.c1Sizer1.TabIndex = 12;
      this.c1Sizer1.Text = "c1Sizer1";
      // 
      // butDownSquare
      // 
      this.butDownSquare.Image = global::GalvoRo.Properties.Resources.key_ds;
      this.butDownSquare.Location = new System.Drawing.Point(268, 201);
      this.butDownSquare.Name = "butDownSquare";
      this.butDownSquare.Size = new System.Drawing.Size(80, 45);
      this.butDownSquare.TabIndex = 10;
      this.butDownSquare.UseVisualStyleBackColor = true;
      this.butDownSquare.Click += new System.EventHandler(this.butDownSquare_Click);
      // 
      // butUpSquare
      // 
      this.butUpSquare.Image = global::GalvoRo.Properties.Resources.key_us;
      this.butUpSquare.Location = new System.Drawing.Point(184, 201);
      this.butUpSquare.Name = "butUpSquare";
      this.butUpSquare.Size = new System.Drawing.Size(80, 45);
      this.butUpSquare.TabIndex = 9;
      this.butUpSquare.UseVisualStyleBackColor = true;
      this.butUpSquare.Click += new System.EventHandler(this.butUpSquare_Click);
      // 
      // dmxDisplay
      // 
      this.dmxDisplay.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
      this.dmxDisplay.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.dmxDisplay.CharacterCount = ((byte)(20));
      this.dmxDisplay.CursorPosition = ((byte)(255));
      this.dmxDisplay.DisplayColor = ((WSD9DMXDisplay.DMXDisplayBase.DisplayColorEnum)(4));
      this.dmxDisplay.ErrorByte = ((byte)(0));
      this.dmxDisplay.FileName = null;
      this.dmxDisplay.Location = new System.Drawing.Point(4, 4);
      this.dmxDisplay.Margin = new System.Windows.Forms.Padding(10);
      this.dmxDisplay.Name = "dmxDisplay";
      this.dmxDisplay.PixelInactiveColor = System.Drawing.Color.Empty;
      this.dmxDisplay.PixelsProCharX = 5;
      this.dmxDisplay.PixelsProCharY = 7;
      this.dmxDisplay.PixelsSize = 0;
      this.dmxDisplay.RowCount = ((byte)(4));
      this.dmxDisplay.RowIndex = ((byte)(3));
      this.dmxDisplay.Size = new System.Drawing.Size(356, 121);
      this.dmxDisplay.StatusByte = ((byte)(0));
      this.dmxDisplay.TabIndex = 8;
      this.dmxDisplay.TextAlign = ((WSD9DMXDisplay.DMXDisplayBase.TextAlignEnum)(1));
      // 
      // butUpDownCircle
      // 
      this.butUpDownCircle.Image = global::GalvoRo.Properties.Resources.key_udc;
      this.butUpDownCircle.Location = new System.Drawing.Point(184, 250);
      this.butUpDownCircle.Name = "butUpDownCircle";
      this.butUpDownCircle.Size = new System.Drawing.Size(164, 45);
      this.butUpDownCircle.TabIndex = 7;
      this.butUpDownCircle.UseVisualStyleBackColor = true;
      this.butUpDownCircle.Click += new System.EventHandler(this.butUpDownCircle_Click);
      // 
      // butUpDown
      // 
      this.butUpDown.Image = global::GalvoRo.Properties.Resources.key_ud;
      this.butUpDown.Location = new System.Drawing.Point(16, 250);
      this.butUpDown.Name = "butUpDown";
      this.butUpDown.Size = new System.Drawing.Size(164, 45);
      this.butUpDown.TabIndex = 6;
      this.butUpDown.UseVisualStyleBackColor = true;
      this.butUpDown.Click += new System.EventHandler(this.butUpDown_Click);
      // 
      // butDownCircle
      // 
      this.butDownCircle.Image = global::GalvoRo.Properties.Resources.key_dc;
      this.butDownCircle.Location = new System.Drawing.Point(100, 201);
      this.butDownCircle.Name = "butDownCircle";
      this.butDownCircle.Size = new System.Drawing.Size(80, 45);
      this.butDownCircle.TabIndex = 5;
      this.butDownCircle.UseVisualStyleBackColor = true;
      this.butDownCircle.Click += new System.EventHandler(this.butDownCircle_Click);
      // 
      // butUpCircle
      // 
      this.butUpCircle.Image = global::GalvoRo.Properties.Resources.key_uc;
      this.butUpCircle.Location = new System.Drawing.Point(16, 201);
      this.butUpCircle.Name = "butUpCircle";
      this.butUpCircle.Size = new System.Drawing.Size(80, 45);
      this.butUpCircle.TabIndex = 4;
      this.butUpCircle.UseVisualStyleBackColor = true;
      this.butUpCircle.Click += new System.EventHandler(this.butUpCircle_Click);
      // 
      // butSquare
      // 
      this.butSquare.Image = global::GalvoRo.Properties.Resources.key_square;
      this.butSquare.Location = new System.Drawing.Point(268, 129);
      this.butSquare.Name = "butSquare";
      this.butSquare.Size = new System.Drawing.Size(80, 68);
      this.butSquare.TabIndex = 3;
      this.butSquare.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.butSquare.UseVisualStyleBackColor = true;
      this.butSquare.Click += new System.EventHandler(this.butSquare_Click);
      // 
      // butCircle
      // 
      this.butCircle.Image = global::GalvoRo.Properties.Resources.key_circle;
      this.butCircle.Location = new System.Drawing.Point(184, 129);
      this.butCircle.Name = "butCircle";
      this.butCircle.Size = new System.Drawing.Size(80, 68);
      this.butCircle.TabIndex = 2;
      this.butCircle.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.butCircle.UseVisualStyleBackColor = true;
      this.butCircle.Click += new System.EventHandler(this.butCircle_Click);
      // 
      // butDown
      // 
      this.butDown.Image = global::GalvoRo.Properties.Resources.key_down;
      this.butDown.Location = new System.Drawing.Point(100, 129);
      this.butDown.Name = "butDown";
      this.butDown.Size = new System.Drawing.Size(80, 68);
      this.butDown.TabIndex = 1;
      this.butDown.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.butDown.UseVisualStyleBackColor = true;
      this.butDown.Click += new System.EventHandler(this.butDown_Click);
      // 
      // butUp
      // 
      this.butUp.Image = global::GalvoRo.Properties.Resources.key_up;
      this.butUp.Location = new System.Drawing.Point(16, 129);
      this.butUp.Name = "butUp";
      this.butUp.Size = new System.Drawing.Size(80, 68);
      this.butUp.TabIndex = 0;
      this.butUp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.butUp.UseVisualStyleBackColor = true;
      this.butUp.Click += new System.EventHandler(this.butUp_Click);
      // 
      // WSD9FormRemoteDisplay
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(364, 324);
      this.Controls.Add(this.c1Sizer1);
      this.Controls.Add(this.toolStrip1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
      this.Name = "WSD9FormRemoteDisplay";
      this.Text = "RemoteDisplay";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormRemoteDisplay_FormClosing);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormRemoteDisplay_FormClosed);
      this.Load += new System.EventHandler(this.WSD9FormRemoteDisplay_Load);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.c1Sizer1)).EndInit();
      this.c1Sizer1.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Timer tmrTimer;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton butStart;
    private System.Windows.Forms.ToolStripButton butPause;
    private System.Windows.Forms.ToolStripButton butStop;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripLabel lblRefreshTime;
    private System.Windows.Forms.ToolStripTextBox txtRefreshTime;
    private System.Windows.Forms.ToolStripButton butRefresh;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripLabel lblLedGreen;
    private System.Windows.Forms.ToolStripLabel lblLedRed;
    private System.Windows.Forms.ToolTip ttButtons;
    private C1.Win.C1Sizer.C1Sizer c1Sizer1;
    private System.Windows.Forms.Button butUpDownCircle;
    private System.Windows.Forms.Button butUpDown;
    private System.Windows.Forms.Button butDownCircle;
    private System.Windows.Forms.Button butUpCircle;
    private System.Windows.Forms.Button butSquare;
    private System.Windows.Forms.Button butCircle;
    private System.Windows.Forms.Button butDown;
    private System.Windows.Forms.Button butUp;
    private WSD9DMXDisplay.DMXDisplayBase dmxDisplay;
    private System.Windows.Forms.Button butDownSquare;
    private System.Windows.Forms.Button butUpSquare;
  }
}
