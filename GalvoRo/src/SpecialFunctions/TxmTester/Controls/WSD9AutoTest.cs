/*
 * Runs the transmitter tests one after another as an automatic sequence and records progress in a
 * status text file. Start empties the status file, shows the RTD setup test and asks it to upload
 * constants. When that setup raises OnConstantsUploaded, StartTest begins the first test. Each
 * test's finished event drives ContinueTest, which logs the test's qualification and starts the
 * next test, while aborted or communication-error events go to Abort. The State property gates
 * this chain: ContinueTest does nothing unless State is Executing, so once Abort has run no
 * further test is started. After the last test the project is saved and exported, the status file
 * is rewritten with a summary, and a message box reports the times.
 */
using C1.Win.C1Sizer;
using TelsaVan;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace GalvoRo.SpecialFunctions.TxmTester.Controls
{
    public class WSD9AutoTest
    {
        #region Constants

        /// <summary>
        /// Keys for localized text: HSecApplication and HSecForm name the sections passed to the
        /// localizer, and each HKey constant is a key looked up inside one of them.
        /// </summary>
        private const string HSecApplication = ("Application");
        private const string HKeybutMsgBoxButtonNames = ("butMsgBoxButtonNames");
        private const string HSecForm = ("WSD9FormTxmTester");
        private const string HKeymsgAutoTestFinished = ("msgAutoTestFinished");
        private const string HKeyformTitleNoFile = ("formTitleNoFile");
        private const string HKeymsgAutoTestStartedAt = ("msgAutoTestStartedAt");
        private const string HKeymsgAutoTestFinishedAt = ("msgAutoTestFinishedAt");
        private const string HKeymsgAutoTestElapsedTime = ("msgAutoTestElapsedTime");
        private const string HKeymsgOveralQualification = ("msgOveralQualification");
        private const string HKeymsgBusy = ("msgBusy");
        private const string HKeymstAutoTestStarted = ("mstAutoTestStarted");

        /// <summary>
        /// Name of the status file; CreateNewBusyFile places it in the tester's application folder
        /// taken from the settings.
        /// </summary>
        private const string defBusyFileNameWinExt = "AutoTestStatus.txt";
        #endregion Constants
        #region Constructors

        /// <summary>
        /// State starts as Idle; the tests collection supplies the localizer, tester form, settings
        /// and test list that every method here relies on.
        /// </summary>
        public WSD9AutoTest(WSD9TransmitterTests transmitterTest)
        {
            State = TestStateEnum.Idle;
            TransmitterTests = transmitterTest;
        }
        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Looks the key up in the form's section of the localizer; GetTextApp below uses the
        /// application section instead.
        /// </summary>
        private string GetText(string key)
        {
            return (TransmitterTests.Localizer.GetText(HSecForm, key));
        }

        private string GetTextApp(string key)
        {
            return (TransmitterTests.Localizer.GetText(HSecApplication, key));
        }
        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Returns true only when the RTD setup test was found and its constant upload was
        /// requested; the test sequence itself starts later, from the upload event, not from this
        /// call.
        /// </summary>
        public bool Start()
        {
            State = TestStateEnum.Idle;

            bool fAutoTestPropared = false;
            // The start date is stamped here, so the elapsed time reported at the end covers the
            // constant upload as well as the tests.
            TransmitterTests.CalibrationStartDate = DateTime.Now;
            #region PrepareAutoTestStatus

            // The status file is emptied first, then gets one busy line built from the
            // overall-qualification format with the busy text as its argument.
            CreateNewBusyFile();
            AppendInfoToBusyFile(string.Format(GetText(HKeymsgOveralQualification),
                                GetText(HKeymsgBusy)));
            #endregion PrepareAutoTestStatus

            #region PrepareAutoTestSequence

            IWSD9TransmitterTest rtdSetup = TransmitterTests.GetTest(typeof(global::GalvoRo.SpecialFunctions.TxmTester.TestRtd.WSD9TestRtdSetup));
            if (rtdSetup != null)
            {
                global::GalvoRo.SpecialFunctions.TxmTester.TestRtd.WSD9TestRtdSetup rTDTestSetup = rtdSetup as global::GalvoRo.SpecialFunctions.TxmTester.TestRtd.WSD9TestRtdSetup;
                if (rTDTestSetup != null)
                {
                    // The handler is attached before UploadConstants is called, so a completion
                    // raised during that call still reaches it.
                    rTDTestSetup.OnConstantsUploaded += RtdTestSetupForm_OnConstantsUploaded;
                    rTDTestSetup.ConstantsRead = false;
                    TransmitterTests.TesterForm.RemoteShowTest(rTDTestSetup);
                    rTDTestSetup.UploadConstants();
                    fAutoTestPropared = true;
                }
            }
            #endregion PrepareAutoTestSequence

            return (fAutoTestPropared);
        }

        /// <summary>
        /// Detaches itself first so a later upload from the same setup test does not restart the
        /// sequence, then starts the first test.
        /// </summary>
        private void RtdTestSetupForm_OnConstantsUploaded(object sender, EventArgs e)
        {
            (sender as global::GalvoRo.SpecialFunctions.TxmTester.TestRtd.WSD9TestRtdSetup).OnConstantsUploaded -= RtdTestSetupForm_OnConstantsUploaded;
            StartTest(); 
        }

        /// <summary>
        /// Returns true when the first test is running; with no tests it returns false and State
        /// stays Idle.
        /// </summary>
        public bool StartTest()
        {
            State = TestStateEnum.Idle;
            
            IWSD9TransmitterTest currentTest = TransmitterTests.GetFirstTest();
            if (currentTest != null)
            {
                // Handlers are attached before the test starts so that events raised while
                // StartTest runs are received.
                currentTest.OnTestAborted += CurrentTest_OnTestAborted;
                currentTest.OnTestComError += CurrentTest_OnTestComError;
                currentTest.OnTestFinished += CurrentTest_OnTestFinished;
                TransmitterTests.TesterForm.RemoteShowTest(currentTest);
                // State must already be Executing when the test starts, because ContinueTest
                // ignores a finished event unless State is Executing.
                State = TestStateEnum.Executing;
                // State goes back to Idle only when the test did not enter Executing and, during
                // the call, no handler changed State or moved CurrentTest to another test.
                if (currentTest.StartTest() != TestStateEnum.Executing
                    && State == TestStateEnum.Executing
                    && TransmitterTests.CurrentTest == currentTest)
                {
                    State = TestStateEnum.Idle;
                }
            }


            return (State == TestStateEnum.Executing);
        }
        /// <summary>
        /// Abort the entire sequence of tests
        /// </summary>
        public bool Abort()
        {
            // Set first so that any finished event arriving later makes ContinueTest do nothing.
            State = TestStateEnum.AbortedByUser;
            if (TransmitterTests.CurrentTest != null)
            {
                // Only a test that is Executing or Suspended is told to abort; in every other
                // state the test is left as it is.
                switch (TransmitterTests.CurrentTest.TestState)
                {
                    case TestStateEnum.Executing:
                    case TestStateEnum.Suspended:
                        TransmitterTests.CurrentTest.Abort();
                        break;
                    case TestStateEnum.Idle:
                        
                        break;
                    case TestStateEnum.Finished:
                        
                        break;
                    case TestStateEnum.Ready:
                        
                        break;
                    case TestStateEnum.Error:
                        
                        break;
                    case TestStateEnum.AbortedByUser:
                        
                        break;
                    default:
                        
                        break;
                }
                // Handlers are detached whatever the test's state, so that test's events no longer
                // reach this sequence.
                TransmitterTests.CurrentTest.OnTestAborted -= CurrentTest_OnTestAborted;
                TransmitterTests.CurrentTest.OnTestComError -= CurrentTest_OnTestComError;
                TransmitterTests.CurrentTest.OnTestFinished -= CurrentTest_OnTestFinished;
            }
            // Menus and tool bar are enabled again; Abort always returns false.
            TransmitterTests.TesterForm.HandleMenu(-1, true, true);
            TransmitterTests.TesterForm.HandleToolBar(true);
            
            return (false);
        }

        /// <summary>
        /// Runs on each test's finished event and acts only while State is Executing: it logs the
        /// finished test's name and qualification, then starts the next test or, when none is left,
        /// closes the sequence.
        /// </summary>
        private void ContinueTest()
        {

            if (State == TestStateEnum.Executing)
            {
                IWSD9TransmitterTest currentTest = TransmitterTests.CurrentTest;

                if (currentTest != null)
                {
                    // Detaching from the finished test keeps its later events from stepping the
                    // sequence again.
                    currentTest.OnTestAborted -= CurrentTest_OnTestAborted;
                    currentTest.OnTestComError -= CurrentTest_OnTestComError;
                    currentTest.OnTestFinished -= CurrentTest_OnTestFinished;
                    
                    string statusInfo = string.Format("{0} - {1}",
                        currentTest.DisplayName,
                        currentTest.Qualification.ToString());


                    AppendInfoToBusyFile(statusInfo);
                    currentTest = TransmitterTests.GetNextTest();
                    if (currentTest != null)
                    {
                        currentTest.OnTestAborted += CurrentTest_OnTestAborted;
                        currentTest.OnTestComError += CurrentTest_OnTestComError;
                        currentTest.OnTestFinished += CurrentTest_OnTestFinished;
                        TransmitterTests.TesterForm.RemoteShowTest(currentTest);
                        if (currentTest.StartTest() == TestStateEnum.Executing)
                        {
                            State = TestStateEnum.Executing;
                        }
                    }
                    else
                    {
                        // No test is left: the project is saved and exported after ExportFileName
                        // is cleared, then the end time is stamped.
                        TransmitterTests.TesterForm.SaveProject();
                        TransmitterTests.ExportFileName =string.Empty;
                        TransmitterTests.TesterForm.ExportToExcel(false);
                        TransmitterTests.CalibrationEndDate = DateTime.Now;
                        // Elapsed time stays zero unless both times have values; a start at
                        // 10:00:00 and an end at 10:12:30 give 12.5 minutes, printed as 12.5 by
                        // the F1 format.
                        TimeSpan elapsedTime = TimeSpan.Zero;
                        if (TransmitterTests.CalibrationStartDate !=null)
                        {
                            if (TransmitterTests.CalibrationEndDate != null)
                            {
                                elapsedTime = TransmitterTests.CalibrationEndDate.Value.Subtract(TransmitterTests.CalibrationStartDate.Value);
                            }
                        }
                        CreateFinalBusyFile(elapsedTime);
                        SolsaVio.HtmlMessageBox messageBoxForm = new SolsaVio.HtmlMessageBox();
                        messageBoxForm.VisualStyle = TransmitterTests.TesterForm.VisualStyle;

                        #region  Show the MsgBox for AutoTest finished
                        System.Text.StringBuilder msgBuilder = new System.Text.StringBuilder();
                        // With zero elapsed time only the finished text is shown; otherwise start,
                        // end and elapsed lines follow, with times formatted in the UI culture
                        // from the settings.
                        if (elapsedTime == TimeSpan.Zero)
                        {
                            msgBuilder.Append(GetText(HKeymsgAutoTestFinished));
                        }
                        else
                        {
                            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(TransmitterTests.Settings.UICultureName);
                            msgBuilder.Append(GetText(HKeymsgAutoTestFinished));
                            msgBuilder.AppendFormat(GetText(HKeymsgAutoTestStartedAt),
                                                TransmitterTests.CalibrationStartDate.Value.ToString(culture));
                            msgBuilder.AppendFormat(GetText(HKeymsgAutoTestFinishedAt),
                                TransmitterTests.CalibrationEndDate.Value.ToString(culture));
                            msgBuilder.AppendFormat(GetText(HKeymsgAutoTestElapsedTime),
                                elapsedTime.TotalMinutes.ToString("F1"));
                        }
                        messageBoxForm.Show(TransmitterTests.TesterForm, msgBuilder.ToString(), GetText(HKeyformTitleNoFile),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                        #endregion  Show the MsgBox for AutoTest finished
                        // Ready marks a completed sequence, and because it is not Executing, any
                        // further finished events are ignored.
                        State = TestStateEnum.Ready;
                    }
                }
            }
        }

        /// <summary>
        /// Appends one timestamped line to the file at BusyFileName and returns whether it was
        /// written; any exception is shown in an error box and the method returns false.
        /// </summary>
        private bool AppendInfoToBusyFile(string info)
        {
            bool fAutoTestBusyFile = false;
            try
            {
                // File.AppendText creates the file when it is missing, so CreateNewBusyFile only
                // has to delete it; BusyFileName must already be set by CreateNewBusyFile, or the
                // null path throws and is reported.
                using (StreamWriter sw = File.AppendText(BusyFileName))
                {
                    DateTime now = DateTime.Now;
                    System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(TransmitterTests.Settings.UICultureName);
                    // Each line is the short date, the time of day, a colon, a tab, then the text;
                    // with the g format 14:05:30.25 prints as 14:05:30.25, and whole seconds print
                    // with no fraction.
                    sw.WriteLine(string.Format("{0} {1}:\t{2}", now.Date.ToString(culture.DateTimeFormat.ShortDatePattern),
                        now.TimeOfDay.ToString("g"),
                        info));
                }
                fAutoTestBusyFile = true;
            }
            catch (Exception ex)
            {
                new SolsaVio.HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames)).Show(TransmitterTests.TesterForm,
                    ex.Message,
                    System.Windows.Forms.Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                fAutoTestBusyFile = false;
            }
            return (fAutoTestBusyFile);
        }



        /// <summary>
        /// Sets BusyFileName in the application folder and deletes any old file, returning true
        /// also when there was none; the file itself is created by the next append.
        /// </summary>
        public bool CreateNewBusyFile()
        {
            bool fCreateTestBusyFile = false;
            BusyFileName =
                    Path.Combine(TransmitterTests.Settings.AppFolderTxmTester, defBusyFileNameWinExt);
            try
            {
                if (File.Exists(BusyFileName))
                {
                    File.Delete(BusyFileName);
                }

                fCreateTestBusyFile = true;
            }
            catch (Exception ex)
            {
                new SolsaVio.HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames)).Show(TransmitterTests.TesterForm,
                    ex.Message,
                    System.Windows.Forms.Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                fCreateTestBusyFile = false;
            }
            return (fCreateTestBusyFile);
        }

        /// <summary>
        /// Replaces the status file with a summary: the overall qualification, one
        /// name-and-qualification line per test from GetAllTests, then the elapsed minutes only
        /// when they are above zero.
        /// </summary>
        public bool CreateFinalBusyFile(TimeSpan elapsedTime)
        {
            CreateNewBusyFile();
            System.Text.StringBuilder info = new System.Text.StringBuilder();
            #region Create Tile of Qualification
            List<IWSD9TransmitterTest> transmitterTestList = TransmitterTests.GetAllTests();
            info.AppendFormat(GetText(HKeymsgOveralQualification),
                    TransmitterTests.Qualification.ToString());
            foreach (IWSD9TransmitterTest transmitterTest in transmitterTestList)
            {
                info.AppendLine();
                info.AppendFormat("{0} - {1}",
                    transmitterTest.DisplayName,
                    transmitterTest.Qualification.ToString());
            }
            if (elapsedTime > TimeSpan.Zero)
            {
                info.AppendLine();
                info.AppendFormat(GetText(HKeymsgAutoTestElapsedTime),
                         elapsedTime.TotalMinutes.ToString("F1"));
            }
            #endregion Create Tile of Qualification
            // The summary is written as a single append, so only its first line carries the
            // timestamp; the result is whether that append succeeded.
            return (AppendInfoToBusyFile(info.ToString()));
        }

        #endregion Public Methods
        #region Public Properties
        public TestStateEnum State { get; set; }
        public WSD9TransmitterTests TransmitterTests { get; set; }
        public string BusyFileName { get; private set; }

        #endregion Public Properties

        #region Events Handler

        private void CurrentTest_OnTestFinished(object sender, WSD9TransmitterTestEventArgs e)
        {
            ContinueTest();
        }

        private void CurrentTest_OnTestComError(object sender, WSD9TransmitterTestEventArgs e)
        {
            Abort();
        }

        private void CurrentTest_OnTestAborted(object sender, WSD9TransmitterTestEventArgs e)
        {
            Abort();
        }

        #endregion Events Handler
    }
}
