using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using C1.C1Excel;
using C1.Win.C1InputPanel;
using TelsaVan;
using GalvoRo.SpecialFunctions.TxmTester.Controls;

#pragma warning disable 67

namespace GalvoRo.SpecialFunctions.TxmTester.TestAnaIn
{
// ReSharper disable once InconsistentNaming
public partial class WSD9TestAnaInSetup : UserControl, IWSD9TransmitterTest
  {
  #region Constants
  //
  //---------------------------- Constants


  // Language constants
  private const string HSecApplication = "Application";
  private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

  /// <summary>
  /// Section name under which all form texts are looked up. The HKey values below must match keys
  /// in that section.
  /// </summary>
  private const string HSecForm = "WSD9TestAnaInSetup";
  private const string HKeyighGeneral = "ighGeneral";
  private const string HKeychkWriteProtected = "chkWriteProtected";
  private const string HKeychkWriteProtectedTTip = "chkWriteProtectedTTip";
  private const string HKeyighAnaInSelector = "ighAnaInSelector";
  private const string HKeychkTestAnalog1In = "chkTestAnalog1In";
  private const string HKeychkTestAnalog2In = "chkTestAnalog2In";
  private const string HKeyighTestSetup = "ighTestSetup";
  private const string HKeylblStartVoltage = "lblStartVoltage";
  private const string HKeylblEndVoltage = "lblEndVoltage";
  private const string HKeylblVoltageIncrement = "lblVoltageIncrement";
  private const string HKeylblTestDuration = "lblTestDuration";
  private const string HKeylblErrorLimit = "lblErrorLimit";
  private const string HKeyighSimulatorGain = "ighSimulatorGain";
  private const string HKeylblSimulatorGain1 = "lblSimulatorGain1";
  private const string HKeylblSimulatorGain1TTip = "lblSimulatorGain1TTip";
  private const string HKeylblSimulatorGain2 = "lblSimulatorGain2";
  private const string HKeylblSimulatorGain2TTip = "lblSimulatorGain2TTip";

 
 
  // XML constants
  private const string XKEY_WriteProtected = "WriteProtected";
  /// <summary>
  /// These strings are the element names in saved test files. Renaming one makes older files load
  /// without that value.
  /// </summary>
  private const string XKEY_Voltage1TestEnabled = "Voltage1TestEnabled";
  private const string XKEY_Voltage2TestEnabled = "Voltage2TestEnabled";
  private const string XKEY_StartVoltage = "StartVoltage";
  private const string XKEY_EndVoltage = "EndVoltage";
  private const string XKEY_VoltageIncrement = "VoltageIncrement";
  private const string XKEY_TestDuration = "TestDuration";
  private const string XKEY_ErrorLimit = "ErrorLimit";
  private const string XKEY_SimulatorGain1 = "SimulatorGain1";
  private const string XKEY_SimulatorGain2 = "SimulatorGain2";
  
  // Item constants
  private const int itmIDTxmVoltage1Value = 226;
  
