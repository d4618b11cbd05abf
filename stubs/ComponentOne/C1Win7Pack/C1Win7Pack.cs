// Stand-in for the ComponentOne C1Win7Pack C1TaskbarButton (no taskbar here: its progress is kept only) and C1TaskDialog (a plain WinForms dialog).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Win7Pack
{
    public class C1TaskbarButton : Component
    {
        public C1TaskbarButton()
        {
            ProgressIndicator = new TaskbarProgressIndicator();
        }

        public TaskbarProgressIndicator ProgressIndicator { get; private set; }
    }

    public class TaskbarProgressIndicator
    {
        public TaskbarProgressIndicator()
        {
            Maximum = 100;
        }

        public int Value { get; set; }
        public int Maximum { get; set; }
        private bool mShown;

        public void Show()
        {
            mShown = true;
        }

        public void Hide()
        {
            mShown = false;
        }
    }

    // Shows its instruction, content and one button per custom button in a plain WinForms dialog.
    public class C1TaskDialog : Component
    {
        public C1TaskDialog()
        {
            CustomButtons = new Collection<C1TaskDialogButton>();
        }

        // The stand-in draws its dialog with WinForms, so it runs everywhere.
        public static bool IsPlatformSupported
        {
            get { return true; }
        }

        public string WindowTitle { get; set; }
        public string MainInstruction { get; set; }
        public string Content { get; set; }
        public Collection<C1TaskDialogButton> CustomButtons { get; private set; }
        public C1TaskDialogButton SelectedButton { get; private set; }

        public DialogResult Show(IWin32Window owner)
        {
            SelectedButton = null;
            using (Form form = new Form())
            {
                form.Text = WindowTitle ?? string.Empty;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterParent;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                FlowLayoutPanel panel = new FlowLayoutPanel();
                panel.FlowDirection = FlowDirection.TopDown;
                panel.AutoSize = true;
                panel.Padding = new Padding(10);
                panel.MaximumSize = new Size(480, 0);
                Label instruction = new Label();
                instruction.AutoSize = true;
                instruction.MaximumSize = new Size(460, 0);
                instruction.Font = new Font(form.Font.FontFamily, form.Font.Size * 1.3f);
                instruction.ForeColor = Color.Navy;
                instruction.Text = MainInstruction ?? string.Empty;
                Label content = new Label();
                content.AutoSize = true;
                content.MaximumSize = new Size(460, 0);
                content.Margin = new Padding(3, 8, 3, 8);
                content.Text = Content ?? string.Empty;
                panel.Controls.Add(instruction);
                panel.Controls.Add(content);
                foreach (C1TaskDialogButton button in CustomButtons)
                {
                    C1TaskDialogButton b = button;
                    Button control = new Button();
                    control.AutoSize = true;
                    control.MinimumSize = new Size(460, 0);
                    control.TextAlign = ContentAlignment.MiddleLeft;
                    control.Text = string.IsNullOrEmpty(b.Note) ? b.Text : b.Text + Environment.NewLine + b.Note;
                    control.Click += delegate
                    {
                        SelectedButton = b;
                        form.DialogResult = DialogResult.OK;
                    };
                    panel.Controls.Add(control);
                }
                form.Controls.Add(panel);
                return form.ShowDialog(owner);
            }
        }
    }

    public class C1TaskDialogButton
    {
        public C1TaskDialogButton(string name, string text, string note)
        {
            Name = name;
            Text = text;
            Note = note;
        }

        public string Name { get; private set; }
        public string Text { get; private set; }
        public string Note { get; private set; }
    }
}
