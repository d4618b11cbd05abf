using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

using C1.Win.C1Input;
using C1.Win.C1InputPanel;
using C1.Win.C1Themes;
using C1.Win.C1Sizer;

using TelsaVan;

namespace WinSD9
{
    public partial class TxmEditor : TelsaVan.ChildRibbonForm
    {
        private System.ComponentModel.IContainer components;
        private C1.Win.C1Input.C1Button butOK;
        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1Sizer.C1Sizer c1Sizer1;
        private C1.Win.C1InputPanel.C1InputPanel ipanTransmitter;
        private InputGroupHeader gboxTransmitter;
        private InputLabel lblTxmName;
        private InputTextBox txtTxmName;
        private InputLabel lblTxmType;
        private InputComboBox cmbTxmType;
        private InputLabel lblTxmCA;
        private InputNumericBox nudTxmCA;
        private InputLabel lblTxmProtocol;
        private InputComboBox cmbTxmProtocol;
        private InputGroupHeader gboxCommunication;
        private InputLabel lblComPort;
        private InputComboBox cmbComPort;
        private InputLabel lblComSettings;
        private InputComboBox cmbComSettings;
        private InputLabel inputLabel2;
        private InputButton butTxmTest;
        private InputLabel inputLabel4;
        private InputLabel lblState;
        private InputLabel inputLabel3;
        private InputProgressBar pgbState;
        private InputLabel lblComParity;
        private InputComboBox cmbComParity;
        private InputLabel lblComEndianness;
        private InputComboBox cmbComEndianness;
        private InputLabel lblComStopBits;
        private InputComboBox cmbComStopBits;

