using System;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Windows.Forms;
using System.Xml;
using TelsaVan;

namespace BrivaNo.Functions.Calibrator.Scales
{
    /// <summary>
    /// Drives the scale as a request/reply cycle: SendCommand writes one command, DataReceived
    /// appends raw text to Answer, and the Timer polls every CheckAnswerTimeout ms until a full
    /// answer is parsed or WaitTimeout passes. GetMass layers a second, slower timer on top that
    /// repeats read commands until the stability results stop executing.
    /// </summary>
    public class WSD9ScaleIFM9840 : IWSD9Scale
    {
        #region Constants
        /// <summary>
        /// Check answer timeout (millisec).
        /// </summary>
        public const int CheckAnswerTimeout = 100;
        /// <summary>
        /// Default scale read timer interval (millisec).
        /// </summary>
        const int DefScaleReadTimerInterval = 1000;
        /// <summary>
        /// Default name of the scale.
        /// </summary>
        public const string DefScaleName = "Interface Model 9840";

        /// <summary>
        /// The first character of every command is SOH (hex 40).
        /// </summary>
        public const char CommandSOH = (char)0x40;
        /// <summary>
        /// Value command.
        /// </summary>
        public const char CommandValue = 'V';
        /// <summary>
        /// Reset command.
        /// </summary>
        public const char CommandReset = 'R';
        /// <summary>
        /// Every command ends with EOT (hex 0d).
        /// </summary>
        public const char CommandEOT = (char)0x0D;

        /// <summary>
        /// Zero is always used for load A.
        /// </summary>
        public const string ItemLoadA = "00";
        /// <summary>
        /// Reset is always 1000000 on scale IFM 9840.
        /// </summary>
        public const string ItemResetA = "1000000";

        /// <summary>
        /// Pounds unit.
        /// </summary>
        public const string UnitLb = "00";
        /// <summary>
        /// kilograms unit.
        /// </summary>
        public const string UnitKg = "01";
        /// <summary>
        /// Gram unit.
        /// </summary>
        public const string UnitGr = "09";

        /// <summary>
        /// Gram unit letter.
        /// </summary>
        public const string UnitLetterGram = "g";
        /// <summary>
        /// Kilogram unit letter.
        /// </summary>
        public const string UnitLetterKilogram = "kg";
        /// <summary>
        /// Pounds unit letter.
        /// </summary>
        public const string UnitLetterPound = "lb";
        #endregion

        #region Structures/classes

        #endregion

        #region Classes/class members
        #endregion

        #region Events
        /// <summary>
        /// On serial port open error.
        /// </summary>
        public event OnComOpenErrorEventHandler OnComOpenError;

        /// <summary>
        /// On GetMass update.
        /// </summary>
        public event OnGetMassUpdateEventHandler OnGetMassUpdate;
        #endregion

        #region Scale Read
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">Scale collection parent of this scale.</param>
        public WSD9ScaleIFM9840(WSD9Scales parent)
        {
            //Set the parent.
            Parent = parent;

            //Create a new serial port instance.
            appSerialPort = new SerialPort();
            //Add data received event handler to the serial port.
            appSerialPort.DataReceived += appSerialPort_DataReceived;
            //Set the wait timeout, after this time if no reply is 
            //received, timeout is shown.
            WaitTimeout = TimeSpan.FromSeconds(1);

            //Create the timer for answer waiting.
            Timer = new Timer();
            //The timer check inverval is short.
            Timer.Interval = CheckAnswerTimeout;
            //After creation timer is stopped.
            Timer.Stop();
            //Set the tick handler.
            Timer.Tick += Timer_Tick;

            //First connect status is 'not tried'.
            Connected = ScaleConnectedEnum.NotTriedYet;

            //Default repeat count is one.
            RepeatCount = 1;
        }
        #endregion

        #region IWSD9Scale Members
        /// <summary>
        /// Initializes the scale.
        /// </summary>
        /// <param name="scaleSerialPort">Serial port used to communicate with scale.</param>
        /// <returns>True if successfull.</returns>
        public bool Initialize(SerialPort scaleSerialPort)
        {
            bool okay = false;

            return okay;
        }