  // Default values
  private const double defStartVoltage = 0.0;
  private const double defStartVoltageMin = 0.0;
  private const double defStartVoltageMax = 5.0;
  private const double defStartVoltageInc = 0.5;
  private const double defEndVoltage = 5.0;
  private const double defEndVoltageMin = 0.0;
  private const double defEndVoltageMax = 5.0;
  private const double defEndVoltageInc = 0.5;
  private const double defVoltageIncrement = 2.5;
  private const double defVoltageIncrementMin = 0.0;
  private const double defVoltageIncrementMax = 5.0;
  private const double defVoltageIncrementInc = 0.1;
  private const double defTestDuration = 10;
  private const double defTestDurationMin = 1;
  private const double defTestDurationMax = 10000;
  private const double defTestDurationInc = 1;
  /// <summary>
  /// The default equals the upper limit. With a 0.005 step, the range 0 to 0.1 gives 20 steps.
  /// </summary>
  private const double defVoltageErrorLimit = 0.1;
  private const double defVoltageErrorLimitMin = 0.0;
  private const double defVoltageErrorLimitMax = 0.1;
  private const double defVoltageErrorLimitInc = 0.005;
  private const bool defVoltage1TestEnabled = true;
  private const bool defVoltage2TestEnabled = true;
  private const double defSimulatorGain1 = 2.0;
  private const double defSimulatorGain1Min = 1.0;
  private const double defSimulatorGain1Max = 1000.0;
  private const double defSimulatorGain1Inc = 0.05;
  private const double defSimulatorGain2 = 2.0;
  private const double defSimulatorGain2Min = 1.0;
  private const double defSimulatorGain2Max = 1000.0;
  private const double defSimulatorGain2Inc = 0.05;
  /// <summary>
  /// Dimension, unit and decimal codes for the values that are not tied to the transmitter item:
  /// time for the duration and "none" for the gains.
  /// </summary>
  private const int defDimTime = 4;
  private const int defUnitTime = 0;
  private const int defDecTime = 0;
  private const int defDimNone = 0;
  private const int defUnitNone = 0;
  private const int defDecNone = 3;
  #endregion
  #region Public methods
  //
  //------------------------- Public methods


  /// <summary>
  /// Setup methods
  /// </summary>
  public WSD9TestAnaInSetup()
  {
  // The test values stay null until InitializeTest has run. SaveTest, LoadTest and ShowTest
  // dereference them, so InitializeTest must come first.
  InitializeComponent();
  }
  
  /// <summary>
  /// Sets different language to controls
  /// </summary>
  public void SetLanguage()
    {
    // Groups
    ighGeneral.Text = GetText(HKeyighGeneral);
    chkWriteProtected.Text = GetText(HKeychkWriteProtected);
    chkWriteProtected.ToolTipText = GetText(HKeychkWriteProtectedTTip);
    ighAnaInSelector.Text = GetText(HKeyighAnaInSelector);
    chkTestAnalog1In.Text = GetText(HKeychkTestAnalog1In);
    chkTestAnalog2In.Text = GetText(HKeychkTestAnalog2In);
    ighTestSetup.Text = GetText(HKeyighTestSetup);
    lblStartVoltage.Text = GetText(HKeylblStartVoltage);
    lblEndVoltage.Text = GetText(HKeylblEndVoltage);
    lblVoltageIncrement.Text = GetText(HKeylblVoltageIncrement);
    lblTestDuration.Text = GetText(HKeylblTestDuration);
    lblErrorLimit.Text = GetText(HKeylblErrorLimit);
    ighSimulatorGain.Text = GetText(HKeyighSimulatorGain);
    lblSimulatorGain1.Text = GetText(HKeylblSimulatorGain1);
    lblSimulatorGain1.ToolTipText = GetText(HKeylblSimulatorGain1TTip);
    inbSimulatorGain1.ToolTipText = GetText(HKeylblSimulatorGain1TTip);
    lblSimulatorGain2.Text = GetText(HKeylblSimulatorGain2);
    lblSimulatorGain2.ToolTipText = GetText(HKeylblSimulatorGain2TTip);
    inbSimulatorGain2.ToolTipText = GetText(HKeylblSimulatorGain2TTip);
    }

  private string GetText(string key)
    {
    return TransmitterTests.Localizer.GetText(HSecForm, key);
    }

  private string GetTextApp(string key)
    {
    return TransmitterTests.Localizer.GetText(HSecApplication, key);
    }

  private void ChangeTheme()
    {
    TransmitterTests.Settings.SetWindowTheme(this);
    // The culture is set on the whole calling thread, not only this panel. It affects number
    // parsing and formatting everywhere on that thread.
    Thread.CurrentThread.CurrentCulture = new CultureInfo(TransmitterTests.Settings.UICultureName);
    // Runs after the culture is set, so texts are fetched with the new settings.
    SetLanguage();
    }

