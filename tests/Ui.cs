using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace RCTConsole.Tests
{
    /// <summary>Drives forms the way a user does: waits for a form to open, then acts on it.</summary>
    public static class Ui
    {
        /// <summary>What a queued act threw, which Mono's message loop drops.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        static readonly Dictionary<Timer, Func<Form, bool>> waits = new Dictionary<Timer, Func<Form, bool>>();
        static readonly List<Form> acting = new List<Form>();

        /// <summary>Once a visible form matches (e.g. a modal dialog), runs act on it on the UI thread, queued or at once.</summary>
        public static void When(Func<Form, bool> match, Action<Form> act, bool queued = true)
        {
            var timer = new Timer { Interval = 100 };
            waits[timer] = match;
            timer.Tick += (s, e) =>
            {
                if (!(Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != null && f.Visible && match(f)) is Form form)) return;
                waits.Remove(timer); timer.Dispose();
                acting.Add(form);
                Action run = () => { try { act(form); } catch (Exception x) when (queued) { Errors.Add(x); } finally { acting.Remove(form); } };
                if (queued) form.BeginInvoke(run); else run();
            };
            timer.Start();
        }

        /// <summary>Once a form of type T is open (e.g. a modal dialog), runs act on it on the UI thread.</summary>
        public static void WhenOpen<T>(Action<T> act) where T : Form => When(f => f is T, f => act((T)f), false);

        /// <summary>Acts on the next modal dialog of type T; the act runs queued, so it may open further dialogs.</summary>
        public static void OnDialog<T>(Action<T> act) where T : Form => When(f => f is T, f => act((T)f));

        /// <summary>Whether a test waits for the form or acts on it.</summary>
        public static bool Expected(Form form) => acting.Contains(form) || waits.Values.Any(match => match(form));

        /// <summary>Stops waiting for the forms that have not opened.</summary>
        public static void StopWaiting()
        {
            foreach (var timer in waits.Keys) timer.Dispose();
            waits.Clear(); acting.Clear();
        }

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