        /// <summary>
        /// Sends a commant to scale.
        /// </summary>
        /// <param name="commandType">The type of command to send.</param>
        /// <param name="onComplete">On Complete event handler.</param>
        /// <returns>State of communications.</returns>
        public ScaleComStateEnum SendCommand(ScaleCommandsEnum commandType, OnCompleteEventHandler onComplete)
        { 
            ScaleComStateEnum state = ScaleComStateEnum.Ok;

            // Creat a new communications history entry.
            WSD9ScaleComEntry comEntry = new WSD9ScaleComEntry(Parent.ComHistory, this);

            // Add A entry into communication history.
            Parent.ComHistory.AddNew(comEntry);

            //Try open port.
            if (OpenComPort() == false)
            {
                state = ScaleComStateEnum.ComPortOpenError;

                //Save in History no reply.
                comEntry.SaveNoReply();
                Parent.ComHistory.UpdateCurrent();

                //Call the on complete handler.
                if (onComplete != null) onComplete(this, new ScaleAsyncCommEventAgs(state, string.Empty));

                return state;
            }

            // These fields belong to the single command in flight; sending a new command while one
            // is pending overwrites them and resets Answer, so the earlier reply is lost.
            CommandType = commandType;
            OnComplete = onComplete;
            Answer = string.Empty;

            //The command differs by command type.
            switch (commandType)
            {
                case ScaleCommandsEnum.TareCommand:
                    Command = GetTareCommand();
                    // Both known commands expect a reply; with WaitForAnswer false the write
                    // branch below would finish at once with Ok instead.
                    WaitForAnswer = true;
                    break;
                case ScaleCommandsEnum.ReadCommand:
                    Command = GetReadCommand();
                    WaitForAnswer = true;
                    break;
                default:
                    //Not allowed command.
                    state = ScaleComStateEnum.NotImplementedCommand;

                    //Call the on complete handler.
                    if (onComplete != null)
                        onComplete(this, new ScaleAsyncCommEventAgs(state, string.Empty));
                    return state;
            }

            //Write the command to serial port.
            try
            {
                // The command is logged before the write, so a command that then fails to write
                // still shows in history, with no reply or no-reply saved for it.
                comEntry.SaveCommand(Command, GetComSettings(true));
                Parent.ComHistory.UpdateCurrent();

                appSerialPort.Write(Command);
                //If we don't wait for answer.
                if (WaitForAnswer == false)
                {
                    state = ScaleComStateEnum.Ok;
                    //Call the on complete handler.
                    if (onComplete != null)
                        onComplete(this, new ScaleAsyncCommEventAgs(state, string.Empty));
                }
                else
                {
                    //Start waiting for answer timeout.
                    StartWaitingAt = DateTime.Now;
                    // StartWaitingAt must be set before the timer starts, since the first tick
                    // measures the wait from it.
                    Timer.Start();

                    state = ScaleComStateEnum.Executing;
                }
            }
            catch (System.Exception ex)
            {
                if (OnComOpenError != null) OnComOpenError(this, new ScaleComErrorEventArgs(ex));
                // A write failure returns ComPortOpenError and, like the open-failure and
                // unknown-command paths, calls onComplete.
                state = ScaleComStateEnum.ComPortOpenError;
                if (onComplete != null) onComplete(this, new ScaleAsyncCommEventAgs(state, string.Empty));
            }
            return state;
        }

        /// <summary>
        /// Processes the asynchronous answer. Called after specific timeout.
        /// </summary>
        void ProcessAnswer()
        {
            //Calculate waiting timevalue.
            TimeSpan waitTimer = DateTime.Now.Subtract(StartWaitingAt);

            //Do we have a reply?
            bool hasAnswer = false;

            //Get the current history entry.
            WSD9ScaleComEntry comEntry = Parent.ComHistory.Current;

            //Check if answer is completed.
            if (Answer.Length > 0)
            {
                if (GetComAnswer() == true)
                {
                    //Got a good answer!!!

                    //Save this answer into communication history.
                    if (comEntry != null)
                    {
                        comEntry.SaveAnswer(Answer);
                        Parent.ComHistory.UpdateCurrent();
                    }

                    hasAnswer = true;
                    //Stop the timer.
                    Timer.Stop();

                    //Call the on complete handler.
                    if(OnComplete != null)
                        OnComplete(this, new ScaleAsyncCommEventAgs(ScaleComStateEnum.Ok, Answer));
                }                
            }

            //Check the timeout if we had no reply.
            if (hasAnswer == false && waitTimer > WaitTimeout)
            {
                //Stop the timer.
                Timer.Stop();

                //Save in History no reply.
                if (comEntry != null)
                {
                    comEntry.SaveNoReply();
                    Parent.ComHistory.UpdateCurrent();
                }

                //Call the on complete handler.
                if (OnComplete != null)
                    OnComplete(this, new ScaleAsyncCommEventAgs(ScaleComStateEnum.NoReplyFromScale, Answer));
            }
        }

        /// <summary>
        /// Gets the answer of periodic ascii command.
        /// </summary>
        /// <returns>True if successfull read.</returns>
        public bool GetComAnswer()
        {
            bool okay = false;

            
            //First check if command/answer is ok.
            if (IsAnswered())
            {
                switch (CommandType)
                {
                    case ScaleCommandsEnum.TareCommand:
                        okay = GetComAnswerTare();
                        break;
                    case ScaleCommandsEnum.ReadCommand:
                        okay = GetComAnswerRead();
                        break;
                    default:
                        break;
                }
            }
            return okay;
        }