  /// <summary>
  /// Initializates all controls before first use
  /// </summary>
  public void InitializeTest()
    {
    // FormLoading stays true until setup ends, so setting the write-protect box below does not
    // fire its handler. HandleWriteProtect is called directly instead.
    FormLoading = true;
    ChangeTheme();
    chkWriteProtected.Checked = true;
    HandleWriteProtect(chkWriteProtected.Checked);
    CreateNewTest();
    FormLoading = false;
    }

  private void CreateNewTest()
    {
    // This must run before the voltage values are built, because they take dimension, unit and
    // decimals from this item's first variable. The item must exist and have at least one
    // variable.
    TxmAnaIn1Value = Transmitter.Items.GetItem(itmIDTxmVoltage1Value);

    chkTestAnalog1In.Checked = true;
    chkTestAnalog2In.Checked = true;
    
    // Default sweep runs from 0 V to 5 V in 2.5 V steps. Start, end and step all share the
    // transmitter item's formatting.
    StartVoltage = new WSD9FPValue(
      Transmitter,
      TxmAnaIn1Value.Variables[0].Dimension, 
      TxmAnaIn1Value.Variables[0].Unit, 
      TxmAnaIn1Value.Variables[0].Decimals,
      defStartVoltage,
      defStartVoltageMin,
      defStartVoltageMax,
      defStartVoltageInc);
    TransmitterTests.SetMinMaxIncrement(inbStartVoltage, StartVoltage);
    
    EndVoltage = new WSD9FPValue(
      Transmitter,
      TxmAnaIn1Value.Variables[0].Dimension, 
      TxmAnaIn1Value.Variables[0].Unit, 
      TxmAnaIn1Value.Variables[0].Decimals,
      defEndVoltage,
      defEndVoltageMin,
      defEndVoltageMax,
      defEndVoltageInc);
    TransmitterTests.SetMinMaxIncrement(inbEndVoltage, EndVoltage);
    
    VoltageIncrement = new WSD9FPValue(
      Transmitter,
      TxmAnaIn1Value.Variables[0].Dimension, 
      TxmAnaIn1Value.Variables[0].Unit, 
      TxmAnaIn1Value.Variables[0].Decimals,
      defVoltageIncrement,
      defVoltageIncrementMin,
      defVoltageIncrementMax,
      defVoltageIncrementInc);
    TransmitterTests.SetMinMaxIncrement(inbVoltageIncrement, VoltageIncrement);
    
    // Duration uses the time dimension with 0 decimals, so it is shown in whole seconds, unlike
    // the voltage fields.
    TestDuration = new WSD9FPValue(
      Transmitter,
      defDimTime, 
      defUnitTime, 
      defDecTime,
      defTestDuration,
      defTestDurationMin,
      defTestDurationMax,
      defTestDurationInc);
    TransmitterTests.SetMinMaxIncrement(inbTestDuration, TestDuration);
    
    ErrorLimit = new WSD9FPValue(
      Transmitter,
      TxmAnaIn1Value.Variables[0].Dimension,
      TxmAnaIn1Value.Variables[0].Unit,
      TxmAnaIn1Value.Variables[0].Decimals,
      defVoltageErrorLimit,
      defVoltageErrorLimitMin,
      defVoltageErrorLimitMax,
      defVoltageErrorLimitInc);
      TransmitterTests.SetMinMaxIncrement(inbErrorLimit, ErrorLimit);
    
    // Gains are dimensionless with 3 decimals, limited to 1 to 1000 in 0.05 steps, default 2.0.
    SimulatorGain1 = new WSD9FPValue(
      Transmitter,
      defDimNone,
      defUnitNone,
      defDecNone,
      defSimulatorGain1,
      defSimulatorGain1Min,
      defSimulatorGain1Max,
      defSimulatorGain1Inc);
    TransmitterTests.SetMinMaxIncrement(inbSimulatorGain1, SimulatorGain1);
    
    SimulatorGain2 = new WSD9FPValue(
      Transmitter,
      defDimNone,
      defUnitNone,
      defDecNone,
      defSimulatorGain2,
      defSimulatorGain2Min,
      defSimulatorGain2Max,
      defSimulatorGain2Inc);
    TransmitterTests.SetMinMaxIncrement(inbSimulatorGain2, SimulatorGain2);
  }

