namespace BrivaNo
{
    partial class ItemListEditor
    {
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.butOK = new C1.Win.C1Input.C1Button();
            this.itmListEditor = new TelsaVan.WSD9ItemListEditor();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).BeginInit();
            this.sizerMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerMisc
            // 
            this.sizerMisc.Controls.Add(this.butCancel);
            this.sizerMisc.Controls.Add(this.butOK);
            this.sizerMisc.Controls.Add(this.itmListEditor);
            this.sizerMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerMisc.GridDefinition = "91.5367483296214:False:False;5.79064587973274:False:False;\t71.9594594594595:False:False;12.6689189189189:False:True;12.6689189189189:False:True;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(592, 449);
            this.sizerMisc.TabIndex = 0;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(513, 419);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 26);
            this.butCancel.TabIndex = 12;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(434, 419);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 26);
            this.butOK.TabIndex = 11;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // itmListEditor
            // 
            this.itmListEditor.AllowAddRecordTypeItem = true;
            this.itmListEditor.AllowChangeTransmitter = true;
            this.itmListEditor.ItemList = null;
            this.itmListEditor.Location = new System.Drawing.Point(4, 4);
            this.itmListEditor.Mode = default(TelsaVan.WSD9ItemListEditor.ModeEnum);
            this.itmListEditor.Name = "itmListEditor";
            this.itmListEditor.Size = new System.Drawing.Size(584, 411);
            this.itmListEditor.TabIndex = 0;
            // 
            // ItemListEditor
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(592, 449);
            this.Controls.Add(this.sizerMisc);
            this.KeyPreview = true;
            this.Name = "ItemListEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ItemListEditor";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ItemListEditor_FormClosed);
            this.Load += new System.EventHandler(this.ItemListEditor_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ItemListEditor_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private TelsaVan.WSD9ItemListEditor itmListEditor;
        private C1.Win.C1Input.C1Button butOK;
        private C1.Win.C1Input.C1Button butCancel;
    }
}
