using TelsaVan;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;

namespace TelsaVan
{
    /// <summary>
    /// Serial command engine driven by a WinForms timer on the UI thread: entries are queued by
    /// Execute and one at a time walked through send, send-timeout check, receive and complete
    /// states.
    /// </summary>
    public class WSD9AsyncCom
    {
        private SerialPort mComObject;
        private Timer mTimer;
        private Queue<WSD9ComHistoryEntry> mFifo;
        private WSD9ComHistoryEntry mComHistoryEntry;

        private long mComStartTick;
        private long mComEndTick;
        private int mElapsedTime;
        private int mReceiveTimer;
        private int mSendTimer;
        private long mLastTick;

        public enum StateEnum
        {
            Idle,
            SendCommand, 
            SendTimeoutCheck,
            SendTimeoutError,
            ReceivingAnswer,
            ReceviveTimeoutError,
            Complete
        };
        
        public enum ModBusStateEnum
        {
            Silent,
            Start,
            Receiving,
            Ready,
            Process
        }

        public enum ModeEnum
        {
            SyrinexMassMeter,
            ModBus
        }

        #region Properties

        public SerialPort ComObject
        {
            get { return mComObject; }
        }

        public StateEnum State { get; set; }

        public WSD9ComHistoryEntry ComHistoryItem
        {
            get { return mComHistoryEntry; }
        }

        public int ComLastByte { get; set; }

        public Queue<WSD9ComHistoryEntry> CommandFIFO
        {
            get { return mFifo; }
        }

        public bool Simulation { get; set; }

        public ModBusStateEnum ModBusState { get; set; }
        private int ModBusRxdPtr { get; set; }
        public int ModBusSilentTimeout { get; set; }
        public int ModBusSilentTimer { get; set; }
        public long ModBusLastTick { get; set; }

        public Exception Error { get; set; }
        public AsyncComSerialPortError SerialPortError { get; set; }

        #endregion

        public WSD9AsyncCom()
        {
            mComObject = new SerialPort();
            mComObject.ErrorReceived += new SerialErrorReceivedEventHandler(mComObject_ErrorReceived);
            mFifo = new Queue<WSD9ComHistoryEntry>();
            State = StateEnum.Idle;
            mTimer = new Timer();
            mTimer.Interval = 10;
            mTimer.Tick += new EventHandler(mTimer_Tick);
            Simulation = false;
        }

        /// <summary>
        /// Returns 0 without queueing when the entry lacks a transmitter, item or protocol, because
        /// later states dereference all three; otherwise returns the queue length.
        /// </summary>
        public int Execute(WSD9ComHistoryEntry entry, ModeEnum mode)
        {
            if (entry == null || entry.Transmitter == null || entry.Item == null || entry.Protocol == null)
            {
                return 0;
            }

            entry.Mode = mode;
            mFifo.Enqueue(entry);

            // Only an idle engine is kicked off; a busy one picks the new entry up after the
            // current exchange completes and returns to Idle.
            if (State == StateEnum.Idle)
            {
                // Tick interval comes from the transmitter that starts the run and stays in force
                // for later queued entries.
                mTimer.Interval = entry.Transmitter.SystemTick;
                State = StateEnum.SendCommand;
                mTimer.Start();
            }
            return mFifo.Count;
        }

        public class WSD9AsyncCommEventArgs : EventArgs
        {
            public WSD9AsyncCommEventArgs()
            {
                Result = WSD9ComHistoryEntry.ComErrorEnum.Ok;
                Entry = new WSD9ComHistoryEntry();
            }

            public WSD9AsyncCommEventArgs(WSD9ComHistoryEntry.ComErrorEnum result)
            {
                Result = result;
                Entry = new WSD9ComHistoryEntry();
            }

            public WSD9AsyncCommEventArgs(WSD9ComHistoryEntry.ComErrorEnum result, WSD9ComHistoryEntry entry)
            {
                Result = result;
                Entry = entry;
            }

            public WSD9ComHistoryEntry.ComErrorEnum Result { get; set; }
            public WSD9ComHistoryEntry Entry { get; set; }
            public Boolean AutoDestory { get; set; }
        }

        public delegate void OnCompleteEventHandler(object sender, WSD9AsyncCommEventArgs e);