  private void ShowTest()
    {
    TransmitterTests.ShowItemValue(inbStartVoltage, lblStartVoltageUnit, StartVoltage);
    TransmitterTests.ShowItemValue(inbEndVoltage, lblEndVoltageUnit, EndVoltage);
    TransmitterTests.ShowItemValue(inbVoltageIncrement, lblVoltageIncrementUnit, VoltageIncrement);
    TransmitterTests.ShowItemValue(inbTestDuration, lblTestDurationUnit, TestDuration);
    TransmitterTests.ShowItemValue(inbErrorLimit, lblErrorLimitUnit, ErrorLimit);
    TransmitterTests.ShowItemValue(inbSimulatorGain1, lblSimulatorGain1Unit, SimulatorGain1);
    TransmitterTests.ShowItemValue(inbSimulatorGain2, lblSimulatorGain2Unit, SimulatorGain2);
    // Protection is applied again after the values are shown, so the enabled state follows the
    // current checkbox.
    HandleWriteProtect(chkWriteProtected.Checked);
    }
    

  /// <summary>
  /// For GARDALIN the second-input flag is cleared here on every call, whatever LoadTest read, and
  /// its box stays disabled even when unprotected. Otherwise the flag is kept as it is.
  /// </summary>
  private void HandleWriteProtect(bool writeProtected)
    {
    switch (TransmitterTests.TestedTransmitterType)
      {
      case TestedTxmTypeEnum.GARDALIN:
        // GARDALIN transmitter has one analog input only
        Voltage2TestEnabled = false;
        chkTestAnalog2In.Enabled = false;
        chkTestAnalog2In.Checked = Voltage2TestEnabled;
        break;
      case TestedTxmTypeEnum.RCTN:
      default:
        // WSD9 transmitter has two analog inputs
        chkTestAnalog2In.Enabled = !writeProtected;
        chkTestAnalog2In.Checked = Voltage2TestEnabled;
        break;
      }
    chkTestAnalog1In.Enabled = !writeProtected;
    inbVoltageIncrement.Enabled = !writeProtected;
    inbEndVoltage.Enabled = !writeProtected;
    inbErrorLimit.Enabled = !writeProtected;
    inbStartVoltage.Enabled = !writeProtected;
    inbTestDuration.Enabled = !writeProtected;
    inbSimulatorGain1.Enabled = !writeProtected;
    inbSimulatorGain2.Enabled = !writeProtected;
    }
  #endregion
  #region IWSD9TransmitterTest Members
  //
  //------------- IWSD9TransmitterTest Members

  

  /// <summary>
  /// Start test
  /// </summary>
  /// <returns></returns>
  public TestStateEnum Start()
  {
  // show test data
  FormLoading = true;
  // Both branches end in ShowTest, since ShowTestData only calls it. FormLoading stays true while
  // values are shown, so control events raised meanwhile are treated as loading.
  if (TransmitterTests.TestMode == TestModeEnum.NewTest)
    ShowTest();
  else
    ShowTestData();
  
  FormLoading = false;
  TestState = TestStateEnum.Idle;
  return TestState;
  }

  /// <summary>
  /// Starts test
  /// </summary>
  /// <returns></returns>
  public TestStateEnum StartTest()
  {
  return TestState;
  }

  /// <summary>
  /// Aborts test
  /// </summary>
  /// <returns></returns>
  public TestStateEnum Abort()
  {
  // Only the state changes; nothing else is stopped here.
  TestState = TestStateEnum.AbortedByUser;
  return TestState;
  }

