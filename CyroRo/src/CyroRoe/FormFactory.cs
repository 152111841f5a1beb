/*
 * Routes task and work-item commands from several UI sources to the dialogs and operations that
 * carry them out. A command does nothing when the selection it needs is missing. The StartTask
 * entry points differ only in where the task id and description come from and which review setting
 * applies. Each one funnels into StartTask, which builds an RxWorkItem from the short-job
 * settings, hands it to StandardOperations, then passes it to PostRxWorkItemOperations. The two
 * stop methods follow the same prepare, operate, post order.
 */
using System;
using System.Windows.Forms;
using Soldetix.Raldalor;
using CyroRo.App;
using Soldetix.Raldalor.Types;
using Maple;
using CyroRo.Server;

namespace CyroRoe
{
	internal static class FormFactory
	{
		internal static void AddTask(Form dialogParent, ITaskSelectionProvider taskSelectionProvider)
		{
			// A regular selection creates the new task under the selected task's id, and a root
			// selection passes a null parent id. Any other selection type does nothing.
			switch( taskSelectionProvider.TaskSelectionType )
			{
				case TaskSelectionType.RegularTask :
					FrmCreateTask.CreateOneTask(dialogParent, taskSelectionProvider.SelectedTask.Id);
					break;
				case TaskSelectionType.RootTask :
					FrmCreateTask.CreateOneTask(dialogParent, RaldalorInt.Null);
					break;
				default :
					break;
			}

		}

		internal static void EditTask(Form dialogParent, ITaskSelectionProvider taskSelectionProvider)
		{
			if(taskSelectionProvider.TaskSelectionType == TaskSelectionType.RegularTask )
			{
				FrmTaskInfo.EditOneTask(dialogParent, taskSelectionProvider.SelectedTask);
			}
		}

		internal static void AddWorkItem(Form dialogParent, ITaskSelectionProvider taskSelectionProvider)
		{
			// Unlike EditTask, this accepts every selection type except None.
			if( taskSelectionProvider.TaskSelectionType != TaskSelectionType.None )
			{
				FrmCreateChangeActivity.StartAsNew(dialogParent, taskSelectionProvider.SelectedTask);
			}
		}

		internal static void AddWorkItem_NoTask(Form dialogParent, DateTime? initialDate)
		{
			// Opens a new work item with no task attached, optionally seeded with the given date.
			FrmCreateChangeActivity.StartAsNew(dialogParent, initialDate);
		}

		private static void ReviewWorkItem(Form dialogParent, RaldalorInt workItemId)
		{
			FrmCreateChangeActivity.StartAsReview(dialogParent, workItemId);
		}

		internal static void EditWorkItem(Form dialogParent, IWorkItemSelectionProvider workItemSelectionProvider)
		{
			if( workItemSelectionProvider.SelectedWorkItemId.IsNotNull )
			{
				FrmCreateChangeActivity.StartAsModify(dialogParent, workItemSelectionProvider.SelectedWorkItemId);
			}
		}

		internal static void StartTask_TaskTree(Form dialogParent, ILogicExecutor logicExecutor, ITaskSelectionProvider taskSelectionProvider)
		{
			if(taskSelectionProvider.TaskSelectionType == TaskSelectionType.RegularTask )
			{
				// Starts from the task tree carry no job description, so a null string is passed.
				StartTask(dialogParent,logicExecutor, taskSelectionProvider.SelectedTask.Id, RaldalorString.Null, CoreCtx.Settings.ReviewActivityWhenFromTaskTree);
			}
		}

		internal static void StartTask_JobPad(Form dialogParent, ILogicExecutor logicExecutor, ITaskSelectionProviderSm taskSelectionProviderSm, string jobDescription)
		{
			if( taskSelectionProviderSm.SelectedTaskId.IsNotNull )
			{
				StartTask(dialogParent, logicExecutor, taskSelectionProviderSm.SelectedTaskId, jobDescription, CoreCtx.Settings.ReviewActivityWhenFromJobPad);
			}
		}

		internal static void StartTask_WorkItem(Form dialogParent, ILogicExecutor logicExecutor, IWorkItemSelectionProvider workItemSelectionProvider)
		{
			DtoWorkItem workItem = workItemSelectionProvider.SelectedWorkItem;
			if(workItem != null)
			{
				// The new job reuses the selected work item's task and description.
				StartTask(dialogParent, logicExecutor, workItem.TaskId, workItem.Description, CoreCtx.Settings.ReviewActivityWhenFromWorkItems);
			}
		}

