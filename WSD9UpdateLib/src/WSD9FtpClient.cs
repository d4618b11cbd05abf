/*
 * Runs an auto-update cycle for an installed program, using FTP for the package and a SOAP
 * registration service for the user record. Update is the entry point. It checks that SiteAddress
 * resolves and ensures DownloadFolder exists. It then settles registration through dialogs,
 * IsUserRegistered and RegisterUser. Next it takes the server's version info from
 * WSD9CheckServerDialog, asks the user, runs the download dialog, unzips the package and starts
 * the installer. The dialogs receive this instance, so its properties act as shared state between
 * steps, and LatestVersionInstalled, which IsUpdateAvailable sets, decides whether a download is
 * offered. WSD9FtpFile turns one line of an FTP directory listing into a name, size, time and
 * folder flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using C1.C1Zip;
using C1.Win.C1Ribbon;
using C1.Win.C1Sizer;
using C1.Win.C1Win7Pack;
using TelsaVan;
using SolsaVio;
using WSD9UpdateLib.RCTConsoleServiceReference;
using WSD9Wizard;

namespace WSD9UpdateLib
{
    /// <summary>
    /// Derives from WebClient. Credentials set on the instance are reused by GetFiles and
    /// GetFileSize, and requests that WebClient builds itself pass through the GetWebRequest
    /// override below.
    /// </summary>
    public class WSD9FtpClient : WebClient
    {
        /// <summary>
        /// LatestVersionInstalled starts false and ExtensionFilter starts at .zip. DownloadFolder,
        /// Owner and DialogTitle are not set here and must be assigned before Update runs, because
        /// Update creates DownloadFolder and casts Owner to Form.
        /// </summary>
        public WSD9FtpClient(System.Globalization.CultureInfo ftpServerCultutre, WSD9Localizer localizer, WSD9Settings settings, VisualStyle visualStyle,
                             string serviceUserName, string servicePassword, string mailFrom, string siteAddress, C1TaskbarButton taskbarButton)
        {
            ServerCulture = ftpServerCultutre;
            Localizer = localizer;
            Settings = settings;
            ServiceUserName = serviceUserName;
            ServicePassword = servicePassword;
            VisualStyle = visualStyle;
            LatestVersionInstalled =false;
            ExtensionFilter = ".zip";
            MailFrom = mailFrom;
            SiteAddress = siteAddress;
            TaskbarButton = taskbarButton;
            // DefaultUrl is reached through the type name, so it is static. Every
            // RCTConsoleService created later by the registration methods uses this URL, read from
            // the AutoUpdate settings section.
            RCTConsoleService.DefaultUrl = settings.GetSettings(WSD9Settings.HSEC_AUTOUPDATE, HKeyServiceUrl, WSD9Settings.HATTR_AUTOUPDATEVALUE, string.Empty);
        }

        public WSD9Localizer Localizer { get; private set; }

        public WSD9Settings Settings { get; private set; }

        public VisualStyle VisualStyle { get; set; }

        /// <summary>
        /// 获取或设置进度提示条所要提示的大小
        /// </summary>
        public long TotalBytesToReceive { get; private set; }

        /// <summary>
        /// Handed to every WSD9FtpFile that GetFiles creates, so it decides how the date and time
        /// tokens in a listing line are parsed, for example day/month order.
        /// </summary>
        public System.Globalization.CultureInfo ServerCulture { get; set; }

        /// <summary>
        /// 软件FTP安装程序地址
        /// </summary>
        public Uri UpdateFolder { get; set; }

        /// <summary>
        /// Used as a suffix, not a wildcard: GetFiles matches it with a case-insensitive EndsWith.
        /// </summary>
        public string ExtensionFilter { get; set; }

        public string DialogTitle { get; set; }

        /// <summary>
        /// Parent for every dialog and message box. The registration methods cast it to Form to
        /// change the cursor, so it has to be a Form and not just any IWin32Window.
        /// </summary>
        public IWin32Window Owner { get; set; }

        /// <summary>
        /// 安装程序所在文件夹
        /// </summary>
        public string DownloadFolder { get; set; }

        /// <summary>
        /// 安装程序压缩文件完整路径
        /// </summary>
        public string DownloadFullFileName { get; set; }

        /// <summary>
        /// 安装程序下载后的描述文件完整路径
        /// </summary>
        public string DownloadInfoFullFileName { get; set; }

        public string InstallFullFileName { get; set; }

        /// <summary>
        /// 当前安装的已经是最新版本
        /// </summary>
        public bool LatestVersionInstalled { get; set; }

        /// <summary>
        /// 出现错误
        /// </summary>
        public Exception Error { get; set; }
        /// <summary>
        /// 注册用户信息
        /// </summary>
        public SyrinexRegistrationDataSet.syrinexSwRegistrationRow RegisteredUser { get; private set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string ServiceUserName { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string ServicePassword { get; set; }
        /// <summary>
        /// 发件人邮件地址
        /// </summary>
        public string MailFrom { get; set; }
        /// <summary>
        /// 检查网络连接所用的站点地址
        /// </summary>
        public string SiteAddress { get; set; }

        /// <summary>
        /// Passed to the download dialog. Update hides its progress indicator after that dialog
        /// closes, so it must be set before a download starts.
        /// </summary>
        public C1TaskbarButton TaskbarButton { get; set; }

        public string GetText(string section, string key)
        { 
           return Localizer.GetText(section, key);
        }

        /// <summary>
        /// Reads a key from the Application section of the localizer.
        /// </summary>
        public string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }

        /// <summary>
        /// Localized captions passed to each HtmlMessageBox so that its buttons are translated.
        /// </summary>
        public string GetMsgBoxButtonNames()
        {
            return GetTextApp(HKeyButMsgBoxButtonNames);
        }

        /// <summary>
        /// Only an OK result copies company, e-mail, first and last name into Settings and saves
        /// them. The service calls read the user data back from Settings, so this must run before
        /// IsUserRegistered or RegisterUser whenever the user has just filled in the form.
        /// </summary>
        private DialogResult ShowRegistrationDialog()
        {
            WSD9RegistrationDialog dialog = new WSD9RegistrationDialog(Localizer, Settings, VisualStyle);
            DialogResult dialogResult = dialog.ShowDialog(Owner);

            if (dialogResult == DialogResult.OK)
            {
                Settings.RegisteredUserCompanyName = dialog.Company;
                Settings.RegisteredUserEmail = dialog.EmailAddress;
                Settings.RegisteredUserFirstName = dialog.FirstName;
                Settings.RegisteredUserLastName = dialog.LastName;
                Settings.Save();
            }

            return dialogResult;
        }

        /// <summary>
        /// Returns true only when the installer process was started. An up-to-date install, a
        /// cancelled dialog, a failed unzip or any registration problem all return false. Trace:
        /// NotRegistered opens the registration form, and on OK the service is asked again. If it
        /// still answers NotRegistered, RegisterUser runs and a success box is shown before the
        /// server check continues.
        /// </summary>
        public bool Update(WSD9UpdateInfo currentVersionInfo)
        {
            bool result = false;
            if (currentVersionInfo == null)
            { 
                return result;
            }

            // Only DNS resolution of SiteAddress is tested. If it fails, Update returns false
            // without showing any message.
            if (!IsInternetAvailable())
            {
                return result;
            }

            // The download and the unpacked installer both end up in DownloadFolder, so the folder
            // is created before any dialog runs.
            if (!Directory.Exists(DownloadFolder))
            {
                Directory.CreateDirectory(DownloadFolder);
            }
            // The check dialog is modal. Its Result is read after ShowDialog returns and picks the
            // branch below.
            WSD9CheckRegistrationDialog registrationDialog = new WSD9CheckRegistrationDialog(this, currentVersionInfo, GetText(HSecAutoUpdate, HKeymsgCheckRegistrationDialogTitle), GetText(HSecAutoUpdate, HKeymsgCheckRegistrationDialogInfo));
            Form owner = (Form)Owner;
            registrationDialog.StartPosition = FormStartPosition.CenterParent;
            registrationDialog.ShowDialog(Owner);
            RegisteredResultEnum registered = registrationDialog.Result;
            registrationDialog.Close();
            switch (registered)
            { 
                // A missing registration and an incomplete profile take the same path. Cancelling
                // the form ends the update with false.
                case RegisteredResultEnum.NotRegistered:
                case RegisteredResultEnum.NotCompleteUserInfo:
                    if (ShowRegistrationDialog() == DialogResult.OK)
                    {
                        // The service is asked again with the details just saved, because the user
                        // may already exist there. Only NotRegistered leads to a new registration;
                        // any other answer except Registered stops the update.
                        switch (IsUserRegistered(currentVersionInfo))
                        { 
                          case RegisteredResultEnum.Registered:
                                break;
                            case RegisteredResultEnum.NotRegistered:
                                if (RegisterUser(currentVersionInfo) == RegisteredResultEnum.Registered)
                                {
                                    string msg = GetText(HSecRegistration, HKeymsgUserRegistered);
                                    HtmlMessageBox htmMsgBox = new HtmlMessageBox(GetMsgBoxButtonNames());
                                    htmMsgBox.VisualStyle = VisualStyle;
                                    htmMsgBox.Show(Owner, msg, DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    break;
                                }
                                else
                                {
                                    return result;
                                }
                            default:
                                return result;
                        }
                    }
                    else
                    {
                        return result;
                    }                    
                    break;
                // An authentication failure reflects the ServiceUserName/ServicePassword header
                // and is shown as a warning. A database error is shown as an error. Both end the
                // update.
                case RegisteredResultEnum.NotAuthenticated:
                    ShowDatabaseError(GetText(HSecRegistration, HKeymsgAuthenticationError), MessageBoxIcon.Warning);
                    return result;
                case RegisteredResultEnum.DatabaseError:
                    ShowDatabaseError(GetText(HSecRegistration, HKeymsgDatabaseError), MessageBoxIcon.Error);
                    return result;
                case RegisteredResultEnum.Registered:
                    break;
                default:
                    return result;
            }
            // The server dialog yields the version info found on the server, or null.
            // LatestVersionInstalled is read after the dialog closes.
            WSD9CheckServerDialog serverDialog = new WSD9CheckServerDialog(this, currentVersionInfo, DialogTitle);
            serverDialog.ShowDialog(Owner);
            WSD9UpdateInfo webVersionInfo = serverDialog.WebVersionInfo;
            serverDialog.Close();
            // A non-null info alone is not enough. IsUpdateAvailable can return the last matching
            // package even when none is newer, and in that case it leaves LatestVersionInstalled
            // true.
            if(webVersionInfo!=null && !LatestVersionInstalled)
            { 
                // Copies the local display name so the prompt and later messages name the
                // installed product.
                webVersionInfo.SoftwareDisplayName=currentVersionInfo.SoftwareDisplayName;
                if (ShowNewVersionDialog(currentVersionInfo, webVersionInfo) == DialogResult.Yes)
                {
                    // The expected size comes from the listing entry parsed into FtpFile and is
                    // set before the download dialog opens. A folder entry or an unparsable size
                    // leaves it at -1.
                    TotalBytesToReceive = webVersionInfo.FtpFile.Length;
                    Form downloadDialog = new WSD9DownloadDialog(this, webVersionInfo, DialogTitle, TaskbarButton);
                    downloadDialog.ShowDialog(Owner);
                    // The taskbar progress indicator is hidden whatever result the download dialog
                    // returned.
                    TaskbarButton.ProgressIndicator.Hide();
                    switch (downloadDialog.DialogResult)
                    {
                        // Cancel and Abort leave result false and nothing is unpacked. Results not
                        // listed fall through the same way.
                        case System.Windows.Forms.DialogResult.Cancel:
                        case System.Windows.Forms.DialogResult.Abort:
                            break;
                        case System.Windows.Forms.DialogResult.OK:
                            
                            // Unzip returns an empty string on failure. Process.Start then throws
                            // inside the try below, so the error box is shown and result stays
                            // false.
                            InstallFullFileName = Unzip(DownloadFullFileName);

                            try
                            {
                                // The message box is modal, so the installer starts only after the
                                // user dismisses the close-application notice.
                                string msg = GetText(HSecAutoUpdate, HKeymsgCloseApp);
                                HtmlMessageBox htmMsgBox = new HtmlMessageBox(GetMsgBoxButtonNames());
                                htmMsgBox.VisualStyle = VisualStyle;
                                htmMsgBox.Show(Owner, msg, DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                Process.Start(InstallFullFileName);
                                // The server record gets the new version info, not the installed
                                // one. The return value is ignored, so a failed service call does
                                // not turn the result false.
                                UpdateCurrentUser(webVersionInfo);
                                result = true;
                            }
                            catch (Exception ex)
                            {
                                // The localized template gets the exception text, product name and
                                // installer path as arguments 0, 1 and 2.
                                string msg = string.Format(GetText(HSecAutoUpdate, HKeyColdNotStartInstaller), ex.Message, webVersionInfo.SoftwareDisplayName, InstallFullFileName);
                                HtmlMessageBox htmMsgBox = new HtmlMessageBox(GetMsgBoxButtonNames());
                                htmMsgBox.VisualStyle = VisualStyle;
                                htmMsgBox.Show(Owner, msg, DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                result = false;
                            }
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 显示错误信息
        /// </summary>
        /// <param name="errorInfo"></param>
        /// <param name="icon"></param>
        private void ShowDatabaseError(string errorInfo, MessageBoxIcon icon)
        {
            // Shared by the authentication and database error paths. The box is closed as soon as
            // its modal Show returns.
            HtmlMessageBox htmlMsgBox = new HtmlMessageBox(GetMsgBoxButtonNames());
            htmlMsgBox.VisualStyle = VisualStyle;
            htmlMsgBox.Show(Owner, errorInfo, DialogTitle, MessageBoxButtons.OK, icon);
            htmlMsgBox.Close();
        }

        #region webService
        /// <summary>
        /// 检查用户的注册情况
        /// </summary>
        /// <param name="currentVersionInfo"></param>
        /// <returns></returns>
        public RegisteredResultEnum IsUserRegistered(WSD9UpdateInfo currentVersionInfo)
        {
            // DatabaseError is the starting answer, so a null argument or any exception, including
            // a network or SOAP failure, comes back as DatabaseError instead of being thrown.
            RegisteredResultEnum result = RegisteredResultEnum.DatabaseError;
            if (currentVersionInfo == null)
            { 
                return result;
            }
            
            try
            {
                string userName = Settings.RegisteredUserFirstName;
                string userSurName = Settings.RegisteredUserLastName;
                string organization = Settings.RegisteredUserCompanyName;
                ((Form)Owner).Cursor = System.Windows.Forms.Cursors.AppStarting;
                // System info is initialized on every call before the motherboard value is read.
                // That value is sent as the safety code.
                WSD9SystemInfo.Initialize();
                string safetyCode = WSD9SystemInfo.MotherboardInfo;
                // The lookup sends only names, organization and safety code. E-mail and version
                // are added only in RegisterUser and UpdateCurrentUser.
                WSD9UserInfo userInfo = new WSD9UserInfo(userName, userSurName, organization, safetyCode);
                string userInfoXml = userInfo.ToString(true);
                // A new proxy is created per call and picks up the static DefaultUrl set in the
                // constructor. The authentication header carries ServiceUserName and
                // ServicePassword with each request.
                RCTConsoleService service = new RCTConsoleService();
                AuthenticationHeader authHeader = new AuthenticationHeader();
                authHeader.User = ServiceUserName;
                authHeader.Password = ServicePassword;
                service.AuthenticationHeaderValue = authHeader;
                result = service.IsUserRegistered(userInfoXml);
            }
            catch 
            {
                result = RegisteredResultEnum.DatabaseError;
            }
            ((Form)Owner).Cursor = System.Windows.Forms.Cursors.Default;
            return result;
        }

        /// <summary>
        /// 更新用户信息
        /// </summary>
        /// <param name="currentVersionInfo"></param>
        /// <returns></returns>
        private RegisteredResultEnum UpdateCurrentUser(WSD9UpdateInfo currentVersionInfo)
        {
            // As in IsUserRegistered, a null argument or any exception yields DatabaseError.
            RegisteredResultEnum result = RegisteredResultEnum.DatabaseError;
            if (currentVersionInfo == null)
            { 
                return result;
            }
            
            try
            {
                string userName = Settings.RegisteredUserFirstName;
                string userSurName = Settings.RegisteredUserLastName;
                string userEmail = Settings.RegisteredUserEmail;
                string organization = Settings.RegisteredUserCompanyName;
                ((Form)Owner).Cursor = System.Windows.Forms.Cursors.AppStarting;
                WSD9SystemInfo.Initialize();
                string safetyCode = WSD9SystemInfo.MotherboardInfo;

                // Adds e-mail and the version string from currentVersionInfo.ToString(). Update
                // passes the server's version here, so the record reflects the package just
                // installed.
                WSD9UserInfo userInfo = new WSD9UserInfo(userName, userSurName, organization, safetyCode, userEmail, currentVersionInfo.ToString());

                string userInfoXml = userInfo.ToString(true);
                RCTConsoleService service = new RCTConsoleService();
                AuthenticationHeader authHeader = new AuthenticationHeader();
                authHeader.User = ServiceUserName;
                authHeader.Password = ServicePassword;
                service.AuthenticationHeaderValue = authHeader;
                result = service.UpdateUser(userInfoXml);
            }
            catch
            {
                result = RegisteredResultEnum.DatabaseError;
            }
            ((Form)Owner).Cursor = System.Windows.Forms.Cursors.Default;
            return result;
        }

        /// <summary>
        /// 注册用户信息
        /// </summary>
        /// <param name="currentVersionInfo"></param>
        /// <returns></returns>
        private RegisteredResultEnum RegisterUser(WSD9UpdateInfo currentVersionInfo)
        {
            // As in IsUserRegistered, a null argument or any exception yields DatabaseError.
            RegisteredResultEnum result = RegisteredResultEnum.DatabaseError;
            if (currentVersionInfo == null)
            { 
                return result;
            }
            
            try
            {
                string userName = Settings.RegisteredUserFirstName;
                string userSurName = Settings.RegisteredUserLastName;
                string userEmail = Settings.RegisteredUserEmail;
                string organization = Settings.RegisteredUserCompanyName;
                ((Form)Owner).Cursor = System.Windows.Forms.Cursors.AppStarting;
                WSD9SystemInfo.Initialize();
                string safetyCode = WSD9SystemInfo.MotherboardInfo;
                WSD9UserInfo userInfo = new WSD9UserInfo(userName, userSurName, organization, safetyCode, userEmail, currentVersionInfo.ToString());
                // Registration also sends the product and vendor names, which the other two
                // requests leave out.
                userInfo.SoftwareName = currentVersionInfo.SoftwareName;
                userInfo.VendorName = currentVersionInfo.VendorName;
                string userInfoXml = userInfo.ToString(true);
                RCTConsoleService service = new RCTConsoleService();
                AuthenticationHeader authHeader = new AuthenticationHeader();
                authHeader.User = ServiceUserName;
                authHeader.Password = ServicePassword;
                service.AuthenticationHeaderValue = authHeader;
                result = service.RegisterUser(userInfoXml);
            }
            catch
            {
                result = RegisteredResultEnum.DatabaseError;
            }
            ((Form)Owner).Cursor = System.Windows.Forms.Cursors.Default;
            return result;
        }
        #endregion

        /// <summary>
        /// 解压缩文件
        /// </summary>
        /// <param name="zippedFile"></param>
        public string Unzip(string zippedFile)
        {
            // Any failure, such as a missing file or an archive without entries, returns an empty
            // string instead of throwing.
            string retVal=string.Empty;
            try
            {
                // Only the first entry of the archive is used.
                C1ZipEntry zipEntry = new C1ZipFile(zippedFile).Entries[0];
                // GetFileName drops the stored folder path, so an entry stored as
                // setup/Install.exe is written to DownloadFolder as Install.exe.
                string fileName = System.IO.Path.GetFileName(zipEntry.FileName);
                retVal = System.IO.Path.Combine(DownloadFolder, fileName);
                zipEntry.Extract(retVal);
            }
            catch
            {
                retVal = string.Empty;
            }
            return retVal;
        }

        /// <summary>
        /// 获得地址的文件大小
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public long GetFileSize(Uri address)
        {
            // Built directly with WebRequest.Create rather than through the GetWebRequest
            // override, so this request keeps FtpWebRequest's default passive mode. It reuses the
            // client's Credentials.
            FtpWebRequest request = WebRequest.Create(address) as FtpWebRequest;
            request.Credentials = this.Credentials;
            request.Method = WebRequestMethods.Ftp.GetFileSize;
            FtpWebResponse response = request.GetResponse() as FtpWebResponse;
            // Writing TotalBytesToReceive here is a side effect; exceptions from the request are
            // not caught and reach the caller.
            this.TotalBytesToReceive = response.ContentLength;
            response.Close();
            return this.TotalBytesToReceive;
        }

        /// <summary>
        /// 获得ftp服务器上指定目录内满足匹配模式的文件
        /// </summary>
        /// <param name="folderAddress"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public List<WSD9FtpFile> GetFiles(Uri folderAddress, string filter = "")
        {
            // The returned list is never null. On any exception the exception is stored in Error
            // and whatever was collected up to that point is returned.
            List<WSD9FtpFile> result = new List<WSD9FtpFile>();

            FtpWebResponse response = null;
            try
            {
                // Like GetFileSize, this request bypasses GetWebRequest and stays in passive mode.
                FtpWebRequest request = WebRequest.Create(folderAddress) as FtpWebRequest;
                request.Credentials = Credentials;
                request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                response = request.GetResponse() as FtpWebResponse;
                StreamReader sr = new StreamReader(response.GetResponseStream());
                string line;
                bool flat = true;
                while (flat)
                {
                    // Reading stops at the first null or empty line. A blank line in the middle of
                    // a listing would therefore end the list there.
                    line = sr.ReadLine();
                    if (!string.IsNullOrEmpty(line))
                    {
                        WSD9FtpFile fileInfo = new WSD9FtpFile(line, ServerCulture);
                        // Folder entries are dropped before the filter is applied.
                        if (!fileInfo.IsDirectory)
                        {
                            if (string.IsNullOrEmpty(filter))
                            {
                                result.Add(fileInfo);
                            }
                            else
                            {
                                // The comparison ignores case under the current culture: with
                                // .zip, Setup.ZIP matches but Setup.zip.bak does not.
                                if (fileInfo.FileName.EndsWith(filter, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    result.Add(fileInfo);
                                }
                            }
                        }
                    }
                    else
                    {
                        flat = false;
                    }
                }
            }
            catch (Exception ex)
            { 
                // Error is only ever assigned, never cleared, so it may still hold an exception
                // from an earlier call.
                Error = ex;
            }
            if (response != null)
            {
                response.Close();
            }
            return result;
        }

        /// <summary>
        /// Returns the server package chosen for this product, or null. The loop stops at the first
        /// newer match; otherwise it keeps the last matching entry. Example: entries A (same
        /// version) then B (newer) return B with LatestVersionInstalled false, while A alone
        /// returns A with the flag true.
        /// </summary>
        public WSD9UpdateInfo IsUpdateAvailable(Uri updateFolder, WSD9UpdateInfo currentVersionInfo, string extensionFilter)
        {
            WSD9UpdateInfo webVersionInfo = null;
            // The flag starts true and is cleared only when NeedUpdate reports a newer build, so
            // every early return means no update.
            LatestVersionInstalled = true;
            try
            {
                List<WSD9FtpFile> ftpFiles = GetFiles(updateFolder, extensionFilter);
                // GetFiles reports failures through Error and an empty list, so a listing error
                // ends here with null and the flag still true.
                if (ftpFiles == null || ftpFiles.Count == 0)
                {
                    return webVersionInfo;
                }
                if (ftpFiles.Count > 0)
                {
                    foreach (WSD9FtpFile item in ftpFiles)
                    {
                        WSD9UpdateInfo versionInfo = new WSD9UpdateInfo(item);
                        if (WSD9UpdateInfo.IsThisOurSoftware(versionInfo, currentVersionInfo))
                        {
                            webVersionInfo = versionInfo;
                            if (WSD9UpdateInfo.NeedUpdate(webVersionInfo, currentVersionInfo))
                            {
                                LatestVersionInstalled = false;
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception while building or comparing the version info is treated as no
                // update being available.
                webVersionInfo = null;
                LatestVersionInstalled = true;
            }
            return webVersionInfo;
        }

        #region 需要提示用户升级文件对话框
        /// <summary>
        /// Update acts only on this modal dialog's result: Yes starts the download, anything else
        /// ends the cycle.
        /// </summary>
        private DialogResult ShowNewVersionDialog(WSD9UpdateInfo currentVersionInfo, WSD9UpdateInfo webVersionInfo)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(GetText(HSecAutoUpdate, HKeyUpdateAvailable), currentVersionInfo.SoftwareDisplayName);
            sb.AppendFormat(GetText(HSecAutoUpdate, HKeyDoYouWantInstall), webVersionInfo.SoftwareVersion, webVersionInfo.SoftwareDisplayName);
            WSD9UpdateDialog dialog = new WSD9UpdateDialog(this, Localizer,Settings, webVersionInfo);
            return dialog.ShowDialog(Owner);
        }
        #endregion

        /// <summary>
        /// 检查本机网络通讯是否正常
        /// </summary>
        public bool IsInternetAvailable()
        {
            // Only the host name is resolved and no connection is opened, so a resolvable name
            // returns true even if the FTP server cannot be reached.
            try
            {
                System.Net.Dns.GetHostEntry(SiteAddress);
                return true;
            }
            catch
            {
                return false;
            }
        }        
        
        /// <summary>
        /// 检查本机网络通讯是否正常
        /// </summary>
        /// <param name="siteAddress"></param>
        /// <returns></returns>
        public static bool IsInternetAvailable(string siteAddress)
        {
            // Static form of the same check, for callers without an instance.
            try
            {
                System.Net.Dns.GetHostEntry(siteAddress);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Requests that WebClient builds itself are switched to active FTP, where the server opens
        /// the data connection back to this machine. The hard cast means this client works only
        /// with ftp addresses; any other scheme throws InvalidCastException.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            FtpWebRequest request = (FtpWebRequest)base.GetWebRequest(address);
            request.UsePassive = false;
            return request;
        }

        /// <summary>
        /// Section and key names used with Localizer.GetText and with Settings. The public ones can
        /// also be used by other classes.
        /// </summary>
        public const string HSecApplication = "Application";
        public const string HKeyButMsgBoxButtonNames = "butMsgBoxButtonNames";

        public const string HSecAutoUpdate = "AutoUpdate";
        const string HKeyColdNotStartInstaller = "msgColdNotStartInstaller";
        const string HKeyUpdateAvailable = "msgUpdateAvailable";
        const string HKeyDoYouWantInstall = "msgDoYouWantInstall";
        const string HKeymsgYouHaveTheLatest = "msgYouHaveTheLatest";
        const string HKeyServiceUrl = "ServiceUrl";

        public const string HKeyButAbort = "butAbort";

        public const string HSecRegistration = "Registration";
        const string HKeyCouldNotRegister = "msgCouldNotRegister";
        const string HKeyErrorDialogTitle = "msgErrorDialogTitle";
        const string HKeyRegistrationFormTitle = "FormTitle";
        const string HKeySendCancelled = "msgSendCancelled";
        const string HKeySendOk = "msgSendOk";
        const string HKeymsgCloseApp = "msgCloseApp";

        const string HKeymsgCheckRegistrationDialogTitle = "msgCheckRegistrationDialogTitle";
        const string HKeymsgCheckRegistrationDialogInfo = "msgCheckRegistrationDialogInfo";
        const string HKeymsgUserRegistered = "msgUserRegistered";
        const string HKeymsgDatabaseError = "msgDatabaseError";
        const string HKeymsgAuthenticationError = "msgAuthenticationError";

        const string HKeyMailSubjectRegistration = "MailSubjectRegistration";
        const string HKeyMailBodyRegistration = "MailBodyRegistration";

        const string HKeyMailSubjectUpdate = "MailSubjectUpdate";
        const string HKeyMailBodyUpdate = "MailBodyUpdate";

        public enum EmailTypeEnum
        {
            RegistrationEmail,
            UpdateSoftwareEmail
        }
    }

    /// <summary>
    /// Parses one line of a DOS-style FTP listing. The line is split on spaces into date, time,
    /// size or a folder marker, and name.
    /// </summary>
    public class WSD9FtpFile
    {
        public WSD9FtpFile(string fileSource, System.Globalization.CultureInfo ftpServerCultutre)
        {
            FileSource = fileSource;
            FtpServerCulture = ftpServerCultutre;
            GetDetails(fileSource);
        }

        /// <summary>
        /// The constructor ignores the boolean result. For an empty line, LastModified, Length and
        /// FileName keep their defaults of MinValue, 0 and null.
        /// </summary>
        private bool GetDetails(string fileSource)
        {
            bool flat = false;
            if (string.IsNullOrEmpty(fileSource))
            {
                return flat;
            }
            string details = fileSource.Replace("\n\r", string.Empty);
            IsDirectory = false;
            // A folder marker anywhere in the line marks the entry as a directory, and GetFiles
            // then drops it.
            if (details.Contains("<DIR>"))
            {
                IsDirectory = true;
            }
            string[] items = details.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (items.Length >= 3)
            {
                // The date and time tokens are joined and parsed with the server culture. A value
                // that does not parse becomes DateTime.MinValue rather than the current time.
                string lastModified = string.Format("{0} {1}", items[0], items[1]);
                DateTime lastModifiedTime = DateTime.Now;
                if (!DateTime.TryParse(lastModified, FtpServerCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out lastModifiedTime))
                {
                    lastModifiedTime = DateTime.MinValue;
                }
                LastModified = lastModifiedTime;
                // -1 marks an unknown size. Folders never get a size, and a non-numeric third
                // token also gives -1, which Update passes on as the download total.
                long fileSize = -1;
                if (!IsDirectory)
                {
                    if (!Int64.TryParse(items[2], out fileSize))
                    {
                        fileSize = -1;
                    }
                }
                this.Length = fileSize;
                // Only the fourth token is taken, so a name containing spaces keeps just its first
                // word: My Setup.zip becomes My.
                string fileName = items[3];
                this.FileName = fileName;

                flat = true;
            }

            return flat;
        }

        /// <summary>
        /// ftp返回内容的字符串
        /// </summary>
        public string FileSource { get; private set; }

        /// <summary>
        /// 文件信息中的最后修改时间
        /// </summary>
        public DateTime LastModified { get; private set; }

        /// <summary>
        /// 部分文件包含：文件长度（字节数）
        /// </summary>
        public long Length { get; private set; }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// 是文件夹
        /// </summary>
        public bool IsDirectory { get; private set; }

        /// <summary>
        /// Set by the constructor from the caller's culture. Changing it later does not re-parse
        /// LastModified.
        /// </summary>
        public System.Globalization.CultureInfo FtpServerCulture { get; set; }
    }
}