        /// <summary>
        /// Analyze the answer of reading command.
        /// </summary>
        /// <returns>True if successfull.</returns>
        bool GetComAnswerRead()
        {
            bool okay = false;
            string unitText = string.Empty;
            Mass = 0;
            Unit = ScaleUnitEnum.UnitUnknown;

            //Divide words of answer into pieces.
            string[] words = Answer.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            // Three or fewer space-separated words is treated as incomplete, and Mass stays 0 and
            // Unit unknown; with at least four words the loop below has room to find a value
            // followed by a unit.
            if (words.Length <= 3) return okay;

            //We have a real anser.
            for (int index = words.Length - 1; index >= 0; index--)
            {
                //Find the first word with a number in it.
                string num = string.Empty;
                // The search runs from the last word back, so the rightmost word holding a number
                // is taken as the weight.
                num = WSD9Utility.lsCGetNumber(words[index], 0);
                //Do we have a number in the word?
                if (string.IsNullOrWhiteSpace(num) == false)
                {
                    //Convert the number to double.
                    double scaleValue = WSD9Utility.lsCDbl(num);

                    //The word after the number gives us the unit of measure.
                    unitText = index + 1 < words.Length ? words[index + 1] : string.Empty;

                    //Does unit contain odd "\r"?
                    if (unitText.Contains("\r"))
                    {
                        //Remove this letter.
                        unitText = unitText.Replace("\r", string.Empty);
                    }

                    //Do we have unit of measure?
                    if (unitText.Length > 0)
                    {
                        //The unit of measure.
                        string unit = unitText.ToString().ToLower();

                        //Check for kilograms.
                        if (unit.Contains(UnitLetterKilogram))
                        {
                            Unit = ScaleUnitEnum.UnitKg;
                            okay = true;
                        }
                        //Check for grams.
                        else if (unit.Contains(UnitLetterGram))
                        {
                            Unit = ScaleUnitEnum.UnitGr;
                            okay = true;
                        }
                        //Check for pounds.
                        else if (unit.Contains(UnitLetterPound))
                        {
                            Unit = ScaleUnitEnum.UnitLb;
                            okay = true;
                        }
                        else
                        {
                            Unit = ScaleUnitEnum.UnitUnknown;
                            okay = false;
                        }
                    }

                    //Get the scale value from the number.
                    Mass = WSD9Calibration.ConvertToKilogram(scaleValue, Unit);

                    //Exit this loop.
                    break;
                }
            }
            
            return okay;
        }

        /// <summary>
        /// Analyze the answer of initial tare command.
        /// </summary>
        /// <returns></returns>
        bool GetComAnswerTare()
        {
            bool okay = false;

            // Both "Reset" and "Tare A" must appear, so a reply holding only one of them is not
            // counted as a finished tare and keeps the timer running until the timeout.
            if (Answer.Contains("Reset"))
            {
                if (Answer.Contains("Tare A") == true)
                {
                    okay = true;
                }
            }
            return okay;
        }
        
        /// <summary>
        /// Checks if answer was fully recieved.
        /// </summary>
        /// <returns>True if answer is fully recieved.</returns>
        public bool IsAnswered()
        {
            bool isFull = false;

            //Readings must have the full answer.
            if (string.IsNullOrWhiteSpace(Answer)) return false;

            //Readings have command included in the answer.
            if (Answer.Contains(Command))
            {
                // The command text is stripped from Answer itself, not from a copy, so an echoed
                // command is removed once and never counted as part of the reply on later ticks.
                Answer = Answer.Replace (Command, string.Empty);
            }
            string answer = WSD9Utility.lsCFix(Answer);

            // The command is removed first, so its own leading 0x40 and trailing 0x0D cannot make
            // an echo alone look like a complete reply; the reply must carry both markers and be
            // longer than two characters.
            if (answer.Contains(CommandSOH) &&
                answer.Contains(CommandEOT) &&
                answer.Length > 2)
            {
                isFull = true;
            }

            return isFull;
        }

        /// <summary>
        /// Open the com port with current parameters.
        /// </summary>
        /// <returns>True if successfull.</returns>
        public bool OpenComPort()
        {
            bool okay = false;

            //Get the history current entry.
            WSD9ScaleComEntry comEntry = Parent.ComHistory.Current;

            //If port is open close it first.
            try
            {
                //If settings changed.
                if (DidComSettingsChanged())
                {
                    //Close the port.
                    appSerialPort.Close();
                }

                //If port is closed open.
                if (!appSerialPort.IsOpen)
                {
                    //Set the serial port settings acording to scale settings.
                    appSerialPort.PortName = PortName;
                    appSerialPort.BaudRate = BaudRate;
                    appSerialPort.Handshake = Handshake;
                    appSerialPort.DataBits = DataBits;
                    appSerialPort.Parity = Parity;
                    appSerialPort.StopBits = StopBits;

                    //Try open the serial port.
                    appSerialPort.Open();

                    //Save in History the com port state.
                    if (comEntry != null)
                    {
                        comEntry.PortState = string.Format("Port open.");
                        Parent.ComHistory.UpdateCurrent();
                    }

                    okay = true;
                }
                else
                {
                    //Port is already open.
                    okay = true;
                }

            }
            catch (System.Exception ex)
            {
                if (OnComOpenError != null) OnComOpenError(this, new ScaleComErrorEventArgs(ex));

                //Save in History the com port state.
                if (comEntry != null)
                {
                    // The format string ends with a stray ")" and writes, for example, "Port
                    // error: Access denied.)".
                    comEntry.PortState = string.Format("Port error: {0})", ex.Message);
                    Parent.ComHistory.UpdateCurrent();
                }

                okay = false;
            }

            return okay;
        }

