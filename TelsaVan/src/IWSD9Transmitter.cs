/*
 * Defines the contract every transmitter plug-in fulfils, together with the delegates for its
 * events. WSD9Transmitters registers public, non-abstract types that implement this interface and
 * constructs them with the collection as the constructor argument. It then fills in the title,
 * communication address, port, baud rate, protocol, parity, endianness and stop bits from the
 * saved settings, and calls Load() afterwards. Reads and writes go through the shared WSD9AsyncCom
 * server and report back through OnCompleteEventHandler callbacks.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Xml;

namespace TelsaVan
{
	public interface IWSD9Transmitter
	{
		// --------------------------------------
		// common properties
		bool Changed { get; set; }
		/// <summary>
		/// WSD9Transmitters sets this to the transmitter's position in its list, and
		/// ActiveTransmitter uses it as a list index, so the two must match.
		/// </summary>
		int Index { get; set; }
		/// <summary>
		/// The collection clears this flag on every transmitter after the first active one when it
		/// loads or saves.
		/// </summary>
		bool Active { get; set; }
		/// <summary>
		/// When Load() fails, this name appears in the collection's ErrorMessage.
		/// </summary>
		string TxmConfigFileName { get; set; }
		// -------------------------------------
		// references to common classes
		WSD9Localizer Localizer { get; set; }
		WSD9Settings Settings { get; set; }
		WSD9Transmitters Parent { get; set; }
		// --------------------------------------

		string ErrorText { get; }
		string TxmTypeDisplayName { get; set; }
		/// <summary>
		/// GetTransmitter(string) and GetTransmitterCount compare against this value.
		/// </summary>
		string TxmTypeName { get; }
		string Title { get; set; }
		string	TitleForList { get; }
		XmlDocument TxmDocument { get; }
		Image SmallImage { get; }
		Image LargeImage { get; }
		Exception Error { get; set; }
		string SWVersionConfigFile { get; set; }
		// indicates if the transmitter belongs to the item list
		bool BelongsToItemList { get; set; }
		/// <summary>
		/// After a successful Load(), LoadRecentTransmitters assigns the collection's shared server
		/// here.
		/// </summary>
		WSD9AsyncCom ComServer { get; set; }
		WSD9ComHistory ComHistory { get; }
		/// <summary>
		/// The collection requires this address to be unique among its transmitters and searches
		/// for a free one between GetCommAddressMin and GetCommAddressMax.
		/// </summary>
		int ComAddress { get; set; }
		string ComPort { get; set; }
		int BaudRate { get; set; }
		int ReceiveTimeout { get; set; }
		int SendTimeout { get; set; }
		int SystemTick { get; set; }
		bool Busy { get; }
		bool Connected { get; set; }
		/// <summary>
		/// Parity, Endianness and ComStopBits are each persisted as the integer value of their
		/// enum.
		/// </summary>
		ComParity Parity { get; set; }
		ComEndianness Endianness { get; set; }
		StopBits ComStopBits { get; set; }

		/// <summary>
		/// The collection saves and restores Items.UnitSystem as the "UnitSystem" attribute.
		/// </summary>
		WSD9Items Items { get; }
		WSD9Dimensions Dimensions { get; }
		WSD9Lists Lists { get; }
		WSD9BaudRates BaudRates { get; }
		WSD9Functions Functions { get; }
		WSD9Protocols Protocols { get; }
		WSD9DataTypes DataTypes { get; }
		WSD9ItemFunctions ItemFunctions { get; }

		WSD9Item SWVersionItem { get; }
		WSD9Item DefaultItem { get; }
		WSD9Item KeyboardItem { get; }
		WSD9Item PasswordItem { get; }
		WSD9Item PWLevelItem_1 { get; }
		WSD9Item PWLevelItem_2 { get; }
		WSD9Item PWLevelItem_3 { get; }
		WSD9Item PWLevelItem_4 { get; }
		WSD9Item ErrorHistoryItem { get; }
		WSD9Item SensorSerialNumberItem { get; }
		WSD9Item TransmitterSerialNumberItem { get; }
		int PWLevelCount { get; }
		int PasswordLevel { get; }
		WSD9ItemList Masstrack { get; }

		bool ReadTxm(WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete);
		/// <summary>
		/// The overloads without the Boolean flag leave access control to the implementation.
		/// </summary>
		bool ReadTxm(WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete, Boolean useAccessControl);
		bool ReadDisplay(WSD9AsyncCom.OnCompleteEventHandler onComplete);
		bool ReadDataLogger(UInt32 controlWord, WSD9AsyncCom.OnCompleteEventHandler onComplete);
		bool WriteTxm(WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete);
		bool WriteTxm(WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete, Boolean useAccessControl);
		bool AutoConnect(WSD9ComPorts comPorts, WSD9AsyncCom.OnCompleteEventHandler onComplete);
		void AbortAutoConnect();
		bool IsReadable(WSD9Item item);
		bool IsWriteable(WSD9Item item);
		bool UpdatePassword(WSD9Item pwLevel);
		bool ReadPassword();
		bool ShowPasswordDialog(IWSD9Transmitter transmitter, WSD9Item item, WSD9Utility.AccessDeniedEnum accessDenied);
		/// <summary>
		/// Together with GetCommAddressMin, this gives the inclusive range searched by
		/// GetFirstValidCommunicationAddress.
		/// </summary>
		int GetCommAddressMax();
		int GetCommAddressMin();
		bool CheckVersion();
		bool Compare(IWSD9Transmitter transmitter);
		string GetItemValue(WSD9Item Item, int VariableID, WSD9Utility.ItemDisplayMode ItemDisplayMode, bool UseLists);
		string GetItemValue(WSD9Item Item);
		string GetItemValue(WSD9Item Item, int VariableID);
		string GetItemValue(WSD9Item Item, int VariableID, WSD9Utility.ItemDisplayMode ItemDisplayMode);
		WSD9Unit GetUnit(WSD9Item Item, WSD9Variable Variable);
		bool SetItemValue(String Value, WSD9Item Item, int VariableID);
		string ToUnit(WSD9Variable Variable, WSD9Unit Unit);
		string ToUnit(WSD9Variable Variable, WSD9Unit Unit, bool NoFormatting);
		double ToUnit(WSD9Item Item, int VariableID);
		bool ToBase(String Value, WSD9Variable variable, WSD9Unit Unit);
		double ToUnit(double srcValue, int itemID, int variableID);
		string ToUnit(double srcValue, WSD9Variable Variable, WSD9Unit Unit, bool NoFormatting);
		bool SynchronizeTxmClock(DateTime pcClock);
		bool ReadTxmClock();
		string CreateMasstrackFileName(WSD9Item item, WSD9Item txmSerial);
		string CreateMasstrackFileName(WSD9Masstrack masstrack, WSD9MasstrackRecord record);
		/// <summary>
		/// GetBackupList selects transmitters on this result, which is separate from the Changed
		/// flag.
		/// </summary>
		bool IsConfigurationChanged();
		bool MakeFlashBackup();
		/// <summary>
		/// ChangeLocalization calls this right after it switches the active language.
		/// </summary>
		int LocalizeTxmConfigFile();
		object CreateNewInstance();
		/// <summary>
		/// The parameterless Load() is the overload used after the communication settings have been
		/// restored from the settings file.
		/// </summary>
		bool Load(String txmFileNameWOPatch, String pathConfigFolder);
		bool Load(XmlDocument txmConfigDocument);
		bool Load(String txmFullFileName);
		bool Load();
		/// <summary>
		/// Plug-in types are created through Activator with the owning WSD9Transmitters as the only
		/// argument.
		/// </summary>
		int RegisterProtocols();

		event OnItemReadDeniedEventHandler OnItemReadDenied;
		event OnItemWriteDeniedEventHandler OnItemWriteDenied;
		event OnConfigFileLoadedEventHandler OnConfigFileLoaded;
		event OnAutoConnectStartedEventHandler OnAutoConnectStarted;
		event OnAutoConnectingEventHandler OnAutoConnecting;
		event OnTransmitterFoundEventHandler OnTransmitterFound;
		event OnTransmitterNotFoundEventHandler OnTransmitterNotFound;
		event OnAutoConnectFinishedEventHandler OnAutoConnectFinished;
		event OnSyncClockEventHandler OnSyncClock;
		event OnReadClockEventHandler OnReadClock;
	}

	/// <summary>
	/// Each event above has its own delegate type, and these delegates share three argument
	/// classes: auto-connect, communication and clock.
	/// </summary>
	public delegate void OnAutoConnectFinishedEventHandler(Object Sender, WSD9AutoConnectEventArgs args);
	public delegate void OnAutoConnectStartedEventHandler(Object Sender, WSD9AutoConnectEventArgs args);
	public delegate void OnAutoConnectingEventHandler(Object Sender, WSD9AutoConnectEventArgs args);
	public delegate void OnComErrorEventHandler(Object Sender, WSD9TxmComEventArgs args);
	public delegate void OnConfigFileLoadedEventHandler(Object Sender, EventArgs e);
	public delegate void OnItemReadDeniedEventHandler(Object Sender, WSD9ItemAccessEventArgs args);
	public delegate void OnItemWriteDeniedEventHandler(Object Sender, WSD9ItemAccessEventArgs args);
	public delegate void OnNoAnswerEventHandler(Object Sender, WSD9TxmComEventArgs args);
	public delegate void OnReadClockEventHandler(Object sender, WSD9SyncClockEventArgs e);
	public delegate void OnReceivedEventHandler(Object Sender, WSD9TxmComEventArgs args);
	public delegate void OnReceivingEventHandler(Object Sender, WSD9TxmComEventArgs args);
	public delegate void OnSendingEventHandler(Object Sender, WSD9TxmComEventArgs args);
	public delegate void OnSentEventHandler(Object Sender, WSD9TxmComEventArgs args);
	public delegate void OnSyncClockEventHandler(Object sender, WSD9SyncClockEventArgs e);
	public delegate void OnTransmitterFoundEventHandler(Object Sender, WSD9AutoConnectEventArgs args);
	public delegate void OnTransmitterNotFoundEventHandler(Object Sender, WSD9AutoConnectEventArgs args);
}
