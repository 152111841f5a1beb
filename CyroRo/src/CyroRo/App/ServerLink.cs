using System;
using CyroRoe;
using Soldetix.Raldalor;

namespace CyroRo.App
{
	internal static class ServerLink
	{
		internal static bool PrepareToCloseServer(DbCloseReason closeReason)
		{
			// A closed host needs no check, so closing may always proceed; otherwise the
			// running-task policy decides.
			return ! CoreCtx.ServerHost.IsOpen || CheckForRunningJobOnClose(closeReason);
		}

		internal static void CloseServer()
		{
			if (CoreCtx.ServerHost.IsOpen)
				CoreCtx.ServerHost.Close();
		}

		/// <returns>An error, or null when the database was opened.</returns>
		internal static IRaldalorErr OpenServer(string sqlCeDatabasePath)
		{
			IRaldalorErr e = CoreCtx.ServerHost.Open(sqlCeDatabasePath);
			if (e == null)
				CheckForRunningJobOnOpen();

			return e;
		}
		
		private static void CheckForRunningJobOnOpen()
		{
			if ( ! CoreCtx.Settings.DbOpenWarnIfRunning)
				return;

			using (var v = ClientFactory.VJobSm())
			{
				v.Initialize();
				if (Server.DtoJobCex.IsRunning(v.DtoJob))
				{
					// Compares local wall-clock time with the task's start; a start in the future
					// gives a negative span that never triggers the warning.
					TimeSpan running = DateTime.Now - v.DtoJob.Started.ValueNative;
					if (running.TotalMinutes > CoreCtx.Settings.DbOpenWarnMinutes)
					{
						var notification = new System.Text.StringBuilder(ApplicationResx.DbOpenWarnRunningTask, 256);
						notification.AppendFormat("\n\n{0} {1}", UserResponseDialogsResx.PairDatabase, System.IO.Path.GetFileName(CoreCtx.ServerHost.Name));
						notification.AppendFormat("\n{0} {1}", UserResponseDialogsResx.PairTask, v.TaskPath);
						notification.AppendFormat("\n{0} {1}", UserResponseDialogsResx.PairDuration, FormattingCenter.Duration.FormatWithSecs(running));
						
						// The cast assumes the application form is a MapleMdiForm; any other form
						// throws InvalidCastException here.
						var form = (MapleMdiForm)Soldetix.Raldalor.Framework.FrameworkCtx.AppForm;
						form.SysNotifications.ShowBallonWarning(Soldetix.Raldalor.Framework.FrameworkCtx.AppName, notification.ToString());
					}
				}
			}
		}

		/// <param name="closeReason">The reason for shutting down.
		/// Transmitted by the mainform event <c>FormClosing</c>.</param>
		/// <returns>Indicates that we may continue to close the server host and the application.</returns>
		private static bool CheckForRunningJobOnClose(DbCloseReason closeReason)
		{
			Settings.PolicyRunningTask policy;
			switch (closeReason)
			{
				case DbCloseReason.DatabaseClose:
					policy = CoreCtx.Settings.PolicyRunningTaskCloseDb;
					break;
					
				case DbCloseReason.ApplicationQuit:
					policy = CoreCtx.Settings.PolicyRunningTaskExitApp;
					break;
					
				case DbCloseReason.SystemShutdown:
					policy = CoreCtx.Settings.PolicyRunningTaskShutDown;
					break;
					
				default:
					throw RaldalorAssert.MissingCaseInSwitch("ServerLink.CheckForRunningJobOnClose", closeReason);
			}
			
			// Leave skips loading the job entirely, so no dialog or database read happens.
			if (policy == Settings.PolicyRunningTask.Leave)
				return true;
				
			using (var v = ClientFactory.VJobSm())
			{
				v.Initialize();
				// Null check guards against a database with no job record; on open the code calls
				// IsRunning without it.
				if (v.DtoJob != null && Server.DtoJobCex.IsRunning(v.DtoJob))
				{
					// Ask is replaced by the user's answer, which then runs through the same
					// switch below.
					if (policy == Settings.PolicyRunningTask.Ask)
						policy = UserResponseDialogs.AskRunningPolicyTask(v.TaskPath, v.DtoJob.Started.ValueNative, closeReason == DbCloseReason.ApplicationQuit);

					// Leave, or any unlisted answer, falls through and closing continues with the
					// task still running.
					switch (policy)
					{
						case Settings.PolicyRunningTask.Cancel:
							StandardOperations.CancelJobFast(v);
							break;
							
						case Settings.PolicyRunningTask.Stop:
							FormFactory.StopPresentJob(Soldetix.Raldalor.Framework.FrameworkCtx.AppForm, v);
							break;
						
						case Settings.PolicyRunningTask.CancelAction:
							// Only CancelAction vetoes closing.
							return false;
					}
				}
			}
			
			return true;
		}
	}
}