        /// <summary>
        /// Checks if the port is available.
        /// </summary>
        /// <param name="portName">Port to check.</param>
        /// <returns>True if available.</returns>
        public bool IsComPortAvailable(string portName)
        {
            bool okay = false;

            return okay;
        }

        /// <summary>
        /// Close the scale communication port.
        /// </summary>
        /// <returns>True if successfull.</returns>
        public bool CloseComPort()
        {
            bool okay = false;

            //Get the history current entry.
            WSD9ScaleComEntry comEntry = Parent.ComHistory.Current;
            try
            {
                //If port is open.
                if (appSerialPort.IsOpen)
                {
                    //Close the serial port.
                    appSerialPort.Close();

                    //Save in History the com port closed.
                    if (comEntry != null)
                    {
                        comEntry.PortState = string.Format("Port closed.");
                        Parent.ComHistory.UpdateCurrent();
                    }
                }
                okay = true;
            }
            catch
            {
                okay = false;
            }

            return okay;
        }

        /// <summary>
        /// Checks if new com settings were applied.
        /// </summary>
        /// <returns></returns>
        public bool DidComSettingsChanged()
        {
            // Any single difference among the six settings is enough to report a change.
            bool wereChanged = false;
            wereChanged |= (appSerialPort.PortName != PortName);
            wereChanged |= (appSerialPort.BaudRate != BaudRate);
            wereChanged |= (appSerialPort.Handshake != Handshake);
            wereChanged |= (appSerialPort.DataBits != DataBits);
            wereChanged |= (appSerialPort.Parity != Parity);
            wereChanged |= (appSerialPort.StopBits != StopBits);
            return wereChanged;
        }

        /// <summary>
        /// Gets the serial communication settings.
        /// </summary>
        /// <param name="fullSettings">If true, gives the full settings. If false - only port and speed.</param>
        /// <returns></returns>
        public string GetComSettings(bool fullSettings = false)
        {
            StringBuilder settingsString = new StringBuilder();
            // Example: port COM1 at 9600 baud with 8 data bits, no parity and one stop bit gives
            // "COM1: 9600" and, with fullSettings, "COM1: 9600, 8, None, One".
            settingsString.AppendFormat("{0}:", appSerialPort.PortName);
            settingsString.AppendFormat(" {0:D}", appSerialPort.BaudRate);
            if (fullSettings)
            {
                settingsString.AppendFormat(", {0:D}", appSerialPort.DataBits);
                settingsString.AppendFormat(", {0}", appSerialPort.Parity.ToString());
                settingsString.AppendFormat(", {0}", appSerialPort.StopBits.ToString());
            }

            return settingsString.ToString();
        }

        /// <summary>
        /// Abort (Stop) all pending commands.
        /// </summary>
        public void Abort()
        {
            //Do we have a timer?
            if (Timer != null)
            {
                // Both timers are stopped, so neither a pending reply nor a repeated stability
                // read goes on; no complete handler is called.
                if (Timer.Enabled == true)
                    Timer.Stop();
            }

            if (ScaleReadTimer != null)
            {
                if (ScaleReadTimer.Enabled)
                    ScaleReadTimer.Stop();
            }
        }

        /// <summary>
        /// Builds the value read command of load A.
        /// </summary>
        /// <returns>The read command text.</returns>
        string GetReadCommand()
        {
            StringBuilder command = new StringBuilder();
            command.Append(CommandSOH);
            // The address is padded to three digits. Example: address 1, kilograms and repeat
            // count 1 give 0x40 "001V00011" 0x0D.
            command.AppendFormat("{0:D3}", ScaleAddress);
            command.Append(CommandValue);
            command.Append(ItemLoadA);
            command.Append(GetUnitId());
            // RepeatCount is written with no padding, so a count of 10 or more makes the command
            // one character longer.
            command.AppendFormat("{0:D}", RepeatCount);
            command.Append(CommandEOT);
            return command.ToString();
        }

        /// <summary>
        /// Builds the reset (tare) command of load A.
        /// </summary>
        /// <returns>The tare command text.</returns>
        string GetTareCommand()
        {
            StringBuilder command = new StringBuilder();
            command.Append(CommandSOH);
            command.AppendFormat("{0:D3}", ScaleAddress);
            command.Append(CommandReset);
            // Example: address 1 gives 0x40 "001R1000000" 0x0D.
            command.Append(ItemResetA);
            command.Append(CommandEOT);
            return command.ToString();
        }
        #endregion

        #region Members
        /// <summary>
        /// Serial port used to communicate with scale.
        /// </summary>
        SerialPort appSerialPort;