        /// <summary>
        /// Each tick advances the state machine by one step; in simulation every tick consumes a
        /// whole queued entry synchronously instead.
        /// </summary>
        private void mTimer_Tick(object sender, EventArgs e)
        {
            if (Simulation)
            {
                SimulateCom();
                return;
            }

            switch (State)
            {
                case StateEnum.Idle:
                    IsNewCommand();
                    break;

                case StateEnum.SendCommand:
                    SendCommand();
                    break;

                case StateEnum.SendTimeoutCheck:
                    SendTimeoutCheck();
                    break;

                case StateEnum.SendTimeoutError:
                    Complete(WSD9ComHistoryEntry.ComErrorEnum.SendTimeOut);
                    break;

                case StateEnum.ReceivingAnswer:
                    ReceivingAnswer();
                    break;

                case StateEnum.ReceviveTimeoutError:
                    Complete(WSD9ComHistoryEntry.ComErrorEnum.ReceiveTimeOut);
                    break;

                case StateEnum.Complete:
                    Complete(WSD9ComHistoryEntry.ComErrorEnum.Ok);
                    break;
            }
        }

        /// <summary>
        /// Fakes an exchange without the port: raises the same protocol events in the same order as
        /// a real one, records history and invokes the completion callback.
        /// </summary>
        private void SimulateCom()
        {
            if (this.mFifo.Count > 0)
            {
                mComHistoryEntry = this.mFifo.Dequeue();
                if (mComHistoryEntry.Protocol != null)
                {
                    mComHistoryEntry.Protocol.RaiseOnSending(mComHistoryEntry);
                }

                // Sleeps block the UI thread for 50 ms each, so a simulated exchange holds the UI
                // for about 100 ms.
                System.Threading.Thread.Sleep(50);

                if (mComHistoryEntry.CmdLetter == 'D')
                {
                    mComHistoryEntry.AnswAddress = mComHistoryEntry.Transmitter.ComAddress;
                    mComHistoryEntry.AnswData = "00FF03 Simulation  of      Remote Display      is not supported.                      ";
                    mComHistoryEntry.AnswError = 0;
                    mComHistoryEntry.AnswerTerminationCharacter = 0x0D;
                    mComHistoryEntry.AnswItemID = 0;
                    mComHistoryEntry.AnswString = "\u00011" + mComHistoryEntry.AnswData + "\x0D";
                    mComHistoryEntry.CmdString = "Simulation";
                    mComHistoryEntry.ComSettings = "Simulation";
                    ComHistoryItem.Time = TimeSpan.FromMilliseconds(100);
                }
                else
                {
                    // Item id is bank and item combined, for example bank 2 item 5 gives 2 * 256 +
                    // 5 = 517.
                    int id = mComHistoryEntry.CmdBankID * 256 + mComHistoryEntry.CmdItemID;
                    // Item references in simulation expressions (ITM<id>) resolve against the
                    // items of the transmitter being simulated.
                    WSD9Utility.Simulation.Items = mComHistoryEntry.Transmitter.Items;
                    mComHistoryEntry.AnswItemID = id;
                    mComHistoryEntry.AnswAddress = mComHistoryEntry.Transmitter.ComAddress;
                    // Only the item whose id matches the requested one is simulated and marked not
                    // dirty; with no match the entry completes with no simulated data.
                    if (mComHistoryEntry.Item != null && mComHistoryEntry.Item.ItemID == id)
                    {
                        mComHistoryEntry.Item.Dirty = false;
                        WSD9Utility.Simulation.ExecuteSimulation(mComHistoryEntry.Item, mComHistoryEntry);
                    }
                    else if (mComHistoryEntry.ItemUser != null && mComHistoryEntry.ItemUser.ItemID == id)
                    {
                        mComHistoryEntry.ItemUser.Dirty = false;
                        WSD9Utility.Simulation.ExecuteSimulation(mComHistoryEntry.ItemUser, mComHistoryEntry);
                    }
                    mComHistoryEntry.CmdString = "Simulation";
                    mComHistoryEntry.AnswString = "Simulation";
                    mComHistoryEntry.ComSettings = "Simulation";
                    ComHistoryItem.Time = TimeSpan.FromMilliseconds(100);
                }

                if (mComHistoryEntry.Protocol != null)
                {
                    mComHistoryEntry.Protocol.RaiseOnReceiving(mComHistoryEntry);
                }

                System.Threading.Thread.Sleep(50);

                mComHistoryEntry.Transmitter.ComHistory.Update(mComHistoryEntry);

                WSD9AsyncCommEventArgs e = new WSD9AsyncCommEventArgs();
                mComEndTick = DateTime.Now.Ticks;
                e.Entry = ComHistoryItem;
                e.Result = WSD9ComHistoryEntry.ComErrorEnum.Ok;
                e.Entry.Error = WSD9ComHistoryEntry.ComErrorEnum.Ok;
                if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
                {
                    mComHistoryEntry.Transmitter.Connected = true;
                    if (ComHistoryItem.Protocol != null)
                    {
                        ComHistoryItem.Protocol.RaiseOnReceived(e.Entry);
                    }
                }
                else
                {
                    mComHistoryEntry.Transmitter.Connected = false;
                    if (ComHistoryItem.Protocol != null)
                    {
                        ComHistoryItem.Protocol.RaiseOnComError(e.Entry);
                    }
                }

                // State returns to Idle before the callback so a callback that queues another
                // command is processed on the next tick.
                State = StateEnum.Idle;
                if (ComHistoryItem.OnCompleteTransmitter != null)
                {
                    ComHistoryItem.OnCompleteTransmitter(this, e);
                }
                else if (ComHistoryItem.OnCompleteUser != null)
                {
                    ComHistoryItem.OnCompleteUser(this, e);
                }
            }
        }

