using System.Windows.Forms;
using System.Xml;
using C1.C1Excel;

namespace GalvoRo.SpecialFunctions.TxmTester
{
    /// <summary>
    /// Contract every transmitter test implements so the tester form can start, abort, save, load
    /// and report it the same way.
    /// </summary>
    public interface IWSD9TransmitterTest
    {
        /// <summary>
        /// Called when modality of TxmForm is NewTest. The modal test application starts. TestState = Idle
        /// </summary>
        /// <returns>returns TestState</returns>
        TestStateEnum Start();

        // ---------------------------------------------------------------------
        // Testing
        // - Called by Start(). When modality of TxmForm is ViewTest(meaning it is shown by Test Group)
        TestStateEnum StartTest();   // TestState = Executing
        // - Called by StartTest()
        void InitializeTest();

        /// <summary>
        /// Aborts the test started. The state of the Transmitter forms will be saved. TestState = AbortedByUser
        /// </summary>
        /// <returns>TestState</returns>
        TestStateEnum Abort();
        // ~Testing
        // ----------------------------------------------------------------------
        bool SaveTest(XmlNode testNode);
        /// <summary>
        /// Counterpart of SaveTest; a test saved to an XmlNode should be restorable from the same
        /// node.
        /// </summary>
        bool LoadTest(XmlNode testNode);

        /// <summary>
        /// Switches the modality of Txm Form to ViewTest.
        /// </summary>
        /// <returns></returns>
        bool ShowTestData();
        /// <summary>
        /// Writes the test's results into the given ComponentOne Excel sheet; returns false if no
        /// report is written.
        /// </summary>
        bool CreateExelReport(XLSheet excelSheet);

        TestTypeEnum TestType { get; set; }
        string TestName { get; set; }
        string DisplayName { get; set; }
        string TestToolTip { get; set; }
        int TestImageIndex { get; set; }

        WSD9FormTxmTester TesterForm { get; set; }
        WSD9TransmitterTests TransmitterTests { get; }

        /// <summary>
        /// Read-only here; implementations change it themselves as a test runs, finishes or is
        /// aborted.
        /// </summary>
        TestStateEnum TestState { get; }    // use this to get the state

        bool Changed { get; set; }   // True: if ucTransmitter data saved, TxmConstants changed
        TestQualifyingEnum Qualification { get; set; }
        bool TxmConstantsChanged { get; set; }

        // - Test application events
        event OnTestFinishedEventHandler OnTestFinished;
        event OnTestAbortedEventHandler OnTestAborted;
        event OnTestComErrorEventHandler OnTestComError;
    }

    public enum TestQualifyingEnum { DoNotQualify, NotQualified, Passed, Failed }
    public enum TestModeEnum { NewTest, ViewTest }
    public enum TestStateEnum { Idle, Executing, Suspended, Finished, Ready, Error, AbortedByUser }
    public enum TestTypeEnum { TestGroup, Test, TestSetup, Unknown }

    public enum UpdateStateEnum { Idle, Executing, Ready, NoAnswer }
    /// <summary>
    /// Count is the number of real values before it, not a transmitter type.
    /// </summary>
    public enum TestedTxmTypeEnum { RCTN, GARDALIN, Count }
    public delegate void OnTestFinishedEventHandler(object sender, WSD9TransmitterTestEventArgs e);
    public delegate void OnTestAbortedEventHandler(object sender, WSD9TransmitterTestEventArgs e);
    public delegate void OnTestComErrorEventHandler(object sender, WSD9TransmitterTestEventArgs e);
}
