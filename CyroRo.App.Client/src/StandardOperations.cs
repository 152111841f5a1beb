/*
 * Static helpers behind the client's task, job and work-item actions. Overloads taking a selection
 * provider act only on a suitable selection and pass the id on to private overloads. Some actions
 * first ask the user to confirm, depending on a settings policy, and query the task path for the
 * prompt. The changes themselves go through ExecuteOperation, which shows a wait cursor while the
 * logic runs; the overloads whose logic returns IRaldalorErr also pass the error to
 * DialogBoxCenter.Exception and report success as true.
 */
using System;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Types;
using CyroRo.Server;
using CyroRo.App.Views;

namespace CyroRo.App
{
	public static class StandardOperations
	{
		public static void DeleteTask(ILogicExecutor logicExecutor, ITaskSelectionProvider taskSelectionProvider)
		{
			// Any other selection type does nothing, so SelectedTask is read only for a regular
			// task.
			if (taskSelectionProvider.TaskSelectionType == TaskSelectionType.RegularTask)
			{
				DeleteTask(logicExecutor, taskSelectionProvider.SelectedTask.Id);
			}
		}

		public static void SetTaskShortcutFlag(ILogicExecutor logicExecutor, ITaskSelectionProvider taskSelectionProvider)
		{
			if (taskSelectionProvider.TaskSelectionType == TaskSelectionType.RegularTask)
			{
				// Toggles the flag by passing the opposite of the current value, so a pinned task
				// becomes unpinned.
				SetTaskShortcutFlag(logicExecutor, taskSelectionProvider.SelectedTask.Id, !taskSelectionProvider.SelectedTask.IsPinned);
			}
		}
		
		public static void SetTaskContainerFlag(ILogicExecutor logicExecutor, ITaskSelectionProvider taskSelectionProvider)
		{
			if (taskSelectionProvider.TaskSelectionType == TaskSelectionType.RegularTask)
			{
				// Same toggle as above, applied to IsContainer.
				SetTaskContainerFlag(logicExecutor, taskSelectionProvider.SelectedTask.Id, !taskSelectionProvider.SelectedTask.IsContainer);
			}
		}

		public static void DeleteWorkItem(ILogicExecutor logicExecutor, IWorkItemSelectionProvider workItemSelectionProvider)
		{
			// A null provider is ignored; the selected id is passed on unchecked.
			if (workItemSelectionProvider != null)
			{
				DeleteWorkItem(logicExecutor, workItemSelectionProvider.SelectedWorkItemId);
			}
		}

		public static bool CreateTask(RaldalorInt parentTaskId, string taskName, string taskDescription, bool isContainer, bool isShortcut)
		{
			// A fresh ViewGeneric serves as the executor and is disposed after the call returns,
			// which is after any error dialog has been shown.
			using (ViewGeneric vGeneric = ClientFactory.VGeneric())
			{
				return CreateTask(vGeneric, parentTaskId, taskName, taskDescription, isContainer, isShortcut);
			}
		}
		
		public static bool UpdateTask(RaldalorInt taskId, string taskName, string taskDescription, bool isContainer, bool isShortcut)
		{
			using (ViewGeneric vGeneric = ClientFactory.VGeneric())
			{
				return UpdateTask(vGeneric, taskId, taskName, taskDescription, isContainer, isShortcut);
			}
		}

		/// <summary>
		/// Asks for confirmation unless the policy is NeverAsk. A task with sub-items always
		/// asks. A task without them asks only under the AlwaysAsk policy.
		/// </summary>
		private static void DeleteTask (ILogicExecutor logicExecutor, RaldalorInt taskId)
		{
			// Under NeverAsk, both queries and all prompts are skipped and the delete runs at
			// once.
			if (CoreCtx.Settings.PolicyDeleteTask != Settings.PolicyDeleteTask.NeverAsk)
			{
				var taskPath = logicExecutor.ExecuteQuery (logic =>
					{
						return logic.GetTaskPath (taskId);
					});
				// Both queries run before any prompt, so each dialog can show the task path.
				var hasSubItems = logicExecutor.ExecuteQuery (logic =>
					{
						return logic.HasTaskAnySubItems (taskId);
					});
				if (hasSubItems)
				{
					// Declining either prompt returns before anything is deleted.
					if (false == UserResponseDialogs.DeleteTaskWithActivitiesOrSubTasks (taskPath))
					{
						return;
					}
				}
				else if (CoreCtx.Settings.PolicyDeleteTask == Settings.PolicyDeleteTask.AlwaysAsk &&
					false == UserResponseDialogs.DeleteTaskOrphaned (taskPath))
				{
					return;
				}
			}
			ExecuteOperation (logicExecutor, logic => { return logic.DeleteTask (taskId); });
		}
		
		private static void SetTaskShortcutFlag (ILogicExecutor logicExecutor, RaldalorInt taskId, RaldalorBoolean fPinned)
		{
			ExecuteOperation (logicExecutor, logic => { return logic.SetTaskPinnedFlag (taskId, fPinned); });
		}

		private static void SetTaskContainerFlag (ILogicExecutor logicExecutor, RaldalorInt taskId, RaldalorBoolean fContainer)
		{
			ExecuteOperation (logicExecutor, logic => { return logic.SetTaskContainerFlag (taskId, fContainer); });
		}

		private static bool CreateTask(ILogicExecutor logicExecutor, RaldalorInt parentTaskId, string taskName, string taskDescription, bool isContainer, bool isShortcut)
		{
			return ExecuteOperation (logicExecutor, logic => { return logic.CreateTask (parentTaskId, taskName, taskDescription, isContainer, isShortcut); });
		}
		