        /// <summary>
        /// With an empty queue the timer is stopped by Reset, so the engine is idle until the next
        /// Execute.
        /// </summary>
        private void SendCommand()
        {
            if (this.mFifo.Count > 0)
            {
                mComStartTick = DateTime.Now.Ticks;

                // Port error and exception are cleared per command so a fault from the previous
                // exchange does not mark this answer as failed.
                SerialPortError = AsyncComSerialPortError.None;
                Error = null;
                try
                {
                    if (UpdateComServerSettings())
                    {
                        ComHistoryItem.AnswString = string.Empty;
                        // Stale bytes from an earlier exchange are dropped so they are not read as
                        // part of this answer.
                        mComObject.DiscardInBuffer();
                        mComObject.DiscardOutBuffer();

                        // Receive pointer restarts at zero for every command because Modbus
                        // answers are written into AnswBuffer from its start.
                        this.ModBusRxdPtr = 0;

                        mComHistoryEntry.AnswString = String.Empty;
                        if (mComHistoryEntry.Mode == ModeEnum.ModBus)
                        {
                            // Silent timeout is fixed at 100 ms; an answer is treated as finished
                            // once no byte has arrived for that long.
                            this.ModBusSilentTimeout = 100;
                            if (ModBusSilentTimeout == 0)
                            {
                                this.ModBusSilentTimeout = 1;
                            }
                            this.ModBusSilentTimer = ModBusSilentTimeout;
                            this.ModBusLastTick = DateTime.Now.Ticks;
                        }

                        if (mComHistoryEntry.Protocol != null)
                        {
                            mComHistoryEntry.Protocol.RaiseOnSending(mComHistoryEntry);
                        }

                        if (mComHistoryEntry.Mode == ModeEnum.SyrinexMassMeter)
                        {
                            mComObject.Write(mComHistoryEntry.CmdString);
                        }
                        else // Modbus
                        {
                            mComObject.Write(mComHistoryEntry.CmdBuffer, 0, mComHistoryEntry.CmdBuffer.Length);
                        }
                        mSendTimer = mComHistoryEntry.SendTimeout;
                        State = StateEnum.SendTimeoutCheck;
                    }
                    else
                    {
                        // Port could not be opened: the entry completes with PortError and the
                        // engine goes idle for the next tick.
                        Complete(WSD9ComHistoryEntry.ComErrorEnum.PortError);
                        State = StateEnum.Idle;
                    }
                }
                catch (Exception ex)
                {
                    Error = ex;
                    // A write exception is reported as a receive timeout through Complete on the
                    // next tick, with the exception kept in Error.
                    State = StateEnum.ReceviveTimeoutError;
                }
            }
            else
            {
                Reset();
            }
        }