        /// <summary>
        /// Name of the serial port to use.
        /// </summary>
        public string PortName { get; set; }
        /// <summary>
        /// Baud rate in bits per second.
        /// </summary>
        public int BaudRate { get; set; }
        /// <summary>
        /// Handshake of the serial port.
        /// </summary>
        public Handshake Handshake { get; set; }
        /// <summary>
        /// Data bits. If not set - defaults to 8.
        /// </summary>
        public int DataBits { get; set; }
        /// <summary>
        /// Parity, if not set, defaults to odd.
        /// </summary>
        public Parity Parity { get; set; }
        /// <summary>
        /// Stop bits, if not set defaults to one stop bit.
        /// </summary>
        public StopBits StopBits { get; set; }

        /// <summary>
        /// Scale address, defaults to 1.
        /// </summary>
        public int ScaleAddress { get; set; }

        /// <summary>
        /// Scale communications answer.
        /// </summary>
        public string Answer { get; set; }
        /// <summary>
        /// Scale communications command to send.
        /// </summary>
        public string Command { get; set; }
        /// <summary>
        /// True if answer is needed from scale.
        /// </summary>
        public bool WaitForAnswer { get; set; }

        /// <summary>
        /// On complete event handler.
        /// </summary>
        OnCompleteEventHandler OnComplete { get; set; }
        /// <summary>
        /// On complete event handlerfor GetMass command
        /// </summary>
        public OnGetMassCompleteEventHandler OnGetMassComplete {get;set;}

        /// <summary>
        /// Waiting timer to check if no answer came.
        /// </summary>
        public Timer Timer { get; set; }
        /// <summary>
        /// Waiting time out. After this time if no answer if beeing recieved timeout must occur.
        /// </summary>
        public TimeSpan WaitTimeout { get; set; }
        /// <summary>
        /// Start time to start waiting for the answer/report.
        /// </summary>
        public DateTime StartWaitingAt { get; set; }

        /// <summary>
        /// Checks if this scale is connected.
        /// </summary>
        public ScaleConnectedEnum Connected { get; set; }

        /// <summary>
        /// If this scale is enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Timer used to read scale value from memory.
        /// </summary>
        public Timer ScaleReadTimer { get; set; }

        #endregion

        #region IWSD9Scale Members
        /// <summary>
        /// The ID of this scale.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Gets the TypeName of scale.
        /// </summary>
        public string TypeName {get; set;}

        /// <summary>
        /// Gets the state of scale.
        /// </summary>
        public ScaleStateEnum State { get; set; }
        /// <summary>
        /// Gets the error of scale.
        /// </summary>
        public ScaleErrorEnum Error { get; set; }

        /// <summary>
        /// Name of the file where scale settings are saved.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The parent of the scale.
        /// </summary>
        public WSD9Scales Parent { get; set; }

        /// <summary>
        /// Scale name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Tolererance in kg. If saved mass differs from read mass by more than tolerance, it is flagged to be written to database.
        /// </summary>
        public double Tolerance { get; set; }
        ///<summary>
        /// Scale maximum in kg. If load mass exceeds this value we flag it as error in measurements.
        /// </summary>
        public double Maximum { get; set; }
        /// <summary>
        /// A point in scale maximum from where value is filtered as zero in kilograms. Any value bigger than Maximum less StopLimit is filtered as zero.
        /// </summary>
        public double StopLimit { get; set; }
        /// <summary>
        /// An absolute mass of the scale, beside the load. Mass of a "basket" or measure scale plate.
        /// </summary>
        public double AbsoluteMass { get; set; }
        /// <summary>
        /// Maximum number of cycles to wait for stable zero mass.
        /// </summary>
        public int RepeatMax { get; set; }
        /// <summary>
        /// Number of same measured samples to qualify mass stability.
        /// </summary>
        public int SameMassCount { get; set; }
        /// <summary>
        /// Filter to use while filling a hopper.
        /// </summary>
        public int FillingFilter { get; set; }
        /// <summary>
        /// Filter to use while draining a hopper.
        /// </summary>
        public int DrainingFilter { get; set; }
        /// <summary>
        /// Measured filter mode.
        /// </summary>
        public ScaleFilteringModes FilteringMode { get; set; }
        /// <summary>
        /// Tare mass in kg.
        /// </summary>
        public double TareMass { get; set; }

        /// <summary>
        /// Mass in kg of last reading.
        /// </summary>
        public double Mass { get; set; }
        /// <summary>
        /// Unit of scale.
        /// </summary>
        public ScaleUnitEnum Unit { get; set; }

        /// <summary>
        /// Stability results containing value and timestamp.
        /// </summary>
        public WSD9ScaleStability StabilityResults { get; set; }

        /// <summary>
        /// Repeat count for 9840 reading.
        /// </summary>
        public int RepeatCount { get; set; }
        /// <summary>
        /// The command type sent to scale meater.
        /// </summary>
        public ScaleCommandsEnum CommandType { get; private set; }
        /// <summary>
        /// Start time of read command.
        /// </summary>
        public DateTime StartTime { get; private set; }

        //Emptying settings.
        public bool EnableAutomatedEmptying { get; set; }
        public int EmptyingDigitalOut { get; set; }
        public int EmptyingLevel { get; set; }
        public double EmptyingTime { get; set; }
        #endregion

