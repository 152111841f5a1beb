#region Using Directives

using System;
using System.Windows.Forms;
#endregion

namespace Soldetix.Raldalor.Framework.App {
	/// <summary>
	/// The application's start: MainProc fills FrameworkCtx, lets the subclass initialize and
	/// create its main form, runs the message loop on that form and disposes the application on
	/// the way out.
	/// </summary>
	public abstract class RaldalorApp : RaldalorQuasiDisposable {
		/// <summary>
		/// The first reason reported wins, so the main form's disposal after an unexpected error
		/// does not turn the error into a user action.
		/// </summary>
		private static AppExitReason exitReason = AppExitReason.Unknown;

		protected RaldalorApp() {
		}

		/// <summary>
		/// Runs the application of type T. Returns 0, or 1 when an unexpected error ended it.
		/// </summary>
		public static Int32 MainProc<T>(String appName, String[] args) where T : RaldalorApp, new() {
			Application.EnableVisualStyles();
			// An error nobody handled leaves the message loop and is reported by Run, after which
			// the application quits.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
			exitReason = AppExitReason.Unknown;

			using (T app = new T()) {
				FrameworkCtx.AppCore = app;
				FrameworkCtx.AppName = appName;
				FrameworkCtx.AppParams = new CmdLineParams(args);
				FrameworkCtx.WndManager = new WindowManager();
				app.Run();
			}
			return (exitReason == AppExitReason.GeneralException) ? 1 : 0;
		}

		/// <summary>
		/// Called by the main form when it is disposed, also from its finalizer, so it only
		/// records the reason.
		/// </summary>
		internal static void ExitInternal(AppExitReason reason) {
			if (exitReason == AppExitReason.Unknown) {
				exitReason = reason;
			}
		}

		protected void SetAppName(String appName) {
			FrameworkCtx.AppName = appName;
		}

		/// <summary>
		/// First stage, before the main form exists. Returning false stops the start-up.
		/// </summary>
		protected virtual Boolean InitializeApp() {
			return true;
		}

		/// <summary>
		/// Second stage, with the main form created and set as FrameworkCtx.AppForm, before it is
		/// shown.
		/// </summary>
		protected virtual void InitializeApp(Form form) {
		}

		protected abstract AppMainForm CreateMainForm();

		private void Run() {
			AppMainForm form = null;
			try {
				if (!InitializeApp()) {
					return;
				}
				form = CreateMainForm();
				FrameworkCtx.AppForm = form;
				InitializeApp(form);
				Application.Run(form);
			} catch (Exception exc) {
				ExitInternal(AppExitReason.GeneralException);
				DialogBoxCenter.Exception(exc);
			} finally {
				// Closing the main form has usually disposed it already.
				if (form != null && !form.IsDisposed) {
					form.Dispose();
				}
			}
		}
	}
}
