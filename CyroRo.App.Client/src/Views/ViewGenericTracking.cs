/*
 * Turns DataChanged events from the logic tier into calls on per-operation virtual hooks that
 * subclasses override. EnableNotifications subscribes and DisableNotifications unsubscribes; both
 * are guarded by notificationsEnabled, so repeated calls never add or remove the handler twice.
 * Each event carries a list of operations, which logic_Tracker dispatches one at a time in list
 * order. DispatchNotification casts each operation to the interface matching its OperationType and
 * calls the matching hook.
 */
#region Using directives

using Soldetix.Raldalor;
using CyroRo.Server;
using CyroRo.Server.ChangeLog;

#endregion

namespace CyroRo.App.Views
{
	public abstract class ViewGenericTracking
		: ViewGeneric
	{
		private bool notificationsEnabled;

		protected ViewGenericTracking(ILogicTier logic)
			: base(logic)
		{
			notificationsEnabled = false;
		}

		protected override void DisposeManaged()
		{
			// Must run before base.DisposeManaged, which sets Logic to null; unsubscribing
			// afterwards would dereference null.
			DisableNotifications();
			base.DisposeManaged();
		}

		protected void EnableNotifications()
		{
			if (!notificationsEnabled)
			{
				Logic.DataChanged += logic_Tracker;
				notificationsEnabled = true;
			}
		}

		protected void DisableNotifications()
		{
			if (notificationsEnabled)
			{
				Logic.DataChanged -= logic_Tracker;
				notificationsEnabled = false;
			}
		}

		private void logic_Tracker(object sender, DataChangedEventArgs args)
		{
			// If a hook or the dispatch throws, the remaining operations of this event are not
			// processed.
			foreach (IDataOperation dataOperation in args.Operations)
			{
				DispatchNotification(dataOperation);
			}
		}

		private void DispatchNotification(IDataOperation databaseOperation)
		{
			switch (databaseOperation.OperationType)
			{
				case DataOperationType.JobDeleted:
					OnOpeJobDeleted(RaldalorCast.Cast<IOpeJobDeleted>(databaseOperation));
					break;
				case DataOperationType.JobStarted:
					OnOpeJobStarted(RaldalorCast.Cast<IOpeJobStarted>(databaseOperation));
					break;
				case DataOperationType.JobStopped:
					OnOpeJobStopped(RaldalorCast.Cast<IOpeJobStopped>(databaseOperation));
					break;
				case DataOperationType.TaskAdded:
					OnOpeTaskAdded(RaldalorCast.Cast<IOpeTaskAdded>(databaseOperation));
					break;
				case DataOperationType.TaskChanged:
					OnOpeTaskChanged(RaldalorCast.Cast<IOpeTaskChanged>(databaseOperation));
					break;
				case DataOperationType.TaskDeleted:
					OnOpeTaskDeleted(RaldalorCast.Cast<IOpeTaskDeleted>(databaseOperation));
					break;
				case DataOperationType.TasksPathsChanged:
					OnOpeTasksPathsChanged(RaldalorCast.Cast<IOpeTasksPathsChanged>(databaseOperation));
					break;
				case DataOperationType.WorkItemAdded:
					OnOpeWorkItemAdded(RaldalorCast.Cast<IOpeWorkItemAdded>(databaseOperation));
					break;
				case DataOperationType.WorkItemUpdated:
					OnOpeWorkItemUpdated(RaldalorCast.Cast<IOpeWorkItemUpdated>(databaseOperation));
					break;
				case DataOperationType.WorkItemDeleted:
					OnOpeWorkItemDeleted(RaldalorCast.Cast<IOpeWorkItemDeleted>(databaseOperation));
					break;
				// An OperationType without a case here throws instead of being skipped.
				default:
					throw RaldalorAssert.MissingCaseInSwitch("ViewGenericTracking.DispatchNotification", databaseOperation.OperationType);
			}
		}

		// Hooks for descendant classes

		protected virtual void OnOpeJobDeleted(IOpeJobDeleted iOpeJobDeleted)
		{
		}

		/// <summary>
		/// Every hook is empty here, so a subclass overrides only the operations it reacts to, and
		/// the rest are dropped without effect.
		/// </summary>
		protected virtual void OnOpeJobStarted(IOpeJobStarted iOpeJobStarted)
		{
		}

		protected virtual void OnOpeJobStopped(IOpeJobStopped iOpeJobStopped)
		{
		}

		protected virtual void OnOpeTaskAdded(IOpeTaskAdded iOpeTaskAdded)
		{
		}

		protected virtual void OnOpeTaskChanged(IOpeTaskChanged iOpeTaskChanged)
		{
		}

		protected virtual void OnOpeTaskDeleted(IOpeTaskDeleted iOpeTaskDeleted)
		{
		}

		protected virtual void OnOpeTasksPathsChanged(IOpeTasksPathsChanged iOpeTasksPathsChanged)
		{
		}

		protected virtual void OnOpeWorkItemAdded(IOpeWorkItemAdded iOpeWorkItemAdded)
		{
		}

		protected virtual void OnOpeWorkItemUpdated(IOpeWorkItemUpdated iOpeWorkItemUpdated)
		{
		}

		protected virtual void OnOpeWorkItemDeleted(IOpeWorkItemDeleted iOpeWorkItemDeleted)
		{
		}
	}
}
