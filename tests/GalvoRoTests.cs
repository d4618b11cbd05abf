using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using GalvoRo.SpecialFunctions.TxmTester;
using GalvoRo.SpecialFunctions.TxmTester.Controls;
using GalvoRo.SpecialFunctions.TxmTester.GeneralSettings;
using GalvoRo.SpecialFunctions.TxmTester.SNGLib;
using GalvoRo.SpecialFunctions.TxmTester.TestAnaIn;
using GalvoRo.SpecialFunctions.TxmTester.TestCurrent;
using GalvoRo.SpecialFunctions.TxmTester.TestDigitalIO;
using GalvoRo.SpecialFunctions.TxmTester.TestDrive;
using GalvoRo.SpecialFunctions.TxmTester.TestFreqOut;
using GalvoRo.SpecialFunctions.TxmTester.TestPhaseResponse;
using GalvoRo.SpecialFunctions.TxmTester.TestRtd;
using SolsaVio;
using TelsaVan;
using Xunit;

namespace RCTConsole.Tests
{
    /// <summary>
    /// The simulator box (GalvoRo) and a device under test (BrivaNo) as WinSD9 loads them in simulation:
    /// both plug-ins in a Transmitters folder, the parts' config files in the configuration folder, the
    /// simulator's functions on its ribbon tab. Message boxes are answered with their default button.
    /// </summary>
    public sealed class TesterRun : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        readonly TestFolder dir = new TestFolder();
        readonly Timer answer = new Timer { Interval = 100 };
        public string Config { get; }
        public WSD9Transmitters Transmitters { get; }
        public IWSD9Transmitter Sim { get; }   // the simulator box, whose tab holds the tester
        public IWSD9Transmitter Dut { get; }   // the device under test
        public WSD9Settings Settings { get; }
        public C1.Win.C1Ribbon.C1Ribbon Ribbon { get; } = new C1.Win.C1Ribbon.C1Ribbon();
        public WSD9FunctionTxmTester Function { get; }
        public List<string> Messages { get; } = new List<string>();

