using System;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Serial;
using Soldetix.Raldalor.Types;

using CyroRo.App;

namespace CyroRo.Export {
	/// <summary>
	/// Plain serializable representation of <see cref="ExportWizard"/>.
	/// </summary>
	internal class ExportSettings {
      /// <summary>
      /// In/out see <see cref="ExportWizard.ExportedTasks"/>
      /// </summary>
      [RaldalorSerialization("expTasks")]
      public StxExportedTasks exportedTasks;

      /// <summary>
      /// In/out see <see cref="ExportWizard.ExportedWorkItems"/>
      /// </summary>
      [RaldalorSerialization("expWI")]
      public StxExportedWorkItems exportedWorkItems;

      /// <summary>
      /// In/out see <see cref="ExportWizard.ExportedDurationFormatting"/>
      /// </summary>
      [RaldalorSerialization("expDurFmt")]
      public StxExportedDurationFormatting exportedDurationFmt;

      /// <summary>
      /// In/out see <see cref="ExportWizard.ExportedOutputFormatting"/>
      /// </summary>
      [RaldalorSerialization("expOutFmt")]
      public StxExportedOutputFormatting exportedOutputFmt;

      /// <summary>
      /// In/out see <see cref="ExportWizard.ExportNumberOfSessions"/>
      /// </summary>
      [RaldalorSerialization("expNumSess")]
      public Boolean exportNumberOfSessions;

      /// <summary>
      /// In/out see <see cref="ExportWizard.ExportComments"/>
      /// </summary>
      [RaldalorSerialization("expComm")]
      public Boolean exportComments;

      /// <summary>
      /// In/out see <see cref="ExportWizard.DurationUseSeconds"/>
      /// </summary>
      [RaldalorSerialization("confUseSec")]
      public Boolean durationUseSeconds;

      /// <summary>
      /// In/out see <see cref="ExportWizard.DurationUseWorkDays"/>
      /// </summary>
      [RaldalorSerialization("confUseDays")]
      public Boolean durationUseDays;

      /// <summary>
      /// In/out see <see cref="ExportWizard.ExportHeaderRow"/>
      /// </summary>
      [RaldalorSerialization("expHeading")]
      public Boolean exportHeaderRow;

      /// <summary>
      /// In/out see <see cref="ExportWizard.DurationDayLength"/>
      /// </summary>
      [RaldalorSerialization("confDayLen")]
      public Int32 durationDayLength;

      /// <summary>
      /// In/out see <see cref="ExportWizard.ExportPeriodRestriction"/>
      /// </summary>
      [RaldalorSerialization("period")]
      public ExportPeriod exportPeriod;

      /// <summary>
      /// In/out see <see cref="ExportWizard.TimePeriodFrom"/>
      /// </summary>
      [RaldalorSerialization("dateFrom")]
      public DateTime timePeriodFrom;

      /// <summary>
      /// In/out see <see cref="ExportWizard.TimePeriodFrom"/>
      /// </summary>
      [RaldalorSerialization("dateTo")]
      public DateTime timePeriodTo;

      /// <summary>
      /// In/out see <see cref="ExportWizard.TaskSelection"/>
      /// </summary>
      [RaldalorSerialization("confTaskSel")]
      public RaldalorInt[] taskSelection;



      /// <summary>
      /// Sets the export duration in sequel (additive) to
      /// <see cref="ExportWizard.ExportPeriodRestriction"/>.
      /// </summary>
      /// <see cref="ExportWizard.SetExportPeriodRestriction(ExportPeriod, DateTime, DateTime)"/>
      internal void SetExportPeriod(ExportPeriod period, DateTime from, DateTime to) {
         // Rejects any time-of-day part, so from and to always fall on midnight and the range is
         // counted in whole days.
         if (from != from.Date)
            throw new ApplicationException("ExportSettings.SetExportPeriod :: Only whole days may be used as period restrictions (from)");
         if (to != to.Date)
            throw new ApplicationException("ExportSettings.SetExportPeriod :: Only whole days may be used as period restrictions (to)");

         this.exportPeriod = period;
         this.timePeriodFrom = from;
         this.timePeriodTo = to;
      }

