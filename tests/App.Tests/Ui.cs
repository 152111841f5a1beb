using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace App.Tests
{
    /// <summary>
    /// Test environment: the user's data folders point to a temporary folder, so that the
    /// settings and licence files of the user are not touched.
    /// </summary>
    internal static class TestEnv
    {
        internal static readonly string Home;

        static TestEnv()
        {
            Home = Path.Combine(Path.GetTempPath(), "app-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Home, ".local", "share"));
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => {
                try { Directory.Delete(Home, true); } catch (IOException) { }
            };
        }

        internal static void Ensure()
        {
        }
    }

    /// <summary>
    /// Runs code on an STA thread and answers the forms that open while it runs, one step per form.
    /// </summary>
    internal sealed class Ui
    {
        private readonly Queue<Func<Form, bool>> steps = new Queue<Func<Form, bool>>();
        private readonly HashSet<Form> known = new HashSet<Form>();
        private bool busy;

        /// <summary>Texts of every form that a step closed as unexpected.</summary>
        internal readonly List<string> Unexpected = new List<string>();

        /// <summary>Adds a step for the next form that opens; it returns true when done with it.</summary>
        internal Ui Then(Func<Form, bool> step)
        {
            steps.Enqueue(step);
            return this;
        }

        internal static void RunSta(Action action)
        {
            Exception error = null;
            Thread thread = new Thread(() => {
                try { action(); } catch (Exception e) { error = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromSeconds(60)))
                throw new TimeoutException("The UI thread did not finish.");
            if (error != null)
                throw new Exception("UI thread failed", error);
        }

        /// <summary>Runs the action on this thread, answering forms through the steps.</summary>
        internal void Run(Action action)
        {
            System.Windows.Forms.Timer timer = Install();
            try { action(); }
            finally { Application.Idle -= OnIdle; timer.Dispose(); }
        }

        /// <summary>Answers the forms that open from now on this thread, when idle and twice a second.</summary>
        internal System.Windows.Forms.Timer Install()
        {
            foreach (Form f in Application.OpenForms) known.Add(f);
            Application.Idle += OnIdle;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 500 };
            timer.Tick += OnIdle;
            timer.Start();
            return timer;
        }

        private void OnIdle(object sender, EventArgs e)
        {
            if (busy) return;
            Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !f.IsDisposed && !known.Contains(f));
            if (top == null) return;
            busy = true;
            try
            {
                if (steps.Count == 0)
                {
                    // Nothing expected this form: record it and close it.
                    known.Add(top);
                    Record(AllText(top));
                    top.Close();
                    return;
                }
                Func<Form, bool> step = steps.Peek();
                bool done;
                try { done = step(top); }
                catch (Exception exc) { done = false; steps.Clear(); Record(exc.ToString()); }
                known.Add(top);
                if (done)
                {
                    steps.Dequeue();
                }
                else
                {
                    // The step did not expect this form: record it and close it.
                    Record(AllText(top));
                    top.Close();
                }
            }
            finally { busy = false; }
        }

        internal int Pending { get { return steps.Count; } }

        private void Record(string text)
        {
            Unexpected.Add(text);
            AppDomain.CurrentDomain.SetData("unexpected", string.Join("\n---\n", Unexpected));
        }

        /// <summary>All text of a form and its controls.</summary>
        internal static string AllText(Control control)
        {
            string text = control.Text ?? string.Empty;
            // A message box draws its message itself: it is read from the form's fields.
            if (control.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm")
                foreach (FieldInfo field in control.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                    if (field.FieldType == typeof(string))
                        text += "\n" + field.GetValue(control);
            foreach (Control child in control.Controls)
                text += "\n" + AllText(child);
            return text;
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>Clicks a button later, from the message loop.</summary>
        internal static void Click(Control parent, string name)
        {
            Button button = Find<Button>(parent, name);
            parent.BeginInvoke(new Action(() => button.PerformClick()));
        }
    }
}
