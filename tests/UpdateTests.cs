/*
 * Runs the main window's update check end to end against an FTP server process and an in-process
 * registration service, each listening on a free loopback port that is written into copied
 * settings. UpdateRun builds the settings, the texts and an unloaded main window, fills the server
 * folder and the users file, then polls open forms on a timer, recording each new form once in
 * Seen and answering it through the handler registered in On. Each test registers its handlers,
 * invokes the private check by reflection, and compares what was seen with expected dialog type
 * names and localized messages. Dispose stops the timer, forms and servers before the folder is
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1InputPanel;
using SolsaVio;
using TelsaVan;
using WinSD9;
using WSD9UpdateLib;
using Xunit;

namespace RCTConsole.Tests
{
    /// <summary>
    /// The update check of the main window, WinSD9Main.CheckForUpdates (on demand: the Tools tab's button; when
    /// due: the window's Shown), with the program's settings, texts and version, against the update FTP stand-in
    /// (stubs/updateftp) and the registration service stand-in (stubs/regservice), both started here on free 127.0.0.1
    /// ports. The dialogs it opens are answered as a user does.
    /// </summary>
    public sealed class UpdateRun : IDisposable
    {
        /// <summary>
        /// Lets reflection find CheckForUpdates on the instance whether it is public or not.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Every server file is a renamed copy of this zip and its .htm notes, so the tests differ
        /// only in the names the check parses.
        /// </summary>
        public const string Zip = "RCTConsole_Contoso_1-0-1-0.zip";
        public TestFolder Dir { get; } = new TestFolder();
        public string ServerFolder { get; }
        public string UsersFile { get; }
        public WSD9Settings Settings { get; }
        public WSD9Localizer Localizer { get; }
        public WinSD9Main Main { get; }   // built, not loaded: the check needs only the settings and texts
        /// <summary>What the user saw, in order: the dialogs (type name) and the message box texts.</summary>
        public List<string> Seen { get; } = new List<string>();
        /// <summary>How to answer a dialog of a type; returns true once it has answered (else it is asked again).</summary>
        public Dictionary<Type, Func<Form, bool>> On { get; } = new Dictionary<Type, Func<Form, bool>>();
        readonly Process mFtp;
        readonly RegService.RegService mReg;
        /// <summary>
        /// A Windows Forms timer ticks through the message loop, and a modal dialog runs its own
        /// loop, so Tick keeps firing while the check is blocked inside ShowDialog.
        /// </summary>
        readonly Timer mTimer = new Timer { Interval = 100 };
        /// <summary>
        /// When each form was first seen, for the 30-second limit on unanswered forms.
        /// </summary>
        readonly Dictionary<Form, DateTime> mSeen = new Dictionary<Form, DateTime>();
        /// <summary>
        /// Forms whose handler has returned true; they are skipped on later ticks even if they are
        /// still open.
        /// </summary>
        readonly HashSet<Form> mDone = new HashSet<Form>();

        /// <summary>The server holds the stand-in update zip and its notes under each name in zips.</summary>
        public UpdateRun(bool registered, params string[] zips)
        {
            // Walks up from the test output folder until it reaches the folder that holds
            // WSD9UpdateLib, and treats that as the repository root.
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(repo, "WSD9UpdateLib"))) repo = Path.GetDirectoryName(repo);
            // The config files are copied into the per-test folder, so the settings written during
            // a test leave the repository's copies unchanged.
            string config = Directory.CreateDirectory(Path.Combine(Dir.Path, "Configuration")).FullName;
            foreach (string f in new[] { "winsd9.xml", "winsd9.locx", "winsd9_en-US.locx" })
                File.Copy(Path.Combine(repo, "WinSD9", "config", f), Path.Combine(config, f));
            Settings = new WSD9Settings(Path.Combine(config, "winsd9.xml"));
            Localizer = new WSD9Localizer(Path.Combine(config, "winsd9.locx"));
            // Set before WinSD9Main is constructed, so code that reads the globals sees this run's
            // settings and texts.
            WinSD9Globals.Settings = Settings;
            WinSD9Globals.Localizer = Localizer;
            Main = new WinSD9Main(new string[0], null);
            Settings.AppFolderUpdates = Path.Combine(Dir.Path, "Updates");
            ServerFolder = Directory.CreateDirectory(Path.Combine(Dir.Path, "server")).FullName;
            string sample = Path.Combine(repo, "stubs", "updateftp", "updates", Zip);
            foreach (string ext in new[] { ".zip", ".htm" })
                foreach (string zip in zips) File.Copy(Path.ChangeExtension(sample, ext), Path.Combine(ServerFolder, Path.ChangeExtension(zip, ext)));

            // The stand-ins listen where the settings point, with the accounts the settings name.
            int ftpPort = FreePort(), regPort = FreePort();
            // The check reads both addresses from the settings, so saving them here points it at
            // the local servers.
            Set("UpdateFolder", string.Format("ftp://127.0.0.1:{0}/", ftpPort));
            Set("ServiceUrl", string.Format("http://127.0.0.1:{0}/RCTConsoleService.asmx", regPort));
            // The FTP account is read back from the settings, so the credentials the check sends
            // match until a test changes them.
            mFtp = Process.Start(new ProcessStartInfo("/usr/bin/python3", string.Format("\"{0}\" --port {1} --folder \"{2}\" --user {3} --password {4}",
                Path.Combine(repo, "stubs", "updateftp", "updateftp.py"), ftpPort, ServerFolder, S("FtpUser"), S("FtpPassword"))) { UseShellExecute = false, RedirectStandardError = true });
            // Standard error is redirected and drained by an empty handler, so the process cannot
            // block on a full pipe.
            mFtp.ErrorDataReceived += delegate { };
            mFtp.BeginErrorReadLine();
            UsersFile = Path.Combine(Dir.Path, "users.txt");
            Settings.RegisteredUserFirstName = "Ann";
            Settings.RegisteredUserLastName = "Lee";
            Settings.RegisteredUserCompanyName = "ACME";
            // An empty email makes the user unregistered as the check sees it; only a registered
            // run also gets a record in the users file.
            Settings.RegisteredUserEmail = registered ? "ann@acme.test" : string.Empty;
            // Must run before the record is written, because the record embeds MotherboardInfo.
            WSD9SystemInfo.Initialize();   // the PC's board as the program reads it (stubs/wmi), which the service keeps
            if (registered)
                File.WriteAllText(UsersFile, "Ann\tLee\tann@acme.test\tACME\t" + WSD9SystemInfo.MotherboardInfo + "\tRCTConsole\tRCT Console, CONTOSO, 1.0.0.0\tCONTOSO\n");
            // The service gets the account the settings hold, so changing ServicePassword
            // afterwards makes the service refuse the check.
            mReg = new RegService.RegService(regPort, S("ServiceUser"), S("ServicePassword"), UsersFile);
            mReg.Start();
            // Retries every 100 ms for up to 10 seconds until the FTP port accepts a connection;
            // after the deadline the SocketException propagates and the constructor fails.
            for (var until = DateTime.Now.AddSeconds(10); ; System.Threading.Thread.Sleep(100))
            {
                try { using (new TcpClient("127.0.0.1", ftpPort)) break; }
                catch (SocketException) { if (DateTime.Now > until) throw; }
            }

            mTimer.Tick += (s, e) =>
            {
                // ToList takes a snapshot because a handler may close forms while the loop runs;
                // the main window and hidden forms are ignored.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Main && f.Visible).ToList())
                {
                    // Runs before the mDone check, so every form is recorded exactly once: message
                    // boxes by their text, other forms by their type name.
                    if (!mSeen.ContainsKey(f)) { mSeen[f] = DateTime.Now; Seen.Add(f is HtmlMessageBox ? ((HtmlMessageBox)f).Message : f.GetType().Name); }
                    Func<Form, bool> act;
                    if (mDone.Contains(f)) continue;
                    // A handler that returns false leaves the form open and is called again on the
                    // next tick, which lets it wait for notes to load or a button to become
                    // enabled.
                    if (On.TryGetValue(f.GetType(), out act) && act(f)) mDone.Add(f);
                    else if (DateTime.Now > mSeen[f].AddSeconds(30)) f.Close();   // unanswered: the test fails instead of hanging
                }
            };
            // By default every message box is confirmed through its accept button; tests may
            // replace this entry.
            On[typeof(HtmlMessageBox)] = f => { ((IButtonControl)f.AcceptButton).PerformClick(); return true; };
            mTimer.Start();
        }

        /// <summary>
        /// Reads a value from the auto-update section, giving an empty string when it is missing.
        /// </summary>
        public string S(string key) => Settings.GetSettings(WSD9Settings.HSEC_AUTOUPDATE, key, WSD9Settings.HATTR_AUTOUPDATEVALUE, string.Empty);
        public void Set(string key, string value) => Settings.SaveSettings(WSD9Settings.HSEC_AUTOUPDATE, key, WSD9Settings.HATTR_AUTOUPDATEVALUE, value);
        public string Text(string section, string key) => Localizer.GetText(section, key);

        /// <summary>The check, as the Tools tab's button (onDemand) or the window's Shown start it.</summary>
        public void Check(bool onDemand) => typeof(WinSD9Main).GetMethod("CheckForUpdates", Any).Invoke(Main, new object[] { onDemand });

        /// <summary>What the user saw besides the two wait dialogs, which close themselves.</summary>
        public string[] Shown => Seen.Where(s => !s.StartsWith("WSD9Check")).ToArray();

        public static void Click(object form, string button) => Ui.Get<IButtonControl>(form, button).PerformClick();

        /// <summary>
        /// Port 0 lets the operating system choose a free port; the listener is stopped at once, so
        /// the port is only expected, not reserved, to be free when a server binds it.
        /// </summary>
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            try { return ((IPEndPoint)l.LocalEndpoint).Port; } finally { l.Stop(); }
        }

        /// <summary>
        /// The timer stops first so no tick touches a disposed form; the FTP process is killed and
        /// awaited before the folder it serves is deleted.
        /// </summary>
        public void Dispose()
        {
            mTimer.Stop();
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
            mReg.Stop();
            if (!mFtp.HasExited) mFtp.Kill();
            mFtp.WaitForExit();
            Dir.Dispose();
        }
    }

    public class UpdateTests
    {
        /// <summary>
        /// The localized message the check shows when no newer version is found.
        /// </summary>
        static string Latest(UpdateRun r) => r.Text("AutoUpdate", "msgYouHaveTheLatest");

        [Fact]
        public void CheckFindsNoNewerVersion()
        {
            // The program's own version is on the server; another vendor's or program's newer zip is not ours.
            using (var r = new UpdateRun(true, "RCTConsole_Contoso_1-0-0-0.zip", "RCTConsole_Other_9-0-0-0.zip", "Other_Contoso_9-0-0-0.zip"))
            {
                r.Check(true);
                Assert.Equal(new[] { Latest(r) }, r.Shown);
            }
        }

        [Fact]
        public void CheckFindsANewerVersionNamedWithThreeFields()
        {
            using (var r = new UpdateRun(true, "RCTConsole_Contoso_1-0-1.zip"))
            {
                r.On[typeof(WSD9UpdateDialog)] = f => { UpdateRun.Click(f, "DoNotInsallButton"); return true; };
                r.Check(true);
                Assert.Equal(new[] { nameof(WSD9UpdateDialog) }, r.Shown);
            }
        }

        [Fact]
        public void NewerVersionIsShownDownloadedUnzippedAndHandedOn()
        {
            // The older 0-9-0-0 file is passed over and the 1-0-1-0 zip is offered.
            using (var r = new UpdateRun(true, "RCTConsole_Contoso_0-9-0-0.zip", UpdateRun.Zip))
            {
                string[] row = null;
                string notes = null;
                var received = new List<long>();
                r.On[typeof(WSD9UpdateDialog)] = f =>
                {
                    notes = Ui.Get<Control>(f, "WhatsNewLabel").Text;
                    // The notes load after the dialog opens; returning false makes the timer come
                    // back until they have arrived.
                    if (!notes.Contains("What's new")) return false;
                    var grid = Ui.Get<C1FlexGrid>(f, "UpdateInfoGrid");
                    // Reads the four cells of the first data row, compared below with name,
                    // version, date and size.
                    row = Enumerable.Range(0, 4).Select(c => Convert.ToString(grid[1, c])).ToArray();
                    UpdateRun.Click(f, "InsallButton");
                    return true;
                };
                r.On[typeof(WSD9DownloadDialog)] = f =>
                {
                    // Records the byte count on every tick, so the last entry is the count at the
                    // moment Install was pressed.
                    received.Add(((WSD9DownloadDialog)f).BytesDownloaded);
                    if (!Ui.Get<Control>(f, "butInstall").Enabled) return false;
                    UpdateRun.Click(f, "butInstall");
                    return true;
                };

                r.Check(true);

                long size = new FileInfo(Path.Combine(r.ServerFolder, UpdateRun.Zip)).Length;
                Assert.Equal(new[] { nameof(WSD9UpdateDialog), nameof(WSD9DownloadDialog), r.Text("AutoUpdate", "msgCloseApp") }, r.Shown);
                // The expected date is today in the short date pattern of the settings' UI
                // culture.
                Assert.Equal(new[] { "RCTConsole", "1.0.1.0", DateTime.Today.ToString(new CultureInfo(r.Settings.UICultureName).DateTimeFormat.ShortDatePattern), "0.00 MB" }, row);
                Assert.Contains("What's new in RCT Console 1.0.1", notes);
                // The last byte count must equal the size of the zip on the server, which shows
                // the whole file was received.
                Assert.Equal(size, received.Last());
                // The installer, unzipped beside the zip, ran; the service keeps the version the user updated to.
                string log = Path.Combine(r.Settings.AppFolderUpdates, "RCTConsoleSetup.log");
                // The installer runs after the dialogs close, so this waits up to 20 seconds for
                // its log, pumping messages every 200 ms.
                for (var until = DateTime.Now.AddSeconds(20); !File.Exists(log) && DateTime.Now < until; ) Ui.Pump(200);
                Assert.True(File.Exists(log));
                Assert.Contains(", CONTOSO, 1.0.1.0", File.ReadAllText(r.UsersFile));
            }
        }

        [Fact]
        public void UnregisteredUserIsAskedToRegisterFirst()
        {
            using (var r = new UpdateRun(false, UpdateRun.Zip))
            {
                r.On[typeof(WSD9RegistrationDialog)] = f => { UpdateRun.Click(f, "butCancel"); return true; };
                r.Check(true);
                // Not registered, the check stops before the server is asked.
                Assert.Equal(new[] { nameof(WSD9RegistrationDialog) }, r.Shown);
                // Cancelling the registration means the service never wrote a users file.
                Assert.False(File.Exists(r.UsersFile));
            }
        }

        [Fact]
        public void RegistrationRefusesAnEmptyFieldRegistersAndTheNextCheckFindsTheUser()
        {
            using (var r = new UpdateRun(false, "RCTConsole_Contoso_1-0-0-0.zip"))
            {
                var refused = new List<string>();
                string[] shown = null;
                r.On[typeof(WSD9RegistrationDialog)] = f =>
                {
                    var email = Ui.Get<InputTextBox>(f, "txtEmail");
                    // First call: captures the prefilled fields and presses Register with an empty
                    // email, records the error text if the dialog stayed open (otherwise
                    // "closed"), then returns false so the next tick fills in the email.
                    if (refused.Count == 0)
                    {
                        shown = new[] { "txtFirstName", "txtLastName", "txtCompany", "txtEmail" }.Select(n => Ui.Get<InputTextBox>(f, n).Text).ToArray();
                        UpdateRun.Click(f, "butRegister");
                        refused.Add(f.Visible && f.DialogResult == DialogResult.None ? email.ErrorText : "closed");
                        return false;
                    }
                    email.Text = "ann@acme.test";
                    UpdateRun.Click(f, "butRegister");
                    return true;
                };
                r.Check(true);
                Assert.Equal(new[] { "Ann", "Lee", "ACME", "" }, shown);
                Assert.Equal(new[] { r.Text("Registration", "EmailAddressRequired") }, refused);
                // Registering shows its success message, and then the same check goes on to report
                // the latest version.
                Assert.Equal(new[] { nameof(WSD9RegistrationDialog), r.Text("Registration", "msgUserRegistered"), Latest(r) }, r.Shown);
                Assert.Equal("ann@acme.test", r.Settings.RegisteredUserEmail);

                // With the email now saved, a second check skips registration and goes straight to
                // the server.
                r.Seen.Clear();
                r.Check(true);
                Assert.Equal(new[] { Latest(r) }, r.Shown);
            }
        }

        [Fact]
        public void CheckStartsByItselfOnlyWhenEnabledAndDue()
        {
            using (var r = new UpdateRun(true, UpdateRun.Zip))
            {
                r.On[typeof(WSD9UpdateDialog)] = f => { UpdateRun.Click(f, "DoNotInsallButton"); return true; };
                r.Settings.AutoUpdateDays = 7;
                // With a 7-day interval neither case is due: one is enabled but was checked 6 days
                // ago, the other is 8 days old but disabled.
                foreach (var notDue in new[] { Tuple.Create(true, -6), Tuple.Create(false, -8) })
                {
                    r.Settings.AutoUpdateEnabled = notDue.Item1;
                    DateTime last = r.Settings.AutoUpdateLastTime = DateTime.Now.AddDays(notDue.Item2);
                    r.Check(false);
                    Assert.Empty(r.Seen);
                    // Compared as OLE dates to 6 decimal places, which is one millionth of a day,
                    // about 0.09 seconds.
                    Assert.Equal(last.ToOADate(), r.Settings.AutoUpdateLastTime.ToOADate(), 6);
                }
                r.Settings.AutoUpdateEnabled = true;
                // Enabled and 8 days old, the check is due: it offers the update and stamps the
                // last-check time with the current time.
                r.Check(false);
                Assert.Equal(new[] { nameof(WSD9UpdateDialog) }, r.Shown);
                Assert.InRange(r.Settings.AutoUpdateLastTime, DateTime.Now.AddMinutes(-1), DateTime.Now);
            }
        }

        [Fact]
        public void ServiceAndServerFaultsStopTheCheck()
        {
            using (var r = new UpdateRun(true, UpdateRun.Zip))
            {
                // A service account the service refuses: the user is told, nothing else happens.
                string password = r.S("ServicePassword");
                // With a password the service refuses, the authentication message is the only
                // thing shown.
                r.Set("ServicePassword", "wrong");
                r.Check(true);
                Assert.Equal(new[] { r.Text("Registration", "msgAuthenticationError") }, r.Shown);

                // An FTP account the server refuses: no update is offered, nor is the version called the latest.
                r.Seen.Clear();
                // The service password is restored so that only the FTP login fails.
                r.Set("ServicePassword", password);
                r.Set("FtpPassword", "wrong");
                r.Check(true);
                // A refused FTP login shows nothing beyond the wait dialogs, which Shown leaves
                // out.
                Assert.Empty(r.Shown);
            }
        }
    }
}
