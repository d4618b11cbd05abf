using System;
using System.Drawing;
using System.Windows.Forms;
using WSD9DMXDisplay;
using TelsaVan;

namespace GalvoRo
{

  /// <summary>
  /// Remote display for GalvoRo application.
  /// </summary>
  public partial class WSD9FormRemoteDisplay : Form
  {

    #region enums

    /// <summary>
    /// The LED control can be run as four different states
    /// - off (normally disabled)
    /// - slow blink (e.g. when radio is sending data)
    /// - fast blink (e.g. when radio is not connected)
    /// - on (e.g. regulation ON)
    /// </summary>
    public class LedControl
    {

      /// <summary>
      /// The two LED colors.
      /// </summary>
      public enum LedColorEnum
      {
        /// <summary>
        /// Green color (minus).
        /// </summary>
        Green,
        /// <summary>
        /// Red color (plus).
        /// </summary>
        Red
      };

      /// <summary>
      /// The four different states of a LED.
      /// </summary>
      public enum LedStateEnum
      {
        /// <summary>
        /// Off state (normally disabled).
        /// </summary>
        Off,
        /// <summary>
        /// Slow blink (e.g. when radio is sending data).
        /// </summary>
        SlowBlink,
        /// <summary>
        /// Fast blink (e.g. when radio is not connected).
        /// </summary>
        FastBlink,
        /// <summary>
        /// On (e.g. regulation ON).
        /// </summary>
        On
      };

      /// <summary>
      /// Reference to the label where the images are set.
      /// </summary>
      private ToolStripLabel mLabel;

      /// <summary>
      /// Internal tick time (sum of intervals up to now).
      /// </summary>
      private int mTickTime = 0;

      /// <summary>
      /// Timeout value used for slow blink.
      /// </summary>
      private int mLongTimeOut = 1000;

      /// <summary>
      /// Timeout value used for fast blink.
      /// </summary>
      private int mShortTimeOut = 500;



      /// <summary>
      /// Only constructor for LedControl() class.
      /// </summary>
      /// <param name="label">Reference to the label where the images are set.</param>
      /// <param name="color">Color for LED (e.g. Green).</param>
      /// <param name="state">State at initialization time (e.g Off).</param>
      public LedControl(ToolStripLabel label, LedColorEnum color, LedStateEnum state)
      {
        mLabel = label;
        Color = color;
        // No image is set here. The label keeps its current image until the first Update, and
        // LedOn starts false, so the first blink toggle turns the LED on.
        State = state;
      }

      /// <summary>
      /// Update current LED according to current state.
      /// </summary>
      /// <param name="interval">Passed interval time.</param>
      public void Update(int interval)
      {
        // Time collected in one blink state counts toward the next. Switching from SlowBlink with
        // 750 ms collected to FastBlink therefore toggles on the next call.
        mTickTime += interval;
        switch (State)
        {
          // Off and On set their image on every call and clear the collected time, so a later
          // blink starts counting from zero.
          case LedStateEnum.Off:
            TurnOff();
            mTickTime = 0;
            break;
          case LedStateEnum.SlowBlink:
            if (mTickTime >= mLongTimeOut)
            {
              ChangeState();
              mTickTime = 0;
            }
            break;
          case LedStateEnum.FastBlink:
            if (mTickTime >= mShortTimeOut)
            {
              ChangeState();
              mTickTime = 0;
            }
            break;
          case LedStateEnum.On:
            TurnOn();
            mTickTime = 0;
            break;
          default:
            break;
        }
      }

      /// <summary>
      /// Current state of this LED.
      /// - Off (normally disabled),
      /// - SlowBlink (e.g. when radio is sending data),
      /// - FastBlink (e.g. when radio is not connected),
      /// - On (e.g. regulation ON).
      /// </summary>
      public LedStateEnum State { get; set; }

      /// <summary>
      /// Color of this LED.
      /// - Green (minus)
      /// - Red (plus)
      /// </summary>
      public LedColorEnum Color { get; set; }

