/*
 * A Windows Forms user control that edits the scaling of a chart's X, Y1 and Y2 axes through a C1
 * input panel, keeping a GraphOptions object and the chart Axis objects in step. Initialize must
 * run first: it stores the axes and options, fills each axis group from the options, then pushes
 * the options' auto flags onto the axes. Control events go through shared handlers that write both
 * the option and the axis and then call Update, which reads the axis state back into the controls.
 * The private FormLoad flag is raised while code sets control values itself, so the change events
 * this fires return early instead of feeding back. X is held on two axes, AxisX1 and AxisX2, and
 * every X edit is applied to both.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using C1.Win.C1Ribbon;
using VisualStyle = C1.Win.C1Ribbon.VisualStyle;

namespace BrateTra
{
    public partial class lsAxisScale : UserControl
    {
        #region constants

        /// <summary>
        /// Section name passed to Globals.Localizer.GetText for every caption; the Hkey constants
        /// are the keys inside it, and the auto scale, zero based, zoom, maximum and minimum keys
        /// are shared by all three axis groups.
        /// </summary>
        private const string HSecGraph = "DualGraphForm";
        private const string HkeyghXAxisText = "ghXAxisText";
        private const string HkeyghY1AxisText = "ghY1AxisText";
        private const string HkeyghY2AxisText = "ghY2AxisText";
        private const string HkeychkAutoScale = "chkAutoScale";
        private const string HkeychkZeroBased = "chkZeroBased";
        private const string HkeylblZoom = "lblZoom";
        private const string HkeylblMaximum = "lblMaximum";
        private const string HkeylblMinimum = "lblMinimum";
        #endregion

        #region fields

        /// <summary>
        /// Backing field of VisualStyle, a ribbon style through the using alias; its default
        /// matches the Office2007Black style the designer gives the panel.
        /// </summary>
        private VisualStyle mVisualStyle = VisualStyle.Office2007Black;

        /// <summary>
        /// Picks which axis group Update refreshes and which graphs AutoScaleChangedHandler
        /// rescales; with None, Update does nothing and returns false, and MinMaxChangedHandler
        /// skips its refresh.
        /// </summary>
        public enum GraphOptionsAxesEnum
        {
            /// <summary>
            /// update x axes only
            /// </summary>
            AxisX,
            /// <summary>
            /// update y1 axis only
            /// </summary>
            AxisY1,
            /// <summary>
            /// update y2 axis only
            /// </summary>
            AxisY2,
            /// <summary>
            /// update x, y1 and y2 axes
            /// </summary>
            All,
            /// <summary>
            /// don't update any axis, only the allocated control
            /// </summary>
            None
        }

        #endregion

        #region constructor

        public lsAxisScale()
        {
            // The numeric boxes only exist after InitializeComponent, so their ranges can only be
            // widened after it.
            InitializeComponent();

            // Each box gets the full decimal range, so the box limits never clip an axis bound
            // shown or typed in.
            this.txtXMaximum.Maximum = Decimal.MaxValue;
            this.txtXMaximum.Minimum = Decimal.MinValue;
            this.txtXMinimum.Maximum = Decimal.MaxValue;
            this.txtXMinimum.Minimum = Decimal.MinValue;

            this.txtY1Maximum.Maximum = Decimal.MaxValue;
            this.txtY1Maximum.Minimum = Decimal.MinValue;
            this.txtY1Minimum.Maximum = Decimal.MaxValue;
            this.txtY1Minimum.Minimum = Decimal.MinValue;

            this.txtY2Maximum.Maximum = Decimal.MaxValue;
            this.txtY2Maximum.Minimum = Decimal.MinValue;
            this.txtY2Minimum.Maximum = Decimal.MaxValue;
            this.txtY2Minimum.Minimum = Decimal.MinValue;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Replaces the designer's English captions with localized text; Initialize calls it last,
        /// and the three axis groups reuse the same keys for their matching controls.
        /// </summary>
        private void SetLanguage()
        {
            this.ghXAxis.Text = Globals.Localizer.GetText(HSecGraph, HkeyghXAxisText);
            this.ghY1Axis.Text = Globals.Localizer.GetText(HSecGraph, HkeyghY1AxisText);
            this.ghY2Axis.Text = Globals.Localizer.GetText(HSecGraph, HkeyghY2AxisText);
            this.chkXAutoScale.Text = Globals.Localizer.GetText(HSecGraph, HkeychkAutoScale);
            this.chkXZeroBased.Text = Globals.Localizer.GetText(HSecGraph, HkeychkZeroBased);
            this.lblXZoom.Text = Globals.Localizer.GetText(HSecGraph, HkeylblZoom);
            this.lblXMaximum.Text = Globals.Localizer.GetText(HSecGraph, HkeylblMaximum);
            this.lblXMinimum.Text = Globals.Localizer.GetText(HSecGraph, HkeylblMinimum);
            this.chkY1AutoScale.Text = Globals.Localizer.GetText(HSecGraph, HkeychkAutoScale);
            this.chkY1ZeroBased.Text = Globals.Localizer.GetText(HSecGraph, HkeychkZeroBased);
            this.lblY1Zoom.Text = Globals.Localizer.GetText(HSecGraph, HkeylblZoom);
            this.lblY1Maximum.Text = Globals.Localizer.GetText(HSecGraph, HkeylblMaximum);
            this.lblY1Minimum.Text = Globals.Localizer.GetText(HSecGraph, HkeylblMinimum);
            this.chkY2AutoScale.Text = Globals.Localizer.GetText(HSecGraph, HkeychkAutoScale);
            this.chkY2ZeroBased.Text = Globals.Localizer.GetText(HSecGraph, HkeychkZeroBased);
            this.lblY2Zoom.Text = Globals.Localizer.GetText(HSecGraph, HkeylblZoom);
            this.lblY2Maximum.Text = Globals.Localizer.GetText(HSecGraph, HkeylblMaximum);
            this.lblY2Minimum.Text = Globals.Localizer.GetText(HSecGraph, HkeylblMinimum);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Initializes the user control. Sets all values according to the assigned axis and options.
        /// </summary>
        public bool Initialize(C1.Win.C1Chart.Axis axisX1, C1.Win.C1Chart.Axis axisX2, C1.Win.C1Chart.Axis axisY1, C1.Win.C1Chart.Axis axisY2, GraphOptions options)
        {
            // On any null argument nothing is stored and FormLoad is never raised; Update keeps
            // returning false afterwards because the axis properties stay null.
            if (axisX1 == null || axisX2 == null || axisY1 == null || axisY2 == null || options == null ||
                options.Axes == null)
            {
                return false;
            }

            // Raised so the CheckedChanged and SelectedIndexChanged events fired while
            // InitAxisProperties sets Checked, SelectedIndex and values return at once instead of
            // writing back to the axes.
            FormLoad = true;
            AxisX1 = axisX1;
            AxisX2 = axisX2;
            AxisY1 = axisY1;
            AxisY2 = axisY2;
            Options = options;

            // Only AxisX1 feeds the X group; AxisX2 just receives the X options below. The return
            // values are not used.
            InitAxisProperties(axisX1, Options.Axes.AxisX, ghXAxis, chkXAutoScale, chkXZeroBased, cmbXZoom, txtXMinimum, txtXMaximum);
            InitAxisProperties(axisY1, Options.Axes.AxisY1, ghY1Axis, chkY1AutoScale, chkY1ZeroBased, cmbY1Zoom, txtY1Minimum, txtY1Maximum);
            InitAxisProperties(axisY2, Options.Axes.AxisY2, ghY2Axis, chkY2AutoScale, chkY2ZeroBased, cmbY2Zoom, txtY2Minimum, txtY2Maximum);

            // The chart axes get their auto flags pushed from the options here, X on both charts.
            PushAxisOptions(AxisX1, Options.Axes.AxisX);
            PushAxisOptions(AxisX2, Options.Axes.AxisX);
            PushAxisOptions(AxisY1, Options.Axes.AxisY1);
            PushAxisOptions(AxisY2, Options.Axes.AxisY2);

            // Runs after the groups are filled, so the localized captions replace the designer
            // ones on every call.
            SetLanguage();
            // Cleared only here; every later event handler relies on it being false to act.
            FormLoad = false;
            return true;
        }

        /// <summary>
        /// Sets the chart axis's auto flags, and its Min/Max when it is not auto scaled, from the options.
        /// With a zero origin only Min is set to 0 and Max is left as the chart has it.
        /// </summary>
        private void PushAxisOptions(C1.Win.C1Chart.Axis axis, GraphOptionsAxis optionAxis)
        {
            // When auto scaled, all three auto flags are turned on and the bounds are left to the
            // chart.
            if (optionAxis.AutoScaled)
            {
                axis.AutoMax = true;
                axis.AutoMin = true;
                axis.AutoOrigin = true;
            }
            else
            {
                // In manual mode AutoOrigin is turned off as well, in both the zero based and the
                // explicit bounds case.
                axis.AutoMax = false;
                axis.AutoMin = false;
                axis.AutoOrigin = false;
                if (optionAxis.ZeroBased)
                {
                    axis.Min = 0;
                }
                else
                {
                    axis.Min = optionAxis.Minimum;
                    axis.Max = optionAxis.Maximum;
                }
            }
        }

        /// <summary>
        /// Updates the user control. Sets all values according to current axis properties.
        /// </summary>
        /// <param name="mode">Needed to decide if it is needed to update all graph properties for all axes or only a single one</param>
        /// <returns>false if something went wrong</returns>
        public bool Update(GraphOptionsAxesEnum mode)
        {
            // Returns false before Initialize has run; otherwise it returns what UpdateProperties
            // returns, so a hidden axis yields false.
            bool ret = false;
            if (AxisX1 == null || AxisY1 == null || AxisY2 == null ||Options == null || Options.Axes == null)
            {
                return ret;
            }
            switch (mode)
            {
                case GraphOptionsAxesEnum.AxisX:
                    ret = UpdateProperties(AxisX1, Options.Axes.AxisX, ghXAxis, chkXAutoScale, chkXZeroBased, cmbXZoom, txtXMinimum, txtXMaximum);
                    break;
                case GraphOptionsAxesEnum.AxisY1:
                    ret = UpdateProperties(AxisY1, Options.Axes.AxisY1, ghY1Axis, chkY1AutoScale, chkY1ZeroBased, cmbY1Zoom, txtY1Minimum, txtY1Maximum);
                    break;
                case GraphOptionsAxesEnum.AxisY2:
                    ret = UpdateProperties(AxisY2, Options.Axes.AxisY2, ghY2Axis, chkY2AutoScale, chkY2ZeroBased, cmbY2Zoom, txtY2Minimum, txtY2Maximum);
                    break;
                // &= on bools does not short-circuit, so all three groups are refreshed even when
                // an earlier one returns false; the result is true only if all three are visible.
                case GraphOptionsAxesEnum.All:
                    ret = UpdateProperties(AxisX1, Options.Axes.AxisX, ghXAxis, chkXAutoScale, chkXZeroBased, cmbXZoom, txtXMinimum, txtXMaximum);
                    ret &= UpdateProperties(AxisY1, Options.Axes.AxisY1, ghY1Axis, chkY1AutoScale, chkY1ZeroBased, cmbY1Zoom, txtY1Minimum, txtY1Maximum);
                    ret &= UpdateProperties(AxisY2, Options.Axes.AxisY2, ghY2Axis, chkY2AutoScale, chkY2ZeroBased, cmbY2Zoom, txtY2Minimum, txtY2Maximum);
                    break;
                // Leaves ret false, so Update(None) always reports false.
                case GraphOptionsAxesEnum.None:
                    break;
            }
            return ret;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Reads one axis's current state back into its group and corrects the options to match;
        /// returns false while FormLoad is set, so a call made inside a guarded section changes
        /// nothing.
        /// </summary>
        private bool UpdateProperties(C1.Win.C1Chart.Axis axis, GraphOptionsAxis optionAxis, InputGroupHeader header, InputCheckBox autoScale, InputCheckBox zeroBased, InputComboBox zoom, InputNumericBox min, InputNumericBox max)
        {
            bool ret = false;
            if (FormLoad)
            {
                return ret;
            }

            // In the designer no axis is bound, so the group is only shown expanded.
            if (DesignMode)
            {
                header.Collapsed = false;
                header.Visibility = Visibility.Visible;
                return false;
            }
            // Guards the Checked, SelectedIndex and Value writes below against re-entering the
            // event handlers; it is cleared again on both branches before returning.
            FormLoad = true;
            // A missing or invisible axis gets its group disabled, zeroed, collapsed and hidden,
            // and the method reports false.
            if (axis == null || !axis.Visible)
            {
                autoScale.Enabled = false;
                autoScale.Checked = false;

                zeroBased.Enabled = false;
                zeroBased.Checked = false;

                zoom.Enabled = false;

                min.Value = 0;
                min.Enabled = false;
                max.Value = 0;
                max.Enabled = false;

                header.Collapsed = true;
                header.Visibility = Visibility.Hidden;
                ret = false;
            }
            else
            {
                autoScale.Enabled = true;

                // fetch current data from axis
                bool f = (axis.AutoMax && axis.AutoMin);
                // The chart decides: the axis counts as auto scaled only when both AutoMax and
                // AutoMin are set, and the option flag is overwritten to agree.
                if (f != optionAxis.AutoScaled)
                {
                    optionAxis.AutoScaled = f;
                }
                autoScale.Checked = optionAxis.AutoScaled;
                // Zero based, zoom and the bound boxes are only editable in manual mode.
                zeroBased.Enabled = !optionAxis.AutoScaled;
                zeroBased.Checked = optionAxis.ZeroBased;
                zoom.Enabled = !optionAxis.AutoScaled;
                // ZoomID is used here as a position in the bound zoom list, while ZoomHandler
                // stores the selected item's ID into it.
                zoom.SelectedIndex = optionAxis.ZoomID;
                // The min and max boxes are refreshed from the axis while it is auto scaled, and
                // once more when its auto scale has gone off (the boxes are still disabled then),
                // which keeps the bounds the chart shows as the manual ones in the options too.
                // Otherwise they keep the manually entered values.
                if (f || !min.Enabled)
                {
                    // The explicit double to decimal cast throws OverflowException for NaN,
                    // infinity or a value beyond the decimal range.
                    min.Value = (decimal)axis.Min;
                    max.Value = (decimal)axis.Max;
                    if (!f)
                    {
                        optionAxis.Minimum = axis.Min;
                        optionAxis.Maximum = axis.Max;
                    }
                }
                // Enabled is set only after the test above, so that test sees the state from the
                // previous refresh. Example: auto on, boxes disabled; the user clears Auto Scale,
                // Update runs with f false and min disabled, so the axis bounds are copied into
                // the options, then the boxes are enabled; on the next refresh they keep their
                // typed values.
                max.Enabled = !optionAxis.AutoScaled;
                min.Enabled = !optionAxis.AutoScaled;

                header.Collapsed = false;
                header.Visibility = Visibility.Visible;
                ret = true;
            }
            // Cleared on both branches, so the guard never stays set after a refresh.
            FormLoad = false;

            return ret;
        }

        /// <summary>
        /// Initializes all axis properties. Needed for this dialog control to work and to show all information
        /// right.
        /// </summary>
        private bool InitAxisProperties(C1.Win.C1Chart.Axis axis, GraphOptionsAxis optionAxis, InputGroupHeader header, 
            InputCheckBox autoScale, InputCheckBox zeroBased, InputComboBox zoom, InputNumericBox min, InputNumericBox max)
        {
            // Fills one group from the stored options rather than from the axis, and binds its
            // zoom list; unlike UpdateProperties it does not test FormLoad, so Initialize raises
            // that flag around the calls.
            bool ret = false;
            if (DesignMode)
            {
                header.Collapsed = false;
                header.Visibility = Visibility.Visible;
                return false;
            }
            if (axis == null)
            {
                autoScale.Enabled = false;
                autoScale.Checked = false;

                zeroBased.Enabled = false;
                chkXZeroBased.Checked = false;

                cmbXZoom.Items.Clear();
                cmbXZoom.Enabled = false;

                txtXMinimum.Value = 0;
                txtXMinimum.Enabled = false;
                txtXMaximum.Value = 0;
                txtXMaximum.Enabled = false;
                ghXAxis.Collapsed = true;
                ghXAxis.Visibility = Visibility.Hidden;
                ret = false;
            }
            else
            {
                // Zero based and zoom are enabled here whatever AutoScaled is; the next
                // UpdateProperties call sets them from the auto state.
                autoScale.Enabled = true;
                autoScale.Checked = optionAxis.AutoScaled;

                zeroBased.Enabled = true;
                zeroBased.Checked = optionAxis.ZeroBased;

                zoom.Items.Clear();
                // Items are shown by their Text and read back in ZoomHandler as GraphOptionsZoom
                // objects, whose ID and Value it uses.
                zoom.DataSource = Options.Zooms.Clone();
                zoom.ValueMember = "Value";
                zoom.DisplayMember = "Text";
                // Setting the saved index fires SelectedIndexChanged, which the FormLoad flag
                // raised by Initialize turns into a no-op.
                zoom.SelectedIndex = optionAxis.ZoomID;
                zoom.Enabled = true;

                // Manual bounds come from the options, not from the axis, and are only editable
                // when not auto scaled.
                min.Value = (decimal)optionAxis.Minimum;
                min.Enabled = !optionAxis.AutoScaled;

                max.Value = (decimal)optionAxis.Maximum;
                max.Enabled = !optionAxis.AutoScaled;

                header.Collapsed = false;
                header.Visibility = Visibility.Visible;
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// A combo box entry might have changed. Update the graph to the new zoom factor.
        /// </summary>
        private bool ZoomHandler(C1.Win.C1Chart.Axis axis, GraphOptionsAxis optionAxis, InputComboBox cmbZoom)
        {
            // Returns false on a null argument or while FormLoad is set; callers ignore the
            // result.
            if (axis == null || optionAxis == null || cmbZoom == null || FormLoad)
            {
                return false;
            }
            // Changed is set before the selection is checked, so a null selection still marks the
            // options changed.
            Options.Changed = true;
            C1.Win.C1Chart.AxisScrollBar sb = axis.ScrollBar;
            GraphOptionsZoom zoom = cmbZoom.SelectedItem as GraphOptionsZoom;
            if (zoom == null)
            {
                return false;
            }
            // The option keeps the item's ID, which UpdateProperties later uses as the combo
            // index.
            optionAxis.ZoomID = zoom.ID;

            // A zoom value of 1 means no zoom: auto bounds are restored, the scrollbar scale reset
            // to 1 and the scrollbar hidden.
            if (zoom.Value == 1d)
            {
                axis.AutoMax = true;
                axis.AutoMin = true;
                sb.Scale = 1d;
                if (axis.AutoOrigin)
                {
                    // Reapplies the bounds the chart currently computes; without an automatic
                    // origin the minimum is pinned to 0.
                    axis.SetMinMax(axis.GetMin(), axis.GetMax());
                }
                else
                {
                    axis.SetMinMax(0d, axis.GetMax());
                }
                sb.Visible = false;
            }
            else
            {
                // Other zoom values widen or narrow the computed range symmetrically; the
                // scrollbar is left as it is.
                axis.AutoMax = true;
                axis.AutoMin = true;
                double max = (double)axis.GetMax();
                double min = (double)axis.GetMin();
                if (!axis.AutoOrigin)
                {
                    // Without an automatic origin the range is measured from 0, so the widening
                    // only grows the maximum.
                    min = 0;
                }
                // scale axis
                double diff = max - min;
                // Half the extra span goes on each side. Example: min 10, max 30, Value 2 gives
                // diff 20, diffOut 10 and bounds 0 to 40, twice the span; Value 0.5 gives diffOut
                // -5 and bounds 15 to 25. With origin fixed, max 30 and Value 2 give diff 30,
                // diffOut 15 and bounds 0 to 45.
                double diffOut = (zoom.Value - 1) * diff / 2;
                if (axis.AutoOrigin)
                {
                    axis.SetMinMax(min - diffOut, max + diffOut);
                }
                else
                {
                    axis.SetMinMax(0d, max + diffOut);
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the checkbox state to the option, asks the parent dual graph to rescale, clears
        /// zero based and zoom when auto scaling is switched on, then refreshes the affected
        /// groups.
        /// </summary>
        private void AutoScaleChangedHandler(GraphOptionsAxis optionAxis, InputCheckBox checkBox, C1.Win.C1Chart.Axis axis, GraphOptionsAxesEnum update)
        {
            Options.Changed = true;
            // Raised while the graphs rescale, so any control event fired in that time returns
            // early.
            FormLoad = true;
            bool f = checkBox.Checked;
            optionAxis.AutoScaled = f;
            // When the options' parent is not an lsDualGraph the graph calls are skipped, but the
            // options and controls are still updated.
            lsDualGraph dg = Options.Parent as lsDualGraph;
            if (dg != null)
            {
                switch (update)
                {
                    case GraphOptionsAxesEnum.AxisX:
                        // X is rescaled on both graphs; Y1 is rescaled on Graph1 only and Y2 on
                        // Graph2 only.
                        dg.Graph1.AutoScaleX(f);
                        dg.Graph2.AutoScaleX(f);
                        break;
                    case GraphOptionsAxesEnum.AxisY1:
                        dg.Graph1.AutoScale(f);
                        break;
                    case GraphOptionsAxesEnum.AxisY2:
                        dg.Graph2.AutoScale(f);
                        break;
                    case GraphOptionsAxesEnum.All:
                        dg.Graph1.AutoScale(f);
                        dg.Graph2.AutoScale(f);
                        break;
                }
            }
            // Switching auto on resets zero based and selects zoom ID 0 in the options; the
            // refresh below then shows both.
            if (f)
            {
                optionAxis.ZeroBased = false;
                optionAxis.ZoomID = 0;
            }
            // Must be cleared before Update, since UpdateProperties returns at once while FormLoad
            // is set.
            FormLoad = false;
            switch (update)
            {
                case GraphOptionsAxesEnum.AxisX:
                    Update(GraphOptionsAxesEnum.AxisX);
                    break;
                // After a Y change the X group is reread too, so it shows whatever the graph call
                // left on AxisX1.
                case GraphOptionsAxesEnum.AxisY1:
                    Update(GraphOptionsAxesEnum.AxisY1);
                    Update(GraphOptionsAxesEnum.AxisX);
                    break;
                case GraphOptionsAxesEnum.AxisY2:
                    Update(GraphOptionsAxesEnum.AxisY2);
                    Update(GraphOptionsAxesEnum.AxisX);
                    break;
                case GraphOptionsAxesEnum.All:
                    Update(GraphOptionsAxesEnum.AxisX);
                    Update(GraphOptionsAxesEnum.AxisY1);
                    Update(GraphOptionsAxesEnum.AxisY2);
                    break;
                case GraphOptionsAxesEnum.None:
                    break;
            }
        }

        /// <summary>
        /// Checked: the origin is pinned to 0 and the groups are refreshed. Unchecked: the
        /// automatic origin comes back and the matching Auto Scale box is checked, whose
        /// CheckedChanged handler then switches the axis to auto scale.
        /// </summary>
        private void ZeroBasedChangedHandler(GraphOptionsAxis optionAxis, InputCheckBox checkBox, C1.Win.C1Chart.Axis axis, GraphOptionsAxesEnum update)
        {
            Options.Changed = true;
            bool f = checkBox.Checked;
            optionAxis.ZeroBased = f;
            // The automatic origin is the inverse of zero based; ZoomHandler reads AutoOrigin to
            // decide whether the range starts at 0.
            axis.AutoOrigin = !f;
            if (f)
            {
                // Both Min and Origin are set to 0 so the axis starts at zero and crosses there.
                axis.Min = 0;
                axis.Origin = 0;
                switch (update)
                {
                    case GraphOptionsAxesEnum.AxisX:
                        this.Update(GraphOptionsAxesEnum.AxisX);
                        break;
                    case GraphOptionsAxesEnum.AxisY1:
                        this.Update(GraphOptionsAxesEnum.AxisY1);
                        this.Update(GraphOptionsAxesEnum.AxisX);
                        break;
                    case GraphOptionsAxesEnum.AxisY2:
                        this.Update(GraphOptionsAxesEnum.AxisY2);
                        this.Update(GraphOptionsAxesEnum.AxisX);
                        break;
                    case GraphOptionsAxesEnum.All:
                        this.Update(GraphOptionsAxesEnum.AxisX);
                        this.Update(GraphOptionsAxesEnum.AxisY1);
                        this.Update(GraphOptionsAxesEnum.AxisY2);
                        break;
                }
            }
            else
            {
                // No Update here; the refresh comes from the Auto Scale handler that checking the
                // box sets off, since FormLoad is not raised at this point.
                switch (update)
                {
                    case GraphOptionsAxesEnum.AxisX:
                        chkXAutoScale.Checked = true;
                        break;
                    case GraphOptionsAxesEnum.AxisY1:
                        chkY1AutoScale.Checked = true;
                        break;
                    case GraphOptionsAxesEnum.AxisY2:
                        chkY2AutoScale.Checked = true;
                        break;
                    case GraphOptionsAxesEnum.All:
                        chkXAutoScale.Checked = true;
                        chkY1AutoScale.Checked = true;
                        chkY2AutoScale.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the box value, converted from decimal to double, to both the option and the axis;
        /// every caller passes None, so the switch below never refreshes a group.
        /// </summary>
        private void MinMaxChangedHandler(GraphOptionsAxis optionAxis, InputNumericBox numBox, C1.Win.C1Chart.Axis axis, GraphOptionsAxesEnum update, bool minimum)
        {
            Options.Changed = true;
            if (minimum)
            {
                optionAxis.Minimum = (double)numBox.Value;
                axis.Min = (double)numBox.Value;
            }
            else
            {
                optionAxis.Maximum = (double)numBox.Value;
                axis.Max = (double)numBox.Value;
            }
            switch (update)
            {
                case GraphOptionsAxesEnum.AxisX:
                    this.Update(GraphOptionsAxesEnum.AxisX);
                    break;
                case GraphOptionsAxesEnum.AxisY1:
                    this.Update(GraphOptionsAxesEnum.AxisY1);
                    this.Update(GraphOptionsAxesEnum.AxisX);
                    break;
                case GraphOptionsAxesEnum.AxisY2:
                    this.Update(GraphOptionsAxesEnum.AxisY2);
                    this.Update(GraphOptionsAxesEnum.AxisX);
                    break;
                case GraphOptionsAxesEnum.All:
                    this.Update(GraphOptionsAxesEnum.AxisX);
                    this.Update(GraphOptionsAxesEnum.AxisY1);
                    this.Update(GraphOptionsAxesEnum.AxisY2);
                    break;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Set by Initialize; the X group reads its state from this axis only.
        /// </summary>
        public C1.Win.C1Chart.Axis AxisX1
        {
            get;
            private set;
        }

        /// <summary>
        /// Receives every X edit, but is never read back into the controls.
        /// </summary>
        public C1.Win.C1Chart.Axis AxisX2
        {
            get;
            private set;
        }
        public C1.Win.C1Chart.Axis AxisY1
        {
            get;
            private set;
        }

        public C1.Win.C1Chart.Axis AxisY2
        {
            get;
            private set;
        }

        /// <summary>
        /// Shared options edited by all handlers; each edit sets Changed, and Parent is used to
        /// reach the dual graph.
        /// </summary>
        public GraphOptions Options
        {
            get;
            private set;
        }

        /// <summary>
        /// Maps the ribbon style to the matching panel style; any style not listed gets
        /// Office2007Black on the panel, while the getter still returns the value that was set.
        /// </summary>
        public VisualStyle VisualStyle
        {
            get
            {
                return this.mVisualStyle;
            }
            set
            {
                this.mVisualStyle = value;
                switch (this.mVisualStyle)
                {
                    case VisualStyle.Office2010Blue:
                        this.panInput.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Office2010Blue;
                        break;
                    case VisualStyle.Office2010Silver:
                        this.panInput.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Office2010Silver;
                        break;
                    case VisualStyle.Office2010Black:
                        this.panInput.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Office2010Black;
                        break;
                    case VisualStyle.Office2007Blue:
                        this.panInput.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Office2007Blue;
                        break;
                    case VisualStyle.Office2007Silver:
                        this.panInput.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Office2007Silver;
                        break;
                    default:
                        this.panInput.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Office2007Black;
                        break;
                }
            }
        }

        /// <summary>
        /// Guard against re-entry: while true, the event handlers and UpdateProperties return
        /// without acting.
        /// </summary>
        private bool FormLoad
        {
            get;
            set;
        }

        #endregion

        #region event handler

        /// <summary>
        /// The same combo drives both X axes, so ZoomHandler runs twice and stores the same ZoomID
        /// twice.
        /// </summary>
        private void cmbXZoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (FormLoad) { return; }
            ZoomHandler(AxisX1, Options.Axes.AxisX, cmbXZoom);
            ZoomHandler(AxisX2, Options.Axes.AxisX, cmbXZoom);
        }

        private void chkXAutoScale_CheckedChanged(object sender, EventArgs e)
        {
            if (FormLoad)
            {
                return;
            }
            // Called once per X axis, so the graphs' AutoScaleX runs twice and the X group is
            // refreshed twice with the same result.
            AutoScaleChangedHandler(Options.Axes.AxisX, chkXAutoScale, AxisX1, GraphOptionsAxesEnum.AxisX);
            AutoScaleChangedHandler(Options.Axes.AxisX, chkXAutoScale, AxisX2, GraphOptionsAxesEnum.AxisX);
        }

        private void chkXZeroBased_CheckedChanged(object sender, EventArgs e)
        {
            if (FormLoad)
            {
                return;
            }
            // When unchecked, each call checks chkXAutoScale; only the first changes it, so only
            // that one sets off the Auto Scale handler.
            ZeroBasedChangedHandler(Options.Axes.AxisX, chkXZeroBased, AxisX1, GraphOptionsAxesEnum.AxisX);
            ZeroBasedChangedHandler(Options.Axes.AxisX, chkXZeroBased, AxisX2, GraphOptionsAxesEnum.AxisX);
        }

        /// <summary>
        /// Runs when the box loses focus; AxisX1 takes the typed value through the handler and
        /// AxisX2 then copies it, so both X axes share the bound.
        /// </summary>
        private void txtXMaximum_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoad) { return; }
            MinMaxChangedHandler(Options.Axes.AxisX, txtXMaximum, AxisX1, GraphOptionsAxesEnum.None, false);
            AxisX2.Max = AxisX1.Max;
        }

        /// <summary>
        /// The step is done here by the box's Increment and applied to the axis at once, without
        /// waiting for Validating; Delta 1 steps up, any other value steps down.
        /// </summary>
        private void txtXMaximum_SpinButtonClick(object sender, SpinButtonClickEventArgs e)
        {
            if (FormLoad) { return; }
            e.Handled = true;
            if (e.Delta == 1)
            {
                // Decimal addition throws OverflowException when a step would pass
                // decimal.MaxValue, the box maximum set in the constructor.
                txtXMaximum.Value += txtXMaximum.Increment;
            }
            else
            {
                txtXMaximum.Value -= txtXMaximum.Increment;
            }
            MinMaxChangedHandler(Options.Axes.AxisX, txtXMaximum, AxisX1, GraphOptionsAxesEnum.None, false);
            AxisX2.Max = AxisX1.Max;
        }

        private void txtXMinimum_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoad) { return; }
            MinMaxChangedHandler(Options.Axes.AxisX, txtXMinimum, AxisX1, GraphOptionsAxesEnum.None, true);
            // Keeps the second X axis on the same minimum as the first.
            AxisX2.Min = AxisX1.Min;
        }

        private void txtXMinimum_SpinButtonClick(object sender, SpinButtonClickEventArgs e)
        {
            if (FormLoad) { return; }
            e.Handled = true;
            if (e.Delta == 1)
            {
                txtXMinimum.Value += txtXMinimum.Increment;
            }
            else
            {
                txtXMinimum.Value -= txtXMinimum.Increment;
            }

            MinMaxChangedHandler(Options.Axes.AxisX, txtXMinimum, AxisX1, GraphOptionsAxesEnum.None, true);
            AxisX2.Min = AxisX1.Min;
        }

        /// <summary>
        /// Y1 zoom affects only AxisY1; no group is refreshed afterwards.
        /// </summary>
        private void cmbY1Zoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (FormLoad) { return; }
            ZoomHandler(AxisY1, Options.Axes.AxisY1, cmbY1Zoom);
        }

        private void chkY1AutoScale_CheckedChanged(object sender, EventArgs e)
        {
            if (FormLoad) { return; }
            // Rescales Graph1 only, then refreshes the Y1 and X groups.
            AutoScaleChangedHandler(Options.Axes.AxisY1, chkY1AutoScale, AxisY1, GraphOptionsAxesEnum.AxisY1);
        }

        private void chkY1ZeroBased_CheckedChanged(object sender, EventArgs e)
        {
            if (FormLoad) { return; }
            ZeroBasedChangedHandler(Options.Axes.AxisY1, chkY1ZeroBased, AxisY1, GraphOptionsAxesEnum.AxisY1);
        }

        private void txtY1Maximum_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoad) { return; }
            // Y1 bounds go to AxisY1 alone; no other axis mirrors them.
            MinMaxChangedHandler(Options.Axes.AxisY1, txtY1Maximum, AxisY1, GraphOptionsAxesEnum.None, false);
        }

        private void txtY1Maximum_SpinButtonClick(object sender, SpinButtonClickEventArgs e)
        {
            if (FormLoad) { return; }
            e.Handled = true;
            if (e.Delta == 1)
            {
                txtY1Maximum.Value += txtY1Maximum.Increment;
            }
            else
            {
                txtY1Maximum.Value -= txtY1Maximum.Increment;
            }
            // Same stepping as the X boxes: Increment up on Delta 1, down otherwise, and applied
            // to the axis at once.
            MinMaxChangedHandler(Options.Axes.AxisY1, txtY1Maximum, AxisY1, GraphOptionsAxesEnum.None, false);
        }

        private void txtY1Minimum_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoad) { return; }
            MinMaxChangedHandler(Options.Axes.AxisY1, txtY1Minimum, AxisY1, GraphOptionsAxesEnum.None, true);
        }

        private void txtY1Minimum_SpinButtonClick(object sender, SpinButtonClickEventArgs e)
        {
            if (FormLoad) { return; }
            e.Handled = true;
            if (e.Delta == 1)
            {
                txtY1Minimum.Value += txtY1Minimum.Increment;
            }
            else
            {
                txtY1Minimum.Value -= txtY1Minimum.Increment;
            }
            MinMaxChangedHandler(Options.Axes.AxisY1, txtY1Minimum, AxisY1, GraphOptionsAxesEnum.None, true);
        }

        /// <summary>
        /// This handler has no FormLoad test of its own; ZoomHandler returns early when the flag is
        /// set.
        /// </summary>
        private void cmbY2Zoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            ZoomHandler(AxisY2, Options.Axes.AxisY2, cmbY2Zoom);
        }

        private void chkY2AutoScale_CheckedChanged(object sender, EventArgs e)
        {
            if (FormLoad) { return; }
            // Rescales Graph2 only, then refreshes the Y2 and X groups.
            AutoScaleChangedHandler(Options.Axes.AxisY2, chkY2AutoScale, AxisY2, GraphOptionsAxesEnum.AxisY2);
        }

        private void chkY2ZeroBased_CheckedChanged(object sender, EventArgs e)
        {
            if (FormLoad) { return; }
            ZeroBasedChangedHandler(Options.Axes.AxisY2, chkY2ZeroBased, AxisY2, GraphOptionsAxesEnum.AxisY2);
        }

        private void txtY2Maximum_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoad) { return; }
            // Y2 bounds go to AxisY2 alone, with no refresh of the group.
            MinMaxChangedHandler(Options.Axes.AxisY2, txtY2Maximum, AxisY2, GraphOptionsAxesEnum.None, false);
        }

        private void txtY2Maximum_SpinButtonClick(object sender, SpinButtonClickEventArgs e)
        {
            if (FormLoad) { return; }
            e.Handled = true;
            if (e.Delta == 1)
            {
                txtY2Maximum.Value += txtY2Maximum.Increment;
            }
            else
            {
                txtY2Maximum.Value -= txtY2Maximum.Increment;
            }
            MinMaxChangedHandler(Options.Axes.AxisY2, txtY2Maximum, AxisY2, GraphOptionsAxesEnum.None, false);
        }

        private void txtY2Minimum_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (FormLoad) { return; }
            MinMaxChangedHandler(Options.Axes.AxisY2, txtY2Minimum, AxisY2, GraphOptionsAxesEnum.None, true);
        }

        private void txtY2Minimum_SpinButtonClick(object sender, SpinButtonClickEventArgs e)
        {
            if (FormLoad) { return; }
            e.Handled = true;
            if (e.Delta == 1)
            {
                txtY2Minimum.Value += txtY2Minimum.Increment;
            }
            else
            {
                txtY2Minimum.Value -= txtY2Minimum.Increment;
            }
            // Applied at once; the minimum may end up above the maximum, since neither box is
            // compared with the other.
            MinMaxChangedHandler(Options.Axes.AxisY2, txtY2Minimum, AxisY2, GraphOptionsAxesEnum.None, true);
        }

        #endregion
    }
}
