using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using C1.Win.C1Ribbon;

using TelsaVan;
using SolsaVio;
using WSD9HelpManager;

namespace WinSD9
{
    /// <summary>
    /// Holds the application wide settings, managers, paths and helper methods.
    /// </summary>
    public static class WinSD9Globals
    {
        #region Constants

        // Global error messages
        private const string cstrCharSetFileNotFound = "RCT Console LCD character set file is damaged or does not exist.\r\nPlease reinstall RCT Console!";
        private const string cstrPIMPriverFileNotFound = "RCT Console PIM Prover View file is damaged or does not exist.\r\nPlease reinstall RCT Console!";
        private const string cstrGraphReportFileNotFound = "RCT Console Graph Report Definition file is damaged or does not exist.\r\nPlease reinstall RCT Console!";
        private const string cstrMissingConfigurationFile = "RCT Console configuration file is damaged or does not exist.\r\nPlease reinstall RCT Console!\r\n{0}";
        private const string cstrMissingLocalizationFile = "RCT Console localization file is damaged or does not exist.\r\nPlease reinstall RCT Console!\r\n{0}";
        private const string cstrScrewDRIVER9 = "RCT Console";

        private const string cstrPCHasNoComPort = "This computer does not have communication port!";
        /// <summary>
        /// {0} is the number of free ports and {1} the total number of ports.
        /// </summary>
        private const string cstrPCHasNoComPortFree = "This computer has {0:D} communication port(s) from {1:D} free!";
        private const string cstrCRLF = "\n\r";
        private const string cstrUseUSBToSerialCable = "\n\r• Please close RCT Console, connect an USB to Serial adapter cable and launch RCT Console again (Click NO button).";
        private const string cstrUseTxmSimulation = "\n\r• You can also use RCT Console with Transmitter Simulation (Click YES button).";
        private const string cstrEnableTxmSimulationQuestion = "\n\rDo you want to enable Transmitter Simulation?";

        private const string cstrPCHasNoTxmPlugInDLLs = "This Computer does not have Transmitter Plug In Module(s)!\r\nPlease reinstall the software or add SYRINEX Transmitter DLL(s) into Configuration folder.";
        private const string cstrTxmFilesMissing = "The following transmitter related files do not exist.\r\nPlease reinstall RCT Console!";
        /// <summary>
        /// {0} is the configuration folder and {1} the plug-in name, e.g.
        /// "&lt;config&gt;\Txm1.xml".
        /// </summary>
        private const string cstrSettingsFileFormat = @"{0}\{1}.xml";
        private const string cstrLocalizationFileFormat = @"{0}\{1}.locx";
        private const string cstrLocalizationFileEnUSFormat = @"{0}\{1}_en-US.locx";
        private const string cstrMissingFileFormat = "\t• {0}";

        // File Extensions for Dialogs
        public static char[] Separator = { '|' };
        public const string GraphDefaultExtension = "dlgx";
        public const string GraphWinSD567Extension = "dlg";
        public const string GraphAllExtension = "*";
        public const string GraphExcelExtension = "xls";
        public const string GraphBackupExtension = "dbck";

        public const string MasstrackDefaultExtension = "mtcx";
        public const string MasstrackWinSD567Extension = "mtc";
        public const string MasstrackAllExtension = "*";
        /// <summary>
        /// This is built once when the type is initialized. Both placeholders take the same
        /// extension, which gives "Masstrack files (*.mtcx)|*.mtcx|All files (*.*)|*.*".
        /// </summary>
        public static string MasstrackFilterString = string.Format("Masstrack files (*.{0})|*.{1}|All files (*.*)|*.*", MasstrackDefaultExtension, MasstrackDefaultExtension);
        public static string MasstrackExcelFilterString = string.Format("Excel files (*.xls)|*.xls|All files (*.*)|*.*", new string[] { });

        public const string BackupDefaultExtension = "bckx";

        public const string CalibrationDefaultExtension = "calx";
        public const string CalibrationAllExtension = "*";

        public const string TxmBrowserDefaultExtension = "ilsx";
        public const string TxmBrowserAllExtension = "*";

        // Help Keys
        public const string HSecApplication = "Application";
        public const string HKeyAppName = "AppName";

        public const string HKeyButOK = "butOK";
        public const string HKeyButCancel = "butCancel";
        public const string HKeyButFind = "butFind";
        public const string HKeyButCopy = "butCopy";
        public const string HKeyButClose = "butClose";
        public const string HKeyButYes = "butYes";
        public const string HKeyButNo = "butNo";
        public const string HKeyButAbort = "butAbort";
        public const string HKeyButApply = "butApply";
        public const string HKeyButMsgBoxButtonNames = "butMsgBoxButtonNames";

        public const string HKeyButAutoConnect = "butAutoConnect";

