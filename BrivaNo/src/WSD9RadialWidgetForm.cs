using TelsaVan;

namespace BrivaNo
{
    /// <summary>
    /// Dashboard widget with a round gauge, e.g. for the flow rate: the scale runs from the
    /// widget's minimum value to its maximum item, or to its maximum value when it has none.
    /// </summary>
    public class WSD9RadialWidgetForm : WSD9GaugeWidgetForm
    {
        private C1.Win.C1Gauge.C1RadialGauge radialGauge;

        public WSD9RadialWidgetForm(WSD9Widget widget) : base(widget)
        {
            C1.Win.C1Gauge.C1GaugeMarks marks = new C1.Win.C1Gauge.C1GaugeMarks();
            C1.Win.C1Gauge.C1GaugeLabels labels = new C1.Win.C1Gauge.C1GaugeLabels();
            radialGauge = new C1.Win.C1Gauge.C1RadialGauge();
            radialGauge.Name = "radialGauge";
            radialGauge.Decorators.AddRange(new C1.Win.C1Gauge.C1GaugeDecorator[] { marks, labels });
            radialGauge.FaceShapes.AddRange(new C1.Win.C1Gauge.C1GaugeBaseShape[] { valueCaption });
            widgetGauge.Gauges.AddRange(new C1.Win.C1Gauge.C1GaugeBase[] { radialGauge });
            Name = "WSD9RadialWidgetForm";
        }

        protected override WSD9Item[] GetScaleItems()
        {
            if (Widget.MaximumItem != null)
            {
                // The maximum is shown in the unit of the value.
                Widget.MaximumItem.Variables[0].Unit = Widget.Item.Variables[0].Unit;
            }
            return new WSD9Item[] { Widget.MaximumItem };
        }

        protected override void InitializeScale()
        {
            double maximum = Widget.MaximumItem == null ? Widget.MaximumValue : Transmitter.ToUnit(Widget.MaximumItem, 0);
            radialGauge.Minimum = Widget.MinimumValue;
            radialGauge.Maximum = maximum > Widget.MinimumValue ? maximum : Widget.MinimumValue + 100;
            WSD9AutoScaler scale = new WSD9AutoScaler(radialGauge.Minimum, radialGauge.Maximum, 1000);
            ((C1.Win.C1Gauge.C1GaugeMarks)radialGauge.Decorators[0]).Interval = scale.Interval;
            ((C1.Win.C1Gauge.C1GaugeLabels)radialGauge.Decorators[1]).Interval = 2 * scale.Interval;
        }

        protected override void ShowValue()
        {
            radialGauge.Value = Transmitter.ToUnit(Widget.Item, 0);
        }
    }
}
