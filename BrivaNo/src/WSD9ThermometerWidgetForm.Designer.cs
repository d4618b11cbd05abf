namespace BrivaNo
{
    partial class WSD9ThermometerWidgetForm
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
        /// This method is required for Windows Forms designer support.
        /// Do not change the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9ThermometerWidgetForm));
            C1.Win.C1Gauge.C1GaugeRange c1GaugeRange5 = new C1.Win.C1Gauge.C1GaugeRange();
            C1.Win.C1Gauge.C1GaugeMarks c1GaugeMarks3 = new C1.Win.C1Gauge.C1GaugeMarks();
            C1.Win.C1Gauge.C1GaugeLabels c1GaugeLabels3 = new C1.Win.C1Gauge.C1GaugeLabels();
            C1.Win.C1Gauge.C1GaugeRectangle c1GaugeRectangle5 = new C1.Win.C1Gauge.C1GaugeRectangle();
            C1.Win.C1Gauge.C1GaugeRectangle c1GaugeRectangle6 = new C1.Win.C1Gauge.C1GaugeRectangle();
            C1.Win.C1Gauge.C1GaugeSector c1GaugeSector5 = new C1.Win.C1Gauge.C1GaugeSector();
            C1.Win.C1Gauge.C1GaugeEllipse c1GaugeEllipse5 = new C1.Win.C1Gauge.C1GaugeEllipse();
            C1.Win.C1Gauge.C1GaugeCaption c1GaugeCaption5 = new C1.Win.C1Gauge.C1GaugeCaption();
            this.c1StatusBar1 = new C1.Win.C1Ribbon.C1StatusBar();
            this.valueLabel = new C1.Win.C1Ribbon.RibbonLabel();
            this.refreshButton = new C1.Win.C1Ribbon.RibbonButton();
            this.setupButton = new C1.Win.C1Ribbon.RibbonButton();
            this.linearWidgetGauge = new C1.Win.C1Gauge.C1Gauge();
            this.linearGauge = new C1.Win.C1Gauge.C1LinearGauge();
            this.formTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.itemLabel = new C1.Win.C1Input.C1Label();
            ((System.ComponentModel.ISupportInitialize)(this.c1StatusBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearWidgetGauge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemLabel)).BeginInit();
            this.SuspendLayout();
            // 
            // c1StatusBar1
            // 
            this.c1StatusBar1.AutoSizeElement = C1.Framework.AutoSizeElement.Height;
            this.c1StatusBar1.CapturedElement = null;
            this.c1StatusBar1.HandleElementFocus = false;
            this.c1StatusBar1.LeftPaneItems.Add(this.valueLabel);
            this.c1StatusBar1.Location = new System.Drawing.Point(0, 129);
            this.c1StatusBar1.Name = "c1StatusBar1";
            this.c1StatusBar1.RightPaneItems.Add(this.refreshButton);
            this.c1StatusBar1.RightPaneItems.Add(this.setupButton);
            this.c1StatusBar1.Size = new System.Drawing.Size(392, 22);
            // 
            // 
            // 
            this.c1StatusBar1.SizeGripRenderer.Alignment = C1.Win.C1Ribbon.SizeGripAlignment.BottomRight;
            this.c1StatusBar1.SizeGripRenderer.BackColor1 = System.Drawing.SystemColors.Control;
            this.c1StatusBar1.SizeGripRenderer.BackColor2 = System.Drawing.SystemColors.ControlLight;
            this.c1StatusBar1.SizeGripRenderer.Thickness = 3;
            this.c1StatusBar1.SizeGripRenderer.Visible = false;
            this.c1StatusBar1.SizeGripRenderer.Width = 61;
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
            // 
            // linearWidgetGauge
            // 
            this.linearWidgetGauge.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linearWidgetGauge.Gauges.AddRange(new C1.Win.C1Gauge.C1GaugeBase[] {
            this.linearGauge});
            this.linearWidgetGauge.Location = new System.Drawing.Point(0, 30);
            this.linearWidgetGauge.Name = "linearWidgetGauge";
            this.linearWidgetGauge.Size = new System.Drawing.Size(392, 99);
            this.linearWidgetGauge.TabIndex = 2;
            this.linearWidgetGauge.ViewTag = ((long)(645141433682008304));
            // 
            // linearGauge
            // 
            this.linearGauge.AxisLength = 0.7D;
            this.linearGauge.AxisStart = 0.2D;
            c1GaugeRange5.AntiAliasing = C1.Win.C1Gauge.C1GaugeRangeAntiAliasing.Pointer;
            c1GaugeRange5.Border.LineStyle = C1.Win.C1Gauge.C1GaugeBorderStyle.None;
            c1GaugeRange5.Location = 50D;
            c1GaugeRange5.ToPointerIndex = 100;
            c1GaugeRange5.ValueColors.AddRange(new C1.Win.C1Gauge.C1GaugeValueColor[] {
            new C1.Win.C1Gauge.C1GaugeValueColor(-50D, -1, System.Drawing.Color.LightSkyBlue, 1D, 653366526275728590L),
            new C1.Win.C1Gauge.C1GaugeValueColor(40D, -1, System.Drawing.Color.LightSkyBlue, 1D, 653648001257899255L),
            new C1.Win.C1Gauge.C1GaugeValueColor(90D, -1, System.Drawing.Color.LightSkyBlue, 1D, 653929480712938390L),
            new C1.Win.C1Gauge.C1GaugeValueColor(120D, -1, System.Drawing.Color.LightSkyBlue, 1D, 651615375303997015L)});
            c1GaugeRange5.ViewTag = ((long)(690033983253748757));
            c1GaugeRange5.Width = 18.5D;
            c1GaugeMarks3.Border.LineStyle = C1.Win.C1Gauge.C1GaugeBorderStyle.None;
            c1GaugeMarks3.Filling.Color = System.Drawing.Color.Black;
            c1GaugeMarks3.Interval = 10D;
            c1GaugeMarks3.Length = 20D;
            c1GaugeMarks3.Location = 50D;
            c1GaugeMarks3.ViewTag = ((long)(687500698342680887));
            c1GaugeMarks3.Width = 1D;
            c1GaugeLabels3.FontSize = 12;
            c1GaugeLabels3.Interval = 50D;
            c1GaugeLabels3.Location = 25D;
            c1GaugeLabels3.ViewTag = ((long)(684404461482982204));
            this.linearGauge.Decorators.AddRange(new C1.Win.C1Gauge.C1GaugeDecorator[] {
            c1GaugeRange5,
            c1GaugeMarks3,
            c1GaugeLabels3});
            c1GaugeRectangle5.Border.LineStyle = C1.Win.C1Gauge.C1GaugeBorderStyle.None;
            c1GaugeRectangle5.Border.Thickness = 1D;
            c1GaugeRectangle5.CenterPointX = 0.42D;
            c1GaugeRectangle5.CornerRadius = 10F;
            c1GaugeRectangle5.Filling.BrushType = C1.Win.C1Gauge.C1GaugeBrushType.Gradient;
            c1GaugeRectangle5.Filling.Color = System.Drawing.Color.Gray;
            c1GaugeRectangle5.Filling.Color2 = System.Drawing.Color.White;
            c1GaugeRectangle5.Gradient.Direction = C1.Win.C1Gauge.C1GaugeGradientDirection.ToInner;
            c1GaugeRectangle5.Gradient.Falloff = C1.Win.C1Gauge.C1GaugeGradientFalloff.Fast;
            c1GaugeRectangle5.Height = -1.1D;
            c1GaugeRectangle5.HitTestable = false;
            c1GaugeRectangle5.Width = -1.35D;
            c1GaugeRectangle6.Border.LineStyle = C1.Win.C1Gauge.C1GaugeBorderStyle.None;
            c1GaugeRectangle6.Border.Thickness = 1D;
            c1GaugeRectangle6.CenterPointX = 0.42D;
            c1GaugeRectangle6.CornerRadius = 8F;
            c1GaugeRectangle6.Filling.BrushType = C1.Win.C1Gauge.C1GaugeBrushType.Gradient;
            c1GaugeRectangle6.Filling.Color = System.Drawing.Color.LightGray;
            c1GaugeRectangle6.Filling.Color2 = System.Drawing.Color.White;
            c1GaugeRectangle6.Height = -0.95D;
            c1GaugeRectangle6.HitTestable = false;
            c1GaugeRectangle6.Width = -1.3D;
            c1GaugeSector5.Border.Thickness = 2D;
            c1GaugeSector5.CenterPointX = -0.09D;
            c1GaugeSector5.InnerRadius = -32D;
            c1GaugeSector5.OuterRadius = 372D;
            c1GaugeSector5.StartAngle = 90D;
            c1GaugeSector5.SweepAngle = 0D;
            c1GaugeEllipse5.Border.LineStyle = C1.Win.C1Gauge.C1GaugeBorderStyle.None;
            c1GaugeEllipse5.CenterPointX = -0.09D;
            c1GaugeEllipse5.Filling.BrushType = C1.Win.C1Gauge.C1GaugeBrushType.Gradient;
            c1GaugeEllipse5.Filling.Color = System.Drawing.Color.LightSkyBlue;
            c1GaugeEllipse5.Filling.Color2 = System.Drawing.Color.SteelBlue;
            c1GaugeEllipse5.Gradient.Direction = C1.Win.C1Gauge.C1GaugeGradientDirection.ToInner;
            c1GaugeEllipse5.Gradient.ScaleY = 1.2D;
            c1GaugeEllipse5.Height = -0.63D;
            c1GaugeEllipse5.Width = -0.185D;
            c1GaugeCaption5.CenterPointY = 0.8D;
            c1GaugeCaption5.FontSize = 12;
            this.linearGauge.FaceShapes.AddRange(new C1.Win.C1Gauge.C1GaugeBaseShape[] {
            c1GaugeRectangle5,
            c1GaugeRectangle6,
            c1GaugeSector5,
            c1GaugeEllipse5,
            c1GaugeCaption5});
            this.linearGauge.Maximum = 250D;
            this.linearGauge.Minimum = -50D;
            this.linearGauge.Name = "linearGauge";
            this.linearGauge.Pointer.Alignment = C1.Win.C1Gauge.C1GaugeAlignment.Auto;
            this.linearGauge.Pointer.CustomShape.EndRadius = 1F;
            this.linearGauge.Pointer.CustomShape.EndWidth = 3F;
            this.linearGauge.Pointer.CustomShape.StartRadius = 2F;
            this.linearGauge.Pointer.CustomShape.StartWidth = 9F;
            this.linearGauge.Pointer.FlipShape = true;
            this.linearGauge.Pointer.Length = 25D;
            this.linearGauge.Pointer.Offset = 90D;
            this.linearGauge.Pointer.Shape = C1.Win.C1Gauge.C1GaugePointerShape.Custom;
            this.linearGauge.Pointer.Value = 63D;
            this.linearGauge.Pointer.Visible = false;
            this.linearGauge.Viewport.AspectRatio = 4F;
            this.linearGauge.ViewTag = ((long)(683278560329494928));
            // 
            // itemLabel
            // 
            this.itemLabel.BackColor = System.Drawing.Color.Transparent;
            this.itemLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.itemLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.itemLabel.ForeColor = System.Drawing.Color.Black;
            this.itemLabel.Location = new System.Drawing.Point(0, 0);
            this.itemLabel.Name = "itemLabel";
            this.itemLabel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.itemLabel.Size = new System.Drawing.Size(392, 30);
            this.itemLabel.TabIndex = 10;
            this.itemLabel.Tag = null;
            this.itemLabel.Text = "Transmitter\r\nItem";
            this.itemLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.itemLabel.TextDetached = true;
            // 
            // WSD9ThermometerWidgetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(392, 151);
            this.Controls.Add(this.linearWidgetGauge);
            this.Controls.Add(this.itemLabel);
            this.Controls.Add(this.c1StatusBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "WSD9ThermometerWidgetForm";
            this.Text = "WSD9ThermometerWidgetForm";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Default;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9ThermometerWidgetForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9ThermometerWidgetForm_FormClosed);
            this.Load += new System.EventHandler(this.WSD9ThermometerWidgetForm_Load);
            this.Shown += new System.EventHandler(this.WSD9ThermometerWidgetForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.c1StatusBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.linearWidgetGauge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemLabel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private C1.Win.C1Ribbon.C1StatusBar c1StatusBar1;
        private C1.Win.C1Ribbon.RibbonLabel valueLabel;
        private C1.Win.C1Ribbon.RibbonButton refreshButton;
        private C1.Win.C1Ribbon.RibbonButton setupButton;
        private C1.Win.C1Gauge.C1Gauge linearWidgetGauge;
        private C1.Win.C1Gauge.C1LinearGauge linearGauge;
        private System.Windows.Forms.ToolTip formTooltip;
        private C1.Win.C1Input.C1Label itemLabel;
    }
}
