using System;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace WinSD9
{
    public partial class About
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region "Windows Form Designer generated code "

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinSD9.About));
            this.fgTransmitters = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.picSWIcon = new System.Windows.Forms.PictureBox();
            this.OKButton = new C1.Win.C1Input.C1Button();
            this.lblInfo = new C1.Win.C1Input.C1Label();
            this.lblDescription = new C1.Win.C1Input.C1Label();
            this.lblTransmitters = new C1.Win.C1Input.C1Label();
            this.lnkWebSite = new C1.Win.C1Input.C1Label();
            ((System.ComponentModel.ISupportInitialize)(this.fgTransmitters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSWIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OKButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTransmitters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lnkWebSite)).BeginInit();
            this.SuspendLayout();
            // 
            // fgTransmitters
            // 
            this.fgTransmitters.AllowEditing = false;
            this.fgTransmitters.AutoClipboard = true;
            this.fgTransmitters.ColumnInfo = "3,1,0,0,0,95,Columns:";
            this.fgTransmitters.ExtendLastCol = true;
            this.fgTransmitters.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Heavy;
            this.fgTransmitters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.fgTransmitters.Location = new System.Drawing.Point(12, 177);
            this.fgTransmitters.Name = "fgTransmitters";
            this.fgTransmitters.Rows.Count = 1;
            this.fgTransmitters.Rows.DefaultSize = 19;
            this.fgTransmitters.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
            this.fgTransmitters.Size = new System.Drawing.Size(353, 153);
            this.fgTransmitters.StyleInfo = resources.GetString("fgTransmitters.StyleInfo");
            this.fgTransmitters.TabIndex = 50;
            // 
            // picSWIcon
            // 
            this.picSWIcon.Image = WinSD9.Properties.Resources.RCTBadgerLogo;
            this.picSWIcon.Location = new System.Drawing.Point(12, 12);
            this.picSWIcon.Name = "picSWIcon";
            this.picSWIcon.Size = new System.Drawing.Size(64, 64);
            this.picSWIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picSWIcon.TabIndex = 44;
            this.picSWIcon.TabStop = false;
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(291, 337);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 52;
            this.OKButton.Text = "c1Button1";
            this.OKButton.UseVisualStyleBackColor = true;
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblInfo.ForeColor = System.Drawing.Color.Black;
            this.lblInfo.Location = new System.Drawing.Point(100, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(261, 64);
            this.lblInfo.TabIndex = 54;
            this.lblInfo.Tag = null;
            this.lblInfo.Text = "c1Label1";
            this.lblInfo.TextDetached = true;
            // 
            // lblDescription
            // 
            this.lblDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblDescription.ForeColor = System.Drawing.Color.Black;
            this.lblDescription.Location = new System.Drawing.Point(104, 86);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(261, 64);
            this.lblDescription.TabIndex = 55;
            this.lblDescription.Tag = null;
            this.lblDescription.Text = "c1Label1";
            this.lblDescription.TextDetached = true;
            // 
            // lblTransmitters
            // 
            this.lblTransmitters.AutoSize = true;
            this.lblTransmitters.BackColor = System.Drawing.Color.Transparent;
            this.lblTransmitters.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblTransmitters.ForeColor = System.Drawing.Color.Black;
            this.lblTransmitters.Location = new System.Drawing.Point(13, 158);
            this.lblTransmitters.Name = "lblTransmitters";
            this.lblTransmitters.Size = new System.Drawing.Size(51, 13);
            this.lblTransmitters.TabIndex = 56;
            this.lblTransmitters.Tag = null;
            this.lblTransmitters.Text = "c1Label1";
            this.lblTransmitters.TextDetached = true;
            // 
            // lnkWebSite
            // 
            this.lnkWebSite.AutoSize = true;
            this.lnkWebSite.BackColor = System.Drawing.Color.Transparent;
            this.lnkWebSite.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lnkWebSite.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkWebSite.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lnkWebSite.ForeColor = System.Drawing.Color.Black;
            this.lnkWebSite.Location = new System.Drawing.Point(13, 342);
            this.lnkWebSite.Name = "lnkWebSite";
            this.lnkWebSite.Size = new System.Drawing.Size(51, 13);
            this.lnkWebSite.TabIndex = 57;
            this.lnkWebSite.Tag = null;
            this.lnkWebSite.Text = "c1Label1";
            this.lnkWebSite.TextDetached = true;
            this.lnkWebSite.Click += new System.EventHandler(this.lnkWebSite_Click);
            this.lnkWebSite.MouseEnter += new System.EventHandler(this.lnkWebSite_MouseEnter);
            this.lnkWebSite.MouseLeave += new System.EventHandler(this.lnkWebSite_MouseLeave);
            // 
            // About
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(373, 364);
            this.Controls.Add(this.lnkWebSite);
            this.Controls.Add(this.lblTransmitters);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.fgTransmitters);
            this.Controls.Add(this.picSWIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.About_KeyDown);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            ((System.ComponentModel.ISupportInitialize)(this.fgTransmitters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSWIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OKButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTransmitters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lnkWebSite)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.PictureBox picSWIcon;
        private C1.Win.C1FlexGrid.C1FlexGrid fgTransmitters;
        private C1.Win.C1Input.C1Button OKButton;
        private C1.Win.C1Input.C1Label lblInfo;
        private C1.Win.C1Input.C1Label lblDescription;
        private C1.Win.C1Input.C1Label lblTransmitters;
        private C1.Win.C1Input.C1Label lnkWebSite;
    }
}