        #region Events
        void appSerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // This runs on the serial port's worker thread, while ProcessAnswer reads and rewrites
            // Answer on the UI thread from the Windows Forms timer, so the two can touch Answer at
            // the same time.
            Answer += appSerialPort.ReadExisting();
        }

        void Timer_Tick(object sender, EventArgs e)
        {
            // Each tick rechecks both completion and timeout, so a reply is noticed within about
            // CheckAnswerTimeout (100 ms) and a missing reply is reported after at least
            // WaitTimeout, one second as set in the constructor.
            // Mono never raises DataReceived, so waiting bytes are also collected here.
            if (appSerialPort.IsOpen && appSerialPort.BytesToRead > 0) appSerialPort_DataReceived(appSerialPort, null);
            ProcessAnswer();
        }
        #endregion

        #region Scale Read event handlers
        void ScaleReadTimer_Tick(object sender, EventArgs e)
        {
            //Stop the timer.
            ScaleReadTimer.Stop();

            //Read the mass from scale.
            if (StabilityResults.State == ScaleStabilityStateEnum.Executing)
            {
                SendCommand(ScaleCommandsEnum.ReadCommand, OnScaleComplete);
            }

        }

        /// <summary>
        /// On scale complete event handler.
        /// </summary>
        private void OnScaleComplete(object sender, ScaleAsyncCommEventAgs e)
        {
            //Did we receive reply?
            if (e.State == ScaleComStateEnum.Ok)
            {
                //Store tick as measurement time.
                double tick = DateTime.Now.Subtract(StartTime).TotalSeconds;

                //Store the mass as measurement value.
                StabilityResults.Statistics.StatisticsX.Samples.Add(tick);
                StabilityResults.Statistics.StatisticsY.Samples.Add(Mass);

                //Process the scale results.
                if (Mass > Tolerance)
                    StabilityResults.ProcessResults(FillingFilter, RepeatMax, Tolerance, FilteringMode);
                else
                    StabilityResults.ProcessResults(DrainingFilter, RepeatMax, Tolerance, FilteringMode);

                //On get mass update event.
                if (OnGetMassUpdate != null) OnGetMassUpdate(this, new ScaleGetMassEventAgs(ScaleComStateEnum.Executing, StabilityResults));

                if (StabilityResults.State != ScaleStabilityStateEnum.Executing)
                {
                    //The read command processed was finished.
                    ScaleReadTimer.Stop();

                    //On complete results event.
                    if (OnGetMassComplete != null) OnGetMassComplete(this, new ScaleGetMassEventAgs(ScaleComStateEnum.Ok, StabilityResults));
                }
                else
                {
                    //Read the mass from load.
                    ScaleReadTimer.Start();
                }
            }
            else
            {
                //Scale processing done.
                StabilityResults.State = ScaleStabilityStateEnum.OkButNotStable;

                //On complete results event.
                if (OnGetMassComplete != null)
                {
                    //Stop the repeat timer so no new read is started.
                    ScaleReadTimer.Stop();

                    //Clear the scale results.
                    StabilityResults.Clear();
                    // Clear may reset the state, so not stable is set again after clearing, before
                    // the handler sees it.
                    StabilityResults.State = ScaleStabilityStateEnum.OkButNotStable;

                    OnGetMassComplete(this, new ScaleGetMassEventAgs(ScaleComStateEnum.NoReplyFromScale, StabilityResults));
                }
            }
        }
        #endregion

        public string GetMassUnitName()
        {
            // Unit letters match the ones GetComAnswerRead looks for in a reply, so a name shown
            // here can be parsed back.
            string unitName = "?";
            switch (Unit)
            {
                case ScaleUnitEnum.UnitGr:
                    {
                        unitName = UnitLetterGram;
                        break;
                    }
                case ScaleUnitEnum.UnitKg:
                    {
                        unitName = UnitLetterKilogram;
                        break;
                    }
                case ScaleUnitEnum.UnitLb:
                    {
                        unitName = UnitLetterPound;
                        break;
                    }
                case ScaleUnitEnum.UnitUnknown:
                default:
                    {
                        unitName = "?";
                        break;
                    }
            }
            return unitName;
        }

        public string GetUnitId()
        {
            // An unknown unit falls back to the pound code "00", so reading with an unknown unit
            // asks the scale for pounds.
            string unitId = UnitLb;

            switch (Unit)
            {
                case ScaleUnitEnum.UnitGr:
                    {
                        unitId = UnitGr;
                        break;
                    }
                case ScaleUnitEnum.UnitKg:
                    {
                        unitId = UnitKg;
                        break;
                    }
                case ScaleUnitEnum.UnitLb:
                    {
                        unitId = UnitLb;
                        break;
                    }
                case ScaleUnitEnum.UnitUnknown:
                default:
                    {
                        unitId = UnitLb;
                        break;
                    }
            }
            return unitId;
        }

