/*
 * Builds Modbus request frames that read or write transmitter items, gives each one to the
 * transmitter's ComServer as a WSD9ComHistoryEntry, and turns completed answers back into item
 * variable values. Each command fills an entry with the request bytes, a hex copy of them, a
 * preallocated answer buffer, the item and the callbacks, then calls Execute. Validate takes the
 * completion args and runs ProcessAnswer, which checks the slave address, the function or
 * exception code and the CRC. It then runs ConvertAnswer, which decodes data bytes by data type or
 * routes home-screen register reads to the user-parameter items. Every Validate call ends with an
 * update of the shared communication history. CommandType and mError are instance state that each
 * command overwrites.
 */
using TelsaVan;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.IO.Ports;
using System.Globalization;

namespace BrivaNo
{
	//=========================================================================================
	//  WSD9 ModBus
	//=========================================================================================
	public class WSD9ProtocolModBus : IWSD9Protocol
	{
		/// <summary>
		/// States of a character-based receive sequence; each Process* helper below sets the next
		/// state through its out parameter, falling back to Idle on bad input.
		/// </summary>
		public enum ComStateEnum
		{
			Idle,
			SOH,
			ComAddress,
			ErrorHigh,
			ErrorLow,
			ItemIDHigh,
			ItemIDLow,
			ItemBank,
			DataBytes,
			EOT,
			Ready,
		}

		/// <summary>
		/// Standard Modbus function codes: 0x03 reads holding registers and 0x10 writes multiple
		/// registers. They are stored in CmdLetter as a char and sent as the second frame byte.
		/// </summary>
		public enum CommandLetterEnum
		{
			ReadCommand = 0x03,
			WriteCommand = 0x10,
		}

		/// <summary>
		/// Modbus exception codes, taken from byte 2 of an exception response; ProcessAnswer maps
		/// each one to a ComErrorEnum value, and codes outside this list fall through to Command.
		/// </summary>
		public enum ModBusExceptionEnum
		{
			NotImplemented = 1,
			IllegalItemID = 2,
			AccessDenied = 3,
			DeviceFailure = 4,
			Acknowledge = 5,
			Busy = 6,
			AnckonledgeNegative = 7,
			ParityError = 8,
			GatewayNoPath = 9,
			GatewayDeviceNotResponding = 10
		}

		//=====================================================================================
		//  Variables
		//=====================================================================================

		private string mName = "Modbus";
		/// <summary>
		/// Default serial framing: even parity, 8 data bits, one stop bit.
		/// </summary>
		private ComParity mParity = ComParity.Even;
		private int mDataBits = 8;
		private StopBits mStopBits = StopBits.One;
		/// <summary>
		/// ProcessDataBytes compares each received byte (0 to 255) with this value, so while it
		/// stays -1 no byte ends the data phase.
		/// </summary>
		private int mAnswerTerminationCharacter = -1;
		/// <summary>
		/// ProcessSOH accepts a frame start only when the first byte equals this value.
		/// </summary>
		private int mStartCharacter = 1;
		/// <summary>
		/// Copied into every entry when a command is built, so a change affects only later
		/// commands.
		/// </summary>
		private string mComSettings = string.Empty;
		private WSD9ComHistory mComHistory;
		/// <summary>
		/// Holds the last exception caught while building or sending a command; only the catch
		/// blocks assign it, so a later success leaves it in place.
		/// </summary>
		private Exception mError;
		private WSD9Protocols mParent;
		private int mIndex;
		public const string strDisplayName = "Modbus";

		/// <summary>
		/// Bit flags for a transmitter status byte; ProcessDataBytes tests the SensorError bit of
		/// AnswError when an answer carries no data.
		/// </summary>
		public enum TxmAnswerErrorEnum
		{
			NoAnswer = -1,
			None = 0x00,
			LowLimit = 0x01,
			HighLimit = 0x02,
			Level_3 = 0x04,
			Level_4 = 0x08,
			OutputLimit_1 = 0x10,
			OutputLimit_2 = 0x20,
			SensorError = 0x40,
			MeasurementError = 0x80
		}

		// Home screen float items ids
		public const int ItemIdHomeScreenFloat1 = 4710;
		public const int ItemIdHomeScreenFloat2 = 4712;
        public const int ItemIdHomeScreenFloat3 = 4714;
        public const int ItemIdHomeScreenFloat4 = 4716;
		public const int ItemIdHomeScreenFloat5 = 4718;
		public const int ItemIdHomeScreenFloat6 = 4720;
		public const int ItemIdHomeScreenFloat7 = 4722;
		public const int ItemIdHomeScreenFloat8 = 4724;

		// Home screen U long items ids
		public const int ItemIdHomeScreenUlong1 = 4726;
		public const int ItemIdHomeScreenUlong2 = 4728;
		public const int ItemIdHomeScreenUlong3 = 4730;
		public const int ItemIdHomeScreenUlong4 = 4732;
		public const int ItemIdHomeScreenUlong5 = 4734;
		public const int ItemIdHomeScreenUlong6 = 4736;
		public const int ItemIdHomeScreenUlong7 = 4738;
		public const int ItemIdHomeScreenUlong8 = 4740;

		// Item ID for user parameter 1
		public const int ItemIdUserParam1 = 700;
        public const int ItemIdUserParam2 = 701;
        public const int ItemIdUserParam3 = 702;
        public const int ItemIdUserParam4 = 703;
        public const int ItemIdUserParam5 = 704;
        public const int ItemIdUserParam6 = 705;
        public const int ItemIdUserParam7 = 706;
        public const int ItemIdUserParam8 = 707;


        //=====================================================================================
        //  Constructor
        //=====================================================================================
        public WSD9ProtocolModBus(WSD9ComHistory comHistory)
		{
			// Validate writes every finished entry to this history object, so it must be set
			// before any answer is validated.
			mComHistory = comHistory;
			// Stays unknown until a command builder sets it.
			CommandType = CommandTypeEnum.UnkownCommand;
		}

		//=====================================================================================
		//  Transmitter commands
		//=====================================================================================
		public bool ReadTxm(IWSD9Transmitter transmitter, WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete)
		{
			// The single callback goes into the onCompleteUser slot; the user item and the
			// transmitter callback are both null.
			return ReadTxm(transmitter, item, null, null, onComplete);
		}