        public TesterRun()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory, repo = bin;   // as BrivaNoTests loads BrivaNo
            while (!Directory.Exists(Path.Combine(repo, "GalvoRo"))) repo = Path.GetDirectoryName(repo);
            Config = Directory.CreateDirectory(Path.Combine(dir.Path, "Configuration")).FullName;
            foreach (string part in new[] { "BrivaNo", "GalvoRo" })
                foreach (var f in Directory.GetFiles(Path.Combine(repo, part, "config")))
                    File.Copy(f, Path.Combine(Config, Path.GetFileName(f)));
            File.Copy(Path.Combine(repo, "WinSD9", "config", "charset.xml"), Path.Combine(Config, "charset.xml"));   // the LCD's characters
            File.WriteAllText(Path.Combine(Config, "winsd9.xml"), "<Settings />");
            string plugIns = Directory.CreateDirectory(Path.Combine(dir.Path, "Transmitters")).FullName;
            foreach (string dll in new[] { "BrivaNo.dll", "GalvoRo.dll" }) File.Copy(Path.Combine(bin, dll), Path.Combine(plugIns, dll));
            WSD9Utility.WinSD9_CONFIGDIR = Config;
            Transmitters = new WSD9Transmitters(plugIns, true);
            Sim = Add("GalvoRo.GalvoRo", 70);
            Dut = Add("BrivaNo.BrivaNo", 1);
            Settings = new WSD9Settings(Path.Combine(Config, "winsd9.xml"));
            Settings.GetPassword();
            Settings.AppFolderConfiguration = Settings.AppFolderTxmTester = Settings.AppFolderCalibration = Config;
            Settings.TxmTesterDialogTimeout = 0;
            var tab = new C1.Win.C1Ribbon.RibbonTab(Sim.Title);
            foreach (IWSD9Function f in Sim.Functions) f.Initialize(Sim, tab, Settings);   // as WinSD9TxmExplorer does
            Function = Sim.Functions.OfType<WSD9FunctionTxmTester>().Single();
            Ribbon.Tabs.Add(tab);
            new Form { Width = 1280, Height = 200, Controls = { Ribbon } }.Show();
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
        }

        IWSD9Transmitter Add(string type, int address)
        {
            var txm = Transmitters.CreateInstance(type);
            Assert.True(txm.Load(), txm.ErrorText);
            txm.ComServer = Transmitters.ComServer;   // the host sets it before any read
            txm.ComAddress = address;
            Transmitters.Add(txm);
            return txm;
        }

        public ToolStripItem TesterButton => RibbonButton(Function.FunctionButton.Text);
        public ToolStripItem RibbonButton(string text) => Controls(Ribbon).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).First(i => i.Text == text);
        static IEnumerable<Control> Controls(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controls(x)));
        /// <summary>Types the engineering password into the password form; the tab updates its buttons.</summary>
        public void EnterPassword()
        {
            Ui.WhenOpen<WSD9PasswordForm>(f => { Ui.Get<InputTextBox>(f, "txtPassword").Text = Settings.GetReferencePassword(); Ui.Get<Button>(f, "OkButton").PerformClick(); });
            Settings.ShowPasswordDialog(null, Sim.Localizer);
            Function.UpdateControls();   // as the host does after the password changed
        }

        /// <summary>Clicks the tester's ribbon button and, on the start screen, acts on it.</summary>
        public void Open(Action<WSD9FormStartTester> onStartScreen)
        {
            if (!Settings.IsPasswordSet()) EnterPassword();
            Ui.OnDialog(onStartScreen);
            TesterButton.PerformClick();
        }

        /// <summary>A new test set with both transmitters connected and technician and location typed in.</summary>
        public void OpenConnected()
        {
            Open(f => Press(f, "butNewProject"));
            var gs = Test<WSD9TestGeneralSettings>();
            Press(gs, "butConnectSimulator");
            Press(gs, "butConnectTxmUnderTest");
            Type(gs, "txtCalibrators", "Tester", "txtTCalibrators_Validating");
            Type(gs, "txtLaboratory", "Lab", "txtLaboratory_Validating");
            Assert.True(Ui.Until(() => TesterControl("MenuBar").Enabled), "the tests stay locked");
        }

        /// <summary>
        /// Short settings the setup pages offer: one point or output each, readings of one second (the
        /// shortest), no zero calibration (the device's status never shows one running).
        /// </summary>
        public void ShortSettings()
        {
            var phase = Test<WSD9TestPhaseResponseSetup>();
            phase.StartZeroCalRepeat = phase.EndZeroCalRepeat = 0;
            phase.EndPhase.Value = phase.StartPhase.Value;
            var rtd = Test<WSD9TestRtdSetup>();
            ShowPage(rtd);                                        // reads the constants
            Assert.True(Ui.Until(() => rtd.ConstantsRead));
            phase.TestDuration = rtd.TestDuration = TimeSpan.FromSeconds(1);
            rtd.RTD2Execute = false;
            var current = Test<WSD9TestCurrentSetup>();
            current.Current2TestEnabled = current.Current3TestEnabled = false;
            current.StartCurrent.Value = current.EndCurrent.Value = 11;
            var anaIn = Test<WSD9TestAnaInSetup>();
            anaIn.Voltage2TestEnabled = false;
            anaIn.StartVoltage.Value = anaIn.EndVoltage.Value = 2.5;
            var freqOut = Test<WSD9TestFreqOutSetup>();
            freqOut.StartFreqOut.Value = freqOut.EndFreqOut.Value = 1116;
            current.TestDuration.Value = anaIn.TestDuration.Value = freqOut.TestDuration.Value = 1;
        }

        /// <summary>On the start screen, double-clicks a recent document (the first by default) on its text, as the mouse does.</summary>
        public static void OpenRecent(WSD9FormStartTester f) => OpenRecent(f, 0);
        public static void OpenRecent(WSD9FormStartTester f, int row)
        {
            var grid = Ui.Get<C1.Win.C1FlexGrid.C1FlexGrid>(f, "fgRecentFiles");
            var at = grid.GetCellRect(row, 1).Location + new Size(5, 5);
            Cursor.Position = grid.PointToScreen(at);   // where the grid's double click looks
            foreach (int clicks in new[] { 1, 2 })
            {
                var e = new MouseEventArgs(MouseButtons.Left, clicks, at.X, at.Y, 0);
                Ui.Call(grid, "OnMouseDown", e);
                if (clicks == 2) foreach (string on in new[] { "OnDoubleClick", "OnMouseDoubleClick" }) Ui.Call(grid, on, e);
                Ui.Call(grid, "OnMouseUp", e);
            }
        }

        /// <summary>Clicks the test's link in the tester's menu, as the mouse does.</summary>
        public void ShowPage(IWSD9TransmitterTest test)
        {
            var bar = Ui.Get<C1.Win.C1Command.C1TopicBar>(Tester, "MenuBar");
            var node = Ui.Get<TreeView>(bar, "Tree").Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).First(n => ((C1.Win.C1Command.C1TopicLink)n.Tag).Tag == test);
            bar.GetType().GetMethod("OnNodeMouseClick", Any).Invoke(bar, new object[] { null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
        }

        /// <summary>Shows a test's page, presses its start button and waits for the end.</summary>
        public void Run(IWSD9TransmitterTest test, int seconds = 30)
        {
            bool finished = false;
            test.OnTestFinished += (s, e) => finished = true;
            ShowPage(test);
            Press(test, "butStart");
            Assert.True(Ui.Until(() => finished, seconds), test.TestName + " did not finish");
        }

        public WSD9FormTxmTester Tester => Ui.Get<WSD9FormTxmTester>(Function, "TesterForm");
        public Control TesterControl(string name) => Ui.Get<Control>(Tester, name);
        public WSD9TransmitterTests Tests => Tester.TransmitterTests;
        public T Test<T>() => Tests.OfType<T>().Single();
        public static IEnumerable<object> Grid(object test) => Controls((Control)test).OfType<C1.Win.C1FlexGrid.C1FlexGrid>().Take(1).SelectMany(g => Enumerable.Range(0, g.Rows.Count).SelectMany(r => Enumerable.Range(0, g.Cols.Count).Select(c => g[r, c])));

        /// <summary>The value the device now holds, read back through the simulation.</summary>
        public object Read(IWSD9Transmitter txm, int id) { bool done = false; txm.ReadTxm(txm.Items.GetItem(id), (s, e) => done = true); return Ui.Until(() => done) ? txm.Items.GetItem(id).BaseValue : null; }

        /// <summary>Clicks a button of a form or an input panel the way the mouse does.</summary>
        public static void Press(object owner, string name)
        {
            object c = Ui.Get<object>(owner, name);
            if (c is InputComponent ic) c = Ui.Get<Control>(ic, "Control");
            typeof(Control).GetMethod("OnClick", Any).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>Types into a text box and leaves it, which runs its validation.</summary>
        public static void Type(object owner, string box, string text, string validating)
        {
            Ui.Get<InputTextBox>(owner, box).Text = text;
            owner.GetType().GetMethod(validating, Any).Invoke(owner, new object[] { null, new System.ComponentModel.CancelEventArgs() });
        }

        public void Dispose()
        {
            answer.Dispose();
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
            Transmitters.ComServer.Reset();
            dir.Dispose();
        }
    }

    public class GalvoRoTests
    {
        [Fact]
        public void TesterOpensFromTheSimulatorTabBehindTheEngineeringPassword()
        {
            using var r = new TesterRun();
            Assert.False(r.TesterButton.Enabled);
            r.EnterPassword();
            Assert.True(r.TesterButton.Enabled);
            string[] tasks = null;
            r.Open(f => { tasks = new[] { "butNewProject", "butOpen" }.Select(b => Ui.Get<Button>(f, b).Text).ToArray(); TesterRun.Press(f, "butNewProject"); });
            Assert.Equal(new[] { "New Test", "Open Test" }, tasks);
            Assert.True(r.Tester.Visible);
            Assert.Equal(8, ((C1.Win.C1Command.C1TopicBar)r.TesterControl("MenuBar")).Pages.Count);
            Assert.Equal("Initialization - General settings", r.TesterControl("lblTestTitle").Text);
            Assert.False(r.TesterControl("MenuBar").Enabled);   // until the transmitters are connected
        }

        [Fact]
        public void RemoteDisplayOpensFromTheSimulatorTabAndSendsItsKeys()
        {
            using var r = new TesterRun();
            r.RibbonButton("Remote Display").PerformClick();
            var form = Application.OpenForms.OfType<GalvoRo.WSD9FormRemoteDisplay>().Single();
            Assert.Equal(r.Sim.TitleForList + " - Remote display", form.Text);
            var lcd = Ui.Get<WSD9DMXDisplay.DMXDisplayBase>(form, "dmxDisplay");
            Assert.True(Ui.Until(() => lcd.GetText(1).Trim() == "Remote Display"));   // the simulation's answer to the display read
            Ui.Get<Button>(form, "butDownSquare").PerformClick();
            Assert.Equal(0x0A, Convert.ToInt32(r.Read(r.Sim, 17)));                  // down and square, written to the key item
            form.Close();                                                             // while running it closes on the next tick
            Assert.True(Ui.Until(() => form.IsDisposed));
        }

        [Fact]
        public void GeneralSettingsConnectBothTransmittersAndUnlockTheTests()
        {
            using var r = new TesterRun();
            r.OpenConnected();
            var gs = r.Test<WSD9TestGeneralSettings>();
            Assert.True(r.Sim.Connected && r.Dut.Connected && gs.ArePasswordsSet());
            Assert.True(Ui.Until(() => Ui.Get<InputTextBox>(gs, "txtSimSerialNumber").Text == "100001"));
            Assert.Equal("123456", Ui.Get<InputTextBox>(gs, "txtTxmSerialNumber").Text);
            Assert.Matches(@"^TXM-123456_\d{8}_\d{6}\.tstx$", r.Tests.FileName);
            Assert.Equal(new[] { "Tester", "Lab" }, new[] { r.Tests.Calibrators, r.Tests.Laboratory });
            TesterRun.Type(gs, "txtLaboratory", "", "txtLaboratory_Validating");   // a required field emptied locks the tests again
            Assert.Equal("The laboratory is required.", Ui.Get<InputTextBox>(gs, "txtLaboratory").ErrorText);
            Assert.False(r.TesterControl("MenuBar").Enabled);
        }

        [Theory]
        [InlineData(typeof(WSD9TestPhaseResponse), TestQualifyingEnum.Failed, null)]   // the device's phase 33 reads 1.25, not the 10 µs set
        [InlineData(typeof(WSD9TestRtd), TestQualifyingEnum.Failed, null)]             // its temperature 65 stays at 20 °C whatever resistor is set
        [InlineData(typeof(WSD9TestDrive), TestQualifyingEnum.Passed, null)]           // the simulator's drive level follows its amplitude
        [InlineData(typeof(WSD9TestCurrent), TestQualifyingEnum.Passed, "11.000")]     // the simulator measures the 11 mA set
        [InlineData(typeof(WSD9TestAnaIn), TestQualifyingEnum.Failed, null)]           // 2.5 V read back doubled by the simulator's gain of 2
        [InlineData(typeof(WSD9TestFreqOut), TestQualifyingEnum.Passed, "1116.2")]     // the simulator measures the frequency set
        [InlineData(typeof(WSD9TestDigitalIO), TestQualifyingEnum.Failed, null)]       // inputs and outputs are not looped back
        public void EachTestRunsFromItsPageAndShowsItsQualification(Type type, TestQualifyingEnum expected, string setAndMeasured)
        {
            using var r = new TesterRun();
            r.OpenConnected();
            r.ShortSettings();
            var test = r.Tests.Single(t => t.GetType() == type);
            r.Run(test);
            Assert.Equal(expected, test.Qualification);
            Assert.Contains(expected.ToString(), TesterRun.Grid(test));
            if (setAndMeasured != null) Assert.Equal(2, TesterRun.Grid(test).Count(c => setAndMeasured.Equals(c)));
            Assert.Contains(expected + ": 1", r.TesterControl("lblQualification").Text);
            Assert.EndsWith(test.TestName, r.TesterControl("lblTestTitle").Text);
        }

        [Fact]
        public void AnalogInputTestWithBothInputsFinishesOnceWhenBothHaveFinished()
        {
            using var r = new TesterRun();
            r.OpenConnected();
            r.ShortSettings();
            r.Test<WSD9TestAnaInSetup>().Voltage2TestEnabled = true;
            var test = r.Test<WSD9TestAnaIn>();
            int finished = 0;
            test.OnTestFinished += (s, e) => finished++;
            r.Run(test);
            Assert.All(new[] { test.Analog1InCalibration, test.Analog2InCalibration }, c => Assert.Equal(WSD9AnaInCalibration.AnaInCalStateEnum.Finished, c.State));
            Ui.Pump(3000);
            Assert.Equal(1, finished);
        }

        [Fact]
        public void AnalogInputSetupKeepsTheSecondInputOffWhenShownOrUnprotected()
        {
            using var r = new TesterRun();
            r.OpenConnected();
            var setup = r.Test<WSD9TestAnaInSetup>();
            setup.Voltage2TestEnabled = false;                              // as a loaded test set it
            r.ShowPage(setup);
            Ui.Get<InputCheckBox>(setup, "chkWriteProtected").Checked = false;
            Assert.False(setup.Voltage2TestEnabled);
        }

        [Fact]
        public void RtdErrorsAndOffsetsShowInTheDevicesTemperatureUnit()
        {
            using var r = new TesterRun();
            r.Dut.Items.UnitSystem = WSD9Utility.UnitSystemEnum.English;   // as the Unit System button does for the device
            r.OpenConnected();
            r.ShortSettings();
            r.Settings.TxmTesterDialogTimeout = 30;                          // with its dialogs (answered Yes) the test verifies the constants
            r.Test<WSD9TestRtdSetup>().RTD2Execute = true;                  // RTD 2 runs after RTD 1
            var rtd = r.Test<WSD9TestRtd>();
            r.Run(rtd, 90);
            var grid = rtd.ReportSheet;
            Assert.Equal(new object[] { "[°F]", "[°F]" }, new[] { grid[3, 4], grid[3, 5] });   // verified temperature and its error
            for (int row = 4; row < 8; row++)
                Assert.InRange(double.Parse((string)grid[row, 5]) - (double.Parse((string)grid[row, 4]) - double.Parse((string)grid[row, 3])), -0.011, 0.011);
            var errors = Enumerable.Range(4, 4).Select(row => double.Parse((string)grid[row, 5])).ToList();
            var written = new[] { 51, 234 }.Select(id => Convert.ToDouble(r.Read(r.Dut, id))).ToArray();   // RTD 1 and 2 offsets written to the device, in °C (as floats)
            void OffsetsShownIn(Func<double, double> unit)                  // each under the unit of its column
            {
                foreach (var (row, offset) in new[] { (8, written[0]), (19, written[1]) })
                    Assert.Equal(unit(offset), double.Parse((string)rtd.ReportSheet[row, 2]), 0.01 + Math.Abs(offset) * 1e-6);
            }
            OffsetsShownIn(c => c * 1.8 + 32);
            TesterRun.Press(r.Tester, "butSaveProject");
            r.Settings.TxmTesterDialogTimeout = 0;
            r.Tester.Close();
            r.Dut.Items.UnitSystem = WSD9Utility.UnitSystemEnum.Metric;     // reopened under metric units
            r.Open(TesterRun.OpenRecent);
            r.ShowPage(rtd = r.Test<WSD9TestRtd>());
            grid = rtd.ReportSheet;
            Assert.Equal("[°C]", grid[3, 5]);
            for (int row = 4; row < 8; row++) Assert.InRange(double.Parse((string)grid[row, 5]) - errors[row - 4] / 1.8, -0.011, 0.011);
            OffsetsShownIn(c => c);
        }

        [Fact]
        public void PhaseResponseRunsEachPhaseAndAveragesAndExportsOnlyTheZeroRunsMade()
        {
            using var r = new TesterRun();
            r.OpenConnected();
            r.ShortSettings();
            var setup = r.Test<WSD9TestPhaseResponseSetup>();
            setup.StartZeroCalRepeat = 1;
            setup.EndZeroCalRepeat = 3;
            setup.EndPhase.Value = 0.00003;                                 // from 0.00001 s in steps of 0.00001 s
            var phase = r.Test<WSD9TestPhaseResponse>();
            r.Run(phase, 120);
            Assert.Equal(3, phase.PhaseResults.Count(v => !v.Dirty));
            double written = Convert.ToDouble(r.Read(r.Dut, 20));          // the start average, written to the device
            Assert.All(new[] { written, phase.StartZeroResults.Average.Value, phase.EndZeroResults.Average.Value }, v => Assert.Equal(0.0012, v, 6));
            Assert.Equal(0.01, Convert.ToDouble(r.Read(r.Dut, 29)), 6);   // the zero start limit, back from the 1.0 of the runs
            r.Tester.ExportToExcel(false);                                  // as the auto test exports
            var book = new C1.C1Excel.C1XLBook();
            book.Load(r.Tests.ExportFileName);
            var sheet = book.Sheets[0];
            int head = Enumerable.Range(0, 100).First(row => "Before test".Equals(sheet[row, 1].Value));
            Assert.Equal(new[] { 1, 3, 1 }, Enumerable.Range(1, 3).Select(c => Enumerable.Range(head + 2, 3).Count(row => sheet[row, c].Value != null)));
        }

        [Fact]
        public void PhaseResponseAbortedDuringTheZeroPhaseWaitStartsNoPhaseTest()
        {
            using var r = new TesterRun();
            r.OpenConnected();
            r.ShortSettings();                                              // no start zero runs: the device's own phase becomes its zero
            var phase = r.Test<WSD9TestPhaseResponse>();
            r.ShowPage(phase);
            TesterRun.Press(phase, "butStart");
            Assert.True(Ui.Until(() => phase.WaitTimer != null));
            TesterRun.Press(phase, "butAbort");
            Ui.Pump(6000);                                                  // past the 5 s wait
            Assert.Null(phase.DataLogger);
            Assert.Equal(TestStateEnum.Idle, phase.TestState);
        }

        [Fact]
        public void PhaseResponseWithEndZeroRunsOnlyShowsTheirStatistics()
        {
            using var r = new TesterRun();
            r.OpenConnected();
            r.ShortSettings();
            r.Test<WSD9TestPhaseResponseSetup>().EndZeroCalRepeat = 1;
            var phase = r.Test<WSD9TestPhaseResponse>();
            r.Run(phase, 90);
            var average = phase.EndZeroResults.Average;
            var grid = Ui.Get<C1.Win.C1FlexGrid.C1FlexGrid>(phase, "fgResults");
            Assert.Equal(average.ToString(), grid[average.Row, average.Column]);
            Assert.Null(grid[average.Row, average.Column + 1]);            // no start average to take it from
        }

        [Fact]
        public void PhaseResponseStopsAtACommunicationError()
        {
            using var r = new TesterRun();
            r.OpenConnected();
            r.ShortSettings();
            var failed = new WSD9AsyncCom.WSD9AsyncCommEventArgs(WSD9ComHistoryEntry.ComErrorEnum.ReceiveTimeOut, null);
            var zero = new WSD9SimZeroCalibration(r.Sim, r.Dut, r.Sim.Localizer);   // the simulator's zero phase write fails
            bool zeroFailed = false;
            zero.OnCommError += (s, e) => zeroFailed = true;
            Ui.Call(zero, "onSimWirteZeroPhaseComplete", null, failed);
            Assert.True(zeroFailed);
            var phase = r.Test<WSD9TestPhaseResponse>();                    // a read of the data logger fails
            r.ShowPage(phase);
            TesterRun.Press(phase, "butStart");
            Assert.True(Ui.Until(() => phase.DataLogger?.State == WSD9SimDataLogger.DLogStateEnum.Running, 30));
            Ui.Call(phase.DataLogger, "onTxmReadItemsComplete", null, failed);
            Assert.True(Ui.Until(() => r.Messages.Count > 0));
            Assert.StartsWith("Communication error", r.Messages.Single());
            Assert.Equal(TestStateEnum.Idle, phase.TestState);
            Assert.True(r.TesterControl("MenuBar").Enabled);
        }

        [Fact]
        public void AutoTestRunsEveryTestThenSavesExportsAnExcelReportAndWritesItsLog()
        {
            using var r = new TesterRun();
            r.Sim.Items.UnitSystem = WSD9Utility.UnitSystemEnum.Metric;   // as the program loads it
            r.OpenConnected();
            r.ShortSettings();
            TesterRun.Press(r.Tester, "butAutoTest");
            Assert.True(Ui.Until(() => r.Tests.AutoTest.State == TestStateEnum.Ready, 120), "the auto test did not finish");
            Assert.Contains("The auto test has finished.", r.Messages.Last());
            Assert.Equal(new[] { "Failed", "Failed", "Passed", "Passed", "Failed", "Passed", "Failed" }, r.Tests.GetAllTests().Select(t => t.Qualification.ToString()));
            string log = File.ReadAllText(r.Tests.AutoTest.BusyFileName);
            Assert.Contains("Overall qualification: Failed", log);
            foreach (var t in r.Tests.GetAllTests()) Assert.Contains(t.DisplayName + " - " + t.Qualification, log);
            Assert.True(File.Exists(r.Tests.FullFileName));
            Assert.False(r.Tests.Changed);
            var book = new C1.C1Excel.C1XLBook();   // the Excel report, read back
            book.Load(r.Tests.ExportFileName);
            var sheet = book.Sheets[0];
            var cells = Enumerable.Range(0, 120).SelectMany(row => Enumerable.Range(0, 6).Select(c => sheet[row, c].Value?.ToString())).Where(v => v != null).ToList();
            Assert.Equal(new[] { "Report", "Export report" }, new[] { sheet.Name, cells[0] });
            foreach (string v in new[] { "Lab", "Tester", "100001", "123456", "Phase response test", "RTD 1 test", "Full scale drive test",
                                         "Current output 1", "Analog input 1", "Frequency output 1", "Digital IO test" })
                Assert.Contains(v, cells);
            Assert.Equal(new[] { 5, 13 }, new[] { cells.Count(c => c == "Passed"), cells.Count(c => c == "Failed") });   // with each digital IO
            var current = r.Test<WSD9TestCurrent>().ReportSheet;                      // reference, measured and error, all in mA
            Assert.Equal(new[] { "[mA]", "[mA]", "[mA]", "[mA]", "[mA]", "[mA]" }, new[] { current[3, 2], current[3, 3], current[3, 4] }.Concat(cells.Where(c => c.StartsWith("[") && c.EndsWith("A]"))));
            Assert.True(r.TesterControl("MenuBar").Enabled);
        }

        [Fact]
        public void TestSetIsSavedAndReopenedFromTheRecentList()
        {
            using var r = new TesterRun();
            r.OpenConnected();
            r.Test<WSD9TestFreqOutSetup>().TestDuration.Value = 7;
            TesterRun.Press(r.Tester, "butSaveProject");
            string file = r.Tests.FullFileName;
            Assert.Equal(r.Config, Path.GetDirectoryName(file));
            Assert.Contains("<TransmitterTests>", File.ReadAllText(file));
            Assert.False(r.Test<WSD9TestAnaInSetup>().SaveTest(new System.Xml.XmlDocument()));   // a node its values cannot be written into
            string other = r.Tests.FullFileName = Path.Combine(r.Config, "other.tstx");   // saved again under another name, which goes first
            TesterRun.Press(r.Tester, "butSaveProject");
            r.Tester.Close();
            Assert.Null(Ui.Get<object>(r.Function, "TesterForm"));
            string[] recent = null;
            r.Open(f => { recent = f.TransmitterTests.RecentDocuments.Select(d => d.FullFilePath).ToArray(); TesterRun.OpenRecent(f, 1); });
            Assert.Equal(new[] { other, file }, recent);
            Assert.Equal(file, r.Tests.FullFileName);
            Assert.Equal(new[] { file, other }, r.Tests.RecentDocuments.Select(d => d.FullFilePath));   // both kept, the one opened first
            Assert.Equal(TestModeEnum.ViewTest, r.Tests.TestMode);
            Assert.Equal(new[] { "Tester", "Lab", "123456" }, new[] { r.Tests.Calibrators, r.Tests.Laboratory, r.Tests.TxmSerialNumber.BaseValue.ToString() });
            Assert.Equal(7, r.Test<WSD9TestFreqOutSetup>().TestDuration.Value);
            r.Tester.Close();
            Color seen = Color.Empty;
            r.Open(f =>
            {
                var grid = Ui.Get<C1.Win.C1FlexGrid.C1FlexGrid>(f, "fgRecentFiles");
                var cell = grid.GetCellRect(grid.Row, 1);
                using (var shown = new Bitmap(grid.Width, grid.Height)) { grid.DrawToBitmap(shown, new Rectangle(Point.Empty, grid.Size)); seen = shown.GetPixel(cell.Right - 16, cell.Y + 3); }
                var e = new MouseEventArgs(MouseButtons.Left, 1, cell.Right - 10, cell.Y + 10, 0);   // a click on the chosen row's button
                Ui.Call(grid, "OnMouseDown", e);
                Ui.Call(grid, "OnMouseUp", e);
                recent = f.TransmitterTests.RecentDocuments.Select(d => d.FullFilePath).ToArray();
                TesterRun.Press(f, "butClose");
            });
            Assert.Equal(SystemColors.Control.ToArgb(), seen.ToArgb());   // the button is seen
            Assert.Equal(new[] { other }, recent);
        }

        [Fact]
        public void SerialNumberGeneratorMakesShowsSavesAndWritesTheNumber()
        {
            using var r = new TesterRun();
            r.OpenConnected();
            var gs = r.Test<WSD9TestGeneralSettings>();
            string made = null;
            int shown = 0;
            Ui.OnDialog<SNGGeneratorForm>(f =>
            {
                TesterRun.Press(f, "butGenerate");
                made = f.NewSerialNumber.Value;
                shown = Ui.Get<C1.Win.C1FlexGrid.C1FlexGrid>(Ui.Get<object>(f, "fgSerialNumbers"), "Grid").Rows.Count;
                TesterRun.Press(f, "butOK");
            });
            TesterRun.Press(gs, "butGenerateSerialNumber");
            Assert.Matches(@"^\d+$", made);
            Assert.True(shown > 1);
            Assert.Equal("The serial number " + made + " is written to the transmitter.", r.Messages.Single());
            Assert.True(Ui.Until(() => made.Equals(r.Read(r.Dut, 5))));
            Assert.True(gs.TxmConstantsChanged);
            var saved = new SNGProject(SNGGlobal.GetFileName(r.Config));
            Assert.Equal(new[] { made }, saved.SerialNumbers.Select(n => n.Value));
            Assert.Equal("Lab", saved.SerialNumbers.Single().Location.Value);
        }

        [Fact]
        public void ClosingAfterTheConstantsChangedOffersBackupAndRestore()
        {
            using var r = new TesterRun();
            foreach (var (button, item, message) in new[] { ("butBackup", 277, null), ("butRestore", 278, "The original constants of " + r.Dut.TitleForList + " are restored.") })
            {
                r.OpenConnected();
                var gs = r.Test<WSD9TestGeneralSettings>();
                TesterRun.Type(gs, "txtTxmSerialNumber", "SN" + item, "txtTxmSerialNumber_Validating");   // written to the transmitter
                Assert.True(gs.TxmConstantsChanged);
                TesterRun.Press(r.Tester, "butSaveProject");
                r.Settings.TxmTesterDialogTimeout = 30;
                r.Messages.Clear();
                string info = null;
                Ui.OnDialog<WSD9BackupDialog>(f => { info = Ui.Get<Control>(f, "lblInfo").Text; TesterRun.Press(f, button); });
                r.Tester.Close();
                Assert.True(Ui.Until(() => Ui.Get<object>(r.Function, "TesterForm") == null), "the tester stays open");
                Assert.StartsWith("Your new constants are not saved yet", info);
                Assert.Contains(r.Dut.ComHistory, h => h.Item.ItemID == item && h.CmdLetter == 'W');
                Assert.Equal(message, r.Messages.SingleOrDefault());
                r.Settings.TxmTesterDialogTimeout = 0;
            }
        }

        [Fact]
        public void PasswordDialogWritesTheEnteredPasswordToTheSimulator()
        {
            using var r = new TesterRun();
            var item = r.Sim.Items.GetItem(21);   // a write refused for want of the password
            Ui.OnDialog<GalvoRo.PasswordDialog>(f => TesterRun.Press(f, "butCancel"));
            Assert.False(r.Sim.ShowPasswordDialog(r.Sim, item, WSD9Utility.AccessDeniedEnum.WriteAccessDenied));
            Assert.Equal(0UL, Convert.ToUInt64(r.Read(r.Sim, 142)));
            Ui.OnDialog<GalvoRo.PasswordDialog>(f => { Ui.Get<InputTextBox>(f, "txtPW").Text = "1225"; TesterRun.Press(f, "butOK"); });
            Assert.True(r.Sim.ShowPasswordDialog(r.Sim, item, WSD9Utility.AccessDeniedEnum.WriteAccessDenied));
            Assert.Equal(1225UL, Convert.ToUInt64(r.Read(r.Sim, 142)));
        }

        [Fact]
        public void HarmlessMistakesGiveTheirMessages()
        {
            using var r = new TesterRun();
            r.OpenConnected();
            var rtd = r.Test<WSD9TestRtd>();
            r.ShowPage(rtd);
            for (int i = 0; i < 2; i++) TesterRun.Press(rtd, "butStart");   // before its setup page read the constants, twice
            Assert.True(Ui.Until(() => r.Messages.Count > 1));
            Ui.Pump();
            Assert.Equal(new[] { "Run the test setup first.", "Run the test setup first." }, r.Messages);   // once a press
            Assert.Equal(TestStateEnum.Idle, rtd.TestState);
            TesterRun.Press(r.Tester, "butSaveProject");
            string file = r.Tests.FullFileName;
            r.Tester.Close();
            File.Delete(file);                                  // the recent document is gone
            r.Messages.Clear();
            r.Open(f => { TesterRun.OpenRecent(f); Ui.Until(() => r.Messages.Count > 0); TesterRun.Press(f, "butClose"); });
            Assert.Matches(@"^The document TXM-123456_\S+\.tstx could not be opened\.$", r.Messages.Single());
            Assert.Null(Ui.Get<object>(r.Function, "TesterForm"));
        }

        [Fact]
        public void AListVariableOfAFunctionNotNamedShowsItsElementTitle()
        {
            using var r = new TesterRun();
            r.Sim.ItemFunctions.Add(new WSD9ItemFunction { ID = 10, TypeName = "Status" });   // as a configuration may list one more
            var item = r.Sim.Items.GetItem(20);                                                // RTD 1 resistor selection, list RtdResistor
            item.Variables[0].ItemFunction = 10;
            r.Read(r.Sim, 20);
            Assert.Equal("Resistor 1", r.Sim.GetItemValue(item, 0, WSD9Utility.ItemDisplayMode.ValueOnly, true));
        }

        [Fact]
        public void AVariableLinkedThroughAListItemTakesTheUnitOfTheItemTheListNames()
        {
            using var r = new TesterRun();
            // the unread list item's first element names the item with dimension and unit; the linked variable's own unit stays 0
            foreach (var (txm, listItem, named, linked, unitID, unit) in new[] { (r.Sim, 20, 30, 31, 1, "min"), (r.Dut, 700, 59, 93, 3, "t/h") })
            {
                var key = txm.Items.GetItem(listItem).Variables[0];
                txm.Lists.GetList(key.List).ListElements[0].Value = named.ToString();
                txm.Items.GetItem(named).Variables[0].Unit = unitID;   // as the browser sets a unit chosen there
                var variable = txm.Items.GetItem(linked).Variables[0];
                variable.ParentID = listItem;
                variable.Unit = 0;
                Assert.Equal(unit, txm.GetUnit(txm.Items.GetItem(linked), variable).Title);
            }
        }

        [Fact]
        public void AnItemWithAParentReadOrWrittenBeforeTheLinkIsUpHasItsParentReadFirst()
        {
            using var r = new TesterRun();
            foreach (var (txm, parent, id) in new[] { (r.Sim, 20, 17), (r.Dut, 700, 93) })
            {
                var item = txm.Items.GetItem(id);
                item.Variables[0].ParentID = parent;
                r.Read(txm, id);
                txm.Connected = false;   // as a failed transmitter check leaves it
                bool written = false;
                txm.WriteTxm(item, (s, e) => written = true);
                Assert.True(Ui.Until(() => written));
                Assert.Equal(new[] { id, parent, 3, id, parent, 3 }, txm.ComHistory.Select(h => h.Item.ItemID));   // latest first: version, parent, item
            }
        }

        [Fact]
        public void AClockSyncWhoseDateWriteFailsAfterTheVersionReadReportsNoAnswer()
        {
            using var r = new TesterRun();
            var pc = new DateTime(2024, 5, 6, 7, 8, 9);
            foreach (var txm in new[] { r.Sim, r.Dut })
            {
                var synced = new List<WSD9SyncClockEventArgs>();
                txm.OnSyncClock += (s, e) => synced.Add(e);
                txm.Connected = false;   // the version is read before the date is written
                txm.SynchronizeTxmClock(pc);
                Assert.True(Ui.Until(() => synced.Count == 1));
                var date = txm.ComHistory.Single(h => h.Item.ItemID == 217 && h.CmdLetter == 'W');   // its answer taken as lost
                Ui.Call(txm, "onWriteUserItemComplete", null, new WSD9AsyncCom.WSD9AsyncCommEventArgs(WSD9ComHistoryEntry.ComErrorEnum.ReceiveTimeOut, date));
                Assert.Equal(new[] { WSD9SyncClockEventArgs.SyncClockEnum.Success, WSD9SyncClockEventArgs.SyncClockEnum.NoAnswer }, synced.Select(e => e.State).ToArray());
                Assert.Equal(pc, synced[1].Clock);
            }
        }

        [Fact]
        public void AWholeNumberVariableWithAUnitTakesAValueInThatUnitWhoseBaseValueFitsItsType()
        {
            using var r = new TesterRun();
            foreach (var txm in new[] { r.Sim, r.Dut })
                foreach (int type in new[] { 0, 1, 2 })   // byte, uint, ulong
                {
                    var item = txm.Items.GetItem(1);
                    var variable = item.Variables[0];
                    variable.ItemDataType = type;
                    variable.Dimension = 3;                               // a temperature in °C
                    variable.Unit = 1;                                    // shown in °F
                    Assert.True(txm.SetItemValue("300", item, 0));        // 148.9 °C
                    Assert.Equal(148, Convert.ToInt32(variable.Value));
                    Assert.True(txm.SetItemValue(212.5.ToString(), item, 0)); // 100.3 °C, typed in the culture in use
                    Assert.Equal(100, Convert.ToInt32(variable.Value));
                    Assert.False(txm.SetItemValue("0", item, 0));         // -17.8 °C fits none
                }
        }
    }
}
