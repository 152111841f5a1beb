/*
 * Wraps a ViewJob and exposes the current job's running state, task id, start time and task path
 * to callers. InitializeView hooks the view's two events and then initializes it. A job change
 * stores the job, name and path and raises JobChanged, while a task change only updates the stored
 * name and path.
 */
using System;
using CyroRo.App.Views;
using CyroRo.Server;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;

namespace CyroRo.App.Adapters
{
	public sealed class AdapterNotification : RaldalorQuasiDisposable
	{
		ViewJob viewJob;
		DtoJob dtoJob;
		string taskName;
		string taskPath;
		Action jobChanged;

		public bool IsRunning
		{
			// False until the first job change delivers a job, because dtoJob stays null until
			// then.
			get { return null != dtoJob && DtoJobCex.IsRunning (dtoJob); }
		}

		public RaldalorInt TaskId
		{
			get { return (null == dtoJob) ? RaldalorInt.Null : dtoJob.TaskId; }
		}

		public RaldalorDate StartedOn
		{
			get { return (null == dtoJob) ? RaldalorDate.Null : dtoJob.Started; }
		}

		public string TaskPath
		{
			get { return taskPath; }
		}
		
		internal AdapterNotification (ViewJob viewJob)
		{
			this.viewJob = viewJob;
		}

		protected override void DisposeManaged ()
		{
			// Clears this object's own subscribers before unhooking from the view.
			DetachPublishedEvents ();
			viewJob.JobChanged -= viewJob_JobChanged;
			viewJob.TaskChanged -= viewJob_TaskChanged;
			base.DisposeManaged ();
		}

		public event Action JobChanged
		{
			add {jobChanged += value;}
			remove {jobChanged -= value;}
		}

		void OnJobChanged ()
		{
			if (null != jobChanged)
			{
				jobChanged ();
			}
		}

		void DetachPublishedEvents ()
		{
			jobChanged = null;
		}

		/// <summary>
		/// Handlers are attached before the view is initialized; DisposeManaged removes the same
		/// two handlers.
		/// </summary>
		public void InitializeView ()
		{
			viewJob.JobChanged += viewJob_JobChanged;
			viewJob.TaskChanged += viewJob_TaskChanged;
			viewJob.Initialize ();
		}
		
		/// <summary>
		/// Raises no event, so subscribers see the new path only by reading TaskPath or on the next
		/// job change.
		/// </summary>
		void viewJob_TaskChanged (string taskName, string taskPath)
		{
			this.taskName = taskName;
			this.taskPath = taskPath;
		}

		void viewJob_JobChanged (DtoJob job, string taskName, string taskPath)
		{
			this.dtoJob = job;
			this.taskName = taskName;
			this.taskPath = taskPath;
			OnJobChanged ();
		}
	}
}
