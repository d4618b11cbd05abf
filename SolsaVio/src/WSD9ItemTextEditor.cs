/*
 * Wraps a user control so it can sit as a single item in a C1InputPanel. The control's own panel
 * holds a label, a text box, an accept button, a unit combo box and two buttons for more or fewer
 * decimal digits. The host builds the editor and hands it to InputControlHost. The editor only
 * applies the window theme on Load, and it exposes each panel item through a read-only property so
 * the owner can set text and attach handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1InputPanel;

namespace SolsaVio
{
    public class WSD9ItemTextEditorHost : C1.Win.C1InputPanel.InputControlHost
    {
        public WSD9ItemTextEditorHost()
            : base(new WSD9ItemTextEditor())
        { }

        public WSD9ItemTextEditor Editor
        {
            // The cast holds because the base constructor was given a WSD9ItemTextEditor as its
            // control.
            get { return (WSD9ItemTextEditor)this.Control; }
        }
    }

    public class WSD9ItemTextEditor : System.Windows.Forms.UserControl
    {
        private IContainer components;
        private C1.Win.C1InputPanel.C1InputPanel ipanEditor;
        private C1.Win.C1InputPanel.InputLabel lblItem;
        private C1.Win.C1InputPanel.InputTextBox txtValue;
        private C1.Win.C1InputPanel.InputButton butModify;
        private C1.Win.C1InputPanel.InputComboBox cmbUnit;
        private C1.Win.C1InputPanel.InputButton butMoreDigits;
        private C1.Win.C1InputPanel.InputButton butLessDigits;

        public WSD9ItemTextEditor()
        {
            InitializeComponent();
        }

        private void WSD9ItemTextEditor_Load(object sender, EventArgs e)
        {
            ChangeTheme();
        }

        private void ChangeTheme()
        {
            ConfigManager.SetWindowTheme(this);
        }

        /// <summary>
        /// These properties return references to the live panel items, so changes made through them
        /// appear in the editor at once.
        /// </summary>
        public InputLabel Label
        {
            get { return this.lblItem; }
        }

        public InputTextBox TextBox
        {
            get { return this.txtValue; }
        }

        public InputButton ModifyButton
        {
            get { return this.butModify; }
        }

        public InputComboBox Units
        {
            get { return this.cmbUnit; }
        }

        public InputButton MoreDigitsButton
        {
            get { return this.butMoreDigits; }
        }

        public InputButton LessDigitsButton
        {
            get { return this.butLessDigits; }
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

        #region 구성 요소 디자이너에서 생성한 코드

        /// <summary> 
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.ipanEditor = new C1.Win.C1InputPanel.C1InputPanel();
            this.lblItem = new C1.Win.C1InputPanel.InputLabel();
            this.txtValue = new C1.Win.C1InputPanel.InputTextBox();
            this.butModify = new C1.Win.C1InputPanel.InputButton();
            this.cmbUnit = new C1.Win.C1InputPanel.InputComboBox();
            this.butMoreDigits = new C1.Win.C1InputPanel.InputButton();
            this.butLessDigits = new C1.Win.C1InputPanel.InputButton();
            ((System.ComponentModel.ISupportInitialize)(this.ipanEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // ipanEditor
            // 
            this.ipanEditor.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanEditor.CapturedElement = null;
            this.ipanEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipanEditor.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanEditor.Items.Add(this.lblItem);
            this.ipanEditor.Items.Add(this.txtValue);
            this.ipanEditor.Items.Add(this.butModify);
            this.ipanEditor.Items.Add(this.cmbUnit);
            this.ipanEditor.Items.Add(this.butMoreDigits);
            this.ipanEditor.Items.Add(this.butLessDigits);
            this.ipanEditor.Location = new System.Drawing.Point(0, 0);
            this.ipanEditor.Name = "ipanEditor";
            this.ipanEditor.Size = new System.Drawing.Size(355, 47);
            this.ipanEditor.TabIndex = 0;
            this.ipanEditor.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Office2007Blue;
            // 
            // lblItem
            // 
            this.lblItem.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblItem.Name = "lblItem";
            this.lblItem.Text = "Label";
            // 
            // txtValue
            // 
            this.txtValue.Break = C1.Win.C1InputPanel.BreakType.None;
            this.txtValue.Name = "txtValue";
            this.txtValue.Width = 148;
            // 
            // butModify
            // 
            this.butModify.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butModify.Image = global::SolsaVio.Properties.Resources.accept;
            this.butModify.Name = "butModify";
            // 
            // cmbUnit
            // 
            this.cmbUnit.Break = C1.Win.C1InputPanel.BreakType.None;
            this.cmbUnit.Name = "cmbUnit";
            this.cmbUnit.Width = -1;
            // 
            // butMoreDigits
            // 
            this.butMoreDigits.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butMoreDigits.Image = global::SolsaVio.Properties.Resources.increaseDecimals;
            this.butMoreDigits.Name = "butMoreDigits";
            // 
            // butLessDigits
            // 
            this.butLessDigits.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butLessDigits.Image = global::SolsaVio.Properties.Resources.decreaseDecimals;
            this.butLessDigits.Name = "butLessDigits";
            // 
            // WSD9ItemTextEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ipanEditor);
            this.Name = "WSD9ItemTextEditor";
            this.Size = new System.Drawing.Size(355, 47);
            this.Load += new System.EventHandler(this.WSD9ItemTextEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ipanEditor)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
