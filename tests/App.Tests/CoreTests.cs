/*
 * Checks the core settings and formatting code through the static CoreCtx. Settings must survive
 * SaveSettings, Dispose and a fresh InitializeS1, and a damaged settings file must give the
 * defaults. Durations are formatted with plural forms and working days, and work items are rounded
 * to the chosen time quantum. xUnit builds a new instance for each test, so the constructor and
 * Dispose wrap every test. Sharing the "App" collection keeps these tests from running in parallel
 * with the other classes that use the same static core.
 */
using System;
using System.IO;
using CyroRo.App;
using CyroRo.App.Extensions;
using CyroRo.App.Settings;
using CyroRo.Server;
using Soldetix.Raldalor.Types;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// Settings kept between runs, durations and the work-item quantum rules.
    /// </summary>
    [Collection("App")]
    public class CoreTests : IDisposable
    {
        public CoreTests()
        {
            // Runs before every test, because xUnit creates a new class instance for each one.
            TestEnv.Ensure();
        }

        public void Dispose()
        {
            // Ends the core context after every test, so settings changed by one test do not carry
            // into the next.
            CoreCtx.Dispose();
        }

        [Fact]
        public void SettingsWrittenByOneRunAreReadByTheNext()
        {
            // The first InitializeS1 stands for one program run, and the values set after it are
            // written by SaveSettings.
            CoreCtx.InitializeS1();
            CoreCtx.Settings.MinimizeOnClose = true;
            CoreCtx.Settings.PolicyTimeQuantum = PolicyTimeQuantum.Q15m;
            CoreCtx.Settings.PolicyShortJob = PolicyShortJob.AskBeforeAbandon;
            CoreCtx.Settings.RemindTooLateTime = new TimeSpan(18, 30, 0);
            CoreCtx.Settings.RecentDbList.AddPath("/data/one.sdf");
            CoreCtx.Settings.WinCfgWorkItems.FilterTaskName = "report";
            CoreCtx.Settings.WinCfgWorkItems.LvSettings.columnWidths = new[] { 120, 80 };
            CoreCtx.Settings.SaveSettings();
            // Disposing here ends that run, so the next InitializeS1 can only get the values back
            // from the saved file.
            CoreCtx.Dispose();

            // The second run must read back every value, including nested window settings and the
            // column-width array.
            CoreCtx.InitializeS1();
            Assert.True(CoreCtx.Settings.MinimizeOnClose);
            Assert.Equal(PolicyTimeQuantum.Q15m, CoreCtx.Settings.PolicyTimeQuantum);
            Assert.Equal(PolicyShortJob.AskBeforeAbandon, CoreCtx.Settings.PolicyShortJob);
            Assert.Equal(new TimeSpan(18, 30, 0), CoreCtx.Settings.RemindTooLateTime);
            Assert.Equal("/data/one.sdf", CoreCtx.Settings.RecentDbList[0]);
            Assert.Equal("report", CoreCtx.Settings.WinCfgWorkItems.FilterTaskName);
            Assert.Equal(new[] { 120, 80 }, CoreCtx.Settings.WinCfgWorkItems.LvSettings.columnWidths);

            // A damaged file gives the defaults.
            File.WriteAllText(LocationManager.FileSettings, "<maplesettings>");
            CoreCtx.InitializeS1();
            Assert.False(CoreCtx.Settings.MinimizeOnClose);
            Assert.Equal(PolicyTimeQuantum.Q1s, CoreCtx.Settings.PolicyTimeQuantum);
            // Removes the damaged file so later tests do not start from it.
            File.Delete(LocationManager.FileSettings);
        }

        [Fact]
        public void DurationsAreFormattedWithPluralFormsAndWorkingDays()
        {
            CoreCtx.InitializeS1();
            // Selects English texts, which the expected strings below depend on.
            CoreCtx.InitializeS2("en");
            // A count of 1 takes the singular and larger counts take the plural, as in 1 hour
            // against 2 hours. Parts that are zero are dropped, which leaves "2 hours " with its
            // trailing space. A zero duration still gives "0 seconds".
            Assert.Equal("1 hour 2 minutes 5 seconds", FormattingCenter.Duration.FormatJobPad(new TimeSpan(1, 2, 5)));
            Assert.Equal("2 hours ", FormattingCenter.Duration.FormatJobPad(new TimeSpan(2, 0, 0)));
            Assert.Equal("0 seconds", FormattingCenter.Duration.FormatJobPad(TimeSpan.Zero));
            // Hours are not capped at a day.
            Assert.Equal("27:05:00", FormattingCenter.Duration.FormatWithSecs(new TimeSpan(1, 3, 5, 0)));

            // With days turned on and 8-hour days, 20:05 is 2 × 8 h plus 4:05, giving "2 days
            // 04:05" with no seconds part. At 7:59, less than one day, no days part appears.
            CoreCtx.Settings.FmtStatisticsDays = true;
            CoreCtx.Settings.FmtStatisticsDayLength = 8;
            CoreCtx.Settings.FmtStatisticsSeconds = false;
            Assert.Equal("2 days 04:05", FormattingCenter.Duration.FormatForStatistics(new TimeSpan(20, 5, 0)));
            Assert.Equal("07:59", FormattingCenter.Duration.FormatForStatistics(new TimeSpan(7, 59, 0)));
        }

        [Fact]
        public void PolishPluralFormsFollowTheLastDigits()
        {
            CoreCtx.InitializeS1();
            CoreCtx.InitializeS2("pl");
            // In this template the number picks a form by its last digits: 1 gives "a", 22 ends in
            // 2 but not 12 and gives "b", and both 12 and 5 give "c".
            Assert.Equal("1 a", FormattingCenter.Str.FormatWithPluralForms("{0} [0/a/b/c]", 1));
            Assert.Equal("22 b", FormattingCenter.Str.FormatWithPluralForms("{0} [0/a/b/c]", 22));
            Assert.Equal("12 c", FormattingCenter.Str.FormatWithPluralForms("{0} [0/a/b/c]", 12));
            Assert.Equal("5 c", FormattingCenter.Str.FormatWithPluralForms("{0} [0/a/b/c]", 5));
        }

        [Fact]
        public void EveryTimeQuantumHasItsLength()
        {
            // Every member of the enum must map to a positive length, so a member without one
            // fails this loop.
            foreach (PolicyTimeQuantum quantum in Enum.GetValues(typeof(PolicyTimeQuantum)))
                Assert.True(quantum.ToSeconds() > 0);
            Assert.Equal(900, PolicyTimeQuantumExtensions.ToSeconds(PolicyTimeQuantum.Q15m));
            Assert.Equal(3600, PolicyTimeQuantumExtensions.ToSeconds(PolicyTimeQuantum.Q1h));
            Assert.Equal(360, PolicyTimeQuantumExtensions.ToSeconds(PolicyTimeQuantum.Q6m));
        }

        /// <summary>
        /// With a 15-minute quantum of 900 s, Floor turns 1000 s into 900 and Ceil turns it into
        /// 1800. Round turns 1350 s, exactly 1.5 quanta, into 1800.
        /// </summary>
        [Theory]
        [InlineData(PolicyQuantumFormula.Floor, 1000, 900)]
        [InlineData(PolicyQuantumFormula.Ceil, 1000, 1800)]
        [InlineData(PolicyQuantumFormula.Round, 1350, 1800)]
        public void WorkItemDurationIsRoundedToTheQuantum(PolicyQuantumFormula formula, int seconds, int expected)
        {
            // DurationQuant reads the quantum and the formula from CoreCtx.Settings, so the core
            // must be initialized before they are set.
            CoreCtx.InitializeS1();
            CoreCtx.Settings.PolicyTimeQuantum = PolicyTimeQuantum.Q15m;
            CoreCtx.Settings.PolicyQuantumFormula = formula;
            DateTime start = new DateTime(2024, 3, 4, 9, 0, 0);
            DtoWorkItem workItem = new DtoWorkItem { Started = (RaldalorDate)start, Finished = (RaldalorDate)start.AddSeconds(seconds) };

            Assert.Equal(TimeSpan.FromSeconds(expected), workItem.DurationQuant());
        }

        [Fact]
        public void WorkItemDurationIsClippedToTheRange()
        {
            DateTime start = new DateTime(2024, 3, 4, 9, 0, 0);
            DtoWorkItem workItem = new DtoWorkItem { Started = (RaldalorDate)start, Finished = (RaldalorDate)start.AddHours(3) };

            // The work item runs from 9:00 to 12:00 and the range starts at 10:00 and ends a day
            // later, so only 10:00–12:00, two hours, is counted.
            Assert.Equal(TimeSpan.FromHours(2), workItem.Duration((RaldalorDate)start.AddHours(1), (RaldalorDate)start.AddDays(1)));
        }
    }
}