        /// <summary>
        /// Dequeues the next entry, so it must run only once per command; it derives timeouts from
        /// the item's Wait in seconds, for example Wait 1.5 gives 1500 ms.
        /// </summary>
        public bool UpdateComServerSettings()
        {
            bool result = false;
            mComHistoryEntry = mFifo.Dequeue();
            IWSD9Transmitter txm = mComHistoryEntry.Transmitter;
            mComHistoryEntry.ReceiveTimeout = (int)(1000 * mComHistoryEntry.Item.Wait);
            mComHistoryEntry.SendTimeout = (int)(1000 * mComHistoryEntry.Item.Wait);
            mComHistoryEntry.SysTickTimeout = txm.SystemTick;
            mComHistoryEntry.AnswerTerminationCharacter = mComHistoryEntry.Protocol.AnswerTerminationCharacter;
            
            result = ComOpen(mComHistoryEntry);
            
            
            if (mComObject != null)
            {
                string sb = "?";
                switch (ComObject.StopBits)
                {
                    case StopBits.None:
                        sb = "0";
                        break;
                    case StopBits.One:
                        sb = "1";
                        break;
                    case StopBits.Two:
                        sb = "2";
                        break;
                    case StopBits.OnePointFive:
                        sb = "1.5";
                        break;
                    default:
                        sb = "?";
                        break;
                }

                // Settings string for the history, for example COM3:9600, 8, None, 1.
                mComHistoryEntry.ComSettings = String.Format("{0}:{1:D}, {2:D}, {3}, {4}",
                                                            mComObject.PortName,
                                                            mComObject.BaudRate,
                                                            mComObject.DataBits,
                                                            mComObject.Parity.ToString(),
                                                            sb);
            }
            else
            {
                mComHistoryEntry.ComSettings = "Invalid COM Port";
                result = false;
            }
            return result;
        }
        
        private void SendTimeoutCheck()
        {
            try
            {
                // Send is treated as done once the output buffer has drained; the receive timeout
                // starts counting from this point, not from the write.
                if (mComObject.BytesToWrite == 0)
                {
                    mReceiveTimer = mComHistoryEntry.ReceiveTimeout;
                    mLastTick = DateTime.Now.Ticks;
                    State = StateEnum.ReceivingAnswer;
                    if (mComHistoryEntry.Protocol != null)
                    {
                        mComHistoryEntry.Protocol.RaiseOnSent(mComHistoryEntry);
                    }
                    if (mComHistoryEntry.Protocol != null)
                    {
                        mComHistoryEntry.Protocol.RaiseOnReceiving(mComHistoryEntry);
                    }
                }
                else
                {
                    // The elapsed time since the command start is subtracted on every tick, so the
                    // budget drops by the accumulated total each time rather than by the tick
                    // interval.
                    mSendTimer -= GetElapsedTime();
                    if (mSendTimer <= 0)
                    {
                        State = StateEnum.SendTimeoutError;
                    }
                }
            }
            catch (Exception ex)
            {
                Error = ex;
                State = StateEnum.SendTimeoutError;
            }
        }

        private Boolean ReceivingAnswer()
        {
            bool result;

            switch (mComHistoryEntry.Mode)
            {
                case ModeEnum.SyrinexMassMeter:
                    result = ReceivingAnswerSyrinexMassMeter();
                    break;

                case ModeEnum.ModBus:
                    result = ReceivingAnswerModBus();
                    break;

                default:
                    result = false;
                    break;
            }

            return result;
        }

