using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using SolsaVio;
using TelsaVan;
using WinSD9;
using Xunit;
using static RCTConsole.Tests.WinSD9Run;
using Grid = C1.Win.C1FlexGrid.C1FlexGrid;

namespace RCTConsole.Tests
{
    /// <summary>
    /// WinSD9 started as Program.Main starts it: its data files in the documents folder ($HOME under
    /// Mono), a BrivaNo transmitter among the recent transmitters, simulation on. Message boxes are
    /// answered with their default button and their texts kept; forms are driven through their handlers.
    /// Another dialog that no test waits for or acts on is closed and fails the test.
    /// </summary>
    public sealed class WinSD9Run : IDisposable
    {
        public const string BrivaNoTxm = "<TXM ID=\"0\" Name=\"Flow 1\" TxmType=\"BrivaNo.BrivaNo\" ComAddress=\"1\" Port=\"COM1\" Baud=\"9600\" Protocol=\"0\" Active=\"True\" />";
        public static readonly string Docs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Contoso Instruments", "RCT Console");
        static List<Exception> Errors => Ui.Errors;   // thrown in the message loop, e.g. in a dialog's act
        static WinSD9Run() { Application.ThreadException += (s, e) => Errors.Add(e.Exception); }
        readonly Timer answer = new Timer { Interval = 50, Enabled = true };
        readonly Dictionary<Form, DateTime> unexpected = new Dictionary<Form, DateTime>();
        readonly HashSet<Form> closed = new HashSet<Form>();
        public WinSD9Main Main { get; }
        public Splash Splash { get; } = new Splash();
        public List<string> Messages { get; } = new List<string>();
        public WinSD9TxmExplorer Explorer => Main.Explorer;
        public IWSD9Transmitter Txm => WinSD9Globals.Transmitters.ActiveTransmitter;
        public RibbonItem Item(string name) => Ui.Get<RibbonItem>(Main, name);
        public T Ex<T>(string name) => Ui.Get<T>(Explorer, name);
        public string Value => Ex<RibbonEditBox>("mItemValueTextBox").Text;

        public WinSD9Run(string recentTxms = BrivaNoTxm)
        {
            Errors.Clear();
            // The data files as start.sh lays them, with the given recent transmitters and no update check.
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(repo, "WinSD9"))) repo = Path.GetDirectoryName(repo);
            if (Directory.Exists(Docs)) Directory.Delete(Docs, true);
            string config = Directory.CreateDirectory(Path.Combine(Docs, "Configuration")).FullName, settings = Path.Combine(config, "winsd9.xml");
            foreach (var f in Directory.GetFiles(Path.Combine(repo, "WinSD9", "bin", "Debug", "Configuration")))
                File.Copy(f, Path.Combine(config, Path.GetFileName(f)));
            File.WriteAllText(settings, File.ReadAllText(settings).Replace("<RecentTransmitters />", "<RecentTransmitters>" + recentTxms + "</RecentTransmitters>")
                .Replace("<Enabled Value=\"true\" />", "<Enabled Value=\"false\" />"));
            answer.Tick += (s, e) => { try { Answer(); } catch (Exception x) { Errors.Add(x); } };   // nothing thrown into the program's loops
            // InitializeWinSD9Application's steps. It can't run here as a whole: it looks for the
            // plug-ins in Transmitters/ beside the running program, which for the tests is the test host.
            WinSD9Globals.Settings = new WSD9Settings(WinSD9Globals.GetSettingsFileFullPath());
            WSD9Utility.WinSD9_CONFIGDIR = WinSD9Globals.GetConfigDirectory();
            WinSD9Globals.Localizer = WSD9Localizer.FromFileName(WinSD9Globals.GetLocalizerFileFullPath());
            WinSD9Globals.Localizer.Languages.ActiveLanguageID = WinSD9Globals.Settings.UICultureName;
            WSD9Utility.HostLanguage = WinSD9Globals.Localizer.Languages.ActiveLanguage;
            WinSD9Globals.HelpManager = new WSD9HelpManager.HelpManager { Localizer = WinSD9Globals.Localizer, Settings = WinSD9Globals.Settings,
                ExecutablePath = Path.Combine(repo, "WinSD9", "bin", "Debug", "WinSD9.exe"), HelpBaseFileName = WinSD9Globals.WinSD9_HELP_FILENAME,
                HelpFolderName = WinSD9Globals.WinSD9_HELP_FOLDERNAME, HelpNodeName = WinSD9Globals.WinSD9_HELP_NODENAME };
            WinSD9Globals.CheckAppFolders();
            WinSD9Globals.ComPorts = new WSD9ComPorts(true);
            WinSD9Globals.Transmitters = new WSD9Transmitters(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Transmitters"), WinSD9Globals.Settings.Simulation);
            Assert.True(WinSD9Globals.CheckAvailableTransmitterFiles());
            WinSD9Globals.Transmitters.LoadRecentTransmitters(WinSD9Globals.Settings);
            WinSD9Globals.Historian = new WSD9Historian(WinSD9Globals.Settings, WinSD9Globals.Localizer);
            WinSD9Globals.Settings.GetPassword();
            Splash.Show();
            Main = Start(new WinSD9Main(new string[0], Splash));
        }

