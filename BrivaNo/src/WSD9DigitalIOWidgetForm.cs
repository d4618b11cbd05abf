/*
 * Shows two transmitter items as two rows of four LED images, plus a summary line in the status
 * bar. Shown calls ShowWidget, which sets the titles, marks the widget initialized and calls
 * UpdateWidget; the refresh button calls UpdateWidget directly. UpdateWidget marks both items
 * dirty and starts two asynchronous reads that report to OnReadItemComplete. That callback paints
 * only when both Dirty flags read false. The window position is loaded on Load and saved on
 * FormClosed under a key built from the transmitter index and the item ID.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using TelsaVan;
using C1.Win.C1Ribbon;
using static TelsaVan.WSD9AsyncCom;

namespace BrivaNo
{
    /// <summary>
    /// Widget form derived from ChildRibbonForm showing the
    /// digital input and output states of a transmitter.
    /// </summary>
    public partial class WSD9DigitalIOWidgetForm : ChildRibbonForm
    {

        private const string HSecApplication = "Application";
        private const string HSecForm = "WSD9DigitalIOWidgetForm";
        private const string HKeyformTitle = "formTitle";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        private const string HKeydlgNoAnswer = @"No reply from transmitter";
        private const string HKeydlgGaugeTitle = @"dlgGaugeTitle";

        /// <summary>
        /// Per-widget settings key; an integer transmitter index of 2 and item ID of 17 give
        /// "TXM2.ITM17".
        /// </summary>
        private const string HKeyWidgetName = @"TXM{0:D}.ITM{1:D}";
        private const string HKeyWidgetTitle = @"{0} - {1} widget";
        private const string HKeyWidgetTitleError = @"Parameter less widget";

        //-----------------------------------------------------------------
        //
        // Constructor
        //
        //-----------------------------------------------------------------
        public WSD9DigitalIOWidgetForm(WSD9Widget widget)
        {
            //Make widget available
            InitializeComponent();
            // Widget must be assigned first, because the theme call and every handler reach the
            // settings and transmitter through it.
            Widget = widget;
            Widget.Function.Settings.SetWindowTheme(this);
        }

        //-----------------------------------------------------------------
        //
        // Handeling of standard widget form events
        //
        //-----------------------------------------------------------------
        #region Form events

        private void WSD9DigitalIOWidgetForm_Load(object sender, EventArgs e)
        {
            // Uses the same key as FormClosed, so a widget reopens where it was last closed.
            Widget.Function.Settings.LoadWindowPosition(this, CreateWidgetName());
        }

        private void WSD9DigitalIOWidgetForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Widget.Function.Settings.SaveWindowPosition(this, CreateWidgetName());
        }

        private void WSD9DigitalIOWidgetForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void WSD9DigitalIOWidgetForm_Shown(object sender, EventArgs e)
        {
            ShowWidget();
        }

        #endregion Form events

        //-----------------------------------------------------------------
        //
        // Public interface
        //
        // Functions that shall be used at runtime by
        // other modules and/or main ribbon form.
        //
        //-----------------------------------------------------------------
        #region IifWidgetForm

        public bool SaveWidget(XmlNode widgetNode)
        {
            return (false);
        }

        public bool LoadWidget(XmlNode widgetNode)
        {
            return (false);
        }

        /// <summary>
        /// Runs on Shown and on refresh, and also when called from outside the form.
        /// </summary>
        public void UpdateWidget()
        {
            // ShowWidget sets Initialized before calling back here, so this branch recurses only
            // once.
            if (Widget.Initialized == false)
            {
                ShowWidget();
                return;
            }

            // Both items are marked dirty before either read starts, so the callback cannot paint
            // until both reads have cleared their flags.
            Widget.Item.Dirty = true;
            Widget.Function.Transmitter.ReadTxm(Widget.Item, OnReadItemComplete);

            Widget.Item2.Dirty = true;
            Widget.Function.Transmitter.ReadTxm(Widget.Item2, OnReadItemComplete);


        }

   
        /// <summary>
        /// Called once per read, so it normally runs twice per update.
        /// </summary>
        private void OnReadItemComplete(object sender, WSD9AsyncCommEventArgs e)
        {
            // Returns early if the form was disposed while a read was pending, so no disposed
            // controls are touched.
            if (IsDisposed == true)
            {
                // The form might get closed while waiting for comm response
                return;
            }

            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // If Result is Ok but either item is still dirty, nothing is painted, so the first
                // of the two completions leaves the display unchanged.
                if (Widget.Item.Dirty == false && Widget.Item2.Dirty == false)
                {
                    // Item's value drives the first LED row, shown under outputsGroupHeader.
                    int dec = WSD9Utility.lsCInt(Widget.Function.Transmitter.GetItemValue(Widget.Item, 0, default(WSD9Utility.ItemDisplayMode)));
                    ControlInLeds(dec);

                    
                    // Item2's value drives the second LED row, shown under inputsGroupHeader.
                    int dec2 = WSD9Utility.lsCInt(Widget.Function.Transmitter.GetItemValue(Widget.Item2, 0, default(WSD9Utility.ItemDisplayMode)));
                    ControlOutLeds(dec2);

                    valueLabel.SmallImage = Properties.Resources.ok;
                    // The text uses the default GetItemValue overload rather than the integer
                    // parsed above; IN shows Item and OUT shows Item2.
                    valueLabel.Text = string.Format("IN = {0} OUT = {1}",Widget.Function.Transmitter.GetItemValue(Widget.Item), Widget.Function.Transmitter.GetItemValue(Widget.Item2));

                    valueLabel.ToolTip = Widget.Item.TitleForList;
                    valueLabel.Visible = true;

                    formTooltip.SetToolTip(this, this.Text);
                    return;
                }
            }
            else
            {
                // ShowError overwrites the icon and text that ClearValue has just set, so the
                // label ends up showing the error.
                ClearValue();
                ShowError();
            }
        }

        /// <summary>
        /// Bits are read from low to high, left to right. For input 5 (binary 0101), LEDs 1 and 3
        /// turn green and LEDs 2 and 4 stay normal.
        /// </summary>
        private void ControlInLeds(int  input)
        {
            ControlLed(ledOut1Image, Properties.Resources.ledGreen1, Properties.Resources.ledNormal1, input, 1);
            ControlLed(ledOut2Image, Properties.Resources.ledGreen2, Properties.Resources.ledNormal2, input, 2);
            ControlLed(ledOut3Image, Properties.Resources.ledGreen3, Properties.Resources.ledNormal3, input, 4);
            ControlLed(ledOut4Image, Properties.Resources.ledGreen4, Properties.Resources.ledNormal4, input, 8);
        }

        /// <summary>
        /// Bit order is reversed here. For output 5 (binary 0101), mask 8 is off, 4 on, 2 off and 1
        /// on, so LEDs 2 and 4 turn red.
        /// </summary>
        private void ControlOutLeds(int output)
        {
            ControlLed(ledIn1Image, Properties.Resources.ledRed1, Properties.Resources.ledNormal1, output, 8);
            ControlLed(ledIn2Image, Properties.Resources.ledRed2, Properties.Resources.ledNormal2, output, 4);
            ControlLed(ledIn3Image, Properties.Resources.ledRed3, Properties.Resources.ledNormal3, output, 2);
            ControlLed(ledIn4Image, Properties.Resources.ledRed4, Properties.Resources.ledNormal4, output, 1);
        }

        /// <summary>
        /// Each mask is a single bit, so the test passes exactly when that bit is set in value.
        /// </summary>
        private void ControlLed(C1.Win.C1InputPanel.InputImage led, System.Drawing.Image on, System.Drawing.Image off, int value, int mask)
        {
            if ((value & mask) == mask) led.Image = on;
            else led.Image = off;
        }



        public void ShowWidget()
        {
            Text = CreateWidgetTitle();

            // Each header combines the item's list title with the transmitter's list title.
            outputsGroupHeader.Text = string.Format("{0} - {1}", Widget.Item.TitleForList, Widget.Function.Transmitter.TitleForList);
            inputsGroupHeader.Text = string.Format("{0} - {1}", Widget.Item2.TitleForList, Widget.Function.Transmitter.TitleForList);

            // Setting this before UpdateWidget keeps UpdateWidget from calling back into
            // ShowWidget.
            Widget.Initialized = true;
            UpdateWidget();
        }

        private void ClearValue()
        {
            valueLabel.SmallImage = Properties.Resources.property;
            valueLabel.Text = "-";
        }

        /// <summary>
        /// Reports the failure only through the status label and always returns Cancel.
        /// </summary>
        private DialogResult ShowError()
        {
            DialogResult dialogResult = DialogResult.Cancel;

            valueLabel.SmallImage = Properties.Resources.error;
            valueLabel.Text = HKeydlgNoAnswer;


            return (dialogResult);
        }

        /// <summary>
        /// Falls back to the form's Name when the transmitter or item is null.
        /// </summary>
        private string CreateWidgetName()
        {
            string sName = Name;

            if ((Widget.Function.Transmitter != null) && ((Widget.Item != null)))
            {
                sName = string.Format(HKeyWidgetName, Widget.Function.Transmitter.Index, Widget.Item.ItemID);
            }

            return(sName);
        }

        /// <summary>
        /// Returns the fixed error title when the transmitter or item is null.
        /// </summary>
        private string CreateWidgetTitle()
        {
            string sTitle = HKeyWidgetTitleError;

            if ((Widget.Function.Transmitter != null) && ((Widget.Item != null)))
            {
                sTitle = string.Format(HKeyWidgetTitle, Widget.Item.Title, Widget.Function.Transmitter.Title);
            }

            return (sTitle);
        }

        /// <summary>
        /// Set by the constructor; every handler dereferences it without a null check.
        /// </summary>
        public WSD9Widget   Widget { get; set; }
        #endregion IifWidgetForm

        //-----------------------------------------------------------------
        //
        // GUI Handlers
        //
        // Functions that is triggered by GUI events.
        //
        //-----------------------------------------------------------------
        #region GUI handlers

        private void refreshButton_Click(object sender, EventArgs e)
        {
            // Starts a fresh pair of reads for both items.
            UpdateWidget();
        }

        private void setupButton_Click(object sender, EventArgs e)
        {
        }

        #endregion GUI handlers
    }
}