        private Boolean ReceivingAnswerModBus()
        {
            try
            { // logic determines end of modbus answer
                int chars2Read = mComObject.BytesToRead;
                if (chars2Read > 0)
                {
                    // Reads are clamped to the space left in AnswBuffer so extra bytes never
                    // overrun it; the answer length is fixed by the buffer size.
                    if (chars2Read + ModBusRxdPtr > mComHistoryEntry.AnswBuffer.Length)
                    {
                        chars2Read = mComHistoryEntry.AnswBuffer.Length - ModBusRxdPtr;
                    }

                    int charsRead = mComObject.Read(mComHistoryEntry.AnswBuffer, ModBusRxdPtr, chars2Read);
                    ModBusRxdPtr += charsRead;

                    // Any received byte restarts both the overall receive timeout and the silence
                    // timer.
                    mReceiveTimer = mComHistoryEntry.ReceiveTimeout;
                    mLastTick = DateTime.Now.Ticks;

                    ModBusSilentTimer = ModBusSilentTimeout;
                    ModBusLastTick = DateTime.Now.Ticks;
                }
                else
                {
                    mElapsedTime = GetElapsedTime(mLastTick);
                    if (mElapsedTime >= mReceiveTimer)
                    {
                        State = StateEnum.ReceviveTimeoutError;
                    }
                }

                if (State == StateEnum.ReceivingAnswer)
                {
                    IsEndOfModBusAnswer();
                }
            }
            catch (Exception ex)
            {
                Error = ex;
                // A read fault completes as SendTimeOut, not as a receive timeout.
                State = StateEnum.SendTimeoutError;
            }

            return (State == StateEnum.Complete);
        }

        private Boolean IsEndOfModBusAnswer()
        {
            // A 5 byte answer whose function code has the high bit set is the short exception
            // reply, completed as AccessDenied.
            if (ModBusRxdPtr == 5)
            { // test for error answer
                if (mComHistoryEntry.AnswBuffer[1] > 0x80)
                {
                    mComHistoryEntry.AnswString = string.Empty;
                    int i = 0;
                    foreach (var b in mComHistoryEntry.AnswBuffer)
                    {
                        mComHistoryEntry.AnswString += mComHistoryEntry.AnswBuffer[i++].ToString("X02");
                    }
                    mComHistoryEntry.Error = WSD9ComHistoryEntry.ComErrorEnum.AccessDenied;
                    State = StateEnum.Complete;
                }
            }
            else if (ModBusRxdPtr >= mComHistoryEntry.AnswBuffer.Length)
            {
                mComHistoryEntry.AnswString = string.Empty;
                int i = 0;
                foreach (var b in mComHistoryEntry.AnswBuffer)
                {
                    mComHistoryEntry.AnswString += mComHistoryEntry.AnswBuffer[i++].ToString("X02");
                }
                if (this.SerialPortError != AsyncComSerialPortError.None)
                {
                    mComHistoryEntry.Error = WSD9ComHistoryEntry.ComErrorEnum.ParityError;
                }
                State = StateEnum.Complete;
            }
            else
            {
                // With fewer bytes than the buffer holds, a silence of ModBusSilentTimeout ms
                // after the last byte ends the answer; before any byte arrives the silence timer
                // keeps restarting so only the receive timeout can end the wait.
                if (this.GetElapsedTime(ModBusLastTick) >= ModBusSilentTimeout)
                {
                    if (this.ModBusRxdPtr > 0)
                    {
                        mComHistoryEntry.AnswString = string.Empty;
                        int i = 0;
                        foreach (var b in mComHistoryEntry.AnswBuffer)
                        {
                            mComHistoryEntry.AnswString += mComHistoryEntry.AnswBuffer[i++].ToString("X02");
                        }
                        if (this.SerialPortError != AsyncComSerialPortError.None)
                        {
                            mComHistoryEntry.Error = WSD9ComHistoryEntry.ComErrorEnum.ParityError;
                        }
                        State = StateEnum.Complete;
                    }
                    else
                    {
                        ModBusLastTick = DateTime.Now.Ticks;
                    }
                }
            }
            return (State == StateEnum.Complete);
        }

