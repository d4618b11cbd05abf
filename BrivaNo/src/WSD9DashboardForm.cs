/*
 * Lists the widgets of a WSD9Widgets collection in a two-column grid (checkbox, title), lets the
 * user open or close the widget forms, and can call Update on the visible selected ones on a
 * timer. Checkbox changes reach the widgets only when "Show selected" runs HandleWidgets. The
 * refresh state is kept in Widgets.TimerState; the start, pause and stop buttons change it
 * together with their enabled flags and with the timer, and each tick updates widgets only while
 * the state is Running. Closing while Running is put off: FormClosing cancels the close and sets
 * CloseMe, and the next tick stops the timer and closes again. When the form has closed, the
 * collection is saved if it has changed, and the window position is stored.
 */
using System;
using System.Windows.Forms;

using C1.Win.C1InputPanel;
using SolsaVio;
using TelsaVan;

namespace BrivaNo
{
    /// <summary>
    /// Dashboard with widgets.
    /// </summary>
    public partial class WSD9DashboardForm : ChildRibbonForm
    {
        #region Ini file

        // Section[keys] for settings
        private const String HSecApplication = "Application";

        // Keys
        private const String HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        #endregion

        #region Members

        // Section[keys] for settings
        private const String HSecForm = "WSD9DashboardForm";

        // Keys
        private const String HKeyformTitle = "formTitle";

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="function"></param>
        /// <param name="widgets"></param>
        public WSD9DashboardForm(IWSD9Function function, WSD9Widgets widgets)
        {
            InitializeComponent();

            Function = function;
            Widgets = widgets;
            // Widgets.Interval is in milliseconds and overrides the designer's default of 1000 ms.
            dashboardTimer.Interval = Widgets.Interval; // mS
            CloseMe = false;
            // The box shows whole seconds, so integer division truncates: an interval of 2500 ms
            // shows as 2.
            refreshTimeNumericBox.Value = dashboardTimer.Interval / 1000;
        }

        #endregion

        #region Handle widget informations

        /// <summary>
        /// Show widgets.
        /// </summary>
        /// <returns></returns>
        int ShowWidgets()
        {
            // Initialize 
            widgetsFlexGrid.BeginUpdate(); // Speed up
            // Clearing all rows and fixed rows and columns makes repeated calls rebuild the grid
            // from scratch instead of appending to it.
            widgetsFlexGrid.Rows.Fixed = 0;
            widgetsFlexGrid.Rows.Count = 0;
            widgetsFlexGrid.Cols.Fixed = 0;
            widgetsFlexGrid.Cols.Count = 2;

            // Prepare columns
            C1.Win.C1FlexGrid.Column ca = widgetsFlexGrid.Cols[0];
            // A bool column makes column 0 an editable checkbox. The title column is read-only, so
            // only the selection can be changed.
            ca.DataType = typeof(bool);
            ca.AllowEditing = true;

            C1.Win.C1FlexGrid.Column cb = widgetsFlexGrid.Cols[1];
            cb.DataType = typeof(String);
            cb.AllowEditing = false;

            int j = 0;
            foreach (WSD9Widget item in Widgets)
            {
                // New row
                C1.Win.C1FlexGrid.Row r = widgetsFlexGrid.Rows.Add();

                // Populate
                widgetsFlexGrid.SetData(r.Index, 0, item.Selected);
                widgetsFlexGrid.SetData(r.Index, 1, item.Title);
                // The row keeps its widget so that HandleWidgets and ControlCheckBoxes can map
                // grid rows back to widgets. Rows without UserData are skipped there.
                r.UserData = item;
                j++;
            }
            widgetsFlexGrid.AutoSizeCols();

            // Ready
            widgetsFlexGrid.EndUpdate();

            // Return number of widgets
            return j;
        }

        /// <summary>
        /// Show/close widget forms.
        /// </summary>
        void HandleWidgets()
        {
            foreach (C1.Win.C1FlexGrid.Row r in widgetsFlexGrid.Rows)
            {
                if (r.UserData != null)
                {
                    WSD9Widget widget = r.UserData as WSD9Widget;
                    // The cast expects column 0 to hold a bool for every widget row. ShowWidgets
                    // and ControlCheckBoxes only ever write bools there.
                    bool c = (bool)widgetsFlexGrid.GetData(r.Index, 0);
                    if (widget.Selected != c)
                    {   // Grid value has changed.
                        // Only widgets whose checkbox differs from their stored state are marked
                        // Changed, so unchanged rows do not mark the collection as modified.
                        widget.Selected = c;
                        widget.Changed = true;
                    }
                }
            }

            // Show/close
            foreach (WSD9Widget widget in Widgets)
            {
                // Selected widgets that are already visible are left as they are. Unselected
                // widgets are closed whether or not they are visible.
                if (widget.Selected)
                {
                    if (!widget.Visible)
                    {
                        widget.Show();
                    }
                }
                else
                {
                    widget.Close();
                }
            }
        }

