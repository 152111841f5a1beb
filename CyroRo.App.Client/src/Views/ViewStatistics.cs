/*
 * Computes session counts and durations of work items for a selected task and date range, and
 * recomputes them when work items or tasks change. QueryStatistics stores its parameters and
 * recomputes on the first call or when any parameter differs. It enables change notifications
 * after that first call; before it, every change handler does nothing. Results reach listeners
 * through StatisticsUpdated, and InvokeRefresh resends the last result without recomputing.
 */
using System;
using CyroRo.App.Extensions;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using Soldetix.Raldalor.Collections;
using CyroRo.Server;
using CyroRo.Server.ChangeLog;
using System.Runtime.InteropServices;

namespace CyroRo.App.Views
    {
    /// <summary>
    /// Global figures cover every work item enumerated, and local ones only the items booked
    /// directly on the selected task. Being a struct, it reaches each handler as a copy.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DvStatistics
        {
        public Int32 SessionsLocal;
        public Int32 SessionsGlobal;
        public TimeSpan DurationLocal;
        public TimeSpan DurationGlobal;
        };

    public sealed class ViewStatistics
        : ViewGenericTracking
        {
        internal ViewStatistics(ILogicTier logic)
            : base(logic)
            {
            initialized = false;
            }

        /// <summary>
        /// Dispose managed resources.
        /// </summary>
        protected override void DisposeManaged()
            {
            DetachEvents();
            base.DisposeManaged();
            }

        internal event Action<DvStatistics> StatisticsUpdated;
        private void DetachEvents()
            {
            StatisticsUpdated = null;
            }

        private void OnStatisticsUpdated()
            {
            if (StatisticsUpdated != null)
                StatisticsUpdated(statistics);
            }

        /// <summary>
        /// Only an item that overlaps the current period triggers a full recount.
        /// </summary>
        protected override void OnOpeWorkItemAdded(IOpeWorkItemAdded iOpeWorkItemAdded)
            {
            if (initialized && MatchesPeriod(iOpeWorkItemAdded.WorkItem))
                ReQuery();
            }

        protected override void OnOpeWorkItemDeleted(IOpeWorkItemDeleted iOpeWorkItemDeleted)
            {
            if (initialized && MatchesPeriod(iOpeWorkItemDeleted.WorkItem))
                ReQuery();
            }

        protected override void OnOpeWorkItemUpdated(IOpeWorkItemUpdated iOpeWorkItemUpdated)
            {
            if (initialized)
                {
                // An update is checked against the period in both its old and new form, so an item
                // moved into or out of the range still triggers a recount.
                if (MatchesPeriod(iOpeWorkItemUpdated.WorkItemOld) ||
                    MatchesPeriod(iOpeWorkItemUpdated.WorkItemNew)
                    )
                    ReQuery();
                }
            }

        /// <summary>
        /// A task deletion always triggers a recount, without any date check.
        /// </summary>
        protected override void OnOpeTaskDeleted(IOpeTaskDeleted iOpeTaskDeleted)
            {
            if (initialized)
                ReQuery();
            }

        public void InvokeRefresh()
            {
            OnStatisticsUpdated();
            }

        internal void QueryStatistics(DtoTask iDtoTask, RaldalorDate dateFrom,
            RaldalorDate dateTo, bool honorQuantum)
            {
            bool statisticsChanged = false;

            // No task means all tasks. It is stored as RaldalorInt.Null, which later selects the
            // unfiltered enumeration.
            RaldalorInt taskIdLoc = iDtoTask != null ? iDtoTask.Id : RaldalorInt.Null;
            if (taskIdLoc != taskId)
                {
                taskId = taskIdLoc;
                statisticsChanged = true;
                }

            if (this.dateFrom != dateFrom)
                {
                this.dateFrom = dateFrom;
                statisticsChanged = true;
                }
            if (this.dateTo != dateTo)
                {
                this.dateTo = dateTo;
                statisticsChanged = true;
                }
            if (this.honorQuantum != honorQuantum)
                {
                this.honorQuantum = honorQuantum;
                statisticsChanged = true;
                }

            // The first call always computes, even if every parameter equals the field defaults;
            // later calls with unchanged parameters do nothing.
            if (!initialized || statisticsChanged)
                {
                ReQuery();
                }

            if (!initialized)
                EnableNotifications();

            initialized = true;
            }

        private void QueryStatistics()
            {
            statistics.DurationGlobal = TimeSpan.Zero;
            statistics.DurationLocal = TimeSpan.Zero;
            statistics.SessionsGlobal = 0;
            statistics.SessionsLocal = 0;
            dateFromEff = dateFrom;
            // dateTo is treated as inclusive: dateToEff lies one day after it and serves as an
            // exclusive bound, so work on the last day still counts. A null dateTo stays
            // open-ended.
            dateToEff = dateTo.IsNotNull ? dateTo.ValueNative.AddDays(1) : RaldalorDate.Null;

            // Without a task, every work item in range is enumerated. With one, the work items of
            // each id returned by GetTaskFamily are enumerated in turn and summed.
            if (taskId.IsNull)
                Logic.EnumerateWorkItems(dateFrom, dateTo, QueryStatisticsWi);
            else
                {
                RaldalorReadOnlyCollection<RaldalorInt> taskFamilyIds =
                    Logic.GetTaskFamily(taskId, true, true);
                foreach (RaldalorInt tid in taskFamilyIds)
                    Logic.EnumerateWorkItems(
                        tid, dateFrom, dateTo, QueryStatisticsWi
                        );
                }
            }

        private void ReQuery()
            {
            QueryStatistics();
            OnStatisticsUpdated();
            }

        /// <summary>
        /// An item is outside the period if it finished at or before the effective start, or
        /// started at or after the exclusive effective end. So an item that begins before the range
        /// and ends inside it still matches. Null bounds are open.
        /// </summary>
        private bool MatchesPeriod(DtoWorkItem iDtoWorkItem)
            {
            if (dateFromEff.IsNotNull &&
                iDtoWorkItem.Finished.ValueNative <= dateFromEff.ValueNative
                )
                {
                return false;
                }

            if (dateToEff.IsNotNull &&
                iDtoWorkItem.Started.ValueNative >= dateToEff.ValueNative
                )
                {
                return false;
                }

            return true;
            }

        private void QueryStatisticsWi(DtoWorkItem workItem)
            {
            // honorQuantum selects DurationQuant instead of Duration, and both receive the
            // effective bounds.
            TimeSpan runtime = honorQuantum ? 
                workItem.DurationQuant(dateFromEff, dateToEff) :
                workItem.Duration(dateFromEff, dateToEff);

            ++statistics.SessionsGlobal;
            statistics.DurationGlobal += runtime;
            if (workItem.TaskId == taskId)
                {
                ++statistics.SessionsLocal;
                statistics.DurationLocal += runtime;
                }
            }

        #region private members
        private RaldalorDate dateFrom;
        private RaldalorDate dateTo;
        private bool honorQuantum;
        private RaldalorInt taskId;
        private bool initialized;
        private DvStatistics statistics;
        private RaldalorDate dateFromEff;
        private RaldalorDate dateToEff;
        #endregion
        }
    }