		private static bool UpdateTask(ILogicExecutor logicExecutor, RaldalorInt taskId, string taskName, string taskDescription, bool isContainer, bool isShortcut)
		{
			return ExecuteOperation (logicExecutor, logic => { return logic.UpdateTask (taskId, taskName, taskDescription, isContainer, isShortcut); });
		}

		/// <summary>
		/// Starts a job with a null description; the public overload below takes one.
		/// </summary>
		internal static void StartTask (ILogicExecutor logicExecutor, RaldalorInt taskId, RxWorkItem rxWorkItem)
		{
			ExecuteOperation (
				logicExecutor,
				logic => { return logic.StartJob (taskId, RaldalorString.Null, rxWorkItem); });
		}

		public static void StartTask (ILogicExecutor logicExecutor, RaldalorInt taskId, RaldalorString jobDescription, RxWorkItem rxWorkItem)
		{
			ExecuteOperation (
				logicExecutor,
				logic => { return logic.StartJob (taskId, jobDescription, rxWorkItem); });
		}
		
		public static void StartTaskPresent (ILogicExecutor logicExecutor, string jobDescription)
		{
			ExecuteOperation (
				logicExecutor,
				logic => { return logic.StartPresentJob (jobDescription); });
		}

		public static void StopPresentJob (ILogicExecutor logicExecutor, RxWorkItem rxWorkItem)
		{
			// Uses the Action overload, so no error is returned or shown here, only the wait
			// cursor.
			ExecuteOperation (
				logicExecutor,
				logic => { logic.StopPresentJob (rxWorkItem); });
		}
		
		/// <summary>
		/// Under the AlwaysAsk policy, the prompt shows the job's task path, its start time
		/// and the time elapsed so far. For example, a job started at 09:00 and cancelled at 10:30
		/// shows 1:30.
		/// </summary>
		public static void CancelJob (ILogicExecutor logicExecutor)
		{
			if (CoreCtx.Settings.PolicyCancelJob == Settings.PolicyCancelJob.AlwaysAsk)
			{
				// The current job is read afresh so its task and start time are current; the
				// elapsed time runs up to DateTime.Now.
				DtoJob recordJob = logicExecutor.ExecuteQuery (logic =>{ return logic.GetJob (); });
				string taskPath = logicExecutor.ExecuteQuery (logic => {return logic.GetTaskPath (recordJob.TaskId); });
				if (false == UserResponseDialogs.CancelJob (taskPath,
				                                             recordJob.Started.ValueNative,
				                                             DateTime.Now - recordJob.Started.ValueNative))
				{
					return;
				}
			}
			// Runs through the Action overload, so no error dialog is shown.
			ExecuteOperation (logicExecutor, logic => { logic.CancelJob (); });
		}
		
		/// <summary>
		/// Skips any confirmation, whatever PolicyCancelJob is.
		/// </summary>
		public static void CancelJobFast (ILogicExecutor logicExecutor)
		{
			ExecuteOperation (logicExecutor, logic => { logic.CancelJobFast (); });
		}
		
		public static void CreateWorkItem (ILogicExecutor logicExecutor, RaldalorInt taskId,
		                                   RaldalorDate startedOn, RaldalorDate finishedOn, string description)
		{
			ExecuteOperation (logicExecutor,
			                  logic => { return logic.CreateWorkItem (taskId, startedOn, finishedOn, description); });
		}
		
		public static void UpdateWorkItem (ILogicExecutor logicExecutor, RaldalorInt workItemId, RaldalorInt taskId,
		                                   RaldalorDate startedOn, RaldalorDate finishedOn, string description)
		{
			ExecuteOperation (
				logicExecutor,
				logic => { return logic.UpdateWorkItem (workItemId, taskId, startedOn, finishedOn, description); });
		}
		
		private static void DeleteWorkItem (ILogicExecutor logicExecutor, RaldalorInt workItemId)
		{
			// Only AlwaysAsk prompts; under any other policy the item is deleted at once.
			if (CoreCtx.Settings.PolicyDeleteWorkItem == Settings.PolicyDeleteWorkItem.AlwaysAsk)
			{
				var workItem = logicExecutor.ExecuteQuery (logic => { return logic.GetWorkItemDto (workItemId); }); 
				var taskPath = logicExecutor.ExecuteQuery (logic => { return logic.GetTaskPath (workItem.TaskId); });
				// Passes the start and the duration, finished minus started; an item from 13:00 to
				// 14:15 gives 1:15.
				if (false == UserResponseDialogs.DeleteWorkItem (taskPath, workItem.Started.ValueNative,
				                                                 workItem.Finished.ValueNative - workItem.Started.ValueNative))
				{
					return;
				}
			}
			ExecuteOperation (logicExecutor, logic => { logic.DeleteWorkItem (workItemId); });
		}
		
		/// <summary>
		/// The wait cursor is disposed even if the logic throws, because it is held in a using
		/// block.
		/// </summary>
		private static void ExecuteOperation (ILogicExecutor logicExecutor, Action<ILogicTier> logicProc)
		{
			using (WaitCursor.MakeInstance ())
			{
				logicExecutor.ExecuteLogic (logicProc);
			}
		}
		
		private static bool ExecuteOperation(ILogicExecutor logicExecutor, Func<ILogicTier, IRaldalorErr> logicProc)
		{
			// Wraps the call so it shares the error handling of the overload below.
			return ExecuteOperation (() => { return logicExecutor.ExecuteLogic (logicProc); });
		}

		public static bool ExecuteOperation (Func<IRaldalorErr> operation)
		{
			IRaldalorErr ex = null;
			using (WaitCursor.MakeInstance ())
			{
				ex = operation ();
			}
			// Called after the using block ends, so the wait cursor is gone before any dialog
			// opens.
			DialogBoxCenter.Exception (ex);
			// True means success, meaning no error object came back.
			return ex == null;
		}
	}
}
