/*
 * Loads version information and then a change log on a background thread while a dialog waits,
 * handing each result back to the dialog's UI thread. StartLoadVersion runs DownloadVersion, and
 * DownloadLog needs that checker's stable and development versions, so StartLoadLog is meant to
 * follow a completed version load. Each worker ends by posting a completion method through the
 * dialog's BeginInvoke. That method joins the worker, clears workerThread so another load may
 * start, and calls the dialog's handler. Disposal aborts a worker that is still running.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using Soldetix.Raldalor;
using CyroRo.Server;

namespace CyroRo
{
	
	internal class NewVersionManager : RaldalorQuasiDisposable
	{
		
		internal NewVersionManager(NewVersionDialog nvDialog)
		{
			this.nvDialog = nvDialog;
		} // NewVersionManager.ctor

		internal void StartLoadVersion()
		{
			// Versions load only once per manager, because the checker stays set after the first
			// load, and a running worker blocks any second start.
			if (versionChecker != null)
			{
				throw new System.ApplicationException("NewVersionManager.StartLoadVersion :: Version Checker is already available");
			}
			if (workerThread != null)
			{
				throw new System.ApplicationException("NewVersionManager.StartLoadVersion :: No thread should be running");
			} // if
			StartThread(new ThreadStart(DownloadVersion));
		} // NewVersionManager.StartLoadVersion

		internal void StartLoadLog()
		{
			if (versionCheckerLog != null)
			{
				throw new System.ApplicationException("NewVersionManager.StartLoadVersion :: Version Checker Log is already available");
			}
			if (workerThread != null)
			{
				throw new System.ApplicationException("NewVersionManager.StartLoadVersion :: No thread should be running");
			} // if
			StartThread(new ThreadStart(DownloadLog));
		} // NewVersionManager.StartLoadLog


		private void StartThread(ThreadStart proc)
		{
			nvDialog.StartTimer();
			workerThread = new Thread(proc);
			// A background thread doesn't keep the process alive if the application exits during a
			// download.
			workerThread.IsBackground = true;
			workerThread.Start();
		} // NewVersionManager.StartThread

		private void VersionsLoaded()
		{
			JoinAndExecute(new MethodInvoker(nvDialog.OnVersionLoaded));
		} // NewVersionManager.versionsLoaded

		private void LogLoaded()
		{
			JoinAndExecute(new MethodInvoker(nvDialog.OnLogLoaded));
		} // NewVersionManager.LogLoaded

		private void JoinAndExecute(MethodInvoker proc)
		{
			if (workerThread == null) throw new System.ApplicationException("NewVersionManager.JoinAndExecute :: no worker thread handle");
			// The worker posts this callback as its last step, so the join only waits for that
			// thread to finish returning.
			workerThread.Join();
			// Clearing the handle is what lets StartLoadVersion or StartLoadLog start the next
			// worker.
			workerThread = null;
			proc();
		} // NewVersionManager.JoinAndExecute


		internal NewVersionChecker VerChecker
		{
			get
			{
				if (versionChecker == null) throw RaldalorAssert.VariableIsNull("NewVersionManager.VerChecker.getter", "versionChecker");
				return versionChecker;
			} // get
		} // NewVersionManager.VerChecker

		internal NewVersionCheckerLog VerChkLog
		{
			get
			{
				if (versionCheckerLog == null) throw RaldalorAssert.VariableIsNull("NewVersionManager.VerChkLog.getter", "versionCheckerLog");
				return versionCheckerLog;
			} // get
		} // NewVersionManager.VerChkLog

		private void DownloadVersion()
		{
			versionChecker = new NewVersionChecker();
			versionChecker.CheckVersion();
			// BeginInvoke queues VersionsLoaded on the dialog's UI thread and returns at once, so
			// the worker can finish and be joined there.
			this.nvDialog.BeginInvoke(new MethodInvoker(VersionsLoaded));
		} // NewVersionManager.DownloadVersion

		private void DownloadLog()
		{
			// This runs on the worker thread, so calling StartLoadLog before a version load has
			// created the checker fails there rather than in the caller.
			if (versionChecker == null) throw RaldalorAssert.VariableIsNull("NewVersionManager.DownloadLog", "versionChecker");
			versionCheckerLog = new NewVersionCheckerLog();
			versionCheckerLog.CheckLog(versionChecker.VersionStable, versionChecker.VersionDevelopment);
			this.nvDialog.BeginInvoke(new MethodInvoker(LogLoaded));
		} // NewVersionManager.DownloadLog


		protected override void DisposeManaged()
		{
			if (workerThread != null)
			{
				this.workerThread.Abort();
				this.workerThread = null;
			} // if
			base.DisposeManaged();
		} // NewVersionManager.DisposeManaged


		NewVersionDialog nvDialog;

		NewVersionChecker versionChecker;
		NewVersionCheckerLog versionCheckerLog;

		Thread workerThread;

	} // NewVersionManager
} // CyroRo