		//----------------------------------------------------------------------------------
		//  Read value
		//----------------------------------------------------------------------------------
		public bool ReadTxm(IWSD9Transmitter transmitter, WSD9Item item, WSD9Item itemUser, WSD9AsyncCom.OnCompleteEventHandler onCompleteTransmitter, WSD9AsyncCom.OnCompleteEventHandler onCompleteUser)
		{
			// Returns true once the entry is built and Execute returns without throwing; any
			// exception is printed to debug output, stored in mError and reported as false.
			bool isOk = false;

			try
			{
				int index;

				WSD9ComHistoryEntry entry = new WSD9ComHistoryEntry();

				CommandType = CommandTypeEnum.ReadCommand;

				// Marked dirty before sending; ConvertAnswer clears the flag only after a
				// successful conversion, and Validate sets it again on a transport failure.
				item.Dirty = true;

				entry.Item = item;

				entry.ItemUser = itemUser;

				entry.Transmitter = transmitter;

				entry.CmdData = string.Empty;

				// The item ID becomes the 16-bit register address, high byte first. For example,
				// 4710 gives bank 18 (18 * 256 = 4608) and item 102.
				entry.CmdBankID = item.ItemID / 256;

				entry.CmdItemID = item.ItemID % 256;

				entry.CmdLetter = (char)CommandLetterEnum.ReadCommand;

				entry.CmdTxmAddress = transmitter.ComAddress;

				entry.ComSettings = mComSettings;

				entry.Protocol = this;

				entry.OnCompleteUser = onCompleteUser;

				entry.OnCompleteTransmitter = onCompleteTransmitter;

				index = 0;

				// Modbus: Slave, Function, Hi address, Lo address, Hi No of registers, Lo no of registers, Lo CRC. Hi CRC
				entry.CmdBuffer = new byte[8];
				entry.CmdBuffer[index++] = (byte)entry.CmdTxmAddress;
				entry.CmdBuffer[index++] = (byte)entry.CmdLetter;
				entry.CmdBuffer[index++] = (byte)entry.CmdBankID;
				entry.CmdBuffer[index++] = (byte)entry.CmdItemID;

				// The Modbus byte length of the item is halved into a register count. A float
				// gives 4 bytes, so 2 registers, sent as 0x00 0x02.
				int cnt = GetCommLengthModBus(item);
				int regCount = cnt / 2;
				int loNoOfReg = regCount % 256;
				int hiNoOfReg = regCount / 256;
				entry.CmdBuffer[index++] = (byte)hiNoOfReg;
				entry.CmdBuffer[index++] = (byte)loNoOfReg;

				// set buffer to ASCII
				string str = System.Text.Encoding.UTF8.GetString(entry.CmdBuffer);

				// The CRC covers every byte before the two-byte CRC slot and is appended low byte
				// first, as Modbus RTU requires.
				int crc = GetCRC(entry.CmdBuffer, entry.CmdBuffer.Length - WSD9ComHistoryEntry.CrcSize);
				entry.CmdBuffer[index++] = (byte)(crc % 256);
				entry.CmdBuffer[index++] = (byte)(crc / 256);

				index = 0;
				entry.CmdString = string.Empty;
				// Builds a hex form of the request, two uppercase digits per byte, for logging and
				// history.
				foreach (byte b in entry.CmdBuffer)
				{
					entry.CmdString += entry.CmdBuffer[index++].ToString("X02");
				}

				// Modbus answer: slave, function, no of bytes, data bytes, lo CRC, hi CRC
				int answLength = WSD9ComHistoryEntry.AnswAddressSize
								+ WSD9ComHistoryEntry.AnswLetterSize
								+ WSD9ComHistoryEntry.AnswNoOfBytesSize
								+ cnt
								+ WSD9ComHistoryEntry.CrcSize;

				// Sized for the expected read response: slave address, function, byte count, the
				// item's data bytes and CRC. ProcessAnswer later computes the CRC over this full
				// length.
				entry.AnswBuffer = new byte[answLength];

				// Execute receives the finished entry in Modbus mode; answer handling happens
				// afterwards through Validate.
				transmitter.ComServer.Execute(entry, WSD9AsyncCom.ModeEnum.ModBus);

				isOk = true;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Debug.Print(ex.ToString());

				mError = ex;

				isOk = false;
			}
			return isOk;
		}

		//----------------------------------------------------------------------------------
		//  Read registers
		//----------------------------------------------------------------------------------
		public bool ReadTxmRegisters(IWSD9Transmitter transmitter, int registerAddress, int registerCount, WSD9AsyncCom.OnCompleteEventHandler onComplete)
		{
			// Reads a raw block of registers from any address. The home-screen addresses are used
			// with this method, and their answers are recognised later by IsReadRegistersAnswer.
			bool isOk = false;

			try
			{
				int index;

				WSD9ComHistoryEntry entry = new WSD9ComHistoryEntry();

				CommandType = CommandTypeEnum.ReadCommand;

				// There is no real item here, so the transmitter's default item is attached; this
				// gives Validate an item to mark dirty on failure.
				entry.Item = transmitter.DefaultItem;

				entry.Item.Dirty = true;

				entry.ItemUser = null;

				entry.Transmitter = transmitter;

				entry.CmdData = string.Empty;

                // registerAddress is split high/low exactly as an item ID would be, so
                // ProcessAnswer and IsReadRegistersAnswer rebuild it from these two fields.
                entry.CmdBankID = registerAddress / 256;

				entry.CmdItemID = registerAddress % 256;

				entry.CmdLetter = (char)CommandLetterEnum.ReadCommand;

				entry.CmdTxmAddress = transmitter.ComAddress;

				entry.ComSettings = mComSettings;

				entry.Protocol = this;

				entry.OnCompleteUser = null;

				entry.OnCompleteTransmitter = onComplete;

				index = 0;

				// Modbus: Slave, Function, Hi address, Lo address, Hi No of registers, Lo no of registers, Lo CRC. Hi CRC
				entry.CmdBuffer = new byte[8];
				entry.CmdBuffer[index++] = (byte)entry.CmdTxmAddress;
				entry.CmdBuffer[index++] = (byte)entry.CmdLetter;
				entry.CmdBuffer[index++] = (byte)entry.CmdBankID;
				entry.CmdBuffer[index++] = (byte)entry.CmdItemID;

				// registerCount is used directly rather than derived from an item length.
				int hiNoOfReg = registerCount / 256;
				int loNoOfReg = registerCount % 256;
                entry.CmdBuffer[index++] = (byte)hiNoOfReg;
				entry.CmdBuffer[index++] = (byte)loNoOfReg;

				// set buffer to ASCII
				string str = System.Text.Encoding.UTF8.GetString(entry.CmdBuffer);

				int crc = GetCRC(entry.CmdBuffer, entry.CmdBuffer.Length - WSD9ComHistoryEntry.CrcSize);
				entry.CmdBuffer[index++] = (byte)(crc % 256);
				entry.CmdBuffer[index++] = (byte)(crc / 256);

				index = 0;
				entry.CmdString = string.Empty;
				foreach (byte b in entry.CmdBuffer)
				{
					entry.CmdString += entry.CmdBuffer[index++].ToString("X02");
				}

				// Modbus answer: slave, function, no of bytes, data bytes, lo CRC, hi CRC
				int answLength = WSD9ComHistoryEntry.AnswAddressSize
								+ WSD9ComHistoryEntry.AnswLetterSize
								+ WSD9ComHistoryEntry.AnswNoOfBytesSize
                                + (registerCount / 2) * 4
								+ WSD9ComHistoryEntry.CrcSize;

				entry.AnswBuffer = new byte[answLength];

				transmitter.ComServer.Execute(entry, WSD9AsyncCom.ModeEnum.ModBus);

				isOk = true;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Debug.Print(ex.ToString());

				mError = ex;

				isOk = false;
			}
			return isOk;
		}


		public bool ReadDisplay(IWSD9Transmitter transmitter, WSD9AsyncCom.OnCompleteEventHandler onComplete)
		{
			return ReadDisplay(transmitter, onComplete, null);
		}