		internal static void StartTask_SysTray(Form dialogParent, ILogicExecutor logicExecutor, RaldalorInt taskId)
		{
			if(taskId.IsNotNull)
			{
				StartTask(dialogParent, logicExecutor, taskId, RaldalorString.Null, CoreCtx.Settings.ReviewActivityWhenFromSysTray);
			}

		}

		private static void StartTask(Form dialogParent, ILogicExecutor logicExecutor, RaldalorInt taskId, RaldalorString jobDescription, bool reviewFlag)
		{
			// This check covers callers such as StartTask_TaskTree and StartTask_WorkItem, which
			// pass an id without testing it for null.
			if(taskId.IsNull)
			{
				return;
			}

			// A fresh RxWorkItem is needed for each call, because its out fields must start null
			// for PostRxWorkItemOperations to tell what the operation produced.
			RxWorkItem rxWorkItem = PrepareRxWorkItem();
			StandardOperations.StartTask(logicExecutor, taskId, jobDescription, rxWorkItem);

			PostRxWorkItemOperations(dialogParent, logicExecutor, rxWorkItem, reviewFlag);
		}

		private static void PostRxWorkItemOperations(Form dialogParent, ILogicExecutor logicExecutor, RxWorkItem rxWorkItem, bool reviewFlag)
		{
			// When review is requested and the operation added a work item, the review dialog
			// opens and the short-job handling is skipped.
			if(reviewFlag && rxWorkItem.outAddedWorkItem != null)
			{
				ReviewWorkItem(dialogParent, rxWorkItem.outAddedWorkItem.Id);
				return;
			}

			DtoWorkItem wi = rxWorkItem.outShortWorkItem;
			if(wi != null)
			{
				string taskPath = logicExecutor.ExecuteQuery<string>((ILogicTier logic) => logic.GetTaskPath(wi.TaskId));
				// For example, a job started at 10:00 and finished at 10:03 gives a duration of
				// three minutes, which is shown to the user with the task path.
				TimeSpan duration = wi.Finished.ValueNative - wi.Started.ValueNative;
				// If the user does not abandon the short job, it is recorded as a work item with
				// the same task, start, finish and description.
				if(!UserResponseDialogs.AbandonShortJob(taskPath, wi.Started.ValueNative, duration ))
				{
					logicExecutor.ExecuteLogic((ILogicTier logic) => logic.CreateWorkItem(wi.TaskId, wi.Started, wi.Finished, wi.Description.ValueNative));
				}
			}
		}

		private static RxWorkItem PrepareRxWorkItem()
		{
			// The settings go in as inputs, and the out fields start null so that only values set
			// by StandardOperations are acted on afterwards.
			return new RxWorkItem 
			{
				inPolicyShortJob = CoreCtx.Settings.PolicyShortJob, 
				inShortJobThreshold = CoreCtx.Settings.ShortJobThreshold, 
				outAddedWorkItem = null,
				outShortWorkItem = null
			};
		}

		internal static void DuplicateWorkItem(Form dialogParent, IWorkItemSelectionProvider workItemSelectionProvider)
		{
			if(workItemSelectionProvider.SelectedWorkItemId.IsNotNull)
			{
				FrmCreateChangeActivity.StartAsDuplicate(dialogParent, workItemSelectionProvider.SelectedWorkItemId);
			}
		}

		internal static void StopAndReviewTask(Form dialogParent, ILogicExecutor logicExecutor)
		{
			RxWorkItem rxWorkItem = PrepareRxWorkItem();
			StandardOperations.StopPresentJob(logicExecutor, rxWorkItem);
			// Review is forced on here, so a work item added by stopping the job always opens for
			// review.
			PostRxWorkItemOperations(dialogParent, logicExecutor, rxWorkItem, true);
		}

		internal static void StopPresentJob(Form dialogParent, ILogicExecutor logicExecutor)
		{
			RxWorkItem rxWorkItem = PrepareRxWorkItem();
			StandardOperations.StopPresentJob(logicExecutor, rxWorkItem);
			// With review off, only the short-job prompt can follow stopping the job.
			PostRxWorkItemOperations(dialogParent, logicExecutor, rxWorkItem, false);
		}
	}
}
