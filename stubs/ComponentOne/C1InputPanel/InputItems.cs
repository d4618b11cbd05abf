// Stands in for ComponentOne's C1InputPanel items (InputLabel, InputTextBox, InputNumericBox, InputComboBox, InputButton, ...), each on a WinForms control.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1InputPanel
{
    public class InputLabel : InputComponent
    {
        readonly Label label;
        public InputLabel() : base(new Label { AutoSize = false }) { label = (Label)Control; OnAlignChanged(); }
        protected override BreakType DefaultBreak => BreakType.None;
        public bool AutoEllipsis { get { return label.AutoEllipsis; } set { label.AutoEllipsis = value; } }
        public int ElementHeight { get; set; }
        protected override void OnAlignChanged() { label.TextAlign = Align(HorizontalAlign, VerticalAlign); }
        protected override Size PreferredSize()
        {
            Size s = TextSize(6, 0);
            return new Size(s.Width, Math.Max(s.Height, ElementHeight));
        }
    }

    public class InputTextBox : InputComponent
    {
        readonly TextBox box;
        public InputTextBox() : base(new TextBox()) { box = (TextBox)Control; }
        public bool Multiline { get { return box.Multiline; } set { box.Multiline = value; box.ScrollBars = value ? ScrollBars.Vertical : ScrollBars.None; } }
        public bool AcceptsReturn { get { return box.AcceptsReturn; } set { box.AcceptsReturn = value; } }
        public bool AcceptsTab { get { return box.AcceptsTab; } set { box.AcceptsTab = value; } }
        public int MaxLength { get { return box.MaxLength; } set { box.MaxLength = value; } }
        public char PasswordChar { get { return box.PasswordChar; } set { box.PasswordChar = value; } }
        public bool ReadOnly { get { return box.ReadOnly; } set { box.ReadOnly = value; } }
        public override string Text { get { return box.Text; } set { box.Text = value; } }
    }

    public class InputNumericBox : InputComponent
    {
        readonly SpinBox box;
        string format;

        public InputNumericBox() : base(new SpinBox())
        {
            box = (SpinBox)Control;
            box.Spin = delta =>
            {
                var e = new SpinButtonClickEventArgs(delta);
                SpinButtonClick?.Invoke(this, e);
                return e.Handled;
            };
            box.ValueChanged += (s, e) => ValueChanged?.Invoke(this, e);
            box.Leave += (s, e) => box.TakeText();
        }

        public event EventHandler ValueChanged;
        public event SpinButtonClickEventHandler SpinButtonClick;

        public decimal Value
        {
            get { box.TakeText(); return box.Value; }
            set { box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, value)); box.ValueIsNull = false; }
        }
        public decimal Minimum { get { return box.Minimum; } set { box.Minimum = value; } }
        public decimal Maximum { get { return box.Maximum; } set { box.Maximum = value; } }
        public decimal Increment { get { return box.Increment; } set { box.Increment = value; } }
        public int DecimalPlaces { get { return box.DecimalPlaces; } set { box.DecimalsSet = value >= 0; box.DecimalPlaces = Math.Max(value, 0); } }
        public bool ReadOnly { get { return box.ReadOnly; } set { box.ReadOnly = value; } }
        public override string Text { get { return box.Text; } set { box.Text = value; } }

        public bool ValueIsNull { get { return box.ValueIsNull; } set { box.ValueIsNull = value; } }

        // A .NET number format ("F2", "N3", "0.000", "0#"): its decimals set the shown decimal places; an empty one sets none.
        public string Format
        {
            get { return format; }
            set
            {
                format = value;
                string f = value ?? "";
                int dot = f.IndexOf('.'), n;
                if (dot >= 0) DecimalPlaces = f.Length - dot - 1;
                else if (f.Length > 1 && "FfNn".IndexOf(f[0]) >= 0 && int.TryParse(f.Substring(1), out n)) DecimalPlaces = Math.Min(n, 28);
                else DecimalPlaces = f.Length == 0 ? -1 : 0;
            }
        }

        public bool ShowSpinButtons
        {
            get { return box.ShowSpin; }
            set { box.ShowSpin = value; }
        }

        protected override Size PreferredSize() => new Size(80, 23);

        internal class SpinBox : NumericUpDown
        {
            public Func<int, bool> Spin;
            bool showSpin = true, isNull;
            string shown;

            // Decimals set by the code (0 or more); without them (or with -1) the value shows its own decimals.
            public bool DecimalsSet;

            // A null value shows as an empty box until a value is set, typed or spun.
            public bool ValueIsNull
            {
                get { return isNull || (Text ?? "").Trim().Length == 0; }
                set { isNull = value; UpdateEditText(); }
            }

            protected override void UpdateEditText()
            {
                if (isNull) Text = "";
                else if (DecimalsSet) base.UpdateEditText();
                else
                {
                    if (UserEdit) ParseEditText();
                    string text = Value.ToString("0.############################", System.Globalization.CultureInfo.CurrentCulture);
                    if (Text != text) { ChangingText = true; Text = text; }
                }
                shown = Text;
            }

            // Text typed since the value was last shown is the value (Mono's UserEdit misses the first key after a value is shown).
            public void TakeText() { if (Text != shown && !ValueIsNull) { UserEdit = true; ValidateEditText(); } }
            protected override void OnTextChanged(EventArgs e) { if ((Text ?? "").Trim().Length > 0) isNull = false; base.OnTextChanged(e); }

            public bool ShowSpin
            {
                get { return showSpin; }
                set
                {
                    showSpin = value;
                    foreach (Control c in Controls) if (!(c is TextBox)) c.Visible = value;
                }
            }

            public override void UpButton() { isNull = false; if (!Spin(1)) base.UpButton(); }
            public override void DownButton() { isNull = false; if (!Spin(-1)) base.DownButton(); }
        }
    }

    public class InputComboBox : InputComponent
    {
        readonly ComboBox box;
        public InputComboBox() : base(new ComboBox())
        {
            box = (ComboBox)Control;
            box.SelectionChangeCommitted += (s, e) => ChangeCommitted?.Invoke(this, e);
            box.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(this, e);
            box.DropDown += (s, e) => box.Focus();   // a click on the arrow gives the combo the focus, also in a form that was not active
        }

        public event EventHandler ChangeCommitted, SelectedIndexChanged;
        public ComboBox.ObjectCollection Items => box.Items;
        public int SelectedIndex { get { return box.SelectedIndex; } set { box.SelectedIndex = value; } }
        public object SelectedItem { get { return box.SelectedItem; } set { box.SelectedItem = value; } }
        public object SelectedValue { get { return box.SelectedValue; } set { box.SelectedValue = value; } }
        object source;
        // Mono's ComboBox reads DisplayMember and ValueMember through the class of the list's first item; a list of items of
        // several classes (a transmitter's protocols) is handed on as one whose members are read on each item, as the control it stands in for does.
        public object DataSource { get { return source; } set { source = value; box.DataSource = value is System.Collections.IList list && !(value is ITypedList) ? new OwnMembers(list) : value; } }
        public string DisplayMember { get { return box.DisplayMember; } set { box.DisplayMember = value; } }
        public string ValueMember { get { return box.ValueMember; } set { box.ValueMember = value; } }
        public override string Text { get { return box.Text; } set { box.Text = value; } }

        public InputComboBoxStyle DropDownStyle
        {
            get { return box.DropDownStyle == ComboBoxStyle.DropDownList ? InputComboBoxStyle.DropDownList : InputComboBoxStyle.DropDown; }
            set { box.DropDownStyle = value == InputComboBoxStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }
    }

    // The items of a list bound to an InputComboBox, with each member read through the item's own class.
    class OwnMembers : System.Collections.ArrayList, ITypedList
    {
        readonly PropertyDescriptorCollection members = new PropertyDescriptorCollection(null);

        public OwnMembers(System.Collections.IList list) : base(list)
        {
            foreach (object item in this)
                if (item != null)
                    foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(item))
                        if (members.Find(p.Name, false) == null) members.Add(new Member(p.Name));
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) => members;
        public string GetListName(PropertyDescriptor[] listAccessors) => "";

        class Member : PropertyDescriptor
        {
            public Member(string name) : base(name, null) { }
            PropertyDescriptor Of(object item) => TypeDescriptor.GetProperties(item).Find(Name, false);
            public override object GetValue(object component) => Of(component)?.GetValue(component);
            public override void SetValue(object component, object value) { }
            public override Type ComponentType => typeof(object);
            public override Type PropertyType => typeof(object);
            public override bool IsReadOnly => true;
            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) => false;
        }
    }

    // An item of an InputComboBox: shows its Text, carries a Tag.
    public class InputOption
    {
        public InputOption() { }
        public InputOption(string text) { Text = text; }
        public string Text { get; set; }
        public object Tag { get; set; }
        public override string ToString() => Text ?? "";
    }

    // A push button; with CheckOnClick it stays pressed until clicked again.
    public class InputButton : InputComponent
    {
        readonly CheckBox button;
        public InputButton() : base(new CheckBox { Appearance = Appearance.Button, AutoCheck = false, TextAlign = ContentAlignment.MiddleCenter, TextImageRelation = TextImageRelation.ImageBeforeText, UseVisualStyleBackColor = true }) { button = (CheckBox)Control; }
        public Image Image { get { return button.Image; } set { button.Image = value; Relayout(); } }
        public bool CheckOnClick { get { return button.AutoCheck; } set { button.AutoCheck = value; } }
        public bool Pressed { get { return button.Checked; } set { button.Checked = value; } }
        protected override Size PreferredSize()
        {
            Size s = TextSize(16 + (button.Image != null ? button.Image.Width + 4 : 0), 23);
            return new Size(s.Width, Math.Max(s.Height, button.Image != null ? button.Image.Height + 8 : 0));
        }
    }

    public class InputCheckBox : InputComponent
    {
        readonly CheckBox box;
        public InputCheckBox() : base(new CheckBox()) { box = (CheckBox)Control; box.CheckedChanged += (s, e) => CheckedChanged?.Invoke(this, e); }
        public event EventHandler CheckedChanged;
        public bool Checked { get { return box.Checked; } set { box.Checked = value; } }
        protected override Size PreferredSize() => TextSize(24, 0);
    }

    public class InputRadioButton : InputComponent
    {
        readonly RadioButton box;

        public InputRadioButton() : base(new RadioButton { AutoCheck = false })
        {
            box = (RadioButton)Control;
            box.Click += (s, e) => box.Checked = true;
            box.CheckedChanged += (s, e) => { if (box.Checked) CheckedInGroup(); CheckedChanged?.Invoke(this, e); };
        }

        public event EventHandler CheckedChanged, SelectedIndexChanged;
        public string GroupName { get; set; }
        public bool Checked { get { return box.Checked; } set { box.Checked = value; } }
        protected override Size PreferredSize() => TextSize(24, 0);

        // Checking one clears the others of its GroupName in the same panel; each of them reports the change.
        void CheckedInGroup()
        {
            var panel = box.Parent as C1InputPanel;
            if (panel == null) return;
            var group = new System.Collections.Generic.List<InputRadioButton>();
            foreach (var item in panel.Items)
            {
                var other = item as InputRadioButton;
                if (other == null || other.GroupName != GroupName) continue;
                if (other != this) other.box.Checked = false;
                group.Add(other);
            }
            foreach (var other in group) other.SelectedIndexChanged?.Invoke(other, EventArgs.Empty);
        }
    }

    public class InputImage : InputComponent
    {
        readonly PictureBox box;
        InputImageScaling scaling;
        public InputImage() : base(new PictureBox { SizeMode = PictureBoxSizeMode.CenterImage }) { box = (PictureBox)Control; }
        public Image Image { get { return box.Image; } set { box.Image = value; Relayout(); } }
        /// <summary>
        /// ImageAlign is only stored in this stub, so the image is always centred or zoomed, while
        /// in C1InputPanel it sets where the image sits in its cell.
        /// </summary>
        public InputImageAlignment ImageAlign { get; set; }

        public InputImageScaling ImageScaling
        {
            get { return scaling; }
            set { scaling = value; box.SizeMode = value == InputImageScaling.Scale ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.CenterImage; }
        }

        protected override Size PreferredSize() => box.Image != null ? box.Image.Size + box.Padding.Size : new Size(16, 16);
    }

    public class InputGroupHeader : InputComponent
    {
        bool collapsed;

        public InputGroupHeader() : base(new Header())
        {
            Control.Click += (s, e) => { if (Collapsible) Collapsed = !Collapsed; };
        }

        public bool Collapsible { get { return ((Header)Control).Collapsible; } set { ((Header)Control).Collapsible = value; Control.Invalidate(); } }

        public bool Collapsed
        {
            get { return collapsed; }
            set { collapsed = value; ((Header)Control).Collapsed = value; Control.Invalidate(); Relayout(); }
        }

        protected override Size PreferredSize() => TextSize(24, 0);

        class Header : Control
        {
            public bool Collapsible, Collapsed;
            public Header() { SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true); }

            protected override void OnPaint(PaintEventArgs e)
            {
                int x = 2, mid = Height / 2;
                if (Collapsible)
                {
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, x, mid - 4, 8, 8);
                    e.Graphics.DrawLine(SystemPens.ControlText, x + 2, mid, x + 6, mid);
                    if (Collapsed) e.Graphics.DrawLine(SystemPens.ControlText, x + 4, mid - 2, x + 4, mid + 2);
                    x += 14;
                }
                using (var bold = new Font(Font, FontStyle.Bold))
                {
                    Size s = TextRenderer.MeasureText(Text, bold);
                    TextRenderer.DrawText(e.Graphics, Text, bold, new Point(x, mid - s.Height / 2), Enabled ? ForeColor : SystemColors.GrayText);
                    x += s.Width + 2;
                }
                if (x < Width) e.Graphics.DrawLine(SystemPens.ControlDark, x, mid, Width - 2, mid);
            }
        }
    }

    public class InputSeparator : InputComponent
    {
        public InputSeparator() : base(new Line()) { ((Line)Control).Owner = this; }
        public int ElementWidth { get; set; }
        public int ElementHeight { get; set; }
        protected override Size PreferredSize() => new Size(8, 8);

        // A vertical line in a tall cell, else a horizontal one, centred.
        class Line : Control
        {
            public InputSeparator Owner;
            public Line() { SetStyle(ControlStyles.ResizeRedraw, true); }

            protected override void OnPaint(PaintEventArgs e)
            {
                if (Height > Width)
                {
                    int h = Owner.ElementHeight > 0 ? Math.Min(Owner.ElementHeight, Height) : Height, top = (Height - h) / 2;
                    e.Graphics.DrawLine(SystemPens.ControlDark, Width / 2, top, Width / 2, top + h - 1);
                }
                else
                {
                    int w = Owner.ElementWidth > 1 ? Math.Min(Owner.ElementWidth, Width) : Width, left = (Width - w) / 2;
                    e.Graphics.DrawLine(SystemPens.ControlDark, left, Height / 2, left + w - 1, Height / 2);
                }
            }
        }
    }

    public class InputProgressBar : InputComponent
    {
        readonly ProgressBar bar;
        public InputProgressBar() : base(new ProgressBar()) { bar = (ProgressBar)Control; }
        public int Minimum { get { return bar.Minimum; } set { bar.Minimum = value; } }
        public int Maximum { get { return bar.Maximum; } set { bar.Maximum = value; } }
        public int Value { get { return bar.Value; } set { bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, value)); } }
        public int Step { get { return bar.Step; } set { bar.Step = value; } }
        public void PerformStep() { bar.PerformStep(); }
        protected override Size PreferredSize() => new Size(100, 18);
    }

    public class InputDatePicker : InputComponent
    {
        public InputDatePicker() : base(new DateTimePicker { Format = DateTimePickerFormat.Short }) { }
        public DateTime Value { get { return ((DateTimePicker)Control).Value; } set { ((DateTimePicker)Control).Value = value; } }
    }

    public class InputTimePicker : InputComponent
    {
        readonly DateTimePicker picker;
        public InputTimePicker() : base(new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true }) { picker = (DateTimePicker)Control; }
        public TimeSpan Value { get { return picker.Value.TimeOfDay; } set { picker.Value = picker.Value.Date + value; } }
        public string Format
        {
            get { return picker.Format == DateTimePickerFormat.Custom ? picker.CustomFormat : null; }
            set { picker.CustomFormat = value; picker.Format = string.IsNullOrEmpty(value) ? DateTimePickerFormat.Time : DateTimePickerFormat.Custom; }
        }
        protected override Size PreferredSize() => new Size(90, 23);
    }

    // Places any control given to it as one item of the panel.
    public class InputControlHost : InputComponent
    {
        public InputControlHost(Control control) : base(control) { }
        public new Control Control => base.Control;
        protected override Size PreferredSize() => Control.Size;
    }
}
