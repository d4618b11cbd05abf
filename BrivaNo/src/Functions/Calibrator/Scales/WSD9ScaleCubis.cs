/*
 * Drives a scale over a serial port and keeps its settings in XML. SendCommand opens or reopens
 * the port with the stored settings and writes an ESC-prefixed command ending in CR LF. For a
 * read, Timer polls Answer until ProcessAnswer parses a CRLF-terminated line or WaitTimeout
 * passes, then reports through the stored OnComplete. GetMass repeats reads through ScaleReadTimer
 * and OnScaleComplete, feeding each mass and its elapsed time into StabilityResults until that
 * state leaves Executing or a read fails. Answer, Command and OnComplete are single fields, so
 * only one command can be in flight, and every step is logged to Parent.ComHistory.
 */
using System;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Windows.Forms;
using SolsaVio;
using TelsaVan;
using System.Xml;

namespace BrivaNo.Functions.Calibrator.Scales
{
    /// <summary>
    /// Parent and its ComHistory must be set before any command or port call, because SendCommand,
    /// ProcessAnswer, OpenComPort and CloseComPort all read Parent.ComHistory.
    /// </summary>
    public class WSD9ScaleCubis : IWSD9Scale
    {
        public String PortName { get; set; }

        public int BaudRate { get; set; }

