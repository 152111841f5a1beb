/*
 * Starts the real application once, inside the test process, and lets tests drive it. Start loads
 * the application's assembly and runs its Main on a background STA thread, with XDG_DATA_HOME
 * pointed at a temporary folder. It then waits until the main form is shown, and it keeps any
 * exception from Main in failure. Tests reach the user interface by marshalling delegates onto the
 * main form's thread: blocking calls for plain work, and posted calls when a command opens a modal
 * dialog that the test must find and answer. Reflection helpers read and call private members, and
 * the data helpers query the logic tier on that same thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyroRo;
using CyroRo.App;
using CyroRo.Server;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Types;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UI.Tests
{
    /// <summary>
    /// The program as its user starts it: CyroRoApp.Main runs on a thread of its own, with its
    /// settings in a folder of the tests, and the tests act on its windows through the main form's
    /// message loop. A dialog that a command opens is found among the open forms and answered
    /// there, while the command waits for it.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Shared by all tests, while the new GUID keeps each run apart.
        /// </summary>
        internal static readonly string Folder = Path.Combine(Path.GetTempPath(), "UI.Tests." + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Guards Start, so the program is launched once even if several threads ask at the same
        /// time.
        /// </summary>
        private static readonly object gate = new object();
        private static Thread thread;
        /// <summary>
        /// Set on the program's thread when Main throws, and read by the waiting test threads.
        /// </summary>
        private static Exception failure;

        internal static MapleMdiForm Main
        {
            get
            {
                // Each access starts the program if needed. A null AppForm afterwards means Main
                // has ended, and the stored failure, if any, becomes the inner exception.
                Start();
                if (FrameworkCtx.AppForm == null)
                    throw new Exception("The program has ended.", failure);
                return (MapleMdiForm)FrameworkCtx.AppForm;
            }
        }

        private static void Start()
        {
            lock (gate)
            {
                if (thread != null)
                    return;
                Directory.CreateDirectory(Folder);
                // Set for this process before Main runs, so the program sees it from startup.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
                // Loaded by name and found by reflection. Main is static, so it is invoked with a
                // null target and an empty argument array.
                MethodInfo main = Assembly.Load("CyroRoApp").GetType("CyroRo.App.CyroRoApp").GetMethod("Main");
                thread = new Thread(() =>
                {
                    try
                    {
                        main.Invoke(null, new object[] { new string[0] });
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                });
                // Windows Forms needs a single-threaded apartment. Marking the thread as
                // background keeps it from holding the test process open after the tests end.
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                // First wait: it returns once AppForm exists, or throws at once if Main has
                // already failed, instead of running out the timeout.
                WaitFor(() => failure == null ? FrameworkCtx.AppForm != null : throw new Exception("The program failed to start.", failure));
                // Second wait: Invoke needs a created handle, so the handle is checked first, and
                // Visible is then read on the form's own thread.
                WaitFor(() => FrameworkCtx.AppForm != null && FrameworkCtx.AppForm.IsHandleCreated
                    && (bool)FrameworkCtx.AppForm.Invoke((Func<bool>)(() => FrameworkCtx.AppForm.Visible)));
            }
        }

        /// <summary>
        /// Polls every 50 ms until the condition holds or the time runs out, 15 seconds by default.
        /// An InvalidOperationException counts as not yet, for example an Invoke on a form whose
        /// handle does not exist yet.
        /// </summary>
        internal static void WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (true)
            {
                try
                {
                    if (condition())
                        return;
                }
                catch (InvalidOperationException)
                {
                }
                if (DateTime.Now > end)
                    throw new TimeoutException("The program did not reach the expected state.");
                Thread.Sleep(50);
            }
        }

        /// <summary>Runs on the program's thread and waits for the result.</summary>
        internal static T Call<T>(Func<T> f)
        {
            // Invoke blocks until f has run on the form's thread, and an exception thrown by f
            // comes back out here.
            return (T)Main.Invoke(f);
        }

        internal static void Call(Action a)
        {
            Main.Invoke(a);
        }

        /// <summary>Starts a command that opens a modal dialog; End waits for it.</summary>
        internal static IAsyncResult Post(Action a)
        {
            // BeginInvoke returns at once, which leaves the test thread free to answer a modal
            // dialog that the action opens. Call would block until that dialog closed.
            return Main.BeginInvoke(a);
        }

        internal static void End(IAsyncResult ar)
        {
            // Waiting with the timeout first means a dialog left open fails the test instead of
            // hanging it. EndInvoke then rethrows any exception from the action.
            WaitFor(() => ar.IsCompleted);
            Main.EndInvoke(ar);
        }

        /// <summary>The open form of type T, once it is shown.</summary>
        internal static T Dialog<T>() where T : Form
        {
            T found = null;
            // OpenForms is read on the form's thread. Only a visible form counts, so a dialog that
            // exists but is not yet shown is not returned.
            WaitFor(() => (found = Call(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible))) != null);
            return found;
        }

        /// <summary>Clicks the button of the open dialog of type T whose text is given.</summary>
        internal static void Answer<T>(string buttonText) where T : Form
        {
            T dlg = Dialog<T>();
            // Searches all nested controls, since buttons may sit inside panels. First throws if
            // no visible button has that text.
            Call(() => Controls(dlg).OfType<Button>().First(b => b.Text == buttonText && b.Visible).PerformClick());
        }

        internal static System.Collections.Generic.IEnumerable<Control> Controls(Control parent)
        {
            // Depth first: each control comes before its own children.
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in Controls(c))
                    yield return d;
            }
        }

        internal static T Field<T>(object owner, string name)
        {
            // A Type as owner means a static field, read with a null target. The walk goes up
            // through base types, because GetField does not return private fields that a base
            // class declares.
            Type t = owner as Type ?? owner.GetType();
            while (t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public) == null)
                t = t.BaseType;
            return (T)t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .GetValue(owner is Type ? null : owner);
        }

        internal static void SetField(object owner, string name, object value)
        {
            // Unlike Field, this takes only an instance and searches only instance fields.
            Type t = owner.GetType();
            while (t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null)
                t = t.BaseType;
            t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(owner, value);
        }

        internal static object Run(object owner, string method, params object[] args)
        {
            // The same walk as in Field, here for methods. A Type as owner calls a static method.
            Type t = owner as Type ?? owner.GetType();
            MethodInfo m;
            while ((m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)) == null)
                t = t.BaseType;
            return m.Invoke(owner is Type ? null : owner, args);
        }

        /// <summary>
        /// File > New database without its file dialog: the open database is closed with the
        /// running-task check, and the new one is created, opened and recorded.
        /// </summary>
        internal static string NewDatabase()
        {
            // A new file name inside Folder each time, so each call makes a separate database.
            string path = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".sdf");
            Call(() =>
            {
                // Enum.Parse turns the name DatabaseClose into a value of the type looked up
                // below. The close must report true before the new database is made.
                Assert.True((bool)Run(Main, "CloseBusinessLayerCore", Enum.Parse(DbCloseReasonType, "DatabaseClose")));
                Assert.True(StandardOperations.ExecuteOperation(() => (IRaldalorErr)Run(Main, "NewBusinessLayerCore", path)));
            });
            return path;
        }

        /// <summary>
        /// Looked up by name in the main form's assembly, then used by NewDatabase to build the
        /// close reason.
        /// </summary>
        internal static readonly Type DbCloseReasonType = typeof(MapleMdiForm).Assembly.GetType("CyroRoe.DbCloseReason");

        internal static DtoTask[] Tasks()
        {
            return Call(() =>
            {
                TaskTree tree = CoreCtx.ServerHost.Logic.GetTaskTree();
                var all = new System.Collections.Generic.List<DtoTask>(tree.EnumerateTasks(RaldalorInt.Null));
                // The list grows while it is walked, so each task's children are added after
                // everything found so far. The result comes level by level.
                for (int i = 0; i < all.Count; i++)
                    all.AddRange(tree.EnumerateTasks(all[i].Id));
                return all.ToArray();
            });
        }

        internal static DtoTask Task(string name)
        {
            // Single throws unless exactly one task in the whole tree has that name.
            return Tasks().Single(t => t.Name.ValueNative == name);
        }

        internal static DtoJob Job()
        {
            return Call(() => CoreCtx.ServerHost.Logic.GetJob());
        }

        internal static DtoWorkItem[] WorkItems()
        {
            var list = new System.Collections.Generic.List<DtoWorkItem>();
            // A date range wide enough to take in any work item the tests create.
            Call(() => CoreCtx.ServerHost.Logic.EnumerateWorkItems(new DateTime(2000, 1, 1), new DateTime(2100, 1, 1), list.Add));
            return list.ToArray();
        }

        /// <summary>
        /// Tasks made here are pinned unless told otherwise. The id is then looked up by name.
        /// </summary>
        internal static RaldalorInt CreateTask(string name, RaldalorInt parent, bool container = false, bool pinned = true)
        {
            Call(() => Assert.True(StandardOperations.CreateTask(parent, name, "", container, pinned)));
            return Task(name).Id;
        }
    }
}