      /// <summary>
      /// Current on/off state of this LED.
      /// </summary>
      public bool LedOn { get; set; }

      /// <summary>
      /// Change the display color of this LED (off/on).
      /// </summary>
      /// <returns>Returns new on/off LED state (true -> on, false -> off).</returns>
      public bool ChangeState()
      {
        // The toggle follows LedOn, not the image shown on the label.
        if (LedOn)
        {
          TurnOff();
        }
        else
        {
          TurnOn();
        }
        return LedOn;
      }

      /// <summary>
      /// Turn LED off.
      /// </summary>
      public void TurnOff()
      {
        LedOn = false;
        mLabel.Image = Properties.Resources.ledNormal;
      }

      /// <summary>
      /// Turn LED on.
      /// </summary>
      public void TurnOn()
      {
        LedOn = true;
        switch (Color)
        {
          case LedColorEnum.Green:
            mLabel.Image = Properties.Resources.ledGreen;
            break;
          case LedColorEnum.Red:
            mLabel.Image = Properties.Resources.ledRed;
            break;
          default:
            mLabel.Image = Properties.Resources.ledNormal;
            break;
        }
      }

    }  // public class LedControl

    /// <summary>
    /// Possible states for the remote display form.
    /// - Stoped
    /// - Paused (can be continued),
    /// - Running.
    /// </summary>
    public enum RemoteDisplayStateEnum
    {
      /// <summary>
      /// State is stopped (update off).
      /// </summary>
      Stopped,
      /// <summary>
      /// State is paused (update off).
      /// </summary>
      Paused,
      /// <summary>
      /// State is running (update on).
      /// </summary>
      Running
    };

    #endregion  // enums

    #region constants

    // section name used in the language file
    private const string HSecRemoteDisplay = "RemoteDisplay";

    // key names used in the language file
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
    private const string HKEYlblLedGreenTTip = "lblLedGreenTTip";
    private const string HKEYlblLedRedTTip = "lblLedRedTTip";
    private const string HKEYcomErrorNoReplyFromTxm = "comErrorNoReplyFromTxm";
    private const string HKEYHkeyfrmstrTxmItemUnit = "HkeyfrmstrTxmItemUnit";

    // key codes for buttons pressed on remote display
    private const int itmKeyCode = 17;
    /// <summary>
    /// Each key is one bit, so a combined press is the OR of its keys. For example, up with circle
    /// gives 0x5, and up, down and circle give 0x7.
    /// </summary>
    private const int keyCodeCircle = 0x1;
    private const int keyCodeDown = 0x2;
    private const int keyCodeUp = 0x4;
    private const int keyCodeSquare = 0x8;

    // LED status bits
    private const byte LEDSTS_GREEN_OFF = 0x00;
    /// <summary>
    /// Green uses the low two bits and red bits 4-5; each pair holds one of four states.
    /// </summary>
    private const byte LEDSTS_GREEN_SLOW = 0x01;
    private const byte LEDSTS_GREEN_FAST = 0x02;
    private const byte LEDSTS_GREEN_ON = 0x03;
    private const byte LEDSTS_GREEN_MASK = 0x03;
    private const byte LEDSTS_RED_OFF = 0x00;
    private const byte LEDSTS_RED_SLOW = 0x10;
    private const byte LEDSTS_RED_FAST = 0x20;
    private const byte LEDSTS_RED_ON = 0x30;
    private const byte LEDSTS_RED_MASK = 0x30;

    #endregion  // constants

    #region private fields

    // reference to transmitter
    private IWSD9Transmitter mTransmitter;

    // reference to localizer
    private WSD9Localizer mLocalizer;

    // reference to WSD9 settings
    private WSD9Settings mSettings;

    // reference to transmitters
    private WSD9Transmitters mTransmitters;

    // internal flag. if TRUE, the display will be closed.
    private bool mCloseMe;

    // update timeout in millisecond
    private int mUpdateTimeOut = 1000;

    // internal time. This will not reach the update timeout (then we will update).
    private int mUpdateTime;