  /// <summary>
  /// Saves test scenario to XML node
  /// </summary>
  /// <param name="testNode">Node, to which save the test setup</param>
  /// <returns></returns>
  public bool SaveTest(XmlNode testNode)
  {
  bool ret = false;
  if (testNode == null)
    return ret;
  try
    {
    Error = null;
    ret = true;
    
    // Flags are written as bool text under the same keys LoadTest reads.
    WSD9Xml.CreateNode(testNode, XKEY_WriteProtected, chkWriteProtected.Checked.ToString());
    WSD9Xml.CreateNode(testNode, XKEY_Voltage1TestEnabled, Voltage1TestEnabled.ToString());
    WSD9Xml.CreateNode(testNode, XKEY_Voltage2TestEnabled, Voltage2TestEnabled.ToString());
    
    // Each value is saved into its own child node, created under the same key that LoadTest looks
    // up.
    ret &= StartVoltage.Save(WSD9Xml.CreateNode(testNode, XKEY_StartVoltage));
    ret &= EndVoltage.Save(WSD9Xml.CreateNode(testNode, XKEY_EndVoltage));
    ret &= VoltageIncrement.Save(WSD9Xml.CreateNode(testNode, XKEY_VoltageIncrement));
    ret &= TestDuration.Save(WSD9Xml.CreateNode(testNode, XKEY_TestDuration));
    ret &= ErrorLimit.Save(WSD9Xml.CreateNode(testNode, XKEY_ErrorLimit));
    ret &= SimulatorGain1.Save(WSD9Xml.CreateNode(testNode, XKEY_SimulatorGain1));
    ret &= SimulatorGain2.Save(WSD9Xml.CreateNode(testNode, XKEY_SimulatorGain2));
    
    }
  catch (Exception ex)
    {
    Error = ex;
    ret = false;
    }
  return ret;
  }

  /// <summary>
  /// Loads test scenario from XML node, return false on fail
  /// </summary>
  /// <param name="testNode">Node, from which load the test setup</param>
  /// <returns></returns>
  public bool LoadTest(XmlNode testNode)
  {
  bool ret = false;
  // A null node returns false without touching Error.
  if (testNode == null)
    return ret;
  try
    {
    string s = String.Empty;
    XmlNode node = null;
    Error = null;
    ret = true;
    // Write protection is read before the two input flags. If FormLoading is false, this change
    // fires the write-protect handler, which clears the second-input flag for GARDALIN. The next
    // lines then overwrite it with the stored value.
    s = WSD9Xml.GetNodeValue(testNode, XKEY_WriteProtected);
    chkWriteProtected.Checked = WSD9Utility.lsCBool(s);
    s = WSD9Xml.GetNodeValue(testNode, XKEY_Voltage1TestEnabled);
    Voltage1TestEnabled = WSD9Utility.lsCBool(s);
    s = WSD9Xml.GetNodeValue(testNode, XKEY_Voltage2TestEnabled);
    Voltage2TestEnabled = WSD9Utility.lsCBool(s);
    
    node = WSD9Xml.GetNode(testNode, XKEY_StartVoltage);
    // &= always evaluates the right side, so one failing Load does not skip the fields after it.
    // The result stays true only if every Load succeeds.
    ret &= StartVoltage.Load(node, Transmitter);
    node = WSD9Xml.GetNode(testNode, XKEY_EndVoltage);
    ret &= EndVoltage.Load(node, Transmitter);
    node = WSD9Xml.GetNode(testNode, XKEY_VoltageIncrement);
    ret &= VoltageIncrement.Load(node, Transmitter);
    node = WSD9Xml.GetNode(testNode, XKEY_TestDuration);
    ret &= TestDuration.Load(node, Transmitter);
    // test duration is integer number, so let's fix values
    TestDuration.FixValues(defTestDurationMin, defTestDurationMax);
    node = WSD9Xml.GetNode(testNode, XKEY_ErrorLimit);
    ret &= ErrorLimit.Load(node, Transmitter);
    node = WSD9Xml.GetNode(testNode, XKEY_SimulatorGain1);
    ret &= SimulatorGain1.Load(node, Transmitter);
    node = WSD9Xml.GetNode(testNode, XKEY_SimulatorGain2);
    ret &= SimulatorGain2.Load(node, Transmitter);
    }
  catch (Exception ex)
    {
    // Any exception during loading is kept in Error. Values read before the failure stay applied.
    Error = ex;
    ret = false;
    }
  return ret;
  }

