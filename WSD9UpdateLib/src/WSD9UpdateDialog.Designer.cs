namespace WSD9UpdateLib
    {
    partial class WSD9UpdateDialog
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9UpdateDialog));
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.WhatsNewLabel = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.UpdateInfoGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.HeaderLabel = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.UpdatePicture = new System.Windows.Forms.PictureBox();
            this.InsallButton = new C1.Win.C1Input.C1Button();
            this.DoNotInsallButton = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).BeginInit();
            this.sizerMisc.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateInfoGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdatePicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InsallButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DoNotInsallButton)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerMisc
            // 
            this.sizerMisc.Controls.Add(this.DoNotInsallButton);
            this.sizerMisc.Controls.Add(this.InsallButton);
            this.sizerMisc.Controls.Add(this.panel1);
            this.sizerMisc.Controls.Add(this.UpdateInfoGrid);
            this.sizerMisc.Controls.Add(this.HeaderLabel);
            this.sizerMisc.Controls.Add(this.UpdatePicture);
            this.sizerMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerMisc.GridDefinition = resources.GetString("sizerMisc.GridDefinition");
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Padding = new System.Windows.Forms.Padding(5);
            this.sizerMisc.Size = new System.Drawing.Size(434, 462);
            this.sizerMisc.SplitterWidth = 10;
            this.sizerMisc.TabIndex = 0;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.WhatsNewLabel);
            this.panel1.Location = new System.Drawing.Point(5, 145);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(424, 277);
            this.panel1.TabIndex = 6;
            // 
            // WhatsNewLabel
            // 
            this.WhatsNewLabel.AutoSize = true;
            this.WhatsNewLabel.BackColor = System.Drawing.Color.White;
            this.WhatsNewLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.WhatsNewLabel.Location = new System.Drawing.Point(0, 0);
            this.WhatsNewLabel.MinimumSize = new System.Drawing.Size(200, 0);
            this.WhatsNewLabel.Name = "WhatsNewLabel";
            this.WhatsNewLabel.Size = new System.Drawing.Size(420, 19);
            this.WhatsNewLabel.TabIndex = 5;
            this.WhatsNewLabel.UseMnemonic = true;
            // 
            // UpdateInfoGrid
            // 
            this.UpdateInfoGrid.ColumnInfo = "4,0,0,0,0,95,Columns:0{Caption:\"Name\";AllowDragging:False;AllowEditing:False;Style" +
    ":\"DataType:System.String;TextAlign:LeftCenter;\";}\t";
            this.UpdateInfoGrid.ExtendLastCol = true;
            this.UpdateInfoGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.UpdateInfoGrid.Location = new System.Drawing.Point(5, 79);
            this.UpdateInfoGrid.Name = "UpdateInfoGrid";
            this.UpdateInfoGrid.Rows.Count = 1;
            this.UpdateInfoGrid.Rows.DefaultSize = 19;
            this.UpdateInfoGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.UpdateInfoGrid.Size = new System.Drawing.Size(424, 56);
            this.UpdateInfoGrid.StyleInfo = resources.GetString("UpdateInfoGrid.StyleInfo");
            this.UpdateInfoGrid.TabIndex = 2;
            // 
            // HeaderLabel
            // 
            this.HeaderLabel.Location = new System.Drawing.Point(79, 5);
            this.HeaderLabel.Name = "HeaderLabel";
            this.HeaderLabel.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.HeaderLabel.Size = new System.Drawing.Size(350, 64);
            this.HeaderLabel.TabIndex = 1;
            this.HeaderLabel.Text = "Header message";
            this.HeaderLabel.UseMnemonic = true;
            // 
            // UpdatePicture
            // 
            this.UpdatePicture.Image = global::WSD9UpdateLib.Properties.Resources.update64x64;
            this.UpdatePicture.Location = new System.Drawing.Point(5, 5);
            this.UpdatePicture.Name = "UpdatePicture";
            this.UpdatePicture.Size = new System.Drawing.Size(64, 64);
            this.UpdatePicture.TabIndex = 0;
            this.UpdatePicture.TabStop = false;
            // 
            // InsallButton
            // 
            this.InsallButton.Location = new System.Drawing.Point(219, 432);
            this.InsallButton.Name = "InsallButton";
            this.InsallButton.Size = new System.Drawing.Size(100, 25);
            this.InsallButton.TabIndex = 7;
            this.InsallButton.Text = "Install";
            this.InsallButton.UseVisualStyleBackColor = true;
            this.InsallButton.Click += new System.EventHandler(this.InsallButton_Click);
            // 
            // DoNotInsallButton
            // 
            this.DoNotInsallButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.DoNotInsallButton.Location = new System.Drawing.Point(329, 432);
            this.DoNotInsallButton.Name = "DoNotInsallButton";
            this.DoNotInsallButton.Size = new System.Drawing.Size(100, 25);
            this.DoNotInsallButton.TabIndex = 8;
            this.DoNotInsallButton.Text = "Cancel";
            this.DoNotInsallButton.UseVisualStyleBackColor = true;
            // 
            // WSD9UpdateDialog
            // 
            this.AcceptButton = this.InsallButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.CancelButton = this.DoNotInsallButton;
            this.ClientSize = new System.Drawing.Size(434, 462);
            this.Controls.Add(this.sizerMisc);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "WSD9UpdateDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WSD9UpdateDialog";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9UpdateDialog_FormClosed);
            this.Load += new System.EventHandler(this.WSD9UpdateDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateInfoGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdatePicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InsallButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DoNotInsallButton)).EndInit();
            this.ResumeLayout(false);

            }

        #endregion

        #region |   Visual Glue   |

        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private System.Windows.Forms.PictureBox UpdatePicture;
        private C1.Win.C1SuperTooltip.C1SuperLabel HeaderLabel;
        private C1.Win.C1FlexGrid.C1FlexGrid UpdateInfoGrid;
        private System.Windows.Forms.Panel panel1;
        private C1.Win.C1SuperTooltip.C1SuperLabel WhatsNewLabel;
        private C1.Win.C1Input.C1Button DoNotInsallButton;
        private C1.Win.C1Input.C1Button InsallButton;

        #endregion
        }
    }
