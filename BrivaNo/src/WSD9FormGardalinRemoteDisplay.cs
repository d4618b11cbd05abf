/*
 * Mirrors a transmitter's character display and two status LEDs in a child window, and sends four
 * on-screen keys back to it. A 250 ms form timer drives HandleTimerTick, which calls UpdateForm
 * once the refresh period has built up; UpdateForm asks the active protocol to read the display,
 * and OnUpdateFormComplete draws the rows and sets the LED states that LedControl.Update animates
 * on each tick. Key presses go through one shared KeyPressTimer: a hold of more than one second
 * sends a long-press code from its event, a shorter press sends the plain code on mouse-up, and
 * each finished write triggers a refresh. The Running/Paused/Stopped state controls the periodic
 * refresh, closing while Running waits for the next tick, and the settings object stores window
 * position, refresh period and state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using WSD9DMXDisplay;
using TelsaVan;

namespace BrivaNo
{
    public partial class WSD9FormGardalinRemoteDisplay : ChildRibbonForm
    {
        /// <summary>
        /// Section and key names passed to the localizer; every lookup in this class uses the
        /// section HSecRemoteDisplay.
        /// </summary>
        private const string HSecRemoteDisplay          = "RemoteDisplay";
        private const string HKEYformTitle          = "formTitle";
        private const string HKEYttButtons          = "ttButtons";
        private const string HKEYbutUpTTip          = "butUpTTip";
        private const string HKEYbutDownTTip        = "butDownTTip";
        private const string HKEYbutCircleTTip      = "butCircleTTip";
        private const string HKEYbutSquareTTip      = "butSquareTTip";
        private const string HKEYbutUpDownTTip      = "butUpDownTTip";
        private const string HKEYbutUpCircleTTip    = "butUpCircleTTip";
        private const string HKEYbutDownCircleTTip  = "butDownCircleTTip";
        private const string HKEYbutUpSquareTTip    = "butUpSquareTTip";
        private const string HKEYbutDownSquareTTip  = "butDownSquareTTip";
        private const string HKEYbutUpDownCircleTTip    = "butUpDownCircleTTip";
        private const string HKEYbutStartTTip           = "butStartTTip";
        private const string HKEYbutPauseTTip           = "butPauseTTip";
        private const string HKEYbutStopTTip            = "butStopTTip";
        private const string HKEYlblRefreshTime         = "lblRefreshTime";
        private const string HKEYbutRefreshTTip         = "butRefreshTTip";
        private const string HKEYlblStatusLeds          = "lblStatusLeds";
        private const string HKEYlblLedGreenTTip        = "lblLedGreenTTip";
        private const string HKEYlblLedRedTTip          = "lblLedRedTTip";
        private const string HKEYcomErrorNoReplyFromTxm = "comErrorNoReplyFromTxm";
        private const string HKEYHkeyfrmstrTxmItemUnit      = "HkeyfrmstrTxmItemUnit";

        private const int itmKeyCode = 0x11;

        private const int keyCodeCircle = 1;
        private const int keyCodeDown   = 2;
        private const int keyCodeUp     = 4;
        private const int keyCodeSquare = 8;

        /// <summary>
        /// The green LED mode sits in the two low bits of the LED status byte; masking with
        /// LEDSTS_GREEN_MASK gives one of four values.
        /// </summary>
        private const byte LEDSTS_GREEN_OFF     = 0x00;
        private const byte LEDSTS_GREEN_SLOW    = 0x01;
        private const byte LEDSTS_GREEN_FAST    = 0x02;
        private const byte LEDSTS_GREEN_ON      = 0x03;
        private const byte LEDSTS_GREEN_MASK    = 0x03;

        /// <summary>
        /// The red LED mode sits in bits 4 and 5 of the same status byte, so both LEDs are read
        /// from one byte with separate masks.
        /// </summary>
        private const byte LEDSTS_RED_OFF       = 0x00;
        private const byte LEDSTS_RED_SLOW      = 0x10;
        private const byte LEDSTS_RED_FAST      = 0x20;
        private const byte LEDSTS_RED_ON        = 0x30;
        private const byte LEDSTS_RED_MASK      = 0x30;

        /// <summary>
        /// May be null; every use of the transmitter in this class is guarded by a null check.
        /// </summary>
        private IWSD9Transmitter    mTransmitter;
        private WSD9Localizer       mLocalizer;
        private WSD9Settings        mSettings;
        /// <summary>
        /// Holds the transmitter's parent collection, set only when a localizer is present and the
        /// transmitter has a parent.
        /// </summary>
        private WSD9Transmitters    mTransmitters;
        /// <summary>
        /// Set when a close is refused while Running; the next timer tick sees it, stops everything
        /// and closes the form.
        /// </summary>
        private bool                mCloseMe;
        /// <summary>
        /// One-shot flag for AutoResize; it stays true once the first successful read has been
        /// drawn.
        /// </summary>
        private bool mAutoSized;
        
        /// <summary>
        /// Refresh period in milliseconds; Load replaces the default with the stored setting and
        /// FormClosed writes it back.
        /// </summary>
        private int                 mUpdateTimeOut = 1000;
        /// <summary>
        /// Milliseconds added up from timer ticks since the last periodic refresh; it is reset only
        /// when a refresh starts.
        /// </summary>
        private int                 mUpdateTime;

        /// <summary>
        /// Starts as Stopped, the enum's first value, until Load sets Running; butStart, butPause
        /// and butStop change it after that.
        /// </summary>
        private RemoteDisplayStateEnum  mState;

        public enum RemoteDisplayStateEnum
        {
            Stopped,
            Paused,
            Running
        }

        /// <summary>
        /// Codes written to the transmitter's keyboard item: one bit per key, with 128 added for a
        /// long press, so MenuLong is 8 + 128 = 136.
        /// </summary>
        public enum KeyboardEnum
        {
            None        = 0,

            Up          = 1,
            Down        = 2,
            Enter       = 4 ,
            Menu        = 8,

            UpLong      = Up + 128,
            DownLong    = Down + 128,
            EnterLong   = Enter + 128,
            MenuLong    = Menu + 128,
        }

        /// <summary>
        /// The charSetFileFullPath is loaded into dmxDisplay only when a localizer was supplied,
        /// and the LED controls are created only in that case as well.
        /// </summary>
        public WSD9FormGardalinRemoteDisplay ( IWSD9Transmitter txm, WSD9Localizer localizer, WSD9Settings settings, string charSetFileFullPath )
        {
            InitializeComponent ( );
            Icon                = WSD9AppVersion.GetAppIcon ( );
            
            mTransmitter        = txm;
            mLocalizer          = localizer;
            mSettings           = settings;

            // ChangeTheme runs first, so the transparent colours set by FixRemoteDisplayColors are
            // applied after the theme.
            ChangeTheme();
            FixRemoteDisplayColors();

            // SetLanguage returns false only when there is no localizer, and that skips the whole
            // setup block below.
            if ( SetLanguage ( ) )
            {
                if ( mTransmitter != null && mTransmitter.Parent != null )
                {
                    mTransmitters   = mTransmitter.Parent;
                }

                dmxDisplay.LoadCharacterSet(charSetFileFullPath);

                dmxDisplay.PixelsSize = 1;

                mLedGreen = new LedControl(lblLedGreen, LedControl.LedColorEnum.Green, LedControl.LedStateEnum.Off);
                mLedRed = new LedControl(lblLedRed, LedControl.LedColorEnum.Red, LedControl.LedStateEnum.Off);
            }

            // Created without a button or images; each key's MouseDown handler fills these in
            // before it calls Start, because Start writes Button.Image.
            KeyTimer = new KeyPressTimer(null, null, null);
        }

        /// <summary>
        /// Restores the window, reads the refresh period and starts periodic updates at once.
        /// Nothing here runs without a settings object, so the timer then stays off.
        /// </summary>
        private void WSD9FormGardalinRemoteDisplay_Load ( object sender, EventArgs e )
        {
            if ( mSettings != null )
            {
                mSettings.LoadWindowPosition ( this, true );
            }

            if ( mSettings != null )
            {
                // The form timer ticks every 250 ms, in place of the designer's 1000 ms, and
                // refreshes happen on the first tick at which the added-up time reaches
                // mUpdateTimeOut.
                tmrTimer.Interval           = 250;
                mUpdateTimeOut              = mSettings.RemoteDisplayTimeout;
                // Shows the stored milliseconds as seconds; for example 2500 ms appears as 2.5.
                txtRefreshTime.Text         = ( mSettings.RemoteDisplayTimeout / 1000.0 ).ToString ( );

                // The form always opens in Running; the state saved in FormClosed is not read back
                // here.
                mState                      = RemoteDisplayStateEnum.Running;
                butStart.Enabled            = false;
                butPause.Enabled            = true;
                butStop.Enabled             = true;
                tmrTimer.Start ( );

                UpdateForm();

                // Advances the LED controls by one tick; their new states arrive only when the
                // asynchronous read completes.
                mLedGreen.Update(tmrTimer.Interval);
                mLedRed.Update(tmrTimer.Interval);
            }
        }

        /// <summary>
        /// Saves the refresh period and the current state. A close that was deferred from Running
        /// reaches this point only after HandleTimerTick has set Stopped, so Stopped is what gets
        /// saved.
        /// </summary>
        private void WSD9FormGardalinRemoteDisplay_FormClosed ( object sender, FormClosedEventArgs e )
        {
            if ( mSettings != null )
            {
                mSettings.SaveWindowPosition    ( this );
                mSettings.RemoteDisplayTimeout  = mUpdateTimeOut;
                mSettings.RemoteDisplayState    = (int) mState;
            }
        }

        /// <summary>
        /// While Running the close is refused and mCloseMe is set, so the actual close happens on
        /// the next timer tick, at most 250 ms later. Paused or Stopped forms close right away.
        /// </summary>
        private void WSD9FormGardalinRemoteDisplay_FormClosing ( object sender, FormClosingEventArgs e )
        {
            switch ( mState )
            {
                case RemoteDisplayStateEnum.Running:
                    e.Cancel    = true;
                    mCloseMe    = true;
                    break;
            }
        }

        /// <summary>
        /// Fills the title and the toolbar texts from the localizer, and returns true once they are
        /// set.
        /// </summary>
        private bool SetLanguage ( )
        {
            bool        bResult = false;
            if ( mLocalizer == null )
            {
                return bResult;
            }

            string      sFormTitle;

            sFormTitle              = mLocalizer.GetText ( HSecRemoteDisplay, HKEYformTitle );

            if ( mTransmitter != null )
            {
                // The localized format string receives two arguments: the transmitter's list title
                // and the localized form title.
                this.Text = string.Format(mLocalizer.GetText(HSecRemoteDisplay, HKEYHkeyfrmstrTxmItemUnit), mTransmitter.TitleForList, sFormTitle);
            }
            else
            {
                this.Text = sFormTitle;
            }

            butStart.ToolTipText    = mLocalizer.GetText ( HSecRemoteDisplay, HKEYbutStartTTip );

            butPause.ToolTipText    = mLocalizer.GetText ( HSecRemoteDisplay, HKEYbutPauseTTip );
            butStop.ToolTipText     = mLocalizer.GetText ( HSecRemoteDisplay, HKEYbutStopTTip );
            lblRefreshTime.Text     = mLocalizer.GetText ( HSecRemoteDisplay, HKEYlblRefreshTime );
            lblRefreshTime.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYlblRefreshTime);
            butRefresh.ToolTipText  = mLocalizer.GetText ( HSecRemoteDisplay, HKEYbutRefreshTTip );

            bResult                 = true;
            return bResult;
        }

        /// <summary>
        /// Called on every form timer tick. It finishes a pending close, adds up elapsed time, and
        /// while Running starts a refresh when the period is reached and steps the LED blink
        /// animation.
        /// </summary>
        private void HandleTimerTick()
        {
            // Setting Stopped before Close lets FormClosing accept the close. The rest of the
            // method still runs, but it does nothing because the state is now Stopped.
            if (mCloseMe)
            {
                mCloseMe = false;
                tmrTimer.Stop ( );
                mState                      = RemoteDisplayStateEnum.Stopped;
                Close ( );
            }

            // Time keeps adding up while Paused or Stopped, so if it has already reached the
            // period, the first tick after Start refreshes at once.
            mUpdateTime +=  tmrTimer.Interval;
            
            switch ( mState )
            {
            case RemoteDisplayStateEnum.Stopped:
            case RemoteDisplayStateEnum.Paused:
                break;
            case RemoteDisplayStateEnum.Running:
                // With 250 ms ticks and a 1000 ms period the refresh starts on every fourth tick.
                // With 1100 ms it starts at 1250 ms, because the counter is reset to 0 and the
                // period rounds up to whole ticks.
                if ( mUpdateTime >=  mUpdateTimeOut )
                {
                    mUpdateTime = 0;
                    UpdateForm();
                }

                // The LED animation moves only while Running, so a blinking LED stays frozen in
                // its current on or off image when Paused or Stopped.
                mLedGreen.Update(tmrTimer.Interval);
                mLedRed.Update(tmrTimer.Interval);

                break;
            }
        }

        /// <summary>
        /// Starts a display read on the transmitter's active protocol and returns ReadDisplay's
        /// result, or false when there is no transmitter, protocol list or active protocol. The
        /// screen is updated later, in OnUpdateFormComplete.
        /// </summary>
        public bool UpdateForm ()
        {
            bool            bResult = false;

            WSD9DisplayContent      displayContent = new WSD9DisplayContent();

            if ( mTransmitter != null && mTransmitter.Protocols != null && mTransmitter.Protocols.Active != null )
            {
                // OnUpdateFormComplete is passed as the completion handler that receives the
                // answer.
                bResult = mTransmitter.Protocols.Active.ReadDisplay ( mTransmitter, OnUpdateFormComplete );
            }

            return bResult;
        }

        /// <summary>
        /// Only flips the one-shot flag: it returns true on the first call and false on every later
        /// call.
        /// </summary>
        private bool AutoResize()
        {
            if ( mAutoSized )
                return false;

            mAutoSized = true;
            return true;
        }

        /// <summary>
        /// Completion handler for ReadDisplay. On success it copies the geometry, text and LED
        /// modes from the answer; on any other result it shows a fixed 4x20 error screen with both
        /// LEDs off.
        /// </summary>
        private void OnUpdateFormComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            WSD9DisplayContent      displayContent = new WSD9DisplayContent();

            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Parses the raw answer bytes into rows, geometry, cursor, status and the LED
                // status byte.
                displayContent.SetDisplayContent(e.Entry.AnswData, true);

                // Geometry is set before the text so that the SetText calls below work on the row
                // count and width from this answer.
                dmxDisplay.RowCount = displayContent.RowCount;
                dmxDisplay.CharacterCount = displayContent.CharacterCount;
                dmxDisplay.CursorPosition = displayContent.CursorPostion;
                dmxDisplay.ErrorByte = 0;
                dmxDisplay.StatusByte = displayContent.StatusByte;                

                AutoResize();
                for (byte i = 0; i <  dmxDisplay.RowCount; i++)
                {
                    // Only the last row is forced to skip word wrap; with four rows, only index 3
                    // passes true.
                    bool    bForceNoWordWarp = (i == dmxDisplay.RowCount - 1);
                    dmxDisplay.SetText(i, displayContent.GetDisplayRowContent(i), bForceNoWordWarp);
                }

                // Example: a status byte of 0x21 masks to 0x01 here, which is slow blink, and to
                // 0x20 for red, which is fast blink. A value of 0x00 falls to the default case and
                // turns the LED off.
                switch ( displayContent.LEDStatus & LEDSTS_GREEN_MASK )
                {
                case LEDSTS_GREEN_SLOW:
                    mLedGreen.State = LedControl.LedStateEnum.SlowBlink;
                    break;
                case LEDSTS_GREEN_FAST:
                    mLedGreen.State = LedControl.LedStateEnum.FastBlink;
                    break;
                case LEDSTS_GREEN_ON:
                    mLedGreen.State = LedControl.LedStateEnum.On;
                    break;
                default:
                    mLedGreen.State = LedControl.LedStateEnum.Off;
                    break;
                }

                // Same decoding for the red LED, using the bit pair 0x30.
                switch ( displayContent.LEDStatus & LEDSTS_RED_MASK )
                {
                case LEDSTS_RED_SLOW:
                    mLedRed.State = LedControl.LedStateEnum.SlowBlink;
                    break;
                case LEDSTS_RED_FAST:
                    mLedRed.State = LedControl.LedStateEnum.FastBlink;
                    break;
                case LEDSTS_RED_ON:
                    mLedRed.State = LedControl.LedStateEnum.On;
                    break;
                default:
                    mLedRed.State = LedControl.LedStateEnum.Off;
                    break;
                }
            }
            else
            {
                // Restores the designer's 4x20 layout and cursor value, puts the no-reply text on
                // row 0 and clears the others; as in the success path, the last row gets true.
                dmxDisplay.RowCount = 4;
                dmxDisplay.CharacterCount = 20;
                dmxDisplay.CursorPosition = 255;
                dmxDisplay.ErrorByte = 0;
                dmxDisplay.SetText(0, mLocalizer.GetText(HSecRemoteDisplay, HKEYcomErrorNoReplyFromTxm), false);
                dmxDisplay.SetText(1, "", false);
                dmxDisplay.SetText(2, "", false);
                dmxDisplay.SetText(3, "", true);

                // Setting State does not change the picture; the LED image changes on the next
                // LedControl.Update call.
                mLedGreen.State = LedControl.LedStateEnum.Off;
                mLedRed.State = LedControl.LedStateEnum.Off;
            }
        }

        /// <summary>
        /// Turns the text in seconds into the refresh period in milliseconds. It always returns
        /// false, and its callers ignore the result.
        /// </summary>
        private bool UpdateRefreshTime ( string value )
        {
            bool        bResult     = false;
            double      time        = WSD9Utility.lsCDbl ( value );

            // Values of 0.5 s and above are accepted; for example "1.5" gives 1500 ms. mUpdateTime
            // is not reset, so the new period takes effect at the next tick comparison.
            if ( time >= 0.5 )
            {
                mUpdateTimeOut = (int) ( time * 1000.0 );
            }
            else
            {
                // A value below 0.5 is rejected and the box is reset to show the current period in
                // seconds.
                txtRefreshTime.Text = ( mUpdateTimeOut / 1000.0 ).ToString ( );
            }

            return bResult;
        }

        /// <summary>
        /// Writes any of the eight defined key codes to the transmitter; None or any other value
        /// returns false and writes nothing.
        /// </summary>
        private bool HandleKeyPress(KeyboardEnum keyboardEnum)
        {
            bool bResult = false;

            switch (keyboardEnum)
            {
            case KeyboardEnum.Up:
            case KeyboardEnum.UpLong:
            case KeyboardEnum.Down:
            case KeyboardEnum.DownLong:
            case KeyboardEnum.Enter:
            case KeyboardEnum.EnterLong:
            case KeyboardEnum.Menu:
            case KeyboardEnum.MenuLong:
                // The enum value itself is the code sent; for example UpLong is written as 129.
                bResult = WriteKeyCode((int)keyboardEnum);
                break;

            default:
                bResult = false;
                break;
            }

            // Focus moves to the display after every key, whether or not a write was started.
            dmxDisplay.Focus();
            return bResult;
        }

        private void ChangeTheme()
        {
            if ( mSettings != null )
            {
                mSettings.SetWindowTheme(this);
            }
        }

        private LedControl mLedGreen;
        private LedControl mLedRed;

        /// <summary>
        /// Animates one PictureBox as an LED. State sets the mode, and Update, called with the
        /// elapsed milliseconds, applies Off or On at once or toggles the image when a blink period
        /// has passed.
        /// </summary>
        public class LedControl
        {
            public enum LedStateEnum
            {
                Off,
                SlowBlink,
                FastBlink,
                On,
            }

            public enum LedColorEnum
            {
                Green,
                Red
            }

            private System.Windows.Forms.PictureBox mledImage;

            /// <summary>
            /// Milliseconds since the last toggle. Off and On reset it on every Update, so a blink
            /// started after them counts from zero.
            /// </summary>
            private int mTickTime;
            private int mLongTimeOut = 1000;
            private int mShortTimeOut = 500;

            /// <summary>
            /// Only stores the state; the PictureBox keeps its current image until the first Update
            /// or TurnOn/TurnOff call.
            /// </summary>
            public LedControl(PictureBox ledImage, LedColorEnum color, LedStateEnum state)
            {
                mledImage = ledImage;

                Color = color;
                State = state;
            }

            /// <summary>
            /// Adds interval to the counter and acts on the current State. Blink modes toggle once
            /// the counter reaches their period and then reset it, so the timing only works if
            /// callers pass the real time between calls.
            /// </summary>
            public void Update(int interval)
            {
                mTickTime += interval;

                switch (State)
                {
                case LedStateEnum.Off:
                    TurnOff();
                    mTickTime = 0;
                    break;

                // With the form's 250 ms ticks, slow blink toggles every fourth Update (1000 ms)
                // and fast blink every second one (500 ms). Switching between the two blink modes
                // keeps the counter, so the first toggle after the switch can come early.
                case LedStateEnum.SlowBlink:
                    if (mTickTime >= mLongTimeOut)
                    {
                        ChangeState();
                        mTickTime = 0;
                        break;
                    }                    
                    break;

                case LedStateEnum.FastBlink:
                    if (mTickTime >= mShortTimeOut)
                    {
                        ChangeState();
                        mTickTime = 0;
                        break;
                    }
                    break;

                case LedStateEnum.On:
                    TurnOn();
                    mTickTime = 0;
                    break;
                }
            }

            public LedStateEnum State
            {
                get;
                set;
            }

            public LedColorEnum Color
            {
                get;
                set;
            }

            public bool LedOn
            {
                get;
                set;
            }

            /// <summary>
            /// Flips between the lit and unlit image and returns the new LedOn. LedOn starts false,
            /// so the first toggle lights the LED.
            /// </summary>
            public bool ChangeState()
            {
                if ( LedOn )
                {
                    TurnOff();
                }
                else
                {
                    TurnOn();
                }
                return LedOn;
            }

            public void TurnOff()
            {
                LedOn = false;
                mledImage.Image = Properties.Resources.ledNormal;
            }

            /// <summary>
            /// Chooses the lit image by Color; TurnOff always goes back to the shared unlit image.
            /// </summary>
            public void TurnOn()
            {
                LedOn = true;

                switch ( Color )
                {
                case LedColorEnum.Green:
                    mledImage.Image = Properties.Resources.ledGreen;
                    break;
                case LedColorEnum.Red:
                    mledImage.Image = Properties.Resources.ledRed;
                    break;
                default:
                    mledImage.Image = Properties.Resources.ledNormal;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the display, panel background and the four key buttons to transparent at runtime,
        /// so the overlay image shows through the buttons.
        /// </summary>
        private void FixRemoteDisplayColors()
        {
            dmxDisplay.BackColor = Color.Transparent;
           
            panRemoteDisplay.BackgroundImage = Properties.Resources.GARDALINOverlay;
            panRemoteDisplay.BackgroundImageLayout = ImageLayout.Center;            

            FixButtonColors(butMenu);
            FixButtonColors(butUp);
            FixButtonColors(butEnter);
            FixButtonColors(butDown);
        }

        private void FixButtonColors(Button button)
        {
            button.BackColor = Color.Transparent;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.CheckedBackColor = Color.Transparent;
            button.FlatAppearance.MouseDownBackColor = Color.Transparent;
            button.FlatAppearance.MouseOverBackColor = Color.Transparent;
        }


        /// <summary>
        /// Tells a normal click from a long hold on one button at a time. Start begins timing and
        /// shows the short-press image; a 100 ms tick timer checks the hold time, switches to Long
        /// with its image and raises OnLongKeyPress; Stop goes back to Idle and clears the image
        /// but leaves KeyPressType set for the caller to read.
        /// </summary>
        public class KeyPressTimer
        {
            public enum KeyPressTimerStateEnum
            {
                Idle,
                Running,
                Expired,
            }

            public enum KeyPressTypeEnum
            {
                None,
                Normal,
                Long,
            }

            /// <summary>
            /// Tick period and hold thresholds in milliseconds; ShortPressInterval is stored, but
            /// only LongPressInterval is checked.
            /// </summary>
            public const int defTickTimerTimeout = 100;
            public const int defShortPressInterval = 250;
            public const int defLongPressInterval = 1000;

            public delegate void LongKeyPressDelegate(object sender, CancelEventArgs e);

            /// <summary>
            /// Once the hold has expired, this event is raised again on every 100 ms tick until
            /// Stop is called, so each subscriber has to unsubscribe itself to act only once.
            /// </summary>
            public event LongKeyPressDelegate OnLongKeyPress;

            /// <summary>
            /// The tick timer is created stopped; it starts only in Start.
            /// </summary>
            public KeyPressTimer(C1.Win.C1Input.C1Button button, Bitmap shortPressImage, Bitmap longPressImage)
            {
                Button = button;
                ShortPressImage = shortPressImage;
                LongPressImage = longPressImage;

                ShortPressInterval = defShortPressInterval;
                LongPressInterval = defLongPressInterval;

                TickTimer = new System.Windows.Forms.Timer();
                TickTimer.Interval = defTickTimerTimeout;

                TickTimer.Tick += new EventHandler(TickTimer_Tick);
            }

            public KeyPressTimerStateEnum State
            {
                get;
                set;
            }

            public int ShortPressInterval
            {
                get;
                set;
            }

            public int LongPressInterval
            {
                get;
                set;
            }

            public DateTime StartedAt
            {
                get;
                set;
            }

            public KeyPressTypeEnum KeyPressType
            {
                get;
                set;
            }

            public System.Windows.Forms.Timer TickTimer
            {
                get;
                private set;
            }

            public System.Windows.Forms.Button Button
            {
                get;
                set;
            }

            public Bitmap ShortPressImage
            {
                get;
                set;
            }

            public Bitmap LongPressImage
            {
                get;
                set;
            }

            /// <summary>
            /// From Idle, starts a new press; from Running, checks the hold time again; from
            /// Expired it does nothing. It returns the state after the call.
            /// </summary>
            public KeyPressTimerStateEnum Start()
            {
                switch (State)
                {
                case KeyPressTimerStateEnum.Idle:
                    // The start time and Normal type are set before the timer runs, so a release
                    // before one second reads Normal.
                    StartedAt = DateTime.Now;
                    KeyPressType = KeyPressTypeEnum.Normal;
                    State = KeyPressTimerStateEnum.Running;
                    TickTimer.Interval = defTickTimerTimeout;
                    TickTimer.Start();
                    Button.Image = ShortPressImage;
                    break;

                case KeyPressTimerStateEnum.Running:
                    GetKeyPress();
                    break;

                case KeyPressTimerStateEnum.Expired:
                    break;
                }

                return State;
            }

            /// <summary>
            /// Marks the press as Long and raises the event once more than LongPressInterval has
            /// passed. Before that it leaves KeyPressType as it is.
            /// </summary>
            private KeyPressTypeEnum GetKeyPress()
            {
                if (DidElapse(LongPressInterval))
                {
                    KeyPressType = KeyPressTypeEnum.Long;
                    Button.Image = LongPressImage;

                    if (OnLongKeyPress != null)
                    {
                        CancelEventArgs e = new CancelEventArgs(false);
                        OnLongKeyPress(this, e);
                    }
                }

                return KeyPressType;
            }

            /// <summary>
            /// Does not reset KeyPressType, so MouseUp handlers read the type of the press that
            /// just ended.
            /// </summary>
            public KeyPressTimerStateEnum Stop()
            {
                State = KeyPressTimerStateEnum.Idle;
                TickTimer.Stop();
                Button.Image = null;

                return State;
            }

            /// <summary>
            /// Moves to Expired once more than interval ms have passed, and stays Expired until
            /// Stop. Example: with 100 ms ticks and a strict greater-than check, a hold is first
            /// seen as long at about the 1100 ms tick.
            /// </summary>
            public bool DidElapse(int interval)
            {
                if (DateTime.Now.Subtract(StartedAt).TotalMilliseconds > interval)
                {
                    State = KeyPressTimerStateEnum.Expired;
                }

                return State == KeyPressTimerStateEnum.Expired;
            }

            /// <summary>
            /// Called every 100 ms while a press is running or expired.
            /// </summary>
            private void TickTimer_Tick(object sender, EventArgs e)
            {
                GetKeyPress();
            }
           
        }


        private void tmrTimer_Tick ( object sender, EventArgs e )
        {
            HandleTimerTick ( );
        }

        /// <summary>
        /// Resumes periodic refresh from Stopped or Paused; the form timer itself keeps running in
        /// all states.
        /// </summary>
        private void butStart_Click(object sender, EventArgs e)
        {
            switch ( mState )
            {
            case RemoteDisplayStateEnum.Stopped:
                mState                      = RemoteDisplayStateEnum.Running;
                butStart.Enabled            = false;
                butPause.Enabled            = true;
                butStop.Enabled             = true;
                break;
            case RemoteDisplayStateEnum.Paused:
                mState                      = RemoteDisplayStateEnum.Running;
                butStart.Enabled            = false;
                butPause.Enabled            = true;
                butStop.Enabled             = true;
                break;
            case RemoteDisplayStateEnum.Running:
                break;
            }

            panRemoteDisplay.Focus();
        }

        /// <summary>
        /// Pause and Stop both skip the refresh in HandleTimerTick; they differ only in which
        /// buttons stay enabled and in the state value saved on close.
        /// </summary>
        private void butPause_Click(object sender, EventArgs e)
        {
            switch ( mState )
            {
            case RemoteDisplayStateEnum.Running:
                mState                      = RemoteDisplayStateEnum.Paused;
                butStart.Enabled            = true;
                butPause.Enabled            = false;
                butStop.Enabled             = true;
                break;
            case RemoteDisplayStateEnum.Stopped:
                break;
            case RemoteDisplayStateEnum.Paused:
                break;
            }

            panRemoteDisplay.Focus();
        }

        /// <summary>
        /// From Paused or Running, leaves only Start enabled.
        /// </summary>
        private void butStop_Click(object sender, EventArgs e)
        {
            switch ( mState )
            {
            case RemoteDisplayStateEnum.Paused:
                mState                      = RemoteDisplayStateEnum.Stopped;
                butStart.Enabled            = true;
                butPause.Enabled            = false;
                butStop.Enabled             = false;
                break;
            case RemoteDisplayStateEnum.Running:
                mState                      = RemoteDisplayStateEnum.Stopped;
                butStart.Enabled            = true;
                butPause.Enabled            = false;
                butStop.Enabled             = false;
                break;
            case RemoteDisplayStateEnum.Stopped:
                break;
            }

            panRemoteDisplay.Focus();
        }

        /// <summary>
        /// Leaving the box applies the entered value through the same check as the Enter key.
        /// </summary>
        private void txtRefreshTime_LostFocus(object sender, EventArgs e)
        {
            UpdateRefreshTime ( txtRefreshTime.Text );
        }

        /// <summary>
        /// Marking Enter as handled stops its default processing, and the value is applied at once.
        /// </summary>
        private void txtRefreshTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r') //Check Key Enter.
            {
                e.Handled = true;
                UpdateRefreshTime(txtRefreshTime.Text);
            }
        }

        /// <summary>
        /// Reads the display once in any state, and moves the LED animation forward by one tick.
        /// </summary>
        private void butRefresh_Click(object sender, EventArgs e)
        {
            UpdateForm();

            mLedGreen.Update(tmrTimer.Interval);
            mLedRed.Update(tmrTimer.Interval);
        }

        /// <summary>
        /// Puts the key code into the first variable of the transmitter's keyboard item and starts
        /// the write. It returns false without writing when there is no transmitter or no keyboard
        /// item; otherwise it returns WriteTxm's result.
        /// </summary>
        private bool WriteKeyCode(int keyCode)
        {
            bool        bResult     = false;

            if ( mTransmitter != null )
            {
                WSD9Item item = mTransmitter.KeyboardItem;
                if ( item != null )
                    {
                    item.Variables[0].Value     = keyCode;
                    bResult                     = mTransmitter.WriteTxm ( item, OnWriteKeyCodeComplete, false );
                    }
            }

            return bResult;
        }

        /// <summary>
        /// Starts a fresh display read after every completed key write, whatever its result and
        /// even when Paused or Stopped, so the key's effect appears without waiting for the
        /// periodic refresh.
        /// </summary>
        private void OnWriteKeyCodeComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            UpdateForm ( );
        }

        /// <summary>
        /// One timer is shared by all four keys; each MouseDown points it at its own button and
        /// images.
        /// </summary>
        public KeyPressTimer KeyTimer { get; set; }

        /// <summary>
        /// The button and images are set before Start because Start shows the short-press image on
        /// Button. The long-press handler is subscribed after Start.
        /// </summary>
        private void butMenu_MouseDown(object sender, MouseEventArgs e)
        {
            KeyTimer.Button = butMenu;
            KeyTimer.ShortPressImage = Properties.Resources.gardalinKey_MenuShort;
            KeyTimer.LongPressImage = Properties.Resources.gardalinKey_MenuLong;
            KeyTimer.Start();
            KeyTimer.OnLongKeyPress += MenuKeyTimer_OnLongKeyPress;
        }

        /// <summary>
        /// Unsubscribes first, because the timer keeps raising the event every tick after expiry;
        /// this way MenuLong (136) is written only once per hold.
        /// </summary>
        private void MenuKeyTimer_OnLongKeyPress(object sender, CancelEventArgs e)
        {
            KeyTimer.OnLongKeyPress -= MenuKeyTimer_OnLongKeyPress;
            HandleKeyPress(KeyboardEnum.MenuLong);
        }

        /// <summary>
        /// Stop and unsubscribe come first, so a handler from a press released before expiry is not
        /// still attached on the next press. Example: a 600 ms press stays Normal and writes Menu
        /// (8) here.
        /// </summary>
        private void butMenu_MouseUp(object sender, MouseEventArgs e)
        {
            KeyTimer.Stop();
            KeyTimer.OnLongKeyPress -= MenuKeyTimer_OnLongKeyPress;

            switch (KeyTimer.KeyPressType)
            {
            case KeyPressTimer.KeyPressTypeEnum.None:
                break;

            case KeyPressTimer.KeyPressTypeEnum.Normal:
                HandleKeyPress(KeyboardEnum.Menu);
                break;

            // The long code was already written from the event handler, so releasing after a long
            // hold sends nothing more.
            case KeyPressTimer.KeyPressTypeEnum.Long:
                break;
            }
        }

        /// <summary>
        /// Same sequence as the Menu key, with the Up images and the UpLong handler.
        /// </summary>
        private void butUp_MouseDown(object sender, MouseEventArgs e)
        {
            KeyTimer.Button = butUp;
            KeyTimer.ShortPressImage = Properties.Resources.gardalinKey_UpShort;
            KeyTimer.LongPressImage = Properties.Resources.gardalinKey_UpLong;
            KeyTimer.Start();
            KeyTimer.OnLongKeyPress += UpKeyTimer_OnLongKeyPress;
        }

        /// <summary>
        /// A release before one second writes Up (1); a long hold has already written UpLong from
        /// the event.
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
                HandleKeyPress(KeyboardEnum.Up);
                break;

            case KeyPressTimer.KeyPressTypeEnum.Long:
                break;
            }
        }

        private void UpKeyTimer_OnLongKeyPress(object sender, CancelEventArgs e)
        {
            KeyTimer.OnLongKeyPress -= UpKeyTimer_OnLongKeyPress;
            HandleKeyPress(KeyboardEnum.UpLong);
        }

        /// <summary>
        /// Same sequence as the Menu key, for Down; a short press writes 2 and a long hold writes
        /// 130.
        /// </summary>
        private void butDown_MouseDown(object sender, MouseEventArgs e)
        {
            KeyTimer.Button = butDown;
            KeyTimer.ShortPressImage = Properties.Resources.gardalinKey_DownShort;
            KeyTimer.LongPressImage = Properties.Resources.gardalinKey_DownLong;
            KeyTimer.Start();
            KeyTimer.OnLongKeyPress += DownKeyTimer_OnLongKeyPress;
        }

        private void butDown_MouseUp(object sender, MouseEventArgs e)
        {
            KeyTimer.Stop();
            KeyTimer.OnLongKeyPress -= DownKeyTimer_OnLongKeyPress;
            switch (KeyTimer.KeyPressType)
            {
            case KeyPressTimer.KeyPressTypeEnum.None:
                break;

            case KeyPressTimer.KeyPressTypeEnum.Normal:
                HandleKeyPress(KeyboardEnum.Down);
                break;

            case KeyPressTimer.KeyPressTypeEnum.Long:
                break;
            }
        }

        private void DownKeyTimer_OnLongKeyPress(object sender, CancelEventArgs e)
        {
            KeyTimer.OnLongKeyPress -= DownKeyTimer_OnLongKeyPress;
            HandleKeyPress(KeyboardEnum.DownLong);
        }

        /// <summary>
        /// Same sequence as the Menu key, for Enter; a short press writes 4 and a long hold writes
        /// 132.
        /// </summary>
        private void butEnter_MouseDown(object sender, MouseEventArgs e)
        {
            KeyTimer.Button = butEnter;
            KeyTimer.ShortPressImage = Properties.Resources.gardalinKey_EnterShort;
            KeyTimer.LongPressImage = Properties.Resources.gardalinKey_EnterLong;
            KeyTimer.Start();
            KeyTimer.OnLongKeyPress += EnterKeyTimer_OnLongKeyPress;
        }

        private void butEnter_MouseUp(object sender, MouseEventArgs e)
        {
            KeyTimer.Stop();
            KeyTimer.OnLongKeyPress -= EnterKeyTimer_OnLongKeyPress;

            switch (KeyTimer.KeyPressType)
            {
            case KeyPressTimer.KeyPressTypeEnum.None:
                break;

            case KeyPressTimer.KeyPressTypeEnum.Normal:
                HandleKeyPress(KeyboardEnum.Enter);
                break;

            case KeyPressTimer.KeyPressTypeEnum.Long:
                break;
            }
        }

        /// <summary>
        /// Unsubscribes before writing, so the repeated expiry events after this one do nothing.
        /// </summary>
        private void EnterKeyTimer_OnLongKeyPress(object sender, CancelEventArgs e)
        {
            KeyTimer.OnLongKeyPress -= EnterKeyTimer_OnLongKeyPress;
            HandleKeyPress(KeyboardEnum.EnterLong);
        }
    }
}