  /// <summary>
  /// Shows test data. Only for Test review.
  /// </summary>
  public bool ShowTestData()
  {
  ShowTest();
  return true;
  }


  /// <summary>
  /// Creates excel report 
  /// </summary>
  /// <param name="excelSheet"></param>
  /// <returns></returns>
  public bool CreateExelReport(XLSheet excelSheet)
  {
  return false;
  }

  /// <summary>
  /// Raises the test events
  /// </summary>
  public void DoNotCallThis()
  {
  // Avoid compiler warnings
  if (null != OnTestComError)
    OnTestComError.Invoke(this, new WSD9TransmitterTestEventArgs(this));
  if (null != OnTestAborted)
    OnTestAborted.Invoke(this, new WSD9TransmitterTestEventArgs(this));
  if (null != OnTestFinished)
    OnTestFinished.Invoke(this, new WSD9TransmitterTestEventArgs(this));
  }
  
  
  /// <summary>
  /// Is test changed by user from last creation or save?
  /// </summary>
  public bool Changed
  {
    get;
    set;
  }

  /// <summary>
  /// Type of test
  /// </summary>
  public TestTypeEnum TestType
  {
  get;
  set;
  }

  /// <summary>
  /// Test name
  /// </summary>
  public string TestName
  {
  get;
  set;
  }

  /// <summary>
  /// Test DisplayName
  /// </summary>
  public string DisplayName
  {
  get;
  set;
  }

  /// <summary>
  /// Test Tool Tip
  /// </summary>
  public string TestToolTip
  {
    get;
    set;
  }

  /// <summary>
  /// Image index in ImageList in WSD9Tester
  /// </summary>
  public int TestImageIndex
  {
    get;
    set;
  }

  /// <summary>
  /// Tester form
  /// </summary>
  public WSD9FormTxmTester TesterForm
  {
    get;
    set;
  }
  
  /// <summary>
  /// This is null until TesterForm is set. GetText, the Validating handlers and InitializeTest use
  /// it without a check, so TesterForm must be assigned before any of them.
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
    
  /// <summary>
  /// Current state of test
  /// </summary>
  public TestStateEnum TestState
  {
  get;
  set;
  }

  /// <summary>
  /// Qulifying enum
  /// </summary>
  public TestQualifyingEnum Qualification
  {
  get;
  set;
  }

  /// <summary>
  /// Have the transmitter variables been changed in test?
  /// </summary>
  public bool TxmConstantsChanged
  {
    get;
    set;
  }

  /// <summary>
  /// Is form loading currently?
  /// </summary>
  public bool FormLoading
  {
    get;
    set;
  }
  
  /// <summary>
  /// Pointer to actual transmitter
  /// </summary>
  public IWSD9Transmitter Transmitter
    {
    get
      {
      if (TransmitterTests != null)
        return TransmitterTests.Transmitter;
      return null;
      }
    }
    
  /// <summary>
  /// Pointer to simulator
  /// </summary>
  public IWSD9Transmitter Simulator
    {
    get
      {
      if (TransmitterTests != null)
        return TransmitterTests.Simulator;
      return null;
      }
    }
    
  /// <summary>
  /// Test error
  /// </summary>
  public Exception Error
  {
    get;
    set;
  }
  
  
  /// <summary>
  /// Event, called when test was finished
  /// </summary>
  public event OnTestFinishedEventHandler OnTestFinished;

  /// <summary>
  /// Event, called when user aborts test
  /// </summary>
  public event OnTestAbortedEventHandler OnTestAborted;

  /// <summary>
  /// Event, called when communication with transmitter failed
  /// </summary>
  public event OnTestComErrorEventHandler OnTestComError;
  
