/*
 * Checks that SettingsForm carries the shared CoreCtx.Settings values into its controls and back,
 * and that its verification refuses bad entries. Both tests write the settings they need first,
 * because CoreCtx.Settings is static and other tests may have changed it. The round-trip test
 * compares a "|"-joined snapshot taken before LoadSettings with one taken after SaveSettings. The
 * validation test reaches controls and the VerifyDialog method by name through AppFixture.Field
 * and AppFixture.Call.
 */
using System;
using System.Windows.Forms;
using CyroRo.App;
using CyroRo.App.Settings;
using Maple;
using Xunit;

namespace Dialogs.Tests
{
    /// <summary>
    /// Edit > Settings: SettingsForm.LoadSettings puts the settings into the tabs, SaveSettings
    /// takes them back (combo index to enum value), and OK refuses bad values through UiValidator.
    /// </summary>
    [Collection("Dialogs")]
    public sealed class SettingsTests
    {
        public SettingsTests(AppFixture app)
        {
        }

        [Fact]
        public void EveryTabLoadsAndSavesItsSettings()
        {
            // Every property in the snapshot gets a set value, so a load or save that drops or
            // mismaps any one of them changes the compared string.
            SettingsCenter s = CoreCtx.Settings;
            s.PolicyDeleteTask = PolicyDeleteTask.AskIfBusy;
            s.PolicyDeleteWorkItem = PolicyDeleteWorkItem.NeverAsk;
            s.PolicyCancelJob = PolicyCancelJob.NeverAsk;
            s.PolicyRunningTaskCloseDb = PolicyRunningTask.Ask;
            s.PolicyRunningTaskExitApp = PolicyRunningTask.Stop;
            s.PolicyRunningTaskShutDown = PolicyRunningTask.Cancel;
            s.PolicyTimeQuantum = PolicyTimeQuantum.Q1h;
            s.PolicyQuantumFormula = PolicyQuantumFormula.Floor;
            s.SysTraySupport = PolicySysTray.TrayAlwaysTaskBarMin;
            // A negative count must also come back unchanged through the controls.
            s.MaxRecentDatabases = -5;
            s.DbOpenWarnMinutes = 7;
            s.FmtStatisticsDayLength = 10;
            s.FmtStatisticsDays = true;
            s.RemindEveryMinMins = 45;
            s.RemindEveryMinCheck = true;
            s.RemindTooLongMins = 300;
            s.RemindTooLateTime = new TimeSpan(19, 30, 0);
            s.MinimizeOnClose = true;
            // Taken before the form exists, so it reflects only the values set above.
            string before = Snapshot(s);

            using (var form = new SettingsForm())
            {
                form.LoadSettings();
                // Shows that enum values turn into combo texts: Q1h shows "1 hour", and the
                // shutdown policy Cancel shows "Cancel it".
                Assert.Equal("1 hour", AppFixture.Field<ComboBox>(form, "cmbTimeQuantum").Text);
                Assert.Equal("Cancel it", AppFixture.Field<ComboBox>(form, "cmdActionSysDownRunTask").Text);
                Assert.True(AppFixture.Field<RadioButton>(form, "tbSupportMinimized").Checked);
                // Writes the controls back into the same CoreCtx.Settings object, turning each
                // combo index back into its enum value.
                form.SaveSettings();
            }

            // Equal strings mean all 18 values survived the round trip.
            Assert.Equal(before, Snapshot(s));
        }

        private static string Snapshot(SettingsCenter s)
        {
            // string.Join calls ToString on each value, so enums appear by name and the TimeSpan
            // as "19:30:00", for example "AskIfBusy|NeverAsk|...|19:30:00|True".
            return string.Join("|", s.PolicyDeleteTask, s.PolicyDeleteWorkItem, s.PolicyCancelJob, s.PolicyRunningTaskCloseDb,
                s.PolicyRunningTaskExitApp, s.PolicyRunningTaskShutDown, s.PolicyTimeQuantum, s.PolicyQuantumFormula, s.SysTraySupport,
                s.MaxRecentDatabases, s.DbOpenWarnMinutes, s.FmtStatisticsDayLength, s.FmtStatisticsDays, s.RemindEveryMinMins,
                s.RemindEveryMinCheck, s.RemindTooLongMins, s.RemindTooLateTime, s.MinimizeOnClose);
        }

        /// <summary>
        /// OK with a bad value stays on the tab of the first bad field and marks it with the
        /// validator's message; a disabled field is not held against the user.
        /// </summary>
        [Theory]
        [InlineData("tbMaxRecentDatabases", "12", "lblMaxRecentDatabases", "tabGeneral")]
        [InlineData("cmbHoursForDay", "30", "cmbHoursForDay", "tabFormats")]
        [InlineData("cmbDbOpenWarnMinutes", "-3", "lblDbOpenWarnMinutes", "tabDatabase")]
        [InlineData("tbShortest", "x", "lblShortestSec", "tabQuantum")]
        [InlineData("txtRemindEveryMins", "3", "lblRemindEveryMins", "tabSysTray")]
        public void OkRefusesABadValueOnItsTab(string field, string value, string marked, string tab)
        {
            // Values that pass validation, so the baseline VerifyDialog call below returns true.
            SettingsCenter s = CoreCtx.Settings;
            s.MaxRecentDatabases = 4;
            s.FmtStatisticsDayLength = 8;
            s.DbOpenWarnMinutes = 5;
            s.ShortJobThreshold = 10;
            s.RemindEveryMinMins = 30;
            s.RemindTooLongMins = 120;
            using (var form = new SettingsForm())
            {
                form.LoadSettings();
                // All five boxes are ticked before the baseline check, so a later failure can come
                // only from the edited field.
                foreach (string check in new[] { "chkMaxRecentlyUsedDatabases", "chkUseDaysForHours", "chkDbOpenWarnRunning", "chkShortestTask", "chkRemindEveryMins" })
                    AppFixture.Field<CheckBox>(form, check).Checked = true;
                // Baseline: the loaded values pass.
                Assert.True((bool)AppFixture.Call(form, "VerifyDialog"));

                // For example, "12" in tbMaxRecentDatabases should mark lblMaxRecentDatabases and
                // bring up tabGeneral. The marked control can be a label beside the field, or the
                // field itself, as with cmbHoursForDay.
                AppFixture.Field<Control>(form, field).Text = value;
                Assert.False((bool)AppFixture.Call(form, "VerifyDialog"));
                Assert.Same(AppFixture.Field<TabPage>(form, tab), AppFixture.Field<TabControl>(form, "tabControl").SelectedTab);
                // ErrorProvider.GetError returns an empty string when no error is set, so any
                // other text shows the control was marked.
                Assert.NotEqual(string.Empty, AppFixture.Field<ErrorProvider>(form, "settingsError").GetError(AppFixture.Field<Control>(form, marked)));

                // The same bad text in a disabled field must no longer fail verification.
                AppFixture.Field<Control>(form, field).Enabled = false;
                Assert.True((bool)AppFixture.Call(form, "VerifyDialog"));
            }
        }
    }
}