      /// <summary>
      /// Returns time period matching the predefined value
      /// of <paramref name="exportPeriod"/>.
      /// </summary>
      /// <param name="exportPeriod">Which time period to return</param>
      /// <param name="dateStart">Start of predefined period</param>
      /// <param name="dateEnd">End of predefined period</param>
      internal static void GetPredefinedDate(ExportPeriod exportPeriod, out DateTime dateStart, out DateTime dateEnd) {
         // Both ends start as today's date at midnight. Periods that end "now" (this week, month
         // and year) keep dateEnd as today.
         dateStart = dateEnd = DateTime.Now.Date;
         switch (exportPeriod) {
         case ExportPeriod.AllData:
            // "All data" is the fixed span from 2000-01-01 to 2099-12-31; work dated outside it
            // falls outside this period.
            dateStart = new DateTime(2000, 1, 1);
            dateEnd   = new DateTime(2099, 12, 31);
            break;
         case ExportPeriod.Yesterday:
            dateStart = dateStart.AddDays(-1);
            dateEnd = dateStart;
            break;
         case ExportPeriod.ThisYear:
            dateStart = new DateTime(dateStart.Year, 1, 1);
            break;
         case ExportPeriod.LastYear:
            // dateStart is moved to last year first, so dateEnd is built from that year. On
            // 2024-03-15 this gives 2023-01-01 to 2023-12-31.
            dateStart = new DateTime(dateStart.Year-1, 1, 1);
            dateEnd = new DateTime(dateStart.Year, 12, 31);
            break;
         case ExportPeriod.ThisMonth:
            dateStart = new DateTime(dateStart.Year, dateStart.Month, 1);
            break;
         case ExportPeriod.LastMonth:
            // First of this month minus one month, and its end is one day before the next first.
            // On 2024-03-15 this gives 2024-02-01 to 2024-02-29, leap day included.
            dateStart = new DateTime(dateStart.Year, dateStart.Month, 1).AddMonths(-1);
            dateEnd = dateStart.AddMonths(1).AddDays(-1);
            break;
         case ExportPeriod.LastWeek:
            // Any day seven days back lies in the previous week; the week start comes from
            // FormattingCenter, so the span is that start plus 6 days.
            dateStart = FormattingCenter.Date.FirstDayOfWeek(DateTime.Now.Date.AddDays(-7));
            dateEnd = dateStart.AddDays(6);
            break;
         case ExportPeriod.ThisWeek:
            dateStart = FormattingCenter.Date.FirstDayOfWeek(dateEnd);
            break;
         // Any enum value not listed throws. Today falls after default and keeps today as both
         // ends.
         default:
            throw new InvalidOperationException("Export.ExportWizard.GetPredefinedDate invalid case-switch");
         case ExportPeriod.Today:
            break;
         }
      }

      internal ExportSettings() {
			this.exportedTasks = StxExportedTasks.All;
			this.exportedWorkItems = StxExportedWorkItems.Summary;
			this.exportNumberOfSessions = true;
			this.exportComments = false;
			this.exportPeriod = ExportPeriod.Today;
			// The default period is today only, computed when the object is built, so dates are
			// set when the settings are created.
			GetPredefinedDate(this.exportPeriod, out this.timePeriodFrom, out this.timePeriodTo);
			this.exportedDurationFmt = StxExportedDurationFormatting.Hours;
			this.durationUseSeconds = true;
			this.durationUseDays = false;
			this.durationDayLength = 8;
			this.exportedOutputFmt = StxExportedOutputFormatting.separatorSemicolon;
			this.exportHeaderRow = true;
			// A null selection is the default; tasks are chosen through exportedTasks, which
			// starts as All.
			this.taskSelection = null;
      }
	}
}
