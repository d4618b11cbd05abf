using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Input;
using C1.Win.C1Ribbon;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace SolsaVio
{
    /// <summary>
    /// HTML message box for EVLENO2009 reporting requirements.
    /// Addional features that the .NET one doesn't have:
    /// - support for translated button names
    ///   * restricted to the standard button sets - the user cannot define any number of buttons
    /// - pure HTML messages for better text formatting.
    /// - an optional "ignore this message next time" check box
    /// - an optional autostart countdown that presses the default button
    /// - AND INTERNET LINKS
    /// About html messages: if special symbols are included in a message, you need
    /// to create a HTML message with &lt; or &gt; for a '&lt;' or '&gt; only.
    /// E.g. "Reserve &lt;= 60mins"
    /// </summary>
    public class HtmlMessageBox : C1RibbonForm
    {
        /// <summary>
        /// One second in milliseconds
        /// </summary>
        private const Int32 defOneSecond = 1000;

        /// <summary>
        /// Default autostart timeout
        /// </summary>
        private const Int32 defAutoStartTimeOut = 30;

        /// <summary>
        /// Ignore message button text
        /// </summary>
        private const string defButNameIgnoreMessage = "Ignore this message next time";
        
        /// <summary>
        /// OK button text
        /// </summary>
        private const string defButNameOK            = "OK";
        
        /// <summary>
        /// Cancel button text
        /// </summary>
        private const string defButNameCancel        = "Cancel";
        
        /// <summary>
        /// Abort button text
        /// </summary>
        private const string defButNameAbort         = "Abort";

        /// <summary>
        /// Retry button text
        /// </summary>
        private const string defButNameRetry         = "Retry";
        
        /// <summary>
        /// Ignore button text
        /// </summary>
        private const string defButNameIgnore        = "Ignore";
        
        /// <summary>
        /// Yes button text
        /// </summary>
        private const string defButNameYes           = "Yes";
        
        /// <summary>
        /// No button text
        /// </summary>
        private const string defButNameNo            = "No";

        /// <summary>
        /// Autostart text
        /// </summary>
        private const string defButNameAutoStart     = "{0} button will be pressed after {1} seconds";

        /// <summary>
        /// Button name count
        /// </summary>
        public const Int32 defButtonNameCount   = 9;

        /// <summary>
        /// Ignore message button text ID
        /// </summary>
        public const Int32 defButtonNameIdIgnoreMessage = 0;
        
        /// <summary>
        /// OK button text ID
        /// </summary>
        public const Int32 defButtonNameIdOK = 1;
        
        /// <summary>
        /// Cancel button text ID
        /// </summary>
        public const Int32 defButtonNameIdCancel = 2;
        
        /// <summary>
        /// Abort button text ID
        /// </summary>
        public const Int32 defButtonNameIdAbort = 3;

        /// <summary>
        /// Retry button text ID
        /// </summary>
        public const Int32 defButtonNameIdRetry = 4;
        
        /// <summary>
        /// Ignore button text ID
        /// </summary>
        public const Int32 defButtonNameIdIgnore = 5;
        
        /// <summary>
        /// Yes button text ID
        /// </summary>
        public const Int32 defButtonNameIdYes = 6;
        
        /// <summary>
        /// No button text ID
        /// </summary>
        public const Int32 defButtonNameIdNo = 7;

        /// <summary>
        /// Autostart text iD
        /// </summary>
        public const Int32 defButtonNameIdAutoStart = 8;

        /// <summary>
        /// Result of pressing one of the offered buttons
        /// </summary>
        private DialogResult mResult = DialogResult.None;

        /// <summary>
        /// Button names
        /// </summary>
        private string[] mButtonNames = new string[9];

        /// <summary>
        /// message
        /// </summary>
        private string mMessage = String.Empty;

        /// <summary>
        /// Button name separator
        /// </summary>
        private char[] mSeparator = new char[]{Convert.ToChar("|")};

        /// <summary>
        /// Ignore next time option
        /// </summary>
        private bool mIgnoreNextTime = false;

        /// <summary>
        /// Show ignore next option
        /// </summary>
        private bool mShowIgnoreNext = false;

        /// <summary>
        /// Button space between
        /// </summary>
        private Int32 mButSpace = 12;

        /// <summary>
        /// Default button
        /// </summary>
        private MessageBoxDefaultButton mDefaultButton = MessageBoxDefaultButton.Button1;

        /// <summary>
        /// Buttons
        /// </summary>
        private List<C1Button> mButtons = new List<C1Button>();

        /// <summary>
        /// auto start timeout
        /// </summary>
        private TimeSpan mAutoStartTimeOut = TimeSpan.FromSeconds(defAutoStartTimeOut);

        /// <summary>
        /// Timer for auto start
        /// </summary>
        private Timer mTimeOutTimer = null;

        /// <summary>
        /// Designer components
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.PictureBox picIcon;
        private C1.Win.C1SuperTooltip.C1SuperLabel lblMessage;
        private C1.Win.C1SuperTooltip.C1SuperLabel lblAutoStart;
        private C1.Win.C1Input.C1CheckBox chkIgnore;

        /// <summary>
        /// Parameterless constructor, using the defaut button names
        /// </summary>
        public HtmlMessageBox()
        {
            InitializeComponent();
            InitButtonNames(null);
            lblAutoStart.Visible = false;
        }

        /// <summary>
        /// Using localized (translated) button names
        /// </summary>
        /// <param name="buttonNames">buttonNames must contain at least 6 entries</param>
        public HtmlMessageBox(string buttonNames)
        {
            InitializeComponent();
            // Names are split at Separator, in the order of the defButtonNameId constants: ignore
            // message, OK, Cancel, Abort, Retry, Ignore, Yes, No, autostart.
            ButtonNames = buttonNames;
            lblAutoStart.Visible = false;
        }

        #region - Form events -

        /// <summary>
        /// on load style the form with the C1 Theme.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HtmlMessageBox_Load(object sender, EventArgs e)
        {
            ChangeTheme();
        }

        /// <summary>
        /// on close dispose the timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HtmlMessageBox_FormClosing(object sender, FormClosingEventArgs e)
        {
            ShutDownTimer();
        }

        /// <summary>
        /// on Visual style changed reset the form background with the new style
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HtmlMessageBox_VisualStyleChanged(object sender, EventArgs e)
        {
            // The visual style sets its own background; this sets it back to the system control
            // colour after each change.
            this.BackgroundColor = SystemColors.Control;
        }

        #endregion

        #region - Private helpers -

        /// <summary>
        /// Init button names
        /// </summary>
        /// <param name="localizedNames"></param>
        private void InitButtonNames(string[] localizedNames)
        {
            if (localizedNames == null)
            {
                mButtonNames[defButtonNameIdIgnoreMessage] = defButNameIgnoreMessage;
                mButtonNames[defButtonNameIdOK]            = defButNameOK;
                mButtonNames[defButtonNameIdCancel]        = defButNameCancel;
                mButtonNames[defButtonNameIdAbort]         = defButNameAbort;
                mButtonNames[defButtonNameIdRetry]         = defButNameRetry;
                mButtonNames[defButtonNameIdIgnore]        = defButNameIgnore;
                mButtonNames[defButtonNameIdYes]           = defButNameYes;
                mButtonNames[defButtonNameIdNo]            = defButNameNo;
                mButtonNames[defButtonNameIdAutoStart]     = defButNameAutoStart;
            }
            else
            {
                // Each missing entry falls back to its English default, so a short list translates
                // only the first names. An empty string still splits into one empty entry, which
                // becomes the check box text.
                if (localizedNames.Length >= 1)
                    mButtonNames[defButtonNameIdIgnoreMessage] = localizedNames[0];
                else
                    mButtonNames[defButtonNameIdIgnoreMessage] = defButNameIgnoreMessage;
                if (localizedNames.Length >= 2)
                    mButtonNames[defButtonNameIdOK]            = localizedNames[1];
                else
                    mButtonNames[defButtonNameIdOK]            = defButNameOK;
                if (localizedNames.Length >= 3)
                    mButtonNames[defButtonNameIdCancel]        = localizedNames[2];
                else
                    mButtonNames[defButtonNameIdCancel]        = defButNameCancel;
                if (localizedNames.Length >= 4)
                    mButtonNames[defButtonNameIdAbort]         = localizedNames[3];
                else
                    mButtonNames[defButtonNameIdAbort]         = defButNameAbort;
                if (localizedNames.Length >= 5)
                    mButtonNames[defButtonNameIdRetry]         = localizedNames[4];
                else
                    mButtonNames[defButtonNameIdRetry]         = defButNameRetry;
                if (localizedNames.Length >= 6)
                    mButtonNames[defButtonNameIdIgnore]        = localizedNames[5];
                else
                    mButtonNames[defButtonNameIdIgnore]        = defButNameIgnore;
                if (localizedNames.Length >= 7)
                    mButtonNames[defButtonNameIdYes]           = localizedNames[6];
                else
                    mButtonNames[defButtonNameIdYes]           = defButNameYes;
                if (localizedNames.Length >= 8)
                    mButtonNames[defButtonNameIdNo]            = localizedNames[7];
                else
                    mButtonNames[defButtonNameIdNo]            = defButNameNo;
                // The autostart format is always taken from the built-in default, even when nine
                // or more names are given; AutoStartText sets it on its own.
                if (localizedNames.Length >= 9)
                    mButtonNames[defButtonNameIdAutoStart]     = defButNameAutoStart;
                else
                    mButtonNames[defButtonNameIdAutoStart]     = defButNameAutoStart;
            }
        }
       
        #endregion

        #region - Public methods -
        /// <summary>
        /// Creates the message box and shows it
        /// </summary>
        /// <param name="owner">owning window</param>
        /// <param name="htmlMessage">HTML message</param>
        /// <param name="windowTitle">title of the message box dialog</param>
        /// <param name="buttons">standard buttons to show</param>
        /// <param name="icon"></param>
        /// <param name="defaultButton"></param>
        /// <param name="helpFilePath">UNUSED</param>
        /// <param name="showIgnoreNext"></param>
        /// <returns></returns>
        public DialogResult Show(IWin32Window owner, 
                                 string htmlMessage, 
                                 string windowTitle, 
                                 MessageBoxButtons buttons,
                                 MessageBoxIcon icon, 
                                 MessageBoxDefaultButton defaultButton, 
                                 string helpFilePath, 
                                 bool showIgnoreNext)
        {
            Text = windowTitle;
            Message = htmlMessage;
            mDefaultButton = defaultButton;
            mShowIgnoreNext = showIgnoreNext;
            chkIgnore.Text = mButtonNames[defButtonNameIdIgnoreMessage];
            chkIgnore.Visible = mShowIgnoreNext;
            chkIgnore.AutoSize = true;
            lblAutoStart.Text = string.Empty;
            lblAutoStart.Visible = AutoStartVisible;

            // When the user asked to ignore the message earlier, the dialog is not shown at all
            // and the last stored result is returned unchanged.
            if (IgnoreNextTime == false)
            {
                // Cancel is the result if the dialog is closed without pressing a button.
                Result = DialogResult.Cancel;
                if (owner != null)
                    this.StartPosition =  FormStartPosition.CenterParent;
                else
                    this.StartPosition = FormStartPosition.CenterScreen;

                Image img = null;
                switch (icon)
                {
                    case MessageBoxIcon.Asterisk:       // Information
                        img = Properties.Resources.info;
                        break;
                    case MessageBoxIcon.Hand:           // Error
                        img = Properties.Resources.error;
                        break;
                    case MessageBoxIcon.None:           // None
                        img = null;
                        break;
                    case MessageBoxIcon.Question:       // Question
                        img = Properties.Resources.question;
                        break;
                    case MessageBoxIcon.Exclamation:    // Warning
                        img = Properties.Resources.warning;
                        break;
                    default:                            // Info, is the same as asterisk
                        img = Properties.Resources.info;
                        break;
                }
                if (img == null)
                {
                    picIcon.Visible = false;
                }
                else
                {
                    picIcon.Image = img;
                    picIcon.Visible = true;
                }
                lblMessage.Text = htmlMessage;

                // Buttons from an earlier Show are removed first, so the same instance can be
                // shown again without stacking buttons.
                foreach (C1Button b in mButtons)
                    Controls.Remove(b);
                mButtons.Clear();

                switch (buttons)
                {
                    case MessageBoxButtons.AbortRetryIgnore:
                        AddAbortButton();
                        AddRetryButton();
                        AddIgnoreButton();
                        // AcceptButton and CancelButton are set per button set here, and
                        // ResizeForm then moves AcceptButton to the chosen default button.
                        AcceptButton = mButtons[0];
                        CancelButton = mButtons[2];
                        break;
                    case MessageBoxButtons.OK:
                        AddOkButton();
                        AcceptButton = mButtons[0];
                        break;
                    case MessageBoxButtons.OKCancel:
                        AddOkButton();
                        AddCancelButton();
                        AcceptButton = mButtons[0];
                        CancelButton = mButtons[1];
                        break;
                    case MessageBoxButtons.RetryCancel:
                        AddRetryButton();
                        AddCancelButton();
                        AcceptButton = mButtons[0];
                        CancelButton = mButtons[1];
                        break;
                    case MessageBoxButtons.YesNo:
                        AddYesButton();
                        AddNoButton();
                        AcceptButton = mButtons[0];
                        CancelButton = mButtons[1];
                        break;
                    case MessageBoxButtons.YesNoCancel:
                        AddYesButton();
                        AddNoButton();
                        AddCancelButton();
                        AcceptButton = mButtons[0];
                        CancelButton = mButtons[2];
                        break;
                }
                ResizeForm(mButtons);
                // ShowDialog needs the form to be hidden; calling it on a visible form throws.
                Visible = false;
                ShowDialog(owner);
            }
            return mResult;
        }

        /// <summary>
        /// Creates the message box and shows it
        /// </summary>
        /// <param name="owner">owning window</param>
        /// <param name="htmlMessage">HTML message</param>
        /// <param name="windowTitle">title of the message box dialog</param>
        /// <param name="buttons">standard buttons to show</param>
        /// <param name="icon"></param>
        /// <returns></returns>
        public DialogResult Show(IWin32Window owner, 
                                 string htmlMessage, 
                                 string windowTitle, 
                                 MessageBoxButtons buttons,
                                 MessageBoxIcon icon)
        {
            return Show(owner, htmlMessage, windowTitle, 
                        buttons, icon, MessageBoxDefaultButton.Button1, "", false);
        }

        /// <summary>
        /// Creates the message box and shows it
        /// </summary>
        /// <param name="htmlMessage">HTML message</param>
        /// <param name="windowTitle">title of the message box dialog</param>
        /// <param name="buttons">standard buttons to show</param>
        /// <param name="icon"></param>
        /// <param name="defaultButton"></param>
        /// <param name="helpFilePath">UNUSED</param>
        /// <param name="showIgnoreNext"></param>
        /// <returns></returns>
        public DialogResult Show(string htmlMessage, 
                                 string windowTitle, 
                                 MessageBoxButtons buttons,
                                 MessageBoxIcon icon, 
                                 MessageBoxDefaultButton defaultButton, 
                                 string helpFilePath, 
                                 bool showIgnoreNext)
        {
            return Show(null, htmlMessage, 
                        windowTitle, buttons, icon, 
                        defaultButton, helpFilePath, showIgnoreNext);
        }

        /// <summary>
        /// Creates the message box and shows it
        /// </summary>
        /// <param name="htmlMessage">HTML message</param>
        /// <param name="windowTitle">title of the message box dialog</param>
        /// <param name="buttons">standard buttons to show</param>
        /// <param name="icon"></param>
        /// <returns></returns>
        public DialogResult Show(string htmlMessage, 
                                 string windowTitle, 
                                 MessageBoxButtons buttons,
                                 MessageBoxIcon icon)
        {
            return Show(null, htmlMessage, 
                        windowTitle, buttons, icon, 
                        MessageBoxDefaultButton.Button1, "", false);
        }
        #endregion

        #region - Button helpers -

        private void AddYesButton()
        {
            C1Button yesButton = new C1Button();
            yesButton.Text = mButtonNames[defButtonNameIdYes];
            yesButton.AutoSize = true;
            yesButton.Click += new EventHandler(butYes_Click);
            AcceptButton = yesButton;
            mButtons.Add(yesButton);
        }

        private void AddNoButton()
        {
            C1Button noButton = new C1Button();
            noButton.Text = mButtonNames[defButtonNameIdNo];
            noButton.AutoSize = true;
            noButton.Click += new EventHandler(butNo_Click);
            AcceptButton = noButton;
            mButtons.Add(noButton);
        }

        private void AddIgnoreButton()
        {
            C1Button ignoreButton = new C1Button();
            ignoreButton.Text = mButtonNames[defButtonNameIdIgnore];
            ignoreButton.AutoSize = true;
            ignoreButton.Click += new EventHandler(butIgnore_Click);
            AcceptButton = ignoreButton;
            mButtons.Add(ignoreButton);
        }

        private void AddOkButton()
        {
            C1Button okButton = new C1Button();
            okButton.Text = mButtonNames[defButtonNameIdOK];
            okButton.AutoSize = true;
            okButton.Click += new EventHandler(butOK_Click);
            AcceptButton = okButton;
            mButtons.Add(okButton);
        }

        /// <summary>
        /// Add retry button. Never a default button
        /// </summary>
        private void AddRetryButton()
        {
            C1Button retryButton = new C1Button();
            retryButton.Text = mButtonNames[defButtonNameIdRetry];
            retryButton.AutoSize = true;
            retryButton.Click += new EventHandler(butRetry_Click);
            mButtons.Add(retryButton);
        }

        private void AddAbortButton()
        {
            C1Button abortButton = new C1Button();
            abortButton.Text = mButtonNames[defButtonNameIdAbort];
            abortButton.AutoSize = true;
            abortButton.Click += new EventHandler(butAbort_Click);
            AcceptButton = abortButton;
            mButtons.Add(abortButton);
        }

        private void AddCancelButton()
        {
            C1Button cancelButton = new C1Button();
            cancelButton.Text = mButtonNames[defButtonNameIdCancel];
            cancelButton.AutoSize = true;
            cancelButton.Click += new EventHandler(butCancel_Click);
            CancelButton = cancelButton;
            mButtons.Add(cancelButton);
        }

        #endregion

        #region - Autosize the form and move the button(s) to its new position -
        /// <summary>
        /// Use the HTML text for calculation of the new form width, then resize control sizes 
        /// and paddings
        /// </summary>
        /// <param name="buttons">message box buttons</param>
        private void ResizeForm(List<C1Button> buttons)
        {
            // The HTML is split at line and list breaks so each line is measured on its own; the
            // widest piece sets the text width. Tags left inside a piece are measured as plain
            // text, so the width can exceed the rendered text.
            string[] separators = new string[]{"<br />", "<br/>", "</li>", "</ul>"};
            string[] parts = lblMessage.Text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            Int32 maxLength = 0;
            // The Graphics object measures text with the form's own device context, so this call
            // creates the window handle if it does not exist yet.
            Graphics gr = System.Drawing.Graphics.FromHwnd(this.Handle);
            foreach (string s in parts)
            {
                SizeF size = gr.MeasureString(s, lblMessage.Font);
                if ((Int32)size.Width > maxLength)
                    maxLength = (Int32)size.Width;
            }
            // Take the widht of the label control, too
            if (lblMessage.Width > maxLength)
                maxLength = lblMessage.Width;

            // Form width = X position of label + maxLenght + paddingInForm
            Int32 width = lblMessage.Left + maxLength + mButSpace;

            // Calculate the hight of the form made of
            // <padding in form>
            // max (height of label, height of image)
            // <padding button to label<
            // height of button
            // <padding button to label<
            Int32 formHeight = picIcon.Height;
            if (lblMessage.Height > picIcon.Height)
                formHeight = lblMessage.Height;
            // mButtons[0] is read here, so at least one button must exist; a MessageBoxButtons
            // value outside the handled cases leaves the list empty and throws.
            Int32 height = lblMessage.Top + formHeight + mButSpace + 
                              mButtons[0].Height + mButSpace ;

            // Calculate the width of the button area
            // Search for the widhest button
            Int32 buttonWidth = 0;
            foreach (C1Button b in mButtons)
                if (b.Width > buttonWidth)
                    buttonWidth = b.Width;
            // calculate the width for all buttons + between button paddings
            Int32 buttonAreaWidth = (buttonWidth * mButtons.Count) +
                                    (mButSpace * (mButtons.Count - 1));
            // Now check against the widht of the form
            if ((buttonAreaWidth + (2 * mButSpace)) > width)
                width = buttonAreaWidth + (2 * mButSpace);

            // If the user wants the more the following option, add its size, too
            if (mShowIgnoreNext)
            {
                height += mButSpace + chkIgnore.Height;
                // Check against width of form
                if (chkIgnore.Width > width)
                    width = (2 * chkIgnore.Width) + mButSpace;// Extra padding
            }
            
            if (AutoStartVisible)
            {                
                lblAutoStart.Visible = AutoStartVisible;
                lblAutoStart.Top     = height;
                height += lblAutoStart.Height + mButSpace;
            }

            // Finally change button posiiton(s)
            Int32 btonTop   = lblMessage.Top + formHeight + mButSpace;
            // Centres the button row: with a width of 300 and a button area of 249 the first
            // button starts at 25.
            Int32 btonLeft  = (width - buttonAreaWidth) / 2;
            Int32 tabIndex  = 0;
            foreach (C1Button b in mButtons)
            {
                b.Width = buttonWidth;
                b.Location = new Point(btonLeft, btonTop);
                // Tab order starts at 1 so the default button can take index 0 below and gets
                // focus first.
                b.TabIndex = tabIndex + 1;

                // handle the default button
                switch (mDefaultButton)
                {
                    case MessageBoxDefaultButton.Button1:
                        if (tabIndex == 0)
                        {
                            this.AcceptButton = b;
                            b.TabIndex = 0;
                            b.Focus();
                        }
                        break;
                    case MessageBoxDefaultButton.Button2:
                        if (tabIndex == 1)
                        {
                            this.AcceptButton = b;
                            b.TabIndex = 0;
                            b.Focus();
                        }
                        break;
                    case MessageBoxDefaultButton.Button3:
                        if (tabIndex == 2)
                        {
                            this.AcceptButton = b;
                            b.TabIndex = 0;
                            b.Focus();
                        }
                        break;
                }
                
                btonLeft += buttonWidth + mButSpace;
                this.Controls.Add(b);
                tabIndex++;
            }
            if (mShowIgnoreNext)
            {
                // The check box is placed one spacing below the button row, aligned with the icon.
                chkIgnore.Location = new Point(picIcon.Left, mButtons[0].Top + mButtons[0].Height
                                                                                + mButSpace);
            }
            // One extra spacing on both sides leaves a margin at the right and bottom edges.
            height += mButSpace;
            width += mButSpace;
            // Finally set the forms new client size (we got a border now) 
            ClientSize = new Size(width, height);
        }

        #endregion

        #region - Autostart timer -
        /// <summary>
        /// Create the new autostart text
        /// </summary>
        private void CreateAutoStartText(Int32 elapsedTime)
        {
            string ret = string.Empty;
            string format = mButtonNames[defButtonNameIdAutoStart];
            // A format with "{1}" takes the default button's text as {0} and the remaining seconds
            // as {1}; a format without it gets only the seconds as {0}.
            if (format.Contains("{1}"))
            {
                // Use Button 1,2 or 3 Text and the passed one 
                Int32 selection = -1;
                switch (mDefaultButton)
                {
                    case MessageBoxDefaultButton.Button1:
                        selection = 0;
                        break;
                    case MessageBoxDefaultButton.Button2:
                        selection =  1;
                        break;
                    case MessageBoxDefaultButton.Button3:
                        selection = 2;
                        break;
                }
                // "?" is shown when the default button index has no matching button, for example
                // Button2 with a single OK button.
                if (selection > -1 && selection < mButtons.Count)
                    ret = String.Format(format, 
                        mButtons[selection].Text, elapsedTime.ToString());
                else
                    ret = "?";
            }
            else
            {
                // use only passed seconds to complete autostart text
                ret = String.Format(format, elapsedTime.ToString());
            }
            lblAutoStart.Text = ret;
        }
        #endregion

        #region - Private helpers -
        private void ShutDownTimer()
        {
            if (mTimeOutTimer != null)
            {
                // Detaches the handler before stopping, so a tick already queued cannot press a
                // button after the dialog closes.
                mTimeOutTimer.Tick -= new EventHandler(mTimeOutTimer_Tick);
                mTimeOutTimer.Stop();
                mTimeOutTimer = null;
            }
        }

        #endregion

        #region - Themes -
        private void ChangeTheme()
        {
            ConfigManager.SetWindowTheme(this);
        }
        #endregion

        #region - Public properties -
        /// <summary>
        /// Clicked button return value
        /// </summary>
        public DialogResult Result
        {
            get { return mResult;}
            set { mResult = value;}
        }

        /// <summary>
        /// true if user does not want to see message next time
        /// </summary>
        public bool IgnoreNextTime
        {
            get { return mIgnoreNextTime; }
            set { mIgnoreNextTime = value; }
        }

        /// <summary>
        /// the message of the messagebox
        /// </summary>
        public string Message
        {
            get { return mMessage; }
            set { mMessage = value; lblMessage.Text = mMessage; }
        }

        /// <summary>
        /// Button names separator
        /// </summary>
        public Char Separator
        {
            get { return mSeparator[0]; }
            // Only the first character in the array is used as the separator.
            set { mSeparator[0] = value; }
        }

        /// <summary>
        /// One string of all the button names. The length is restricted
        /// to defButtonNameCount fields
        /// </summary>
        public string ButtonNames
        {
            get 
            { 
                // Joined with a fixed "|" whatever Separator is set to, so after changing the
                // separator the result cannot be split back with the setter.
                return string.Join("|", mButtonNames);
            }
            set
            {
                // A null value throws here. The current Separator is used, so set it before
                // assigning the names.
                string[] names = value.Split(mSeparator);
                InitButtonNames(names);
            }
        }

        public TimeSpan AutoStartTimeOut
        {
            get { return mAutoStartTimeOut; }
            set 
            { 
                // The timer is created and started as soon as this is set, before Show, so the
                // countdown already runs while the dialog is being built. Zero or negative values
                // only store the timeout and start nothing.
                mAutoStartTimeOut = value;
                if (value.TotalSeconds > 0)
                {
                    // start autostart timeout
                    if (mTimeOutTimer == null)
                    {
                        mTimeOutTimer = new Timer();
                        mTimeOutTimer.Interval = defOneSecond;
                        mTimeOutTimer.Tick += new EventHandler(mTimeOutTimer_Tick);
                    }
                    lblAutoStart.Visible = true;
                    lblAutoStart.Text = string.Empty;
                    // TimeLeft counts whole seconds; fractional seconds are truncated by the cast,
                    // so 2.9 seconds becomes 2.
                    TimeLeft = (Int32)mAutoStartTimeOut.TotalSeconds;
                    // Setting AutoStartVisible here makes Show and ResizeForm reserve room for the
                    // countdown label.
                    AutoStartVisible = true;
                    mTimeOutTimer.Start();
                }
            }
        }

        public Int32 TimeLeft { get; set; }

        public bool AutoStartVisible { get; set; }

        public string AutoStartText
        {
            get { return mButtonNames[defButtonNameIdAutoStart];  }
            set { mButtonNames[defButtonNameIdAutoStart] = value; }
        }    

        public string[] ButtonNamesArray
        {
            get { return this.mButtonNames;  }
            // The array is stored as given, so it must hold at least defButtonNameCount entries in
            // defButtonNameId order or the button helpers will index past its end.
            set { this.mButtonNames = value; }
        }
        #endregion

        #region - Button events -

        private void butOK_Click(object sender, EventArgs e)
        {
            mResult = DialogResult.OK;
            this.DialogResult = mResult;
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            mResult = DialogResult.Cancel;
            this.DialogResult = mResult;
        }

        private void butAbort_Click(object sender, EventArgs e)
        {
            mResult = DialogResult.Abort;
            this.DialogResult = mResult;
        }

        private void butRetry_Click(object sender, EventArgs e)
        {
            mResult = DialogResult.Retry;
            this.DialogResult = mResult;
        }

        private void butIgnore_Click(object sender, EventArgs e)
        {
            mResult = DialogResult.Ignore;
            this.DialogResult = mResult;
        }

        private void butYes_Click(object sender, EventArgs e)
        {
            mResult = DialogResult.Yes;
            this.DialogResult = mResult;
        }

        private void butNo_Click(object sender, EventArgs e)
        {
            mResult = DialogResult.No;
            this.DialogResult = mResult;
        }

        #endregion

        #region - Checked changed event -

        private void chkIgnore_CheckedChanged(object sender, EventArgs e)
        {
            IgnoreNextTime = chkIgnore.Checked;
        }
        #endregion

        #region - Link clicked in HTML message event -
        /// <summary>
        /// Spawns a new process to visit a web-link. On failure the error is appended
        /// to the message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblMessage_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(e.HRef);
            }
            catch (Exception ex)
            {
                // The original message is kept in Message, so a second failed click replaces the
                // error text rather than adding to it.
                lblMessage.Text = String.Format("{0}<br /><br />{1}", Message, ex.Message);
            }
        }

        #endregion

        #region - Timer event -
        /// <summary>
        /// This will tick the timer. If time is gone, press the default button, initially set
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mTimeOutTimer_Tick(object sender, EventArgs e)
        {
            // The first tick fires one second after Start, so a 30 second timeout shows 29 first
            // and presses the button on the 30th tick.
            TimeLeft--;
            if (TimeLeft <= 0)
            {
                // timeout has occured
                // call the default button click handler
                mTimeOutTimer.Tick -= new EventHandler(mTimeOutTimer_Tick);
                mTimeOutTimer.Stop();
                // If the default button index is beyond the buttons shown, for example Button3
                // with OKCancel, nothing is clicked and the dialog stays open with the timer
                // stopped.
                switch (mDefaultButton)
                {
                    case MessageBoxDefaultButton.Button1:
                        // PerformClick runs the button's click handler, which sets DialogResult
                        // and so closes the modal dialog.
                        if (mButtons.Count > 0) mButtons[0].PerformClick();
                        break;
                    case MessageBoxDefaultButton.Button2:
                        if (mButtons.Count > 1) mButtons[1].PerformClick();
                        break;
                    case MessageBoxDefaultButton.Button3:
                        if (mButtons.Count > 2) mButtons[2].PerformClick();
                        break;
                }
            }
            else
            {
                // Update autostart text
                CreateAutoStartText(TimeLeft);
            }
        }
        #endregion

        #region - Designer -

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.lblMessage = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.lblAutoStart = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.chkIgnore = new C1.Win.C1Input.C1CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIgnore)).BeginInit();
            this.SuspendLayout();
            // 
            // picIcon
            // 
            this.picIcon.ErrorImage = null;
            this.picIcon.Image = Properties.Resources.info;
            this.picIcon.Location = new System.Drawing.Point(12, 12);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(32, 32);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picIcon.TabIndex = 1;
            this.picIcon.TabStop = false;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(61, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(12, 19);
            this.lblMessage.TabIndex = 4;
            this.lblMessage.Text = "?";
            this.lblMessage.UseMnemonic = true;
            // 
            // lblAutoStart
            // 
            this.lblAutoStart.AutoSize = true;
            this.lblAutoStart.Location = new System.Drawing.Point(12, 123);
            this.lblAutoStart.Name = "lblAutoStart";
            this.lblAutoStart.Size = new System.Drawing.Size(12, 19);
            this.lblAutoStart.TabIndex = 6;
            this.lblAutoStart.Text = "?";
            this.lblAutoStart.UseMnemonic = true;
            // 
            // chkIgnore
            // 
            this.chkIgnore.AutoSize = true;
            this.chkIgnore.BackColor = System.Drawing.Color.Transparent;
            this.chkIgnore.BorderColor = System.Drawing.Color.Transparent;
            this.chkIgnore.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.chkIgnore.ForeColor = System.Drawing.Color.Black;
            this.chkIgnore.Location = new System.Drawing.Point(12, 98);
            this.chkIgnore.Name = "chkIgnore";
            this.chkIgnore.Padding = new System.Windows.Forms.Padding(1);
            this.chkIgnore.Size = new System.Drawing.Size(167, 19);
            this.chkIgnore.TabIndex = 7;
            this.chkIgnore.Text = "Ignore this message next time";
            this.chkIgnore.UseVisualStyleBackColor = false;
            this.chkIgnore.Value = null;
            this.chkIgnore.CheckedChanged += new System.EventHandler(this.chkIgnore_CheckedChanged);
            // 
            // HtmlMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(335, 129);
            this.Controls.Add(this.chkIgnore);
            this.Controls.Add(this.lblAutoStart);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.picIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HtmlMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "lsMessageBox";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.VisualStyleChanged += new System.EventHandler(this.HtmlMessageBox_VisualStyleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HtmlMessageBox_FormClosing);
            this.Load += new System.EventHandler(this.HtmlMessageBox_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIgnore)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
