/*
 * Base window for gauge widgets that read a transmitter item asynchronously. Showing the form
 * calls ShowWidget, which marks the widget uninitialized and reads the items a subclass returns
 * from GetScaleItems. When all of them are read, InitializeWidget calls InitializeScale, flags the
 * widget initialized and reads the value; that read's callback calls ShowValue and fills the
 * captions. Later UpdateWidget calls, from the refresh button or other callers, read only the
 * value, or restart the scale reads if they never completed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TelsaVan;

namespace BrivaNo
{
    /// <summary>
    /// Common part of the dashboard's gauge widgets (analog in, analog out, radial): the item
    /// label, the status bar with the value and a refresh button, the window position per
    /// transmitter and item, and the reads. A widget first reads its scale items (ShowWidget),
    /// then its value on every UpdateWidget.
    /// </summary>
    public class WSD9GaugeWidgetForm : ChildRibbonForm
    {
        private const string HKeydlgNoAnswer = "No reply from transmitter";
        private const string HKeyWidgetName = "TXM{0:D}.ITM{1:D}";
        private const string HKeyWidgetTitle = "{0} - {1} widget";
        private const string HKeyWidgetTitleError = "Parameter less widget";

        private System.ComponentModel.IContainer components = null;
        protected C1.Win.C1Gauge.C1Gauge widgetGauge;
        protected C1.Win.C1Gauge.C1GaugeCaption valueCaption;
        private C1.Win.C1Ribbon.C1StatusBar statusBar;
        private C1.Win.C1Ribbon.RibbonLabel valueLabel;
        private C1.Win.C1Ribbon.RibbonButton refreshButton;
        protected C1.Win.C1Input.C1Label itemLabel;

        /// <summary>
        /// Only for the designer; widgets use the constructor with the widget.
        /// </summary>
        protected WSD9GaugeWidgetForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() creates the controls before Widget is set; the designer constructor
        /// leaves Widget null, which the Load, Shown and FormClosed handlers check for.
        /// </summary>
        protected WSD9GaugeWidgetForm(WSD9Widget widget) : this()
        {
            Widget = widget;
            Widget.Function.Settings.SetWindowTheme(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public WSD9Widget Widget { get; set; }

        protected IWSD9Transmitter Transmitter
        {
            get { return Widget.Function.Transmitter; }
        }

        #region Widget methods

        /// <summary>
        /// Reads the value; until the scale items are read, reads those first.
        /// </summary>
        public void UpdateWidget()
        {
            // After a failed scale read, Initialized stays false, so a refresh repeats the scale
            // reads instead of reading the value against an unset scale.
            if (!Widget.Initialized)
            {
                ShowWidget();
                return;
            }
            Widget.Item.Dirty = true;
            Transmitter.ReadTxm(Widget.Item, OnReadItemComplete);
        }

        /// <summary>
        /// Title and item label; then reads the scale items and initializes the scale.
        /// </summary>
        public void ShowWidget()
        {
            Text = CreateWidgetTitle();
            itemLabel.Text = string.Format("{0}\r\n{1}", Widget.Item.TitleForList, Transmitter.TitleForList);
            // Clearing the flag makes every ShowWidget call re-read the scale, even for a widget
            // initialized before.
            Widget.Initialized = false;
            ReadScaleItems(GetScaleItems());
        }

        /// <summary>
        /// The items read once before the value: its range, setup or scaling.
        /// </summary>
        protected virtual WSD9Item[] GetScaleItems()
        {
            return new WSD9Item[0];
        }

        /// <summary>
        /// Sets the scale from the scale items, which are read.
        /// </summary>
        protected virtual void InitializeScale()
        {
        }

        /// <summary>
        /// Shows the value of the item, which is read.
        /// </summary>
        protected virtual void ShowValue()
        {
        }

        private void ReadScaleItems(WSD9Item[] items)
        {
            // Null entries are dropped, so a subclass may return optional items as null; for
            // example, { rangeItem, null } reads only rangeItem, and an empty result initializes
            // at once without any read.
            List<WSD9Item> pending = new List<WSD9Item>(items);
            pending.RemoveAll(item => item == null);
            if (pending.Count == 0)
            {
                InitializeWidget();
                return;
            }
            // All items are marked dirty before the first read starts, so an early completion
            // cannot find a not-yet-started item still clean and initialize too soon.
            foreach (WSD9Item item in pending)
            {
                item.Dirty = true;
            }
            foreach (WSD9Item item in pending)
            {
                Transmitter.ReadTxm(item, (sender, e) =>
                {
                    // The read can finish after the form is disposed; an error then shows in the
                    // captions and leaves the widget uninitialized.
                    if (IsDisposed) return;
                    if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
                    {
                        ShowError();
                    }
                    else if (pending.TrueForAll(i => !i.Dirty))
                    {
                        // Each successful callback checks the whole list, so initialization
                        // happens when no pending item is still dirty, whichever read finishes
                        // last.
                        InitializeWidget();
                    }
                });
            }
        }

        private void InitializeWidget()
        {
            InitializeScale();
            // Set before UpdateWidget, which would otherwise start the scale reads again.
            Widget.Initialized = true;
            UpdateWidget();
        }

        private void OnReadItemComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // The read can finish after the form is closed and disposed; the callback then leaves
            // the controls alone.
            if (IsDisposed) return;
            if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                ShowError();
                return;
            }
            // ShowValue runs first so the subclass moves its gauge; the caption then gets the
            // value with its unit, and the status label gets the default form with the item title
            // as tooltip.
            ShowValue();
            valueCaption.Text = Transmitter.GetItemValue(Widget.Item, 0, WSD9Utility.ItemDisplayMode.ValueAndUnit);
            valueLabel.SmallImage = Properties.Resources.ok;
            valueLabel.Text = Transmitter.GetItemValue(Widget.Item);
            valueLabel.ToolTip = Widget.Item.TitleForList;
        }

        private void ShowError()
        {
            valueCaption.Text = "-";
            valueLabel.SmallImage = Properties.Resources.error;
            valueLabel.Text = HKeydlgNoAnswer;
        }

        private string CreateWidgetName()
        {
            // Window-position key per transmitter and item: Transmitter.Index 2 and ItemID 15 give
            // "TXM2.ITM15"; without an item, the form's Name is used.
            return Widget.Item == null ? Name : string.Format(HKeyWidgetName, Transmitter.Index, Widget.Item.ItemID);
        }

        private string CreateWidgetTitle()
        {
            // For example, item title "Flow" and transmitter title "T1" give "Flow - T1 widget".
            return Widget.Item == null ? HKeyWidgetTitleError : string.Format(HKeyWidgetTitle, Widget.Item.Title, Transmitter.Title);
        }

        #endregion

        #region Event handling

        private void WSD9GaugeWidgetForm_Load(object sender, EventArgs e)
        {
            if (Widget != null)
            {
                Widget.Function.Settings.LoadWindowPosition(this, CreateWidgetName());
            }
        }

        private void WSD9GaugeWidgetForm_Shown(object sender, EventArgs e)
        {
            if (Widget != null)
            {
                // Scale reads start on Shown, after Load has restored the window position.
                ShowWidget();
            }
        }

        private void WSD9GaugeWidgetForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Widget != null)
            {
                Widget.Function.Settings.SaveWindowPosition(this, CreateWidgetName());
            }
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            UpdateWidget();
        }

        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.valueCaption = new C1.Win.C1Gauge.C1GaugeCaption();
            this.widgetGauge = new C1.Win.C1Gauge.C1Gauge();
            this.statusBar = new C1.Win.C1Ribbon.C1StatusBar();
            this.valueLabel = new C1.Win.C1Ribbon.RibbonLabel();
            this.refreshButton = new C1.Win.C1Ribbon.RibbonButton();
            this.itemLabel = new C1.Win.C1Input.C1Label();
            ((System.ComponentModel.ISupportInitialize)(this.widgetGauge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemLabel)).BeginInit();
            this.SuspendLayout();
            // 
            // valueCaption
            // 
            this.valueCaption.CenterPointY = 0.8D;
            this.valueCaption.FontSize = 12;
            // 
            // widgetGauge
            // 
            this.widgetGauge.Dock = System.Windows.Forms.DockStyle.Fill;
            this.widgetGauge.Name = "widgetGauge";
            this.widgetGauge.TabIndex = 2;
            // 
            // statusBar
            // 
            this.statusBar.LeftPaneItems.Add(this.valueLabel);
            this.statusBar.RightPaneItems.Add(this.refreshButton);
            this.statusBar.Name = "statusBar";
            this.valueLabel.Name = "valueLabel";
            this.valueLabel.SmallImage = Properties.Resources.property;
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.SmallImage = Properties.Resources.refresh;
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // itemLabel
            // 
            this.itemLabel.BackColor = System.Drawing.Color.Transparent;
            this.itemLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.itemLabel.Name = "itemLabel";
            this.itemLabel.Size = new System.Drawing.Size(300, 30);
            this.itemLabel.TabIndex = 10;
            this.itemLabel.Text = "Transmitter\r\nItem";
            this.itemLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // WSD9GaugeWidgetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.ClientSize = new System.Drawing.Size(300, 260);
            this.Controls.Add(this.widgetGauge);
            this.Controls.Add(this.itemLabel);
            this.Controls.Add(this.statusBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "WSD9GaugeWidgetForm";
            this.Load += new System.EventHandler(this.WSD9GaugeWidgetForm_Load);
            this.Shown += new System.EventHandler(this.WSD9GaugeWidgetForm_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9GaugeWidgetForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.widgetGauge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemLabel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