        public const string HKeyTransmitter = "Transmitter";
        public const string HKeyTransmitterAbbrev = "TransmitterAbbrev";
        public const string HKeytxtSplashPleaseWait = "txtSplashPleaseWait";
        public const string HKeylblTxmProtocol = "lblTxmProtocol";
        public const string HKeyMnuStyle = "mnuStyle";
        public const string HKeyMnuStyleItem0 = "mnuStyleItem0";
        public const string HKeyMnuStyleItem1 = "mnuStyleItem1";
        public const string HKeyMnuStyleItem2 = "mnuStyleItem2";
        public const string HKeyMnuStyleItem3 = "mnuStyleItem3";
        public const string HKeyMnuStyleItem4 = "mnuStyleItem4";
        public const string HKeyMnuStyleItem5 = "mnuStyleItem5";
        public const string HKeyMnuWindow = "mnuWindow";

        #endregion Constants

        #region Properties

        /// <summary>
        /// Gets and sets the file name of WinSD9 localization file.
        /// </summary>
        public static string LocalizationFileName { get; set; }

        /// <summary>
        /// Gets and sets the file name of WinSD9 settings file.
        /// </summary>
        public static string SettingsFileName { get; set; }

        /// <summary>
        /// Gets the application caption (AppName) from localization file's header.
        /// </summary>
        public static string WinSD9_APPTITLE
        {
            // This only works after InitializeWinSD9Application has assigned Localizer; before
            // that, Localizer is null.
            get { return WinSD9Globals.Localizer.GetText(WinSD9Globals.HSecApplication, WinSD9Globals.HKeyAppName); }
        }

        /// <summary>
        /// Gets the transmitter name. ToC/Control transmitters show (ToCTxm, BaseConTxm, ReloadTxm) 
        /// depending on the desired operation (control or reload mode).
        /// </summary>
        public static string TextTransmitterShort
        {
            get { return WinSD9Globals.Localizer.GetText(HSecApplication, HKeyTransmitterAbbrev); }
        }