    // state of remote display form
    private RemoteDisplayStateEnum mState;

    // auto sized done ?
    private bool mAutoSized = false;

    // LED control for green LED
    private LedControl mLedGreen;

    // LED control for red LED
    private LedControl mLedRed;

    #endregion  // private fields

    #region constructors/destructors

    /// <summary>
    /// Constructor for WSD9FormRemoteDisplay() class.
    /// </summary>
    /// <param name="txm">Reference to IWSD9Transmitter() class.</param>
    /// <param name="localizer">Reference to WSD9Localizer() class.</param>
    /// <param name="settings">Reference to WSD9Settings() class.</param>
    /// <param name="charSetFileFullPath">File name with path of the character set file to use.</param>
    public WSD9FormRemoteDisplay(IWSD9Transmitter txm, WSD9Localizer localizer, WSD9Settings settings, string charSetFileFullPath)
    {
      InitializeComponent();
      txtRefreshTime.TextBox.MinimumSize = new Size(30, 0);   // the designer width, which Mono leaves at 1 px

      Icon = WSD9AppVersion.GetAppIcon();

      mTransmitter = txm;
      mLocalizer = localizer;
      mSettings = settings;

      // The character set is loaded only when SetLanguage succeeds, that is, when a localizer is
      // given. Both LED controls are always created.
      if (SetLanguage())
      {
        if (mTransmitter != null)
        {
          if (mTransmitter.Parent != null)
          {
            mTransmitters = mTransmitter.Parent;
          }
        }
        dmxDisplay.LoadCharacterSet(charSetFileFullPath);
      }
      mLedGreen = new LedControl(lblLedGreen, LedControl.LedColorEnum.Green, LedControl.LedStateEnum.Off);
      mLedRed = new LedControl(lblLedRed, LedControl.LedColorEnum.Red, LedControl.LedStateEnum.Off);

      InitializeButtonImages();
    }

    #endregion  // constructors/destructors

    #region event handler

    private void WSD9FormRemoteDisplay_Load(object sender, EventArgs e)
    {
      // load the last screen position of this form
      if (mSettings != null)
      {
        mSettings.LoadWindowPosition(this);
      }

      // Without settings the timer is never started and mState keeps its default value, Stopped.
      if (mSettings != null)
      {
        // The 250 ms tick overrides the designer interval. The refresh timeout and both blink
        // periods are counted in multiples of it: slow blink toggles every 4 ticks, fast blink
        // every 2.
        tmrTimer.Interval = 250;
        // load refresh timeout from settings
        mUpdateTimeOut = mSettings.RemoteDisplayTimeout;
        // The box shows whole seconds. A stored timeout of 2500 ms shows "2", while 2500 ms stays
        // in use until the box is edited.
        txtRefreshTime.Text = (mUpdateTimeOut / 1000).ToString();
        // start update
        mState = RemoteDisplayStateEnum.Running;
        butStart.Enabled = false;
        butPause.Enabled = true;
        butStop.Enabled = true;
        tmrTimer.Start();
        // The display is read once at load, so it is not left empty until the first timeout has
        // passed.
        UpdateForm();
        mLedGreen.Update(tmrTimer.Interval);
        mLedRed.Update(tmrTimer.Interval);
      }
    }

    private void WSD9FormRemoteDisplay_FormClosed(object sender, FormClosedEventArgs e)
    {
      if (mSettings != null)
      {
        // save form position for next time form is opened.
        mSettings.SaveWindowPosition(this);
        // save refresh timeout
        mSettings.RemoteDisplayTimeout = mUpdateTimeOut;
        // save state of remote display
        mSettings.RemoteDisplayState = (int)mState;
      }
    }

    private void WSD9FormRemoteDisplay_FormClosing(object sender, FormClosingEventArgs e)
    {
      switch (mState)
      {
        case RemoteDisplayStateEnum.Running:
          // A close while running with the timer active is cancelled and only flagged. The next
          // timer tick stops the timer, sets Stopped and calls Close again, which then passes
          // because the state is no longer Running.
          if (!tmrTimer.Enabled) break;
          e.Cancel = true;
          mCloseMe = true;
          break;
        case RemoteDisplayStateEnum.Paused:
        case RemoteDisplayStateEnum.Stopped:
        // nothing to do here
        default:
          break;
      }
    } // FormClosing()

