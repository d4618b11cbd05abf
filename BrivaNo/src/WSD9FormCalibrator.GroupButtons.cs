/*
 * Handles the calibrator form's ribbon and button clicks. Grouping of measurement points is turned
 * on or off, the measurement grid's tree is expanded or collapsed, and zero or flow-factor
 * calibration dialogs are opened. It also reads the scale, shows the scale communication history,
 * reapplies the theme when settings change, and disposes the designer components.
 */
using System;
using System.Windows.Forms;
using TelsaVan;
using WSD9DMXDisplay;
using System.Data.SqlClient;
using WSD9Wizard;
using SolsaVio;
using BrateTra;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Command;
using C1FlexGroup;

namespace BrivaNo
{
    public partial class WSD9FormCalibrator: ChildRibbonForm
    {
        private void rbutShowGroups_Click(object sender, EventArgs e)
        {
            // The grouping flag is set before the rows are regrouped, and ControlButtons runs
            // last, after the grid has changed.
            this.Measurements.IsGrouped = true;
            this.GroupMeasurementPoints("");
            this.ControlButtons();
        }
        private void rbutHideGroups_Click(object sender, EventArgs e)
        {
            this.Measurements.IsGrouped = false;
            this.UnGroupMeasuremntPoints();
            this.ControlButtons();
        }

        private void rbutExpandAll_Click(object sender, EventArgs e)
        {
            // In C1FlexGrid, Tree.Show(-1) expands every outline level, while Show(0) below
            // collapses to the top level.
            this.fgMeasurements.Grid.Tree.Show(-1);
        }
        private void rbutCollapseAll_Click(object sender, EventArgs e)
        {
            this.fgMeasurements.Grid.Tree.Show(0);
        }

        private void butZeroCalibration_Click(object sender, EventArgs e)
        {
            this.ShowZeroCalibrationDialog();

        }
        private void butFFCalibration_Click(object sender, EventArgs e)
        {
            this.ShowFlowFactorCalibration();
        }

        private void butReadScale_Click(object sender, EventArgs e)
        {
            this.ReadScale();
            // The overflow check runs right after each manual scale read.
            this.CheckScaleOverflow();
        }
        private void butScaleComHistory_Click(object sender, EventArgs e)
        {
            this.ShowScaleComHistory();
        }

        private void Settings_OnThemeChanged(object sender, WSD9Settings.ThemeChangedEventArguments e)
        {
            this.ChangeTheme();
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is released only on explicit disposal, never from a
            // finalizer.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
