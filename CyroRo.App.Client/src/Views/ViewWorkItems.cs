/*
 * Holds the work items of a whole-day date range, each paired with its task path, and keeps that
 * list in step with change-log notifications from the base class. Each notification adds, replaces
 * or removes entries and raises a matching event. Initialize must run before Query, which loads
 * nothing while the list is null. Query reloads only when the range changes. WorkItems hands out a
 * read-only wrapper that is cached until the list is cleared or replaced.
 */
using System;
using System.Collections.Generic;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Collections;
using Soldetix.Raldalor.Types;
using CyroRo.Server;
using ChangeLog = CyroRo.Server.ChangeLog;

namespace CyroRo.App.Views
{
	public sealed class ViewWorkItems : ViewGenericTracking
	{
		List<DvNamedWorkItem> workItems;
		/// <summary>
		/// Cached wrapper; it is reset to null whenever workItems is cleared or replaced, so the
		/// next WorkItems read wraps the current list.
		/// </summary>
		RaldalorReadOnlyCollection<DvNamedWorkItem> workItemsRo;
		/// <summary>
		/// Both bounds are midnight values; MatchesPeriod counts filterTo's whole day as part of
		/// the range.
		/// </summary>
		DateTime filterFrom;
		DateTime filterTo;
		Action<DvNamedWorkItem> itemAdded;
		Action<RaldalorInt> itemDeleted;
		Action<DvNamedWorkItem> itemUpdated;
		Action<RaldalorReadOnlyCollection<RaldalorInt>> taskFamilyDeleted;
		Action<RaldalorInt,string> taskPathChanged;
		Action taskPathChangedEnd;

		internal RaldalorReadOnlyCollection<DvNamedWorkItem> WorkItems
		{
			get {
				if (workItemsRo == null)
				{
					workItemsRo = RaldalorReadOnlyCollection<DvNamedWorkItem>.MakeInstance (workItems);
				}
				return workItemsRo;
			}
		}

		internal ViewWorkItems (ILogicTier logic)
			: base (logic)
		{
			workItems = null;
			workItemsRo = null;
		}

		protected override void DisposeManaged ()
		{
			DetachPublishedEvents ();
			base.DisposeManaged ();
		}

		/// <summary>
		/// Also enables notifications, so change-log updates start reaching the handlers below.
		/// </summary>
		internal void Initialize ()
		{
			workItems = new List<DvNamedWorkItem> ();
			workItemsRo = null;
			EnableNotifications ();
		}

		DvNamedWorkItem MakeNamedWorkItem (DtoWorkItem wi)
		{
			return new DvNamedWorkItem () {
				WorkItem = wi,
				TaskPath = Logic.GetTaskPath (wi.TaskId)};
		}

		int FindWorkItemIndex (RaldalorInt workItemId)
		{
			return workItems.FindIndex (nwi => nwi.WorkItem.Id == workItemId);
		}

		DvNamedWorkItem AddWorkItem (DtoWorkItem wi)
		{
			var namedWorkItem = MakeNamedWorkItem (wi);
			workItems.Add (namedWorkItem); 
			return namedWorkItem;
		}
		
		internal void Query (DateTime filterFrom, DateTime filterTo)
		{
			// A bound with a time part, such as 14:00 on some day, is rejected here.
			if (filterFrom != filterFrom.Date)
			{
				throw RaldalorAssert.InvalidParameter ("ViewWorkItems.Query", "filterFrom", "not an integral date");
			}

			if (filterTo != filterTo.Date)
			{
				throw RaldalorAssert.InvalidParameter ("ViewWorkItems.Query", "filterTo", "not an integral date");
			}
			
			if (workItems == null)
			{
				return;
			}
			
			// An unchanged range skips the reload, and the list stays as it is.
			if (this.filterFrom == filterFrom && this.filterTo == filterTo)
			{
				return;
			}
			
			this.filterFrom = filterFrom;
			this.filterTo = filterTo;

			workItems.Clear ();
			workItemsRo = null;

			// Loading fills the list directly and raises no ItemAdded events.
			Logic.EnumerateWorkItems (this.filterFrom, this.filterTo,
			                          wi => {AddWorkItem (wi);});
		}

		internal event Action<DvNamedWorkItem> ItemAdded
		{
			add {itemAdded += value;}
			remove {itemAdded -= value;}
		}

		internal event Action<RaldalorInt> ItemDeleted
		{
			add {itemDeleted += value;}
			remove {itemDeleted -= value;}
		}

		internal event Action<DvNamedWorkItem> ItemUpdated
		{
			add {itemUpdated += value;}
			remove {itemUpdated -= value;}
		}

		internal event Action<RaldalorReadOnlyCollection<RaldalorInt>> TaskFamilyDeleted
		{
			add {taskFamilyDeleted += value;}
			remove {taskFamilyDeleted -= value;}
		}

		internal event Action<RaldalorInt,string> TaskPathChanged
		{
			add {taskPathChanged += value;}
			remove {taskPathChanged -= value;}
		}
		
		internal event Action TaskPathChangedEnd
		{
			add {taskPathChangedEnd += value;}
			remove {taskPathChangedEnd -= value;}
		}

		void DetachPublishedEvents ()
		{
			itemAdded = null;
			itemDeleted = null;
			itemUpdated = null;
			taskFamilyDeleted = null;
			taskPathChanged = null;
			taskPathChangedEnd = null;
		}