        /// <summary>Answers the message boxes; a dialog left open a while with nothing to answer it (e.g. a file dialog) is closed, at last disposed.</summary>
        void Answer()
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Tag == null && (f is HtmlMessageBox || f.GetType().Name == "MessageBoxForm")).ToList())
            {
                box.Tag = Messages;
                Messages.Add(box is HtmlMessageBox h ? h.Message : Ui.Get<string>(box, "msgbox_text"));
                box.BeginInvoke(new Action(() => { if (box.AcceptButton != null) box.AcceptButton.PerformClick(); else box.Close(); }));
            }
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != null && f.Visible && f.Modal && !Ui.Expected(f)).ToList())
                if (!unexpected.TryGetValue(f, out var seen)) unexpected[f] = DateTime.Now;
                else if (DateTime.Now > seen.AddSeconds(3))
                {
                    if (!closed.Add(f)) f.Dispose();
                    else
                    {
                        Errors.Add(new Exception($"The dialog '{f.Text}' ({f.GetType().Name}) was open with nothing to answer it; messages: {string.Join(" | ", Messages)}"));
                        f.DialogResult = DialogResult.Cancel;
                    }
                    unexpected[f] = DateTime.Now;
                }
            foreach (Form f in unexpected.Keys.Where(f => !f.Visible || Ui.Expected(f)).ToList()) unexpected.Remove(f);
        }

        /// <summary>Shows a main window and waits until it has shown its messages and read its item.</summary>
        public static WinSD9Main Start(WinSD9Main main)
        {
            bool shown = false;
            main.Shown += (s, e) => shown = true;   // after the window's own handler
            main.Show();
            Assert.True(Ui.Until(() => shown, 30));
            Settle();
            return main;
        }

        /// <summary>Runs an event handler of a form, e.g. butOK_Click.</summary>
        public static void Click(object o, string handler, object sender = null) => Ui.Call(o, handler, sender, EventArgs.Empty);

        /// <summary>Answers the next open or save file dialog with a file name, as the user types it and clicks Open/Save.</summary>
        public static void OnFileDialog(string file) => Ui.When(f => f.GetType().Name == "DialogForm", f =>
        {
            Ui.Get<ComboBox>(Ui.Get<CommonDialog>(f, "owner"), "fileNameComboBox").Text = file;
            Ui.Get<Button>(Ui.Get<CommonDialog>(f, "owner"), "openSaveButton").PerformClick();
        });

        /// <summary>Waits until the communication is done and its answers are handled.</summary>
        public static void Settle()
        {
            Ui.Pump(30);
            Ui.Until(() => WinSD9Globals.Transmitters.ComServer.CommandFIFO.Count == 0 && WinSD9Globals.Transmitters.ComServer.State == WSD9AsyncCom.StateEnum.Idle);
            Ui.Pump(50);
        }

        public static string[] Column(Grid grid, int col) => Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Select(i => grid.GetDataDisplay(i, col)).ToArray();

        /// <summary>Picks an item in the explorer's item list, which reads it.</summary>
        public WSD9Item Pick(int itemID)
        {
            var items = Ex<RibbonComboBox>("mItemsComboBox");
            items.SelectedItem = items.Items.Cast<RibbonButton>().First(b => ((WSD9Item)b.Tag).ItemID == itemID);
            Settle();
            return Explorer.Item;
        }

        /// <summary>Picks an item, types a value and writes it, as the user does on the access tab.</summary>
        public void Write(int itemID, string value)
        {
            Pick(itemID);
            Ex<RibbonEditBox>("mItemValueTextBox").Text = value;
            Click(Explorer, "OnWriteItemButtonClick");
            Settle();
        }

        /// <summary>Ends the program: nothing of it is left to run in the next test.</summary>
        public void Dispose()
        {
            Ui.StopWaiting(); answer.Dispose();
            WinSD9Globals.Transmitters.ComServer.Reset();
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != null).ToList()) f.Dispose();
            Application.DoEvents();   // what is still queued for the disposed forms runs here, not in the next test
            WinSD9Globals.Transmitters.ComServer.Reset();   // with any read it queued
            Assert.Empty(Errors);
        }
    }

    public class ProgramTests
    {
        static RibbonToggleGroup Units(WinSD9Run r) => (RibbonToggleGroup)r.Ex<RibbonSplitButton>("mUnitsSplitButton").Items["rtgUnits"];
        static string UnitText(WinSD9Run r) => r.Ex<RibbonSplitButton>("mUnitsSplitButton").Text;
        static string TxmName(WinSD9Main main) => Ui.Get<C1StatusBar>(main, "statusBar").RightPaneItems["rbutTxmName"].Text;

        [Fact]
        public void StartsWithRibbonFunctionTabAndStatusBarAndClosesTheSplash()
        {
            using var r = new WinSD9Run();
            Assert.True(r.Splash.IsDisposed);
            Assert.True(r.Main.IsMdiContainer && r.Main.IsAnyTransmitterInstalled());
            Assert.Equal("Transmitter simulation is on.<br>The transmitters are not accessed; their values are simulated.", r.Messages.Single());
            Assert.Equal("1, Flow 1", TxmName(r.Main));
            Assert.Equal("1, Flow 1 - Item Access", Ui.Get<C1Ribbon>(r.Main, "ribbon").Tabs["rtabAccess"].Groups["rgrpAccess"].Text);
            Assert.Equal("59, Mass flow rate", r.Explorer.Item.TitleForList);   // the default item, read at once
            Assert.NotEmpty(r.Value);
            // The transmitter's function tab shows its buttons.
            var tab = Ui.Get<C1Ribbon>(r.Main, "ribbon").Tabs[r.Explorer.GetSpecialFunctionTabControlName(r.Txm)];
            Assert.Equal("1, Flow 1 Functions", tab.Text);
            Assert.Equal(new[] { "Calibration: Meter Calibrator", "Dashboard: Dashboard", "Localization: Localizer", "Data logger: Memory Dump", "Remote display: Remote Display" },
                tab.Groups.Cast<RibbonGroup>().Select(g => g.Text + ": " + g.Items.Cast<RibbonItem>().First().Text));
        }

        [Fact]
        public void WithoutAComPortTheUserMayGoOnInSimulation()
        {
            using var r = new WinSD9Run();
            var form = new WinSD9.Misc.COMPortErrorForm();
            Ui.Get<RadioButton>(form, "rdbutSimulation").Checked = true; Click(form, "butOK_Click");
            Assert.Equal((DialogResult.OK, WinSD9.Misc.COMPortErrorForm.ModeEnum.ContinueWithSimulation), (form.DialogResult, form.Mode));
        }

        [Fact]
        public void AboutShowsTheVersionAndThePlugIns()
        {
            using var r = new WinSD9Run();
            string info = null; string[] plugIns = null;
            Ui.OnDialog<About>(a =>
            {
                var grid = Ui.Get<Grid>(a, "fgTransmitters");
                (info, plugIns) = (Ui.Get<Control>(a, "lblInfo").Text, Column(grid, 1).Zip(Column(grid, 2), (n, v) => n + " " + v).OrderBy(p => p).ToArray());
                a.Close();
            });
            Click(r.Main, "rbutAbout_Click");
            Assert.Contains("Version 1.0.0.0", info);
            Assert.Equal(new[] { "BrivaNo V1.0.0.0", "GalvoRo V1.0.0.0" }, plugIns);
        }

        [Fact]
        public void ChangingTheStyleRestylesTheWindowAndIsKept()
        {
            using var r = new WinSD9Run();
            Click(r.Main, "mnuStyleItem_Click", r.Item("mnuStyleItem5"));
            Assert.Equal((VisualStyle.Office2010Black, VisualStyle.Office2010Black), (r.Main.VisualStyle, WinSD9Globals.Settings.UIVisualStyle));
            Assert.Equal(WinSD9Globals.GetBackColor(VisualStyle.Office2010Black), r.Main.Controls.OfType<MdiClient>().Single().BackColor);
            Assert.True(((RibbonToggleButton)r.Item("mnuStyleItem5")).Pressed && !((RibbonToggleButton)r.Item("mnuStyleItem0")).Pressed);
        }

        [Fact]
        public void ClosingWithAChangedTransmitterAsksAndSavesIt()
        {
            using var r = new WinSD9Run();
            r.Txm.DefaultItem.Variables[0].Decimals = 5;
            bool asked = false;
            Ui.OnDialog<TxmsChanged>(d => { asked = true; Click(d, "YesButton_Click"); });
            r.Main.Close();
            Assert.True(asked);
            Assert.Contains("Decimals=\"5\"", File.ReadAllText(r.Txm.TxmConfigFileName));
            Assert.Contains("Name=\"Flow 1\"", File.ReadAllText(WinSD9Globals.GetSettingsFileFullPath()));
        }

        [Fact]
        public void AnOpenedItemListIsKeptInTheRecentDocumentsAndReopensFromThere()
        {
            using var r = new WinSD9Run();
            string file = Path.Combine(Docs, "batch.ilsx");
            File.WriteAllText(file, "<ItemList><Txms><Txm ID=\"0\" Type=\"BrivaNo.BrivaNo\" Title=\"Flow 1\"><Items><Item ID=\"93\"><Vars>"
                + "<Var Var=\"0\" Value=\"10\" Unit=\"0\" Decimals=\"3\" /></Vars></Item></Items></Txm></Txms></ItemList>");
            r.Main.LoadDocument(file); r.Main.LoadDocument(file); Settle();   // the browsers read their items
            var recent = Ui.Get<RecentDocumentList>(r.Main, "mRecentDocuments");
            Assert.Equal(new[] { file }, Enumerable.Range(0, recent.Count).Select(i => recent[i].FullFileName));
            r.Main.Close();   // keeps the list in the settings
            var again = Start(new WinSD9Main(new string[0], null));   // the next start
            Ui.Call(Ui.Get<RecentDocumentList>(again, "mRecentDocuments")[0], "OnClick", EventArgs.Empty);   // the user clicks the entry
            Assert.Equal("93, Batch setpoint", Ui.Get<Grid>(again.MdiChildren.OfType<TxmBrowser>().Single(), "fgItems").GetData(2, 0));
        }

        [Fact]
        public void TheExplorerReadsAndWritesAnItemAndShowsItInOtherUnitsDecimalsAndAsAListValue()
        {
            using var r = new WinSD9Run();
            var item = r.Pick(93);
            Assert.Equal(("10.000", "kg"), (r.Value, UnitText(r)));
            r.Write(93, " 12.5 ");
            r.Pick(59); r.Pick(93);
            Assert.Equal("12.500", r.Value);
            Click(r.Explorer, "OnDecDecimalsButtonClick"); Assert.Equal("12.50", r.Value);
            for (int i = 0; i < 6; i++) Click(r.Explorer, "OnIncDecimalsButtonClick");
            Assert.Equal((7, false), (item.Variables[0].Decimals, r.Ex<RibbonButton>("mIncDecimalsButton").Enabled));   // the limit
            Click(r.Explorer, "OnUnitMenuItemClick", Units(r).Items.Cast<RibbonToggleButton>().First(b => b.Text == "t"));
            Assert.Equal(("0.0125000", "t"), (r.Value, UnitText(r)));
            Click(r.Main, "rbutUnitSystem_Click", r.Item("rbutUnitSystemEnglish"));
            Assert.Equal((WSD9Utility.UnitSystemEnum.English, "lb, oz"), (r.Txm.Items.UnitSystem, string.Join(", ", Units(r).Items.Cast<RibbonItem>().Select(b => b.Text))));
            r.Pick(16); var list = r.Ex<RibbonComboBox>("mItemValueList");
            Assert.Equal((true, "RCS 050"), (list.Visible, list.Text));
            list.SelectedIndex = 2; Settle();   // picking a value writes it
            r.Pick(59); r.Pick(16);
            Assert.Equal("RCS 080", list.Text);
        }

        [Fact]
        public void AListItemShowsItsListOnScreenWhereAChosenValueIsWrittenAndAPlainItemShowsOnlyItsValueBox()
        {
            using var r = new WinSD9Run();
            Control list = r.Ex<RibbonComboBox>("mItemValueList").TextBox, box = r.Ex<RibbonEditBox>("mItemValueTextBox").TextBox;
            r.Pick(16);
            Assert.Equal((true, false, "RCS 050"), (list.Visible, box.Visible, list.Text));
            ((ComboBox)list).SelectedIndex = 3; Settle();   // chosen in the drop-down: written
            r.Pick(59);
            Assert.Equal((false, true), (list.Visible, box.Visible));
            r.Pick(16);
            Assert.Equal("RCS 100", list.Text);
        }

        [Fact]
        public void OutOfRangeOrEmptyValuesAreRefusedAndAnUnansweredAccessEnds()
        {
            using var r = new WinSD9Run();
            r.Write(14, "7");   // a byte
            foreach (var refused in new[] { "300", "-1", "x" })
            {
                r.Write(14, refused); r.Pick(59);
                Assert.Equal("7", r.Pick(14).Variables[0].Value.ToString());
            }
            // The browser refuses an empty value too, and reads the item back instead of writing.
            var b = new TxmBrowser(r.Txm, r.Txm.Items.GetItem(14)) { MdiParent = r.Main };
            b.Show(); Settle();
            var grid = Ui.Get<Grid>(b, "fgItems");
            Assert.True((bool)Ui.Call(b, "SetEditMode", 2, 1));
            grid.StartEditing(2, 1); grid.Editor.Text = ""; grid.FinishEditing(); Settle();
            Assert.Equal(("A", "7"), (r.Txm.ComHistory[0].CmdLetter.ToString(), grid.GetData(2, 1)));
            // An exchange that never ends: the access gives up after its time-out (else the rescue answers it late).
            using var rescue = new Timer { Interval = 3000, Enabled = true };
            rescue.Tick += (s, e) => Ui.Get<Timer>(WinSD9Globals.Transmitters.ComServer, "mTimer").Start();
            WinSD9Globals.Transmitters.ComServer.Reset();
            WinSD9Globals.Transmitters.ComServer.State = WSD9AsyncCom.StateEnum.ReceivingAnswer;
            Assert.False(new TxmComFunctions().AccessItem(TxmComFunctions.ItemAccessModeEnum.Read, r.Txm, r.Txm.SWVersionItem, 300));
        }

        [Fact]
        public void FindItemListsTheMatchingItemsAndReadsThePickedOne()
        {
            using var r = new WinSD9Run();
            Click(r.Explorer, "OnFindItemButtonClick");
            var find = r.Main.MdiChildren.OfType<TxmFindItem>().Single();
            Assert.Equal("59, Mass flow rate", find.SearchText);
            find.SearchText = "TEMPERATURE m";
            var grid = Ui.Get<Grid>(find, "fgItems");
            Assert.Equal(new[] { "67, Temperature minimum", "68, Temperature maximum" }, Column(grid, 1));
            grid.Row = 2; Click(find, "butOK_Click"); Settle();
            Assert.Equal(("68, Temperature maximum", "150.00"), (r.Explorer.Item.TitleForList, r.Value));
        }

        [Fact]
        public void ComHistoryShowsTheEntriesTheirDetailsRereadsAndExports()
        {
            using var r = new WinSD9Run();
            using var dir = new TestFolder();
            r.Pick(65);
            Click(r.Explorer, "OnComHistoryClick");
            var history = r.Main.MdiChildren.OfType<TxmComHistory>().Single();
            Grid com = Ui.Get<Grid>(history, "fgComHistoryView"), items = Ui.Get<Grid>(history, "fgItemHistoryView");
            Assert.Equal("65, Temperature", items.GetData(1, 3));
            r.Pick(70);
            Assert.Equal(("70, Density", r.Txm.ComHistory.Count + 1), (items.GetData(1, 3), com.Rows.Count));
            string details = null;
            Ui.OnDialog<TxmComHistoryDetails>(d => { var grid = Ui.Get<Grid>(d, "fgHistory"); details = grid.GetData(3, 1) + ", " + grid.GetData(4, 1); d.Close(); });
            com.Row = 1; Click(history, "butProperty_Click");
            Assert.Equal("ALLEDEX Massmeter, " + com.GetData(1, 3), details);
            int count = r.Txm.ComHistory.Count; items.Row = 2;
            Ui.Call(history, "RaiseReadOrWriteItem", items.Rows[2]); Settle();   // a double click on the row
            Assert.Equal((65, count + 1, count), (r.Explorer.Item.ItemID, r.Txm.ComHistory.Count, com.Rows.Count - 1));   // the re-read row is updated in place
            OnFileDialog(Path.Combine(dir.Path, "history.xls")); Click(history, "butExportHistory_Click");
            Assert.True(File.Exists(Path.Combine(dir.Path, "history.xls")));
        }

        [Fact]
        public void ACapacityTypedIntoTheComHistoryIsTheNumberOfEntriesItKeeps()
        {
            using var r = new WinSD9Run();
            Click(r.Explorer, "OnComHistoryClick");
            var history = r.Main.MdiChildren.OfType<TxmComHistory>().Single();
            var box = Ui.Get<ToolStripTextBox>(history, "txtCapacity");
            Assert.Same(box.TextBox, box.Owner.GetChildAtPoint(new System.Drawing.Point(box.Bounds.X + 25, box.Bounds.Y + 5)));   // where the user clicks into it
            box.Text = "3003"; box.TextBox.Focus(); box.TextBox.SelectionStart = 2;
            foreach (var (msg, key) in new[] { (0x100, Keys.Back), (0x102, Keys.Back), (0x100, Keys.Delete) })   // Backspace and Delete as the message loop hands them to the box
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box.TextBox, new object[] { Message.Create(box.TextBox.Handle, msg, (IntPtr)key, IntPtr.Zero) });
            Assert.Equal("33", box.Text);
            Ui.Call(history, "txtCapacity_KeyDown", box, new KeyEventArgs(Keys.Return));
            for (int i = 0; i < 36; i++) r.Pick(i % 2 == 0 ? 65 : 70);
            Assert.Equal(("33 entries", 33), (Ui.Get<RibbonLabel>(history, "rlblItemCount").Text, Ui.Get<Grid>(history, "fgComHistoryView").Rows.Count - 1));
        }

        [Fact]
        public void F1StartsTheHelpViewerOnceWithTheTopicOfTheFormItIsPressedIn()
        {
            using var r = new WinSD9Run();
            using var dir = new TestFolder();
            string log = dir.File("viewer.log", ""), viewer = dir.File("viewer", "#!/bin/sh\necho \"${1#*::}\" >> \"" + log + "\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);   // as start.sh sets it
            Click(r.Explorer, "OnComHistoryClick");
            var history = r.Main.MdiChildren.OfType<TxmComHistory>().Single();
            var pressed = 0;
            foreach (Control c in new[] { Ui.Get<Grid>(history, "fgComHistoryView"), r.Ex<RibbonComboBox>("mItemsComboBox").TextBox })
            {
                c.Focus();   // the key as the message loop hands it to the focused control
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { Message.Create(c.Handle, 0x100, (IntPtr)Keys.F1, IntPtr.Zero) });
                Ui.Until(() => File.ReadAllLines(log).Length > pressed);   // the viewer has written its topic
                pressed++;
            }
            Assert.Equal(new[] { "/TxmComHistory.htm", "/WinSD9Main.htm" }, File.ReadAllLines(log));
        }

        [Fact]
        public void TheTransmitterManagerAddsConnectsEditsRenamesAndDeletesATransmitter()
        {
            using var r = new WinSD9Run("");
            var seen = new List<string>();
            Action<int> editAddress = ca => Ui.OnDialog<TxmEditor>(e => { Ui.Get<C1.Win.C1InputPanel.InputNumericBox>(e, "nudTxmCA").Value = ca; Click(e, "butOK_Click"); });
            Ui.OnDialog<TxmManager>(m =>
            {
                editAddress(3); Click(m, "butNewTxm_Click");
                var txm = WinSD9Globals.Transmitters.Single();
                seen.Add(txm.Title + " " + txm.ComAddress + " " + Ui.Get<C1.Win.C1InputPanel.InputButton>(m, "butEditTxm").Enabled);
                Click(m, "butConnectTxm_Click"); Ui.Until(() => !Ui.Get<bool>(m, "mConnecting"));
                seen.Add(r.Messages.Last());
                editAddress(5); Click(m, "butEditTxm_Click");
                var grid = Ui.Get<Grid>(m, "fgTransmitters"); var cell = grid.GetCellRect(1, 1);
                Ui.Call(m, "EditTransmitterName", grid.HitTest(cell.X + 2, cell.Y + 2));   // a double click on the name
                grid.Editor.Text = " Pipe A "; grid.FinishEditing();
                seen.Add(txm.Title + " " + txm.ComAddress + " " + grid.GetData(1, 4));
                m.Close();
            });
            Click(r.Explorer, "OnTransmittersManagerClick");
            Assert.Equal(new[] { "BMI RCT1000 Transmitter1 3 True", "The transmitter BMI RCT1000 Transmitter1 answered on COM1 at 9600 baud.", "Pipe A 5 5" }, seen);
            Assert.Equal("1, Pipe A", TxmName(r.Main));
            Ui.OnDialog<TxmManager>(m => { Click(m, "butDeleteTxm_Click"); m.Close(); });
            Click(r.Explorer, "OnTransmittersManagerClick");
            Assert.Equal("Do you want to delete the transmitter Pipe A?", r.Messages.Last());
            Assert.Empty(WinSD9Globals.Transmitters);
            Assert.False(r.Main.IsAnyTransmitterInstalled());
        }

        [Fact]
        public void ATransmitterChosenBeforeAnyItemIsShownBecomesTheActiveOne()
        {
            using var r = new WinSD9Run("");
            Ui.OnDialog<TxmManager>(m =>
            {
                for (int i = 0; i < 2; i++) { Ui.OnDialog<TxmEditor>(e => Click(e, "butOK_Click")); Click(m, "butNewTxm_Click"); }
                m.Close();
            });
            Click(r.Explorer, "OnTransmittersManagerClick");   // the new one's item is being read, nothing shown yet
            var first = ((RibbonToggleGroup)r.Ex<RibbonSplitButton>("mSplitButTxms").Items["rtgTxms"]).Items[0];
            Click(r.Explorer, "OnTransmitterMenuItemClick", first);
            Assert.Equal((0, "1, BMI RCT1000 Transmitter1"), (r.Txm.Index, TxmName(r.Main)));
            Settle();
        }

        [Fact]
        public void AnAddressTypedIntoTheTransmitterEditorIsTakenWithoutEnter()
        {
            using var r = new WinSD9Run("");
            Ui.OnDialog<TxmManager>(m =>
            {
                Ui.OnDialog<TxmEditor>(e => { e.Controls.Find("nudTxmCA", true).Single().Text = "4"; Click(e, "butOK_Click"); });   // typed, then OK clicked
                Click(m, "butNewTxm_Click");
                m.Close();
            });
            Click(r.Explorer, "OnTransmittersManagerClick");
            Assert.Equal(4, WinSD9Globals.Transmitters.Single().ComAddress);
        }

        [Fact]
        public void TheBrowserReadsItsListOnceAndCyclicallyAndSavesAndOpensIt()
        {
            using var r = new WinSD9Run();
            using var dir = new TestFolder();
            Click(r.Explorer, "OnTxmBrowserButton_Click");
            var b = r.Main.MdiChildren.OfType<TxmBrowser>().Single();
            Ui.OnDialog<ItemListEditor>(d =>
            {
                var editor = Ui.Get<WSD9ItemListEditor>(d, "itmListEditor");
                editor.AddItemByItemNumber("59,65,93");   // typed into its find box
                Click(d, "butOK_Click");
            });
            Click(b, "butAdd_Click"); Settle();
            var grid = Ui.Get<Grid>(b, "fgItems");
            Assert.Equal(new[] { "1, Flow 1", "59, Mass flow rate", "65, Temperature", "93, Batch setpoint" }, Column(grid, 0));
            Assert.Equal(("10.000", "kg"), (grid.GetData(4, 1), grid.GetData(4, 2)));
            int reads = 0;
            r.Txm.ComHistory.OnChanged += (s, e) => reads++;
            Ui.Call(b, "UpdateRefreshTime", "1"); Click(b, "butStart_Click");
            Ui.Until(() => reads >= 6, 5);   // read at once and again a second later
            Click(b, "butStop_Click"); Assert.True(reads >= 6);
            string file = Path.Combine(dir.Path, "flow.ilsx");
            OnFileDialog(file); Click(b, "butSave_Click");
            Assert.Contains("<Item ID=\"93\">", File.ReadAllText(file));
            Click(b, "butNewTxmBrowser_Click"); Assert.Equal(1, grid.Rows.Count);
            OnFileDialog(file); Click(b, "butOpen_Click"); Settle();
            Assert.Equal("10.000", grid.GetData(4, 1));
        }

        [Fact]
        public void ABrowserWhoseCloseIsCancelledAtTheSavePromptDuringARefreshRefreshesAgainWhenStarted()
        {
            using var r = new WinSD9Run();
            Click(r.Explorer, "OnTxmBrowserButton_Click");
            var b = r.Main.MdiChildren.OfType<TxmBrowser>().Single();
            Ui.OnDialog<ItemListEditor>(d => { Ui.Get<WSD9ItemListEditor>(d, "itmListEditor").AddItemByItemNumber("59"); Click(d, "butOK_Click"); });
            Click(b, "butAdd_Click"); Settle();
            Ui.Call(b, "UpdateRefreshTime", "1"); Click(b, "butStart_Click");
            bool cancelled = false;   // Yes to save, then the save dialog cancelled
            Ui.When(f => f.GetType().Name == "DialogForm", f => { Ui.Get<Button>(Ui.Get<CommonDialog>(f, "owner"), "cancelButton").PerformClick(); cancelled = true; });
            b.Close(); Ui.Until(() => cancelled); Settle();
            int reads = 0;
            r.Txm.ComHistory.OnChanged += (s, e) => reads++;
            Click(b, "butStart_Click");
            Assert.True(Ui.Until(() => reads >= 2, 5));   // read at once and again a second later
            Click(b, "butStop_Click");
            Assert.False(b.IsDisposed);
        }

        [Fact]
        public void AUnitChosenInTheBrowserForAVariableLinkedToAListItemIsSetOnTheItemThatListChose()
        {
            using var r = new WinSD9Run();
            var b = new TxmBrowser(r.Txm, r.Txm.Items.GetItem(93)) { MdiParent = r.Main };
            b.Show(); Settle();
            var home = r.Txm.Items.GetItem(700).Variables[0];   // a list of items, as set in the configuration editor
            home.Value = home.SimulatedValue = 59;
            r.Txm.Items.GetItem(93).Variables[0].ParentID = 700;
            var grid = Ui.Get<Grid>(b, "fgItems");
            Assert.True((bool)Ui.Call(b, "SetEditMode", 2, 2));
            grid.StartEditing(2, 2); grid.Editor.Text = "t/h"; grid.FinishEditing(); Settle();
            Assert.Equal(3, r.Txm.Items.GetItem(59).Variables[0].Unit);
            home.Value = 999;   // an item this transmitter does not have: no unit to offer
            Assert.False((bool)Ui.Call(b, "SetEditMode", 2, 2));
        }

        [Fact]
        public void AReadThatTimesOutInTheBrowserKeepsItsItemWhenAnotherWasEdited()
        {
            using var r = new WinSD9Run();
            var b = new TxmBrowser(r.Txm, "59,65") { MdiParent = r.Main };
            b.Show(); Settle();
            Assert.True((bool)Ui.Call(b, "SetEditMode", 2, 1));   // 59 edited, so its backup is kept
            var entry = new WSD9ComHistoryEntry { Item = r.Txm.Items.GetItem(65) };   // a later read of 65 gets no answer
            Ui.Call(b, "OnItemReadComplete", WinSD9Globals.Transmitters.ComServer, new WSD9AsyncCom.WSD9AsyncCommEventArgs(WSD9ComHistoryEntry.ComErrorEnum.ReceiveTimeOut, entry));
            Assert.Equal(new[] { 59, 65 }, Ui.Get<WSD9ItemList>(b, "ItemList").Select(e => e.Item.ItemID));
        }

        [Fact]
        public void TheItemListEditorListsAndAddsItemsOfABrivaNoAndAGalvoRoTransmitter()
        {
            using var r = new WinSD9Run(BrivaNoTxm + "<TXM ID=\"1\" Name=\"Box\" TxmType=\"GalvoRo.GalvoRo\" ComAddress=\"70\" Port=\"COM1\" Baud=\"9600\" Protocol=\"0\" Active=\"False\" />");
            Click(r.Explorer, "OnTxmBrowserButton_Click");
            var b = r.Main.MdiChildren.OfType<TxmBrowser>().Single();
            string[] titles = null;
            Ui.OnDialog<ItemListEditor>(d =>
            {
                var editor = Ui.Get<WSD9ItemListEditor>(d, "itmListEditor");
                var txms = Ui.Get<ComboBox>(editor, "cmdTxms");
                titles = txms.Items.Cast<object>().Select(txms.GetItemText).ToArray();
                foreach (int i in new[] { 0, 1 }) { txms.SelectedIndex = i; editor.AddItemByItemNumber("1,3"); }   // picked, then typed into its find box
                Click(d, "butOK_Click");
            });
            Click(b, "butAdd_Click"); Settle();
            Assert.Equal(new[] { "1, Flow 1", "2, Box" }, titles);
            Assert.Equal(new[] { "1, Flow 1", "1, Communication address", "3, Software version", "2, Box", "1, Communication address", "3, Software version" }, Column(Ui.Get<Grid>(b, "fgItems"), 0));
        }

        [Fact]
        public void TheToolsTabOpensTheCharacterSetEditorOnTheProgramsCharacterSet()
        {
            using var r = new WinSD9Run();
            Assert.Equal("Character Set Editor", r.Item("rbutCharSetDesigner").Text);
            Click(r.Main, "rbutCharSetDesigner_Click");
            var designer = r.Main.MdiChildren.OfType<WSD9DMXDisplay.CharSetDesigner>().Single();
            Assert.Equal(WinSD9Globals.GetCharSetFileFullPath(), designer.FileName);
            Assert.Equal(95, designer.CharactersDataTable.Rows.Count);
        }

        /// <summary>Runs a backup or restore wizard as the user does (Next, Next, Start, Finish) and gives its result rows.</summary>
        static List<string> RunWizard<T>(WinSD9Run r, string button, string wizard, Action<T> setUp) where T : Form
        {
            var rows = new List<string>();
            Ui.OnDialog<T>(w =>
            {
                setUp(w);
                var wiz = Ui.Get<WSD9Wizard.Wizard>(w, wizard);
                Click(wiz, "ButNext_Click"); Click(wiz, "ButNext_Click");
                Click(w, "butStart_Click");
                Ui.Until(() => Ui.Get<object>(w, "mState").ToString() == "Finished");
                var grid = Ui.Get<Grid>(w, "fgDest");
                rows.AddRange(Enumerable.Range(1, grid.Rows.Count - 1).Select(i => grid.GetData(i, 0) + "=" + grid.GetData(i, 1) + " " + grid.Rows[i].Style?.Name));
                Click(wiz, "ButNext_Click");   // Finish
            });
            Click(r.Main, button); Settle();   // the explorer reads again after a restore
            return rows;
        }

        [Fact]
        public void ABackupIsSavedAndRestoredAndComparedAgainstTheTransmitter()
        {
            using var r = new WinSD9Run();
            WinSD9Globals.Settings.BackupWaitTime = WinSD9Globals.Settings.RestoreWaitTime = 50;   // ms between the reads
            var rows = RunWizard<BackupWizard>(r, "rbutBackup_Click", "wizBackup", w => Ui.Get<WSD9ItemListEditor>(w, "itmListEditor").AddItemByItemNumber("93,46"));
            Assert.Equal(new[] { "1, Flow 1= ", "93, Batch setpoint=10.000 kg ", "46, Flow factor=1.00000  " }, rows);
            Assert.Contains("<Item ID=\"93\">", File.ReadAllText(WinSD9Globals.Settings.BackupFileName));
            r.Write(93, "20");
            rows = RunWizard<RestoreWizard>(r, "rbutRestore_Click", "wizRestore", w => Ui.Get<ComboBox>(w, "cmdRestoreType").SelectedIndex = 1);
            Assert.Equal(new[] { "NotEqualRow", "EqualRow" }, rows.Skip(1).Select(t => t.Split(' ').Last()));
            rows = RunWizard<RestoreWizard>(r, "rbutRestore_Click", "wizRestore", w => Ui.Get<ComboBox>(w, "cmdRestoreType").SelectedIndex = 0);
            Assert.Equal(new[] { "RestoredRow", "RestoredRow" }, rows.Skip(1).Select(t => t.Split(' ').Last()));
            r.Pick(93);
            Assert.Equal("10.000", r.Value);
        }

        [Fact]
        public void ABackupStartedAsAReadIsAnsweredReadsTheTransmitter()
        {
            using var r = new WinSD9Run();
            WinSD9Globals.Settings.BackupWaitTime = 50;
            Ui.OnDialog<BackupWizard>(w =>
            {
                Ui.Get<WSD9ItemListEditor>(w, "itmListEditor").AddItemByItemNumber("93");
                var wiz = Ui.Get<WSD9Wizard.Wizard>(w, "wizBackup");
                Click(wiz, "ButNext_Click"); Click(wiz, "ButNext_Click");
                WSD9ComHistory.OnChangedEventHandler start = null;   // Start is clicked while the explorer's read is answered
                r.Txm.ComHistory.OnChanged += start = (s, e) => { r.Txm.ComHistory.OnChanged -= start; w.BeginInvoke(new Action(() => Click(w, "butStart_Click"))); };
                Click(r.Explorer, "OnReadItemButtonClick");
                Ui.Until(() => w.State == BackupWizard.BackupWizardStateEnum.Finished);
                Click(wiz, "ButNext_Click");
            });
            Click(r.Main, "rbutBackup_Click");
            Assert.Equal("The backup is finished.", r.Messages.Last());
        }

        [Fact]
        public void MasstrackRecordsTheTransmitterAndTheViewerShowsAndSavesIt()
        {
            using var r = new WinSD9Run();
            using var dir = new TestFolder();
            Click(r.Main, "rbutMasstrack_Click");
            var w = r.Main.MdiChildren.OfType<MasstrackWizard>().Single();
            Ui.Get<Grid>(w, "fgTransmitters").SetData(1, 0, true); Ui.Get<ToolStripTextBox>(w, "txtSampleCount").Text = "2";
            Ui.Get<WSD9Wizard.Wizard>(w, "wizMasstrack").StepNext(); Click(w, "butStart_Click");
            string mtcx = Path.Combine(WinSD9Globals.Settings.AppFolderMasstrack, "MF654321.mtcx"), xls = Path.Combine(dir.Path, "masstrack.xls"), shown = null;
            Ui.Until(() => File.Exists(mtcx));
            var grid = Ui.Get<Grid>(w, "fgMasstrack");
            Assert.Equal("59, Mass flow rate", grid.GetData(6, 0));
            Assert.EndsWith(" kg/h", grid.GetData(6, 2).ToString());   // the average
            Ui.OnDialog<MasstrackViewer>(v =>
            {
                shown = v.Text + " " + v.Controls.Find("fgTxm0", true).OfType<Grid>().Single().Rows.Count;
                OnFileDialog(xls); Click(v, "butSave_Click");
                v.Close();
            });
            OnFileDialog(mtcx); Click(w, "butOpenMasstrack_Click");
            Assert.Equal("MF654321.mtcx - Masstrack Viewer 4", shown);
            Assert.True(File.Exists(xls));
        }

        [Fact]
        public void MasstrackReadsTheLastItemAgainWhenItsReadIsNeverAnsweredAndFinishes()
        {
            using var r = new WinSD9Run();
            Click(r.Main, "rbutMasstrack_Click");
            var w = r.Main.MdiChildren.OfType<MasstrackWizard>().Single();
            Ui.Get<Grid>(w, "fgTransmitters").SetData(1, 0, true); Ui.Get<ToolStripTextBox>(w, "txtSampleCount").Text = "2";
            Ui.Get<WSD9Wizard.Wizard>(w, "wizMasstrack").StepNext();
            bool lost = false;   // the reads of the last item are lost as soon as they are sent
            Ui.Get<Timer>(w, "tmrMasstrack").Tick += (s, e) => { if (!lost && w.SentElementIndex == w.ItemList.Count) { lost = true; r.Txm.ComServer.Reset(); } };
            Click(w, "butStart_Click");
            Assert.True(Ui.Until(() => File.Exists(Path.Combine(WinSD9Globals.Settings.AppFolderMasstrack, "MF654321.mtcx")), 20) && lost);
        }

        [Fact]
        public void TheHistorianShowsTheWrittenValuesFiltersGroupsAndExportsThem()
        {
            using var r = new WinSD9Run();
            using var dir = new TestFolder();
            r.Write(46, "1.25"); r.Write(50, "0.75");
            r.Write(93, "11");   // keeps no history
            Click(r.Main, "rbutHistorian_Click");
            var h = r.Main.MdiChildren.OfType<HistorianForm>().Single();
            var group = Ui.Get<C1FlexGroup.C1FlexGroup>(h, "fgItems"); var grid = group.Grid;
            Func<string[]> rows = () => grid.Rows.Cast<C1.Win.C1FlexGrid.Row>().Where(w => w.Index >= grid.Rows.Fixed && w.Visible)
                .Select(w => grid.GetDataDisplay(w.Index, grid.Cols.IndexOf("ItemTitle")) + "=" + grid.GetDataDisplay(w.Index, grid.Cols.IndexOf("Value"))).OrderBy(t => t).ToArray();
            Assert.Equal(new[] { "Flow factor=1.25000 ", "Meter factor=0.75000 " }, rows());
            Ui.Call(group, "StartFilterEdit", grid.Cols.IndexOf("ItemTitle"));   // the user types in the filter row
            Ui.Get<TextBox>(group, "mFilterEditor").Text = "meter"; Ui.Call(group, "FinishFilterEdit", true);
            Assert.Equal(new[] { "Meter factor=0.75000 " }, rows());
            Assert.Equal("1 parameter found", Ui.Get<RibbonLabel>(h, "lblHistoryInfo").Text);
            group.Groups = "TransmitterName"; Ui.Get<ToolStripButton>(h, "butShowGroups").PerformClick();
            Assert.Equal(new[] { "Transmitter: Flow 1 (1)" }, grid.Rows.Cast<C1.Win.C1FlexGrid.Row>().Where(w => w.IsNode).Select(w => grid.GetDataDisplay(w.Index, 1)));
            OnFileDialog(Path.Combine(dir.Path, "historian.xls")); Click(h, "butExport_Click");
            Assert.True(File.Exists(Path.Combine(dir.Path, "historian.xls")));
        }

        [Fact]
        public void ANewGraphOfThreeItemsStartsItsLoggerOnFinishWhichRecordsPausesAndStops()
        {
            using var r = new WinSD9Run();
            Ui.OnDialog<BrateTra.GraphWizard>(w =>
            {
                var editor = Ui.Get<WSD9ItemListEditor>(w, "itmListEditor");
                foreach (int id in new[] { 58, 59, 65 }) editor.AddItem(r.Txm.Items.GetItem(id));
                var steps = Ui.Get<WSD9Wizard.Wizard>(w, "wizSettings");
                Ui.Click(steps, steps.UIStringNext); Ui.Click(steps, steps.UIStringNext);
                Ui.Get<CheckBox>(w, "chkAutoStart").Checked = true;   // "Start the data logger on finish"
                Ui.Click(steps, steps.UIStringFinish);
            });
            Click(r.Main, "rbutNewGraph_Click");
            var form = r.Main.MdiChildren.OfType<GraphForm>().Single();
            var graph = form.GraphControl;
            Func<float> samples = () => Ui.Get<float>(graph, "SampleCounter");
            Assert.Equal(new[] { 58, 59, 65 }, graph.ItemList.Select(e => e.Item.ItemID));
            Assert.True(Ui.Until(() => samples() >= 2));
            Click(form, "rbutPause_Click"); Settle();   // the round being read ends
            float paused = samples();
            int ticks = 0;   // the logger's timer ticks past the time of its next sample
            Ui.Get<Timer>(graph, "tmrSampling").Tick += (s, e) => ticks += DateTime.Now > graph.DlogTimer.SampleDateTime ? 1 : 0;
            Assert.True(Ui.Until(() => ticks >= 2));
            Assert.Equal(paused, samples());
            Click(form, "rbutStop_Click");
            Assert.Equal(WSD9Timer.TimerStateEnum.Stopped, graph.DlogTimer.TimerState);
        }

        [Fact]
        public void ClockSyncSetsTheTransmitterClockToThePcClock()
        {
            using var r = new WinSD9Run();
            Click(r.Main, "rbutSyncClock_Click"); Settle();
            Assert.StartsWith("The transmitter clock is set to " + DateTime.Now.ToString("d"), r.Messages.Last());
            Assert.Equal(DateTime.Now.ToString("MM-dd-yy"), r.Txm.Items.GetItem(217).Variables[0].Value?.ToString().Trim());
        }

        [Fact]
        public void AFailedPasswordCheckOfTheFirstTransmitterIsNotUndoneByALaterOne()
        {
            using var r = new WinSD9Run(BrivaNoTxm + "<TXM ID=\"1\" Name=\"Flow 2\" TxmType=\"BrivaNo.BrivaNo\" ComAddress=\"2\" Port=\"COM1\" Baud=\"9600\" Protocol=\"0\" Active=\"True\" />");
            var txms = WinSD9Globals.Transmitters.ToList();
            txms[0].PasswordItem.Variables[0].SimulatedValue = 2;   // the first is at level 2, and the user cancels its password
            var list = new WSD9ItemList(null);
            foreach (var t in txms) list.AddItem(new WSD9ItemListElement(list) { Transmitter = t, Item = t.Items.GetItem(93) });
            Ui.OnDialog<BrivaNo.PasswordDialog>(d => Click(d, "butCancel_Click"));
            Assert.False(new TxmComFunctions().CheckAllTransmitters(list, TxmComFunctions.CheckTxmModeEnum.CheckPasswordLevel_4));
        }

        [Fact]
        public void TheBackupAndRestoreWizardsTakeTheWaitTimeTyped()
        {
            using var r = new WinSD9Run();
            var taken = new List<decimal>();
            // A wait time typed, taken (as when the focus leaves the box), then one key typed again.
            void Type(Form w)
            {
                var box = Ui.Get<NumericUpDown>(w, "nudWaitTime");
                box.Controls.OfType<TextBox>().Single().Text = "60";
                taken.Add(box.Value);
                box.Controls.OfType<TextBox>().Single().Text = "7";
            }
            RunWizard<BackupWizard>(r, "rbutBackup_Click", "wizBackup", w => { Ui.Get<WSD9ItemListEditor>(w, "itmListEditor").AddItemByItemNumber("93"); Type(w); });
            RunWizard<RestoreWizard>(r, "rbutRestore_Click", "wizRestore", w => { Ui.Get<ComboBox>(w, "cmdRestoreType").SelectedIndex = 1; Type(w); });
            Assert.Equal(new[] { 60m, 60m }, taken);
            Assert.Equal((7, 7), (WinSD9Globals.Settings.BackupWaitTime, WinSD9Globals.Settings.RestoreWaitTime));
        }

        [Fact]
        public void TheEngineeringPasswordUnlocksTheConfigEditorAndAWrongOneIsRefused()
        {
            using var r = new WinSD9Run();
            string refused = null;
            Ui.OnDialog<WSD9PasswordForm>(d =>
            {
                var box = Ui.Get<C1.Win.C1InputPanel.InputTextBox>(d, "txtPassword");
                box.Text = "wrong"; Click(d, "OkButton_Click");
                refused = box.ErrorText;
                box.Text = WinSD9Globals.Settings.GetReferencePassword(); Click(d, "OkButton_Click");
            });
            Click(r.Main, "rbutPassword_Click"); Click(r.Explorer, "OnTransmitters_Click");   // the menu opens
            Assert.Equal("The password is wrong.", refused);
            Assert.True(r.Ex<RibbonButton>("mTxmsConfigEditorButton").Enabled);
        }

        [Fact]
        public void ModBusChosenInTheTransmitterEditorIsSaved()
        {
            using var r = new WinSD9Run();
            string[] shown = null, parities = null;
            Ui.OnDialog<TxmManager>(m =>
            {
                Ui.OnDialog<TxmEditor>(e =>
                {
                    try
                    {
                        ComboBox Box(string name) => Ui.Get<ComboBox>(Ui.Get<C1.Win.C1InputPanel.InputComboBox>(e, name), "Control");
                        string[] Texts(ComboBox box) => box.Items.Cast<object>().Select(box.GetItemText).ToArray();   // the drop-down's texts
                        void Pick(string name, int i) { var box = Box(name); box.SelectedIndex = i; Ui.Call(box, "OnSelectionChangeCommitted", EventArgs.Empty); }   // an entry clicked
                        shown = Texts(Box("cmbTxmProtocol"));
                        Pick("cmbTxmProtocol", 1);   // Modbus
                        parities = Texts(Box("cmbComParity"));
                        Pick("cmbComParity", 0); Pick("cmbComStopBits", 1); Pick("cmbComEndianness", 1);   // None, two stop bits, big endian
                    }
                    finally { Click(e, "butOK_Click"); }
                });
                Click(m, "butEditTxm_Click");
                m.Close();
            });
            Click(r.Explorer, "OnTransmittersManagerClick");
            Assert.Equal(new[] { "ALLEDEX Massmeter", "Modbus" }, shown);
            WinSD9Globals.Transmitters.SaveRecentTransmitters(WinSD9Globals.Settings.Document);   // as the main window does at close
            Assert.Equal(new[] { "None", "Odd", "Even" }, parities);
            var txm = (System.Xml.XmlElement)WinSD9Globals.Settings.Document.SelectSingleNode("//RecentTransmitters/TXM");
            Assert.Equal(new[] { "1", "0", "2", "1" }, new[] { "Protocol", "Parity", "StopBits", "Endianness" }.Select(txm.GetAttribute));
        }
    }
}