		//----------------------------------------------------------------------------------
		//  Read display
		//----------------------------------------------------------------------------------
		public bool ReadDisplay(IWSD9Transmitter transmitter, WSD9AsyncCom.OnCompleteEventHandler onCompleteTransmitter, WSD9AsyncCom.OnCompleteEventHandler onCompleteUser)
		{
			// Has no try/catch, so exceptions reach the caller; otherwise it always returns true.
			int answLength;

			int index;

			WSD9ComHistoryEntry entry = new WSD9ComHistoryEntry();

			CommandType = CommandTypeEnum.ReadCommand;

			// The first transmitter item is used as the entry item, so a failed display read marks
			// that item dirty.
			entry.Item = transmitter.Items[0];

			entry.ItemUser = null;

			entry.Transmitter = transmitter;

			entry.CmdData = string.Empty;

			// A fixed register address of 0x8000 (bank 0x80 times 256, item 0).
			entry.CmdBankID = 0x80;

			entry.CmdItemID = 0x00;

			entry.CmdLetter = (char)CommandLetterEnum.ReadCommand;

			entry.CmdTxmAddress = transmitter.ComAddress;

			entry.ComSettings = mComSettings;

			entry.Protocol = this;

			entry.OnCompleteUser = onCompleteUser;

			entry.OnCompleteTransmitter = onCompleteTransmitter;

			index = 0;

			// Modbus: Slave, Function, Hi address, Lo address, Hi No of registers, Lo no of registers, Lo CRC. Hi CRC
			entry.CmdBuffer = new byte[8];
			entry.CmdBuffer[index++] = (byte)entry.CmdTxmAddress;
			entry.CmdBuffer[index++] = (byte)entry.CmdLetter;
			entry.CmdBuffer[index++] = (byte)entry.CmdBankID;
			entry.CmdBuffer[index++] = (byte)entry.CmdItemID;

			// The display block is 86 bytes, which is 43 registers, and the answer buffer is sized
			// for 86 data bytes.
			int cnt = 2 * 43;
			int regCount = cnt / 2;
			int loNoOfReg = regCount % 256;
			int hiNoOfReg = regCount / 256;
			entry.CmdBuffer[index++] = (byte)hiNoOfReg;
			entry.CmdBuffer[index++] = (byte)loNoOfReg;

			// set buffer to ASCII
			string str = System.Text.Encoding.UTF8.GetString(entry.CmdBuffer);

			int crc = GetCRC(entry.CmdBuffer, entry.CmdBuffer.Length - WSD9ComHistoryEntry.CrcSize);
			entry.CmdBuffer[index++] = (byte)(crc % 256);
			entry.CmdBuffer[index++] = (byte)(crc / 256);

			index = 0;
			entry.CmdString = string.Empty;
			foreach (byte b in entry.CmdBuffer)
			{
				entry.CmdString += entry.CmdBuffer[index++].ToString("X02");
			}

			// Modbus answer: slave, function, no of bytes, data bytes, lo CRC, hi CRC
			answLength = WSD9ComHistoryEntry.AnswAddressSize
							+ WSD9ComHistoryEntry.AnswLetterSize
							+ WSD9ComHistoryEntry.AnswNoOfBytesSize
							+ cnt
							+ WSD9ComHistoryEntry.CrcSize;

			entry.AnswBuffer = new byte[answLength];

			transmitter.ComServer.Execute(entry, WSD9AsyncCom.ModeEnum.ModBus);

			return true;
		}

		//----------------------------------------------------------------------------------
		//  Read data logger
		//----------------------------------------------------------------------------------
		public bool ReadDataLogger(IWSD9Transmitter transmitter, uint controlWord, WSD9AsyncCom.OnCompleteEventHandler onComplete)
		{
			return ReadDataLogger(transmitter, controlWord, onComplete, null);
		}


		//----------------------------------------------------------------------------------
		//  Read data logger
		//----------------------------------------------------------------------------------
		public bool ReadDataLogger(IWSD9Transmitter transmitter, uint controlWord, WSD9AsyncCom.OnCompleteEventHandler onCompleteTransmitter, WSD9AsyncCom.OnCompleteEventHandler onCompleteUser)
		{
			// Builds and sends nothing: it only resets CommandType and reports false.
			bool isOk = false;

			CommandType = CommandTypeEnum.UnkownCommand;

			return isOk;
		}

		//----------------------------------------------------------------------------------
		//  Write
		//----------------------------------------------------------------------------------
		public bool WriteTxm(IWSD9Transmitter transmitter, WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete)
		{
			// User does not have write access to the transmitter, so we do not have to log
			// read commands in the user database
			return WriteTxm(transmitter, item, null, null, onComplete);
		}

		// Write value
		//----------------------------------------------------------------------------------
		public bool WriteTxm(IWSD9Transmitter transmitter, WSD9Item item, WSD9Item itemUser, WSD9AsyncCom.OnCompleteEventHandler onCompleteTransmitter, WSD9AsyncCom.OnCompleteEventHandler onCompleteUser)
		{
			// Builds a function 0x10 frame that carries the item's current variable values. Like
			// ReadTxm, it returns false if building or sending throws or if the values cannot be
			// converted.
			int index;

			bool isOk = false;

			try
			{
				WSD9ComHistoryEntry entry = new WSD9ComHistoryEntry();

				CommandType = CommandTypeEnum.WriteCommand;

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

				index = 0;

				// Modbus: Slave, Function, Hi address, Lo address, Hi No of registers, Lo no of registers, no of bytes, data bytes
				// 			CRC - Hi CRC - low
				int noOfBytes = GetCommLengthModBus(item);

				// Frame length for the item. A float item, for example, gives 1 + 1 + 2 + 2 + 1 +
				// 4 + 2 = 13 bytes.
				int bufferLength = 1   // Slave
								+ 1	   // Function
								+ 2	   // Register address
								+ 2	   // No of registers
								+ 1	   // Byte count
								+ noOfBytes// Data bytes
                                + 2;   // CRC

				entry.CmdBuffer = new byte[bufferLength];
				entry.CmdBuffer[index++] = (byte)entry.CmdTxmAddress;
				entry.CmdBuffer[index++] = (byte)entry.CmdLetter;
				entry.CmdBuffer[index++] = (byte)entry.CmdBankID;
				entry.CmdBuffer[index++] = (byte)entry.CmdItemID;

				int regCount = noOfBytes / 2;
				int loNoOfReg = regCount % 256;
				int hiNoOfReg = regCount / 256;
				entry.CmdBuffer[index++] = (byte)hiNoOfReg;
				entry.CmdBuffer[index++] = (byte)loNoOfReg;

				// The byte count sits at offset 6, so the data begins at offset 7, which is where
				// ConvertCommand starts writing.
				entry.CmdBuffer[index++] = (byte)noOfBytes;

				// On a conversion failure nothing is sent and mError is left unchanged;
				// ConvertCommand has already marked the item dirty.
				if (!ConvertCommand(entry))
				{
					return false;
				}

				// Moves past the data to the CRC slot. This is bufferLength - 2 because the data
				// region is exactly noOfBytes long.
				index = 7 + noOfBytes;

				// set buffer to ASCII
				string str = System.Text.Encoding.UTF8.GetString(entry.CmdBuffer);

				int crc = GetCRC(entry.CmdBuffer, entry.CmdBuffer.Length - WSD9ComHistoryEntry.CrcSize);
                entry.CmdBuffer[index++] = (byte)(crc % 256);
				entry.CmdBuffer[index++] = (byte)(crc / 256);

                index = 0;
				entry.CmdString = string.Empty;
				foreach (byte b in entry.CmdBuffer)
				{
					entry.CmdString += entry.CmdBuffer[index++].ToString("X02");
				}

				// Modbus answer: Slave, Function, Hi address, Lo address, Hi No of registers, Lo no of registers, CRC - Hi CRC - low
				int answLength = 8;
				entry.AnswBuffer = new byte[answLength];

				transmitter.ComServer.Execute(entry, WSD9AsyncCom.ModeEnum.ModBus);

				isOk = true;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Debug.Print(ex.ToString());

				mError = ex;

				isOk = false;
			}
			return isOk;
		}