        /// <summary>
        /// Gets the assembly's title attribute.
        /// </summary>
        public static string AssemblyTitle
        {
            get
            {
                // Get all Title attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);

                // If there is at least one Title attribute
                if (attributes.Length > 0)
                {
                    // Select the first one
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // If it is not an empty string, return it
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }
                // If there was no Title attribute, or if the Title attribute was the empty string, return the file name of the executable
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        /// <summary>
        /// Gets the assembly's version.
        /// </summary>
        public static string AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// Gets the assembly's description.
        /// </summary>
        public static string AssemblyDescription
        {
            get
            {
                // Get all Description attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                // If there aren't any Description attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Description attribute, return its value
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        /// <summary>
        /// Gets the assembly's product.
        /// </summary>
        public static string AssemblyProduct
        {
            get
            {
                // Get all Product attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                // If there aren't any Product attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Product attribute, return its value
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        /// <summary>
        /// Gets the assembly's copyright.
        /// </summary>
        public static string AssemblyCopyright
        {
            get
            {
                // Get all Copyright attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                // If there aren't any Copyright attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Copyright attribute, return its value
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        /// <summary>
        /// Gets the assembly's company.
        /// </summary>
        public static string AssemblyCompany
        {
            get
            {
                // Get all Company attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                // If there aren't any Company attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Company attribute, return its value
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }

        /// <summary>
        /// Gets the version date (Trademark Attribute).
        /// </summary>
        public static string VersionDate
        {
            get
            {
                AssemblyTrademarkAttribute trademarkAttribute = (AssemblyTrademarkAttribute)System.Attribute.GetCustomAttribute(
                  Assembly.GetExecutingAssembly(), typeof(System.Reflection.AssemblyTrademarkAttribute));

                return trademarkAttribute.Trademark;
            }
        }

        /// <summary>
        /// Gets and sets the WinSD9 application settings.
        /// </summary>
        public static WSD9Settings Settings { get; set; }

        /// <summary>
        /// Gets an set the transmitter plugin manager (WSD9 Transmitters, activated by Composition and Managed Extensibility Framework (MEF)).
        /// </summary>
        public static WSD9Transmitters Transmitters { get; set; }

        /// <summary>
        /// Gets and sets the localization manager (WSD9 Localizer).
        /// </summary>
        public static WSD9Localizer Localizer { get; set; }

        /// <summary>
        /// Gets information about available COM ports including COM Port Device Name.
        /// </summary>
        public static WSD9ComPorts ComPorts { get; set; }

        /// <summary>
        /// Gets and sets the access manager to Historian.
        /// </summary>
        public static WSD9Historian Historian { get; set; }

        /// <summary>
        /// Helps (access to Windows HtmlHelp API) - Gets and sets WinSD9 Help Manager.
        /// </summary>
        public static HelpManager HelpManager { get; set; }

        /// <summary>
        /// Returns localized text for the "Yes/No/Cancel/OK/Abort/Close/Apply" String resource key (System.String).
        /// </summary>
        public static string MessageBoxButtonNames
        {
            // This uses the same localized key that CheckAppFolders passes to HtmlMessageBox.
            get { return Localizer.GetText(HSecApplication, HKeyButMsgBoxButtonNames); }
        }

        public static string NewLine = "\r\n";

        #endregion Properties

        #region String Constants

        // WinSD9 Application Path Depending on OS
        public const string PathDefaultWinSD9UserFolders = "Contoso Instruments\\RCT Console";

        // WinSD9 Config Folders
        public static string PathDefaultConfiguration = "Configuration";
        public static string PathDefaultBackup = "Backup";
        public static string PathDefaultGraph = "Graph";
        public static string PathDefaultMasstrack = "HealthTrack";
        public static string PathDefaultCalibration = "Calibration";
        public static string PathDefaultTxmBrowser = "Transmitter Browser";
        public static string PathDefaultExport = "Export";
        public static string PathDefaultTxmTester = "Transmitter Tester";
        public static string PathDefaultUpdates = "Updates";
        public static string PathDefaultHistorian = "Historian";

        // File Extensions for Dialogs
        public static string EXT_ITEMLISTFILE = "ilsx";
        public static string EXT_BACKUPFILE = "bckx";

        // WinSD9 Settings File
        public const string WinSD9_SETTINGS_FILENAME = "Configuration\\winsd9.xml";
        public const string WinSD9_STRINGS_FILENAME = "Configuration\\winsd9.locx";
        public const string WinSD9_CHARSET_FILENAME = "Configuration\\charset.xml";
        public const string WinSD9_PROVERVIEW_FILENAME = "Configuration\\WSD9FmdPim.pvcx";
        public const string WinSD9_GRAPHREPORTDEF_FILENAME = "Configuration\\GraphReportDef.flxr";
        public const string WinSD9_GRAPHLAYOUT_FILENAME = "_layoutGraph.xml";

        // WinSD9 Help
        public const string WinSD9_HELP_FILENAME = "RCT_Console_Help.chm";
        public const string WinSD9_HELP_FOLDERNAME = "Help";  // Help Viewer 2.0+ needs the chm file to reside on an application specific sub directory in the path
        public const string WinSD9_HELP_NODENAME = "HelpMain";

        // WinSD9 Error Log File
        public const string WinSD9_ERRORLOG_FILENAME = "winsd9.log";

        #endregion String Constants

        #region Public Methods

        /// <summary>
        /// Gets the config special folder.
        /// </summary>
        /// <returns>Description <c>string</c>.</returns>
        public static string GetConfigDirectory(string configDirectoryName)
        {
            // The folder name is combined under the per-user application folder, e.g.
            // "<Documents>\<app folder>\Configuration".
            string returnValue = Path.Combine(GetMyDocumentsDirectory(), configDirectoryName);

            return returnValue;
        }

        /// <summary>
        /// Gets the config special folder.
        /// </summary>
        /// <returns>Description <c>string</c>.</returns>
        public static string GetConfigDirectory()
        {
            return GetConfigDirectory(PathDefaultConfiguration);
        }

        /// <summary>
        /// Gets the users document path.
        /// </summary>
        /// <returns>Description <c>string</c>.</returns>
        public static string GetMyDocumentsDirectory()
        {
            // All per-user data (settings, localization, character set, work folders) lives under
            // this folder in the user's documents.
            return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), PathDefaultWinSD9UserFolders);
        }

        /// <summary>
        /// Gets WinSD9 Localizer File Full Path.
        /// </summary>
        /// <returns>Description <c>string</c>.</returns>
        public static string GetLocalizerFileFullPath()
        {
            // The relative file name already contains the "Configuration" subfolder, so this path
            // does not use GetConfigDirectory.
            return Path.Combine(GetMyDocumentsDirectory(), WinSD9_STRINGS_FILENAME);
        }

        /// <summary>
        /// Gets WinSD9 Settings File Full Path.
        /// </summary>
        /// <returns>Description <c>string</c>.</returns>
        public static string GetSettingsFileFullPath()
        {
            return Path.Combine(GetMyDocumentsDirectory(), WinSD9_SETTINGS_FILENAME);
        }

        /// <summary>
        /// Gets WinSD9 LCD character set File Full Path.
        /// </summary>
        /// <returns>Description <c>string</c>.</returns>
        public static string GetCharSetFileFullPath()
        {
            return Path.Combine(GetMyDocumentsDirectory(), WinSD9_CHARSET_FILENAME);
        }

        /// <summary>
        /// Initializes the wo SD9 application.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns>Description <c>System.Windows.Forms.Form</c>.</returns>
        public static Form InitializeWinSD9Application(string[] args)
        {
            // Initialize WinSD9 Application Main Form
            Form returnValue = null;

            // Show Splash Form
            Splash frmSplash = null;

            // Product Version
            TelsaVan.WSD9AppVersion.AppVersion = TelsaVan.WSD9AppVersion.AppVersionEnum.RFIVersion;

            // Manage WinSD9 settings file
            Settings = new TelsaVan.WSD9Settings(GetSettingsFileFullPath());

            // The settings file must load into an XML document with a root element; otherwise
            // startup stops before any form is built.
            if ((Settings == null) || (Settings.Document.DocumentElement == null))
            {
                MessageBox.Show(string.Format(cstrMissingConfigurationFile, Settings.SettingsFileName), cstrScrewDRIVER9, MessageBoxButtons.OK, MessageBoxIcon.Error);
                returnValue = null;   // HACK: to prevent main form loading
                return returnValue;
            }

            // Show Splash Form
            if (Settings.ShowSplashForm)
            {
                // Show splash
                frmSplash = new WinSD9.Splash();
                // Refresh paints the splash at once, because the rest of startup runs on this
                // thread without returning to the message loop.
                frmSplash.Show();
                frmSplash.TopMost = true;
                frmSplash.Refresh();

                // The main form is built before Localizer, Transmitters, Historian and HelpManager
                // are assigned further down in this method. Its constructor therefore cannot use
                // them.
                returnValue = new WinSD9.WinSD9Main(args, frmSplash);
            }
            else
            {
                returnValue = new WinSD9.WinSD9Main(args, null);
            }

            // WinSD9_CONFIGDIR must be set before CheckAvailableTransmitterFiles runs, since that
            // method uses it as the fallback folder.
            TelsaVan.WSD9Utility.WinSD9_CONFIGDIR = WinSD9.WinSD9Globals.GetConfigDirectory();

            // Manage WinSD9 localization file
            Localizer = WSD9Localizer.FromFileName(WinSD9Globals.GetLocalizerFileFullPath());

            // The localization file must load and list at least one language. The language
            // fallback below reads Languages[0].
            if ((Localizer == null) || (Localizer.BaseDocument.DocumentElement == null) || (Localizer.Languages == null) || (Localizer.Languages.Count == 0))
            {
                // The splash was made TopMost, so it is closed before the message box is shown,
                // keeping the error box in front. The other failure paths close it for the same
                // reason.
                if (frmSplash != null)
                {
                    frmSplash.Close();
                }

                MessageBox.Show(string.Format(cstrMissingLocalizationFile, WinSD9Globals.GetLocalizerFileFullPath()), cstrScrewDRIVER9, MessageBoxButtons.OK, MessageBoxIcon.Error);
                returnValue = null;   // HACK: to prevent main form loading
                return returnValue;
            }

            // This is where you can set the desired language
            string localizationLanguageCode = Settings.UICultureName;
            // An empty UICultureName in settings falls back to the first language in the
            // localization file.
            if (!string.IsNullOrEmpty(localizationLanguageCode))
            {
                Localizer.Languages.ActiveLanguageID = localizationLanguageCode;
            }
            else
            {
                // Languages[0] is safe here, because the check above already required at least one
                // language.
                Localizer.Languages.ActiveLanguageID = Localizer.Languages[0].ID;
            }

            // This is published only after the active language is chosen, so the shared utility
            // sees the final language.
            TelsaVan.WSD9Utility.HostLanguage = Localizer.Languages.ActiveLanguage;
            TelsaVan.WSD9Utility.HostVisualStyle = Settings.UIVisualStyle;

            if (frmSplash != null)
            {
                // The splash text can only be localized now that the localizer is loaded.
                frmSplash.LoadInfo.Text = Localizer.GetText(HSecApplication, WinSD9Globals.HKeytxtSplashPleaseWait);
                frmSplash.Refresh();
            }

            // Help
            HelpManager = new HelpManager();

            // Help File Settings
            HelpManager.ExecutablePath = Application.ExecutablePath;
            // These values must be set before any help call, since the help manager reads them to
            // locate the help file.
            HelpManager.HelpBaseFileName = WinSD9Globals.WinSD9_HELP_FILENAME;
            HelpManager.HelpFolderName = WinSD9Globals.WinSD9_HELP_FOLDERNAME;
            HelpManager.HelpNodeName = WinSD9Globals.WinSD9_HELP_NODENAME;
            HelpManager.Localizer = Localizer;
            HelpManager.Settings = Settings;

            // Check App. Folders (1st Run)
            CheckAppFolders();

            // Check COM Ports
            ComPorts = new WSD9ComPorts(true);

            // Manage WinSD9 Transmitter Plug In via Managed Extensibility Framework (MEF)
            bool simulation = Settings.Simulation;
            // Plug-ins are loaded from a "Transmitters" folder beside the executable, not from the
            // per-user documents folder. The simulation flag is read from Settings here, before
            // the COM port dialog further down; a choice made in that dialog is handed on to this
            // manager after the dialog.
            Transmitters = new TelsaVan.WSD9Transmitters(Path.Combine(Application.StartupPath, "Transmitters"), simulation);
            if (Transmitters.AvailableTransmitters.Count == 0)
            {
                if (frmSplash != null)
                {
                    frmSplash.Close();
                }

                MessageBox.Show(cstrPCHasNoTxmPlugInDLLs, cstrScrewDRIVER9, MessageBoxButtons.OK, MessageBoxIcon.Error);
                returnValue = null;   // HACK: to prevent main form loading
                return returnValue;
            }

            // Check the availability of the desired transmitter files.
            if (CheckAvailableTransmitterFiles() == false)
            {
                returnValue = null;   // HACK: to prevent main form loading
                return returnValue;
            }

            // Manage WinSD9 Transmitter Properties
            Transmitters.LoadRecentTransmitters(Settings);

            // Manage WinSD9 Historian settings file
            Historian = new TelsaVan.WSD9Historian(Settings, Localizer);

            // Get password data (Engineering Menu)
            Settings.GetPassword();

            TelsaVan.WSD9Utility.HostApplicationForm = returnValue;
            // Ribbon references start as null here.
            TelsaVan.WSD9Utility.HostApplicationRibbon = null;
            TelsaVan.WSD9Utility.HostApplicationFunctionsRibbonTab = null;

            // Check WinSD9 Application Folders (1st Run)
            if (CheckAppFile(WinSD9_CHARSET_FILENAME, cstrCharSetFileNotFound, Application.ProductName, frmSplash) == false)
            {
                returnValue = null;   // HACK: to prevent main form loading
                return returnValue;
            }

            // Check WinSD9 Application Folders (1st Run)
            if (CheckAppFile(WinSD9_GRAPHREPORTDEF_FILENAME, cstrGraphReportFileNotFound, Application.ProductName, frmSplash) == false)
            {
                returnValue = null;   // HACK: to prevent main form loading
                return returnValue;
            }

            // Check COM ports availability
            if (ComPorts.AvailablePortCount == 0)
            {
                if (frmSplash != null)
                {
                    frmSplash.Close();
                }

                // Show COM Port Error and decide what to do
                Misc.COMPortErrorForm COMError = new WinSD9.Misc.COMPortErrorForm();

                // Only an OK result changes anything. Continue turns simulation off,
                // ContinueWithSimulation turns it on, and both ask for the simulation warning.
                // Close, or any other mode, returns null. Any other dialog result leaves the main
                // form in place and startup continues with the settings unchanged.
                if (COMError.ShowDialog() == DialogResult.OK)
                {
                    switch (COMError.Mode)
                    {
                        case Misc.COMPortErrorForm.ModeEnum.Continue:
                            Settings.Simulation = false;
                            Settings.SimulationWarning = true;
                            break;
                        case Misc.COMPortErrorForm.ModeEnum.ContinueWithSimulation:
                            Settings.Simulation = true;
                            Settings.SimulationWarning = true;
                            break;
                        case Misc.COMPortErrorForm.ModeEnum.Close:
                        default:
                            returnValue = null;   // HACK: to prevent main form loading
                            break;
                    }
                }

                // The dialog is closed whatever result it returned.
                COMError.Close();
                Transmitters.Simulation = Settings.Simulation;
            }

            // Null means the main form must not be run. Every failure has already shown its own
            // message box.
            return returnValue;
        }

        /// <summary>
        /// Checks the available transmitter files.
        /// </summary>
        /// <returns>Description <c>bool</c>.</returns>
        public static bool CheckAvailableTransmitterFiles()
        {
            bool returnValue = false;
            System.Text.StringBuilder sbldFilesMissing = new System.Text.StringBuilder();
            // The message starts with a header and a blank line; each missing file is then listed
            // as an indented bullet.
            sbldFilesMissing.Append(cstrTxmFilesMissing);
            sbldFilesMissing.AppendLine();
            sbldFilesMissing.AppendLine();

            // Without settings there is no folder to check, so this returns false without showing
            // a message.
            if (Settings == null)
            {
                return false;
            }

            string appFolderConfig = Settings.AppFolderConfiguration;

            if (!Directory.Exists(appFolderConfig))
            {
                // If the configured folder does not exist, this falls back to WinSD9_CONFIGDIR.
                // InitializeWinSD9Application assigns that value before it calls this method.
                appFolderConfig = TelsaVan.WSD9Utility.WinSD9_CONFIGDIR;
            }

            string filePath = string.Empty;

            // This is set to true once, before the loop. Any missing file sets it to false, and it
            // is never reset to true. Every transmitter is still checked, so all missing files end
            // up in one message instead of stopping at the first.
            returnValue = true;

            foreach (var item in Transmitters.AvailableTransmitters)
            {
                // Get 2nd element of namespace (at minimum have 2 elements)
                string[] namespaceElements = item.Key.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                // Keys with fewer than two parts are skipped, so they never make the check fail.
                if (namespaceElements.Length >= 2)
                {
                    // Build file path for settings
                    filePath = string.Format(cstrSettingsFileFormat, appFolderConfig, namespaceElements[1]);

                    if (!File.Exists(filePath))
                    {
                        sbldFilesMissing.AppendFormat(cstrMissingFileFormat, Path.GetFileName(filePath));
                        sbldFilesMissing.AppendLine();
                        returnValue = false;
                    }

                    // Build file path for localization file
                    filePath = string.Format(cstrLocalizationFileFormat, appFolderConfig, namespaceElements[1]);

                    if (!File.Exists(filePath))
                    {
                        sbldFilesMissing.AppendFormat(cstrMissingFileFormat, Path.GetFileName(filePath));
                        sbldFilesMissing.AppendLine();
                        returnValue = false;
                    }

                    // Build file path for localization file en-US
                    filePath = string.Format(cstrLocalizationFileEnUSFormat, appFolderConfig, namespaceElements[1]);

                    if (!File.Exists(filePath))
                    {
                        sbldFilesMissing.AppendFormat(cstrMissingFileFormat, Path.GetFileName(filePath));
                        sbldFilesMissing.AppendLine();
                        returnValue = false;
                    }

                    if (returnValue == false)
                    {
                        sbldFilesMissing.AppendLine();
                    }
                }
            }

            if (returnValue == false)
            {
                MessageBox.Show(sbldFilesMissing.ToString(), cstrScrewDRIVER9, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return returnValue;
        }

        /// <summary>
        /// Checks the app file.
        /// </summary>
        /// <param name="relPath">The rel path.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="appTitle">The app title.</param>
        /// <param name="splash">The splash.</param>
        /// <returns>Description <c>bool</c>.</returns>
        public static bool CheckAppFile(string relPath, string errorMessage, string appTitle, Splash splash)
        {
            // Only existence is checked; a damaged file still passes. The message shows the full
            // path that was looked for.
            bool returnValue = false;
            // Check if configuration file exists
            string strFileName = Path.Combine(GetMyDocumentsDirectory(), relPath);
            if (!File.Exists(strFileName))
            {
                // The splash is closed before the message so the TopMost splash does not cover it.
                if (splash != null)
                {
                    splash.Close();
                }

                MessageBox.Show(string.Format("{0}\r\n{1}", errorMessage, strFileName), appTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                returnValue = false;
            }
            else
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Check WinSD9 application's folders.
        /// </summary>
        public static bool CheckAppFolders()
        {
            // Each folder has its own try block, so one failure does not skip the rest. The result
            // is false if any folder failed.
            bool bAppFoldersOK = true;
            string sPath = string.Empty;

            // The message box takes localized button names, so Localizer must already be loaded.
            HtmlMessageBox oHtmlMsgBox = new HtmlMessageBox(Localizer.GetText(HSecApplication, HKeyButMsgBoxButtonNames));

            try
            {
                // Manage Settings folder
                if (!Directory.Exists(Settings.AppFolderConfiguration))
                {
                    sPath = Path.Combine(GetMyDocumentsDirectory(), PathDefaultConfiguration);
                    Settings.AppFolderConfiguration = sPath;
                    if (!Directory.Exists(sPath))
                    {
                        Directory.CreateDirectory(sPath);
                    }
                }
            }
            catch (Exception ex)
            {
                oHtmlMsgBox.Show(ex.Message, WinSD9.WinSD9Globals.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                bAppFoldersOK = false;
            }

            try
            {
                // Manage Backup folder
                if (!Directory.Exists(Settings.AppFolderBackup))
                {
                    sPath = Path.Combine(GetMyDocumentsDirectory(), PathDefaultBackup);
                    Settings.AppFolderBackup = sPath;
                    if (!Directory.Exists(sPath))
                    {
                        Directory.CreateDirectory(sPath);
                    }
                }
            }
            catch (Exception ex)
            {
                oHtmlMsgBox.Show(ex.Message, WinSD9.WinSD9Globals.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                bAppFoldersOK = false;
            }

            // Graph
            try
            {
                if (!Directory.Exists(Settings.AppFolderGraph))
                {
                    sPath = Path.Combine(GetMyDocumentsDirectory(), PathDefaultGraph);
                    Settings.AppFolderGraph = sPath;
                    if (!Directory.Exists(sPath))
                    {
                        Directory.CreateDirectory(sPath);
                    }
                }
            }
            catch (Exception ex)
            {
                oHtmlMsgBox.Show(ex.Message, WinSD9.WinSD9Globals.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                bAppFoldersOK = false;
            }

            // Masstrack
            try
            {
                if (!Directory.Exists(Settings.AppFolderMasstrack))
                {
                    sPath = Path.Combine(GetMyDocumentsDirectory(), PathDefaultMasstrack);
                    Settings.AppFolderMasstrack = sPath;
                    if (!Directory.Exists(sPath))
                    {
                        Directory.CreateDirectory(sPath);
                    }
                }
            }
            catch (Exception ex)
            {
                oHtmlMsgBox.Show(ex.Message, WinSD9.WinSD9Globals.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                bAppFoldersOK = false;
            }

            // Sensor Calibration
            try
            {
                if (!Directory.Exists(Settings.AppFolderCalibration))
                {
                    sPath = Path.Combine(GetMyDocumentsDirectory(), PathDefaultCalibration);
                    Settings.AppFolderCalibration = sPath;
                    if (!Directory.Exists(sPath))
                    {
                        Directory.CreateDirectory(sPath);
                    }
                }
            }
            catch (Exception ex)
            {
                oHtmlMsgBox.Show(ex.Message, WinSD9.WinSD9Globals.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                bAppFoldersOK = false;
            }

            // Transmitter Browser
            try
            {
                if (!Directory.Exists(Settings.AppFolderTxmBrowser))
                {
                    sPath = Path.Combine(GetMyDocumentsDirectory(), PathDefaultTxmBrowser);
                    Settings.AppFolderTxmBrowser = sPath;
                    if (!Directory.Exists(sPath))
                    {
                        Directory.CreateDirectory(sPath);
                    }
                }
            }
            catch (Exception ex)
            {
                oHtmlMsgBox.Show(ex.Message, WinSD9.WinSD9Globals.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                bAppFoldersOK = false;
            }

            // Graph Export
            try
            {
                if (!Directory.Exists(Settings.AppFolderExport))
                {
                    sPath = Path.Combine(GetMyDocumentsDirectory(), PathDefaultExport);
                    Settings.AppFolderExport = sPath;
                    if (!Directory.Exists(sPath))
                    {
                        Directory.CreateDirectory(sPath);
                    }
                }
            }
            catch (Exception ex)
            {
                oHtmlMsgBox.Show(ex.Message, WinSD9.WinSD9Globals.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                bAppFoldersOK = false;
            }

            // Transmitter Tester
            try
            {
                if (!Directory.Exists(Settings.AppFolderTxmTester))
                {
                    sPath = Path.Combine(GetMyDocumentsDirectory(), PathDefaultTxmTester);
                    Settings.AppFolderTxmTester = sPath;
                    if (!Directory.Exists(sPath))
                    {
                        Directory.CreateDirectory(sPath);
                    }
                }
            }
            catch (Exception ex)
            {
                oHtmlMsgBox.Show(ex.Message, WinSD9.WinSD9Globals.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                bAppFoldersOK = false;
            }

            // Updates
            try
            {
                if (!Directory.Exists(Settings.AppFolderUpdates))
                {
                    sPath = Path.Combine(GetMyDocumentsDirectory(), PathDefaultUpdates);
                    Settings.AppFolderUpdates = sPath;
                    if (!Directory.Exists(sPath))
                    {
                        Directory.CreateDirectory(sPath);
                    }
                }
            }
            catch (Exception ex)
            {
                oHtmlMsgBox.Show(ex.Message, WinSD9.WinSD9Globals.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                bAppFoldersOK = false;
            }

            // Historian
            try
            {
                if (!Directory.Exists(Settings.AppFolderHistorian))
                {
                    sPath = Path.Combine(GetMyDocumentsDirectory(), PathDefaultHistorian);
                    Settings.AppFolderHistorian = sPath;
                    if (!Directory.Exists(sPath))
                    {
                        Directory.CreateDirectory(sPath);
                    }
                }
            }
            catch (Exception ex)
            {
                oHtmlMsgBox.Show(ex.Message, WinSD9.WinSD9Globals.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                bAppFoldersOK = false;
            }

            return bAppFoldersOK;

        }

        /// <summary>
        /// Changes the file extension.
        /// </summary>
        /// <param name="fullFileName">The full file name.</param>
        /// <param name="newExtension">The new extension.</param>
        /// <returns>Description <c>string</c>.</returns>
        public static string ChangeFileExtension(string fullFileName, string newExtension)
        {
            string returnValue = string.Empty;

            // If either argument is null or empty, this returns an empty string rather than
            // throwing.
            if (string.IsNullOrEmpty(fullFileName) || string.IsNullOrEmpty(newExtension))
            {
                return returnValue;
            }

            string fileName = Path.GetFileName(fullFileName);
            string previousExtension = Path.GetExtension(fullFileName);

            // For example, "C:\data\run.calx" with "bckx" gives "C:\data\run.bckx". The new
            // extension is given without a dot.
            if (!string.IsNullOrEmpty(previousExtension))
            {
                fileName = fileName.Replace(previousExtension, string.Empty);
            }
            else
            {
                // case of ends with "."
                if (fileName.EndsWith("."))
                {
                    // Path.GetExtension returns an empty string for a name ending in '.', so
                    // "run." becomes "run" and then "run.bckx".
                    fileName = fileName.Substring(0, fileName.Length - 1);
                }
            }

            // Compose new full file name
            fileName = string.Format("{0}.{1}", fileName, newExtension);
            // For a bare file name the directory part is empty, so only the new name is returned,
            // e.g. "run.bckx".
            returnValue = Path.Combine(Path.GetDirectoryName(fullFileName), fileName);

            return returnValue;
        }

        /// <summary>
        /// Gets the back color.
        /// </summary>
        /// <param name="visualStyle">The visual style.</param>
        /// <returns>Description <c>Color</c>.</returns>
        public static Color GetBackColor(VisualStyle visualStyle)
        {
            // Styles without their own colour, including Windows7, use the system colours so they
            // follow the Windows theme.
            Color returnValue = SystemColors.Control;
            switch (visualStyle)
            {
                case VisualStyle.Office2007Blue:
                    returnValue = Color.FromArgb(164, 195, 235);
                    break;
                case VisualStyle.Office2010Blue:
                    returnValue = Color.FromArgb(207, 221, 238);
                    break;
                case VisualStyle.Office2007Silver:
                    returnValue = Color.FromArgb(170, 174, 181);
                    break;
                case VisualStyle.Office2010Silver:
                    returnValue = Color.FromArgb(233, 237, 241);
                    break;
                case VisualStyle.Office2007Black:
                    returnValue = Color.FromArgb(70, 70, 70);
                    break;
                case VisualStyle.Office2010Black:
                    returnValue = Color.FromArgb(139, 139, 139);
                    break;
                case VisualStyle.Windows7:
                    returnValue = SystemColors.Control;
                    break;
                default:
                    returnValue = SystemColors.Control;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the fore color.
        /// </summary>
        /// <param name="visualStyle">The visual style.</param>
        /// <returns>Description <c>Color</c>.</returns>
        public static Color GetForeColor(VisualStyle visualStyle)
        {
            Color returnValue = SystemColors.ControlText;
            switch (visualStyle)
            {
                case VisualStyle.Office2007Blue:
                    returnValue = Color.FromArgb(0, 21, 110);
                    break;
                case VisualStyle.Office2010Blue:
                    returnValue = Color.FromArgb(30, 57, 91);
                    break;
                case VisualStyle.Office2007Silver:
                    returnValue = Color.FromArgb(76, 83, 92);
                    break;
                case VisualStyle.Office2010Silver:
                    returnValue = Color.FromArgb(59, 59, 59);
                    break;
                case VisualStyle.Office2007Black:
                    returnValue = Color.FromArgb(255, 255, 255);
                    break;
                case VisualStyle.Office2010Black:
                    returnValue = Color.FromArgb(226, 226, 226);
                    break;
                case VisualStyle.Windows7:
                default:
                    returnValue = SystemColors.ControlText;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the back color header.
        /// </summary>
        /// <param name="visualStyle">The visual style.</param>
        /// <returns>Description <c>Color</c>.</returns>
        public static Color GetBackColorHeader(VisualStyle visualStyle)
        {
            Color returnValue = SystemColors.Control;
            // The silver and black styles share the same light header background, while both blue
            // styles use a dark one.
            switch (visualStyle)
            {
                case VisualStyle.Office2007Blue:
                case VisualStyle.Office2010Blue:
                    returnValue = Color.FromArgb(0, 21, 110);
                    break;
                case VisualStyle.Office2007Silver:
                case VisualStyle.Office2010Silver:
                    returnValue = Color.FromArgb(235, 235, 235);
                    break;
                case VisualStyle.Office2007Black:
                case VisualStyle.Office2010Black:
                    returnValue = Color.FromArgb(235, 235, 235);
                    break;
                case VisualStyle.Windows7:
                default:
                    returnValue = SystemColors.Control;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the fore color header.
        /// </summary>
        /// <param name="visualStyle">The visual style.</param>
        /// <returns>Description <c>Color</c>.</returns>
        public static Color GetForeColorHeader(VisualStyle visualStyle)
        {
            Color returnValue = SystemColors.ControlText;
            // Windows7 and unknown styles fall back to the system text colour.
            switch (visualStyle)
            {
                case VisualStyle.Office2007Blue:
                case VisualStyle.Office2010Blue:
                    returnValue = Color.FromArgb(70, 70, 70);
                    break;
                case VisualStyle.Office2007Silver:
                case VisualStyle.Office2010Silver:
                    returnValue = Color.FromArgb(76, 83, 92);
                    break;
                case VisualStyle.Office2007Black:
                case VisualStyle.Office2010Black:
                    returnValue = Color.FromArgb(220, 83, 92);
                    break;
                case VisualStyle.Windows7:
                default:
                    returnValue = SystemColors.ControlText;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the application icon.
        /// </summary>
        /// <returns>Description <c>Icon</c>.</returns>
        public static Icon GetApplicationIcon()
        {
            return WinSD9.Properties.Resources.winsd9_badger_icon;
        }

        #endregion Public Methods
    }
}
