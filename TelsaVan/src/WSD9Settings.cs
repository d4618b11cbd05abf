/*
 * Keeps the application's settings in one XML document loaded from a file path and exposes them as
 * typed properties and helpers. Two storage shapes coexist: GetValue/SetValue keep a value as an
 * attribute on a section element directly under the root, while GetSettings/SaveSettings keep it
 * as an attribute on a key element nested at Settings/Section/Key. Every getter and setter works
 * only on the in-memory document in mDoc, and nothing reaches disk until Save or
 * SaveSettingsDocument is called. On top of this sit routines for grid column widths, sizer
 * layouts, window bounds, the recent-items tree, the encrypted reference password, ribbon toolbar
 * names and the theme.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelsaVan.lsEncryption;
using C1.Win.C1FlexGrid;
using C1.Win.C1Sizer;
using SolsaVio;
using System.Drawing;
using C1.Win.C1Ribbon;
using C1.Win.C1Input;
using C1.Win.C1Themes;
using C1.Win.C1Win7Pack;

namespace TelsaVan
{
    /// <summary>
    /// One instance owns the loaded document, the file name it came from, the last error text and
    /// the encrypted reference password, so every caller reading or writing settings through the
    /// same instance sees the same unsaved state.
    /// </summary>
    public class WSD9Settings
    {
        /// <summary>
        /// Carries the newly chosen theme to OnThemeChanged subscribers; RaiseOnThemeChanged is the
        /// only place in this class that creates it.
        /// </summary>
        public class ThemeChangedEventArguments : EventArgs
        {
            #region Constructors

            /// <summary>
            /// Stores the given theme as is, including null; no check is made here.
            /// </summary>
            public ThemeChangedEventArguments(C1Theme theme)
            {
                Theme = theme;
            }

            #endregion Constructors
            #region Properties

            /// <summary>
            /// Settable so a handler can read or replace the theme, but nothing in this class reads
            /// it back after raising the event.
            /// </summary>
            public C1Theme Theme { get; set; }

            #endregion Properties
        }
        
        #region Fields

        /// <summary>
        /// Shared static string, so changing it at run time affects every instance at once.
        /// </summary>
        public static string NewLine = "\r\n";
        /// <summary>
        /// Single delimiter used both for column-width lists and for window bounds
        /// ("Left|Top|Width|Height"); changing it makes strings written before the change
        /// unreadable by the Split calls that parse them.
        /// </summary>
        public static char[] Separator = new char[] { '|' };
        /// <summary>
        /// Public mutable field rather than a constant: UIThemeName uses it as the default when the
        /// theme attribute is missing, and the Theme property falls back to it and copies it into
        /// ConfigManager.DefaultThemeName.
        /// </summary>
        public string DefaultThemeNameDefinition = "Office2013LightGray";

        /// <summary>
        /// Stays a fresh, empty XmlDocument when the constructor's Load fails, so DocumentElement
        /// is null and GetValue, SetValue and SaveSettings return early instead of building nodes.
        /// </summary>
        private XmlDocument mDoc = null;
        /// <summary>
        /// Encrypt and Decrypt both derive their key from this one constant, so any change makes
        /// every password hex already stored in a settings file undecryptable.
        /// </summary>
        private const string constDefaultEncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER"; 

        #endregion Fields
        #region XML

        #region Sections and keys (WSD9Settings.xml)

        #region Root

        /// <summary>
        /// Must equal the document element's name, because GetSettings and SaveSettings build their
        /// XPath as "Settings/Section/Key" and SaveSettings evaluates it from the document node.
        /// </summary>
        public const string HSEC_ROOTNODE = "Settings";
        public const string HKEY_COLUMNWIDTH = "ColWidth";
        public const string HKEY_GRIDDEFINTION = "GridDefinition";

        #endregion Root

        #region Globalization

        /// <summary>
        /// This section element carries flat attributes (culture, visual style, theme) through
        /// GetValue/SetValue and also child elements (Simulation, UIShowSplash, SimulationWarning)
        /// holding a Value attribute through GetSettings/SaveSettings.
        /// </summary>
        private const string HSEC_GLOBALIZATION = "Globalization";
        private const string HKEY_GLOBALIZATION_UICULTURENAME = "UICultureName";
        private const string HKEY_GLOBALIZATION_UIVISUALSTYLE = "UIVisualStyle";
        private const string HKEY_GLOBALIZATION_UISHOWSPLASH = "UIShowSplash";
        private const string HKEY_GLOBALIZATION_SIMULATION = "Simulation";
        private const string HKEY_GLOBALIZATION_SIMUMLATION_WARNING = "SimulationWarning";
        private const string HKEY_GLOBALIZATION_UITHEMENNAME = "Theme";

        #endregion Globalization

        #region Application folders

        private const string appBinFolder = @"\bin\";

        #endregion Application folders

        #region SerialPorts

        private const string HSEC_SERIALPORTS = "SerialPorts";
        private const string HKEY_SERIALPORTS_MAX = "Max";
        private const string HKEY_SERIALPORTS_WARNINGDIALOG = "WarningDialog";

        #endregion SerialPorts

        #region Recent items

        /// <summary>
        /// Names reserved for the recent-transmitters list; the recent-items code below uses the
        /// HKEY_RECITMS_* names instead.
        /// </summary>
        public const string HKEY_RECENTTRANSMITTERS = "RecentTransmitters";

        public const string HKEY_RECENTTRANSMITTER = "TXM";

        // xPath for selecting nodes
        public const string XPATH_RECENTTRANSMITTERS = "Settings/RecentTransmitters";

        /// <summary>
        /// Rooted at the Settings element like the other XPath strings, so it only matches when the
        /// document element carries that name.
        /// </summary>
        public const string XPATH_RECENTTRANSMITTER = "Settings/RecentTransmitters/TXM";

        // Attribute definitions
        public const string HATTR_TXMID = "ID";

        public const string HATTR_TXMNAME = "Name";

        public const string HATTR_TXMTXMTYPE = "TxmType";

        public const string HATTR_COMADDRESS = "ComAddress";

        public const string HATTR_COMBAUD = "Baud";

        public const string HATTR_COMPORT = "Port";

        public const string HATTR_COMDATABITS = "DataBits";

        public const string HATTR_COMSTOPBITS = "StopBits";

        public const string HATTR_COMPROTOCOL = "Protocol";

        public const string HATTR_COMPARITY = "Parity";

        public const string HATTR_COMENDIANNESS = "Endianness";

        public const string HATTR_TXMACTIVE = "Active";

        public const string HATTR_UNITSYSTEM = "UnitSystem";

        // xPath for selecting nodes
        public const string XPATH_RECENTTITEMS = "Settings/RecentItems";

        // Key names
        //Recentitems
        public const string HKEY_RECENTITEMS = "RecentItems";
        
        /// <summary>
        /// SaveRecentItems writes the tree
        /// RecentItems/Txms/Txm[ID,Type]/Items/Item[ID]/Vars/Var[Var,Unit,Decimals] with these
        /// names; LoadRecentItems finds the Txms, Items and Vars levels by position, not by name,
        /// so the child order matters more than these strings.
        /// </summary>
        public const string HKEY_RECITMS_TXMS = "Txms";
        public const string HKEY_RECITMS_TXM = "Txm";
        public const string HKEY_RECITMS_TXMID = "ID";
        public const string HKEY_RECITMS_TXMTYPE = "Type";

        public const string HKEY_RECITMS_ITEMS = "Items";
        public const string HKEY_RECITMS_ITEM = "Item";
        public const string HKEY_RECITMS_ITEMID = "ID";

        /// <summary>
        /// The variable element and its identifier attribute share the name "Var", and
        /// HKEY_RECITMS_VARID holds the same text as HKEY_RECITMS_VAR.
        /// </summary>
        public const string HKEY_RECITMS_VARS = "Vars";
        public const string HKEY_RECITMS_VAR = "Var";
        public const string HKEY_RECITMS_VARID = "Var";
        public const string HKEY_RECITMS_VARUNIT = "Unit";
        public const string HKEY_RECITMS_VARDECIMALS = "Decimals";

        #endregion Recent items

        #region Window position

        /// <summary>
        /// Window bounds live at Settings/&lt;form name&gt;/WinPos in the attribute Bounds, one
        /// WinPos element per form or per explicit section name.
        /// </summary>
        public const string HKEY_WINDOWPOSITION = "WinPos";

        public const string HKEY_BOUNDS = "Bounds";

        #endregion Window position

        #region Password

        /// <summary>
        /// The reference password is stored as hex text in the value attribute of
        /// Settings/Passwords/Password.
        /// </summary>
        public const string HSEC_PASSWORDS = "Passwords";
        public const string HKEY_REFPASSWORD = "Password";
        public const string HATTR_PASSWORDVALUE = "value";
        /// <summary>
        /// Fallback plaintext that GetPassword, IsPasswordSet and RestoreDefaultFactoryPassword
        /// encrypt into mRefPassword, and that GetReferencePassword returns when a decrypted value
        /// holds only separators.
        /// </summary>
        private const string defRefPassword = "DEFAULT_PASSWORD_PLACEHOLDER";

        #endregion Password

        #region Application folders

        /// <summary>
        /// Each folder is a child element of Settings/Folders whose Path attribute holds the
        /// folder; the AppFolder* properties read and write them.
        /// </summary>
        public const string HSEC_FOLDERS = "Folders";
        public const string HKEY_APPFOLDERBACKUP = "Backup";
        public const string HKEY_APPFOLDERGRAPH = "Graph";
        public const string HKEY_APPFOLDERMASSTRACK = "Masstrack";
        public const string HKEY_APPFOLDERCALIBRATION = "Calibration";
        public const string HATTR_PATH = "Path";
        public const string HKEY_APPFOLDERCONFIGURATION = "Configuration";

        public const string HKEY_APPFOLDERTXMBROWSER = "TxmBrowser";
        public const string HKEY_APPFOLDEREXPORT = "Export";
        public const string HKEY_APPFOLDERTXMTESTER = "TxmTester";
        public const string HKEY_APPFOLDERUPDATES = "Updates";

        public const string HKEY_APPFOLDERHISTORIAN = "Historian";

        #endregion Application folders

        #region Backup

        /// <summary>
        /// Backup, TxmBrowser, Restore, RemoteDisplay, MasstrackWizard, PIMBrowser, AutoUpdate and
        /// TxmComHistory all follow the nested shape: Settings/Section/Key with the value in an
        /// attribute named by the matching HATTR_* constant.
        /// </summary>
        public const string HSEC_BACKUP = "Backup";
        public const string HKEY_BACKUPFILENAME = "FileName";
        public const string HATTR_BACKUPPATH = "Path";
        public const string HKEY_BACKUPTYPE = "Type";
        public const string HKEY_BACKUWAITTIME = "Timeout";

        public const string HATTR_BACKUPVALUE = "Value";

        #endregion Backup

        #region TxmBrowser

        public const string HSEC_TXMBROWSER = "TxmBrowser";
        public const string HKEY_TXMBROWSERFILENAME = "FileName";
        public const string HATTR_TXMBROWSERPATH = "Path";
        public const string HKEY_TXMBROWSERWAITTIME = "Timeout";

        public const string HATTR_TXMBROWSERVALUE = "Value";

        #endregion TxmBrowser

        #region Restore

        public const string HSEC_RESTORE = "Restore";
        public const string HKEY_RESTOREFILENAME = "FileName";
        public const string HATTR_RESTOREPATH = "Path";
        public const string HKEY_RESTORETYPE = "Type";
        public const string HKEY_RESTOREWAITTIME = "Timeout";

        public const string HATTR_RESTOREVALUE = "Value";

        #endregion Restore

        #region RemoteDisplay

        public const string HSEC_REMOTEDSIPLAY = "RemoteDisplay";
        public const string HKEY_RDISP_TIMEOUT = "Timeout";
        public const string HKEY_RDISP_STATE = "STATE";

        public const string HATTR_RDISPVALUE = "Value";

        #endregion RemoteDisplay

        #region Calibration

        public const string HSEC_CALIBRATION = "Calibration";
        public const string HKEY_CALFILENAME = "FileName";
        public const string HATTR_CALPATH = "Path";

        #endregion Calibration

        #region Masstrack wizard

        /// <summary>
        /// The masstrack wizard's read count, maximum, interval, statistics decimals and last
        /// transmitter are stored as Value attributes under this section.
        /// </summary>
        public const string HSEC_MTRWIZARD = "MasstrackWizard";

        public const string HKEY_MTRVARREADCOUNT = "VariableReadCount";

        public const string HKEY_MTRVARREADCOUNTMAX = "VariableReadCountMax";

        public const string HKEY_MTRINTERVAL = "Interval";

        public const string HKEY_MTRSTATDECIMALS = "StatisticsDecimals";

        public const string HKEY_MTRRECENTTXM = "RecentTransmitter";

        public const string HATTR_MTRVALUE = "Value";

        #endregion Masstrack wizard

        #region PIM browser

        public const string HSEC_PIMBROWSER = "PIMBrowser";
        public const string HKEY_PIMBRW_TIMEOUT = "Timeout";
        public const string HKEY_PIMBRW_STATE = "State";
        public const string HKEY_PIMBRW_FILENAME = "FileName";
        public const string HKEY_PIMBRW_AUTOSAVE = "AutoSave";

        public const string HATTR_PIMBRWVALUE = "Value";

        #endregion PIM browser

        #region AutoUpdate

        /// <summary>
        /// Last-update time is stored as an OLE Automation date number, the interval as a day count
        /// and the switch as a boolean text.
        /// </summary>
        public const string HSEC_AUTOUPDATE = "AutoUpdate";

        public const string HKEY_LASTUPDATE = "LastUpdate";

        public const string HKEY_UPDATEDAYS = "Days";

        public const string HKEY_AUTOUPDATEENABLED = "Enabled";

        public const string HATTR_AUTOUPDATEVALUE = "Value";

        #endregion AutoUpdate

        #region Registration

        public const string HSEC_REGISTRATION = "Registration";

        public const string HKEY_REG_FIRSTNAME = "FirstName";

        public const string HKEY_REG_LASTNAME = "LastName";

        public const string HKEY_REG_COMPANY = "Company";

        public const string HKEY_REG_EMAIL = "E-mail";

        public const string HATTR_REGISTRATION_VALUE = "Value";

        #endregion Registration

        #region CommunicationHistory

        /// <summary>
        /// Capacity and view mode of the communication history are written with their defaults the
        /// first time they are read.
        /// </summary>
        public const string HSEC_COMHISTORY = "TxmComHistory";
        public const string HKEY_COMHIST_CAPACITY = "Capacity";
        public const string HKEY_COMHIST_VIEWMODE = "ViewMode";

        public const string HATTR_COMHIST_VALUE = "Value";

        #endregion CommunicationHistory

        #region Form data

        /// <summary>
        /// Three separate ribbon sections keep the quick access toolbar names of the main ribbon
        /// and of the two calibrator ribbons apart, each as the QatItemNames attribute.
        /// </summary>
        private const string HSEC_RIBBON = "Ribbon";
        private const string HSEC_RIBBON_METERCAL = "RibbonMeterCalibrator";
        private const string HSEC_RIBBON_AUTOMETERCAL = "RibbonAutoMeterCalibrator";

        private const string HKEY_RIBBON_QATITEMS = "QatItemNames";

        /// <summary>
        /// Public so other code can use the same section; the tester's menu width, start-screen
        /// flag and dialog timeout are flat attributes on this element.
        /// </summary>
        public const string HSEC_TXMTESTER = "WSD9FormTxmTester";

        private const string HKEY_TXMTESTER_MENUWIDTH = "MenuWidth";

        private const string HKEY_TXMTESTER_STARTSCREEN = "StartScreen";

        private const string HKEY_TXMTESTER_DIALOGTIMEOUT = "DialogTimeOut";

        #endregion Form data

        #endregion Sections and keys (WSD9Settings.xml)

        #endregion XML
        #region Properties

        /// <summary>
        /// Holds the exception text from a failed constructor load or a failed SetWindowTheme;
        /// SetWindowTheme clears it at the start of each call.
        /// </summary>
        public string ErrorMessage { get { return mErrorMessage; } }

        /// <summary>
        /// Empty when the constructor's Load failed, because the name is assigned only after Load
        /// returns.
        /// </summary>
        public string SettingsFileName { get { return mSettingsFileName; } } 
        
        public XmlDocument Document { get { return mDoc; } }

        #region Localization

        /// <summary>
        /// Read through GetValue, so the first read of a document lacking the attribute adds
        /// UICultureName="en-US" to the in-memory Globalization element.
        /// </summary>
        public string UICultureName
        {
            get
            {
                return GetValue(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_UICULTURENAME, "en-US");
            }
            set
            {
                SetValue(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_UICULTURENAME, value);
            }
        }

        /// <summary>
        /// Stored as the enum's integer value; a missing attribute becomes "0" and is added on
        /// first read, and the text is converted back with WSD9Utility.lsCInt before the cast.
        /// </summary>
        public C1.Win.C1Ribbon.VisualStyle UIVisualStyle
        {
            get
            {
                return (C1.Win.C1Ribbon.VisualStyle)WSD9Utility.lsCInt(GetValue(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_UIVISUALSTYLE, "0"));
            }
            set
            {
                SetValue(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_UIVISUALSTYLE, ((int)value).ToString());
            }
        }

        #endregion Localization
        #endregion Properties
        #region Constructors

        /// <summary>
        /// Loads the file at once; a failure does not throw but leaves the message in ErrorMessage,
        /// so callers must check ErrorMessage after construction.
        /// </summary>
        public WSD9Settings(string fullFileName)
        {
            try
            {
                if (mDoc == null) mDoc = new XmlDocument();

                // XmlDocument.Load throws on a missing file or malformed XML, which sends control
                // to the catch below with mSettingsFileName still empty.
                mDoc.Load(fullFileName);
                mErrorMessage = String.Empty;
                mSettingsFileName = fullFileName;
            }
            catch (Exception e)
            {
                // Only the message is kept; the document remains empty, and both save methods
                // later target an empty file name.
                mErrorMessage = e.Message;
            }
        }

        #endregion Constructors
        #region Document

        /// <summary>
        /// Writes mDoc to the file it was loaded from and reports success; errors are shown to the
        /// user in a message box and turned into false rather than thrown.
        /// </summary>
        public bool SaveSettingsDocument()
        {
            bool rc = false;
            if (mDoc != null)
            {
                if (System.IO.File.Exists(mSettingsFileName))
                {
                    try
                    {
                        // A read-only file would make Save throw, so the attribute set is replaced
                        // by Archive alone before writing; this also drops any other attributes
                        // such as Hidden.
                        if ((System.IO.File.GetAttributes(mSettingsFileName) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                        {
                            System.IO.File.SetAttributes(mSettingsFileName, System.IO.FileAttributes.Archive);
                        }

                        mDoc.Save(mSettingsFileName);
                        rc = true;
                    }
                    catch (Exception e)
                    {
                        System.Windows.Forms.MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    // For a file that does not exist yet, the folder chain is created first,
                    // because XmlDocument.Save does not create missing directories.
                    string dir = System.IO.Path.GetDirectoryName(mSettingsFileName);
                    try
                    {
                        System.IO.Directory.CreateDirectory(dir);
                        mDoc.Save(mSettingsFileName);
                        rc = true;
                    }
                    catch (Exception e)
                    {
                        System.Windows.Forms.MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            return rc;
        }

        /// <summary>
        /// Same targets as SaveSettingsDocument, but when the file exists there is no try block, so
        /// an exception from XmlDocument.Save reaches the caller; only the new-file branch catches
        /// and shows a fixed warning text.
        /// </summary>
        public bool Save()
        {
            bool rc = false;

            if (mDoc != null)
            {
                if (System.IO.File.Exists(mSettingsFileName))
                {
                    mDoc.Save(mSettingsFileName);
                    rc = true;
                }
                else
                {
                    // CreateDirectory does nothing when the folder already exists, so this branch
                    // also covers a deleted file in an existing folder.
                    string dir = System.IO.Path.GetDirectoryName(mSettingsFileName);
                    try
                    {
                        System.IO.Directory.CreateDirectory(dir);
                        mDoc.Save(mSettingsFileName);
                        rc = true;
                    }
                    catch
                    {
                        string msg = "Could not save program setting because of an File IO error";
                        MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            return rc;
        }

        /// <summary>
        /// Reads a flat attribute from a section element under the root, creating the section and
        /// the attribute (with defaultValue) when missing, so reading changes the document and a
        /// later save writes the default out. Returns an empty string, not defaultValue, when no
        /// document is loaded.
        /// </summary>
        public string GetValue(string Section, string Key, string defaultValue)
        {
            if (mDoc == null || mDoc.DocumentElement == null) return String.Empty;

            // SelectSingleNode here takes Section as a relative XPath from the root, so a name
            // with XPath characters would not match a plain element name.
            XmlNode node = mDoc.DocumentElement.SelectSingleNode(Section);

            if (node == null)
            {
                node = WSD9Xml.CreateNode(mDoc.DocumentElement, Section);
            }

            // XmlAttributeCollection's indexer returns null for a missing name, which is what the
            // creation branch relies on.
            XmlAttribute attribute = node.Attributes[Key];
            if (attribute == null)
            {
                attribute = WSD9Xml.CreateAttribute(node, Key, defaultValue);
            }

            // For an attribute just created, this is the defaultValue passed to CreateAttribute;
            // for an existing one, the stored text, even if empty.
            return attribute.Value;
        }

        /// <summary>
        /// Writes a flat attribute on a section element, creating both when needed; returns true
        /// only when something new was created, e.g. false when only an existing value was
        /// overwritten, and false as well when no document is loaded.
        /// </summary>
        public bool SetValue(string Section, string Key, string Value)
        {
            bool createdSectOrAtt = false;

            if (mDoc == null || mDoc.DocumentElement == null)
                return createdSectOrAtt;

            XmlNode node = mDoc.DocumentElement.SelectSingleNode(Section);

            if (node == null)
            {
                node = WSD9Xml.CreateNode(mDoc.DocumentElement, Section);
                createdSectOrAtt = true;
            }

            XmlAttribute attribute = node.Attributes[Key];
            if (attribute == null)
            {
                attribute = WSD9Xml.CreateAttribute(node, Key, Value);
                createdSectOrAtt = true;
            }

            // Assigned even right after creation, so the stored value is Value whatever
            // CreateAttribute did with it.
            attribute.Value = Value;

            return createdSectOrAtt;
        }

        /// <summary>
        /// Updates or adds one attribute on an arbitrary node; returns false for a null node or
        /// when CreateAttribute returns null, true otherwise.
        /// </summary>
        public bool SetAttributeValue(XmlNode parentNode, string attributeName, string value)
        {
            bool rc = false;
            XmlAttribute attribute;

            if (parentNode != null)
            {
                attribute = parentNode.Attributes[attributeName];

                if (attribute != null)
                {
                    attribute.Value = value;
                    rc = true;
                }
                else
                {
                    attribute = WSD9Xml.CreateAttribute(parentNode, attributeName, value);
                    if (attribute != null)
                    {
                        rc = true;
                    }
                }
            }
            return rc;
        }

        #endregion Document
        #region XML subnodes

        /// <summary>
        /// Reads the attribute AttributeName from the element Settings/Section/Key; unlike
        /// GetValue, nothing is created when the element is missing, and Default is returned only
        /// in that case.
        /// </summary>
        public string GetSettings(string Section, string Key, string AttributeName, string Default)
        {
            XmlNode node = null;
            string value = Default;

            // E.g. Section "Backup" and Key "Timeout" give "Settings/Backup/Timeout".
            string strXPath = String.Format("{0}/{1}/{2}", HSEC_ROOTNODE, Section, Key);
            node = WSD9Xml.GetNode(mDoc, strXPath);
            if (node != null)
            {
                // When the element exists, the result comes from WSD9Xml.GetAttributeValue and
                // Default is not applied to it.
                value = WSD9Xml.GetAttributeValue(node, AttributeName);
            }
            return value;
        }

        /// <summary>
        /// Writes AttributeName=Value on Settings/Section/Key, building the section and key
        /// elements under the document element when the path is not found; does nothing when no
        /// document is loaded.
        /// </summary>
        public void SaveSettings(string Section, string Key, string AttributeName, string Value)
        {
            if (mDoc == null || mDoc.DocumentElement == null)
                return;

            XmlNode node = null;

            string strXPath = String.Format("{0}/{1}/{2}", HSEC_ROOTNODE, Section, Key);
            // Evaluated from the document node, so the path only matches when the root element is
            // named Settings.
            node = mDoc.SelectSingleNode(strXPath);
            if (node == null)
            {
                // The section is looked up under the document element, so a new section is always
                // a direct child of the root.
                XmlNode sec = WSD9Xml.GetNode(mDoc.DocumentElement, Section);
                if (sec == null)
                {
                    sec = WSD9Xml.CreateNode(mDoc.DocumentElement, Section);
                }
                node = sec.SelectSingleNode(Key);
                if (node == null)
                {
                    node = WSD9Xml.CreateNode(sec, Key);
                }
                // New key elements get their attribute through ModifyAttributeValue, while
                // existing ones go through WSD9Xml.SetAttributeValue below.
                WSD9Xml.ModifyAttributeValue(node, AttributeName, Value);
            }
            else
            {
                WSD9Xml.SetAttributeValue(node, AttributeName, Value);
            }
        }

        #region Grid setting

        /// <summary>
        /// Restores column widths saved as one separator-joined list per grid under
        /// Settings/&lt;FormName&gt;/&lt;grid name&gt; in the ColWidth attribute. Widths are
        /// applied only when the list has at least as many entries as the grid has columns; extra
        /// entries are ignored.
        /// </summary>
        public bool GetColumnWidth(string FormName, C1FlexGrid control)
        {
            string values = GetSettings(FormName, control.Name, HKEY_COLUMNWIDTH, "");
            // An empty or missing value splits into one empty entry, so a grid with more than one
            // column skips the loop and returns false.
            string[] valueArr = values.Split(Separator);
            int width = 0;
            bool retVal = false;

            // The flag is overwritten for every column, so it ends as the outcome of the last
            // column: for three columns and "120|x|200", columns 0 and 2 get widths 120 and 200
            // and the result is true.
            if (valueArr.Length >= control.Cols.Count)
            {
                for (int i = 0; i < control.Cols.Count; i++)
                {
                    if (int.TryParse(valueArr[i], out width))
                    {
                        control.Cols[i].Width = width;
                        retVal = true;
                    }
                    else
                    {
                        retVal = false;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Builds the list in column order and stores it under the form name and grid name; any
        /// exception, e.g. from a null grid, becomes false.
        /// </summary>
        public bool SaveColumnWidth(string FormName, C1FlexGrid control)
        {
            try
            {
                string strColumnWidth = string.Empty;
                for (int i = 0; i < control.Cols.Count; i++)
                {
                    strColumnWidth += control.Cols[i].Width.ToString();
                    // The separator goes between entries only, so widths 120, 80 and 200 become
                    // "120|80|200" with no trailing separator, matching what GetColumnWidth
                    // splits.
                    if (i < control.Cols.Count - 1) strColumnWidth += Separator[0];
                }
                SaveSettings(FormName, control.Name, HKEY_COLUMNWIDTH, strColumnWidth);
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Stores the sizer's GridDefinition text unchanged in the GridDefinition attribute under
        /// the form name and control name.
        /// </summary>
        public bool SaveGridDefinition(string FormName, C1Sizer control)
        {
            try
            {
                string gridDef = control.GridDefinition;
                SaveSettings(FormName, control.Name, HKEY_GRIDDEFINTION, gridDef);
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Applies a saved layout only when one exists; an empty result leaves the control as it is
        /// and returns false, and any exception while applying also returns false.
        /// </summary>
        public bool GetGridDefinition(string FormName, C1Sizer control)
        {
            bool result = false;
            try
            {
                string gridDef = GetSettings(FormName, control.Name, HKEY_GRIDDEFINTION, "");
                if (!string.IsNullOrEmpty(gridDef))
                {
                    control.GridDefinition = gridDef;
                    result = true;
                }
            }
            catch { result = false; }
            return result;
        }

        #endregion Grid setting
        #endregion XML subnodes
        #region Recent items

        /// <summary>
        /// Saves items to settingsfile
        /// </summary>
        /// <param name="ItemList"></param>
        /// <returns></returns>
        public bool SaveRecentItems(WSD9ItemList ItemList)
        {
            bool rc = false;

            // Clear old entries
            XmlNode mainNode = WSD9Xml.GetNode(mDoc.DocumentElement, HKEY_RECENTITEMS);
            if (mainNode == null)
            {
                mainNode = WSD9Xml.CreateNode(mDoc.DocumentElement, HKEY_RECENTITEMS);
            }
            if (mainNode == null)
                return rc;

            // RemoveAll drops every child and attribute of RecentItems, so entries not in the new
            // list are lost.
            mainNode.RemoveAll();

            // LoadRecentItems reads the first child of RecentItems as this node, so nothing may be
            // inserted before it.
            XmlNode nTxms = WSD9Xml.CreateNode(mainNode, HKEY_RECITMS_TXMS);

            XmlNode nTxm = null;
            XmlNode nItems = null;
            XmlNode nItem = null;
            XmlNode nVars = null;

            // txms and txmItemsNodes are parallel lists: the Items node for the transmitter at
            // position n in txms is at position n in txmItemsNodes.
            WSD9Transmitters txms = new WSD9Transmitters();
            List<XmlNode> txmItemsNodes = new List<XmlNode>();
            bool addTxm = false;

            foreach (WSD9ItemListElement listElement in ItemList)
            {
                addTxm = true;
                // Transmitters are matched by object identity, not by index or equality, so two
                // distinct objects for the same device produce two Txm elements.
                foreach (IWSD9Transmitter t in txms)
                {
                    if (System.Object.ReferenceEquals(t, listElement.Transmitter))
                    {
                        addTxm = false;
                        // IndexOf on txms finds the position used to fetch the Items node that
                        // belongs to the already written transmitter.
                        nItems = txmItemsNodes[txms.IndexOf(t)];
                        break;
                    }
                }
                // First time this transmitter is met: write its Txm element with index and type
                // name, which LoadRecentItems must both match again.
                if (addTxm)
                {
                    // New segment
                    nTxm = WSD9Xml.CreateNode(nTxms, HKEY_RECITMS_TXM);
                    WSD9Xml.CreateAttribute(nTxm, HKEY_RECITMS_TXMID, listElement.Transmitter.Index.ToString());
                    WSD9Xml.CreateAttribute(nTxm, HKEY_RECITMS_TXMTYPE, listElement.Transmitter.TxmTypeName);
                    nItems = WSD9Xml.CreateNode(nTxm, HKEY_RECITMS_ITEMS);
                    txms.Add(listElement.Transmitter);
                    txmItemsNodes.Add(nItems);
                }

                // New segment
                nItem = WSD9Xml.CreateNode(nItems, HKEY_RECITMS_ITEM);
                // Each list element becomes its own Item element, so the same item listed twice is
                // written twice.
                WSD9Xml.CreateAttribute(nItem, HKEY_RECITMS_ITEMID, listElement.Item.ItemID.ToString());
                nVars = WSD9Xml.CreateNode(nItem, HKEY_RECITMS_VARS);

                // Writes one Var element per variable, with id, unit and decimals as attributes.
                foreach (WSD9Variable v in listElement.Item.Variables)
                {
                    bool skipSegment = false;
                    // With a single variable it is always written; with several, the one whose
                    // VarID is 0 is left out, e.g. variables 0, 3 and 5 produce Var elements for 3
                    // and 5 only.
                    if (listElement.Item.Variables.Count == 1)
                    {
                        skipSegment = false;
                    }
                    else if (v.VarID == 0)
                    {
                        skipSegment = true;
                    }
                    if (!skipSegment)
                    {
                        XmlNode nVar = WSD9Xml.CreateNode(nVars, "Var");
                        WSD9Xml.CreateAttribute(nVar, HKEY_RECITMS_VAR, v.VarID.ToString());
                        WSD9Xml.CreateAttribute(nVar, HKEY_RECITMS_VARUNIT, v.Unit.ToString());
                        WSD9Xml.CreateAttribute(nVar, HKEY_RECITMS_VARDECIMALS, v.Decimals.ToString());
                    }
                }
            }
            // Reaching here always returns true; only a missing RecentItems node that cannot be
            // created returns false.
            rc = true;
            return rc;
        }

        /// <summary>
        /// Loads items from SettingsFile
        /// </summary>
        /// <param name="Transmitters"></param>
        /// <returns></returns>
        public WSD9ItemList LoadRecentItems(WSD9Transmitters Transmitters)
        {
            WSD9ItemList IList = new WSD9ItemList(null);

            // A null transmitter collection or a missing RecentItems element yields an empty list,
            // not null.
            if (Transmitters == null) return IList;

            XmlNode mainNode = WSD9Xml.GetNode(mDoc.DocumentElement, HKEY_RECENTITEMS);

            if (mainNode == null) return IList;

            IWSD9Transmitter txm = null;
            WSD9Item item = null;
            WSD9Variable var = null;

            // Takes the first child by position; the XmlNodeList indexer returns null for an
            // out-of-range index, so an empty RecentItems element ends here.
            XmlNode nType = mainNode.ChildNodes[0];
            if (nType == null)
                return IList;

            XmlNode nTxmItems = null;
            XmlNode nVars = null;

            bool check = false;
            bool check2 = false;
            bool check3 = false;

            // Each child is a Txm element; check, check2 and check3 gate the three nesting levels
            // and are reset for every element.
            foreach (XmlNode txmType in nType.ChildNodes)
            {
                check = false;

                // An absent or non-numeric ID goes through lsCInt, and the transmitter lookup then
                // decides whether the entry survives.
                int txmIndex = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(txmType, HKEY_RECITMS_TXMID));
                string txmTypeName = WSD9Xml.GetAttributeValue(txmType, HKEY_RECITMS_TXMTYPE);

                txm = Transmitters.GetTransmitter(txmIndex);
                // Both the index and the type name must match, so a transmitter whose index is now
                // taken by a different type is skipped with all its items.
                if (txm != null && txm.TxmTypeName == txmTypeName)
                {
                    // The Items node is again taken as the first child by position.
                    nTxmItems = txmType.ChildNodes[0];
                    if (nTxmItems != null)
                    {
                        check = true;
                    }
                }

                if (check)
                {
                    foreach (XmlNode txmItem in nTxmItems.ChildNodes)
                    {
                        check2 = false;
                        check3 = false;

                        int itemId = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(txmItem, HKEY_RECITMS_ITEMID));

                        // Items are looked up on the live transmitter by ID, so an item removed
                        // from the transmitter drops its saved entry.
                        item = txm.Items.GetItem(itemId);
                        if (item != null)
                        {
                            nVars = txmItem.ChildNodes[0];
                            if (nVars != null)
                            {
                                check2 = true;
                            }
                        }
                        if (check2)
                        {
                            // check3 becomes true when at least one saved variable still exists on
                            // the item; an item with no matching variable is left out.
                            check3 = false;
                            foreach (XmlNode xVar in nVars.ChildNodes)
                            {
                                int varId = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(xVar, HKEY_RECITMS_VAR));

                                // Variables missing from the item are skipped without ending the
                                // loop over the rest.
                                var = item.Variables.GetVariable(varId);
                                if (var != null)
                                {
                                    // These assignments change the live variable objects in the
                                    // transmitter's item list, not copies, so loading also changes
                                    // units and decimals seen elsewhere.
                                    var.Unit = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(xVar, HKEY_RECITMS_VARUNIT));
                                    var.Decimals = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(xVar, HKEY_RECITMS_VARDECIMALS));
                                    check3 = true;
                                }
                            }
                        }

                        if (check3)
                        {
                            WSD9ItemListElement listElement = new WSD9ItemListElement(IList);
                            listElement.Transmitter = txm;
                            listElement.Item = item;
                            // Backup mode is not saved, so every loaded entry starts as Unknown.
                            listElement.BackupMode = WSD9ItemListElement.BackupModes.Unknown;
                            IList.AddItem(listElement);
                        }
                    }
                }
            }

            return IList;
        }

        #endregion Recent items
        #region Window position

        /// <summary>
        /// Saves formposition with name of form as section
        /// </summary>
        /// <param name="formToSave"></param>
        /// <returns></returns>
        public bool SaveWindowPosition(Form formToSave)
        {
            // A one-argument call binds to this overload rather than the one with the optional
            // parameter, so it passes an empty name explicitly to pick the form's own Name as
            // section.
            return SaveWindowPosition(formToSave, string.Empty);
        }

        /// <summary>
        /// Saves formposition with specified section
        /// </summary>
        /// <param name="formToSave"></param>
        /// <param name="formName"></param>
        /// <returns></returns>
        public bool SaveWindowPosition(Form formToSave, string formName = "")
        {
            try
            {
                string strBounds = string.Empty;
                // Bounds of a minimized or maximized form are taken as they are at the time of the
                // call.
                strBounds += String.Format("{0}{1}", formToSave.Bounds.Left.ToString(), Separator[0]);
                strBounds += String.Format("{0}{1}", formToSave.Bounds.Top.ToString(), Separator[0]);
                strBounds += String.Format("{0}{1}", formToSave.Bounds.Width.ToString(), Separator[0]);
                strBounds += String.Format("{0}", formToSave.Bounds.Height.ToString());

                if (string.IsNullOrWhiteSpace(formName))
                {
                    SaveSettings(formToSave.Name, HKEY_WINDOWPOSITION, HKEY_BOUNDS, strBounds);
                }
                else
                {
                    SaveSettings(formName, HKEY_WINDOWPOSITION, HKEY_BOUNDS, strBounds);
                }
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Loads formposition with name of form as section
        /// </summary>
        /// <param name="formToLoad"></param>
        /// <returns></returns>
        public bool LoadWindowPosition(Form formToLoad)
        {
            return LoadWindowPosition(formToLoad, string.Empty);
        }

        /// <summary>
        /// Loads formposition with specified section
        /// </summary>
        /// <param name="formToLoad"></param>
        /// <param name="formName"></param>
        /// <returns></returns>
        public bool LoadWindowPosition(Form formToLoad, string formName = "")
        {
            bool rc = false;

            string objName = formName;
            if (string.IsNullOrWhiteSpace(objName))
            {
                objName = formToLoad.Name;
            }

            // Must use the same section name as the save call, otherwise nothing is found and
            // false is returned.
            string strBounds = GetSettings(objName, HKEY_WINDOWPOSITION, HKEY_BOUNDS, "");

            if (strBounds == string.Empty)
            {
                return false;
            }
            // A value with fewer than four parts makes the indexing below throw, which the catch
            // turns into false without touching the form.
            string[] strValues = strBounds.Split(Separator);
            try
            {
                //Look up the bounds of the screen that contains orginial location
                Rectangle readBounds = new Rectangle(
                    WSD9Utility.lsCInt(strValues[0]),
                    WSD9Utility.lsCInt(strValues[1]),
                    WSD9Utility.lsCInt(strValues[2]),
                    WSD9Utility.lsCInt(strValues[3]));

                // Get the screen that contains this window entirely
                Screen containgScreen = Screen.FromRectangle(readBounds);

                // Screen.FromRectangle returns the screen holding the largest part of the
                // rectangle, so Contains then checks whether all of it lies on that one screen.
                if (containgScreen != null)
                {
                    // E.g. "100|50|800|600" on a 1920x1080 screen at the origin fits and is
                    // applied unchanged.
                    if (containgScreen.Bounds.Contains(readBounds))
                    {
                        // the old size fits into the current screen bounds
                        formToLoad.Bounds = readBounds;
                    }
                    else
                    {
                        // Set specific size and position
                        int xPos = 25;
                        // The fallback point (25,25) is in virtual screen coordinates, so it lands
                        // on the screen at the origin even when containgScreen is another monitor.
                        int yPos = 25;
                        int width = readBounds.Width;
                        if (width > containgScreen.Bounds.Width)
                        {
                            // E.g. a saved width of 2500 on a screen 1920 wide becomes 3*1920/4 =
                            // 1440; a width that already fits is kept as is.
                            width = (3 * containgScreen.Bounds.Width / 4);
                        }

                        int height = readBounds.Height;
                        if (height > containgScreen.Bounds.Height)
                        {
                            height = (3 * containgScreen.Bounds.Height / 4);
                        }

                        Rectangle correctBounds = new Rectangle(xPos, yPos, width, height);
                        formToLoad.Bounds = correctBounds;
                    }
                    rc = true;
                }
            }
            catch { rc = false; }

            return rc;
        }

        /// <summary>
        /// Same rules as the section-name overload, but always uses the form's Name and, when
        /// locationOnly is true, moves the form without changing its size.
        /// </summary>
        public bool LoadWindowPosition(Form formToLoad, bool locationOnly)
        {
            bool rc = false;

            string strBounds = GetSettings(formToLoad.Name, HKEY_WINDOWPOSITION, HKEY_BOUNDS, "");

            if (strBounds == string.Empty)
            {
                return false;
            }
            string[] strValues = strBounds.Split(Separator);
            try
            {
                //Look up the bounds of the screen that contains orginial location
                Rectangle readBounds = new Rectangle(
                    WSD9Utility.lsCInt(strValues[0]),
                    WSD9Utility.lsCInt(strValues[1]),
                    WSD9Utility.lsCInt(strValues[2]),
                    WSD9Utility.lsCInt(strValues[3]));

                // Get the screen that contains this window entirely
                Screen containgScreen = Screen.FromRectangle(readBounds);

                if (containgScreen != null)
                {
                    // With locationOnly the saved width and height still take part in the fit
                    // test, even though only the position is applied.
                    if (containgScreen.Bounds.Contains(readBounds))
                    {
                        // the old size fits into the current screen bounds
                        if (locationOnly)
                            formToLoad.Location = new System.Drawing.Point(readBounds.X, readBounds.Y);
                        else
                            formToLoad.Bounds = readBounds;
                    }
                    else
                    {
                        // Set specific size and position
                        int xPos = 25;
                        int yPos = 25;
                        int width = readBounds.Width;
                        if (width > containgScreen.Bounds.Width)
                        {
                            width = (3 * containgScreen.Bounds.Width / 4);
                        }

                        int height = readBounds.Height;
                        if (height > containgScreen.Bounds.Height)
                        {
                            height = (3 * containgScreen.Bounds.Height / 4);
                        }

                        Rectangle correctBounds = new Rectangle(xPos, yPos, width, height);
                        // In the fallback with locationOnly only (25,25) is applied, and the
                        // computed size is discarded.
                        if (locationOnly)
                            formToLoad.Location = new System.Drawing.Point(correctBounds.X, correctBounds.Y);
                        else
                            formToLoad.Bounds = correctBounds;
                    }
                    rc = true;
                }
            }
            catch { rc = false; }

            return rc;
        }

        /// <summary>
        /// Shifts the saved position by (xPos, yPos) before the fit test, e.g. saved left 100 with
        /// xPos 20 gives 120. When the shifted bounds do not fit, xPos and yPos themselves become
        /// the absolute position instead of (25,25).
        /// </summary>
        public bool LoadWindowPosition(Form formToLoad, int xPos, int yPos)
        {
            bool rc = false;

            string strBounds = GetSettings(formToLoad.Name, HKEY_WINDOWPOSITION, HKEY_BOUNDS, "");

            if (strBounds == string.Empty)
            {
                return false;
            }
            string[] strValues = strBounds.Split(Separator);
            try
            {
                //Look up the bounds of the screen that contains orginial location
                Rectangle readBounds = new Rectangle(
                    WSD9Utility.lsCInt(strValues[0]) + xPos,
                    WSD9Utility.lsCInt(strValues[1]) + yPos,
                    WSD9Utility.lsCInt(strValues[2]),
                    WSD9Utility.lsCInt(strValues[3]));

                // Get the screen that contains this window entirely
                Screen containgScreen = Screen.FromRectangle(readBounds);

                if (containgScreen != null)
                {
                    if (containgScreen.Bounds.Contains(readBounds))
                    {
                        // the old size fits into the current screen bounds
                        formToLoad.Bounds = readBounds;
                    }
                    else
                    {
                        // Set specific size and position
                        int width = readBounds.Width;
                        // Same clamping as above: a dimension larger than the screen becomes three
                        // quarters of that screen dimension.
                        if (width > containgScreen.Bounds.Width)
                        {
                            width = (3 * containgScreen.Bounds.Width / 4);
                        }

                        int height = readBounds.Height;
                        if (height > containgScreen.Bounds.Height)
                        {
                            height = (3 * containgScreen.Bounds.Height / 4);
                        }

                        Rectangle correctBounds = new Rectangle(xPos, yPos, width, height);
                        formToLoad.Bounds = correctBounds;
                    }
                    rc = true;
                }
            }
            catch { rc = false; }

            return rc;
        }

        #endregion Window position
        #region Password

        /// <summary>
        /// Loads the stored encrypted password into mRefPassword; when the setting is empty, the
        /// encrypted default password is used instead. Returns true in both cases.
        /// </summary>
        public bool GetPassword()
        {
            bool rc = false;

            mRefPassword = GetSettings(HSEC_PASSWORDS, HKEY_REFPASSWORD, HATTR_PASSWORDVALUE, String.Empty);
            if (mRefPassword != String.Empty)
            {
                rc = true;
            }
            else
            {
                // The default is stored without a "|date" suffix, so IsPasswordSet reports false
                // until a correct password is entered.
                mRefPassword = Encrypt(defRefPassword);
                rc = true;
            }
            return rc;
        }

        /// <summary>
        /// Writes mRefPassword as it currently is, which may include the "|date" suffix added by
        /// CheckPassword or ChangeReferencePassword.
        /// </summary>
        public void SavePassword()
        {
            SaveSettings(HSEC_PASSWORDS, HKEY_REFPASSWORD, HATTR_PASSWORDVALUE, mRefPassword);
        }

        /// <summary>
        /// Tells whether mRefPassword holds the form "password|date" with a date after 1 January
        /// 2000, which CheckPassword produces after a correct entry and ChangeReferencePassword
        /// after a change.
        /// </summary>
        public bool IsPasswordSet()
        {
            bool rc = false;

            // An empty field is replaced by the encrypted default and reported as not set.
            if (String.IsNullOrEmpty(mRefPassword))
            {
                mRefPassword = Encrypt(defRefPassword);
                return rc;
            }
            string decrypted = Decrypt(mRefPassword);

            // A value without "|" decrypts to the bare password and returns false, e.g. the
            // default set by GetPassword or RestoreDefaultFactoryPassword.
            if (decrypted.Contains("|"))
            {
                string[] tokens = decrypted.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                // Empty parts are dropped, so exactly two non-empty parts are needed; a password
                // containing "|" itself yields more parts and returns false.
                if (tokens != null && tokens.Length == 2)
                {
                    try
                    {
                        // The second part is an OLE Automation date number; a value that cannot be
                        // converted throws inside FromOADate and the catch returns false.
                        if (DateTime.FromOADate(WSD9Utility.lsCDbl(tokens[1])) > new DateTime(2000, 1, 1, 0, 0, 0))
                        {
                            rc = true;
                        }
                        else
                        {
                            rc = false;
                        }
                    }
                    catch { rc = false; }
                }
            }
            return rc;
        }

        /// <summary>
        /// Replaces the reference password only when currentPassword equals the stored one,
        /// comparing with the current culture; the new value is stored with the current time, so
        /// IsPasswordSet then returns true. Either argument empty returns false with no change.
        /// </summary>
        public bool ChangeReferencePassword(string currentPassword, string newPassword)
        {
            bool rc = false;

            if (string.IsNullOrEmpty(currentPassword) || string.IsNullOrEmpty(newPassword))
            {
                return rc;
            }

            if (GetReferencePassword().Equals(currentPassword, StringComparison.CurrentCulture))
            {
                // E.g. new password "abc" becomes "abc|<OADate of now>" before encryption; the
                // date text uses the current culture's number format.
                string pwd = String.Format("{0}|{1}", newPassword, DateTime.Now.ToOADate().ToString());
                mRefPassword = Encrypt(pwd);
                rc = true;
            }

            return rc;
        }

        /// <summary>
        /// Compares the entry with the stored reference password and re-encrypts mRefPassword
        /// either with the current time appended (match, IsPasswordSet becomes true) or as the bare
        /// password (no match or empty entry, IsPasswordSet becomes false). Returns true only on a
        /// match.
        /// </summary>
        public bool CheckPassword(string password)
        {
            bool rc = false;

            string refpwd = GetReferencePassword();

            // Full access
            if (String.IsNullOrEmpty(password))
            {
                // An empty entry clears any earlier timestamp and returns false.
                mRefPassword = Encrypt(refpwd);
                return rc;
            }

            if (refpwd.Equals(password, StringComparison.CurrentCulture))
            {
                // Only refpwd, not the time suffix, comes from the stored value, so a previous
                // timestamp is replaced by the current one.
                string pwd = String.Format("{0}|{1}", refpwd, DateTime.Now.ToOADate().ToString());
                mRefPassword = Encrypt(pwd);
                rc = true;
            }
            else
            {
                mRefPassword = Encrypt(refpwd);
                rc = false;
            }

            return rc;
        }

        /// <summary>
        /// Decrypts mRefPassword and returns the part before the first "|", e.g. "abc|45000.5"
        /// gives "abc"; a value without "|" is returned whole.
        /// </summary>
        public string GetReferencePassword()
        {
            string decrypted = Decrypt(mRefPassword);

            if (decrypted.Contains("|"))
            {
                string[] tokens = decrypted.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (tokens != null && tokens.Length != 0)
                {
                    decrypted = tokens[0];
                }
                else
                {
                    // Reached when the decrypted text consists only of "|" characters, so every
                    // part is empty.
                    decrypted = defRefPassword;
                }
            }

            return decrypted;
        }

        /// <summary>
        /// Shows the modal password dialog, giving it this settings object, and afterwards reads
        /// IsPasswordSet; the result comes from the state the dialog left in mRefPassword, not from
        /// the dialog's return value.
        /// </summary>
        public bool ShowPasswordDialog(Form parentForm, WSD9Localizer localizer)
        {
            WSD9PasswordForm pwdForm = new WSD9PasswordForm(this, localizer);

            if (parentForm != null)
            {
                // ShowDialog blocks until the dialog closes; with a parent form the dialog is
                // owned by and centred relative to that form.
                pwdForm.ShowDialog(parentForm);
            }
            else
            {
                pwdForm.ShowDialog();
            }

            pwdForm.Close();

            // Also returns false when no password was entered, because IsPasswordSet then finds no
            // timestamp.
            return IsPasswordSet();
        }

        /// <summary>
        /// Resets the in-memory password to the encrypted default without timestamp, so
        /// IsPasswordSet is false afterwards; SavePassword must still be called to store it.
        /// </summary>
        public bool RestoreDefaultFactoryPassword()
        {
            mRefPassword = Encrypt(defRefPassword);
            return true;
        }

        /// <summary>
        /// Encrypts text with the Rijndael provider of the lsEncryption Symmetric class and the
        /// class's constant key and returns the ciphertext as hex, the form stored in the settings
        /// file and passed to Decrypt.
        /// </summary>
        public string Encrypt(string text)
        {
            Symmetric sym = new Symmetric(Symmetric.Provider.Rijndael);
            Data data = new Data(text);
            Data key = new Data(constDefaultEncryptionKey);

            EncryptedData enc = sym.Encrypt(data, key);

            return enc.ToHex();
        }

        public string Decrypt(string encryptedHexText)
        {
            Symmetric sym = new Symmetric(Symmetric.Provider.Rijndael);

            Data data = new Data();
            // The hex text is parsed into bytes by the Data object before decryption.
            data.Hex = encryptedHexText;

            Data key = new Data(constDefaultEncryptionKey);
            Data decData;

            decData = sym.Decrypt(data, key);

            // A null result becomes an empty string, so callers such as GetReferencePassword never
            // receive null from here.
            if (decData == null)
            {
                return String.Empty;
            }

            return decData.ToString();
        }

        #endregion Password
        #region Windows themes

        /// <summary>
        /// Maps the three fixed ribbon styles to fixed back colours; any other style gets the
        /// system control colour.
        /// </summary>
        public Color GetBackColor(C1.Win.C1Ribbon.VisualStyle visualStyle)
        {
            Color clr = System.Drawing.SystemColors.Control;
            switch (visualStyle)
            {
                case C1.Win.C1Ribbon.VisualStyle.Blue:
                    clr = System.Drawing.Color.FromArgb(164, 195, 235);
                    break;

                case C1.Win.C1Ribbon.VisualStyle.Silver:
                    clr = System.Drawing.Color.FromArgb(170, 174, 181);
                    break;

                case C1.Win.C1Ribbon.VisualStyle.Black:
                    clr = System.Drawing.Color.FromArgb(70, 70, 70);
                    break;

                default:
                    clr = System.Drawing.SystemColors.Control;
                    break;
            }
            return clr;
        }

        /// <summary>
        /// Fore colour matching GetBackColor for the same three styles, with the system control
        /// text colour for all others.
        /// </summary>
        public Color GetForeColor(C1.Win.C1Ribbon.VisualStyle visualStyle)
        {
            Color clr = System.Drawing.SystemColors.ControlText;
            switch (visualStyle)
            {
                case C1.Win.C1Ribbon.VisualStyle.Blue:
                    clr = System.Drawing.Color.FromArgb(0, 21, 110);
                    break;

                case C1.Win.C1Ribbon.VisualStyle.Silver:
                    clr = System.Drawing.Color.FromArgb(76, 83, 92);
                    break;

                case C1.Win.C1Ribbon.VisualStyle.Black:
                    clr = System.Drawing.Color.FromArgb(255, 255, 255);
                    break;

                default:
                    clr = System.Drawing.SystemColors.ControlText;
                    break;
            }
            return clr;
        }

        /// <summary>
        /// Header back colour per style; Silver and Black share one colour, and other styles fall
        /// back to the system control colour.
        /// </summary>
        public Color GetBackColorHeader(C1.Win.C1Ribbon.VisualStyle visualStyle)
        {
            Color clr = System.Drawing.SystemColors.Control;
            switch (visualStyle)
            {
                case C1.Win.C1Ribbon.VisualStyle.Blue:
                    clr = System.Drawing.Color.FromArgb(0, 21, 110);
                    break;

                case C1.Win.C1Ribbon.VisualStyle.Silver:
                    clr = System.Drawing.Color.FromArgb(235, 235, 235);
                    break;

                case C1.Win.C1Ribbon.VisualStyle.Black:
                    clr = System.Drawing.Color.FromArgb(235, 235, 235);
                    break;

                default:
                    clr = System.Drawing.SystemColors.Control;
                    break;
            }
            return clr;
        }

        /// <summary>
        /// Header text colour per style, falling back to the system control text colour.
        /// </summary>
        public Color GetForeColorHeader(C1.Win.C1Ribbon.VisualStyle visualStyle)
        {
            Color clr = System.Drawing.SystemColors.ControlText;
            switch (visualStyle)
            {
                case C1.Win.C1Ribbon.VisualStyle.Blue:
                    clr = System.Drawing.Color.FromArgb(70, 70, 70);
                    break;

                case C1.Win.C1Ribbon.VisualStyle.Silver:
                    clr = System.Drawing.Color.FromArgb(76, 83, 92);
                    break;

                case C1.Win.C1Ribbon.VisualStyle.Black:
                    clr = System.Drawing.Color.FromArgb(220, 83, 92);
                    break;

                default:
                    clr = System.Drawing.SystemColors.ControlText;
                    break;
            }
            return clr;
        }

        #endregion Windows themes
        #region Ribbon stuff

        //
        // Ribbon loading and saving
        //

        /// <summary>
        /// Saves the current QAT (Quick Access Toolbarn item names)
        /// </summary>
        /// <param name="ribbon"></param>
        public void SaveRibbonQat(C1.Win.C1Ribbon.C1Ribbon ribbon)
        {
            // A null ribbon leaves the stored names unchanged.
            if (ribbon == null) return;
            // Only the in-memory document changes; the names are stored as one string in the
            // Ribbon section's QatItemNames attribute.
            RibbonQATItems = ribbon.QatItemNames;
        }

        /// <summary>
        /// Loads items (names of items) for the quick acces toolbar
        /// </summary>
        /// <param name="ribbon"></param>
        public void LoadRibbonQat(C1.Win.C1Ribbon.C1Ribbon ribbon)
        {
            if (ribbon == null) return;
            // Assigning names that no longer match ribbon items may throw; the exception is
            // swallowed so the ribbon keeps its current toolbar.
            try
            {
                ribbon.QatItemNames = RibbonQATItems;
            }
            catch { }
        }

        /// <summary>
        /// Saves the current QAT (Quick Access Toolbarn item names)
        /// </summary>
        /// <param name="ribbon"></param>
        public void SaveRibbonQatMeterCalibrator(C1.Win.C1Ribbon.C1Ribbon ribbon)
        {
            // Same as SaveRibbonQat but stored in the meter-calibrator ribbon section, so each
            // ribbon keeps its own toolbar.
            if (ribbon == null) return;
            RibbonQATItemsMeterCalibrator = ribbon.QatItemNames;
        }

        /// <summary>
        /// Loads items (names of items) for the quick acces toolbar
        /// </summary>
        /// <param name="ribbon"></param>
        public void LoadRibbonQatMeterCalibrator(C1.Win.C1Ribbon.C1Ribbon ribbon)
        {
            if (ribbon == null) return;
            try
            {
                ribbon.QatItemNames = RibbonQATItemsMeterCalibrator;
            }
            catch { }
        }

        /// <summary>
        /// Same as SaveRibbonQat but stored in the automatic meter-calibrator ribbon section.
        /// </summary>
        public void SaveRibbonQatAutoMeterCalibrator(C1.Win.C1Ribbon.C1Ribbon ribbon)
        {
            if (ribbon == null) return;
            RibbonQATItemsAutoMeterCalibrator = ribbon.QatItemNames;
        }

        /// <summary>
        /// Restores the automatic meter-calibrator toolbar names; exceptions from the assignment
        /// are ignored as in LoadRibbonQat.
        /// </summary>
        public void LoadRibbonQatAutoMeterCalibrator(C1.Win.C1Ribbon.C1Ribbon ribbon)
        {
            if (ribbon == null) return;
            try
            {
                ribbon.QatItemNames = RibbonQATItemsAutoMeterCalibrator;
            }
            catch { }
        }
    
        #endregion Ribbon stuff
        #region Windows theme

        /// <summary>
        /// Name of theme for the controller
        /// </summary>
        public string UIThemeName
        {
            // Flat attribute on Globalization; a missing value is created from
            // DefaultThemeNameDefinition on first read.
            get { return GetValue(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_UITHEMENNAME, DefaultThemeNameDefinition); }
            set { SetValue(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_UITHEMENNAME, value); }
        }

        /// <summary>
        /// Applies the current Theme to the control and all its children; returns false for a null
        /// control or when the theme controller throws, in which case ErrorMessage holds the
        /// exception text.
        /// </summary>
        public bool SetWindowTheme(Control control)
        {
            bool rc = false;
            mErrorMessage = string.Empty;
            if (control != null)
            {
                try
                {
                    // Theme is read through its getter here, so the applied theme is the one named
                    // by ThemeController or, without a controller, the default name.
                    C1.Win.C1Themes.C1ThemeController.ApplyThemeToControlTree(control, Theme, null);
                    rc = true;
                }
                catch (Exception e)
                {
                    mErrorMessage = e.Message;
                    rc = false;
                }
            }
            return rc;
        }

        #endregion Windows theme

        #region Global members

        /// <summary>
        /// Stored at Settings/Globalization/Simulation in the Value attribute; a missing or empty
        /// value is replaced by the integer form of false and written into the document on the
        /// first read.
        /// </summary>
        public bool Simulation
        {
            get
            {
                string strValue = GetSettings(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_SIMULATION, "Value", String.Empty);
                if (string.IsNullOrEmpty(strValue))
                {
                    // The default is written in the same integer form the setter uses, so lsCBool
                    // reads both alike.
                    strValue = WSD9Utility.lsCBoolToInt(false).ToString();
                    SaveSettings(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_SIMULATION, "Value", strValue);
                }
                return WSD9Utility.lsCBool(strValue);
            }
            set
            {
                SaveSettings(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_SIMULATION, "Value", WSD9Utility.lsCBoolToInt(value).ToString());
            }
        }

        /// <summary>
        /// Same pattern as Simulation with true as default, so the splash form is shown until the
        /// setting is turned off.
        /// </summary>
        public bool ShowSplashForm
        {
            get
            {
                string strValue = GetSettings(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_UISHOWSPLASH, "Value", String.Empty);
                if (string.IsNullOrEmpty(strValue))
                {
                    strValue = WSD9Utility.lsCBoolToInt(true).ToString();
                    SaveSettings(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_UISHOWSPLASH, "Value", strValue);
                }
                return WSD9Utility.lsCBool(strValue);
            }
            set
            {
                SaveSettings(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_UISHOWSPLASH, "Value", WSD9Utility.lsCBoolToInt(value).ToString());
            }
        }

        /// <summary>
        /// Same pattern as Simulation with true as default; the value is added to the document the
        /// first time it is read.
        /// </summary>
        public bool SimulationWarning
        {
            get
            {
                string strValue = GetSettings(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_SIMUMLATION_WARNING, "Value", String.Empty);
                if (string.IsNullOrEmpty(strValue))
                {
                    strValue = WSD9Utility.lsCBoolToInt(true).ToString();
                    SaveSettings(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_SIMUMLATION_WARNING, "Value", strValue);
                }
                return WSD9Utility.lsCBool(strValue);
            }
            set
            {
                SaveSettings(HSEC_GLOBALIZATION, HKEY_GLOBALIZATION_SIMUMLATION_WARNING, "Value", WSD9Utility.lsCBoolToInt(value).ToString());
            }
        }

        public bool PreventClosing
        {
            get;
            set;
        }

        /// <summary>
        /// Number of com ports in pick list
        /// </summary>
        public int ComPorts
        {
            get
            {
                // Flat attribute Max on the SerialPorts section; "16" is added on first read when
                // missing.
                return WSD9Utility.lsCInt(GetValue(HSEC_SERIALPORTS, HKEY_SERIALPORTS_MAX, "16"));
            }
            set
            {
                SetValue(HSEC_SERIALPORTS, HKEY_SERIALPORTS_MAX, value.ToString());
            }
        }

        /// <summary>
        /// Check if it is okay to get warnings when the window shows up
        /// </summary>
        public bool ComShowWarningDialog
        {
            get
            {
                // The default "-1" is added when missing, while the setter writes bool.ToString(),
                // so lsCBool has to read both texts.
                return WSD9Utility.lsCBool(GetValue(HSEC_SERIALPORTS, HKEY_SERIALPORTS_WARNINGDIALOG, "-1"));
            }
            set
            {
                SetValue(HSEC_SERIALPORTS, HKEY_SERIALPORTS_WARNINGDIALOG, value.ToString());
            }
        }

        #region App folders

        public string AppFolderConfiguration
        {
            get
            {
                // GetSettings returns the default only when the element is missing, and unlike
                // GetValue nothing is written back to the document.
                return GetSettings(HSEC_FOLDERS, HKEY_APPFOLDERCONFIGURATION, HATTR_PATH, mDefaultPathBackup);
            }
            set
            {
                SaveSettings(HSEC_FOLDERS, HKEY_APPFOLDERCONFIGURATION, HATTR_PATH, value);
            }
        }

        public string AppFolderBackup
        {
            get
            {
                return GetSettings(HSEC_FOLDERS, HKEY_APPFOLDERBACKUP, HATTR_PATH, mDefaultPathBackup);
            }
            set
            {
                SaveSettings(HSEC_FOLDERS, HKEY_APPFOLDERBACKUP, HATTR_PATH, value);
            }
        }

        public string AppFolderGraph
        {
            get
            {
                return GetSettings(HSEC_FOLDERS, HKEY_APPFOLDERGRAPH, HATTR_PATH, mDefaultPathGraph);
            }
            set
            {
                SaveSettings(HSEC_FOLDERS, HKEY_APPFOLDERGRAPH, HATTR_PATH, value);
            }
        }

        public string AppFolderMasstrack
        {
            get
            {
                return GetSettings(HSEC_FOLDERS, HKEY_APPFOLDERMASSTRACK, HATTR_PATH, mDefaultPathMasstrack);
            }
            set
            {
                SaveSettings(HSEC_FOLDERS, HKEY_APPFOLDERMASSTRACK, HATTR_PATH, value);
            }
        }

        public string AppFolderCalibration
        {
            get
            {
                return GetSettings(HSEC_FOLDERS, HKEY_APPFOLDERCALIBRATION, HATTR_PATH, mDefaultPathCalibration);
            }
            set
            {
                SaveSettings(HSEC_FOLDERS, HKEY_APPFOLDERCALIBRATION, HATTR_PATH, value);
            }
        }

        public string AppFolderTxmBrowser
        {
            get
            {
                return GetSettings(HSEC_FOLDERS, HKEY_APPFOLDERTXMBROWSER, HATTR_PATH, mDefaultPathTxmBrowser);
            }
            set
            {
                SaveSettings(HSEC_FOLDERS, HKEY_APPFOLDERTXMBROWSER, HATTR_PATH, value);
            }
        }

        public string AppFolderExport
        {
            get
            {
                return GetSettings(HSEC_FOLDERS, HKEY_APPFOLDEREXPORT, HATTR_PATH, mDefaultPathExport);
            }
            set
            {
                SaveSettings(HSEC_FOLDERS, HKEY_APPFOLDEREXPORT, HATTR_PATH, value);
            }
        }

        public string AppFolderTxmTester
        {
            get
            {
                return GetSettings(HSEC_FOLDERS, HKEY_APPFOLDERTXMTESTER, HATTR_PATH, mDefaultPathTxmTester);
            }
            set
            {
                SaveSettings(HSEC_FOLDERS, HKEY_APPFOLDERTXMTESTER, HATTR_PATH, value);
            }
        }

        public string AppFolderUpdates
        {
            get
            {
                return GetSettings(HSEC_FOLDERS, HKEY_APPFOLDERUPDATES, HATTR_PATH, mDefaultPathUpdates);
            }
            set
            {
                SaveSettings(HSEC_FOLDERS, HKEY_APPFOLDERUPDATES, HATTR_PATH, value);
            }
        }

        public string AppFolderHistorian
        {
            get
            {
                return GetSettings(HSEC_FOLDERS, HKEY_APPFOLDERHISTORIAN, HATTR_PATH, mDefaultPathBackup);
            }
            set
            {
                SaveSettings(HSEC_FOLDERS, HKEY_APPFOLDERHISTORIAN, HATTR_PATH, value);
            }
        }

        #endregion App folders

        #region TxmBackup

        /// <summary>
        /// Stored in the Path attribute of Settings/Backup/FileName; empty when never set.
        /// </summary>
        public string BackupFileName
        {
            get
            {
                return GetSettings(HSEC_BACKUP, HKEY_BACKUPFILENAME, HATTR_BACKUPPATH, String.Empty);
            }
            set
            {
                SaveSettings(HSEC_BACKUP, HKEY_BACKUPFILENAME, HATTR_BACKUPPATH, value);
            }
        }

        /// <summary>
        /// Stored as the enum's integer; a missing element gives CreateNewFile (1).
        /// </summary>
        public BackupTypeEnum BackupType
        {
            get
            {
                // An integer with no matching member is cast through unchanged, so callers may see
                // an undefined enum value.
                return (BackupTypeEnum)WSD9Utility.lsCInt(GetSettings(HSEC_BACKUP, HKEY_BACKUPTYPE, HATTR_BACKUPVALUE, ((int)BackupTypeEnum.CreateNewFile).ToString()));
            }
            set
            {
                SaveSettings(HSEC_BACKUP, HKEY_BACKUPTYPE, HATTR_BACKUPVALUE, ((int)value).ToString());
            }
        }

        /// <summary>
        /// Defaults to 500 when Settings/Backup/Timeout is missing.
        /// </summary>
        public int BackupWaitTime
        {
            get
            {
                return WSD9Utility.lsCInt(GetSettings(HSEC_BACKUP, HKEY_BACKUWAITTIME, HATTR_BACKUPVALUE, "500"));
            }
            set
            {
                SaveSettings(HSEC_BACKUP, HKEY_BACKUWAITTIME, HATTR_BACKUPVALUE, value.ToString());
            }
        }

        #endregion TxmBackup

        #region TxmRestore

        /// <summary>
        /// Stored in the Path attribute of Settings/Restore/FileName; empty when never set.
        /// </summary>
        public string RestoreFileName
        {
            get
            {
                return GetSettings(HSEC_RESTORE, HKEY_RESTOREFILENAME, HATTR_RESTOREPATH, String.Empty);
            }
            set
            {
                SaveSettings(HSEC_RESTORE, HKEY_RESTOREFILENAME, HATTR_RESTOREPATH, value);
            }
        }

        /// <summary>
        /// Stored as the enum's integer; a missing element gives Restore (0).
        /// </summary>
        public RestoreTypeEnum RestoreType
        {
            get
            {
                return (RestoreTypeEnum)WSD9Utility.lsCInt(GetSettings(HSEC_RESTORE, HKEY_RESTORETYPE, HATTR_RESTOREVALUE, ((int)RestoreTypeEnum.Restore).ToString()));
            }
            set
            {
                SaveSettings(HSEC_RESTORE, HKEY_RESTORETYPE, HATTR_RESTOREVALUE, ((int)value).ToString());
            }
        }

        public int RestoreWaitTime
        {
            get
            {
                return WSD9Utility.lsCInt(GetSettings(HSEC_RESTORE, HKEY_RESTOREWAITTIME, HATTR_RESTOREVALUE, "500"));
            }
            set
            {
                SaveSettings(HSEC_RESTORE, HKEY_RESTOREWAITTIME, HATTR_RESTOREVALUE, value.ToString());
            }
        }

        #endregion TxmRestore

        #region RemoteDisplay

        /// <summary>
        /// Value attribute of Settings/RemoteDisplay/Timeout, default 1000.
        /// </summary>
        public int RemoteDisplayTimeout
        {
            get
            {
                return WSD9Utility.lsCInt(GetSettings(HSEC_REMOTEDSIPLAY, HKEY_RDISP_TIMEOUT, HATTR_RDISPVALUE, "1000"));
            }
            set
            {
                SaveSettings(HSEC_REMOTEDSIPLAY, HKEY_RDISP_TIMEOUT, HATTR_RDISPVALUE, value.ToString());
            }
        }

        /// <summary>
        /// Integer state under the key STATE, default 2; the meaning of the numbers is left to the
        /// callers.
        /// </summary>
        public int RemoteDisplayState
        {
            get
            {
                return WSD9Utility.lsCInt(GetSettings(HSEC_REMOTEDSIPLAY, HKEY_RDISP_STATE, HATTR_RDISPVALUE, "2"));
            }
            set
            {
                SaveSettings(HSEC_REMOTEDSIPLAY, HKEY_RDISP_STATE, HATTR_RDISPVALUE, value.ToString());
            }
        }

        #endregion RemoteDisplay

        #region Calibration

        /// <summary>
        /// Stored in the Path attribute of Settings/Calibration/FileName.
        /// </summary>
        public string CalibrationFileName
        {
            get
            {
                return GetSettings(HSEC_CALIBRATION, HKEY_CALFILENAME, HATTR_CALPATH, String.Empty);
            }
            set
            {
                SaveSettings(HSEC_CALIBRATION, HKEY_CALFILENAME, HATTR_CALPATH, value);
            }
        }

        #endregion Calibration

        #region TxmBrowser

        /// <summary>
        /// Stored in the Path attribute of Settings/TxmBrowser/FileName.
        /// </summary>
        public string TxmBrowserFileName
        {
            get
            {
                return GetSettings(HSEC_TXMBROWSER, HKEY_TXMBROWSERFILENAME, HATTR_TXMBROWSERPATH, String.Empty);
            }
            set
            {
                SaveSettings(HSEC_TXMBROWSER, HKEY_TXMBROWSERFILENAME, HATTR_TXMBROWSERPATH, value);
            }
        }

        /// <summary>
        /// Value attribute of Settings/TxmBrowser/Timeout, default 3000.
        /// </summary>
        public int TxmBrowserWaitTime
        {
            get
            {
                return WSD9Utility.lsCInt(GetSettings(HSEC_TXMBROWSER, HKEY_TXMBROWSERWAITTIME, HATTR_TXMBROWSERVALUE, "3000"));
            }
            set
            {
                SaveSettings(HSEC_TXMBROWSER, HKEY_TXMBROWSERWAITTIME, HATTR_TXMBROWSERVALUE, value.ToString());
            }
        }

        #endregion TxmBrowser

        #region MasstrackUartWizard

        /// <summary>
        /// Default 20 when missing; values are read through lsCInt and are not checked against
        /// MassTrackVariableReadCountMax.
        /// </summary>
        public int MassTrackVariableReadCount
        {
            get
            {
                string value = GetSettings(HSEC_MTRWIZARD, HKEY_MTRVARREADCOUNT, HATTR_MTRVALUE, "20");
                return WSD9Utility.lsCInt(value);
            }
            set
            {
                SaveSettings(HSEC_MTRWIZARD, HKEY_MTRVARREADCOUNT, HATTR_MTRVALUE, value.ToString());
            }
        }

        /// <summary>
        /// Default 100 when missing.
        /// </summary>
        public int MassTrackVariableReadCountMax
        {
            get
            {
                string value = GetSettings(HSEC_MTRWIZARD, HKEY_MTRVARREADCOUNTMAX, HATTR_MTRVALUE, "100");
                return WSD9Utility.lsCInt(value);
            }
            set
            {
                SaveSettings(HSEC_MTRWIZARD, HKEY_MTRVARREADCOUNTMAX, HATTR_MTRVALUE, value.ToString());
            }
        }

        /// <summary>
        /// Default 100 when missing.
        /// </summary>
        public int MassTrackInterval
        {
            get
            {
                string value = GetSettings(HSEC_MTRWIZARD, HKEY_MTRINTERVAL, HATTR_MTRVALUE, "100");
                return WSD9Utility.lsCInt(value);
            }
            set
            {
                SaveSettings(HSEC_MTRWIZARD, HKEY_MTRINTERVAL, HATTR_MTRVALUE, value.ToString());
            }
        }

        public int MassTrackStatisticsDecimals
        {
            get
            {
                string value = GetSettings(HSEC_MTRWIZARD, HKEY_MTRSTATDECIMALS, HATTR_MTRVALUE, "3");
                return WSD9Utility.lsCInt(value);
            }
            set
            {
                SaveSettings(HSEC_MTRWIZARD, HKEY_MTRSTATDECIMALS, HATTR_MTRVALUE, value.ToString());
            }
        }

        /// <summary>
        /// Kept as plain text; empty when never set.
        /// </summary>
        public string MassTrackRecentTransmitter
        {
            get
            {
                string value = GetSettings(HSEC_MTRWIZARD, HKEY_MTRRECENTTXM, HATTR_MTRVALUE, "");
                return value;
            }
            set
            {
                SaveSettings(HSEC_MTRWIZARD, HKEY_MTRRECENTTXM, HATTR_MTRVALUE, value);
            }
        }

        #endregion MasstrackUartWizard

        #region PIMBrowser

        /// <summary>
        /// Value attribute of Settings/PIMBrowser/Timeout, default 3000.
        /// </summary>
        public int PIMBrowserTimeout
        {
            get
            {
                return WSD9Utility.lsCInt(GetSettings(HSEC_PIMBROWSER, HKEY_PIMBRW_TIMEOUT, HATTR_PIMBRWVALUE, "3000"));
            }
            set
            {
                SaveSettings(HSEC_PIMBROWSER, HKEY_PIMBRW_TIMEOUT, HATTR_PIMBRWVALUE, value.ToString());
            }
        }

        public int PIMBrowserState
        {
            get
            {
                return WSD9Utility.lsCInt(GetSettings(HSEC_PIMBROWSER, HKEY_PIMBRW_STATE, HATTR_PIMBRWVALUE, "0"));
            }
            set
            {
                SaveSettings(HSEC_PIMBROWSER, HKEY_PIMBRW_STATE, HATTR_PIMBRWVALUE, value.ToString());
            }
        }

        public string PIMBrowserFileName
        {
            get
            {
                return GetSettings(HSEC_PIMBROWSER, HKEY_PIMBRW_FILENAME, HATTR_PIMBRWVALUE, "");
            }
            set
            {
                SaveSettings(HSEC_PIMBROWSER, HKEY_PIMBRW_FILENAME, HATTR_PIMBRWVALUE, value.ToString());
            }
        }

        /// <summary>
        /// The default is the text "true" and the setter writes bool.ToString(), both read back
        /// through lsCBool.
        /// </summary>
        public bool PIMBrowserAutoSave
        {
            get
            {
                return WSD9Utility.lsCBool(GetSettings(HSEC_PIMBROWSER, HKEY_PIMBRW_AUTOSAVE, HATTR_PIMBRWVALUE, "true"));
            }
            set
            {
                SaveSettings(HSEC_PIMBROWSER, HKEY_PIMBRW_AUTOSAVE, HATTR_PIMBRWVALUE, value.ToString());
            }
        }

        #endregion PIMBrowser

        #region Autoupdate

        /// <summary>
        /// Stored as an OLE Automation date number in Settings/AutoUpdate/LastUpdate; a missing or
        /// empty value is replaced by a fixed old date and written into the document on first read.
        /// </summary>
        public DateTime AutoUpdateLastTime
        {
            get
            {
                string strValue = GetSettings(HSEC_AUTOUPDATE, HKEY_LASTUPDATE, HATTR_AUTOUPDATEVALUE, string.Empty);
                if (string.IsNullOrEmpty(strValue))
                {
                    // Default datetime, that has been guarateed to be so old that an update should follow the first time this program runs
                    strValue = "36526.0";
                    SaveSettings(HSEC_AUTOUPDATE, HKEY_LASTUPDATE, HATTR_AUTOUPDATEVALUE, strValue);
                }
                // lsCDbl turns the text into a double and DateTime.FromOADate turns that into a
                // local date and time.
                return DateTime.FromOADate(WSD9Utility.lsCDbl(strValue));
            }
            set
            {
                // The number is written with the current culture's ToString, so the text has to be
                // parsed back under the same culture.
                SaveSettings(HSEC_AUTOUPDATE, HKEY_LASTUPDATE, HATTR_AUTOUPDATEVALUE, value.ToOADate().ToString());
            }
        }

        /// <summary>
        /// Days between update checks; 7 is written into the document when the value is missing or
        /// empty.
        /// </summary>
        public int AutoUpdateDays
        {
            get
            {
                string strValue = GetSettings(HSEC_AUTOUPDATE, HKEY_UPDATEDAYS, HATTR_AUTOUPDATEVALUE, string.Empty);
                if (string.IsNullOrEmpty(strValue))
                {
                    strValue = "7";
                    SaveSettings(HSEC_AUTOUPDATE, HKEY_UPDATEDAYS, HATTR_AUTOUPDATEVALUE, strValue);
                }
                return WSD9Utility.lsCInt(strValue);
            }
            set
            {
                SaveSettings(HSEC_AUTOUPDATE, HKEY_UPDATEDAYS, HATTR_AUTOUPDATEVALUE, value.ToString());
            }
        }

        /// <summary>
        /// "true" is written as default on first read; the setter stores bool.ToString().
        /// </summary>
        public bool AutoUpdateEnabled
        {
            get
            {
                string strValue = GetSettings(HSEC_AUTOUPDATE, HKEY_AUTOUPDATEENABLED, HATTR_AUTOUPDATEVALUE, string.Empty);
                if (string.IsNullOrEmpty(strValue))
                {
                    strValue = "true";
                    SaveSettings(HSEC_AUTOUPDATE, HKEY_AUTOUPDATEENABLED, HATTR_AUTOUPDATEVALUE, strValue);
                }
                return WSD9Utility.lsCBool(strValue);
            }
            set
            {
                SaveSettings(HSEC_AUTOUPDATE, HKEY_AUTOUPDATEENABLED, HATTR_AUTOUPDATEVALUE, value.ToString());
            }
        }

        #endregion Autoupdate

        #region Registration

        /// <summary>
        /// Registration data is not kept in the XML document: each access creates a new
        /// WSD9Registry object and goes through it.
        /// </summary>
        public string RegisteredUserFirstName
        {
            get
            {
                WSD9Registry reg = new WSD9Registry();
                return reg.RegisteredUserFirstName;
            }
            set
            {
                WSD9Registry reg = new WSD9Registry();
                reg.RegisteredUserFirstName = value;
            }
        }

        public string RegisteredUserLastName
        {
            get
            {
                WSD9Registry reg = new WSD9Registry();
                return reg.RegisteredUserLastName;
            }
            set
            {
                WSD9Registry reg = new WSD9Registry();
                reg.RegisteredUserLastName = value;
            }
        }

        public string RegisteredUserCompanyName
        {
            get
            {
                WSD9Registry reg = new WSD9Registry();
                return reg.RegisteredUserCompanyName;
            }
            set
            {
                WSD9Registry reg = new WSD9Registry();
                reg.RegisteredUserCompanyName = value;
            }
        }

        public string RegisteredUserEmail
        {
            get
            {
                WSD9Registry reg = new WSD9Registry();
                return reg.RegisteredUserEmail;
            }
            set
            {
                WSD9Registry reg = new WSD9Registry();
                reg.RegisteredUserEmail = value;
            }
        }

        #endregion Registration

        #region Communication History

        /// <summary>
        /// Written as 32 into the document on the first read when missing or empty.
        /// </summary>
        public int ComHistoryCapacity
        {
            get
            {
                string value = GetSettings(HSEC_COMHISTORY, HKEY_COMHIST_CAPACITY, HATTR_COMHIST_VALUE, string.Empty);
                if (string.IsNullOrEmpty(value))
                {
                    value = "32";
                    SaveSettings(HSEC_COMHISTORY, HKEY_COMHIST_CAPACITY, HATTR_COMHIST_VALUE, value);
                }
                return WSD9Utility.lsCInt(value);
            }
            set
            {
                SaveSettings(HSEC_COMHISTORY, HKEY_COMHIST_CAPACITY, HATTR_COMHIST_VALUE, value.ToString());
            }
        }

        /// <summary>
        /// Written as 0 into the document on the first read when missing or empty.
        /// </summary>
        public int ComHistoryViewMode
        {
            get
            {
                string value = GetSettings(HSEC_COMHISTORY, HKEY_COMHIST_VIEWMODE, HATTR_COMHIST_VALUE, string.Empty);
                if (string.IsNullOrEmpty(value))
                {
                    value = "0";
                    SaveSettings(HSEC_COMHISTORY, HKEY_COMHIST_VIEWMODE, HATTR_COMHIST_VALUE, value);
                }
                return WSD9Utility.lsCInt(value);
            }
            set
            {
                SaveSettings(HSEC_COMHISTORY, HKEY_COMHIST_VIEWMODE, HATTR_COMHIST_VALUE, value.ToString());
            }
        }

        #endregion Communication History

        #region TxmTester

        /// <summary>
        /// Flat attribute on the WSD9FormTxmTester element, default 300; it is created on the first
        /// read through GetValue.
        /// </summary>
        public int TxmTesterMenuWidth
        {
            get
            {
                return WSD9Utility.lsCInt(GetValue(HSEC_TXMTESTER, HKEY_TXMTESTER_MENUWIDTH, "300"));
            }
            set
            {
                SetValue(HSEC_TXMTESTER, HKEY_TXMTESTER_MENUWIDTH, value.ToString());
            }
        }

        /// <summary>
        /// Default "True"; stored with bool.ToString() and read through lsCBool.
        /// </summary>
        public bool TxmTesterStartScreen
        {
            get
            {
                return WSD9Utility.lsCBool(GetValue(HSEC_TXMTESTER, HKEY_TXMTESTER_STARTSCREEN, "True"));
            }
            set
            {
                SetValue(HSEC_TXMTESTER, HKEY_TXMTESTER_STARTSCREEN, value.ToString());
            }
        }

        /// <summary>
        /// Default 30 when the attribute is missing.
        /// </summary>
        public int TxmTesterDialogTimeout
        {
            get
            {
                return WSD9Utility.lsCInt(GetValue(HSEC_TXMTESTER, HKEY_TXMTESTER_DIALOGTIMEOUT, "30"));
            }
            set
            {
                SetValue(HSEC_TXMTESTER, HKEY_TXMTESTER_DIALOGTIMEOUT, value.ToString());
            }
        }

        #endregion TxmTester

        /// <summary>
        /// Assigned by callers; the Theme getter and setter use it when present, and the setter
        /// copies it into ConfigManager when that has none.
        /// </summary>
        public C1ThemeController ThemeController
        {
            get;
            set;
        }

        /// <summary>
        /// Resolves the theme by name through C1ThemeController.GetThemeByName, using the
        /// controller's current theme name or DefaultThemeNameDefinition when no controller is
        /// assigned.
        /// </summary>
        public C1Theme Theme
        {
            get
            {
                if (ThemeController != null)
                    return C1ThemeController.GetThemeByName(ThemeController.Theme, false);
                else
                    return C1ThemeController.GetThemeByName(DefaultThemeNameDefinition, false);
            }
            // Sets the theme on the controller, then brings ConfigManager in line: it takes this
            // controller if it has none, its default name is set to DefaultThemeNameDefinition,
            // and its Theme is replaced when it differs. The setter raises no OnThemeChanged
            // event; callers use RaiseOnThemeChanged for that.
            set
            {
                if (ThemeController != null)
                {
                    // The controller stores only the name, so the value needs to be a non-null
                    // theme whose Name the controller can resolve.
                    ThemeController.Theme = value.Name;
                }

                if (ConfigManager.ThemeController == null)
                {
                    ConfigManager.ThemeController = ThemeController;
                }
                
                // Both branches end with the same assignment, so after this block
                // ConfigManager.DefaultThemeName always equals DefaultThemeNameDefinition.
                if (string.IsNullOrWhiteSpace(ConfigManager.DefaultThemeName))
                {
                    ConfigManager.DefaultThemeName = DefaultThemeNameDefinition;
                }
                else if (!ConfigManager.DefaultThemeName.Equals(DefaultThemeNameDefinition, StringComparison.CurrentCultureIgnoreCase))
                {
                    ConfigManager.DefaultThemeName = DefaultThemeNameDefinition;
                }

                // Theme objects are compared by reference here, so a different object for the same
                // theme still replaces the stored one.
                if (ConfigManager.Theme == null)
                {
                    ConfigManager.Theme = value;
                }
                else if (ConfigManager.Theme != value)
                {
                    ConfigManager.Theme = value;
                }
            }
        }

        /// <summary>
        /// Event will be called if a theme has been changed
        /// </summary>
        public delegate void OnThemeChangedEventHandler(object sender, ThemeChangedEventArguments e);

        /// <summary>
        /// Raised only through RaiseOnThemeChanged, always with a null sender.
        /// </summary>
        public event OnThemeChangedEventHandler OnThemeChanged;

        /// <summary>
        /// Raises an event if a theme has been changed
        /// </summary>
        /// <param name="theme"></param>
        public void RaiseOnThemeChanged(C1Theme theme)
        {
            // Without subscribers nothing happens and no event arguments are created.
            if (OnThemeChanged != null)
            {
                ThemeChangedEventArguments e = new ThemeChangedEventArguments(theme);
                OnThemeChanged(null, e);
            }
        }

        // Local members
        private string mSettingsFileName = string.Empty;

        /// <summary>
        /// Backing field for ErrorMessage, written by the constructor and by SetWindowTheme.
        /// </summary>
        private string mErrorMessage = string.Empty;

        /// <summary>
        /// Encrypted hex text of the reference password, with or without a "|date" suffix; filled
        /// by GetPassword and changed by the password methods, and written to the document only by
        /// SavePassword.
        /// </summary>
        private string mRefPassword = string.Empty;

        /// <summary>
        /// Defaults for the AppFolder* getters; no code in this class assigns them, so they stay
        /// empty.
        /// </summary>
        private string mDefaultPathGraph = string.Empty;
        private string mDefaultPathBackup = string.Empty;
        private string mDefaultPathMasstrack = string.Empty;
        private string mDefaultPathCalibration = string.Empty;

        private string mDefaultPathTxmBrowser = string.Empty;
        private string mDefaultPathExport = string.Empty;
        private string mDefaultPathTxmTester = string.Empty;
        private string mDefaultPathUpdates = string.Empty;

        public C1TaskbarButton MainTaskbarButton { get; set; }
        public Form MainForm { get; set; }

        #endregion Global members

        #region Ribbon stuff

        // QAT (Quick Access Toolbar)
        public string RibbonQATItems
        {
            // Flat attribute on the Ribbon section, created with an empty value on the first read;
            // used by SaveRibbonQat and LoadRibbonQat.
            get { return GetValue(HSEC_RIBBON, HKEY_RIBBON_QATITEMS, ""); }
            set { SetValue(HSEC_RIBBON, HKEY_RIBBON_QATITEMS, value); }
        }

        public string RibbonQATItemsMeterCalibrator
        {
            get { return GetValue(HSEC_RIBBON_METERCAL, HKEY_RIBBON_QATITEMS, ""); }
            set { SetValue(HSEC_RIBBON_METERCAL, HKEY_RIBBON_QATITEMS, value); }
        }

        public string RibbonQATItemsAutoMeterCalibrator
        {
            get { return GetValue(HSEC_RIBBON_AUTOMETERCAL, HKEY_RIBBON_QATITEMS, ""); }
            set { SetValue(HSEC_RIBBON_AUTOMETERCAL, HKEY_RIBBON_QATITEMS, value); }
        }

        #endregion Ribbon stuff

        #region Backup
        #region Enumerations

        /// <summary>
        /// Stored as its integer value through BackupType, so renumbering the members changes the
        /// meaning of values already saved.
        /// </summary>
        public enum BackupTypeEnum
        {
            OverwriteExistingFile = 0,
            CreateNewFile = 1
        }

        #endregion Enumerations
        #endregion Backup

        #region Restore
        #region Enumerations

        /// <summary>
        /// Stored as its integer value through RestoreType; a missing setting reads as Restore.
        /// </summary>
        public enum RestoreTypeEnum
        {
            Restore = 0,
            CompareOnly = 1,
            CompareAndRestore = 2
        }

        #endregion Enumerations
        #endregion Restore
    }
}
