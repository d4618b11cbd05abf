using System;
using System.Linq;
using System.Windows.Forms;

namespace RCTConsole.Tests
{
    /// <summary>Drives forms the way a user does: waits for a form to open, then acts on it.</summary>
    public static class Ui
    {
        /// <summary>Once a form of type T is open (e.g. a modal dialog), runs act on it on the UI thread.</summary>
        public static void WhenOpen<T>(Action<T> act) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Stop();
                act(form);
            };
            timer.Start();
        }

        /// <summary>The first control below parent whose Text is text.</summary>
        public static Control Find(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
            {
                if (c.Text == text) return c;
                var inner = Find(c, text);
                if (inner != null) return inner;
            }
            return null;
        }

        public static void Click(Control parent, string text) => ((IButtonControl)Find(parent, text)).PerformClick();

        /// <summary>Lets queued window messages and timers run.</summary>
        public static void Pump(int milliseconds = 200)
        {
            var until = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(5); }
        }
    }
}
