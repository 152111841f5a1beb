/*
 * Keeps a TaskTree of tasks in step with the logic tier and forwards task changes to its own
 * events. Initialize loads the tree once and enables notifications only after that, so the hooks
 * below find taskHierarchy set. Each add or change stores a clone of the operation's task in the
 * tree before raising the event, while subscribers get the operation's own DTO. Deletions and path
 * changes are applied by id.
 */
#region Using directives

using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using CyroRo.Server;
using CyroRo.Server.ChangeLog;

#endregion

namespace CyroRo.App.Views
{
	public sealed class ViewTaskHierarchy
		: ViewGenericTracking
	{
		private TaskTree taskHierarchy;
		private System.Action<DtoTask> evTaskAdded;
		private System.Action<DtoTask> evTaskChanged;
		private System.Action<RaldalorInt> evTaskDeleted;
		private System.Action<RaldalorInt, string> evTasksPathsChanged;

		internal TaskTree TaskHierarchy
		{
			get
			{
				// Throws until Initialize has loaded the tree; repeated Initialize calls keep the
				// first tree.
				if (taskHierarchy == null)
				{
					throw RaldalorAssert.VariableIsNull("ViewTaskHierarchy.TaskHierarchy.get", "taskHierarchy");
				}
				return taskHierarchy;
			}
		}

		internal ViewTaskHierarchy(ILogicTier logic)
			: base(logic)
		{
			taskHierarchy = null;
		}

		protected override void DisposeManaged()
		{
			DetachEvents();
			base.DisposeManaged();
		}

		internal void Initialize()
		{
			if (taskHierarchy == null)
			{
				taskHierarchy = Logic.GetTaskTree();
				EnableNotifications();
			}
		}

		internal event System.Action<DtoTask> TaskAdded
		{
			add
			{
				evTaskAdded += value;
			}
			remove
			{
				evTaskAdded -= value;
			}
		}

		internal event System.Action<DtoTask> TaskChanged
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

		internal event System.Action<RaldalorInt> TaskDeleted
		{
			add
			{
				evTaskDeleted += value;
			}
			remove
			{
				evTaskDeleted -= value;
			}
		}

		internal event System.Action<RaldalorInt, string> TasksPathsChanged
		{
			add
			{
				evTasksPathsChanged += value;
			}
			remove
			{
				evTasksPathsChanged -= value;
			}
		}

		/// <summary>
		/// Drops all subscribers at disposal; the base class then stops notifications.
		/// </summary>
		private void DetachEvents()
		{
			evTaskAdded = null;
			evTaskChanged = null;
			evTaskDeleted = null;
			evTasksPathsChanged = null;
		}

		private void OnTaskAdded(DtoTask task)
		{
			if (evTaskAdded != null)
			{
				evTaskAdded(task);
			}
		}

		private void OnTaskChanged(DtoTask task)
		{
			if (evTaskChanged != null)
			{
				evTaskChanged(task);
			}
		}

		private void OnTaskDeleted(RaldalorInt taskId)
		{
			if (evTaskDeleted != null)
			{
				evTaskDeleted(taskId);
			}
		}

		private void OnTasksPathsChanged(RaldalorInt taskId, string path)
		{
			if (evTasksPathsChanged != null)
			{
				evTasksPathsChanged(taskId, path);
			}
		}

		protected override void OnOpeTaskAdded(IOpeTaskAdded iOpeTaskAdded)
		{
			// The event is raised after the tree update, so handlers already see the new task in
			// TaskHierarchy.
			taskHierarchy.AddTask(DtoTaskCex.Clone(iOpeTaskAdded.Task));
			OnTaskAdded(iOpeTaskAdded.Task);
		}

		protected override void OnOpeTaskDeleted(IOpeTaskDeleted iOpeTaskDeleted)
		{
			taskHierarchy.DeleteNode(iOpeTaskDeleted.DeletedTask.Id);
			OnTaskDeleted(iOpeTaskDeleted.DeletedTask.Id);
		}

		protected override void OnOpeTaskChanged(IOpeTaskChanged iOpeTaskChanged)
		{
			taskHierarchy.ChangeNode(DtoTaskCex.Clone(iOpeTaskChanged.Task));
			OnTaskChanged(iOpeTaskChanged.Task);
		}

		protected override void OnOpeTasksPathsChanged(IOpeTasksPathsChanged iOpeTasksPathsChanged)
		{
			// The callback stays null when nobody subscribed to TasksPathsChanged, so TaskTree is
			// given no callback. The lookup delegate queries Logic.GetTaskPath for whichever task
			// id TaskTree passes in.
			System.Action<RaldalorInt, string> updateCallback = null;
			if (evTasksPathsChanged != null)
			{
				updateCallback = OnTasksPathsChanged;
			}
			taskHierarchy.PathsChanged(iOpeTasksPathsChanged.RootTaskId, (taskId) => Logic.GetTaskPath(taskId), updateCallback);
		}
	}
}
