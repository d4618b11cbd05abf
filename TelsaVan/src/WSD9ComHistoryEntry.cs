using System;

namespace TelsaVan
{
	/// <summary>
	/// A class for handling COM history entry records.
	/// </summary>
	public class WSD9ComHistoryEntry
	{
		/// <summary>
		/// Byte sizes of the ModBus frame fields: an answer is address, function letter, byte
		/// count, data, then a two-byte CRC.
		/// </summary>
		public const int AnswAddressSize = 1;
		public const int AnswLetterSize = 1;
		public const int AnswNoOfBytesSize = 1;
		public const int CrcSize = 2;

		#region Construction and Initialization
		/// <summary>
		/// Initializes a new instance of the <see cref="T:WSD9ComHistoryEntry"/> class.
		/// </summary>
		public WSD9ComHistoryEntry()
		{
			// Calling Initialize here means a new entry starts with exactly the same values as an
			// entry reset by Initialize later.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the date time stamp.
		/// </summary>
		/// <value>The date time stamp.</value>
		public DateTime DateTimeStamp
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the time.
		/// </summary>
		/// <value>The time.</value>
		public TimeSpan Time
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the com settings.
		/// </summary>
		/// <value>The com settings.</value>
		public string ComSettings
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the protocol.
		/// </summary>
		/// <value>The protocol.</value>
		public IWSD9Protocol Protocol
		{
			get;
			set;
		}

		/// <summary>
		/// Ok is 0, so a default ComErrorEnum reads as Ok. The numbers are given explicitly so that
		/// each name keeps its number when members are added or reordered.
		/// </summary>
		public enum ComErrorEnum
		{
			///<summary>OK</summary>
			Ok = 0,

			/// <summary>NotDefinedItem</summary>
			NotDefinedItem = 1,
			/// <summary>DataLength</summary>
			DataLength = 2,
			/// <summary>ComAddress</summary>
			ComAddress = 3,
			/// <summary>Command</summary>
			Command = 4,
			/// <summary>PortError</summary>
			PortError = 5,
			/// <summary>SendTimeOut</summary>
			SendTimeOut = 6,
			/// <summary>ReceiveTimeOut</summary>
			ReceiveTimeOut = 7,
			/// <summary>ShortTxmAnswer</summary>
			ShortTxmAnswer = 8,
			/// <summary>TxmBusy</summary>
			TxmBusy = 9,
			/// <summary>Aborted</summary>
			Aborted = 10,
			/// <summary>AccessDenied</summary>
			AccessDenied = 11,
			/// <summary>InvalidCharacter</summary>
			InvalidCharacter = 12,
			/// <summary>CheckSumError</summary>
			CheckSumError = 13,
			/// <summary>ParityError</summary>
			ParityError = 14,
			/// <summary>Unknown Error</summary>
			UnkownError = 15
		}

		/// <summary>
		/// Gets or sets the error.
		/// </summary>
		/// <value>The error.</value>
		public ComErrorEnum Error
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the content of the in buffer.
		/// </summary>
		/// <value>The content of the in buffer.</value>
		public string InBufferContent
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the repeat.
		/// </summary>
		/// <value>The repeat.</value>
		public int Repeat
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the item.
		/// </summary>
		/// <value>The item.</value>
		public WSD9Item Item
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the on complete user.
		/// </summary>
		/// <value>The on complete user.</value>
		public WSD9AsyncCom.OnCompleteEventHandler OnCompleteUser
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the on complete transmitter.
		/// </summary>
		/// <value>The on complete transmitter.</value>
		public WSD9AsyncCom.OnCompleteEventHandler OnCompleteTransmitter
		{
			get;
			set;
		}

		#region Binary
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:WSD9ComHistoryEntry"/> is binary.
		/// </summary>
		/// <value><c>true</c> if binary; otherwise, <c>false</c>.</value>
		public bool Binary
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the binary answer length.
		/// </summary>
		/// <value>The length of the binary answer.</value>
		public int BinaryAnswerLength
		{
			get;
			set;
		}		
		#endregion

		/// <summary>
		/// Gets or sets the transmitter.
		/// </summary>
		/// <value>The transmitter.</value>
		public IWSD9Transmitter Transmitter
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the item user.
		/// </summary>
		/// <value>The item user.</value>
		public WSD9Item ItemUser
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the CMD TXM address.
		/// </summary>
		/// <value>The CMD TXM address.</value>
		public int CmdTxmAddress
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the CMD item ID.
		/// </summary>
		/// <value>The CMD item ID.</value>
		public int CmdItemID
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the CMD bank ID.
		/// </summary>
		/// <value>The CMD bank ID.</value>
		public int CmdBankID
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the CMD letter.
		/// </summary>
		/// <value>The CMD letter.</value>
		public char CmdLetter
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the CMD data.
		/// </summary>
		/// <value>The CMD data.</value>
		public string CmdData
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the CMD string.
		/// </summary>
		/// <value>The CMD string.</value>
		public string CmdString
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the CMD buffer.
		/// </summary>
		/// <value>The CMD buffer.</value>
		public byte[] CmdBuffer
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the CMD data buffer.
		/// </summary>
		/// <value>The CMD data buffer.</value>
		public byte[] CmdDataBuffer
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the answ address.
		/// </summary>
		/// <value>The answ address.</value>
		public int AnswAddress
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the answ item ID.
		/// </summary>
		/// <value>The answ item ID.</value>
		public int AnswItemID
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the answ error.
		/// </summary>
		/// <value>The answ error.</value>
		public int AnswError
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the answ data.
		/// </summary>
		/// <value>The answ data.</value>
		public string AnswData
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the answ string.
		/// </summary>
		/// <value>The answ string.</value>
		public string AnswString
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the answ buffer.
		/// </summary>
		/// <value>The answ buffer.</value>
		public byte[] AnswBuffer
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the answ data buffer.
		/// </summary>
		/// <value>The answ data buffer.</value>
		public byte[] AnswDataBuffer
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the receive timeout.
		/// </summary>
		/// <value>The receive timeout.</value>
		public int ReceiveTimeout
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the send timeout.
		/// </summary>
		/// <value>The send timeout.</value>
		public int SendTimeout
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the answer termination character.
		/// </summary>
		/// <value>The answer termination character.</value>
		public int AnswerTerminationCharacter
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the sys tick timeout.
		/// </summary>
		/// <value>The sys tick timeout.</value>
		public int SysTickTimeout
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the mode.
		/// </summary>
		/// <value>The mode.</value>
		public WSD9AsyncCom.ModeEnum Mode
		{
			get;
			set;
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public void Initialize()
		{
			// The stamp is local time taken when the entry is created or reset. If the entry is
			// built before the port is used, the stamp comes before the exchange itself.
			DateTimeStamp = DateTime.Now;
			Time = TimeSpan.Zero;
			ComSettings = string.Empty;
			Protocol = null;
			// Error starts as Ok, so an entry whose exchange never finishes still reports Ok until
			// something sets it.
			Error = ComErrorEnum.Ok;
			InBufferContent = string.Empty;
			Repeat = 0;
			Transmitter = null;
			Item = null;
			// Every int field set here starts at -1, which cannot be taken for a zero address, ID,
			// error or length. Check for -1 before treating a value as received.
			SendTimeout = -1;
			CmdTxmAddress = -1;
			CmdItemID = -1;
			CmdBankID = -1;
			// '\0' is the starting letter. If it is passed to FilterText, it shows as "[NUL]".
			CmdLetter = '\0';
			CmdData = string.Empty;
			CmdString = string.Empty;
			ReceiveTimeout = -1;
			AnswAddress = -1;
			AnswItemID = -1;
			AnswError = -1;
			AnswData = string.Empty;
			AnswString = string.Empty;
			// Initialize leaves OnCompleteUser, OnCompleteTransmitter, ItemUser, the four byte
			// buffers, AnswerTerminationCharacter, SysTickTimeout and Mode unchanged. A reused
			// entry keeps its earlier values for these.
			Binary = false;
			BinaryAnswerLength = -1;
		}

		/// <summary>
		/// Filters the text - Show control characters
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public string FilterText(string value)
		{
			// The result grows by one tag or one character for each input character. Each tag is
			// two to five characters long.
			string result = string.Empty;

			foreach(char character in value)
			{
				// The code is the UTF-16 code unit, so only 0x00 to 0x1F become tags. DEL (0x7F)
				// and all higher characters fall through to the default case.
				int code = (int)character;
				switch(code)
				{
					case 0x00    : result += "[NUL]"; break;
					case 0x01    : result += "[SOH]"; break;
					case 0x02    : result += "[STX]"; break;
					case 0x03    : result += "[ETX]"; break;
					case 0x04    : result += "[EOT]"; break;
					case 0x05    : result += "[ENQ]"; break;
					case 0x06    : result += "[ACK]"; break;
					case 0x07    : result += "[BEL]"; break;
					case 0x08    : result += "[BS]"; break;
					case 0x09    : result += "[HT]"; break;
					case 0x0a    : result += "[LF]"; break;
					case 0x0b    : result += "[VT]"; break;
					case 0x0c    : result += "[FF]"; break;
					case 0x0d    : result += "[CR]"; break;
					case 0x0e    : result += "[SO]"; break;
					case 0x0f    : result += "[SI]"; break;
					case 0x10    : result += "[DLE]"; break;
					case 0x11    : result += "[DC1]"; break;
					case 0x12    : result += "[DC2]"; break;
					case 0x13    : result += "[DC3]"; break;
					case 0x14    : result += "[DC4]"; break;
					case 0x15    : result += "[NAK]"; break;
					case 0x16    : result += "[SYN]"; break;
					case 0x17    : result += "[ETB]"; break;
					case 0x18    : result += "[CAN]"; break;
					case 0x19    : result += "[EM]"; break;
					case 0x1a    : result += "[SUB]"; break;
					case 0x1b    : result += "[ESC]"; break;
					case 0x1c    : result += "[FS]"; break;
					case 0x1d    : result += "[GS]"; break;
					case 0x1e    : result += "[RS]"; break;
					case 0x1f    : result += "[US]"; break;
					// Any other character is copied unchanged. This means a literal "[CR]" in the
					// input looks the same as a real carriage return in the output, so the text
					// cannot be turned back into the original.
					default	: result += character.ToString(); break;
				}
			}

			return result;
		}
		#endregion Construction and Initialization
	}
}
