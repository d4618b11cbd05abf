using BrivaNo.Properties;

namespace BrivaNo.Functions.SensorSizeTable
{
    partial class SensorSizeEditorForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.formSizer = new C1.Win.C1Sizer.C1Sizer();
            this.ipanToolBar = new C1.Win.C1InputPanel.C1InputPanel();
            this.butAdd = new C1.Win.C1InputPanel.InputButton();
            this.butEdit = new C1.Win.C1InputPanel.InputButton();
            this.butDelete = new C1.Win.C1InputPanel.InputButton();
            this.butUnits = new C1.Win.C1InputPanel.InputButton();
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.butOk = new C1.Win.C1Input.C1Button();
            this.fgSensorSizes = new C1.Win.C1FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.formSizer)).BeginInit();
            this.formSizer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipanToolBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgSensorSizes)).BeginInit();
            this.SuspendLayout();
            // 
            // formSizer
            // 
            this.formSizer.Controls.Add(this.ipanToolBar);
            this.formSizer.Controls.Add(this.butCancel);
            this.formSizer.Controls.Add(this.butOk);
            this.formSizer.Controls.Add(this.fgSensorSizes);
            this.formSizer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.formSizer.GridDefinition = "11.1524163568773:False:True;73.6059479553903:False:False;9.29368029739777:False:True;\t57.6530612244898:False:False;19.1326530612245:False:True;19.1326530612245:False:True;";
            this.formSizer.Location = new System.Drawing.Point(0, 0);
            this.formSizer.Name = "formSizer";
            this.formSizer.Size = new System.Drawing.Size(392, 269);
            this.formSizer.TabIndex = 0;
            this.formSizer.Text = "c1Sizer1";
            // 
            // ipanToolBar
            // 
            this.ipanToolBar.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanToolBar.CapturedElement = null;
            this.ipanToolBar.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanToolBar.Items.Add(this.butAdd);
            this.ipanToolBar.Items.Add(this.butEdit);
            this.ipanToolBar.Items.Add(this.butDelete);
            this.ipanToolBar.Items.Add(this.butUnits);
            this.ipanToolBar.Location = new System.Drawing.Point(4, 4);
            this.ipanToolBar.Name = "ipanToolBar";
            this.ipanToolBar.Size = new System.Drawing.Size(384, 30);
            this.ipanToolBar.TabIndex = 3;
            // 
            // butAdd
            // 
            this.butAdd.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butAdd.Image = global::BrivaNo.Properties.Resources.Add;
            this.butAdd.Name = "butAdd";
            this.butAdd.TabStop = false;
            this.butAdd.Click += new System.EventHandler(this.butAdd_Click);
            // 
            // butEdit
            // 
            this.butEdit.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butEdit.Image = global::BrivaNo.Properties.Resources.EditTableHS;
            this.butEdit.Name = "butEdit";
            this.butEdit.TabStop = false;
            this.butEdit.Click += new System.EventHandler(this.butEdit_Click);
            // 
            // butDelete
            // 
            this.butDelete.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butDelete.Image = global::BrivaNo.Properties.Resources.Delete;
            this.butDelete.Name = "butDelete";
            this.butDelete.TabStop = false;
            this.butDelete.Click += new System.EventHandler(this.butDelete_Click);
            // 
            // butUnits
            // 
            this.butUnits.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butUnits.Name = "butUnits";
            this.butUnits.TabStop = false;
            this.butUnits.Text = "lbm";
            this.butUnits.Click += new System.EventHandler(this.butUnits_Click);
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(313, 240);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 2;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butOk
            // 
            this.butOk.Location = new System.Drawing.Point(234, 240);
            this.butOk.Name = "butOk";
            this.butOk.Size = new System.Drawing.Size(75, 25);
            this.butOk.TabIndex = 1;
            this.butOk.Text = "OK";
            this.butOk.UseVisualStyleBackColor = true;
            this.butOk.Click += new System.EventHandler(this.butOk_Click);
            // 
            // fgSensorSizes
            // 
            this.fgSensorSizes.ColumnInfo = "10,1,0,0,0,95,Columns:";
            this.fgSensorSizes.Location = new System.Drawing.Point(4, 38);
            this.fgSensorSizes.Name = "fgSensorSizes";
            this.fgSensorSizes.Rows.DefaultSize = 19;
            this.fgSensorSizes.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.fgSensorSizes.Size = new System.Drawing.Size(384, 198);
            this.fgSensorSizes.TabIndex = 0;
            // 
            // SensorSizeEditorForm
            // 
            this.AcceptButton = this.butOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(392, 269);
            this.Controls.Add(this.formSizer);
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "SensorSizeEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SensorSizeEditorForm";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SensorSizeEditorForm_FormClosed);
            this.Load += new System.EventHandler(this.SensorSizeEditorForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.formSizer)).EndInit();
            this.formSizer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ipanToolBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgSensorSizes)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1Sizer.C1Sizer formSizer;
        private C1.Win.C1FlexGrid.C1FlexGrid fgSensorSizes;
        private C1.Win.C1InputPanel.C1InputPanel ipanToolBar;
        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1Input.C1Button butOk;
        private C1.Win.C1InputPanel.InputButton butAdd;
        private C1.Win.C1InputPanel.InputButton butEdit;
        private C1.Win.C1InputPanel.InputButton butDelete;
        private C1.Win.C1InputPanel.InputButton butUnits;
    }
}