        /// <summary>
        /// Saves the scale into the specific XML node.
        /// </summary>
        /// <param name="scaleNode"></param>
        public bool Save(XmlNode scaleNode)
        {
            bool okay = false;
            if (scaleNode == null) return okay;
            if (!scaleNode.Name.Equals("Scale")) return okay;

            //Create the node attributes.
            WSD9Xml.CreateAttribute(scaleNode, "ID", ID.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "Enabled", WSD9Utility.lsCBoolToInt(Enabled).ToString());
            // The type name is written from the class itself, not from TypeName, so a saved node
            // always names this class.
            WSD9Xml.CreateAttribute(scaleNode, "TypeName", typeof(WSD9ScaleIFM9840).Name);
            WSD9Xml.CreateAttribute(scaleNode, "Name", Name);
            WSD9Xml.CreateAttribute(scaleNode, "PortName", PortName);
            WSD9Xml.CreateAttribute(scaleNode, "BaudRate", BaudRate.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "DataBits", DataBits.ToString());
            // Enum values are saved by name and loaded with case-insensitive Enum.Parse, so the
            // two must stay in step.
            WSD9Xml.CreateAttribute(scaleNode, "Parity", Parity.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "StopBits", StopBits.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "Handshake", Handshake.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "ScaleAddress", ScaleAddress.ToString());

            WSD9Xml.CreateAttribute(scaleNode, "Maximum", Maximum.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "StopLimit", StopLimit.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "SameMassCount", SameMassCount.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "RepeatMax", RepeatMax.ToString());

            // Unit is saved by name, unlike FilteringMode.
            WSD9Xml.CreateAttribute(scaleNode, "Unit", Unit.ToString());

            WSD9Xml.CreateAttribute(scaleNode, "Tolerance", Tolerance.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "FillingFilter", FillingFilter.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "DrainingFilter", DrainingFilter.ToString());
            // FilteringMode is saved as a number; Enum.Parse on load also accepts a numeric
            // string, and it accepts numbers that are not defined in the enum.
            WSD9Xml.CreateAttribute(scaleNode, "FilteringMode", ((int)FilteringMode).ToString());

            //Emptying settings.
            WSD9Xml.CreateAttribute(scaleNode, "EnableAutomatedEmptying", WSD9Utility.lsCBoolToInt(EnableAutomatedEmptying).ToString());
            WSD9Xml.CreateAttribute(scaleNode, "EmptyingDigitalOut", EmptyingDigitalOut.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "EmptyingLevel", EmptyingLevel.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "EmptyingTime", EmptyingTime.ToString());

            //OK
            okay = true;

            return okay;
        }