		void OnWorkItemAdded (DvNamedWorkItem namedWi)
		{
			if (null != itemAdded)
			{
				itemAdded (namedWi);
			}
		}
		
		void OnWorkItemDeleted (RaldalorInt workItemId)
		{
			if (null != itemDeleted)
			{
				itemDeleted (workItemId);
			}
		}

		void OnWorkItemUpdated (DvNamedWorkItem namedWi)
		{
			if (null != itemUpdated)
			{
				itemUpdated (namedWi);
			}
		}

		void OnTaskFamilyDeleted (RaldalorReadOnlyCollection<RaldalorInt> taskIdCollection)
		{
			if (null != taskFamilyDeleted)
			{
				taskFamilyDeleted (taskIdCollection);
			}
		}

		void OnTaskPathChanged (RaldalorInt taskId, string taskPath)
		{
			if (null != taskPathChanged)
			{
				taskPathChanged (taskId, taskPath);
			}
		}

		void OnTaskPathChangedEnd ()
		{
			if (null != taskPathChangedEnd)
			{
				taskPathChangedEnd ();
			}
		}
		
		/// <summary>
		/// An item matches if it overlaps the range at all: it started before midnight after
		/// filterTo and finished at or after filterFrom. For a one-day range D, an item running
		/// from 23:00 the day before D to 01:00 on D matches.
		/// </summary>
		bool MatchesPeriod (DtoWorkItem iDtoWorkItem)
		{
			return iDtoWorkItem.Started.ValueNative < filterTo.AddDays (1)
				&& iDtoWorkItem.Finished.ValueNative >= filterFrom;
		}

		protected override void OnOpeWorkItemAdded (ChangeLog.IOpeWorkItemAdded iOpeWorkItemAdded)
		{
			if (MatchesPeriod (iOpeWorkItemAdded.WorkItem))
			{
				var namedWi = AddWorkItem (iOpeWorkItemAdded.WorkItem);
				OnWorkItemAdded (namedWi);
			}
		}
		
		protected override void OnOpeWorkItemUpdated (ChangeLog.IOpeWorkItemUpdated iOpeWorkItemUpdated)
		{
			// The lookup uses the old id, and the outcome depends on whether the new version fits
			// the range. Absent and fitting: added. Present and not fitting: removed and reported
			// as deleted. Present and fitting: replaced. Absent and not fitting: ignored.
			var iIndex = FindWorkItemIndex (iOpeWorkItemUpdated.WorkItemOld.Id);
			var fMatches = MatchesPeriod (iOpeWorkItemUpdated.WorkItemNew);
			if (iIndex == -1 && fMatches)
			{
				var namedWi = AddWorkItem (iOpeWorkItemUpdated.WorkItemNew);
				OnWorkItemAdded (namedWi);
			}
			else
			if (iIndex >= 0 && !fMatches)
			{
				workItems.RemoveAt (iIndex);
				OnWorkItemDeleted (iOpeWorkItemUpdated.WorkItemOld.Id);
			}
			else
			if (iIndex >= 0 && fMatches)
			{
				// A new named item is built so the path is fetched for the task the updated item
				// now belongs to.
				var namedWi = MakeNamedWorkItem (iOpeWorkItemUpdated.WorkItemNew);
				workItems [iIndex] = namedWi;
				OnWorkItemUpdated (namedWi);
			}
		}
		
		protected override void OnOpeWorkItemDeleted (ChangeLog.IOpeWorkItemDeleted iOpeWorkItemDeleted)
		{
			// Deleting an item that is not in the list raises nothing.
			var iIndex = FindWorkItemIndex (iOpeWorkItemDeleted.WorkItem.Id);
			if (iIndex >= 0)
			{
				workItems.RemoveAt (iIndex);
				OnWorkItemDeleted (iOpeWorkItemDeleted.WorkItem.Id);
			}
		}

		protected override void OnOpeTaskDeleted (ChangeLog.IOpeTaskDeleted iOpeTaskDeleted)
		{
			// Builds a filtered copy instead of removing in place, dropping every item whose task
			// is in the deleted family.
			var oldDvWorkItems = workItems;
			var newDvWorkItems = new List<DvNamedWorkItem> ();
			foreach (var dvWorkItem in oldDvWorkItems)
			{
				if (false == iOpeTaskDeleted.TaskFamily.Contains (dvWorkItem.WorkItem.TaskId))
				{
					newDvWorkItems.Add (dvWorkItem);
				}
			}
			workItems = newDvWorkItems;
			workItemsRo = null;
			// Raised even when no item was dropped.
			OnTaskFamilyDeleted (iOpeTaskDeleted.TaskFamily);
		}

		protected override void OnOpeTasksPathsChanged (ChangeLog.IOpeTasksPathsChanged iOpeTasksPathsChanged)
		{
			// Each task's path is fetched once and written into matching entries in place.
			// TaskPathChanged is raised only for tasks that touched an entry, and
			// TaskPathChangedEnd follows once, even if nothing changed.
			foreach (var taskId in iOpeTasksPathsChanged.TaskFamily)
			{
				string taskPath;
				bool fChanged;
				taskPath = Logic.GetTaskPath (taskId);
				fChanged = false;
				foreach (var workItem in workItems)
				{
					if (workItem.WorkItem.TaskId == taskId)
					{
						workItem.TaskPath = taskPath;
						fChanged = true;
					}
				}
				if (fChanged)
				{
					OnTaskPathChanged (taskId, taskPath);
				}
			}
			OnTaskPathChangedEnd ();
		}
	}
}