        /// <summary>
        /// Close all forms.
        /// </summary>
        void CloseAllWidgetForms()
        {
            // Only the forms are closed. Selected and the checkboxes are left unchanged, so the
            // next "Show selected" reopens every widget that is still checked.
            foreach (WSD9Widget widget in Widgets)
            {
                if (widget.Visible)
                {
                    widget.Close();
                }
            }
        }

        /// <summary>
        /// Clear/select all widgets. 
        /// </summary>
        /// <param name="select"></param>
        void ControlCheckBoxes(bool select)
        {
            // Handle the widget selection grid.
            foreach (C1.Win.C1FlexGrid.Row r in widgetsFlexGrid.Rows)
            {
                // This changes only the grid. Widgets pick up the new state when "Show selected"
                // runs HandleWidgets.
                if (r.UserData != null)
                {
                    widgetsFlexGrid.SetData(r.Index, 0, select);
                }
            }
        }

        // Update all
        void UpdateWidgets()
        {
            foreach (WSD9Widget widget in Widgets)
            {
                // Hidden widgets are skipped even when they are selected, so closing a widget form
                // stops its updates.
                if (widget.Selected && widget.Visible)
                {
                    widget.Update();
                }
            }
        }
        #endregion

        #region Timer events

        /// <summary>
        /// Timer events.
        /// </summary>
        void HandleTimerTick()
        {
            // CloseMe is set by FormClosing when a close was refused while the timer was Running.
            if (CloseMe)
            {
                CloseMe = false; // Needed if dialogue cancelled
                dashboardTimer.Stop();
                // The state must be Stopped before Close is called. Otherwise FormClosing would
                // see Running, cancel the close again and set CloseMe once more.
                Widgets.TimerState = WSD9Widgets.TimerStates.Stopped;
                Close();
                return;
            }

            // Only Running does any work. Ticks in the other states, such as the one just before
            // Stop takes effect, do nothing.
            switch (Widgets.TimerState)
            {
                case WSD9Widgets.TimerStates.Stopped:
                    break;
                case WSD9Widgets.TimerStates.Paused:
                    break;
                case WSD9Widgets.TimerStates.Running:
                    UpdateWidgets();
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Function.
        /// </summary>
        public IWSD9Function Function { get; private set; }

        /// <summary>
        /// Widgets collection.
        /// </summary>
        public WSD9Widgets Widgets { get; private set; }

        /// <summary>
        /// Close down.
        /// </summary>
        public bool CloseMe { get; set; }

        #endregion

        #region Events

        private void WSD9DashboardForm_Load(object sender, EventArgs e)
        {
            // The position and theme are applied on Load, so the form appears already placed and
            // styled.
            Function.Settings.LoadWindowPosition(this);
            Function.Settings.SetWindowTheme(this);
        }

        private void WSD9DashboardForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close is refused while automatic updating runs and is carried out by the next
            // timer tick (see HandleTimerTick).
            if (Widgets.TimerState == WSD9Widgets.TimerStates.Running)
            {
                e.Cancel = true;
                CloseMe = true;
            }
        }

        private void WSD9DashboardForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The save happens only after the close has gone through, so a close that was put off
            // does not save twice.
            if (Widgets.Ischanged()) Widgets.Save(Widgets.FileName);
            Function.Settings.SaveWindowPosition(this);
        }

        private void WSD9DashboardForm_Shown(object sender, EventArgs e)
        {
            // The grid is filled on Shown, after Load has applied position and theme. The returned
            // row count is not used.
            ShowWidgets();
        }

        /// <summary>
        /// Ok.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            // The grid state must be copied into the widgets before the dialog result is set,
            // because setting DialogResult closes a form shown with ShowDialog.
            HandleWidgets();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Cancel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // If the timer is Running, this close is cancelled in FormClosing and completed on the
            // next tick.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void closeAllButton_Click(object sender, EventArgs e)
        {
            CloseAllWidgetForms();
        }