		//=====================================================================================
		//  ProcessAnswer - string answer
		//=====================================================================================
		public bool Validate(WSD9AsyncCom.WSD9AsyncCommEventArgs e)
		{
			// Called with the completion args. A transport error skips parsing; otherwise
			// ProcessAnswer checks the frame and ConvertAnswer stores the values. A conversion
			// failure becomes DataLength in both the entry and the args, and a frame failure
			// copies the entry's error into e.Result.
			bool isOk = false;

			if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
			{
				if ((isOk = ProcessAnswer(e.Entry)) == true)
				{
					// Conversion runs only after address, function and CRC checks pass. A failed
					// conversion is reported separately as DataLength.
					isOk = ConvertAnswer(e); // The first item (item) is the item we are currently requesting from the transmitter
					if (!isOk)
					{
						e.Entry.Error = WSD9ComHistoryEntry.ComErrorEnum.DataLength;
						e.Result = WSD9ComHistoryEntry.ComErrorEnum.DataLength;
					}
				}
				else
				{
					e.Result = e.Entry.Error;
				}
			}
			else
			{
				if (e.Entry.Item != null)
				{
					// This will instruct the transmitter to query the value again !
					e.Entry.Item.Dirty = true;
				}

				if (e.Entry.ItemUser != null)
				{
					// This will instruct the transmitter to query the value again !
					e.Entry.ItemUser.Dirty = true;
				}
				// The transport result is copied into the entry so the history update records why
				// the exchange failed.
				e.Entry.Error = e.Result;
			}

			//  Update history
			mComHistory.Update(e.Entry);

			// The history update above runs on every path, before the result is returned.
			return isOk;
		}

		//------------------------------------------------------------------------------
		//  Process Answer
		//------------------------------------------------------------------------------
		public bool ProcessAnswer(WSD9ComHistoryEntry entry)
		{
			// Parses the raw answer in AnswBuffer. It fills AnswItemID, AnswAddress,
			// AnswDataBuffer and AnswData, and reports true only when the entry's Error is still
			// Ok after the CRC check.
			bool isOk = false;

			// Process answerheader
			// 1st byte = transmitter
			byte txInByteCmdTxmAddr = entry.AnswBuffer[0];

			// A reply from a different slave address is rejected before anything else is read.
			if (entry.Transmitter.ComAddress != txInByteCmdTxmAddr)
			{
				entry.Error = WSD9ComHistoryEntry.ComErrorEnum.ComAddress; // Wrong txm returned answer
				return isOk;
			}

			// 2nd byte = read/write/exception
			if (entry.AnswBuffer[1] > 0x80)
			{
				// An exception response has the high bit set on the function code, for example
				// 0x83 for a failed read or 0x90 for a failed write. Its exception code is in byte
				// 2.
				isOk = false;

				// This is an exception code
				byte operationCode = entry.AnswBuffer[2];
				// Values outside the enum still cast without error and are handled by the default
				// branch as Command.
				var opCode = (ModBusExceptionEnum)operationCode;

				switch (opCode)
				{
					case ModBusExceptionEnum.NotImplemented:
						entry.Error = WSD9ComHistoryEntry.ComErrorEnum.Command;
						break;
					case ModBusExceptionEnum.IllegalItemID:
						entry.Error = WSD9ComHistoryEntry.ComErrorEnum.NotDefinedItem;
						break;
					case ModBusExceptionEnum.AccessDenied:
						entry.Error = WSD9ComHistoryEntry.ComErrorEnum.AccessDenied;
						break;
					case ModBusExceptionEnum.DeviceFailure:
						entry.Error = WSD9ComHistoryEntry.ComErrorEnum.Command;
						break;
					case ModBusExceptionEnum.Acknowledge:
						entry.Error = WSD9ComHistoryEntry.ComErrorEnum.Command;
						break;
					case ModBusExceptionEnum.Busy:
						entry.Error = WSD9ComHistoryEntry.ComErrorEnum.TxmBusy;
						break;
					case ModBusExceptionEnum.AnckonledgeNegative:
						entry.Error = WSD9ComHistoryEntry.ComErrorEnum.Command;
						break;
					case ModBusExceptionEnum.ParityError:
						entry.Error = WSD9ComHistoryEntry.ComErrorEnum.ParityError;
						break;
					case ModBusExceptionEnum.GatewayNoPath:
						entry.Error = WSD9ComHistoryEntry.ComErrorEnum.Command;
						break;
					case ModBusExceptionEnum.GatewayDeviceNotResponding:
						entry.Error = WSD9ComHistoryEntry.ComErrorEnum.ShortTxmAnswer;
						break;
					default:
						entry.Error = WSD9ComHistoryEntry.ComErrorEnum.Command;
						break;
				}

				// Records the five bytes of an exception response (address, function, code and two
				// CRC bytes); the CRC is not checked on this path.
				entry.AnswString = string.Empty;
				for (int i = 0; i < 5; i++)
				{
					entry.AnswString += entry.AnswBuffer[i].ToString("X02");
				}
				return false;
			}


			// 2nd byte read answer
			byte cmd = entry.AnswBuffer[1];
			if (cmd == 0x03)  // Read
			{
				// A Modbus read response does not repeat the register address, so the answer item
				// ID is rebuilt from the request.
				entry.AnswItemID = entry.CmdBankID * 256 + entry.CmdItemID;
				entry.AnswAddress = entry.AnswBuffer[0];
				int noOfBytes = entry.AnswBuffer[2];
				// -1 means this answer carries no status byte.
				entry.AnswError = -1;
				entry.AnswDataBuffer = new byte[noOfBytes];
				entry.AnswData = string.Empty;

				// Copies the data bytes. For AnswData, bytes 0, 2 and 4 are skipped, bytes 1, 3
				// and 5 are added as hex, and later bytes are added as characters. For example, 00
				// 12 00 34 00 56 41 42 gives "123456AB".
				for (int i = 0; i < noOfBytes; i++)
				{
					// Stops at the end of the preallocated buffer even if the byte count claims
					// more data.
					if (i + 3 >= entry.AnswBuffer.Length)
					{
						break;
					}

					byte b = entry.AnswBuffer[3 + i];
					entry.AnswDataBuffer[i] = b;
					switch (i)
					{
						case 0:
						case 2:
						case 4:
							break;
						case 1:
						case 3:
						case 5:
							entry.AnswData += entry.AnswDataBuffer[i].ToString("X02");
							break;
						default:
							entry.AnswData += (char)b;
							break;
					}
				}
			}
			else if (cmd == 0x10)  // Write
			{
				// A write response echoes the register address in bytes 2 and 3.
				entry.AnswItemID = 256 * entry.AnswBuffer[2] + entry.AnswBuffer[3];
				entry.AnswAddress = entry.AnswBuffer[0];
				entry.AnswDataBuffer = new byte[0];
				entry.AnswData = string.Empty;
			}
			else
			{
				// Any other function code is treated as a bad answer.
				entry.Error = WSD9ComHistoryEntry.ComErrorEnum.ShortTxmAnswer; // Wrong txm returned answer
				return false;
			}

			// Check CRC
			int crcAnsw = GetCRC(entry.AnswBuffer, entry.AnswBuffer.Length - WSD9ComHistoryEntry.CrcSize);
			int crcIn = entry.AnswBuffer[entry.AnswBuffer.Length - 1]*256 + entry.AnswBuffer[entry.AnswBuffer.Length - 2];
			if (crcAnsw != crcIn)
			{
				// A CRC mismatch replaces only an Ok status, so an error already in the entry is
				// kept.
				if (entry.Error == WSD9ComHistoryEntry.ComErrorEnum.Ok)
				{
					entry.Error = WSD9ComHistoryEntry.ComErrorEnum.CheckSumError; // Wrong CSum returned answer
				}
			}

			isOk = entry.Error == WSD9ComHistoryEntry.ComErrorEnum.Ok;

			return isOk;
		}


