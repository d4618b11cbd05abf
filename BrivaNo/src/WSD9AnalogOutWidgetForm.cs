/*
 * Linear-gauge dashboard widget for an analog output. The constructor builds the bar with fixed
 * tick spacing. InitializeScale sets the range from the widget's limits and writes the output's
 * setup value under the title. ShowValue sets the bar to the item's value, converted with variable
 * 0.
 */
using TelsaVan;

namespace BrivaNo
{
    /// <summary>
    /// Dashboard widget of a current output: a bar from 0 to 20 mA (or the widget's maximum
    /// value) with the output's setup shown under its title.
    /// </summary>
    public class WSD9AnalogOutWidgetForm : WSD9GaugeWidgetForm
    {
        /// <summary>
        /// Top of the bar used whenever the widget's maximum is not above its minimum.
        /// </summary>
        private const double DefaultMaximum = 20;

        private C1.Win.C1Gauge.C1LinearGauge linearGauge;

        public WSD9AnalogOutWidgetForm(WSD9Widget widget) : base(widget)
        {
            C1.Win.C1Gauge.C1GaugeMarks marks = new C1.Win.C1Gauge.C1GaugeMarks();
            C1.Win.C1Gauge.C1GaugeLabels labels = new C1.Win.C1Gauge.C1GaugeLabels();
            // Ticks are fixed rather than auto-scaled: marks every 1 and labels every 4. On a
            // 0..20 bar this gives labels at 0, 4, 8, 12, 16 and 20.
            marks.Interval = 1D;
            labels.Interval = 4D;
            linearGauge = new C1.Win.C1Gauge.C1LinearGauge();
            linearGauge.Name = "linearGauge";
            linearGauge.Decorators.AddRange(new C1.Win.C1Gauge.C1GaugeDecorator[] { marks, labels });
            linearGauge.FaceShapes.AddRange(new C1.Win.C1Gauge.C1GaugeBaseShape[] { valueCaption });
            widgetGauge.Gauges.AddRange(new C1.Win.C1Gauge.C1GaugeBase[] { linearGauge });
            Name = "WSD9AnalogOutWidgetForm";
        }

        protected override WSD9Item[] GetScaleItems()
        {
            return new WSD9Item[] { Widget.SetupItem };
        }

        protected override void InitializeScale()
        {
            linearGauge.Minimum = Widget.MinimumValue;
            // For example, minimum 4 with maximum 0 gives a bar from 4 to 20, while minimum 0 with
            // maximum 10 gives 0 to 10.
            linearGauge.Maximum = Widget.MaximumValue > Widget.MinimumValue ? Widget.MaximumValue : DefaultMaximum;
            // The setup line is added only when the widget has a setup item. Otherwise the label
            // keeps its earlier text.
            if (Widget.SetupItem != null)
            {
                itemLabel.Text = string.Format("{0} - {1}\r\n{2}", Widget.Item.TitleForList, Transmitter.TitleForList, Transmitter.GetItemValue(Widget.SetupItem));
            }
        }

        protected override void ShowValue()
        {
            linearGauge.Value = Transmitter.ToUnit(Widget.Item, 0);
        }
    }
}