        /// <summary>
        /// Loads the scale from specific XML node.
        /// </summary>
        /// <param name="scaleNode"></param>
        public bool Load(XmlNode scaleNode)
        {
            bool okay = false;

            if (scaleNode == null) return okay;
            if (!scaleNode.Name.Equals("Scale")) return okay;

            string value = WSD9Xml.GetAttributeValue(scaleNode, "ID");
            if (!string.IsNullOrEmpty(value))
            {
                ID = WSD9Utility.lsCInt(value);
            }
            else
            {
                //Default ID of the scale given by incremental order.
                ID = Parent.Count;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "Enabled");
            if (!string.IsNullOrEmpty(value))
            {
                Enabled = WSD9Utility.lsCBool(value);
            }
            else
            {
                //Default not enabled.
                Enabled = false;
            }

            //Type name is hardcoded to be able to  recognize right derived class.
            TypeName = typeof(WSD9ScaleIFM9840).Name;

            value = WSD9Xml.GetAttributeValue(scaleNode, "Name");
            if (!string.IsNullOrEmpty(value))
            {
                Name = value;
            }
            else
            {
                //Default name.
                Name = DefScaleName;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "PortName");
            if (!string.IsNullOrEmpty(value))
            {
                PortName = value;
            }
            else
            {
                //Default port.
                PortName = "COM1";
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "BaudRate");
            if (!string.IsNullOrEmpty(value))
            {
                BaudRate = WSD9Utility.lsCInt(value);
            }
            else
            {
                //Default baudrate.
                BaudRate = 9600;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "DataBits");
            if (!string.IsNullOrEmpty(value))
            {
                DataBits = WSD9Utility.lsCInt(value);
            }
            else
            {
                //Default DataBits.
                DataBits = 8;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "Parity");
            // A missing attribute gives a null value, which makes Enum.Parse throw; the catch then
            // applies the default, so null and unreadable text both become Odd.
            try
            {
                object enumRes = Enum.Parse(typeof(Parity), value, true);
                if (enumRes != null)
                {
                    Parity = (Parity)enumRes;
                }
            }
            catch
            {
                Parity = Parity.Odd;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "StopBits");
            try
            {
                object enumRes = Enum.Parse(typeof(StopBits), value, true);
                if (enumRes != null)
                {
                    StopBits = (StopBits)enumRes;
                }
            }
            catch
            {
                StopBits = StopBits.One;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "Handshake");
            try
            {
                object enumRes = Enum.Parse(typeof(Handshake), value, true);
                if (enumRes != null)
                {
                    Handshake = (Handshake)enumRes;
                }
            }
            catch
            {
                Handshake = Handshake.None;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "ScaleAddress");
            if (!string.IsNullOrEmpty(value))
            {
                ScaleAddress = WSD9Utility.lsCInt(value);
            }
            else
            {
                //Default scale address is 1.
                ScaleAddress = 1;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "Maximum");
            if (!string.IsNullOrEmpty(value))
            {
                Maximum = WSD9Utility.lsCDbl(value);
            }
            else
            {
                //Default maximum is 2200 kg.
                Maximum = 2200;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "StopLimit");
            if (!string.IsNullOrEmpty(value))
            {
                StopLimit = WSD9Utility.lsCDbl(value);
            }
            else
            {
                //Default limit 0.9kg.
                StopLimit = 0.9;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "SameMassCount");
            if (!string.IsNullOrEmpty(value))
            {
                SameMassCount = WSD9Utility.lsCInt(value);
            }
            else
            {
                //Default is three cycles.
                SameMassCount = 3;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "RepeatMax");
            if (!string.IsNullOrEmpty(value))
            {
                RepeatMax = WSD9Utility.lsCInt(value);
            }
            else
            {
                //Default is ten cycles.
                RepeatMax = 10;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "Unit");
            try
            {
                object enumRes = Enum.Parse(typeof(ScaleUnitEnum), value, true);
                if (enumRes != null)
                {
                    // A missing or unreadable unit defaults to grams, while an unknown unit sent
                    // to the scale defaults to pounds.
                    Unit = (ScaleUnitEnum)enumRes;
                }
            }
            catch
            {
                Unit = ScaleUnitEnum.UnitGr;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "Tolerance");
            if (!string.IsNullOrEmpty(value))
            {
                Tolerance = WSD9Utility.lsCDbl(value);
            }
            else
            {
                //Tolerance default is 0.
                Tolerance = 0;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "FillingFilter");
            if (!string.IsNullOrEmpty(value))
            {
                FillingFilter = WSD9Utility.lsCInt(value);
            }
            else
            {
                //Default is three.
                FillingFilter = 3;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "DrainingFilter");
            if (!string.IsNullOrEmpty(value))
            {
                DrainingFilter = WSD9Utility.lsCInt(value);
            }
            else
            {
                //Default is three.
                DrainingFilter = 3;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "FilteringMode");
            try
            {
                object enumRes = Enum.Parse(typeof(ScaleFilteringModes), value, true);
                if (enumRes != null)
                {
                    FilteringMode = (ScaleFilteringModes)enumRes;
                }
            }
            catch
            {
                FilteringMode = ScaleFilteringModes.Range;
            }

            //Emptying settings.
            value = WSD9Xml.GetAttributeValue(scaleNode, "EnableAutomatedEmptying");
            if (!string.IsNullOrEmpty(value))
            {
                EnableAutomatedEmptying = WSD9Utility.lsCBool(value);
            }
            else
            {
                //Default is enabled.
                EnableAutomatedEmptying = true;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "EmptyingDigitalOut");
            if (!string.IsNullOrEmpty(value))
            {
                EmptyingDigitalOut = WSD9Utility.lsCInt(value);
            }
            else
            {
                // Defaults used when the emptying attributes are missing: output 3, level 1 and 60
                // for the time.
                EmptyingDigitalOut = 3;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "EmptyingLevel");
            if (!string.IsNullOrEmpty(value))
            {
                EmptyingLevel = WSD9Utility.lsCInt(value);
            }
            else
            {
                EmptyingLevel = 1;
            }

            value = WSD9Xml.GetAttributeValue(scaleNode, "EmptyingTime");
            if (!string.IsNullOrEmpty(value))
            {
                EmptyingTime = WSD9Utility.lsCDbl(value);
            }
            else
            {
                EmptyingTime = 60;
            }
 
            //OK
            okay = true;

            return okay;
        }

        /// <summary>
        /// Gets the static mass with stability results.
        /// </summary>
        /// <returns>True if successfull.</returns>
        public bool GetMass(OnGetMassCompleteEventHandler onGetMassComplete)
        {
            bool okay = false;

            //Set the on get mass complete event handler.
            OnGetMassComplete = onGetMassComplete;

            //The Scale Stability results.
            StabilityResults = new WSD9ScaleStability();
            StabilityResults.State = ScaleStabilityStateEnum.Executing;

            //Save the start time of measurement.
            StartTime = DateTime.Now;

            //We need timer only once.
            if (ScaleReadTimer == null)
            {
                //Timer to read from scale.
                ScaleReadTimer = new Timer();
                ScaleReadTimer.Interval = DefScaleReadTimerInterval;
                ScaleReadTimer.Tick += ScaleReadTimer_Tick;
            }
            // The first read is sent only after one full DefScaleReadTimerInterval (1000 ms); the
            // return value is always false, and the outcome comes only through onGetMassComplete.
            ScaleReadTimer.Start();

            return okay;
        }
    }
}