		//------------------------------------------------------------------------------
		//  Process Start of Heading
		//------------------------------------------------------------------------------
		private bool ProcessSOH(out ComStateEnum comState, WSD9ComHistoryEntry entry, byte value)
		{
			// Accepts the frame start only when the byte equals StartCharacter, and clears
			// AnswData so a new answer starts empty.
			bool isOk = false;

			if (value == this.StartCharacter)
			{
				entry.AnswData = string.Empty;

				comState = ComStateEnum.ComAddress;

				isOk = true;
			}
			else
			{
				comState = ComStateEnum.Idle;
			}
			return isOk;
		}

		//------------------------------------------------------------------------------
		//  Process ComAddress
		//------------------------------------------------------------------------------
		private bool ProcessComAddress(out ComStateEnum comState, WSD9ComHistoryEntry entry, byte value)
		{
			// The address arrives as a character offset from '0'. For example, '5' (0x35) minus
			// 0x30 gives address 5, which is accepted because it does not exceed the code of 'O'.
			bool isOk = false;

			byte firstByteAddress = (byte)'0';   // Address '0'
			byte lastByteAddress = (byte)'O';    // Address 'O'

			// Bytes below '0' would wrap when subtracted, so they are rejected first.
			if (value < firstByteAddress)
			{
				comState = ComStateEnum.Idle;
			}
			else
			{
				byte addr = (byte)(value - firstByteAddress);
				if (addr <= lastByteAddress)
				{
					entry.AnswAddress = addr;

					comState = ComStateEnum.ErrorHigh;

					return true;
				}
				else
				{
					comState = ComStateEnum.Idle;
				}
			}
			return isOk;
		}

		//------------------------------------------------------------------------------
		//  Process Error
		//------------------------------------------------------------------------------
		private bool ProcessError(out ComStateEnum comState, WSD9ComHistoryEntry entry, string value)
		{
			// Parses a two-digit hex status string into AnswError. For example, "40" gives 0x40,
			// the SensorError bit. A parse failure returns to Idle.
			bool isOk = false;

			try
			{
				entry.AnswError = Convert.ToByte(value, 16);

				comState = ComStateEnum.ItemIDHigh;

				isOk = true;
			}
			catch
			{
				comState = ComStateEnum.Idle;

				isOk = false;
			}
			return isOk;
		}

		//------------------------------------------------------------------------------
		//  Process item ID
		//------------------------------------------------------------------------------
		private bool ProcessItem(out ComStateEnum comState, WSD9ComHistoryEntry entry, string value, int bank)
		{
			// bank is a character whose offset from '0' is the bank. For example, bank '2' with
			// value "1F" gives 31 + 2 * 256 = 543. A bank of '0' or lower uses the hex value
			// alone.
			bool isOk = false;
			try
			{
				byte firstBankID = (byte)'0';
				byte bankID = 0;
				if (bank > firstBankID)
				{
					bankID = (byte)(bank - firstBankID);

					entry.AnswItemID = Convert.ToByte(value, 16) + bankID * 256;
				}
				else
				{
					entry.AnswItemID = Convert.ToByte(value, 16);
				}

				// Verify item id in answer with item id 
				if ((entry.CmdBankID * 256 + entry.CmdItemID) != entry.AnswItemID)
				{
					comState = ComStateEnum.Idle;
					entry.Error = WSD9ComHistoryEntry.ComErrorEnum.ShortTxmAnswer;
					isOk = false;
				}
				// Verify address in answer with transmitter address 
				else if (entry.CmdTxmAddress != entry.AnswAddress)
				{
					comState = ComStateEnum.Idle;
					entry.Error = WSD9ComHistoryEntry.ComErrorEnum.ShortTxmAnswer;
					isOk = false;
				}
				// Verify that item exist in transmitter object 
				else if (entry.Transmitter.Items.GetItem(entry.AnswItemID) == null)
				{
					comState = ComStateEnum.Idle;
					entry.Error = WSD9ComHistoryEntry.ComErrorEnum.ShortTxmAnswer;
					isOk = false;
				}
				else
				{
					comState = ComStateEnum.DataBytes;

					isOk = true;
				}
			}
			catch
			{
				comState = ComStateEnum.Idle;

				isOk = false;
			}
			return isOk;
		}

		//------------------------------------------------------------------------------
		//  Process Data bytes
		//------------------------------------------------------------------------------
		private bool ProcessDataBytes(out ComStateEnum comState, WSD9ComHistoryEntry entry, byte readByte, char readChar)
		{
			// The termination byte ends the data phase. An empty payload is an error: UnkownError
			// if the status has the SensorError bit, otherwise DataLength. Any other byte is added
			// to AnswData as a character.
			bool isOk = false;

			if (readByte == this.AnswerTerminationCharacter)
			{
				comState = ComStateEnum.EOT;

				if (entry.AnswData.Length == 0)
				{
					if ((entry.AnswError & (int)TxmAnswerErrorEnum.SensorError) == (int)TxmAnswerErrorEnum.SensorError)
					{
						entry.Error = WSD9ComHistoryEntry.ComErrorEnum.UnkownError;
					}
					else
					{
						entry.Error = WSD9ComHistoryEntry.ComErrorEnum.DataLength;
					}
				}
				else
				{
					entry.Error = WSD9ComHistoryEntry.ComErrorEnum.Ok;

					isOk = true;
				}
			}
			else
			{
				comState = ComStateEnum.DataBytes;

				isOk = true;

				entry.AnswData += ((char)readByte);
			}
			return isOk;
		}

		//------------------------------------------------------------------------------
		//  ConvertAnswer
		//------------------------------------------------------------------------------
		public bool ConvertAnswer(WSD9AsyncCom.WSD9AsyncCommEventArgs e)
		{
			// Home-screen register answers take a separate path. Otherwise each variable is
			// decoded in order from AnswDataBuffer with one shared offset. A multi-variable item
			// skips VarID 0, and a single-variable item always decodes variable ID 0. A null
			// result marks failure but later variables are still tried.
			bool isOk = true;
			if (IsReadRegistersAnswer(e))
			{
				return ConvertReadRegistersAnswer(e);
			}

			WSD9Item item = e.Entry.Item;
			IWSD9Transmitter transmitter = e.Entry.Transmitter;
			object value = null;
			int index = 0;

			foreach (WSD9Variable variable in item.Variables)
			{
				// Convert date and time special, as they are part of the bank
				if (item.Variables.Count > 1)
				{
					if (variable.VarID > 0)
					{
						value = ConvertAnswerVariableValue(transmitter, item, variable.VarID, e.Entry.AnswDataBuffer, ref index);

						if (value == null)
						{
							isOk = false;
						}
						else
						{
							variable.Value = value;
						}
					}
				}
				else
				{
					value = ConvertAnswerVariableValue(transmitter, item, 0, e.Entry.AnswDataBuffer, ref index);

					if (value == null)
					{
						isOk = false;
					}
					else
					{
						variable.Value = value;
					}
				}
			}
			// The item counts as up to date only if every variable converted.
			item.Dirty = !isOk;
			return isOk;
		}

