// Stand-in for the ComponentOne C1NumericEdit control: a TextBox that holds a typed Value, formats it and steps numbers with the Up/Down keys.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    public class C1NumericEdit : TextBox, ISupportInitialize
    {
        private object mValue;
        private Type mDataType = typeof(double);
        private FormatTypeEnum mFormatType = FormatTypeEnum.DecimalFloat;

        public C1NumericEdit()
        {
            Calculator = new CalculatorSettings();
            VisibleButtons = DropDownControlButtonFlags.UpDown;
        }

        /// <summary>
        /// The calculator settings are only kept here and no calculator drops down, while
        /// C1NumericEdit can show one from its drop-down button.
        /// </summary>
        public CalculatorSettings Calculator { get; private set; }
        public Padding ImagePadding { get; set; }
        /// <summary>
        /// No buttons are drawn in this stub: VisibleButtons only decides whether the Up/Down keys
        /// and the mouse wheel step the value, while C1NumericEdit shows the buttons it names.
        /// </summary>
        public DropDownControlButtonFlags VisibleButtons { get; set; }

        public Type DataType
        {
            get { return mDataType; }
            set { mDataType = value ?? typeof(string); ShowValue(); }
        }

        public FormatTypeEnum FormatType
        {
            get { return mFormatType; }
            set { mFormatType = value; ShowValue(); }
        }

        public object Value
        {
            get
            {
                object v;
                if (TryParse(Text, out v))
                    mValue = v;
                return mValue;
            }
            set { mValue = value; ShowValue(); }
        }

        private void ShowValue()
        {
            object v = mValue;
            if (v == null || v is DBNull) { Text = string.Empty; return; }
            object typed;
            if (!(v is string) && TryParse(Convert.ToString(v, CultureInfo.CurrentCulture), out typed))
                v = typed;
            // Only FormatTypeEnum.Integer gets a format of its own here; any other format type,
            // such as currency or percent, shows the value's plain current-culture text, while
            // C1NumericEdit formats the value by the chosen type.
            switch (mFormatType)
            {
                case FormatTypeEnum.Integer:
                    Text = v is IFormattable ? ((IFormattable)v).ToString("0", CultureInfo.CurrentCulture) : v.ToString();
                    break;
                default:
                    Text = Convert.ToString(v, CultureInfo.CurrentCulture);
                    break;
            }
        }

        private bool TryParse(string text, out object value)
        {
            value = null;
            try
            {
                if (mDataType == typeof(string)) { value = text; return true; }
                if (mDataType == typeof(TimeSpan)) { value = TimeSpan.Parse(text.Trim(), CultureInfo.CurrentCulture); return true; }
                if (mDataType == typeof(DateTime)) { value = DateTime.Parse(text.Trim(), CultureInfo.CurrentCulture); return true; }
                value = Convert.ChangeType(text.Trim(), mDataType, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            object v;
            if (!TryParse(Text, out v))
                e.Cancel = true;
            else
                mValue = v;
            base.OnValidating(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if ((VisibleButtons & DropDownControlButtonFlags.UpDown) != 0 && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
            {
                Step(e.KeyCode == Keys.Up ? 1 : -1);
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if ((VisibleButtons & DropDownControlButtonFlags.UpDown) != 0)
                Step(Math.Sign(e.Delta));
            base.OnMouseWheel(e);
        }

        private void Step(int direction)
        {
            object v = Value;
            if (v == null || v is string || v is DateTime || v is TimeSpan)
                return;
            try
            {
                decimal d = Convert.ToDecimal(v, CultureInfo.InvariantCulture) + direction;
                Value = Convert.ChangeType(d, mDataType, CultureInfo.InvariantCulture);
                SelectAll();
            }
            catch (OverflowException) { }
        }

        public void BeginInit() { }
        public void EndInit() { }

        public class CalculatorSettings
        {
            public Color BackColor { get; set; }
            public VisualStyle VisualStyle { get; set; }
            public VisualStyle VisualStyleBaseStyle { get; set; }
        }
    }
}
