/*
 * Gathers the work items of one task that fall in the export's time period, and reports their
 * count, their summed duration and, on request, the items themselves. SetupForTask picks the task
 * and clears earlier results. Each getter then calls PrepareFor, which enumerates the items
 * through the server logic, with HandleOneWorkItem adding each one into the shared fields. A
 * totals-only pass is reused by later total getters, but asking for the items after such a pass
 * enumerates again with a list.
 */
using System;
using System.Collections.Generic;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using CyroRo.App;
using CyroRo.App.Extensions;
using CyroRo.App.Views;
using CyroRo.Server;


namespace CyroRo.Export
{
    internal sealed class WorkItemsProcessor
    {
        internal WorkItemsProcessor(ExportSettings es)
        {
            exportSettings = es;
            ClearVars(RaldalorInt.Null);

            dateEffFrom = es.timePeriodFrom.Date;
            // Adding one day moves the upper bound to the midnight after the period's last day, so
            // a period ending mid-afternoon still covers that whole day.
            dateEffTo = es.timePeriodTo.Date.AddDays(1);
        }

        #region private methods

        private void ClearVars(RaldalorInt taskId)
        {
            queryTaskId = taskId;

            totalDuration = TimeSpan.Zero;
            sessionCount = 0;
            workItems = null;

            queryForDetails = null;
        }

        private void PrepareFor(bool detailsView)
        {
            if (queryTaskId.IsNull)
                throw RaldalorAssert.VariableIsNull("WorkItemsProcessor.PrepareFor", "queryTaskId");

            // A null flag means nothing has been gathered yet, true means both the totals and the
            // items are ready, and false means only the totals are, so only a details request has
            // to enumerate again.
            if (queryForDetails != null)
            {
                if (queryForDetails == true) return;
                if (!detailsView) return;
            }

            // The totals are reset before enumerating so that a details pass run after a totals
            // pass doesn't count every item twice.
            totalDuration = TimeSpan.Zero;
            sessionCount = 0;
            if (detailsView)
                workItems = new List<DtoWorkItem>();

            using (var view = ClientFactory.VGeneric())
            {
                view.ExecuteLogic(logic =>
                {
                    logic.EnumerateWorkItems(queryTaskId,
                        exportSettings.timePeriodFrom, exportSettings.timePeriodTo,
                        HandleOneWorkItem);
                });
            }

            queryForDetails = detailsView;
        }

        private void HandleOneWorkItem(DtoWorkItem workItem)
        {
            sessionCount++;
            // Each item's duration is measured against the whole-day bounds from the constructor,
            // while the enumeration itself uses the exact period times.
            totalDuration += workItem.DurationQuant(dateEffFrom, dateEffTo);

            // workItems stays null during totals-only passes, so items are then counted but not
            // kept.
            if (workItems != null) workItems.Add(workItem);
        }

        #endregion

        #region public methods

        internal void SetupForTask(RaldalorInt taskId)
        {
            ClearVars(taskId);
        }

        internal TimeSpan GetTotalDuration()
        {
            PrepareFor(false);
            return totalDuration;
        }

        internal int GetSessionCount()
        {
            PrepareFor(false);
            return sessionCount;
        }

        internal IEnumerable<DtoWorkItem> GetWorkItems()
        {
            PrepareFor(true);
            return workItems;
        }

        #endregion

        #region private fields

        ExportSettings exportSettings;

        DateTime dateEffFrom;
        DateTime dateEffTo;

        RaldalorInt queryTaskId;

        TimeSpan totalDuration;
        int sessionCount;

        List<DtoWorkItem> workItems;

        bool? queryForDetails;

        #endregion
    }
}
