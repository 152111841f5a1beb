/*
 * Runs the real program's Main in a new application domain for each run. The scenario name and an
 * optional database path go into that domain with SetData. InstallScenario runs there through
 * DoCallBack before ExecuteAssembly, so its scripted Ui is in place when Main shows its first
 * form. Each step writes what it saw back with SetData, and the test reads those values after Main
 * has returned, then unloads the domain. Four scenarios are defined: "start", "first run" and
 * "next run" are matched by name, and any other name takes the safe-mode branch. In the "first
 * run"/"next run" pair, the second run must restore what the first left in the settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyroRo.App;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Framework.App;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// The program itself: CyroRoApp.exe's Main run in an application domain of its own, so that it
    /// is the entry assembly, with the forms answered from inside that domain.
    /// </summary>
    [Collection("App")]
    public class StartTests
    {
        public StartTests()
        {
            TestEnv.Ensure();
        }

        /// <summary>Runs the program's Main with the arguments; the scenario answers its forms.</summary>
        private static AppDomain RunProgram(string scenario, params string[] args)
        {
            return RunProgramOn(null, scenario, args);
        }

        private static AppDomain RunProgramOn(string database, string scenario, params string[] args)
        {
            // The test assembly's folder becomes the domain's base, so CyroRoApp.exe and its
            // dependencies load from there with the program's own config file.
            string folder = Path.GetDirectoryName(typeof(StartTests).Assembly.Location);
            AppDomainSetup setup = new AppDomainSetup {
                ApplicationBase = folder,
                ConfigurationFile = Path.Combine(folder, "CyroRoApp.exe.config")
            };
            AppDomain domain = AppDomain.CreateDomain("CyroRoApp", null, setup);
            // Static fields are separate in each domain, so values cross over only through domain
            // data.
            domain.SetData("scenario", scenario);
            domain.SetData("database", database);
            Ui.RunSta(() => {
                domain.DoCallBack(InstallScenario);
                // ExecuteAssembly blocks until Main returns. Its exit code is stored in the
                // program's domain under "result", so the test reads it like the other values.
                domain.SetData("result", domain.ExecuteAssembly(Path.Combine(folder, "CyroRoApp.exe"), args));
            });
            // The domain is returned still loaded, and the caller must unload it.
            return domain;
        }

        /// <summary>Runs inside the program's domain, on its UI thread, before Main.</summary>
        private static void InstallScenario()
        {
            // Because this runs through DoCallBack, CurrentDomain is the program's domain, where
            // the test later reads the values.
            AppDomain self = AppDomain.CurrentDomain;
            Ui ui = new Ui();
            if ((string)self.GetData("scenario") == "start")
            {
                // The main form is kept so that later steps, which receive dialogs, can still open
                // its menus and close it.
                Form main = null;
                ui.Then(form => {
                    if (!(form is AppMainForm)) return false;
                    main = form;
                    self.SetData("title", form.Text);
                    self.SetData("menus", form.MainMenuStrip != null && form.MainMenuStrip.Items.Count > 0);
                    self.SetData("language", CoreCtx.Language.RuntimeLc);
                    self.SetData("open", CoreCtx.ServerHost.IsOpen);
                    // The About click is queued, so this step returns before the About dialog's
                    // modal loop starts; the next step then receives that dialog.
                    ClickMenu(form, "aboutCyroRoToolStripMenuItem");
                    return true;
                }).Then(form => {
                    self.SetData("about", Ui.AllText(form));
                    form.Close();
                    ClickMenu(main, "licenseToolStripMenuItem");
                    return true;
                }).Then(form => {
                    self.SetData("license", Ui.AllText(form));
                    form.Close();
                    // Closed from the main loop, once the licence dialog's own loop has ended.
                    Timer later = new Timer { Interval = 1000 };
                    later.Tick += (sender, e) => { later.Dispose(); main.Close(); };
                    later.Start();
                    return true;
                });
            }
            else if ((string)self.GetData("scenario") == "first run")
            {
                // Opens a new database and the tasks window, moves the window and exits from the
                // notification area's menu.
                ui.Then(form => {
                    if (!(form is AppMainForm)) return false;
                    // Turning this on makes the state left at exit available to the next start,
                    // which the "next run" scenario checks.
                    CoreCtx.Settings.RestoreEnvironment = true;
                    BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
                    // The method is not public, so it is called through reflection with the
                    // database path that RunProgramOn stored.
                    typeof(CyroRo.MapleMdiForm).GetMethod("NewBusinessLayerCore", own).Invoke(form, new object[] { self.GetData("database") });
                    FindItem(form.MainMenuStrip.Items, "tasksToolStripMenuItem").PerformClick();
                    // These coordinates are exactly what the "next run" scenario expects to find
                    // restored.
                    form.Location = new System.Drawing.Point(60, 40);
                    object tray = typeof(CyroRo.MapleMdiForm).GetField("sysTrayNtf", own).GetValue(form);
                    ((MenuItem)tray.GetType().GetField("miExitCyroRo", own).GetValue(tray)).PerformClick();
                    return true;
                });
            }
            else if ((string)self.GetData("scenario") == "next run")
            {
                ui.Then(form => {
                    // The first form may be a restored MDI child, so its MdiParent is checked in
                    // place of the form itself.
                    Form main = form.MdiParent ?? form;
                    if (!(main is AppMainForm)) return false;
                    // Records the open database's name, or null when no database is open.
                    self.SetData("open", CoreCtx.ServerHost.IsOpen ? CoreCtx.ServerHost.Name : null);
                    self.SetData("location", main.Location);
                    // The restored tasks window must be a visible MDI child named FrmTasks.
                    self.SetData("tasks", main.MdiChildren.Any(f => f.Name == "FrmTasks" && f.Visible));
                    main.Close();
                    return true;
                });
            }
            else
            {
                Form safeMode = null;
                ui.Then(form => {
                    if (!(form is DlgSafeMode)) return false;
                    safeMode = form;
                    // Choosing another language switches the dialog to it.
                    ComboBox languages = Ui.Find<ComboBox>(form, "cmbUiLangCombo");
                    // The recorded text joins the runtime language, the language the adapter reads
                    // from the combo, and the combo's item count; the test expects "pl pl 4".
                    languages.SelectedIndex = 1;
                    self.SetData("language", CoreCtx.Language.RuntimeLc + " " + InstallerCenter.Adapter.GetSelectedGuiLanguage(languages) + " " + languages.Items.Count);
                    // Deleting the configuration brings up a message that the next step takes.
                    Ui.Click(form, "btnDeleteConfiguration");
                    return true;
                }).Then(form => {
                    self.SetData("message", Ui.AllText(form));
                    form.Close();
                    // Quit is clicked on the safe-mode dialog kept by the first step, and the test
                    // expects exit code 0 afterwards.
                    Ui.Click(safeMode, "btnQuit");
                    return true;
                });
            }
            // Installed only after every step has been chained, and before Main runs.
            ui.Install();
        }

        private static void ClickMenu(Form form, string name)
        {
            ToolStripItem item = FindItem(form.MainMenuStrip.Items, name);
            // The click is queued with BeginInvoke, so any modal dialog it opens starts from the
            // message loop and not inside the calling step.
            form.BeginInvoke(new Action(item.PerformClick));
        }

        /// <summary>
        /// Searches depth-first through items and their drop-downs and returns the first item with
        /// that Name, or null if none matches.
        /// </summary>
        private static ToolStripItem FindItem(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Name == name)
                    return item;
                ToolStripMenuItem menu = item as ToolStripMenuItem;
                ToolStripItem found = (menu != null) ? FindItem(menu.DropDownItems, name) : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void StartsUnregisteredWithForcedLanguageShowsAboutAndLicenseAndExitsCleanly()
        {
            AppDomain program = RunProgram("start", "/language:pl");
            try
            {
                Assert.Null(program.GetData("unexpected"));
                Assert.Equal(0, program.GetData("result"));
                Assert.Equal("CyroRo Trial Beta <niezarejestrowana>", program.GetData("title"));
                Assert.Equal(true, program.GetData("menus"));
                Assert.Equal("pl", program.GetData("language"));
                Assert.Equal(false, program.GetData("open"));
                Assert.Contains("CyroRo Express", (string)program.GetData("about"));
                Assert.Contains("Version 1.5", (string)program.GetData("about"));
                Assert.Contains("unregistered", (string)program.GetData("license"));
            }
            finally
            {
                // Unloading in finally keeps a failed assertion from leaving the program's domain
                // loaded.
                AppDomain.Unload(program);
            }
        }

        [Fact]
        public void SafeModeSwitchesLanguageDeletesConfigurationAndQuitStopsTheStart()
        {
            // A settings file is saved first, so the safe-mode run has a configuration to delete.
            CoreCtx.InitializeS1();
            CoreCtx.Settings.SaveSettings();
            CoreCtx.Dispose();
            Assert.True(File.Exists(LocationManager.FileSettings));

            // "safemode" matches no named scenario, so the safe-mode branch of InstallScenario
            // handles it.
            AppDomain program = RunProgram("safemode", "/safemode");
            try
            {
                Assert.Null(program.GetData("unexpected"));
                Assert.Equal(0, program.GetData("result"));
                Assert.Equal("pl pl 4", program.GetData("language"));
                Assert.Contains("The configuration has been deleted.", (string)program.GetData("message"));
                Assert.False(File.Exists(LocationManager.FileSettings));
            }
            finally
            {
                AppDomain.Unload(program);
            }
        }

        [Fact]
        public void ExitFromTheTrayThenNextStartReopensTheLastDatabaseAndWindows()
        {
            string database = Path.Combine(TestEnv.Home, "last.sdf");
            try
            {
                // The first domain is unloaded before the next run starts, so the second run can
                // only restore what was written to files.
                AppDomain first = RunProgramOn(database, "first run");
                Assert.Null(first.GetData("unexpected"));
                AppDomain.Unload(first);

                AppDomain next = RunProgramOn(database, "next run");
                Assert.Null(next.GetData("unexpected"));
                Assert.Equal(database, next.GetData("open"));
                Assert.Equal(new System.Drawing.Point(60, 40), next.GetData("location"));
                Assert.Equal(true, next.GetData("tasks"));
                AppDomain.Unload(next);
            }
            finally
            {
                // Deleting the settings keeps the restored database and window state out of later
                // tests.
                File.Delete(LocationManager.FileSettings);
            }
        }
    }
}