        /// <summary>
        /// A text answer ends at the termination character, a binary one at BinaryAnswerLength
        /// characters; bytes after the end in the same read are still appended.
        /// </summary>
        private Boolean ReceivingAnswerSyrinexMassMeter()
        {
            try
            { // logic determines end of SYRINEX MM answer
                if (mComObject.BytesToRead > 0)
                {
                    while (mComObject.BytesToRead > 0)
                    {
                        int c = mComObject.ReadByte();
                        ComHistoryItem.AnswString += ((char)c).ToString();
                        if (mComHistoryEntry.Binary)
                        {
                            if (ComHistoryItem.AnswString.Length >= mComHistoryEntry.BinaryAnswerLength)
                            {
                                State = StateEnum.Complete;
                            }
                        }
                        else
                        {
                            if (c == mComHistoryEntry.AnswerTerminationCharacter)
                            {
                                State = StateEnum.Complete;
                            }
                        }
                    }

                    mReceiveTimer = mComHistoryEntry.ReceiveTimeout;
                    mLastTick = DateTime.Now.Ticks;
                    GetElapsedTime(mLastTick);
                }
                else if (mComHistoryEntry.Binary)
                {
                    mElapsedTime = GetElapsedTime(mLastTick);
                    if (mElapsedTime >= mReceiveTimer)
                    {
                        State = StateEnum.ReceviveTimeoutError;
                    }
                }
                else if (ComHistoryItem.AnswString.Contains(((char)mComHistoryEntry.AnswerTerminationCharacter).ToString()))
                {
                    State = StateEnum.Complete;
                }
                else if (WSD9Utility.lsCTo7bitASCIIString(ComHistoryItem.AnswString).Contains(((char)mComHistoryEntry.AnswerTerminationCharacter).ToString()))
                {
                    State = StateEnum.Complete;
                }
                else
                {
                    mElapsedTime = GetElapsedTime(mLastTick);
                    if (mElapsedTime >= mReceiveTimer)
                    {
                        State = StateEnum.ReceviveTimeoutError;
                    }
                }
            }
            catch (Exception ex)
            {
                Error = ex;
                State = StateEnum.ReceviveTimeoutError;
            }
            return (State == StateEnum.Complete);
        }

        /// <summary>
        /// Validate may change the result before Connected is set and the events are raised, so
        /// protocol checks decide success.
        /// </summary>
        private void Complete(WSD9ComHistoryEntry.ComErrorEnum result)
        {
            WSD9AsyncCommEventArgs wsd9ComEventArgs = new WSD9AsyncCommEventArgs();

            mComEndTick = DateTime.Now.Ticks;
            ComHistoryItem.Time = TimeSpan.FromTicks(mComEndTick - mComStartTick);
            wsd9ComEventArgs.Entry = ComHistoryItem;
            wsd9ComEventArgs.Result = result;

            mComHistoryEntry.Protocol.Validate(wsd9ComEventArgs);

            if (wsd9ComEventArgs.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                mComHistoryEntry.Transmitter.Connected = true;
                if (ComHistoryItem.Protocol != null)
                {
                    ComHistoryItem.Protocol.RaiseOnReceived(wsd9ComEventArgs.Entry);
                }
            }
            else
            {
                mComHistoryEntry.Transmitter.Connected = false;
                if (ComHistoryItem.Protocol != null)
                {
                    ComHistoryItem.Protocol.RaiseOnComError(wsd9ComEventArgs.Entry);
                }
            }

            State = StateEnum.Idle;
            // Only one callback is called: the transmitter callback wins over the user callback
            // when both are set.
            if (ComHistoryItem.OnCompleteTransmitter != null)
            {
                ComHistoryItem.OnCompleteTransmitter(this, wsd9ComEventArgs);
            }
            else if (ComHistoryItem.OnCompleteUser != null)
            {
                ComHistoryItem.OnCompleteUser(this, wsd9ComEventArgs);
            }
        }

        private void IsNewCommand()
        {
            SendCommand();
        }

