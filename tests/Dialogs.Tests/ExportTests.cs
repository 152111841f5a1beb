/*
 * Runs exports against a fresh database per test, opened by the constructor through the shared
 * fixture, with PolicyTimeQuantum set to Q1s. Export runs ExportDataOp into a temporary file and
 * splits its text into lines, and Custom builds settings for a fixed range of days. The tests
 * check summary and per-item output, quoting and separators, duration formats, the day bounds of
 * each predefined period through WorkItemsProcessor, and that ExportWizard saves settings to the
 * configuration and restores them.
 */
using System;
using System.IO;
using System.Text;
using CyroRo.App;
using CyroRo.App.Settings;
using CyroRo.Export;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using Xunit;

namespace Dialogs.Tests
{
    /// <summary>
    /// CyroRo > Export: the settings the wizard gathers, ExportDataOp writing the file through
    /// WorkItemsProcessor and the logic tier, and the settings the next wizard restores.
    /// </summary>
    [Collection("Dialogs")]
    public sealed class ExportTests
    {
        private readonly AppFixture app;
        private readonly string file;
        /// <summary>
        /// A midnight start; every work item is placed by hours or days from it.
        /// </summary>
        private readonly DateTime day = new DateTime(2024, 3, 5);

        public ExportTests(AppFixture app)
        {
            this.app = app;
            // xUnit constructs the class for each test, so each test gets its own database and
            // output path.
            app.OpenNewDatabase();
            file = Path.Combine(app.Folder, Guid.NewGuid().ToString("N") + ".csv");
            // The setting is global in CoreCtx, so it is set again for every test.
            CoreCtx.Settings.PolicyTimeQuantum = PolicyTimeQuantum.Q1s;
        }

        private string[] Export(ExportSettings settings, ExportColumns columns)
        {
            // Execute must return null; Ok fails the test with the error message otherwise.
            AppFixture.Ok(new ExportDataOp(null, settings, file, columns).Execute());
            // Read with Encoding.Default, the final line break trimmed so no empty last element
            // appears, then split on Environment.NewLine.
            return File.ReadAllText(file, Encoding.Default).TrimEnd('\r', '\n').Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        }

        private static ExportSettings Custom(DateTime from, DateTime to)
        {
            var settings = new ExportSettings();
            // Custom keeps exactly the given first and last day.
            settings.SetExportPeriod(ExportPeriod.Custom, from, to);
            return settings;
        }

        [Fact]
        public void SummaryOfAllTasksCountsTheLastDayOfThePeriod()
        {
            RaldalorInt office = app.Task(RaldalorInt.Null, "Office");
            RaldalorInt mail = app.Task(office, "Mail");
            RaldalorInt garden = app.Task(RaldalorInt.Null, "Garden");
            AppFixture.Ok(app.Logic.CreateWorkItem(mail, day.AddHours(9), day.AddHours(10.5), null));
            AppFixture.Ok(app.Logic.CreateWorkItem(mail, day.AddDays(1).AddHours(8), day.AddDays(1).AddHours(8.5), null));
            AppFixture.Ok(app.Logic.CreateWorkItem(garden, day.AddDays(-1).AddHours(9), day.AddDays(-1).AddHours(10), null));

            // Mail has 1.5 h on the first day and 0.5 h on the next, both inside the range, so it
            // totals 2 h over 2 items; Garden's item on the day before is left out, and Office has
            // no items of its own.
            ExportSettings settings = Custom(day, day.AddDays(1));
            string[] lines = Export(settings, ExportColumns.TaskName | ExportColumns.DurationSummary | ExportColumns.SessionCount);

            // Semicolons separate the fields, text is quoted and the work-item count is not, and
            // the task appears by its full path.
            Assert.Equal(new[] {
                "\"Task\";\"Duration\";\"Work items\"",
                "\"" + app.Logic.GetTaskPath(mail) + "\";\"2\";2" }, lines);
        }

