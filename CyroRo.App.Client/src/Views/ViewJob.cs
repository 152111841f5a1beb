/*
 * Tracks the logic tier's current job together with the name and path of its task, and reports
 * changes through two events. JobChanged fires when the job is started, stopped or deleted;
 * TaskChanged fires when the job's task is renamed or its path changes. Initialize loads the job,
 * raises JobChanged once and only then enables notifications. The task name and path are cached
 * and read again from the logic tier only when the job's task id changes or a path change reaches
 * that task.
 */
#region Using directives

using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using CyroRo.Server;
using CyroRo.Server.ChangeLog;

#endregion

namespace CyroRo.App.Views
{
	public sealed class ViewJob
		: ViewGenericTracking
	{
		private DtoJob dataPresentJob;
		private string dataTaskName;
		private string dataTaskPath;

		/// <summary>
		/// Backing fields for the custom event accessors. DetachEvents sets them to null, which
		/// drops every subscriber at disposal.
		/// </summary>
		private System.Action<DtoJob, string, string> evJobChanged;
		private System.Action<string, string> evTaskChanged;

		internal ViewJob(ILogicTier logic)
			: base(logic)
		{
			ResetJob();
		}

		public RaldalorInt IdOfRunningTask
		{
			get
			{
				// Running task id, or RaldalorInt.Null when there is no job or the job is not running.
				if (dataPresentJob != null && DtoJobCex.IsRunning(dataPresentJob))
				{
					return dataPresentJob.TaskId;
				}
				return RaldalorInt.Null;
			}
		}

		private void ResetJob()
		{
			dataPresentJob = null;
			dataTaskName = null;
			dataTaskPath = null;
		}

		// Start of IDisposable implementation

		protected override void DisposeManaged()
		{
			DetachEvents();
			base.DisposeManaged();
		}

		// End of IDisposable implementation

		public void Initialize()
		{
			ChangeJob(Logic.GetJob());
			OnJobChanged();                         // In order to populate controls
			EnableNotifications();                  // Not before the system is initialized
		}

		public event System.Action<DtoJob, string, string> JobChanged
		{
			add
			{
				evJobChanged += value;
			}
			remove
			{
				evJobChanged -= value;
			}
		}

		public event System.Action<string, string> TaskChanged
		{
			add
			{
				evTaskChanged += value;
			}
			remove
			{
				evTaskChanged -= value;
			}
		}

		private void DetachEvents()
		{
			evJobChanged = null;
			evTaskChanged = null;
		}

		private void OnJobChanged()
		{
			if (evJobChanged != null)
			{
				evJobChanged(dataPresentJob, dataTaskName, dataTaskPath);
			}
		}

		private void OnTaskChanged()
		{
			if (evTaskChanged != null)
			{
				evTaskChanged(dataTaskName, dataTaskPath);
			}
		}

		private void ChangeJob(DtoJob job)
		{
			// Both ids are taken before dataPresentJob is replaced. When the old and the new job
			// both point at task 5, UpdateTask is skipped and the cached name and path stay.
			var presentTaskId = dataPresentJob != null ? dataPresentJob.TaskId : RaldalorInt.Null;
			var nextTaskId = job != null ? job.TaskId : RaldalorInt.Null;
			if (presentTaskId != nextTaskId)
			{
				UpdateTask(nextTaskId);
			}
			dataPresentJob = job;
		}

		private void UpdateTask(RaldalorInt taskId)
		{
			if (taskId.IsNotNull)
			{
				var taskDto = Logic.GetTaskDto(taskId);
				dataTaskName = taskDto.Name.ValueNative;
				dataTaskPath = taskDto.Path;
			}
			else
			{
				// No task means no name or path, so subscribers then receive null for both.
				dataTaskName = null;
				dataTaskPath = null;
			}
		}

		protected override void OnOpeJobDeleted(IOpeJobDeleted iOpeJobDeleted)
		{
			ResetJob();
			OnJobChanged();
		}

		protected override void OnOpeJobStarted(IOpeJobStarted iOpeJobStarted)
		{
			ChangeJob(iOpeJobStarted.Job);
			OnJobChanged();
		}

		protected override void OnOpeJobStopped(IOpeJobStopped iOpeJobStopped)
		{
			if (iOpeJobStopped.StartWillFollow)
			{
				// Already coalesced
				return;
			}
			ChangeJob(iOpeJobStopped.Job);
			OnJobChanged();
		}

		protected override void OnOpeTaskChanged(IOpeTaskChanged iOpeTaskChanged)
		{
			if (dataPresentJob != null && dataPresentJob.TaskId == iOpeTaskChanged.TaskId)
			{
				// Only name changes count, and the path is refreshed together with the name;
				// changes to other fields raise nothing.
				if ((iOpeTaskChanged.ChangedFields & TaskChangedFields.Name) != 0)
				{
					dataTaskName = iOpeTaskChanged.Task.Name.ValueNative;
					dataTaskPath = iOpeTaskChanged.Task.Path;
					OnTaskChanged();
				}
			}
		}

		protected override void OnOpeTasksPathsChanged(IOpeTasksPathsChanged iOpeTasksPathsChanged)
		{
			if (dataPresentJob != null && Logic.IsTaskDescendantOf(dataPresentJob.TaskId, iOpeTasksPathsChanged.RootTaskId))
			{
				// TaskChanged is raised even when only the path changed; the name and the path are
				// both read again from the logic tier.
				UpdateTask(dataPresentJob.TaskId);
				OnTaskChanged();
			}
		}
	}
}
