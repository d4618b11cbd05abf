/*
 * Mirrors a transmitter's dot-matrix display and two status LEDs in a child window, and forwards
 * presses of four on-screen keys back to the transmitter. After Load, tmrTimer ticks every 250 ms
 * and adds the interval to mUpdateTime. While mState is Running and mUpdateTime reaches
 * mUpdateTimeOut, UpdateForm asks the active protocol to read the display, and
 * OnUpdateFormComplete decodes the reply into rows, cursor and LED states. The nested LedControl
 * objects animate the LEDs from those ticks. The shared KeyPressTimer tells a short press from a
 * long one, and either kind ends in WriteKeyCode, whose completion triggers another display read.
 * Closing while Running is deferred through mCloseMe to the next tick.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelsaVan;
using WSD9DMXDisplay;
using SolsaVio;

namespace BrivaNo
{
    //=========================================================================================
    /// <summary> Transmitter Remote Display form.</summary>
    //-----------------------------------------------------------------------------------------
    public class WSD9FormRctnRemoteDisplay : ChildRibbonForm
    {
        #region Fields and Enumerations
        // Fields
        private IWSD9Transmitter mTransmitter;
        /// <summary>
        /// Source of every caption and tooltip; when null, SetLanguage fails and the constructor
        /// skips loading the character set and creating the LED controls.
        /// </summary>
        private WSD9Localizer mLocalizer;
        /// <summary>
        /// May be null; window position, theme, refresh timeout and the start of polling in Load
        /// all depend on it being set.
        /// </summary>
        private WSD9Settings mSettings;
        /// <summary>
        /// Assigned in the constructor from the transmitter's Parent, and only when both the
        /// transmitter and its Parent are non-null.
        /// </summary>
        private WSD9Transmitters mTransmitters;
        /// <summary>
        /// Set by FormClosing when the form is Running and closing was cancelled; HandleTimerTick
        /// consumes it on the next tick and closes the form for real.
        /// </summary>
        private bool mCloseMe;
        /// <summary>
        /// Starts at its default, Stopped, until Load sets Running; the toolbar buttons change it,
        /// and the tick handler and FormClosing read it.
        /// </summary>
        private RemoteDisplayStateEnum mState;
        /// <summary>
        /// Milliseconds between display reads; Load replaces it from settings, UpdateRefreshTime
        /// changes it, and FormClosed saves it back.
        /// </summary>
        private int mUpdateTimeOut = 1000;         // in msec
        /// <summary>
        /// Milliseconds accumulated since the last read; it grows by tmrTimer.Interval on every
        /// tick, whatever the state, and is reset to zero only when a read is issued.
        /// </summary>
        private int mUpdateTime;                   // in msec
        /// <summary>
        /// Set once by AutoResize; nothing in this form clears it again.
        /// </summary>
        private bool mAutoSized;
        /// <summary>
        /// Created in the constructor only when SetLanguage returns true, bound to the green
        /// toolbar image.
        /// </summary>
        LedControl mLedGreen;
        /// <summary>
        /// Created together with mLedGreen and bound to the red toolbar image.
        /// </summary>
        LedControl mLedRed;

        // Ini file section
        private const string HSecRemoteDisplay = "RemoteDisplay";
        /// <summary>
        /// Keys for mLocalizer.GetText, all looked up under the HSecRemoteDisplay section.
        /// </summary>
        private const string HKEYformTitle = "formTitle";
        private const string HKEYttButtons = "ttButtons";
        private const string HKEYbutUpTTip = "butUpTTip";
        private const string HKEYbutDownTTip = "butDownTTip";
        private const string HKEYbutCircleTTip = "butCircleTTip";
        private const string HKEYbutSquareTTip = "butSquareTTip";
        private const string HKEYbutUpDownTTip = "butUpDownTTip";
        private const string HKEYbutUpCircleTTip = "butUpCircleTTip";
        private const string HKEYbutDownCircleTTip = "butDownCircleTTip";
        private const string HKEYbutUpSquareTTip = "butUpSquareTTip";
        private const string HKEYbutDownSquareTTip = "butDownSquareTTip";
        private const string HKEYbutUpDownCircleTTip = "butUpDownCircleTTip";
        private const string HKEYbutStartTTip = "butStartTTip";
        private const string HKEYbutPauseTTip = "butPauseTTip";
        private const string HKEYbutStopTTip = "butStopTTip";
        private const string HKEYlblRefreshTime = "lblRefreshTime";
        private const string HKEYbutRefreshTTip = "butRefreshTTip";
        private const string HKEYlblStatusLeds = "lblStatusLeds";
        private const string HKEYlblLedGreenTTip = "lblLedGreenTTip";
        private const string HKEYlblLedRedTTip = "lblLedRedTTip";
        private const string HKEYcomErrorNoReplyFromTxm = "comErrorNoReplyFromTxm";
        /// <summary>
        /// Format string for the window title: {0} receives the transmitter's TitleForList and {1}
        /// the plain form title.
        /// </summary>
        private const string HKEYHkeyfrmstrTxmItemUnit = "HkeyfrmstrTxmItemUnit";
       
        // Masks for ItmKeyboard register values
        private const int itmKeyCode = 0x11;                // item 17
        /// <summary>
        /// Each mask is a distinct single bit, so several keys can be combined in one register
        /// value.
        /// </summary>
        private const int keyCodeCircle = 0x0001;
        private const int keyCodeDown = 0x0002;
        private const int keyCodeUp = 0x0004;
        private const int keyCodeSquare = 0x0008;

        // Masks for Led status values
        private const byte LEDSTS_GREEN_OFF = 0x00;
        /// <summary>
        /// The green LED state sits in bits 0 and 1 of the LED status byte, as a value from 0 to 3.
        /// </summary>
        private const byte LEDSTS_GREEN_SLOW = 0x01;
        private const byte LEDSTS_GREEN_FAST = 0x02;
        private const byte LEDSTS_GREEN_ON = 0x03;
        /// <summary>
        /// Masking with 0x03 keeps only the green field, so the switch in OnUpdateFormComplete sees
        /// exactly one of the four values above.
        /// </summary>
        private const byte LEDSTS_GREEN_MASK = 0x03;
        //
        private const byte LEDSTS_RED_OFF = (0x00 << 4);
        /// <summary>
        /// The red LED uses the same four values shifted into bits 4 and 5; for a status byte of
        /// 0x21, green masks to 0x01 (slow blink) and red masks to 0x20 (fast blink).
        /// </summary>
        private const byte LEDSTS_RED_SLOW = (0x01 << 4);
        private const byte LEDSTS_RED_FAST = (0x02 << 4);
        private const byte LEDSTS_RED_ON = (0x03 << 4);
        /// <summary>
        /// Masking with 0x30 isolates the red field without shifting it back, so it is compared
        /// against the shifted constants above.
        /// </summary>
        private const byte LEDSTS_RED_MASK = (0x03 << 4);

        /// <summary>
        /// Polling state of the form; tmrTimer itself keeps running in all three states once Load
        /// has started it, and only the tick handler's switch tells them apart.
        /// </summary>
        public enum RemoteDisplayStateEnum
        {
            Stopped = 0,            // no timer running
            Paused = 1,             // no timer running
            Running = 2,            // timer is running
        }

        #endregion

        // Controls
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Designer interval is 1000 ms, but Load sets it to 250 ms; that interval is also the step
        /// fed to both LED animations.
        /// </summary>
        private System.Windows.Forms.Timer tmrTimer;
        private System.Windows.Forms.ToolTip ttButtons;
        private System.Windows.Forms.Panel panRemoteDisplay;
        /// <summary>
        /// Custom dot-matrix control that draws the transmitter text; rows, columns, cursor and
        /// status are set on every reply.
        /// </summary>
        private DMXDisplayBase dmxDisplay;
        private System.Windows.Forms.Button butMenu;
        private System.Windows.Forms.Button butEnter;
        private System.Windows.Forms.Button butDown;
        private System.Windows.Forms.Button butUp;
        private C1.Win.C1InputPanel.C1InputPanel toolBarInputPanel;
        private C1.Win.C1InputPanel.InputButton butStart;
        private C1.Win.C1InputPanel.InputButton butPause;
        private C1.Win.C1InputPanel.InputButton butStop;
        private C1.Win.C1InputPanel.InputSeparator verticalSeparator1;
        private C1.Win.C1InputPanel.InputLabel lblRefreshTime;
        /// <summary>
        /// Refresh period shown in seconds, while mUpdateTimeOut holds milliseconds.
        /// </summary>
        private C1.Win.C1InputPanel.InputNumericBox txtRefreshTime;
        private C1.Win.C1InputPanel.InputButton butRefresh;
        private C1.Win.C1InputPanel.InputSeparator inputSeparator1;
        private C1.Win.C1InputPanel.InputLabel lblStatusLeds;
        private C1.Win.C1InputPanel.InputImage lblLedGreen;
        private C1.Win.C1InputPanel.InputImage lblLedRed;

        //---------------------------------------------------------------------
        /// <summary>Class constructor.</summary>
        /// <param name="txm">IWSD9Transmitter of choice.</param>
        //---------------------------------------------------------------------
        public WSD9FormRctnRemoteDisplay(IWSD9Transmitter txm, WSD9Localizer localizer, WSD9Settings settings, string charSetFileFullPath)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // The icon comes from the application version helper, so every child form shows the
            // same icon.
            this.Icon = WSD9AppVersion.GetAppIcon();

            // Set fields
            mTransmitter = txm;
            // The fields must be set before ChangeTheme and SetLanguage, because both read them.
            mLocalizer = localizer;
            mSettings = settings;

            // ChangeTheme applies the theme through mSettings and does nothing when settings are
            // null.
            ChangeTheme();
            // Runs after InitializeComponent so that it overrides the designer colours of the
            // display and the four keys.
            FixRemoteDisplayColors();

            // Set language specific form elements
            if (SetLanguage())
            {
                // Parent is only read when the transmitter exists, which avoids a null dereference
                // on a form opened without one.
                if (mTransmitter != null && mTransmitter.Parent != null)
                {
                    mTransmitters = mTransmitter.Parent;
                }

                // The character set has to be loaded before the first reply arrives, since
                // dmxDisplay renders each row with it.
                dmxDisplay.LoadCharacterSet(charSetFileFullPath);

                // Create led controls
                mLedGreen = new LedControl(this.lblLedGreen, LedControl.LedColorEnum.Green, LedControl.LedStateEnum.Off);
                // Both LEDs start Off; their images stay at the designer default until the first
                // LedControl.Update call.
                mLedRed = new LedControl(this.lblLedRed, LedControl.LedColorEnum.Red, LedControl.LedStateEnum.Off);
            }

            // Created without a button or images; each key's MouseDown handler fills these in
            // before calling Start, because Start and Stop set Button.Image.
            KeyTimer = new KeyPressTimer(null, null, null);
        }

        #region Control and form events

        /// <summary>
        /// Makes the display transparent so the panel's background layout image shows around and
        /// behind it, then clears the look of the four key buttons.
        /// </summary>
        private void FixRemoteDisplayColors()
        {
            dmxDisplay.BackColor = Color.Transparent;
            // Sets the same layout image again that the designer already assigned.
            this.panRemoteDisplay.BackgroundImage = Properties.Resources.BadgerRCT1000layout;

            // All four on-screen keys get the same transparent look.
            FixButtonColors(butMenu);
            FixButtonColors(butUp);
            FixButtonColors(butEnter);
            FixButtonColors(butDown);
        }

        /// <summary>
        /// Transparent colours for every mouse state, with no border, let the keys painted in the
        /// background image show through; a key only shows an image while KeyPressTimer assigns one
        /// during a press.
        /// </summary>
        private void FixButtonColors(Button button)
        {
            // Covers the normal state; the FlatAppearance lines below cover checked, pressed and
            // hover states.
            button.BackColor = Color.Transparent;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.CheckedBackColor = Color.Transparent;
            button.FlatAppearance.MouseDownBackColor = Color.Transparent;
            button.FlatAppearance.MouseOverBackColor = Color.Transparent;
        }
        //---------------------------------------------------------------------
        /// <summary> Form Load event handler.</summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        //=====================================================================
        private void WSD9FormRemoteDisplay_Load(object sender, EventArgs e)
        {
            // Restore last position of this child form
            if (mSettings != null)
            {
                // Restores the last saved position of this child form before polling starts.
                mSettings.LoadWindowPosition(this, true);
            }
            
            // Get last settings and start remote display
            if (mSettings != null)
            {
                // A 250 ms tick gives the LED animation enough resolution: a slow blink toggles
                // every 4 ticks (1000 ms) and a fast blink every 2 ticks (500 ms).
                tmrTimer.Interval = 250;
                // The saved timeout is in milliseconds; for 2000 the text box shows "2".
                mUpdateTimeOut = mSettings.RemoteDisplayTimeout;
                this.txtRefreshTime.Text = (mSettings.RemoteDisplayTimeout / 1000.0).ToString();

                // Polling always starts in Running here, with Start disabled and Pause and Stop
                // enabled; RemoteDisplayState is written on close but not read in this method.
                mState = RemoteDisplayStateEnum.Running;
                this.butStart.Enabled = false;
                this.butPause.Enabled = true;
                this.butStop.Enabled = true;
                tmrTimer.Start();

                // Reads the display at once instead of waiting a full timeout, then applies the
                // current LED states, which are still Off.
                UpdateForm();
                this.mLedGreen.Update(tmrTimer.Interval);
                this.mLedRed.Update(tmrTimer.Interval);

            }
        }
        //---------------------------------------------------------------------
        /// <summary> Remote display closing event handler.</summary>
        /// <param name="sender">Object sending the event.</param> 
        /// <param name="e">Event arguments.</param>
        //=====================================================================
        private void WSD9FormRemoteDisplay_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Persisting happens after the form has closed, so mState is already Stopped when a
            // close was deferred from Running.
            if (mSettings != null)
            {
                mSettings.SaveWindowPosition(this);
                mSettings.RemoteDisplayTimeout = mUpdateTimeOut;
                mSettings.RemoteDisplayState = (int)mState;
            }
        }
        private void WSD9FormRemoteDisplay_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close request while Running is cancelled and handed to the timer tick, which stops
            // the timer before calling Close again; Stopped and Paused close straight away.
            switch (mState)
            {
                case RemoteDisplayStateEnum.Stopped:         // fall through
                case RemoteDisplayStateEnum.Paused:          // fall through
                    break;
                case RemoteDisplayStateEnum.Running:
                    // Cancelling keeps the form open; the second Close from HandleTimerTick finds
                    // mState Stopped and passes.
                    e.Cancel = true;
                    mCloseMe = true;
                    break;
                default:
                    break;
            }
        }
        //---------------------------------------------------------------------
        /// <summary> Set the dialog language based on current dictionary.</summary>
        /// <returns>true when the method succeeds, false when it obviously fails.</returns>
        //=====================================================================
        private bool SetLanguage()
        {
            // The method can only fail when there is no localizer; with one, it always returns
            // true.
            bool result = false;

            // Initialize display strings
            if (mLocalizer == null)
            {
                return result;
            }

            string baseTitle = mLocalizer.GetText(HSecRemoteDisplay, HKEYformTitle);
            if (mTransmitter != null)
            {
                // With a transmitter, the title combines its list title and the plain form title
                // through the localized format string.
                this.Text = string.Format(mLocalizer.GetText(HSecRemoteDisplay, HKEYHkeyfrmstrTxmItemUnit), mTransmitter.TitleForList, baseTitle);
            }
            else
            {
                this.Text = baseTitle;
            }

            // The three polling buttons only get tooltips; their images come from the designer.
            this.butStart.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYbutStartTTip);
            this.butPause.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYbutPauseTTip);
            this.butStop.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYbutStopTTip);
            
            // Refresh controls
            this.lblRefreshTime.Text = mLocalizer.GetText(HSecRemoteDisplay, HKEYlblRefreshTime);
            // The refresh label's caption doubles as its tooltip, since both use the same key.
            this.lblRefreshTime.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYlblRefreshTime);
            this.butRefresh.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYbutRefreshTTip);
            
            // Status led labels
            this.lblStatusLeds.Text = mLocalizer.GetText(HSecRemoteDisplay, HKEYlblStatusLeds);
            // The two LED images have tooltips but no text of their own.
            this.lblLedGreen.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYlblLedGreenTTip);
            this.lblLedRed.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYlblLedRedTTip);

            result = true;

            return result;
        }

        #endregion

        #region Timer events
        //---------------------------------------------------------------------
        /// <summary> Timer tick handler.</summary>
        //=====================================================================
        private void HandleTimerTick()
        {
            // Deferred close: stopping the timer and setting Stopped first lets the FormClosing
            // handler accept this second Close; the rest of the method then runs once more and
            // does nothing, since the state is Stopped.
            if (this.mCloseMe)
            {
                this.mCloseMe = false;
                this.tmrTimer.Stop();
                this.mState = RemoteDisplayStateEnum.Stopped;
                this.Close();
            }

            // Add timer interval
            this.mUpdateTime += this.tmrTimer.Interval;

            // Time keeps accumulating while Paused or Stopped, so the first Running tick after a
            // resume usually issues a read at once.
            switch (this.mState)
            {
                case RemoteDisplayStateEnum.Stopped:
                    break;
                case RemoteDisplayStateEnum.Paused:
                    break;
                case RemoteDisplayStateEnum.Running:
                    // With 250 ms ticks and a 1000 ms timeout, a read goes out on every fourth
                    // tick; with a 1100 ms timeout it fires at 1250 ms, and since the counter is
                    // reset to 0 rather than reduced, reads come every 1250 ms.
                    if (this.mUpdateTime >= this.mUpdateTimeOut)
                    {
                        this.mUpdateTime = 0;
                        this.UpdateForm();
                    }

                    // The LEDs advance only while Running, so Paused or Stopped freezes them in
                    // their current image.
                    this.mLedGreen.Update(this.tmrTimer.Interval);
                    this.mLedRed.Update(this.tmrTimer.Interval);

                    break;
                default:
                    break;
            }
        }
        #endregion

        //---------------------------------------------------------------------
        /// <summary> Update form with display content. </summary>
        //=====================================================================
        public bool UpdateForm()
        {
            // Returns false when there is no transmitter, protocol set or active protocol;
            // otherwise it passes on the protocol's result.
            bool e = false;
            WSD9DisplayContent displayContent = new WSD9DisplayContent();

            // Each link of the chain is checked because any of them may be missing.
            if (mTransmitter != null && mTransmitter.Protocols != null && mTransmitter.Protocols.Active != null)
            {
                // The reply is handled later in OnUpdateFormComplete, passed here as the
                // completion callback; the form is not updated within this call.
                e = mTransmitter.Protocols.Active.ReadDisplay(mTransmitter, OnUpdateFormComplete);
            }

            return e;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Marks the display as auto sized once.
        /// </summary>
        /// <returns>true on the first call, false afterwards.</returns>
        //=====================================================================
        private bool AutoResize()
        {
            // Only a one-shot flag: the first call returns true and sets mAutoSized, and every
            // later call returns false.
            if (mAutoSized)
            {
                return false;
            }

            mAutoSized = true;

            return true;
        }
        //---------------------------------------------------------------------
        /// <summary> On update form complete event</summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        //=====================================================================
        private void OnUpdateFormComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // A fresh decoder for every reply, so nothing from an earlier answer carries over.
            WSD9DisplayContent displayContent = new WSD9DisplayContent();

            // Any result other than Ok, including a timeout or a failed send, takes the error
            // branch below.
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Decodes the raw answer bytes into rows, cursor, status byte and LED status.
                displayContent.SetDisplayContent(e.Entry.AnswData, true);

                // Update DMX characteristics
                this.dmxDisplay.RowCount = displayContent.RowCount;
                // The display takes its size from the reply, so a transmitter with a different row
                // or column count is drawn correctly; ErrorByte is always cleared on success.
                this.dmxDisplay.CharacterCount = displayContent.CharacterCount;
                this.dmxDisplay.CursorPosition = displayContent.CursorPostion;
                this.dmxDisplay.ErrorByte = 0;
                this.dmxDisplay.StatusByte = displayContent.StatusByte;

                // Its return value is ignored; it only records that a reply has been shown.
                AutoResize();
                // The last row is drawn highlighted; with RowCount 4, rows 0 to 2 are plain and
                // row 3 is highlighted, and with RowCount 0 no row is written.
                for (byte index = 0; index < dmxDisplay.RowCount; index++)
                {
                    bool hightlight = (index == this.dmxDisplay.RowCount - 1);
                    {
                        dmxDisplay.SetText(index, displayContent.GetDisplayRowContent(index), hightlight);
                    }
                }

                // Set LEDstatus indicators
                switch (displayContent.LEDStatus & LEDSTS_GREEN_MASK)
                {
                    // The masked value can only be 0, 1, 2 or 3, and each has its own case;
                    // default just shares the Off branch.
                    default:                    // fall through
                    case LEDSTS_GREEN_OFF:
                        mLedGreen.State = LedControl.LedStateEnum.Off;
                        break;
                    case LEDSTS_GREEN_SLOW:
                        mLedGreen.State = LedControl.LedStateEnum.SlowBlink;
                        break;
                    case LEDSTS_GREEN_FAST:
                        mLedGreen.State = LedControl.LedStateEnum.FastBlink;
                        break;
                    case LEDSTS_GREEN_ON:
                        mLedGreen.State = LedControl.LedStateEnum.On;
                        break;
                }

                // The masked red value is 0x00, 0x10, 0x20 or 0x30, matching the shifted
                // constants; only the State property changes here, and the images follow on the
                // next Update.
                switch (displayContent.LEDStatus & LEDSTS_RED_MASK)
                {
                    default:                     // fall through
                    case LEDSTS_RED_OFF:
                        mLedRed.State = LedControl.LedStateEnum.Off;
                        break;
                    case LEDSTS_RED_SLOW:
                        mLedRed.State = LedControl.LedStateEnum.SlowBlink;
                        break;
                    case LEDSTS_RED_FAST:
                        mLedRed.State = LedControl.LedStateEnum.FastBlink;
                        break;
                    case LEDSTS_RED_ON:
                        mLedRed.State = LedControl.LedStateEnum.On;
                        break;
                }
            }
            else
            {
                // Update DMX characteristics
                this.dmxDisplay.RowCount = 4;
                // On a failed read the display falls back to the designer layout of 4 rows of 20
                // characters, with the same cursor value the designer sets.
                this.dmxDisplay.CharacterCount = 20;
                this.dmxDisplay.CursorPosition = 0xff;
                this.dmxDisplay.ErrorByte = 0;
                // The localized no-reply text goes in row 0, rows 1 and 2 are cleared, and row 3
                // is cleared with the highlight, as on the success path.
                dmxDisplay.SetText(0, mLocalizer.GetText(HSecRemoteDisplay, HKEYcomErrorNoReplyFromTxm), false);
                dmxDisplay.SetText(1, "", false);
                dmxDisplay.SetText(2, "", false);
                dmxDisplay.SetText(3, "", true);

                // Set LEDstatus indicators
                this.mLedGreen.State = LedControl.LedStateEnum.Off;
                // Both LEDs go dark on the next Update, whatever state they were in.
                this.mLedRed.State = LedControl.LedStateEnum.Off;
            }
        }
        //---------------------------------------------------------------------
        /// <summary> Update refresh time based on text value</summary>
        /// <param name="value">New refresh time string.</param>
        /// <returns>Always false.</returns>
        //=====================================================================
        private bool UpdateRefreshTime(string value)
        {
            // Always returns false; callers use it only for its side effects.
            bool result = false;
            // The text is parsed as seconds, so "1.5" becomes 1.5.
            double dval = WSD9Utility.lsCDbl(value);

            // Values of 0.5 s or more are accepted: "1.5" gives a timeout of 1500 ms. Anything
            // smaller, including a parse that yields 0, puts the current timeout back into the
            // box, for example "1" for 1000 ms.
            if (dval >= 0.5)
            {
                mUpdateTimeOut = (int)(dval * 1000.0);
            }
            else
            {
                this.txtRefreshTime.Text = (this.mUpdateTimeOut / 1000.0).ToString();
            }
            return result;
        }

        //---------------------------------------------------------------------
        /// <summary> Handles the key press described by keyboardEnum.</summary>
        /// <param name="keyboardEnum">The key.</param>
        /// <returns>true when the method succeeds, false when it obviously fails.</returns>
        //=====================================================================
        private bool HandleKeyPress(KeyboardEnum keyboardEnum)
        {
            // Every non-None key value is written unchanged as its integer value: Menu sends 0x08,
            // and MenuLong sends 0x88.
            bool result = false;

            switch (keyboardEnum)
            {
                case KeyboardEnum.Up:
                case KeyboardEnum.Down:
                case KeyboardEnum.Enter:
                case KeyboardEnum.Menu:
                case KeyboardEnum.UpLong:
                case KeyboardEnum.DownLong:
                case KeyboardEnum.EnterLong:
                case KeyboardEnum.MenuLong:
                    result = WriteKeyCode((int)keyboardEnum);
                    break;

                case KeyboardEnum.None:
                default:
                    result = false;
                    break;
            }

            // Focus moves to the display after every key, whatever the result, so the on-screen
            // key does not stay focused.
            dmxDisplay.Focus();
            return result;
        }

        private void ChangeTheme()
        {
            // Without settings the form keeps its designer theme.
            if (mSettings != null)
            {
                mSettings.SetWindowTheme(this);
            }
        }

        #region Tool bar events
        //---------------------------------------------------------------------
        /// <summary> Runtime key press information.</summary>
        //=====================================================================
        public KeyPressTimer KeyTimer { get; set; }

        //---------------------------------------------------------------------
        /// <summary>Handles tmrTimer.Tick event.</summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        //=====================================================================
        private void tmrTimer_Tick(object sender, EventArgs e)
        {
            // The tick logic lives in HandleTimerTick so the event handler itself stays a one-line
            // forwarder.
            this.HandleTimerTick();
        }

        //---------------------------------------------------------------------
        /// <summary>Handles toolbar button events.</summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        //=====================================================================
        private void butStart_Click(object sender, EventArgs e)
        {
            // Start does not touch tmrTimer, which is already running from Load; switching to
            // Running simply lets the next tick poll again.
            switch (mState)
            {
                case RemoteDisplayStateEnum.Stopped:
                    mState = RemoteDisplayStateEnum.Running;
                    this.butStart.Enabled = false;
                    this.butPause.Enabled = true;
                    this.butStop.Enabled = true;
                    break;

                case RemoteDisplayStateEnum.Paused:
                    mState = RemoteDisplayStateEnum.Running;
                    this.butStart.Enabled = false;
                    this.butPause.Enabled = true;
                    this.butStop.Enabled = true;
                    break;

                case RemoteDisplayStateEnum.Running:
                    break;
            }
            // Focus moves to the panel so no toolbar item keeps it.
            panRemoteDisplay.Focus();
        }
        /// <summary>
        /// Pause only works from Running and enables both Start and Stop; the timer keeps ticking
        /// without reading.
        /// </summary>
        private void butPause_Click(object sender, EventArgs e)
        {
            switch (mState)
            {
                case RemoteDisplayStateEnum.Running:
                    mState = RemoteDisplayStateEnum.Paused;
                    this.butStart.Enabled = true;
                    this.butPause.Enabled = false;
                    this.butStop.Enabled = true;
                    break;

                case RemoteDisplayStateEnum.Stopped:
                    break;

                case RemoteDisplayStateEnum.Paused:
                    break;
            }
            panRemoteDisplay.Focus();
        }
        /// <summary>
        /// Stop is accepted from Running or Paused and leaves only Start enabled; the tick handler
        /// treats Stopped and Paused alike, so they differ only in which buttons are usable.
        /// </summary>
        private void butStop_Click(object sender, EventArgs e)
        {
            switch (mState)
            {
                case RemoteDisplayStateEnum.Running:
                    mState = RemoteDisplayStateEnum.Stopped;
                    this.butStart.Enabled = true;
                    this.butPause.Enabled = false;
                    this.butStop.Enabled = false;
                    break;
                case RemoteDisplayStateEnum.Stopped:
                    break;

                case RemoteDisplayStateEnum.Paused:
                    mState = RemoteDisplayStateEnum.Stopped;
                    this.butStart.Enabled = true;
                    this.butPause.Enabled = false;
                    this.butStop.Enabled = false;
                    break;
            }
            panRemoteDisplay.Focus();
        }

        //---------------------------------------------------------------------
        /// <summary>Handles the refresh time.</summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        //=====================================================================
        private void txtRefreshTime_LostFocus(object sender, EventArgs e)
        {
            // Leaving the box applies the typed value, so a new refresh time takes effect without
            // pressing Enter.
            UpdateRefreshTime(this.txtRefreshTime.Text);
        }
        private void txtRefreshTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter applies the value straight away; marking the key handled keeps the carriage
            // return from being processed further.
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                UpdateRefreshTime(this.txtRefreshTime.Text);
            }
        }

        //---------------------------------------------------------------------
        /// <summary>Handles the refresh part</summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        //=====================================================================
        private void butRefresh_Click(object sender, EventArgs e)
        {
            // A manual refresh reads the display in any state, and it advances both LED animations
            // by one tick interval.
            UpdateForm();
            mLedGreen.Update(tmrTimer.Interval);
            mLedRed.Update(tmrTimer.Interval);
        }

        /// <summary>
        /// Function to write a key code to the ItmKeyboard register.
        /// </summary>
        /// <param name="keyCode">The key code to write.</param>
        /// <returns>true when the write was started.</returns>
        private bool WriteKeyCode(int keyCode)
        {
            // Returns true only when there is a transmitter with a keyboard item and WriteTxm
            // reports that the write started.
            bool result = false;

            if (mTransmitter != null)
            {
                WSD9Item item = mTransmitter.KeyboardItem;
                if (item != null)
                {
                    // The key code goes into the item's first variable before the write is issued,
                    // so WriteTxm sends that value.
                    item.Variables[0].Value = keyCode;
                    // OnWriteKeyCodeComplete is passed as the completion callback, so the display
                    // is read again once the write finishes.
                    result = mTransmitter.WriteTxm(item, OnWriteKeyCodeComplete, false);
                }
            }
            return result;
        }

        private void OnWriteKeyCodeComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Reads the display after every key write, whatever e.Result or mState is, so the
            // effect of the key shows even while Paused or Stopped.
            this.UpdateForm();
        }

        #endregion

        #region Button events
        //---------------------------------------------------------------------
        /// <summary>Handles the Menu key down event.</summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        //=====================================================================
        private void butMenu_MouseDown(object sender, MouseEventArgs e)
        {
            // The shared KeyTimer is pointed at this key and its images before Start; from Idle,
            // Start only arms the 100 ms tick timer, so the long-press handler added next is in
            // place before it can be raised.
            KeyTimer.Button = this.butMenu;
            KeyTimer.ShortPressImage = Properties.Resources.badgerKey_MenuShort;
            KeyTimer.LongPressImage = Properties.Resources.badgerKey_MenuLong;
            KeyTimer.Start();
            KeyTimer.OnLongKeyPress += MenuKeyTimer_OnLongKeyPress;
        }
        /// <summary>
        /// The handler removes itself first because KeyPressTimer raises the event again on every
        /// tick once the press has expired; this way MenuLong is sent once per hold.
        /// </summary>
        private void MenuKeyTimer_OnLongKeyPress(object sender, CancelEventArgs e)
        {
            KeyTimer.OnLongKeyPress -= MenuKeyTimer_OnLongKeyPress;
            this.HandleKeyPress(KeyboardEnum.MenuLong);
        }
        /// <summary>
        /// Stop returns the timer to Idle and clears the key image; removing the handler again
        /// covers releases before the long press fired, and removing a handler that is no longer
        /// attached has no effect.
        /// </summary>
        private void butMenu_MouseUp(object sender, MouseEventArgs e)
        {
            KeyTimer.Stop();
            KeyTimer.OnLongKeyPress -= MenuKeyTimer_OnLongKeyPress;

            // KeyPressType survives Stop: Normal means the key was released before the long
            // threshold and sends a short Menu press, while Long was already sent by the event
            // handler, so nothing more happens here.
            switch (KeyTimer.KeyPressType)
            {
                case KeyPressTimer.KeyPressTypeEnum.None:
                    break;

                case KeyPressTimer.KeyPressTypeEnum.Normal:
                    this.HandleKeyPress(KeyboardEnum.Menu);
                    break;

                case KeyPressTimer.KeyPressTypeEnum.Long:
                    break;

                default:
                    break;
            }
        }

        //---------------------------------------------------------------------
        /// <summary>Handles the up arrow key events.</summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        //=====================================================================
        private void butUp_MouseDown(object sender, MouseEventArgs e)
        {
            // Same pattern as the Menu key: bind KeyTimer to the Up button and its images, start
            // timing, then listen for the long press.
            KeyTimer.Button = this.butUp;
            KeyTimer.ShortPressImage = Properties.Resources.badgerKey_UpShort;
            KeyTimer.LongPressImage = Properties.Resources.badgerKey_UpLong;
            KeyTimer.Start();
            KeyTimer.OnLongKeyPress += UpKeyTimer_OnLongKeyPress;
        }

        /// <summary>
        /// A release before the long threshold sends Up; after a long press, UpLong has already
        /// been sent from the event.
        /// </summary>
        private void butUp_MouseUp(object sender, MouseEventArgs e)
        {
            KeyTimer.Stop();
            KeyTimer.OnLongKeyPress -= UpKeyTimer_OnLongKeyPress;

            switch (KeyTimer.KeyPressType)
            {
                case KeyPressTimer.KeyPressTypeEnum.None:
                    break;

                case KeyPressTimer.KeyPressTypeEnum.Normal:
                    this.HandleKeyPress(KeyboardEnum.Up);
                    break;

                case KeyPressTimer.KeyPressTypeEnum.Long:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Removes itself so that UpLong is sent only once while the key stays held.
        /// </summary>
        private void UpKeyTimer_OnLongKeyPress(object sender, CancelEventArgs e)
        {
            KeyTimer.OnLongKeyPress -= UpKeyTimer_OnLongKeyPress;
            this.HandleKeyPress(KeyboardEnum.UpLong);
        }

        //---------------------------------------------------------------------
        /// <summary>Handles the down arrow key events.</summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        //=====================================================================
        private void butDown_MouseDown(object sender, MouseEventArgs e)
        {
            // Same pattern as the Menu key, bound to the Down button and its images.
            KeyTimer.Button = this.butDown;
            KeyTimer.ShortPressImage = Properties.Resources.badgerKey_DownShort;
            KeyTimer.LongPressImage = Properties.Resources.badgerKey_DownLong;
            KeyTimer.Start();
            KeyTimer.OnLongKeyPress += DownKeyTimer_OnLongKeyPress;
        }

        /// <summary>
        /// A normal release sends Down; a long press was already handled by
        /// DownKeyTimer_OnLongKeyPress.
        /// </summary>
        private void butDown_MouseUp(object sender, MouseEventArgs e)
        {
            KeyTimer.Stop();
            KeyTimer.OnLongKeyPress -= DownKeyTimer_OnLongKeyPress;

            switch (KeyTimer.KeyPressType)
            {
                case KeyPressTimer.KeyPressTypeEnum.None:
                    break;

                case KeyPressTimer.KeyPressTypeEnum.Normal:
                    this.HandleKeyPress(KeyboardEnum.Down);
                    break;

                case KeyPressTimer.KeyPressTypeEnum.Long:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Removes itself before sending, so the repeated long-press events of a held key are
        /// ignored.
        /// </summary>
        private void DownKeyTimer_OnLongKeyPress(object sender, CancelEventArgs e)
        {
            KeyTimer.OnLongKeyPress -= DownKeyTimer_OnLongKeyPress;
            this.HandleKeyPress(KeyboardEnum.DownLong);
        }

        //---------------------------------------------------------------------
        /// <summary>Handles the enter key events.</summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        //=====================================================================
        private void butEnter_MouseDown(object sender, MouseEventArgs e)
        {
            // Same pattern as the Menu key, bound to the Enter button and its images.
            KeyTimer.Button = this.butEnter;
            KeyTimer.ShortPressImage = Properties.Resources.badgerKey_EnterShort;
            KeyTimer.LongPressImage = Properties.Resources.badgerKey_EnterLong;
            KeyTimer.Start();
            KeyTimer.OnLongKeyPress += EnterKeyTimer_OnLongKeyPress;
        }

        /// <summary>
        /// A normal release sends Enter; Long and None send nothing here.
        /// </summary>
        private void butEnter_MouseUp(object sender, MouseEventArgs e)
        {
            KeyTimer.Stop();
            KeyTimer.OnLongKeyPress -= EnterKeyTimer_OnLongKeyPress;

            switch (KeyTimer.KeyPressType)
            {
                case KeyPressTimer.KeyPressTypeEnum.None:
                    break;

                case KeyPressTimer.KeyPressTypeEnum.Normal:
                    this.HandleKeyPress(KeyboardEnum.Enter);
                    break;

                case KeyPressTimer.KeyPressTypeEnum.Long:
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Removes itself first, so EnterLong goes out once per hold.
        /// </summary>
        private void EnterKeyTimer_OnLongKeyPress(object sender, CancelEventArgs e)
        {
            KeyTimer.OnLongKeyPress -= EnterKeyTimer_OnLongKeyPress;
            this.HandleKeyPress(KeyboardEnum.EnterLong);
        }
        #endregion

        #region Keyboard, led class

        /// <summary>
        /// Short presses use one bit per key, and each long variant adds bit 0x80; for example,
        /// DownLong is 0x02 | 0x80 = 0x82.
        /// </summary>
        public enum KeyboardEnum
        {
            None = 0,
            Up = 0x01,
            Down = 0x02,
            Enter = 0x04,
            Menu = 0x08,

            UpLong = Up | 0x80,
            DownLong = Down | 0x80,
            EnterLong = Enter | 0x80,
            MenuLong = Menu | 0x80
        }

        //=====================================================================
        /// <summary>
        /// Status led control.
        /// </summary>
        //---------------------------------------------------------------------
        public class LedControl
        {
            #region Fields and Properties
            /// <summary>
            /// The values 0 to 3 line up with the two-bit LED fields, although OnUpdateFormComplete
            /// maps them through explicit switches.
            /// </summary>
            public enum LedStateEnum
            {
                Off = 0,
                SlowBlink = 1,
                FastBlink = 2,
                On = 3
            }
            public enum LedColorEnum
            {
                Green = 0,
                Red = 1
            }

            /// <summary>
            /// The toolbar image item whose picture is swapped between the normal, green and red
            /// LED resources.
            /// </summary>
            private C1.Win.C1InputPanel.InputImage mledImage;
            /// <summary>
            /// Milliseconds accumulated since the last toggle; Update adds to it and resets it.
            /// </summary>
            private int mTickTime;
            /// <summary>
            /// Toggle period for SlowBlink: the LED stays on for 1000 ms and off for 1000 ms.
            /// </summary>
            private int mLongTimeOut = 1000;
            /// <summary>
            /// Toggle period for FastBlink: the LED stays on for 500 ms and off for 500 ms.
            /// </summary>
            private int mShortTimeOut = 500;

            //-----------------------------------------------------------------
            /// <summary>Gets or sets the state of the led</summary>
            /// <value>The led state.</value>
            //=================================================================
            public LedStateEnum State { get; set; }

            //-----------------------------------------------------------------
            /// <summary>Gets or sets the color of the led.</summary>
            /// <value>The led color.</value>
            //=================================================================
            public LedColorEnum Color { get; set; }

            //-----------------------------------------------------------------
            /// <summary>Gets or sets a value indicating whether the led turned on.</summary>
            //=================================================================
            public bool LedOn { get; set; }

            #endregion

            //-----------------------------------------------------------------
            /// <summary>Class constructor.</summary>
            /// <param name="ledImage">The led image.</param>
            /// <param name="color">The led color.</param>
            /// <param name="state">State of the led.</param>
            //=================================================================
            public LedControl(C1.Win.C1InputPanel.InputImage ledImage, LedColorEnum color, LedStateEnum state)
            {
                // The image is not changed here; it only follows State on the first Update call.
                // LedOn starts false.
                this.mledImage = ledImage;
                this.Color = color;
                this.State = state;
            }

            //-----------------------------------------------------------------
            /// <summary>Update led based on current time interval.</summary>
            /// <param name="interval">The interval in ms.</param>
            //=================================================================
            public void Update(int interval)
            {
                // Update must be called regularly with the elapsed time. Off and On redraw and
                // reset the counter on every call, while the blink states toggle once the counter
                // reaches their period: with 250 ms steps, SlowBlink toggles when the counter hits
                // 1000, on the fourth call.
                mTickTime += interval;

                // A change between the two blink states keeps the accumulated counter, so the
                // first toggle after the change can come early.
                switch (State)
                {
                    default:
                        break;

                    case LedStateEnum.Off:
                        this.TurnOff();
                        mTickTime = 0;
                        break;

                    case LedStateEnum.SlowBlink:
                        if (mTickTime >= mLongTimeOut)
                        {
                            this.ChangeState();
                            mTickTime = 0;
                        }
                        break;

                    case LedStateEnum.FastBlink:
                        if (mTickTime >= mShortTimeOut)
                        {
                            this.ChangeState();
                            mTickTime = 0;
                        }
                        break;

                    case LedStateEnum.On:
                        this.TurnOn();
                        mTickTime = 0;
                        break;
                }
            }
            //-----------------------------------------------------------------
            /// <summary> Change led state.</summary>
            /// <returns> LedOn.</returns>
            //=================================================================
            public bool ChangeState()
            {
                // Toggles according to LedOn and returns the new value, so a blinking LED
                // alternates between the colour image and the normal image.
                if (this.LedOn)
                {
                    this.TurnOff();
                }
                else
                {
                    this.TurnOn();
                }
                return this.LedOn;
            }
            //-----------------------------------------------------------------
            /// <summary> Turn off the led.</summary>
            //=================================================================
            public void TurnOff()
            {
                // The normal image stands for an unlit LED of either colour.
                this.LedOn = false;
                this.mledImage.Image = Properties.Resources.ledNormal;
            }
            //-----------------------------------------------------------------
            /// <summary> Turn on the led based on selected color.</summary>
            //=================================================================
            public void TurnOn()
            {
                // Only Green and Red have lit images; any other colour value shows the normal
                // image while LedOn is still set to true.
                this.LedOn = true;
                switch (Color)
                {
                    case LedColorEnum.Green:
                        this.mledImage.Image = Properties.Resources.ledGreen;
                        break;
                    case LedColorEnum.Red:
                        this.mledImage.Image = Properties.Resources.ledRed;
                        break;
                    default:
                        this.mledImage.Image = Properties.Resources.ledNormal;
                        break;
                }
            }

        }

        //=====================================================================
        /// <summary>Class for handling key press actions.</summary>
        /// <remarks>This class distinguishes short and long press on buttons.</remarks>
        //---------------------------------------------------------------------
        public class KeyPressTimer
        {
            /// <summary>
            /// The event is raised with a CancelEventArgs whose Cancel starts false; GetKeyPress
            /// does not read it back after raising the event.
            /// </summary>
            public delegate void LongKeyPressDelegate(object sender, CancelEventArgs e);
            public event LongKeyPressDelegate OnLongKeyPress;

            /// <summary>
            /// Lifecycle: Start moves Idle to Running, DidElapse moves Running to Expired once the
            /// long interval has passed, and only Stop returns to Idle.
            /// </summary>
            public enum KeyPressTimerStateEnum
            {
                Idle = 0,
                Running = 1,
                Expired = 2
            }

            /// <summary>
            /// None is only seen before the first Start, since Start sets Normal and GetKeyPress
            /// may upgrade it to Long.
            /// </summary>
            public enum KeyPressTypeEnum
            {
                None = 0,
                Normal = 1,
                Long = 2
            }

            /// <summary>
            /// Timings in milliseconds: the tick period for checking a held key, the short
            /// interval, and the long-press threshold used by GetKeyPress.
            /// </summary>
            public const int defTickTimerTimeout = 100;
            public const int defShortPressInterval = 250;
            public const int defLongPressInterval = 1000;

            /// <summary>
            /// The tick timer is created and wired here but only starts when Start is called from
            /// Idle.
            /// </summary>
            public KeyPressTimer(C1.Win.C1Input.C1Button button, Bitmap shortPressImage, Bitmap longPressImage)
            {
                this.Button = button;
                this.ShortPressImage = shortPressImage;
                this.LongPressImage = longPressImage;

                this.ShortPressInterval = defShortPressInterval;
                this.LongPressInterval = defLongPressInterval;

                // Polls every 100 ms, so a long press is recognised within about one tick after
                // the threshold passes.
                this.TickTimer = new Timer();
                this.TickTimer.Interval = defTickTimerTimeout;
                this.TickTimer.Tick += TickTimer_Tick;
            }

            //-----------------------------------------------------------------
            /// <summary>Gets or sets the state.</summary>
            /// <value>The state.</value>
            //=================================================================
            public KeyPressTimerStateEnum State { get; set; }

            //-----------------------------------------------------------------
            /// <summary>Gets or sets the short press interval.</summary>
            /// <value>The short press interval.</value>
            //=================================================================
            public int ShortPressInterval { get; set; }

            //-----------------------------------------------------------------
            /// <summary>Gets or sets the long press interval.</summary>
            /// <value>The long press interval.</value>
            //=================================================================
            public int LongPressInterval { get; set; }

            //-----------------------------------------------------------------
            /// <summary>Gets or sets when started.</summary>
            /// <value>The when started.</value>
            //=================================================================
            public DateTime StartedAt { get; set; }

            //-----------------------------------------------------------------
            /// <summary>Gets or sets the type of the key press.</summary>
            /// <value>The type of the key press.</value>
            //=================================================================
            public KeyPressTypeEnum KeyPressType { get; set; }

            //-----------------------------------------------------------------
            /// <summary>Gets the tick timer.</summary>
            /// <value>The tick timer.</value>
            //=================================================================
            public Timer TickTimer { get; private set; }

            /// <summary>
            /// The button whose image shows the press feedback; Start, GetKeyPress and Stop all
            /// write to its Image, so it must be set before Start.
            /// </summary>
            public Button Button{ get; set; }

            public Bitmap ShortPressImage { get; set; }

            public Bitmap LongPressImage { get; set; }

            //-----------------------------------------------------------------
            /// <summary>Starts this object.</summary>
            /// <returns>.</returns>
            //=================================================================
            public KeyPressTimerStateEnum Start()
            {

                // Start from Idle begins timing; a repeated Start while Running just checks for a
                // long press, and Start after Expired does nothing.
                switch (State)
                {
                    case KeyPressTimerStateEnum.Idle:
                        // The press counts as Normal from the moment it starts, so any release
                        // before the long threshold is reported as a short press.
                        this.StartedAt = DateTime.Now;
                        this.KeyPressType = KeyPressTypeEnum.Normal;
                        this.State = KeyPressTimerStateEnum.Running;
                        this.TickTimer.Interval = defTickTimerTimeout;
                        this.TickTimer.Start();
                        // The short-press image shows as soon as the key goes down.
                        this.Button.Image = ShortPressImage;
                        break;

                    case KeyPressTimerStateEnum.Running:
                        this.GetKeyPress();
                        break;

                    // An expired press stays expired until Stop.
                    case KeyPressTimerStateEnum.Expired:
                        break;
                }

                return State;
            }
            //-----------------------------------------------------------------
            /// <summary>Gets key press.</summary>
            /// <returns>.</returns>
            //=================================================================
            private KeyPressTypeEnum GetKeyPress()
            {
                // A press at t = 0 becomes Long on the first tick where more than 1000 ms have
                // passed, typically the tick at about 1100 ms, because DidElapse compares with a
                // strict greater-than.
                if (DidElapse(LongPressInterval))
                {
                    // Once Expired, DidElapse keeps returning true, so this block runs again on
                    // every later tick until Stop: the long image is set again and the event is
                    // raised again.
                    KeyPressType = KeyPressTypeEnum.Long;
                    this.Button.Image = LongPressImage;
                    if (OnLongKeyPress != null)
                    {
                        CancelEventArgs ev = new CancelEventArgs(false);
                        OnLongKeyPress(this, ev);
                    }
                }

                return KeyPressType;
            }

            //-----------------------------------------------------------------
            /// <summary>Stops this object.</summary>
            /// <returns>.</returns>
            //=================================================================
            public KeyPressTimerStateEnum Stop()
            {
                // KeyPressType is left as it is, so callers read the outcome of the press right
                // after Stop.
                State = KeyPressTimerStateEnum.Idle;
                this.TickTimer.Stop();
                // Clearing the image leaves the key transparent again, showing the background
                // layout.
                this.Button.Image = null;
                return State;
            }
            //-----------------------------------------------------------------
            /// <summary>Queries if a given did elapse.</summary>
            /// <param name="interval">.</param>
            /// <returns>.</returns>
            //=================================================================
            public bool DidElapse(int interval)
            {
                // Only marks Expired once the interval is passed and never clears it, so after
                // expiry it returns true for any interval.
                if (DateTime.Now.Subtract(this.StartedAt).TotalMilliseconds > interval)
                {
                    State = KeyPressTimerStateEnum.Expired;
                }
                return State == KeyPressTimerStateEnum.Expired;
            }

            //-----------------------------------------------------------------
            /// <summary>Tick timer tick.</summary>
            /// <param name="sender">.</param>
            /// <param name="e">.</param>
            //=================================================================
            private void TickTimer_Tick(object sender, EventArgs e)
            {
                // Each tick re-checks the press, which is how the long press is detected while the
                // mouse stays down.
                this.GetKeyPress();
            }

        }
        #endregion

        #region Local Non Visual Component Declarations
        //---------------------------------------------------------------------
        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">true if managed resources should be disposed.</param>
        //=====================================================================
        protected override void Dispose(bool disposing)
        {
            // components holds tmrTimer and ttButtons, which InitializeComponent created with the
            // container.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls: the key buttons and the display sit on the docked panel, the
        /// polling buttons, refresh box and LED images sit on the toolbar, and Pause and Stop start
        /// disabled until Load changes the state; Load later overrides the 1000 ms timer interval
        /// set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmrTimer = new System.Windows.Forms.Timer(this.components);
            this.ttButtons = new System.Windows.Forms.ToolTip(this.components);
            this.panRemoteDisplay = new System.Windows.Forms.Panel();
            this.butEnter = new System.Windows.Forms.Button();
            this.butDown = new System.Windows.Forms.Button();
            this.butUp = new System.Windows.Forms.Button();
            this.butMenu = new System.Windows.Forms.Button();
            this.dmxDisplay = new WSD9DMXDisplay.DMXDisplayBase();
            this.toolBarInputPanel = new C1.Win.C1InputPanel.C1InputPanel();
            this.butStart = new C1.Win.C1InputPanel.InputButton();
            this.butPause = new C1.Win.C1InputPanel.InputButton();
            this.butStop = new C1.Win.C1InputPanel.InputButton();
            this.verticalSeparator1 = new C1.Win.C1InputPanel.InputSeparator();
            this.lblRefreshTime = new C1.Win.C1InputPanel.InputLabel();
            this.txtRefreshTime = new C1.Win.C1InputPanel.InputNumericBox();
            this.butRefresh = new C1.Win.C1InputPanel.InputButton();
            this.inputSeparator1 = new C1.Win.C1InputPanel.InputSeparator();
            this.lblStatusLeds = new C1.Win.C1InputPanel.InputLabel();
            this.lblLedGreen = new C1.Win.C1InputPanel.InputImage();
            this.lblLedRed = new C1.Win.C1InputPanel.InputImage();
            this.panRemoteDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toolBarInputPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // tmrTimer
            // 
            this.tmrTimer.Interval = 1000;
            this.tmrTimer.Tick += new System.EventHandler(this.tmrTimer_Tick);
            // 
            // ttButtons
            // 
            this.ttButtons.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ttButtons.ToolTipTitle = "Help about transmitter buttons";
            // 
            // panRemoteDisplay
            // 
            this.panRemoteDisplay.BackColor = System.Drawing.Color.Transparent;
            this.panRemoteDisplay.BackgroundImage = global::BrivaNo.Properties.Resources.BadgerRCT1000layout;
            this.panRemoteDisplay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panRemoteDisplay.Controls.Add(this.butEnter);
            this.panRemoteDisplay.Controls.Add(this.butDown);
            this.panRemoteDisplay.Controls.Add(this.butUp);
            this.panRemoteDisplay.Controls.Add(this.butMenu);
            this.panRemoteDisplay.Controls.Add(this.dmxDisplay);
            this.panRemoteDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panRemoteDisplay.Location = new System.Drawing.Point(0, 28);
            this.panRemoteDisplay.Name = "panRemoteDisplay";
            this.panRemoteDisplay.Size = new System.Drawing.Size(605, 399);
            this.panRemoteDisplay.TabIndex = 12;
            // 
            // butEnter
            // 
            this.butEnter.FlatAppearance.BorderSize = 0;
            this.butEnter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.butEnter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.butEnter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butEnter.Location = new System.Drawing.Point(327, 270);
            this.butEnter.Name = "butEnter";
            this.butEnter.Size = new System.Drawing.Size(50, 50);
            this.butEnter.TabIndex = 19;
            this.butEnter.UseVisualStyleBackColor = true;
            this.butEnter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.butEnter_MouseDown);
            this.butEnter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.butEnter_MouseUp);
            // 
            // butDown
            // 
            this.butDown.FlatAppearance.BorderSize = 0;
            this.butDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.butDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.butDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butDown.Location = new System.Drawing.Point(278, 319);
            this.butDown.Name = "butDown";
            this.butDown.Size = new System.Drawing.Size(50, 50);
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
            this.butUp.Location = new System.Drawing.Point(278, 220);
            this.butUp.Name = "butUp";
            this.butUp.Size = new System.Drawing.Size(50, 50);
            this.butUp.TabIndex = 17;
            this.butUp.UseVisualStyleBackColor = true;
            this.butUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.butUp_MouseDown);
            this.butUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.butUp_MouseUp);
            // 
            // butMenu
            // 
            this.butMenu.FlatAppearance.BorderSize = 0;
            this.butMenu.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.butMenu.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.butMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butMenu.Location = new System.Drawing.Point(227, 270);
            this.butMenu.Name = "butMenu";
            this.butMenu.Size = new System.Drawing.Size(50, 50);
            this.butMenu.TabIndex = 16;
            this.butMenu.UseVisualStyleBackColor = true;
            this.butMenu.MouseDown += new System.Windows.Forms.MouseEventHandler(this.butMenu_MouseDown);
            this.butMenu.MouseUp += new System.Windows.Forms.MouseEventHandler(this.butMenu_MouseUp);
            // 
            // dmxDisplay
            // 
            this.dmxDisplay.CharacterCount = ((byte)(20));
            this.dmxDisplay.CursorPosition = ((byte)(255));
            this.dmxDisplay.DisplayColor = WSD9DMXDisplay.DMXDisplayBase.DisplayColorEnum.Blue;
            this.dmxDisplay.ErrorByte = ((byte)(0));
            this.dmxDisplay.FileName = null;
            this.dmxDisplay.Location = new System.Drawing.Point(130, 68);
            this.dmxDisplay.Name = "dmxDisplay";
            this.dmxDisplay.PixelInactiveColor = System.Drawing.Color.Empty;
            this.dmxDisplay.PixelsProCharX = 5;
            this.dmxDisplay.PixelsProCharY = 7;
            this.dmxDisplay.PixelsSize = 0;
            this.dmxDisplay.RowCount = ((byte)(4));
            this.dmxDisplay.RowIndex = ((byte)(3));
            this.dmxDisplay.Size = new System.Drawing.Size(351, 117);
            this.dmxDisplay.StatusByte = ((byte)(0));
            this.dmxDisplay.TabIndex = 0;
            this.dmxDisplay.TextAlign = WSD9DMXDisplay.DMXDisplayBase.TextAlignEnum.MiddleCenter;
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
            this.toolBarInputPanel.Items.Add(this.inputSeparator1);
            this.toolBarInputPanel.Items.Add(this.lblStatusLeds);
            this.toolBarInputPanel.Items.Add(this.lblLedGreen);
            this.toolBarInputPanel.Items.Add(this.lblLedRed);
            this.toolBarInputPanel.Location = new System.Drawing.Point(0, 0);
            this.toolBarInputPanel.Name = "toolBarInputPanel";
            this.toolBarInputPanel.Size = new System.Drawing.Size(605, 28);
            this.toolBarInputPanel.TabIndex = 20;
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
            this.txtRefreshTime.LostFocus += new System.EventHandler(this.txtRefreshTime_LostFocus);
            this.txtRefreshTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRefreshTime_KeyPress);
            // 
            // butRefresh
            // 
            this.butRefresh.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butRefresh.Image = global::BrivaNo.Properties.Resources.butRefresh;
            this.butRefresh.Name = "butRefresh";
            this.butRefresh.TabStop = false;
            this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);
            // 
            // inputSeparator1
            // 
            this.inputSeparator1.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inputSeparator1.ElementHeight = 16;
            this.inputSeparator1.Height = 18;
            this.inputSeparator1.Name = "inputSeparator1";
            this.inputSeparator1.Width = 1;
            // 
            // lblStatusLeds
            // 
            this.lblStatusLeds.Name = "lblStatusLeds";
            this.lblStatusLeds.Text = "Status LEDs:";
            // 
            // lblLedGreen
            // 
            this.lblLedGreen.Break = C1.Win.C1InputPanel.BreakType.None;
            this.lblLedGreen.Image = global::BrivaNo.Properties.Resources.ledNormal;
            this.lblLedGreen.ImageScaling = C1.Win.C1InputPanel.InputImageScaling.None;
            this.lblLedGreen.Name = "lblLedGreen";
            // 
            // lblLedRed
            // 
            this.lblLedRed.Break = C1.Win.C1InputPanel.BreakType.None;
            this.lblLedRed.Image = global::BrivaNo.Properties.Resources.ledNormal;
            this.lblLedRed.ImageScaling = C1.Win.C1InputPanel.InputImageScaling.None;
            this.lblLedRed.Name = "lblLedRed";
            // 
            // WSD9FormRctnRemoteDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(605, 427);
            this.Controls.Add(this.panRemoteDisplay);
            this.Controls.Add(this.toolBarInputPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "WSD9FormRctnRemoteDisplay";
            this.Text = "RemoteDisplay";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormRemoteDisplay_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormRemoteDisplay_FormClosed);
            this.Load += new System.EventHandler(this.WSD9FormRemoteDisplay_Load);
            this.panRemoteDisplay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.toolBarInputPanel)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
