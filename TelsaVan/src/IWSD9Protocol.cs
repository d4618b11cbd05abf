/*
 * Defines the contract for one serial protocol that a transmitter uses. It covers the line
 * settings, which are parity, data bits, stop bits and the answer termination character. It also
 * covers read and write requests that report completion through WSD9AsyncCom callbacks, along with
 * hooks that convert and validate the data exchanged. Each exchange is reported through six
 * events, and each event has a matching Raise method.
 */
using System.IO.Ports;

namespace TelsaVan
{
	public interface IWSD9Protocol
	{
		string Name { get; }

		System.Exception Error { get; }
		ComParity Parity { get; set; }
		int DataBits { get; set; }
		StopBits StopBits { get; set; }
		int AnswerTerminationCharacter { get; set; }
		WSD9Protocols Parent { get; set; }
		/// <summary>
		/// WSD9Transmitters saves the active protocol's Index as the "Protocol" attribute and
		/// passes it back to GetProtocol when loading, so this value must stay stable between runs.
		/// </summary>
		int Index { get; set; }
		CommandTypeEnum CommandType { get; set; }

		bool ReadTxm(IWSD9Transmitter transmitter, WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete);
		/// <summary>
		/// The overload pairs the transmitter item with a user item, and each has its own
		/// completion handler.
		/// </summary>
		bool ReadTxm(IWSD9Transmitter transmitter, WSD9Item item, WSD9Item itemUser, WSD9AsyncCom.OnCompleteEventHandler onCompleteTransmitter, WSD9AsyncCom.OnCompleteEventHandler onCompleteUser);

		bool ReadDisplay(IWSD9Transmitter transmitter, WSD9AsyncCom.OnCompleteEventHandler onComplete);
		bool ReadDisplay(IWSD9Transmitter transmitter, WSD9AsyncCom.OnCompleteEventHandler onCompleteTransmitter, WSD9AsyncCom.OnCompleteEventHandler onCompleteUser);

		bool ReadDataLogger(IWSD9Transmitter transmitter, uint controlWord, WSD9AsyncCom.OnCompleteEventHandler onComplete);
		bool ReadDataLogger(IWSD9Transmitter transmitter, uint controlWord, WSD9AsyncCom.OnCompleteEventHandler onComplete, WSD9AsyncCom.OnCompleteEventHandler onCompleteUser);

		bool WriteTxm(IWSD9Transmitter transmitter, WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete);
		bool WriteTxm(IWSD9Transmitter transmitter, WSD9Item item, WSD9Item itemUser, WSD9AsyncCom.OnCompleteEventHandler onCompleteTransmitter, WSD9AsyncCom.OnCompleteEventHandler onCompleteUser);

		bool Validate(WSD9AsyncCom.WSD9AsyncCommEventArgs result);

		/// <summary>
		/// The length can be computed from a single variable with its data types, or from a whole
		/// item.
		/// </summary>
		int GetCommLength(WSD9Variable variable, WSD9DataTypes dataTypes);
		int GetCommLength(WSD9Item item);

		bool ConvertAnswer(WSD9AsyncCom.WSD9AsyncCommEventArgs e);
		bool ConvertCommand(WSD9ComHistoryEntry entry);



		event OnSendingEventHandler OnSending;
		event OnSentEventHandler OnSent;
		event OnReceivingEventHandler OnReceiving;
		event OnReceivedEventHandler OnReceived;
		event OnNoAnswerEventHandler OnNoAnswer;
		event OnComErrorEventHandler OnComError;

		/// <summary>
		/// Each Raise method corresponds one to one with the event of the same name above, and all
		/// of them take the history entry of the exchange.
		/// </summary>
		void RaiseOnSending(WSD9ComHistoryEntry entry);
		void RaiseOnSent(WSD9ComHistoryEntry entry);
		void RaiseOnReceiving(WSD9ComHistoryEntry entry);
		void RaiseOnReceived(WSD9ComHistoryEntry entry);
		void RaiseOnNoAnswer(WSD9ComHistoryEntry entry);
		void RaiseOnComError(WSD9ComHistoryEntry entry);



	}
}
