/*
 * Lets the user edit one transmitter, or set up a new one, in a dialog whose controls map to the
 * object's name, type, address, protocol and serial port settings. The constructors store the
 * explorer, mode and transmitter, apply theme and localized text, and refresh the global COM port
 * list; ShowTransmitter then fills every control while mFormLoad is set, so the ChangeCommitted
 * handlers ignore changes made by code. Choosing another type makes ChangeTxmType replace
 * mTransmitter with a new instance from the parent collection, and choosing another protocol
 * switches the active protocol; both detach and re-attach the explorer's event handlers around the
 * change. SaveTransmitter copies control values back into the object and runs both on OK and
 * before a connection test. The test starts AutoConnect with progress callbacks, and mConnecting
 * blocks closing the form until OnAutoConnectComplete clears it.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

using C1.Win.C1Input;
using C1.Win.C1InputPanel;
using C1.Win.C1Themes;
using C1.Win.C1Sizer;

using TelsaVan;

namespace WinSD9
{
    #region class TxmEditor

    /// <summary>
    /// TxmEditor provides a simple user interface for editing  WSD9 transmitter  information. 
    /// It is launched by the Transmitter folder in the <seealso cref="WinSD9TxmExplorer">Explorer</seealso> or 
    /// by  the add transmitter icon on the <seealso cref="HomeAndDMXDisplayTab">home ribbon tab</seealso>.
    /// </summary>
    public partial class TxmEditor : TelsaVan.ChildRibbonForm // Form
    {
        #region nested types

        /// <summary>
        /// TxmEditorModeEnum indicates whether form is used to edit an existing transmitter  or  add new one.
        /// </summary>
        public enum TxmEditorModeEnum
        {
            /// <summary>
            /// When  <tt>mode == TxmEditorModeEnum.Edit</tt>, the main area of the window is titled <b>Edit transmitter</b> 
            /// and the editor expects that a valid  transmitter object is passed as the sole argument to the editor constructor. 
            /// </summary>
            Edit = 0,
            /// <summary>
            /// When  <tt>mode == TxmEditorModeEnum.AddNew</tt>, the main area of the window is titled <b>Add new transmitter</b> 
            /// and the editor expects that a valid  transmitter object as well as current mode are passed as arguments to the editor constructor. 
            /// </summary>
            AddNew = 1
        }

        #endregion

        #region reference variables

        /// <summary>
        /// Explorer that owns the transmitter event handlers; the editor asks it to detach and
        /// re-attach them whenever the transmitter object or its active protocol is swapped.
        /// </summary>
        private WinSD9TxmExplorer mAccess;
        #endregion

        #region variables

        /// <summary>
        /// True while controls are filled by code. The type, protocol and parity ChangeCommitted
        /// handlers return at once while it is set, so rebinding a combo box cannot start a type or
        /// protocol change.
        /// </summary>
        bool mFormLoad;
        /// <summary>
        /// The object being edited. ChangeTxmType can replace it with a new instance, so results
        /// must be read back through the Transmitter property.
        /// </summary>
        IWSD9Transmitter mTransmitter;
        /// <summary>
        /// In the code here, the mode only selects which localized title SetLanguage shows.
        /// </summary>
        TxmEditorModeEnum mMode;
        /// <summary>
        /// Set by FindTransmitter and cleared in OnAutoConnectComplete; while true, Cancel aborts
        /// the auto-connect instead of closing and FormClosing refuses to close.
        /// </summary>
        bool mConnecting;

        #endregion
        #region constructors - destructor

        /// <summary>
        /// Constructs a new instance of TxmEditor.
        /// This constructor use the mode 
        /// <tt>Edit == mode</tt>.
        /// </summary>
        public TxmEditor(WinSD9TxmExplorer access, IWSD9Transmitter transmitter)
        {
            // Must run first, because every later step touches controls that it creates.
            InitializeComponent();

            mAccess = access;
            mMode = TxmEditorModeEnum.Edit;
            mTransmitter = transmitter;
            // Starts false and is set true only by ChangeTxmType once a replacement instance
            // exists.
            TransmitterTypeChanged = false;

            // Sets culture and localized captions before ShowTransmitter fills in values.
            ChangeTheme();

            // The progress label and bar stay hidden until OnAutoConnectStarted shows them.
            lblState.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
            pgbState.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
            // Refreshes the global port collection before GetTxmComPorts reads its installed and
            // available counts and binds to it.
            WinSD9Globals.ComPorts.CheckPorts();
            ShowTransmitter();
        }

        /// <summary>
        /// Constructs a new instance of TxmEditor.
        /// </summary>
        public TxmEditor(WinSD9TxmExplorer access, IWSD9Transmitter transmitter, TxmEditorModeEnum mode)
        {
            InitializeComponent();

            mAccess = access;
            // Unlike the two-argument constructor, the caller picks the mode; any value other than
            // Edit gets the new-transmitter title.
            mMode = mode;
            mTransmitter = transmitter;
            TransmitterTypeChanged = false;

            ChangeTheme();

            lblState.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
            pgbState.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
            WinSD9Globals.ComPorts.CheckPorts();
            ShowTransmitter();
        }

        #endregion
        #region Localization and visual style

        /// <summary>
        /// Section name under which SetLanguage and the message code look up every key below
        /// through Localizer.GetText.
        /// </summary>
        public const String HSecTxmEditor = "TxmEditor";
        public const String HkeyFormTitleNew = "formTitleNew";
        const String HkeyFormTitle = "formTitle";  // varies with mode; on creation being used as format string
        const String HkeygboxTxm = "gboxTxm";
        const String HkeylblTxmName = "lblTxmName";
        const String HkeylblTxmType = "lblTxmType";
        const String HkeylblTxmCA = "lblTxmCA";
        const String HkeylblTxmProtocol = "lblTxmProtocol";
        const String HkeygboxTxmComSettings = "gboxTxmComSettings";
        const String HkeylblTxmComPort = "lblTxmComPort";
        const String HkeylblTxmComSettings = "lblTxmComSettings";
        const String HkeybutTxmTest = "butTxmTest";

        const String HkeylblComParity = "lblComParity";
        const String HkeylblComEndianness = "lblComEndianness";
        const String HkeylblComStopBits = "lblComStopBits";

        // used in message statements
        const String HkeyErrPortocolNA = "errPortocolNA";
        /// <summary>
        /// Format text that receives the installed port count as {0} and the available port count
        /// as {1}.
        /// </summary>
        const String HkeyErrNoCommPort = "errNoCommPort";
        const String HkeyErrComPortNA = "errComPortNA";
        const String HkeyErrBaudRateNA = "errBaudRateNA";
        const String HkeyErrTxmNotConnected = "errTxmNotConnected";
        const String HkeyErrTxmConnected = "errTxmConnected";
        const String HkeyErrItemsAlreadyAdded = "errItemsAlreadyAdded";
        /// <summary>
        /// Format text that receives the full type name as {0} and a bold DLL name built in
        /// ChangeTxmType as {1}.
        /// </summary>
        const String HkeyErrTxmNotCreated = "errTxmNotCreated";
        const String HKeyErrProtocolNotCreated = "errProtocolNotCreated";

        public const String HKeyHelpMain = "HelpMain";
        
        /// <summary>
        /// Title key depends on mode: Edit uses formTitle and every other mode uses formTitleNew.
        /// OK and Cancel captions come from the shared Application section, not from this form's
        /// section.
        /// </summary>
        void SetLanguage()
        {
            if (TxmEditorModeEnum.Edit == mMode)
                Text = WinSD9Globals.Localizer.GetText(HSecTxmEditor, HkeyFormTitle);
            else
                Text = WinSD9Globals.Localizer.GetText(HSecTxmEditor,HkeyFormTitleNew );

            gboxTransmitter.Text = WinSD9Globals.Localizer.GetText(HSecTxmEditor , HkeygboxTxm);
            lblTxmName.Text = WinSD9Globals.Localizer.GetText(HSecTxmEditor , HkeylblTxmName );
            lblTxmType.Text = WinSD9Globals.Localizer.GetText(HSecTxmEditor , HkeylblTxmType );
            lblTxmCA.Text = WinSD9Globals.Localizer.GetText(HSecTxmEditor , HkeylblTxmCA );
            lblTxmProtocol.Text = WinSD9Globals.Localizer.GetText(HSecTxmEditor , HkeylblTxmProtocol );

            gboxCommunication.Text = WinSD9Globals.Localizer.GetText(HSecTxmEditor , HkeygboxTxmComSettings );
            lblComPort.Text = WinSD9Globals.Localizer.GetText(HSecTxmEditor , HkeylblTxmComPort );
            lblComSettings.Text = WinSD9Globals.Localizer.GetText(HSecTxmEditor , HkeylblTxmComSettings );

            lblComParity.Text = WinSD9Globals.Localizer.GetText(HSecTxmEditor, HkeylblComParity);
            lblComEndianness.Text = WinSD9Globals.Localizer.GetText(HSecTxmEditor, HkeylblComEndianness);
            lblComStopBits.Text = WinSD9Globals.Localizer.GetText(HSecTxmEditor, HkeylblComStopBits);

            butTxmTest.Text = WinSD9Globals.Localizer.GetText(HSecTxmEditor , HkeybutTxmTest );

            butOK.Text = WinSD9Globals.Localizer.GetText("Application" , "butOK" );
            butCancel.Text = WinSD9Globals.Localizer.GetText("Application", "butCancel");
		}
		/// <summary>
		/// Applies the configured window theme, then localizes captions through SetLanguage.
		/// </summary>
		private void ChangeTheme()
        {
            // update theme...
            WinSD9Globals.Settings.SetWindowTheme(this);
            // Replaces CurrentCulture for the whole calling thread, not just this form, so number
            // and date formatting elsewhere on that thread follows the configured UI culture from
            // here on.
            System.Threading.Thread.CurrentThread.CurrentCulture =
            new System.Globalization.CultureInfo(WinSD9Globals.Settings.UICultureName);
            SetLanguage();
        }

        #endregion

        #region GUI handling

        /// <summary>
        /// Fills the form from mTransmitter in a fixed order: type list, address range and value,
        /// protocols, ports, baud rates, connection icon, then the Modbus lists. Visibility is
        /// worked out last, after mFormLoad is cleared, from the protocol and parity now selected.
        /// </summary>
        private void ShowTransmitter()
        {
            // Keeps the ChangeCommitted handlers from treating the bindings below as user choices.
            mFormLoad = true;
 
            txtTxmName.Text = mTransmitter.Title;
            
            GetTxmTypes(mTransmitter);

            // Range is set before Value so that the clamp below compares against the transmitter's
            // own limits.
            nudTxmCA.Minimum = mTransmitter.GetCommAddressMin();

            nudTxmCA.Maximum = mTransmitter.GetCommAddressMax();
            // An address outside the range falls back to the minimum; for example, with range 1 to
            // 247 and a stored address of 0, the box shows 1.
            if (nudTxmCA.Minimum <= mTransmitter.ComAddress &&
                nudTxmCA.Maximum >= mTransmitter.ComAddress)
            {
                nudTxmCA.Value = mTransmitter.ComAddress;
            }
            else
            {
                nudTxmCA.Value = nudTxmCA.Minimum;
            }

            WSD9Transmitters transmitters = this.Transmitter.Parent;

            if (null != transmitters)
            {
                // If the parent collection rejects the address, the first valid one is shown
                // instead; the transmitter itself keeps its old address until SaveTransmitter
                // writes the box back.
                if (false == transmitters.IsValidCommunicationAddress(this.Transmitter))
                {
                    nudTxmCA.Value = (decimal)transmitters.GetFirstValidCommunicationAddress(this.Transmitter);
                }
            }

            GetTxmProtocols(mTransmitter);

            GetTxmComPorts(mTransmitter);
            GetTxmBaudRates(mTransmitter);

            ShowTxmConnectedIcon(mTransmitter);

            GetTxmlParities(mTransmitter);
            GetTxmEndianness(mTransmitter);
            GetTxmStopBits(mTransmitter);
            mFormLoad = false;

            this.HandleModbusControlsVisibility();
        }

        /// <summary>
        /// Special MODBUS RTU transmitter handlings: Combo boxes for Parity, Endianness and StopBits etc.
        /// </summary>
        void HandleModbusControlsVisibility()
        {
            // Both start collapsed, so parity, endianness and stop bits appear only for the Modbus
            // protocol.
            Visibility vis = Visibility.Collapsed;
            Visibility visStopBit = Visibility.Collapsed;

            if (null != this.cmbTxmProtocol.SelectedValue)
            {
                IWSD9Protocol pro = this.cmbTxmProtocol.SelectedItem as IWSD9Protocol;
                // Modbus is detected by comparing the runtime full type name of the selected
                // protocol with a fixed string, so only that exact class qualifies.
                if ((null != pro) &&(pro.GetType().FullName.Equals("BrivaNo.WSD9ProtocolModBus")))
                {
                    vis = Visibility.Visible;

                    if (null != this.cmbComParity.SelectedItem)
                    {
                        WSD9ListElement e = this.cmbComParity.SelectedItem as WSD9ListElement;
                        // Stop bits are offered only when the selected parity element's Value
                        // converts to 0, which is the case where SaveTransmitter keeps a user
                        // stop-bit choice.
                        if ((null !=e) &&(0 == WSD9Utility.lsCInt(e.Value)))
                        {
                            visStopBit = Visibility.Visible;
                        }
                    }
                }
            }

            this.lblComParity.Visibility = vis;
            this.cmbComParity.Visibility = vis;
            this.lblComEndianness.Visibility = vis;
            this.cmbComEndianness.Visibility = vis;

            this.lblComStopBits.Visibility = visStopBit;
            this.cmbComStopBits.Visibility = visStopBit;
        }

        /// <summary>
        /// Rebuilds the stop-bit list from two fixed options and selects the one matching the
        /// transmitter. Returns false only for a null transmitter.
        /// </summary>
        bool GetTxmStopBits(IWSD9Transmitter transmitter)
        {
            bool success = false;
            if (null == transmitter)
                return success;

            this.cmbComStopBits.Items.Clear();
            // DataSource is cleared so that items can be added directly instead of through
            // binding.
            this.cmbComStopBits.DataSource= null;

            // Order matters: SaveTransmitter maps index 0 to One and index 1 to Two and ignores
            // the Tag values.
            InputOption one = new InputOption("1");
            one.Tag = StopBits.One;
            this.cmbComStopBits.Items.Add(one);

            InputOption two = new InputOption("2");
            two.Tag = StopBits.Two;
            this.cmbComStopBits.Items.Add(two);

            // All four StopBits values are covered: None, One and OnePointFive show as "1", and
            // Two shows as "2".
            switch (transmitter.ComStopBits)
            {
                case System.IO.Ports.StopBits.None:
                case System.IO.Ports.StopBits.One:
                case System.IO.Ports.StopBits.OnePointFive:
                    {
                        this.cmbComStopBits.SelectedIndex = 0;
                        break;
                    }
                case System.IO.Ports.StopBits.Two:
                    {
                        this.cmbComStopBits.SelectedIndex = 1;
                        break;
                    }
            }

            success = true;

            return success;
        }

        /// <summary>
        /// Set the endianness mode- list for this transmitter in UI combo box.
        /// </summary>
        /// <param name="transmitter">The transmitter.</param>
        /// <returns></returns>
        bool GetTxmEndianness( IWSD9Transmitter transmitter)
        {
            bool success = false;
            if (null == transmitter)
                return success;
            cmbComEndianness.DataSource = null;

            // Endianness choices come from the transmitter's own list store; if that list is
            // absent, the combo stays unbound and the method returns false.
            WSD9List lst = transmitter.Lists.GetList("MODBUS_ENDIANNESS");
            if (null == lst)
                return success;

            cmbComEndianness.DataSource = lst.ListElements;
            cmbComEndianness.DisplayMember = "Title";
            cmbComEndianness.ValueMember = "ElementID";
            try
            {
                // Selection is positional: the enum's integer value is used as the list index, so
                // value 1 selects the second element. If the assignment throws, the selection is
                // cleared and false is returned.
                cmbComEndianness.SelectedIndex = (int)transmitter.Endianness;

                success = true;
            }
            catch
            {
                cmbComEndianness.SelectedIndex = -1;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Same pattern as GetTxmEndianness, using the MODBUS_PARITY list. Loading selects by index
        /// but SaveTransmitter reads the element's Value, so a parity survives a load and save
        /// unchanged only when the element at index n has Value n.
        /// </summary>
        bool GetTxmlParities(IWSD9Transmitter transmitter)
        {
            bool success = false;
            if (null == transmitter)
                return success;

            cmbComParity.DataSource= null;

            WSD9List lst = transmitter.Lists.GetList("MODBUS_PARITY");
            if (null == lst)
                return success;

            this.cmbComParity.DataSource = lst.ListElements;
            cmbComParity.DisplayMember = "Title";
            cmbComParity.ValueMember = "ElementID";
            try
            {
                cmbComParity.SelectedIndex = (int)transmitter.Parity;

                success = true;
            }
            catch
            {
                cmbComParity.SelectedIndex = -1;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Binds the parent's display list of transmitter types, whose values are full type names,
        /// and selects this transmitter's runtime type. ChangeTxmType later passes the selected
        /// name to CreateInstance. Returns false when there is no parent or the parent has no
        /// AvailableTransmitters.
        /// </summary>
        bool GetTxmTypes(IWSD9Transmitter transmitter)
        {
            bool success = false;

            // Cleared before the null check so that a null transmitter leaves an empty list.
            cmbTxmType.Items.Clear();
            if (null == transmitter)
                return success;

            WSD9Transmitters transmitters = transmitter.Parent;

            if ((null == transmitters) || (null == transmitters.AvailableTransmitters))
                return success;

            cmbTxmType.Items.Clear();
            cmbTxmType.DataSource = transmitters.GetDisplayList();
            cmbTxmType.DisplayMember = "DisplayMember";
           
            cmbTxmType.ValueMember = "ValueMember";
            

            try
            {
                // Matches on the full runtime type name; if the assignment throws, the selection
                // is cleared and false is returned.
                cmbTxmType.SelectedValue = transmitter.GetType().FullName;
                success = true;
            }
            catch
            {
                cmbTxmType.SelectedIndex = -1;
            }

            return success;
        }

        /// <summary>
        /// Binds the transmitter's protocol collection, shown by Name and keyed by Index, and
        /// selects the active protocol. ChangeTxmProtocol reads that Index back from SelectedValue.
        /// </summary>
        bool GetTxmProtocols(IWSD9Transmitter transmitter)
        {
            bool success = false;
            cmbTxmProtocol.DataSource = null;
            if (null == transmitter)
                return success;

            cmbTxmProtocol.DataSource = transmitter.Protocols;

            cmbTxmProtocol.DisplayMember = "Name";
            cmbTxmProtocol.ValueMember = "Index";

            try
            {
                cmbTxmProtocol.SelectedValue = transmitter.Protocols.Active.Index;
                success = true;
            }
            catch
            {
                cmbTxmType.SelectedIndex = -1;
            }
            
            return success;
        }
        

        /// <summary>
        /// With no installed or no available port, only an error naming both counts is shown and
        /// the combo is not rebound. Otherwise the global port collection is bound, shown by
        /// PortName and keyed by PortIndex.
        /// </summary>
        bool GetTxmComPorts( IWSD9Transmitter txm)
        {
            bool success = false;
            String s = string.Empty;

            if ((0 == WinSD9Globals.ComPorts.InstalledPortCount) ||
                (0 == WinSD9Globals.ComPorts.AvailablePortCount))
            {
                SolsaVio.HtmlMessageBox html = new SolsaVio.HtmlMessageBox(WinSD9Globals.Localizer.GetText("Application","butMsgBoxButtonNames"));
                
                s = string.Format(WinSD9Globals.Localizer.GetText(HSecTxmEditor, HkeyErrNoCommPort), 
                    WinSD9Globals.ComPorts.InstalledPortCount ,WinSD9Globals.ComPorts.AvailablePortCount);
                

                html.Show(this, s,
                    System.Windows.Forms.Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            else
            {
                try
                {
                    this.cmbComPort.Items.Clear();
                    // The old binding and selection are dropped before rebinding to the refreshed
                    // collection.
                    this.cmbComPort.DataSource = null;
                    this.cmbComPort.SelectedIndex = -1;
                    this.cmbComPort.DataSource = WinSD9Globals.ComPorts;
                    cmbComPort.DisplayMember = "PortName";
                    cmbComPort.ValueMember = "PortIndex";
                    // The stored port name is turned into a number by removing "COM": "COM3"
                    // becomes 3, which is matched against PortIndex.
                    cmbComPort.SelectedValue =WSD9Utility.lsCInt(txm.ComPort.Replace("COM", ""));

                    success = true;
                }
                catch
                {
                    SolsaVio.HtmlMessageBox html = new SolsaVio.HtmlMessageBox(WinSD9Globals.Localizer.GetText("Application","butMsgBoxButtonNames"));
                    s = string.Format(WinSD9Globals.Localizer.GetText(HSecTxmEditor, HkeyErrComPortNA), txm.ComPort);
                    html.Show(this, s,
                        System.Windows.Forms.Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // After a failure the message names the stored port, and the first port in the
                    // list is selected as a fallback.
                    cmbComPort.SelectedIndex = 0;
                }
            }
            
            return success;            
        }

        /// <summary>
        /// Binds the transmitter's BaudRates using each entry's Value for both display and key,
        /// then selects the stored BaudRate; on an exception it shows an error naming that rate. It
        /// runs again after a type or protocol change so that the list is read from the current
        /// object.
        /// </summary>
        bool GetTxmBaudRates(IWSD9Transmitter txm)
        {
            bool success = false;
            try
            {
                this.cmbComSettings.Items.Clear();
                this.cmbComSettings.DataSource = null;
                this.cmbComSettings.SelectedIndex = -1;
                this.cmbComSettings.DataSource = txm.BaudRates;
                cmbComSettings.DisplayMember = "Value";
                cmbComSettings.ValueMember = "Value";
                cmbComSettings.SelectedValue = txm.BaudRate;
            }
            catch
            {
                SolsaVio.HtmlMessageBox html = new SolsaVio.HtmlMessageBox(WinSD9Globals.Localizer.GetText("Application","butMsgBoxButtonNames"));
                String s = string.Format(WinSD9Globals.Localizer.GetText(HSecTxmEditor, HkeyErrBaudRateNA), txm.BaudRate);
                
                html.Show(this, s,
                        System.Windows.Forms.Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);                
                
            }
            return success;
        }

        /// <summary>
        /// The icon reflects Connected at the moment of the call; it is refreshed at load and after
        /// each auto-connect.
        /// </summary>
        void ShowTxmConnectedIcon(IWSD9Transmitter txm)
        {
            if (true == txm.Connected)
                butTxmTest.Image = Properties.Resources.connect;
            else
                butTxmTest.Image = Properties.Resources.connectNot;
        }

        /// <summary>
        /// Writes the control values into the transmitter first, so AutoConnect starts from what
        /// the user entered. It then disables both groups, sets mConnecting, subscribes the two
        /// progress handlers and returns whatever AutoConnect returns. The handlers are removed
        /// again in OnAutoConnectComplete.
        /// </summary>
        bool FindTransmitter()
        {
            bool success = false;
            if (null == mTransmitter)
                return success;

            if (true == SaveTransmitter())
            {
                gboxTransmitter.Enabled = false;
                gboxCommunication.Enabled = false;

                mConnecting = true;

                mTransmitter.OnAutoConnectStarted += OnAutoConnectStarted;
                mTransmitter.OnAutoConnecting += OnAutoConnecting;
                success = mTransmitter.AutoConnect(WinSD9Globals.ComPorts, OnAutoConnectComplete);
                
            }
            return success;
        }

        /// <summary>
        /// Resets the progress bar to the range 0 to StepMax and shows it with an empty status
        /// label.
        /// </summary>
        void OnAutoConnectStarted(Object Sender, WSD9AutoConnectEventArgs args)
        {
            this.pgbState.Minimum = 0;
            this.pgbState.Maximum = args.StepMax;
            this.pgbState.Value = 0;
            this.lblState.Text = string.Empty;
            this.lblState.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
            this.pgbState.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
        }

        void OnAutoConnecting(Object Sender, WSD9AutoConnectEventArgs args)
        {
            // Each step moves the bar to the current step number and shows the port settings being
            // tried.
            this.pgbState.Value = args.Step;

            this.lblState.Text = args.ComSettings;
         }

        /// <summary>
        /// Displays a message after the connection attempt has finished:
        /// whether connection has been established or not.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnAutoConnectComplete(object sender, TelsaVan.WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // The flag is cleared first so that Cancel and closing work normally again; the
            // progress handlers are unsubscribed so the next test can add them once more.
            this.mConnecting = false;
            mTransmitter.OnAutoConnecting -= OnAutoConnecting;
            mTransmitter.OnAutoConnectStarted -= OnAutoConnectStarted;
            this.lblState.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
            this.pgbState.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;

            String s = string.Empty;

            // AutoConnect may have changed the transmitter's port and rate, so both combos
            // reselect them, with the port parsed the same way as in GetTxmComPorts.
            this.cmbComSettings.SelectedValue = mTransmitter.BaudRate;
            this.cmbComPort.SelectedValue = TelsaVan.WSD9Utility.lsCInt(mTransmitter.ComPort.Replace("COM", ""));

            // Only an Ok result counts as success and shows the title, port and rate; every other
            // result shows the not-connected error.
            if (WSD9ComHistoryEntry.ComErrorEnum.Ok == e.Result)
            {
                SolsaVio.HtmlMessageBox html = new SolsaVio.HtmlMessageBox(WinSD9Globals.Localizer.GetText("Application","butMsgBoxButtonNames"));
                s = string.Format(WinSD9Globals.Localizer.GetText(HSecTxmEditor, HkeyErrTxmConnected),
                mTransmitter.Title, mTransmitter.ComPort, mTransmitter.BaudRate);

                html.Show(this, s,
                System.Windows.Forms.Application.ProductName,
                MessageBoxButtons.OK, MessageBoxIcon.Information);

            }


            else
            {
                SolsaVio.HtmlMessageBox html = new SolsaVio.HtmlMessageBox(WinSD9Globals.Localizer.GetText("Application","butMsgBoxButtonNames"));
                s = WinSD9Globals.Localizer.GetText(HSecTxmEditor, HkeyErrTxmNotConnected);
                html.Show(this, s,
                System.Windows.Forms.Application.ProductName,
                MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
 
            // Re-enables the groups that FindTransmitter disabled before the attempt.
            gboxTransmitter.Enabled = true;
            gboxCommunication.Enabled = true;

            ShowTxmConnectedIcon(mTransmitter);
        }
        #endregion

        #region Transsmitter interaction

         /// <summary>
         /// Copies name, address, port and baud rate into mTransmitter, then handles Modbus parity,
         /// stop bits and endianness or forces one stop bit for other protocols. Parity, stop bits
         /// and endianness are assigned only when they differ from the current value. Returns false
         /// only when there is no transmitter.
         /// </summary>
         bool SaveTransmitter()
        {
            bool success = false;

            if (null == mTransmitter)
                return success;

            mTransmitter.Title = this.txtTxmName.Text.Trim();
            mTransmitter.ComAddress = (int)nudTxmCA.Value;
            if (null != cmbComPort.SelectedValue)
                mTransmitter.ComPort = this.cmbComPort.Text;
            if (null != cmbComSettings.SelectedValue)
            {
                // SelectedValue is the baud entry's Value, converted to an integer through its
                // string form.
                mTransmitter.BaudRate = WSD9Utility.lsCInt( this.cmbComSettings.SelectedValue.ToString());
            }
            // With no protocol selected, stop bits, parity and endianness are left unchanged.
            if (null != cmbTxmProtocol.SelectedValue)
            {
                IWSD9Protocol protocol = this.cmbTxmProtocol.SelectedItem as IWSD9Protocol;
                if (null != protocol)
                {
                    if (protocol.GetType().FullName.Equals("BrivaNo.WSD9ProtocolModBus") )
                    {
                        if (null != this.cmbComParity.SelectedItem)
                        {
                            WSD9ListElement e = this.cmbComParity.SelectedItem as WSD9ListElement;
                            if (null != e)
                            {
                                // Parity comes from the list element's Value, cast to ComParity,
                                // not from the combo index.
                                ComParity p = (ComParity)WSD9Utility.lsCInt(e.Value);

                                if (mTransmitter.Parity != p)
                                    mTransmitter.Parity = p;

                                if (p == ComParity.None)  // if NO parity, then we have two stop bit options
                                {
                                    // With no stop-bit selection (index -1), the transmitter keeps
                                    // its current stop bits.
                                    if (-1 < this.cmbComStopBits.SelectedIndex)
                                    {
                                        StopBits q = StopBits.One;

                                        // Index 0 means One and index 1 means Two, matching the
                                        // order built by GetTxmStopBits.
                                        switch (this.cmbComStopBits.SelectedIndex)
                                        {
                                            case 0:
                                                {
                                                    q = StopBits.One;
                                                    break;
                                                }
                                            case 1:
                                                {
                                                    q = StopBits.Two;
                                                    break;
                                                }
                                        }

                                        if (mTransmitter.ComStopBits != q)
                                            this.mTransmitter.ComStopBits = q;
                                    }
                                }
                                // there are only ONE stop bit allowed when parity bit is included in protocol
                                else
                                {
                                    if (mTransmitter.ComStopBits != StopBits.One)
                                        this.mTransmitter.ComStopBits = StopBits.One;

                                }
                            }
                        }

                        if (null != this.cmbComEndianness.SelectedItem)
                        {
                            WSD9ListElement e = this.cmbComEndianness.SelectedItem as WSD9ListElement;
                            if (null != e)
                            {
                                // Endianness is also taken from the element's Value, while
                                // GetTxmEndianness selects by index.
                                ComEndianness endian = (ComEndianness)WSD9Utility.lsCInt(e.Value);

                                if (mTransmitter.Endianness != endian)
                                    mTransmitter.Endianness = endian;
                            }
                        }
                    }
                    else
                    {  // NOT a Modbus protocol means one stop bit
                        if (this.mTransmitter.ComStopBits != StopBits.One)
                            this.mTransmitter.ComStopBits = StopBits.One;
                    }
                }
            }

            success = true;
            return success;
        }

        /// <summary>
        /// Does nothing and returns false when the selected type name equals TxmTypeName. Otherwise
        /// it asks the parent collection for a new instance of the selected type and moves the
        /// editor onto it.
        /// </summary>
        bool ChangeTxmType()
        {
            bool success = false;

            if (null == mTransmitter)
                return success;

            WSD9Transmitters transmitters = mTransmitter.Parent;

            if (null == transmitters)
                return success;

            // Rebinding the protocol and baud combos below must not fire the change handlers.
            mFormLoad = true;

            if (((String)cmbTxmType.SelectedValue).ToString() != mTransmitter.TxmTypeName)
            {
                // transmitter class type changed 
                // so create a new instance mTransmitter using the type name on the combo box
                IWSD9Transmitter newTransmitter = transmitters.CreateInstance(((String)cmbTxmType.SelectedValue).ToString());
                if (null == newTransmitter)
                {
                    // The DLL name in the message is the second dot-separated part of the type
                    // name: "A.B.C" gives "<b>B.dll</b>".
                    String[] strArr = ((String)cmbTxmType.SelectedValue).ToString().Split('.');
                    String dllName = string.Format("<b>{0}.dll</b>", strArr[1]);
                    String s = string.Format(WinSD9Globals.Localizer.GetText(HSecTxmEditor, HkeyErrTxmNotCreated), ((String)cmbTxmType.SelectedValue).ToString(), dllName);
                    
                    s = s.Replace("\r\n", "<br />");
                    SolsaVio.HtmlMessageBox html = new SolsaVio.HtmlMessageBox(WinSD9Globals.Localizer.GetText("Application","butMsgBoxButtonNames"));
                    html.Show(this, s,
                    System.Windows.Forms.Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                    mFormLoad = false;
                    return false;
                }

                // The old object's Index and the changed flag are kept in public properties so
                // that whoever opened the dialog can read them.
                this.TransmitterTypeChanged = true;
                this.TransmitterIndex = mTransmitter.Index;

                // Handlers are detached while the old reference is still held, then attached to
                // the new object after it has loaded.
                mAccess.DetachTxmEventHandlers(mTransmitter);
                mTransmitter = newTransmitter;
                
                // Loads the new instance before its protocols and baud rates are bound.
                mTransmitter.Load();

                mAccess.AttachTxmEventHandlers(mTransmitter);

                GetTxmProtocols(mTransmitter);
                GetTxmBaudRates(mTransmitter);

                // The new instance takes the parent's ComServer, and the address box gets the
                // first address the parent accepts for it.
                mTransmitter.ComServer = transmitters.ComServer;
                if (null != transmitters)
                    nudTxmCA.Value = transmitters.GetFirstValidCommunicationAddress(mTransmitter);

                // Default name is the type's display name plus one more than the count of that
                // type; with two existing, the box shows the display name followed by 3. Only the
                // text box changes here; SaveTransmitter writes the title.
                Int32 iTxmNum = mTransmitter.Parent.GetTransmitterCount(mTransmitter.GetType().FullName) + 1;
                txtTxmName.Text = string.Format("{0}{1:D}", mTransmitter.TxmTypeDisplayName, iTxmNum);

                success = true;
            }
            mFormLoad = false;
            return success;
        }

        /// <summary>
        /// Reads the selected protocol Index and, if it differs from the active one, looks the
        /// protocol up and makes it active, then reattaches handlers and rebinds baud rates. An
        /// unknown index shows a message naming the selected text.
        /// </summary>
        bool ChangeTxmProtocol()
        {
            bool success = false;
            if (null == mTransmitter)
                return success;

            mFormLoad = true;
            // SelectedValue is the protocol's Index set as ValueMember in GetTxmProtocols,
            // converted through its string form.
            Int32 newProtocolIndex = WSD9Utility.lsCInt(cmbTxmProtocol.SelectedValue.ToString());
            if (mTransmitter.Protocols.Active.Index != newProtocolIndex)
            {

                mAccess.DetachTxmEventHandlers(mTransmitter);

                IWSD9Protocol p = mTransmitter.Protocols.GetProtocol(newProtocolIndex);

                if (null != p)
                {
                    mTransmitter.Protocols.Active = p; 

                    mAccess.AttachTxmEventHandlers(mTransmitter);
                    GetTxmBaudRates(mTransmitter);

                    success = false;
                }
                else
                {
                    SolsaVio.HtmlMessageBox html = new SolsaVio.HtmlMessageBox(WinSD9Globals.Localizer.GetText("Application","butMsgBoxButtonNames"));
                    String s = string.Format(WinSD9Globals.Localizer.GetText(HSecTxmEditor, HKeyErrProtocolNotCreated), cmbTxmProtocol.Text);


                    html.Show(this, s,
                        System.Windows.Forms.Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    success = false;
                }
            }
            mFormLoad = false;
            return success;
        }

        #endregion

        #region exported properties

        /// <summary>
        /// After a type change this returns the new instance, not the object passed to the
        /// constructor.
        /// </summary>
        public IWSD9Transmitter Transmitter
        {
            get { return this.mTransmitter; }
            set { this.mTransmitter = value; }
        }

        /// <summary>
        /// Tells the caller that Transmitter now refers to a different object than the one passed
        /// in.
        /// </summary>
        public Boolean TransmitterTypeChanged
        {
            get;
            set;
        }

        /// <summary>
        /// Index of the replaced transmitter, set only when TransmitterTypeChanged is set.
        /// </summary>
        public Int32 TransmitterIndex
        {
            get;
            set;
        }

        #endregion

        #region Event handlers
        private void butTxmTest_Click(object sender, EventArgs e)
        {
            FindTransmitter();
        }

        /// <summary>
        /// SaveTransmitter fails only without a transmitter, in which case the result is Cancel.
        /// While connecting, FormClosing cancels the close that setting DialogResult would start.
        /// </summary>
        private void butOK_Click(object sender, EventArgs e)
        {
            if (SaveTransmitter())
                this.DialogResult = DialogResult.OK;
            else
                this.DialogResult = DialogResult.Cancel;

        }

        /// <summary>
        /// During a connection attempt Cancel only aborts it; the form stays open until
        /// OnAutoConnectComplete clears mConnecting.
        /// </summary>
        private void butCancel_Click(object sender, EventArgs e)
        {
            if (mConnecting)
                mTransmitter.AbortAutoConnect();
            else
                this.Close();
        }

        /// <summary>
        /// Wired to ChangeCommitted in the designer, so it reacts to committed user choices, not to
        /// every index change.
        /// </summary>
        private void cmbTxmType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mFormLoad)
                return;

            ChangeTxmType();
            
        }
        
        private void cmbTxmProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mFormLoad)
                return;

            ChangeTxmProtocol();
            // Visibility is recalculated because parity, endianness and stop bits depend on the
            // protocol now selected.
            this.HandleModbusControlsVisibility();
        }

        /// <summary>
        /// Port and baud choices take effect only when SaveTransmitter reads the combos.
        /// </summary>
        private void cmbComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cmbComSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void TxmEditor_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees keys such as F1 before the focused control does.
            WinSD9Globals.HelpManager.ShowHelp(this, e); // Show Help on pressing F1"
            
        }

        private void TxmEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This also blocks closes started by OK or by the window frame, not only by Cancel.
            if (mConnecting == true)
                e.Cancel = true; // don't let the user cancel form while trying to connect
        }

        private void cmbComParity_ChangeCommitted(object sender, EventArgs e)
        {
            if (mFormLoad)
                return;

            // A parity change decides whether the stop-bit row is shown.
            HandleModbusControlsVisibility();
        }

        #endregion
    }
    #endregion
}
