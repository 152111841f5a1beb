/*
 * Shows balloon reminders about the running task: a repeating reminder every few minutes, one when
 * a task has run too long, and a daily one at a set time. A 30-second WinForms timer compares the
 * clock with three due times. Settings changes, logic-tier open and close events, and job changes
 * from the notification adapter recompute those due times. Initialize must run before anything
 * starts. Disposal unsubscribes and frees the timer and adapters only if Initialize ran.
 */
using System;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;

using CyroRo.App;
using CyroRo.App.Adapters;
using CyroRo.App.Views;

namespace CyroRo
{
	public class NotificationManager : RaldalorQuasiDisposable
	{
		/// <summary>
		/// Thirty seconds in milliseconds; a reminder can fire up to this long after its due time.
		/// </summary>
		const int timeResolution = 1000 * 30;

		RaldalorDate nextEveryMins;
		RaldalorDate lastEveryMins;
		RaldalorDate nextBeeper;
		RaldalorDate nextTooLong;

		/// <summary>
		/// Task already reported as too long; it blocks a second too-long reminder for the same
		/// task until a new-task evaluation clears it.
		/// </summary>
		RaldalorInt nextTooLongTaskId;

		/// <summary>
		/// Set by Initialize; guards teardown in DisposeManaged and makes late timer ticks do
		/// nothing.
		/// </summary>
		bool isWorking;
		System.Windows.Forms.Timer theTimer;

		MapleNotify refNotify;
		ViewJob viewJob;
		AdapterNotification adapterNotification;

		public NotificationManager()
		{
		}

		protected override void DisposeManaged()
		{
			if (isWorking)
			{
				isWorking = false;

				FreeTimer();
				FreeBusinessObjects();

				App.EventProvider.Settings.NotificationSettings -= new Action(stat_NotificationGroupChanged);
			}

			base.DisposeManaged();
		}

		private void FreeBusinessObjects()
		{
			App.CoreCtx.ServerHost.LogicTierOpened -=
				new EventHandler(businessLayer_BusinessOpened);

			App.CoreCtx.ServerHost.LogicTierClosed -=
				new EventHandler(businessLayer_BusinessClosed);

			CloseBusiness();
		}

		private void CloseBusiness()
		{
			if (adapterNotification != null)
			{
				adapterNotification.JobChanged -=
					new Action(adapterNotification_JobChanged);
			}

			Disposer.Dispose(ref adapterNotification);
			Disposer.Dispose(ref viewJob);
		}

		public void Initialize(MapleNotify mn)
		{
			this.refNotify = mn;
			isWorking = true;

			App.EventProvider.Settings.NotificationSettings +=
				new Action(stat_NotificationGroupChanged);

			MakeBusinessLayer();

			EvaluateNextBeeper();

			theTimer = new System.Windows.Forms.Timer();
			theTimer.Interval = timeResolution;
			theTimer.Tick += new EventHandler(theTimer_Tick);
			theTimer.Start();
		}

		void FreeTimer()
		{
			if (theTimer != null)
			{
				theTimer.Stop();
				theTimer.Tick -= new EventHandler(theTimer_Tick);
				theTimer.Dispose();
				theTimer = null;
			}
		}

		private void MakeBusinessLayer()
		{
			App.CoreCtx.ServerHost.LogicTierOpened +=
				new EventHandler(businessLayer_BusinessOpened);

			App.CoreCtx.ServerHost.LogicTierClosed +=
				new EventHandler(businessLayer_BusinessClosed);

			// If the tier is already open, its Opened event will not arrive, so the adapters are
			// created here.
			if (App.CoreCtx.ServerHost.IsOpen)
				OpenBusiness();
		}

		private void OpenBusiness()
		{
			viewJob = ClientFactory.VJob();
			adapterNotification = ClientFactory.ANotification(viewJob);

			adapterNotification.JobChanged += new Action(adapterNotification_JobChanged);

			adapterNotification.InitializeView();
		}

		void adapterNotification_JobChanged()
		{
			EvaluateNextTooLong(true);
			EvaluateNextEveryMins(true);
		}

		void businessLayer_BusinessOpened(object sender, EventArgs e)
		{
			OpenBusiness();

			// True resets the too-long task id and bases the repeating reminder on the current
			// time.
			EvaluateNextTooLong(true);
			EvaluateNextEveryMins(true);
		}

		void businessLayer_BusinessClosed(object sender, EventArgs e)
		{
			CloseBusiness();

			EvaluateNextTooLong(true);
			EvaluateNextEveryMins(true);
		}

		void stat_NotificationGroupChanged()
		{
			EvaluateNextBeeper();
			// False keeps the too-long task id and the existing repeating-reminder cadence.
			EvaluateNextTooLong(false);
			EvaluateNextEveryMins(false);
		}