		private bool ConvertReadRegistersAnswer(WSD9AsyncCom.WSD9AsyncCommEventArgs e)
		{
			// Each value is two registers (4 bytes), so the byte count is divided by 4 and capped
			// at the eight user parameters. For example, a byte count of 12 gives 3 values.
			bool isOk = false;
			int noOfRegisters = e.Entry.AnswBuffer[2]/4; // 2 registers = 32 bits
			if (noOfRegisters > 8)
			{
				noOfRegisters = 8;
			}

			
			int cmdId = e.Entry.CmdBankID * 256 + e.Entry.CmdItemID;
			// For example, a request at 4714 (slot 3) starts at user parameter 702.
			int userItemId = GetStartUserItemId(e);
			
			var transmitter = e.Entry.Transmitter;
			if (transmitter == null)
			{
				return isOk;
			}
			// Data starts after the slave address, function and byte count.
			int index = 3;
			for (var i = 1; i <= noOfRegisters; i++)
			{
				// Each value pairs with the next user parameter item. If that item is missing, the
				// 4 bytes are skipped and the loop continues.
				var txmItem = transmitter.Items.GetItem(userItemId++);
				if (txmItem == null)
				{
					index += 4;
					continue;
				}

				// The user parameter selects which transmitter item receives the value; if no item
				// is selected, the bytes are skipped.
				var userItem = GetDisplayItem(transmitter, txmItem);

				if (cmdId >= ItemIdHomeScreenFloat1 && cmdId <= ItemIdHomeScreenFloat8)
				{
					if (userItem != null)
					{
						var f = new WSD9Float(e.Entry.AnswBuffer, index, transmitter.Endianness);
						userItem.Variables[0].Value = f.Value;
					}
					index += 4;
					isOk = true;
				}
				else if (cmdId >= ItemIdHomeScreenUlong1 && cmdId <= ItemIdHomeScreenUlong8)
				{
					if (userItem != null)
					{
						var f = new WSD9Int32(e.Entry.AnswBuffer, index, transmitter.Endianness);
						userItem.Variables[0].Value = f.Value;
					}
					index += 4;
					isOk = true;
				}
				else
				{
                    // An address outside both home-screen blocks stops decoding. The result is
                    // true only if at least one value was taken from a known item.
                    isOk = false;
					break;
				}
			}
			return isOk;
		}


		/// <summary>
		/// The parent item's BaseValue, converted to a byte, is a position in the list named by its
		/// first variable. Position 0 means nothing is selected. The title of the list element at
		/// that position is parsed as a number and used as the item ID to look up. Null is returned
		/// when a transmitter, item, list or element is missing or the position is outside the
		/// list.
		/// </summary>
		private WSD9Item GetDisplayItem(IWSD9Transmitter transmitter, WSD9Item parentItem)
		{
			WSD9Item item = null;
			if (transmitter == null || parentItem == null)
			{
				return item;
			}

			byte index = parentItem.BaseValue.lsCByte();
			if (index == 0)	// no item selected
			{
				item = null;
				return item;
			}
			var list = transmitter.Lists.GetList(parentItem.Variables[0].List);

            int itemId = -1;
            if (list != null && index >= 0 && index < list.ListElements.Count)
            {
				var element = list.ListElements.GetElement(index);
				if (element != null)
				{
					itemId = element.Title.lsCGetNumberInt();
					item = transmitter.Items.GetItem(itemId);
				}
			}
			return item;
		}


		/// <summary>
		/// Maps home-screen slot n, float or unsigned, to user parameter n, and returns -1 for any
		/// other request address.
		/// </summary>
		private int GetStartUserItemId(WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
			int userStart = -1;
            int cmdId = e.Entry.CmdBankID * 256 + e.Entry.CmdItemID;
			switch (cmdId)
			{
				case ItemIdHomeScreenFloat1:
				case ItemIdHomeScreenUlong1:
					userStart = ItemIdUserParam1;
					break;
				case ItemIdHomeScreenFloat2:
				case ItemIdHomeScreenUlong2:
					userStart = ItemIdUserParam2;
					break;
				case ItemIdHomeScreenFloat3:
				case ItemIdHomeScreenUlong3:
					userStart = ItemIdUserParam3;
					break;
				case ItemIdHomeScreenFloat4:
				case ItemIdHomeScreenUlong4:
					userStart = ItemIdUserParam4;
					break;
				case ItemIdHomeScreenFloat5:
				case ItemIdHomeScreenUlong5:
					userStart = ItemIdUserParam5;
					break;
				case ItemIdHomeScreenFloat6:
				case ItemIdHomeScreenUlong6:
					userStart = ItemIdUserParam6;
					break;
				case ItemIdHomeScreenFloat7:
				case ItemIdHomeScreenUlong7:
					userStart = ItemIdUserParam7;
					break;
				case ItemIdHomeScreenFloat8:
				case ItemIdHomeScreenUlong8:
					userStart = ItemIdUserParam8;
					break;
				default:
					userStart = -1;
					break;
			}
			return userStart;
		}

		/// <summary>
		/// True only for the sixteen exact home-screen start addresses. The address is rebuilt from
		/// the request bytes, for example bank 18 and item 102 give 4710.
		/// </summary>
		private bool IsReadRegistersAnswer(WSD9AsyncCom.WSD9AsyncCommEventArgs e)
		{
			bool isOk = false;
            int cmdId = e.Entry.CmdBankID * 256 + e.Entry.CmdItemID;
			switch (cmdId)
            {
				case ItemIdHomeScreenFloat1:
				case ItemIdHomeScreenFloat2:
				case ItemIdHomeScreenFloat3:
				case ItemIdHomeScreenFloat4:
				case ItemIdHomeScreenFloat5:
				case ItemIdHomeScreenFloat6:
				case ItemIdHomeScreenFloat7:
				case ItemIdHomeScreenFloat8:
				case ItemIdHomeScreenUlong1:
				case ItemIdHomeScreenUlong2:
				case ItemIdHomeScreenUlong3:
				case ItemIdHomeScreenUlong4:
				case ItemIdHomeScreenUlong5:
				case ItemIdHomeScreenUlong6:
				case ItemIdHomeScreenUlong7:
				case ItemIdHomeScreenUlong8:
					isOk = true;
					break;
				default:
					isOk = false;
					break;
			}
			return isOk;
        }

		/// <summary>
		/// Decodes one variable at index and then advances index by the variable's Modbus length.
		/// It returns null when an argument is null.
		/// </summary>
		private object ConvertAnswerVariableValue(IWSD9Transmitter transmitter, WSD9Item item, int variableID, byte[] answerData, ref int index)
		{
			object value = null;
			if (transmitter == null || item == null || answerData == null)
			{
				return value;
			}

			WSD9Variable variable = item.Variables.GetVariable(variableID);
			// An empty answer at the start, such as a write response whose data buffer has length
			// 0, keeps the variable's current value, so a write completion succeeds without new
			// data.
			if (answerData.Length == 0 && index == 0)
			{
				return variable.Value;
			}

