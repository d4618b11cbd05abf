namespace GalvoRo.SpecialFunctions.TxmTester.SNGLib
{
    partial class SNGGeneratorForm : TelsaVan.ChildRibbonForm
    {
        enum ColIDfgSerialNumbersEnum
        {
            ID,
            Location,
            Operator,
            CreatedAtDate,
            CreatedAtTime,
            ComponentSerialNumber,
            FileName,
            SerialNumber,
        }

        const string HSecForm = "SNGGeneratorForm";
        const string HKeyformTitle = "formTitle";
       
        const string HSecApplication = "Application";


        const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        const string HKeytxtGroupMessage = "txtGroupMessage";
        const string HKeycolNameID = "colNameID";
        const string HKeycolNameLocation = "colNameLocation";
        const string HKeycolNameOperator = "colNameOperator";
        const string HKeycolNameCreatedAtDate = "colNameCreatedAtDate";
        const string HKeycolNameCreatedAtTime = "colNameCreatedAtTime";
        const string HKeycolNameComponentSerialNumber = "colNameComponentSerialNumber";
        const string HKeycolFileName = "colFileName";
        const string HKeybutGenerateTTip = "butGenerateTTip";

        const string HKeybutOK = "butOK";
        const string HKeybutCancel = "butCancel";
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {           
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SNGGeneratorForm));
            this.ipanToolbar = new C1.Win.C1InputPanel.C1InputPanel();
            this.lblOperator = new C1.Win.C1InputPanel.InputLabel();
            this.cmbOperators = new C1.Win.C1InputPanel.InputComboBox();
            this.lblLocation = new C1.Win.C1InputPanel.InputLabel();
            this.cmbLocations = new C1.Win.C1InputPanel.InputComboBox();
            this.inputSeparator1 = new C1.Win.C1InputPanel.InputSeparator();
            this.butGenerate = new C1.Win.C1InputPanel.InputButton();
            this.fgSerialNumbers = new C1FlexGroup.C1FlexGroup();
            this.c1Sizer1 = new C1.Win.C1Sizer.C1Sizer();
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.butOK = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.ipanToolbar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgSerialNumbers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgSerialNumbers.Grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Sizer1)).BeginInit();
            this.c1Sizer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
            this.SuspendLayout();
            // 
            // ipanToolbar
            // 
            this.ipanToolbar.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanToolbar.CapturedElement = null;
            this.ipanToolbar.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanToolbar.Items.Add(this.lblOperator);
            this.ipanToolbar.Items.Add(this.cmbOperators);
            this.ipanToolbar.Items.Add(this.lblLocation);
            this.ipanToolbar.Items.Add(this.cmbLocations);
            this.ipanToolbar.Items.Add(this.inputSeparator1);
            this.ipanToolbar.Items.Add(this.butGenerate);
            this.ipanToolbar.Location = new System.Drawing.Point(4, 4);
            this.ipanToolbar.Name = "ipanToolbar";
            this.ipanToolbar.Size = new System.Drawing.Size(474, 30);
            this.ipanToolbar.TabIndex = 1;
            this.ipanToolbar.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // lblOperator
            // 
            this.lblOperator.Name = "lblOperator";
            this.lblOperator.Text = "Operator:";
            // 
            // cmbOperators
            // 
            this.cmbOperators.Break = C1.Win.C1InputPanel.BreakType.None;
            this.cmbOperators.Name = "cmbOperators";
            this.cmbOperators.Width = 150;
            this.cmbOperators.ChangeCommitted += new System.EventHandler(this.cmbOperators_ChangeCommitted);
            // 
            // lblLocation
            // 
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Text = "Location:";
            // 
            // cmbLocations
            // 
            this.cmbLocations.Break = C1.Win.C1InputPanel.BreakType.None;
            this.cmbLocations.Name = "cmbLocations";
            this.cmbLocations.Width = 150;
            this.cmbLocations.ChangeCommitted += new System.EventHandler(this.cmbLocations_ChangeCommitted);
            // 
            // inputSeparator1
            // 
            this.inputSeparator1.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inputSeparator1.ElementWidth = 1;
            this.inputSeparator1.Height = 20;
            this.inputSeparator1.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.MiddleLeft;
            this.inputSeparator1.Name = "inputSeparator1";
            this.inputSeparator1.VerticalAlign = C1.Win.C1InputPanel.InputContentAlignment.MiddleCenter;
            this.inputSeparator1.Width = 7;
            // 
            // butGenerate
            // 
            this.butGenerate.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butGenerate.Image = global::GalvoRo.Properties.Resources.reBuild;
            this.butGenerate.Name = "butGenerate";
            this.butGenerate.Click += new System.EventHandler(this.butGenerate_Click);
            // 
            // fgSerialNumbers
            // 
            this.fgSerialNumbers.BackColor = System.Drawing.SystemColors.ControlDark;
            this.fgSerialNumbers.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fgSerialNumbers.FilterRow = true;
            this.fgSerialNumbers.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            // 
            // 
            // 
            this.fgSerialNumbers.Grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
            this.fgSerialNumbers.Grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.fgSerialNumbers.Grid.ColumnInfo = "10,1,0,0,0,95,Columns:0{Width:19;}\t";
            this.fgSerialNumbers.Grid.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.fgSerialNumbers.Grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.fgSerialNumbers.Grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.fgSerialNumbers.Grid.Location = new System.Drawing.Point(0, 0);
            this.fgSerialNumbers.Grid.Name = "";
            this.fgSerialNumbers.Grid.Rows.DefaultSize = 19;
            this.fgSerialNumbers.Grid.Rows.Fixed = 2;
            this.fgSerialNumbers.Grid.ShowCursor = true;
            this.fgSerialNumbers.Grid.Size = new System.Drawing.Size(470, 261);
            this.fgSerialNumbers.Grid.StyleInfo = resources.GetString("fgSerialNumbers.Grid.StyleInfo");
            this.fgSerialNumbers.Grid.TabIndex = 1;
            this.fgSerialNumbers.Grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Symbols;
            this.fgSerialNumbers.Image = null;
            this.fgSerialNumbers.Location = new System.Drawing.Point(4, 38);
            this.fgSerialNumbers.Name = "fgSerialNumbers";
            this.fgSerialNumbers.ShowGroups = false;
            this.fgSerialNumbers.Size = new System.Drawing.Size(474, 265);
            this.fgSerialNumbers.TabIndex = 2;
            this.fgSerialNumbers.TabStop = false;
            // 
            // c1Sizer1
            // 
            this.c1Sizer1.Controls.Add(this.butCancel);
            this.c1Sizer1.Controls.Add(this.butOK);
            this.c1Sizer1.Controls.Add(this.ipanToolbar);
            this.c1Sizer1.Controls.Add(this.fgSerialNumbers);
            this.c1Sizer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1Sizer1.GridDefinition = "8.92857142857143:False:True;78.8690476190476:False:False;7.44047619047619:False:True" +
                ";\t65.5601659751037:False:False;15.5601659751037:False:True;15.5601659751037:Fals" +
                "e:True;";
            this.c1Sizer1.Location = new System.Drawing.Point(0, 0);
            this.c1Sizer1.Name = "c1Sizer1";
            this.c1Sizer1.Size = new System.Drawing.Size(482, 336);
            this.c1Sizer1.TabIndex = 3;
            this.c1Sizer1.Text = "c1Sizer1";
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(403, 307);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 4;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(324, 307);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 25);
            this.butOK.TabIndex = 3;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // SNGGeneratorForm
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(482, 336);
            this.Controls.Add(this.c1Sizer1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(490, 300);
            this.Name = "SNGGeneratorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SNGGeneratorForm";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SNGGeneratorForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SNGGeneratorForm_FormClosed);
            this.Load += new System.EventHandler(this.SNGGeneratorForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ipanToolbar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgSerialNumbers.Grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgSerialNumbers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Sizer1)).EndInit();
            this.c1Sizer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
            this.ResumeLayout(false);

        }

		#endregion

        private C1.Win.C1InputPanel.C1InputPanel ipanToolbar;
        private C1.Win.C1InputPanel.InputButton butGenerate;
        private C1.Win.C1InputPanel.InputSeparator inputSeparator1;
        private C1FlexGroup.C1FlexGroup fgSerialNumbers;
        private C1.Win.C1Sizer.C1Sizer c1Sizer1;
        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1Input.C1Button butOK;
        private C1.Win.C1InputPanel.InputLabel lblOperator;
        private C1.Win.C1InputPanel.InputComboBox cmbOperators;
        private C1.Win.C1InputPanel.InputLabel lblLocation;
        private C1.Win.C1InputPanel.InputComboBox cmbLocations;
    }
}
