using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;

using TelsaVan;
using SolsaVio;
using C1.Framework;
using C1.Win.C1InputPanel;
using C1.Win.C1Ribbon;

namespace BrivaNo.Functions.Calibrator.Scales
{
	partial class WSD9ScaleTareForm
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
			this.scaleEditorSizer = new C1.Win.C1Sizer.C1Sizer();
			this.butTare = new C1.Win.C1Input.C1Button();
			this.ipanScaleEditor = new C1.Win.C1InputPanel.C1InputPanel();
			this.inputImage1 = new C1.Win.C1InputPanel.InputImage();
			this.lblScaleType = new C1.Win.C1InputPanel.InputLabel();
			this.ighTare = new C1.Win.C1InputPanel.InputGroupHeader();
			this.lblWeight = new C1.Win.C1InputPanel.InputLabel();
			this.txtWeight = new C1.Win.C1InputPanel.InputTextBox();
			this.lblWeightUnit = new C1.Win.C1InputPanel.InputLabel();
			this.lblTareWeight = new C1.Win.C1InputPanel.InputLabel();
			this.txtTareWeight = new C1.Win.C1InputPanel.InputTextBox();
			this.lblTareWeightUnit = new C1.Win.C1InputPanel.InputLabel();
			this.ighComStatus = new C1.Win.C1InputPanel.InputGroupHeader();
			this.lblScaleInfo = new C1.Win.C1InputPanel.InputLabel();
			this.pbarReadProgress = new C1.Win.C1InputPanel.InputProgressBar();
			this.butCancel = new C1.Win.C1Input.C1Button();
			this.butOK = new C1.Win.C1Input.C1Button();
			((System.ComponentModel.ISupportInitialize)(this.scaleEditorSizer)).BeginInit();
			this.scaleEditorSizer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.butTare)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ipanScaleEditor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
			this.SuspendLayout();
			// 
			// scaleEditorSizer
			// 
			this.scaleEditorSizer.Controls.Add(this.butTare);
			this.scaleEditorSizer.Controls.Add(this.ipanScaleEditor);
			this.scaleEditorSizer.Controls.Add(this.butCancel);
			this.scaleEditorSizer.Controls.Add(this.butOK);
			this.scaleEditorSizer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scaleEditorSizer.GridDefinition = "83.7004405286344:False:False;11.0132158590308:False:True;\t23.2919254658385:False" +
				":True;23.9130434782609:False:False;23.2919254658385:False:True;23.2919254658385" +
				":False:True;";
			this.scaleEditorSizer.Location = new System.Drawing.Point(0, 0);
			this.scaleEditorSizer.Name = "scaleEditorSizer";
			this.scaleEditorSizer.Size = new System.Drawing.Size(322, 227);
			this.scaleEditorSizer.TabIndex = 1;
			this.scaleEditorSizer.Text = "c1Sizer1";
			// 
			// butTare
			// 
			this.butTare.Location = new System.Drawing.Point(4, 198);
			this.butTare.Name = "butTare";
			this.butTare.Size = new System.Drawing.Size(75, 25);
			this.butTare.TabIndex = 15;
			this.butTare.Text = "Tare";
			this.butTare.UseVisualStyleBackColor = true;
			this.butTare.Click += new System.EventHandler(this.butTare_Click);
			// 
			// ipanScaleEditor
			// 
			this.ipanScaleEditor.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
			this.ipanScaleEditor.CapturedElement = null;
			this.ipanScaleEditor.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ipanScaleEditor.Items.AddRange(new C1.Win.C1InputPanel.InputComponent[] {
            this.inputImage1,
            this.lblScaleType,
            this.ighTare,
            this.lblWeight,
            this.txtWeight,
            this.lblWeightUnit,
            this.lblTareWeight,
            this.txtTareWeight,
            this.lblTareWeightUnit,
            this.ighComStatus,
            this.lblScaleInfo,
            this.pbarReadProgress});
			this.ipanScaleEditor.Location = new System.Drawing.Point(4, 4);
			this.ipanScaleEditor.Name = "ipanScaleEditor";
			this.ipanScaleEditor.Size = new System.Drawing.Size(314, 190);
			this.ipanScaleEditor.TabIndex = 14;
			this.ipanScaleEditor.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Office2007Blue;
			// 
			// inputImage1
			// 
			this.inputImage1.Break = C1.Win.C1InputPanel.BreakType.Column;
			this.inputImage1.Image = global::BrivaNo.Properties.Resources.Scale32x32;
			this.inputImage1.Name = "inputImage1";
			// 
			// lblScaleType
			// 
			this.lblScaleType.Break = C1.Win.C1InputPanel.BreakType.Row;
			this.lblScaleType.Name = "lblScaleType";
			this.lblScaleType.Text = "Scale type:";
			// 
			// ighTare
			// 
			this.ighTare.Collapsible = true;
			this.ighTare.Name = "ighTare";
			this.ighTare.Text = "Tare the balance";
			// 
			// lblWeight
			// 
			this.lblWeight.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Right;
			this.lblWeight.Name = "lblWeight";
			this.lblWeight.Text = "Weight:";
			this.lblWeight.Width = 150;
			// 
			// txtWeight
			// 
			this.txtWeight.Break = C1.Win.C1InputPanel.BreakType.None;
			this.txtWeight.Name = "txtWeight";
			this.txtWeight.ReadOnly = true;
			// 
			// lblWeightUnit
			// 
			this.lblWeightUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			this.lblWeightUnit.Name = "lblWeightUnit";
			this.lblWeightUnit.Text = "g";
			// 
			// lblTareWeight
			// 
			this.lblTareWeight.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Right;
			this.lblTareWeight.Name = "lblTareWeight";
			this.lblTareWeight.Text = "Weight:";
			this.lblTareWeight.Width = 150;
			// 
			// txtTareWeight
			// 
			this.txtTareWeight.Break = C1.Win.C1InputPanel.BreakType.None;
			this.txtTareWeight.Name = "txtTareWeight";
			this.txtTareWeight.ReadOnly = true;
			// 
			// lblTareWeightUnit
			// 
			this.lblTareWeightUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			this.lblTareWeightUnit.Name = "lblTareWeightUnit";
			this.lblTareWeightUnit.Text = "g";
			// 
			// ighComStatus
			// 
			this.ighComStatus.Collapsible = true;
			this.ighComStatus.Name = "ighComStatus";
			this.ighComStatus.Text = "Communication state";
			// 
			// lblScaleInfo
			// 
			this.lblScaleInfo.Break = C1.Win.C1InputPanel.BreakType.Row;
			this.lblScaleInfo.Name = "lblScaleInfo";
			this.lblScaleInfo.Text = "Label";
			// 
			// pbarReadProgress
			// 
			this.pbarReadProgress.Name = "pbarReadProgress";
			this.pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Collapsed;
			this.pbarReadProgress.Width = 300;
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(243, 198);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 25);
			this.butCancel.TabIndex = 13;
			this.butCancel.Text = "Cancel";
			this.butCancel.UseVisualStyleBackColor = true;
			// 
			// butOK
			// 
			this.butOK.Enabled = false;
			this.butOK.Location = new System.Drawing.Point(164, 198);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(75, 25);
			this.butOK.TabIndex = 12;
			this.butOK.Text = "OK";
			this.butOK.UseVisualStyleBackColor = true;
			// 
			// WSD9ScaleTareForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
			this.ClientSize = new System.Drawing.Size(322, 227);
			this.Controls.Add(this.scaleEditorSizer);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(330, 260);
			this.Name = "WSD9ScaleTareForm";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "WSD9ScaleTareForm";
			this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Office2007Blue;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9ScaleTareForm_FormClosing);
			this.Load += new System.EventHandler(this.WSD9ScaleTareForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.scaleEditorSizer)).EndInit();
			this.scaleEditorSizer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.butTare)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ipanScaleEditor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private C1.Win.C1Sizer.C1Sizer scaleEditorSizer;
		private C1.Win.C1InputPanel.C1InputPanel ipanScaleEditor;
		private C1.Win.C1InputPanel.InputImage inputImage1;
		private C1.Win.C1InputPanel.InputLabel lblScaleType;
		private C1.Win.C1InputPanel.InputGroupHeader ighTare;
		private C1.Win.C1InputPanel.InputLabel lblWeight;
		private C1.Win.C1InputPanel.InputTextBox txtWeight;
		private C1.Win.C1InputPanel.InputLabel lblWeightUnit;
		private C1.Win.C1InputPanel.InputLabel lblTareWeight;
		private C1.Win.C1InputPanel.InputTextBox txtTareWeight;
		private C1.Win.C1InputPanel.InputLabel lblTareWeightUnit;
		private C1.Win.C1Input.C1Button butCancel;
		private C1.Win.C1Input.C1Button butOK;
		private C1.Win.C1InputPanel.InputLabel lblScaleInfo;
		private C1.Win.C1InputPanel.InputProgressBar pbarReadProgress;
		private C1.Win.C1InputPanel.InputGroupHeader ighComStatus;
		private C1.Win.C1Input.C1Button butTare;
	}
}
