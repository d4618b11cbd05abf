/*
 * Loads an XML transmitter definition, uses it to describe the device, and runs all device traffic
 * through one registered protocol object. The definition supplies items, dimensions, lists, baud
 * rates, data types, item functions and a masstrack list. Public ReadTxm and WriteTxm only start a
 * request. Completion handlers then chain the steps: a version probe while not connected, a
 * parent-item read when the first variable names a parent, then the user item. The caller's
 * callback travels in the history entry as OnCompleteUser and is invoked at the end of that chain.
 * Item values are converted between base and display units, gated by mPasswordLevel, and used to
 * build masstrack file names and to drive clock synchronisation and auto-connect. Almost every
 * member reads the collections built by Load, so Load must succeed before items are read, written
 * or formatted; the constructor only registers the protocol and opens the localizer and settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using TelsaVan;
using GalvoRo.Properties;

namespace GalvoRo
{
    /// <summary>
    /// Transmitter driver behind the IWSD9Transmitter interface. Items, Lists, DataTypes,
    /// Dimensions, BaudRates, ItemFunctions and Masstrack stay null until a Load overload succeeds.
    /// Members that reach into them throw or return null before that.
    /// </summary>
    public class GalvoRo : IWSD9Transmitter
    {
        #region Constants
        /// <summary>
        /// Default for both TxmTypeDisplayName and Title until a caller overwrites them.
        /// </summary>
        const string
        strSimualtorName = "ALLEDEX Simulator";
        /// <summary>
        /// Communication address range reported by GetCommAddressMin/GetCommAddressMax (0 to 79),
        /// with 70 as the starting ComAddress.
        /// </summary>
        const int commAddressMax = 79;
        const int commAddressMin = 0;
        const int commAddressDefault = 70;

        /// <summary>
        /// Item IDs resolved through GetSpecialItem against the loaded Items. ITEMID_DEFAULT and
        /// ITEMID_PHASE share the value 30. Item 30 is also the flow-rate item used when building
        /// masstrack file names.
        /// </summary>
        const int ITEMID_COM_ADDRESS = 1;
        const int ITEMID_SW_VERSION = 3;
        const int ITEMID_TXMSERIAL = 5;
        const int ITEMID_DEFAULT = 30;
        const int ITEMID_PHASE = 30;
        const int ITEMID_KEYBOARD_CODE = 17;
        /// <summary>
        /// Number of password levels, exposed unchanged through PWLevelCount.
        /// </summary>
        const int PWLEVEL_COUNT = 4;
        const int ITEMID_ACTIVE_PASSWORD = 140;
        const int ITEMID_PWLEVEL_1 = 142;
        const int ITEMID_PWLEVEL_2 = 143;
        const int ITEMID_PWLEVEL_3 = 144;
        const int ITEMID_PWLEVEL_4 = 145;
        /// <summary>
        /// Date and time are separate items. SynchronizeTxmClock writes them as strings in the
        /// forms MM-dd-yy and HH:mm:ss. onReadTimeComplete parses them back by fixed character
        /// positions.
        /// </summary>
        const int ITEMID_DATE = 217;
        const int ITEMID_TIME = 216;

        /// <summary>
        /// Messages copied into mErrorText, readable through ErrorText, when a definition file is
        /// missing or rejected.
        /// </summary>
        const string
         errFileNotExist  = "File does not exist.";
        const string
        errLoadingTxmDoc = "Error during loading transmitter definition file.";
        /// <summary>
        /// Masstrack file names are built as "M", then one flow letter, then the serial number. The
        /// flow letter is X for an unread flow, Z for zero flow and F for any other flow. The
        /// serial number is replaced by the six-x placeholder when unread. For example, a nonzero
        /// flow with serial 123456 gives "MF123456".
        /// </summary>
        const string MTR_FILENAME_M = "M";
        const string MTR_FILENAME_ERROR = "X";
        const string MTR_FILENAME_ZERO = "Z";
        const string MTR_FILENAME_FLOW = "F";
        const string MTR_FILENAME_NOSERIAL = "xxxxxx";
        #endregion


        #region Members
        /// <summary>
        /// Full path of the loaded definition. It is cleared when a file is missing or a document
        /// is rejected. CheckVersion reads its directory to find version-specific definition files.
        /// </summary>
        private string mTxmConfigFileName = string.Empty;
        private WSD9Localizer mLocalizer;
        private WSD9Settings mSettings;
        private string mErrorText = string.Empty;
        private string mTxmTypeDisplayName = strSimualtorName;
        private string mTitle = strSimualtorName;
        private Image mSmallImage = Resources.SIM_16x16;
        private Image mLargeImage = Resources.SIM_32x32;
        /// <summary>
        /// Copied from the "Version" attribute of the definition's root element on every successful
        /// Load(XmlDocument).
        /// </summary>
        private string mSWVersionConfigFile = string.Empty;

        /// <summary>
        /// Serial settings start with these defaults. AutoConnect overwrites ComPort and BaudRate
        /// as it steps through its candidate list.
        /// </summary>
        private int mComAddress = commAddressDefault;
        private string mComPort = "COM1";
        private int mBaudRate = 9600;
        private int mReceiveTimeout = 500;
        private int mSendTimeout = 500;
        private int mSystemTick = 10;
        private int mPWLevelCount = PWLEVEL_COUNT;
        /// <summary>
        /// Candidate port/baud list of a running auto-connect. It is non-null only between
        /// AutoConnect and the final step completion, which clears and nulls it. AbortAutoConnect
        /// flags it.
        /// </summary>
        private WSD9AutoConnectCommands mAutoConCommands;
        #endregion

        #region Events
        /// <summary>
        /// Raised when a read or write returns AccessDenied. A handler that sets Cancel to true
        /// causes the same request to be sent again; otherwise the caller receives a ReceiveTimeOut
        /// result.
        /// </summary>
        public event OnItemReadDeniedEventHandler OnItemReadDenied;
        public event OnItemWriteDeniedEventHandler OnItemWriteDenied;
        public event OnConfigFileLoadedEventHandler OnConfigFileLoaded;
        /// <summary>
        /// OnSyncClock reports the outcome of SynchronizeTxmClock. OnReadClock reports the outcome
        /// of ReadTxmClock, with the parsed clock in its arguments.
        /// </summary>
        public event OnSyncClockEventHandler OnSyncClock;
        public event OnReadClockEventHandler OnReadClock;
        /// <summary>
        /// Progress events for AutoConnect. Each carries the step number, a "port:baud" string and
        /// a timestamp.
        /// </summary>
        public event OnAutoConnectStartedEventHandler OnAutoConnectStarted;
        public event OnAutoConnectingEventHandler OnAutoConnecting;
        public event OnTransmitterFoundEventHandler OnTransmitterFound;
        public event OnTransmitterNotFoundEventHandler OnTransmitterNotFound;
        public event OnAutoConnectFinishedEventHandler OnAutoConnectFinished;
        #endregion

        #region Constructor

        /// <summary>
        /// Order matters: the com history must exist before RegisterProtocols, because the protocol
        /// is constructed with it. The localizer file is named after the runtime type (for this
        /// class "GalvoRo.locx" in the configuration directory). No definition is loaded here.
        /// </summary>
        public GalvoRo(WSD9Transmitters parent)
        {
            mParent = parent;
            mComHistory = new WSD9ComHistory();
            RegisterProtocols();
            string file = Path.Combine(TelsaVan.WSD9Utility.WinSD9_CONFIGDIR, string.Format("{0}.locx", GetType().Name));
            mLocalizer = new WSD9Localizer(file);

            file = Path.Combine(TelsaVan.WSD9Utility.WinSD9_CONFIGDIR, "winsd9.xml");
            mSettings = new WSD9Settings(file);
        }
        #endregion

        #region IWSD9Transmitter

        #region ReadTxm

        /// <summary>
        /// Convenience overload that passes useAccessControl as false.
        /// </summary>
        public bool ReadTxm(WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {
            return ReadTxm(item, onComplete, false);
        }
        /// <summary>
        /// The return value only says whether the first request was queued; the item's value
        /// arrives later through onComplete. With no active protocol, Connected is set to false and
        /// false is returned without any callback. If connected, a dependent item has its parent
        /// read first and an independent item is read directly. If not connected, the
        /// software-version item is read first as a probe, and its completion continues the chain.
        /// </summary>
        public bool ReadTxm(WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete, bool useAccessControl)
        {
            bool result = false;

            if (useAccessControl)
            {
                result =
                false;
            }
            if (mProtocols.Active == null)
            {
                Connected = false;
            }
            else
            {
                if (Connected)
                {
                    WSD9Item item2 = null;
                    // Only a positive ParentID on the first variable is a static parent dependency
                    // handled here. Zero and negative values mean the item is read on its own. The
                    // item must have at least one variable.
                    if (item.Variables[0].ParentID > 0)
                    {
                        item2 = Items.GetItem(item.Variables[0].ParentID);
                    }
                    if (item2 != null)
                    {
                        // The parent is the item actually sent. The user's item rides along as
                        // ItemUser with onComplete as OnCompleteUser, so onReadParentItemComplete
                        // can read it next.
                        result =
                        mProtocols.Active.ReadTxm(this, item2, item, new WSD9AsyncCom.OnCompleteEventHandler(onReadParentItemComplete), onComplete);
                    }
                    else
                    {
                        // No ItemUser is needed because onReadUserItemComplete works on
                        // e.Entry.Item, which is the requested item here.
                        result =
                        mProtocols.Active.ReadTxm(this, item, null, new WSD9AsyncCom.OnCompleteEventHandler(onReadUserItemComplete), onComplete);
                    }
                }
                else
                {
                    // The version item is the probe that must answer before any user item is sent.
                    // The requested item and callback are carried so onReadSWVersionComplete can
                    // resume the same path that ReadTxm takes when connected.
                    result =
                    mProtocols.Active.ReadTxm(this, SWVersionItem, item, new WSD9AsyncCom.OnCompleteEventHandler(onReadSWVersionComplete), onComplete);
                }
            }
            return result;
        }
        /// <summary>
        /// Second step of a parent chain: the parent has been read, so the user item itself is read
        /// now. Any failure is reported to the caller as ReceiveTimeOut, whatever the actual error was.
        /// </summary>
        private void onReadParentItemComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // The user item is passed as both the item and ItemUser, so onReadUserItemComplete
                // sees the requested item in e.Entry.Item.
                mProtocols.Active.ReadTxm(this, e.Entry.ItemUser, e.Entry.ItemUser, new WSD9AsyncCom.OnCompleteEventHandler(onReadUserItemComplete), e.Entry.OnCompleteUser);
            }
            else
            {
                if (e.Entry.OnCompleteUser != null)
                {
                    e.Entry.OnCompleteUser(this, new WSD9AsyncCom.WSD9AsyncCommEventArgs(WSD9ComHistoryEntry.ComErrorEnum.ReceiveTimeOut, e.Entry));
                }
            }
        }
        /// <summary>
        /// Final read step. On success, an item whose access has the UnsignedPWChange bit makes the
        /// password level be recomputed from the current value of the password item. The caller
        /// then gets the original event arguments.
        /// </summary>
        private void onReadUserItemComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            bool returnErrorCode = false;

            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if ((e.Entry.Item.Access & (int)WSD9Utility.AccessRightsEnum.UnsignedPWChange) == (int)WSD9Utility.AccessRightsEnum.UnsignedPWChange)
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
                returnErrorCode = true;
                if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.AccessDenied)
                {
                    if (OnItemReadDenied != null)
                    {
                        WSD9ItemAccessEventArgs args = new WSD9ItemAccessEventArgs(e.Entry.Item);
                        OnItemReadDenied(this, args);
                        // Cancel set by the handler means "try again". The same read is queued
                        // with this handler, so the handler is asked again if the retry is also
                        // denied.
                        if (args.Cancel)
                        {
                            mProtocols.Active.ReadTxm(this, e.Entry.Item, e.Entry.Item, new WSD9AsyncCom.OnCompleteEventHandler(onReadUserItemComplete), e.Entry.OnCompleteUser);
                            returnErrorCode = false;
                        }
                    }
                }
                // The caller is called back only when no retry was started. Errors, including
                // AccessDenied without retry, arrive as ReceiveTimeOut.
                if (e.Entry.OnCompleteUser != null)
                {
                    if (returnErrorCode)
                    {
                        e.Entry.OnCompleteUser(this, new WSD9AsyncCom.WSD9AsyncCommEventArgs(WSD9ComHistoryEntry.ComErrorEnum.ReceiveTimeOut, e.Entry));
                    }
                }
            }
        }
        /// <summary>
        /// Runs after the version probe. On success it repeats ReadTxm's parent check for the
        /// carried item. No Connected test is repeated here. Probe failure reaches the caller as
        /// ReceiveTimeOut.
        /// </summary>
        private void onReadSWVersionComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                WSD9Item item2 = null;
                if (e.Entry.ItemUser.Variables[0].ParentID > 0)
                {
                    item2 = Items.GetItem(e.Entry.ItemUser.Variables[0].ParentID);
                }
                if (item2 != null)
                {
                    mProtocols.Active.ReadTxm(this, item2, e.Entry.ItemUser, new WSD9AsyncCom.OnCompleteEventHandler(onReadParentItemComplete), e.Entry.OnCompleteUser);
                }
                else
                {
                    mProtocols.Active.ReadTxm(this, e.Entry.ItemUser, null, new WSD9AsyncCom.OnCompleteEventHandler(onReadUserItemComplete), e.Entry.OnCompleteUser);
                }
            }
            else
            {
                if (e.Entry.OnCompleteUser != null)
                {
                    e.Entry.OnCompleteUser(this, new WSD9AsyncCom.WSD9AsyncCommEventArgs(WSD9ComHistoryEntry.ComErrorEnum.ReceiveTimeOut, e.Entry));
                }
            }
        }

        /// <summary>
        /// Returns false, and never invokes onComplete, when no protocol is active. Otherwise the
        /// protocol's own return value is passed through.
        /// </summary>
        public bool ReadDisplay(WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {
            bool result = false;
            if (mProtocols.Active != null)
            {
                result = mProtocols.Active.ReadDisplay(this, onComplete);
            }
            return result;
        }

        /// <summary>
        /// The control word is passed to the protocol unchanged; its meaning is defined there.
        /// </summary>
        public bool ReadDataLogger(UInt32 controlWord, WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {
            bool result = false;
            if (mProtocols.Active != null)
            {
                result = mProtocols.Active.ReadDataLogger(this, controlWord, onComplete);
            }
            return result;
        }

        #endregion

        #region WriteTxm

        /// <summary>
        /// Convenience overload that passes useAccessControl as false.
        /// </summary>
        public bool WriteTxm(WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {
            return WriteTxm(item, onComplete, false);
        }
        /// <summary>
        /// Mirrors ReadTxm, with one difference: a dependent item's parent is read, not written,
        /// before the user item is written. Without an active protocol, Connected becomes false and
        /// false is returned with no callback.
        /// </summary>
        public bool WriteTxm(WSD9Item item, WSD9AsyncCom.OnCompleteEventHandler onComplete, bool useAccessControl)
        {
            bool result = false;
            if (useAccessControl)
            {
                result =
                false;
            }
            if (mProtocols.Active == null)
            {
                Connected = false;
            }
            else
            {
                if (Connected)
                {
                    WSD9Item item2 = null;

                    if (item.Variables[0].ParentID > 0)
                    {
                        item2 = Items.GetItem(item.Variables[0].ParentID);
                    }
                    if (item2 != null)
                    {
                        // The parent is only read. onWriteParentItemComplete then writes the
                        // carried user item.
                        result =
                        mProtocols.Active.ReadTxm(this, item2, item, new WSD9AsyncCom.OnCompleteEventHandler(onWriteParentItemComplete), onComplete);
                    }
                    else
                    {
                        // The item goes out as both Item and ItemUser, so onWriteUserItemComplete
                        // can inspect and retry it.
                        result =
                        mProtocols.Active.WriteTxm(this, item, item, new WSD9AsyncCom.OnCompleteEventHandler(onWriteUserItemComplete), onComplete);
                    }
                }
                else
                {
                    result =
                    mProtocols.Active.ReadTxm(this, SWVersionItem, item, new WSD9AsyncCom.OnCompleteEventHandler(onWriteSWVersionComplete), onComplete);
                }
            }
            return result;
        }
        /// <summary>
        /// Second write step: the parent read has succeeded, so the user item itself is written
        /// now. A failed parent read reaches the caller as ReceiveTimeOut and the user item is
        /// never written.
        /// </summary>
        private void onWriteParentItemComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                mProtocols.Active.WriteTxm(this, e.Entry.ItemUser, e.Entry.ItemUser, new WSD9AsyncCom.OnCompleteEventHandler(onWriteUserItemComplete), e.Entry.OnCompleteUser);
            }
            else
            {
                if (e.Entry.OnCompleteUser != null)
                {
                    e.Entry.OnCompleteUser(this, new WSD9AsyncCom.WSD9AsyncCommEventArgs(WSD9ComHistoryEntry.ComErrorEnum.ReceiveTimeOut, e.Entry));
                }
            }
        }
        /// <summary>
        /// Final write step. Success handling matches the read path. On AccessDenied with a
        /// handler, Cancel retries the write. Without Cancel, the item is read back with no user
        /// callback, and the caller still receives ReceiveTimeOut.
        /// </summary>
        private void onWriteUserItemComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            bool returnErrorCode = false;
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if ((e.Entry.Item.Access & (int)WSD9Utility.AccessRightsEnum.UnsignedPWChange) == (int)WSD9Utility.AccessRightsEnum.UnsignedPWChange)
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
                returnErrorCode = true;
                if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.AccessDenied)
                {
                    if (OnItemWriteDenied != null)
                    {
                        WSD9ItemAccessEventArgs args = new WSD9ItemAccessEventArgs(e.Entry.Item);
                        OnItemWriteDenied(this, args);
                        if (args.Cancel)
                        {
                            mProtocols.Active.WriteTxm(this, e.Entry.Item, e.Entry.Item, new WSD9AsyncCom.OnCompleteEventHandler(onWriteUserItemComplete), e.Entry.OnCompleteUser);
                            returnErrorCode = false;
                        }
                        else
                        {
                            /**
                             * If access denied has occured write request is not succesfull
                             * Copy equipment value to Current value
                             */

                            mProtocols.Active.ReadTxm(this, e.Entry.Item, e.Entry.Item, new WSD9AsyncCom.OnCompleteEventHandler(onReadUserItemComplete), null);
                        }
                    }
                }
                // With no denial handler, or on other errors, the caller gets ReceiveTimeOut. When a
                // retry is pending, nothing is reported yet.
                if (e.Entry.OnCompleteUser != null)
                {
                    if (returnErrorCode)
                    {
                        e.Entry.OnCompleteUser(this, new WSD9AsyncCom.WSD9AsyncCommEventArgs(WSD9ComHistoryEntry.ComErrorEnum.ReceiveTimeOut, e.Entry));
                    }
                }
            }
        }
        /// <summary>
        /// Version probe before a write. A dependent item reads its parent first, whose completion
        /// writes the user item; an independent item is written directly.
        /// </summary>
        private void onWriteSWVersionComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                WSD9Item item2 = null;
                if (e.Entry.ItemUser.Variables[0].ParentID > 0)
                {
                    item2 = Items.GetItem(e.Entry.ItemUser.Variables[0].ParentID);
                }
                if (item2 != null)
                {
                    mProtocols.Active.ReadTxm(this, item2, e.Entry.ItemUser, new WSD9AsyncCom.OnCompleteEventHandler(onWriteParentItemComplete), e.Entry.OnCompleteUser);
                }
                else
                {
                    mProtocols.Active.WriteTxm(this, e.Entry.ItemUser, e.Entry.ItemUser, new WSD9AsyncCom.OnCompleteEventHandler(onWriteUserItemComplete), e.Entry.OnCompleteUser);
                }
            }
            else
            {
                if (e.Entry.OnCompleteUser != null)
                {
                    e.Entry.OnCompleteUser(this, new WSD9AsyncCom.WSD9AsyncCommEventArgs(WSD9ComHistoryEntry.ComErrorEnum.ReceiveTimeOut, e.Entry));
                }
            }
        }
        #endregion

        #region IsReadable

        /// <summary>
        /// Null items are never readable. The read level is the CurrentPasswordLevel field of
        /// Access shifted right by 3, minus 1. Field values 0 and 1 mean always readable. A field
        /// of 3 gives pwLvl 2 and a required value of 1 &lt;&lt; 2 = 4, so the item is readable
        /// only when mPasswordLevel is at least 4.
        /// </summary>
        public bool IsReadable(WSD9Item item)
        {
            bool result = false;

            if (item == null)
            {
                return result;
            }

            int pwLvl = ((item.Access & (int)WSD9Utility.AccessRightsEnum.CurrentPasswordLevel) >> 3) - 1;

            if (pwLvl > 0)
            {
                int pwLvlValue = 0x01 << pwLvl;
                if (mPasswordLevel >= pwLvlValue)
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        #endregion

        #region IsWriteable

        /// <summary>
        /// Same rule as IsReadable, but the WritePasswordLevel field is taken from Access without a
        /// shift. For example, a field value of 2 gives pwLvl 1, and the item is writeable from
        /// mPasswordLevel 2 upwards.
        /// </summary>
        public bool IsWriteable(WSD9Item item)
        {
            bool result = false;

            if (item == null)
            {
                return result;
            }

            int pwLvl = (item.Access & (int)WSD9Utility.AccessRightsEnum.WritePasswordLevel) - 1;

            if (pwLvl > 0)
            {
                int pwLvlValue = 0x01 << pwLvl;
                if (mPasswordLevel >= pwLvlValue)
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        #endregion

        #region CheckVersion

        /// <summary>
        /// Returns true when there is nothing to check: no version item, or a version not read yet.
        /// Otherwise it loads "&lt;version without dots&gt;.xml" from the folder of the current
        /// definition. A version of "1.2.3" selects "123.xml". Returns false if that file does not
        /// exist or fails to load. A successful load replaces the whole definition and
        /// TxmConfigFileName.
        /// </summary>
        public bool CheckVersion()
        {
            bool result = false;

            WSD9Item item2 = SWVersionItem;
            if (item2 == null)
            {
                return true;
            }
            else
            {
                if (item2.BaseValue == null)
                {
                    return true;
                }
            }

            string writeWOP = string.Format("{0}.xml", item2.Variables[0].Value.ToString().Replace(".", ""));
            string writePath = Path.Combine(Path.GetDirectoryName(TxmConfigFileName), writeWOP);

            if (File.Exists(writePath))
            {
                result = Load(writePath);
                if (result)
                {
                    if (OnConfigFileLoaded != null)
                    {
                        EventArgs eArg = new EventArgs();
                        OnConfigFileLoaded(this, eArg);
                    }
                }
            }
            return result;
        }

        #endregion

        #region UpdatePassword

        /// <summary>
        /// The level is reset to 0 before any test. A null or dirty item therefore leaves the most
        /// restrictive level in place and returns false. Otherwise the item's base value is parsed
        /// with lsCInt and becomes the level used by IsReadable and IsWriteable.
        /// </summary>
        public bool UpdatePassword(WSD9Item pwLevel)
        {
            bool result = false;

            mPasswordLevel = 0;

            if (pwLevel.BaseValue == null || pwLevel.Dirty)
            {
                return result;
            }

            mPasswordLevel = WSD9Utility.lsCInt(pwLevel.BaseValue.ToString());
            result = true;

            return result;
        }

        #endregion

        #region ReadPassword

        /// <summary>
        /// Only starts the read and reports whether it was queued. mPasswordLevel changes later in
        /// onReadPWComplete.
        /// </summary>
        public bool ReadPassword()
        {
            bool result = false;

            if (this.Protocols.Active != null)
            {
                result = ReadTxm(PasswordItem, onReadPWComplete);
            }

            return result;
        }

        /// <summary>
        /// e.Result is not examined. It also runs on the ReceiveTimeOut report, and UpdatePassword
        /// then takes the level from whichever item the entry carries.
        /// </summary>
        private void onReadPWComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            UpdatePassword(e.Entry.Item);
        }
        #endregion

        #region ShowPasswordDialog

        /// <summary>
        /// Modal dialog owned by the host application's form. The clear-password state goes in by
        /// reference and is read back from the dialog afterwards, so it persists between dialogs.
        /// Returns true only on OK.
        /// </summary>
        public bool ShowPasswordDialog(IWSD9Transmitter transmitter, WSD9Item item, WSD9Utility.AccessDeniedEnum accessDenied)
        {
            bool result = false;

            PasswordDialog dlg = new PasswordDialog(this, item, accessDenied, ref mClearPasswordState, Localizer, Settings);
            dlg.ShowDialog(WSD9Utility.HostApplicationForm);
            if (dlg.DialogResult == DialogResult.OK)
            {
                result = true;
            }
            mClearPasswordState = dlg.ClearPasswordState;
            dlg.Close();
            return result;
        }

        #endregion

        #region AutoConnect

        /// <summary>
        /// Returns false, without raising any event, when the definition has no version item or no
        /// protocol is registered. Candidates are the current settings, then the current port with
        /// every configured baud rate, then every given port with every baud rate. Duplicates are
        /// kept. For example, COM1 at 9600, baud rates {9600, 19200} and ports {COM1, COM3} give 1
        /// + 2 + 4 = 7 probes.
        /// </summary>
        public bool AutoConnect(WSD9ComPorts comPorts, WSD9AsyncCom.OnCompleteEventHandler onComplete)
        {

            if ((SWVersionItem == null) || (mProtocols.Count == 0))
            {
                return false;
            }

            mAutoConCommands = null;

            mAutoConCommands = new WSD9AutoConnectCommands();
            mAutoConCommands.onComplete = onComplete;
            mAutoConCommands.Add(new WSD9AutoConnectCommand(ComPort, BaudRate));

            // ComPort here is still the port in effect when AutoConnect was called, because the
            // port loop below has not run yet.
            foreach (WSD9BaudRate baudRate in BaudRates)
            {
                mAutoConCommands.Add(new WSD9AutoConnectCommand(ComPort, baudRate.Value));
            }
            foreach (WSD9ComPort comPort in comPorts)
            {
                mComPort = comPort.PortName;
                foreach (WSD9BaudRate baudRate in BaudRates)
                {
                    mAutoConCommands.Add(new WSD9AutoConnectCommand(comPort.PortName, baudRate.Value));
                }
            }
            // The first candidate is applied before probing. Index is then advanced to 1, so the
            // completion handler's Current is the next candidate to try.
            mAutoConCommands.Index = 0;

            WSD9AutoConnectCommand command = mAutoConCommands.Current;

            ComPort = command.ComPort;
            BaudRate = command.BaudRate;
            mAutoConCommands.Index++;

            RaiseOnAutoConnectStarted(ComPort, BaudRate, 0, mAutoConCommands.StepMax);

            // Each probe is a plain read of the version item. Its completion drives the rest of
            // the search through onAutoConnectStepComplete.
            return mProtocols.Active.ReadTxm(this, SWVersionItem, onAutoConnectStepComplete);
        }
        /// <summary>
        /// Abort is checked before the result, so a requested abort wins even when the last probe
        /// succeeded. In that case the pending entry is removed from the com server and the
        /// transmitter is reported as not found. In every ending branch the user callback runs,
        /// then the candidate list is cleared and nulled so a new AutoConnect can start.
        /// </summary>
        private void onAutoConnectStepComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (mAutoConCommands.Abort)
            {
                RaiseOnTransmitterNotFound(ComPort, BaudRate, mAutoConCommands.StepMax);
                mComServer.Remove(e.Entry.Transmitter, e.Entry.Item);
                mAutoConCommands.onComplete(this, e);
                mAutoConCommands.Clear();
                mAutoConCommands = null;
                return;
            }

            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                // Index equals the number of probes sent so far, so the found and finished events
                // report how many candidates were tried.
                RaiseOnTransmitterFound(ComPort, BaudRate, mAutoConCommands.Index);
                RaiseOnAutoConnectFinished(ComPort, BaudRate, mAutoConCommands.Index);
                mAutoConCommands.onComplete(this, e);
                mAutoConCommands.Clear();
                mAutoConCommands = null;
            }
            else
            {
                // After a failed probe, Current is the candidate at the already advanced Index. A
                // null value ends the search.
                WSD9AutoConnectCommand command = mAutoConCommands.Current;

                if (command != null)
                {
                    ComPort = command.ComPort;
                    BaudRate = command.BaudRate;
                    mAutoConCommands.Index++;
                    RaiseOnAutoConnecting(ComPort, BaudRate, mAutoConCommands.Index);
                    mProtocols.Active.ReadTxm(this, SWVersionItem, onAutoConnectStepComplete);
                }
                else
                {
                    // When every candidate has failed, the settings are put back to the first
                    // candidate (the settings AutoConnect started with) before not-found is
                    // reported with StepMax.
                    command = mAutoConCommands[0];
                    if (command != null)
                    {
                        ComPort = command.ComPort;
                        BaudRate = command.BaudRate;
                    }
                    RaiseOnTransmitterNotFound(ComPort, BaudRate, mAutoConCommands.StepMax);
                    mAutoConCommands.onComplete(this, e);
                    mAutoConCommands.Clear();
                    mAutoConCommands = null;
                }
            }
        }

        /// <summary>
        /// The event arguments are built even without subscribers. ComSettings has the form
        /// "COM3:19200". Only the started event carries StepMax; the other raisers fill Step alone.
        /// </summary>
        private void RaiseOnAutoConnectStarted(string comPort, int baudRate, int step, int stepMax)
        {
            WSD9AutoConnectEventArgs args = new WSD9AutoConnectEventArgs();
            if (OnAutoConnectStarted != null)
            {
                args.StepMax = stepMax;
                args.Step = step;
                args.ComSettings = string.Format("{0}:{1}", comPort, baudRate.ToString());
                args.DateStamp = DateTime.Now;
                OnAutoConnectStarted(this, args);
            }
        }
        private void RaiseOnAutoConnecting(string comPort, int baudRate, int step)
        {
            WSD9AutoConnectEventArgs args = new WSD9AutoConnectEventArgs();
            if (OnAutoConnecting != null)
            {
                args.Step = step;
                args.ComSettings = string.Format("{0}:{1}", comPort, baudRate.ToString());
                args.DateStamp = DateTime.Now;
                OnAutoConnecting(this, args);
            }
        }
        private void RaiseOnTransmitterFound(string comPort, int baudRate, int step)
        {
            WSD9AutoConnectEventArgs args = new WSD9AutoConnectEventArgs();
            if (OnTransmitterFound != null)
            {
                args.Step = step;
                args.ComSettings = string.Format("{0}:{1}", comPort, baudRate.ToString());
                args.DateStamp = DateTime.Now;
                OnTransmitterFound(this, args);
            }
        }
        private void RaiseOnTransmitterNotFound(string comPort, int baudRate, int step)
        {
            WSD9AutoConnectEventArgs args = new WSD9AutoConnectEventArgs();
            if (OnTransmitterNotFound != null)
            {
                args.Step = step;
                args.ComSettings = string.Format("{0}:{1}", comPort, baudRate.ToString());
                args.DateStamp = DateTime.Now;
                OnTransmitterNotFound(this, args);
            }
        }
        private void RaiseOnAutoConnectFinished(string comPort, int baudRate, int step)
        {
            WSD9AutoConnectEventArgs args = new WSD9AutoConnectEventArgs();
            if (OnAutoConnectFinished != null)
            {
                args.Step = step;
                args.ComSettings = string.Format("{0}:{1}", comPort, baudRate.ToString());
                args.DateStamp = DateTime.Now;
                OnAutoConnectFinished(this, args);
            }
        }
        /// <summary>
        /// Only sets the flag. The search stops when the probe in flight completes. Without a
        /// running auto-connect the call does nothing.
        /// </summary>
        public void AbortAutoConnect()
        {
            if (mAutoConCommands != null)
            {
                mAutoConCommands.Abort = true;
            }
        }
        #endregion

        #region TxmSpecificMethods

        /// <summary>
        /// Upper bound of the communication address range, 79.
        /// </summary>
        public int GetCommAddressMax()
        {
            return commAddressMax;
        }

        /// <summary>
        /// Lower bound of the communication address range, 0.
        /// </summary>
        public int GetCommAddressMin()
        {
            return commAddressMin;
        }

        //
        // FormValuesPrep.GetItemValue  - Returns the value of transmitter item in String format
        //
        public string GetItemValue(WSD9Item Item, int VariableID, WSD9Utility.ItemDisplayMode ItemDisplayMode, bool UseLists)
        {
            //
            // -- Returns a string with the specified display format
            //    This always return the stored converted BaseValue, tests need to be performed to check
            //    if the stored base value has to be displayed according to the transmitter settings.
            //
            if (Item == null)
            {
                // A null item returns null. A missing variable, a null value or a dirty item
                // returns the "?" placeholder instead.
                return null;
            }

            WSD9Variable variable = Item.Variables.GetVariable(VariableID);
            //
            // -- Get the Variable accoring to the item and the variable id
            //
            if (variable == null)
            {
                return "?";
            }

            // UnitOnly needs only the unit title, so a null value or a dirty item is allowed in
            // that mode.
            if (ItemDisplayMode != WSD9Utility.ItemDisplayMode.UnitOnly)
                if (variable.Value == null)
                {
                    return "?";
                }

            if (ItemDisplayMode != WSD9Utility.ItemDisplayMode.UnitOnly)
            {
                if (Item.Dirty)
                {
                    return "?";
                }
            }

            string result = string.Empty;

            // The data type name is lower-cased and trimmed. byte, uint, ulong and float share the
            // numeric branch; strings, error histories and other types go to default.
            switch (DataTypes.GetDataType(variable.ItemDataType).TypeName.ToLower().Trim())
            {
                case "byte":
                case "uint":
                case "ulong":
                case "float":
                    {
                        //
                        //  -- Integer Values ...
                        //
                        if (variable.List != string.Empty && variable.Value != null)
                        {
                            //
                            // list type ------------------------------------------------------------
                            //

                            result = "?";
                            // Starts as "?", so a missing list or an unknown element still shows
                            // the placeholder.
                            WSD9List list = Lists.GetList(variable.List);

                            if (list != null)
                            {
                                int itemID = 0;
                                WSD9Item item;
                                WSD9ListElement listElement = null;
                                switch (ItemFunctions.GetItemFunction(variable.ItemFunction).TypeName.Trim().ToLower())
                                {
                                    case "menu":
                                    case "data":
                                    case "list":
                                    case "command":
                                    case "switch":
                                    case "password":
                                    default:
                                        // For these functions, and any other, the stored value is
                                        // the element index, parsed as an integer.
                                        listElement = list.ListElements.GetElement(WSD9Utility.lsCInt(variable.Value.ToString()));
                                        if (listElement != null)
                                        {
                                            result = listElement.Title;
                                        }
                                        break;

                                    case "parentname":
                                    case "parentvalue":
                                    case "parentunit":
                                    case "parentvalueandunit":
                                        // For parent functions, the stored value is looked up as
                                        // an element key string, and the element's Value is an
                                        // item ID. The result is that item's TitleForList. If no
                                        // item has that ID, the element's raw Value is shown.
                                        listElement = list.ListElements.GetElement(variable.Value.ToString());
                                        if (listElement != null)
                                        {
                                            itemID = WSD9Utility.lsCInt(listElement.Value);
                                            item = Items.GetItem(itemID);
                                            if (item == null)
                                            {
                                                result = listElement.Value;
                                            }
                                            else
                                            {
                                                result = item.TitleForList;
                                            }
                                        }
                                        break;
                                }
                                // List values have no unit, so UnitOnly yields an empty string for
                                // them.
                                if (ItemDisplayMode == WSD9Utility.ItemDisplayMode.UnitOnly)
                                {
                                    result = string.Empty;
                                }
                            }
                            // Leaves the numeric branch. The dimension is never consulted for
                            // list-bound variables.
                            break;
                        }

                        // A non-zero dimension means the value is shown converted into the unit
                        // from GetUnit. In ValueAndUnit mode the unit title is appended, giving a result
                        // such as "36.0 km/h".
                        if (variable.Dimension != 0)
                        {
                            //
                            // -- Engenieering unit type, the unit is stored as object to speed up
                            //    value conversion routines ...
                            //
                            WSD9Unit unit = GetUnit(Item, variable);
                            // An unresolved unit gives "?" in every display mode, including
                            // UnitOnly.
                            if (unit == null)
                            {
                                return "?";
                            }
                            //
                            // -- Convert and Format Value
                            //
                            switch (ItemDisplayMode)
                            {
                                case WSD9Utility.ItemDisplayMode.ValueOnly:
                                    {
                                        result = PasswordControl(Item, ToUnit(variable, unit));
                                        break;
                                    }
                                case WSD9Utility.ItemDisplayMode.UnitOnly:
                                    {
                                        result = unit.Title;
                                        break;
                                    }
                                case WSD9Utility.ItemDisplayMode.ValueAndUnit:
                                    {
                                        result = string.Format("{0} {1}", PasswordControl(Item, ToUnit(variable, unit)), unit.Title);
                                        break;
                                    }
                            }
                            break;
                        }
                        // With no dimension, the stored value is shown unconverted. No unit is
                        // appended, so ValueAndUnit looks the same as ValueOnly.
                        switch (ItemDisplayMode)
                        {
                            case WSD9Utility.ItemDisplayMode.ValueOnly:
                                {
                                    result = PasswordControl(Item, variable.Value.ToString());
                                    break;
                                }
                            case WSD9Utility.ItemDisplayMode.UnitOnly:
                                {
                                    result = string.Empty;
                                    break;
                                }
                            case WSD9Utility.ItemDisplayMode.ValueAndUnit:
                                {
                                    result = PasswordControl(Item, variable.Value.ToString());
                                    break;
                                }
                        }
                        break;
                    }
                default:
                    {
                        //
                        //  -- Strings and Arrays 
                        //
                        switch (ItemDisplayMode)
                        {
                            case WSD9Utility.ItemDisplayMode.ValueOnly:
                                {
                                    result = PasswordControl(Item, variable.Value.ToString());
                                    break;
                                }
                            case WSD9Utility.ItemDisplayMode.UnitOnly:
                                {
                                    // Strings and arrays have no unit, so UnitOnly leaves the
                                    // empty result.
                                    break;
                                }
                            case WSD9Utility.ItemDisplayMode.ValueAndUnit:
                                {
                                    result = PasswordControl(Item, variable.Value.ToString());
                                    break;
                                }
                        }
                        break;
                    }
            }
            return result;
        }

        public string GetItemValue(WSD9Item Item)
        {
            // Defaults to the first variable in ValueAndUnit mode.
            return GetItemValue(Item, 0, WSD9Utility.ItemDisplayMode.ValueAndUnit, true);
        }
        public string GetItemValue(WSD9Item Item, int VariableID)
        {
            return GetItemValue(Item, VariableID, WSD9Utility.ItemDisplayMode.ValueAndUnit, true);
        }
        public string GetItemValue(WSD9Item Item, int VariableID, WSD9Utility.ItemDisplayMode ItemDisplayMode)
        {
            return GetItemValue(Item, VariableID, ItemDisplayMode, true);
        }


        /// <summary>
        /// Masks the value when the item's access has the PasswordVisible bit set. Each character
        /// becomes one asterisk, so the length is kept: "1234" is shown as "****".
        /// </summary>
        private string PasswordControl(WSD9Item item, string value)
        {
            string result = string.Empty;

            if ((item.Access & (int)WSD9Utility.AccessRightsEnum.PasswordVisible) == (int)WSD9Utility.AccessRightsEnum.PasswordVisible)
            {
                foreach (char ch in value)
                {
                    result += "*";
                }
            }
            else
            {
                result = value;
            }
            return result;
        }
        //
        // FormValuesPrep.SetItemValue  - Sets the call item with the converted value accroding the stored variable
        //
        public bool SetItemValue(string Value, WSD9Item Item, int VariableID)
        {
            //
            //-- This method can be used to set the new Value to the items var ...
            //
            if (Item == null)
            {
                // A null item, or no variable with that ID, returns false and changes nothing.
                return false;
            }

            WSD9Variable variable = Item.Variables.GetVariable(VariableID);
            if (variable == null)
            {
                return false;
            }


            bool result = false;

            // A list-bound variable stores the matching element's Value and skips unit conversion
            // entirely. No match leaves the variable unchanged and returns false.
            if (variable.List != string.Empty)
            {
                WSD9List list = Lists.GetList(variable.List);
                WSD9ListElement listElement = null;

                if (list != null)
                {
                    switch (ItemFunctions.GetItemFunction(variable.ItemFunction).TypeName.Trim().ToLower())
                    {

                        case "menu":
                        case "data":
                        case "list":
                        case "command":
                        case "switch":
                        case "password":
                            listElement = list.ListElements.GetElement(Value);
                            if (listElement != null)
                            {
                                variable.Value = listElement.Value;
                                result = true;
                            }
                            break;

                        case "parentname":
                        case "parentvalue":
                        case "parentunit":
                        case "parentvalueandunit":
                            // For parent functions, a number is extracted from the input with
                            // lsCGetNumberInt. Its decimal text is the element key, and the
                            // element's Value is stored.
                            int itemID = WSD9Utility.lsCGetNumberInt(Value);
                            listElement = list.ListElements.GetElement(itemID.ToString());

                            if (listElement != null)
                            {
                                variable.Value = listElement.Value;
                                result = true;
                            }
                            break;

                        // Any other item function accepts nothing and returns false.
                        default:
                            break;
                    }
                }
            }
            else
            {
                // A non-list variable needs a resolvable unit even when its dimension is 0. If the
                // definition has no matching dimension and unit, the input is rejected.
                WSD9Unit unit = GetUnit(Item, variable);
                if (unit == null)
                {
                    result = false;
                }
                else
                {
                    result = ToBase(Value, variable, unit);
                }
            }

            return result;
        }

        //
        // FormValuesPrep.GetUnit  - Returns the WSD9 unit class according the stored language ID
        //
        public WSD9Unit GetUnit(WSD9Item Item, WSD9Variable Variable)
        {
            WSD9Unit result = null;
            WSD9Dimension dimension = null;
            WSD9Item item = null;
            //
            // -- Returns the item unit accorting to the item and variable id.
            //
            int dimensionID = -1;
            int unitID = -1;
            int itemID = -1;
            // Returns null for a null item or variable. Otherwise the dimension/unit pair is taken
            // from the variable itself or from a parent item, depending on ParentID.
            if (Item == null || Variable == null)
            {
                return null;
            }

            // ParentID 0 means no dependency: the variable's own dimension and unit are used.
            if (Variable.ParentID == 0)
            {
                dimensionID = Variable.Dimension;
                unitID = Variable.Unit;
            }
            else
            {
                // A negative ParentID -n names variable n of the same item, whose value is an item
                // ID. For example, ParentID -2 with variable 2 holding "30" takes the dimension
                // and unit from the first variable of item 30.
                if (Variable.ParentID < 0)
                {
                    //---------------------------------------------------------
                    //  the variable has a dynamic data dependency ...
                    //---------------------------------------------------------
                    WSD9Variable var = Item.Variables.GetVariable(System.Math.Abs(Variable.ParentID));
                    if (var != null)
                    {
                        if (var.Value != null)
                        {
                            itemID = WSD9Utility.lsCInt(var.Value.ToString());
                            item = Items.GetItem(itemID);
                        }
                        else
                        {
                            // If the referencing variable has no value yet, item 0 is used.
                            item = Items.GetItem(0);
                        }
                    }
                }
                else
                {
                    //---------------------------------------------------------
                    //  the variable has a static data dependency ...
                    //---------------------------------------------------------
                    itemID = Variable.ParentID;
                    // A positive ParentID names the item to take the dimension and unit from.
                    item = Items.GetItem(itemID);
                }

                // If no parent item is found, both IDs stay at -1 and are passed to the dimension
                // lookup as they are.
                if (item != null)
                {
                    dimensionID = item.Variables[0].Dimension;
                    unitID = item.Variables[0].Unit;

                    // 
                    //  Dimension == 0 and List <> string.empty implies, that the hierachie is more than 
                    //  2 level deep and the source variable refers to a item with a list attached which 
                    //  contains a list of parent ids to retrieve the dimension from.
                    //
                    if (dimensionID == 0 && !string.IsNullOrEmpty(item.Variables[0].List))
                    {
                        //DEBUG: this branch will be hit in deeper hierachies
                        WSD9List list2 = Lists.GetList(item.Variables[0].List);
                        // Third level of dependency: the parent item's value selects an element of
                        // its list, and that element's Value is yet another item ID. If the parent
                        // has no value, the first list element is used. If any lookup fails, the
                        // parent's own dimension and unit remain.
                        if (list2 != null)
                        {
                            WSD9ListElement list2Element = null;

                            if (item.Variables[0].Value == null)
                            {
                                list2Element = list2.ListElements[0];
                            }
                            else
                            {
                                list2Element = list2.ListElements.GetElement(item.Variables[0].Value.ToString());
                            }

                            if (list2Element != null)
                            {
                                WSD9Item item3 = Items.GetItem(WSD9Utility.lsCInt(list2Element.Value));
                                if (item3 != null)
                                {
                                    dimensionID = item3.Variables[0].Dimension;
                                    unitID = item3.Variables[0].Unit;
                                }
                            }
                        }
                    }
                }
            }
            // The unit is looked up inside the resolved dimension. An unknown dimension gives
            // null.
            dimension = Dimensions.GetDimension(dimensionID);
            if (dimension != null)
            {
                result = dimension.Units.GetUnit(unitID);
            }
            return result;
        }
        
        //
        // FormValuesPrep.ToUnit  - Takes a value in BaseUnit and converts it, according to the unit, into a string representation
        //
        public string ToUnit(WSD9Variable Variable, WSD9Unit Unit)
        {
            //
            // -- ToUnit uses the stored count of decimals ...
            //
            return ToUnit(Variable, Unit, false);
        }
        //
        // FormValuesPrep.ToUnit  - Takes a value in BaseUnit and converts it, according to the unit, into a string representation
        //
        public string ToUnit(WSD9Variable Variable, WSD9Unit Unit, bool NoFormatting)
        {
            // A null variable or unit yields an empty string, not the "?" placeholder.
            if (Variable == null || Unit == null)
            {
                return string.Empty;
            }

            string resultStr = string.Empty;
            string dataType = DataTypes.GetDataType(Variable.ItemDataType).TypeName.ToLower().Trim();
            double resultNum;
            switch (dataType)
            {
                case "byte":
                case "uint":
                case "ulong":
                case "float":
                    {
                        // Display value = base × Slope + Offset. For example, a base of 10 with
                        // slope 3.6 and offset 0 gives 36; with one decimal this formats as
                        // "36.0".
                        resultNum = (WSD9Utility.lsCDbl(Variable.Value.ToString()) * Unit.Slope + Unit.Offset);

                        if (!NoFormatting)
                        {
                            switch (Variable.Decimals)
                            {
                                // Decimals -1 uses default double formatting. 0 rounds to a whole
                                // number, so 36.6 becomes "37".
                                case -1:
                                    {
                                        resultStr = resultNum.ToString();
                                        break;
                                    }
                                case 0:
                                    {
                                        resultStr = string.Format("{0:F0}", resultNum);
                                        break;
                                    }
                                default:
                                    {
                                        // Values above 8 are capped, and the cap is written back
                                        // into the variable, so Decimals stays 8 afterwards.
                                        if (Variable.Decimals > 8)
                                        {
                                            Variable.Decimals = 8;
                                        }
                                        // Builds a format such as "{0:F2}" for two decimals.
                                        // string.Format uses the current culture's decimal
                                        // separator.
                                        string fmt = "{0:";
                                        fmt = fmt + string.Format("F{0}", Variable.Decimals.ToString()) + "}";
                                        resultStr = string.Format(fmt, resultNum);
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            resultStr = resultNum.ToString();
                        }
                        break;
                    }
                case "string":
                case "errhist":
                    {
                        // String types return the stored value as is. The cast expects Value to be
                        // a string or null.
                        resultStr = (string)Variable.Value;
                        break;
                    }
                default:
                    {
                        // Unknown data types give the "?" placeholder.
                        resultStr = "?";
                        break;
                    }
            }
            return resultStr;
        }

        //
        // FormValuesPrep.ToUnit  - Returns the converted value of an transmitter item (only number conversion), mainly for service functions
        //
        public double ToUnit(WSD9Item Item, int VariableID)
        {
            //
            // -- ToUnit without formatting ...
            //
            double result = 0;
            // Any failure inside (no unit, missing variable) falls back to the raw value with no
            // conversion. If that value is null, the fallback throws to the caller.
            try
            {
                WSD9Variable variable = Item.Variables[VariableID];
                WSD9Unit unit = GetUnit(Item, variable);
                result = WSD9Utility.lsCDbl(variable.Value.ToString()) * unit.Slope + unit.Offset;
            }
            catch
            {
                result = WSD9Utility.lsCDbl(Item.Variables[VariableID].Value.ToString());
            }
            return result;
        }

        //
        // FormValuesPrep.ToBase  - Converts from the selected unit to the BaseValue (Transducer format)
        //
        // -- Adjust the manual entered value into a equalient baseunit value.
        //
        public bool ToBase(string Value, WSD9Variable variable, WSD9Unit Unit)
        {
            //
            //-- Converts one value to another value, based on the given
            //   variable format
            //
            if (variable == null || Unit == null || Value == string.Empty)
            {
                // A null variable, a null unit or empty input returns false without touching the
                // variable.
                return false;
            }

            bool result = false;

            string dataType = DataTypes.GetDataType(variable.ItemDataType).TypeName.ToLower().Trim();

            switch (dataType)
            {
                case "byte":
                    {
                        byte convertedValue = 0;
                        // Each numeric type parses and range-checks through its own GetBaseValue
                        // overload. Only a successful conversion overwrites variable.Value.
                        if (GetBaseValue(Value, variable.Dimension, Unit.Slope, Unit.Offset, out convertedValue))
                        {
                            variable.Value = convertedValue;
                            result = true;
                        }
                        break;
                    }
                case "uint":
                    {
                        uint convertedValue = 0;
                        if (GetBaseValue(Value, variable.Dimension, Unit.Slope, Unit.Offset, out convertedValue))
                        {
                            variable.Value = convertedValue;
                            result = true;
                        }
                        break;
                    }
                case "ulong":
                    {
                        ulong convertedValue = 0;
                        if (GetBaseValue(Value, variable.Dimension, Unit.Slope, Unit.Offset, out convertedValue))
                        {
                            variable.Value = convertedValue;
                            result = true;
                        }
                        break;
                    }

                case "float":
                    {
                        double convertedValue = 0;
                        if (GetBaseValue(Value, variable.Dimension, Unit.Slope, Unit.Offset, out convertedValue))
                        {
                            // Floats are converted in double precision, then narrowed to Single
                            // for storage.
                            variable.Value = Convert.ToSingle(convertedValue);
                            result = true;
                        }
                        break;
                    }
                case "string":
                case "errhist":
                    {
                        // Strings are fitted to the Length of variable.Parent.Parent. With a
                        // length of 8, "ABC" is padded with spaces to 8 characters, and
                        // "ABCDEFGHIJ" is cut to "ABCDEFGH". Any string input succeeds.
                        int delta = Value.Length - variable.Parent.Parent.Length;
                        if (delta == 0)
                        {
                            variable.Value = Value;
                        }
                        else if (delta > 0)
                        {
                            //
                            //  size of user input string is longer than the configuration file's one
                            //
                            variable.Value = Value.Substring(0, variable.Parent.Parent.Length);
                        }
                        else if (delta < 0)
                        {
                            //
                            //  sice of user input string is shorter than the configuration file's one
                            //
                            variable.Value = Value.PadRight(variable.Parent.Parent.Length);

                        }
                        result = true;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Inverse of ToUnit: base = (display - Offset) / Slope. For example, 36 with slope 3.6 and
        /// offset 0 gives 10. Parsing uses the current culture. A non-positive Slope skips the
        /// division, leaving Result at 0 while success is still returned. Dimension 0 passes the
        /// number through unchanged.
        /// </summary>
        private bool GetBaseValue(string Value, int Dimension, double Slope, double Offset, out double Result)
        {
            bool success = false;
            Result = 0;

            double tempValue = 0;
            if (double.TryParse(Value, out tempValue))
            {
                if (Dimension > 0)
                {
                    if (Slope > 0)
                    {
                        Result = (tempValue - Offset) / Slope ;
                    }
                }
                else
                {
                    Result = tempValue;
                }
                success = true;
            }
            return success;
        }

        private bool GetBaseValue(string Value, int Dimension, double Slope, double Offset, out byte Result)
        {
            bool success = false;
            Result = 0;

            double tempValue = 0;
            // The input is in the display unit, so with a dimension it may have a fraction or lie
            // outside the type's range: only the base value converted from it must fit ("300" in
            // °F gives 148 °C), and the cast cuts its fraction off. Without a dimension the input
            // is the base value itself and must be a whole number within the type's range.
            if (Dimension > 0)
            {
                success = GetBaseValue(Value, Dimension, Slope, Offset, out tempValue) && (tempValue >= byte.MinValue) && (tempValue <= byte.MaxValue);
                if (success)
                {
                    Result = (byte)tempValue;
                }
            }
            else
            {
                success = byte.TryParse(Value, out Result);
            }
            return success;
        }


        private bool GetBaseValue(string Value, int Dimension, double Slope, double Offset, out uint Result)
        {
            bool success = false;
            Result = 0;

            double tempValue = 0;
            // As for byte: with a dimension only the converted base value must fit the type, its
            // fraction cut off; without a dimension only whole non-negative numbers are taken.
            if (Dimension > 0)
            {
                success = GetBaseValue(Value, Dimension, Slope, Offset, out tempValue) && (tempValue >= uint.MinValue) && (tempValue <= uint.MaxValue);
                if (success)
                {
                    Result = (uint)tempValue;
                }
            }
            else
            {
                success = uint.TryParse(Value, out Result);
            }
            return success;
        }

        private bool GetBaseValue(string Value, int Dimension, double Slope, double Offset, out ulong Result)
        {
            bool success = false;
            Result = 0;

            double tempValue = 0;
            // As for byte: with a dimension only the converted base value must fit the type, its
            // fraction cut off; without a dimension only whole non-negative numbers are taken.
            if (Dimension > 0)
            {
                success = GetBaseValue(Value, Dimension, Slope, Offset, out tempValue) && (tempValue >= ulong.MinValue) && (tempValue <= ulong.MaxValue);
                if (success)
                {
                    Result = (ulong)tempValue;
                }
            }
            else
            {
                success = ulong.TryParse(Value, out Result);
            }
            return success;
        }

        //
        // FormValuesPrep.ToUnit  - Converts from base value (fw value) to the machine value and stored base unit
        //
        public double ToUnit(double srcValue, int itemID, int variableID)
        {
            //
            //-- Converts one value to another value, based on the given
            //   variable format
            //
            double result = 0;
            // Looks up the item by ID and converts an external value rather than the stored one.
            WSD9Item item = Items.GetItem(itemID);

            try
            {
                WSD9Variable variable = item.Variables.GetVariable(variableID);
                WSD9Unit unit = GetUnit(item, variable);
                result = Convert.ToDouble(srcValue) * unit.Slope + unit.Offset;
            }
            catch
            {
                // Any failure (unknown item, variable or unit) yields 0, which cannot be told
                // apart from a real zero result.
                result = 0;
            }
            return result;
        }

        //
        // FormValuesPrep.ToUnit  - Returns the converted machine value (source) into the selected unit
        //
        public string ToUnit(double srcValue, WSD9Variable Variable, WSD9Unit Unit, bool NoFormatting)
        {
            if (Variable == null || Unit == null)
            {
                return string.Empty;
            }

            string resultStr = string.Empty;
            string dataType = DataTypes.GetDataType(Variable.ItemDataType).TypeName.ToLower().Trim();
            double resultNum;
            switch (dataType)
            {
                case "byte":
                case "uint":
                case "ulong":
                case "float":
                    {
                        resultNum = (Convert.ToDouble(srcValue) * Unit.Slope + Unit.Offset);

                        if (!NoFormatting)
                        {
                            switch (Variable.Decimals)
                            {
                                case -1:
                                    {
                                        resultStr = resultNum.ToString();
                                        break;
                                    }
                                case 0:
                                    {
                                        resultStr = string.Format("{0:F0}", resultNum);
                                        break;
                                    }
                                default:
                                    {
                                        if (Variable.Decimals > 8)
                                        {
                                            Variable.Decimals = 8;
                                        }
                                        string fmt = "{0:";
                                        fmt = fmt + string.Format("F{0}", Variable.Decimals.ToString()) + "}";
                                        resultStr = string.Format(fmt, resultNum);
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            resultStr = resultNum.ToString();
                        }
                        break;
                    }
                case "string":
                case "errhist":
                    {
                        resultStr = srcValue.ToString();
                        break;
                    }
                default:
                    {
                        resultStr = "?";
                        break;
                    }
            }
            return resultStr;
        }



        public object CreateNewInstance()
        {
            // Always returns null.
            object result = null;
            return result;
        }

        /// <summary>
        /// An empty name falls back to "&lt;type name&gt;.xml", for this class "GalvoRo.xml",
        /// inside the given folder. The error text is cleared before loading.
        /// </summary>
        public bool Load(string txmFileNameWOPatch, string pathConfigFolder)
        {
            string fileName = txmFileNameWOPatch;
            if (txmFileNameWOPatch == string.Empty)
            {
                fileName = string.Format("{0}.xml", this.GetType().Name);
            }

            mErrorText = string.Empty;
            mTxmConfigFileName = Path.Combine(pathConfigFolder, fileName);
            return Load(mTxmConfigFileName);
        }

        /// <summary>
        /// The document is stored before it is validated, so a rejected document still replaces
        /// TxmDocument. The root element must exist, and its Type attribute must equal this class's
        /// full type name. A missing Type attribute throws; the exception is caught, and its
        /// message becomes the error text.
        /// </summary>
        public bool Load(XmlDocument txmConfigDocument)
        {
            try
            {
                mTxmDocument = txmConfigDocument;

                if (mTxmDocument.DocumentElement == null)
                {
                    mErrorText = errLoadingTxmDoc;
                    mTxmConfigFileName = string.Empty;
                    return false;
                }

                if (mTxmDocument.DocumentElement.Attributes["Type"].Value != this.GetType().FullName)
                {
                    mErrorText = errLoadingTxmDoc;
                    mTxmConfigFileName = string.Empty;
                    return false;
                }

                if (mItems != null)
                {
                    mItems = null;
                }
                // Every collection is rebuilt from the root element. An exception partway leaves
                // the earlier collections already replaced and the later ones from the previous
                // definition.
                mItems = new WSD9Items(mTxmDocument.DocumentElement, this);


                if (mDimensions != null)
                {
                    mDimensions = null;
                }
                mDimensions = new WSD9Dimensions(mTxmDocument.DocumentElement, this);

                if (mLists != null)
                {
                    mLists = null;
                }
                mLists = new WSD9Lists(mTxmDocument.DocumentElement, this);


                if (mBaudRates != null)
                {
                    mBaudRates = null;
                }
                mBaudRates = new WSD9BaudRates(mTxmDocument.DocumentElement, this);



                if (mFunctions != null)
                {
                    mFunctions = null;
                }
                mFunctions = new WSD9Functions(mTxmDocument.DocumentElement, this);


                if (mDataTypes != null)
                {
                    mDataTypes = null;
                }
                mDataTypes = new WSD9DataTypes(mTxmDocument.DocumentElement, this);

                if (mItemFunctions != null)
                {
                    mItemFunctions = null;
                }
                mItemFunctions = new WSD9ItemFunctions(mTxmDocument.DocumentElement, this);

                // Must follow the Items rebuild: when the document has no masstrack definition,
                // the default list is assembled from Items.
                CreateMassTrack(mTxmDocument);

                mSWVersionConfigFile = WSD9Xml.GetAttributeValue(mTxmDocument.DocumentElement, "Version");
                // Titles are localized after Items and Lists exist. Changed is reset last, because
                // its setter writes to the items, dimensions and masstrack objects that were just
                // created.
                LocalizeTxmConfigFile();
                Changed = false;

                if (OnConfigFileLoaded != null)
                {
                    OnConfigFileLoaded(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                mErrorText = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// A missing file sets the "does not exist" error, clears the file name and returns false.
        /// XmlResolver is set to null, so external DTDs and entities are not fetched. A parse
        /// failure stores the exception in Error and its message in ErrorText but keeps the file
        /// name set.
        /// </summary>
        public bool Load(string txmFullFileName)
        {
            bool success = false;
            mTxmConfigFileName = txmFullFileName;

            if (!File.Exists(mTxmConfigFileName))
            {
                mErrorText = errFileNotExist;
                mTxmConfigFileName = string.Empty;
                success = false;
            }
            else
            {
                try
                {
                    XmlDocument txmDocument = new XmlDocument();
                    txmDocument.XmlResolver = null;
                    txmDocument.Load(mTxmConfigFileName);
                    success = Load(txmDocument);
                }
                catch (Exception ex)
                {
                    mError = ex;
                    mErrorText = ex.Message;
                }
            }
            return success;
        }

        public bool Load()
        {
            string fileName ;
            // Default definition: "<type name>.xml" in the configuration directory.
            fileName =  Path.Combine(WSD9Utility.WinSD9_CONFIGDIR , string.Format("{0}.xml", this.GetType().Name));
            return Load(fileName);
        }

        /// <summary>
        /// Creates the protocol collection or clears it. It then registers exactly one protocol at
        /// index 0, makes it Active and returns the count, 1. The protocol is built with
        /// mComHistory, which the constructor creates first.
        /// </summary>
        public int RegisterProtocols()
        {
            if (mProtocols == null)
            {
                mProtocols = new WSD9Protocols(this);
            }
            else
            {
                mProtocols.Clear();
            }

            IWSD9Protocol protocol = null;

            protocol = new BrivaNo.WSD9ProtocolSyrinexMassmeter(mComHistory);
            protocol.Parent = mProtocols;
            protocol.Index = mProtocols.Count;
            mProtocols.Add(protocol);
            protocol = null;

            mProtocols.Active = (IWSD9Protocol)mProtocols[0];

            return mProtocols.Count;
        }

        /// <summary>
        /// Two transmitters match when their full type names and Index values are equal. A null
        /// argument never matches.
        /// </summary>
        public bool Compare(IWSD9Transmitter transmitter)
        {
            bool result = false;
            if (transmitter != null)
            {
                result = (TxmTypeName == transmitter.TxmTypeName) && (Index == transmitter.Index);
            }
            return result;
        }

        /// <summary>
        /// Tries to load the masstrack list from the definition. Only if that fails is a default
        /// list built: every Variable-type item is added with true as the second argument, then
        /// every Constant-type item with false. Returns true only when the default list was built.
        /// </summary>
        private bool CreateMassTrack(XmlDocument document)
        {
            bool success = false;

            if (mMasstrack != null)
            {
                mMasstrack = null;
            }

            mMasstrack = new WSD9ItemList(this);
            if (!mMasstrack.Load(Parent, mTxmDocument))
            {
                mMasstrack.Clear();

                IEnumerable<WSD9Item> pwItems = from item in Items where item.MasstrackType == WSD9Item.MasstrackTypeEnum.Variable select item;

                if (pwItems != null)
                {
                    foreach (WSD9Item item in pwItems.ToList<WSD9Item>())
                    {
                        WSD9ItemListElement listElement = new WSD9ItemListElement(Masstrack);
                        listElement.Item = item;
                        listElement.Transmitter = this;
                        listElement.BackupMode = WSD9ItemListElement.BackupModes.None;
                        Masstrack.AddItem(listElement, true);
                        listElement = null;
                    }
                }

                IEnumerable<WSD9Item> configItems = from item in Items where item.MasstrackType == WSD9Item.MasstrackTypeEnum.Constant select item;

                if (configItems != null)
                {
                    foreach (WSD9Item item in configItems.ToList<WSD9Item>())
                    {
                        WSD9ItemListElement listElement = new WSD9ItemListElement(Masstrack);
                        listElement.Item = item;
                        listElement.Transmitter = this;
                        listElement.BackupMode = WSD9ItemListElement.BackupModes.None;
                        Masstrack.AddItem(listElement, false);
                        listElement = null;
                    }
                }
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Null arguments fall back to item 30 and the transmitter serial item. A dirty or unread
        /// flow gives "X", a flow of 0 gives "Z" and any other flow gives "F". An unread serial
        /// gives six x characters. For example, zero flow with serial 123456 gives "MZ123456".
        /// </summary>
        public string CreateMasstrackFileName(WSD9Item flowRate, WSD9Item serialNumber)
        {
            //
            // M_Serial_F
            //
            StringBuilder result = new StringBuilder(MTR_FILENAME_M);

            WSD9Item _flow = flowRate;
            if (_flow == null)
            {
                _flow = Items.GetItem(30);
            }

            WSD9Item _serial = serialNumber;
            if (_serial == null)
            {
                _serial = Items.GetItem(ITEMID_TXMSERIAL);
            }

            if (_flow.IsDirty() || _flow.BaseValue == null)
            {
                result.Append(MTR_FILENAME_ERROR);
            }
            else
            {
                if (WSD9Utility.lsCDbl(_flow.BaseValue.ToString()) == 0)
                {
                    result.Append(MTR_FILENAME_ZERO);
                }
                else
                {
                    result.Append(MTR_FILENAME_FLOW);
                }
            }

            if (_serial.IsDirty() || _serial.BaseValue == null)
            {
                result.Append(MTR_FILENAME_NOSERIAL);
            }
            else
            {
                result.Append(_serial.BaseValue.ToString());
            }

            return result.ToString();
        }

        /// <summary>
        /// Builds the name from a stored record instead of live items. Each list element's Index is
        /// the position of its value in record.Parameters. Any missing list, element, record or
        /// value returns an empty string rather than the X or placeholder forms.
        /// </summary>
        public string CreateMasstrackFileName(WSD9Masstrack masstrack, WSD9MasstrackRecord record)
        {

            StringBuilder result = new StringBuilder(MTR_FILENAME_M);

            if ((masstrack == null) || (masstrack.ItemList == null) || (masstrack.ItemList.Count == 0) || (record == null))
            {
                return string.Empty;
            }

            WSD9ItemListElement emessFlowRate = masstrack.ItemList.GetElement(ITEMID_DEFAULT, this);
            WSD9ItemListElement emessSNR = masstrack.ItemList.GetElement(ITEMID_TXMSERIAL, this);

            if ((emessFlowRate == null) || (emessSNR == null))
            {
                return string.Empty;
            }

            string flowrate = record.Parameters[emessFlowRate.Index].Value;
            string SNR = record.Parameters[emessSNR.Index].Value;

            if (string.IsNullOrEmpty(flowrate) || (string.IsNullOrEmpty(SNR)))
            {
                return string.Empty;
            }

            if (WSD9Utility.lsCDbl(flowrate) == 0)
            {
                result.Append(MTR_FILENAME_ZERO);
            }
            else
            {
                result.Append(MTR_FILENAME_FLOW);
            }

            result.Append(SNR);

            return result.ToString();
        }

        /// <summary>
        /// First step of a two-write chain. The date item gets two-digit month, day and year joined
        /// by hyphens. Its Tag holds the full instant, so the time written in the second step comes
        /// from the same instant.
        /// </summary>
        public bool SynchronizeTxmClock(DateTime pcClock)
        {
            string dPart = pcClock.Date.ToString("MM-dd-yy");
            WSD9Item dItem = Items.GetItem(ITEMID_DATE);
            dItem.BaseValue = dPart;
            dItem.Tag = pcClock;
            return WriteTxm(dItem, onSynchDateComplete);
        }

        /// <summary>
        /// After the date is written, the time is written from the Tag. On failure the chain stops,
        /// and OnSyncClock reports NoAnswer with the instant taken from ItemUser's Tag.
        /// </summary>
        private void onSynchDateComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                StringBuilder tPart = new StringBuilder();
                DateTime pcTime = ((DateTime)e.Entry.Item.Tag);
                tPart.Append(pcTime.ToString("HH:mm:ss"));

                WSD9Item tItem = Items.GetItem(ITEMID_TIME);
                tItem.BaseValue = tPart.ToString();
                tItem.Tag = pcTime;
                WriteTxm(tItem, onSynchTimeComplete);
            }
            else
            {
                if (OnSyncClock != null)
                {
                    WSD9SyncClockEventArgs args = new WSD9SyncClockEventArgs(WSD9SyncClockEventArgs.SyncClockEnum.NoAnswer,
                        ((DateTime)e.Entry.ItemUser.Tag));
                    // AccessDenied is reported as WriteProtected, so callers can tell a locked
                    // clock from a communication error.
                    if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.AccessDenied)
                    {
                        args.State = WSD9SyncClockEventArgs.SyncClockEnum.WriteProtected;
                    }
                    OnSyncClock(this, args);
                }
            }
        }

        /// <summary>
        /// End of the synchronisation chain. Success reports the instant taken from ItemUser's Tag.
        /// Failure reports NoAnswer, or WriteProtected on AccessDenied.
        /// </summary>
        private void onSynchTimeComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if (OnSyncClock != null)
                {
                    WSD9SyncClockEventArgs args = new WSD9SyncClockEventArgs(WSD9SyncClockEventArgs.SyncClockEnum.Success, ((DateTime)e.Entry.ItemUser.Tag));
                    OnSyncClock(this, args);
                }
            }
            else
            {
                if (OnSyncClock != null)
                {
                    WSD9SyncClockEventArgs args = new WSD9SyncClockEventArgs(WSD9SyncClockEventArgs.SyncClockEnum.NoAnswer, ((DateTime)e.Entry.Item.Tag));
                    if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.AccessDenied)
                    {
                        args.State = WSD9SyncClockEventArgs.SyncClockEnum.WriteProtected;
                    }
                    OnSyncClock(this, args);
                }
            }
        }

        /// <summary>
        /// The date item's Tag and value are cleared, and it is marked dirty before reading, so an
        /// old value cannot be mistaken for a new one. The TxmDate and TxmTime fields carry the
        /// items between the date and time steps.
        /// </summary>
        public bool ReadTxmClock()
        {
            TxmDate = Items.GetItem(ITEMID_DATE);
            TxmDate.Tag = null;
            TxmDate.BaseValue = null;
            TxmDate.Dirty = true;
            return ReadTxm(TxmDate, onReadDateComplete);
        }

        /// <summary>
        /// A successful date read starts the time read, with the same clearing. A failure reports
        /// NoAnswer with DateTime.MinValue.
        /// </summary>
        private void onReadDateComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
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
                    WSD9SyncClockEventArgs args = new WSD9SyncClockEventArgs(WSD9SyncClockEventArgs.SyncClockEnum.NoAnswer, DateTime.MinValue);
                    OnReadClock(this, args);
                }
            }
        }

        /// <summary>
        /// Parses the date as MM-dd-yy (month at characters 0-1, day at 3-4, year at 6-7 plus 2000)
        /// and the time as HH:mm:ss at 0, 3 and 6. Out-of-range fields are replaced by their
        /// minimum. If either string is shorter than 8 characters, a successful read is still
        /// reported as NoAnswer with DateTime.MinValue.
        /// </summary>
        private void onReadTimeComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            DateTime clock = DateTime.MinValue;
            WSD9SyncClockEventArgs args = new WSD9SyncClockEventArgs(WSD9SyncClockEventArgs.SyncClockEnum.NoAnswer, clock);

            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                if ((TxmDate != null) && (TxmTime != null) && (TxmDate.BaseValue != null) && (TxmTime.BaseValue != null))
                {
                    string dPart = TxmDate.BaseValue.ToString().Trim();
                    string tPart = TxmTime.BaseValue.ToString().Trim();

                    if (dPart.Length >= 8 && tPart.Length >= 8)
                    {
                        int year = 2000 + WSD9Utility.lsCInt(dPart.Substring(6, 2));
                        int month = IsInRage(WSD9Utility.lsCInt(dPart.Substring(0, 2)), 1, 12);
                        int dayinmonth = DateTime.DaysInMonth(year, month);
                        int day = IsInRage(WSD9Utility.lsCInt(dPart.Substring(3, 2)), 1, dayinmonth);
                        int hour = IsInRage(WSD9Utility.lsCInt(tPart.Substring(0, 2)), 0, 23);
                        int minute = IsInRage(WSD9Utility.lsCInt(tPart.Substring(3, 2)), 0, 59);
                        int second = IsInRage(WSD9Utility.lsCInt(tPart.Substring(6, 2)), 0, 59);
                        try
                        {
                            clock = new DateTime(year, month, day, hour, minute, second);
                        }
                        catch
                        {
                            clock = new DateTime(2000, 1, 1, 12, 0, 0);
                        }
                        args.Clock = clock;
                        args.State = WSD9SyncClockEventArgs.SyncClockEnum.Success;
                    }
                }
                if (OnReadClock != null)
                {
                    OnReadClock(this, args);
                }
            }
            else
            {
                if (OnReadClock != null)
                {
                    args.State = WSD9SyncClockEventArgs.SyncClockEnum.NoAnswer;
                    OnReadClock(this, args);
                }
            }
        }

        /// <summary>
        /// Returns min, not the nearest bound, for out-of-range input. IsInRage(60, 0, 59) gives 0,
        /// and a month of 13 becomes 1.
        /// </summary>
        private int IsInRage(int value, int min, int max)
        {
            if ((value >= min) && (value <= max))
            {
                return value;
            }
            return min;
        }


        public bool IsConfigurationChanged()
        {
            bool isChanged = false;

            return isChanged;
        }
        public bool MakeFlashBackup()
        {
            bool result = false;

            return result;
        }

        /// <summary>
        /// Returns the total number of localized item variables plus localized list elements.
        /// </summary>
        public int LocalizeTxmConfigFile()
        {
            int result = 0;
            int resultItems = LocalizeTxmItems();
            result = LocalizeTxmLists();
            return resultItems + result;
        }

        /// <summary>
        /// The key is "Item&lt;ItemID&gt;.&lt;position&gt;", where position counts the variables in
        /// enumeration order. The first variable of item 30 therefore uses "Item30.0". An entry
        /// must split on '|' into at least three parts: title, help and symbol. Blank parts keep
        /// the current text. Entries with fewer parts are skipped and not counted.
        /// </summary>
        private int LocalizeTxmItems()
        {
            int result = 0;

            char[] sep = new char[] { '|' };
            string id = string.Empty;
            int elementID = 0;
            string loc = string.Empty;

            foreach (WSD9Item item in Items)
            {
                elementID = 0;
                foreach (WSD9Variable variable in item.Variables)
                {
                    id = string.Format("Item{0:D}.{1:D}", item.ItemID, elementID);
                    loc = Localizer.Exists("Config.Items", id);

                    if (!string.IsNullOrWhiteSpace(loc))
                    {
                        string[] locSplit = loc.Split(sep);
                        if (locSplit.Length >= 3)
                        {
                            result++;
                            if (!string.IsNullOrWhiteSpace(locSplit[0]))
                            {
                                variable.Title = locSplit[0].Trim();
                            }
                            if (!string.IsNullOrWhiteSpace(locSplit[1]))
                            {
                                variable.Help = locSplit[1].Trim();
                            }
                            if (!string.IsNullOrWhiteSpace(locSplit[2]))
                            {
                                variable.Symbol = locSplit[2].Trim();
                            }
                        }
                    }
                    elementID++;
                }
            }
            return result;
        }
        /// <summary>
        /// The key is "List&lt;ListID&gt;.&lt;ElementID&gt;". The whole localized string becomes
        /// the element title, with no splitting on '|'.
        /// </summary>
        private int LocalizeTxmLists()
        {
            int result = 0;

            char[] sep = new char[] { '|' };

            string id = string.Empty;
            string loc = string.Empty;

            foreach (WSD9List list in Lists)
            {
                foreach (WSD9ListElement element in list.ListElements)
                {
                    id = string.Format("List{0:D}.{1:D}", list.ListID, element.ElementID);
                    loc = Localizer.Exists("Config.Lists", id);
                    if (!string.IsNullOrWhiteSpace(loc))
                    {
                        element.Title = loc;
                        result++;
                    }
                }
            }
            return result;
        }
        #endregion

        #endregion

        #region Properties
        /// <summary>
        /// The getter combines the changed flags of items, dimensions and masstrack. Both the
        /// getter and the setter throw before a successful Load, because those objects are still
        /// null.
        /// </summary>
        public bool Changed
        {
            get
            {
                bool changedItems = false;

                bool result = changedItems;

                result |= mItems.Changed;

                result |= mDimensions.Changed;

                result |= mMasstrack.Changed;

                return result;
            }
            set
            {
                mChanged = value;
                mItems.Changed = value;
                mDimensions.Changed = value;
                mMasstrack.Changed = value;
            }
        }

        public int Index
        {
            get { return mIndex; }
            set
            {
                mChanged = true;
                mIndex = value;
            }
        }

        public bool Active
        {
            get { return mActive; }
            set
            {
                mChanged = true;
                mActive = value;
            }
        }

        public WSD9Transmitters Parent
        {
            get { return mParent; }
            set
            {
                mChanged = true;
                mParent = value;
            }
        }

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
            set
            {
                mChanged = true;
                mLocalizer = value;
            }
        }

        public WSD9Settings Settings
        {
            get { return mSettings; }
            set
            {
                mChanged = true;
                mSettings = value;
            }
        }

        public string ErrorText
        {
            get { return mErrorText; }
        }

        public string TxmTypeDisplayName
        {
            get { return mTxmTypeDisplayName; }
            set
            {
                mChanged = true;
                mTxmTypeDisplayName = value;
            }
        }

        public string TxmTypeName
        {
            // The full runtime type name. Compare uses it, and Load(XmlDocument) requires the
            // definition's Type attribute to equal it.
            get { return GetType().FullName; }
        }
        public string Title
        {
            get { return mTitle; }
            set
            {
                mChanged = true;
                mTitle = value;
            }
        }

        /// <summary>
        /// Index is shown 1-based: Index 0 with the title "Sim" gives "1, Sim".
        /// </summary>
        public string TitleForList
        {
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
            get
            {
                return mSWVersionConfigFile;
            }
            set
            {
                mChanged = true;
                mSWVersionConfigFile = value;
            }
        }

        public bool BelongsToItemList { get; set; }

        public WSD9AsyncCom ComServer
        {
            get { return mComServer; }

            set
            {
                mChanged = true;
                mComServer = value;
            }
        }
        public WSD9ComHistory ComHistory
        {
            get { return mComHistory; }
        }

        public int ComAddress
        {
            get { return mComAddress; }
            set
            {
                mChanged = true;
                mComAddress = value;
            }
        }
        public string ComPort
        {
            get
            {
                return mComPort;
            }
            set
            {
                mChanged = true;
                mComPort = value;
            }
        }
        public int BaudRate
        {
            get
            {
                return mBaudRate;
            }
            set
            {
                mChanged = true;
                mBaudRate = value;
            }
        }

        public int ReceiveTimeout
        {
            get
            {
                return mReceiveTimeout;
            }
            set
            {
                mChanged = true;
                mReceiveTimeout = value;
            }
        }

        public int SendTimeout
        {
            get
            {
                return mSendTimeout;
            }
            set
            {
                mChanged = true;
                mSendTimeout = value;
            }
        }

        public int SystemTick
        {
            get
            {
                return mSystemTick;
            }
            set
            {
                mChanged = true;
                mSystemTick = value;
            }
        }

        public bool Busy
        {
            get { return mBusy; }
        }

        /// <summary>
        /// ReadTxm and WriteTxm set this to false when no protocol is active. While it is false,
        /// every request starts with a version probe.
        /// </summary>
        public bool Connected
        {
            get { return mConnected; }
            set { mConnected = value; }
        }

        /// <summary>
        /// Reads and writes go to the active protocol. Without one, the getter returns the default
        /// parity and the setter does nothing.
        /// </summary>
        public ComParity Parity
        {
            get
            {
                ComParity parity = default(ComParity);
                if (Protocols != null)
                {
                    if (Protocols.Active != null)
                    {
                        parity = Protocols.Active.Parity;
                    }
                }
                return parity;
            }
            set
            {
                if (Protocols != null)
                {
                    if (Protocols.Active != null)
                    {
                        Protocols.Active.Parity = value;
                    }
                }
            }
        }

        public ComEndianness Endianness { get; set; }

        /// <summary>
        /// Reads and writes go to the active protocol. Without one, the getter returns StopBits.One
        /// and the setter does nothing.
        /// </summary>
        public StopBits ComStopBits
        {
            get
            {
                StopBits stopBits = StopBits.One;
                if (Protocols != null)
                {
                    if (Protocols.Active != null)
                    {
                        stopBits = Protocols.Active.StopBits;
                    }
                }
                return stopBits;
            }
            set
            {
                if (Protocols != null)
                {
                    if (Protocols.Active != null)
                    {
                        Protocols.Active.StopBits = value;
                    }
                }
            }
        }
        #endregion

        #region Complex properties

        public WSD9Items Items
        {
            get { return mItems; }
        }

        public WSD9Dimensions Dimensions
        {
            get { return mDimensions; }
        }

        public WSD9Lists Lists
        {
            get { return mLists; }
        }

        public WSD9BaudRates BaudRates
        {
            get { return mBaudRates; }
        }

        public WSD9Functions Functions
        {
            get { return mFunctions; }
        }

        public WSD9Protocols Protocols
        {
            get
            {
                return mProtocols;
            }
        }
        public WSD9DataTypes DataTypes
        {
            get
            {
                return mDataTypes;
            }
        }
        public WSD9ItemFunctions ItemFunctions
        {
            get
            {
                return mItemFunctions;
            }
        }
        #endregion

        #region Specific Retrieval Methods

        /// <summary>
        /// Returns null before a definition is loaded. Callers rely on this: AutoConnect refuses to
        /// start, and CheckVersion returns true.
        /// </summary>
        private WSD9Item GetSpecialItem(int itemID)
        {
            WSD9Item result = null;
            if (mItems != null)
            {
                result = mItems.GetItem(itemID);
            }
            return result;
        }

        #endregion

        #region Special Items

        public WSD9Item SWVersionItem
        {
            get
            {
                return GetSpecialItem(ITEMID_SW_VERSION);
            }
        }

        public WSD9Item DefaultItem
        {
            get
            {
                return GetSpecialItem(ITEMID_DEFAULT);
            }
        }

        public WSD9Item KeyboardItem
        {
            get
            {
                return GetSpecialItem(ITEMID_KEYBOARD_CODE);
            }
        }

        public WSD9Item PasswordItem
        {
            get
            {
                return GetSpecialItem(ITEMID_ACTIVE_PASSWORD);
            }
        }

        public WSD9Item PWLevelItem_1
        {
            get
            {
                return GetSpecialItem(ITEMID_PWLEVEL_1);
            }
        }

        public WSD9Item PWLevelItem_2
        {
            get
            {
                return GetSpecialItem(ITEMID_PWLEVEL_2);
            }
        }

        public WSD9Item PWLevelItem_3
        {
            get
            {
                return GetSpecialItem(ITEMID_PWLEVEL_3);
            }
        }

        public WSD9Item PWLevelItem_4
        {
            get
            {
                return GetSpecialItem(ITEMID_PWLEVEL_4);
            }
        }

        /// <summary>
        /// Always null, as is SensorSerialNumberItem below.
        /// </summary>
        public WSD9Item ErrorHistoryItem
        {
            get
            {
                return null;
            }
        }

        public WSD9Item SensorSerialNumberItem
        {
            get
            {
                return null;
            }
        }
        public WSD9Item TransmitterSerialNumberItem
        {
            get
            {
                return GetSpecialItem(ITEMID_TXMSERIAL);
            }
        }
        public int PWLevelCount
        {
            get
            {
                return mPWLevelCount;
            }
        }
        /// <summary>
        /// Changed only by UpdatePassword. IsReadable and IsWriteable compare it against 1 &lt;&lt;
        /// level.
        /// </summary>
        public int PasswordLevel
        {
            get
            {
                return mPasswordLevel;
            }
        }
        #endregion

        #region Password-ID's
        public enum PW_TXM_LEVELS
        {
            NotSet = 0,
            PW1,
            PW2,
            PW3,
            PW4,
            PW5,
            PW6,
            PW
        }
        public enum PW_WRITE_LEVELS
        {
            Always,
            WriteableAtLevel1,
            WriteableAtLevel2,
            WriteableAtLevel3,
            WriteableAtLevel4,
            WriteableAtLevel5 = 6,
            WriteableAtLevel6 = 6,
            WriteableAtLevel7 = 7
        }
        public enum PW_READ_LEVELS
        {
            Always,
            ReadableAtLevel1,
            ReadableAtLevel2,
            ReadableAtLevel3,
            ReadableAtLevel4,
            ReadableAtLevel5,
            ReadableAtLevel6,
            ReadableAtLevel7
        }
        #endregion

        #region Masstrack
        public WSD9ItemList Masstrack
        {
            get { return mMasstrack; }
        }
        #endregion

        #region Members
        /// <summary>
        /// Round-trips through PasswordDialog, which receives it by reference and returns the
        /// updated state.
        /// </summary>
        private bool mClearPasswordState = false;

        private bool mChanged = false;
        private int mIndex;
        private bool mActive = true;
        private WSD9Transmitters mParent;
        private XmlDocument mTxmDocument;
        private Exception mError = null;

        private WSD9AsyncCom mComServer;
        private WSD9ComHistory mComHistory;
        /// <summary>
        /// Shared between ReadTxmClock and its completion handlers, so the time handler can combine
        /// both values.
        /// </summary>
        private WSD9Item TxmDate;
        private WSD9Item TxmTime;

        private bool mBusy = false;
        public bool mConnected = false;

        private WSD9Items mItems;
        private WSD9Dimensions mDimensions;
        private WSD9Lists mLists;
        private WSD9BaudRates mBaudRates;
        private WSD9Functions mFunctions;
        private WSD9Protocols mProtocols;
        private WSD9DataTypes mDataTypes;
        private WSD9ItemFunctions mItemFunctions;
        private WSD9ItemList mMasstrack;
        /// <summary>
        /// Starts at 0, the most restrictive level, until UpdatePassword parses the password item.
        /// </summary>
        private int mPasswordLevel = 0;
        #endregion
    }
}
