using System;
using System.Linq;
using System.Reflection;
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

        /// <summary>Acts on the next modal dialog of type T; the act runs queued, so it may open further dialogs.</summary>
        public static void OnDialog<T>(Action<T> act) where T : Form => WhenOpen<T>(f => f.BeginInvoke(new Action(() => act(f))));

        /// <summary>A field or property of o or of its base types, public or not.</summary>
        public static T Get<T>(object o, string name)
        {
            const BindingFlags declared = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            for (var t = o.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, declared) is FieldInfo f) return (T)f.GetValue(o);
                else if (t.GetProperty(name, declared) is PropertyInfo p) return (T)p.GetValue(o);
            throw new MissingMemberException(o.GetType().Name, name);
        }

        /// <summary>Calls the method of o, public or not, whose parameters take args.</summary>
        public static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).First(m => m.Name == name && m.GetParameters().Length == args.Length
                && m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok)).Invoke(o, args);

        /// <summary>Lets the message loop run until condition holds or the seconds are up; tells whether it holds.</summary>
        public static bool Until(Func<bool> condition, int seconds = 10)
        {
            for (var until = DateTime.Now.AddSeconds(seconds); !condition() && DateTime.Now < until;) Pump(10);
            return condition();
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