			int length = GetCommLengthModBus(variable, transmitter.DataTypes);
			string typeName = transmitter.DataTypes.GetDataType(variable.ItemDataType).TypeName.ToLower().Trim();
			switch (typeName)
			{
				// A byte value occupies a whole 16-bit register, and ConvertToByte takes its
				// second byte. Wider numbers are decoded with the transmitter's byte order.
				case "byte":
					value = ConvertToByte(answerData, index, transmitter.Endianness);
					break;
				case "uint":
					value = (new WSD9UInt16(answerData, index, transmitter.Endianness)).Value;
					break;
				case "ulong":
					value = (new WSD9UInt32(answerData, index, transmitter.Endianness)).Value;
					break;
				case "float":
					value = (new WSD9Float(answerData, index, transmitter.Endianness)).Value;
					break;
				case "errhist":
					value = ConvertAnswerErrorHistory(transmitter.Lists.GetList(variable.List), answerData, index, length);
					break;
				case "string":
				default:
					// Strings are decoded as UTF-8 over the variable's length, or over the whole
					// array when the length is larger than the data.
					if (length <= answerData.Length)
					{
						value = System.Text.Encoding.UTF8.GetString(answerData, index, length);
					}
					else
					{
						value = System.Text.Encoding.UTF8.GetString(answerData, index, answerData.Length);
					}
					break;
			}
			index += length;
			return value;
		}


		/// <summary>
		/// Returns the second byte of the register at startIndex, or 0 when that byte lies past the
		/// end of the source.
		/// </summary>
		private byte ConvertToByte(byte[] source, int startIndex, ComEndianness endinanness)
		{
			byte returnValue = 0;

			// Modbus data in Lo-Hi, so actual value is in second byte
			if (startIndex + 1 < source.Length)
			{
				returnValue = source[startIndex + 1];
			}
			return returnValue;
		}


		/// <summary>
		/// Decodes a 7-byte error-history record. An all-zero record means a cleared history and
		/// returns an empty string.
		/// </summary>
		private object ConvertAnswerErrorHistory(WSD9List list, byte[] answerData, int index, int count)
		{
			bool isCleared = true;
			StringBuilder sb;
			for (int idx = index; idx < index + count; idx++)
			{
				if (answerData[idx] > 0)
				{
					isCleared = false;
					break;
				}
			}
			if (isCleared)
			{
				return string.Empty;
			}

			sb = new StringBuilder();
			try
			{
				// Each byte is read as two BCD digits: it is formatted as hex and parsed as
				// decimal, so 0x23 gives 23. The order is month, day, two-digit year (plus 2000),
				// hour, minute, second.
				int month = Convert.ToByte(answerData[index++].ToString("X02"), 10);
				int day = Convert.ToByte(answerData[index++].ToString("X02"), 10);
				int year = 2000 + Convert.ToByte(answerData[index++].ToString("X02"), 10);
				int hour = Convert.ToByte(answerData[index++].ToString("X02"), 10);
				int minute = Convert.ToByte(answerData[index++].ToString("X02"), 10);
				int second = Convert.ToByte(answerData[index++].ToString("X02"), 10);

				DateTime dt = new DateTime(year, month, day, hour, minute, second);

				// The timestamp is formatted with the host language's culture, and the seventh
				// byte indexes the list for an error description.
				CultureInfo ci = new CultureInfo(WSD9Utility.HostLanguage.ID);
				sb.Append(dt.ToString(ci.DateTimeFormat));
				string errorDesc = string.Empty;
				if (list != null)
				{
					int errorIndex = answerData[index];
					errorDesc = list.ListElements.GetElement(errorIndex).Title;
				}
				if (!string.IsNullOrEmpty(errorDesc))
				{
					sb.AppendFormat(", {0}", errorDesc);
				}
			}
			catch
			{
				// Any exception in parsing the digits, building the timestamp or looking up the
				// description gives "Data error".
				sb = new StringBuilder("Data error");
			}
			return sb.ToString();
		}

		public bool ConvertCommand(WSD9ComHistoryEntry entry)
		{
			// Writes the item's variable values into CmdBuffer starting at offset 7, right after
			// the byte-count field. A single-variable item writes variable 0; otherwise variable
			// IDs 1 up to Count - 1 are written in order and writing stops at the first failure.
			// An item with no variables reports false. The item is marked clean on success and
			// dirty on failure.
			string errorMessage = string.Empty;
			bool isOk = false;

			entry.CmdData = string.Empty;

			IWSD9Transmitter transmitter = entry.Transmitter;
			WSD9Item item = entry.Item;

			int index = 7;

			if (item.Variables.Count == 1)
			{
				if (!ConvertCommandVariableValue(transmitter, item, 0, entry.CmdBuffer, ref index))
				{
					isOk = false;
				}
				else
				{
					isOk = true;
				}
			}
			else
			{
				for (int variableID = 1; variableID < item.Variables.Count; variableID++)
				{
					errorMessage = string.Empty;
					if (!ConvertCommandVariableValue(transmitter, item, variableID, entry.CmdBuffer, ref index))
					{
						isOk = false;
						break;
					}
					isOk = true;
				}
			}
			if (isOk)
			{
				item.Dirty = false;
			}
			else
			{
				item.Dirty = true;
			}
			return isOk;
		}


		/// <summary>
		/// Encodes one variable at index and advances index past what it wrote. It fails when an
		/// argument, the variable or its value is null.
		/// </summary>
		private bool ConvertCommandVariableValue(IWSD9Transmitter transmitter, WSD9Item item, int variableID, byte[] commandData, ref int index)
		{
			bool isOk = false;

			string errorMessage = string.Empty;

			if (transmitter == null || item == null)
			{
				return isOk;
			}

			WSD9Variable variable = item.Variables.GetVariable(variableID);
			if (variable == null || variable.Value == null)
			{
				return isOk;
			}

			string typeName = transmitter.DataTypes.GetDataType(variable.ItemDataType).TypeName.ToLower().Trim();

			switch (typeName)
			{
				case "byte":
					// Lo-Hi, data in 2nd byte
					commandData[index++] = 0;
					// The value goes into the second byte of its register, and the first byte is
					// zero.
					commandData[index++] = (variable.Value.ToString().lsCByte());
					isOk = true;
					break;
				case "uint":
					// Lo-Hi, first put in first byte
					(new WSD9UInt16(variable.Value.ToString().lsCUInt16())).ToByteArray(commandData, ref index, transmitter.Endianness);
					isOk = true;
					break;
				case "ulong":
					(new WSD9UInt32(variable.Value.ToString().lsCUInt32())).ToByteArray(commandData, ref index, transmitter.Endianness);
					isOk = true;
					break;
				case "float":
					(new WSD9Float(variable.Value.ToString().lsCFloat())).ToByteArray(commandData, ref index, transmitter.Endianness);
					isOk = true;
					break;
				case "errhist":
					// Error history cannot be written: nothing is added and index does not move,
					// yet the result is success.
					isOk = true;
					break;
				case "string":
				default:
					string str = ((string)variable.Value);
					for (int i = 0; i < str.Length; i++)
					{
						char ch = str[i];
						// Characters are written one byte each until two bytes remain, so the CRC
						// slot is never overwritten and extra characters are dropped.
						if (index < commandData.Length-2)
						{
							commandData[index++] = (byte)ch;
						}
					}
					isOk = true;
					break;
			}
			return isOk;
		}


