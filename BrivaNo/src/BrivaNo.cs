/*
 * Represents one transmitter for the host program. It loads an XML definition of the device's
 * items, dimensions, units, lists, baud rates and data types, turns stored base values into
 * display text and back, and drives reads and writes through the active protocol. Every request
 * goes to Protocols.Active with a private callback plus the caller's handler; the callbacks chain
 * further requests (software version while not connected, then a parent item, then the item
 * itself) before the caller hears the outcome. A password level read from the device gates
 * IsReadable and IsWriteable. Items, Lists, Dimensions and the other collections stay null until
 * Load succeeds, so most members need a loaded definition.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using TelsaVan;
using BrivaNo.Properties;

namespace BrivaNo
{
    /// <summary>
    /// One transmitter instance owned by a WSD9Transmitters collection (Parent); Index is its
    /// position there and, together with the runtime type name, is what Compare matches on.
    /// </summary>
    public class BrivaNo : IWSD9Transmitter
    {
        /// <summary>
        /// Raised when a read comes back AccessDenied; a handler that sets Cancel on the arguments
        /// makes the same item be read again, and the caller then gets no error for the denied
        /// attempt.
        /// </summary>
        public event OnItemReadDeniedEventHandler OnItemReadDenied;

        /// <summary>
        /// Raised when a write comes back AccessDenied; Cancel retries the write, otherwise the
        /// item is read back and the caller receives UnkownError.
        /// </summary>
        public event OnItemWriteDeniedEventHandler OnItemWriteDenied;

        /// <summary>
        /// Raised at the end of every successful Load(XmlDocument), and raised once more by
        /// CheckVersion after it has reloaded a version-specific file.
        /// </summary>
        public event OnConfigFileLoadedEventHandler OnConfigFileLoaded;

        /// <summary>
        /// Raised by the clock-sync callbacks with Success, NoAnswer or WriteProtected together
        /// with the PC time the sync started from.
        /// </summary>
        public event OnSyncClockEventHandler OnSyncClock;

        /// <summary>
        /// Raised once per ReadTxmClock run, either with the parsed transmitter clock and Success
        /// or with NoAnswer and DateTime.MinValue.
        /// </summary>
        public event OnReadClockEventHandler OnReadClock;

        /// <summary>
        /// Raised once when AutoConnect starts, with step 0, the total step count and the first
        /// port and baud rate tried.
        /// </summary>
        public event OnAutoConnectStartedEventHandler OnAutoConnectStarted;

        /// <summary>
        /// Raised for each further candidate tried after a probe did not answer.
        /// </summary>
        public event OnAutoConnectingEventHandler OnAutoConnecting;

        /// <summary>
        /// Raised when a probe reads the software version successfully; OnAutoConnectFinished
        /// follows straight after.
        /// </summary>
        public event OnTransmitterFoundEventHandler OnTransmitterFound;

        /// <summary>
        /// Raised when every candidate failed or the search was aborted.
        /// </summary>
        public event OnTransmitterNotFoundEventHandler OnTransmitterNotFound;

        /// <summary>
        /// Raised only after a successful probe, never on failure or abort.
        /// </summary>
        public event OnAutoConnectFinishedEventHandler OnAutoConnectFinished;
        /// <summary>
        /// Password level names numbered 0 to 7.
        /// </summary>
        public enum PW_TXM_LEVELS
        {
            NotSet = 0,
            PW1 = 1,
            PW2 = 2,
            PW3 = 3,
            PW4 = 4,
            PW5 = 5,
            PW6 = 6,
            PW = 7
        };

        /// <summary>
        /// Read permission levels; members without explicit values take 0 through 7 in declaration
        /// order.
        /// </summary>
        public enum PW_READ_LEVELS
        {
            Always = 0,
            ReadableAtLevel1,
            ReadableAtLevel2,
            ReadableAtLevel3,
            ReadableAtLevel4,
            ReadableAtLevel5,
            ReadableAtLevel6,
            ReadableAtLevel7
        };

        public enum PW_WRITE_LEVELS
        {
            Always = 0,
            WriteableAtLevel1 = 1,
            WriteableAtLevel2 = 2,
            WriteableAtLevel3 = 3,
            WriteableAtLevel4 = 4,
            WriteableAtLevel5 = 6,
            WriteableAtLevel6 = 6,
            WriteableAtLevel7 = 7
        };

        #region fields

        
        /// <summary>
        /// Localizer loaded in the constructor from the class-named .locx file in the configuration
        /// folder; LocalizeTxmItems, LocalizeTxmLists and the password dialog read texts from it.
        /// </summary>
        private WSD9Localizer mLocalizer;
        /// <summary>
        /// Settings loaded in the constructor from winsd9.xml and handed to the password dialog.
        /// </summary>
        private WSD9Settings mSettings;
        /// <summary>
        /// Candidate port and baud-rate pairs of a running auto-connect; AutoConnect creates it,
        /// onAutoConnectStepComplete walks it and clears it, and AbortAutoConnect only sets its
        /// Abort flag.
        /// </summary>
        private WSD9AutoConnectCommands mAutoConCommands;
        /// <summary>
        /// Date and time items kept between onReadDateComplete and onReadTimeComplete so the time
        /// callback can combine both texts into one clock value.
        /// </summary>
        private WSD9Item TxmDate;
        private WSD9Item TxmTime;
        /// <summary>
        /// Passed by reference into each PasswordDialog and overwritten from the dialog's
        /// ClearPasswordState after it closes, so the state carries over from one dialog to the
        /// next.
        /// </summary>
        private bool mClearPasswordState;

        private bool mChanged;
        private int mIndex;
        private bool mActive;
        private WSD9Transmitters mParent;
        /// <summary>
        /// The parsed definition document; replaced on every Load and read again by
        /// CreateMassTrack.
        /// </summary>
        private XmlDocument mTxmDocument;
        /// <summary>
        /// Full path of the loaded definition; cleared when the file is missing or its root element
        /// fails validation.
        /// </summary>
        private string mTxmConfigFileName = string.Empty;
        private string mErrorText = string.Empty;
        private string mTxmTypeDisplayName = "BMI RCT1000 Transmitter";
        private string mTitle = "BMI RCT1000 Transmitter";
        private Exception mError;
        private Image mSmallImage = Resources.TXM_16x16;
        private Image mLargeImage = Resources.TXM_32x32;
        /// <summary>
        /// Version attribute of the definition's root element, taken during Load.
        /// </summary>
        private string mSWVersionConfigFile = string.Empty;

        /// <summary>
        /// Communication worker assigned from outside through ComServer; the auto-connect abort
        /// path removes the pending probe from it.
        /// </summary>
        private WSD9AsyncCom mComServer;
        /// <summary>
        /// Created in the constructor before RegisterProtocols, because every registered protocol
        /// is given this history.
        /// </summary>
        private WSD9ComHistory mComHistory;
        private int mComAddress;
        private bool mBusy;
        /// <summary>
        /// Read by ReadTxm and WriteTxm to decide whether the software version must be read before
        /// the requested item; set to false when no protocol is active.
        /// </summary>
        public bool mConnected;
        /// <summary>
        /// Defaults until the host or AutoConnect sets other values through ComPort and BaudRate.
        /// </summary>
        private string mComPort = "COM1";
        private int mBaudRate = 9600;
        /// <summary>
        /// Defaults exposed through ReceiveTimeout, SendTimeout and SystemTick.
        /// </summary>
        private int mReceiveTimeout = 500;
        private int mSendTimeout = 500;
        private int mSystemTick = 10;

        /// <summary>
        /// Collections built from the definition's root element by Load; all are null until a Load
        /// succeeds, and every member that reads them depends on that.
        /// </summary>
        private WSD9Items mItems;
        private WSD9Dimensions mDimensions;
        private WSD9Lists mLists;
        private WSD9BaudRates mBaudRates;
        private WSD9Functions mFunctions;
        private WSD9Protocols mProtocols;
        private WSD9DataTypes mDataTypes;
        private WSD9ItemFunctions mItemFunctions;

        /// <summary>
        /// Mass-track item list, built by CreateMassTrack during Load either from the document or
        /// from the items' MasstrackType.
        /// </summary>
        private WSD9ItemList mMasstrack;

        #endregion fields

        #region constants

        public const string strSYRINEXMassMeterName = "BMI RCT1000 Transmitter";
        /// <summary>
        /// Range reported by GetCommAddressMin and GetCommAddressMax, so valid addresses run from 0
        /// to 79.
        /// </summary>
        private const int commAddressMax = 79;
        private const int commAddressMin = 0;

        /// <summary>
        /// Item IDs used with Items.GetItem and GetSpecialItem to reach particular items of the
        /// loaded definition.
        /// </summary>
        private const int ITEMID_COM_ADDRESS = 1;
        private const int ITEMID_SW_VERSION = 3;
        private const int ITEMID_TXMSERIAL = 5;
        private const int ITEMID_SENSORSERIAL = 6;
        /// <summary>
        /// The default item and the flow-rate item used for mass-track file names are the same
        /// item, 59.
        /// </summary>
        private const int ITEMID_DEFAULT = 59;
        private const int ITEMID_FLOWRATEAVG = 59;
        private const int ITEMID_KEYBOARD_CODE = 17;
        /// <summary>
        /// Matches the four password-level items 142 to 145 and is reported through PWLevelCount.
        /// </summary>
        private const int PWLEVEL_COUNT = 4;
        private int mPWLevelCount = PWLEVEL_COUNT;
        private const int ITEMID_ACTIVE_PASSWORD = 140;
        private const int ITEMID_PWLEVEL_1 = 142;
        private const int ITEMID_PWLEVEL_2 = 143;
        private const int ITEMID_PWLEVEL_3 = 144;
        private const int ITEMID_PWLEVEL_4 = 145;
        private const int ITEMID_ERROR_HISTORY = 42;
        private const int ITEMID_DATE = 217;
        private const int ITEMID_TIME = 216;
        private const int ITEMID_IS_CONFIG_CHANGED = 295;
        private const int ITEMID_MAKE_BACKUP = 277;

        /// <summary>
        /// Texts placed in ErrorText by the Load overloads.
        /// </summary>
        private const string errFileNotExist = "File does not exist.";
        private const string errLoadingTxmDoc = "Error during loading transmitter definition file.";


        // Masstrack file Constants
        private const string MTR_FILENAME_M = "M";
        /// <summary>
        /// File-name parts: a name starts with M, then X for an unknown flow, Z for zero flow or F
        /// otherwise, then the serial number or xxxxxx when the serial is unknown.
        /// </summary>
        private const string MTR_FILENAME_ERROR = "X";
        private const string MTR_FILENAME_ZERO = "Z";
        private const string MTR_FILENAME_FLOW = "F";
        private const string MTR_FILENAME_NOSERIAL = "xxxxxx";

        //Localization strings
        public const string XmlSectionItems = "Config.Items";
        /// <summary>
        /// Localizer key for item texts: item ID then variable position, so variable 0 of item 17
        /// gives Item17.0.
        /// </summary>
        public const string XmlKeyItem = "Item{0:D}.{1:D}";

        private const string XmlSectionLists = "Config.Lists";
        /// <summary>
        /// Localizer key for list element titles: list ID then element ID, so element 2 of list 3
        /// gives List3.2.
        /// </summary>
        private const string XmlKeyList = "List{0:D}.{1:D}";


        #endregion constants

        /// <summary>
        /// Password level compared by IsReadable and IsWriteable; set only by UpdatePassword, and 0
        /// lets through only items whose access fields need no level.
        /// </summary>
        private int mPasswordLevel = 0;

        #region constructor

        /// <summary>
        /// Registers protocols first so Protocols.Active exists at once; the definition itself is
        /// not loaded here, so Items and the other collections stay null until a Load call.
        /// </summary>
        public BrivaNo(WSD9Transmitters parent)
        {
            mParent = parent;
            // Must exist before RegisterProtocols runs, because each protocol is constructed with
            // this history.
            mComHistory = new WSD9ComHistory();

            RegisterProtocols();
            //Localizer
            string lFileName = System.IO.Path.Combine(WSD9Utility.WinSD9_CONFIGDIR, string.Format("{0}.locx", GetType().Name));
            mLocalizer = new WSD9Localizer(lFileName);

            lFileName = System.IO.Path.Combine(WSD9Utility.WinSD9_CONFIGDIR, "winsd9.xml");
            mSettings = new WSD9Settings(lFileName);
                    
        }

        #endregion constructor

        #region methods

        #region public methods

        /// <summary>
        /// Reads the item from the memory.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        public bool ReadTxm(WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {
            // Same as the three-argument overload with useAccessControl false.
            return ReadTxm(item, onComplete, false);
        }

        /// <summary>
        /// Reads the item from transmitter.
        /// Can be used with or without access control.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="onComplete"></param>
        /// <param name="useAccessControl"></param>
        /// <returns></returns>
        public bool ReadTxm(WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete, bool useAccessControl)
        {
            bool lRetVal = false;
            if (useAccessControl)
            {
                lRetVal = false;
            }
            // Without an active protocol nothing is sent, Connected is set to false and false is
            // returned.
            if (Protocols.Active != null)
            {
                // While not connected the software version item is read first; the requested item
                // travels along as the user item and onReadSWVersionComplete continues the chain
                // with it.
                if (!Connected)
                {
                    //Read sw version first
                    lRetVal = Protocols.Active.ReadTxm(this, SWVersionItem, item, onReadSWVersionComplete, onComplete);
                }
                else
                {
                    WSD9Item parentItem = null;
                    // A positive ParentID on the first variable names an item that must be read
                    // before this one; the parent request carries the requested item so
                    // onReadParentItemComplete can read it next.
                    if (item.Variables[0].ParentID > 0)
                    {
                        parentItem = Items.GetItem(item.Variables[0].ParentID);
                    }
                    if (parentItem != null)
                    {
                        lRetVal = Protocols.Active.ReadTxm(this, parentItem, item, onReadParentItemComplete, onComplete);
                    }
                    else
                    {
                        // Without a parent the item is read directly with no separate user item,
                        // so onReadUserItemComplete works with e.Entry.Item.
                        lRetVal = Protocols.Active.ReadTxm(this, item, null, onReadUserItemComplete, onComplete);
                    }
                }
            }
            else
            {
                Connected = false;
            }

            // This is what the protocol returned for the first request of the chain; the outcome
            // of the read arrives later through onComplete.
            return lRetVal;
        }

        /// <summary>
        /// Reads the transmitter when parent item must be done first.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onReadParentItemComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // The parent read succeeded, so the requested item is now read, passed as both item
            // and user item, with the caller's handler carried along.
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                Protocols.Active.ReadTxm(this, e.Entry.ItemUser, e.Entry.ItemUser, onReadUserItemComplete, e.Entry.OnCompleteUser);
            }
            else
            {
                // A failed parent read ends the chain; the caller receives UnkownError instead of
                // the protocol's own result and the requested item is never read.
                if (e.Entry.OnCompleteUser != null)
                {
                    e.Entry.OnCompleteUser(this,
                                       new WSD9AsyncCom.WSD9AsyncCommEventArgs(
                                            WSD9ComHistoryEntry.ComErrorEnum.UnkownError, e.Entry));
                }
            }
        }

        /// <summary>
        /// Reads the transmitter when parent item must not be written in advance.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onReadUserItemComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Becomes true on any failure and is cleared only when a denied read is retried.
            bool bDoSendErrorMessageBack = false;

            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // When bit 64 of the access mask is set, a successful read refreshes the password
                // level from the password item's current value before the caller is notified.
                if ((e.Entry.Item.Access & 64) == 64)
                {
                    UpdatePassword(PasswordItem);
                }
                if (e.Entry.OnCompleteUser != null)
                {
                    e.Entry.OnCompleteUser(this, e);
                }
            }
            else
            {
                bDoSendErrorMessageBack = true;
                // On access denied the host may set Cancel, for example after a password was
                // entered. The same item is then read again through this handler, and no error is
                // reported yet. All other failures reach the user as UnkownError.
                if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.AccessDenied)
                {
                    if (OnItemReadDenied != null)
                    {
                        var lArgs = new WSD9ItemAccessEventArgs(e.Entry.Item);
                        OnItemReadDenied(this, lArgs);
                        if (lArgs.Cancel)
                        {
                            Protocols.Active.ReadTxm(this, e.Entry.Item, e.Entry.Item, onReadUserItemComplete,
                                                     e.Entry.OnCompleteUser);
                            bDoSendErrorMessageBack = false;
                        }
                    }
                }
                if (e.Entry.OnCompleteUser != null)
                {
                    if (bDoSendErrorMessageBack)
                    {
                        e.Entry.OnCompleteUser(this,
                                           new WSD9AsyncCom.WSD9AsyncCommEventArgs(
                                                WSD9ComHistoryEntry.ComErrorEnum.UnkownError, e.Entry));
                    }
                }
            }
        }

        /// <summary>
        /// Reads the transmitter when SwVersion has to be read in advance.
        /// Checks the sw version and calls onReadParentItemComplete accordingly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onReadSWVersionComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // The version read succeeded; the request now continues exactly as a connected ReadTxm
            // would, with a parent read first when the first variable has a positive ParentID.
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                WSD9Item parentItem = null;
                //cehck for parent Item
                if (e.Entry.ItemUser.Variables[0].ParentID > 0)
                {
                    parentItem = Items.GetItem(e.Entry.ItemUser.Variables[0].ParentID);
                }
                if (parentItem != null)
                {
                    Protocols.Active.ReadTxm(this, parentItem, e.Entry.ItemUser, onReadParentItemComplete,
                                             e.Entry.OnCompleteUser);
                }
                else
                {
                    Protocols.Active.ReadTxm(this, e.Entry.ItemUser, null, onReadUserItemComplete, e.Entry.OnCompleteUser);
                }
            }
            else
            {
                // A failed version read ends the chain with UnkownError; the requested item is not
                // read.
                if (e.Entry.OnCompleteUser != null)
                {
                    e.Entry.OnCompleteUser(this,
                                       new WSD9AsyncCom.WSD9AsyncCommEventArgs(
                                            WSD9ComHistoryEntry.ComErrorEnum.UnkownError, e.Entry));
                }
            }
        }


        /// <summary>
        /// Reads the display.
        /// Gets a bitmap image of the transmitter display.
        /// </summary>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        public bool ReadDisplay(WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {
            // False when no protocol is active; otherwise the protocol's result, with the display
            // image delivered through onComplete.
            return Protocols.Active != null && Protocols.Active.ReadDisplay(this, onComplete);
        }

        /// <summary>
        /// Reads a block of data from the memory.
        /// </summary>
        /// <param name="controlWord"></param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        public bool ReadDataLogger(UInt32 controlWord, WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {
            // The control word goes to the protocol unchanged; false when no protocol is active.
            return Protocols.Active != null && Protocols.Active.ReadDataLogger(this, controlWord, onComplete);
        }

        /// <summary>
        /// Writes item to the memory.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        public bool WriteTxm(WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {
            // Same as the three-argument overload with useAccessControl false.
            return WriteTxm(item, onComplete, false);
        }

        /// <summary>
        /// Writes item to the transmitter.
        /// Can be done with or without access control.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="onComplete"></param>
        /// <param name="useAccessControl"></param>
        /// <returns></returns>
        public bool WriteTxm(WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete, bool useAccessControl)
        {
            bool lRetVal = false;
            if (useAccessControl)
            {
                lRetVal = false;
            }
            // Without an active protocol nothing is sent, Connected is set to false and false is
            // returned.
            if (Protocols.Active != null)
            {
                // While not connected the software version is read first and
                // onWriteSWVersionComplete performs the write afterwards.
                if (!Connected)
                {
                    //Read sw version first
                    lRetVal = Protocols.Active.ReadTxm(this, SWVersionItem, item, onWriteSWVersionComplete, onComplete);
                }
                else
                {
                    WSD9Item parentItem = null;

                    if (item.Variables[0].ParentID > 0)
                    {
                        parentItem = Items.GetItem(item.Variables[0].ParentID);
                    }
                    if (parentItem != null)
                    {
                        // With a parent item, the parent is read, not written, before anything
                        // else; onWriteParentItemComplete then writes the requested item.
                        lRetVal = Protocols.Active.ReadTxm(this, parentItem, item, onWriteParentItemComplete, onComplete);
                    }
                    else
                    {
                        // The item is passed as both item and user item, so the write callbacks
                        // can use either.
                        lRetVal = Protocols.Active.WriteTxm(this, item, item, onWriteUserItemComplete, onComplete);
                    }
                }
            }
            else
            {
                Connected = false;
            }

            return lRetVal;
        }

        /// <summary>
        /// Writes item to the memory.
        /// Writes parent Item before.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>        
        private void onWriteParentItemComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // The parent read succeeded, so the requested item is written with the caller's
                // handler carried along.
                Protocols.Active.WriteTxm(this, e.Entry.ItemUser, e.Entry.ItemUser, onWriteUserItemComplete,
                                          e.Entry.OnCompleteUser);
            }
            else
            {
                // A failed parent read ends the chain with UnkownError and the item is not
                // written.
                if (e.Entry.OnCompleteUser != null)
                {
                    e.Entry.OnCompleteUser(this,
                                       new WSD9AsyncCom.WSD9AsyncCommEventArgs(
                                            WSD9ComHistoryEntry.ComErrorEnum.UnkownError, e.Entry));
                }
            }
        }

        /// <summary>
        /// Writes item to the memory.
        /// Successfully sent messsages are correctly repsonded by transmitter.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void onWriteUserItemComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            bool bDoSendErrorMessageBack = false;

            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // When bit 64 of the access mask is set, a successful write refreshes the password
                // level from the password item's current value.
                if ((e.Entry.Item.Access & 64) == 64)
                {
                    UpdatePassword(PasswordItem);
                }
                if (e.Entry.OnCompleteUser != null)
                {
                    e.Entry.OnCompleteUser(this, e);
                }
            }
            else
            {
                bDoSendErrorMessageBack = true;
                if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.AccessDenied)
                {
                    // On AccessDenied with a handler attached, Cancel retries the write through
                    // this same callback; otherwise the item is read back from the transmitter and
                    // the caller still receives UnkownError.
                    if (OnItemWriteDenied != null)
                    {
                        var lArgs = new WSD9ItemAccessEventArgs(e.Entry.Item);
                        OnItemWriteDenied(this, lArgs);
                        if (lArgs.Cancel)
                        {
                            Protocols.Active.WriteTxm(this, e.Entry.Item, e.Entry.Item, onWriteUserItemComplete,
                                                      e.Entry.OnCompleteUser);
                            bDoSendErrorMessageBack = false;
                        }
                        else
                        {
                            // This read-back carries no user handler, so its outcome reaches no
                            // caller.
                            Protocols.Active.ReadTxm(this, e.Entry.Item, e.Entry.Item, onReadUserItemComplete,
                                                     null);
                        }
                    }
                }

                if (e.Entry.OnCompleteUser != null)
                {
                    if (bDoSendErrorMessageBack)
                    {
                        e.Entry.OnCompleteUser(this,
                                           new WSD9AsyncCom.WSD9AsyncCommEventArgs(
                                                WSD9ComHistoryEntry.ComErrorEnum.UnkownError, e.Entry));
                    }
                }
            }
        }

        /// <summary>
        /// Writes Item to the transmitter when sw version must be read in advance.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onWriteSWVersionComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // The version read succeeded; the write continues as a connected WriteTxm would,
            // reading a parent item first when the first variable has a positive ParentID.
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                //Get the parent item
                WSD9Item parentItem = null;

                //cehck for parent Item
                if (e.Entry.ItemUser.Variables[0].ParentID > 0)
                {
                    parentItem = Items.GetItem(e.Entry.ItemUser.Variables[0].ParentID);
                }
                if (parentItem != null)
                {
                    Protocols.Active.ReadTxm(this, parentItem, e.Entry.ItemUser, onWriteParentItemComplete,
                                             e.Entry.OnCompleteUser);
                }
                else
                {
                    Protocols.Active.WriteTxm(this, e.Entry.ItemUser, e.Entry.ItemUser, onWriteUserItemComplete, e.Entry.OnCompleteUser);
                }
            }
            else
            {
                // A failed version read ends the chain with UnkownError; nothing is written.
                if (e.Entry.OnCompleteUser != null)
                {
                    e.Entry.OnCompleteUser(this,
                                       new WSD9AsyncCom.WSD9AsyncCommEventArgs(
                                            WSD9ComHistoryEntry.ComErrorEnum.UnkownError, e.Entry));
                }
            }
        }

        #region access and password control

        /// <summary>
        /// Checks if Item can be read at current pw level.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool IsReadable(WSD9Item item)
        {
            // A null item is never readable.
            bool lRetVal = false;
            //validate item
            if (item == null)
            {
                return lRetVal;
            }
            // read access is bits 3 - 5.
            int lRA = ((item.Access & 56) >> 3) - 1;
            if (lRA > 0)
            {
                int lPwCheck = 1 << lRA; //calculate the pw level
                if (mPasswordLevel >= lPwCheck)
                {
                    lRetVal = true;
                }
            }
            else
            {
                lRetVal = true;
            }
            return lRetVal;
        }

        /// <summary>
        /// Checks if Item can be altered at current pw level.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool IsWriteable(WSD9Item item)
        {
            // A null item is never writable.
            bool lRetVal = false;
            //validate item
            if (item == null)
            {
                return lRetVal;
            }
            // write access is bits 0 - 2.
            int lRA = (item.Access & 7) - 1;
            if (lRA > 0)
            {
                int lPwCheck = 1 << lRA; //calculate the pw level
                if (mPasswordLevel >= lPwCheck)
                {
                    lRetVal = true;
                }
            }
            else
            {
                lRetVal = true;
            }

            return lRetVal;
        }

        /// <summary>
        /// Compares the transmitter sw version of the open transmitter configfile against the actaual transmitter sw version
        /// </summary>
        /// <returns></returns>
        public bool CheckVersion()
        {
            // Returns true without loading anything when there is no software version item or its
            // base value has not been read yet.
            bool lRetVal = false;
            WSD9Item lItem = SWVersionItem;
            if (lItem == null)
            {
                return true;
            }
            if (lItem.BaseValue == null)
            {
                return true;
            }
            // The file name is the version value with dots removed, so version 1.23 becomes
            // 123.xml, looked up in the folder of the current definition file.
            string lFile = string.Format("{0}.xml", (lItem.Variables[0].Value).ToString().Replace(".", ""));
            string lSpecFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(TxmConfigFileName), lFile);
            // When no such file exists the result is false and the current definition stays
            // loaded.
            if (System.IO.File.Exists(lSpecFile))
            {
                //try to load the config file again
                lRetVal = Load(lSpecFile);
                // Load already raises OnConfigFileLoaded, so after a successful reload handlers
                // receive the event twice.
                if (lRetVal)
                {
                    if (OnConfigFileLoaded != null)
                    {
                        var lArgs = new EventArgs();
                        OnConfigFileLoaded(this, lArgs);
                    }
                }
            }
            return lRetVal;
        }

        /// <summary>
        /// Updates the current password level in the transmitter object.
        /// </summary>
        /// <param name="pwLevel"></param>
        /// <returns></returns>
        public bool UpdatePassword(WSD9Item pwLevel)
        {
            // The level is reset to 0 before the checks, so an unread or dirty password item drops
            // access to level 0 and returns false.
            bool lRetVal = false;
            mPasswordLevel = 0;
            if (pwLevel.BaseValue == null || pwLevel.Dirty)
            {
                return lRetVal;
            }
            // The base value text becomes the level through lsCInt; a value of 4 lets items that
            // need level 4 or lower pass IsReadable and IsWriteable.
            mPasswordLevel = WSD9Utility.lsCInt(pwLevel.BaseValue.ToString());
            lRetVal = true;
            return lRetVal;
        }

        /// <summary>
        /// Reads the entered password from the transmitter.
        /// </summary>
        /// <returns></returns>
        public bool ReadPassword()
        {
            bool lRetVal = false;
            if (Protocols.Active != null)
            {
                // Runs asynchronously: the level changes later in onReadPWComplete, and this
                // returns what ReadTxm returned.
                lRetVal = ReadTxm(PasswordItem, onReadPWComplete);
            }
            return lRetVal;
        }

        /// <summary>
        /// Updates the password.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onReadPWComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Runs whatever the read result was; UpdatePassword then leaves the level at 0 if the
            // item is dirty or has no value.
            UpdatePassword(e.Entry.Item);
        }

        /// <summary>
        /// Shows the password dialog to enter a transmitter password.
        /// </summary>
        /// <param name="transmitter"></param>
        /// <param name="item"></param>
        /// <param name="accessDenied"></param>
        /// <returns></returns>
        public bool ShowPasswordDialog(IWSD9Transmitter transmitter, WSD9Item item, WSD9Utility.AccessDeniedEnum accessDenied)
        {
            bool bRetVal = false;

            // The clear-password state is passed by reference and is read back from the dialog
            // after it has been shown.
            PasswordDialog lPwDialog = new PasswordDialog(this, item, accessDenied, ref mClearPasswordState, Localizer, Settings);

            // Shown modally over the host form; the result is taken from DialogResult after it
            // returns, and only OK gives true.
            lPwDialog.ShowDialog(WSD9Utility.HostApplicationForm);
            if (lPwDialog.DialogResult == DialogResult.OK)
            {
                bRetVal = true;
            }
            mClearPasswordState = lPwDialog.ClearPasswordState;
            lPwDialog.Close();
            return bRetVal;
        }
        #endregion access and password control

        #region autoconnect
        public bool AutoConnect(WSD9ComPorts comPorts, WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {
            // Needs a loaded definition with a software version item and at least one protocol;
            // otherwise returns false without starting or raising events.
            if (SWVersionItem == null ||
                Protocols.Count == 0)
            {
                return false;
            }

            mAutoConCommands = null;
            mAutoConCommands = new WSD9AutoConnectCommands();
            // Candidate order: the current port and baud rate first, then the current port with
            // each configured baud rate, then every given port with every baud rate. With 2 baud
            // rates and 3 ports that makes 1 + 2 + 6 = 9 candidates.
            mAutoConCommands.onComplete = onComplete;
            //First set comport and baudrate from setup
            mAutoConCommands.Add(new WSD9AutoConnectCommand(ComPort, BaudRate));
            foreach (WSD9BaudRate lBaud in BaudRates)
            {
                mAutoConCommands.Add(new WSD9AutoConnectCommand(ComPort, lBaud.Value));
            }

            foreach (WSD9ComPort lPort in comPorts)
            {
                // mComPort is overwritten on each pass of this loop; the candidate-0 step below
                // sets the port back before anything is sent.
                mComPort = lPort.PortName;
                foreach (WSD9BaudRate lBaud in BaudRates)
                {
                    mAutoConCommands.Add(new WSD9AutoConnectCommand(lPort.PortName, lBaud.Value));
                }
            }

            // Candidate 0 is applied and Index moves to 1, so the step callback continues with the
            // second candidate.
            mAutoConCommands.Index = 0;
            WSD9AutoConnectCommand lItem = mAutoConCommands.Current;
            ComPort = lItem.ComPort;
            BaudRate = lItem.BaudRate;
            mAutoConCommands.Index++;
            // Step 0 and the total step count go to OnAutoConnectStarted.
            RaiseOnAutoConnectStarted(ComPort, BaudRate, 0, mAutoConCommands.StepMax);

            // Each probe reads the software version item; success on any candidate ends the
            // search.
            return Protocols.Active.ReadTxm(this, SWVersionItem, onAutoConnectStepComplete);
        }

        private void onAutoConnectStepComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            WSD9AutoConnectCommand lItem;
            // Abort is checked before the result, so an abort requested while a probe was pending
            // wins even if that probe succeeded.
            if (mAutoConCommands.Abort)
            {
                RaiseOnTransmitterNotFound(ComPort, BaudRate, mAutoConCommands.StepMax);
                // The pending probe is removed from the communication worker before the caller's
                // handler is called and the candidate list is dropped.
                mComServer.Remove(e.Entry.Transmitter, e.Entry.Item);
                mAutoConCommands.onComplete(this, e);

                mAutoConCommands.Clear();
                mAutoConCommands = null;
                return;
            }
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Index here is one past the candidate that answered, and that number is reported
                // as the step.
                RaiseOnTransmitterFound(ComPort, BaudRate, mAutoConCommands.Index);
                RaiseOnAutoConnectFinished(ComPort, BaudRate, mAutoConCommands.Index);
                mAutoConCommands.onComplete(this, e);

                mAutoConCommands.Clear();
                mAutoConCommands = null;
                return;
            }

            // The next candidate, or null once the list is exhausted.
            lItem = mAutoConCommands.Current;
            if (lItem != null)
            {
                // The next candidate's settings are applied, Index advances and another version
                // probe is sent with this same callback.
                ComPort = lItem.ComPort;
                BaudRate = lItem.BaudRate;
                mAutoConCommands.Index++;
                RaiseOnAutoConnecting(ComPort, BaudRate, mAutoConCommands.Index);
                Protocols.Active.ReadTxm(this, SWVersionItem, onAutoConnectStepComplete);
            }
            else
            {
                // Every candidate failed: port and baud rate go back to candidate 0, the settings
                // in place when AutoConnect started, before NotFound is raised. The list is
                // cleared but the field keeps it.
                lItem = mAutoConCommands[0];
                if (lItem != null)
                {
                    ComPort = lItem.ComPort;
                    BaudRate = lItem.BaudRate;
                }
                RaiseOnTransmitterNotFound(ComPort, BaudRate, mAutoConCommands.StepMax);
                mAutoConCommands.onComplete(this, e);
                mAutoConCommands.Clear();
            }
        }

        /// <summary>
        /// Arguments are filled only when a handler is attached; ComSettings is port and baud rate
        /// joined by a colon, for example COM1:9600.
        /// </summary>
        private void RaiseOnAutoConnectStarted(string comPort, int baudRate, int step, int stepMax)
        {
            var lArgs = new WSD9AutoConnectEventArgs();
            if (OnAutoConnectStarted != null)
            {
                lArgs.StepMax = stepMax;
                lArgs.Step = step;
                lArgs.ComSettings = string.Format("{0}:{1}", comPort, baudRate.ToString());
                lArgs.DateStamp = DateTime.Now;

                OnAutoConnectStarted(this, lArgs);
            }
        }

        /// <summary>
        /// As for the start event, but StepMax is not set and step is the index just advanced to.
        /// </summary>
        private void RaiseOnAutoConnecting(string comPort, int baudRate, int step)
        {
            var lArgs = new WSD9AutoConnectEventArgs();

            if (OnAutoConnecting != null)
            {
                lArgs.Step = step;
                lArgs.ComSettings = string.Format("{0}:{1}", comPort, baudRate.ToString());
                lArgs.DateStamp = DateTime.Now;

                OnAutoConnecting(this, lArgs);
            }
        }

        /// <summary>
        /// Step is the candidate count reached when the transmitter answered.
        /// </summary>
        private void RaiseOnTransmitterFound(string comPort, int baudRate, int step)
        {
            var lArgs = new WSD9AutoConnectEventArgs();

            if (OnTransmitterFound != null)
            {
                lArgs.Step = step;
                lArgs.ComSettings = string.Format("{0}:{1}", comPort, baudRate.ToString());
                lArgs.DateStamp = DateTime.Now;

                OnTransmitterFound(this, lArgs);
            }
        }

        /// <summary>
        /// Called with StepMax as the step, both after an abort and after all candidates failed.
        /// </summary>
        private void RaiseOnTransmitterNotFound(string comPort, int baudRate, int step)
        {
            var lArgs = new WSD9AutoConnectEventArgs();

            if (OnTransmitterNotFound != null)
            {
                lArgs.Step = step;
                lArgs.ComSettings = string.Format("{0}:{1}", comPort, baudRate.ToString());
                lArgs.DateStamp = DateTime.Now;

                OnTransmitterNotFound(this, lArgs);
            }
        }

        /// <summary>
        /// Raised right after OnTransmitterFound with the same port, baud rate and step.
        /// </summary>
        private void RaiseOnAutoConnectFinished(string comPort, int baudRate, int step)
        {
            var lArgs = new WSD9AutoConnectEventArgs();

            if (OnAutoConnectFinished != null)
            {
                lArgs.Step = step;
                lArgs.ComSettings = string.Format("{0}:{1}", comPort, baudRate.ToString());
                lArgs.DateStamp = DateTime.Now;

                OnAutoConnectFinished(this, lArgs);
            }
        }

        /// <summary>
        /// Only sets a flag; the search stops when the pending probe's callback sees it, and
        /// nothing happens when no search is running.
        /// </summary>
        public void AbortAutoConnect()
        {
            if (mAutoConCommands != null)
            {
                mAutoConCommands.Abort = true;
            }
        }
        #endregion autoconnect

        /// <summary>
        /// Upper end of the valid communication address range.
        /// </summary>
        public int GetCommAddressMax()
        {
            return commAddressMax;
        }

        /// <summary>
        /// Lower end of the valid communication address range.
        /// </summary>
        public int GetCommAddressMin()
        {
            return commAddressMin;
        }

        /// <summary>
        /// Gets the value of the specified item and its variables ( use 0 for first 
        /// variable )  use overload for advanced display options.
        /// </summary>       
        /// <param name="Item"></param>
        /// <param name="VariableID"></param>
        /// <remarks></remarks>
        /// <returns></returns>
        public string GetItemValue(WSD9Item Item, int VariableID, WSD9Utility.ItemDisplayMode ItemDisplayMode, bool UseLists)
        {
            // A null item gives null and a missing variable gives ?; outside UnitOnly mode a null
            // value or a dirty item also gives ?, so unread values are shown as ?.
            string RetVal = string.Empty;

            if (Item == null)
            {
                return null;
            }
            WSD9Variable lVar = Item.Variables.GetVariable(VariableID);
            if (lVar == null)
            {
                return "?";
            }
            if (ItemDisplayMode != WSD9Utility.ItemDisplayMode.UnitOnly && lVar.Value == null)
            {
                return "?";
            }
            if (ItemDisplayMode != WSD9Utility.ItemDisplayMode.UnitOnly && Item.Dirty)
            {
                return "?";
            }

            //--------- calculate based on data types
            switch (DataTypes.GetDataType(lVar.ItemDataType).TypeName.ToLower().Trim())
            {
                case "byte":
                case "uint":
                case "ulong":
                case "float":
                    // Numeric variables bound to a list show the title of a list element instead
                    // of the number. In UnitOnly mode the result is blanked afterwards.
                    if (lVar.List != string.Empty && lVar.Value != null)
                    {
                        RetVal = "?";
                        var lList = Lists.GetList(lVar.List);
                        if (lList != null)
                        {
                            int i = 0;
                            WSD9ListElement lle = null;
                            //----- calculate based on itemfunction
                            switch (ItemFunctions.GetItemFunction(lVar.ItemFunction).TypeName.Trim().ToLower())
                            {
                                case "menu":
                                case "data":
                                case "list":
                                case "command":
                                case "switch":
                                case "password":
                                default:
                                    //--- we just need the list element with matching item value as ELEMENT ID 
                                    lle = lList.ListElements.GetElement(WSD9Utility.lsCInt(lVar.Value.ToString()));
                                    // Most item functions look the element up by its ID, the value
                                    // converted to an integer; a missing element leaves ?.
                                    if (lle == null)
                                    {
                                        break;
                                    }
                                    RetVal = lle.Title;
                                    break;
                                //--- we need the list element and item location in the list element              
                                case "parentname":
                                case "parentvalue":
                                case "parentunit":
                                case "parentvalueandunit":
                                    //--- get the id if the item that contains the value
                                    lle = lList.ListElements.GetElement(lVar.Value.ToString());
                                    
                                    // Parent functions look the element up by the value's text;
                                    // the element's Value is an item ID whose TitleForList is
                                    // shown, or the element Value itself when no such item exists.
                                    if (lle == null)
                                    {
                                        break;
                                    }
                                    i = WSD9Utility.lsCInt(lle.Value);
                                    //--- Get the item value
                                    WSD9Item iItem = Items.GetItem(i);
                                    if (iItem == null)
                                    {
                                        RetVal = lle.Value;
                                        break;
                                    }
                                    RetVal = iItem.TitleForList;
                                    break;
                            }
                            if (ItemDisplayMode == WSD9Utility.ItemDisplayMode.UnitOnly)
                            {
                                RetVal = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        // Dimensioned numbers are converted with the unit's slope and offset: a
                        // stored 20 with slope 1.8, offset 32 and 1 decimal gives 68.0, and in
                        // ValueAndUnit mode the unit title follows after a space.
                        if (lVar.Dimension != 0)
                        {
                            var lUnit = GetUnit(Item, lVar);
                            // An undefined dimension or unit makes the whole result ?, even in
                            // UnitOnly mode.
                            if (lUnit == null)
                            {
                                return "?";
                            }

                            switch (ItemDisplayMode)
                            {
                                case WSD9Utility.ItemDisplayMode.ValueOnly:
                                    RetVal = PasswordControl(Item, ToUnit(lVar, lUnit));
                                    break;
                                case WSD9Utility.ItemDisplayMode.UnitOnly:
                                    RetVal = lUnit.Title;
                                    break;
                                case WSD9Utility.ItemDisplayMode.ValueAndUnit:
                                    RetVal = string.Format("{0} {1}", PasswordControl(Item, ToUnit(lVar, lUnit)), lUnit.Title);
                                    break;
                            }
                        }
                        else
                        {
                            // Without a dimension the raw value text is shown and UnitOnly gives
                            // an empty string.
                            switch (ItemDisplayMode)
                            {
                                case WSD9Utility.ItemDisplayMode.ValueOnly:
                                    RetVal = PasswordControl(Item, lVar.Value.ToString());
                                    break;
                                case WSD9Utility.ItemDisplayMode.UnitOnly:
                                    RetVal = string.Empty;
                                    break;
                                case WSD9Utility.ItemDisplayMode.ValueAndUnit:
                                    RetVal = PasswordControl(Item, lVar.Value.ToString());
                                    break;
                            }
                        }
                    }

                    break;
                case "errhist":
                // Strings, error histories and any other data type show the raw value text, masked
                // when needed, and have no unit.
                default:
                    switch (ItemDisplayMode)
                    {
                        case WSD9Utility.ItemDisplayMode.ValueOnly:
                            RetVal = PasswordControl(Item, lVar.Value.ToString());
                            break;
                        case WSD9Utility.ItemDisplayMode.UnitOnly:
                            RetVal = string.Empty;
                            break;
                        case WSD9Utility.ItemDisplayMode.ValueAndUnit:
                            RetVal = PasswordControl(Item, lVar.Value.ToString());
                            break;
                    }
                    break;

            }

            return RetVal;
        }

        /// <summary>
        /// Overload Gets the value of the specified item and its first variable
        /// </summary>
        /// <param name="Item"></param>
        /// <remarks></remarks>
        /// <returns></returns>
        public string GetItemValue(WSD9Item Item)
        {
            // Defaults: first variable, value with unit, lists on.
            return GetItemValue(Item, 0, WSD9Utility.ItemDisplayMode.ValueAndUnit, true);

        }

        /// <summary>
        /// Gets the value of the specified item and its first variable.
        /// </summary>
        /// <param name="Item"></param>
        /// <param name="VariableID"></param>
        /// <remarks></remarks>
        /// <returns></returns>
        public string GetItemValue(WSD9Item Item, int VariableID)
        {
            // Shows value and unit of the given variable.
            return GetItemValue(Item, VariableID, WSD9Utility.ItemDisplayMode.ValueAndUnit, true);
        }

        /// <summary>
        /// Gets the value of the specified item and its first variable
        /// </summary>
        /// <param name="Item"></param>
        /// <param name="VariableID"></param>
        /// <remarks></remarks>
        /// <returns></returns>
        public string GetItemValue(WSD9Item Item, int VariableID, WSD9Utility.ItemDisplayMode ItemDisplayMode)
        {
            return GetItemValue(Item, VariableID, ItemDisplayMode, true);
        }
        /// <summary>
        /// When bit 128 of the access mask is set every character becomes a star, so 68.0 is shown
        /// as four stars; otherwise the text comes back unchanged.
        /// </summary>
        private string PasswordControl(WSD9Item item, string value)
        {
            string returnValue = string.Empty;

            if ((item.Access & 128) == 128)
            {
                for (int i = 0; i < value.Length; i++)
                {
                    returnValue += "*";
                }
            }
            else
            {
                returnValue = value;
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the item value. 
        /// Always stores the value in base as displayed in gui.
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="Item"></param>
        /// <param name="VariableID"></param>
        /// <returns></returns>
        public bool SetItemValue(string Value, WSD9Item Item, int VariableID)
        {
            // Returns false for a missing item or variable; the new value is only stored in the
            // variable, nothing is sent to the transmitter.
            if (Item == null)
            {
                //Item not found
                return false;
            }
            WSD9Variable lVar = Item.Variables.GetVariable(VariableID);
            if (lVar == null)
            {
                //Variable not found
                return false;
            }

            bool bRetVal = false;

            // List-bound variables store the chosen element's Value; a missing list or element
            // leaves the variable unchanged and returns false.
            if (lVar.List != string.Empty)
            {
                WSD9List lList = Lists.GetList(lVar.List);
                WSD9ListElement lEle = null;
                if (lList == null)
                {
                    return bRetVal; //ok nothing to update
                }
                int lDim = 0;
                //----------calculate method based on itemfunction 
                switch (ItemFunctions.GetItemFunction(lVar.ItemFunction).TypeName.Trim().ToLower())
                {
                    // Item functions outside the ten names handled here leave the variable
                    // unchanged and return false, unlike GetItemValue, which treats them like the
                    // first group.
                    case "menu":
                    case "data":
                    case "list":
                    case "command":
                    case "switch":
                    case "password":
                        //--- we just need the list element with matching item value as ELEMENT ID 
                        lEle = lList.ListElements.GetElement(Value);
                        // The element is looked up with the string overload of GetElement using
                        // the text as given.
                        if (lEle == null)
                        {
                            return bRetVal; //ok nothing to update
                        }
                        lVar.Value = lEle.Value;
                        bRetVal = true;
                        break;
                    //--- we need the list element and item location in the list element              
                    case "parentname":
                    case "parentvalue":
                    case "parentunit":
                    case "parentvalueandunit":
                        //--- thats the number of the parent item
                        lDim = WSD9Utility.lsCGetNumberInt(Value);
                        //--- get its list item for the number
                        lEle = lList.ListElements.GetElement(lDim.ToString());
                        // The number taken from the text is looked up as an element; a missing
                        // element leaves the variable unchanged.
                        if (lEle == null)
                        {
                            return bRetVal; //ok nothing to update
                        }
                        //--- there are no resolutions to concern about. Its just a value selection
                        lVar.Value = lEle.Value;
                        bRetVal = true;
                        break;
                }
            }
            else
            {
                //--- There is no list. So it depends ion the unit selected if and how the value is to be changed
                var lUnit = GetUnit(Item, lVar);
                // Without a list the text is converted back through the variable's unit, and an
                // undefined unit makes the call fail.
                if (lUnit == null)
                {
                    //--- no unit known
                    bRetVal = false;
                }
                else
                {
                    // ToBase parses the text, reverses the unit conversion and checks the type's
                    // range before storing.
                    bRetVal = ToBase(Value, lVar, lUnit);
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Gets Unit for Variable.
        /// </summary>
        /// <param name="Item"></param>
        /// <param name="Variable"></param>
        /// <returns></returns>
        public WSD9Unit GetUnit(WSD9Item Item, WSD9Variable Variable)
        {        
            // Dim and UnitID start at -1 and keep it when a negative ParentID names no variable,
            // so the dimension and unit lookups then run with -1.
            WSD9Unit Unit = null;
            WSD9Dimension Dimension = null;
            WSD9Item itemWithKey = null;
            int keyItemID = -1;
            int Dim = -1;
            int UnitID = -1;

            if (Item == null || Variable == null)
            {
                return null;
            }
            // ParentID 0: the variable's own dimension and unit apply.
            if (Variable.ParentID == 0)
            {
                Dim = Variable.Dimension;
                UnitID = Variable.Unit;
            }
            else if (Variable.ParentID < 0)
            {
                // Negative ParentID: the variable with ID |ParentID| holds the ID of the key item,
                // so ParentID -2 with that variable's value 30 makes item 30 the key. An unread
                // value falls back to item 0.
                var varWithKey = Item.Variables.GetVariable(Math.Abs(Variable.ParentID));
                if (varWithKey != null)
                {
                    if (varWithKey.Value != null)
                    {
                        keyItemID = WSD9Utility.lsCInt(varWithKey.Value.ToString());
                        itemWithKey = Items.GetItem(keyItemID);
                    }
                    else
                    {
                        itemWithKey = Items.GetItem(0);
                    }
                }                
            }
            else
            {
                // Positive ParentID: it is the key item's ID directly.
                keyItemID = Variable.ParentID;
                itemWithKey = Items.GetItem(keyItemID);
            }

            if (itemWithKey != null)
            {
                // The key item's first variable supplies dimension and unit, replacing the
                // variable's own.
                Dim = itemWithKey.Variables[0].Dimension;
                UnitID = itemWithKey.Variables[0].Unit;
                // A key item without a dimension but with a list points to the item selected in
                // that list. Its dimension and unit are used. An unread key item uses the first
                // list element.
                if (Dim == 0 && !String.IsNullOrEmpty(itemWithKey.Variables[0].List))
                {
                    var list = Lists.GetList(itemWithKey.Variables[0].List);
                    if (list != null)
                    {
                        WSD9ListElement listElement = null;
                        if (itemWithKey.Variables[0].Value == null)
                        {
                            listElement = list.ListElements[0];
                        }
                        else
                        {
                            listElement = list.ListElements.GetElement(itemWithKey.Variables[0].Value.ToString());
                        }
                        if (listElement != null)
                        {
                            WSD9Item refItem = Items.GetItem(WSD9Utility.lsCInt(listElement.Value));
                            if (refItem != null)
                            {
                                Dim = refItem.Variables[0].Dimension;
                                UnitID = refItem.Variables[0].Unit;
                            }
                        }
                    }
                }
            }
            
            //----- try to recieve the corresponding Unilt and Dimension          
            Dimension = Dimensions.GetDimension(Dim);
            // Null when the dimension or the unit ID is not defined in the loaded definition.
            if (Dimension != null)
            {
                Unit = Dimension.Units.GetUnit(UnitID);
            }

            return Unit;
        }

        /// <summary>
        /// Overload of ToUnit function.
        /// Converts Variable value in SI format to string in unit format.
        /// </summary>
        /// <param name="Variable"></param>
        /// <param name="Unit"></param>
        /// <returns></returns>
        public string ToUnit(WSD9Variable Variable, WSD9Unit Unit)
        {
            // Formats according to the variable's Decimals.
            return ToUnit(Variable, Unit, false);
        }

        /// <summary>
        /// Converts Variable value in SI format to string in unit format.
        /// </summary>
        /// <param name="Variable"></param>
        /// <param name="Unit"></param>
        /// <param name="NoFormatting">indicates if result should be formatted according to given decimal value or not</param>
        /// <remarks></remarks>
        public string ToUnit(WSD9Variable Variable, WSD9Unit Unit, bool NoFormatting)
        {
            // Returns empty text for a missing variable or unit.
            if (Variable == null || Unit == null)
            {
                return string.Empty;
            }
            string result = string.Empty;
            double val = 0;

            switch (DataTypes.GetDataType(Variable.ItemDataType).TypeName.ToLower().Trim())
            {
                case "byte":
                case "uint":
                case "ulong":
                case "float":
                    // Base value times slope plus offset, so a stored 20 with slope 1.8 and offset
                    // 32 gives 68.
                    val = WSD9Utility.lsCDbl(Variable.Value.ToString()) * Unit.Slope + Unit.Offset;
                    if (NoFormatting)
                    {
                        // NoFormatting returns the full double text and ignores Decimals.
                        result = val.ToString();
                        break;
                    }
                    // Decimals -1 keeps full precision, 0 rounds to a whole number, larger values
                    // fix the number of decimals, so 68 with 2 decimals becomes 68.00.
                    switch (Variable.Decimals)
                    {
                        case -1:
                            //--- no restriction on rounding
                            result = val.ToString();
                            break;
                        case 0:
                            //--- round to int then!
                            result = string.Format("{0:F0}", val);
                            break;
                        default:
                            //--- limit decimals
                            if (Variable.Decimals > 8)
                            {
                                // Values above 8 are capped at 8, and the cap is written back into
                                // the variable itself.
                                Variable.Decimals = 8;
                            }
                            result = string.Format("{0:" + string.Format("F{0}", Variable.Decimals.ToString()) + "}", val);
                            break;
                    }
                    break;
                case "string":
                case "errhist": //its a string not a value! So nothing to calculate!
                    // Strings and error histories are returned as stored, without any unit
                    // conversion.
                    result = (string)Variable.Value;
                    break;
                default:
                    // Any other data type name gives ?.
                    result = "?";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Converts the value of the given variable of an item to its unit.
        /// Returns the raw value when no unit can be applied.
        /// </summary>
        /// <param name="Item"></param>
        /// <param name="VariableID"></param>
        /// <returns></returns>
        public double ToUnit(WSD9Item Item, int VariableID)
        {
            // Any exception during the conversion, such as a null unit, makes it return the
            // unconverted value as a number instead.
            double RetVal = 0;

            try
            {
                WSD9Variable Variable = Item.Variables[VariableID];
                WSD9Unit Unit = GetUnit(Item, Variable);
                RetVal = WSD9Utility.lsCDbl(Variable.Value.ToString()) * Unit.Slope + Unit.Offset;
            }
            catch
            {
                RetVal = WSD9Utility.lsCDbl(Item.Variables[VariableID].Value.ToString());
            }

            return RetVal;
        }

        /// <summary>
        /// Converts a value to base ( depending on itemFunction List).
        /// This is Necessary to store the value in the correct format in the memory.
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="variable"></param>
        /// <param name="Unit"></param>
        /// <returns></returns>
        public bool ToBase(string Value, WSD9Variable variable, WSD9Unit Unit)
        {
            // False for a missing variable or unit or for empty text; data types other than the
            // six named here leave the variable unchanged and return false.
            if (variable == null || Unit == null || Value == string.Empty)
            {
                return false;
            }

            bool bRetVal = false;
            switch (DataTypes.GetDataType(variable.ItemDataType).TypeName.ToLower().Trim())
            {
                case "byte":
                    byte bResult = 0;
                    // Each numeric type goes through the matching GetBaseValue overload, which
                    // parses, converts and checks the type's range; on failure the variable keeps
                    // its old value.
                    if (GetBaseValue(Value, variable.Dimension, Unit.Slope, Unit.Offset, ref bResult))
                    {
                        variable.Value = bResult;
                        bRetVal = true;
                    }
                    break;
                case "uint":
                    uint uiResult = 0;
                    if (GetBaseValue(Value, variable.Dimension, Unit.Slope, Unit.Offset, ref uiResult))
                    {
                        variable.Value = uiResult;
                        bRetVal = true;
                    }
                    break;
                case "ulong":
                    ulong ulResult = 0;
                    if (GetBaseValue(Value, variable.Dimension, Unit.Slope, Unit.Offset, ref ulResult))
                    {
                        variable.Value = ulResult;
                        bRetVal = true;
                    }
                    break;
                case "float":
                    double lResult = 0;
                    if (GetBaseValue(Value, variable.Dimension, Unit.Slope, Unit.Offset, ref lResult))
                    {
                        // Float variables store a float, so the double result is narrowed.
                        variable.Value = Convert.ToSingle(lResult);
                        bRetVal = true;
                    }
                    break;
                case "string":
                case "errhist":
                    // Text is fitted to the Length of variable.Parent.Parent: with length 8, ABC
                    // is padded with five spaces and ABCDEFGHIJ is cut to ABCDEFGH.
                    int lDiff = Value.Length - variable.Parent.Parent.Length;
                    if (lDiff == 0)
                    {
                        variable.Value = Value;
                    }
                    else if (lDiff > 0)
                    {
                        variable.Value = Value.Substring(0, variable.Parent.Parent.Length);
                    }
                    else if (lDiff < 0)
                    {
                        variable.Value = Value.PadRight(variable.Parent.Parent.Length);
                    }
                    bRetVal = true;
                    break;
            }
            return bRetVal;
        }

        /// <summary>
        /// Reverses the unit conversion: with a dimension the result is (number - offset) / slope,
        /// so 68 with slope 1.8 and offset 32 gives 20. Without a dimension the parsed number is
        /// taken as is. Unparsable text returns false.
        /// </summary>
        private bool GetBaseValue(string Value, int Dimension, double Slope, double Offset, ref double Result)
        {
            bool bRetVal = false;
            double number = 0;
            if (Double.TryParse(Value, out number))
            {
                // When slope is zero or negative, Result keeps the value passed in and true is
                // still returned, because only the parse decides the result.
                if (Dimension > 0)
                {
                    //--- be sure not to be divided through zero
                    if (Slope > 0)
                    {
                        Result = (number - Offset) / Slope;
                    }
                }
                else
                {
                    Result = number;
                }
                bRetVal = true;
            }
            return bRetVal;
        }

        /// <summary>
        /// The value is in the display unit, so with a dimension it may have decimals or lie
        /// outside 0 to 255: only the base value converted from it must fit ("300" in °F gives
        /// 148 °C), and the cast truncates toward zero. Without a dimension the value is the base
        /// value itself and must be an integer from 0 to 255.
        /// </summary>
        private bool GetBaseValue(string Value, int Dimension, double Slope, double Offset, ref byte Result)
        {
            bool bRetVal = false;
            double number = 0;
            if (Dimension > 0)
            {
                bRetVal = GetBaseValue(Value, Dimension, Slope, Offset, ref number) && (number >= byte.MinValue) && (number <= byte.MaxValue);
                if (bRetVal)
                {
                    Result = (byte)number;
                }
            }
            else
            {
                bRetVal = byte.TryParse(Value, out Result);
            }
            return bRetVal;
        }

        /// <summary>
        /// As for byte: with a dimension only the converted base value must fit the type, and the
        /// cast truncates, so 10.9 becomes 10. Without a dimension only whole non-negative text is
        /// taken.
        /// </summary>
        private bool GetBaseValue(string Value, int Dimension, double Slope, double Offset, ref uint Result)
        {
            bool bRetVal = false;
            double number = 0;
            if (Dimension > 0)
            {
                // The range check runs on the converted double before the cast, so a base value of
                // 5000000000 is rejected.
                bRetVal = GetBaseValue(Value, Dimension, Slope, Offset, ref number) && (number >= uint.MinValue) && (number <= uint.MaxValue);
                if (bRetVal)
                {
                    Result = (uint)number;
                }
            }
            else
            {
                bRetVal = uint.TryParse(Value, out Result);
            }
            return bRetVal;
        }

        /// <summary>
        /// Same pattern as the uint overload, checked against the ulong range.
        /// </summary>
        private bool GetBaseValue(string Value, int Dimension, double Slope, double Offset, ref ulong Result)
        {
            bool bRetVal = false;
            double number = 0;
            if (Dimension > 0)
            {
                bRetVal = GetBaseValue(Value, Dimension, Slope, Offset, ref number) && (number >= ulong.MinValue) && (number <= ulong.MaxValue);
                if (bRetVal)
                {
                    Result = (ulong)number;
                }
            }
            else
            {
                bRetVal = ulong.TryParse(Value, out Result);
            }
            return bRetVal;
        }

        /// <summary>
        /// Converts the given number from SI to the correspoding unit base units.
        /// </summary>
        /// <param name="srcValue"></param>
        /// <param name="itemID"></param>
        /// <param name="variableID"> variable to calculated in unitformat</param>
        /// <returns></returns>
        public double ToUnit(double srcValue, int itemID, int variableID)
        {
            // Converts a given base number with the unit of the named item and variable, so 10
            // with slope 2 and offset 1 gives 21; a missing item, variable or unit makes it return
            // 0.
            double RetVal = 0;
            WSD9Item lItem = Items.GetItem(itemID);

            try
            {
                WSD9Variable Variable = lItem.Variables.GetVariable(variableID);
                WSD9Unit Unit = GetUnit(lItem, Variable);
                RetVal = srcValue * Unit.Slope + Unit.Offset;
            }
            catch
            {
                RetVal = 0;
            }

            return RetVal;
        }

        /// <summary>
        /// Converts a double value to string depending on variable and unit.
        /// </summary>
        /// <param name="srcValue"></param>
        /// <param name="Variable"></param>
        /// <param name="Unit"></param>
        /// <param name="NoFormatting"></param>
        /// <returns></returns>
        public string ToUnit(double srcValue, WSD9Variable Variable, WSD9Unit Unit, bool NoFormatting)
        {
            // Formats a given base number the same way ToUnit(WSD9Variable, WSD9Unit, bool)
            // formats a stored value, including the cap of 8 decimals written back into the
            // variable.
            if (Variable == null || Unit == null)
            {
                return string.Empty;
            }
            string result = string.Empty;
            double val = 0;

            switch (DataTypes.GetDataType(Variable.ItemDataType).TypeName.ToLower().Trim())
            {
                case "byte":
                case "uint":
                case "ulong":
                case "float":
                    val = Convert.ToDouble(srcValue) * Unit.Slope + Unit.Offset;
                    if (NoFormatting)
                    {
                        result = val.ToString();
                        break;
                    }
                    switch (Variable.Decimals)
                    {
                        case -1:
                            //--- no restriction on rounding
                            result = val.ToString();
                            break;
                        case 0:
                            //--- round to int then!
                            result = string.Format("{0:F0}", val);
                            break;
                        default:
                            //--- limit decimals
                            if (Variable.Decimals > 8)
                            {
                                Variable.Decimals = 8;
                            }
                            result = string.Format("{0:" + string.Format("F{0}", Variable.Decimals.ToString()) + "}", val);
                            break;
                    }
                    break;
                case "string":
                case "errhist": //its a string not a value! So nothing to calculate!
                    // String types return the number's own text without conversion.
                    result = srcValue.ToString();
                    break;
                default:
                    result = "?";
                    break;
            }

            return result;
        }

        public object CreateNewInstance()
        {
            return null;
        }

        /// <summary>
        /// An empty name falls back to the runtime type name plus .xml, combined with the given
        /// folder.
        /// </summary>
        public bool Load(string txmFileNameWOPatch, string pathConfigFolder)
        {
            string lFileName = txmFileNameWOPatch;
            if (txmFileNameWOPatch == string.Empty)
            {
                lFileName = string.Format("{0}.xml", GetType().Name);
            }
            // Clears any earlier error text before the new attempt.
            mErrorText = string.Empty;
            mTxmConfigFileName = System.IO.Path.Combine(pathConfigFolder, lFileName);
            return Load(mTxmConfigFileName);
        }

        /// <summary>
        /// The root element must carry a Type attribute equal to this object's full type name;
        /// otherwise the load fails with errLoadingTxmDoc and the file name is cleared.
        /// </summary>
        public bool Load(System.Xml.XmlDocument txmConfigDocument)
        {
            try
            {
                mTxmDocument = txmConfigDocument;
                if (mTxmDocument.DocumentElement == null)
                {
                    mErrorText = BrivaNo.errLoadingTxmDoc;
                    mTxmConfigFileName = string.Empty;
                    return false;
                }
                // A missing Type attribute makes the attribute indexer return null, and the
                // exception this causes is caught below with its message in ErrorText.
                if (mTxmDocument.DocumentElement.Attributes["Type"].Value != GetType().FullName)
                {
                    mErrorText = BrivaNo.errLoadingTxmDoc;
                    mTxmConfigFileName = string.Empty;
                    return false;
                }

                //-----ITEMS
                if (mItems != null)
                {
                    mItems = null;
                }
                // The collections are rebuilt from the root element in this order;
                // CreateMassTrack, localization and the Changed setter further down all need them
                // to exist.
                mItems = new WSD9Items(mTxmDocument.DocumentElement, this);

                //----- DIMENSIONS
                if (mDimensions != null)
                {
                    mDimensions = null;
                }
                mDimensions = new WSD9Dimensions(mTxmDocument.DocumentElement, this);

                //------ LISTS
                if (mLists != null)
                {
                    mLists = null;
                }
                mLists = new WSD9Lists(mTxmDocument.DocumentElement, this);

                //------ BAUDRATES
                if (mBaudRates != null)
                {
                    mBaudRates = null;
                }
                mBaudRates = new WSD9BaudRates(mTxmDocument.DocumentElement, this);

                //----- FUNCTIONS
                if (mFunctions != null)
                {
                    mFunctions = null;
                }
                mFunctions = new WSD9Functions(mTxmDocument.DocumentElement, this);

                //------ DATATYPES
                if (mDataTypes != null)
                {
                    mDataTypes = null;
                }
                mDataTypes = new WSD9DataTypes(mTxmDocument.DocumentElement, this);

                //----- ITEMFUNCTIONS
                if (mItemFunctions != null)
                {
                    mItemFunctions = null;
                }
                mItemFunctions = new WSD9ItemFunctions(mTxmDocument.DocumentElement, this);

                // Needs Items, since a rebuilt mass-track list is filled from them.
                CreateMassTrack(mTxmDocument);

                //Default values
                mSWVersionConfigFile = WSD9Xml.GetAttributeValue(mTxmDocument.DocumentElement, "Version");

                //localize txmConfigFile
                LocalizeTxmConfigFile();

                // Marks the freshly loaded items, dimensions and mass-track list as unchanged.
                Changed = false;

                //indicate that configfile was loaded
                if (OnConfigFileLoaded != null)
                {
                    OnConfigFileLoaded(this, new EventArgs());                    
                }
            }
            catch (Exception e)
            {
                // On an exception ErrorText holds its message and false is returned; collections
                // built before the failure stay in place.
                mErrorText = e.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads the transmitter from file.
        /// </summary>
        /// <param name="txmFullFileName"></param>
        /// <returns></returns>
        public bool Load(string txmFullFileName)
        {
            bool lRetVal = false;

            // The path is stored first and cleared again when the file does not exist.
            mTxmConfigFileName = txmFullFileName;

            if (!System.IO.File.Exists(mTxmConfigFileName))
            {
                mErrorText = BrivaNo.errFileNotExist;
                mTxmConfigFileName = string.Empty;
                lRetVal = false;
            }
            else
            {
                try
                {
                    System.Xml.XmlDocument lDocument = new XmlDocument();
                    // Errors while reading or parsing the file are kept in Error as well as
                    // ErrorText; failures inside Load(XmlDocument) set only ErrorText.
                    lDocument.Load(mTxmConfigFileName);
                    lRetVal = Load(lDocument);
                }
                catch (Exception e)
                {
                    mError = e;
                    mErrorText = e.Message;
                }
            }
            return lRetVal;
        }

        public bool Load()
        {
            // Default definition: the runtime type name plus .xml in the configuration folder.
            string lFileName = System.IO.Path.Combine(WSD9Utility.WinSD9_CONFIGDIR,
                                                            string.Format("{0}.xml", GetType().Name));
            return Load(lFileName);
        }

        /// <summary>
        /// Registers protocols to be used for communication.
        /// </summary>
        /// <returns></returns>
        public int RegisterProtocols()
        {
            // A second call clears and refills the same collection, so protocols are not
            // registered twice.
            if (mProtocols == null)
            {
                mProtocols = new WSD9Protocols(this);                                    
            }
            else
            {
                mProtocols.Clear();
            }

            IWSD9Protocol lProtocol = null;
            
            // Each protocol shares the transmitter's communication history and records its
            // position in the collection as Index.
            lProtocol = new WSD9ProtocolSyrinexMassmeter(mComHistory);
            lProtocol.Parent = mProtocols;
            lProtocol.Index = mProtocols.Count;
            mProtocols.Add(lProtocol);
            lProtocol = null;

            lProtocol = new WSD9ProtocolModBus(mComHistory);
            lProtocol.Parent = mProtocols;
            lProtocol.Index = mProtocols.Count;
            mProtocols.Add(lProtocol);
            lProtocol = null;

            // The first registered protocol becomes active, and the return value is the count, 2.
            mProtocols.Active = mProtocols[0];
            return mProtocols.Count;
        }

        public bool Compare(IWSD9Transmitter transmitter)
        {
            bool lRetVal = false;
            // Two transmitters match when they have the same runtime type name and the same Index;
            // null never matches.
            if (transmitter != null)
            {
                lRetVal = TxmTypeName == transmitter.TxmTypeName && Index == transmitter.Index;
            }
            return lRetVal;
        }

        /// <summary>
        /// Creates the masstrack file content.
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private bool CreateMassTrack(XmlDocument document)
        {
            // Returns true only when the stored list could not be loaded from the document and was
            // rebuilt from the items.
            bool retVal = false;

            if (mMasstrack != null)
            {
                mMasstrack = null;
            }

            mMasstrack = new WSD9ItemList(this);
            // The list is first loaded from the definition document, with the owning transmitter
            // collection passed in.
            if (!mMasstrack.Load(Parent, mTxmDocument))
            {
                // Rebuild: items whose MasstrackType is Constant are added with the flag true,
                // then Variable items with false, each with backup mode None.
                mMasstrack.Clear();
                // all items not in itemlist:
                var lNotIn = Items.Where(item => item.MasstrackType == WSD9Item.MasstrackTypeEnum.Constant).ToList();        
                if (lNotIn != null)
                {
                    foreach (var lItem in lNotIn.ToList())
                    {
                        var lEle = new WSD9ItemListElement(Masstrack);
                        lEle.Item = lItem;
                        lEle.Transmitter = this;
                        lEle.BackupMode = WSD9ItemListElement.BackupModes.None;
                        Masstrack.AddItem(lEle, true);
                        lEle = null;
                    }
                }

                // all items in itemlist:
                var lIn = Items.Where(item => item.MasstrackType == WSD9Item.MasstrackTypeEnum.Variable).ToList();
                if (lIn != null)
                {
                    foreach (var lItem in lIn.ToList())
                    {
                        var lEle = new WSD9ItemListElement(Masstrack);
                        lEle.Item = lItem;
                        lEle.Transmitter = this;
                        lEle.BackupMode = WSD9ItemListElement.BackupModes.None;
                        Masstrack.AddItem(lEle, false);
                        lEle = null;
                    }
                }

                retVal = true;

            }
            return retVal;
        }

        /// <summary>
        /// Creates the masstrack filename.
        /// </summary>
        /// <param name="flowRate"></param>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public string CreateMasstrackFileName(WSD9Item flowRate, WSD9Item serialNumber)
        {
            // Null arguments fall back to the flow-rate item 59 and the transmitter serial item 5.
            // Flow 12.5 with serial 123456 gives MF123456, zero flow gives MZ123456, an unread
            // flow gives MX and an unread serial xxxxxx.
            StringBuilder mtrBuilder = new StringBuilder(MTR_FILENAME_M);

            //Get FlowRate item
            WSD9Item itemFlowRate = flowRate;
            if (itemFlowRate == null)
            {
                itemFlowRate = Items.GetItem(ITEMID_FLOWRATEAVG);
            }

            //Get TxmSerial item
            WSD9Item itemSerialNumber = serialNumber;
            if (itemSerialNumber == null)
            {
                itemSerialNumber = Items.GetItem(ITEMID_TXMSERIAL);
            }

            //Flow
            if (itemFlowRate.IsDirty() || itemFlowRate.BaseValue == null)
            {
                mtrBuilder.Append(MTR_FILENAME_ERROR);
            }
            else if (WSD9Utility.lsCDbl( itemFlowRate.BaseValue.ToString()) == 0 )
            {
                mtrBuilder.Append(MTR_FILENAME_ZERO);
            }
            else
            {
                mtrBuilder.Append(MTR_FILENAME_FLOW);
            }

            //SerialNumber
            if (itemSerialNumber.IsDirty() || itemSerialNumber.BaseValue == null)
            {
                mtrBuilder.Append(MTR_FILENAME_NOSERIAL);
            }
            else
            {
                mtrBuilder.Append(itemSerialNumber.BaseValue.ToString());
            }

            return mtrBuilder.ToString();
        }

        public string CreateMasstrackFileName(WSD9Masstrack masstrack, WSD9MasstrackRecord record)
        {
            // Builds the name from a recorded mass-track row instead of live items; any missing
            // list, element, record or value returns an empty string.
            StringBuilder mtrBuilder = new StringBuilder(MTR_FILENAME_M);
            
            if (masstrack == null || 
                masstrack.ItemList == null || 
                masstrack.ItemList.Count == 0 || 
                record == null)
            {                
                return string.Empty;
            }

            //Get FlowRate item
            WSD9ItemListElement lFlowRateEle = masstrack.ItemList.GetElement(ITEMID_FLOWRATEAVG, this);

            //Get serial item
            WSD9ItemListElement lSerialEle = masstrack.ItemList.GetElement(ITEMID_SENSORSERIAL, this);

            // Both columns must be in the list: flow rate item 59 and sensor serial item 6, not
            // the transmitter serial used by the other overload.
            if (lFlowRateEle == null || lSerialEle == null)
            {
                return string.Empty;
            }
            //Get actual values
            string sFlow = record.Parameters[lFlowRateEle.Index].Value;
            // The elements' Index values are the column positions in the record's Parameters.
            string sSerial = record.Parameters[lSerialEle.Index].Value;

            //check values
            if (string.IsNullOrEmpty(sFlow) ||
                string.IsNullOrEmpty(sSerial))
            {
                return string.Empty;
            }

            //Flow
            if (WSD9Utility.lsCDbl(sFlow) == 0)
            {
                mtrBuilder.Append(MTR_FILENAME_ZERO);
            }
            else
            {
                mtrBuilder.Append(MTR_FILENAME_FLOW);
            }

            //SerialNumber
            mtrBuilder.Append(sSerial);

            return mtrBuilder.ToString();
        }

        /// <summary>
        /// Synchronizes the transmitters clock with the system clock.
        /// </summary>
        /// <param name="pcClock"></param>
        /// <returns></returns>
        public bool SynchronizeTxmClock(DateTime pcClock)
        {
            //Transmitter time/date sync            
            string dateString = pcClock.Date.ToString("MM-dd-yy");

            // The date is written as month-day-two-digit-year text, and the PC time is kept in the
            // item's Tag so the time step and the events use the same moment.
            WSD9Item lDate = Items.GetItem(ITEMID_DATE);
            lDate.BaseValue = dateString; 
            lDate.Tag = pcClock; //save time when sync was trarted in tag
            // Only starts the chain; onSynchDateComplete writes the time and OnSyncClock reports
            // the outcome.
            return WriteTxm(lDate, onSynchDateComplete);
        }

        /// <summary>
        /// Writes the time after the date was written, reports errors otherwise.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onSynchDateComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                //syncronize time
                //get pc clock again from date item tag
                StringBuilder lTimeString = new StringBuilder();
                // Tag is cast back to DateTime, so it must still hold the value set in
                // SynchronizeTxmClock.
                DateTime lPcClock = (DateTime)e.Entry.Item.Tag;
                lTimeString.Append(lPcClock.ToString("HH:mm:ss"));

                WSD9Item lTime = Items.GetItem(ITEMID_TIME);

                lTime.BaseValue = lTimeString.ToString();  
                lTime.Tag = lPcClock; //save time when sync was trarted in tag
                // The time is written as 24-hour hours, minutes and seconds, with the same PC time
                // in its Tag for the final event.
                WriteTxm(lTime, onSynchTimeComplete);               
            }
            else
            {
                if (OnSyncClock != null)
                {
                    // A failed date write reports NoAnswer, or WriteProtected when the transmitter
                    // denied access, and the time is not written.
                    var lArgs = new WSD9SyncClockEventArgs(WSD9SyncClockEventArgs.SyncClockEnum.NoAnswer,
                                                         (DateTime)e.Entry.ItemUser.Tag);
                    if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.AccessDenied)
                    {
                        lArgs.State = WSD9SyncClockEventArgs.SyncClockEnum.WriteProtected;
                    }
                    OnSyncClock(this, lArgs);
                }
            }
        }

        private void onSynchTimeComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                //success
                if (OnSyncClock != null)
                {
                    // Both date and time were written; Success carries the PC time the sync
                    // started from.
                    var lArgs = new WSD9SyncClockEventArgs(WSD9SyncClockEventArgs.SyncClockEnum.Success,
                                                         (DateTime)e.Entry.ItemUser.Tag);
                    OnSyncClock(this, lArgs);
                }
            }
            else
            {
                if (OnSyncClock != null)
                {
                    // A failed time write is reported the same way as a failed date write.
                    var lArgs = new WSD9SyncClockEventArgs(WSD9SyncClockEventArgs.SyncClockEnum.NoAnswer,
                                                         (DateTime)e.Entry.Item.Tag);
                    if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.AccessDenied)
                    {
                        lArgs.State = WSD9SyncClockEventArgs.SyncClockEnum.WriteProtected;
                    }
                    OnSyncClock(this, lArgs);
                }
            }
        }

        /// <summary>
        /// Reads Transmitter clock items from memory: first the date item, then the time item.
        /// </summary>
        /// <returns></returns>
        public bool ReadTxmClock()
        {
            // The item is cleared and marked dirty before reading, so a value from an earlier run
            // cannot be combined with a new one.
            TxmDate = Items.GetItem(ITEMID_DATE);
            TxmDate.Tag = null;
            TxmDate.BaseValue = null;
            TxmDate.Dirty = true;
            return ReadTxm(TxmDate, onReadDateComplete);            
        }

        private void onReadDateComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // The time is read only after the date read succeeded, and is cleared and marked
                // dirty the same way.
                TxmTime = Items.GetItem(ITEMID_TIME);
                TxmTime.Tag = null;
                TxmTime.BaseValue = null;
                TxmTime.Dirty = true;
                ReadTxm(TxmTime, onReadTimeComplete);
            }
            else
            {
                if (OnReadClock != null)
                {
                    // A failed date read ends the run with NoAnswer and the time is not read.
                    var lArgs = new WSD9SyncClockEventArgs(WSD9SyncClockEventArgs.SyncClockEnum.NoAnswer,
                                                            DateTime.MinValue);
                    OnReadClock(this, lArgs);
                }

            }
        }

        /// <summary>
        /// Reports Success with the parsed clock only when both texts are at least 8 characters
        /// long. Otherwise it reports NoAnswer with DateTime.MinValue.
        /// </summary>
        private void onReadTimeComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            DateTime lClock = DateTime.MinValue;
            var lArgs = new WSD9SyncClockEventArgs(WSD9SyncClockEventArgs.SyncClockEnum.NoAnswer, lClock);
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                //read clock!
                if (TxmDate != null && TxmTime != null &&
                    TxmDate.BaseValue != null &&
                    TxmTime.BaseValue != null)
                {
                    //Date = "07-21-05" -> Month-Day-Year     (MM-dd-yy)
                    //Time = "10:51:31"   
                    string lDate = TxmDate.BaseValue.ToString().Trim();
                    string lTime = TxmTime.BaseValue.ToString().Trim();
                    // Shorter texts keep the NoAnswer arguments even though the read itself
                    // succeeded.
                    if (lDate.Length >= 8 && lTime.Length >= 8)
                    {
                        // The year is 2000 plus the two digits at positions 6 and 7; month, day,
                        // hour, minute and second come from fixed two-character positions.
                        // Out-of-range parts become their minimum, so month 13 gives 1 and hour 25
                        // gives 0, and the day is checked against the days of the resulting month.
                        int lYear = 2000 + WSD9Utility.lsCInt(lDate.Substring(6, 2));
                        int lMonth = IsInRage(WSD9Utility.lsCInt(lDate.Substring(0, 2)), 1, 12);
                        int lMaxDay = DateTime.DaysInMonth(lYear, lMonth);
                        int lDay = IsInRage(WSD9Utility.lsCInt(lDate.Substring(3, 2)), 1, lMaxDay);

                        int lHour = IsInRage(WSD9Utility.lsCInt(lTime.Substring(0, 2)), 0, 23);
                        int lMin = IsInRage(WSD9Utility.lsCInt(lTime.Substring(3, 2)), 0, 59);
                        int lSec = IsInRage(WSD9Utility.lsCInt(lTime.Substring(6, 2)), 0, 59);
                        try
                        {
                            lClock = new DateTime(lYear, lMonth, lDay, lHour, lMin, lSec);
                        }
                        catch
                        {
                            // Should construction still fail, a fixed fallback clock is reported
                            // as Success.
                            lClock = new DateTime(2000, 1, 1, 12, 0, 0);
                        }

                        lArgs.Clock = lClock;
                        lArgs.State = WSD9SyncClockEventArgs.SyncClockEnum.Success;
                    }
                }

                // The event is raised whether or not the texts could be parsed.
                if (OnReadClock != null)
                {                   
                    OnReadClock(this, lArgs);
                }
            }
            else
            {
                if (OnReadClock != null)
                {
                    lArgs.State = WSD9SyncClockEventArgs.SyncClockEnum.NoAnswer;
                    OnReadClock(this, lArgs);
                }
            }
        }

        /// <summary>
        /// Returns value when min &lt;= value &lt;= max and min otherwise: with 1 to 12, 7 stays 7
        /// while 0 and 13 both become 1.
        /// </summary>
        private int IsInRage(int value, int min, int max)
        {
            if (value >= min && value <= max)
            {
                return value;
            }
            else
            {
                return min;
            }
        }

        /// <summary>
        /// Determines whether the configuration of this transmitter has changed.
        /// </summary>
        /// <returns></returns>
        public bool IsConfigurationChanged()
        {
            // Blocks until the answer arrives or two seconds pass; Tag starts false and BaseValue
            // 0, so a timeout or a failed read reports no change.
            bool lRetVal = false;

            WSD9Item lConfigChanged = Items.GetItem(ITEMID_IS_CONFIG_CHANGED);
            if (lConfigChanged == null)
            {
                return lRetVal;
            }

            lConfigChanged.Tag = false;
            lConfigChanged.BaseValue = (int)0;

            // The callback marks the answer as arrived by setting Tag to true.
            ReadTxm(lConfigChanged, OnReadConfigChangedComplete);

            //now wait for answer!            
            WaitForAnswer(lConfigChanged);

            // A nonzero base value means the configuration changed.
            lRetVal = (WSD9Utility.lsCUint(lConfigChanged.BaseValue.ToString()) != 0);
            
            return lRetVal;
        }

        /// <summary>
        /// The item's Tag must hold a bool before the call, since it is cast on every pass. Returns
        /// true if a callback set Tag to true before the timer fired.
        /// </summary>
        private bool WaitForAnswer(WSD9Item item)
        {
            bool lRetVal = false;

            if (AppTimer == null)
            {
                AppTimer = new System.Windows.Forms.Timer();
            }
            // Two seconds from now the tick handler sets AppCloseForced and ends the wait.
            AppTimer.Interval = 2000; //wait 2 seconds for reply!
            // The handler is attached for this wait and detached afterwards so repeated waits do
            // not stack handlers.
            AppTimer.Tick += AppTimer_Tick;
            AppCloseForced = false;
            AppTimer.Start();

            bool lRun = true;
            while (lRun)
            {
                // A Windows Forms timer ticks only through the message loop, which DoEvents drives
                // here; other UI events and callbacks can run during the wait.
                System.Windows.Forms.Application.DoEvents();
                if ((bool)item.Tag)
                {
                    lRun = false; //one complete answer came in
                    lRetVal = true;
                }
                else if (AppCloseForced)
                {
                    lRun = false; //timeout
                }
            }

            //== Time's up!
            AppTimer.Stop();
            AppTimer.Tick -= AppTimer_Tick;
            // Tag is left true after the wait, whatever the outcome.
            item.Tag = true; //restore tag
            
            return lRetVal;
        }

        private void AppTimer_Tick(object sender, EventArgs e)
        {
            // Stops after one tick and flags the timeout for WaitForAnswer.
            AppTimer.Stop();
            AppCloseForced = true;
        }

        private void OnReadConfigChangedComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Marks the answer as arrived for WaitForAnswer; a failed read forces the value to 0
            // so the check reports no change.
            WSD9Item lConfigChanged = Items.GetItem(ITEMID_IS_CONFIG_CHANGED);
            if (lConfigChanged != null)
            {
                lConfigChanged.Tag = true;
                if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
                {
                    lConfigChanged.BaseValue = (int)0;
                }
            }
        }

        /// <summary>
        /// Forces the transmitter to backup ram to flash.
        /// </summary>
        /// <returns></returns>
        public bool MakeFlashBackup()
        {
            // Writes 1 to item 277 and waits up to two seconds; true only when the write answered
            // in time and the value is still nonzero.
            bool lRetVal = false;

            WSD9Item lItem = Items.GetItem(ITEMID_MAKE_BACKUP);
            if (lItem == null)
            {
                return lRetVal;
            }

            lItem.Tag = false;
            lItem.BaseValue = (int)1;

            // The write goes through the normal WriteTxm chain, so a software version or parent
            // read may come first within the same two seconds.
            WriteTxm(lItem, OnWriteMakeBackup);

            //now wait for answer!            
            lRetVal = WaitForAnswer(lItem) && WSD9Utility.lsCUint(lItem.BaseValue.ToString()) != 0;

            return lRetVal;
        }

        private void OnWriteMakeBackup(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // A failed write sets the value to 0 so MakeFlashBackup reports failure, and Tag marks
            // the answer as arrived in both cases.
            WSD9Item lItem = Items.GetItem(ITEMID_MAKE_BACKUP);
            if (lItem != null)
            {
                if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
                {
                    lItem.BaseValue = (int)0;
                }
                lItem.Tag = true;
            }
        }

        /// <summary>
        /// Replaces the texts of the items and lists of the config file by the texts of the selected language.
        /// </summary>
        /// <returns></returns>
        public int LocalizeTxmConfigFile()
        {
            // Items are localized first, then list elements; the result is the number of localized
            // item variables plus list elements.
            int iLocalizedItems = 0;
            //Step one: items
            int iItems = LocalizeTxmItems();
            //Step two: lists
            iLocalizedItems = LocalizeTxmLists();
            return iItems + iLocalizedItems;
        }

        /// <summary>
        /// For each variable of each item looks up Item&lt;id&gt;.&lt;position&gt;, where position
        /// counts the item's variables in enumeration order from 0.
        /// </summary>
        private int LocalizeTxmItems()
        {
            int iLocalized = 0;

            char[] sep = {'|'};

            string key = string.Empty;
            int lItemVar = 0;
            string lValue = string.Empty;

            //Go through all items and localize

            foreach (var item in mItems)
            {    
                lItemVar = 0;

                //go through all variables
                foreach (var variable in item.Variables)
                {
                    key = string.Format(XmlKeyItem, item.ItemID, lItemVar);
                    lValue = Localizer.Exists(XmlSectionItems, key);
                    if (!string.IsNullOrWhiteSpace(lValue))
                    {
                        // Values are title|help|symbol and need at least three parts; Flow|Mass
                        // flow|kg/h sets all three, while a blank part clears that text.
                        string[] lStrings = lValue.Split(sep);
                        if (lStrings.Length >= 3)
                        {
                            iLocalized++;
                            if (!string.IsNullOrWhiteSpace(lStrings[0]))
                            {
                                variable.Title = lStrings[0].Trim();
                            }
                            else
                            {
                                variable.Title = string.Empty;
                            }
                            if (!String.IsNullOrWhiteSpace(lStrings[1]))
                            {
                                variable.Help = lStrings[1].Trim();
                            }
                            else
                            {
                                variable.Help = string.Empty;
                            }
                            if (!string.IsNullOrWhiteSpace(lStrings[2]))
                            {
                                variable.Symbol = lStrings[2].Trim();
                            }
                            else
                            {
                                variable.Symbol = string.Empty;
                            }
                        }
                    }
                    lItemVar++;
                }
            }
            return iLocalized;
        }

        /// <summary>
        /// Each list element's whole localized text becomes its title; blank or missing values keep
        /// the existing title.
        /// </summary>
        private int LocalizeTxmLists()
        {
            int iLocalized = 0;
            char[] sep = { '|' };

            string key = string.Empty;              
            string lValue = string.Empty;          

            //Go through all lists and localize
            foreach (var list in mLists)
            {                
                foreach (var eleList in list.ListElements)
                {
                    // The key uses the list ID and the element ID, not the element's position.
                    key = string.Format(XmlKeyList, list.ListID, eleList.ElementID);
                    lValue = Localizer.Exists(XmlSectionLists, key);
                    if (!string.IsNullOrWhiteSpace(lValue))
                    {
                        eleList.Title = lValue;                        
                        iLocalized++;
                    }                        
                }
            }            
            return iLocalized;
        }

        #endregion public methods

        #endregion methods

        #region properties

        #region public properties

        #region common properties

        /// <summary>
        /// Defines if an item was changed.
        /// </summary>
        public bool Changed
        {
            // True when the items, the dimensions or the mass-track list report a change; all
            // three must exist, so the property works only after Load.
            get
            {
                bool retvalue = false;

                retvalue = retvalue || mItems.Changed;
                retvalue = retvalue || mDimensions.Changed;
                retvalue = retvalue || mMasstrack.Changed;

                return retvalue;
            }
            // Pushes the value down to items, dimensions and mass-track list, so Load can mark
            // everything unchanged at once.
            set
            {
                mChanged = value;

                mItems.Changed = value;
                mDimensions.Changed = value;
                mMasstrack.Changed = value;
            }
        }

        /// <summary>
        /// Index of Item.
        /// </summary>
        public int Index
        {
            // Position of this transmitter in its collection; Compare and TitleForList use it.
            get { return mIndex; }
            set
            {
                mChanged = true;
                mIndex = value;
            }
        }

        /// <summary>
        /// Defines if an item is active
        /// </summary>
        public bool Active
        {
            get { return mActive; }
            set
            {
                mChanged = true;
                mActive = value;
            }
        }

        /// <summary>
        /// Holds the reference to the owner of the object.
        /// </summary>
        public WSD9Transmitters Parent
        {
            get { return mParent; }
            set
            {
                mChanged = true;
                mParent = value;
            }
        }

        /// <summary>
        /// Holds the complete path of the loaded txm config file.
        /// </summary>
        public string TxmConfigFileName
        {
            get { return mTxmConfigFileName; }
            set
            {
                mChanged = true;
                mTxmConfigFileName = value;
            }
        }

        public WSD9Localizer Localizer
        {
            get { return mLocalizer; }
            set { mChanged = true; mLocalizer = value; }
        }

        public WSD9Settings Settings
        {
            get { return mSettings; }
            set { mChanged = true; mSettings = value; }
        }

        /// <summary>
        /// Holds the error text when load or save caused an exception.
        /// </summary>
        public string ErrorText
        {
            get { return mErrorText; }
        }

        /// <summary>
        /// Holds the transmitter type.
        /// For example:MX-T, RC1000.
        /// </summary>
        public string TxmTypeDisplayName
        {
            get
            {
                return mTxmTypeDisplayName;
            }
            set
            {
                mChanged = true;
                mTxmTypeDisplayName = value;
            }
        }

        /// <summary>
        /// Holds the txmTypeName which is the Type of Object.
        /// Used to create correct object when device is created.
        /// </summary>
        public string TxmTypeName
        {
            // Runtime full type name; Load compares the definition's Type attribute with it and
            // Compare uses it to match transmitters.
            get { return GetType().FullName; }
        }

        /// <summary>
        /// Holds the title of transmiter eSeries, RC1000 ...
        /// </summary>
        public string Title
        {
            get { return mTitle; }
            set
            {
                mChanged = true;
                mTitle = value;
            }
        }

        //Applies to listbox-on Main Window (Displays on left side listing index via the title).
        public string TitleForList
        {
            // Index is zero-based, so Index 0 with title Pump shows as 1, Pump.
            get { return string.Format("{0}, {1}", Index + 1, Title); }
        }

        public XmlDocument TxmDocument
        {
            get { return mTxmDocument; }
        }

        public Image SmallImage
        {
            get { return mSmallImage; }
        }

        public Image LargeImage
        {
            get { return mLargeImage; }
        }

        public Exception Error
        {
            get { return mError; }
            set { mError = value; }
        }

        public string SWVersionConfigFile
        {
            get { return mSWVersionConfigFile; }
            set
            {
                mChanged = true;
                mSWVersionConfigFile = value;
            }
        }

        public bool BelongsToItemList { get; set; }

        #endregion common properties
        
        /// <summary>
        /// Timer used by WaitForAnswer; created on first use and reused afterwards.
        /// </summary>
        public System.Windows.Forms.Timer AppTimer { get; set; }

        /// <summary>
        /// Set by the timer tick to end a wait with a timeout; reset at the start of each wait.
        /// </summary>
        public bool AppCloseForced { get; set; }

        #region communication properties

        /// <summary>
        /// Holds the worker thread object of the transmitter that executes the communication.
        /// </summary>
        public WSD9AsyncCom ComServer
        {
            // Worker used for communication; assigned from outside.
            get { return mComServer; }
            set
            {
                mChanged = true;
                mComServer = value;
            }
        }

        /// <summary>
        /// Holds the communication history object of the transmitter.
        /// Not used, since WSD9ComHistory is created for single comserver and is used for all transmitters.
        /// </summary>
        public WSD9ComHistory ComHistory
        {
            // Created in the constructor and shared with every registered protocol.
            get { return mComHistory; }
        }

        /// <summary>
        /// Holds the transmitter address.
        /// </summary>
        public int ComAddress
        {
            get { return mComAddress; }
            set
            {
                mChanged = true;
                mComAddress = value;
            }
        }

        /// <summary>
        /// Holds the comport used for communication with transmitter.
        /// </summary>
        public string ComPort
        {
            get { return mComPort; }
            set
            {
                mChanged = true;
                mComPort = value;
            }
        }

        /// <summary>
        /// Holds the baudrate used for communication with transmitter.
        /// </summary>
        public int BaudRate
        {
            get { return mBaudRate; }
            set
            {
                mChanged = true;
                mBaudRate = value;
            }
        }

        /// <summary>
        /// Holds the parity.
        /// </summary>
        public ComParity Parity
        {
            // Reads and writes go to the active protocol; with none the getter returns None and
            // the setter does nothing.
            get
            {
                ComParity lRetVal = ComParity.None;
                if (Protocols != null && Protocols.Active != null)
                {
                    lRetVal = Protocols.Active.Parity;
                }
                return lRetVal;
            }
            set
            {
                if (Protocols != null && Protocols.Active != null)
                {
                    Protocols.Active.Parity = value;
                }
            }
        }

        /// <summary>
        /// Holds the Endianness
        /// </summary>
        public ComEndianness Endianness { get; set; }

        /// <summary>
        /// Holds the stopbits.
        /// </summary>
        public System.IO.Ports.StopBits ComStopBits
        {
            // Reads and writes go to the active protocol; with none the getter returns One and the
            // setter does nothing.
            get
            {
                System.IO.Ports.StopBits lRetVal = System.IO.Ports.StopBits.One;
                if (Protocols != null && Protocols.Active != null)
                {
                    lRetVal = Protocols.Active.StopBits;
                }
                return lRetVal;
            }
            set
            {
                if (Protocols != null && Protocols.Active != null)
                {
                    Protocols.Active.StopBits = value;
                }
            }
        }

        /// <summary>
        /// Holds the receive  timeout.
        /// </summary>
        public int ReceiveTimeout
        {
            get { return mReceiveTimeout; }
            set
            {
                mChanged = true;
                mReceiveTimeout = value;
            }
        }

        /// <summary>
        /// Holds the send timeout.
        /// </summary>
        public int SendTimeout
        {
            get { return mSendTimeout; }
            set
            {
                mChanged = true;
                mSendTimeout = value;
            }
        }

        /// <summary>
        /// Holds the timer interval for the system thread.
        /// Indicates how often thread checks cmdQueue for new commands.
        /// </summary>
        public int SystemTick
        {
            get { return mSystemTick; }
            set
            {
                mChanged = true;
                mSystemTick = value;
            }
        }

        /// <summary>
        /// Indicates if transmitter is busy doing communications.
        /// </summary>
        public bool Busy
        {
            get { return mBusy; }
        }

        /// <summary>
        /// Indicates if a communication link to the transmitter was established.
        /// </summary>
        public bool Connected
        {
            // Decides in ReadTxm and WriteTxm whether the software version is read first; cleared
            // there when no protocol is active.
            get { return mConnected; }
            set { mConnected = value; }
        }
        #endregion communication properties

        #region configFile Collections

        /// <summary>
        /// Holds the collection of transmitter items.
        /// </summary>
        public WSD9Items Items
        {
            // Null until Load succeeds.
            get { return mItems; }
        }
        /// <summary>
        /// Holds the collection of transmitter dimensions.
        /// </summary>
        public WSD9Dimensions Dimensions
        {
            get { return mDimensions; }
        }

        /// <summary>
        /// Holds the collection of transmitter lists.
        /// </summary>
        public WSD9Lists Lists
        {
            get { return mLists; }
        }

        /// <summary>
        /// Holds the collection of transmitter baudrates.
        /// </summary>
        public WSD9BaudRates BaudRates
        {
            get { return mBaudRates; }
        }

        /// <summary>
        /// Holds the collection of transmitter functions and their required data types.
        /// </summary>
        public WSD9Functions Functions
        {
            get { return mFunctions; }
        }

        /// <summary>
        /// Holds the collection of transmitter communication protocols.
        /// </summary>
        public WSD9Protocols Protocols
        {
            get { return mProtocols; }
        }

        /// <summary>
        /// Holds the collection of transmitter datatypes.
        /// </summary>
        public WSD9DataTypes DataTypes
        {
            get { return mDataTypes; }
        }

        /// <summary>
        /// Holds the collection of transmitter item functions.
        /// </summary>
        public WSD9ItemFunctions ItemFunctions
        {
            get { return mItemFunctions; }
        }

        #endregion configFile Collections

        #region special Items

        /// <summary>
        /// Returns the item with the given ID.
        /// </summary>
        private WSD9Item GetSpecialItem(int itemID)
        {
            // Returns null before Load or when the definition has no item with that ID.
            WSD9Item lItem = null;

            if (mItems != null)
            {
                lItem = mItems.GetItem(itemID);
            }

            return lItem;
        }

        /// <summary>
        /// Returns item with ID: 3.
        /// </summary>
        public WSD9Item SWVersionItem
        {
            // Uses ID 3, the same value as ITEMID_SW_VERSION; AutoConnect, CheckVersion and the
            // unconnected read and write paths depend on it.
            get { return GetSpecialItem(3); }
        }

        /// <summary>
        /// Returns item with ID: 59.
        /// </summary>
        public WSD9Item DefaultItem
        {
            // Item 59, also used as the flow-rate item for mass-track file names.
            get { return GetSpecialItem(ITEMID_DEFAULT); }
        }

        /// <summary>
        /// Returns item with ID: 17.
        /// </summary>
        public WSD9Item KeyboardItem
        {
            get { return GetSpecialItem(ITEMID_KEYBOARD_CODE); }
        }

        /// <summary>
        /// Returns item with ID: 140.
        /// </summary>
        public WSD9Item PasswordItem
        {
            // Its base value is what UpdatePassword turns into the password level after reads and
            // writes of items with access bit 64.
            get { return GetSpecialItem(ITEMID_ACTIVE_PASSWORD); }
        }

        /// <summary>
        /// Returns item with ID: 142.
        /// </summary>
        public WSD9Item PWLevelItem_1
        {
            get { return GetSpecialItem(BrivaNo.ITEMID_PWLEVEL_1); }
        }

        /// <summary>
        /// Returns item with ID: 143.
        /// </summary>
        public WSD9Item PWLevelItem_2
        {
            get { return GetSpecialItem(BrivaNo.ITEMID_PWLEVEL_2); }
        }

        /// <summary>
        /// Returns item with ID: 144.
        /// </summary>
        public WSD9Item PWLevelItem_3
        {
            get { return GetSpecialItem(BrivaNo.ITEMID_PWLEVEL_3); }
        }

        /// <summary>
        /// Returns item with ID: 145.
        /// </summary>
        public WSD9Item PWLevelItem_4
        {
            get { return GetSpecialItem(BrivaNo.ITEMID_PWLEVEL_4); }
        }

        /// <summary>
        /// Returns item with ID: 42.
        /// </summary>
        public WSD9Item ErrorHistoryItem
        {
            get { return GetSpecialItem(ITEMID_ERROR_HISTORY); }
        }

        /// <summary>
        /// Returns item with ID: 6.
        /// </summary>
        public WSD9Item SensorSerialNumberItem
        {
            get { return GetSpecialItem(ITEMID_SENSORSERIAL); }
        }

        /// <summary>
        /// Returns item with ID: 5.
        /// </summary>
        public WSD9Item TransmitterSerialNumberItem
        {
            get { return GetSpecialItem(ITEMID_TXMSERIAL); }
        }
        #endregion special Items
        public int PWLevelCount
        {
            // Fixed at PWLEVEL_COUNT, matching the four password-level items.
            get { return mPWLevelCount; }
        }

        public int PasswordLevel
        {
            // Level last set by UpdatePassword; 0 after a failed update.
            get { return mPasswordLevel; }
        }

        /// <summary>
        /// MasstrackList for Masstrack Items.
        /// </summary>
        public WSD9ItemList Masstrack
        {
            // Built during Load; null before that.
            get { return mMasstrack; }
        }



        #endregion public properties
        #endregion properties
    }
}
