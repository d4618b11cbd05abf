/*
 * Shows the transmitter's measurement items in a three-column grid (name, value, unit) and
 * refreshes them in one of two ways. With the normal protocol it uses the transmitter's item
 * reads. When the active protocol is the Modbus one, it starts an asynchronous register read whose
 * address and count come from two numeric boxes. On Load it applies the theme, culture, texts and
 * grid layout. On Shown it builds and fetches the member collection, restores the Modbus address,
 * count and per-member units from the settings XML, and sets which inputs are visible. Members
 * raise update events that redraw their own row, closing is refused while address or count fail
 * validation, and on close the window position and Modbus settings are written back into the
 * settings document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using C1.Win.C1InputPanel;
using C1.Win.C1FlexGrid;

using System.Xml;
using TelsaVan;
using SolsaVio;


namespace BrivaNo
{
    public partial class WSD9HomeScreenForm : TelsaVan.ChildRibbonForm
    {
        #region Constants

        const string HSecApplication = "Application";
        const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        /// <summary>
        /// Names both the localizer section holding this form's texts and the XML element under the
        /// settings document root that contains the Modbus settings node.
        /// </summary>
        private const string HSecForm = "WSD9FunctionHomeScreen";
        private const string HKeyFormTitle = "formTitle";
        private const string HKeyInfoLabel = "InfoLabel";
        private const string HKeyRegisterAddressLabel = "RegisterAddressLabel";
        private const string HKeyRegisterAddressNumBoxTTip = "RegisterAddressNumBoxTTip";
        private const string HKeyRegisterCountLabel = "RegisterCountLabel";
        private const string HKeyRegisterCountNumBoxTTip = "RegisterCountNumBoxTTip";
        private const string HKeyRefreshButtonTTip = "RefreshButtonTTip";
        private const string HKeyRefreshButtonModbusTTip = "RefreshButtonModbusTTip";
        private const string HKeyMsgRegAddressEven = "MsgRegAddressEven";
        private const string HKeyMsgRegAddressRange = "MsgRegAddressRange";
        private const string HKeyMsgRegCountEven = "MsgRegCountEven";
        private const string HKeyMsgRegCountRange = "MsgRegCountRange";
        private const string TimeInMillisecondsFormat = "HH:mm:ss.fff";

        /// <summary>
        /// Register map used by validation: a float block from 4710 to 4724 and a long block from
        /// 4726 to 4740, both on even addresses. The float start is also the lowest valid address
        /// and the fallback for an out-of-range stored address; the designer limits the address box
        /// to 4710–4740 in steps of 2.
        /// </summary>
        public const int DefaultModbusFloatRegisterAddress = 4710;
        public const int MaxModbusFloatRegisterAddress = 4724;
        public const int DefaultFloatModbusRegisterCount = 16;

        public const int DefaultModbusLongRegisterAddress = 4726;
        public const int MaxModbusLongRegisterAddress = 4740;
        public const int DefaultLongModbusRegisterCount = 16;

        /// <summary>
        /// Element and attribute names of the Modbus settings node; Units holds one unit title per
        /// member in collection order, separated by '|'.
        /// </summary>
        public const string HNODE_Modbus = "Modbus";
        public const string HATTR_MODBUS_REGISTER_ADDRESS = "RegisterAddress";
        public const string HATTR_MODBUS_REGISTER_COUNT = "RegisterCount";
        public const string HATTR_MODBUS_UNITS = "Units";

        /// <summary>
        /// InitializeGrid sets no fixed columns, so each value is also the grid column index; code
        /// that hit-tests still adds Cols.Fixed for safety of the mapping.
        /// </summary>
        public enum ColIdMembers
        {
            Name = 0,
            Value = 1,
            Unit = 2
        }

        /// <summary>
        /// BMIMassmeter is the fallback whenever the active protocol cannot be determined.
        /// </summary>
        public enum Protocols
        {
            BMIMassmeter,
            Modbus
        }

        #endregion


        #region Initialization

        /// <summary>
        /// Protocol is decided once here from the transmitter and is not changed anywhere in this
        /// form. HandleToolbarVisibility runs before any members exist, so the refresh button
        /// starts disabled until Shown builds the collection.
        /// </summary>
        public WSD9HomeScreenForm(
            IWSD9Transmitter transmitter,
            WSD9Localizer localizer,
            WSD9Settings settings)
        {
            InitializeComponent();
            this.Transmitter = transmitter;
            this.Localizer = localizer;
            this.Settings = settings;

            this.Protocol = GetCurrentProtocol(this.Transmitter);
            HandleToolbarVisibility();
        }

        /// <summary>
        /// The theme subscription lets later theme or culture changes re-localize the open form; it
        /// is removed again in FormClosed. The grid is laid out here so its rows exist before Shown
        /// fills them.
        /// </summary>
        private void WSD9HomeScreenForm_Load(object sender, EventArgs e)
        {
            // Load window settings
            // ----------------------
            Settings.LoadWindowPosition(this);
            Settings.OnThemeChanged += Settings_OnThemeChanged;


            ChangeTheme();
            InitializeGrid(this.MembersFlexGrid);
        }

        /// <summary>
        /// Order matters: the members must exist before ShowModbusSettings, whose
        /// LoadModbusSettings assigns stored units by index into HomeScreenMembers, and
        /// HandleToolbarVisibility runs last so the refresh button is enabled once the collection
        /// has members.
        /// </summary>
        private void WSD9HomeScreenForm_Shown(object sender, EventArgs e)
        {
            InitializeHomeScreenMembers();
            UpdateHomeScreenMembers();
            ShowModbusSettings();
            HandleToolbarVisibility();
        }

        /// <summary>
        /// Redraws only the member that reported an update; its row is its index shifted past the
        /// header row, e.g. MemberIndex 2 goes to grid row 3.
        /// </summary>
        private void HomeScreenMember_OnUpdated(object sender, WSD9HomeScreenMember.WSD9HomeScreenMemberEventArgs e)
        {
            WSD9HomeScreenMember homeScreenMember = e.HomeScreenMember;
            if (homeScreenMember != null)
            {
                ShowHomeScreenMember(homeScreenMember, MembersFlexGrid, 
                    homeScreenMember.MemberIndex + MembersFlexGrid.Rows.Fixed);
            }

        }

        /// <summary>
        /// Closing is cancelled while either box is invalid; because of the short-circuit, the
        /// count check is skipped when the address check fails, so only the address error text is
        /// refreshed in that case.
        /// </summary>
        private void WSD9HomeScreenForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ValidateRegisterAddress(RegisterAddressNumBox, RegisterCountNumBox) &&
                ValidateRegisterCount(RegisterAddressNumBox, RegisterCountNumBox))
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The event is detached first so the settings object no longer calls into the closed form;
        /// SaveModbusSettings then copies the box values and member units into the settings
        /// document.
        /// </summary>
        private void WSD9HomeScreenForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Save window settings
            // ----------------------
            Settings.OnThemeChanged -= Settings_OnThemeChanged;
            Settings.SaveWindowPosition(this);
            SaveModbusSettings();
        }

        /// <summary>
        /// Reloads every visible text from the form's localizer section; the refresh tooltip key
        /// depends on the protocol because the button either re-reads items or reads Modbus
        /// registers.
        /// </summary>
        private void Localize()
        {
            // Form title:
            this.Text = GetText(HKeyFormTitle);

            // InputComponents:
            InfoLabel.Text = GetText(HKeyInfoLabel);
            RegisterAddressLabel.Text = GetText(HKeyRegisterAddressLabel);
            RegisterAddressNumBox.ToolTipText = GetText(HKeyRegisterAddressNumBoxTTip);
            RegisterCountLabel.Text = GetText(HKeyRegisterCountLabel);
            RegisterCountNumBox.ToolTipText = GetText(HKeyRegisterCountNumBoxTTip);

            if (this.Protocol == Protocols.BMIMassmeter)
            {
                RefreshButton.ToolTipText = GetText(HKeyRefreshButtonTTip);
            }
            else
            {
                RefreshButton.ToolTipText = GetText(HKeyRefreshButtonModbusTTip);
            }
        }

        /// <summary>
        /// Looks up a key in this form's section (HSecForm) of the localizer.
        /// </summary>
        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }

        private string GetText(string section, string key)
        {
            return Localizer.GetText(section, key);
        }

        /// <summary>
        /// Applies the window theme, sets the current thread's culture from Settings.UICultureName,
        /// then reloads all texts; it runs on Load and again on every OnThemeChanged event.
        /// </summary>
        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);

            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Settings.UICultureName);
            Localize();
        }

        /// <summary>
        /// Initializes the home screen measurement items collection
        /// </summary>
        private void InitializeHomeScreenMembers()
        {
            // A new collection is built from the transmitter each time, and every member gets the
            // update handler so its own changes redraw its grid row.
            this.HomeScreenMembers = new WSD9HomeScreenMembers(this.Transmitter);

            foreach (WSD9HomeScreenMember homeScreenMember in this.HomeScreenMembers)
            {
                homeScreenMember.OnUpdated += HomeScreenMember_OnUpdated;
            }
        }


        /// <summary>
        /// Updates (fetches from transmitter) home screen measurement items
        /// </summary>
        /// <returns>True on success, false on error</returns>
        private bool UpdateHomeScreenMembers()
        {
            // Returns false before Shown has created the collection; otherwise the result of the
            // collection's own UpdateMembers.
            bool result = false;


            if (HomeScreenMembers == null)
            {
                return result;
            }

            result = HomeScreenMembers.UpdateMembers();

            return result;
        }

        /// <summary>
        /// Initializes specified Grid fro displaying the home screen 
        /// measurement items collection
        /// </summary>
        /// <param name="grid">Grid to be initialized</param>
        /// <returns>True on success, false on error</returns>
        private bool InitializeGrid(C1.Win.C1FlexGrid.C1FlexGrid grid)
        {
            bool result = false;


            if (grid == null)
            {
                return result;
            }

            // One header row plus eight data rows, so member rows are 1 to 8; with no fixed
            // columns the ColIdMembers values index the columns directly.
            grid.Cols.Fixed = 0;
            grid.Cols.Count = 3;

            grid.Rows.Fixed = 1;
            grid.Rows.Count = 9;

            grid.AllowEditing = false;
            grid.AllowSorting = AllowSortingEnum.None;
            grid.AllowFiltering = false;

            grid.Cols[(int)ColIdMembers.Name].Caption = "Name";
            grid.Cols[(int)ColIdMembers.Name].TextAlignFixed = TextAlignEnum.CenterCenter;
            grid.Cols[(int)ColIdMembers.Name].AllowEditing = false;
            grid.Cols[(int)ColIdMembers.Name].DataType = typeof(string);

            grid.Cols[(int)ColIdMembers.Value].Caption = "Value";
            grid.Cols[(int)ColIdMembers.Value].TextAlignFixed = TextAlignEnum.CenterCenter;
            grid.Cols[(int)ColIdMembers.Value].AllowEditing = false;
            grid.Cols[(int)ColIdMembers.Value].DataType = typeof(object);

            grid.Cols[(int)ColIdMembers.Unit].Caption = "Unit";
            grid.Cols[(int)ColIdMembers.Unit].TextAlignFixed = TextAlignEnum.CenterCenter;
            grid.Cols[(int)ColIdMembers.Unit].AllowEditing = false;
            grid.Cols[(int)ColIdMembers.Unit].DataType = typeof(string);

            grid.AutoSizeCols();

            // Stretches the Unit column to fill the remaining grid width after auto-sizing.
            grid.ExtendLastCol = true;


            result = true;

            return result;
        }


        /// <summary>
        /// Shows the home screen measurement items collection on the specified Grid
        /// </summary>
        /// <param name="grid">Grid to be updated with item values</param>
        /// <returns>True on success, false on error</returns>
        public bool ShowHomeScreenMembers(C1FlexGrid grid)
        {
            bool result = false;


            if (grid == null)
            {
                return result;
            }

            // Rows are filled in collection order starting right after the header; the combined
            // result is true only if every member row was filled with data.
            int rowIndex = grid.Rows.Fixed;

            result = true;
            foreach (WSD9HomeScreenMember member in this.HomeScreenMembers)
            {
                result &= ShowHomeScreenMember(member, grid, rowIndex++);
            }

            // Re-evaluated after each redraw so the refresh button follows the current member
            // count.
            HandleToolbarVisibility();

            return result;
        }

        private bool ShowHomeScreenMember(WSD9HomeScreenMember member, C1FlexGrid grid, int rowIndex)
        {
            bool result = false;

            if (grid == null)
            {
                return result;
            }


            // A missing member or display item leaves a blank row and a false result; UserData
            // below is still assigned, so the row never keeps an earlier member.
            if (member == null || member.DisplayItem == null)
            {
                grid.SetData(rowIndex, (int)ColIdMembers.Name, string.Empty);
                grid.SetData(rowIndex, (int)ColIdMembers.Value, string.Empty);
                grid.SetData(rowIndex, (int)ColIdMembers.Unit, string.Empty);
            }
            else
            {
                grid.SetData(rowIndex, (int)ColIdMembers.Name, member.DisplayItem.TitleForList);

                // Value and unit are read separately from the same item, index 0, with the
                // ValueOnly and UnitOnly display modes, so number and unit land in their own
                // columns.
                string value = Transmitter.GetItemValue(member.DisplayItem, 0, WSD9Utility.ItemDisplayMode.ValueOnly);
                string unit = Transmitter.GetItemValue(member.DisplayItem, 0, WSD9Utility.ItemDisplayMode.UnitOnly);
                grid.SetData(rowIndex, (int)ColIdMembers.Value, value);
                grid.SetData(rowIndex, (int)ColIdMembers.Unit, unit);

                grid.AutoSizeCols();
                result = true;
            }

            // Save the member class to the row
            grid.Rows[rowIndex].UserData = member;

            return result;
        }

        /// <summary>
        /// Identifies Modbus by the full type name of the active protocol object, compared ignoring
        /// case; a missing transmitter, protocol list or active protocol, or any other type, gives
        /// BMIMassmeter.
        /// </summary>
        public Protocols GetCurrentProtocol(IWSD9Transmitter transmitter)
        {
            Protocols result = Protocols.BMIMassmeter;

            if (transmitter == null || transmitter.Protocols == null || transmitter.Protocols.Active == null)
            {
                return result;
            }

            if (transmitter.Protocols.Active.GetType().FullName.Equals(
                "BrivaNo.WSD9ProtocolModBus", StringComparison.CurrentCultureIgnoreCase))
            {
                result = Protocols.Modbus;
            }

            return result;
        }


        /// <summary>
        /// Refresh is enabled only when the collection has members. In BMIMassmeter mode every
        /// Modbus input is collapsed and the sizer's first row, which holds the input panel,
        /// shrinks to 32; in Modbus mode the inputs show and the row grows to 90 to fit them.
        /// </summary>
        private void HandleToolbarVisibility()
        {
            this.RefreshButton.Visibility = C1.Win.C1InputPanel.Visibility.Visible;

            if (this.HomeScreenMembers == null || this.HomeScreenMembers.Count == 0)
            {
                this.RefreshButton.Enabled = false;
            }
            else
            {
                this.RefreshButton.Enabled = true;
            }

            if (this.Protocol == Protocols.BMIMassmeter)
            {
                this.InfoImage.Visibility = Visibility.Collapsed;
                this.InfoLabel.Visibility = Visibility.Collapsed;
                this.RegisterAddressLabel.Visibility = Visibility.Collapsed;
                this.RegisterAddressNumBox.Visibility = Visibility.Collapsed;
                this.RegisterCountLabel.Visibility = Visibility.Collapsed;
                this.RegisterCountNumBox.Visibility = Visibility.Collapsed;

                formSizer.Grid.Rows[0].Size = 32;
            }
            else
            {
                this.InfoImage.Visibility = Visibility.Visible;
                this.InfoLabel.Visibility = Visibility.Visible;
                this.RegisterAddressLabel.Visibility = Visibility.Visible;
                this.RegisterAddressNumBox.Visibility = Visibility.Visible;
                this.RegisterCountLabel.Visibility = Visibility.Visible;
                this.RegisterCountNumBox.Visibility = Visibility.Visible;

                formSizer.Grid.Rows[0].Size = 90;
            }
        }

        public WSD9Localizer Localizer { get; private set; }

        #endregion


        public WSD9Settings Settings { get; private set; }

        private void Settings_OnThemeChanged(object sender, WSD9Settings.ThemeChangedEventArguments e)
        {
            ChangeTheme();
        }




        public WSD9HomeScreenMembers HomeScreenMembers { get; private set; }

        public Protocols Protocol { get; private set; }


        public int ModbusRegisterAddress { get; set; }

        public int ModbusRegisterCount { get; set; }

        public List<string> ModbusUnits { get; set; }

        public IWSD9Transmitter Transmitter { get; private set; }

        #region Private Events

        /// <summary>
        /// Shows the modbus settings on the form
        /// </summary>
        /// <returns>true on success, false on error</returns>
        private bool ShowModbusSettings()
        {
            // LoadModbusSettings fills the properties with stored or default values first. A
            // stored address is used only within the box's Minimum and Maximum (4710–4740 from the
            // designer), so 4800 becomes 4710; an odd stored value such as 4716 passes here and is
            // flagged later by ValidateRegisterAddress, for example when the form closes.
            LoadModbusSettings();

            if (this.ModbusRegisterAddress >= this.RegisterAddressNumBox.Minimum && this.ModbusRegisterAddress <= this.RegisterAddressNumBox.Maximum)
            {
                this.RegisterAddressNumBox.Value = this.ModbusRegisterAddress;
            }
            else
            {
                this.RegisterAddressNumBox.Value = WSD9HomeScreenForm.DefaultModbusFloatRegisterAddress;
            }

            if (this.ModbusRegisterCount >= WSD9HomeScreenForm.DefaultFloatModbusRegisterCount && this.ModbusRegisterCount <= WSD9HomeScreenForm.DefaultLongModbusRegisterCount)
            {
                this.RegisterCountNumBox.Value = this.ModbusRegisterCount;
            }
            else
            {
                this.RegisterCountNumBox.Value = WSD9HomeScreenForm.DefaultFloatModbusRegisterCount;
            }

            return true;
        }

        /// <summary>
        /// Defaults are written first so every early return leaves address 4710 and count 16. It
        /// returns false when the settings document, the form element or the Modbus element is
        /// missing, and blank attributes also keep their defaults.
        /// </summary>
        public bool LoadModbusSettings()
        {
            bool result = false;

            this.ModbusRegisterAddress = WSD9HomeScreenForm.DefaultModbusFloatRegisterAddress;
            this.ModbusRegisterCount = WSD9HomeScreenForm.DefaultFloatModbusRegisterCount;

            if (this.Settings == null || this.Settings.Document == null)
            {
                return result;
            }

            XmlNode nodeHome = WSD9Xml.GetNode(this.Settings.Document.DocumentElement, WSD9HomeScreenForm.HSecForm);
            if (nodeHome == null)
            {
                return result;
            }

            XmlNode nodeModbus = WSD9Xml.GetNode(nodeHome, WSD9HomeScreenForm.HNODE_Modbus);
            if (nodeModbus == null)
            {
                return result;
            }

            string strAttrValue = string.Empty;

            strAttrValue = WSD9Xml.GetAttributeValue(nodeModbus, WSD9HomeScreenForm.HATTR_MODBUS_REGISTER_ADDRESS);
            if (!string.IsNullOrWhiteSpace(strAttrValue))
            {
                this.ModbusRegisterAddress = WSD9Utility.lsCInt(strAttrValue);
            }

            strAttrValue = WSD9Xml.GetAttributeValue(nodeModbus, WSD9HomeScreenForm.HATTR_MODBUS_REGISTER_COUNT);
            if (!string.IsNullOrWhiteSpace(strAttrValue))
            {
                this.ModbusRegisterCount = WSD9Utility.lsCInt(strAttrValue);
            }

            strAttrValue = WSD9Xml.GetAttributeValue(nodeModbus, WSD9HomeScreenForm.HATTR_MODBUS_UNITS);
            if (!string.IsNullOrWhiteSpace(strAttrValue))
            {
                // Units are assigned by position; titles beyond the member count are dropped and
                // members beyond the list keep their current unit. For example, three titles with
                // two members set only the first two. This indexes HomeScreenMembers, so it needs
                // the collection built first.
                string[] units = strAttrValue.Split('|');
                for (int i = 0; i < units.Length; i++)
                {
                    if (i < HomeScreenMembers.Count)
                    {
                        HomeScreenMembers[i].ModbusUnit = units[i];
                    }
                }
            }

            result = true;

            return result;
        }

        /// <summary>
        /// Finds or creates the form element and its Modbus node. RemoveAll on an existing node
        /// clears its old attributes and children, so only the three attributes written here
        /// remain. It returns false only when there is no settings document; this method changes
        /// the in-memory document and does not write it anywhere itself.
        /// </summary>
        public bool SaveModbusSettings()
        {
            bool result = false;

            if (this.Settings == null || this.Settings.Document == null)
            {
                return result;
            }

            XmlDocument document = this.Settings.Document;
            XmlNode nodeHome = WSD9Xml.GetNode(document.DocumentElement, WSD9HomeScreenForm.HSecForm);
            if (nodeHome == null)
            {
                nodeHome = WSD9Xml.CreateNode(document.DocumentElement, WSD9HomeScreenForm.HSecForm);
            }

            XmlNode nodeModbus = WSD9Xml.GetNode(nodeHome, WSD9HomeScreenForm.HNODE_Modbus);
            if (nodeModbus == null)
            {
                nodeModbus = WSD9Xml.CreateNode(nodeHome, WSD9HomeScreenForm.HNODE_Modbus);
            }
            else
            {
                nodeModbus.RemoveAll();
            }

            // The address and count typed in the numeric boxes are kept in ModbusRegisterAddress
            // and ModbusRegisterCount and saved.
            this.ModbusRegisterAddress = (int)this.RegisterAddressNumBox.Value;
            this.ModbusRegisterCount = (int)this.RegisterCountNumBox.Value;
            WSD9Xml.CreateAttribute(nodeModbus, 
                WSD9HomeScreenForm.HATTR_MODBUS_REGISTER_ADDRESS, this.ModbusRegisterAddress.ToString());
            WSD9Xml.CreateAttribute(nodeModbus, 
                WSD9HomeScreenForm.HATTR_MODBUS_REGISTER_COUNT, this.ModbusRegisterCount.ToString());
            // LoadModbusSettings reads this attribute back by splitting it on '|' and assigning
            // the parts to members by position.
            WSD9Xml.CreateAttribute(nodeModbus,
                WSD9HomeScreenForm.HATTR_MODBUS_UNITS, this.HomeScreenMembers.GetAllModbusUnits());

            result = true;

            return result;
        }

        /// <summary>
        /// Works only in Modbus mode and only when the active protocol really is
        /// WSD9ProtocolModBus. The returned value is whatever ReadTxmRegisters reports for starting
        /// the read; the grid is redrawn later by OnReadRegistersComplete, not here.
        /// </summary>
        private bool ReadModbusRegisters(int address, int count)
        {
            bool result = false;

            if (this.Protocol != Protocols.Modbus)
            {
                return result;
            }

            WSD9ProtocolModBus activeTransmitterProtocol = Transmitter.Protocols.Active as WSD9ProtocolModBus;
            if (activeTransmitterProtocol == null)
            {
                return result;
            }

            result = activeTransmitterProtocol.ReadTxmRegisters(Transmitter, address, count, new WSD9AsyncCom.OnCompleteEventHandler(OnReadRegistersComplete));

            return result;
        }

        /// <summary>
        /// Completion callback for the register read; redraws every member row from the data now
        /// held by the members.
        /// </summary>
        private void OnReadRegistersComplete(Object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            this.ShowReadRegistersHomeScreen(this.MembersFlexGrid);
        }

        /// <summary>
        /// Checks the address box and adjusts the count box limits to match. It returns false for
        /// null boxes, an odd address or an address outside 4710–4740, and true otherwise, even
        /// when the count had to be reduced.
        /// </summary>
        private bool ValidateRegisterAddress(C1.Win.C1InputPanel.InputNumericBox addressNumbox, C1.Win.C1InputPanel.InputNumericBox countNumbox)
        {
            bool result = false;

            if (addressNumbox == null || countNumbox == null)
            {
                return result;
            }

            int address = (int)addressNumbox.Value;
            int count = (int)countNumbox.Value;

            // Clear error text
            addressNumbox.ErrorText = string.Empty;
            result = true;

            // Evenness is checked first; an odd address sets its message and skips both the range
            // check and the count adjustment.
            if (address % 2 != 0)
            {
                result = false;
                addressNumbox.ErrorText = GetText(HKeyMsgRegAddressEven);
            }
            else
            {
                if (address < WSD9HomeScreenForm.DefaultModbusFloatRegisterAddress ||
                    address > WSD9HomeScreenForm.MaxModbusLongRegisterAddress)
                {
                    result = false;
                    // The range message is formatted with the box's Minimum and Maximum as {0} and
                    // {1}.
                    addressNumbox.ErrorText = string.Format(GetText(HKeyMsgRegAddressRange), addressNumbox.Minimum, addressNumbox.Maximum);
                }
                else
                {
                    // The maximum count runs to the end of the address's block. In the float block
                    // it is 2 + (4724 − address), so 4710 → 16, 4720 → 6 and 4724 → 2. In the long
                    // block it is 2 + (4740 − address), so 4726 → 16 and 4738 → 4.
                    if (address < WSD9HomeScreenForm.DefaultModbusLongRegisterAddress)
                    {
                        int maxCount = 2 + (WSD9HomeScreenForm.MaxModbusFloatRegisterAddress - address);
                        // An oversized count is first dropped to the minimum so the box never
                        // holds a value above a Maximum that is being lowered, then raised to the
                        // new limit: address 4720 with count 16 ends with Maximum 6 and count 6.
                        if (count > maxCount)
                        {
                            // Reset count to minimum
                            countNumbox.Value = countNumbox.Minimum;
                            // Decrement MaxValue
                            countNumbox.Maximum = maxCount;
                            // Set value to max
                            countNumbox.Value = maxCount;
                        }
                        else
                        {
                            // Only the limit changes here, which also raises it again, e.g. moving
                            // from 4720 back to 4710 restores Maximum 16.
                            countNumbox.Maximum = maxCount;
                        }
                    }
                    else
                    {
                        int maxCount = 2 + (WSD9HomeScreenForm.MaxModbusLongRegisterAddress - address);
                        if (count > maxCount)
                        {
                            // Reset count to minimum
                            countNumbox.Value = countNumbox.Minimum;
                            // Decrement MaxValue
                            countNumbox.Maximum = maxCount;
                            // Set value to max
                            countNumbox.Value = maxCount;
                        }
                        else
                        {
                            countNumbox.Maximum = maxCount;
                        }
                    }

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the same block-based limit as ValidateRegisterAddress but without an address
        /// range check. An odd count sets its message and returns false; any even count returns
        /// true, including after it was clamped to the limit.
        /// </summary>
        private bool ValidateRegisterCount(C1.Win.C1InputPanel.InputNumericBox addressNumbox, C1.Win.C1InputPanel.InputNumericBox countNumbox)
        {
            bool result = false;

            if (addressNumbox == null || countNumbox == null)
            {
                return result;
            }

            int address = (int)addressNumbox.Value;
            int count = (int)countNumbox.Value;

            // Clear error text
            countNumbox.ErrorText = string.Empty;
            result = true;

            if (count % 2 != 0)
            {
                result = false;
                countNumbox.ErrorText = GetText(HKeyMsgRegCountEven);
            }
            else
            {
                if (address < WSD9HomeScreenForm.DefaultModbusLongRegisterAddress)
                {
                    int maxCount = 2 + (WSD9HomeScreenForm.MaxModbusFloatRegisterAddress - address);
                    if (count > maxCount)
                    {
                        // Reset count to minimum
                        countNumbox.Value = countNumbox.Minimum;
                        // Decrement MaxValue
                        countNumbox.Maximum = maxCount;
                        // Set value to max
                        countNumbox.Value = maxCount;
                    }
                    else
                    {
                        countNumbox.Maximum = maxCount;
                    }
                }
                else
                {
                    int maxCount = 2 + (WSD9HomeScreenForm.MaxModbusLongRegisterAddress - address);
                    if (count > maxCount)
                    {
                        // Reset count to minimum
                        countNumbox.Value = countNumbox.Minimum;
                        // Decrement MaxValue
                        countNumbox.Maximum = maxCount;
                        // Set value to max
                        countNumbox.Value = maxCount;
                    }
                    else
                    {
                        countNumbox.Maximum = maxCount;
                    }
                }

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Redraws from data kept by the members after a register read. The value column gets
        /// DisplayItem.BaseValue as stored, since that column is typed object, and the unit column
        /// gets the member's ModbusUnit instead of the transmitter's unit text. It always returns
        /// true and does not auto-size the columns.
        /// </summary>
        private bool ShowReadRegistersHomeScreen(C1FlexGrid grid)
        {
            bool result = false;

            int rowIndex = grid.Rows.Fixed;

            result = true;
            foreach (WSD9HomeScreenMember member in HomeScreenMembers)
            {
                grid.SetData(rowIndex, (int)ColIdMembers.Name, member.DisplayItem.TitleForList);
                grid.SetData(rowIndex, (int)ColIdMembers.Value, member.DisplayItem.BaseValue);
                grid.SetData(rowIndex, (int)ColIdMembers.Unit, member.ModbusUnit);

                // Save the member class to the row
                grid.Rows[rowIndex].UserData = member;

                rowIndex++;
            }

            return result;
        }

        /// <summary>
        /// A double-click offers a unit list only in Modbus mode, only on data rows and only in the
        /// Unit column. A true result means a combo list was set, and the caller then starts
        /// editing that cell.
        /// </summary>
        private bool HandleDoubleClick(MouseEventArgs e)
        {
            bool result = false;

            if (Protocol != Protocols.Modbus)
            {
                return result;
            }

            HitTestInfo hit = MembersFlexGrid.HitTest(e.Location);

            if (hit.Row < MembersFlexGrid.Rows.Fixed || hit.Row >= MembersFlexGrid.Rows.Count)
            {
                return result;
            }

            if (hit.Column == MembersFlexGrid.Cols.Fixed + (int)ColIdMembers.Unit)
            {
                result = HandleUnitDoubleClick(MembersFlexGrid, hit.Row, hit.Column);
            }

            return result;
        }

        /// <summary>
        /// Builds the Unit column's drop-down for one row. The old list is cleared first, so a row
        /// whose member or dimension lookup fails does not show another row's units. The dimension
        /// comes from the display item's first variable, and DimensionID 0 counts as having no
        /// dimension.
        /// </summary>
        private bool HandleUnitDoubleClick(C1.Win.C1FlexGrid.C1FlexGrid grid, int row, int column)
        {
            bool result = false;

            if (grid == null)
            {
                return result;
            }

            if (row < grid.Rows.Fixed || row >= grid.Rows.Count)
            {
                return result;
            }

            if (column < grid.Cols.Fixed || column >= grid.Cols.Count)
            {
                return result;
            }

            // Clear previous combolist
            grid.Cols[column].ComboList = string.Empty;

            WSD9HomeScreenMember member = grid.Rows[row].UserData as WSD9HomeScreenMember;
            if (member == null || member.DisplayItem == null)
            {
                return result;
            }

            WSD9Dimension dimension = member.Transmitter.Dimensions.GetDimension(member.DisplayItem.Variables[0].Dimension);
            if (dimension == null || dimension.DimensionID == 0)
            {
                return result;
            }

            // Unit titles are joined with '|', the separator C1FlexGrid expects in ComboList, e.g.
            // kg, g and t give "kg|g|t"; an empty list leaves the result false.
            StringBuilder stringUnits = new StringBuilder();
            foreach (TelsaVan.WSD9Unit unit in dimension.Units)
            {
                if (stringUnits.Length == 0)
                {
                    stringUnits.Append(unit.Title);
                }
                else
                {
                    stringUnits.AppendFormat("|{0}", unit.Title);
                }
            }

            if (stringUnits.Length > 0)
            {
                grid.Cols[column].ComboList = stringUnits.ToString();
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Runs after a cell edit and passes only Modbus-mode edits of the Unit column on data rows
        /// to SaveUnit.
        /// </summary>
        private bool SaveEditedValue(RowColEventArgs e)
        {
            bool result = false;

            if (Protocol != Protocols.Modbus)
            {
                return result;
            }

            if (e.Row < MembersFlexGrid.Rows.Fixed || e.Row >= MembersFlexGrid.Rows.Count)
            {
                return result;
            }

            if (e.Col == MembersFlexGrid.Cols.Fixed + (int)ColIdMembers.Unit)
            {
                result = SaveUnit(MembersFlexGrid, e.Row, e.Col);
            }

            return result;
        }

        /// <summary>
        /// Copies the edited cell text into the row's member. The change lives only in memory until
        /// SaveModbusSettings writes all units on close, and ShowReadRegistersHomeScreen displays
        /// it after the next register read.
        /// </summary>
        private bool SaveUnit(C1.Win.C1FlexGrid.C1FlexGrid grid, int row, int column)
        {
            bool result = false;

            if (grid == null)
            {
                return result;
            }

            if (row < grid.Rows.Fixed || row >= grid.Rows.Count)
            {
                return result;
            }

            if (column < grid.Cols.Fixed || column >= grid.Cols.Count)
            {
                return result;
            }

            WSD9HomeScreenMember member = grid.Rows[row].UserData as WSD9HomeScreenMember;
            if (member == null || member.DisplayItem == null)
            {
                return result;
            }

            member.ModbusUnit = grid[row, column].ToString();

            result = true;

            return result;
        }


        /// <summary>
        /// In BMIMassmeter mode members are fetched and the grid is redrawn right away. In Modbus
        /// mode only the register read is started with the current box values, and the redraw
        /// follows in OnReadRegistersComplete. Focus then moves to the grid.
        /// </summary>
        private void RefreshButton_Click(object sender, EventArgs e)
        {
            if (this.Protocol == Protocols.BMIMassmeter)
            {
                UpdateHomeScreenMembers();
                ShowHomeScreenMembers(MembersFlexGrid);
            }
            else
            {
                ReadModbusRegisters((Int32)RegisterAddressNumBox.Value, (Int32)RegisterCountNumBox.Value);
            }

            MembersFlexGrid.Focus();
        }
        #endregion

        /// <summary>
        /// Each address change recomputes the count box Maximum, so changing the address can also
        /// lower the count value.
        /// </summary>
        private void RegisterAddressNumBox_ValueChanged(object sender, EventArgs e)
        {
            ValidateRegisterAddress(RegisterAddressNumBox, RegisterCountNumBox);
        }

        /// <summary>
        /// Re-checks evenness and the block limit whenever the count changes.
        /// </summary>
        private void RegisterCountNumBox_ValueChanged(object sender, EventArgs e)
        {
            ValidateRegisterCount(RegisterAddressNumBox, RegisterCountNumBox);
        }

        /// <summary>
        /// Editing starts only when HandleDoubleClick has set a unit list, at the cell found by
        /// hit-testing the same mouse position.
        /// </summary>
        private void MembersFlexGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Handle combobox
            if (HandleDoubleClick(e))
            {
                // Automatically start editing cell
                HitTestInfo hitTest = MembersFlexGrid.HitTest(e.Location);
                MembersFlexGrid.StartEditing(hitTest.Row, hitTest.Column);
            }
        }

        /// <summary>
        /// Keeps the member's Modbus unit in step with the value just chosen in the grid.
        /// </summary>
        private void MembersFlexGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            SaveEditedValue(e);
        }
    }
}
