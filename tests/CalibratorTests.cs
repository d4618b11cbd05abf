/*
 * Drives the meter, automatic and density calibrator functions through their own forms, buttons
 * and dialogs, and checks what they measure, write to the transmitter and save. CalibratorRun
 * builds the transmitter tab and settings and answers message boxes from a queue. It starts the
 * scale process from stubs/scale and moves its weight while batches run. Dialog handlers must be
 * registered before the button that opens the dialog is pressed, and replies must be queued in the
 * order the boxes appear. AutoCalibration runs one automatic calibration for its whole test class
 * and keeps its points, log and .calx file for the tests to read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrivaNo;
using BrivaNo.Functions.Calibrator;
using BrivaNo.Functions.Calibrator.Scales;
using C1.Win.C1InputPanel;
using C1.Win.C1Ribbon;
using SolsaVio;
using TelsaVan;
using Xunit;

namespace RCTConsole.Tests
{
    /// <summary>
    /// BrivaNo's calibrator functions on the transmitter's ribbon tab, as the explorer puts them there, with the program's
    /// settings. Message boxes are answered with the queued Replies (else their default button), their texts kept. Scale()
    /// starts the scale stand-in (stubs/scale) on a port the scale editor lists.
    /// </summary>
    public sealed class CalibratorRun : IDisposable
    {
        /// <summary>
        /// All instance members, public or not, so that protected members such as
        /// RibbonItem.OnClick can be found by reflection.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        public RealBrivaNo B { get; } = new RealBrivaNo();
        public WSD9Settings Settings { get; }
        /// <summary>
        /// The text of every message box answered, in the order the boxes were seen; tests search
        /// it or read its last entries.
        /// </summary>
        public List<string> Messages { get; } = new List<string>();
        /// <summary>
        /// Answers for the next message boxes, taken one per box in the order the boxes appear; a
        /// reply left unused is given to whatever box comes next.
        /// </summary>
        public Queue<string> Replies { get; } = new Queue<string>();
        public const string ScalePort = "/dev/ttyUSBrct";
        /// <summary>
        /// Path of the file the scale process reads its commands from; it stays null until Scale()
        /// runs, and Dispose only stops the scale process when it is set.
        /// </summary>
        string scaleControl;
        /// <summary>
        /// Tracked by FillDuringBatches so each batch's target weight builds on the one before.
        /// </summary>
        double gross;   // kg on the scale
        /// <summary>
        /// Polls every 100 ms for new message boxes; stopped first in Dispose.
        /// </summary>
        readonly Timer timer = new Timer { Interval = 100 };

        public CalibratorRun()
        {
            Settings = new WSD9Settings(Path.Combine(WSD9Utility.WinSD9_CONFIGDIR, "winsd9.xml"));
            // The password is read before the folders are pointed at the configuration directory,
            // so calibration files and configuration share one folder.
            Settings.GetPassword();
            Settings.AppFolderConfiguration = Settings.AppFolderCalibration = WSD9Utility.WinSD9_CONFIGDIR;
            var tab = new RibbonTab(B.Txm.Title);
            // Every function is initialized on one shared tab with the same settings.
            foreach (IWSD9Function f in B.Txm.Functions) f.Initialize(B.Txm, tab, Settings);
            timer.Tick += (s, e) =>
            {
                // Tag marks a box as handled, so each box is recorded and answered once even
                // though it stays open across several ticks; ToList takes a snapshot before the
                // boxes are touched.
                foreach (var box in Application.OpenForms.OfType<HtmlMessageBox>().Where(x => x.Visible && x.Tag == null).ToList())
                {
                    box.Tag = this;
                    Messages.Add(box.Message);
                    string reply = Replies.Count > 0 ? Replies.Dequeue() : null;
                    // With no queued reply the box's AcceptButton is clicked; otherwise the
                    // control found by the reply text is clicked. BeginInvoke posts the click so
                    // it runs after this tick returns, not inside the timer handler.
                    box.BeginInvoke(new Action(() => ((IButtonControl)(reply == null ? (object)box.AcceptButton : Ui.Find(box, reply))).PerformClick()));
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Single throws unless the transmitter has exactly one function of type T.
        /// </summary>
        public T Function<T>() => B.Txm.Functions.OfType<T>().Single();

        /// <summary>Types the engineering password into the password form and presses OK; the tab then updates as the explorer does.</summary>
        public void EnterPassword(string password = null)
        {
            // The handler is set up before ShowPasswordDialog, which is modal and would otherwise
            // block this method.
            Ui.WhenOpen<WSD9PasswordForm>(f =>
            {
                Ui.Get<InputTextBox>(f, "txtPassword").Text = password ?? Settings.GetReferencePassword();
                Ui.Get<Button>(f, "OkButton").PerformClick();
                // After OK a right password closes the form; a form still visible means the
                // password was refused, and Close ends the dialog so the test can go on.
                if (f.Visible) Ui.Get<Button>(f, "CloseButton").PerformClick();   // a wrong one: give up
            });
            Settings.ShowPasswordDialog(null, B.Txm.Localizer);
            // Every function re-checks its controls, so buttons enabled by the password, such as
            // the calibrator's FunctionButton, follow the new access level.
            foreach (IWSD9Function f in B.Txm.Functions) f.UpdateControls();
        }

        /// <summary>Opens a function's window from its ribbon button; field names its window in the function.</summary>
        public T Open<T>(IWSD9Function function, string field) where T : Form
        {
            // FunctionButton is a member of the function; Press asserts it is enabled, so opening
            // fails before a password is entered.
            Press(Ui.Get<RibbonButton>(function, "FunctionButton"));
            Ui.Pump(500);
            // The window is read from the function's own field, the one it keeps after the button
            // opened it.
            return Ui.Get<T>(function, field);
        }

        /// <summary>Starts the scale stand-in (a Cubis showing kg) holding weight kg.</summary>
        public void Scale(double weight = 0)
        {
            // The control file sits in the transmitter's run folder, so each run has its own.
            scaleControl = Path.Combine(B.Dir.Path, "scale.ctl");
            gross = weight;
            // The script gets the unit and starting weight as arguments and its port, device
            // folder and control file through the environment set below.
            var start = new ProcessStartInfo("sh", $"{Repo.Root}/stubs/scale/start.sh --unit kg --weight {weight}") { UseShellExecute = false };
            start.EnvironmentVariables["RCT_SCALE_PORT"] = ScalePort;
            start.EnvironmentVariables["RCT_SCALE_DEV"] = Path.Combine(B.Dir.Path, "scale-dev");
            start.EnvironmentVariables["RCT_SCALE_CONTROL"] = scaleControl;
            // Blocks until the script exits; later changes reach the scale through ScaleControl.
            Process.Start(start).WaitForExit();
        }

        /// <summary>
        /// Replaces the whole control file each time, one command per line, ending with a newline.
        /// </summary>
        public void ScaleControl(string lines) => File.WriteAllText(scaleControl, lines + "\n");

        /// <summary>The world around the catch container: a running batch fills it with its set point times fill, the emptying valve (digital output 1) drains it.</summary>
        public Timer FillDuringBatches(WSD9Measurements m, double fill)
        {
            // Ticks every 100 ms and acts only when the state changes, so the scale gets one
            // command per batch or emptying.
            var world = new Timer { Interval = 100 };
            string state = "";
            world.Tick += (s, e) =>
            {
                // Only calibration batches and batch-until-flow points fill the container; other
                // point types leave it alone.
                var batch = m.Cast<IWSD9Measurement>().FirstOrDefault(p => (p is WSD9BatchCalibration || p is WSD9BatchUntilFlow) && p.State == MeasurementStateEnum.Executing);
                // Bit 8 of item 15's value takes priority: while set, the state is "emptying" even
                // during a batch; else it is "batch" plus the running batch's index, or empty.
                string now = (Convert.ToInt32(B.Item(15).Variables[0].Value ?? 0) & 8) != 0 ? "emptying" : batch != null ? "batch" + batch.Index : "";
                if (now == state) return;
                state = now;
                // Emptying resets the tracked weight, since the container is drained.
                if (now == "emptying") gross = 0;
                // Example: gross 0.2 kg, set point 0.3, fill 0.98 gives a target of 0.2 + 0.294 =
                // 0.494 kg.
                if (batch != null) gross += batch.SetPoint * fill;
                // Invariant culture keeps a decimal point in the number, whatever the machine's
                // culture; emptying gives rate -5, a batch rate 0.5 up to the target, and idle
                // rate 0.
                ScaleControl(now == "emptying" ? "rate=-5" : batch != null ? "rate=0.5\nuntil=" + gross.ToString(System.Globalization.CultureInfo.InvariantCulture) : "rate=0");
            };
            world.Start();
            return world;
        }

        /// <summary>Configures the current scale in the scale editor as a user does: the stand-in's port, enabled, emptying by output 1.</summary>
        public void ConfigureScale(Form form, string button, string port = ScalePort)
        {
            // The editor is modal, so its handler is set before the button opens it below.
            OnDialog<WSD9ScaleEditorForm>(d =>
            {
                var ports = Ui.Get<InputComboBox>(d, "cmbComPorts");
                // First throws if the port is not listed; OnDialog then closes the editor and
                // rethrows the exception in Dispose.
                ports.SelectedItem = ports.Items.Cast<InputOption>().First(o => o.Text == port);
                Ui.Get<InputCheckBox>(d, "chkEnable").Checked = true;
                Ui.Get<InputCheckBox>(d, "enableEmptyingICheckBox").Checked = true;
                // Emptying time of 2 in the editor's numeric box.
                Ui.Get<InputNumericBox>(d, "emptyingTimeINumericBox").Value = 2;
                Ui.Get<Button>(d, "butOK").PerformClick();
            });
            Press(form, button);
            // Time for the scale to connect; callers then look for the port in Messages.
            Ui.Pump(1500);
        }

        /// <summary>Clicks a ribbon item as the mouse does.</summary>
        public static void Press(RibbonItem item)
        {
            // Reflection would also click a disabled item, so the check keeps tests from pressing
            // what a user cannot.
            Assert.True(item.Enabled, item.Name + " is disabled");
            // Calls the protected OnClick directly, the same path a mouse click takes.
            typeof(RibbonItem).GetMethod("OnClick", Any).Invoke(item, new object[] { EventArgs.Empty });
        }

        public static void Press(object form, string name) => Press(Ui.Get<RibbonItem>(form, name));

        /// <summary>Acts on the next modal dialog of type T, queued so that it may open further dialogs.</summary>
        /// A failure inside closes the dialog and is thrown again when the run ends.
        public static void OnDialog<T>(Action<T> act) where T : Form => Ui.OnDialog<T>(f =>
        {
            // Only the first failure is kept; closing the dialog unblocks the modal call that
            // opened it, so the test goes on to Dispose.
            try { act(f); }
            catch (Exception e) { Failure = Failure ?? e; f.Close(); }
        });

        /// <summary>
        /// Static, so it is shared by all runs; Dispose clears it after reading it so the next test
        /// starts clean.
        /// </summary>
        static Exception Failure;

        public void Dispose()
        {
            timer.Stop();
            // A copy of the list is taken first, since disposing a form removes it from OpenForms.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
            // The scale process is stopped only when Scale() started it.
            if (scaleControl != null) Process.Start("sh", $"{Repo.Root}/stubs/scale/start.sh stop").WaitForExit();
            B.Dispose();
            var failure = Failure;
            Failure = null;
            // Thrown last, after all cleanup, so a failed dialog still leaves no forms or scale
            // process behind.
            if (failure != null) throw new Exception("In a dialog: " + failure.Message, failure);
        }
    }

    public class CalibratorTests
    {
        /// <summary>A new calibration as a user makes it: properties, the calibration type, then the points editor with
        /// one start zero, one flow factor point of batchKg and no further groups (or the type's six default groups).</summary>
        public static void NewCalibration(CalibratorRun r, Form form, string button, double batchKg, int type = 0, bool groups = false)
        {
            // Queued before anything opens, since the save question is the first box the new
            // calibration shows.
            r.Replies.Enqueue("No");   // the untitled calibration is not saved
            CalibratorRun.OnDialog<WSD9FormEditCalibration>(d =>
            {
                // The dialog is pressed only after FormLoad clears, at most 5 s.
                Ui.Until(() => !d.FormLoad, 5);   // a new calibration reads the transmitter's maximum flow rate and factors
                Ui.Get<Button>(d, "butOK").PerformClick();
            });
            CalibratorRun.OnDialog<WSD9FormCalibrationType>(d =>
            {
                // Type 0 is the default; the first test passes 2 for a master turbine plan.
                Ui.Get<InputComboBox>(d, "cmbCalTypes").SelectedIndex = type;
                Ui.Get<Button>(d, "butOK").PerformClick();
                // the points editor opened this dialog when it was shown: it is acted on once this one is closed
                CalibratorRun.OnDialog<WSD9FormNewCalibration>(n =>
                {
                    // With groups the editor's default groups are kept; without, the plan becomes
                    // one start zero and one flow factor point of batchKg, checked as two points
                    // when the file is opened again.
                    if (!groups)
                    {
                        Ui.Get<InputNumericBox>(n, "inbStartZCalPoints").Value = 1;
                        Ui.Get<InputNumericBox>(n, "inbFFCalPoints").Value = 1;
                        Ui.Get<InputNumericBox>(n, "inbFFBatchSize").Value = (decimal)batchKg;
                        Ui.Get<InputNumericBox>(n, "inbEndZCalPoints").Value = 0;
                        // The points grid is cut to a single row, so no further groups are added.
                        Ui.Get<C1.Win.C1FlexGrid.C1FlexGrid>(n, "fgCalPoints").Rows.Count = 1;
                    }
                    Ui.Get<Button>(n, "butOK").PerformClick();
                });
            });
            // Pressing the button starts the chain: properties, then type, then points editor,
            // each handled above.
            CalibratorRun.Press(form, button);
            Ui.Pump(500);
        }

        /// <summary>The simulated flow is half the transmitter's maximum: a point's grid cell and error graph show 50 %.</summary>
        public static void AssertHalfTheMaximumFlowRate(Form form, string graphButton, IWSD9Measurement point)
        {
            // Both this and Select find the point's row through the form's own
            // FindMeasurementPoint.
            var grid = Ui.Get<C1FlexGroup.C1FlexGroup>(form, "fgMeasurements").Grid;
            int row = ((C1.Win.C1FlexGrid.Row)Ui.Call(form, "FindMeasurementPoint", point)).Index;
            // 49 to 51 allows rounding around the expected 50 %.
            Assert.InRange(Convert.ToDouble(grid[row, grid.Cols["FlowRatePercentage"].Index]), 49, 51);
            CalibratorRun.Press(form, graphButton);
            var series = Ui.Get<WSD9FormErrorGraph>(form, "ErrorGraphForm").ErrorChart.ChartGroups[0].ChartData.SeriesList[0];
            // Every point of the first series, not just this point's, must lie at 49 to 51 % on
            // the X axis.
            Assert.All(Enumerable.Range(0, series.Length), i => Assert.InRange(((System.Drawing.PointF)series.PointData[i]).X, 49f, 51f));
        }

        /// <summary>Clicks the grid row of a point.</summary>
        public static void Select(Form form, IWSD9Measurement point)
        {
            var grid = Ui.Get<C1FlexGroup.C1FlexGroup>(form, "fgMeasurements").Grid;
            grid.Row = ((C1.Win.C1FlexGrid.Row)Ui.Call(form, "FindMeasurementPoint", point)).Index;
            // ControlButtons is called by hand so the ribbon buttons follow the new row, since
            // setting Row does not raise a user's click.
            Ui.Call(form, "ControlButtons");
        }

        static void Measure(Form form, IWSD9Measurement point)
        {
            Select(form, point);
            CalibratorRun.Press(form, "rbutStart");
            // Waits up to 90 s for Ready or Error, so a failed point ends the wait early and the
            // assertion below reports it.
            Ui.Until(() => point.State == MeasurementStateEnum.Ready || point.State == MeasurementStateEnum.Error, 90);
            Ui.Pump(500);
            Assert.Equal(MeasurementStateEnum.Ready, point.State);
        }

        [Fact]
        public void MeterCalibratorOpensBehindThePasswordAndCreatesTheChosenCalibrationType()
        {
            using (var r = new CalibratorRun())
            {
                var fn = r.Function<WSD9FunctionCalibrator>();
                // A wrong password must leave the calibrator's button disabled.
                r.EnterPassword("wrong");
                Assert.False(fn.FunctionButton.Enabled);
                r.EnterPassword();
                var form = r.Open<WSD9FormCalibrator>(fn, "CalibratorForm");
                // Type 2 with its default groups; batch size 0 is not used when groups are kept.
                NewCalibration(r, form, "rbutNew", 0, type: 2, groups: true);   // master turbine
                var points = form.Measurements.Cast<IWSD9Measurement>().ToList();
                // 27 points: a start zero group of 3, a first master turbine group of 3, six set
                // point groups of 3 and an end zero group of 3.
                Assert.Equal(3 + 3 + 6 * 3 + 3, points.Count);
                Assert.All(points.Skip(3).Take(21), p => Assert.IsType<WSD9MasterTurbineCalibration>(p));
                Assert.All(points.Take(3).Concat(points.Skip(24)), p => Assert.IsType<WSD9ZeroCalibration>(p));
                // Taking every third of the 18 set point points gives one set point per group:
                // 100, 75, 50, 30, 20, 10.
                Assert.Equal(new[] { 100.0, 75, 50, 30, 20, 10 }, points.Skip(6).Take(18).Where((p, i) => i % 3 == 0).Select(p => p.SetPoint));
                // Nine distinct group names, one per group of three.
                Assert.Equal(9, points.Select(p => p.GroupName).Distinct().Count());
                Assert.Equal(9, form.Measurements.ItemList.Count);   // the logged items
            }
        }

        [Fact]
        public void MeterCalibratorMeasuresZeroAndBatchPointsWeighedOnTheScaleThenWritesMeterZeroAndFlowFactor()
        {
            using (var r = new CalibratorRun())
            {
                // The scale starts at 0.2 kg, so the batch must be tared before it is weighed.
                r.Scale(weight: 0.2);
                r.EnterPassword();
                var form = r.Open<WSD9FormCalibrator>(r.Function<WSD9FunctionCalibrator>(), "CalibratorForm");
                NewCalibration(r, form, "rbutNew", 0.3);
                string file = Path.Combine(r.B.Dir.Path, "meter.calx");
                // The file name is given before Save As opens its dialog.
                FunctionRun.OnFileDialog(file);
                CalibratorRun.Press(form, "rbutSaveAs");
                r.ConfigureScale(form, "rbutScaleProperties");
                // The message naming the port shows the scale connected.
                Assert.Contains(r.Messages, m => m.Contains(CalibratorRun.ScalePort));   // connected
                CalibratorRun.Press(form, "butReadScale");
                // The weight text is polled for up to 5 s before the exact text is checked.
                Ui.Until(() => Ui.Get<RibbonTextBox>(form, "txtScaleWeight").Text.Contains("0.200"), 5);
                Assert.Contains("0.200 kg", Ui.Get<RibbonTextBox>(form, "txtScaleWeight").Text);

                var m = form.Measurements;
                // Fill 0.98 of the 0.3 kg set point puts 0.294 kg into the container.
                var world = r.FillDuringBatches(m, 0.98);
                var status = r.B.Item(11).Variables[0];
                string running = status.Expression;
                // For ITM21 above zero, ITM21+(ITM21^2)^0.5 equals 2*ITM21, so the ratio is 1 and
                // the value becomes 2*(ITM29-0.05)/0.95; the original expression is kept and put
                // back after the zero point.
                status.Expression = "2*(ITM21+(ITM21^2)^0.5)/(ITM21+(ITM21^2)^0.5)*(ITM29-0.05)/0.95";   // runs only above the start limit of 0.05
                // Answers the box the zero point shows before it starts.
                r.Replies.Enqueue("Yes");   // the zero flow error: started all the same
                Select(form, m[0]);
                CalibratorRun.Press(form, "rbutStart");
                Assert.True(Ui.Until(() => m[0].State == MeasurementStateEnum.Ready, 60));
                status.Expression = running;
                // Checked to six decimals.
                Assert.Equal(0.0012, m[0].MeterZero, 6);
                CalibratorRun.OnDialog<WSD9FormScaleDialog>(d =>
                {
                    // The scale dialog is confirmed only once its label says the weighing is
                    // complete, at most 20 s.
                    Ui.Until(() => Ui.Get<InputLabel>(d, "lblScaleInfo").Text.Contains("complete"), 20);
                    Ui.Get<Button>(d, "butOK").PerformClick();
                });
                Measure(form, m[1]);   // tared first, then weighed in the scale dialog
                world.Stop();
                // Value 0.3 is the set point; the reference is the weighed 0.294 kg.
                Assert.Equal(0.3, m[1].Value, 6);
                Assert.Equal(0.294, m[1].ReferenceValue, 3);
                // Example, ignoring buoyancy: 0.3 / 0.294 - 1 is about 0.0204.
                Assert.Equal(0.3 / (0.294 * (1 + m.BuoyancyFactor)) - 1, m[1].ErrorValue, 3);
                AssertHalfTheMaximumFlowRate(form, "rbutErrorGraph", m[1]);

                // Cleared so the last two messages belong to the zero function alone.
                r.Messages.Clear();
                Select(form, m[0]);
                // A different value is set first, so the check below sees the measured zero.
                r.B.Item(20).Variables[0].SimulatedValue = 0.5f;   // another zero in the transmitter
                r.Replies.Enqueue("Yes");
                CalibratorRun.Press(form, "rbutFuncZeroCal");
                Ui.Pump(1500);
                // The average is the next-to-last message and the confirmation the last one.
                Assert.Contains("Average: 0.0012", r.Messages[r.Messages.Count - 2]);
                Assert.Contains("The meter zero is now 0.0012", r.Messages.Last());
                Select(form, m[1]);
                r.Replies.Enqueue("Yes");
                CalibratorRun.Press(form, "rbutFuncFFCal");
                Ui.Pump(1500);
                // The flow factor written is 1 minus the error, about 0.9796 here, compared as
                // floats to four digits.
                Assert.Equal((float)(1 - m[1].ErrorValue), (float)r.B.Item(46).Variables[0].Value, 4);
                // The .calx saved earlier already holds the reference, without another save.
                Assert.Contains("ReferenceValue=\"0.294", File.ReadAllText(file));   // auto-saved
            }
        }

        [Fact]
        public void MeterCalibratorSavesAndOpensACalxAndPrintsItsReport()
        {
            using (var r = new CalibratorRun())
            {
                r.EnterPassword();
                var form = r.Open<WSD9FormCalibrator>(r.Function<WSD9FunctionCalibrator>(), "CalibratorForm");
                NewCalibration(r, form, "rbutNew", 0.3);
                // Title and note are set after the points exist, so both must go through Save As
                // and Open.
                form.Measurements.CalInfo.Title = "Line 4";
                form.Measurements[1].Note = "after repair";
                string file = Path.Combine(r.B.Dir.Path, "meter.calx");
                FunctionRun.OnFileDialog(file);
                CalibratorRun.Press(form, "rbutSaveAs");
                // The window title shows the saved file's name.
                Assert.Equal("Meter calibrator - meter.calx", form.Text);
                // Type 0 with its default groups gives 27 points, replacing the two-point plan.
                NewCalibration(r, form, "rbutNew", 1.0, groups: true);
                Assert.Equal(27, form.Measurements.Count);
                // Answers the save question for the unsaved 27-point plan before Open loads the
                // file.
                r.Replies.Enqueue("No");
                FunctionRun.OnFileDialog(file);
                CalibratorRun.Press(form, "rbutOpen");
                Ui.Pump(500);
                // Only the two saved points come back, in their order and types.
                Assert.Equal(new[] { "WSD9ZeroCalibration", "WSD9BatchCalibration" }, form.Measurements.Cast<IWSD9Measurement>().Select(p => p.GetType().Name));
                Assert.Equal("after repair", form.Measurements[1].Note);
                Assert.Equal(0.3, form.Measurements[1].SetPoint, 6);

                System.Data.DataRow reported = null;
                object graph = null;
                CalibratorRun.OnDialog<WSD9FormReport>(d =>
                {
                    // The handler reads the report's first data row and graph picture, then closes
                    // the report so the print call returns.
                    reported = ((System.Data.DataTable)d.ReportControl.DataSource.Recordset).Rows[0];
                    graph = d.ReportControl.Fields["fpicGraph"].Picture;
                    d.Close();
                });
                CalibratorRun.Press(form, "rbutPrint");
                Ui.Pump(500);
                Assert.Equal("Line 4", reported["fCalibrationTitle"]);
                // The report names the opened file's full path.
                Assert.Equal(file, reported["fFileName"]);
                Assert.NotNull(graph);   // the error graph
            }
        }

        [Fact]
        public void SensorSizeAndUnitEditorsChangeTheSensorSizeTable()
        {
            using (var r = new CalibratorRun())
            {
                r.EnterPassword();
                var form = r.Open<WSD9FormCalibrator>(r.Function<WSD9FunctionCalibrator>(), "CalibratorForm");
                var sizes = form.Measurements.SensorSizes;
                int count = sizes.Count;
                CalibratorRun.OnDialog<WSD9FormEditCalibration>(d =>
                {
                    // Unchecked so the calibration properties allow the sensor size editor.
                    Ui.Get<InputCheckBox>(d, "chkMeterInfo").Checked = false;   // not write protected
                    CalibratorRun.OnDialog<BrivaNo.Functions.SensorSizeTable.SensorSizeEditorForm>(e =>
                    {
                        FunctionRun.Press(e, "butAdd");
                        var grid = Ui.Get<C1.Win.C1FlexGrid.C1FlexGrid>(e, "fgSensorSizes");
                        // The current column must be FlowFactor before the units button, since the
                        // unit editor works on the current column.
                        grid.Col = grid.Cols["FlowFactor"].Index;
                        CalibratorRun.OnDialog<BrivaNo.Functions.SensorSizeTable.UnitEditorForm>(u =>
                        {
                            Ui.Get<InputNumericBox>(u, "inbDecimals").Value = 2;
                            Ui.Get<Button>(u, "butOK").PerformClick();
                        });
                        FunctionRun.Press(e, "butUnits");
                        // The size editor's OK saves the table to its file.
                        Ui.Get<Button>(e, "butOk").PerformClick();
                    });
                    FunctionRun.Press(d, "butSensorSizeEditor");
                    // The properties dialog is cancelled, yet the size table was already saved by
                    // its own editor.
                    Ui.Get<Button>(d, "butCancel").PerformClick();
                });
                CalibratorRun.Press(form, "rbutCalProperties");
                Ui.Pump(500);
                // A new table is loaded from the file the form's table uses, so the check reads
                // what was written rather than the form's copy.
                var saved = new BrivaNo.Functions.SensorSizeTable.RCSSensorSizes(r.B.Txm);
                Assert.True(saved.Load(sizes.FileName));
                Assert.Equal(count + 1, saved.Count);
                // The added row is numbered after the existing ones: with 4 sizes the new one is
                // RCS-5.
                Assert.Equal("RCS-" + (count + 1), saved.Last().Name);
                // The decimals of the FlowFactor unit apply to every row, not just the new one.
                Assert.All(saved, z => Assert.Equal(2, z.FlowFactor.Decimals));
            }
        }

        [Fact]
        public void DensityWizardCalibratesInAirAndWaterAndWritesTheCoefficients()
        {
            using (var r = new CalibratorRun())
            {
                // Item 59 must be read without a communication error before the wizard is used.
                Assert.Equal(WSD9ComHistoryEntry.ComErrorEnum.Ok, r.B.Access(r.B.Item(59))?.Result);   // connected
                r.EnterPassword();
                var form = r.Open<WSD9FormDensity>(r.Function<WSD9FunctionDensity>(), "DensityCalibrationForm");
                var wizard = Ui.Get<WSD9Wizard.Wizard>(form, "wizDensityCal");
                Ui.Click(wizard, wizard.UIStringNext);
                // A duration of 3 is typed for both measurements; Save and Load below must keep
                // it.
                Ui.Get<ToolStripTextBox>(form, "txtDuration").Text = "3";
                var cals = Ui.Get<WSD9DensityCalibrations>(form, "DensityCalibrations");
                foreach (var medium in new[] { Tuple.Create(cals.CalibrationAir, "butStartAir", 150f), Tuple.Create(cals.CalibrationWater, "butStartWater", 140f) })
                {
                    // The air run reads 150 and the water run 140 from item 60.
                    r.B.Item(60).Variables[0].SimulatedValue = medium.Item3;   // the tube frequency with air, then water
                    Ui.Get<ToolStripButton>(form, medium.Item2).PerformClick();
                    // Each medium must finish, at most 30 s, before the next value is set.
                    Ui.Until(() => medium.Item1.State == MeasurementStateEnum.Finished, 30);
                }
                Ui.Pump(500);
                Assert.Equal(150, cals.FrequencyAirAverage, 0);
                Assert.Equal(140, cals.FrequencyWaterAverage, 0);
                // The coefficients must reproduce both calculated densities through alpha + beta /
                // f²; e.g. at 150 it is alpha + beta / 22500.
                Func<double, double> density = f => cals.DensityAlpha + cals.DensityBeta / (f * f);
                Assert.Equal(cals.CalculatedDensityAir, density(cals.CalculatedFrequencyAir), 9);
                Assert.Equal(cals.CalculatedDensityWater, density(cals.CalculatedFrequencyWater), 9);
                // Water must come out between 0.99 and 1.0.
                Assert.InRange(cals.CalculatedDensityWater, 0.99, 1.0);
                FunctionRun.Press(form, "butDownload");
                Ui.Pump(500);
                // The tolerance is one millionth of the coefficient, since item 72 holds it as a
                // float.
                Assert.Equal(cals.DensityAlpha, Convert.ToDouble(r.B.Item(72).Variables[0].Value), Math.Abs(cals.DensityAlpha) * 1e-6);   // as a float
                Assert.Equal(cals.DensityBeta, Convert.ToDouble(r.B.Item(73).Variables[0].Value), Math.Abs(cals.DensityBeta) * 1e-6);
                string file = Path.Combine(r.B.Dir.Path, "density.xml");
                Assert.True(cals.Save(file));
                // Changed after saving, so Load must put back 3.
                cals.Duration = 10;
                Assert.True(cals.Load(file));
                Assert.Equal(3, cals.Duration);   // the duration typed is read back
            }
        }

        [Fact]
        public void DensityMaterialPickedFromTheDropDownIsWritten()
        {
            using (var r = new CalibratorRun())
            {
                r.EnterPassword();
                var form = r.Open<WSD9FormDensity>(r.Function<WSD9FunctionDensity>(), "DensityCalibrationForm");
                var box = Ui.Get<ComboBox>(Ui.Get<InputComboBox>(form, "cmbSensorMaterial"), "Control");
                // The form's handlers are called in the order a user causes them: drop down,
                // select, commit, then Tab.
                Ui.Call(box, "OnDropDown", EventArgs.Empty);   // the arrow clicked
                box.SelectedIndex = 2; Ui.Call(box, "OnSelectionChangeCommitted", EventArgs.Empty);   // Titanium clicked
                // Leaving the box with Tab is what writes the material.
                Ui.Call(form, "ProcessTabKey", true);   // Tab to the next box
                Assert.Equal(WSD9ComHistoryEntry.ComErrorEnum.Ok, r.B.Access(r.B.Item(38))?.Result);   // read back
                // Item 38's base value read back is used as an index into the box's items, which
                // must name Titanium.
                Assert.Equal("Titanium", box.Items[Convert.ToInt32(r.B.Item(38).BaseValue)].ToString());
            }
        }
    }


    /// <summary>An automatic calibration run once for the class: a zero, a batch, a batch-until-flow and a master turbine
    /// point weighed on the scale stand-in, saved as a .calx that the tests open again.</summary>
    public sealed class AutoCalibration : IDisposable
    {
        /// <summary>
        /// The folder outlives each run's folder, so the .calx copied into it stays readable for
        /// all tests of the class.
        /// </summary>
        public TestFolder Dir { get; } = new TestFolder();
        public string File { get; }
        public List<IWSD9Measurement> Points { get; }
        public double Buoyancy { get; }
        public string Log { get; }
        /// <summary>
        /// Volume times density over 1000, read from the volume dialog after the lab was chosen.
        /// </summary>
        public double LabMass { get; private set; }
        /// <summary>
        /// Points on the error graph's first series after the run.
        /// </summary>
        public int ErrorGraphPoints { get; }

        public AutoCalibration()
        {
            using (var r = new CalibratorRun())
            {
                var form = AutoCalibratorTests.Open(r);
                // A zero and a 0.3 kg batch point first; the two points below are added after the
                // batch.
                CalibratorTests.NewCalibration(r, form, "newCalibrationRButton", 0.3);
                var m = Ui.Get<WSD9Measurements>(form, "Measurements");
                CalibratorTests.Select(form, m[1]);
                // Type 2 then type 3, each with set point 0.3 and add mode 0, giving four points
                // in all.
                foreach (int type in new[] { 2, 3 })   // batch until flow, master turbine, at the end
                {
                    CalibratorRun.OnDialog<WSD9FormEditMeasurement>(d =>
                    {
                        Ui.Get<InputComboBox>(d, "cmbType").SelectedIndex = type;
                        Ui.Get<InputNumericBox>(d, "inbSetPoint").Value = 0.3m;
                        Ui.Get<InputComboBox>(d, "cmbAddMode").SelectedIndex = 0;
                        Ui.Get<Button>(d, "butOK").PerformClick();
                    });
                    CalibratorRun.Press(form, "newMeasPointRButton");
                    Ui.Pump(300);
                }
                // Saved before the run, so the automatic run saves its results into this file.
                File = System.IO.Path.Combine(r.B.Dir.Path, "auto.calx");
                FunctionRun.OnFileDialog(File);
                CalibratorRun.Press(form, "saveCalibrationAsRButton");
                AutoCalibratorTests.Prepare(r, form);
                // the master turbine's volume: the laboratory's density offset of 0.5 kg/m3 is chosen
                CalibratorRun.OnDialog<WSD9FormVolumeDialog>(d =>
                {
                    CalibratorRun.OnDialog<WSD9FormDensityOffset>(o =>
                    {
                        FunctionRun.Press(o, "butAdd");
                        var grid = Ui.Get<C1.Win.C1FlexGrid.C1FlexGrid>(o, "fgDensities");
                        // Fixed columns plus 2 is the column the 0.5 offset is typed into.
                        grid.Col = grid.Cols.Fixed + 2;
                        grid.StartEditing();
                        grid.Editor.Text = "0.5";
                        grid.FinishEditing();
                        // Queued before OK, which asks whether the laboratories should be saved.
                        r.Replies.Enqueue("Yes");   // save the laboratories
                        Ui.Get<Button>(o, "butOK").PerformClick();
                    });
                    FunctionRun.Press(d, "butSelectLab");
                    // Read after butSelectLab, so the density includes the chosen offset.
                    LabMass = (double)Ui.Get<InputNumericBox>(d, "inbVolume").Value * (double)Ui.Get<InputNumericBox>(d, "inbDensity").Value / 1000;
                    Ui.Get<Button>(d, "butOK").PerformClick();
                });
                // Fill 0.99 of the 0.3 kg set points gives 0.297 kg per batch.
                var world = r.FillDuringBatches(m, 0.99);
                CalibratorRun.Press(form, "startCalibrationRButton");
                // Up to 240 s for the whole plan to stop executing.
                Ui.Until(() => m.AutoCalState != AutoCalibrationStates.Executing, 240);
                world.Stop();
                Points = m.Cast<IWSD9Measurement>().ToList();
                Buoyancy = m.BuoyancyFactor;
                Log = Ui.Get<TextBox>(form, "logTextBox").Text;
                var chart = Ui.Get<WSD9FormErrorGraph>(form, "ErrorGraphForm").ErrorChart;
                ErrorGraphPoints = chart.ChartGroups[0].ChartData.SeriesList[0].Length;
                // The argument to the right is evaluated after the source, so the old path is
                // copied and File then names the copy.
                System.IO.File.Copy(File, File = System.IO.Path.Combine(Dir.Path, "auto.calx"));
            }
        }

        /// <summary>
        /// Only the folder is left to dispose; the run was disposed when the constructor ended.
        /// </summary>
        public void Dispose() => Dir.Dispose();
    }

    public class AutoCalibratorTests : IClassFixture<AutoCalibration>
    {
        readonly AutoCalibration cal;
        public AutoCalibratorTests(AutoCalibration cal) { this.cal = cal; }

        public static WSD9FormAutoCalibrator Open(CalibratorRun r)
        {
            // The password first, since the automatic calibrator's button is disabled without it.
            r.EnterPassword();
            return r.Open<WSD9FormAutoCalibrator>(r.Function<WSD9FunctionAutoCalibrator>(), "AutoCalibratorForm");
        }

        /// <summary>What a run needs: the scale stand-in set in the scale editor.</summary>
        public static void Prepare(CalibratorRun r, Form form)
        {
            r.Scale();
            // Port, enable and emptying are set through the editor, as for the meter calibrator.
            r.ConfigureScale(form, "editScaleRButton");
        }

        WSD9FormAutoCalibrator OpenCalibration(CalibratorRun r, string file = null)
        {
            var form = Open(r);
            // The form starts with an untitled plan, so closing it for the file asks to save it.
            r.Replies.Enqueue("No");   // the untitled calibration is not saved
            // Defaults to the fixture's copied file; callers pass a copy when the run must write
            // to it.
            FunctionRun.OnFileDialog(file ?? cal.File);
            CalibratorRun.Press(form, "openCalibrationRButton");
            Ui.Pump(500);
            return form;
        }

        [Fact]
        public void WeighsZeroBatchBatchUntilFlowAndMasterTurbinePointsOnTheScaleAndEmptiesTheContainer()
        {
            Assert.All(cal.Points, p => Assert.Equal(MeasurementStateEnum.Ready, p.State));
            Assert.Equal(new[] { typeof(WSD9ZeroCalibration), typeof(WSD9BatchCalibration), typeof(WSD9BatchUntilFlow), typeof(WSD9MasterTurbineCalibration) },
                         cal.Points.Select(p => p.GetType()));
            // The batch and the batch-until-flow points: 0.3 × 0.99 = 0.297 kg on the scale each.
            foreach (var batch in cal.Points.Skip(1).Take(2))
            {
                Assert.Equal(0.297, batch.ReferenceValue, 3);   // the mass on the scale
                Assert.Equal(0.3 / (0.297 * (1 + cal.Buoyancy)) - 1, batch.ErrorValue, 3);
            }
            var turbine = cal.Points[3];
            // The turbine's reference is not weighed, it is volume times the lab density, checked
            // to four places.
            Assert.Equal(cal.LabMass, turbine.ReferenceValue, 4);   // volume times density with the lab's offset
            Assert.Equal(turbine.Value / cal.LabMass - 1, turbine.ErrorValue, 4);
            // Three of the four points are on the error graph.
            Assert.Equal(3, cal.ErrorGraphPoints);
            // The container is emptied twice: before the first batch and after the last point.
            Assert.Equal(2, cal.Log.Split('\n').Count(l => l.Contains("Emptying catch container started")));   // before the first batch, after the last point
        }

        [Fact]
        public void ShowsTheErrorGraphTheGraphOfTheLoggedItemsAndTheReport()
        {
            using (var r = new CalibratorRun())
            {
                var form = OpenCalibration(r);
                var m = Ui.Get<WSD9Measurements>(form, "Measurements");
                // The flow of the reopened file's batch point must still read 50 %.
                CalibratorTests.AssertHalfTheMaximumFlowRate(form, "errorGraphRButton", m[1]);
                var chart = Ui.Get<WSD9FormErrorGraph>(form, "ErrorGraphForm").ErrorChart;
                Assert.Equal(3, chart.ChartGroups[0].ChartData.SeriesList[0].Length);
                CalibratorTests.Select(form, m[1]);   // a click on the batch point's row
                var grid = Ui.Get<C1FlexGroup.C1FlexGroup>(form, "fgMeasurements").Grid;
                // Selected as well as current, since the logged-items graph plots the selected
                // rows.
                grid.Rows[grid.Row].Selected = true;
                CalibratorRun.Press(form, "dataLoggerGraphRButton");
                var graph = Ui.Get<WSD9FormGraph>(form, "GraphForm");
                Assert.True(graph.Visible);
                // One value per sample the batch point logged.
                Assert.Equal(cal.Points[1].Samples.Count, graph.GraphControl.Graph1.Chart.ChartGroups.Group0.ChartData.SeriesList[0].Length);

                int results = 0;
                // A missing recordset counts as no rows, so the assertion fails on the count and
                // not with a null error.
                CalibratorRun.OnDialog<WSD9FormReport>(d => { results = ((System.Data.DataTable)d.ReportControl.Fields["fResults"].Subreport.DataSource.Recordset ?? new System.Data.DataTable()).Rows.Count; d.Close(); });
                CalibratorRun.Press(form, "printCalibrationRButton");
                Ui.Pump(500);
                // One result row per point.
                Assert.Equal(4, results);
            }
        }

        [Fact]
        public void ExportsTheCalibrationToExcel()
        {
            using (var r = new CalibratorRun())
            {
                var form = OpenCalibration(r);
                string xls = Path.Combine(r.B.Dir.Path, "auto.xls");
                FunctionRun.OnFileDialog(xls);
                CalibratorRun.Press(form, "exportToExcelRButton");
                Ui.Pump(500);
                var book = new C1.C1Excel.C1XLBook();
                book.Load(xls);
                var sheet = book.Sheets[0];
                // The first 10 rows by 20 columns are searched, not one fixed cell.
                var cells = Enumerable.Range(0, 10).SelectMany(i => Enumerable.Range(0, 20).Select(j => sheet[i, j].Value)).ToList();
                // The reference mass is written with buoyancy applied.
                Assert.Contains(cells, v => v is double d && Math.Abs(d - cal.Points[1].GetCorrectedValue(cal.Buoyancy)) < 1e-6);   // the reference mass
            }
        }

        [Fact]
        public void OpensTheLastCalibrationAgainFromTheRecentFiles()
        {
            using (var r = new CalibratorRun())
            {
                var form = OpenCalibration(r);
                // Answers the save question that closing the form asks.
                r.Replies.Enqueue("No");
                form.Close();
                form = r.Open<WSD9FormAutoCalibrator>(r.Function<WSD9FunctionAutoCalibrator>(), "AutoCalibratorForm");
                // Reopening the function loads the most recent file straight away.
                Assert.Equal(cal.File, Ui.Get<WSD9Measurements>(form, "Measurements").FileName);   // the last one, opened at once
                CalibratorTests.NewCalibration(r, form, "newCalibrationRButton", 0.3);
                var recent = Ui.Get<RecentDocumentList>(form, "RecentDocumentList");
                // Answers the save question for the new plan before the recent file is opened.
                r.Replies.Enqueue("No");
                CalibratorRun.Press(recent[0]);
                var m = Ui.Get<WSD9Measurements>(form, "Measurements");
                Assert.Equal(cal.File, m.FileName);
                // Point 4's reference from the fixture comes back from the recent file.
                Assert.Equal(cal.Points[3].ReferenceValue, m[3].ReferenceValue, 6);
            }
        }

        [Fact]
        public void RecalibratesOnlyTheChosenPoints()
        {
            using (var r = new CalibratorRun())
            {
                // The copy is used because recalibration saves into the file it opened.
                string copy = Path.Combine(r.B.Dir.Path, "recal.calx");   // the run saves it
                File.Copy(cal.File, copy);
                var form = OpenCalibration(r, copy);
                var m = Ui.Get<WSD9Measurements>(form, "Measurements");
                Prepare(r, form);
                CalibratorRun.OnDialog<WSD9FormRecalibration>(d =>
                {
                    Ui.Get<InputRadioButton>(d, "recalibratePointsRadioButton").Checked = true;
                    // Points are numbered from 1: from 4 to 4 recalibrates only m[3], the master
                    // turbine.
                    Ui.Get<InputNumericBox>(d, "fromPointNumericBox").Value = 4;
                    Ui.Get<InputNumericBox>(d, "toPointNumericBox").Value = 4;
                    Ui.Get<Button>(d, "okButton").PerformClick();
                });
                CalibratorRun.OnDialog<WSD9FormVolumeDialog>(d =>
                {
                    // A volume of 0.25 for the single turbine point.
                    Ui.Get<InputNumericBox>(d, "inbVolume").Value = 0.25m;
                    Ui.Get<Button>(d, "butOK").PerformClick();
                });
                var before = m[3].DateTime;
                CalibratorRun.Press(form, "startCalibrationRButton");
                Ui.Until(() => m.AutoCalState != AutoCalibrationStates.Executing, 120);
                Assert.Equal(MeasurementStateEnum.Ready, m[3].State);
                Assert.NotEqual(before, m[3].DateTime);
                // 0.25 × 0.9982 ≈ 0.2496, checked to two places.
                Assert.Equal(0.25 * 0.9982, m[3].ReferenceValue, 2);
                // The three other points keep their times, within 1 ms of the fixture's.
                for (int i = 0; i < 3; i++) Assert.Equal(cal.Points[i].DateTime, m[i].DateTime, TimeSpan.FromMilliseconds(1));
            }
        }

        [Fact]
        public void EditsAPointAndTheUnitOfAColumn()
        {
            using (var r = new CalibratorRun())
            {
                var form = OpenCalibration(r);
                var m = Ui.Get<WSD9Measurements>(form, "Measurements");
                CalibratorTests.Select(form, m[1]);
                CalibratorRun.OnDialog<WSD9FormEditMeasurement>(d =>
                {
                    // The type of a measured point cannot be changed.
                    Assert.False(Ui.Get<InputComboBox>(d, "cmbType").Enabled);
                    Ui.Get<InputNumericBox>(d, "inbSetPoint").Value = 0.5m;
                    Ui.Get<InputTextBox>(d, "txtNote").Text = "checked";
                    Ui.Get<Button>(d, "butOK").PerformClick();
                });
                CalibratorRun.Press(form, "editMeasPointRButton");
                Assert.Equal(0.5, m[1].SetPoint, 6);
                Assert.Equal("checked", m[1].Note);

                var grid = Ui.Get<C1FlexGroup.C1FlexGroup>(form, "fgMeasurements").Grid;
                // The unit editor works on the current column, here ReferenceValue.
                grid.Col = grid.Cols["ReferenceValue"].Index;
                CalibratorRun.OnDialog<WSD9FormEditUnits>(d =>
                {
                    // Index 1 is g.
                    Ui.Get<InputComboBox>(d, "cmbUnits").SelectedIndex = 1;   // g
                    Ui.Get<Button>(d, "butOK").PerformClick();
                });
                CalibratorRun.Press(form, "unitEditorRButton");
                Assert.Contains("[g]", grid.Cols["ReferenceValue"].Caption);
                int row = ((C1.Win.C1FlexGrid.Row)Ui.Call(form, "FindMeasurementPoint", m[1])).Index;
                // Example: 0.297 kg shows as about 297 g, times 1 plus the buoyancy factor, to one
                // place.
                Assert.Equal(1000 * cal.Points[1].ReferenceValue * (1 + m.BuoyancyFactor), (double)grid[row, grid.Col], 1);
            }
        }

        [Fact]
        public void RefusesToStartAnEmptyPlanOrWithoutAScaleAndStartsANewPlanWithTheScaleSetUpBefore()
        {
            using (var r = new CalibratorRun())
            {
                var form = Open(r);
                // Enabled by hand, since a new form keeps it disabled while its plan is empty.
                Ui.Get<RibbonButton>(form, "startCalibrationRButton").Enabled = true;   // as after the last point is deleted
                CalibratorRun.Press(form, "startCalibrationRButton");
                Ui.Pump(300);
                CalibratorTests.NewCalibration(r, form, "newCalibrationRButton", 0.3);
                CalibratorRun.Press(form, "startCalibrationRButton");
                Ui.Pump(300);
                // Only messages about changes are filtered out: the empty plan is refused first,
                // then the plan with no scale.
                Assert.Equal(new[] { "Empty calibration plan", "Scale not found" }, r.Messages.Where(x => !x.Contains("changed")));
                Assert.Equal(AutoCalibrationStates.Idle, Ui.Get<WSD9Measurements>(form, "Measurements").AutoCalState);
                // A new plan must pick up the scale set up before it, since it loads the scales
                // from the settings again.
                Prepare(r, form);   // the scale set up, then a new plan that loads the scales from the settings again
                CalibratorTests.NewCalibration(r, form, "newCalibrationRButton", 0.3);
                CalibratorRun.Press(form, "startCalibrationRButton");
                Ui.Pump(300);
                Assert.Equal(AutoCalibrationStates.Executing, Ui.Get<WSD9Measurements>(form, "Measurements").AutoCalState);
                // The abort dialog is closed only once the run has stopped, so the run ends before
                // Dispose.
                CalibratorRun.OnDialog<WSD9FormAbortCal>(d => { Ui.Until(() => d.IsStopped); Ui.Get<Button>(d, "butCancel").PerformClick(); });
                CalibratorRun.Press(form, "aborCalibrationRButton");
            }
        }
    }
}