  #endregion
  #region Variables declarations
  //
  //----------------------------------------- Variables declarations

  #region Test
  //
  //---------------------------- Test


  /// <summary>
  /// Start voltage for transmitter AnalogIn value
  /// </summary>
  public WSD9FPValue StartVoltage
  {
    get;
    set;
  }

  /// <summary>
  /// End voltage for transmitter AnalogIn value
  /// </summary>
  public WSD9FPValue EndVoltage
  {
    get;
    set;
  }

  /// <summary>
  /// Voltage increment for transmitter AnalogIn value
  /// </summary>
  public WSD9FPValue VoltageIncrement
  {
    get;
    set;
  }

  /// <summary>
  /// Duration of a single test run
  /// </summary>
  public WSD9FPValue TestDuration
  {
    get;
    set;
  }

  /// <summary>
  /// Voltage error limit - deviation between
  /// Transmitter and Simulator AnalogIn values voltages that is permited.
  /// Abs(Volt_Txm - Volt_Sim)
  /// </summary>
  public WSD9FPValue ErrorLimit
  {
    get;
    set;
  }
    
  /// <summary>
  /// Voltage1 test enabled
  /// </summary>
  /// <value></value>
  public bool Voltage1TestEnabled
  {
    // No separate field backs this: the checkbox state is the setting. Anything that checks or
    // unchecks the box changes what SaveTest writes.
    get => chkTestAnalog1In.Checked;
    set => chkTestAnalog1In.Checked = value;
  }
  
  /// <summary>
  /// Voltage2 test enabled
  /// </summary>
  /// <value></value>
  public bool Voltage2TestEnabled
  {
    get => chkTestAnalog2In.Checked;
    set => chkTestAnalog2In.Checked = value;
  }
  
  /// <summary>
  /// Gain of voltage out#1 amplifier in Simulator
  /// </summary>
  public WSD9FPValue SimulatorGain1
  {
    get;
    set;
  }

  /// <summary>
  /// Gain of voltage out#2 amplifier in Simulator
  /// </summary>
  public WSD9FPValue SimulatorGain2
  {
    get;
    set;
  }
  #endregion
  #region Transmitter variables and items
  //
  //--------- Transmitter variables and items

  /// <summary>
  /// Transmitter VoltageIn#1 value
  /// </summary>
  public WSD9Item TxmAnaIn1Value
    {
    get;
    set;
    }
      
  #endregion
  #endregion

  #region Events processing
  //
  //---------------------------------- Events processing

  private void chkWriteProtected_CheckedChanged(object sender, EventArgs e)
    {
    // Skipped while loading, because the code that sets the box during loading calls
    // HandleWriteProtect itself.
    if (FormLoading)
      return;
    HandleWriteProtect(chkWriteProtected.Checked);
    }
    
  private void inbStartVoltage_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
    // e.Cancel is never set, so focus can always leave the box. FormLoading is passed on so the
    // save can tell loading from user input.
    TransmitterTests.SaveFPValue(inbStartVoltage, StartVoltage, FormLoading);
    }

  private void inbEndVoltage_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
    TransmitterTests.SaveFPValue(inbEndVoltage, EndVoltage, FormLoading);
    }

  private void inbVoltageIncrement_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
    TransmitterTests.SaveFPValue(inbVoltageIncrement, VoltageIncrement, FormLoading);
    }

  private void inbTestDuration_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
    TransmitterTests.SaveFPValue(inbTestDuration, TestDuration, FormLoading);
    }

  private void inbErrorLimit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
    TransmitterTests.SaveFPValue(inbErrorLimit, ErrorLimit, FormLoading);
    }

  private void inbSimulatorGain1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
    TransmitterTests.SaveFPValue(inbSimulatorGain1, SimulatorGain1, FormLoading);
    }

  private void inbSimulatorGain2_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
    TransmitterTests.SaveFPValue(inbSimulatorGain2, SimulatorGain2, FormLoading);
    }
  #endregion
  }
}
