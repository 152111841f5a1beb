/*
 * Tests RaldalorApp start-up through a TestApp whose overridden hooks append tags to a static
 * list. MainProc<TestApp> drives those hooks with the app name and the arguments. The asserted
 * lists fix the order: InitializeApp first, then, only when it returns true, CreateMainForm,
 * InitializeApp(form), the form showing and closing, and finally DisposeManaged. The last test
 * checks CmdLineParams, where a bare switch and a switch with ":value" are told apart.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Framework.App;
using Xunit;

// The framework keeps its state in static members (FrameworkCtx), and the tests open forms.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Framework.Tests
{
    public class AppTests
    {
        /// <summary>
        /// Static so that hooks in the TestApp instance made by MainProc can record into it. Each
        /// test clears it first.
        /// </summary>
        static readonly List<string> calls = new List<string>();
        /// <summary>
        /// Returned by InitializeApp to decide whether start-up goes on to create the main form.
        /// </summary>
        static bool continueStartUp;

        sealed class TestForm : AppMainForm
        {
            protected override void OnShown(EventArgs e)
            {
                base.OnShown(e);
                calls.Add("shown");
                // Queued rather than called directly, so Close runs after OnShown returns. Closing
                // ends the main form's run and lets MainProc return.
                BeginInvoke(new MethodInvoker(Close));
            }
        }

        sealed class TestApp : RaldalorApp
        {
            protected override bool InitializeApp()
            {
                // The tag records the name given to MainProc and whether "/SafeMode" matched
                // "safemode", which shows the switch match ignores case and the slash.
                calls.Add("init:" + FrameworkCtx.AppName + ":" + FrameworkCtx.AppParams.HasSwitch("safemode"));
                // The rename is still visible after MainProc returns, as the first test asserts.
                SetAppName("Renamed");
                return continueStartUp;
            }

            protected override void InitializeApp(Form form)
            {
                // True in the test, which shows FrameworkCtx.AppForm already holds the created
                // form when this hook runs.
                calls.Add("init form:" + ReferenceEquals(form, FrameworkCtx.AppForm));
            }

            protected override AppMainForm CreateMainForm()
            {
                calls.Add("create");
                return new TestForm();
            }

            protected override void DisposeManaged()
            {
                // Records whether the framework has already cleared AppForm by the time of
                // disposal.
                calls.Add("dispose:" + (FrameworkCtx.AppForm == null));
                base.DisposeManaged();
            }
        }

        [Fact]
        public void StartUpStoppedByInitializeAppCreatesNoFormAndDisposes()
        {
            calls.Clear();
            continueStartUp = false;

            // Start-up stopped by InitializeApp still returns 0, and DisposeManaged still runs.
            int rc = RaldalorApp.MainProc<TestApp>("Test App", new[] { "/SafeMode" });

            Assert.Equal(0, rc);
            Assert.Equal(new[] { "init:Test App:True", "dispose:True" }, calls);
            Assert.Equal("Renamed", FrameworkCtx.AppName);
        }

        [Fact]
        public void StartUpRunsTheMainFormUntilItClosesThenDisposes()
        {
            calls.Clear();
            continueStartUp = true;

            int rc = RaldalorApp.MainProc<TestApp>("Test App", new string[0]);

            Assert.Equal(0, rc);
            Assert.Equal(new[] { "init:Test App:False", "create", "init form:True", "shown", "dispose:True" }, calls);
        }

        [Fact]
        public void CommandLineSwitches()
        {
            var args = new CmdLineParams(new[] { "/SafeMode", "/Language:PL-pl", "/out:" });

            Assert.True(args.HasSwitch("safemode"));
            Assert.False(args.HasSwitch("language"));       // only the bare form counts
            Assert.Equal("PL-pl", args.GetSwitchValue("language"));
            // "/out:" gives an empty value, while a bare switch such as "/SafeMode" gives null, as
            // does a switch that is absent.
            Assert.Equal(string.Empty, args.GetSwitchValue("out"));
            Assert.Null(args.GetSwitchValue("safemode"));
            Assert.Null(args.GetSwitchValue("missing"));
        }
    }
}
