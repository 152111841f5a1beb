/*
 * Connects a job view and a shortcuts view to a tray context menu. Initialize subscribes to both
 * views' events and then initializes each view. Job changes store the current job and task names
 * and are re-raised as JobChanged, while any shortcut add, delete or update sets the static
 * UpdateStatus to FullRefresh. PopulateMenu turns shortcuts into menu items whose clicks raise
 * TaskChosen with the item's task id, and UpdateMenuCheck ticks the item whose task matches the
 * running job. Disposal unsubscribes from the views and drops all listeners of this adapter's own
 * events.
 */
using System;
using CyroRo.Server;
using CyroRo.App.Views;
using System.Windows.Forms;
using Soldetix.Raldalor.Types;

namespace CyroRo.App.Adapters 
{		
	public sealed class AdapterSysTray : Soldetix.Raldalor.RaldalorQuasiDisposable
	{
		// Declarations..........................................................................
		// View Declarations
		ViewJob viewJob;
		ViewShortcuts viewShortcuts;
		
		DtoJob job;
		string taskName;
		string taskPath;
		
		/// <summary>
		/// Static, so one value is shared by every instance and read without an instance.
		/// </summary>
		public static MenuUpdateStatus UpdateStatus { get; set; }
		
		// Publishing of events
		public event Action JobChanged;
		public event Action<RaldalorInt> TaskChosen;
		
		// Properties...........................................................................
		
		// Delegate Routines to View
		public int ShortcutsCount { get { return viewShortcuts.ShortcutsCount; } }
		
		// Constructor..........................................................................
		static AdapterSysTray()
		{
			// Runs before any instance exists, so the first menu build is a full one.
			UpdateStatus = MenuUpdateStatus.FullRefresh;
		}
		
		internal AdapterSysTray(ViewJob viewJob, ViewShortcuts viewShortcuts)
		{
			this.viewJob = viewJob;
			this.viewShortcuts = viewShortcuts;
			
			job = null;
		}
		
		// Initialization.......................................................................
		protected override void DisposeManaged()
		{
			// Unsubscribing from the views first stops their events from reaching this disposed
			// adapter.
			DetachEvents();
			
			DetachPublishedEvents();
			
			base.DisposeManaged();
		}
		
		// Processors...........................................................................
		private void OnJobChanged()
		{
			// The null check skips raising when nobody has subscribed.
			if (JobChanged != null)
				JobChanged();
		}
		
		private void OnTaskChosen(RaldalorInt taskId)
		{
			if (TaskChosen != null)
				TaskChosen(taskId);
		}
		
		// Detach...........................................................................
		private void DetachPublishedEvents()
		{
			// Setting the events to null releases every subscriber, so the adapter no longer holds
			// references to its listeners.
			JobChanged = null;
			TaskChosen = null;
		}
		
		// Detach...........................................................................
		private void DetachEvents()
		{
			// Detach all individual events
			viewJob.JobChanged -= viewJob_JobChanged;
			viewJob.TaskChanged -= viewJob_TaskChanged;
			
			viewShortcuts.AddShortcut -= viewShortcuts_AddShortcut;
			viewShortcuts.DeleteShortcut -= viewShortcuts_DeleteShortcut;
			viewShortcuts.UpdateShortcut -= viewShortcuts_UpdateShortcut;
		}

		public enum MenuUpdateStatus
		{
			FullRefresh,
			ActiveTask,
			InTact
		}		
		
		// public methods
		public bool IsRunning 
		{
			// False when no job has been received yet, without calling DtoJobCex.
			get { return job != null && (DtoJobCex.IsRunning(job)); }
		}
		
		public RaldalorDate Started
		{
			get
			{
				if (job == null)
					return RaldalorDate.Null;
					
				return job.Started;
			}
		}
		
		public RaldalorInt TaskId
		{
			get
			{
				if (job == null)
					return RaldalorInt.Null;
					
				return job.TaskId;
			}
		}
		
		public void Initialize()
		{
			// Each initialization starts from a full refresh, whatever state an earlier use left.
			UpdateStatus = MenuUpdateStatus.FullRefresh;
			
			// Handlers are attached before viewJob.Initialize, so events the view raises while
			// initializing reach this adapter.
			viewJob.JobChanged += viewJob_JobChanged;
			viewJob.TaskChanged += viewJob_TaskChanged;
						
			viewJob.Initialize();
			
			viewShortcuts.AddShortcut += viewShortcuts_AddShortcut;
			viewShortcuts.DeleteShortcut += viewShortcuts_DeleteShortcut;
			viewShortcuts.UpdateShortcut += viewShortcuts_UpdateShortcut;

			viewShortcuts.Initialize();
		}
		
		void viewShortcuts_UpdateShortcut(int oldIndex, DvComboRecordItem dvComboRecordItem, int newIndex)
		{
			UpdateStatus = MenuUpdateStatus.FullRefresh;
		}
		
		void viewShortcuts_DeleteShortcut(int index)
		{
			UpdateStatus = MenuUpdateStatus.FullRefresh;
		}
		
		void viewShortcuts_AddShortcut(int index, DvComboRecordItem dvComboRecordItem)
		{
			UpdateStatus = MenuUpdateStatus.FullRefresh;
		}
		
		void viewJob_TaskChanged(string taskName, string taskPath)
		{
			this.taskName = taskName;
			this.taskPath = taskPath;
		}
		
		void viewJob_JobChanged(DtoJob job, string taskName, string taskPath)
		{
			this.job = job;
			this.taskName = taskName;
			this.taskPath = taskPath;
			
			// Only InTact is raised to ActiveTask; a pending FullRefresh is kept, since it already
			// covers the active task.
			if (UpdateStatus == MenuUpdateStatus.InTact)
				UpdateStatus = MenuUpdateStatus.ActiveTask;
			
			OnJobChanged();
		}
		
		// UI handling...........................................................................
		public void PopulateMenu(MenuItem miNewStart)
		{
			ShortcutMenuItem miTemp;
			
			// Items are appended to the existing submenu, which is not cleared here.
			foreach(DvComboRecordItem item in viewShortcuts.GetShortcuts())
			{ 
				miTemp = new ShortcutMenuItem(item);
				miTemp.Click += this.miRunTask_Click;
				miNewStart.MenuItems.Add(miTemp);
			}
		}
		
		void miRunTask_Click(object sender, EventArgs e)
		{
			// Senders that are not ShortcutMenuItem, and items with a null TaskId, raise nothing.
			ShortcutMenuItem mi = sender as ShortcutMenuItem;
			
			if (mi != null)
			{
				if (mi.TaskId.IsNotNull)
					OnTaskChosen (mi.TaskId);
			}
		}
		
		public void UpdateMenuCheck(MenuItem menuItem)
		{
			// Every child of menuItem must be a ShortcutMenuItem, or the foreach cast throws
			// InvalidCastException.
			foreach(ShortcutMenuItem mi in menuItem.MenuItems)
			{
				
				// With a running job on task 7, only items with TaskId 7 are checked; with no
				// running job, all are unchecked.
				mi.Checked = 
					IsRunning &&
					mi.TaskId.IsNotNull &&
					mi.TaskId == TaskId;
			}
		}		
	}
}
