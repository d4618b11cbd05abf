/*
 * Linear-gauge dashboard widget for an analog input. The constructor builds the bar with a marks
 * decorator and a labels decorator. The overrides then give the items the scale depends on, set
 * the range, tick spacing and caption from those items, and show the input's present value.
 */
using TelsaVan;

namespace BrivaNo
{
    /// <summary>
    /// Dashboard widget of an analog input: a bar from 0 to the transmitter's reference voltage,
    /// with the input's slope and offset shown under its title.
    /// </summary>
    public class WSD9AnalogInWidgetForm : WSD9GaugeWidgetForm
    {
        private C1.Win.C1Gauge.C1LinearGauge linearGauge;

        public WSD9AnalogInWidgetForm(WSD9Widget widget) : base(widget)
        {
            C1.Win.C1Gauge.C1GaugeMarks marks = new C1.Win.C1Gauge.C1GaugeMarks();
            C1.Win.C1Gauge.C1GaugeLabels labels = new C1.Win.C1Gauge.C1GaugeLabels();
            linearGauge = new C1.Win.C1Gauge.C1LinearGauge();
            linearGauge.Name = "linearGauge";
            // Marks go in at index 0 and labels at index 1. InitializeScale casts Decorators[0]
            // and Decorators[1] by this order, so changing it breaks the casts.
            linearGauge.Decorators.AddRange(new C1.Win.C1Gauge.C1GaugeDecorator[] { marks, labels });
            linearGauge.FaceShapes.AddRange(new C1.Win.C1Gauge.C1GaugeBaseShape[] { valueCaption });
            widgetGauge.Gauges.AddRange(new C1.Win.C1Gauge.C1GaugeBase[] { linearGauge });
            Name = "WSD9AnalogInWidgetForm";
        }

        protected override WSD9Item[] GetScaleItems()
        {
            return new WSD9Item[] { Widget.ReferenceVoltageItem, Widget.SlopeItem, Widget.OffsetItem };
        }

        protected override void InitializeScale()
        {
            // The top of the bar is the reference voltage, converted with variable 0. When the
            // widget has no reference voltage item, the widget's MaximumValue is used instead.
            double maximum = Widget.ReferenceVoltageItem == null ? Widget.MaximumValue : Transmitter.ToUnit(Widget.ReferenceVoltageItem, 0);
            linearGauge.Minimum = Widget.MinimumValue;
            // A top that is not above the minimum would give an empty bar, so it falls back to
            // minimum + 10. For example, minimum 0 with reference 0 gives a 0..10 bar.
            linearGauge.Maximum = maximum > Widget.MinimumValue ? maximum : Widget.MinimumValue + 10;
            // Labels are spaced at twice the interval the auto scaler picks for the marks.
            WSD9AutoScaler scale = new WSD9AutoScaler(linearGauge.Minimum, linearGauge.Maximum, 1000);
            ((C1.Win.C1Gauge.C1GaugeMarks)linearGauge.Decorators[0]).Interval = scale.Interval;
            ((C1.Win.C1Gauge.C1GaugeLabels)linearGauge.Decorators[1]).Interval = 2 * scale.Interval;
            // The slope and offset line is written only when both items exist. Otherwise the label
            // keeps whatever text it had.
            if (Widget.SlopeItem != null && Widget.OffsetItem != null)
            {
                itemLabel.Text = string.Format("{0} - {1}\r\n{2} = {3}, {4} = {5}", Widget.Item.TitleForList, Transmitter.TitleForList,
                    Widget.SlopeItem.Title, Transmitter.GetItemValue(Widget.SlopeItem), Widget.OffsetItem.Title, Transmitter.GetItemValue(Widget.OffsetItem));
            }
        }

        protected override void ShowValue()
        {
            linearGauge.Value = Transmitter.ToUnit(Widget.Item, 0);
        }
    }
}