        [Fact]
        public void IndividualItemsOfChosenTasksWithCommaQuotingAndReadableDays()
        {
            RaldalorInt mail = app.Task(RaldalorInt.Null, "Mail");
            RaldalorInt garden = app.Task(RaldalorInt.Null, "Garden \"back\"");
            DateTime start = day.AddHours(8);
            // The comma and the quotes test quoting under the comma separator.
            AppFixture.Ok(app.Logic.CreateWorkItem(garden, start, start.AddHours(9.5), "Hedge, \"tall\""));
            AppFixture.Ok(app.Logic.CreateWorkItem(mail, start, start.AddHours(1), "Inbox"));

            ExportSettings settings = Custom(day, day);
            // Only Garden is exported, so Mail's item on the same day is absent.
            settings.exportedTasks = StxExportedTasks.Selected;
            settings.taskSelection = new[] { garden };
            settings.exportedWorkItems = StxExportedWorkItems.Individual;
            settings.exportedOutputFmt = StxExportedOutputFormatting.separatorComma;
            settings.exportedDurationFmt = StxExportedDurationFormatting.Readable;
            settings.durationUseDays = true;
            settings.durationUseSeconds = false;
            // With 8-hour days, 9.5 h reads as 1d 1h 30m; with seconds turned off, no seconds part
            // appears.
            settings.durationDayLength = 8;
            string[] lines = Export(settings, ExportColumns.TaskName | ExportColumns.ActivityStart | ExportColumns.ActivityEnd
                | ExportColumns.ActivityDuration | ExportColumns.ActivityComment);

            // Start and end are formatted with the application's date format provider.
            IFormatProvider format = FormattingCenter.Date.FormatProvider();
            // Commas separate the fields, and every quote inside a value is doubled.
            Assert.Equal(new[] {
                "\"Task\",\"Start\",\"End\",\"Duration\",\"Description\"",
                "\"Garden \"\"back\"\"\",\"" + start.ToString(format) + "\",\"" + start.AddHours(9.5).ToString(format) + "\",\"1d 1h 30m\",\"Hedge, \"\"tall\"\"\"" }, lines);
        }

        /// <summary>
        /// All rows export one 1.5 h item: Hours gives 1.5, Minutes 90, and Readable with seconds
        /// 1h 30m 0s, while with days on and seconds off it gives 1h 30m, since the total is under
        /// a day.
        /// </summary>
        [Theory]
        [InlineData((int)StxExportedDurationFormatting.Hours, false, true, "1.5")]
        [InlineData((int)StxExportedDurationFormatting.Minutes, false, true, "90")]
        [InlineData((int)StxExportedDurationFormatting.Readable, false, true, "1h 30m 0s")]
        [InlineData((int)StxExportedDurationFormatting.Readable, true, false, "1h 30m")]
        public void DurationFormats(int format, bool useDays, bool useSeconds, string expected)
        {
            RaldalorInt mail = app.Task(RaldalorInt.Null, "Mail");
            AppFixture.Ok(app.Logic.CreateWorkItem(mail, day.AddHours(9), day.AddHours(10.5), null));

            ExportSettings settings = Custom(day, day);
            // Without a header row, lines[0] is the data line.
            settings.exportHeaderRow = false;
            settings.exportedDurationFmt = (StxExportedDurationFormatting)format;
            settings.durationUseDays = useDays;
            settings.durationUseSeconds = useSeconds;
            string[] lines = Export(settings, ExportColumns.TaskName | ExportColumns.DurationSummary);

            // The expected decimal point is replaced by the current culture's separator, matching
            // how the number is written.
            Assert.Equal("\"Mail\";\"" + expected.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) + "\"", lines[0]);
        }

