/*
 * A user control that fills the transmitter-test interface with placeholder behaviour: Start sets
 * the state to Idle, Abort sets it to AbortedByUser, and StartTest only reports the current state.
 * Save, load and show report success without touching their input. The Excel report returns false.
 * TransmitterTests reads through to the owning tester form, so TesterForm has to be assigned
 * before that property yields anything.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.C1Excel;

namespace GalvoRo.SpecialFunctions.TxmTester.Controls
{
    public class WSD9TestGroup : UserControl, IWSD9TransmitterTest
    {
        private IContainer components;

        public WSD9TestGroup()
        {
            InitializeComponent();
        }

		public bool Changed
		{
			get;
			set;
		}

        public TestTypeEnum TestType { get; set; }

        public string TestName { get; set; }

        public string DisplayName { get; set; }

        public string TestToolTip { get; set; }

        public int TestImageIndex { get; set; }

        public WSD9FormTxmTester TesterForm { get; set; }

        /// <summary>
        /// Yields null while TesterForm is unassigned rather than throwing.
        /// </summary>
        public WSD9TransmitterTests TransmitterTests
        {
            get
            {
                if (TesterForm != null)
                    return TesterForm.TransmitterTests;
                return null;
            }
        }

        public TestStateEnum TestState { get; set; }

        public TestQualifyingEnum Qualification { get; set; }

        public bool TxmConstantsChanged
        {
            get; 
            set;

        }

        public event OnTestFinishedEventHandler OnTestFinished;
        public event OnTestAbortedEventHandler OnTestAborted;
        public event OnTestComErrorEventHandler OnTestComError;

        public void InitializeTest()
        {
            
        }

		public TestStateEnum Start()
		{
			TestState = TestStateEnum.Idle;
			return TestState;
		}

		public TestStateEnum StartTest()
		{
			return TestState;
		}

		public TestStateEnum Abort()
		{
			TestState = TestStateEnum.AbortedByUser;
			return TestState;
		}

        public bool SaveTest(XmlNode testsNode)
        {
            return true;
        }

        public bool LoadTest(XmlNode testsNode)
        {
            return true;
        }

        public bool ShowTestData()
        {
            return true;
        }

        /// <summary>
        /// Writes nothing to the sheet and reports failure.
        /// </summary>
        public bool CreateExelReport(XLSheet excelSheet)
        {
			return false;
        }

        /// <summary>
        /// The container is released only on an explicit dispose, not from a finalizer, before the
        /// base control frees its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises the three events in the order com error, aborted, finished, each with args
        /// wrapping this control, and skips any event with no subscribers.
        /// </summary>
        public void DoNotCallThis()
        {
            if (this.OnTestComError != null)
                OnTestComError(this, new WSD9TransmitterTestEventArgs(this));
            if (this.OnTestAborted != null)
                OnTestAborted(this, new WSD9TransmitterTestEventArgs(this));
            if (this.OnTestFinished != null)
                OnTestFinished(this, new WSD9TransmitterTestEventArgs(this));
        }

        /// <summary>
        /// Creates the container that Dispose later releases.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