        private Boolean ComOpen(WSD9ComHistoryEntry entry)
        {
            Boolean result = false;
            try
            {
                // Each changed setting closes the port first because these properties are changed
                // here only while it is closed.
                if (mComObject.BaudRate != entry.Transmitter.BaudRate)
                {
                    if (mComObject.IsOpen)
                    {
                        mComObject.Close();
                    }
                    mComObject.BaudRate = entry.Transmitter.BaudRate;
                }
                if (mComObject.DataBits != entry.Protocol.DataBits)
                {
                    if (mComObject.IsOpen)
                    {
                        mComObject.Close();
                    }
                    mComObject.DataBits = entry.Protocol.DataBits;
                }
                System.IO.Ports.Parity p = ConvertParity(entry.Protocol.Parity);
                if (mComObject.Parity != p)
                {
                    if (mComObject.IsOpen)
                    {
                        mComObject.Close();
                    }
                    mComObject.Parity = p;
                }
                if (mComObject.StopBits != entry.Protocol.StopBits)
                {
                    if (mComObject.IsOpen)
                    {
                        mComObject.Close();
                    }
                    mComObject.StopBits = entry.Protocol.StopBits;
                }
                if (mComObject.PortName != entry.Transmitter.ComPort)
                {
                    if (mComObject.IsOpen)
                    {
                        mComObject.Close();
                    }
                    mComObject.PortName = entry.Transmitter.ComPort;
                }

                if (!mComObject.IsOpen)
                {
                    // Code page 28591 maps each byte 0 to 255 to the same char, so single byte
                    // reads and writes keep every value.
                    mComObject.Encoding = System.Text.Encoding.GetEncoding(28591);
                    mComObject.ReadBufferSize = 17664;
                    mComObject.Open();
                }
                // ParityReplace 0 keeps bytes with parity errors as they arrived instead of
                // substituting a character.
                try
                {
                    if (mComObject.ParityReplace != 0)
                    {
                        mComObject.ParityReplace = 0;
                    }
                }
                catch (NotImplementedException)
                {
                    // Mono has no ParityReplace; the port is open and works without it.
                }
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        public System.IO.Ports.Parity ConvertParity(ComParity comParity)
        {
            System.IO.Ports.Parity p = System.IO.Ports.Parity.None;
            switch (comParity)
            {
                case ComParity.None:
                    p = System.IO.Ports.Parity.None;
                    break;

                case ComParity.Odd:
                    p = System.IO.Ports.Parity.Odd;
                    break;

                case ComParity.Even:
                    p = System.IO.Ports.Parity.Even;
                    break;

                default:
                    p = System.IO.Ports.Parity.None;
                    break;
            }
            return p;
        }

        /// <summary>
        /// Drops queued entries for the given transmitter with the given item id; all other
        /// entries are kept in their order.
        /// </summary>
        public int Remove(IWSD9Transmitter transmitter, WSD9Item item)
        {
            List<WSD9ComHistoryEntry> temp = new List<WSD9ComHistoryEntry>();
            bool discard = false;
            foreach (WSD9ComHistoryEntry entry in mFifo)
            {
                discard = false;
                if (entry.Transmitter.TxmTypeName == transmitter.TxmTypeName && entry.Transmitter.Index == transmitter.Index)
                {
                    if (entry.Item.ItemID == item.ItemID)
                    {
                        discard = true;
                    }
                }
                if (!discard)
                {
                    temp.Add(entry);
                }
            }
            mFifo.Clear();
            foreach (WSD9ComHistoryEntry entry in temp)
            {
                mFifo.Enqueue(entry);
            }

            return mFifo.Count;
        }

        /// <summary>
        /// Milliseconds since the current command started, truncated to int.
        /// </summary>
        public int GetElapsedTime()
        {
            long currentTick = DateTime.Now.Ticks;
            TimeSpan tp = TimeSpan.FromTicks(currentTick - this.mComStartTick);
            return (int)tp.TotalMilliseconds;
        }

        public int GetElapsedTime(long lastTick)
        {
            long currentTick = DateTime.Now.Ticks;
            TimeSpan tp = TimeSpan.FromTicks(currentTick - lastTick);
            return (int)tp.TotalMilliseconds;
        }

        public void Reset()
        {
            mTimer.Stop();
            mFifo.Clear();
            State = StateEnum.Idle;
        }

        private void mComObject_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            int a = (int)e.EventType;

            // Only the first matching flag is kept, in the order parity, frame, overrun, TX full,
            // RX over.
            if ((a & (int)SerialError.RXParity) > 0)
            {
                this.SerialPortError = AsyncComSerialPortError.RXParity;
            }
            else if ((a & (int)SerialError.Frame) > 0)
            {
                this.SerialPortError = AsyncComSerialPortError.Frame;
            }
            else if ((a & (int)SerialError.Overrun) > 0)
            {
                this.SerialPortError = AsyncComSerialPortError.Overrun;
            }
            else if ((a & (int)SerialError.TXFull) > 0)
            {
                this.SerialPortError = AsyncComSerialPortError.TXFull;
            }
            else if ((a & (int)SerialError.RXOver) > 0)
            {
                this.SerialPortError = AsyncComSerialPortError.RXOver;
            }
        }
    }
}
