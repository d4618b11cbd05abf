namespace BrivaNo
{
    partial class WSD9DigitalIOWidgetForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9DigitalIOWidgetForm));
            this.c1StatusBar1 = new C1.Win.C1Ribbon.C1StatusBar();
            this.valueLabel = new C1.Win.C1Ribbon.RibbonLabel();
            this.refreshButton = new C1.Win.C1Ribbon.RibbonButton();
            this.setupButton = new C1.Win.C1Ribbon.RibbonButton();
            this.formTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.gaugeInputPanel = new C1.Win.C1InputPanel.C1InputPanel();
            this.outputsGroupHeader = new C1.Win.C1InputPanel.InputGroupHeader();
            this.ledOut1Image = new C1.Win.C1InputPanel.InputImage();
            this.ledOut2Image = new C1.Win.C1InputPanel.InputImage();
            this.ledOut3Image = new C1.Win.C1InputPanel.InputImage();
            this.ledOut4Image = new C1.Win.C1InputPanel.InputImage();
            this.inputsGroupHeader = new C1.Win.C1InputPanel.InputGroupHeader();
            this.ledIn1Image = new C1.Win.C1InputPanel.InputImage();
            this.ledIn2Image = new C1.Win.C1InputPanel.InputImage();
            this.ledIn3Image = new C1.Win.C1InputPanel.InputImage();
            this.ledIn4Image = new C1.Win.C1InputPanel.InputImage();
            ((System.ComponentModel.ISupportInitialize)(this.c1StatusBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gaugeInputPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // c1StatusBar1
            // 
            this.c1StatusBar1.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
            this.c1StatusBar1.CapturedElement = null;
            this.c1StatusBar1.HandleElementFocus = false;
            this.c1StatusBar1.LeftPaneItems.Add(this.valueLabel);
            this.c1StatusBar1.Location = new System.Drawing.Point(0, 150);
            this.c1StatusBar1.Name = "c1StatusBar1";
            this.c1StatusBar1.RightPaneItems.Add(this.refreshButton);
            this.c1StatusBar1.RightPaneItems.Add(this.setupButton);
            this.c1StatusBar1.Size = new System.Drawing.Size(222, 22);
            // 
            // valueLabel
            // 
            this.valueLabel.Name = "valueLabel";
            this.valueLabel.SmallImage = ((System.Drawing.Image)(resources.GetObject("valueLabel.SmallImage")));
            // 
            // refreshButton
            // 
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("refreshButton.SmallImage")));
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // setupButton
            // 
            this.setupButton.Name = "setupButton";
            this.setupButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("setupButton.SmallImage")));
            this.setupButton.Click += new System.EventHandler(this.setupButton_Click);
            // 
            // gaugeInputPanel
            // 
            this.gaugeInputPanel.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.gaugeInputPanel.CapturedElement = null;
            this.gaugeInputPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gaugeInputPanel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.gaugeInputPanel.Items.Add(this.outputsGroupHeader);
            this.gaugeInputPanel.Items.Add(this.ledOut1Image);
            this.gaugeInputPanel.Items.Add(this.ledOut2Image);
            this.gaugeInputPanel.Items.Add(this.ledOut3Image);
            this.gaugeInputPanel.Items.Add(this.ledOut4Image);
            this.gaugeInputPanel.Items.Add(this.inputsGroupHeader);
            this.gaugeInputPanel.Items.Add(this.ledIn1Image);
            this.gaugeInputPanel.Items.Add(this.ledIn2Image);
            this.gaugeInputPanel.Items.Add(this.ledIn3Image);
            this.gaugeInputPanel.Items.Add(this.ledIn4Image);
            this.gaugeInputPanel.Location = new System.Drawing.Point(0, 0);
            this.gaugeInputPanel.Name = "gaugeInputPanel";
            this.gaugeInputPanel.Size = new System.Drawing.Size(222, 150);
            this.gaugeInputPanel.TabIndex = 2;
            // 
            // outputsGroupHeader
            // 
            this.outputsGroupHeader.Collapsible = true;
            this.outputsGroupHeader.Name = "outputsGroupHeader";
            this.outputsGroupHeader.Text = "Status outputs";
            // 
            // ledOut1Image
            // 
            this.ledOut1Image.Break = default(C1.Win.C1InputPanel.BreakType);
            this.ledOut1Image.Height = 48;
            this.ledOut1Image.Image = global::BrivaNo.Properties.Resources.ledNormal1;
            this.ledOut1Image.ImageAlign = C1.Win.C1InputPanel.InputImageAlignment.MiddleCenter;
            this.ledOut1Image.ImageScaling = default(C1.Win.C1InputPanel.InputImageScaling);
            this.ledOut1Image.Name = "ledOut1Image";
            this.ledOut1Image.Padding = new System.Windows.Forms.Padding(0);
            this.ledOut1Image.Width = 48;
            // 
            // ledOut2Image
            // 
            this.ledOut2Image.Break = default(C1.Win.C1InputPanel.BreakType);
            this.ledOut2Image.Height = 48;
            this.ledOut2Image.Image = global::BrivaNo.Properties.Resources.ledNormal2;
            this.ledOut2Image.ImageAlign = C1.Win.C1InputPanel.InputImageAlignment.MiddleCenter;
            this.ledOut2Image.ImageScaling = default(C1.Win.C1InputPanel.InputImageScaling);
            this.ledOut2Image.Name = "ledOut2Image";
            this.ledOut2Image.Padding = new System.Windows.Forms.Padding(0);
            this.ledOut2Image.Width = 48;
            // 
            // ledOut3Image
            // 
            this.ledOut3Image.Break = default(C1.Win.C1InputPanel.BreakType);
            this.ledOut3Image.Height = 48;
            this.ledOut3Image.Image = global::BrivaNo.Properties.Resources.ledNormal3;
            this.ledOut3Image.ImageAlign = C1.Win.C1InputPanel.InputImageAlignment.MiddleCenter;
            this.ledOut3Image.ImageScaling = default(C1.Win.C1InputPanel.InputImageScaling);
            this.ledOut3Image.Name = "ledOut3Image";
            this.ledOut3Image.Padding = new System.Windows.Forms.Padding(0);
            this.ledOut3Image.Width = 48;
            // 
            // ledOut4Image
            // 
            this.ledOut4Image.Break = default(C1.Win.C1InputPanel.BreakType);
            this.ledOut4Image.Height = 48;
            this.ledOut4Image.Image = global::BrivaNo.Properties.Resources.ledNormal4;
            this.ledOut4Image.ImageAlign = C1.Win.C1InputPanel.InputImageAlignment.MiddleCenter;
            this.ledOut4Image.ImageScaling = default(C1.Win.C1InputPanel.InputImageScaling);
            this.ledOut4Image.Name = "ledOut4Image";
            this.ledOut4Image.Padding = new System.Windows.Forms.Padding(0);
            this.ledOut4Image.Width = 48;
            // 
            // inputsGroupHeader
            // 
            this.inputsGroupHeader.Collapsible = true;
            this.inputsGroupHeader.Name = "inputsGroupHeader";
            this.inputsGroupHeader.Text = "Status inputs";
            // 
            // ledIn1Image
            // 
            this.ledIn1Image.Break = default(C1.Win.C1InputPanel.BreakType);
            this.ledIn1Image.Height = 48;
            this.ledIn1Image.Image = global::BrivaNo.Properties.Resources.ledNormal1;
            this.ledIn1Image.ImageAlign = C1.Win.C1InputPanel.InputImageAlignment.MiddleCenter;
            this.ledIn1Image.ImageScaling = default(C1.Win.C1InputPanel.InputImageScaling);
            this.ledIn1Image.Name = "ledIn1Image";
            this.ledIn1Image.Padding = new System.Windows.Forms.Padding(0);
            this.ledIn1Image.Width = 48;
            // 
            // ledIn2Image
            // 
            this.ledIn2Image.Break = default(C1.Win.C1InputPanel.BreakType);
            this.ledIn2Image.Height = 48;
            this.ledIn2Image.Image = global::BrivaNo.Properties.Resources.ledNormal2;
            this.ledIn2Image.ImageAlign = C1.Win.C1InputPanel.InputImageAlignment.MiddleCenter;
            this.ledIn2Image.ImageScaling = default(C1.Win.C1InputPanel.InputImageScaling);
            this.ledIn2Image.Name = "ledIn2Image";
            this.ledIn2Image.Padding = new System.Windows.Forms.Padding(0);
            this.ledIn2Image.Width = 48;
            // 
            // ledIn3Image
            // 
            this.ledIn3Image.Break = default(C1.Win.C1InputPanel.BreakType);
            this.ledIn3Image.Height = 48;
            this.ledIn3Image.Image = global::BrivaNo.Properties.Resources.ledNormal3;
            this.ledIn3Image.ImageAlign = C1.Win.C1InputPanel.InputImageAlignment.MiddleCenter;
            this.ledIn3Image.ImageScaling = default(C1.Win.C1InputPanel.InputImageScaling);
            this.ledIn3Image.Name = "ledIn3Image";
            this.ledIn3Image.Padding = new System.Windows.Forms.Padding(0);
            this.ledIn3Image.Width = 48;
            // 
            // ledIn4Image
            // 
            this.ledIn4Image.Break = default(C1.Win.C1InputPanel.BreakType);
            this.ledIn4Image.Height = 48;
            this.ledIn4Image.Image = global::BrivaNo.Properties.Resources.ledNormal4;
            this.ledIn4Image.ImageAlign = C1.Win.C1InputPanel.InputImageAlignment.MiddleCenter;
            this.ledIn4Image.ImageScaling = default(C1.Win.C1InputPanel.InputImageScaling);
            this.ledIn4Image.Name = "ledIn4Image";
            this.ledIn4Image.Padding = new System.Windows.Forms.Padding(0);
            this.ledIn4Image.Width = 48;
            // 
            // WSD9DigitalIOWidgetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.ClientSize = new System.Drawing.Size(222, 172);
            this.Controls.Add(this.gaugeInputPanel);
            this.Controls.Add(this.c1StatusBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new System.Drawing.Size(230, 205);
            this.Name = "WSD9DigitalIOWidgetForm";
            this.Text = "WSD9DigitalIOWidgetForm";
            this.VisualStyleHolder = default(C1.Win.C1Ribbon.VisualStyle);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9DigitalIOWidgetForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9DigitalIOWidgetForm_FormClosed);
            this.Load += new System.EventHandler(this.WSD9DigitalIOWidgetForm_Load);
            this.Shown += new System.EventHandler(this.WSD9DigitalIOWidgetForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.c1StatusBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gaugeInputPanel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private C1.Win.C1Ribbon.C1StatusBar c1StatusBar1;
        private C1.Win.C1Ribbon.RibbonLabel valueLabel;
        private C1.Win.C1Ribbon.RibbonButton refreshButton;
        private C1.Win.C1Ribbon.RibbonButton setupButton;
        private System.Windows.Forms.ToolTip formTooltip;
        private C1.Win.C1InputPanel.C1InputPanel gaugeInputPanel;
        private C1.Win.C1InputPanel.InputGroupHeader outputsGroupHeader;
        private C1.Win.C1InputPanel.InputImage ledOut1Image;
        private C1.Win.C1InputPanel.InputGroupHeader inputsGroupHeader;
        private C1.Win.C1InputPanel.InputImage ledOut2Image;
        private C1.Win.C1InputPanel.InputImage ledOut3Image;
        private C1.Win.C1InputPanel.InputImage ledOut4Image;
        private C1.Win.C1InputPanel.InputImage ledIn1Image;
        private C1.Win.C1InputPanel.InputImage ledIn2Image;
        private C1.Win.C1InputPanel.InputImage ledIn3Image;
        private C1.Win.C1InputPanel.InputImage ledIn4Image;
    }
}
