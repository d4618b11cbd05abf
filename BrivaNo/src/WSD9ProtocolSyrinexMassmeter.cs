/*
 * Builds the serial request frames for a mass meter protocol: read an item, read the display, read
 * the data logger, and write an item. Each request is packed into a WSD9ComHistoryEntry and handed
 * to the transmitter's ComServer. When the answer comes back, Validate runs ProcessAnswer, a
 * character state machine that checks the frame. It then runs ConvertAnswer, which splits the data
 * field into the item's variables, and records the entry in the shared history. StartCharacter and
 * AnswerTerminationCharacter are used both to build frames and to parse answers, so changing
 * either one affects both directions. Every request method sets CommandType and stores any caught
 * exception in Error.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using TelsaVan;

namespace BrivaNo
{
    /// <summary>
    /// ALLEDEX MassMeter protocol.
    /// </summary>
    public class WSD9ProtocolSyrinexMassmeter : IWSD9Protocol
    {
        #region "Declarations"

        /// <summary>
        /// Parser states in the order a normal answer walks through them: SOH, address, two error
        /// digits, two item digits, bank digit, data, terminator. Idle is where a rejected
        /// character leaves the parser.
        /// </summary>
        public enum ComStateEnum { Idle, SOH, ComAddress, ErrorHigh, ErrorLow, ItemIDHigh, ItemIDLow, ItemBank, DataBytes, EOT, Ready }
        /// <summary>
        /// The enum values are the ASCII command letters placed in the frame, so casting a member
        /// to char gives the byte that is sent.
        /// </summary>
        public enum CommandLetterEnum { ReadCommand = 'A', WriteCommand = 'W', DisplayCommand = 'D', ReadDataLoggerCommand = 'M' }
        /// <summary>
        /// Bit flags for the error byte in an answer. NoAnswer (-1) sits outside the flag range. In
        /// the code shown, only SensorError is tested, in ProcessDataBytes.
        /// </summary>
        public enum TxmAnswerErrorEnum { NoAnswer = -1, None = 0, LowLimit = 1, HighLimit = 2, Level_3 = 4, Level_4 = 8, OutputLimit_1 = 16, OutputLimit_2 = 32, SensorError = 64, MeasurementError = 128 }

        /// <summary>
        /// History that Validate updates with every finished entry, whatever its outcome.
        /// </summary>
        private WSD9ComHistory mComHistory;
        private string mName = "ALLEDEX Massmeter";
        /// <summary>
        /// Holds only the most recent exception caught by a request method. It is not cleared when
        /// a later call succeeds.
        /// </summary>
        private Exception mError;
        private ComParity mParity;
        private int mDataBits = 8;
        private StopBits mStopBits = StopBits.One;
        /// <summary>
        /// Frame terminator, 13 (ASCII CR) by default. It ends every request, and ProcessDataBytes
        /// waits for it in answers.
        /// </summary>
        private int mAnswerTerminationCharacter = 13;
        /// <summary>
        /// Frame start, 1 (ASCII SOH) by default. It opens every request, and ProcessSOH expects it
        /// as the first answer character.
        /// </summary>
        private int mStartCharacter = 1;
        /// <summary>
        /// Copied into every entry this protocol creates.
        /// </summary>
        private string mComSettings = string.Empty;
        private WSD9Protocols mParent;
        private int mIndex;

        public const string strDisplayName = "ALLEDEX Massmeter";

        #endregion

        #region "Methods"

        /// <summary>
        /// The history passed in is the one Validate writes to. CommandType starts as UnkownCommand
        /// until the first request sets it.
        /// </summary>
        public WSD9ProtocolSyrinexMassmeter(WSD9ComHistory comHistory)
        {
            mComHistory = comHistory;
            this.CommandType = TelsaVan.CommandTypeEnum.UnkownCommand;
        }

        /// <summary>
        /// Passes onComplete as the user callback and leaves the transmitter callback and itemUser
        /// null.
        /// </summary>
        public bool ReadTxm(IWSD9Transmitter transmitter, WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {
            return ReadTxm(transmitter, item, null, null, onComplete);
        }

        /// <summary>
        /// Fills an entry for an 'A' read and queues it. Returns true once Execute has been called
        /// without throwing, which says nothing about the answer. Any exception is stored in Error
        /// and gives false.
        /// </summary>
        public bool ReadTxm(IWSD9Transmitter transmitter, WSD9Item item, WSD9Item itemUser, WSD9AsyncCom.OnCompleteEventHandler onCompleteTransmitter, WSD9AsyncCom.OnCompleteEventHandler onCompleteUser)
        {
            bool result = false;
            try
            {
                WSD9ComHistoryEntry entry = new WSD9ComHistoryEntry();

                this.CommandType = TelsaVan.CommandTypeEnum.ReadCommand;
                // The item stays dirty until ConvertAnswer succeeds on the answer.
                item.Dirty = true;
                entry.Item = item;
                entry.ItemUser = itemUser;
                entry.Transmitter = transmitter;
                entry.CmdData = string.Empty;
                // ItemID is split into a bank and an item within the bank. For example, 419 gives
                // bank 1 and item 163 (0xA3). ProcessItem recombines them as bank*256+item to
                // check the answer.
                entry.CmdBankID = item.ItemID / 256;
                entry.CmdItemID = item.ItemID % 256;
                entry.CmdLetter = (char)CommandLetterEnum.ReadCommand;
                entry.CmdTxmAddress = transmitter.ComAddress;
                entry.ComSettings = mComSettings;
                entry.Protocol = this;
                entry.OnCompleteUser = onCompleteUser;
                entry.OnCompleteTransmitter = onCompleteTransmitter;
                // Frame layout: start char, address + 0x30 as one char, letter, item as two hex
                // digits, bank as one hex digit, terminator. Address 5 and item 419 give SOH '5'
                // 'A' "A3" "1" CR.
                entry.CmdString = string.Format("{0}{1}{2}{3:X02}{4:X01}{5}", (char)mStartCharacter, (char)(entry.CmdTxmAddress + (byte)0x30), entry.CmdLetter, entry.CmdItemID, entry.CmdBankID, (char)mAnswerTerminationCharacter);
                // Execution is asynchronous. Validate is the step that interprets the answer.
                transmitter.ComServer.Execute(entry, WSD9AsyncCom.ModeEnum.SyrinexMassMeter);
                result = true;
            }
            catch (Exception ex)
            { mError = ex; result = false; }
            return result;
        }

        /// <summary>
        /// Passes onComplete as the transmitter callback with no user callback, which is the
        /// opposite order from the short ReadTxm overload.
        /// </summary>
        public bool ReadDisplay(IWSD9Transmitter transmitter, WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {
            return ReadDisplay(transmitter, onComplete, null);
        }

        /// <summary>
        /// Sends a 'D' frame that carries no item or bank. The answer is parsed without error or
        /// item fields, and ConvertAnswer leaves the variables untouched.
        /// </summary>
        public bool ReadDisplay(IWSD9Transmitter transmitter, WSD9AsyncCom.OnCompleteEventHandler onCompleteTransmitter, WSD9AsyncCom.OnCompleteEventHandler onCompleteUser)
        {
            bool result = false;
            try
            {
                WSD9ComHistoryEntry entry = new WSD9ComHistoryEntry();

                this.CommandType = TelsaVan.CommandTypeEnum.ReadCommand;
                // The entry is bound to the transmitter's first item, so Items must not be empty.
                entry.Item = transmitter.Items[0];
                entry.ItemUser = null;
                entry.Transmitter = transmitter;
                entry.CmdData = string.Empty;
                entry.CmdBankID = 0;
                entry.CmdItemID = 0;
                entry.CmdLetter = (char)CommandLetterEnum.DisplayCommand;
                entry.CmdTxmAddress = transmitter.ComAddress;
                entry.ComSettings = mComSettings;
                entry.Protocol = this;
                entry.OnCompleteUser = onCompleteUser;
                entry.OnCompleteTransmitter = onCompleteTransmitter;
                // Frame is start char, address char, 'D', terminator; for address 2 that is SOH
                // '2' 'D' CR.
                entry.CmdString = string.Format("{0}{1}{2}{3}", (char)mStartCharacter, (char)(entry.CmdTxmAddress + (byte)0x30), entry.CmdLetter, (char)mAnswerTerminationCharacter);
                transmitter.ComServer.Execute(entry, WSD9AsyncCom.ModeEnum.SyrinexMassMeter);
                result = true;
            }
            catch (Exception ex)
            { mError = ex; result = false; }

            return result;
        }

        public bool ReadDataLogger(IWSD9Transmitter transmitter, uint controlWord, WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {
            return ReadDataLogger(transmitter, controlWord, onComplete, null);
        }

        /// <summary>
        /// Sends an 'M' frame carrying a 16-bit control word. The answer is read as a fixed-length
        /// binary block rather than through the terminator.
        /// </summary>
        public bool ReadDataLogger(IWSD9Transmitter transmitter, uint controlWord, WSD9AsyncCom.OnCompleteEventHandler onCompleteTransmitter, WSD9AsyncCom.OnCompleteEventHandler onCompleteUser)
        {
            bool result = false;
            try
            {
                WSD9ComHistoryEntry entry = new WSD9ComHistoryEntry();

                this.CommandType = TelsaVan.CommandTypeEnum.ReadCommand;
                entry.Item = transmitter.Items[0];
                entry.ItemUser = null;
                entry.Transmitter = transmitter;
                entry.CmdData = string.Empty;
                entry.CmdBankID = 0;
                entry.CmdItemID = 0;
                entry.CmdLetter = (char)CommandLetterEnum.ReadDataLoggerCommand;
                entry.CmdTxmAddress = transmitter.ComAddress;
                entry.ComSettings = mComSettings;
                entry.Protocol = this;
                entry.OnCompleteUser = onCompleteUser;
                entry.OnCompleteTransmitter = onCompleteTransmitter;
                // Binary together with BinaryAnswerLength tells the com server how many bytes to
                // wait for. Control word 0 expects 16384 bytes, and every other word, including
                // 0xFFFF, expects 2.
                entry.Binary = true;
                switch (controlWord)
                {
                    // Read the first 16384 bytes for display at index=0
                    case 0x0000:
                        entry.BinaryAnswerLength = 16384;
                        break;

                    // Clear data -> buffer empty
                    case 0xFFFF:
                        entry.BinaryAnswerLength = 2;
                        break;

                    default:
                        entry.BinaryAnswerLength = 2;
                        break;
                }
                // The control word is written as four hex digits. For example, 0xFFFF gives SOH
                // addr 'M' "FFFF" CR.
                entry.CmdString = string.Format("{0}{1}{2}{3:X04}{4}", (char)mStartCharacter, (char)(entry.CmdTxmAddress + (byte)0x30), entry.CmdLetter, controlWord, (char)mAnswerTerminationCharacter);
                transmitter.ComServer.Execute(entry, WSD9AsyncCom.ModeEnum.SyrinexMassMeter);
                result = true;
            }
            catch (Exception ex)
            { mError = ex; result = false; }

            return result;
        }

        /// <summary>
        /// Like the short ReadTxm, onComplete is used as the user callback.
        /// </summary>
        public bool WriteTxm(IWSD9Transmitter transmitter, WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {
            return WriteTxm(transmitter, item, null, null, onComplete);
        }

        /// <summary>
        /// Builds a 'W' frame whose data field comes from the item's current variable values.
        /// Returns false without sending if those values cannot be encoded.
        /// </summary>
        public bool WriteTxm(IWSD9Transmitter transmitter, WSD9Item item, WSD9Item itemUser, WSD9AsyncCom.OnCompleteEventHandler onCompleteTransmitter, WSD9AsyncCom.OnCompleteEventHandler onCompleteUser)
        {
            bool result = false;
            try
            {
                WSD9ComHistoryEntry entry = new WSD9ComHistoryEntry();

                this.CommandType = TelsaVan.CommandTypeEnum.WriteCommand;

                item.Dirty = true;
                entry.Item = item;
                entry.ItemUser = itemUser;
                entry.Transmitter = transmitter;
                entry.CmdData = string.Empty;
                entry.CmdBankID = item.ItemID / 256;
                entry.CmdItemID = item.ItemID % 256;
                entry.CmdLetter = (char)CommandLetterEnum.WriteCommand;
                entry.CmdTxmAddress = transmitter.ComAddress;
                entry.ComSettings = mComSettings;
                entry.Protocol = this;
                entry.OnCompleteUser = onCompleteUser;
                entry.OnCompleteTransmitter = onCompleteTransmitter;
                // When encoding fails, the method returns false without queuing anything. Error is
                // not set in this case, and ConvertCommand has already left the item dirty.
                if (!ConvertCommand(entry))
                    return result;

                // Same layout as a read, with CmdData inserted before the terminator. A single
                // byte variable holding 10 for item 5 in bank 0 gives "...W" "05" "0" "0A" CR.
                entry.CmdString = string.Format("{0}{1}{2}{3:X02}{4:X01}{5}{6}", (char)mStartCharacter, (char)(entry.CmdTxmAddress + (byte)0x30), entry.CmdLetter, entry.CmdItemID, entry.CmdBankID, entry.CmdData, (char)mAnswerTerminationCharacter);
                transmitter.ComServer.Execute(entry, WSD9AsyncCom.ModeEnum.SyrinexMassMeter);

                result = true;
            }
            catch (Exception ex)
            { mError = ex; result = false; }

            return result;
        }

        /// <summary>
        /// The answer is parsed first and converted only when parsing succeeded. A conversion
        /// failure is reported as DataLength. The history entry is updated in every case,
        /// including timeouts.
        /// </summary>
        public bool Validate(WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            bool result = false;
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // ProcessAnswer sets e.Entry.Error itself, so on failure that value is copied into
                // e.Result.
                result = ProcessAnswer(e.Entry);
                if (result)
                {
                    result = ConvertAnswer(e);
                    if (!result)
                    {
                        // Variable error (Convert answer not successful)
                        e.Entry.Error = WSD9ComHistoryEntry.ComErrorEnum.DataLength;
                        e.Result = WSD9ComHistoryEntry.ComErrorEnum.DataLength;
                    }
                }
                else
                    // Synchrone answer error (Wrong answer received from transmitter)
                    e.Result = e.Entry.Error;
            }
            else
            {
                // Any non-Ok result from the com layer leaves both items dirty and the method
                // returns false.
                if (e.Entry.Item != null)
                    e.Entry.Item.Dirty = true;
                // Timeout / No answer
                if (e.Entry.ItemUser != null)
                    e.Entry.ItemUser.Dirty = true;
            }

            mComHistory.Update(e.Entry);

            return result;
        }

        /// <summary>
        /// Extracts the protocol data (AnswAddress, AnswData, AnswError, AnswString, AnswItemID) from the answer string (ProcessAnswer).
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        public bool ProcessAnswer(WSD9ComHistoryEntry entry)
        {
            // Resets the answer fields, then feeds each answer character to the state handler for
            // the current state. The loop stops as soon as a handler returns false.
            bool result = false;
            // An empty answer string is treated as ShortTxmAnswer, and every answer field is reset to
            // its "not received" value.
            if (entry.AnswString.Length == 0)
            {
                entry.AnswAddress = -1;
                entry.AnswData = string.Empty;
                entry.AnswError = -1;
                entry.AnswItemID = -1;
                entry.AnswString = string.Empty;
                // No answer at all.
                entry.Error = WSD9ComHistoryEntry.ComErrorEnum.ShortTxmAnswer;

                return result;
            }

            // Parsing starts at SOH, so the first character must be the start character.
            ComStateEnum comState = ComStateEnum.SOH;
            entry.AnswAddress = -1;
            entry.AnswData = string.Empty;
            entry.AnswError = -1;
            entry.AnswItemID = -1;
            string chunk = string.Empty;

            foreach (char readChar in entry.AnswString)
            {
                bool exitLoop = true;

                // Only the low seven bits are compared. For example, 0x8D is treated as 0x0D (the
                // terminator), but display data keeps the unmasked readChar.
                byte readByte = (byte)(readChar & (char)0x7F);

                switch (comState)
                {
                    case ComStateEnum.SOH:
                        exitLoop = ProcessSOH(out comState, entry, readByte);
                        break;

                    case ComStateEnum.ComAddress:
                        exitLoop = ProcessComAddress(out comState, entry, readByte);
                        // Display answers carry no error or item fields, so after the address the
                        // parser goes straight to data. For other commands it goes to ErrorHigh.
                        if (entry.CmdLetter == (char)CommandLetterEnum.DisplayCommand)
                        {
                            // Step over error and itemID
                            comState = ComStateEnum.DataBytes;
                        }
                        break;

                    // The two error characters are gathered in chunk and converted as one hex byte
                    // in ProcessError.
                    case ComStateEnum.ErrorHigh:
                        chunk = string.Empty;
                        chunk += readChar;
                        comState = ComStateEnum.ErrorLow;
                        break;

                    case ComStateEnum.ErrorLow:
                        chunk += readChar;
                        exitLoop = ProcessError(out comState, entry, chunk);
                        break;

                    case ComStateEnum.ItemIDHigh:
                        chunk = string.Empty;
                        chunk += readChar;
                        comState = ComStateEnum.ItemIDLow;
                        break;

                    // The second item digit is appended. The pair stays in chunk until the bank
                    // character arrives.
                    case ComStateEnum.ItemIDLow:
                        chunk += readChar;
                        comState = ComStateEnum.ItemBank;
                        break;

                    case ComStateEnum.ItemBank:
                        exitLoop = ProcessItem(out comState, entry, chunk, readByte);
                        break;

                    case ComStateEnum.DataBytes:
                        exitLoop = ProcessDataBytes(out comState, entry, readByte, readChar);
                        break;

                    // Reached only when characters follow the terminator after non-empty data. The
                    // first such character marks the answer Ok and parsing stops.
                    case ComStateEnum.EOT:
                    case ComStateEnum.Ready:
                        /// Answer is ok!
                        entry.Error = WSD9ComHistoryEntry.ComErrorEnum.Ok;
                        exitLoop = false;
                        break;

                    case ComStateEnum.Idle:
                        break;

                    default:
                        entry.Error = WSD9ComHistoryEntry.ComErrorEnum.UnkownError;
                        exitLoop = false;
                        break;
                }

                if (!exitLoop)
                    break;
            }

            // The result is read from entry.Error, so a path that stops without setting Error
            // keeps whatever value Error held before parsing.
            if (entry.Error == WSD9ComHistoryEntry.ComErrorEnum.Ok)
                result = true;
            else
                result = false;

            return result;
        }

        /// <summary>
        /// Accepts only the configured start character. Anything else sets Idle and stops parsing.
        /// </summary>
        private bool ProcessSOH(out ComStateEnum comState, WSD9ComHistoryEntry entry, byte value)
        {
            if (value == StartCharacter)
            {
                entry.AnswData = string.Empty;
                comState = ComStateEnum.ComAddress;
                return true;
            }

            comState = ComStateEnum.Idle;
            return false;
        }

        /// <summary>
        /// Turns the address character back into a number by subtracting 0x30. For example, '5'
        /// gives 5 and 'A' (0x41) gives 17. Characters below '0' stop parsing.
        /// </summary>
        private bool ProcessComAddress(out ComStateEnum comState, WSD9ComHistoryEntry entry, byte value)
        {
            bool result = false;
            const byte ascii0 = (byte)0x30;
            const byte asciiO = (byte)0x4F;
            if (value < ascii0)
                comState = ComStateEnum.Idle;
            else
            {
                byte comAddress = (byte)(value - ascii0);
                // With the seven-bit mask the largest value here is 0x7F - 0x30 = 0x4F, so every
                // character from '0' upward passes this check.
                if (comAddress <= asciiO)
                {
                    entry.AnswAddress = comAddress;
                    comState = ComStateEnum.ErrorHigh;
                    return true;
                }
                else
                    comState = ComStateEnum.Idle;
            }
            return result;
        }

        /// <summary>
        /// Parses two characters as a hex byte, for example "40" to 64 (SensorError). Non-hex text
        /// throws inside Convert.ToByte and stops parsing without setting entry.Error.
        /// </summary>
        private bool ProcessError(out ComStateEnum comState, WSD9ComHistoryEntry entry, string value)
        {
            bool result = false;
            try
            {
                entry.AnswError = Convert.ToByte(value, 16);
                comState = ComStateEnum.ItemIDHigh;
                result = true;
            }
            catch
            {
                comState = ComStateEnum.Idle;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the answered item ID from two hex digits and a bank character, then checks it
        /// against the request before allowing the data bytes.
        /// </summary>
        private bool ProcessItem(out ComStateEnum comState, WSD9ComHistoryEntry entry, string value, int bank)
        {
            bool result = false;
            try
            {
                const int bankOffset = 0x30;
                const int bankMultiplyer = 0x100;
                int bankFactor = 0;
                if (bank > bankOffset)
                {
                    bankFactor = bank - bankOffset;
                    if (bank >= 'A')
                        bankFactor = bank - 'A' + 10;
                    // The bank character is a hex digit ('0'-'9' or 'A'-'F'), and each bank step
                    // adds 256. For example, "A3" with bank '1' gives 0xA3 + 1*256 = 419. A bank
                    // character at or below '0' adds nothing.
                    entry.AnswItemID = Convert.ToByte(value, 16) + bankFactor * bankMultiplyer;
                }
                else
                    entry.AnswItemID = Convert.ToByte(value, 16);

                // The answer is accepted only if its item matches the requested bank*256+item, its
                // address matches the sent address, and the transmitter knows the item. Each
                // failing check ends parsing with ShortTxmAnswer.
                if ((entry.CmdBankID * 256 + entry.CmdItemID) != entry.AnswItemID)
                {
                    comState = ComStateEnum.Idle;
                    entry.Error = WSD9ComHistoryEntry.ComErrorEnum.ShortTxmAnswer;
                    result = false;
                }
                else if (entry.CmdTxmAddress != entry.AnswAddress)
                {
                    comState = ComStateEnum.Idle;
                    entry.Error = WSD9ComHistoryEntry.ComErrorEnum.ShortTxmAnswer;
                    result = false;
                }
                else if (entry.Transmitter.Items.GetItem(entry.AnswItemID) == null)
                {
                    comState = ComStateEnum.Idle;
                    // Wrong item ID
                    entry.Error = WSD9ComHistoryEntry.ComErrorEnum.ShortTxmAnswer;
                    result = false;
                }
                else
                {
                    comState = ComStateEnum.DataBytes;
                    result = true;
                }
            }
            catch
            {
                comState = ComStateEnum.Idle;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Appends characters to AnswData until the terminator. At the terminator, the answer is Ok
        /// only when some data arrived.
        /// </summary>
        private bool ProcessDataBytes(out ComStateEnum comState, WSD9ComHistoryEntry entry, byte readByte, char readChar)
        {
            bool result = false;
            if (readByte == AnswerTerminationCharacter)
            {
                comState = ComStateEnum.EOT;
                // An empty data field is reported as UnkownError when the sensor-error bit
                // (64) is set in AnswError, otherwise as DataLength. Either way the answer
                // counts as failed.
                if (entry.AnswData.Length == 0)
                {
                    if ((entry.AnswError & (int)TxmAnswerErrorEnum.SensorError) == (int)TxmAnswerErrorEnum.SensorError)
                        entry.Error = WSD9ComHistoryEntry.ComErrorEnum.UnkownError;
                    else
                        // Answer contains no data
                        entry.Error = WSD9ComHistoryEntry.ComErrorEnum.DataLength;
                }
                else
                {
                    /// Answer is ok!
                    entry.Error = WSD9ComHistoryEntry.ComErrorEnum.Ok;
                    result = true;
                }
            }
            else
            {
                comState = ComStateEnum.DataBytes;
                result = true;
                // Display data keeps the raw character including bit 7. All other answers store
                // the seven-bit value.
                if (entry.CmdLetter == (char)CommandLetterEnum.DisplayCommand)
                    entry.AnswData += readChar;
                else
                    entry.AnswData += ((char)readByte).ToString();
            }
            return result;
        }

        /// <summary>
        /// Converts the entry.AnswData into values of the corresponding variables.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool ConvertAnswer(WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // An empty data field and a display answer both return true without touching the
            // variables, but an empty field also leaves the item dirty.
            bool result = true;

            string answerData = e.Entry.AnswData;
            WSD9Item item = e.Entry.Item;
            IWSD9Transmitter txm = e.Entry.Transmitter;
            if (answerData == string.Empty)
            {
                item.Dirty = true;
                return result;
            }

            if (e.Entry.CmdLetter == (char)CommandLetterEnum.DisplayCommand)
                return true;

            object value = null;
            foreach (WSD9Variable variable in item.Variables)
            {
                // Items with several variables skip the variable with VarID 0 and convert the
                // others. Each one consumes its own number of characters from the front of
                // answerData, in the collection's iteration order.
                if (item.Variables.Count > 1)
                {
                    if (variable.VarID > 0)
                    {
                        // A null value marks failure, but the loop goes on, so later variables can
                        // still be assigned.
                        value = ConvertAnswerVariableValue(txm, item, variable.VarID, ref answerData);
                        if (value == null)
                        {
                            result = false;
                        }
                        else
                        {
                            variable.Value = value;
                        }
                    }
                }
                else
                {
                    value = ConvertAnswerVariableValue(txm, item, 0, ref answerData);
                    if (value == null)
                    {
                        result = false;
                    }
                    else
                    {
                        variable.Value = value;
                    }
                }
            }

            // The item is dirty if any variable failed to convert.
            item.Dirty = !result;

            return result;
        }

        /// <summary>
        /// Encodes the item's variable values as hex text into entry.CmdData. Returns false, with
        /// the item dirty, if any value cannot be encoded.
        /// </summary>
        public bool ConvertCommand(WSD9ComHistoryEntry entry)
        {
            string VariableCommandData = string.Empty;
            bool result = false;
            entry.CmdData = string.Empty;
            IWSD9Transmitter txm = entry.Transmitter;
            WSD9Item item = entry.Item;

            // A single-variable item sends variable 0. Otherwise variables 1 to Count-1 are
            // concatenated in index order, and variable 0 is skipped, as in ConvertAnswer.
            if (item.Variables.Count == 1)
            {
                if (!ConvertCommandVariableValue(txm, item, 0, ref VariableCommandData))
                {
                    result = false;
                }
                else
                {
                    entry.CmdData = VariableCommandData;
                    result = true;
                }
            }
            else
            {
                // Stops at the first variable that fails. With no variables at all, the loop never
                // runs and result stays false.
                for (int i = 1 ; i < item.Variables.Count ; i++)
                {
                    VariableCommandData = string.Empty;
                    if (!ConvertCommandVariableValue(txm, item, i, ref VariableCommandData))
                    {
                        result = false;
                        break;
                    }
                    else
                    {
                        entry.CmdData += VariableCommandData;
                        result = true;
                    }
                }
            }

            // Success clears the dirty flag that WriteTxm set just before this call.
            if (result)
                item.Dirty = false;
            else
                item.Dirty = true;

            return result;
        }

        /// <summary>
        /// Takes this variable's share of characters off the front of answerData and turns it into
        /// a value of the variable's data type. Returns null on failure; the trimmed remainder is
        /// passed back by ref.
        /// </summary>
        private object ConvertAnswerVariableValue(IWSD9Transmitter transmitter, WSD9Item item, int variableID, ref string answerData)
        {
            object value = null;
            string converted = string.Empty;
            if ((transmitter == null) || (item == null) || (answerData == string.Empty))
            {
                return value;
            }

            WSD9Variable variable = item.Variables.GetVariable(variableID);
            // The chunk length comes from GetCommLength, so the lengths here must match the type
            // names used in the switch below.
            int serialBytes = GetCommLength(variable, transmitter.DataTypes);
            WSD9DataType dataType = transmitter.DataTypes.GetDataType(variable.ItemDataType);
            // Get bytes that correspond to a variable value from answer string
            converted = GetChunk(ref answerData, serialBytes);

            // Type names are matched case-insensitively after trimming. Here "uint" is 16 bits
            // (ushort, 4 hex chars) and "ulong" is 32 bits (uint, 8 hex chars).
            switch (dataType.TypeName.ToLower().Trim())
            {
                case "byte":
                    byte byteValue = 0;
                    if (WSD9Utility.lsTryToByte(converted, ref byteValue))
                    {
                        value = (byte)byteValue;
                    }
                    else
                    {
                        value = null;
                    }
                    break;
                case "uint":
                    ushort shortValue = 0;
                    if (WSD9Utility.lsTryToUInt16(converted, ref shortValue))
                    {
                        value = (ushort)shortValue;
                    }
                    else
                    {
                        value = null;
                    }
                    break;
                case "ulong":
                    uint intValue = 0;
                    if (WSD9Utility.lsTryToUInt32(converted, ref intValue))
                    {
                        value = (uint)intValue;
                    }
                    else
                    {
                        value = null;
                    }
                    break;
                // A float that cannot be parsed becomes 0f rather than null, so it does not count
                // as a conversion failure in ConvertAnswer.
                case "float":
                    WSD9FloatConverter converter = new WSD9FloatConverter();
                    float floatValue;
                    if (converter.TryToFloat(converted, out floatValue))
                    {
                        value = (float)floatValue;
                    }
                    else
                    {
                        value = 0f;
                    }
                    break;
                // The error list is looked up by variable.List and may be null, in which case only
                // the timestamp is formatted.
                case "errhist":
                    value = ConvertAswerErrorHistory(transmitter.Lists.GetList(variable.List), converted);
                    break;
                case "string":
                default:
                    value = converted;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Decodes a 14-character history record: DDMMYYhhmmss followed by a two-digit hex error
        /// code. Returns text made of the localized date and time, plus the list title for that
        /// code when one is found.
        /// </summary>
        private object ConvertAswerErrorHistory(WSD9List list, string value)
        {
            // Clear error history: 00000000000000
            if (value == "00000000000000")
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            try
            {
                // DD
                int day = WSD9Utility.lsCInt(value.Substring(0, 2));
                // MM
                int month = WSD9Utility.lsCInt(value.Substring(2, 2));
                // YY
                int year = WSD9Utility.lsCInt(String.Format("20{0}", value.Substring(4, 2)));
                // hh
                int hour = WSD9Utility.lsCInt(value.Substring(6, 2));
                // mm
                int minute = WSD9Utility.lsCInt(value.Substring(8, 2));
                // ss
                int seconds = WSD9Utility.lsCInt(value.Substring(10, 2));

                // Invalid fields, such as month 13, throw here and end up as "Data error".
                DateTime dt = new DateTime(year, month, day, hour, minute, seconds);
                // The timestamp is formatted with the culture named by the host language ID.
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(WSD9Utility.HostLanguage.ID);
                sb.Append(dt.ToString(ci.DateTimeFormat));

                string str = string.Empty;
                if (list != null)
                {
                    // The last two characters are a hex byte; for example, "1A" gives error code
                    // 26, which is used to look up the list element.
                    int errorCode = Convert.ToByte(value.Substring(12, 2), 16);
                    str = list.ListElements.GetElement(errorCode).Title;
                }
                if (!string.IsNullOrEmpty(str))
                    sb.AppendFormat(", {0}", str);
            }
            catch
            {
                // Any exception from substring, parsing, date construction or list lookup replaces
                // the whole result with this text.
                sb = new StringBuilder("Data error");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Encodes one variable's value as the fixed-width hex text that GetCommLength expects.
        /// Returns false when the transmitter, item, variable or value is null, or when float
        /// conversion fails.
        /// </summary>
        private bool ConvertCommandVariableValue(IWSD9Transmitter transmitter, WSD9Item item, int variableID, ref string commandData)
        {
            bool result = false;
            if ((transmitter == null) || (item == null))
            {
                return result;
            }

            WSD9Variable variable = item.Variables.GetVariable(variableID);
            if ((variable == null) || (variable.Value == null))
            {
                return result;
            }
            object value = variable.Value;
            WSD9DataType dataType = transmitter.DataTypes.GetDataType(variable.ItemDataType);
            // The widths match GetCommLength: byte 2, uint 4, ulong 8 hex characters. For example,
            // 300 as "uint" becomes "012C".
            switch (dataType.TypeName.ToLower().Trim())
            {
                case "byte":
                    byte byteValue = WSD9Utility.lsCByte(value.ToString());
                    commandData = string.Format("{0:X2}", byteValue);
                    result = true;
                    break;
                case "uint":
                    // "uint" is parsed as a uint but printed with X4, so only values up to 0xFFFF
                    // fit in four digits.
                    uint shortValue = WSD9Utility.lsCUint(value.ToString());
                    commandData = string.Format("{0:X4}", shortValue);
                    result = true;
                    break;
                case "ulong":
                    uint intValue = WSD9Utility.lsCUint(value.ToString());
                    commandData = string.Format("{0:X8}", intValue);
                    result = true;
                    break;
                case "float":
                    WSD9FloatConverter converter = new WSD9FloatConverter();
                    result = converter.TryToHextString(value.ToString(), out commandData);
                    break;
                case "errhist":
                    // Writing an error history always sends fourteen zeros.
                    // ConvertAswerErrorHistory reads the same pattern back as an empty (cleared)
                    // history.
                    commandData = "00000000000000";
                    result = true;
                    break;
                case "string":
                default:
                    // The value must be a string here. Any other type throws InvalidCastException,
                    // which WriteTxm catches and stores in Error.
                    commandData = (string)value;
                    result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Cuts a chunk out of a string, identified by its starting character position and length. The chunk is removed from the original string.
        /// </summary>
        /// <param name="value">The string.</param>
        /// <param name="charCount">Length of chunk.</param>
        /// <returns>           the chunk; otherwise empty.
        ///                     value = remained string , otherwise empty.
        ///                     </returns>
        public string GetChunk(ref string value, int charCount)
        {
            string result = string.Empty;
            // A request longer than the text returns all of it and leaves value empty. For
            // example, "ABCDEF" with 4 returns "ABCD" and leaves "EF".
            if (charCount > (value.Length))
            {
                result = value;
                value = string.Empty;
            }
            else if ((value.Length) > 0)
            {
                result = value.Substring(0, charCount);
                string tempStr = value.Substring(charCount, value.Length - charCount);
                value = tempStr;
            }
            else
            {
                value = string.Empty;
                result = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Sums the number of answer characters needed by each field of the variable's data type.
        /// Returns -1 if the variable or type collection is null.
        /// </summary>
        public int GetCommLength(WSD9Variable variable, WSD9DataTypes dataTypes)
        {
            int commLength = 0;
            if ((variable == null) || (dataTypes == null))
            { return -1; }

            WSD9DataType dataType = dataTypes.GetDataType(variable.ItemDataType);
            // A type with two fields, byte and float, needs 2 + 8 = 10 characters.
            foreach (WSD9DataTypeField field in dataType.Fields)
            {
                switch (field.TypeName.ToLower().Trim())
                {
                    case "byte":
                        commLength += 2; break;
                    case "uint":
                        commLength += 4; break;
                    case "ulong":
                        commLength += 8; break;
                    case "float":
                        commLength += 8; break;
                    case "errhist":
                        commLength += 14; break;
                    case "string":
                    default:
                        // String fields have no fixed width. Variable 0 takes the length from its
                        // Parent.Parent, and other variables take it from Decimals.
                        if (variable.VarID == 0)
                            commLength += variable.Parent.Parent.Length;
                        else
                            commLength += variable.Decimals;
                        break;
                }
            }
            return commLength;
        }

        /// <summary>
        /// Returns the character count for an item's answer data, or -1 if the item or its
        /// transmitter is null.
        /// </summary>
        public int GetCommLength(WSD9Item item)
        {
            int commLength = 0;
            if (item == null)
            { return -1; }

            // The item's grandparent must be the transmitter. An object of another type makes this
            // cast throw.
            IWSD9Transmitter txm = (IWSD9Transmitter)item.Parent.Parent;
            if (txm == null)
            { return -1; }

            foreach (WSD9Variable variable in item.Variables)
            {
                // For several variables, each VarID > 0 overwrites commLength, so the result is
                // the length of the last such variable visited. An item with no variables gives 0.
                if (item.Variables.Count > 1)
                {
                    if (variable.VarID > 0)
                        commLength = GetCommLength(variable, txm.DataTypes);
                }
                else
                {
                    commLength = GetCommLength(variable, txm.DataTypes);
                    break;
                }
            }
            return commLength;
        }

        #endregion

        #region "Properties"

        public string Name
        {
            get { return mName; }
        }

        public Exception Error
        {
            get { return mError; }
        }

        public ComParity Parity
        {
            get { return mParity; }
            set { mParity = value; }
        }

        public int DataBits
        {
            get { return mDataBits; }
            set { mDataBits = value; }
        }

        public StopBits StopBits
        {
            get { return mStopBits; }
            set { mStopBits = value; }
        }

        /// <summary>
        /// Changing this value also changes the character ProcessDataBytes waits for in answers.
        /// </summary>
        public int AnswerTerminationCharacter
        {
            get { return mAnswerTerminationCharacter; }
            set { mAnswerTerminationCharacter = value; }
        }

        /// <summary>
        /// Changing this value also changes the character ProcessSOH accepts at the start of an
        /// answer.
        /// </summary>
        public int StartCharacter
        {
            get { return mStartCharacter; }
            set { mStartCharacter = value; }
        }

        /// <summary>
        /// Read when an entry is created, so a change applies only to requests built afterwards.
        /// </summary>
        public string ComSettings
        {
            get { return mComSettings; }
            set { mComSettings = value; }
        }

        public WSD9Protocols Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public int Index
        {
            get { return mIndex; }
            set { mIndex = value; }
        }

        /// <summary>
        /// Set by each request method to the kind of the latest request. Because this is shared
        /// state, it reflects only the most recent call.
        /// </summary>
        public CommandTypeEnum CommandType { get; set; }

        #endregion

        #region "Events"

        /// <summary>
        /// These events carry the history entry wrapped in WSD9TxmComEventArgs. They fire only when
        /// something calls the matching Raise method.
        /// </summary>
        public event OnSendingEventHandler OnSending;
        public event OnSentEventHandler OnSent;
        public event OnReceivingEventHandler OnReceiving;
        public event OnReceivedEventHandler OnReceived;
        public event OnNoAnswerEventHandler OnNoAnswer;
        public event OnComErrorEventHandler OnComError;

        /// <summary>
        /// Each Raise method invokes its event only when at least one handler is attached.
        /// </summary>
        public void RaiseOnSending(WSD9ComHistoryEntry entry)
        {
            if (OnSending != null)
                OnSending(this, new WSD9TxmComEventArgs(entry));
        }

        public void RaiseOnSent(WSD9ComHistoryEntry entry)
        {
            if (OnSent != null)
                OnSent(this, new WSD9TxmComEventArgs(entry));
        }

        public void RaiseOnReceiving(WSD9ComHistoryEntry entry)
        {
            if (OnReceiving != null)
                OnReceiving(this, new WSD9TxmComEventArgs(entry));
        }

        public void RaiseOnReceived(WSD9ComHistoryEntry entry)
        {
            if (OnReceived != null)
                OnReceived(this, new WSD9TxmComEventArgs(entry));
        }

        public void RaiseOnNoAnswer(WSD9ComHistoryEntry entry)
        {
            if (OnNoAnswer != null)
                OnNoAnswer(this, new WSD9TxmComEventArgs(entry));
        }

        public void RaiseOnComError(WSD9ComHistoryEntry entry)
        {
            if (OnComError != null)
                OnComError(this, new WSD9TxmComEventArgs(entry));
        }

        #endregion
    }
}
