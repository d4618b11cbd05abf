/*
 * Holds a list of widgets bound to one IWSD9Function, each naming a form type and the transmitter
 * items it uses. The list is saved as an XML file whose root carries the refresh interval and
 * timer state, with one child element per widget. Load appends the widgets read from a file to
 * those already held, Save writes the whole list back, and each widget loads and saves its own
 * element. CreateDefaultWidgets appends nine preset widgets built mostly from clones of items in
 * the transmitter's item list. Ischanged combines the list's own Changed flag with every widget's
 * flag.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using TelsaVan;

namespace BrivaNo
{
    public class WSD9Widgets : List<WSD9Widget>
    {
        /// <summary>
        /// These are item ids for the default widgets. The Create methods pass the same numbers as
        /// literals, so editing a constant here does not change which item a default widget gets.
        /// </summary>
        const int ItemIdMassFlowRate = 59;
        const int ItemIdItemIdMassFlowMaximum = 47;
        const int ItemIdItemIdMassFlowRatePercentage = 58;

        const int ItemIdTemperature1Minimum = 67;
        const int ItemIdTemperature1Maximum = 68;
        const int ItemIdTemperature1 = 65;

        const int ItemIdCurrent1Out = 120;
        const int ItemIdCurrent1Setup = 123;
        const int ItemIdCurrent1AltEnable = 126;

        const int ItemIdCurrent2Out = 121;
        const int ItemIdCurrent2Setup = 124;
        const int ItemIdCurrent2AltEnable = 127;

        const int ItemIdCurrent3Out = 229;
        const int ItemIdCurrent3Setup = 230;
        const int ItemIdCurrent3AltEnable = 231;

        const int ItemIdStatusInputs = 14;
        const int ItemIdStatusOutputs = 15;

        const int ItemIdAnaIn1 = 226;
        const int ItemIdSlope1 = 227;
        const int ItemIdOffset1 = 228;

        const int ItemIdAnaIn2 = 135;
        const int ItemIdSlope2 = 232;
        const int ItemIdOffset2 = 233;

        const int ItemIdTxmVref = 262;

        /// <summary>
        /// TimerState is saved by name and parsed back by name. A missing or unparsable value loads
        /// as Stopped.
        /// </summary>
        public enum TimerStates
        {
            Stopped,
            Paused,
            Running
        }

        public WSD9Widgets(IWSD9Function function)
        {
            Function = function;
        }

        /// <summary>
        /// These are the element and attribute names of the file format. Load accepts the root name
        /// in any letter case, while Save writes it exactly as XkeyWidgets.
        /// </summary>
        public const string XkeyWidgets = "Widgets";
        public const string XkeyInterval = "Interval";
        public const string XkeyTimerState = "TimerState";
        public const string XkeyWidget = "Widget";
        public const string XkeyForm = "Form";
        public const string XkeyFunction = "Function";
        public const string XkeyType = "Type";
        public const string XkeyTitle = "Title";
        public const string XkeyDescription = "Description";
        public const string XkeyFormName = "FormName";

        public const string XkeyItem = "Item";
        public const string XkeyMinimumItem = "MinimumItem";
        public const string XkeyMaximumItem = "MaximumItem";
        public const string XkeySetupItem = "SetupItem";
        public const string XkeyEnableItem = "EnableItem";
        public const string XkeyStartItem = "StartItem";
        public const string XkeyStopItem = "StopItem";
        public const string XkeyClearItem = "ClearItem";
        public const string XkeyItem2 = "Item2";
        public const string XkeySlopeItem = "SlopeItem";
        public const string XkeyOffsetItem = "OffsetItem";
        public const string XkeyReferenceVoltageItem = "ReferenceVoltageItem";

        public const string XkeyMaximumValue = "MaximumValue";
        public const string XkeyMinimumValue = "MinimumValue";
        public const string XkeySelected = "Selected";
        public const string XkeyVisible = "Visible";
        public const string XkeyInitialized = "Initialized";

        /// <summary>
        /// Refresh interval in milliseconds, used when a loaded file has no Interval attribute and
        /// for the default widgets.
        /// </summary>
        public const int DefaultInterval = 5000;
        public TimerStates TimerState { get; set; }
        /// <summary>
        /// Starts at DefaultInterval, so a list that was never loaded saves an Interval of 5000.
        /// </summary>
        public int Interval { get; set; } = DefaultInterval;

        public IWSD9Function Function { get; private set; }
		/// <summary>
		/// Holds the exception from a failed Load or Save. Save clears it before writing, while
		/// Load never clears it.
		/// </summary>
		public Exception Error { get; set; }
        public bool Changed { get; set; }
        /// <summary>
        /// Load sets this as soon as the file parses, even if the root element is then rejected.
        /// Save does not change it.
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// Widgets from the file are added after any already in the list, so loading the same file
        /// twice without clearing holds each widget twice. A wrong root name returns false with
        /// nothing added. A child whose widget Load returns false is skipped without failing the
        /// file. Any exception, such as a missing file or malformed XML, is kept in Error and gives
        /// false.
        /// </summary>
        public bool Load(string fileName)
        {
            bool result = false;
            try
            {
                XmlDocument d = new XmlDocument();
                d.Load(fileName);
                FileName = fileName;
                XmlNode n = d.DocumentElement;
                if (!n.Name.Equals(XkeyWidgets, StringComparison.CurrentCultureIgnoreCase))
                    return result;

                string v = WSD9Xml.GetAttributeValue(n, XkeyInterval);
                // A blank attribute gives DefaultInterval. Any other text goes through lsCInt,
                // whose rules decide what non-numeric text becomes.
                if (string.IsNullOrWhiteSpace(v))
                    Interval = DefaultInterval;
                else
                    Interval = WSD9Utility.lsCInt(v);

                v = WSD9Xml.GetAttributeValue(n, XkeyTimerState);
                if (string.IsNullOrWhiteSpace(v))
                    TimerState = TimerStates.Stopped;
                else
                {
                    TimerStates s = TimerStates.Stopped;
                    // This overload is case-sensitive, so "Running" loads as Running while
                    // "running" falls back to Stopped. A numeric string such as "2" also parses,
                    // here to Running.
                    if (Enum.TryParse(v, out s))
                        TimerState = s;
                    else
                        TimerState = TimerStates.Stopped;
                }

                foreach (XmlNode xnWidget in n.ChildNodes)
                {
                    WSD9Widget widget = new WSD9Widget(Function);
                    if (widget.Load(xnWidget))
                        Add(widget);

                    widget = null;
                }
                result = true;
            }
            catch (Exception ex)
            {
                Error = ex;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// A blank file name returns false before any document is built. Each widget writes itself,
        /// in list order, into a new Widget child under the root. An exception from writing the
        /// file is stored in Error and returns false. No Changed flag is reset here.
        /// </summary>
        public bool Save(string fileName)
        {
            bool result = false;
            Error = null;
            if (string.IsNullOrWhiteSpace(fileName))
                return result;
            XmlDocument d = WSD9Xml.CreateXmlDocument(XkeyWidgets);
            XmlNode root = d.DocumentElement;
            result = true;
            WSD9Xml.CreateAttribute(root, XkeyInterval, Interval.ToString());
            WSD9Xml.CreateAttribute(root, XkeyTimerState, TimerState.ToString());

            foreach (WSD9Widget w in this)
            {
                XmlNode nWidget = WSD9Xml.CreateNode(root, XkeyWidget);
                result &= w.Save(nWidget);
            }
            try
			{
                d.Save(fileName);
				result = true;
			}
			catch (Exception ex)
			{
				Error = ex;
				result = false;
			}

            return (result);
        }

        /// <summary>
        /// Appends rather than replaces, so the returned Count includes widgets already present;
        /// for an empty list it is 9. The order of these calls is the order Save later writes them.
        /// </summary>
        public int CreateDefaultWidgets()
        {
            Add(CreateMassFlowRateWidget());
            Add(CreateMassFlowRatePercentageWidget());
            Add(CreateTemperatureWidget());
            Add(CreateCurrent1OutWidget());
            Add(CreateCurrent2OutWidget());
            Add(CreateCurrent3OutWidget());
            Add(CreateDigitalIoWidget());
            Add(CreateAnalogInWidget(1));
            Add(CreateAnalogInWidget(2));
            Changed = true;
            return Count;
        }

        /// <summary>
        /// Channel 2 uses the ids of ItemIdAnaIn2, ItemIdSlope2 and ItemIdOffset2. Any other
        /// channel number, not only 1, gets the channel 1 items. Item, slope and offset are clones,
        /// but the reference voltage item is the transmitter's own instance, so both analog widgets
        /// share that one object.
        /// </summary>
        private WSD9Widget CreateAnalogInWidget(int channel)
        {
            WSD9Widget awO = null;
            if (channel == 2)
            {
                awO = new WSD9Widget(Function)
                {
                    Type = typeof(WSD9AnalogInWidgetForm),
                    Item = Function.Transmitter.Items.GetItem(135).Clone(),
                    SlopeItem = Function.Transmitter.Items.GetItem(232).Clone(),
                    OffsetItem = Function.Transmitter.Items.GetItem(233).Clone(),
                    ReferenceVoltageItem = Function.Transmitter.Items.GetItem(262),
                    Item2 = null,
                    MinimumItem = null,
                    MaximumItem = null,
                    SetupItem = null,
                    EnableItem = null,
                    StartItem = null,
                    StopItem = null,
                    ClearItem = null,
                    MaximumValue = 0.0,
                    MinimumValue = 0.0,
                    Selected = true,
                    Changed = true
                };
            }
            else
            {
                awO = new WSD9Widget(Function)
                {
                    Type = typeof(WSD9AnalogInWidgetForm),
                    Item = Function.Transmitter.Items.GetItem(226).Clone(),
                    SlopeItem = Function.Transmitter.Items.GetItem(227).Clone(),
                    OffsetItem = Function.Transmitter.Items.GetItem(228).Clone(),
                    ReferenceVoltageItem = Function.Transmitter.Items.GetItem(262),
                    Item2 = null,
                    MinimumItem = null,
                    MaximumItem = null,
                    SetupItem = null,
                    EnableItem = null,
                    StartItem = null,
                    StopItem = null,
                    ClearItem = null,
                    MaximumValue = 0.0,
                    MinimumValue = 0.0,
                    Selected = true
                };
            }
            // Initialize runs after the object initializer, so it sees every property already
            // assigned.
            awO.Initialize();
            return awO;
        }

        /// <summary>
        /// Item is the item with the ItemIdStatusOutputs id and Item2 the one with the
        /// ItemIdStatusInputs id, so one widget carries both.
        /// </summary>
        private WSD9Widget CreateDigitalIoWidget()
        {
            WSD9Widget dio = new WSD9Widget(Function)
            {
                Type = typeof(WSD9DigitalIOWidgetForm),
                Item = Function.Transmitter.Items.GetItem(15).Clone(),
                Item2 = Function.Transmitter.Items.GetItem(14).Clone(),
                MinimumItem = null,
                MaximumItem = null,
                SetupItem = null,
                EnableItem = null,
                StartItem = null,
                StopItem = null,
                ClearItem = null,
                MaximumValue = 0.0,
                MinimumValue = 0.0,
                Selected = true,
                Changed = true
            };
            dio.Initialize();
            return dio;
        }

        /// <summary>
        /// Pairs a clone of the value item with a clone of its setup item. The AltEnable ids
        /// declared above are not used, and EnableItem stays null.
        /// </summary>
        private WSD9Widget CreateCurrent1OutWidget()
        {
            WSD9Widget curOutO = new WSD9Widget(Function)
            {
                Type = typeof(WSD9AnalogOutWidgetForm),
                Item = Function.Transmitter.Items.GetItem(120).Clone(),
                Item2 = null,
                MinimumItem = null,
                MaximumItem = null,
                SetupItem = Function.Transmitter.Items.GetItem(123).Clone(),
                EnableItem = null,
                StartItem = null,
                StopItem = null,
                ClearItem = null,
                MaximumValue = 0.0,
                MinimumValue = 0.0,
                Selected = true,
                Changed = true
            };
            curOutO.Initialize();
            return curOutO;
        }

        /// <summary>
        /// This is the same layout as CreateCurrent1OutWidget with the second pair of ids.
        /// </summary>
        private WSD9Widget CreateCurrent2OutWidget()
        {
            WSD9Widget curOutO = new WSD9Widget(Function)
            {
                Type = typeof(WSD9AnalogOutWidgetForm),
                Item = Function.Transmitter.Items.GetItem(121).Clone(),
                Item2 = null,
                MinimumItem = null,
                MaximumItem = null,
                SetupItem = Function.Transmitter.Items.GetItem(124).Clone(),
                EnableItem = null,
                StartItem = null,
                StopItem = null,
                ClearItem = null,
                MaximumValue = 0.0,
                MinimumValue = 0.0,
                Selected = true,
                Changed = true
            };
            curOutO.Initialize();
            return curOutO;
        }

        /// <summary>
        /// This is the same layout again with the third pair of ids.
        /// </summary>
        private WSD9Widget CreateCurrent3OutWidget()
        {
            WSD9Widget curOutO = new WSD9Widget(Function)
            {
                Type = typeof(WSD9AnalogOutWidgetForm),
                Item = Function.Transmitter.Items.GetItem(229).Clone(),
                Item2 = null,
                MinimumItem = null,
                MaximumItem = null,
                SetupItem = Function.Transmitter.Items.GetItem(230).Clone(),
                EnableItem = null,
                StartItem = null,
                StopItem = null,
                ClearItem = null,
                MaximumValue = 0.0,
                MinimumValue = 0.0,
                Selected = true,
                Changed = true
            };
            curOutO.Initialize();
            return curOutO;
        }

        /// <summary>
        /// Besides the value item, it carries clones of the minimum and maximum items, while
        /// MinimumValue and MaximumValue stay at 0.
        /// </summary>
        private WSD9Widget CreateTemperatureWidget()
        {
            WSD9Widget temperature = new WSD9Widget(Function)
            {
                Type = typeof(WSD9ThermometerWidgetForm),
                Item = Function.Transmitter.Items.GetItem(65).Clone(),
                Item2 = null,
                MinimumItem = Function.Transmitter.Items.GetItem(67).Clone(),
                MaximumItem = Function.Transmitter.Items.GetItem(68).Clone(),
                SetupItem = null,
                EnableItem = null,
                StartItem = null,
                StopItem = null,
                ClearItem = null,
                MaximumValue = 0.0,
                MinimumValue = 0.0,
                Selected = true,
                Changed = true
            };
            temperature.Initialize();
            return temperature;
        }

        /// <summary>
        /// This is the only default widget with a fixed scale, running from 0 to 120, and it has no
        /// limit items.
        /// </summary>
        private WSD9Widget CreateMassFlowRatePercentageWidget()
        {
            WSD9Widget massFlowRatePercentage = new WSD9Widget(Function)
            {
                Type = typeof(WSD9RadialWidgetForm),
                Item = Function.Transmitter.Items.GetItem(58).Clone(),
                Item2 = null,
                MinimumItem = null,
                MaximumItem = null,
                SetupItem = null,
                EnableItem = null,
                StartItem = null,
                StopItem = null,
                ClearItem = null,
                MaximumValue = 120,
                MinimumValue = 0.0,
                Selected = true,
                Changed = true
            };
            massFlowRatePercentage.Initialize();
            return massFlowRatePercentage;
        }

        /// <summary>
        /// The upper bound comes from the clone held as MaximumItem. Item2 and Changed are not
        /// assigned here, so they keep whatever values a new WSD9Widget starts with.
        /// </summary>
        private WSD9Widget CreateMassFlowRateWidget()
        {
            WSD9Widget massFlowRate = new WSD9Widget(Function)
            {
                Type = typeof(WSD9RadialWidgetForm),
                Item = Function.Transmitter.Items.GetItem(59).Clone(),
                MinimumItem = null,
                MaximumItem = Function.Transmitter.Items.GetItem(47).Clone(),
                SetupItem = null,
                EnableItem = null,
                StartItem = null,
                StopItem = null,
                ClearItem = null,
                MaximumValue = 0.0,
                MinimumValue = 0.0,
                Selected = true
            };
            massFlowRate.Initialize();
            return massFlowRate;
        }

        /// <summary>
        /// The list's own Changed flag returns true at once. Otherwise any widget with Changed set
        /// makes the result true. An empty list with Changed false returns false.
        /// </summary>
        public bool Ischanged()
        {
            bool result = Changed;
            if (result)
                return result;

            foreach (WSD9Widget wi in this)
            {
                result |= wi.Changed;
            }

            return result;
        }
    }
}