		//=====================================================================================
		//  GetChunk
		//=====================================================================================
		public string GetChunk(ref string value, int charCount)
		{
			// Removes and returns the first charCount characters of value. For example, "ABCDE"
			// with 2 returns "AB" and leaves "CDE". If charCount is larger than the string, the
			// whole string is returned and value becomes empty.
			string chunk = string.Empty;

			if (charCount > value.Length)
			{
				chunk = value;
				value = string.Empty;
			}
			else if (value.Length > 0)
			{
				chunk = value.Substring(0, charCount);
				string tmp = value.Substring(charCount, value.Length - charCount);
				value = tmp;
			}
			else
			{
				value = string.Empty;
				chunk = string.Empty;
			}
			return chunk;
		}

		//=====================================================================================
		//  GetCRC Modbus CRC= CRC LOW BYTE + CRC HIGH BYTE
		//=====================================================================================
		public int GetCRC(byte[] buffer, int count)
		{
			// Standard Modbus CRC-16: start at 0xFFFF, XOR each byte into the low bits, and shift
			// right eight times, applying the reflected polynomial 0xA001 whenever a 1 bit is
			// shifted out. Only the first count bytes are used.
			ushort crc = 0xFFFF;
			byte carry;

			//'increment through each byte in the string of bytes
			for (int i = 0; i < count; i++)
			{
				crc ^= buffer[i];

				for (int j = 0; j < 8; j++)
				{
					//'shift the bits in the byte to the right
					carry = (byte)(crc & 1);
					crc = (ushort)((crc >> 1) & 0x7FFF);

					if (carry == 1)
					{
						//'calculate the CRC
						crc ^= 0xA001;
					}
				}
			}
			return crc;
		}

		// Get transmission length (both send and return) from variable Data Type
		//----------------------------------------------------------------------------------
		public int GetCommLength(WSD9Variable variable, WSD9DataTypes dataTypes)
		{
			// Adds up the length of every field in the variable's data type. Each number here is
			// twice the Modbus count for the same type, and strings use the same rule as the
			// Modbus version. It returns -1 for null input.
			int noOfBytes = 0;

			if (variable == null || dataTypes == null)
			{
				return -1;
			}

			foreach (WSD9DataTypeField field in dataTypes.GetDataType(variable.ItemDataType).Fields)
			{
				switch (field.TypeName.ToLower().Trim())
				{
					case "byte":
						noOfBytes += 2;
						break;
					case "uint":
						noOfBytes += 4;
						break;
					case "ulong":
						noOfBytes += 8;
						break;
					case "float":
						noOfBytes += 8;
						break;
					case "errhist":
						// Simple Error History
						// Output Error History
						noOfBytes += 14;
						break;
					case "string":
					default:
						if (variable.VarID == 0)
						{
							noOfBytes += variable.Parent.Parent.Length;
						}
						else
						{
							noOfBytes += variable.Decimals;
						}
						break;
				}
			}
			return noOfBytes;
		}

		// Get transmission length (both send and return) from Item
		//----------------------------------------------------------------------------------
		public int GetCommLength(WSD9Item item)
		{
			// Uses the same variable selection as ConvertAnswer: the single variable alone, or the
			// sum of all variables except VarID 0. An item with no variables gives 0.
			int noOfBytes = 0;

			if (item == null)
			{
				return -1;
			}

			IWSD9Transmitter transmitter = item.Parent.Parent;
			if (transmitter == null)
			{
				return -1;
			}

			// Get all variables
			foreach (WSD9Variable variable in item.Variables)
			{
				if (item.Variables.Count > 1)
				{
					if (variable.VarID > 0)
					{
						noOfBytes += GetCommLength(variable, transmitter.DataTypes);
					}
				}
				else
				{
					noOfBytes = GetCommLength(variable, transmitter.DataTypes);
					break;
				}
			}
			return noOfBytes;
		}


		// Get transmission length for Modbus (both send and return) from variable Data Type
		//----------------------------------------------------------------------------------
		public int GetCommLengthModBus(WSD9Variable variable, WSD9DataTypes dataTypes)
		{
			// Modbus sizes: byte and uint take one 16-bit register (2 bytes), ulong and float take
			// 4, and error history takes 7 (six BCD timestamp bytes plus a code). For example, a
			// type with a float and a uint field gives 6. Strings use the item's length for VarID
			// 0, otherwise the variable's Decimals.
			int noOfBytes = 0;

			if (variable == null || dataTypes == null)
			{
				return -1;
			}

			// In Modbus the bytes are coded as follows: Lo-Hi
			foreach (WSD9DataTypeField field in dataTypes.GetDataType(variable.ItemDataType).Fields)
			{
				switch (field.TypeName.ToLower().Trim())
				{
					case "byte":
						noOfBytes += 2;
						break;
					case "uint":
						noOfBytes += 2;
						break;
					case "ulong":
						noOfBytes += 4;
						break;
					case "float":
						noOfBytes += 4;
						break;
					case "errhist":
						// Simple Error History
						// Output Error History
						noOfBytes += 7;
						break;
					case "string":
					default:
						if (variable.VarID == 0)
						{
							noOfBytes += variable.Parent.Parent.Length;
						}
						else
						{
							noOfBytes += variable.Decimals;
						}
						break;
				}
			}
			return noOfBytes;
		}

		// Get transmission length (both send and return) for Modbus from Item
		//----------------------------------------------------------------------------------
		public int GetCommLengthModBus(WSD9Item item)
		{
			// Chooses variables in the same way as ConvertAnswer and ConvertCommand, so the length
			// sent in a frame matches the bytes those methods decode or write.
			int noOfBytes = 0;

			if (item == null)
			{
				return -1;
			}

			IWSD9Transmitter transmitter = item.Parent.Parent;
			if (transmitter == null)
			{
				return -1;
			}

			// Get all variables
			foreach (WSD9Variable variable in item.Variables)
			{
				if (item.Variables.Count > 1)
				{
					if (variable.VarID > 0)
					{
						noOfBytes += GetCommLengthModBus(variable, transmitter.DataTypes);
					}
				}
				else
				{
					noOfBytes = GetCommLengthModBus(variable, transmitter.DataTypes);
					break;
				}
			}
			return noOfBytes;
		}

		//=====================================================================================
		//  Properties
		//=====================================================================================
		public string Name
		{
			get { return mName; }
		}

		public Exception Error
		{
			// The last exception stored by a command builder.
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

		public int AnswerTerminationCharacter
		{
			// Compared byte by byte in ProcessDataBytes to end the data phase.
			get { return mAnswerTerminationCharacter; }
			set { mAnswerTerminationCharacter = value; }
		}

		public int StartCharacter
		{
			// Compared with the first received byte in ProcessSOH.
			get { return mStartCharacter; }
			set { mStartCharacter = value; }
		}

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
		/// Set by each command builder to the kind of command last built on this instance.
		/// </summary>
		public CommandTypeEnum CommandType { get; set; }

		//=====================================================================================
		//  Event handling
		//=====================================================================================
		public event OnSendingEventHandler OnSending;
		public event OnSentEventHandler OnSent;
		public event OnReceivingEventHandler OnReceiving;
		public event OnReceivedEventHandler OnReceived;
		public event OnNoAnswerEventHandler OnNoAnswer;
		public event OnComErrorEventHandler OnComError;

		//=====================================================================================
		//  Raise functions
		//=====================================================================================
		public void RaiseOnSending(WSD9ComHistoryEntry entry)
		{
			// Each Raise method wraps the entry in new event args and invokes the event only when
			// a handler is subscribed.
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
	}
}