        /// <summary>
        /// Releases all resources used by the form.
        /// </summary>
        /// <param name="disposing">True if unmanaged resources should be released.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.butOK = new C1.Win.C1Input.C1Button();
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.c1Sizer1 = new C1.Win.C1Sizer.C1Sizer();
            this.ipanTransmitter = new C1.Win.C1InputPanel.C1InputPanel();
            this.gboxTransmitter = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblTxmType = new C1.Win.C1InputPanel.InputLabel();
            this.cmbTxmType = new C1.Win.C1InputPanel.InputComboBox();
            this.lblTxmName = new C1.Win.C1InputPanel.InputLabel();
            this.txtTxmName = new C1.Win.C1InputPanel.InputTextBox();
            this.lblTxmCA = new C1.Win.C1InputPanel.InputLabel();
            this.nudTxmCA = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblTxmProtocol = new C1.Win.C1InputPanel.InputLabel();
            this.cmbTxmProtocol = new C1.Win.C1InputPanel.InputComboBox();
            this.gboxCommunication = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblComPort = new C1.Win.C1InputPanel.InputLabel();
            this.cmbComPort = new C1.Win.C1InputPanel.InputComboBox();
            this.lblComSettings = new C1.Win.C1InputPanel.InputLabel();
            this.cmbComSettings = new C1.Win.C1InputPanel.InputComboBox();
            this.lblComParity = new C1.Win.C1InputPanel.InputLabel();
            this.cmbComParity = new C1.Win.C1InputPanel.InputComboBox();
            this.lblComStopBits = new C1.Win.C1InputPanel.InputLabel();
            this.cmbComStopBits = new C1.Win.C1InputPanel.InputComboBox();
            this.lblComEndianness = new C1.Win.C1InputPanel.InputLabel();
            this.cmbComEndianness = new C1.Win.C1InputPanel.InputComboBox();
            this.inputLabel2 = new C1.Win.C1InputPanel.InputLabel();
            this.butTxmTest = new C1.Win.C1InputPanel.InputButton();
            this.inputLabel4 = new C1.Win.C1InputPanel.InputLabel();
            this.lblState = new C1.Win.C1InputPanel.InputLabel();
            this.inputLabel3 = new C1.Win.C1InputPanel.InputLabel();
            this.pgbState = new C1.Win.C1InputPanel.InputProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Sizer1)).BeginInit();
            this.c1Sizer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipanTransmitter)).BeginInit();
            this.SuspendLayout();
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(268, 364);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 25);
            this.butOK.TabIndex = 10;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(347, 364);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 11;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // c1Sizer1
            // 
            this.c1Sizer1.BackColor = System.Drawing.SystemColors.Control;
            this.c1Sizer1.Controls.Add(this.ipanTransmitter);
            this.c1Sizer1.Controls.Add(this.butOK);
            this.c1Sizer1.Controls.Add(this.butCancel);
            this.c1Sizer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1Sizer1.GridDefinition = "90.5852417302799:False:False;6.36132315521628:False:True;\t61.0328638497653:False" +
    ":False;17.6056338028169:False:True;17.6056338028169:False:True;";
            this.c1Sizer1.Location = new System.Drawing.Point(0, 0);
            this.c1Sizer1.Name = "c1Sizer1";
            this.c1Sizer1.Size = new System.Drawing.Size(426, 393);
            this.c1Sizer1.TabIndex = 14;
            this.c1Sizer1.Text = "c1Sizer1";
            // 
            // ipanTransmitter
            // 
            this.ipanTransmitter.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
            this.ipanTransmitter.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanTransmitter.Items.Add(this.gboxTransmitter);
            this.ipanTransmitter.Items.Add(this.lblTxmType);
            this.ipanTransmitter.Items.Add(this.cmbTxmType);
            this.ipanTransmitter.Items.Add(this.lblTxmName);
            this.ipanTransmitter.Items.Add(this.txtTxmName);
            this.ipanTransmitter.Items.Add(this.lblTxmCA);
            this.ipanTransmitter.Items.Add(this.nudTxmCA);
            this.ipanTransmitter.Items.Add(this.lblTxmProtocol);
            this.ipanTransmitter.Items.Add(this.cmbTxmProtocol);
            this.ipanTransmitter.Items.Add(this.gboxCommunication);
            this.ipanTransmitter.Items.Add(this.lblComPort);
            this.ipanTransmitter.Items.Add(this.cmbComPort);
            this.ipanTransmitter.Items.Add(this.lblComSettings);
            this.ipanTransmitter.Items.Add(this.cmbComSettings);
            this.ipanTransmitter.Items.Add(this.lblComParity);
            this.ipanTransmitter.Items.Add(this.cmbComParity);
            this.ipanTransmitter.Items.Add(this.lblComStopBits);
            this.ipanTransmitter.Items.Add(this.cmbComStopBits);
            this.ipanTransmitter.Items.Add(this.lblComEndianness);
            this.ipanTransmitter.Items.Add(this.cmbComEndianness);
            this.ipanTransmitter.Items.Add(this.inputLabel2);
            this.ipanTransmitter.Items.Add(this.butTxmTest);
            this.ipanTransmitter.Items.Add(this.inputLabel4);
            this.ipanTransmitter.Items.Add(this.lblState);
            this.ipanTransmitter.Items.Add(this.inputLabel3);
            this.ipanTransmitter.Items.Add(this.pgbState);
            this.ipanTransmitter.Location = new System.Drawing.Point(4, 4);
            this.ipanTransmitter.Name = "ipanTransmitter";
            this.ipanTransmitter.Size = new System.Drawing.Size(418, 356);
            this.ipanTransmitter.TabIndex = 14;
            this.ipanTransmitter.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // gboxTransmitter
            // 
            this.gboxTransmitter.Collapsible = true;
            this.gboxTransmitter.Name = "gboxTransmitter";
            this.gboxTransmitter.Text = "Transmitter";
            // 
            // lblTxmType
            // 
            this.lblTxmType.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Maximum;
            this.lblTxmType.Name = "lblTxmType";
            this.lblTxmType.Text = "Type:";
            this.lblTxmType.Width = 110;
            // 
            // cmbTxmType
            // 
            this.cmbTxmType.DropDownStyle = C1.Win.C1InputPanel.InputComboBoxStyle.DropDownList;
            this.cmbTxmType.Name = "cmbTxmType";
            this.cmbTxmType.Width = 280;
            this.cmbTxmType.ChangeCommitted += new System.EventHandler(this.cmbTxmType_SelectedIndexChanged);
            // 
            // lblTxmName
            // 
            this.lblTxmName.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Maximum;
            this.lblTxmName.Name = "lblTxmName";
            this.lblTxmName.Text = "Name:";
            this.lblTxmName.Width = 110;
            // 
            // txtTxmName
            // 
            this.txtTxmName.Name = "txtTxmName";
            this.txtTxmName.Width = 280;
            // 
            // lblTxmCA
            // 
            this.lblTxmCA.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Maximum;
            this.lblTxmCA.Name = "lblTxmCA";
            this.lblTxmCA.Text = "Address:";
            this.lblTxmCA.Width = 110;
            // 
            // nudTxmCA
            // 
            this.nudTxmCA.Name = "nudTxmCA";
            this.nudTxmCA.Width = 75;
            // 
            // lblTxmProtocol
            // 
            this.lblTxmProtocol.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Maximum;
            this.lblTxmProtocol.Name = "lblTxmProtocol";
            this.lblTxmProtocol.Text = "Protocol:";
            this.lblTxmProtocol.Width = 110;
            // 
            // cmbTxmProtocol
            // 
            this.cmbTxmProtocol.DropDownStyle = C1.Win.C1InputPanel.InputComboBoxStyle.DropDownList;
            this.cmbTxmProtocol.Name = "cmbTxmProtocol";
            this.cmbTxmProtocol.Width = 280;
            this.cmbTxmProtocol.ChangeCommitted += new System.EventHandler(this.cmbTxmProtocol_SelectedIndexChanged);
            // 
            // gboxCommunication
            // 
            this.gboxCommunication.Collapsible = true;
            this.gboxCommunication.Name = "gboxCommunication";
            this.gboxCommunication.Text = "Communication";
            // 
            // lblComPort
            // 
            this.lblComPort.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Maximum;
            this.lblComPort.Name = "lblComPort";
            this.lblComPort.Text = "Port:";
            this.lblComPort.Width = 110;
            // 
            // cmbComPort
            // 
            this.cmbComPort.DropDownStyle = C1.Win.C1InputPanel.InputComboBoxStyle.DropDownList;
            this.cmbComPort.Name = "cmbComPort";
            this.cmbComPort.Width = 280;
            this.cmbComPort.ChangeCommitted += new System.EventHandler(this.cmbComPort_SelectedIndexChanged);
            // 
            // lblComSettings
            // 
            this.lblComSettings.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Maximum;
            this.lblComSettings.Name = "lblComSettings";
            this.lblComSettings.Text = "Settings:";
            this.lblComSettings.Width = 110;
            // 
            // cmbComSettings
            // 
            this.cmbComSettings.DropDownStyle = C1.Win.C1InputPanel.InputComboBoxStyle.DropDownList;
            this.cmbComSettings.Name = "cmbComSettings";
            this.cmbComSettings.Width = 280;
            this.cmbComSettings.ChangeCommitted += new System.EventHandler(this.cmbComSettings_SelectedIndexChanged);
            // 
            // lblComParity
            // 
            this.lblComParity.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Maximum;
            this.lblComParity.Name = "lblComParity";
            this.lblComParity.Text = "Parity:";
            this.lblComParity.Width = 110;
            // 
            // cmbComParity
            // 
            this.cmbComParity.DropDownStyle = C1.Win.C1InputPanel.InputComboBoxStyle.DropDownList;
            this.cmbComParity.Name = "cmbComParity";
            this.cmbComParity.Width = 280;
            this.cmbComParity.ChangeCommitted += new System.EventHandler(this.cmbComParity_ChangeCommitted);
            // 
            // lblComStopBits
            // 
            this.lblComStopBits.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Maximum;
            this.lblComStopBits.Name = "lblComStopBits";
            this.lblComStopBits.Text = "Stop bits:";
            this.lblComStopBits.Width = 110;
            // 
            // cmbComStopBits
            // 
            this.cmbComStopBits.DropDownStyle = C1.Win.C1InputPanel.InputComboBoxStyle.DropDownList;
            this.cmbComStopBits.Name = "cmbComStopBits";
            this.cmbComStopBits.Width = 280;
            // 
            // lblComEndianness
            // 
            this.lblComEndianness.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Maximum;
            this.lblComEndianness.Name = "lblComEndianness";
            this.lblComEndianness.Text = "Endianness:";
            this.lblComEndianness.Width = 110;
            // 
            // cmbComEndianness
            // 
            this.cmbComEndianness.DropDownStyle = C1.Win.C1InputPanel.InputComboBoxStyle.DropDownList;
            this.cmbComEndianness.Name = "cmbComEndianness";
            this.cmbComEndianness.Width = 280;
            // 
            // inputLabel2
            // 
            this.inputLabel2.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Maximum;
            this.inputLabel2.Name = "inputLabel2";
            this.inputLabel2.Width = 110;
            // 
            // butTxmTest
            // 
            this.butTxmTest.Image = global::WinSD9.Properties.Resources.connectNot;
            this.butTxmTest.Name = "butTxmTest";
            this.butTxmTest.TabStop = false;
            this.butTxmTest.Text = "Test connection";
            this.butTxmTest.Click += new System.EventHandler(this.butTxmTest_Click);
            // 
            // inputLabel4
            // 
            this.inputLabel4.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Maximum;
            this.inputLabel4.Name = "inputLabel4";
            this.inputLabel4.Width = 110;
            // 
            // lblState
            // 
            this.lblState.Break = C1.Win.C1InputPanel.BreakType.LineBreak;
            this.lblState.Name = "lblState";
            this.lblState.Text = "COMM State";
            this.lblState.VerticalAlign = C1.Win.C1InputPanel.InputContentAlignment.Maximum;
            this.lblState.Width = 271;
            // 
            // inputLabel3
            // 
            this.inputLabel3.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Maximum;
            this.inputLabel3.Name = "inputLabel3";
            this.inputLabel3.Width = 110;
            // 
            // pgbState
            // 
            this.pgbState.Height = 23;
            this.pgbState.Name = "pgbState";
            this.pgbState.Width = 280;
            // 
            // TxmEditor
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(426, 393);
            this.Controls.Add(this.c1Sizer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TxmEditor";
            this.Text = "TxmEditor";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TxmEditor_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxmEditor_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Sizer1)).EndInit();
            this.c1Sizer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ipanTransmitter)).EndInit();
            this.ResumeLayout(false);
        }
    }

    }