    #endregion  // event handler

    #region private methods

    private bool SetLanguage()
    {
      bool result = false;

      if (mLocalizer == null)
      {
        // Without a localizer no text is set and the designer texts remain.
        return result;
      }

      string defFormText = mLocalizer.GetText(HSecRemoteDisplay, HKEYformTitle);
      if (mTransmitter != null)
      {
        // The language text is a format string: {0} receives the transmitter title and {1} the
        // default form title.
        Text = string.Format(mLocalizer.GetText(HSecRemoteDisplay, HKEYHkeyfrmstrTxmItemUnit), mTransmitter.TitleForList, defFormText);
      }
      else
      {
        Text = defFormText;
      }

      // init tool tips for transmitter buttons
      ttButtons.ToolTipTitle = mLocalizer.GetText(HSecRemoteDisplay, HKEYttButtons);
      ttButtons.SetToolTip(butCircle, mLocalizer.GetText(HSecRemoteDisplay, HKEYbutCircleTTip));
      ttButtons.SetToolTip(butDown, mLocalizer.GetText(HSecRemoteDisplay, HKEYbutDownTTip));
      ttButtons.SetToolTip(butDownCircle, mLocalizer.GetText(HSecRemoteDisplay, HKEYbutDownCircleTTip));
      ttButtons.SetToolTip(butSquare, mLocalizer.GetText(HSecRemoteDisplay, HKEYbutSquareTTip));
      ttButtons.SetToolTip(butUp, mLocalizer.GetText(HSecRemoteDisplay, HKEYbutUpTTip));
      ttButtons.SetToolTip(butUpCircle, mLocalizer.GetText(HSecRemoteDisplay, HKEYbutUpCircleTTip));
      ttButtons.SetToolTip(butUpDown, mLocalizer.GetText(HSecRemoteDisplay, HKEYbutUpDownTTip));
      ttButtons.SetToolTip(butUpSquare, mLocalizer.GetText(HSecRemoteDisplay, HKEYbutUpSquareTTip));
      ttButtons.SetToolTip(butDownSquare, mLocalizer.GetText(HSecRemoteDisplay, HKEYbutDownSquareTTip));
      ttButtons.SetToolTip(butUpDownCircle, mLocalizer.GetText(HSecRemoteDisplay, HKEYbutUpDownCircleTTip));

      // tool tips for tool strip buttons
      butStart.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYbutStartTTip);
      butPause.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYbutPauseTTip);
      butStop.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYbutStopTTip);
      lblRefreshTime.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYlblRefreshTime);
      butRefresh.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYbutRefreshTTip);
      lblLedGreen.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYlblLedGreenTTip);
      lblLedRed.ToolTipText = mLocalizer.GetText(HSecRemoteDisplay, HKEYlblLedRedTTip);

      // everything seems to be ok :)
      result = true;
      return result;
    }

    private void InitializeButtonImages()
    {
      // Only the Rfi version gets its own key images. Every other value, including any not
      // listed, uses the standard set.
      switch (WSD9AppVersion.AppVersion)
      {
        case WSD9AppVersion.AppVersionEnum.SYRINEXVersion:
        case WSD9AppVersion.AppVersionEnum.FMDVersion:
        default:
          butUp.Image = Properties.Resources.key_up;
          butDown.Image = Properties.Resources.key_down;
          butCircle.Image = Properties.Resources.key_circle;
          butSquare.Image = Properties.Resources.key_square;
          butUpCircle.Image = Properties.Resources.key_uc;
          butDownCircle.Image = Properties.Resources.key_dc;
          butUpSquare.Image = Properties.Resources.key_us;
          butDownSquare.Image = Properties.Resources.key_ds;
          butUpDown.Image = Properties.Resources.key_ud;
          butUpDownCircle.Image = Properties.Resources.key_udc;
          break;
        case WSD9AppVersion.AppVersionEnum.RFIVersion:
          butUp.Image = Properties.Resources.rfiKey_up;
          butDown.Image = Properties.Resources.rfiKey_down;
          butCircle.Image = Properties.Resources.rfiKey_circle;
          butSquare.Image = Properties.Resources.rfiKey_square;
          butUpCircle.Image = Properties.Resources.rfiKey_uc;
          butDownCircle.Image = Properties.Resources.rfiKey_dc;
          butUpSquare.Image = Properties.Resources.rfiKey_us;
          butDownSquare.Image = Properties.Resources.rfiKey_ds;
          butUpDown.Image = Properties.Resources.rfiKey_ud;
          butUpDownCircle.Image = Properties.Resources.rfiKey_udc;
          break;
      }
    } // InitializeButtonImages()

    private void HandleTimerTick()
    {
      if (mCloseMe)
      {
        // The method goes on after Close, but mState is now Stopped, so the switch below does
        // nothing.
        mCloseMe = false;
        tmrTimer.Stop();
        mState = RemoteDisplayStateEnum.Stopped;
        Close();
      }

      // The elapsed time grows in every state. After a pause longer than the refresh timeout, the
      // first running tick reads the display at once.
      mUpdateTime += tmrTimer.Interval;
      switch (mState)
      {
        case RemoteDisplayStateEnum.Stopped:
        case RemoteDisplayStateEnum.Paused:
          // nothing to do here...
          break;
        case RemoteDisplayStateEnum.Running:
          // With the 250 ms tick and a 1000 ms timeout, the display is read on every fourth tick.
          // The counter is reset to zero, so any overshoot is dropped: a 1100 ms timeout reads
          // every fifth tick, after 1250 ms.
          if (mUpdateTime >= mUpdateTimeOut)
          {
            mUpdateTime = 0;
            UpdateForm();
          }
          mLedGreen.Update(tmrTimer.Interval);
          mLedRed.Update(tmrTimer.Interval);
          break;
      } // switch (mState)
    } // HandleTimerTick()

    /// <summary>
    /// Try reading display content from transmitter and update display (on return of com thread).
    /// </summary>
    /// <returns>Returs TRUE, if operation has been started successful.</returns>
    public bool UpdateForm()
    {
      bool result = false;
      WSD9DisplayContent displayContent = new WSD9DisplayContent();  // dummy... not sued here, but needed

      // Without an active protocol no read is started, false is returned and the display keeps its
      // last content. A started read reports back in OnUpdateFormComplete.
      if (mTransmitter != null && mTransmitter.Protocols != null && mTransmitter.Protocols.Active != null)
      {
        result = mTransmitter.Protocols.Active.ReadDisplay(mTransmitter, OnUpdateFormComplete);
      } // if (mTransmitter != null && mTransmitter.Protocols != null && mTransmitter.Protocols.Active != null)

      return result;
    } // UpdateForm()

    private bool AutoResize()
    {
      if (mAutoSized)
      {
        return false;
      }

      // resize toolstrip
      Size dispSize = dmxDisplay.GetDisplaySize(dmxDisplay.RowCount, dmxDisplay.CharacterCount);
      // The first grid row is set to the display height so the display fits its row.
      c1Sizer1.Grid.Rows[0].Size = dispSize.Height;  // toolstrip is always in time ;)

      // set size of WSD9FormRemoteDisplay
      Size s = new Size();
      // The display is framed by one splitter on each side; for example, a 356 px display with 4
      // px splitters gives 364 px.
      s.Width = dispSize.Width + (2 * c1Sizer1.SplitterWidth);
      // Height is the tool strip plus one splitter, then every grid row plus the splitter after
      // it.
      s.Height = toolStrip1.Height + c1Sizer1.SplitterWidth;

      for (byte c = 0; c < c1Sizer1.Grid.Rows.Count; c++)
      {
        s.Height += c1Sizer1.Grid.Rows[c].Size + c1Sizer1.SplitterWidth;
      }

      ClientSize = s;

      return true;
    } // AutoResize()

    // completion routine for UpdateForm()
    private void OnUpdateFormComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      WSD9DisplayContent displayContent = new WSD9DisplayContent();
      if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
      {
        displayContent.SetDisplayContent(e.Entry.AnswData, true);
        dmxDisplay.RowCount = displayContent.RowCount;
        dmxDisplay.CharacterCount = displayContent.CharacterCount;
        dmxDisplay.CursorPosition = displayContent.CursorPostion;
        dmxDisplay.ErrorByte = displayContent.ErrorByte;
        dmxDisplay.StatusByte = displayContent.StatusByte;
        // Row and character counts must be set before AutoResize, because the display size is
        // computed from them.
        AutoResize();

        for (byte row = 0; row < dmxDisplay.RowCount; row++)
        {
          dmxDisplay.SetText(row, displayContent.GetDisplayRowContent(row), (row == dmxDisplay.RowCount - 1));  // when row is last row, then immediately, else with a delay, because all rows are updated at once.
        }

        // get LED status from transmitter
        switch (displayContent.LEDStatus & LEDSTS_GREEN_MASK)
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
        switch (displayContent.LEDStatus & LEDSTS_RED_MASK)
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
        // On any failed read the display falls back to four rows of twenty characters, with the
        // no-reply text in row 0 and the other rows cleared. Only the last row passes true, so all
        // four rows are shown together.
        dmxDisplay.RowCount = 4;
        dmxDisplay.CharacterCount = 20;
        dmxDisplay.CursorPosition = 0xFF;
        dmxDisplay.ErrorByte = 0x00;
        dmxDisplay.SetText(0, mLocalizer != null ? mLocalizer.GetText(HSecRemoteDisplay, HKEYcomErrorNoReplyFromTxm) : string.Empty, false);
        dmxDisplay.SetText(1, "", false);
        dmxDisplay.SetText(2, "", false);
        dmxDisplay.SetText(3, "", true);
        // The LED images change only on the next Update call from the timer, not here.
        mLedGreen.State = LedControl.LedStateEnum.Off;
        mLedRed.State = LedControl.LedStateEnum.Off;
      }
    } // OnUpdateFormComplete()

    private bool UpdateRefreshTime(string value)
    {
      bool result = false;
      int refreshTime = WSD9Utility.lsCInt(value);
      // Any value below 1 leaves the timeout unchanged and puts the current value back into the
      // box. An accepted value of 5 sets 5000 ms.
      if (refreshTime >= 1)
      {
        mUpdateTimeOut = refreshTime * 1000;
      }
      else
      {
        txtRefreshTime.Text = (mUpdateTimeOut / 1000).ToString();
      } // if (refreshTime >= 1)

      return result;
    } // UpdateRefreshTime()

    private void tmrTimer_Tick(object sender, EventArgs e)
    {
      HandleTimerTick(); // because this is a form internal timer, we can avoid cross thread call problems.
    }

    private void butStart_Click(object sender, EventArgs e)
    {
      switch (mState)
      {
        // Stopped and Paused resume the same way. Start, Pause and Stop never touch the timer; it
        // keeps ticking and only mState gates the refresh.
        case RemoteDisplayStateEnum.Stopped:
          mState = RemoteDisplayStateEnum.Running;
          butStart.Enabled = false;
          butPause.Enabled = true;
          butStop.Enabled = true;
          break;
        case RemoteDisplayStateEnum.Paused:
          mState = RemoteDisplayStateEnum.Running;
          butStart.Enabled = false;
          butPause.Enabled = true;
          butStop.Enabled = true;
          break;
        case RemoteDisplayStateEnum.Running:
          break;
      }
    } // butStart_Click()

    private void butPause_Click(object sender, EventArgs e)
    {
      switch (mState)
      {
        case RemoteDisplayStateEnum.Stopped:
        case RemoteDisplayStateEnum.Paused:
          break;
        case RemoteDisplayStateEnum.Running:
          mState = RemoteDisplayStateEnum.Paused;
          butStart.Enabled = true;
          butPause.Enabled = true; // to indicate that this button may be clicked again.
          butStop.Enabled = true;
          break;
      }
    } // butPause_Click()

    private void butStop_Click(object sender, EventArgs e)
    {
      switch (mState)
      {
        case RemoteDisplayStateEnum.Stopped:
          break;
        case RemoteDisplayStateEnum.Paused:
        case RemoteDisplayStateEnum.Running:
          // Stop differs from Pause only in the buttons: Pause and Stop are disabled here. The
          // elapsed time is not reset either way.
          mState = RemoteDisplayStateEnum.Stopped;
          butStart.Enabled = true;
          butPause.Enabled = false;
          butStop.Enabled = false;
          break;
      } // switch (mState)
    } // butStop_Click()

    private void txtRefreshTime_Leave(object sender, EventArgs e)
    {
      UpdateRefreshTime(txtRefreshTime.Text);
    }

    private void txtRefreshTime_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == (char)Keys.Enter)
      {
        // Marking the key handled keeps the Enter character out of the text box. The value is
        // applied at once, as on leaving the box.
        e.Handled = true;
        UpdateRefreshTime(txtRefreshTime.Text);
      }
    } // txtRefreshTime_KeyPress()

    private void butRefresh_Click(object sender, EventArgs e)
    {
      // Reads the display in any state, also while paused or stopped, and moves both LEDs on by
      // one tick.
      UpdateForm();
      mLedGreen.Update(tmrTimer.Interval);
      mLedRed.Update(tmrTimer.Interval);
    }

    private bool WriteKeyCode(int keyCode)
    {
      bool result = false;
      // Returns false and sends nothing when there is no transmitter or it has no keyboard item;
      // otherwise returns the result of starting the write.
      if (mTransmitter != null)
      {
        // get keyboard item
        WSD9Item item = mTransmitter.KeyboardItem;
        if (item != null)
        {
          // update keyboard item
          item.Variables[0].Value = keyCode; // item has only one variable... so we can simply set it ;)
          // start write item to transmitter
          result = mTransmitter.WriteTxm(item, OnWriteKeyCodeComplete, false);
        } // if (item != null)
      } // if (mTransmitter != null)
      return result;
    } // WriteKeyCode()

    // completion routine for WriteKeyCode()
    void OnWriteKeyCodeComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
    {
      // The display is read again whatever the write result was, so it shows the transmitter's
      // reaction to the key.
      UpdateForm();
    }

    private void butUp_Click(object sender, EventArgs e)
    {
      WriteKeyCode(keyCodeUp);
    }

    private void butDown_Click(object sender, EventArgs e)
    {
      WriteKeyCode(keyCodeDown);
    }

    private void butCircle_Click(object sender, EventArgs e)
    {
      WriteKeyCode(keyCodeCircle);
    }

    private void butSquare_Click(object sender, EventArgs e)
    {
      WriteKeyCode(keyCodeSquare);
    }

    private void butUpCircle_Click(object sender, EventArgs e)
    {
      WriteKeyCode(keyCodeUp | keyCodeCircle);
    }

    private void butDownCircle_Click(object sender, EventArgs e)
    {
      WriteKeyCode(keyCodeDown | keyCodeCircle);
    }

    private void butUpDown_Click(object sender, EventArgs e)
    {
      WriteKeyCode(keyCodeUp | keyCodeDown);
    }

    private void butUpDownCircle_Click(object sender, EventArgs e)
    {
      WriteKeyCode(keyCodeUp | keyCodeDown | keyCodeCircle);
    }    

    private void butDownSquare_Click(object sender, EventArgs e)
    {
      // Down with square gives 0xA.
      WriteKeyCode(keyCodeDown | keyCodeSquare);
    }

    private void butUpSquare_Click(object sender, EventArgs e)
    {
      WriteKeyCode(keyCodeUp | keyCodeSquare);
    }

    #endregion  // private methods
  }
}