		void EvaluateNextBeeper()
		{
			if (App.CoreCtx.Settings.RemindTooLateCheck)
			{
				// Example: at 18:30 with a 17:00 setting, today's 17:00 has passed, so the
				// reminder moves to tomorrow at 17:00.
				nextBeeper = DateTime.Now.Date + App.CoreCtx.Settings.RemindTooLateTime;
				if (nextBeeper.ValueNative < DateTime.Now)
				{
					nextBeeper = nextBeeper.ValueNative.AddDays(1);
				}
			}
			else
			{
				nextBeeper = RaldalorDate.Null;
			}
		}

		void EvaluateNextTooLong(bool fNewTask)
		{
			// The task-id test runs before the reset below, so a call with fNewTask true still
			// honours the old id. Example: started 9:00 with 60 minutes gives 10:00.
			if (App.CoreCtx.Settings.RemindTooLongCheck &&
				adapterNotification != null &&
				adapterNotification.IsRunning &&
				nextTooLongTaskId != adapterNotification.TaskId
				)
			{
				nextTooLong = adapterNotification.StartedOn.ValueNative.AddMinutes(
						App.CoreCtx.Settings.RemindTooLongMins);
			}
			else
			{
				nextTooLong = RaldalorDate.Null;
			}

			if (fNewTask)
				nextTooLongTaskId = RaldalorInt.Null;
		}

		void EvaluateNextEveryMins(bool fNewTask)
		{
			if (App.CoreCtx.Settings.RemindEveryMinCheck &&
				adapterNotification != null &&
				adapterNotification.IsRunning)
			{
				// Basing the time on the last due time keeps a steady cadence. Example: every 15
				// minutes, last due at 10:00, gives 10:15 even if the tick came at 10:00:25.
				RaldalorDate reminderBase = fNewTask || lastEveryMins.IsNull
					?
						RaldalorDate.Now
					:
						lastEveryMins
					;

				nextEveryMins = reminderBase.ValueNative.AddMinutes(
					App.CoreCtx.Settings.RemindEveryMinMins);
			}
			else
			{
				nextEveryMins = RaldalorDate.Null;
				// Clearing the last time makes the next running task start its cadence from the
				// current time.
				lastEveryMins = RaldalorDate.Null;
			}
		}

		void theTimer_Tick(object sender, EventArgs e)
		{
			if (!isWorking)
				return;
			
			if (nextEveryMins.IsNotNull && DateTime.Now > nextEveryMins.ValueNative)
			{
				// The due time is stored, not the actual firing time, so the next reminder is due
				// plus the interval.
				lastEveryMins = nextEveryMins;
				nextEveryMins = RaldalorDate.Null;
				DisplayEveryMins();
				EvaluateNextEveryMins(false);
			}

			if (nextBeeper.IsNotNull && DateTime.Now > nextBeeper.ValueNative)
			{
				nextBeeper = RaldalorDate.Null;
				DisplayBeeper();
				// Today's time has just passed, so this recomputation moves the reminder to the
				// next day.
				EvaluateNextBeeper();
			}

			if (nextTooLong.IsNotNull && DateTime.Now > nextTooLong.ValueNative)
			{
				// Not recomputed here; it stays null until a job, tier or settings event evaluates
				// it again.
				nextTooLong = RaldalorDate.Null;
				if (adapterNotification != null && adapterNotification.IsRunning)
				{
					nextTooLongTaskId = adapterNotification.TaskId;
					DisplayTooLong();
				}
			}
		}

		void DisplayNotification(string notificationText)
		{
			refNotify.ShowBallonInformation(NotificationManagerResx.Title, notificationText);
		}

		void DisplayBeeper()
		{
			DisplayNotification(
				string.Format(NotificationManagerResx.TooLate,
					(DateTime.Today + App.CoreCtx.Settings.RemindTooLateTime).ToShortTimeString(),
					DateTime.Now.ToShortTimeString()
				));
		}

		void DisplayTooLong()
		{
				DisplayNotification(
					string.Format(NotificationManagerResx.TooLong,
						App.CoreCtx.Settings.RemindTooLongMins,
						adapterNotification.TaskPath,
						TransformToDurationStr(adapterNotification.StartedOn.ValueNative)
				));
		}

		void DisplayEveryMins()
		{
			DisplayNotification(
				string.Format(NotificationManagerResx.EveryMin,
						App.CoreCtx.Settings.RemindEveryMinMins,
						adapterNotification.TaskPath,
						TransformToDurationStr(adapterNotification.StartedOn.ValueNative)
				));
		}

		string TransformToDurationStr(DateTime startedOn)
		{
			TimeSpan duration = DateTime.Now - startedOn;
			// Whole days are folded into hours. Example: 1 day 2 h 5 min gives 26 hours and 5
			// minutes.
			int hrs = duration.Days * 24 + duration.Hours;
			int mins = duration.Minutes;

			return string.Format(
				hrs > 0 ?
					NotificationManagerResx.DurationHours : NotificationManagerResx.DurationNoHours,
				hrs,
				mins
			);
		}
	}
}
