/*
 * Shows one transmitter item's value on a linear gauge inside a tool window. When the form is
 * shown, ShowWidget sets the titles, clears Widget.Initialized and either uses fixed scale limits
 * or asynchronously reads optional minimum and maximum items. Once every pending read has
 * finished, InitializeWidget sizes the scale and tick spacing, sets Initialized and calls
 * UpdateWidget. UpdateWidget then reads the main item, and OnReadItemComplete writes its value to
 * the gauge pointer, the caption and the status bar. The window position is restored on load and
 * saved on close under a key from CreateWidgetName.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1Gauge;
using TelsaVan;
using BrivaNo.Properties;
using SolsaVio;

namespace BrivaNo
{
    public partial class WSD9ThermometerWidgetForm : ChildRibbonForm
    {
        #region Constants

        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        private const string HSecForm = "WSD9ThermometerWidgetForm";
        private const string HKeyformTitle = "formTitle";

        private const string HKeydlgNoAnswer = "No reply from transmitter";
        private const string HKeydlgGaugeTitle = "dlgGaugeTitle";

        /// <summary>
        /// Key for the saved window position, filled with the transmitter index and item ID; for
        /// example, index 3 and item 12 give "TXM3.ITM12".
        /// </summary>
        private const string HKeyWidgetName = "TXM{0:D}.ITM{1:D}";
        /// <summary>
        /// Filled with the item title first, then the transmitter title.
        /// </summary>
        private const string HKeyWidgetTitle = "{0} - {1} widget";
        private const string HKeyWidgetTitleError = "Parameter less widget";

        #endregion
        #region WSD9 public methods

        public WSD9ThermometerWidgetForm(WSD9Widget widget)
        {
            InitializeComponent();

            // Widget must be set before the next line, which reaches its Settings.
            Widget = widget;

            Widget.Function.Settings.SetWindowTheme(this);
        }

        private void WSD9ThermometerWidgetForm_Load(object sender, EventArgs e)
        {
            // Uses the same key as the save in FormClosed, so each transmitter and item pair keeps
            // its own window position.
            Widget.Function.Settings.LoadWindowPosition(this, CreateWidgetName());
        }

        private void WSD9ThermometerWidgetForm_Shown(object sender, EventArgs e)
        {
            ShowWidget();
        }

        private void WSD9ThermometerWidgetForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Widget.Function.Settings.SaveWindowPosition(this, CreateWidgetName());
        }

        private void WSD9ThermometerWidgetForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        #endregion
        #region Widget methods

        /// <summary>
        /// Writes nothing to the node and always reports false.
        /// </summary>
        public bool SaveWidget(XmlNode widgetNode)
        {
            // Nothing to do
            return false;
        }
        public bool LoadWidget(XmlNode widgetNode)
        {
            return false;
        }

        /// <summary>
        /// Before the scale is initialized, a refresh restarts the whole setup chain instead of
        /// reading the item.
        /// </summary>
        public void UpdateWidget()
        {
            if (!Widget.Initialized)
            {
                ShowWidget();
                return;
            }

            // The item is flagged dirty before ReadTxm; the result comes back in
            // OnReadItemComplete.
            Widget.Item.Dirty = true;
            Widget.Function.Transmitter.ReadTxm(Widget.Item, OnReadItemComplete);
        }

        private void OnReadItemComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // The read can finish after the form has closed, so disposed controls are left alone.
            if (IsDisposed) return;

            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // The value-only text is converted to a number to position the pointer.
                linearGauge.Value = WSD9Utility.lsCDbl(Widget.Function.Transmitter.GetItemValue(Widget.Item, 0, WSD9Utility.ItemDisplayMode.ValueOnly));

                // Index 4 is the caption, the fifth face shape added in the designer, so
                // reordering FaceShapes changes what this finds.
                var widgetValueLabel = linearGauge.FaceShapes[4] as C1GaugeCaption;

                if (widgetValueLabel != null)
                {
                    widgetValueLabel.Text = Widget.Function.Transmitter.GetItemValue(Widget.Item, 0, WSD9Utility.ItemDisplayMode.ValueAndUnit);
                }
                else
                {
                    widgetValueLabel.Text = "-";
                }

                valueLabel.SmallImage = Resources.ok;
                valueLabel.Text = string.Format("{0}", Widget.Function.Transmitter.GetItemValue(Widget.Item));
                valueLabel.ToolTip = Widget.Item.TitleForList;
                valueLabel.Visible = true;

                // The gauge tooltip repeats the form title set in ShowWidget.
                formTooltip.SetToolTip(linearWidgetGauge, Text);
            }
            else
            {
                ClearValue();
                ShowError();
            }
        }

        public void ShowWidget()
        {
            Text = CreateWidgetTitle();
            itemLabel.Text = CreateWidgetInfoLabel();

            // Stays false until InitializeWidget finishes, so a refresh in the meantime reruns
            // this method.
            Widget.Initialized = false;

            if (Widget.MinimumItem == null)
            {
                // Without a minimum item the scale starts at 0, replacing the designer's -50.
                linearGauge.Minimum = 0;
            }
            else
            {
                Widget.MinimumItem.Dirty = true;
                // The limit item's first variable gets the displayed item's unit, so both read in
                // the same unit.
                Widget.MinimumItem.Variables[0].Unit = Widget.Item.Variables[0].Unit;

                Widget.Function.Transmitter.ReadTxm(Widget.MinimumItem, OnReadMinimumItemComplete);
            }

            if (Widget.MaximumItem == null)
            {
                linearGauge.Maximum = 250;
            }
            else
            {
                Widget.MaximumItem.Dirty = true;
                Widget.MaximumItem.Variables[0].Unit = Widget.Item.Variables[0].Unit;

                Widget.Function.Transmitter.ReadTxm(Widget.MaximumItem, OnReadMaximumItemComplete);
            }

            // With neither item there is nothing to read: the fixed scale is set up at once.
            if (Widget.MinimumItem == null && Widget.MaximumItem == null)
            {
                InitializeWidget();
            }
        }

        private void OnReadMaximumItemComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (IsDisposed) return;

            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Initialization runs only after both reads have finished, whichever of the two
                // completes last.
                if (Widget.MinimumItem == null || !Widget.MinimumItem.Dirty)
                {
                    InitializeWidget();
                }
            }
            else
            {
                ClearValue();
                ShowError();
            }
        }

        private void InitializeWidget()
        {
            // A missing limit keeps the gauge's current bound: 0 or 250, as set in ShowWidget.
            var minimumValue = Widget.MinimumItem == null ? linearGauge.Minimum : WSD9Utility.lsCDbl(Widget.Function.Transmitter.GetItemValue(Widget.MinimumItem, 0, WSD9Utility.ItemDisplayMode.ValueOnly));
            var maximumValue = Widget.MaximumItem == null ? linearGauge.Maximum : WSD9Utility.lsCDbl(Widget.Function.Transmitter.GetItemValue(Widget.MaximumItem, 0, WSD9Utility.ItemDisplayMode.ValueOnly));

            var scaleValues = new WSD9AutoScaler(minimumValue, maximumValue, 1000);

            var minorInterval = scaleValues.Interval;
            var majorInterval = scaleValues.Interval;

            // Dense scales get labels on every second tick: with Interval 10 and 10 major
            // divisions, marks fall every 10 and labels every 20.
            if (scaleValues.MajorDivision > 8)
            {
                majorInterval = 2 * scaleValues.Interval;
            }

            // Decorators[1] is the marks and Decorators[2] the labels, in the designer's order.
            var marks = linearGauge.Decorators[1] as C1GaugeMarks;

            marks.Interval = minorInterval;

            var labels = linearGauge.Decorators[2] as C1GaugeLabels;

            labels.Interval = majorInterval;

            // Bounds are applied after the tick and label spacing have been set.
            linearGauge.Minimum = minimumValue;
            linearGauge.Maximum = maximumValue;

            var widgetValueLabel = linearGauge.FaceShapes[4] as C1GaugeCaption;

            if (widgetValueLabel != null)
            {
                widgetValueLabel.Text = Widget.Function.Transmitter.GetItemValue(Widget.Item, 0, WSD9Utility.ItemDisplayMode.ValueAndUnit);
            }
            else
            {
                widgetValueLabel.Text = "-";
            }

            // Set before UpdateWidget so that it performs the item read instead of calling
            // ShowWidget again.
            Widget.Initialized = true;

            UpdateWidget();
        }
        /// <summary>
        /// Mirrors OnReadMaximumItemComplete: it initializes only when the maximum read is absent
        /// or no longer dirty.
        /// </summary>
        private void OnReadMinimumItemComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (IsDisposed) return;

            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (Widget.MaximumItem == null || !Widget.MaximumItem.Dirty)
                {
                    InitializeWidget();
                }
            }
            else
            {
                ClearValue();
                ShowError();
            }
        }

        /// <summary>
        /// Drops the pointer to 0 and puts a neutral icon and a dash in the status bar.
        /// </summary>
        private void ClearValue()
        {
            linearGauge.Value = 0;
            valueLabel.SmallImage = Resources.property;
            valueLabel.Text = "-";
        }

        /// <summary>
        /// Shows the no-reply text with the error icon and returns DialogResult.Cancel.
        /// </summary>
        private DialogResult ShowError()
        {
            var retval = (int)DialogResult.Cancel;

            valueLabel.SmallImage = Resources.error;

            valueLabel.Text = HKeydlgNoAnswer;

            return (DialogResult) retval;
        }

        /// <summary>
        /// Falls back to the form's Name when the transmitter or item is missing, so the position
        /// key is never empty.
        /// </summary>
        private string CreateWidgetName()
        {
            string widgetName = Name;

            if (Widget.Function.Transmitter != null && Widget.Item != null)
            {
                widgetName = string.Format(HKeyWidgetName, Widget.Function.Transmitter.Index, Widget.Item.ItemID);
            }

            return widgetName;
        }

        /// <summary>
        /// Without a transmitter or item, the title reads "Parameter less widget".
        /// </summary>
        private string CreateWidgetTitle()
        {
            string widgetName = HKeyWidgetTitleError;

            if (Widget.Function.Transmitter != null && Widget.Item != null)
            {
                widgetName = string.Format(HKeyWidgetTitle, Widget.Item.Title, Widget.Function.Transmitter.Title);
            }

            return widgetName;
        }

        /// <summary>
        /// Two lines: the item's list title above the transmitter's list title.
        /// </summary>
        private string CreateWidgetInfoLabel()
        {
            string widgetName = HKeyWidgetTitleError;

            if (Widget.Function.Transmitter != null && Widget.Item != null)
            {
                widgetName = string.Format("{0}\r\n{1}", Widget.Item.TitleForList, Widget.Function.Transmitter.TitleForList);
            }

            return widgetName;
        }

        #endregion
        #region Private eventhandling

        public WSD9Widget Widget { get; set; }

        /// <summary>
        /// A manual refresh follows the same path as UpdateWidget, including the restart when not
        /// yet initialized.
        /// </summary>
        private void refreshButton_Click(object sender, EventArgs e)
        {
            UpdateWidget();
        }

        #endregion
    }
}