        /// <summary>
        /// Created once in the constructor and reused. OpenComPort applies the public settings only
        /// while it is closed, and closes it first when any setting differs.
        /// </summary>
        private SerialPort appSerialPort;
        public Handshake Handshake { get; set; }
        public int DataBits { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        public int ScaleAddress { get; set; }
        /// <summary>
        /// Raw text gathered from the port since SendCommand last cleared it; a reply may arrive in
        /// several pieces. GetComAnswer reads only up to the first CRLF, so any text after it is
        /// ignored.
        /// </summary>
        public string Answer { get; set; }
        public string Command { get; set; }
        /// <summary>
        /// Set per command: false for tare, which completes right after the write, and true for
        /// read, which starts Timer.
        /// </summary>
        public bool WaitForAnswer { get; set; }
        /// <summary>
        /// Callback of the command in flight. A later SendCommand overwrites it, so an earlier
        /// pending reply would be reported to the new callback.
        /// </summary>
        private OnCompleteEventHandler OnComplete { get; set; }
        public OnGetMassCompleteEventHandler OnGetMassComplete { get; set; }
        /// <summary>
        /// Polls every CheckAnswerTimeout milliseconds, and only while a read reply is awaited.
        /// </summary>
        public Timer Timer { get; set; }
        /// <summary>
        /// A reply counts as missing at the first Timer tick more than WaitTimeout after
        /// StartWaitingAt. With 1 s and 100 ms ticks, a reply gets about ten polls.
        /// </summary>
        public TimeSpan WaitTimeout { get; set; }
        public DateTime StartWaitingAt { get; set; }
        public ScaleConnectedEnum Connected { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Created lazily by GetMass, so Abort checks it for null.
        /// </summary>
        public Timer ScaleReadTimer { get; set; }

        public int ID { get; set; }

        public string TypeName { get; set; }
        public ScaleStateEnum State { get; set; }
        public ScaleErrorEnum Error { get; set; }
        public string FileName { get; set; }
        public WSD9Scales Parent { get; set; }


        public string Name { get; set; }
        public double Tolerance { get; set; }
        public double Maximum { get; set; }
        public double StopLimit { get; set; }
        public double AbsoluteMass { get; set; }
        public int RepeatMax { get; set; }
        public int SameMassCount { get; set; }
        public int FillingFilter { get; set; }
        public int DrainingFilter { get; set; }
        public ScaleFilteringModes FilteringMode { get; set; }
        public double TareMass { get; set; }
        /// <summary>
        /// Written by GetComAnswer as the result of WSD9Calibration.ConvertToKilogram on the parsed
        /// number and Unit.
        /// </summary>
        public double Mass { get; set; }
        public ScaleUnitEnum Unit { get; set; }

        /// <summary>
        /// Replaced with a new object on each GetMass call, so samples from an earlier run are not
        /// kept.
        /// </summary>
        public WSD9ScaleStability StabilityResults { get; set; }
        /// <summary>
        /// Time origin for the X samples added in OnScaleComplete.
        /// </summary>
        public DateTime StartTime { get; private set; }

        public bool EnableAutomatedEmptying { get; set; }
        public int EmptyingDigitalOut { get; set; }
        public int EmptyingLevel { get; set; }
        public double EmptyingTime { get; set; }

        public event OnComOpenErrorEventHandler OnComOpenError;

        public event OnGetMassUpdateEventHandler OnGetMassUpdate;

        /// <summary>
        /// The command letter follows ESC in the sent frame. A read therefore sends ESC, 'P', CR,
        /// LF, four characters in all.
        /// </summary>
        public const string CommandStringTare = @"T";
        public const string CommandStringRead = @"P";
        public const byte CharCodeLF = 10;
        public const byte CharCodeCR = 13;
        public const byte CharCodeESC = 27;
        /// <summary>
        /// Marks a complete reply. Nothing is parsed until Answer contains it.
        /// </summary>
        public const string CrLf = "\r\n";
        /// <summary>
        /// Matched with Contains against the lowercased unit text. Kilogram is tested first because
        /// "kg" also contains "g".
        /// </summary>
        public const string UnitLetterGram = "g";
        public const string UnitLetterKilogram = "kg";
        public const string UnitLetterPound = "lb";

        /// <summary>
        /// Tick interval of Timer in milliseconds.
        /// </summary>
        public const int CheckAnswerTimeout = 100;
        /// <summary>
        /// Interval in milliseconds between the end of one GetMass read and the start of the next.
        /// </summary>
        private const int DefScaleReadTimerInterval = 1000;

        public const string DefScaleName = "Sartorius Cubis";

        /// <summary>
        /// Hooks DataReceived and Timer once. Timer stays stopped until a read command starts it.
        /// </summary>
        public WSD9ScaleCubis(WSD9Scales parent)
        {
            Parent = parent;
            Parent = parent;
            appSerialPort = new SerialPort();
            appSerialPort.DataReceived += appSerialPort_DataReceived;
            WaitTimeout = TimeSpan.FromSeconds(1);
            Timer = new Timer();
            Timer.Interval = CheckAnswerTimeout;
            Timer.Stop();
            Timer.Tick += Timer_Tick;

            Connected = ScaleConnectedEnum.NotTriedYet;
        }


        /// <summary>
        /// Does not use scaleSerialPort; this class configures its own port in OpenComPort.
        /// </summary>
        public bool Initialize(SerialPort scaleSerialPort)
        {
            return false;
        }

        /// <summary>
        /// Returns Ok after a tare is written and Executing when a read is waiting; in that case
        /// the result comes later from ProcessAnswer through onComplete. It returns
        /// ComPortOpenError when opening or writing fails and NotImplementedCommand for other
        /// command types. In every non-Executing case onComplete is called synchronously before the
        /// method returns.
        /// </summary>
        public ScaleComStateEnum SendCommand(ScaleCommandsEnum commandType, OnCompleteEventHandler onComplete)
        {
            ScaleComStateEnum ret = ScaleComStateEnum.Ok;

            // The log entry is added before the port is opened. The calls below, ProcessAnswer and
            // the port methods all write to Parent.ComHistory.
            var activeScaleLogEntry = new WSD9ScaleComEntry(Parent.ComHistory, this);
            Parent.ComHistory.AddNew(activeScaleLogEntry);


            if (OpenComPort() == false)
            {
                ret = ScaleComStateEnum.ComPortOpenError;
                // An open failure is logged as no reply, and no command text is recorded.
                activeScaleLogEntry.SaveNoReply();
                Parent.ComHistory.UpdateCurrent();
                if (onComplete != null)
                {
                    onComplete(this, new ScaleAsyncCommEventAgs(ret, string.Empty));
                }
                return ret;
            }
            else
            {
                // The callback is stored before the write so ProcessAnswer can reach it. Answer is
                // emptied so leftover bytes from an earlier reply are not parsed as this one.
                OnComplete = onComplete;
                Answer = string.Empty;
                var sb = new StringBuilder();
                // Every frame starts with ESC, the same code as CharCodeESC.
                sb.Append((char)0x1b);
                switch (commandType)
                {

                    case ScaleCommandsEnum.TareCommand:
                        sb.Append(CommandStringTare);
                        WaitForAnswer = false;
                        break;
                    case ScaleCommandsEnum.ReadCommand:
                        sb.Append(CommandStringRead);
                        WaitForAnswer = true;
                        break;
                    // Unknown commands return without writing. The port stays open, and the log
                    // entry never gets a command.
                    default:
                        ret = ScaleComStateEnum.NotImplementedCommand;
                        if (onComplete != null)
                        {
                            onComplete(this, new ScaleAsyncCommEventAgs(ret, string.Empty));
                        }
                        return ret;
                }
                // CR LF ends the frame, the same as CrLf.
                sb.Append((char)0x0d);
                sb.Append((char)0x0a);

                Command = sb.ToString();

                try
                {
                    // The command is logged with the full port settings before the write, so a
                    // failing write still leaves the command in the history.
                    activeScaleLogEntry.SaveCommand(Command, GetComSettings(true));
                    Parent.ComHistory.UpdateCurrent();
                    appSerialPort.Write(Command);
                    if (WaitForAnswer == false)
                    {
                        ret = ScaleComStateEnum.Ok;
                        if (onComplete != null)
                        {
                            onComplete(this, new ScaleAsyncCommEventAgs(ret, string.Empty));
                        }
                    }
                    else
                    {
                        // StartWaitingAt is reset before Timer starts because ProcessAnswer
                        // measures the timeout from it.
                        StartWaitingAt = DateTime.Now;
                        Timer.Start();
                        ret = ScaleComStateEnum.Executing;
                    }
                }
                catch (Exception ex)
                {

                    // OnComOpenError is also raised for write failures, not only for open
                    // failures.
                    if (OnComOpenError != null)
                    {
                        OnComOpenError(this, new ScaleComErrorEventArgs(ex));
                    }
                    // A failed write is reported as ComPortOpenError through the return value and
                    // onComplete.
                    ret = ScaleComStateEnum.ComPortOpenError;
                    if (onComplete != null)
                    {
                        onComplete(this, new ScaleAsyncCommEventAgs(ret, string.Empty));
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Dealing with incoming data
        /// </summary>
        private void ProcessAnswer()
        {
            // Runs on every Timer tick. The elapsed time is taken before parsing so a reply and a
            // timeout are judged at the same instant.
            var waitDuration = DateTime.Now.Subtract(StartWaitingAt);
            var found = false;
            var activeScaleLogEntry = Parent.ComHistory.Current;
            // Success needs a CRLF-terminated line that GetComAnswer accepts. A line with an
            // unknown unit is rejected, so waiting goes on until the timeout.
            if ((Answer.Length > 0) && (GetComAnswer() == true))
            {
                activeScaleLogEntry.SaveAnswer(Answer);
                Parent.ComHistory.UpdateCurrent();
                found = true;
                // Timer stops before the callback, so a callback that sends a new read can restart
                // Timer without this tick stopping it again; found also skips the timeout branch
                // below.
                Timer.Stop();
                if (OnComplete != null)
                {
                    OnComplete(this, new ScaleAsyncCommEventAgs(ScaleComStateEnum.Ok, Answer));
                }
            }
            // Reached only without a parsed reply. With the default 1 s timeout and 100 ms ticks,
            // this is the first tick more than one second after the write.
            if ((found == false) && (waitDuration > WaitTimeout))
            {
                Timer.Stop();
                if (activeScaleLogEntry != null)
                {
                    activeScaleLogEntry.SaveNoReply();
                    Parent.ComHistory.UpdateCurrent();
                }
                if (OnComplete != null)
                {
                    // Whatever partial text arrived is passed along with NoReplyFromScale.
                    OnComplete(this, new ScaleAsyncCommEventAgs(ScaleComStateEnum.NoReplyFromScale, Answer));
                }
            }
        }

        /// <summary>
        /// Parses the first CRLF-terminated line. Spaces are removed, then digits, '+', '-', '.'
        /// and ',' form the number, and other characters form the unit, but only after a number
        /// character has appeared. Example: "+   12.34 g\r\n" becomes "+12.34g", number "+12.34",
        /// unit "g", Unit = UnitGr, and the method returns true. Leading letters before the number
        /// are dropped.
        /// </summary>
        public bool GetComAnswer()
        {
            bool ret = false;
            if (Answer.Contains(CrLf))
            {
                //answer ends with CRLF
                int cr = Answer.IndexOf(CrLf);
                //cut at the line end and remove spaces
                string answer = Answer.Substring(0, cr).Replace(" ", "");
                var sbNumber = new StringBuilder();
                var sbUnit = new StringBuilder();
                foreach (char c in answer)
                {
                    if (Char.IsNumber(c))
                    {
                        sbNumber.Append(c);
                    }
                    else if ((c == '+') ||

                            (c == '-') ||
                            (c == '.') ||
                            (c == ','))
                    {
                        sbNumber.Append(c);
                    }
                    else
                    {

                        if (sbNumber.Length > 0)
                        {
                            sbUnit.Append(c); //Only collect the unit after number(s) were found.
                        }
                    }
                }
                // Without number characters the value stays 0. A known unit alone still returns
                // true, with Mass computed from zero.
                Double resultValue = 0;
                if (sbNumber.Length > 0)
                {
                    ret = true;
                    resultValue = sbNumber.ToString().lsCDbl();
                }
                // With no unit text Unit keeps its previous value, which may be the one set by
                // Load. Unknown unit text sets UnitUnknown and returns false even when a number
                // was found.
                if (sbUnit.Length > 0)
                {
                    ret = true;
                    var unitString = sbUnit.ToString().ToLower();
                    if (unitString.Contains(UnitLetterKilogram))
                    {
                        Unit = ScaleUnitEnum.UnitKg;
                    }
                    else if (unitString.Contains(UnitLetterGram))
                    {
                        Unit = ScaleUnitEnum.UnitGr;
                    }
                    else if (unitString.Contains(UnitLetterPound))
                    {
                        Unit = ScaleUnitEnum.UnitLb;
                    }
                    else
                    {
                        Unit = ScaleUnitEnum.UnitUnknown;
                        ret = false;
                    }
                }
                // Mass is updated whenever a CRLF line is present, even if the method then returns
                // false.
                Mass = WSD9Calibration.ConvertToKilogram(resultValue, Unit);
            }
            return ret;
        }
        /// <summary>
        /// Returns true when the port is already open with matching settings or opens now. On any
        /// exception it raises OnComOpenError, writes the error message to the current log entry's
        /// PortState, and returns false.
        /// </summary>
        public bool OpenComPort()
        {
            bool ret = false;
            var activeScaleLogEntry = Parent.ComHistory.Current;
            try
            {
                // The live port is compared with the properties. Closing it lets the block below
                // apply changed settings, which cannot be changed on an open port.
                if (DidComSettingsChanged())
                {
                    appSerialPort.Close();
                }
                if (appSerialPort.IsOpen == false)
                {
                    appSerialPort.PortName = PortName;
                    appSerialPort.BaudRate = BaudRate;
                    appSerialPort.Handshake = Handshake;
                    appSerialPort.DataBits = DataBits;
                    appSerialPort.Parity = Parity;
                    appSerialPort.StopBits = StopBits;
                    // Open throws if the port is missing or busy, and the catch below turns that
                    // into false.
                    appSerialPort.Open();
                    if (activeScaleLogEntry != null)
                    {
                        activeScaleLogEntry.PortState = String.Format(@"Port open.");
                        Parent.ComHistory.UpdateCurrent();
                    }
                    ret = true;
                }
                else
                {
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                if (OnComOpenError != null)
                {
                    OnComOpenError(this, new ScaleComErrorEventArgs(ex));
                }
                if (activeScaleLogEntry != null)
                {
                    activeScaleLogEntry.PortState = String.Format(@"Port error: {0})", ex.Message);
                    Parent.ComHistory.UpdateCurrent();
                }
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Returns true also when the port was already closed, and false only if Close throws. No
        /// event is raised in either case.
        /// </summary>
        public bool CloseComPort()
        {
            bool ret = false;
            var activeScaleLogEntry = Parent.ComHistory.Current;
            try
            {
                if (appSerialPort.IsOpen)
                {
                    appSerialPort.Close();
                    if (activeScaleLogEntry != null)
                    {
                        activeScaleLogEntry.PortState = String.Format(@"Port closed.");
                        Parent.ComHistory.UpdateCurrent();
                    }

                }
                ret = true;
            }
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }

        public bool DidComSettingsChanged()
        {
            bool ret = false;
            // ret starts false, so the result is just the OR of the six comparisons; any single
            // difference reopens the port.
            ret = ret ||

                (appSerialPort.PortName != PortName) ||
                (appSerialPort.BaudRate != BaudRate) ||
                (appSerialPort.Handshake != Handshake) ||
                (appSerialPort.DataBits != DataBits) ||
                (appSerialPort.Parity != Parity) ||
                (appSerialPort.StopBits != StopBits);
            return ret;
        }
        /// <summary>
        /// Builds text from the live port, not the properties. Example: "COM1: 9600", or with
        /// fullSettings "COM1: 9600, 8, Odd, One". Handshake is not included.
        /// </summary>
        public string GetComSettings(bool fullSettings = false)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("{0}:", appSerialPort.PortName);
            sb.AppendFormat(" {0:D}", appSerialPort.BaudRate);
            if (fullSettings)
            {
                sb.AppendFormat(", {0:D}", appSerialPort.DataBits);
                sb.AppendFormat(", {0}", appSerialPort.Parity.ToString());
                sb.AppendFormat(", {0}", appSerialPort.StopBits.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Stops both timers but calls no callback and does not close the port. A pending read's
        /// OnComplete and a running GetMass's completion handler are therefore never called.
        /// </summary>
        public void Abort()
        {
            if ((Timer != null) && (Timer.Enabled))
            {
                Timer.Stop();
            }
            if ((ScaleReadTimer != null) && (ScaleReadTimer.Enabled))
            {
                ScaleReadTimer.Stop();
            }
        }

        /// <summary>
        /// Writes nothing and returns false unless the node is named "Scale". TypeName is always
        /// written as this class's name, whatever the property holds.
        /// </summary>
        public bool Save(XmlNode scaleNode)
        {
            bool ret = false;
            if (scaleNode == null)
            {
                return ret;
            }

            if (!scaleNode.Name.Equals("Scale"))
            {
                return ret;
            }
            // Save data fields
            WSD9Xml.CreateAttribute(scaleNode, "ID", ID.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "Enabled", WSD9Utility.lsCBoolToInt(Enabled).ToString());
            WSD9Xml.CreateAttribute(scaleNode, "TypeName", typeof(WSD9ScaleCubis).Name);
            WSD9Xml.CreateAttribute(scaleNode, "Name", Name);
            WSD9Xml.CreateAttribute(scaleNode, "PortName", PortName);
            WSD9Xml.CreateAttribute(scaleNode, "BaudRate", BaudRate.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "DataBits", DataBits.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "Parity", Parity.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "StopBits", StopBits.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "Handshake", Handshake.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "ScaleAddress", ScaleAddress.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "Maximum", Maximum.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "StopLimit", StopLimit.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "SameMassCount", SameMassCount.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "RepeatMax", RepeatMax.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "Unit", Unit.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "Tolerance", Tolerance.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "FillingFilter", FillingFilter.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "DrainingFilter", DrainingFilter.ToString());
            // FilteringMode is written as its integer value. Load still reads it back because
            // Enum.Parse accepts numeric strings.
            WSD9Xml.CreateAttribute(scaleNode, "FilteringMode", ((int)FilteringMode).ToString());
            WSD9Xml.CreateAttribute(scaleNode, "EnableAutomatedEmptying", WSD9Utility.lsCBoolToInt(EnableAutomatedEmptying).ToString());
            WSD9Xml.CreateAttribute(scaleNode, "EmptyingDigitalOut", EmptyingDigitalOut.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "EmptyingLevel", EmptyingLevel.ToString());
            WSD9Xml.CreateAttribute(scaleNode, "EmptyingTime", EmptyingTime.ToString());
            // Get out
            ret = true;
            return ret;
        }


        /// <summary>
        /// Returns false unless the node is named "Scale". Otherwise each missing or empty
        /// attribute gets a default value, so a bare Scale node still yields a usable
        /// configuration.
        /// </summary>
        public bool Load(XmlNode scaleNode)
        {
            bool ret = false;
            if (scaleNode == null)
            {
                return ret;
            }

            if (!scaleNode.Name.Equals("Scale"))
            {
                return ret;
            }

            string attrVal = WSD9Xml.GetAttributeValue(scaleNode, "ID");
            if (!string.IsNullOrEmpty(attrVal))
            {
                ID= WSD9Utility.lsCInt(attrVal);
            }
            else 
            {
                // Without a stored ID, the current count of the parent collection is used.
                ID = Parent.Count;
            }



            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "Enabled");
            if (!string.IsNullOrEmpty(attrVal))
            {
                Enabled = WSD9Utility.lsCBool(attrVal);
            }
            else
            {
                Enabled = false;
            }


            // Set from the class rather than read from the node.
            TypeName = typeof(WSD9ScaleCubis).Name;

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "Name");
            if (!string.IsNullOrEmpty(attrVal))
            {
                Name = attrVal;
            }
            else
            {
                Name = DefScaleName;
            }


            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "PortName");
            if (!string.IsNullOrEmpty(attrVal))
            {
                PortName = attrVal;
            }
            else
            {
                PortName = @"COM1";
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "BaudRate");
            if (!string.IsNullOrEmpty(attrVal))
            {
                BaudRate = WSD9Utility.lsCInt(attrVal);
            }
            else
            {
                BaudRate = 9600;
            }
            

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "DataBits");
            if (!string.IsNullOrEmpty(attrVal))
            {
                DataBits = WSD9Utility.lsCInt(attrVal);
            }
            else
            {
                DataBits = 8;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "Parity");
            try
            {
                // Enum.Parse, case-insensitive here, throws on a missing, empty or unknown name,
                // so the catch supplies the default. On success it never returns null.
                var parityObj = Enum.Parse(typeof(Parity), attrVal, true);
                if (parityObj != null)
                {
                    Parity = (Parity)parityObj;
                }
            }
            catch
            {
                // Parity falls back to Odd, unlike the other serial defaults.
                Parity = Parity.Odd;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "StopBits");
            try
            {
                var stopObj = Enum.Parse(typeof(StopBits), attrVal, true);
                if (stopObj != null)
                {
                    StopBits = (StopBits)stopObj;
                }
            }
            catch
            {
                StopBits = StopBits.One;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "Handshake");
            try
            {
                var handshakeObj = Enum.Parse(typeof(Handshake), attrVal, true);
                if (handshakeObj != null)
                {
                    Handshake = (Handshake)handshakeObj;
                }

            }
            catch
            {
                Handshake = Handshake.None;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "ScaleAddress");
            if (!string.IsNullOrEmpty(attrVal))
            {
                ScaleAddress = WSD9Utility.lsCInt(attrVal);
            }
            else
            {
                ScaleAddress = 1;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "Maximum");
            if (!string.IsNullOrEmpty(attrVal))
            {
                Maximum = WSD9Utility.lsCDbl(attrVal);
            }
            else
            {
                Maximum = 2200;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "StopLimit");
            if (!string.IsNullOrEmpty(attrVal))
            {
                StopLimit = WSD9Utility.lsCDbl(attrVal);
            }
            else
            {
                StopLimit = 0.9;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "SameMassCount");
            // Like the numeric fields above, a present attribute is converted with lsCInt and not
            // range-checked here.
            if (!string.IsNullOrEmpty(attrVal))
            {
                SameMassCount = WSD9Utility.lsCInt(attrVal);
            }
            else
            {
                SameMassCount = 3;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "RepeatMax");
            if (!string.IsNullOrEmpty(attrVal))
            {
                RepeatMax = attrVal.lsCInt();
            }
            else
            {
                RepeatMax = 10;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "Unit");
            // A missing or unrecognized Unit falls back to grams. GetComAnswer overwrites it with
            // the next reply that carries a unit.
            try
            {
                var unitObj = Enum.Parse(typeof(ScaleUnitEnum), attrVal, true);
                if (unitObj != null)
                {
                    Unit = (ScaleUnitEnum)unitObj;
                }
            }
            catch
            {
                Unit = ScaleUnitEnum.UnitGr;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "Tolerance");
            if (!string.IsNullOrEmpty(attrVal))
            {
                Tolerance = WSD9Utility.lsCDbl(attrVal);
            }
            else
            {
                Tolerance = 0;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "FillingFilter");
            if (!string.IsNullOrEmpty(attrVal))
            {
                FillingFilter = WSD9Utility.lsCInt(attrVal);
            }
            else
            {
                FillingFilter = 3;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "DrainingFilter");
            if (!string.IsNullOrEmpty(attrVal))
            {
                DrainingFilter = WSD9Utility.lsCInt(attrVal);
            }
            else
            {
                DrainingFilter = 3;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "FilteringMode");
            // Accepts either the name or the integer value that Save writes.
            try
            {
                var filterModeObj = Enum.Parse(typeof(ScaleFilteringModes), attrVal, true);
                if (filterModeObj != null)
                {
                    FilteringMode = (ScaleFilteringModes)filterModeObj;
                }
            }
            catch
            {
                FilteringMode = ScaleFilteringModes.Range;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "EnableAutomatedEmptying");
            if (!string.IsNullOrEmpty(attrVal))
            {
                EnableAutomatedEmptying = WSD9Utility.lsCBool(attrVal);
            }
            else
            {
                // Automated emptying is on by default when the attribute is missing.
                EnableAutomatedEmptying = true;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "EmptyingDigitalOut");
            if (!string.IsNullOrEmpty(attrVal))
            {
                EmptyingDigitalOut = WSD9Utility.lsCInt(attrVal);
            }
            else
            {
                EmptyingDigitalOut = 3;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "EmptyingLevel");
            if (!string.IsNullOrEmpty(attrVal))
            {
                EmptyingLevel = WSD9Utility.lsCInt(attrVal);
            }
            else
            {
                EmptyingLevel = 1;
            }

            attrVal = WSD9Xml.GetAttributeValue(scaleNode, "EmptyingTime");
            if (!string.IsNullOrEmpty(attrVal))
            {
                EmptyingTime = WSD9Utility.lsCDbl(attrVal);
            }
            else
            {
                EmptyingTime = 30;
            }

            ret = true;
            return ret;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Mono never raises DataReceived, so waiting bytes are also collected here.
            if (appSerialPort.IsOpen && appSerialPort.BytesToRead > 0) appSerialPort_DataReceived(appSerialPort, null);
            // Called on every tick, even with no new bytes, so the timeout can fire.
            ProcessAnswer();
        }

        private void appSerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // ReadExisting takes only the bytes already received, so Answer grows in pieces until
            // CRLF appears.
            Answer += appSerialPort.ReadExisting();
        }

        /// <summary>
        /// Returns at once. Each sample is reported through OnGetMassUpdate, and the end of the run
        /// through onGetMassComplete. The first read happens one ScaleReadTimer interval after this
        /// call.
        /// </summary>
        public bool GetMass(OnGetMassCompleteEventHandler onGetMassComplete)
        {
            var ret = false;
            OnGetMassComplete = onGetMassComplete;
            StabilityResults = new WSD9ScaleStability();
            StabilityResults.State = ScaleStabilityStateEnum.Executing;
            StartTime = DateTime.Now;
            if (ScaleReadTimer == null)
            {
                // The tick handler is attached only when the timer is created, so repeated GetMass
                // calls do not add handlers.
                ScaleReadTimer = new Timer();
                ScaleReadTimer.Interval = DefScaleReadTimerInterval;
                ScaleReadTimer.Tick += ScaleReadTimer_Tick;
            }
            ScaleReadTimer.Start();
            return ret;
        }

        private void ScaleReadTimer_Tick(object sender, EventArgs e)
        {
            // Stopping on every tick keeps one read in flight. OnScaleComplete restarts the timer,
            // so reads are spaced one interval plus the reply time apart.
            ScaleReadTimer.Stop();
            // A run whose state has already left Executing sends no further reads.
            if (StabilityResults.State == ScaleStabilityStateEnum.Executing)
            {
                SendCommand(ScaleCommandsEnum.ReadCommand, OnScaleComplete);
            }
        }

        /// <summary>
        /// Called through SendCommand or ProcessAnswer. Ok adds a sample and evaluates stability;
        /// any other state ends the run.
        /// </summary>
        private void OnScaleComplete(object sender, ScaleAsyncCommEventAgs e)
        {
            if (e.State == ScaleComStateEnum.Ok)
            {
                // X is seconds since GetMass started and Y is the parsed Mass. Example: a read
                // finishing 2.3 s after start adds (2.3, Mass).
                var sampleIntervalSec = DateTime.Now.Subtract(StartTime).TotalSeconds;
                StabilityResults.Statistics.StatisticsX.Samples.Add(sampleIntervalSec);
                StabilityResults.Statistics.StatisticsY.Samples.Add(Mass);
                // The filter is chosen by comparing mass with Tolerance. With Tolerance 0, a mass
                // of 0.5 uses FillingFilter, while 0 or a negative mass uses DrainingFilter.
                if (Mass > Tolerance)
                {
                    StabilityResults.ProcessResults(FillingFilter, RepeatMax, Tolerance, FilteringMode);
                }
                else
                {
                    StabilityResults.ProcessResults(DrainingFilter, RepeatMax, Tolerance, FilteringMode);
                }
                if (OnGetMassUpdate != null)
                {
                    // Sent after every sample, including the last one, before the completion
                    // check.
                    OnGetMassUpdate(this, new ScaleGetMassEventAgs(ScaleComStateEnum.Executing, StabilityResults));
                }
                if (StabilityResults.State != ScaleStabilityStateEnum.Executing)
                {
                    //send it home
                    ScaleReadTimer.Stop();
                    if (OnGetMassComplete != null)
                    {
                        OnGetMassComplete(this, new ScaleGetMassEventAgs(ScaleComStateEnum.Ok, StabilityResults));
                    }
                }
                else
                {
                    // Still Executing, so the next read is scheduled.
                    ScaleReadTimer.Start();
                }
            }
            else
            {
                //Failed or no answer
                StabilityResults.State = ScaleStabilityStateEnum.OkButNotStable;
                // The timer was already stopped by ScaleReadTimer_Tick, so reading ends here even
                // when no completion handler is set.
                if (OnGetMassComplete != null)
                {
                    ScaleReadTimer.Stop();
                    StabilityResults.Clear();
                    // The state is set again after Clear so the reported results carry
                    // OkButNotStable.
                    StabilityResults.State = ScaleStabilityStateEnum.OkButNotStable;
                    OnGetMassComplete(this, new ScaleGetMassEventAgs(ScaleComStateEnum.NoReplyFromScale, StabilityResults));
                }
            }

        }

        /// <summary>
        /// Maps Unit back to the letters used in replies, and to "?" for UnitUnknown or any other
        /// value.
        /// </summary>
        public string GetMassUnitName()
        {
            string ret = "?";
            switch (Unit)
            {
                case ScaleUnitEnum.UnitGr:
                    ret = WSD9ScaleCubis.UnitLetterGram;
                    break;
                case ScaleUnitEnum.UnitKg:
                    ret = WSD9ScaleCubis.UnitLetterKilogram;
                    break;
                case ScaleUnitEnum.UnitLb:
                    ret = WSD9ScaleCubis.UnitLetterPound;
                    break;
                default:
                    ret = @"?";
                    break;
            }
            return ret;
        }

    }
}