        private void selectAllButton_Click(object sender, EventArgs e)
        {
            // Focus moves to the grid so that the toolbar buttons, which have TabStop off, do not
            // keep focus. The same pattern appears in the other toolbar handlers.
            widgetsFlexGrid.Focus();
            ControlCheckBoxes(true);
        }

        private void clearAllInputButton_Click(object sender, EventArgs e)
        {
            widgetsFlexGrid.Focus();
            ControlCheckBoxes(false);
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            widgetsFlexGrid.Focus();
            // A manual refresh updates the visible selected widgets whatever the timer state is.
            UpdateWidgets();
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            widgetsFlexGrid.Focus();
            switch (Widgets.TimerState)
            {
                case WSD9Widgets.TimerStates.Stopped:
                    Widgets.TimerState = WSD9Widgets.TimerStates.Running;
                    startButton.Enabled = false;
                    pauseButton.Enabled = true;
                    stopButton.Enabled = true;
                    dashboardTimer.Start();
                    // Starting from Stopped runs one update at once instead of waiting a full
                    // interval. Resuming from Paused (below) waits for the next tick.
                    HandleTimerTick(); // Start immediately
                    break;
                case WSD9Widgets.TimerStates.Paused:
                    Widgets.TimerState = WSD9Widgets.TimerStates.Running;
                    startButton.Enabled = false;
                    pauseButton.Enabled = true;
                    stopButton.Enabled = true;
                    dashboardTimer.Start();
					break;
                case WSD9Widgets.TimerStates.Running:
                    break;
                default:
                    break; 
            }
        }

        private void pauseButton_Click(object sender, EventArgs e)
        {
            widgetsFlexGrid.Focus();
            // Pause only acts on Running. It leaves Stop enabled so that a paused update can still
            // be stopped fully.
            switch (Widgets.TimerState)
            {
                case WSD9Widgets.TimerStates.Stopped:
                    break;
                case WSD9Widgets.TimerStates.Paused:
                    break;
                case WSD9Widgets.TimerStates.Running:
                    Widgets.TimerState = WSD9Widgets.TimerStates.Paused;
                    startButton.Enabled = true;
                    pauseButton.Enabled = false;
                    stopButton.Enabled = true;
                    dashboardTimer.Stop();
                    break;
                default:
                    break;
            }
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            widgetsFlexGrid.Focus();
            // Paused and Running both move to Stopped with the same button states, which leaves
            // only Start enabled, as the designer sets it up.
            switch (Widgets.TimerState)
            {
                case WSD9Widgets.TimerStates.Stopped:
                    break;
                case WSD9Widgets.TimerStates.Paused:
                    Widgets.TimerState = WSD9Widgets.TimerStates.Stopped;
                    startButton.Enabled = true;
                    pauseButton.Enabled = false;
                    stopButton.Enabled = false;
                    dashboardTimer.Stop();
                    break;
                case WSD9Widgets.TimerStates.Running:
                    Widgets.TimerState = WSD9Widgets.TimerStates.Stopped;
                    startButton.Enabled = true;
                    pauseButton.Enabled = false;
                    stopButton.Enabled = false;
                    dashboardTimer.Stop();
                    break;
                default:
                    break;
            }
        }

        private void dashboardTimer_Tick(object sender, EventArgs e)
        {
            HandleTimerTick();
        }

        /// <summary>
        /// Automatic dashboard refresh time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void refreshTimeNumericBox_ValueChanged(object sender, EventArgs e)
        {
            if (dashboardTimer.Enabled)
            {
                dashboardTimer.Stop();
                // The (int) cast truncates the box value, so 2.7 becomes 2 and then 2000 ms.
                // Restarting the timer makes the new interval take effect at once.
                dashboardTimer.Interval = (int)refreshTimeNumericBox.Value * 1000; // s->ms
                dashboardTimer.Start();
                // The new interval is stored in the collection only while the timer runs, so it is
                // saved with the widgets.
                Widgets.Interval = dashboardTimer.Interval;
            }
            else // Just remember about
            {
                // While the timer is stopped, only the timer gets the new interval.
                // Widgets.Interval keeps its old value until the next change made while the timer
                // runs.
                dashboardTimer.Interval = (int)refreshTimeNumericBox.Value * 1000; // s->ms
            }

        }

        #endregion
    }
}
