using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrivaNo;
using C1.Win.C1Ribbon;
using SolsaVio;
using TelsaVan;
using Xunit;

namespace RCTConsole.Tests
{
    /// <summary>The main window as BrivaNo's functions see it: an MDI form with the ribbon and the transmitter's tab, its
    /// functions made by WSD9Functions and initialized as WinSD9TxmExplorer does, the program's settings with the user
    /// folders in the test folder. Message boxes are answered with their default button, their texts kept; com is recorded.</summary>
    public sealed class FunctionRun : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        readonly Timer answer = new Timer { Interval = 100 };
        string device;
        public RealBrivaNo B { get; } = new RealBrivaNo();
        public WSD9Settings Settings { get; }
        public Form Main { get; } = new Form { IsMdiContainer = true, Width = 1200, Height = 900 };
        public C1Ribbon Ribbon { get; } = new C1Ribbon();
        public List<string> Messages { get; } = new List<string>();
        public List<WSD9ComHistoryEntry> Com { get; } = new List<WSD9ComHistoryEntry>();

        public FunctionRun()
        {
            string config = WSD9Utility.WinSD9_CONFIGDIR;
            foreach (var f in new[] { "charset.xml", "GraphReportDef.xml" })
                File.Copy(Path.Combine(Repo.Root, "WinSD9", "config", f), Path.Combine(config, f));
            Settings = new WSD9Settings(Path.Combine(config, "winsd9.xml"));
            Settings.GetPassword();
            Settings.AppFolderConfiguration = Settings.AppFolderGraph = Settings.AppFolderExport = config;
            var tab = new RibbonTab(B.Txm.Title);
            foreach (IWSD9Function f in B.Txm.Functions) f.Initialize(B.Txm, tab, Settings);
            Ribbon.Tabs.Add(tab);
            Main.Controls.Add(Ribbon);
            Main.Show();
            B.Txm.ComHistory.OnChanged += (s, e) => Com.Add(e.Entry);
            answer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.OfType<HtmlMessageBox>().Where(b => b.Visible && b.Tag == null).ToList())
                {
                    box.Tag = Messages;
                    Messages.Add(box.Message);
                    box.BeginInvoke(new Action(() => ((IButtonControl)box.AcceptButton).PerformClick()));
                }
            };
            answer.Start();
            Ui.Pump(300);
        }

        public T Function<T>() => B.Txm.Functions.OfType<T>().Single();
        public T Form<T>() where T : Form => Application.OpenForms.OfType<T>().Last();

        /// <summary>Clicks the ribbon button with this text or tooltip, as the mouse does.</summary>
        public void Click(string text)
        {
            Ui.Pump(100);
            var item = All(Ribbon).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).First(i => i.Text == text || i.ToolTipText == text);
            Assert.True(item.Enabled && item.Owner.Enabled && item.Owner.Parent.Enabled, text + " is disabled");
            item.PerformClick();
        }

        /// <summary>Types the engineering password into the password form and presses OK; the tab then updates as the explorer does.</summary>
        public void EnterPassword()
        {
            Ui.WhenOpen<WSD9PasswordForm>(f =>
            {
                Ui.Get<C1.Win.C1InputPanel.InputTextBox>(f, "txtPassword").Text = Settings.GetReferencePassword();
                Ui.Get<Button>(f, "OkButton").PerformClick();
            });
            Settings.ShowPasswordDialog(Main, B.Txm.Localizer);
            foreach (IWSD9Function f in B.Txm.Functions) f.UpdateControls();
        }

        /// <summary>Once a file dialog opens, types path into its file name box and presses Open or Save.</summary>
        public static void OnFileDialog(string path)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                if (!(Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.GetType().Name == "DialogForm") is Form f)) return;
                timer.Stop();
                f.BeginInvoke(new Action(() =>
                {
                    All(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    All(f).OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
                }));
            };
            timer.Start();
        }

        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        /// <summary>Clicks a button of an input panel as the mouse does.</summary>
        public static void Press(object form, string name)
        {
            var control = Ui.Get<Control>(Ui.Get<C1.Win.C1InputPanel.InputComponent>(form, name), "Control");
            Assert.True(control.Enabled, name + " is disabled");
            typeof(Control).GetMethod("OnClick", Any).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>Presses and releases a key of a remote display with the mouse.</summary>
        public static void Key(Form form, string name)
        {
            var key = Ui.Get<Button>(form, name);
            var args = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
            typeof(Control).GetMethod("OnMouseDown", Any).Invoke(key, new object[] { args });
            Ui.Pump(100);
            typeof(Control).GetMethod("OnMouseUp", Any).Invoke(key, new object[] { args });
        }

        /// <summary>Starts the transmitter stand-in on a pty (stubs/txmdevice) and points the transmitter at it, simulation off.</summary>
        public void Device()
        {
            device = Path.GetDirectoryName(WSD9Utility.WinSD9_CONFIGDIR);
            var start = new ProcessStartInfo("sh", $"{Repo.Root}/stubs/txmdevice/start.sh {WSD9Utility.WinSD9_CONFIGDIR}/BrivaNo.xml") { UseShellExecute = false };
            foreach (var end in new[] { "PORT", "DEV", "CONTROL" }) start.EnvironmentVariables["RCT_TXM_" + end] = Path.Combine(device, "txm-" + end.ToLower());
            Process.Start(start).WaitForExit();
            Ui.Until(() => File.ReadAllText("/tmp/rct-txm.log").Contains(Path.Combine(device, "txm-dev")));   // listening
            B.Transmitters.Simulation = false;
            B.Txm.ComPort = start.EnvironmentVariables["RCT_TXM_PORT"];
        }

        /// <summary>Writes the transmitter type (item 301) the way the explorer does.</summary>
        public void TransmitterType(byte type)
        {
            B.Item(301).Variables[0].Value = type;
            Assert.Equal(WSD9ComHistoryEntry.ComErrorEnum.Ok, B.Access(B.Item(301), write: true)?.Result);
        }

        public void Dispose()
        {
            answer.Dispose();
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
            B.Transmitters.ComServer.ComObject.Close();
            if (device != null) Process.Start("sh", $"{Repo.Root}/stubs/txmdevice/start.sh stop").WaitForExit();
            B.Dispose();
        }
    }

    public class FunctionTests
    {
        [Fact]
        public void DashboardShowsItsWidgetsFromTheTransmitterAndSavesItsLayout()
        {
            using (var r = new FunctionRun())
            {
                var fn = r.Function<WSD9FunctionDashboard>();
                Assert.False(fn.FunctionButton.Enabled);   // behind the engineering password
                r.EnterPassword();
                r.Click("Dashboard");                      // no dashboard.xml yet: the default widgets
                var form = fn.DashboardForm;
                Ui.Click(form, "Show selected");
                Ui.Pump(2000);
                Assert.Equal(9, fn.Widgets.Count(w => w.WidgetForm != null && w.WidgetForm.Visible));
                Assert.All(fn.Widgets, w => Assert.NotNull(w.Item.Variables[0].Value));

                r.Com.Clear();
                FunctionRun.Press(form, "refreshButton");
                Ui.Pump(2000);
                Assert.All(fn.Widgets, w => Assert.Contains(r.Com, h => h.Item.ItemID == w.Item.ItemID));

                var grid = Ui.Get<C1.Win.C1FlexGrid.C1FlexGrid>(form, "widgetsFlexGrid");
                grid.SetData(1, 0, false);                 // the user unticks the second widget
                Ui.Click(form, "Show selected");
                Assert.Null(fn.Widgets[1].WidgetForm);
                Ui.Click(form, "Close");
                Ui.Pump(300);
                Assert.True(fn.LoadWidgets());             // as at the next start, from dashboard.xml
                Assert.Equal(new[] { true, false, true, true, true, true, true, true, true }, fn.Widgets.Select(w => w.Selected));
                Assert.Equal(new[] { 59, 58, 65, 120, 121, 229, 15, 226, 135 }, fn.Widgets.Select(w => w.Item.ItemID));
                Assert.Equal(new object[] { typeof(WSD9RadialWidgetForm), 47 }, new object[] { fn.Widgets[0].Type, fn.Widgets[0].MaximumItem.ItemID });
                Assert.Equal(WSD9Widgets.DefaultInterval, fn.Widgets.Interval);
            }
        }

        [Fact]
        public void ThermometerWidgetReadsItsScaleItemsOnceThenItsValue()
        {
            using (var r = new FunctionRun())
            {
                Func<WSD9Item, WSD9Item, WSD9Widget> show = (minimum, maximum) =>
                {
                    var widget = new WSD9Widget(r.Function<WSD9FunctionDashboard>()) { Type = typeof(WSD9ThermometerWidgetForm), Item = r.B.Item(65).Clone(), MinimumItem = minimum, MaximumItem = maximum };
                    r.Com.Clear();
                    widget.Show();
                    Assert.True(Ui.Until(() => widget.Initialized && r.Com.Any(h => h.Item == widget.Item)));
                    Ui.Pump(1500);   // time for a second read of the value
                    Assert.Equal(1, r.Com.Count(h => h.Item == widget.Item));   // the value, read once
                    return widget;
                };
                // A dashboard file may leave the maximum item empty: the scale keeps its top of 250.
                var minimum = r.B.Item(67).Clone();
                minimum.Variables[0].SimulatedValue = -20f;   // the scale starts at the lower limit read
                var noMaximum = show(minimum, null);
                var gauge = Ui.Get<C1.Win.C1Gauge.C1LinearGauge>(noMaximum.WidgetForm, "linearGauge");
                Assert.Equal(new[] { -20.0, 250 }, new[] { gauge.Minimum, gauge.Maximum });
                show(null, r.B.Item(68).Clone());
                show(null, null);
                var afterParent = r.B.Item(67).Clone();
                afterParent.Variables[0].ParentID = 1;     // read after its parent item, so after the maximum
                show(afterParent, r.B.Item(68).Clone());
            }
        }

        [Fact]
        public void HomeScreenShowsTheItemsChosenOnTheTransmitterOrSaysNotSupported()
        {
            using (var r = new FunctionRun())
            {
                var fn = r.Function<WSD9FunctionHomeScreen>();
                // Waiting on reads inside a com callback hangs the UI thread: end the run rather than hang.
                var watchdog = new System.Threading.Timer(_ => Environment.FailFast("the home screen hangs"), null, 60000, -1);
                r.Click("Home Screen");                    // item 301 is 1
                Ui.Until(() => fn.HomeScreenForm?.HomeScreenMembers != null);
                Ui.Pump(1000);
                var grid = Ui.Get<C1.Win.C1FlexGrid.C1FlexGrid>(fn.HomeScreenForm, "MembersFlexGrid");
                var items = new[] { 59, 58, 65, 70, 90, 101, 60, 120 }.Select(r.B.Item).ToList();   // chosen by items 700..707
                Assert.Equal(items.Select(i => i.TitleForList), Enumerable.Range(1, 8).Select(row => grid[row, 0]));
                Assert.Equal(items.Select(i => r.B.Txm.GetItemValue(i, 0, WSD9Utility.ItemDisplayMode.UnitOnly)), Enumerable.Range(1, 8).Select(row => grid[row, 2]));
                Assert.All(Enumerable.Range(1, 8), row => Assert.NotEqual("", grid[row, 1]));   // a simulated value moves with its neighbours
                fn.HomeScreenForm.Close();

                r.TransmitterType(0);
                r.Click("Home Screen");
                Ui.Pump(1000);
                r.B.Txm.Items.Remove(r.B.Item(301));       // a transmitter without the type item
                r.Click("Home Screen");
                Ui.Pump(500);
                string notSupported = string.Format("Err not supported txm: {0}", r.B.Txm.TitleForList);
                Assert.Equal(new[] { notSupported, notSupported }, r.Messages);
                Assert.Null(fn.HomeScreenForm);
                watchdog.Dispose();
            }
        }

        [Fact]
        public void LocalizerChecksLanguageFilesAndWritesThemPageByPage()
        {
            using (var r = new FunctionRun())
            {
                string dir = WSD9Utility.WinSD9_CONFIGDIR, good = Path.Combine(dir, "lang.csv"), bad = Path.Combine(dir, "short.csv");
                var rows = new[] { "Index;ItemID;Variable;Address;Page;Name;Length" }
                    .Concat(Enumerable.Range(1, 560).Select(i => $"{i};0;V{i};0;{(i == 1 ? 8 : 0)};{(i == 1 ? "Größe" : "Text" + i)};20"));
                File.WriteAllLines(good, rows);
                File.WriteAllLines(bad, rows.Take(10));
                r.EnterPassword();
                r.Click("Localizer");
                var form = r.Function<WSD9FunctionLocalizer>().LocalizerForm;
                var log = Ui.Get<TextBox>(form, "logTextBox");

                FunctionRun.OnFileDialog(bad);
                FunctionRun.Press(form, "openButton");
                Assert.Contains("short.csv\tFile row count error", log.Text);
                Assert.False(Ui.Get<Control>(Ui.Get<C1.Win.C1InputPanel.InputButton>(form, "downloadButton"), "Control").Enabled);

                FunctionRun.OnFileDialog(good);
                FunctionRun.Press(form, "openButton");
                r.Com.Clear();
                FunctionRun.Press(form, "downloadButton");  // asks, and the user says Yes
                form.EEWriteTimer.Interval = 20;            // paces the test; a page still waits for its read back
                Ui.Until(() => r.Messages.Count == 2, 90);
                Ui.Pump(500);

                Assert.Equal("Download complete: <br />lang.csv<br />", r.Messages.Last());
                Assert.Equal(64, r.Com.Count(h => h.Item.ItemID == 306 && h.CmdLetter == 'W'));   // 40 pages of symbols, 24 of lists
                Assert.Equal(72, WSD9Utility.lsCInt(r.B.Item(305).Variables[0].Value));   // from page 8 of the file on
                Assert.Equal(0, WSD9Utility.lsCInt(r.B.Item(307).Variables[0].Value));    // writing disabled again
                Assert.Contains("Gr\u008E\u00C3e\u00D5", log.Text);        // the LCD filter's codes for ö, ß and the terminator
                Assert.Contains("Not supported chars found", log.Text);
                Assert.Equal(0, form.EEWriteErrorCount);
            }
        }

        [Fact]
        public void MemoryDumpReadsTheDataLoggerShowsGraphsSavesOpensAndExports()
        {
            using (var r = new FunctionRun())
            {
                r.Device();
                r.EnterPassword();
                var txm = r.B.Txm;
                txm.Protocols.Active = txm.Protocols.OfType<WSD9ProtocolModBus>().Single();
                r.Click("Memory Dump");                    // needs the Syrinex protocol
                Ui.Pump(300);
                Assert.Equal(new[] { "Not supported protocol" }, r.Messages);
                var fn = r.Function<WSD9FunctionMemoryDump>();
                Assert.Null(fn.frmMemoryViewer);

                txm.Protocols.Active = txm.Protocols.OfType<WSD9ProtocolSyrinexMassmeter>().Single();
                r.Click("Memory Dump");
                var form = fn.frmMemoryViewer;
                Ui.WhenOpen<WSD9StartDlogDialog>(d =>
                {
                    Ui.Get<C1.Win.C1InputPanel.InputNumericBox>(d, "inbSampleCount").Value = 1;   // every sample
                    d.BeginInvoke(new Action(() => Ui.Click(d, "Start")));
                });
                r.Click("Start a new data logger session");
                Ui.Until(() => form.Samples != null, 60);   // polls the counter, then reads the memory
                Assert.Equal(new[] { "M0001", "MFFFF", "M0000" }, r.Com.Where(h => h.CmdLetter == 'M').Select(h => h.CmdString.Substring(2, 5)).Distinct());
                Assert.Equal(512, form.Samples.Count);
                var grid = Ui.Get<C1.Win.C1FlexGrid.C1FlexGrid>(form, "fgItems");
                Assert.Equal(2 + 512, grid.Rows.Count);
                var item = r.B.Item(183);
                item.BaseValue = form.Samples[100].Values[1];
                Assert.Equal(txm.GetItemValue(item, 0, WSD9Utility.ItemDisplayMode.ValueOnly), grid[2 + 100, 4]);   // coil A voltage
                Assert.InRange(form.Samples[511].SampleTime.TotalSeconds, 6.5, 7.0);   // 512 records, 2 / 150 Hz apart

                r.Click("Show the graph");
                var graph = r.Form<WSD9FormGraph>().GraphControl.Graph1.Chart.ChartGroups[0].ChartData.SeriesList[0];
                Assert.Equal(512, ((System.Drawing.PointF[])graph.PointData.CopyDataOut()).Length);

                // The graph saves under its bare default name, so Mono's file dialog opens in its last folder (an earlier
                // test's, gone) or else the desktop, with a warning if that is missing too.
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
                string dlgx = Path.Combine(WSD9Utility.WinSD9_CONFIGDIR, "dump.dlgx"), xls = Path.ChangeExtension(dlgx, "xls");
                FunctionRun.OnFileDialog(dlgx);
                r.Click("Save the data logger file");
                Assert.True(File.Exists(dlgx));
                var first = form.Samples[5].Values.Select(v => (float)v).ToArray();
                var cells = Enumerable.Range(3, 7).Select(c => grid[2 + 5, c]).ToArray();
                FunctionRun.OnFileDialog(dlgx);
                r.Click("Open a data logger file");
                Ui.Pump(500);
                Assert.Equal(512, form.Samples.Count);
                var again = form.Samples[5].Values.ToArray();   // the file keeps display units: the driver level in %
                Assert.All(Enumerable.Range(0, first.Length), i => Assert.Equal(first[i], again[i], Math.Abs(first[i]) * 1e-6));
                Assert.Equal(cells, Enumerable.Range(3, 7).Select(c => grid[2 + 5, c]));   // the driver level in % as before
                Assert.Equal("dump.dlgx - Memory dump", form.Text);

                FunctionRun.OnFileDialog(xls);
                r.Click("Export to Excel");
                Assert.True(new FileInfo(xls).Length > 0);

                r.Click("Show the graph");   // item 59 added to its item list comes first; the others keep their own values
                Ui.OnDialog<BrateTra.GraphWizard>(w =>
                {
                    var editor = Ui.Get<WSD9ItemListEditor>(w, "itmListEditor");
                    Ui.Get<C1.Win.C1FlexGrid.C1FlexGrid>(editor, "fgSource").Rows.Cast<C1.Win.C1FlexGrid.Row>().First(x => x.UserData == r.B.Item(59)).Selected = true;
                    Ui.Get<ToolStripButton>(editor, "butAddItem").PerformClick();
                    var steps = Ui.Get<WSD9Wizard.Wizard>(w, "wizSettings");
                    foreach (var step in new[] { steps.UIStringNext, steps.UIStringNext, steps.UIStringFinish }) Ui.Click(steps, step);
                });
                Ui.Call(r.Form<WSD9FormGraph>().GraphControl, "lnkItemList_LinkClicked", null, null);
                r.Form<WSD9FormGraph>().Close();
                r.Click("Show the graph");
                var series = r.Form<WSD9FormGraph>().GraphControl.Graph1.Chart.ChartGroups[0].ChartData.SeriesList;
                var driver = r.B.Item(184);
                driver.BaseValue = form.Samples[5].Values[0];
                Assert.Equal((float)txm.ToUnit(driver, 0), ((System.Drawing.PointF)series[1].PointData[5]).Y, 4);   // series 0 is item 59
            }
        }

        [Fact]
        public void MemoryDumpAsksAgainOnCloseWhenTheSaveWasCancelled()
        {
            using (var r = new FunctionRun())
            {
                r.EnterPassword();
                r.B.Txm.Protocols.Active = r.B.Txm.Protocols.OfType<WSD9ProtocolSyrinexMassmeter>().Single();
                r.Click("Memory Dump");
                var form = r.Function<WSD9FunctionMemoryDump>().frmMemoryViewer;
                form.Changed = true;                       // as after an upload
                Func<Form, bool> fileDialog = f => f.GetType().Name == "DialogForm";
                Ui.When(fileDialog, f => { Ui.When(fileDialog, g => Ui.Click(g, "Cancel")); Ui.Click(f, "Cancel"); });   // Yes to save, then no file
                form.Close();
                Assert.Equal(1, r.Messages.Count);
                Assert.True(form.Visible && form.Changed);   // the next close asks again
            }
        }

        [Fact]
        public void MemoryDumpOpensAFileWithARecordLeftOutAndKeepsTheGraphWindowOnCancel()
        {
            using (var r = new FunctionRun())
            {
                r.EnterPassword();
                r.B.Txm.Protocols.Active = r.B.Txm.Protocols.OfType<WSD9ProtocolSyrinexMassmeter>().Single();
                r.Click("Memory Dump");
                var form = r.Function<WSD9FunctionMemoryDump>().frmMemoryViewer;
                // An upload of records that hold their number i as time and values, but no number as record 1's driver level.
                var answer = Enumerable.Range(0, 512).SelectMany(i => Enumerable.Range(0, 8).SelectMany(j => Enumerable.Reverse(BitConverter.GetBytes(i == 1 && j == 1 ? float.NaN : i))));
                var entry = new WSD9ComHistoryEntry { AnswString = new string(answer.Select(b => (char)b).ToArray()) };
                Ui.Call(form, "onDlogReadDataComplete", null, new WSD9AsyncCom.WSD9AsyncCommEventArgs(WSD9ComHistoryEntry.ComErrorEnum.Ok, entry));
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
                string dlgx = Path.Combine(WSD9Utility.WinSD9_CONFIGDIR, "gap.dlgx");
                FunctionRun.OnFileDialog(dlgx);
                r.Click("Save the data logger file");
                FunctionRun.OnFileDialog(dlgx);
                r.Click("Open a data logger file");
                Assert.Equal(511, form.Samples.Count);     // record 1 is left out
                Assert.Equal(new[] { 0.0, 2, 3 }, form.Samples.Take(3).Select(s => Math.Round(s.Values[2], 3)));   // each sample keeps its record's values
                r.Click("Show the graph");
                var graph = r.Form<WSD9FormGraph>().GraphControl.Graph1.Chart.ChartGroups[0].ChartData.SeriesList[0];
                Assert.Equal(511, ((System.Drawing.PointF[])graph.PointData.CopyDataOut()).Length);

                // An open cancelled keeps the graph window as it was: shown, or none.
                Func<Form> graphForm = () => Ui.Get<Form>(form, "GraphForm");
                Func<Form, bool> fileDialog = f => f.GetType().Name == "DialogForm";
                Ui.When(fileDialog, f => Ui.Click(f, "Cancel"));
                r.Click("Open a data logger file");
                Assert.True(graphForm()?.Visible);
                graphForm().Close();
                Ui.When(fileDialog, f => Ui.Click(f, "Cancel"));
                r.Click("Open a data logger file");
                r.Click("Show the graph");
                Assert.True(graphForm().Visible);
            }
        }

        [Fact]
        public void MemoryDumpShowsAnUploadFromATransmitterWithoutOneOfItsItems()
        {
            using (var r = new FunctionRun())
            {
                r.EnterPassword();
                r.B.Txm.Protocols.Active = r.B.Txm.Protocols.OfType<WSD9ProtocolSyrinexMassmeter>().Single();
                r.B.Txm.Items.Remove(r.B.Item(185));       // no coil B voltage, the third value of a record
                r.Click("Memory Dump");
                var form = r.Function<WSD9FunctionMemoryDump>().frmMemoryViewer;
                // An upload of records that hold their slot number j in each slot.
                var answer = Enumerable.Range(0, 512).SelectMany(i => Enumerable.Range(0, 8).SelectMany(j => Enumerable.Reverse(BitConverter.GetBytes((float)j))));
                var entry = new WSD9ComHistoryEntry { AnswString = new string(answer.Select(b => (char)b).ToArray()) };
                Ui.Call(form, "onDlogReadDataComplete", null, new WSD9AsyncCom.WSD9AsyncCommEventArgs(WSD9ComHistoryEntry.ComErrorEnum.Ok, entry));
                Assert.Equal(512, form.Samples.Count);
                Assert.Equal(new[] { 1.0, 2, 4, 5, 6, 7 }, form.Samples[511].Values);   // each item keeps its own slot
            }
        }

        [Fact]
        public void RemoteDisplayShowsBothKindsAndSendsKeys()
        {
            using (var r = new FunctionRun())
            {
                Func<Form, string[]> rows = f => Enumerable.Range(0, 4).Select(i => Ui.Get<WSD9DMXDisplay.DMXDisplayBase>(f, "dmxDisplay").GetText((byte)i)).ToArray();
                r.Click("Remote Display");                 // no password; the simulation answers as its code does
                Ui.Pump(1000);
                Assert.Equal("Simulation  of Remote Display is not supported.", string.Join(" ", rows(r.Form<WSD9FormGardalinRemoteDisplay>()).Select(t => t.Trim())).Trim());

                r.Device();
                foreach (byte type in new byte[] { 0, 1 })   // RCTN, Gardalin
                {
                    r.TransmitterType(type);
                    r.Click("Remote Display");
                    Ui.Pump(1500);
                    Form form = type == 0 ? (Form)r.Form<WSD9FormRctnRemoteDisplay>() : r.Form<WSD9FormGardalinRemoteDisplay>();
                    string[] before = rows(form);
                    FunctionRun.Key(form, "butDown");
                    Ui.Pump(1500);
                    Assert.Equal(17, r.Com.Last(h => h.CmdLetter == 'W').Item.ItemID);   // the key item
                    Assert.Equal("Key 02", rows(form)[3].Trim());
                    Assert.NotEqual(before[0], rows(form)[0]);   // the device shows its next item
                }
            }
        }
    }
}
