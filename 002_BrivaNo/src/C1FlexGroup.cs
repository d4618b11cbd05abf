using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace BrivaNo
{
    /// <summary>
    /// Group box that always hosts one C1FlexGrid filling its whole client area; the grid is built
    /// in the constructor, so Grid is never null after construction.
    /// </summary>
    public class C1FlexGroup : System.Windows.Forms.GroupBox
    {
        public enum enumGroupType
        {
            GroupWithFlexGridUseLocalizer,
            GroupWithFlexGrid
        }

        protected enumGroupType mGroupType = enumGroupType.GroupWithFlexGrid;
        public enumGroupType GroupType
        {
            get { return mGroupType; }
            set
            {
                this.SuspendLayout();
                mGroupType = value;
                // Both cases are empty, so changing GroupType only stores the value and suspends
                // and resumes layout.
                switch (mGroupType)
                {
                    case enumGroupType.GroupWithFlexGridUseLocalizer:
                        {
                            break;
                        }
                    case enumGroupType.GroupWithFlexGrid:
                        {
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                this.ResumeLayout();
            }
        }

        protected C1FlexGrid mGrid;
        public C1FlexGrid Grid { get { return mGrid; } }


        public C1FlexGroup()
        {
            this.CreateGrid();
        }

        protected void CreateGrid()
        {
            C1.Win.C1FlexGrid.CellStyle cellStyle1 = new C1.Win.C1FlexGrid.CellStyle();

            // The grid is created with this group box as its parent, so it is already in Controls
            // when the docking and styles below are applied.
            this.mGrid = new C1.Win.C1FlexGrid.C1FlexGrid(this);

            this.mGrid.Location = new System.Drawing.Point(10, 26);
            // Dock Fill makes the grid size the box's client area, so the location set just before
            // it has no visible effect.
            this.mGrid.Dock = DockStyle.Fill;
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).BeginInit();
            this.mGrid.ForeColor = System.Drawing.Color.Black;
            // Columns without their own width start at 135 pixels.
            this.mGrid.Cols.DefaultSize = 135;
            cellStyle1.Border.Direction = C1.Win.C1FlexGrid.BorderDirFlags.None;
            cellStyle1.ForeColor = System.Drawing.Color.Black;
            // Both lines configure the grid's "Normal" style, one for no borders and one for black
            // text; cellStyle1 gets the same values but is never added to the grid.
            this.mGrid.Styles.Add("Normal").Border.Direction = C1.Win.C1FlexGrid.BorderDirFlags.None;
            this.mGrid.Styles.Add("Normal").ForeColor = System.Drawing.Color.Black;
            ((System.ComponentModel.ISupportInitialize)(this.mGrid)).EndInit();
        }
    }
}
