/*
 * Shows a modal dialog that asks for one value, with an HTML-capable message, an optional icon, a
 * single editor and a unit label. Show fills the controls and picks the editor's data type and
 * format from the runtime type of the value passed in. It then grows the message and the window to
 * fit, and blocks in ShowDialog. The OK and Cancel handlers record the outcome and close the form;
 * only OK copies the edited value back, and callers read it through Value once Show returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1InputPanel;

namespace SolsaVio
{
    public class HtmlInputBox : C1.Win.C1Ribbon.C1RibbonForm
    {
        /// <summary>
        /// Outcome returned by Show. Only the two button handlers set it, so closing the form any
        /// other way returns the previous value, which is DialogResult.None on first use.
        /// </summary>
        private System.Windows.Forms.DialogResult mResult;
        private object mValue;
        private string[] mButtonNames = { "OK", "Cancel" };
        private IContainer components;
        private PictureBox picIcon;
        private C1.Win.C1SuperTooltip.C1SuperLabel lblMessage;
        private C1.Win.C1Input.C1NumericEdit cneEditor;
        private Label lblUnit;
        private C1.Win.C1Input.C1Button butOK;
        private C1.Win.C1Input.C1Button butCancel;

        public HtmlInputBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Applies the application's window theme through ConfigManager when the form loads.
        /// </summary>
        private void HtmlInputBox_Load(object sender, EventArgs e)
        {
            this.ChangeTheme();
        }

        /// <summary>
        /// value must not be null, because its type is read with GetType to choose the editor's
        /// format.
        /// </summary>
        public System.Windows.Forms.DialogResult Show(IWin32Window owner, string windowTitle,
            string htmlMessage, string unit, object value, MessageBoxIcon icon)
        {
            this.Text = windowTitle;
            this.lblMessage.Text = htmlMessage;
            this.lblUnit.Text = unit;
            mValue = value;

            Image ico = null;
            // Asterisk is Information, Hand is Error/Stop and Exclamation is Warning in this enum,
            // so each pair shares a branch; any icon not listed falls back to the info image.
            switch (icon)
            {
                case MessageBoxIcon.Asterisk: // Information
                    ico = Properties.Resources.info;
                    break;
                case MessageBoxIcon.Hand:     // Stop
                    ico = Properties.Resources.error;
                    break;
                case MessageBoxIcon.None:
                    ico = null;
                    break;
                case MessageBoxIcon.Question: // Question
                    ico = Properties.Resources.question;
                    break;
                case MessageBoxIcon.Exclamation: // Warning
                    ico = Properties.Resources.warning;
                    break;
                default:
                    ico = Properties.Resources.info;
                    break;
            }

            // With MessageBoxIcon.None there is no image, so the picture box is hidden instead of
            // keeping the designer's default info icon.
            if (ico == null)
            {
                this.picIcon.Visible = false;
            }
            else
            {
                this.picIcon.Image = ico;
                this.picIcon.Visible = true;
            }

            // 값을 표시할 때의 Format을 결정한다
            if (this.mValue.GetType() == typeof(byte))
            {
                this.cneEditor.DataType = typeof(byte);
                this.cneEditor.FormatType = C1.Win.C1Input.FormatTypeEnum.Integer;
            }
            else if (this.mValue.GetType() == typeof(int))
            {
                this.cneEditor.DataType = typeof(int);
                this.cneEditor.FormatType = C1.Win.C1Input.FormatTypeEnum.Integer;
            }
            else if (this.mValue.GetType() == typeof(string))
            {
                this.cneEditor.DataType = typeof(string);
                this.cneEditor.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralString;
            }
            else if (this.mValue.GetType() == typeof(double))
            {
                this.cneEditor.DataType = typeof(double);
                this.cneEditor.FormatType = C1.Win.C1Input.FormatTypeEnum.DecimalFloat;
            }
            else if (this.mValue.GetType() == typeof(System.DateTime))
            {
                this.cneEditor.DataType = typeof(System.DateTime);
                this.cneEditor.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralDate;
            }
            else if (this.mValue.GetType() == typeof(System.TimeSpan))
            {
                this.cneEditor.DataType = typeof(System.TimeSpan);
                this.cneEditor.FormatType = C1.Win.C1Input.FormatTypeEnum.TimeSpan;
            }
            else
            {
                // Any other type keeps the editor's current DataType and only switches the display
                // to a general string.
                this.cneEditor.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralString;
            }

            this.cneEditor.Value = value;

            // 윈도우 높이와 너비를 조절하고 컨트롤들의 배치를 재조정한다
            int mgTopBottom = 12;
            int mgLeftRight = 12;
            // This is the widest the message may be: the client width less the label's left offset
            // and a right margin equal to the icon's left offset. With the designer layout that is
            // 337 - 61 - 12 = 264.
            int maxWc = this.ClientSize.Width - lblMessage.Left - picIcon.Left;

            if (lblMessage.Width > maxWc)
            {
                // Integer division plus one gives the number of rows. A 600 pixel label gives 600
                // / 264 + 1 = 3, so it is fixed at 264 wide with triple height.
                int multi = lblMessage.Width / maxWc + 1;
                lblMessage.AutoSize = false;
                lblMessage.Width = maxWc;
                lblMessage.Height *= multi;
            }

            // The controls are restacked from the message's new bottom: the editor 12 below it,
            // the unit label 12 right of the editor, and both buttons 24 below the editor.
            this.cneEditor.Top = this.lblMessage.Top + this.lblMessage.Height + mgTopBottom;
            this.lblUnit.Top = this.cneEditor.Top;
            this.lblUnit.Left = this.cneEditor.Left + this.cneEditor.Width + mgLeftRight;
            this.butOK.Top = this.cneEditor.Top + this.cneEditor.Height + (2 * mgTopBottom);
            this.butCancel.Top = this.butOK.Top;

            int newWindowHeight = this.butOK.Top + this.butOK.Height + mgTopBottom;
            // The window only grows to fit the buttons plus a bottom margin; it never shrinks
            // below its designer height.
            if (this.ClientSize.Height < newWindowHeight)
            {
                this.ClientSize = new Size(this.ClientSize.Width, newWindowHeight);
            }

            // Blocks until a button handler sets DialogResult or the form is closed another way.
            this.ShowDialog(owner);
            return mResult;
        }

        private void ChangeTheme()
        {
            ConfigManager.SetWindowTheme(this);
        }

        /// <summary>
        /// After Show returns this holds the edited value only if the result is OK; otherwise it
        /// holds the value passed in.
        /// </summary>
        public Object Value
        {
            get { return this.mValue; }
            set { this.mValue = value; }
        }

        public System.Windows.Forms.DialogResult Result
        {
            get { return this.mResult; }
            set { this.mResult = value; }
        }

        public string Message
        {
            get { return this.lblMessage.Text; }
            set { this.lblMessage.Text = value; }
        }

        public string UnitName
        {
            get { return this.lblUnit.Text; }
            set { this.lblUnit.Text = value; }
        }

        public string[] ButtonNames
        {
            get { return this.mButtonNames; }
            set { this.mButtonNames = value; }
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // Copies the edit back before the form closes; Cancel skips this step.
            mValue = this.cneEditor.Value;
            mResult = System.Windows.Forms.DialogResult.OK;
            // Setting DialogResult on a modal form closes it and ends ShowDialog in Show.
            this.DialogResult = this.mResult;
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            mResult = System.Windows.Forms.DialogResult.Cancel;
            this.DialogResult = mResult;
        }

        /// <summary> 
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.lblMessage = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.cneEditor = new C1.Win.C1Input.C1NumericEdit();
            this.lblUnit = new System.Windows.Forms.Label();
            this.butOK = new C1.Win.C1Input.C1Button();
            this.butCancel = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cneEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            this.SuspendLayout();
            // 
            // picIcon
            // 
            this.picIcon.ErrorImage = null;
            this.picIcon.Image = global::SolsaVio.Properties.Resources.info;
            this.picIcon.Location = new System.Drawing.Point(12, 12);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(32, 32);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picIcon.TabIndex = 2;
            this.picIcon.TabStop = false;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(61, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(12, 19);
            this.lblMessage.TabIndex = 5;
            this.lblMessage.Text = "?";
            this.lblMessage.UseMnemonic = true;
            // 
            // cneEditor
            // 
            this.cneEditor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.cneEditor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cneEditor.Calculator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.cneEditor.Calculator.VisualStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.cneEditor.Calculator.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.cneEditor.ImagePadding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.cneEditor.Location = new System.Drawing.Point(61, 42);
            this.cneEditor.Name = "cneEditor";
            this.cneEditor.Size = new System.Drawing.Size(200, 18);
            this.cneEditor.TabIndex = 0;
            this.cneEditor.Tag = null;
            this.cneEditor.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Location = new System.Drawing.Point(267, 42);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(24, 13);
            this.lblUnit.TabIndex = 7;
            this.lblUnit.Text = "unit";
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(95, 72);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 1;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(176, 72);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 2;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // HtmlInputBox
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(337, 107);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.cneEditor);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.picIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "HtmlInputBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "lsInputBox";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Default;
            this.Load += new System.EventHandler(this.HtmlInputBox_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cneEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