        /// <summary>
        /// Each predefined period gives whole days, and work on its first and its last day is
        /// exported.
        /// </summary>
        [Theory]
        [InlineData((int)ExportPeriod.AllData)]
        [InlineData((int)ExportPeriod.ThisYear)]
        [InlineData((int)ExportPeriod.LastYear)]
        [InlineData((int)ExportPeriod.ThisMonth)]
        [InlineData((int)ExportPeriod.LastMonth)]
        [InlineData((int)ExportPeriod.ThisWeek)]
        [InlineData((int)ExportPeriod.LastWeek)]
        [InlineData((int)ExportPeriod.Today)]
        [InlineData((int)ExportPeriod.Yesterday)]
        public void PredefinedPeriodsIncludeTheirFirstAndLastDay(int periodValue)
        {
            var period = (ExportPeriod)periodValue;
            DateTime from, to;
            ExportSettings.GetPredefinedDate(period, out from, out to);
            DateTime today = DateTime.Today;
            // Each period is checked against its day bounds, computed from DateTime.Today and, for
            // weeks, from FormattingCenter's first day of week.
            switch (period)
            {
                case ExportPeriod.AllData: Assert.Equal(new DateTime(2000, 1, 1), from); Assert.Equal(new DateTime(2099, 12, 31), to); break;
                case ExportPeriod.ThisYear: Assert.Equal(new DateTime(today.Year, 1, 1), from); Assert.Equal(today, to); break;
                case ExportPeriod.LastYear: Assert.Equal(new DateTime(today.Year - 1, 1, 1), from); Assert.Equal(new DateTime(today.Year - 1, 12, 31), to); break;
                case ExportPeriod.ThisMonth: Assert.Equal(new DateTime(today.Year, today.Month, 1), from); Assert.Equal(today, to); break;
                case ExportPeriod.LastMonth: Assert.Equal(new DateTime(today.Year, today.Month, 1).AddMonths(-1), from); Assert.Equal(new DateTime(today.Year, today.Month, 1).AddDays(-1), to); break;
                case ExportPeriod.ThisWeek: Assert.Equal(FormattingCenter.Date.FirstDayOfWeek(today), from); Assert.Equal(today, to); break;
                case ExportPeriod.LastWeek: Assert.Equal(FormattingCenter.Date.FirstDayOfWeek(today).AddDays(-7), from); Assert.Equal(from.AddDays(6), to); break;
                case ExportPeriod.Today: Assert.Equal(today, from); Assert.Equal(today, to); break;
                case ExportPeriod.Yesterday: Assert.Equal(today.AddDays(-1), from); Assert.Equal(from, to); break;
            }

            RaldalorInt mail = app.Task(RaldalorInt.Null, "Mail");
            // Noon on the first day must be counted.
            AppFixture.Ok(app.Logic.CreateWorkItem(mail, from.AddHours(12), from.AddHours(13), null));
            if (to != from)
                AppFixture.Ok(app.Logic.CreateWorkItem(mail, to.AddHours(22), to.AddHours(23), null));
            // These two items end just before from and start at midnight after to, so both fall
            // outside.
            AppFixture.Ok(app.Logic.CreateWorkItem(mail, from.AddHours(-2), from.AddHours(-1), null));
            AppFixture.Ok(app.Logic.CreateWorkItem(mail, to.AddHours(24), to.AddHours(25), null));

            var settings = new ExportSettings();
            settings.SetExportPeriod(period, from, to);
            var processor = new WorkItemsProcessor(settings);
            processor.SetupForTask(mail);
            // Two sessions for multi-day periods, one for Today and Yesterday.
            Assert.Equal(to != from ? 2 : 1, processor.GetSessionCount());
        }

        [Fact]
        public void NextWizardRestoresTheSavedSettings()
        {
            RaldalorInt mail = app.Task(RaldalorInt.Null, "Mail");
            var saved = new ExportSettings();
            saved.exportedTasks = StxExportedTasks.Selected;
            saved.taskSelection = new[] { mail };
            saved.exportedWorkItems = StxExportedWorkItems.Individual;
            saved.exportComments = true;
            saved.exportedDurationFmt = StxExportedDurationFormatting.Readable;
            saved.durationUseDays = true;
            saved.durationDayLength = 7;
            saved.exportedOutputFmt = StxExportedOutputFormatting.separatorComma;
            saved.exportHeaderRow = false;
            // A predefined period saved on an earlier day comes back computed for today.
            saved.SetExportPeriod(ExportPeriod.ThisMonth, new DateTime(2001, 2, 1), new DateTime(2001, 2, 9));
            // SaveExportToConfiguration writes the wizard's settings to the configuration.
            using (var wizard = new ExportWizard(saved))
                wizard.SaveExportToConfiguration();

            var restored = new ExportSettings();
            // The constructor fills restored from the configuration.
            using (var wizard = new ExportWizard(restored))
            {
                Assert.Equal(StxExportedTasks.Selected, restored.exportedTasks);
                Assert.Equal(new[] { mail }, restored.taskSelection);
                Assert.Equal(StxExportedWorkItems.Individual, restored.exportedWorkItems);
                Assert.True(restored.exportComments);
                Assert.Equal(StxExportedDurationFormatting.Readable, restored.exportedDurationFmt);
                Assert.True(restored.durationUseDays);
                Assert.Equal(7, restored.durationDayLength);
                Assert.Equal(StxExportedOutputFormatting.separatorComma, restored.exportedOutputFmt);
                Assert.False(restored.exportHeaderRow);
                Assert.Equal(ExportPeriod.ThisMonth, restored.exportPeriod);
                // The saved dates from another year are ignored; this month's bounds are
                // recomputed for today.
                Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), restored.timePeriodFrom);
                Assert.Equal(DateTime.Today, restored.timePeriodTo);
                // The radio button's label shows how many tasks are selected.
                Assert.Equal("Selected tasks (1)", AppFixture.Field<System.Windows.Forms.RadioButton>(wizard, "rgb2Selected").Text);
            }
        }
    }
}
